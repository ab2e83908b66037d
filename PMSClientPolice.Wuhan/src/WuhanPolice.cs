/*
 * Reads the guests of one room from a password-protected Jet (Access) database and turns each row
 * into a GuestInfo. The database path and password come from the saved police setting. The
 * constructor loads that setting and four code lookup tables from the assembly's folder.
 * FindGuests then queries INLANDFAREREGISTER and EXTERNALFAREREGISTER in turn, taking only rows
 * whose DFADETIME is null. It translates raw codes through the lookup tables with small helper
 * methods. Any error is logged rather than thrown, and the caller still gets the list built so
 * far.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using log4net;

namespace PMS.Client.Police {
    public class WuhanPolice :IPolice{
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(WuhanPolice));

        private PoliceSetting setting;
        /// <summary>
        /// These lookup tables are read from files in the assembly's folder; GetIdCardTypeID,
        /// GetCountryCode and GetProvinceCode translate raw database values through them.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;

        public WuhanPolice() {
            // The setting must be loaded before FindGuests runs, because its DataFilePath and
            // Password make up the Jet connection string.
            setting = PoliceSettingManager.GetInstance().LoadSetting();

            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        public List<GuestInfo> FindGuests(string roomNo,DateTime checkInDateTime) {
            List<GuestInfo> guests = new List<GuestInfo>();

            string adoString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+ setting.DataFilePath + ";Jet OLEDB:Database Password="+ setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = adoString;
            try {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                // OLE DB binds ? placeholders by position, so this one parameter serves both
                // queries below; its name is not used for matching.
                cmd.Parameters.AddWithValue("@roomNo", roomNo);

                #region inline guests
                cmd.CommandText = "SELECT * FROM INLANDFAREREGISTER WHERE SROOMNO=? AND DFADETIME IS NULL";
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read()) {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader["SNAME"].ToString();
                    // SSEX is parsed as an integer, so "2" gives gender 1 and then salutation 2; a
                    // non-numeric value throws and ends the whole lookup through the catch below.
                    guest.GenderID = GetGenderID(Int32.Parse(reader["SSEX"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    //SPAPERTYPE
                    guest.IdCardTypeID = GetIdCardTypeID(reader["SPAPERTYPE"].ToString());
                    guest.IdCardNo = reader["SPAPERNO"].ToString();
                    // Rows from this table always get the fixed country code, and their province
                    // comes from the first two characters of the ID number.
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = GetProvinceCode(reader["SPAPERNO"].ToString());
                    guest.Nationality = reader["SNATION"].ToString();
                    guest.Address = reader["SNATIVEPLACE"].ToString();
                    // The date columns are cast directly, so a null DBORNDATE or DLODYTIME throws
                    // and stops both loops.
                    guest.Birthday =(DateTime)reader["DBORNDATE"];
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime)reader["DLODYTIME"];

                    guests.Add(guest);
                }
                // The first reader has to be closed before the same command runs again on this
                // connection.
                reader.Close();
                #endregion

                #region other guests
                cmd.CommandText = "SELECT * FROM EXTERNALFAREREGISTER WHERE SROOMNO=? AND DFADETIME IS NULL";
                reader = cmd.ExecuteReader();
                while (reader.Read()) {
                    GuestInfo guest = new GuestInfo();
                    // The name joins SENNAME and SENX with a space, and province, nationality and
                    // address are left empty for these rows.
                    guest.Name = reader["SENNAME"].ToString() + " " + reader["SENX"].ToString();
                    guest.GenderID = GetGenderID(Int32.Parse(reader["SSEX"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID(reader["passtype_code"].ToString());
                    guest.IdCardNo = reader["SPAPERNO"].ToString();
                    guest.CountryCode =GetCountryCode( reader["SNATIONLITY_code"].ToString());
                    guest.ProvinceCode = "";
                    guest.Nationality = "";
                    guest.Address = "";
                    guest.Birthday = (DateTime)reader["DBORNDATE"];
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime)reader["DLODYTIME"];

                    guests.Add(guest);
                }
                reader.Close();
                #endregion
                conn.Close();
            } catch (Exception ex) {
                logger.Error("", ex);
            } finally {
                if (conn != null)  {
                    conn.Close();
                }
            }

            return guests;
        }

        /// <summary>
        /// Turns the raw SSEX value into a zero-based gender ID by subtracting one.
        /// </summary>
        private int GetGenderID(int sex) {
            return sex - 1;
        }

        /// <summary>
        /// Takes the gender ID, not the raw SSEX value, and adds one to it.
        /// </summary>
        private int GetSalutationID(int sex) {
            return sex + 1;
        }

        /// <summary>
        /// A card type name missing from the table falls back to "99"; the value found is parsed as
        /// an integer, so a non-numeric entry throws.
        /// </summary>
        private int GetIdCardTypeID(string cardTypeName) {
            string idCardType = "";
            if (idCardTypeDic.ContainsKey(cardTypeName)) {
                idCardType = idCardTypeDic[cardTypeName];
            }else {
                idCardType = "99";
            }
            return Int32.Parse(idCardType);
        }

        /// <summary>
        /// Returns a single space, not an empty string, when the code is not in countryDic.
        /// </summary>
        private string GetCountryCode(string id) {
            if (countryDic.ContainsKey(id)) {
                return countryDic[id];
            }
            return " ";
        }

        /// <summary>
        /// Looks up only the first two characters of the ID number, so "42..." looks up "42"; an ID
        /// shorter than two characters throws.
        /// </summary>
        private string GetProvinceCode(string id) {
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

        private string GetAddress(string city) {
            string address = string.Format("");
            string adoString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = adoString;
            try {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT Called FROM Dic_City WHERE Code=?";
                cmd.Parameters.AddWithValue("@city", city);
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read()) {
                    address = reader["Called"].ToString();
                }
                reader.Close();
                conn.Close();
            } catch (Exception ex) {
                logger.Error("", ex);
            } finally {
                if (conn != null) {
                    conn.Close();
                }
            }

            return address;
        }

        private DateTime GetBirthday(string str) {
            DateTime birthday = new DateTime();
            try {
                birthday = DateTime.ParseExact(str,"yyyy-MM-dd HH:mm:ss",null);
            } catch (Exception ex) {
                logger.Error("",ex);
            }
            return birthday;
        }

        #region 获取系统路径
        /// <summary>
        /// Returns the executing assembly's folder without a trailing separator, so C:\app\x.dll
        /// gives C:\app.
        /// </summary>
        private string GetDir() {
            string strExe = System.Reflection.Assembly.GetExecutingAssembly().Location;
            int pos = strExe.LastIndexOfAny(new char[] { '\\', '/' });
            return strExe.Substring(0, pos);
        }
        #endregion
    }
}
