/*
 * Reads the guests currently checked into a room from a password-protected Jet database and turns
 * each row into a GuestInfo. The constructor loads the setting and three code lookup tables from
 * the assembly's folder. FindGuests then queries Chinese guests, joined with their photo rows, and
 * then foreign guests, translating sex, card type, country and province codes through those
 * tables. Nationality comes from a separate query per guest that opens its own connection. Read
 * errors in FindGuests reach the caller, while a failed nationality lookup only yields an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;
using log4net;

namespace PMS.Client.Police
{
    public class BeijingPolice : IPolice
    {
        /// <summary>
        /// Supplies the data file path and password that every connection string in this class is
        /// built from.
        /// </summary>
        private PoliceSetting setting;
        /// <summary>
        /// Keys are a two-character group prefix plus the raw card_type, as built in FindGuests.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;

        public BeijingPolice()
        {
            // The setting and the three tables are loaded only here, so an existing instance keeps
            // the values it was built with.
            setting = PoliceSettingManager.GetInstance().LoadSetting();

            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
        }

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> guests = new List<GuestInfo>();
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection dbConn2 = new OleDbConnection();
            dbConn2.ConnectionString = strConn;
            try
            {
                dbConn2.Open();

                OleDbCommand dbComm = dbConn2.CreateCommand();
                // Only rows with CheckStatus '0' are returned, and the inner join drops any
                // Chinese guest without a matching chinese_photo row.
                dbComm.CommandText = "SELECT * FROM chinese INNER JOIN chinese_photo ON chinese.guest_ID = chinese_photo.guest_ID WHERE room_no=? AND CheckStatus='0'";
                dbComm.Parameters.AddWithValue("@room_no", roomNo);
                OleDbDataReader dbReader = dbComm.ExecuteReader();
                while (dbReader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    // The table-qualified column names select the chinese_photo values from the
                    // joined row.
                    guest.Name = dbReader["chinese_photo.name"].ToString();
                    // A sex value that is not an integer throws here. The catch below then ends
                    // the whole read and passes the exception on to the caller.
                    guest.GenderID = GetGenderID(int.Parse(dbReader["sex"].ToString().Trim()));
                    guest.SalutationID= GetSalutationID(guest.GenderID);
                    // The "00" prefix marks Chinese card types and "01" foreign ones, so one raw
                    // code maps separately per group; for example, card_type "11" becomes key
                    // "0011".
                    guest.IdCardTypeID = GetIdCardTypeID("00" + dbReader["card_type"].ToString().Trim());
                    guest.IdCardNo = dbReader["chinese_photo.card_no"].ToString();
                    // Every Chinese guest gets the country mapped from the fixed code "601" rather
                    // than from a column.
                    guest.CountryCode = GetCountryCode("601");
                    guest.ProvinceCode = GetProvinceCode(dbReader["addr_province"].ToString());
                    // Runs a second query on a new connection for each row while this reader is
                    // still open.
                    guest.Nationality = GetNationality(dbReader["nation"].ToString());
                    guest.Address = "";
                    // birthday must be an eight-digit string such as "19800215"; any other form
                    // throws FormatException and ends the read.
                    guest.Birthday = DateTime.ParseExact(dbReader["birthday"].ToString(), "yyyyMMdd", null);
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime)dbReader["tenter_time"]; //可直接取值的原因是record在数据库里的datatype为datetime

                    guests.Add(guest);
                }
                dbReader.Close();

                // The command is reused, so its parameters are cleared first and exactly one value
                // binds to the single placeholder.
                dbComm.CommandText = "SELECT * FROM [foreign] WHERE room_no=? AND CheckStatus='0'";
                dbComm.Parameters.Clear();
                dbComm.Parameters.AddWithValue("@room_no", roomNo);
                dbReader = dbComm.ExecuteReader();
                while (dbReader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    // The name is first name, a space, then surname, so a null part leaves only
                    // the space on that side.
                    guest.Name = dbReader["english_firstname"] + " " + dbReader["english_surname"];
                    guest.GenderID = GetGenderID(int.Parse(dbReader["sex"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID("01" + dbReader["card_type"].ToString().Trim());
                    guest.IdCardNo = dbReader["card_no"].ToString();
                    guest.CountryCode = GetCountryCode(dbReader["country"].ToString());
                    // Foreign guests get a single space as province, the same placeholder the
                    // lookups return for unknown codes.
                    guest.ProvinceCode = " ";
                    guest.Birthday = DateTime.ParseExact(dbReader["birthday"].ToString(), "yyyyMMdd", null);
                    guest.RoomNo = roomNo;
                    guest.EnterTime = (DateTime)dbReader["tenter_time"]; //可直接取值的原因是record在数据库里的datatype为datetime

                    guests.Add(guest);
                }
                dbReader.Close();

                dbConn2.Close();
            }
            catch(Exception ex)
            {
                // Errors are logged and passed on, so callers can tell a failed read from an
                // empty room.
                logger.Error("", ex);
                throw;
            }
            finally
            {
                // Closing here releases the connection even when a read throws, and closing an
                // already closed connection does no harm.
                if(dbConn2 != null) dbConn2.Close();
            }

            return guests;
        }
        /// <summary>
        /// Subtracts one from the database sex code, so 1 gives 0 and 2 gives 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        /// <summary>
        /// Adds one back, so the salutation ID equals the original sex code.
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// Unknown keys fall back to "99"; a mapped value that is not numeric makes int.Parse
        /// throw.
        /// </summary>
        private int GetIdCardTypeID(string cardType)
        {
            string idCardType = "";
            if (idCardTypeDic.ContainsKey(cardType))
                idCardType = idCardTypeDic[cardType];
            else
                idCardType = "99"; //已核实31-33中文身份证件对应数据库的99其他

            return int.Parse(idCardType);
        }

        /// <summary>
        /// Returns the mapped code, or a single space when the id is not in the table.
        /// </summary>
        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id)) return countryDic[id];

            return " ";
        }

        private string GetProvinceCode(string id)
        {
            if (provinceDic.ContainsKey(id)) return provinceDic[id];

            return " ";
        }

        /// <summary>
        /// Returns the Name of the first matching dir_nation row, or an empty string when no row
        /// matches or the query fails, because that exception is only logged.
        /// </summary>
        private string GetNationality(string id)
        {
            string nationality = "";
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection dbConn2 = new OleDbConnection();
            dbConn2.ConnectionString = strConn; 
            try
            {
                dbConn2.Open();
                OleDbCommand dbComm = dbConn2.CreateCommand();
                dbComm.CommandText = "SELECT Name FROM dir_nation WHERE ID=?";
                dbComm.Parameters.AddWithValue("@ID", id);

                OleDbDataReader dbReader = dbComm.ExecuteReader();
                if (dbReader.Read())
                {
                    nationality = dbReader["Name"].ToString();
                }
                dbReader.Close();
                dbConn2.Close();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            finally
            {
                if (dbConn2 != null) dbConn2.Close();
            }
            return nationality;
        }

        /// <summary>
        /// Cuts the assembly path at its last slash or backslash, so C:\app\x.dll gives C:\app; a
        /// path with neither gives index -1, and Substring throws.
        /// </summary>
        private string GetDir()
        {
            string dir = Assembly.GetExecutingAssembly().Location;
            int index = dir.LastIndexOfAny(new char[] { '\\', '/' });
            return dir.Substring(0, index);
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(BeijingPolice));
    }
}
