/*
 * Follows phone bills from a plug-in's records to the PMS server and checks the client's own
 * pricing and free-number rules. The constructor builds client.mdb directly by running client.sql
 * through SQLite and then points DataDirectory at its folder, so the client's managers and the Sql
 * helper work on the same file. Singletons such as PhoneManager and the socket servers are reset
 * through TestEnv after each test writes its settings. The last test swaps a recording IPhone into
 * PhoneManager to see which commands the PBX listener passes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Mono.Data.Sqlite;
using PMS.Client.Manager;
using PMS.Client.Model;
using PMS.Client.Phone;
using Xunit;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The phone-bill pipeline: the Jhy2000 plug-in loaded by PhoneManager from bin/, its bills stored by
    /// PhoneBillManager in a client database made from client.sql and pushed by PhoneSocketServer; the rate and
    /// free-number rules; PBXSocketServer's commands reaching the plug-in.
    /// </summary>
    public class PhoneBillTests : IDisposable
    {
        /// <summary>
        /// Path of the client database that the constructor builds and Sql queries.
        /// </summary>
        string db;

        public PhoneBillTests()
        {
            string dir = TestEnv.NewDir("phonebill");
            db = Path.Combine(dir, "client.mdb");
            // The schema exists before DataDirectory is set, so the client finds a ready
            // client.mdb rather than making one.
            Sql(File.ReadAllText(Path.Combine(TestEnv.RepoDir, "PMSClient", "client.sql")));
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
        }

        /// <summary>
        /// Runs a statement on the test database and returns the first column of the first row, or
        /// null when there is no row. Each call opens and closes its own connection, so nothing
        /// stays open between the client's writes and these reads.
        /// </summary>
        object Sql(string sql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                return new SqliteCommand(sql, conn).ExecuteScalar();
            }
        }

        static PhoneBillInfo Bill(string called, int seconds)
        {
            PhoneBillInfo bill = new PhoneBillInfo();
            // The second of the call time follows the length, so bills with the same length share
            // a time and count as duplicates, while the others differ: 200 s gives :20, 30 s gives
            // :30 and 40 s gives :40.
            bill.CallDateTime = new DateTime(2024, 3, 1, 10, 0, seconds % 60);
            bill.CallNumber = "8301";
            bill.CalledNumber = called;
            bill.CallTimeSpan = seconds;
            return bill;
        }

        [Fact]
        public void Jhy2000DayFileReachesThePmsClientAndIsMarkedSent()
        {
            string dir = TestEnv.NewDir("jhy2000");
            // Today's day file sits beside the x.txt named in the setting. Only the first of its
            // two records becomes a bill, and its length 000125 reads as 1 min 25 s, which gives
            // the CallTimeSpan of 85 asserted below.
            File.WriteAllText(Path.Combine(dir, DateTime.Today.ToString("yyyyMMdd") + ".txt"),
                "T20240301101530 000125 8301 0 01088886666 02 1.50\r\nT20240301101600 000010 8301 0 8302 09 0\r\n");
            // The plug-in reads its setting from the folder of the client assembly. A LastDate of
            // today leaves today's file still to be read.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(PhoneManager).Assembly.Location), "phone_jhy2000_setting.xml"),
                "<Jhy2000Setting><DataFilePath>" + Path.Combine(dir, "x.txt") + "</DataFilePath><LastDate>" +
                DateTime.Today.ToString("yyyy-MM-ddTHH:mm:ss") + "</LastDate></Jhy2000Setting>");
            int port = TestEnv.FreePort();
            TestEnv.Configure(s =>
            {
                s.PhoneSetting.IsDisabled = false;
                s.PhoneSetting.PhoneBillPort = port;
                s.IsEnableHistoryBill = true;
            });
            TestEnv.Reset(typeof(PhoneManager));
            TestEnv.Reset(typeof(PhoneSocketServer));

            // Runs one pass and collects the requests that reach the port, answering each with
            // result code 200.
            List<string> requests = TestEnv.RunPass(typeof(PhoneManager), PhoneSocketServer.GetInstance(), port,
                "<PhoneResponse><ResultCode>200</ResultCode></PhoneResponse>");

            string request = Assert.Single(requests);
            Assert.StartsWith("<PhoneRequest><PhoneBill>", request);
            Assert.Contains("<CallTimeSpan>85</CallTimeSpan><CallNumber>8301</CallNumber><CalledNumber>01088886666</CalledNumber>" +
                "<Money>1.5</Money><CallTypeName>国内长途</CallTypeName>", request);
            // The 200 answer marks the stored bill as sent (IsSended 1), and because
            // IsEnableHistoryBill is on, the bill is also copied to the history table.
            Assert.Equal("2024-03-01 10:15:30|1", Sql("SELECT CallDateTime || '|' || IsSended FROM T_PhoneBill"));
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM T_PhoneBill_History"));
        }

        [Fact]
        public void RatesPriceByLongestHeaderAndDropUnratedAndDuplicateBills()
        {
            // With the rate config on, the manager prices each bill itself from T_PhoneRate.
            TestEnv.Configure(s => s.IsEnablePhoneRateConfig = true);
            Sql("INSERT INTO T_PhoneRate (Header, TypeName, FirstTime, FirstRate, UnitTime, UnitRate, Discount, Surcharge) VALUES " +
                "('0', '国内长途', 180, 0.6, 60, 0.3, 0.5, 1), ('00', '国际长途', 60, 5, 60, 5, 1, 0)");
            // The manager keeps its rate list in a static field, so the list is reloaded here
            // after the rows above are inserted.
            typeof(PhoneBillManager).GetField("phoneRateList", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, PhoneRateConfigManager.GetPhoneRateList());
            PhoneBillManager manager = new PhoneBillManager();

            manager.CreatePhoneBill(Bill("01088886666", 200));
            manager.CreatePhoneBill(Bill("01088886666", 200));
            // 0044 matches both headers; the longer header 00 wins. A 30 s call lies within the
            // first 60 s period, so it costs that period's 5, with a discount of 1 and no
            // surcharge.
            manager.CreatePhoneBill(Bill("0044123456", 30));
            // No header matches 88886666, so this bill is dropped as unrated.
            manager.CreatePhoneBill(Bill("88886666", 40));

            // 200 s: 0.6 for the first 180 s, one started 60 s unit 0.3, half price, 1 surcharge.
            Assert.Equal(new[] { "01088886666|国内长途|1.45", "0044123456|国际长途|5" },
                manager.GetUnSendedPhoneBills().Select(b => b.CalledNumber + "|" + b.CallTypeName + "|" + Math.Round(b.Money, 2)));
            // Neither the duplicate of the first bill nor the unrated bill reaches the table.
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM T_PhoneBill"));
        }

        [Fact]
        public void FreeNumbersMatchWholeOrByTheirFirstFourDigits()
        {
            FreePhone free = new FreePhone();
            free.PhoneNo = "95555";
            // The number is stored through the bill manager and then checked through
            // FreePhoneManager, which sees it.
            new PhoneBillManager().CreateFreePhone(free);

            Assert.True(FreePhoneManager.IsFreePhone("95555"));
            // This number shares its first four digits, 9555, with 95555. By contrast, 9556000
            // differs within those four digits, and 955 is too short to have four.
            Assert.True(FreePhoneManager.IsFreePhone("9555800"));
            Assert.False(FreePhoneManager.IsFreePhone("9556000"));
            Assert.False(FreePhoneManager.IsFreePhone("955"));
        }

        /// <summary>
        /// Records the two commands as text so the test can compare what arrives; its other members
        /// do nothing.
        /// </summary>
        class RecordingPhone : IPhone
        {
            public List<string> Calls = new List<string>();
            public void SetPhoneBillManager(IPhoneBillManager phoneBillManager) { }
            public void SetDelayMinute(int delayMinute) { }
            public void StartMonitor() { }
            public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime) { Calls.Add(phoneNo + " " + alarmTime.ToString("yyyy-MM-dd HH:mm")); }
            public void SetRoomPhoneClass(string phoneNo, int phoneClass) { Calls.Add(phoneNo + " " + phoneClass); }
        }

        [Fact]
        public void PbxCommandsReachThePlugIn()
        {
            int port = TestEnv.FreePort();
            TestEnv.Configure(s => s.PhoneSetting.PbxPort = port);
            TestEnv.Reset(typeof(PhoneManager));
            RecordingPhone phone = new RecordingPhone();
            // The recorder replaces the private phone field of the PhoneManager instance, so the
            // PBX listener's calls reach it instead of a loaded plug-in.
            typeof(PhoneManager).GetField("phone", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PhoneManager.GetInstance(), phone);
            // The listener type is not public, so it is found by name and started and stopped by
            // reflection.
            Type type = typeof(PhoneManager).Assembly.GetType("PMS.Client.Manager.PBXSocketServer");
            TestEnv.Reset(type);
            object server = type.GetMethod("GetInstance").Invoke(null, null);
            type.GetMethod("Start").Invoke(server, null);
            try
            {
                foreach (string xml in new[] { "<x type=\"SetAlarm\"><RoomNo>8301</RoomNo><Time>2024-03-02 07:30</Time></x>",
                    "<x type=\"SetPhoneClass\"><RoomNo>8302</RoomNo><Class>2</Class></x>" })
                {
                    // Each command goes over its own connection. Reading one byte waits for the
                    // server's reply or close, so each command is handled before the next is sent.
                    using (TcpClient client = TestEnv.Connect(port))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(xml);
                        client.GetStream().Write(bytes, 0, bytes.Length);
                        client.GetStream().Read(new byte[1], 0, 1);
                    }
                }
                // While the listener holds the port, TestEnv checks that a second start on it
                // reports this error.
                Assert.True(TestEnv.StartsOnTakenPort(type, "PBX异常"));
            }
            finally
            {
                // Stopped in finally so that the port is freed even when an assertion fails.
                type.GetMethod("Stop").Invoke(server, null);
            }
            // The alarm arrives with its time to the minute, and the class arrives as the number
            // 2.
            Assert.Equal(new[] { "8301 2024-03-02 07:30", "8302 2" }, phone.Calls);
        }
    }
}
