/*
 * Reads the guests currently in a room from a password-protected OLE DB database file and turns
 * each row into a GuestInfo. The constructor loads connection settings and four code-mapping
 * dictionaries from the directory of the running assembly. FindGuests queries T_GUEST and passes
 * raw column values through the private Get helpers, which translate them via those dictionaries.
 * Rows with GUESTTYPE "300" are read from the first-name, last-name and country columns; all other
 * rows use the name and nation columns and get a province taken from the ID code. A failed lookup
 * gives a single space, or 99 for ID card types.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Reflection;
using log4net;

namespace PMS.Client.Police {
    public class IxsatiaPolice : IPolice {
        private PoliceSetting setting;
        /// <summary>
        /// Filled once in the constructor and only read afterwards, so a lookup can only find codes
        /// present when the object was built.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;

        private static readonly log4net.ILog logger = log4net.LogManager
                .GetLogger(typeof(IxsatiaPolice));
        public IxsatiaPolice() {
            // The loaded setting supplies the data file path and password that FindGuests puts
            // into its connection string.
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            // Each dictionary is loaded from the folder holding this assembly, as returned by
            // GetDir.
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        /// <summary>
        /// checkInDateTime is not read; rows are chosen by room number alone. Any failure is logged
        /// and rethrown, so the caller gets the exception rather than a partial list.
        /// </summary>
        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime) {
            List<GuestInfo> guestInfos = new List<GuestInfo>();
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + setting.DataFilePath
                    + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection cn = new OleDbConnection();
            cn.ConnectionString = connectionString;
            try {
                cn.Open();
                OleDbCommand command = cn.CreateCommand();
                command.CommandText = "SELECT * FROM T_GUEST WHERE ROOMID like ? AND ETIME = ''";
                // The room number has no wildcard, so LIKE matches the whole room number only;
                // only rows whose ETIME is an empty string match, and a NULL ETIME does not.
                command.Parameters.AddWithValue("@roomNo", roomNo);
                OleDbDataReader beReader = command.ExecuteReader();
                while (beReader.Read()) {
                    GuestInfo guestInfo = new GuestInfo();
                    // The ID type code is prefixed by branch so that both kinds of guest share one
                    // dictionary: an IDTYPE of "11" looks up "11611" here and "11511" in the other
                    // branch.
                    if (beReader["GUESTTYPE"].ToString() != "300") {
                        guestInfo.Name = beReader["NAME"].ToString();
                        // SEX must be an integer once trimmed; any other text makes int.Parse
                        // throw and ends the whole call.
                        guestInfo.GenderID = GetGenderID(int.Parse(beReader["SEX"].ToString().Trim()));
                        guestInfo.SalutationID = GetSalutationID(guestInfo.GenderID);
                        guestInfo.IdCardTypeID = GetIdCardTypeID("116" + beReader["IDTYPE"].ToString());
                        guestInfo.IdCardNo = beReader["IDCODE"].ToString();
                        guestInfo.CountryCode = "geo.cn";
                        guestInfo.ProvinceCode = GetProvinceCode(beReader["IDCODE"].ToString());
                        guestInfo.Nationality = GetNationality(beReader["NATION"].ToString());
                        guestInfo.Address = beReader["ADDRESS"].ToString();
                        // BIRTHDAY must match yyyyMMdd exactly, and LTIME must match yyyyMMddHHmm;
                        // any other text throws a FormatException.
                        guestInfo.Birthday = DateTime.ParseExact(beReader["BIRTHDAY"].ToString(), "yyyyMMdd",null);
                        guestInfo.RoomNo = roomNo;
                        guestInfo.EnterTime = DateTime.ParseExact(beReader["LTIME"].ToString(), "yyyyMMddHHmm", null);
                        guestInfos.Add(guestInfo);
                    } else {
                        // In this branch Nationality is left unset and the province code is a
                        // single space.
                        guestInfo.Name = beReader["FIRSTNAME"] + " " + beReader["LASTNAME"];
                        guestInfo.GenderID = GetGenderID(int.Parse(beReader["SEX"].ToString().Trim()));
                        guestInfo.SalutationID = GetSalutationID(guestInfo.GenderID);
                        guestInfo.IdCardTypeID = GetIdCardTypeID("115" + beReader["IDTYPE"].ToString());
                        guestInfo.IdCardNo = beReader["IDCODE"].ToString();
                        guestInfo.CountryCode = GetCountryCode(beReader["COUNTRY"].ToString());
                        guestInfo.ProvinceCode = " ";
                        guestInfo.Birthday = DateTime.ParseExact(beReader["BIRTHDAY"].ToString(), "yyyyMMdd",null);
                        guestInfo.RoomNo = roomNo;
                        guestInfo.EnterTime = DateTime.ParseExact(beReader["LTIME"].ToString(), "yyyyMMddHHmm", null);
                        guestInfos.Add(guestInfo);
                    }
                }
                beReader.Close();
                cn.Close();
            } catch (Exception e) {
                logger.Error("", e);
                throw;
            } finally {
                if (cn != null) {
                    cn.Close();
                }
            }
            return guestInfos;
        }

        private int GetGenderID(int sex) {
            // SEX 1 gives gender ID 0 and salutation ID 1; SEX 2 gives 1 and 2.
            return sex - 1;
        }

        private int GetSalutationID(int genderID) {
            return genderID + 1;
        }

        //身份证类型转换
        private int GetIdCardTypeID(string id) {
            // An unknown key gives 99 instead of throwing. A stored value that is not an integer
            // makes int.Parse throw.
            if (idCardTypeDic.ContainsKey(id)) {
                return int.Parse(idCardTypeDic[id]);
            }
            return 99;
        }

        //国家转换
        private string GetCountryCode(string id) {
            if (countryDic.ContainsKey(id)) {
                return countryDic[id];
            } else {
                return " ";
            }
        }

        //省份转换
        private string GetProvinceCode(string id) {
            // The key is the first two characters of the ID code; a code shorter than two
            // characters is not found.
            if (id.Length < 2) {
                return " ";
            }
            // For an ID code starting "110101", the lookup key is "11".
            id = id.Substring(0, 2);
            if (provinceDic.ContainsKey(id)) {
                return provinceDic[id];
            } else {
                return " ";
            }
        }

        //民族转换
        private string GetNationality(string id) {
            if (nationDic.ContainsKey(id)) {
                return nationDic[id];
            } else {
                return " ";
            }
        }
        /// <summary>
        /// Returns the assembly's full path up to, but not including, its last backslash or slash.
        /// </summary>
        private string GetDir() {
            string loc = Assembly.GetExecutingAssembly().Location;
            //获取该程序文件的绝对路径
            int index = loc.LastIndexOfAny(new char[] { '\\', '/' });
            //获取"\"或"/"最后一次出现的位置索引
            string dir = loc.Substring(0, index);
            //获取该程序文件的上层目录
            return dir;
        }
    }
}
