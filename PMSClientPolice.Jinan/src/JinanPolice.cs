/*
 * Reads the guests of one room from a local SQL Server database and turns each row into a
 * GuestInfo. Domestic guests come from Guests_China and foreign guests from Guests_Soil, and only
 * rows whose Sended column is null are read. The constructor loads the setting and four code
 * dictionaries once. The private helpers then map raw column text through those dictionaries,
 * giving 99 or " " when no key matches. Dates are parsed with fixed formats, and a value that does
 * not parse becomes the default DateTime after being logged.
 */
using System;
using System.Reflection;
using System.Data.SqlClient;
using System.Collections.Generic;

using log4net;

using PMS.Client;

namespace PMS.Client.Police
{
    public class JinanPolice : IPolice
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(JinanPolice));

        private PoliceSetting setting;
        /// <summary>
        /// Its values are parsed with int.Parse in GetIdCardTypeID, so each must be numeric text.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;

        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;
        private string nation = "";


        public JinanPolice()
        {
            // Every dictionary is read from the folder that holds the running assembly, and GetDir
            // works it out again for each one.
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }
        
        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {

            List<GuestInfo> listGuests = new List<GuestInfo>();

            // Uses the default local instance with Windows authentication, and the setting's
            // Password value is used as the catalog name.
            string connectionString = "Data Source=.; Initial Catalog=" + setting.Password + "; Integrated Security=SSPI";

            SqlConnection conn = new SqlConnection();

            conn.ConnectionString = connectionString;

            try
            {
                conn.Open();

                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "SELECT * FROM Guests_China WHERE RoomNo=@RoomNo And Sended is Null";
                // A null roomNo is sent as DBNull. Under SQL Server's default ANSI_NULLS setting,
                // RoomNo=NULL matches no rows, so the list comes back empty.
                cmd.Parameters.AddWithValue("@RoomNo", (object)roomNo ?? DBNull.Value);

                SqlDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    #region 内宾
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader["Name"].ToString();
                    // int.Parse throws on a blank or non-numeric Sex value. That aborts both loops
                    // and the catch below passes the exception on, so the whole look-up fails.
                    guest.GenderID = GetGenderID(int.Parse(reader["Sex"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    // Credential codes are stored in the dictionary with a "00" prefix, so a
                    // Credentials value of 11 looks up key 0011.
                    guest.IdCardTypeID = GetIdCardTypeID("00" + reader["Credentials"].ToString());
                    guest.IdCardNo = reader["CredentialsNo"].ToString();
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = GetProvinceCode(reader["City"].ToString());
                    guest.Nationality = GetNationality(reader["Nation"].ToString());
                    guest.Address = reader["Address"].ToString(); ;
                    guest.Birthday = GetBirthday(reader["BirthDay"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = GetEnterTime(reader["ArriveTime"].ToString());
                    listGuests.Add(guest);
                    #endregion

                }
                reader.Close();

                // The same command is reused, so the @RoomNo parameter still applies. The first
                // reader must already be closed, because the connection allows only one open
                // reader.
                cmd.CommandText = "SELECT * FROM Guests_Soil WHERE RoomNo=@RoomNo And Sended is Null";

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    #region 外宾
                    GuestInfo guest = new GuestInfo();
                    // M_FN and X_SN are joined with one space, so an empty column still leaves
                    // that space in the name.
                    guest.Name = reader["M_FN"].ToString() + " " + reader["X_SN"].ToString();

                    guest.GenderID = GetGenderID(int.Parse(reader["SEX"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID(reader["PASS_T"].ToString());
                    guest.IdCardNo = reader["PASS_NO"].ToString();
                    guest.CountryCode = GetCountryCode(reader["P_NATIONAL"].ToString());
                    // " " is the same placeholder that the lookup helpers return when nothing
                    // matches.
                    guest.ProvinceCode = " ";
                    guest.Birthday = GetBirthday(reader["BIRTH_DATE"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = GetEnterTime(reader["ArriveTime"].ToString());
                    listGuests.Add(guest);
                    #endregion

                }
                reader.Close();

                conn.Close();
            }
            catch (Exception ex)
            {
                // Any database or parse failure is shown to the user, logged and passed on to the
                // caller, so no partial list is returned as if complete.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                logger.Error("", ex);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    // This also closes the connection when an exception was thrown while it was
                    // open, and SqlConnection accepts a repeated Close.
                    conn.Close();
                }
            }

            // Domestic guests come first, then foreign guests, each group in the order the
            // database returned them.
            return listGuests;
        }

        /// <summary>
        /// No range check is made: Sex 1 gives 0, Sex 2 gives 1, and any other number passes
        /// through shifted by one.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        /// <summary>
        /// This undoes GetGenderID, so the salutation ID always equals the original Sex value.
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// int.Parse throws if the matched dictionary value is not numeric, and that exception
        /// reaches FindGuests's catch.
        /// </summary>
        private int GetIdCardTypeID(string id)
        {
            if (idCardTypeDic.ContainsKey(id))
            {
                return int.Parse(idCardTypeDic[id]);
            }
            else
            {
                return 99;
            }
        }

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
            // Only the first two characters of City pick the province. A value shorter than two
            // characters is padded with spaces, matches no province and gives " ".
            id = id.PadRight(2).Substring(0, 2);
            if (provinceDic.ContainsKey(id))
            {
                return provinceDic[id];
            }
            else
            {
                return " ";
            }
        }

        private string GetNationality(string id)
        {
            if (nationDic.ContainsKey(id))
            {
                return nationDic[id];
            }
            else
            {
                return " ";
            }
        }

        /// <summary>
        /// A null format provider means the current culture is used. Any text that is not exactly
        /// eight digits in year, month, day order is logged and gives DateTime.MinValue.
        /// </summary>
        private DateTime GetBirthday(string str)
        {
            DateTime birthday = new DateTime();
            try
            {
                birthday = DateTime.ParseExact(str, "yyyyMMdd", null);
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return birthday;
        }

        private DateTime GetEnterTime(string str)
        {
            DateTime enterTime = new DateTime();
            try
            {
                // The format has twelve digits with no seconds, so text that includes seconds
                // fails and gives DateTime.MinValue.
                enterTime = DateTime.ParseExact(str, "yyyyMMddHHmm", null);
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return enterTime;
        }

        private string GetDir()
        {
            string location = Assembly.GetExecutingAssembly().Location;
            int position = location.LastIndexOfAny(new char[] { '\\', '/' });
            // Returns the path without a trailing separator. A location with no '\\' or '/' makes
            // position -1, and Substring then throws.
            return location.Substring(0, position);
        }
    }

}
