/*
 * Reads the guests of one room from a password-protected Jet database file and turns each row into
 * a GuestInfo. The constructor loads the setting with the file path and password, then four code
 * dictionaries from the folder of the executing assembly. FindGuests then reads local guests first
 * and foreign guests second, mapping each row through the private lookup helpers. A missed lookup
 * gives a single space, or 99 for card types, and a date that fails to parse gives DateTime's
 * default value.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using log4net;

namespace PMS.Client.Police
{
    public class ElvilinPolice : IPolice
    {
        private PoliceSetting setting;
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;

        private static readonly ILog logger = LogManager.GetLogger(typeof(ElvilinPolice));

        public ElvilinPolice()
        {
            // The setting must be loaded here because FindGuests builds its connection from
            // DataFilePath and Password.
            this.setting = PoliceSettingManager.GetInstance().LoadSetting();

            // GetDir is called once for each dictionary, and all four are read from the same
            // folder.
            this.idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            this.countryDic = CommonInfoManager.GetCountryDic(GetDir());
            this.provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            this.nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> list = new List<GuestInfo>();

            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                "Data Source=" + this.setting.DataFilePath + ";" +
                "Jet OLEDB:Database Password=" + this.setting.Password;
            OleDbConnection cnn = new OleDbConnection();
            cnn.ConnectionString = connectionString;

            try
            {
                cnn.Open();
                OleDbCommand cmd = cnn.CreateCommand();
                cmd.CommandText = "SELECT * FROM T_LocalGuest WHERE F_LoginRoom like ? AND F_LogoutTime >= ?";
                // The room number has no wildcard, so like matches the whole room number only.
                cmd.Parameters.AddWithValue("@room", roomNo);
                // The logout time is bound as a yyyyMMddHHmm string, so the >= test compares text.
                // It follows time order only because this fixed-width, year-first format sorts the
                // same way as the times it encodes.
                cmd.Parameters.AddWithValue("@logout", checkInDateTime.ToString("yyyyMMddHHmm"));
                OleDbDataReader sReader = cmd.ExecuteReader();
                while (sReader.Read())
                {
                    GuestInfo item = new GuestInfo();
                    item.Name = sReader["F_Name"].ToString();
                    // F_Sex is trimmed and parsed as an integer, so a blank or non-numeric value
                    // throws here and is caught below.
                    item.GenderID = this.GetGenderID(int.Parse(sReader["F_Sex"].ToString().Trim()));
                    item.SalutationID = this.GetSalutationID(item.GenderID);
                    // The prefix 116 marks local card types within the shared dictionary. For
                    // example, a card type of 11 is looked up as 11611.
                    item.IdCardTypeID = this.GetIdCardTypeID("116" + sReader["F_CardType"].ToString());
                    item.IdCardNo = sReader["F_CardNum"].ToString();
                    // Local guests always get the country code geo.cn, and their province comes
                    // from the first two characters of the card number.
                    item.CountryCode = "geo.cn";
                    item.ProvinceCode = this.GetProvinceCode(item.IdCardNo);
                    item.Nationality = this.GetNationality(sReader["F_Nationality"].ToString());
                    item.Address = sReader["F_HomeAddress"].ToString();
                    item.Birthday = this.GetBirthday(sReader["F_Birthday"].ToString());
                    item.RoomNo = roomNo;
                    item.EnterTime = GetEnterTime(sReader["F_LoginTime"].ToString());
                    list.Add(item);
                }
                sReader.Close();

                // The second query reuses the command, so the room number and logout parameters
                // bound for the local-guest query apply to it unchanged.
                cmd.CommandText = "SELECT * FROM T_ForeignGuest WHERE F_LoginRoom like ? AND F_LogoutTime >= ?";
                sReader = cmd.ExecuteReader();
                while (sReader.Read())
                {
                    GuestInfo item = new GuestInfo();
                    // A DBNull name part concatenates as an empty string, which leaves a stray
                    // leading or trailing space.
                    item.Name = sReader["F_EnglishName"] + " " + sReader["F_EnglishsurName"];
                    item.GenderID = this.GetGenderID(int.Parse(sReader["F_Sex"].ToString().Trim()));
                    item.SalutationID = this.GetSalutationID(item.GenderID);
                    // The prefix 115 keeps foreign visa types apart from the local card-type keys
                    // in the same dictionary.
                    item.IdCardTypeID = this.GetIdCardTypeID("115" + sReader["F_ViseType"].ToString());
                    item.IdCardNo = sReader["F_ViseNum"].ToString();
                    item.CountryCode = this.GetCountryCode(sReader["F_NationNality"].ToString());
                    // Foreign guests get no Nationality or Address, and their province is the same
                    // single space used for a missed lookup.
                    item.ProvinceCode = " ";
                    item.Birthday = this.GetBirthday(sReader["F_Birthday"].ToString());
                    item.RoomNo = roomNo;
                    item.EnterTime = GetEnterTime(sReader["F_LoginTime"].ToString());
                    list.Add(item);
                }
                sReader.Close();
                cnn.Close();
            }
            catch (Exception ex)
            {
                // Any failure, including a bad sex value, ends reading and is passed on; rows
                // already added are not returned.
                logger.Error("", ex);
                throw;
            }
            finally
            {
                if (cnn != null)
                {
                    // Close also runs on the error path, and calling it again after the earlier
                    // Close is allowed.
                    cnn.Close();
                }
            }

            return list;
        }

        /// <summary>
        /// Maps the stored sex value down by one, so 1 gives 0 and 2 gives 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        /// <summary>
        /// Adds the one back, so the salutation equals the original sex value.
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        private int GetIdCardTypeID(string id)
        {
            if (idCardTypeDic.ContainsKey(id))
            {
                // The dictionary value must be numeric, or int.Parse throws and FindGuests fails.
                return int.Parse(this.idCardTypeDic[id]);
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
            if (id == null || id.Length < 2)
            {
                return " ";
            }
            // Only the first two characters of the number select the province. For example, a
            // number starting with 37 is looked up under 37.
            id = id.Substring(0, 2);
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

        private DateTime GetBirthday(string str)
        {
            DateTime time = new DateTime();
            try
            {
                // When parsing fails, the error is logged and the default DateTime is returned, so
                // callers see DateTime.MinValue instead of an exception.
                time = DateTime.ParseExact(str, "yyyyMMdd", null);
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return time;
        }

        private DateTime GetEnterTime(string str)
        {
            DateTime time = new DateTime();
            try
            {
                // This uses the same fallback as GetBirthday but includes hours and minutes,
                // matching the format of the stored login time.
                time = DateTime.ParseExact(str, "yyyyMMddHHmm", null);
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return time;
        }


        private string GetDir()
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The path is cut at the last \ or /, giving the directory that holds the executing
            // assembly.
            int pos = location.LastIndexOfAny(new char[] { '\\', '/' });

            // If the path has no separator, pos is -1 and Substring throws.
            return location.Substring(0, pos);
        }
    }
}
