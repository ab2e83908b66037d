/*
 * Loads the guests currently recorded for a room from the ODBC data source "local" and turns each
 * row into a GuestInfo. The constructor loads the settings and four code-lookup dictionaries from
 * the assembly's folder. FindGuests then reads two passenger tables in turn, mapping coded columns
 * through those dictionaries and parsing date strings with the helper methods. Any failure is
 * shown in a message box and logged, and the guests read up to that point are still returned.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Reflection;
using System.Windows.Forms;
using PMS.Client.Police;

using log4net;

namespace PMS.Client.Police
{
    public class YantaiPolice : IPolice
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(YantaiPolice));

        private PoliceSetting setting;
        private Dictionary<string, string> idCardTypeDic, countryDic, provinceDic, nationDic;

        /// <summary>
        /// The dictionaries must be filled here because every lookup helper indexes into them
        /// without a null check.
        /// </summary>
        public YantaiPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        public List<GuestInfo> FindGuests(string roomNo,System.DateTime checkInDateTime)
        {
            List<GuestInfo> guests = new List<GuestInfo>();

            OdbcConnection conn = new OdbcConnection();
            conn.ConnectionString = "DSN=local";

            try
            {
                conn.Open();
                OdbcCommand cmd = conn.CreateCommand();

                // Only rows whose otime is empty are selected. ODBC binds the "?" by position, so
                // the parameter name is not used. The one parameter stays on the command and is
                // reused by the second query.
                cmd.CommandText = "SELECT * FROM ht_passenger1 WHERE iroom=? AND otime=''";
                cmd.Parameters.AddWithValue("@iroom", roomNo);
                OdbcDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader["name"].ToString();
                    // int.Parse throws on a blank or non-numeric sex, which ends the whole read in
                    // the catch below. For example, sex "1" gives GenderID 0 and SalutationID 1.
                    guest.GenderID = GetGenderID(int.Parse(reader["sex"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    // The "0" prefix here and the "1" prefix for the second table keep the two
                    // tables' certificate codes as separate keys in idCardTypeDic. For example,
                    // certype "11" is looked up as "011".
                    guest.IdCardTypeID = GetIdCardTypeID("0" + reader["certype"].ToString());
                    guest.IdCardNo = reader["certno"].ToString();
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = GetProvinceCode(reader["area"].ToString());
                    guest.Nationality = GetNationality(reader["nation"].ToString());
                    guest.Address = reader["address"].ToString();
                    guest.Birthday = GetBirthday(reader["birthday"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = GetEnterTime(reader["itime"].ToString());

                    guests.Add(guest);
                }
                // The reader must be closed before the same command can execute again.
                reader.Close();

                cmd.CommandText = "SELECT * FROM ht_passenger2 WHERE iroom=? AND otime=''";
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    // The name is built from the ename and cname columns, joined by a single
                    // space.
                    guest.Name = reader["ename"].ToString() + " " + reader["cname"].ToString();
                    guest.GenderID = GetGenderID(int.Parse(reader["sex"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID("1" + reader["certype"].ToString());
                    guest.IdCardNo = reader["certno"].ToString();
                    guest.CountryCode = GetCountryCode(reader["nation"].ToString());
                    guest.ProvinceCode = "";
                    guest.Nationality = "";
                    guest.Address = "";
                    guest.Birthday = GetBirthday(reader["birthday"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = GetEnterTime(reader["itime"].ToString());

                    guests.Add(guest);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // If the first table fails, the second is never read, and the partial list is
                // returned.
                MessageBox.Show(ex.Message);
                logger.Error("", ex);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }

            return guests;
        }

        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// Codes missing from the dictionary map to 99.
        /// </summary>
        private int GetIdCardTypeID(string id)
        {
            if (idCardTypeDic.ContainsKey(id))
            {
                return int.Parse(idCardTypeDic[id]);
            }

            return 99;
        }

        /// <summary>
        /// A missing code yields a single space, not an empty string, and the same holds for
        /// province and nationality.
        /// </summary>
        private string GetCountryCode(string id)
        {
            if ( countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }

            return " ";
        }

        private string GetProvinceCode(string id)
        {
            // Only the first two characters of area are used as the key. A value shorter than two
            // characters throws, and the caller's catch handles it.
            id = id.Substring(0, 2);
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
        /// A string that does not match yyyyMMdd is logged and leaves the default
        /// DateTime.MinValue. The null provider means the current culture is used.
        /// </summary>
        private DateTime GetBirthday(string str)
        {
            DateTime day;
            day = new System.DateTime();
            try
            {
                day = DateTime.ParseExact(str, "yyyyMMdd", null);
            }
            catch(Exception ex)
            {
                logger.Error("", ex);
            }

            return day;
        }

        private DateTime GetEnterTime(string str)
        {
            DateTime day;
            day = new System.DateTime();
            try
            {
                // Expects twelve digits from year down to minute. Anything else falls back to
                // DateTime.MinValue, as in GetBirthday.
                day = DateTime.ParseExact(str, "yyyyMMddHHmm", null);
            }
            catch(Exception ex)
            {
                logger.Error("", ex);
            }

            return day;
        }

        /// <summary>
        /// Returns the executing assembly's directory without a trailing separator.
        /// </summary>
        private string GetDir()
        {
            string full = Assembly.GetExecutingAssembly().Location ;
            int i = full.LastIndexOfAny(new char[] { '\\', '/' });
            
            return full.Substring(0,i );
        }




    }
}
