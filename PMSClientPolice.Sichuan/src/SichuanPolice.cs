/*
 * Reads hotel guest registrations from a password-protected Access database through Jet OLE DB and
 * converts them into GuestInfo objects. The constructor loads the connection settings and four
 * code dictionaries from the assembly's folder. FindGuests then queries a domestic table and then
 * a foreign table for one room from a given check-in time, mapping raw codes through those
 * dictionaries. Each domestic row also triggers a separate city-name query on its own connection.
 * Codes that no dictionary holds become " ", or 99 for card types, and an unreadable birthday
 * becomes DateTime's default value.
 */
using PMS.Client;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using log4net;

namespace PMS.Client.Police
{
    /// <summary>
    /// Access数据源
    /// </summary>
    public class SichuanPolice : IPolice
    {
        /// <summary>
        /// Supplies DataFilePath and Password, which go into every connection string built here.
        /// </summary>
        private PoliceSetting setting;
        /// <summary>
        /// Keys are a two-character origin prefix plus the raw credential code: "00" for domestic
        /// rows and "01" for foreign rows. Values must be numeric text, because GetIdCardTypeID
        /// parses them as int.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;
        private static readonly ILog logger = log4net.LogManager.GetLogger(typeof(SichuanPolice));

        public SichuanPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        /// <summary>
        /// Returns domestic guests first, then foreign guests. Any exception from opening the
        /// connection, reading rows or parsing Sex or RIn_time is logged and rethrown, so no
        /// partial list is returned.
        /// </summary>
        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> guests = new List<GuestInfo>();
            string sqlString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection oleDbConn = new OleDbConnection();
            oleDbConn.ConnectionString = sqlString;
            try
            {
                oleDbConn.Open();
                OleDbCommand myOleDbCommand = oleDbConn.CreateCommand();
                // OLE DB binds ? placeholders by position, so the order of the two AddWithValue
                // calls must match the order of RoomNo and RIn_time in the query; the names are
                // ignored.
                myOleDbCommand.CommandText = "SELECT * FROM Guests_China WHERE RoomNo=? AND RIn_time>=?";
                myOleDbCommand.Parameters.AddWithValue("@RoomNo", roomNo);
                // The escaped slashes stay literal whatever the current culture is, so 2008-07-15
                // 00:00 is sent as the text "2008/07/15 00:00".
                myOleDbCommand.Parameters.AddWithValue("@RInTime", checkInDateTime.ToString("yyyy\\/MM\\/dd HH:mm"));
                OleDbDataReader dr = myOleDbCommand.ExecuteReader();
                while (dr.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = dr["Name"].ToString();
                    // A non-numeric Sex value makes int.Parse throw and ends the whole lookup.
                    guest.GenderID = GetGenderID(int.Parse(dr["Sex"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    // For example, domestic credential code "11" is looked up under the key
                    // "0011".
                    guest.IdCardTypeID = GetIdCardTypeID("00" + dr["Credentials"].ToString());
                    guest.IdCardNo = dr["CredentialsNo"].ToString();
                    guest.CountryCode = "geo.cn";
                    // The same city code is used twice: its first two characters select the
                    // province, and the full code selects the address name.
                    guest.ProvinceCode = GetProvinceCode(dr["City"].ToString());
                    guest.Nationality = GetNationality(dr["Nation"].ToString());
                    guest.Address = GetAddress(dr["City"].ToString());
                    guest.Birthday = GetBirthday(dr["BirthDay"].ToString());
                    guest.RoomNo = roomNo;
                    // ParseExact throws if RIn_time does not match this exact format; that
                    // exception ends the whole read, and the catch below passes it on to the
                    // caller.
                    guest.EnterTime = DateTime.ParseExact(dr["RIn_time"].ToString().Trim(), "yyyy\\/MM\\/dd HH:mm", null);
                    guests.Add(guest);
                }
                dr.Close();
                // The command keeps both bound parameters, so the foreign table is filtered by the
                // same room and time; the earlier reader is closed before the command runs again.
                myOleDbCommand.CommandText = "SELECT * FROM Guests_Foreign WHERE RoomNo=? AND RIn_time>=?";
                dr = myOleDbCommand.ExecuteReader();
                while (dr.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    // The full name is the M_FN field, a space, then the X_SN field.
                    guest.Name = dr["M_FN"].ToString() + " " + dr["X_SN"].ToString();
                    guest.GenderID = GetGenderID(int.Parse(dr["SEX"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID("01" + dr["PASS_T"].ToString());
                    guest.IdCardNo = dr["PASS_NO"].ToString();
                    guest.CountryCode = GetCountryCode(dr["P_NATIONAL"].ToString());
                    guest.ProvinceCode = "";
                    guest.Nationality = "";
                    guest.Address = "";
                    guest.Birthday = GetBirthday(dr["BIRTH_DATE"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = DateTime.ParseExact(dr["RIn_time"].ToString(), "yyyy\\/MM\\/dd HH:mm", null);
                    guests.Add(guest);
                }
                dr.Close();
                oleDbConn.Close();
            }
            catch (Exception ex)
            {
                // Logs the error and then rethrows it unchanged, so the caller still sees the
                // original exception.
                logger.Error("", ex);
                throw;
            }
            finally
            {
                if (oleDbConn != null)
                {
                    // Close is called again here so the connection is released when an exception
                    // skips the earlier Close; closing an already closed connection has no effect.
                    oleDbConn.Close();
                }
            }
            return guests;
        }

        /// <summary>
        /// Converts the source sex code by subtracting one: 1 becomes 0 and 2 becomes 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        private int GetSalutationID(int sex)
        {
            // The salutation ID is the gender ID plus one, so gender 0 gives salutation 1.
            return sex + 1;
        }

        private int GetIdCardTypeID(string cardType)
        {
            string id = "";
            if (idCardTypeDic.ContainsKey(cardType))
            {
                id = idCardTypeDic[cardType];
            }
            else
            {
                // Unknown card types fall back to 99.
                id = "99";
            }
            return int.Parse(id);
        }
        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }
            return " ";
        }
        private string GetProvinceCode(string id)
        {
            // The province key is the first two characters of the city code; a code shorter
            // than two characters is padded with spaces, matches no province and gives " ".
            id = id.PadRight(2).Substring(0, 2);
            if (provinceDic.ContainsKey(id))
            {
                return provinceDic[id];
            }
            return " ";
        }
        private string GetNationality(string id)
        {
            if (nationDic.ContainsKey(id))
            {
                return nationDic[id];
            }
            return " ";
        }

        /// <summary>
        /// Opens a new connection on every call, so each domestic row costs an extra open and
        /// query. Errors are logged and swallowed, and an empty string is returned when the lookup
        /// fails or finds no row.
        /// </summary>
        private string GetAddress(string city)
        {
            string address = "";
            string sqlString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection oleDbConn = new OleDbConnection();
            oleDbConn.ConnectionString = sqlString;
            try
            {
                oleDbConn.Open();
                OleDbCommand myOleDbCommand = oleDbConn.CreateCommand();
                myOleDbCommand.CommandText = "SELECT Called FROM Dic_City WHERE Code=?";
                myOleDbCommand.Parameters.AddWithValue("@Code", city);
                OleDbDataReader dr = myOleDbCommand.ExecuteReader();
                if (dr.Read())
                {
                    address = dr["Called"].ToString();
                }
                dr.Close();
                oleDbConn.Close();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            finally
            {
                if (oleDbConn != null)
                {
                    oleDbConn.Close();
                }
            }
            return address;
        }

        /// <summary>
        /// Expects the form "yyyy/MM/dd", so "1980/05/03" gives 3 May 1980. Any other form is
        /// logged, and the result is DateTime's default of 1 January 0001.
        /// </summary>
        private DateTime GetBirthday(string str)
        {
            DateTime d = new DateTime();
            try
            {
                d = DateTime.ParseExact(str, "yyyy\\/MM\\/dd", null);
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return d;
        }

        /// <summary>
        /// Returns the folder holding the executing assembly, without a trailing separator, by
        /// cutting the path at its last slash or backslash.
        /// </summary>
        private string GetDir()
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            int index = location.LastIndexOfAny(new char[] { '\\', '/' });
            return location.Substring(0, index);
        }
    }
}
