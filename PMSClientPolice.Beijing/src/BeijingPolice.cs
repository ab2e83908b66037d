/*
 * Reads the current guests of a hotel room from a password-protected Access database through the
 * Jet OLE DB provider and turns each row into a GuestInfo. The constructor loads the settings and
 * three code lookup tables from the assembly's directory. FindGuests then reads the chinese table
 * and the foreign table in turn, translating stored codes through those tables and the small
 * private helpers. GetNationality opens its own connection for each lookup. Failures are logged,
 * not thrown, so callers get an empty or partial list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;

using log4net;
using PMS.Client.Police;

namespace PMS.Client.Police {
    /// <summary>
    /// Beijing police api
    /// </summary>
    public class BeijingPolice : IPolice
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(BeijingPolice));

        private PoliceSetting setting;
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;

        /// <summary>
        /// The settings must load before any query, since both connection strings are built from
        /// DataFilePath and Password; the three lookup tables are read once for each instance.
        /// </summary>
        public BeijingPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();

            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
        }

        #region IPolice 成员

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> list = new List<GuestInfo>();
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=" + setting.DataFilePath + ";" +
                "Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = strConn;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                // OleDb placeholders are positional, so the "room_no" name is only a label; a null
                // room becomes DBNull, and the comparison then matches no rows.
                cmd.CommandText = "SELECT * FROM chinese WHERE room_no=? AND CheckStatus='0'";
                cmd.Parameters.AddWithValue("room_no", (object)roomNo ?? DBNull.Value);
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo info = new GuestInfo();
                    info.Name = reader["name"].ToString();
                    // A non-numeric sex value makes int.Parse throw, which ends both reads and
                    // returns only the guests added so far; for example sex "2" gives gender 1 and
                    // salutation 2.
                    info.GenderID = GetGenderID(int.Parse(reader["sex"].ToString().Trim()));
                    info.SalutationID = GetSalutationID(info.GenderID);
                    // The "00" prefix keeps domestic card types apart from foreign ones ("01") in
                    // the same table, so card_type "5" is looked up as "005"; unknown keys become
                    // 99.
                    info.IdCardTypeID = GetIdCardTypeID("00" + reader["card_type"].ToString().Trim());
                    info.IdCardNo = reader["card_no"].ToString();
                    info.CountryCode = GetCountryCode("601");
                    info.ProvinceCode = GetProvinceCode(reader["addr_province"].ToString());
                    // This runs one extra connection and query for every domestic row while the
                    // outer reader is still open.
                    info.Nationality = GetNationality(reader["nation"].ToString());
                    info.Address = reader["addr_detail"].ToString();
                    // A direct cast, so a DBNull birthday or entry time throws and is handled by
                    // the catch below.
                    info.Birthday = (DateTime)reader["tbirthday"];
                    info.RoomNo = roomNo;
                    info.EnterTime = (DateTime)reader["tenter_time"];
                    list.Add(info);
                }
                reader.Close();

                // The table name is bracketed because FOREIGN is a reserved word in Jet SQL; the
                // parameter list is cleared because the command object is reused.
                cmd.CommandText = "SELECT * FROM [foreign] WHERE room_no=? AND CheckStatus='0'";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("room_no", (object)roomNo ?? DBNull.Value);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo info = new GuestInfo();
                    // A null name part concatenates as an empty string, leaving just the space
                    // between the parts.
                    info.Name = reader["english_firstname"] + " " + reader["english_surname"];
                    info.GenderID = GetGenderID(int.Parse(reader["sex"].ToString().Trim()));
                    info.SalutationID = GetSalutationID(info.GenderID);
                    info.IdCardTypeID = GetIdCardTypeID("01" + reader["card_type"].ToString().Trim());
                    info.IdCardNo = reader["card_no"].ToString();
                    info.CountryCode = GetCountryCode(reader["country"].ToString());
                    // A single space is the same value the lookup helpers return on a miss;
                    // Nationality is left unset for foreign guests.
                    info.ProvinceCode = " ";
                    info.Birthday = (DateTime)reader["tbirthday"];
                    info.RoomNo = roomNo;
                    info.EnterTime = (DateTime)reader["tenter_time"];
                    list.Add(info);
                }
                reader.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message, and the list keeps whatever rows were
                // added before the failure.
                logger.Error("", ex);
            }
            finally
            {
                // Closing again is harmless if the try block already closed the connection.
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return list;
        }

        #endregion

        /// <summary>
        /// Shifts the stored sex code down by one, so 1 becomes 0 and 2 becomes 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        /// <summary>
        /// Adds the one back, so the salutation ID always equals the stored sex code.
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// The mapped value is parsed as an integer, so a non-numeric entry in the table throws.
        /// </summary>
        private int GetIdCardTypeID(string cardType)
        {
            string id = "";
            if (idCardTypeDic.ContainsKey(cardType))
            {
                id = idCardTypeDic[cardType];
            }
            else
            {
                id = "99";
            }
            return int.Parse(id);
        }

        /// <summary>
        /// A miss yields a single space, not null or an empty string.
        /// </summary>
        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }
            else
            {
                return " ";
            }
        }

        private string GetProvinceCode(string id)
        {
            if (provinceDic.ContainsKey(id))
            {
                return provinceDic[id];
            }
            else
            {
                return " ";
            }
        }

        /// <summary>
        /// Returns an empty string when no row matches or the query fails.
        /// </summary>
        private string GetNationality(string id)
        {
            string name = "";
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=" + setting.DataFilePath + ";" +
                "Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = strConn;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT Name FROM dir_nation WHERE ID=?";
                cmd.Parameters.AddWithValue("ID", (object)id ?? DBNull.Value);
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    name = reader["Name"].ToString();
                }
                reader.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return name;
        }

        /// <summary>
        /// Cuts the assembly path at its last slash or backslash, so "C:\app\x.dll" gives "C:\app";
        /// a path with neither separator makes Substring throw.
        /// </summary>
        private string GetDir()
        {
            string path = Assembly.GetExecutingAssembly().Location;
            int i = path.LastIndexOfAny(new char[] { '\\', '/' });
            return path.Substring(0, i);
        }
    }
}
