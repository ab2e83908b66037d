/*
 * Reads the guests still checked in to a room from an ODBC data source and turns each row into a
 * GuestInfo. The constructor loads lookup dictionaries through CommonInfoManager from the
 * directory of the running assembly, and FindGuests maps each column through small converters that
 * use those dictionaries or parse fixed date formats. A lookup that misses falls back to a fixed
 * value instead of failing, while a database error or an unparsable xb value is shown, logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using System.Data.Odbc;
using log4net;


namespace PMS.Client.Police
{
    public class GalleroPolice : IPolice
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(GalleroPolice));

        private PoliceSetting setting;

        /// <summary>
        /// Each dictionary maps a code read from the source table to the code stored on GuestInfo;
        /// all four are filled once, in the constructor.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;

        public GalleroPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();

            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> guestList = new List<GuestInfo>();

            OdbcConnection conn = new OdbcConnection();
            conn.ConnectionString = "DSN=sjk";

            try
            {
                conn.Open();
                OdbcCommand cmd = conn.CreateCommand();
                // Only rows for the room whose tfsj is NULL are returned. ODBC binds "?" by
                // position, so the parameter name below plays no part in matching.
                cmd.CommandText = "SELECT * FROM jh_lkxx WHERE fh=? AND tfsj Is NULL";
                // A null room number is sent as an empty string.
                cmd.Parameters.AddWithValue("fh", roomNo ?? string.Empty);
                OdbcDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader["xm"].ToString();
                    // int.Parse throws on a blank or non-numeric xb, which ends the whole read
                    // through the catch below.
                    guest.GenderID = GetGenderID(int.Parse(reader["xb"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    // The lookup key is zjlx with a leading "0", so a stored "1" is looked up as
                    // "01".
                    guest.IdCardTypeID = GetIdCardTypeID("0" + reader["zjlx"].ToString());
                    guest.IdCardNo = reader["zh"].ToString();
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = GetProvinceCode(reader["ssx"].ToString());
                    guest.Nationality = GetNationality(reader["mz"].ToString());
                    guest.Address = reader["xz"].ToString();//住址
                    guest.Birthday = GetBirthday(reader["cs"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = GetEnterTime(reader["rzsj"].ToString());

                    guestList.Add(guest);
                }
                reader.Close();
                conn.Close();
            }
            catch (Exception err)
            {
                // The message box appears before the error is logged and rethrown, so the caller
                // still gets the exception.
                MessageBox.Show(err.Message);
                logger.Error("", err);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }

            return guestList;
        }

        private int GetGenderID(int sex)
        {
            // Shifts the stored value down by one: 1 gives 0 and 2 gives 1.
            return sex - 1;
        }

        private int GetSalutationID(int genderID)
        {
            // Undoes the shift in GetGenderID, so the salutation ID equals the original xb value.
            return genderID + 1;
        }

        private int GetIdCardTypeID(string id)
        {
            if (idCardTypeDic.ContainsKey(id))
            {
                return int.Parse(idCardTypeDic[id]);
            }

            // 99 is returned for any zjlx key missing from the dictionary.
            return 99;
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
            // Only the first two characters are looked up. A value shorter than two characters is
            // padded with spaces, matches no province and gives " ".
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

        private DateTime GetBirthday(string str)
        {
            DateTime dt = new DateTime();
            try
            {
                // A value that does not match the format is logged, and DateTime.MinValue is
                // returned instead of an exception.
                dt = DateTime.ParseExact(str, "yyyyMMdd", null);
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }

            return dt;
        }

        private DateTime GetEnterTime(string str)
        {
            DateTime dt = new DateTime();
            try
            {
                // Same fallback as GetBirthday, with minutes precision: twelve digits, year
                // through minute.
                dt = DateTime.ParseExact(str, "yyyyMMddHHmm", null);
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }

            return dt;
        }

        private string GetDir()
        {
            string dllPath = Assembly.GetExecutingAssembly().Location;
            int i = dllPath.LastIndexOfAny(new char[] { '\\', '/' });

            // Cuts off the last backslash or slash and the file name after it, leaving the
            // directory without a trailing separator.
            return dllPath.Substring(0, i);
        }
    }
}
