/*
 * Exercises the client's data managers and a Jet style query against database files that SQLite
 * writes and the OleDb classes then open. Each manager test first points the AppDomain's
 * DataDirectory at a fresh folder holding client.sql, so the client's |DataDirectory|\client.mdb
 * connection lands in that folder. Dispose clears the value again afterwards. The managers are
 * driven through create, read, modify and delete, and each assertion checks what the next read
 * returns. The last test builds its own files and reaches them only through OleDbConnection and
 * OleDbCommand with positional parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using Mono.Data.Sqlite;
using PMS.Client.Manager;
using PMS.Client.Model;
using PMS.Client.Phone;
using Xunit;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The client's managers on a client.mdb made from client.sql (through the client's own connection
    /// string, |DataDirectory|\client.mdb), and a plug-in's Jet query, all through the OleDb stand-in.
    /// </summary>
    public class OleDbTests : IDisposable
    {
        /// <summary>
        /// Gives one test its own folder with client.sql in it. The database is made from that
        /// script when the client first opens client.mdb there, so each test starts from the schema
        /// with no rows.
        /// </summary>
        static void NewDatabase(string name)
        {
            string dir = TestEnv.NewDir(name);
            File.Copy(Path.Combine(TestEnv.RepoDir, "PMSClient", "client.sql"), Path.Combine(dir, "client.sql"));
            // This must run before any manager call, because the client's connection string
            // resolves |DataDirectory| through this AppDomain value.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public void Dispose()
        {
            // Cleared so that a later test which sets no folder of its own cannot write into this
            // test's database.
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
        }

        /// <summary>
        /// Builds a bill with a fixed called number, a 60 s length and a 0.5 charge. Only the
        /// caller and the time vary, so two calls with the same caller and time give identical
        /// bills.
        /// </summary>
        static PhoneBillInfo Bill(string callNumber, DateTime callDateTime)
        {
            PhoneBillInfo bill = new PhoneBillInfo();
            bill.CallNumber = callNumber;
            bill.CalledNumber = "013900000000";
            bill.CallDateTime = callDateTime;
            bill.CallTimeSpan = 60;
            bill.Money = 0.5;
            bill.CallTypeName = "长途";
            return bill;
        }

        [Fact]
        public void PhoneInfoManagerKeepsDepartmentsAndTheirPhones()
        {
            NewDatabase("phoneinfo");
            Department department = new Department();
            department.Name = "客房部";
            department.BaseFee = 12.5;
            PhoneInfoManager.CreateDepartment(department);
            // The department is read back so that its ID, which the database assigns, is known for
            // the calls that follow.
            department = Assert.Single(PhoneInfoManager.GetDepartments());
            department.Name = "前台";
            PhoneInfoManager.ModifyDepartment(department);
            Assert.Equal("前台", PhoneInfoManager.GetDepartment(department.ID).Name);
            Assert.Equal(12.5, PhoneInfoManager.GetDepartment(department.ID).BaseFee);

            PhoneInfo phone = new PhoneInfo();
            phone.PhoneNo = "8001";
            phone.PhoneNoPort = 3;
            phone.DepartmentID = department.ID;
            PhoneInfoManager.CreatePhone(phone);
            // This second phone gets no DepartmentID.
            phone = new PhoneInfo();
            phone.PhoneNo = "8002";
            PhoneInfoManager.CreatePhone(phone);
            List<PhoneInfo> phones = PhoneInfoManager.GetPhones();
            Assert.Equal(2, phones.Count);
            // A phone created without a department reads back with DepartmentID -1.
            Assert.Equal(-1, phones[1].DepartmentID);
            phone = PhoneInfoManager.GetPhone(phones[0].ID);
            Assert.Equal(3, phone.PhoneNoPort);
            Assert.Equal(department.ID, phone.DepartmentID);

            // Deleting the department also removes phone 8001, which belonged to it, while 8002,
            // which had no department, stays.
            PhoneInfoManager.DeleteDepartment(department.ID);
            Assert.Null(PhoneInfoManager.GetDepartment(department.ID));
            Assert.Equal("8002", Assert.Single(PhoneInfoManager.GetPhones()).PhoneNo);
        }

        [Fact]
        public void PhoneBillManagerKeepsFreeNumbers()
        {
            NewDatabase("freephone");
            // The bill manager needs the client settings in place; an empty change keeps them as
            // TestEnv sets them.
            TestEnv.Configure(setting => { });
            PhoneBillManager manager = new PhoneBillManager();
            FreePhone phone = new FreePhone();
            phone.PhoneNo = "110";
            phone.Note = "报警";
            manager.CreateFreePhone(phone);
            phone.Note = "公安";
            // The changed note is found again by the number 110, which is the key that
            // GetFreePhone and DeleteFreePhone take.
            manager.ModifyFreePhone(phone);
            Assert.Equal("公安", manager.GetFreePhone("110").Note);
            manager.DeleteFreePhone("110");
            Assert.Null(manager.GetFreePhone("110"));
        }

        [Fact]
        public void PhoneBillManagerDropsDuplicatesAndSendsEachBillOnce()
        {
            NewDatabase("phonebill");
            TestEnv.Configure(setting => { });
            PhoneBillManager manager = new PhoneBillManager();
            // Five minutes back, so the call lies in the past but is still recent.
            DateTime time = DateTime.Now.AddMinutes(-5);
            manager.CreatePhoneBill(Bill("8001", time));
            // Same caller and same time as the bill before, so this one is dropped and only two
            // bills are stored.
            manager.CreatePhoneBill(Bill("8001", time));
            manager.CreatePhoneBill(Bill("8002", time));
            List<PhoneBill> bills = manager.GetUnSendedPhoneBills();
            Assert.Equal(2, bills.Count);
            // The stored time comes back as a string in this format, to the second.
            Assert.Equal(time.ToString("yyyy-MM-dd HH:mm:ss"), bills[0].CallDateTime);

            // Marking one bill as sent takes it out of the unsent list, which leaves only 8002.
            manager.SetPhoneBillSendSucc(bills[0].ID);
            Assert.Equal("8002", Assert.Single(manager.GetUnSendedPhoneBills()).CallNumber);
        }

        [Fact]
        public void PhoneBillManagerClearsOldBillsAndSeesRecentOnes()
        {
            NewDatabase("clearbill");
            TestEnv.Configure(setting => { });
            PhoneBillManager manager = new PhoneBillManager();
            // Bills 101 and 99 days old fall on either side of the clearing cutoff: the first is
            // removed and the second is kept.
            manager.CreatePhoneBill(Bill("8001", DateTime.Now.AddDays(-101)));
            manager.CreatePhoneBill(Bill("8002", DateTime.Now.AddDays(-99)));
            // The newest bill is 99 days old, so nothing counts as received within the window of
            // 24.
            Assert.False(PhoneBillManager.ReceivedNewPhoneBillsInAppointedTime(24));

            manager.ClearPhoneBill();
            // After clearing, the 99-day bill is the one row left, and it is still unsent.
            Assert.Equal("8002", Assert.Single(manager.GetUnSendedPhoneBills()).CallNumber);
            manager.CreatePhoneBill(Bill("8003", DateTime.Now.AddMinutes(-5)));
            // A bill only five minutes old falls inside the same window.
            Assert.True(PhoneBillManager.ReceivedNewPhoneBillsInAppointedTime(24));
        }

        [Fact]
        public void PluginJetQueriesRunOnAFileAndOnAFolderOfTables()
        {
            string dir = TestEnv.NewDir("jet");
            // SQLite writes the file that the Jet query below opens. The two tables are joined on
            // guest_ID; guest 1 entered after the query's date and guest 2 before it.
            using (SqliteConnection sqlite = new SqliteConnection("Data Source=" + Path.Combine(dir, "police.mdb")))
            {
                sqlite.Open();
                new SqliteCommand("CREATE TABLE chinese (guest_ID INTEGER, name TEXT, room_no TEXT, tenter_time DATETIME);"
                    + "CREATE TABLE chinese_photo (guest_ID INTEGER, name TEXT);"
                    + "INSERT INTO chinese VALUES (1, 'x', '101', '2024-03-15 14:20:00'), (2, 'y', '101', '2024-03-01 08:00:00');"
                    + "INSERT INTO chinese_photo VALUES (1, '张三'), (2, '李四')", sqlite).ExecuteNonQuery();
            }
            OleDbConnection conn = new OleDbConnection();
            // The path uses backslashes, as a Windows Jet connection string has it, and the
            // database password is empty.
            conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir.Replace('/', '\\') + "\\police.mdb;Jet OLEDB:Database Password=";
            conn.Open();
            OleDbCommand cmd = conn.CreateCommand();
            // Jet parameters are positional: the two ? marks take their values in the order they
            // are added, whatever names they are given.
            cmd.CommandText = "SELECT * FROM chinese INNER JOIN chinese_photo ON chinese.guest_ID = chinese_photo.guest_ID WHERE room_no=? AND tenter_time>=?";
            cmd.Parameters.AddWithValue("@room_no", "101");
            // Typed as a date so that tenter_time is compared as a time rather than as text. This
            // keeps guest 1 and drops guest 2, who entered earlier.
            cmd.Parameters.Add("@enter", OleDbType.Date).Value = new DateTime(2024, 3, 10);
            OleDbDataReader reader = cmd.ExecuteReader();
            Assert.True(reader.Read());
            // Both tables have a name column, so the joined table's value is read under its
            // table-qualified name.
            Assert.Equal("张三", reader["chinese_photo.name"]);
            Assert.Equal(new DateTime(2024, 3, 15, 14, 20, 0), (DateTime)reader["tenter_time"]);
            // Exactly one row matches room 101 from the given day on.
            Assert.False(reader.Read());
            conn.Close();

            // A second file in the same folder, named after its table, is used for the
            // folder-of-tables form.
            using (SqliteConnection sqlite = new SqliteConnection("Data Source=" + Path.Combine(dir, "Gnlk.DB")))
            {
                sqlite.Open();
                new SqliteCommand("CREATE TABLE Gnlk (XM TEXT, RZFH TEXT, TFSJ TEXT); INSERT INTO Gnlk VALUES ('王五', '1201', NULL)", sqlite).ExecuteNonQuery();
            }
            // With the folder as Data Source and the Paradox extended property, each table is a
            // file in that folder, so Gnlk is read from Gnlk.DB. This path keeps its forward
            // slashes.
            conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + ";Extended Properties=Paradox 5.x;;Jet OLEDB:Database Password=";
            conn.Open();
            cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT * FROM Gnlk WHERE RZFH LIKE ? AND TFSJ IS NULL";
            // The pattern matches room 1201 through its inner 20, and TFSJ IS NULL holds because
            // the row's TFSJ was inserted as NULL.
            cmd.Parameters.AddWithValue("@RZFH", "%20%");
            reader = cmd.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal("王五", reader["XM"]);
            conn.Close();
        }
    }
}
