/*
 * Loads each phone plug-in through PhoneManager and checks the bills that its StartMonitor pass
 * writes into the client's T_PhoneBill, along with the commands that two of the plug-ins send to
 * their switch. Each test makes its own folder with client.sql and points DataDirectory there. It
 * then writes the plug-in's source data as SQLite files, text or binary records, stores the
 * plug-in's settings file beside the client assembly, and loads the plug-in by its path. Bills
 * reads T_PhoneBill back as one string per row, ordered by time, with today's date replaced by T
 * so the expected values do not depend on the day. Several tests first run a pass that cannot
 * store its bills, to show that the next pass still finds the same records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using PMS.Client.Manager;
using PMS.Client.Phone;
using Xunit;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The phone plug-ins Zenrotia, Alcatel, Huawei, Ipc, Jhy2000, Swsrv, ThreeS, each
    /// loaded by PhoneManager from bin/Client/Phone/&lt;Path&gt;: its StartMonitor turns records in its own format into
    /// bills in the client's T_PhoneBill (a client database made from client.sql); Huawei's and Alcatel's commands;
    /// Swsrv's launcher.
    /// </summary>
    public class PhonePluginTests : IDisposable
    {
        /// <summary>
        /// Today's date as written into the source data, and as stripped again by Bills.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");
        /// <summary>
        /// Folder of the current test. NewDir sets it, and Bills and the data helpers read it.
        /// </summary>
        string dir;

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
        }

        /// <summary>The test's own folder, with the client database made from client.sql on its first open.</summary>
        string NewDir(string name)
        {
            dir = TestEnv.NewDir(name);
            File.Copy(Path.Combine(TestEnv.RepoDir, "PMSClient", "client.sql"), Path.Combine(dir, "client.sql"));
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            return dir;
        }

        /// <summary>A plug-in's settings file, kept beside PMSClient.exe.</summary>
        static void Store(string settingFile, string settingXml)
        {
            // Overwrites any earlier file of the same name, so each test's setting replaces the
            // previous test's.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(PhoneManager).Assembly.Location), settingFile), settingXml);
        }

        static IPhone Load(string path)
        {
            // The path selects the plug-in folder under Client/Phone. Resetting the singleton
            // makes PhoneManager load again with this path.
            TestEnv.Configure(s => s.PhoneSetting.PhoneTypePath = path);
            TestEnv.Reset(typeof(PhoneManager));
            return PhoneManager.GetInstance().Phone;
        }

        static string LastDate()
        {
            // A LastDate of today's midnight, so records from today on are still to be read.
            return "<LastDate>" + Today + "T00:00:00</LastDate>";
        }

        /// <summary>
        /// Runs a script on a SQLite file, which is created if missing. Every source database is
        /// made this way, whatever extension its name carries.
        /// </summary>
        static void Sql(string file, string sql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                new SqliteCommand(sql, conn).ExecuteNonQuery();
            }
        }

        string[] Bills()
        {
            List<string> bills = new List<string>();
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "client.mdb")))
            {
                conn.Open();
                // One string per bill, in the form caller|called|time|seconds|money|type, ordered
                // by call time.
                SqliteDataReader reader = new SqliteCommand("SELECT CallNumber || '|' || CalledNumber || '|' || CallDateTime || '|' || " +
                    "CallTimeSpan || '|' || Money || '|' || CallTypeName FROM T_PhoneBill ORDER BY CallDateTime", conn).ExecuteReader();
                while (reader.Read())
                    bills.Add(reader.GetString(0).Replace(Today, "T"));
            }
            return bills.ToArray();
        }

        /// <summary>A pass whose bills cannot be stored (no bill manager) fails; the next pass, on the unchanged
        /// data, reads them again.</summary>
        static void StartMonitorAfterAFailedPass(IPhone phone)
        {
            // Without a bill manager, the pass's bills have nowhere to go, so the pass fails.
            phone.SetPhoneBillManager(null);
            phone.StartMonitor();
            phone.SetPhoneBillManager(new PhoneBillManager());
            // The second pass has a working manager and must still find the records that the
            // failed pass read.
            phone.StartMonitor();
        }

        [Fact]
        public void ZenrotiaBillsItsAccessRowsButNotLocalCallsOrZeroDurations()
        {
            string mdb = Path.Combine(NewDir("zenrotia"), "bill.mdb");
            // Three rows: typecode ' 1' with a leading space, typecode 9 to 88886666, and one of
            // length 00:00:00. Only the first is billed.
            Sql(mdb, "CREATE TABLE Bill (Phone TEXT, typecode TEXT, startdate TEXT, starttime TEXT, duration TEXT, Dialnumber TEXT, charge TEXT, type TEXT);" +
                "INSERT INTO Bill VALUES ('8301', ' 1', '" + Today + "', '10:15:30', '00:02:05', '01088886666', '1.50', '国内长途')," +
                "('8302', '9', '" + Today + "', '10:20:00', '00:01:00', '88886666', '0.20', '市话')," +
                "('8303', '1', '" + Today + "', '10:30:00', '00:00:00', '02088886666', '0.50', '国内长途')");
            Store("phone_zenrotia_setting.xml", "<ZenrotiaSetting><DataFilePath>" + mdb + "</DataFilePath>" + LastDate() + "</ZenrotiaSetting>");
            StartMonitorAfterAFailedPass(Load("Zenrotia"));
            // The duration 00:02:05 becomes 125 s, and the charge 1.50 becomes 1.5.
            Assert.Equal(new[] { "8301|01088886666|T 10:15:30|125|1.5|国内长途" }, Bills());
        }

        /// <summary>Swsrv's call records and extension numbers, and its setting.</summary>
        void StoreSwsrv()
        {
            // The call row carries line address 7 rather than a number. soft.mdb maps address 7 to
            // extension 8305, which becomes the caller; 65 stays the length in seconds.
            Sql(Path.Combine(dir, "data.mdb"), "CREATE TABLE Tab_Phone (F_Date DATETIME, F_PhMode INTEGER, F_CallAddr INTEGER, F_Long INTEGER, F_Resp TEXT, F_Moneny TEXT, F_Memo TEXT);" +
                "INSERT INTO Tab_Phone VALUES ('" + Today + " 09:00:00', 1, 7, 65, '13900001111', '0.80', '移动')");
            Sql(Path.Combine(dir, "soft.mdb"), "CREATE TABLE Que_TXHM (F_Addr INTEGER, TXHM TEXT); INSERT INTO Que_TXHM VALUES (7, '8305')");
            Store("phone_swsrv_setting.xml", "<SwsrvSetting><DataFilePath>" + dir + "/data.mdb</DataFilePath><DatabaseFilePath>" + dir +
                "/soft.mdb</DatabaseFilePath>" + LastDate() + "</SwsrvSetting>");
        }

        [Fact]
        public void SwsrvBillsItsAccessRowsUnderTheirLookedUpNumbers()
        {
            NewDir("swsrv");
            // Before any setting is stored there is nothing to read.
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(PhoneManager).Assembly.Location), "phone_swsrv_setting.xml"));
            // With no settings file, the pass has nothing to read and must return without an
            // exception.
            Load("Swsrv").StartMonitor();
            StoreSwsrv();
            StartMonitorAfterAFailedPass(Load("Swsrv"));
            Assert.Equal(new[] { "8305|13900001111|T 09:00:00|65|0.8|移动" }, Bills());
        }

        [Fact]
        public void SwsrvLauncherStoresItsBillsInTheClientDatabaseOfItsWorkingFolder()
        {
            NewDir("swsrv-launcher");
            StoreSwsrv();
            TestEnv.Configure(s => { });
            // Runs the plug-in's own executable under mono as a separate process.
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(TestEnv.BinDir, "Client", "Phone", "Swsrv", "PMSClientPhone.Swsrv.exe"));
            start.UseShellExecute = false;
            // The working folder is the test folder, so the launcher's client finds client.mdb and
            // its DataDirectory there.
            start.WorkingDirectory = dir;
            // The PMSClient.exe whose folder holds the settings stored here.
            start.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(typeof(PhoneManager).Assembly.Location);
            // Waits up to 60 s for the launcher to finish its pass and exit.
            using (Process launcher = Process.Start(start))
                Assert.True(launcher.WaitForExit(60000));
            Assert.Equal(new[] { "8305|13900001111|T 09:00:00|65|0.8|移动" }, Bills());
        }

        [Fact]
        public void ThreeSBillsTheMonthsAccessDatabase()
        {
            // The database is named after the current month, Bill followed by yyyy-MM.
            string mdb = Path.Combine(NewDir("threes"), "Bill" + DateTime.Today.ToString("yyyy-MM") + ".mdb");
            Sql(mdb, "CREATE TABLE wesun (s_date DATETIME, w_datetime TEXT, u_time TEXT, ds TEXT, code TEXT, type TEXT, c_charge TEXT);" +
                "INSERT INTO wesun VALUES ('" + Today + " 00:00:00', '" + Today + " 11:05', '00:03:10', '8306', '02788886666', '国内', '2.10')");
            Store("phone_threes_setting.xml", "<ThreeSSetting><IsUseMdb>true</IsUseMdb><DatabaseFilePath>" + mdb +
                "</DatabaseFilePath>" + LastDate() + "</ThreeSSetting>");
            StartMonitorAfterAFailedPass(Load("ThreeS"));
            // The call time comes from w_datetime, to the minute, and the u_time 00:03:10 gives
            // 190 s.
            Assert.Equal(new[] { "8306|02788886666|T 11:05:00|190|2.1|国内" }, Bills());
        }

        [Fact]
        public void ThreeSBillsItsTextFileAndKeepsTheLinesItCannotRead()
        {
            string txt = Path.Combine(NewDir("threes-txt"), "bill.txt");
            // One record with fields split by spaces, and a line too short to parse. After
            // billing, the record is taken out of the file and the short line stays.
            File.WriteAllText(txt, "1 8310 a b " + Today + " 13:00:00 00:01:30 c 13900002222 d 0.60 移动\nshort line\n");
            Store("phone_threes_setting.xml", "<ThreeSSetting><IsUseMdb>false</IsUseMdb><DataFilePath>" + txt +
                "</DataFilePath></ThreeSSetting>");
            IPhone phone = Load("ThreeS");
            // While the billing software holds the file for writing, the pass leaves it as it is.
            using (new FileStream(txt, FileMode.Append, FileAccess.Write, FileShare.Read))
                phone.StartMonitor();
            // While the file was held open, no bill was made.
            Assert.Empty(Bills());
            // Once the file is free, the pass bills the record of 00:01:30 as 90 s.
            phone.StartMonitor();
            Assert.Equal(new[] { "8310|13900002222|T 13:00:00|90|0.6|移动" }, Bills());
            Assert.Equal("short line\n", File.ReadAllText(txt));
        }

        [Fact]
        public void IpcPricesItsAcrLinesByTheClientsRatesAndKeepsUnratedLines()
        {
            NewDir("ipc");
            PhoneRate rate = new PhoneRate();
            rate.Header = "0";
            rate.TypeName = "长途";
            rate.FirstTime = 180;
            rate.FirstRate = 0.5;
            rate.UnitTime = 60;
            rate.UnitRate = 0.2;
            PhoneRateConfigManager.CreatePhoneRate(rate);
            // Builds an acr line of 21 fields joined by |. It sets only the called number (5), the
            // start as yyyyMMddHHmmss (7), the seconds (9), the caller (16) and field 20.
            Func<string, string, string> line = (called, seconds) =>
            {
                string[] fields = Enumerable.Repeat("", 21).ToArray();
                fields[5] = called;
                fields[7] = DateTime.Today.ToString("yyyyMMdd") + "120000";
                fields[9] = seconds;
                fields[16] = "8307";
                fields[20] = "1";
                return string.Join("|", fields);
            };
            string acr = Path.Combine(dir, DateTime.Today.ToString("yyyyMMdd") + "_0.acr");
            // 01088886666 matches the rate header 0. 88886666 matches no rate, so its line stays
            // in the file for a later pass.
            File.WriteAllText(acr, line("01088886666", "250") + "\n" + line("88886666", "30") + "\n");
            Store("phone_ipc_setting.xml", "<IpcSetting>" + LastDate() + "<DataFileDir>" + dir + "</DataFileDir></IpcSetting>");
            IPhone phone = Load("Ipc");
            // While the phone system holds the file for writing, the pass leaves it as it is; then it writes a call.
            using (new FileStream(acr, FileMode.Append, FileAccess.Write, FileShare.Read))
                phone.StartMonitor();
            Assert.Empty(Bills());
            // Appended after the blocked pass and timed at 13:00, so the next pass finds this line
            // as well. At 60 s it falls within the first 180 s and costs 0.5.
            File.AppendAllText(acr, line("02088886666", "60").Replace("120000", "130000") + "\n");
            phone.StartMonitor();
            // 250 s: 0.5 for the first 180 s and two started 60 s units of 0.2.
            Assert.Equal(new[] { "8307|01088886666|T 12:00:00|250|0.9|国内长途", "8307|02088886666|T 13:00:00|60|0.5|国内长途" }, Bills());
            // After the pass, only the unrated line is left in the file.
            Assert.Equal(line("88886666", "30") + "\n", File.ReadAllText(acr));
        }

        [Fact]
        public void Jhy2000BillsItsDayFileOnceTheSwitchLetsItBeRead()
        {
            string txt = Path.Combine(NewDir("jhy2000"), DateTime.Today.ToString("yyyyMMdd") + ".txt");
            // 000205 reads as 2 min 5 s, that is 125 s. The second record, type 09 with a charge
            // of 0.00, gives no bill.
            File.WriteAllText(txt, "A" + DateTime.Today.ToString("yyyyMMdd") + "101500 000205 8301 x 01088886666 02 1.50\n" +
                "A" + DateTime.Today.ToString("yyyyMMdd") + "102000 000100 8302 x 8303 09 0.00\n");
            Store("phone_jhy2000_setting.xml", "<Jhy2000Setting><DataFilePath>" + txt + "</DataFilePath>" + LastDate() + "</Jhy2000Setting>");
            IPhone phone = Load("Jhy2000");
            // While the switch holds the day's file, the pass fails and the day stays to be read.
            using (new FileStream(txt, FileMode.Append, FileAccess.Write, FileShare.None))
                phone.StartMonitor();
            // Once the file is released, the same day's file is read.
            phone.StartMonitor();
            Assert.Equal(new[] { "8301|01088886666|T 10:15:00|125|1.5|国内长途" }, Bills());
        }

        [Fact]
        public void AlcatelBillsItsFoxProRowsWithACharge()
        {
            NewDir("alcatel");
            // A SQLite file named Bill.dbf supplies the rows. The extension and number carry
            // trailing blanks and the length a leading one, and Hd_hf holds the charge in
            // hundredths, 1250 for 12.5.
            Sql(Path.Combine(dir, "Bill.dbf"), "CREATE TABLE Bill (Hd_zj TEXT, Hd_gjsj DATETIME, Hd_sc TEXT, Hd_bj TEXT, Hd_hf INTEGER, Hd_zl TEXT);" +
                "INSERT INTO Bill VALUES ('8308  ', '" + Today + " 08:30:00', ' 95', '01088886666   ', 1250, '3')," +
                "('8309', '" + Today + " 08:40:00', '30', '88886666', 0, '1')," +
                "('8309', '" + DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd") + " 08:40:00', '30', '88886666', 100, '1')");
            // A LastDateTime of today's midnight leaves out the row from two days back, and the
            // zero-charge row is dropped as well.
            Store("phone_alcatel_setting.xml", "<AlcatelSetting><DataFilePath>" + dir + "/Bill.dbf</DataFilePath><LastDateTime>" +
                Today + "T00:00:00</LastDateTime></AlcatelSetting>");
            Load("Alcatel").StartMonitor();
            Assert.Equal(new[] { "8308|01088886666|T 08:30:00|95|12.5|国内" }, Bills());
        }

        [Fact]
        public void AlcatelSendsItsWakeUpAndClassFramesToTheSwitch()
        {
            NewDir("alcatel-pbx");
            // A listener on a free loopback port takes the switch's place. Each frame arrives on
            // its own connection and is read to its end.
            TcpListener pbx = new TcpListener(IPAddress.Loopback, 0);
            pbx.Start();
            try
            {
                // SendDelay 0 makes each frame go out without a wait.
                Store("phone_alcatel_setting.xml", "<AlcatelSetting><DataFilePath>" + dir + "/Bill.dbf</DataFilePath><PbxIp>127.0.0.1</PbxIp><PbxPort>" +
                    ((IPEndPoint)pbx.LocalEndpoint).Port + "</PbxPort><SendDelay>0</SendDelay></AlcatelSetting>");
                IPhone phone = Load("Alcatel");
                Func<string> received = () =>
                {
                    using (TcpClient client = pbx.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                        return reader.ReadToEnd();
                };
                // A frame is STX, then the body, then the XOR of the body's characters as two
                // lowercase hex digits, then ETX.
                Func<string, string> frame = body => "\u0002" + body + body.Aggregate(0, (crc, c) => crc ^ c).ToString("x2") + "\u0003";
                DateTime alarm = DateTime.Now.AddMinutes(30);

                phone.SetRoomAlarmTime("8301", alarm);
                // The wake-up frame: M, the room, blanks up to offset 48, the alarm time as HHmm,
                // and two blanks.
                Assert.Equal(frame("M 8301" + new string(' ', 42) + alarm.ToString("HHmm") + "  "), received());
                // An alarm two days ahead sends no frame, so the next connection accepted carries
                // the class frame.
                phone.SetRoomAlarmTime("8301", DateTime.Now.AddDays(2));
                phone.SetRoomPhoneClass("8302", 2);
                Assert.Equal(frame("M 8302" + new string(' ', 30) + "03" + new string(' ', 16)), received());
                // No further connection is waiting, which confirms that the far alarm sent
                // nothing.
                Assert.False(pbx.Pending());
            }
            finally
            {
                pbx.Stop();
            }
        }

        /// <summary>Huawei with its rates (huawei.mdb made by its huawei.sql) and the hotel software's short numbers.</summary>
        IPhone LoadHuawei()
        {
            NewDir("huawei");
            string rates = Path.Combine(dir, "huawei.mdb");
            // huawei.mdb is built from the plug-in's own huawei.sql. Its three rates are then set:
            // 180 s at 0.5 followed by 60 s units of 0.2 for TypeID 1, 60 s units of 0.6 for
            // TypeID 2, and 60 s units of 5 for TypeID 3.
            Sql(rates, File.ReadAllText(Path.Combine(TestEnv.BinDir, "Client", "Phone", "Huawei", "huawei.sql")) +
                "UPDATE T_PhoneRate SET FirstTime=180, FirstRate=0.5, UnitTime=60, UnitRate=0.2 WHERE TypeID=1;" +
                "UPDATE T_PhoneRate SET UnitTime=60, UnitRate=0.6 WHERE TypeID=2; UPDATE T_PhoneRate SET UnitTime=60, UnitRate=5 WHERE TypeID=3");
            // hotel.mdb maps long numbers to short ones: 8301 to 301 and 8302 to 302.
            Sql(Path.Combine(dir, "hotel.mdb"), "CREATE TABLE 长短号对照表 (长号 TEXT, 短号 TEXT); INSERT INTO 长短号对照表 VALUES ('8301', '301'), ('8302', '302')");
            // The setting points the data, record and hotel paths at the test folder, so the
            // plug-in's .bil and LIB files are found and written there.
            Store("phone_huawei_setting.xml", "<HuaweiSetting>" + LastDate() + "<DataFileDir>" + dir + "</DataFileDir><RecordFileDir>" + dir +
                "</RecordFileDir><HwhotelFilePath>" + dir + "/hotel.mdb</HwhotelFilePath></HuaweiSetting>");
            // The rates' connection string is set before PhoneManager makes the plug-in, which reads them then.
            TestEnv.Configure(s => { });
            // The plug-in assembly is loaded from its folder under the current directory, and
            // GetDir must resolve to that same folder in the build output.
            Type manager = Assembly.LoadFrom(Environment.CurrentDirectory + "\\Client\\Phone\\Huawei\\PMSClientPhone.Huawei.dll")
                .GetType("PMS.Client.Phone.Huawei.PhoneRateConfigManager");
            Assert.Equal(TestEnv.BinDir + "/Client/Phone/Huawei",
                ((string)manager.GetMethod("GetDir", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null)).Replace('\\', '/'));
            // Points the plug-in's static connection string at the huawei.mdb built above.
            manager.GetField("connectionString").SetValue(null, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + rates);
            return Load("Huawei");
        }

        [Fact]
        public void HuaweiPricesItsThreeCallTypesByItsOwnRates()
        {
            IPhone phone = LoadHuawei();
            Func<int, int, byte, string, byte[]> record = (minute, seconds, type, called) =>
            {
                // A 118-byte record filled with 0xff, into which only the fields that the test
                // sets are written.
                byte[] r = Enumerable.Repeat((byte)0xff, 118).ToArray();
                DateTime time = DateTime.Today.AddHours(14).AddMinutes(minute);
                // The start time at offset 8: two-digit year, month, day, hour, minute and second,
                // one byte each.
                new byte[] { (byte)(time.Year % 100), (byte)time.Month, (byte)time.Day, (byte)time.Hour, (byte)time.Minute, 0 }.CopyTo(r, 8);
                // The call length, low byte first at offsets 20 and 21: 200 s gives 0xC8 and 0x00.
                r[20] = (byte)seconds;
                r[21] = (byte)(seconds >> 8);
                // The caller 8301, packed two digits per byte.
                new byte[] { 0x83, 0x01 }.CopyTo(r, 26);
                r[37] = type;
                // The called number from offset 38, two decimal digits per byte with the first in
                // the high half. An odd count ends in 0x0f, so 01088886666 takes six bytes, the
                // last being 0x6f.
                for (int i = 0; i < called.Length; i += 2)
                    r[38 + i / 2] = (byte)(((called[i] - '0') << 4) | (i + 1 < called.Length ? called[i + 1] - '0' : 0x0f));
                return r;
            };
            // The day's .bil file holds the four records back to back, 472 bytes, a minute apart
            // from 14:00.
            File.WriteAllBytes(Path.Combine(dir, DateTime.Today.ToString("yyyyMMdd") + ".bil"), record(0, 30, 0, "").Concat(record(1, 200, 0, "88886666"))
                .Concat(record(2, 130, 0, "01088886666")).Concat(record(3, 61, 3, "0044123456")).ToArray());
            StartMonitorAfterAFailedPass(phone);
            // Local: 0.5 for 180 s and one started 60 s unit of 0.2; a local call dialled with 0 is national: three
            // started units of 0.6; international: two units of 5. A record with no called number is local.
            Assert.Equal(new[] { "8301||T 14:00:00|30|0.5|本地市话", "8301|88886666|T 14:01:00|200|0.7|本地市话",
                "8301|01088886666|T 14:02:00|130|1.8|国内长途", "8301|0044123456|T 14:03:00|61|10.0|国际长途" }, Bills());
        }

        [Fact]
        public void HuaweiWritesWakeUpsAndPhoneClassesIntoItsLibFiles()
        {
            IPhone phone = LoadHuawei();
            // 7.5 hours after midnight gives a 07:30 wake-up.
            phone.SetRoomAlarmTime("8301", DateTime.Today.AddHours(7.5));
            phone.SetRoomPhoneClass("8302", 2);
            // Both files key the room by its short number from hotel.mdb, 302 and 301, padded with
            // NULs to eight bytes. The wake-up record ends with its time as HH:mm.
            Assert.Equal(Encoding.ASCII.GetBytes("302\0\0\0\0\0\u0005\u0004\0"), File.ReadAllBytes(Path.Combine(dir, "DHQX.LIB")));
            Assert.Equal(Encoding.ASCII.GetBytes("301\0\0\0\0\0" + "\0" + "07:30"), File.ReadAllBytes(Path.Combine(dir, "JIAOXING.LIB")));
            // Class 0 rewrites the same room's single record in DHQX.LIB rather than adding
            // another.
            phone.SetRoomPhoneClass("8302", 0);
            Assert.Equal(Encoding.ASCII.GetBytes("302\0\0\0\0\0\u0001\u0001\0"), File.ReadAllBytes(Path.Combine(dir, "DHQX.LIB")));
        }

        [Fact]
        public void HuaweiStoresFractionalRatesWhereTheDecimalSeparatorIsAComma()
        {
            Assembly huawei = LoadHuawei().GetType().Assembly;
            object rate = Activator.CreateInstance(huawei.GetType("PMS.Client.Phone.Huawei.PhoneRate"));
            // The values are set by reflection because the plug-in's PhoneRate type is only
            // reached at run time.
            foreach (KeyValuePair<string, object> value in new Dictionary<string, object> { { "TypeID", 1 }, { "FirstTime", 120 },
                { "FirstRate", 0.4 }, { "UnitTime", 30 }, { "UnitRate", 0.15 } })
                rate.GetType().GetProperty(value.Key).SetValue(rate, value.Value);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, 0.4 formats as 0,4. The values read back below must still use a point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                huawei.GetType("PMS.Client.Phone.Huawei.PhoneRateConfigManager").GetMethod("ModifyPhoneRate").Invoke(null, new[] { rate });
            }
            finally
            {
                // Restored in finally so that the thread's culture does not carry into later
                // tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "huawei.mdb")))
            {
                conn.Open();
                // Read back through SQLite, each stored number must equal the value that was set.
                Assert.Equal("120|0.4|30|0.15", new SqliteCommand("SELECT FirstTime || '|' || FirstRate || '|' || UnitTime || '|' || UnitRate " +
                    "FROM T_PhoneRate WHERE TypeID=1", conn).ExecuteScalar());
            }
        }
    }
}
