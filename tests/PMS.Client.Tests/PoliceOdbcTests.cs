/*
 * Checks five police plug-ins that read through ODBC, each against a SQLite database the test
 * rebuilds through the SQLite3 driver. The static constructor writes an odbc.ini with three DSNs
 * and sets ODBCINI before any ODBC use. AssertGuests then recreates the named database file from
 * its script, stores a setting with only a password, sets the area and resets PoliceManager. It
 * compares the guests of room 8101 found at the current time, this time including each entry time.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using PMS.Client.Manager;
using PMS.Client.Police;
using Xunit;
using AreaSetting = PMS.Client.Police.PoliceSetting;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The police plug-ins that read through ODBC DSNs (Gallero, Wuxi, Yantai: an odbc.ini named by ODBCINI, SQLite
    /// databases through the SQLite3 driver) or SQL Server (Suzhou, Jinan: the stand-in's bin/SqlServer/&lt;catalog&gt;.db),
    /// each loaded by PoliceManager from bin/: the guests in room 8101 come back with the area's codes
    /// (name|id card type|country|province|nation|address|enter time); the checked-out guest does not.
    /// </summary>
    public class PoliceOdbcTests
    {
        /// <summary>
        /// A field initialiser, so it runs before the static constructor body and Dir is known when
        /// odbc.ini is written into it.
        /// </summary>
        static readonly string Dir = TestEnv.NewDir("PoliceOdbc");

        /// <summary>
        /// Each section names the SQLite3 driver and Dir/&lt;dsn&gt;.db; for example, [sjk] points
        /// at sjk.db, the file the Gallero test builds.
        /// </summary>
        static PoliceOdbcTests()
        {
            // Before the first ODBC call of the process, which reads the DSNs.
            File.WriteAllText(Path.Combine(Dir, "odbc.ini"), string.Join("\n",
                new[] { "sjk", "dh2007", "local" }.Select(dsn => "[" + dsn + "]\nDriver=SQLite3\nDatabase=" + Path.Combine(Dir, dsn + ".db") + "\n")));
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(Dir, "odbc.ini"));
        }

        static void AssertGuests(string area, string dbFile, string sql, params string[] expected)
        {
            // Deleting first lets the two SQL Server areas share police.db without an earlier
            // test's tables clashing; File.Delete does not throw for a missing file.
            File.Delete(dbFile);
            using (OdbcConnection conn = new OdbcConnection("Driver=SQLite3;Database=" + dbFile))
            {
                conn.Open();
                // Splits on every semicolon, so no value may contain one, and each script's last
                // statement has no trailing semicolon that would leave an empty command.
                foreach (string statement in sql.Split(';'))
                    new OdbcCommand(statement, conn).ExecuteNonQuery();
            }
            // No DataFilePath is stored; these areas find their data through the DSNs or
            // bin/SqlServer.
            PoliceSettingManager.GetInstance().StoreSetting(new AreaSetting { Password = "police" });
            TestEnv.Configure(s => s.PoliceSetting.AreaPath = area);
            TestEnv.Reset(typeof(PoliceManager));

            // The current time is the look-up time: departed rows have past check-outs, while
            // current rows have none, an empty one or twelve zeros.
            var guests = PoliceManager.GetInstance().Police.FindGuests("8101", DateTime.Now);

            // EnterTime is formatted to twelve digits down to the minute, so each row's entry
            // column is checked as well.
            Assert.Equal(expected, guests.Select(g => string.Join("|", g.Name, g.IdCardTypeID, g.CountryCode, g.ProvinceCode, g.Nationality, g.Address, g.EnterTime.ToString("yyyyMMddHHmm"))));
            Assert.All(guests, g => Assert.Equal("8101", g.RoomNo));
        }

        static string SqlServerDb()
        {
            // Both SQL Server areas read this one police.db, whose folder is created when absent.
            Directory.CreateDirectory(Path.Combine(TestEnv.BinDir, "SqlServer"));
            return Path.Combine(TestEnv.BinDir, "SqlServer", "police.db");
        }

        /// <summary>
        /// A NULL check-out means still in. The row with an empty CustStation and a NULL birthday
        /// is still returned, with a single-space province. The foreign table has a Chinese name
        /// and is read through HOTEL_ROOM and OUT_DATE.
        /// </summary>
        [Fact]
        public void Suzhou()
        {
            AssertGuests("Jiangsu-Suzhou", SqlServerDb(),
                "CREATE TABLE CustandCIForPOC (RoomID, CheckoutTime DATETIME, Custname, CustSex, IDType, IDNO, CustStation, CustNational, CustAddr, CustBirtday DATETIME, CheckinTime DATETIME);" +
                "INSERT INTO CustandCIForPOC VALUES ('8101', NULL, '张三', '1', '11', '320501198001011234', '320501', '汉族', '苏州', '1980-01-01 00:00:00', '2024-05-01 10:00:00');" +
                "INSERT INTO CustandCIForPOC VALUES ('8101', '2024-04-02 10:00:00', '李四', '2', '11', '320501198001011234', '320501', '汉族', '苏州', '1980-01-01 00:00:00', '2024-04-01 10:00:00');" +
                "INSERT INTO CustandCIForPOC VALUES ('8101', NULL, '王五', '2', '11', '320501198001011234', '', '汉族', '苏州', NULL, '2024-05-01 11:00:00');" +
                "CREATE TABLE 境外人员 (HOTEL_ROOM, OUT_DATE DATETIME, M_FN, X_SN, SEX, PASS_T, PASS_NO, P_NATIONAL, BIRTH_DATE DATETIME, CheckIN_DATE DATETIME);" +
                "INSERT INTO 境外人员 VALUES ('8101', NULL, 'John', 'Smith', '1', '14', 'P123', 'USA', '1970-02-03 00:00:00', '2024-05-01 10:00:00')",
                "张三|11|geo.cn|320000|01|苏州|202405011000", "王五|11|geo.cn| |01|苏州|202405011100", "John Smith|114|geo.us||||202405011000");
        }

        /// <summary>
        /// A NULL Sended marks a guest still in and 1 one already gone. An empty City gives a
        /// single-space province, and here the foreign row also gets a single space.
        /// </summary>
        [Fact]
        public void Jinan()
        {
            AssertGuests("Jinan", SqlServerDb(),
                "CREATE TABLE Guests_China (RoomNo, Sended, Name, Sex, Credentials, CredentialsNo, City, Nation, Address, BirthDay, ArriveTime);" +
                "INSERT INTO Guests_China VALUES ('8101', NULL, '王五', '2', '11', '370102198001011234', '', '汉族', '济南', '19800101', '202405011000');" +
                "INSERT INTO Guests_China VALUES ('8101', NULL, '张三', '1', '11', '370102198001011234', '370102', '回族', '济南', '19800101', '202405011000');" +
                "INSERT INTO Guests_China VALUES ('8101', '1', '李四', '2', '11', '370102198001011234', '370102', '汉族', '济南', '19800101', '202404011000');" +
                "CREATE TABLE Guests_Soil (RoomNo, Sended, M_FN, X_SN, SEX, PASS_T, PASS_NO, P_NATIONAL, BIRTH_DATE, ArriveTime);" +
                "INSERT INTO Guests_Soil VALUES ('8101', NULL, 'John', 'Smith', '1', '14', 'P123', 'USA', '19700203', '202405011000')",
                "王五|11|geo.cn| |01|济南|202405011000", "张三|11|geo.cn|370000|03|济南|202405011000", "John Smith|114|geo.us| |||202405011000");
        }

        /// <summary>
        /// Only a domestic table exists. Rows come back in table order, not by entry time: 10:45
        /// precedes 10:30. The one-digit region 1 gives a single space.
        /// </summary>
        [Fact]
        public void Gallero()
        {
            AssertGuests("Gallero", Path.Combine(Dir, "sjk.db"),
                "CREATE TABLE jh_lkxx (fh, tfsj, xm, xb, zjlx, zh, ssx, mz, xz, cs, rzsj);" +
                "INSERT INTO jh_lkxx VALUES ('8101', NULL, '王五', '2', '11', '110102198001011234', '1', '汉族', '北京', '19800101', '202405011045');" +
                "INSERT INTO jh_lkxx VALUES ('8101', NULL, '张三', '1', '11', '110102198001011234', '110102', '汉族', '北京', '19800101', '202405011030');" +
                "INSERT INTO jh_lkxx VALUES ('8101', '202404021000', '李四', '2', '11', '110102198001011234', '110102', '汉族', '北京', '19800101', '202404011000')",
                "王五|11|geo.cn| |01|北京|202405011045", "张三|11|geo.cn|110000|01|北京|202405011030");
        }

        /// <summary>
        /// One table holds both kinds of guest, split by 国外旅客 0 or 1, and a check-out of twelve
        /// zeros means still in. The foreign name comes back as JohnSmith, with no space.
        /// </summary>
        [Fact]
        public void Wuxi()
        {
            // Chinese column names first and shortest first, as Mono's ODBC reader needs; then 16 and 28 by position.
            string rest = string.Join(", ", Enumerable.Range(13, 16).Select(i => "c" + i));
            // Each row gets the same tail: region 320201 at position 16, entry time at 28, and
            // empty strings elsewhere. The domestic row is expected with province 320000 and the
            // foreign row with none.
            string values = string.Join(", ", Enumerable.Range(13, 16).Select(i => i == 16 ? "'320201'" : i == 28 ? "'202405011000'" : "''"));
            AssertGuests("Wuxi", Path.Combine(Dir, "dh2007.db"),
                "CREATE TABLE ht_guest (民族, 性别, 英文名, 英文姓, 入住房号, 退房时间, 国外旅客, 中文姓名, 证件类型, 详细地址, 国家地区, 证件号码, 出生日期, " + rest + ");" +
                "INSERT INTO ht_guest VALUES ('汉族', '1', '', '', '8101', '000000000000', '0', '张三', '11', '无锡', '', '320201198001011234', '19800101', " + values + ");" +
                "INSERT INTO ht_guest VALUES ('汉族', '2', '', '', '8101', '202404021000', '0', '李四', '11', '无锡', '', '320201198001011234', '19800101', " + values + ");" +
                "INSERT INTO ht_guest VALUES ('', '1', 'John', 'Smith', '8101', '000000000000', '1', '', '14', '', 'USA', 'P123', '19700203', " + values + ")",
                "张三|11|geo.cn|320000|01|无锡|202405011000", "JohnSmith|114|geo.us||||202405011000");
        }

        /// <summary>
        /// Two tables keyed by iroom, where an empty otime means still in. The foreign name joins
        /// ename and cname with a space, and JPN gives geo.jp.
        /// </summary>
        [Fact]
        public void Yantai()
        {
            AssertGuests("Yantai", Path.Combine(Dir, "local.db"),
                "CREATE TABLE ht_passenger1 (iroom, otime, name, sex, certype, certno, area, nation, address, birthday, itime);" +
                "INSERT INTO ht_passenger1 VALUES ('8101', '', '张三', '1', '11', '370602198001011234', '370602', '汉族', '烟台', '19800101', '202405011000');" +
                "INSERT INTO ht_passenger1 VALUES ('8101', '202404021000', '李四', '2', '11', '370602198001011234', '370602', '汉族', '烟台', '19800101', '202404011000');" +
                "CREATE TABLE ht_passenger2 (iroom, otime, ename, cname, sex, certype, certno, nation, birthday, itime);" +
                "INSERT INTO ht_passenger2 VALUES ('8101', '', 'John', 'Smith', '1', '14', 'P123', 'JPN', '19700203', '202405011000')",
                "张三|11|geo.cn|370000|01|烟台|202405011000", "John Smith|114|geo.jp||||202405011000");
        }
    }
}
