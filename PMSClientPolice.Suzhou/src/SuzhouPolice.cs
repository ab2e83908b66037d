/*
 * Reads the guests still checked in to a room from two SQL Server tables and maps each row into a
 * GuestInfo. The constructor loads the police setting and four code dictionaries from the
 * directory holding the running assembly. FindGuests then uses the setting to build the
 * connection, and the dictionaries to turn raw codes into ID-card type, country, province and
 * nationality values. Rows from CustandCIForPOC come first in the result, followed by rows from
 * 境外人员.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using log4net;
using log4net.Repository.Hierarchy;
namespace PMS.Client.Police {
    public class SuzhouPolice:IPolice {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SuzhouPolice));
        private PoliceSetting setting;
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic ;
        /// <summary>
        /// Each dictionary is read only once, here, so edits to its source file only take effect in
        /// a new instance.
        /// </summary>
        public SuzhouPolice() {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }
        /// <summary>
        /// Only rows with a null checkout column are returned, and checkInDateTime plays no part in
        /// the query. Any open, read or parse failure is logged and rethrown.
        /// </summary>
        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime) {
            List<GuestInfo> result = new List<GuestInfo>();
            // The login is the one set as 用户名/密码 in the setting form; without one it is sa with an empty password.
            string connStr = "Data Source=." + "; Initial Catalog=" + setting.Password + "; User Id=" + (string.IsNullOrEmpty(setting.Username) ? "sa" : setting.Username) + "; Password=" + setting.Userpwd;
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = connStr;
            try {
                conn.Open();
                SqlCommand cmd = conn.CreateCommand();
                // The parameter is added once and serves both queries, because only CommandText is
                // swapped later.
                cmd.Parameters.AddWithValue("@roomNo", roomNo ?? string.Empty);
                cmd.CommandText = "SELECT * FROM CustandCIForPOC WHERE RoomID=@roomNo AND CheckoutTime IS NULL";
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read()) {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = dr["Custname"].ToString();
                    // The sex column is trimmed before parsing, so "1 " gives 1, then GenderID 0
                    // and SalutationID 1.
                    guest.GenderID = GetGenderID(int.Parse(dr["CustSex"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID); 
                    // First-table ID types get a "0" prefix and second-table ones a "1" prefix, so
                    // both share one dictionary. For example, "11" becomes the key "011", and a
                    // key that is not found yields 99.
                    guest.IdCardTypeID = GetIdCardTypeID("0"+dr["IDType"].ToString());
                    guest.IdCardNo = dr["IDNO"].ToString();
                    guest.CountryCode = "geo.cn";
                    // Only the first two characters of the station code are used as the province
                    // key; a shorter value matches no province.
                    guest.ProvinceCode = GetProvinceCode(dr["CustStation"].ToString());
                    guest.Nationality = GetNationality(dr["CustNational"].ToString());
                    guest.Address = dr["CustAddr"].ToString();
                    // A null birthday becomes DateTime.MinValue, but a null check-in time would
                    // make the cast below throw.
                    guest.Birthday = dr["CustBirtday"] == DBNull.Value ? DateTime.MinValue : (DateTime)dr["CustBirtday"];
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime) dr["CheckinTime"];
                    result.Add(guest);
                }
                // The first reader must be closed before the second ExecuteReader runs on the same
                // connection.
                dr.Close();
                cmd.CommandText =
                    "SELECT * FROM 境外人员 WHERE HOTEL_ROOM=@roomNo AND OUT_DATE IS NULL";
                dr = cmd.ExecuteReader();
                while (dr.Read()) {
                    GuestInfo guest = new GuestInfo();
                    // The name is M_FN, a space, then X_SN.
                    guest.Name = dr["M_FN"] + " " + dr["X_SN"];
                    guest.GenderID = GetGenderID(int.Parse(dr["SEX"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID("1" + dr["PASS_T"].ToString()); ;
                    guest.IdCardNo = dr["PASS_NO"].ToString();
                    guest.CountryCode = GetCountryCode(dr["P_NATIONAL"].ToString());
                    // These guests get an empty province, nationality and address. Their country
                    // comes from the lookup instead of the fixed "geo.cn".
                    guest.ProvinceCode = "";              
                    guest.Nationality = "";
                    guest.Address = "";
                    guest.Birthday = dr["BIRTH_DATE"] == DBNull.Value ? DateTime.MinValue : (DateTime)dr["BIRTH_DATE"];
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime)dr["CheckIN_DATE"];
                    result.Add(guest);
                }
                dr.Close();
                conn.Close();
            } 
            catch (Exception ex) {
                logger.Error("",ex);
                throw;
            } finally {
                if (conn != null) {
                    conn.Close();
                }
            }
            return result;
        }
        private int GetGenderID(int sex) {
            return sex-1;
        }
        private int GetSalutationID(int genderID) {
            return genderID + 1 ;
        }
        /// <summary>
        /// The fallbacks differ: this lookup returns 99, while the string lookups below return a
        /// single space rather than an empty string.
        /// </summary>
        private int GetIdCardTypeID(String id) {
            if (idCardTypeDic.ContainsKey(id)) {
                return int.Parse(idCardTypeDic[id]);
            }
            return 99;
        }
        private string GetCountryCode(string id) {
            if (countryDic.ContainsKey(id)) {
                return countryDic[id];
            }
            return " ";
        }
        private string GetProvinceCode(string id) {
            // Math.Min keeps Substring from failing on an empty or one-character code.
            id = id.Substring(0,Math.Min(2, id.Length));
            if (provinceDic.ContainsKey(id)) {
                return provinceDic[id];
            }
            return " ";
        }
        private string GetNationality(string id) {
            if (nationDic.ContainsKey(id)) {
                return nationDic[id];
            }
            return " ";
        }
        /// <summary>
        /// Returns the assembly path up to its last slash or backslash, so "C:\app\x.dll" gives
        /// "C:\app".
        /// </summary>
        private string GetDir() {
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            int index = path.LastIndexOfAny(new char[] { '\\', '/' });
             return path.Substring(0, index);
        }
    }
}
