/*
 * Runs seven Jet-based police plug-ins against small scripted databases and checks the guest list
 * each one returns for room 8101. Each area test goes through AssertGuests, which writes the
 * script, stores the data path with an empty password, sets the area and resets PoliceManager.
 * Only then does it ask Police for the guests, so each test's setting is in place before the
 * plug-in is built. Results are compared in order as six pipe-joined fields, so both row order and
 * every code count. The closing theory runs the same set-up with no script and expects the look-up
 * to throw.
 */
using System;
using System.IO;
using System.Linq;
using PMS.Client.Manager;
using PMS.Client.Police;
using Xunit;
using AreaSetting = PMS.Client.Police.PoliceSetting;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The Jet police plug-ins Wuhan, Xiangtan, Elvilin, Sichuan, Ixsatia, Yunnan, Zhejiang, each loaded by PoliceManager from bin/ and reading a
    /// small database made from a script: the guests in room 8101 come back with the codes of the area's
    /// dictionaries (name|id card type|country|province|nation|address); the checked-out guest does not, nor does
    /// a guest of room 81010 where there is one.
    /// </summary>
    public class PoliceJet2Tests
    {
        /// <summary>
        /// Look-up time for every test here. Current guests checked in two hours after it and have
        /// either no check-out or one about two days later. The departed guest checked in and out
        /// about a month before, so only that row is expected to drop out.
        /// </summary>
        static readonly DateTime CheckIn = new DateTime(2024, 5, 1, 8, 0, 0);

        /// <summary>
        /// Builds the area's database from sql, points the police setting at it, switches area and
        /// compares the guests found for room 8101 with expected, element by element.
        /// </summary>
        static void AssertGuests(string area, string sql, params string[] expected)
        {
            string dir = TestEnv.NewDir("Police" + area);
            // Only the script is written here; nothing in this method creates guests.mdb, whose
            // path, with the same base name, is stored next.
            File.WriteAllText(Path.Combine(dir, "guests.sql"), sql);
            // Stored before the area is set and the manager reset, so the plug-in created
            // afterwards is given this path; every Jet area in this class uses an empty password.
            PoliceSettingManager.GetInstance().StoreSetting(new AreaSetting { DataFilePath = Path.Combine(dir, "guests.mdb"), Password = "" });
            TestEnv.Configure(s => s.PoliceSetting.AreaPath = area);
            // Reset is the last of the three set-up steps, so the GetInstance call below is the
            // first made under this test's setting and area.
            TestEnv.Reset(typeof(PoliceManager));

            // Several scripts also hold rows for room 81010, which starts with 8101, so only an
            // exact room match keeps them out of the result.
            var guests = PoliceManager.GetInstance().Police.FindGuests("8101", CheckIn);

            // Empty fields show as nothing between bars, and a single space appears where the area
            // supplies one. Every expected list puts domestic guests before foreign ones, so that
            // order is part of what is checked.
            Assert.Equal(expected, guests.Select(g => string.Join("|", g.Name, g.IdCardTypeID, g.CountryCode, g.ProvinceCode, g.Nationality, g.Address)));
            // Checked apart from the joined string because RoomNo is not in it; a guest from 81010
            // with otherwise matching fields would fail here.
            Assert.All(guests, g => Assert.Equal("8101", g.RoomNo));
        }

        /// <summary>
        /// Type and nation are stored as names here, and there is no region column. Yet province
        /// 420000 is expected, matching the first two digits of the id number. The foreign row
        /// joins SENNAME and SENX with a space, turns passport type 14 into 114 and leaves
        /// province, nation and address empty.
        /// </summary>
        [Fact]
        public void Wuhan()
        {
            AssertGuests("Wuhan", @"
CREATE TABLE INLANDFAREREGISTER (SROOMNO, SNAME, SSEX, SPAPERTYPE, SPAPERNO, SNATION, SNATIVEPLACE, DBORNDATE DATETIME, DLODYTIME DATETIME, DFADETIME DATETIME);
INSERT INTO INLANDFAREREGISTER VALUES ('8101', '张三', '1', '身份证', '420102198001011234', '汉族', '湖北武汉', '1980-01-01 00:00:00', '2024-05-01 10:00:00', NULL);
INSERT INTO INLANDFAREREGISTER VALUES ('8101', '李四', '2', '身份证', '110102198001011234', '汉族', '北京', '1980-01-01 00:00:00', '2024-04-01 10:00:00', '2024-04-02 10:00:00');
CREATE TABLE EXTERNALFAREREGISTER (SROOMNO, SENNAME, SENX, SSEX, passtype_code, SPAPERNO, SNATIONLITY_code, DBORNDATE DATETIME, DLODYTIME DATETIME, DFADETIME DATETIME);
INSERT INTO EXTERNALFAREREGISTER VALUES ('8101', 'John', 'Smith', '1', '14', 'P123', 'USA', '1970-02-03 00:00:00', '2024-05-01 10:00:00', NULL);",
                "张三|11|geo.cn|420000|汉族|湖北武汉", "John Smith|114|geo.us|||");
        }

        /// <summary>
        /// An empty ETIME marks a guest still in. An empty XZQH yields a single-space province,
        /// while 430302 yields 430000, and nation names come back as two-digit codes. The foreign
        /// row keeps its ADDRESS and gets a single-space province.
        /// </summary>
        [Fact]
        public void Xiangtan()
        {
            AssertGuests("Xiangtan", @"
CREATE TABLE T_GNLK (NOROOM, ETIME, NAME, SEX, IDNAME, IDCODE, XZQH, NATION, ADDRESS, BDATE, STIME);
INSERT INTO T_GNLK VALUES ('8101', '', '王五', '2', '11', '430302199001011234', '', '汉族', '湘潭', '19900101', '202405011000');
INSERT INTO T_GNLK VALUES ('8101', '', '张三', '1', '11', '430302199001011234', '430302', '回族', '湘潭', '19900101', '202405011000');
INSERT INTO T_GNLK VALUES ('8101', '202404021000', '李四', '2', '11', '430302199001011234', '430302', '汉族', '湘潭', '19900101', '202404011000');
CREATE TABLE T_GWLK (NOROOM, ETIME, FNAME, SURNAME, SEX, IDNAME, IDCODE, COUNTRY, ADDRESS, BDATE, STIME);
INSERT INTO T_GWLK VALUES ('8101', '', 'John', 'Smith', '1', '14', 'P123', 'USA', 'London', '19700203', '202405011000');",
                "王五|11|geo.cn| |01|湘潭", "张三|11|geo.cn|430000|03|湘潭", "John Smith|114|geo.us| ||London");
        }

        /// <summary>
        /// Logout times after CheckIn still count as staying, and the 81010 rows of both tables are
        /// left out. With no region column, 4401… in the id number goes with province 440000.
        /// </summary>
        [Fact]
        public void Elvilin()
        {
            AssertGuests("Elvilin", @"
CREATE TABLE T_LocalGuest (F_LoginRoom, F_LogoutTime, F_Name, F_Sex, F_CardType, F_CardNum, F_Nationality, F_HomeAddress, F_Birthday, F_LoginTime);
INSERT INTO T_LocalGuest VALUES ('8101', '202405031200', '张三', '1', '11', '440101198001011234', '回族', '广州', '19800101', '202405011000');
INSERT INTO T_LocalGuest VALUES ('8101', '202404021200', '李四', '2', '11', '440101198001011234', '汉族', '广州', '19800101', '202404011000');
INSERT INTO T_LocalGuest VALUES ('81010', '202405031200', '王五', '1', '11', '440101198001011234', '汉族', '广州', '19800101', '202405011000');
CREATE TABLE T_ForeignGuest (F_LoginRoom, F_LogoutTime, F_EnglishName, F_EnglishsurName, F_Sex, F_ViseType, F_ViseNum, F_NationNality, F_Birthday, F_LoginTime);
INSERT INTO T_ForeignGuest VALUES ('8101', '202405031200', 'John', 'Smith', '1', '14', 'P123', 'USA', '19700203', '202405011000');
INSERT INTO T_ForeignGuest VALUES ('81010', '202405031200', 'Jane', 'Doe', '2', '14', 'P456', 'USA', '19700203', '202405011000');",
                "张三|11|geo.cn|440000|03|广州", "John Smith|114|geo.us| ||");
        }

        /// <summary>
        /// City holds a region code: 510104 gives province 510000 and, through Dic_City, the full
        /// region name as address. The one-digit 5 has no match and gives a single-space province
        /// and no address. The dropped row differs only by an earlier RIn_time, as there is no
        /// check-out column.
        /// </summary>
        [Fact]
        public void Sichuan()
        {
            AssertGuests("Sichuan", @"
CREATE TABLE Guests_China (RoomNo, RIn_time, Name, Sex, Credentials, CredentialsNo, City, Nation, BirthDay);
INSERT INTO Guests_China VALUES ('8101', '2024/05/01 10:00', '王五', '2', '11', '510104198001011234', '5', '汉族', '1980/01/01');
INSERT INTO Guests_China VALUES ('8101', '2024/05/01 10:00', '张三', '1', '11', '510104198001011234', '510104', '藏族', '1980/01/01');
INSERT INTO Guests_China VALUES ('8101', '2024/04/01 10:00', '李四', '2', '11', '510104198001011234', '510104', '汉族', '1980/01/01');
CREATE TABLE Guests_Foreign (RoomNo, RIn_time, M_FN, X_SN, SEX, PASS_T, PASS_NO, P_NATIONAL, BIRTH_DATE);
INSERT INTO Guests_Foreign VALUES ('8101', '2024/05/01 10:00', 'John', 'Smith', '1', '14', 'P123', 'USA', '1970/02/03');
CREATE TABLE Dic_City (Code, Called);
INSERT INTO Dic_City VALUES ('510104', '四川省成都市锦江区');",
                "王五|11|geo.cn| |01|", "张三|11|geo.cn|510000|04|四川省成都市锦江区", "John Smith|114|geo.us|||");
            // A row with no sex fails the look-up instead of giving a partial list.
            Assert.Throws<FormatException>(() => AssertGuests("Sichuan", @"
CREATE TABLE Guests_China (RoomNo, RIn_time, Name, Sex, Credentials, CredentialsNo, City, Nation, BirthDay);
INSERT INTO Guests_China VALUES ('8101', '2024/05/01 10:00', '王五', '', '11', '510104198001011234', '510104', '汉族', '1980/01/01');"));
        }

        /// <summary>
        /// One table holds both kinds of guest. GUESTTYPE 100 rows are read as domestic and 300
        /// rows as foreign, whose name comes from FIRSTNAME and LASTNAME; an empty ETIME means
        /// still in.
        /// </summary>
        [Fact]
        public void Ixsatia()
        {
            AssertGuests("Ixsatia", @"
CREATE TABLE T_GUEST (ROOMID, ETIME, GUESTTYPE, NAME, SEX, IDTYPE, IDCODE, NATION, ADDRESS, BIRTHDAY, LTIME, FIRSTNAME, LASTNAME, COUNTRY);
INSERT INTO T_GUEST VALUES ('8101', '', '100', '张三', '1', '11', '530102198001011234', '苗族', '昆明', '19800101', '202405011000', '', '', '');
INSERT INTO T_GUEST VALUES ('8101', '', '300', '', '1', '14', 'P123', '', '', '19700203', '202405011000', 'John', 'Smith', 'USA');
INSERT INTO T_GUEST VALUES ('8101', '202404021000', '100', '李四', '2', '11', '530102198001011234', '汉族', '昆明', '19800101', '202404011000', '', '', '');",
                "张三|11|geo.cn|530000|06|昆明", "John Smith|114|geo.us| ||");
        }

        /// <summary>
        /// Sex, id type and country are written as words, yet they come back as 11, 114 and geo.us.
        /// A row with an empty SHENGSHIXIAN is still returned, with a single-space province. The
        /// foreign name is one upper-case field and is kept as written.
        /// </summary>
        [Fact]
        public void Yunnan()
        {
            // An empty date of the registration software reads '    .  .     ': a guest still in has no checkout time.
            AssertGuests("Yunnan", @"
CREATE TABLE NATIVE (RUZHUFANGHAO, TUIFANGSHIJIAN, XINGMING, XINGBIE, ZHENGJIANMINGCHENG, ZHENGJIANHAOMA, SHENGSHIXIAN, MINZU, XIANGZHI, CHUSHENGRIQI, RUZHUSHIJIAN);
INSERT INTO NATIVE VALUES ('8101', '    .  .     ', '张三', '女', '身份证', '530102198001011234', '云南省昆明市', '彝族', '昆明', '1980-01-01', '2024-05-01 10:00');
INSERT INTO NATIVE VALUES ('8101', '2024-04-02 12:00', '李四', '男', '身份证', '530102198001011234', '云南省昆明市', '汉族', '昆明', '1980-01-01', '2024-04-01 10:00');
INSERT INTO NATIVE VALUES ('81010', '    .  .     ', '王五', '男', '身份证', '530102198001011234', '云南省昆明市', '汉族', '昆明', '1980-01-01', '2024-05-01 10:00');
INSERT INTO NATIVE VALUES ('8101', '    .  .     ', '赵六', '女', '身份证', '530102198001011234', '', '彝族', '昆明', '1981-01-01', '2024-05-01 10:00');
CREATE TABLE FOREIGNER (RUZHUFANGHAO, TUIFANGSHIJIAN, YINGWENXM, XINGBIE, ZHENGJIANMC, ZHENGJIANHM, GUOJIDIQU, CHUSHENGRIQI, RUZHUSHIJIAN);
INSERT INTO FOREIGNER VALUES ('8101', '    .  .     ', 'JOHN SMITH', '男', '护照', 'P123', '美国', '1970-02-03', '2024-05-01 10:00');
INSERT INTO FOREIGNER VALUES ('81010', '    .  .     ', 'JANE DOE', '女', '护照', 'P456', '美国', '1970-02-03', '2024-05-01 10:00');",
                "张三|11|geo.cn|530000|07|昆明", "赵六|11|geo.cn| |07|昆明", "JOHN SMITH|114|geo.us|||");
        }

        /// <summary>
        /// The bit lksx splits rows into domestic (0) and foreign (1); the foreign name is xm2 then
        /// xm1. For the domestic row, jg 330102 gives province 330000 and its dmxzqh_tab name, to
        /// which zz is appended to form the address.
        /// </summary>
        [Fact]
        public void Zhejiang()
        {
            AssertGuests("Zhejiang", @"
CREATE TABLE jb_tab (fh, ldsj DATETIME, lksx BIT, xb, xm, xm1, xm2, zjlx, sfzh, gj, jg, mz, zz, csrq DATETIME, rzsj DATETIME);
INSERT INTO jb_tab VALUES ('8101', NULL, 0, '1', '张三', '', '', '11', '330102198001011234', '', '330102', '满族', '解放路1号', '1980-01-01 00:00:00', '2024-05-01 10:00:00');
INSERT INTO jb_tab VALUES ('8101', NULL, 1, '1', '', 'Smith', 'John', '14', 'P123', 'USA', '', '', '', '1970-02-03 00:00:00', '2024-05-01 10:00:00');
INSERT INTO jb_tab VALUES ('8101', '2024-04-02 10:00:00', 0, '2', '李四', '', '', '11', '330102198001011234', '', '330102', '汉族', '', '1980-01-01 00:00:00', '2024-04-01 10:00:00');
CREATE TABLE dmxzqh_tab (dmzm, dmqc);
INSERT INTO dmxzqh_tab VALUES ('330102', '浙江省杭州市上城区');",
                "张三|11|geo.cn|330000|11|浙江省杭州市上城区解放路1号", "John Smith|114|geo.us|||");
        }

        /// <summary>
        /// The area folder is new and no guests.sql is written into it, so the look-up has no
        /// script-made database; any exception type is accepted, but an empty result fails.
        /// </summary>
        [Theory]
        [InlineData("Elvilin")]
        [InlineData("Ixsatia")]
        [InlineData("Yunnan")]
        [InlineData("Zhejiang")]
        public void LookUpFailsWhenTheDatabaseCannotBeOpened(string area)
        {
            PoliceSettingManager.GetInstance().StoreSetting(new AreaSetting { DataFilePath = Path.Combine(TestEnv.NewDir("Police" + area), "guests.mdb"), Password = "" });
            TestEnv.Configure(s => s.PoliceSetting.AreaPath = area);
            TestEnv.Reset(typeof(PoliceManager));
            Assert.ThrowsAny<Exception>(() => PoliceManager.GetInstance().Police.FindGuests("8101", CheckIn));
        }
    }
}
