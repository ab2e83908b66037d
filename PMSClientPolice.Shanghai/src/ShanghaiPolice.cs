/*
 * Reads guest registrations for one room from an Access (Jet) database file and turns each row
 * into a GuestInfo. The constructor loads the police setting and four code lookup tables from the
 * folder holding this assembly. FindGuests queries the domestic table dengji and then the foreign
 * table Foreigner on one connection, mapping each row's raw codes through the private lookup
 * helpers. Domestic guests get a fixed country code and a province found by region prefix. Foreign
 * guests get a country found by nationality and a blank province.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Data.OleDb;
using System.Windows.Forms;

namespace PMS.Client.Police {
    public class ShanghaiPolice : IPolice {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ShanghaiPolice));

        private PoliceSetting setting;
        /// <summary>
        /// These lookup tables are keyed by raw codes taken from the database. The id card type
        /// table serves both guest tables through the prefixes added in FindGuests.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;

        public ShanghaiPolice() {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(this.GetDir());
            countryDic = CommonInfoManager.GetCountryDic(this.GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(this.GetDir());
            nationDic = CommonInfoManager.GetNationDic(this.GetDir());
        }

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime) {
            List<GuestInfo> list = new List<GuestInfo>();
            // The configured file path is appended to the connection string as it stands, with no
            // quoting.
            string connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connString;
            try {
                conn.Open();
                OleDbCommand command = conn.CreateCommand();

                // OleDb binds "?" placeholders by the order in which parameters are added, not by
                // name. Only stays whose check-out time is at or after checkInDateTime are
                // returned.
                command.CommandText = "SELECT * FROM dengji WHERE dj_ruzhufanghao like ? AND dj_tuifangshijian>=?";
                // The room number has no wildcard, so like matches the whole room number only.
                command.Parameters.AddWithValue("@roomNo", roomNo);
                command.Parameters.Add("@checkIn", OleDbType.Date).Value = checkInDateTime;
                OleDbDataReader reader1 = command.ExecuteReader();
                while (reader1.Read()) {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader1["dj_xingming"].ToString();
                    // A gender value that is not numeric after trimming makes int.Parse throw,
                    // which ends the whole search.
                    guest.GenderID = this.GetGenderID(int.Parse(reader1["dj_xingbie"].ToString().Trim()));
                    guest.SalutationID = this.GetSalutationID(guest.GenderID);
                    // Domestic id types are prefixed with "116" and foreign ones with "115", so
                    // one dictionary can hold both sets of codes. A type value X becomes the key
                    // "116X".
                    guest.IdCardTypeID = this.GetIdCardTypeID("116" + reader1["dj_zhengjianleixing"].ToString());
                    guest.IdCardNo = reader1["dj_zhengjianhaoma"].ToString();
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = this.GetProvinceCode(reader1["dj_shengshixian"].ToString());
                    guest.Nationality = this.GetNationality(reader1["dj_minzu"].ToString());
                    guest.Address = reader1["dj_xiangzhi"].ToString();
                    // A DBNull birthday is left at the default date.
                    guest.Birthday = reader1["dj_chushengriqi"] is DBNull ? new DateTime() : (DateTime)reader1["dj_chushengriqi"];
                    guest.RoomNo = roomNo;
                    // The check-in time is cast without a DBNull check, so a missing value throws
                    // an InvalidCastException.
                    guest.EnterTime = (DateTime)reader1["dj_ruzhushijian"];
                    list.Add(guest);
                }
                reader1.Close();

                command.CommandText = "SELECT * FROM Foreigner WHERE f_room like ? AND f_tuifangshijian>=?";
                // The command is reused, so the old parameters must be cleared first. Without
                // this, the second query would carry four parameters.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@roomNo", roomNo);
                command.Parameters.Add("@checkIn", OleDbType.Date).Value = checkInDateTime;
                OleDbDataReader reader2 = command.ExecuteReader();
                while (reader2.Read()) {
                    GuestInfo guest = new GuestInfo();
                    // Concatenation turns a null name part into an empty string, leaving only the
                    // space.
                    guest.Name = reader2["f_firstname"] + " " + reader2["f_lastname"];
                    guest.GenderID = this.GetGenderID(int.Parse(reader2["f_xingbie"].ToString().Trim()));
                    guest.SalutationID = this.GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = this.GetIdCardTypeID("115" + reader2["f_idtype"].ToString());
                    guest.IdCardNo = reader2["f_idnumber"].ToString();
                    guest.CountryCode = this.GetCountryCode(reader2["f_guoji"].ToString());
                    guest.ProvinceCode = " ";
                    guest.Birthday = reader2["f_birth"] is DBNull ? new DateTime() : (DateTime)reader2["f_birth"];
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime)reader2["f_ruzhushijian"];
                    list.Add(guest);
                }
                reader2.Close();
                conn.Close();
            } catch(Exception e) {
                // Any failure is logged and passed on, so the caller never receives a partial
                // list.
                logger.Error("", e);
                throw;
            } finally {
                if (conn != null) {
                    // This runs on success too, after the Close above. Closing a connection that
                    // is already closed is permitted.
                    conn.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// This shifts the database's 1-based sex code down by one, and GetSalutationID shifts it
        /// back up. For example, 2 becomes GenderID 1 and then SalutationID 2.
        /// </summary>
        private int GetGenderID(int sex) {
            return sex-1;
        }

        private int GetSalutationID(int genderID) {
            return genderID+1;
        }

        /// <summary>
        /// An id type with no entry falls back to 99. A type that is found must hold a numeric
        /// value, or int.Parse throws.
        /// </summary>
        private int GetIdCardTypeID(string id) {
            if (idCardTypeDic.ContainsKey(id)) {
                return int.Parse(idCardTypeDic[id]);
            }
            return 99;
        }

        /// <summary>
        /// Missing codes here and in the other string lookups yield a single space, not null.
        /// </summary>
        private string GetCountryCode(string id) {
            if (countryDic.ContainsKey(id)) {
                return countryDic[id];
            }
            return " ";
        }

        private string GetProvinceCode(string id) {
            // Only the first two characters of the region code are used as the province key. A
            // value shorter than two characters is not found.
            if (id.Length < 2) {
                return " ";
            }
            id = id.Substring(0, 2);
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
        /// This cuts the assembly location at its last slash or backslash, returning the folder
        /// with no trailing separator. For example, "dir\x.dll" gives "dir".
        /// </summary>
        private string GetDir() {
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            int index = path.LastIndexOfAny(new char[] { '\\', '/' });
            return path.Substring(0, index);
        }
    }
}
