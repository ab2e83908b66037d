/*
 * Runs the VOD plug-ins against SQLite databases reached over ODBC. Each test builds the VOD
 * system's tables, writes the plug-in's XML setting beside the VodManager assembly, then stores
 * client settings with two free ports and clears the VodManager, VodBillSocketServer and
 * VodControlSocketServer singletons. Bill tests run monitor passes and check both what a connected
 * PMS client receives and how the source rows are flagged afterwards. The control test sends
 * requests over TCP and checks the rows they write.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using PMS.Client.Manager;
using PMS.Client.Vod;
using Xunit;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The VOD plug-ins loaded through VodManager from bin/, their bills pushed by VodBillSocketServer and their
    /// rooms opened and closed through VodControlSocketServer. The VOD systems' databases are SQLite files made
    /// here through Debian's SQLite3 ODBC driver.
    /// </summary>
    public class VodTests
    {
        /// <summary>
        /// Runs each ';'-separated statement on one connection and returns the ExecuteScalar result
        /// of the last non-blank one, that is the first column of its first row, or null. Splitting
        /// is plain text, so no statement may hold a ';' inside a literal; the empty piece after a
        /// trailing ';' is skipped.
        /// </summary>
        static object Sql(string db, string sql)
        {
            using (OdbcConnection conn = new OdbcConnection("Driver=SQLite3;Database=" + db))
            {
                conn.Open();
                object result = null;
                foreach (string statement in sql.Split(';'))
                {
                    OdbcCommand cmd = conn.CreateCommand();
                    cmd.CommandText = statement;
                    if (statement.Trim().Length > 0)
                        result = cmd.ExecuteScalar();
                }
                return result;
            }
        }

        /// <summary>
        /// Builds a Welmelio database. Row 1, for room 8301, has ZT '1' and is the one the tests
        /// expect billed; row 2, for 8302, has ZT '0' and must not be. Vodclos starts with TAG and
        /// CHANGED '0' for 8301, and the setting file points the plug-in at this file.
        /// </summary>
        static string Welmelio()
        {
            string db = Path.Combine(TestEnv.NewDir("welmelio"), "vod.mdb");
            Sql(db, "CREATE TABLE Vjdetail (ID INTEGER, FJH TEXT, KSSJ DATETIME, JMMC TEXT, SSSJ INTEGER, JF DOUBLE, ZT TEXT);" +
                "INSERT INTO Vjdetail VALUES (1, '8301', '2024-03-01 20:15:00', '电影', 2, 12.5, '1');" +
                "INSERT INTO Vjdetail VALUES (2, '8302', '2024-03-01 21:00:00', '电影', 1, 6, '0');" +
                "CREATE TABLE GuestInfo (GUESTROOM TEXT, SEX TEXT, GUESTNAME TEXT, CHECKINTIME TEXT, CHECKOUTTIME TEXT, MARK TEXT);" +
                "CREATE TABLE Vodclos (ROOMNO TEXT, TAG TEXT, CHANGED TEXT);" +
                "INSERT INTO Vodclos VALUES ('8301', '0', '0')");
            WriteSetting("vod_welmelio_setting.xml", "<WelmelioSetting><DataFilePath>" + db + "</DataFilePath></WelmelioSetting>");
            return db;
        }

        /// <summary>Takes a plug-in's bills; while the first is taken the VOD server writes a new purchase.</summary>
        class BillTaker : IVodBillManager
        {
            /// <summary>
            /// Rooms in the order the plug-in hands bills over.
            /// </summary>
            public List<string> Rooms = new List<string>();
            /// <summary>
            /// Must be set before the first bill, since CreateVodBill calls it without a check; it
            /// runs once, when Rooms first reaches one entry.
            /// </summary>
            public Action OnFirst;

            public void CreateVodBill(VodBill vodBill)
            {
                Rooms.Add(vodBill.RoomNo);
                if (Rooms.Count == 1)
                    OnFirst();
            }
        }

        static void WriteSetting(string file, string xml)
        {
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(VodManager).Assembly.Location), file), xml);
        }

        /// <summary>
        /// Takes two free ports, the first for bills and the second for control requests, stores
        /// them with the VOD type name and clears the three VOD singletons so they are built anew.
        /// </summary>
        static int[] Configure(string vodTypePath)
        {
            int[] ports = { TestEnv.FreePort(), TestEnv.FreePort() };
            TestEnv.Configure(s =>
            {
                s.VodSetting.IsDisabled = false;
                s.VodSetting.VodTypePath = vodTypePath;
                s.VodSetting.VodBillPort = ports[0];
                s.VodSetting.VodControlPort = ports[1];
            });
            TestEnv.Reset(typeof(VodManager));
            TestEnv.Reset(typeof(VodBillSocketServer));
            TestEnv.Reset(typeof(VodControlSocketServer));
            return ports;
        }

        /// <summary>
        /// Reads until the server closes the connection, so the reply is everything sent back, and
        /// it is empty when the server closes without answering.
        /// </summary>
        static string Request(int port, string xml)
        {
            using (TcpClient client = TestEnv.Connect(port))
            {
                NetworkStream stream = client.GetStream();
                byte[] request = Encoding.UTF8.GetBytes(xml);
                stream.Write(request, 0, request.Length);
                byte[] buffer = new byte[1000];
                string reply = "";
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    reply += Encoding.UTF8.GetString(buffer, 0, n);
                return reply;
            }
        }

        [Fact]
        public void WelmelioBillsReachThePmsClientAndAreMarkedBilled()
        {
            string db = Welmelio();
            int[] ports = Configure("Welmelio");
            // While the VOD system holds its file the rows cannot be marked: nothing is billed, and the next poll reads
            // the file again though it has not changed since.
            using (OdbcConnection conn = new OdbcConnection("Driver=SQLite3;Database=" + db))
            {
                conn.Open();
                // The trigger aborts every UPDATE on Vjdetail, so the plug-in's marking of billed
                // rows fails as if the file were held.
                new OdbcCommand("CREATE TRIGGER held BEFORE UPDATE ON Vjdetail BEGIN SELECT RAISE(ABORT, 'database is locked'); END", conn).ExecuteNonQuery();
            }
            DateTime written = new DateTime(2024, 3, 1, 22, 0, 0);
            // The write time is pinned so a later change to the file can be hidden by restoring
            // it.
            File.SetLastWriteTime(db, written);
            VodManager.GetInstance().Vod.StartMonitor();
            // After the failed pass no bill is stored locally and row 1 still has ZT '1'.
            Assert.Empty(new VodBillManager().GetUnSendedVodBills());
            Assert.Equal("1", Sql(db, "SELECT ZT FROM Vjdetail WHERE ID=1"));
            Sql(db, "DROP TRIGGER held");
            // Dropping the trigger rewrote the file; restoring the same write time makes it look
            // unchanged, so the pass below shows the file is read again anyway.
            File.SetLastWriteTime(db, written);
            // One pass with a PMS client that acknowledges each bill with result 200.
            List<string> bills = TestEnv.RunPass(typeof(VodManager), VodBillSocketServer.GetInstance(), ports[0], "<VodBillResponse><ResultCode>200</ResultCode></VodBillResponse>");

            // Row 1's SSSJ of 2 is expected as a VodTimeSpan of 120, and its JF of 12.5 as the
            // money.
            Assert.Single(bills, b => b.Contains("<RoomNo>8301</RoomNo>") && b.Contains("<VodTimeSpan>120</VodTimeSpan>") && b.Contains("<Money>12.5</Money>"));
            Assert.DoesNotContain(bills, b => b.Contains("8302"));
            // The acknowledged row is now ZT '0', and nothing waits locally for sending.
            Assert.Equal("0", Sql(db, "SELECT ZT FROM Vjdetail WHERE ID=1"));
            Assert.Empty(new VodBillManager().GetUnSendedVodBills());
        }

        [Fact]
        public void UnionfriendBillsComeThroughTheOdbcDsn()
        {
            string dir = TestEnv.NewDir("unionfriend");
            string db = Path.Combine(dir, "vod.db");
            Sql(db, "CREATE TABLE vodclr (Usr_id TEXT, Str_time TEXT, Pgm_name TEXT, Pgm_amt TEXT, Modsts TEXT);" +
                "INSERT INTO vodclr VALUES ('305', '20240301201500', '电影', '8.00', '1')");
            File.WriteAllText(Path.Combine(dir, "odbc.ini"), "[VodTest]\nDriver=SQLite3\nDatabase=" + db + "\n");
            // ODBCINI points the driver manager at the DSN file just written, so the plug-in opens
            // the database by the name VodTest alone.
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(dir, "odbc.ini"));
            WriteSetting("vod_unionfriend_setting.xml", "<UnionfriendSetting><DataSourceName>VodTest</DataSourceName></UnionfriendSetting>");
            int[] ports = Configure("Unionfriend");
            List<string> bills = TestEnv.RunPass(typeof(VodManager), VodBillSocketServer.GetInstance(), ports[0], "<VodBillResponse><ResultCode>200</ResultCode></VodBillResponse>");

            // User id 305 is expected as room 0305, and amount 8.00 as money 8.
            Assert.Contains(bills, b => b.Contains("<RoomNo>0305</RoomNo>") && b.Contains("<Money>8</Money>"));
            Assert.Equal("0", Sql(db, "SELECT Modsts FROM vodclr"));

            // Each row read is marked, then billed: a purchase written during the pass stays flagged for the next one.
            IVod vod = VodManager.GetInstance().Vod;
            BillTaker taker = new BillTaker();
            // Inserts room 308 while the pass is handing over its first bill, after that pass has
            // read its rows.
            taker.OnFirst = () => Sql(db, "INSERT INTO vodclr VALUES ('308', '20240301210000', '电影', '8.00', '1')");
            vod.SetVodBillManager(taker);
            Sql(db, "INSERT INTO vodclr VALUES ('306', '20240301203000', '音乐', '2.00', '1'), ('307', '20240301204500', '电影', '8.00', '1')");
            vod.StartMonitor();
            // After one pass 306 and 307 are billed and 308, written mid-pass, is still flagged
            // '1'; the second pass picks it up.
            Assert.Equal("1", Sql(db, "SELECT Modsts FROM vodclr WHERE Usr_id='308'"));
            vod.StartMonitor();
            Assert.Equal(new[] { "0306", "0307", "0308" }, taker.Rooms);

            // A row that cannot be read (its time is not yyyyMMddHHmmss) holds the pass back, so a row read before it
            // is not billed on every pass; once it is corrected both are billed once.
            Sql(db, "INSERT INTO vodclr VALUES ('309', '20240302201500', '电影', '8.00', '1'), ('310', '2024-03-02 20:30', '电影', '8.00', '1')");
            // Two passes while 310's time is unreadable: 309 must reach the taker on neither, or
            // it would appear twice below.
            vod.StartMonitor();
            vod.StartMonitor();
            Sql(db, "UPDATE vodclr SET Str_time='20240302203000' WHERE Usr_id='310'");
            vod.StartMonitor();
            // Each room appears once and in order, and no row stays flagged.
            Assert.Equal(new[] { "0306", "0307", "0308", "0309", "0310" }, taker.Rooms);
            // COUNT(*) comes back as a number, so it is turned into a string before comparing.
            Assert.Equal("0", Sql(db, "SELECT COUNT(*) FROM vodclr WHERE Modsts='1'").ToString());
        }

        [Fact]
        public void ControlRequestsOpenAndCloseWelmelioRooms()
        {
            string db = Welmelio();
            int[] ports = Configure("Welmelio");
            VodControlSocketServer server = VodControlSocketServer.GetInstance();
            server.Start();
            try
            {
                // Operation 2 with guest details. The expected GuestInfo row has MARK 1 and a
                // check-in time one minute before Start (12:00:00 gives 11:59:00), and Vodclos
                // becomes TAG 2, CHANGED 1.
                string reply = Request(ports[1], "<VodRequest><RoomNo>8301</RoomNo><Operation>2</Operation><GuestName>张三</GuestName>" +
                    "<Sex>0</Sex><Start>2024-03-01 12:00:00</Start><End>2024-03-02 12:00:00</End></VodRequest>");
                Assert.Contains("<ResultCode>200</ResultCode>", reply);
                Assert.Equal("张三|男|1|2024-03-01 11:59:00", Sql(db, "SELECT GUESTNAME || '|' || SEX || '|' || MARK || '|' || CHECKINTIME FROM GuestInfo WHERE GUESTROOM='8301'"));
                Assert.Equal("2|1", Sql(db, "SELECT TAG || '|' || CHANGED FROM Vodclos"));

                // Operation 0 sets TAG back to 0.
                reply = Request(ports[1], "<VodRequest><RoomNo>8301</RoomNo><Operation>0</Operation></VodRequest>");
                Assert.Contains("<ResultCode>200</ResultCode>", reply);
                Assert.Equal("0", Sql(db, "SELECT TAG FROM Vodclos"));

                // A request without its closing VodRequest tag gets no reply: the server closes
                // the connection without writing.
                Assert.Equal("", Request(ports[1], "<VodRequest><RoomNo>8301</RoomNo>"));
            }
            finally
            {
                // Stopped in finally so the port is freed even when an assertion fails.
                server.Stop();
            }
        }
    }
}
