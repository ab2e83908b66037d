/*
 * Checks seven more Jet-based police plug-ins against scripted databases; one of them is queried
 * only through the TCP server that answers room requests. Data writes each area's script, either
 * whole as guests.sql or split into one .sql file per table, and returns the path to store. Use
 * stores that path, sets area and port and resets PoliceManager, and AssertGuests then compares
 * the guests of room 8101 in order. Ask is a bare client that sends one request and reads until
 * the server closes the connection.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using PMS.Client.Manager;
using PMS.Client.Police;
using Xunit;
using AreaSetting = PMS.Client.Police.PoliceSetting;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The Jet police plug-ins Welsalor, Shanghai, Beijing2, Beijing, Hainan, Hebei, Valletia, each loaded by PoliceManager from bin/ and reading a
    /// small database made from a script (Hebei: a folder of one-table files): the guests in room 8101 come back
    /// with the codes of the area's dictionaries (name|id card type|country|province|nation|address); the
    /// checked-out guest does not, nor does a guest of room 81010 where there is one. Welsalor is asked through
    /// PoliceSocketServer.
    /// </summary>
    public class PoliceJetTests
    {
        /// <summary>
        /// Current guests checked in two hours after this time, departed ones a month before, so an
        /// empty check-out or one after it means still in.
        /// </summary>
        static readonly DateTime CheckIn = new DateTime(2024, 5, 1, 8, 0, 0);

        /// <summary>Makes the area's database from its scripts (one file per table name given, else guests.mdb).</summary>
        static string Data(string area, string sql, params string[] tables)
        {
            string dir = TestEnv.NewDir("Police" + area);
            // Without table names, the whole script serves one database named guests.mdb.
            if (tables.Length == 0)
            {
                File.WriteAllText(Path.Combine(dir, "guests.sql"), sql);
                return Path.Combine(dir, "guests.mdb");
            }
            foreach (string table in tables)
            {
                // Keeps only lines naming the table between spaces. For Gnlk, both CREATE TABLE
                // Gnlk ( and INSERT INTO Gnlk VALUES match, while Jwlk and Xzqh lines do not. The
                // script's empty first line never matches, so each file starts with its CREATE.
                File.WriteAllText(Path.Combine(dir, table + ".sql"), string.Join("\n", sql.Split('\n').Where(l => l.Contains(" " + table + " "))));
                // A connection is opened and closed on each table's .db path before the plug-in
                // runs; the test uses no result from it, only needs Open not to throw.
                OleDbConnection conn = new OleDbConnection();
                conn.ConnectionString = "Data Source=" + Path.Combine(dir, table + ".db");
                conn.Open();
                conn.Close();
            }
            // The first table's file is the stored data path, e.g. Gnlk.db for Hebei; the other
            // tables sit beside it in the same folder.
            return Path.Combine(dir, tables[0] + ".db");
        }

        /// <summary>
        /// Plain look-ups keep the default 8885 and never start the server; only the server test
        /// passes a free port.
        /// </summary>
        static void Use(string area, string dataFile, int port = 8885)
        {
            PoliceSettingManager.GetInstance().StoreSetting(new AreaSetting { DataFilePath = dataFile, Password = "" });
            // Area and port are set together and before the reset, so the manager rebuilt next
            // sees both.
            TestEnv.Configure(s => { s.PoliceSetting.AreaPath = area; s.PoliceSetting.PolicePort = port; });
            TestEnv.Reset(typeof(PoliceManager));
        }

        /// <summary>
        /// Ordered name|id card type|country|province|nation|address strings must match, and every
        /// RoomNo must be exactly 8101.
        /// </summary>
        static void AssertGuests(string area, string dataFile, params string[] expected)
        {
            Use(area, dataFile);
            var guests = PoliceManager.GetInstance().Police.FindGuests("8101", CheckIn);
            Assert.Equal(expected, guests.Select(g => string.Join("|", g.Name, g.IdCardTypeID, g.CountryCode, g.ProvinceCode, g.Nationality, g.Address)));
            Assert.All(guests, g => Assert.Equal("8101", g.RoomNo));
        }

        static string Ask(int port, string request)
        {
            // Opens one connection per request, always to the loopback address.
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            using (MemoryStream reply = new MemoryStream())
            {
                // GetByteCount encodes the same string as GetBytes, so the count equals the array
                // length and the whole request is sent.
                client.GetStream().Write(Encoding.UTF8.GetBytes(request), 0, Encoding.UTF8.GetByteCount(request));
                // CopyTo returns only when the server closes its end, so the reply is everything
                // written on the connection; a close without writing gives an empty string.
                client.GetStream().CopyTo(reply);
                return Encoding.UTF8.GetString(reply.ToArray());
            }
        }

        /// <summary>
        /// Queries the running server as a client would: a normal room, an unknown room, a request
        /// with no time, an address holding an ampersand and a row with an empty sex. It then
        /// checks start-up on a taken port.
        /// </summary>
        [Fact]
        public void WelsalorThroughTheServer()
        {
            int port = TestEnv.FreePort();
            Use("Welsalor", Data("Welsalor", @"
CREATE TABLE dengji (dj_ruzhufanghao, dj_tuifangshijian DATETIME, dj_xingming, dj_xingbie, dj_zhengjianleixing, dj_zhengjianhaoma, dj_shengshixian, dj_minzu, dj_xiangzhi, dj_chushengriqi DATETIME, dj_ruzhushijian DATETIME);
INSERT INTO dengji VALUES ('8101', NULL, '张三', '1', '11', '110101', '110101', '01', '北京', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO dengji VALUES ('8101', '2024-04-02 10:00:00', '李四', '2', '11', '110101', '110101', '01', '北京', '1980-01-01 00:00:00', '2024-04-01 10:00:00');
INSERT INTO dengji VALUES ('8102', NULL, '王五', '1', '11', '110101', '110101', '01', '北京A&B大厦', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO dengji VALUES ('81010', NULL, '王五', '1', '11', '110101', '110101', '01', '北京', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO dengji VALUES ('8103', NULL, '赵六', '', '11', '110101', '110101', '01', '北京', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
CREATE TABLE Foreigner (f_room, f_tuifangshijian DATETIME, f_firstname, f_lastname, f_xingbie, f_idtype, f_idnumber, f_guoji, f_birth DATETIME, f_ruzhushijian DATETIME);
INSERT INTO Foreigner VALUES ('8101', NULL, 'John', 'Smith', '2', '14', 'P123', 'USA', '1970-02-03 00:00:00', '2024-05-01 10:00:00');
INSERT INTO Foreigner VALUES ('81010', NULL, 'Jane', 'Doe', '2', '14', 'P456', 'USA', '1970-02-03 00:00:00', '2024-05-01 10:00:00');"), port);
            // Reset before GetInstance, so the server is built after Use has stored this area and
            // port.
            TestEnv.Reset(typeof(PoliceSocketServer));
            PoliceSocketServer server = PoliceSocketServer.GetInstance();
            server.Start();
            try
            {
                // Half a second for the listener to come up before the first connection.
                System.Threading.Thread.Sleep(500);
                string reply = Ask(port, "<x><room>8101</room><time>2024-05-01 08:10:00</time></x>");
                // The reply ends in a NUL after the closing tag, which is trimmed before parsing.
                Assert.EndsWith("</PoliceResponse>\0", reply);
                // Child values are joined in document order, so the order of each Guest's elements
                // is fixed here. Stored codes reappear converted, e.g. region 110101 as province
                // 110000, and checked-out or 81010 rows are absent.
                Assert.Equal(new[] { "8101|2024-05-01 10:00:00|11|110101|张三||||汉族|0|1|geo.cn|110000|北京|1980-01-01",
                    "8101|2024-05-01 10:00:00|14|P123|John Smith|||||1|2|geo.us|||1970-02-03" },
                    XElement.Parse(reply.TrimEnd('\0')).Elements("Guest").Select(g => string.Join("|", g.Elements().Select(e => e.Value))));
                // An unknown room still gets a well-formed empty response with its terminator.
                Assert.Equal("<PoliceResponse></PoliceResponse>\0", Ask(port, "<x><room>9999</room><time>2024-05-01 08:10:00</time></x>"));
                // A request lacking the time element gets no bytes at all; the connection just
                // closes.
                Assert.Equal("", Ask(port, "<x><room>8101</room>"));
                // Parse would reject a bare & in the reply, and Value unescapes &amp;, so the
                // address must travel escaped and come back whole.
                Assert.Equal("北京A&B大厦", XElement.Parse(Ask(port, "<x><room>8102</room><time>2024-05-01 08:10:00</time></x>").TrimEnd('\0')).Descendants("Address").Single().Value);
                // A guest row that cannot be read fails the look-up: no reply rather than an empty one.
                Assert.Equal("", Ask(port, "<x><room>8103</room><time>2024-05-01 08:10:00</time></x>"));
                // Passes the server type and the message text to TestEnv and requires true when
                // starting on a port already in use.
                Assert.True(TestEnv.StartsOnTakenPort(typeof(PoliceSocketServer), "公安异常"));
            }
            finally
            {
                // Runs even after a failed assertion, so the listener on this port is stopped and
                // the singleton reset for later tests.
                server.Stop();
                TestEnv.Reset(typeof(PoliceSocketServer));
            }
        }

        /// <summary>
        /// A check-out two days after CheckIn still counts as staying. Region 310101 gives 310000,
        /// while the one-digit 3 gives a single space; nation codes come back as names. A NULL
        /// birth date keeps the row, the foreign id type stays 14 and GBR gives geo.gb.
        /// </summary>
        [Fact]
        public void Shanghai()
        {
            AssertGuests("Shanghai", Data("Shanghai", @"
CREATE TABLE dengji (dj_ruzhufanghao, dj_tuifangshijian DATETIME, dj_xingming, dj_xingbie, dj_zhengjianleixing, dj_zhengjianhaoma, dj_shengshixian, dj_minzu, dj_xiangzhi, dj_chushengriqi DATETIME, dj_ruzhushijian DATETIME);
INSERT INTO dengji VALUES ('8101', '2024-05-03 12:00:00', '张三', '1', '11', '310101', '310101', '03', '上海', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO dengji VALUES ('8101', '2024-04-02 12:00:00', '李四', '2', '11', '310101', '310101', '01', '上海', '1980-01-01 00:00:00', '2024-04-01 10:00:00');
INSERT INTO dengji VALUES ('81010', '2024-05-03 12:00:00', '王五', '1', '11', '310101', '310101', '01', '上海', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO dengji VALUES ('8101', '2024-05-03 12:00:00', '赵六', '2', '11', '310101', '3', '01', '上海', '1981-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO dengji VALUES ('8101', '2024-05-03 12:00:00', '钱七', '1', '11', '310101', '310101', '03', '上海', NULL, '2024-05-01 10:00:00');
CREATE TABLE Foreigner (f_room, f_tuifangshijian DATETIME, f_firstname, f_lastname, f_xingbie, f_idtype, f_idnumber, f_guoji, f_birth DATETIME, f_ruzhushijian DATETIME);
INSERT INTO Foreigner VALUES ('8101', '2024-05-03 12:00:00', 'John', 'Smith', '1', '14', 'P123', 'GBR', '1970-02-03 00:00:00', '2024-05-01 10:00:00');
INSERT INTO Foreigner VALUES ('81010', '2024-05-03 12:00:00', 'Jane', 'Doe', '2', '14', 'P456', 'GBR', '1970-02-03 00:00:00', '2024-05-01 10:00:00');"),
                "张三|11|geo.cn|310000|回族|上海", "赵六|11|geo.cn| |汉族|上海", "钱七|11|geo.cn|310000|回族|上海", "John Smith|14|geo.gb| ||");
        }

        /// <summary>
        /// Nation dictionary appended to both Beijing scripts; its leading newline puts its CREATE
        /// on a line of its own.
        /// </summary>
        const string Nations = @"
CREATE TABLE dir_nation (ID, Name);
INSERT INTO dir_nation VALUES ('01', '汉族');";

        /// <summary>
        /// Domestic rows have an empty name, so the expected name can only come from chinese_photo,
        /// matched by guest_ID. CheckStatus 0 means staying and 1 departed. Province 11 is expected
        /// as 110000, and country 502 as geo.us.
        /// </summary>
        [Fact]
        public void Beijing2()
        {
            AssertGuests("Beijing2", Data("Beijing2", @"
CREATE TABLE chinese (guest_ID, room_no, CheckStatus, name, sex, card_type, card_no, addr_province, nation, birthday, tenter_time DATETIME);
INSERT INTO chinese VALUES (1, '8101', '0', '', '1', '11', '', '11', '01', '19800101', '2024-05-01 10:00:00');
INSERT INTO chinese VALUES (2, '8101', '1', '', '2', '11', '', '11', '01', '19800101', '2024-04-01 10:00:00');
CREATE TABLE chinese_photo (guest_ID, name, card_no);
INSERT INTO chinese_photo VALUES (1, '张三', '110101');
INSERT INTO chinese_photo VALUES (2, '李四', '110101');
CREATE TABLE [foreign] (room_no, CheckStatus, english_firstname, english_surname, sex, card_type, card_no, country, birthday, tenter_time DATETIME);
INSERT INTO [foreign] VALUES ('8101', '0', 'John', 'Smith', '1', '14', 'P123', '502', '19700203', '2024-05-01 10:00:00');" + Nations),
                "张三|11|geo.cn|110000|汉族|", "John Smith|14|geo.us| ||");
        }

        /// <summary>
        /// Unlike Beijing2, names sit in chinese itself, addr_detail fills the address, and birth
        /// and entry times are DATETIME columns.
        /// </summary>
        [Fact]
        public void Beijing()
        {
            AssertGuests("Beijing", Data("Beijing", @"
CREATE TABLE chinese (room_no, CheckStatus, name, sex, card_type, card_no, addr_province, nation, addr_detail, tbirthday DATETIME, tenter_time DATETIME);
INSERT INTO chinese VALUES ('8101', '0', '张三', '1', '11', '110101', '11', '01', '东城区', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO chinese VALUES ('8101', '1', '李四', '2', '11', '110101', '11', '01', '东城区', '1980-01-01 00:00:00', '2024-04-01 10:00:00');
CREATE TABLE [foreign] (room_no, CheckStatus, english_firstname, english_surname, sex, card_type, card_no, country, tbirthday DATETIME, tenter_time DATETIME);
INSERT INTO [foreign] VALUES ('8101', '0', 'John', 'Smith', '1', '14', 'P123', '502', '1970-02-03 00:00:00', '2024-05-01 10:00:00');" + Nations),
                "张三|11|geo.cn|110000|汉族|东城区", "John Smith|14|geo.us| ||");
        }

        /// <summary>
        /// FISLEAVE 0 or 1 is numeric here. Region 460100 gives 460000, and nation 08 comes back as
        /// a name even though the script holds no dictionary table; JPN gives geo.jp.
        /// </summary>
        [Fact]
        public void Hainan()
        {
            AssertGuests("Hainan", Data("Hainan", @"
CREATE TABLE TINTERNALGUESTS (FLIVEINROOMCODE, FISLEAVE, FNAME, FSEX, FPAPERTYPE, FPAPERCODE, FCANTONCODE, FFOLK, FGUESTADDRESS, FBIRTHDAY, FLIVEINTIME);
INSERT INTO TINTERNALGUESTS VALUES ('8101', 0, '张三', '1', '11', '460100', '460100', '08', '海口', '19800101', '202405011000');
INSERT INTO TINTERNALGUESTS VALUES ('8101', 1, '李四', '2', '11', '460100', '460100', '01', '海口', '19800101', '202404011000');
INSERT INTO TINTERNALGUESTS VALUES ('81010', 0, '王五', '1', '11', '460100', '460100', '01', '海口', '19800101', '202405011000');
CREATE TABLE TOVERSEASGUESTS (FLIVEINROOMCODE, FISLEAVE, FENFIRSTNAME, FENLASTNAME, FSEX, FPAPERTYPE, FPAPERCODE, FNATIONALITY, FBIRTHDAY, FLIVEINTIME);
INSERT INTO TOVERSEASGUESTS VALUES ('8101', 0, 'John', 'Smith', '1', '14', 'P123', 'JPN', '19700203', '202405011000');
INSERT INTO TOVERSEASGUESTS VALUES ('81010', 0, 'Jane', 'Doe', '2', '14', 'P456', 'JPN', '19700203', '202405011000');"),
                "张三|11|geo.cn|460000|壮族|海口", "John Smith|14|geo.jp| ||");
        }

        /// <summary>
        /// Uses Data's per-table mode, so Gnlk.db is stored and Jwlk and Xzqh lie beside it. The
        /// address joins the Xzqh name for 130102 with XZ. The country 'USA ', with a trailing
        /// space, still gives geo.us.
        /// </summary>
        [Fact]
        public void HebeiParadoxFolder()
        {
            AssertGuests("Hebei", Data("Hebei", @"
CREATE TABLE Gnlk (RZFH, TFSJ, XM, XB, ZJLX, ZJHM, SSXQ, MZ, XZ, CSRQ, RZSJ);
INSERT INTO Gnlk VALUES ('8101', NULL, '张三', '1', '11', '130102', '130102', '08', '建设路1号', '19800101', '202405011000');
INSERT INTO Gnlk VALUES ('8101', '202404021000', '李四', '2', '11', '130102', '130102', '01', '', '19800101', '202404011000');
INSERT INTO Gnlk VALUES ('81010', NULL, '王五', '1', '11', '130102', '130102', '01', '', '19800101', '202405011000');
CREATE TABLE Jwlk (RZFH, TFSJ, XM, XB, ZJLX, ZJHM, GJ, CSRQ, RZSJ);
INSERT INTO Jwlk VALUES ('8101', NULL, 'John Smith', '1', '14', 'P123', 'USA ', '19700203', '202405011000');
INSERT INTO Jwlk VALUES ('81010', NULL, 'Jane Doe', '2', '14', 'P456', 'USA ', '19700203', '202405011000');
CREATE TABLE Xzqh (DM, MC);
INSERT INTO Xzqh VALUES ('130102', '河北省石家庄市长安区');", "Gnlk", "Jwlk", "Xzqh"),
                "张三|11|geo.cn|130000|壮族|河北省石家庄市长安区建设路1号", "John Smith|14|geo.us|||");
        }

        /// <summary>
        /// The address is DJ_XIANGZHI alone, with no region name in front, though DJ_SHENGSHIXIAN
        /// 310101 still gives province 310000; NULL check-outs mark guests still in.
        /// </summary>
        [Fact]
        public void Valletia()
        {
            AssertGuests("Valletia", Data("Valletia", @"
CREATE TABLE cguester (DJ_RUZHUFANGHAO, DJ_TUIFANGSHIJIAN, DJ_XINGMING, DJ_XINGBIE, DJ_ZHENGJIANLEIXING, DJ_ZHENGJIANHAOMA, DJ_SHENGSHIXIAN, DJ_MINZU, DJ_XIANGZHI, DJ_CHUSHENGRIQI DATETIME, DJ_RUZHUSHIJIAN DATETIME);
INSERT INTO cguester VALUES ('8101', NULL, '张三', '2', '11', '310101', '310101', '01', '人民路1号', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO cguester VALUES ('8101', '2024-04-02 10:00:00', '李四', '2', '11', '310101', '310101', '01', '', '1980-01-01 00:00:00', '2024-04-01 10:00:00');
INSERT INTO cguester VALUES ('81010', NULL, '王五', '1', '11', '310101', '310101', '01', '', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
CREATE TABLE eguester (f_room, f_tuifangshijian, f_firstname, f_lastname, f_xingbie, f_idtype, f_idnumber, f_guoji, f_birth DATETIME, f_ruzhushijian DATETIME);
INSERT INTO eguester VALUES ('8101', NULL, 'John', 'Smith', '1', '14', 'P123', 'GBR', '1970-02-03 00:00:00', '2024-05-01 10:00:00');
INSERT INTO eguester VALUES ('81010', NULL, 'Jane', 'Doe', '2', '14', 'P456', 'GBR', '1970-02-03 00:00:00', '2024-05-01 10:00:00');"),
                "张三|11|geo.cn|310000|汉族|人民路1号", "John Smith|14|geo.gb|||");
        }

        /// <summary>
        /// Each area is pointed at a guests.mdb in a new folder where Data wrote no script, and the
        /// look-up must throw.
        /// </summary>
        [Theory]
        [InlineData("Shanghai")]
        [InlineData("Hainan")]
        [InlineData("Valletia")]
        public void LookUpFailsWhenTheDatabaseCannotBeOpened(string area)
        {
            Use(area, Path.Combine(TestEnv.NewDir("Police" + area), "guests.mdb"));
            Assert.ThrowsAny<Exception>(() => PoliceManager.GetInstance().Police.FindGuests("8101", CheckIn));
        }
    }
}
