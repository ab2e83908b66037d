/*
 * Reads the guests currently recorded against one room from the "dh2007" ODBC data source and
 * turns each row into a GuestInfo. The constructor loads the police setting and four code-lookup
 * dictionaries from files in the assembly's directory, and FindGuests uses them through the Get*
 * helpers to translate raw column codes. Domestic and foreign rows are mapped differently, and
 * both then share the gender, ID, birthday and entry-time mapping. Errors while reading are shown,
 * logged and swallowed, so callers get whatever rows were mapped before the failure.
 */
using System;
using System.Collections.Generic;
using PMS.Client.Police;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Reflection;
using log4net;

namespace PMS.Client.Police
{
    public class WuxiPolice : IPolice
    {
        private PoliceSetting setting;

        /// <summary>
        /// Keys are a one-digit domestic/foreign prefix plus the raw certificate type, and values
        /// must parse as int in GetIdCardTypeID.
        /// </summary>
        private Dictionary<String, String> idCardTypeDic;
        private Dictionary<String, String> countryDic;
        private Dictionary<String, String> provinceDic;
        private Dictionary<String, String> nationDic;


        /// <summary>
        /// Every dictionary must be loaded here, before any lookup, because the helpers read them
        /// without null checks.
        /// </summary>
        public WuxiPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        public List<GuestInfo> FindGuests(String roomNo,DateTime checkInDateTime)
        {
            List<GuestInfo> guestList = new List<GuestInfo>();

            OdbcConnection connection = new OdbcConnection();
            connection.ConnectionString = "DSN=dh2007";
            try
            {
                connection.Open();
                OdbcCommand command = connection.CreateCommand();
                // ODBC binds "?" by position, so the name given to AddWithValue has no effect.
                // Only the room number is bound; the checkout-time filter is a fixed literal.
                command.CommandText = "SELECT * FROM ht_guest WHERE 入住房号=? AND 退房时间='000000000000'";
                command.Parameters.AddWithValue("@roomNo", roomNo);
                OdbcDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    if (reader["国外旅客"].ToString() == "0")
                    {
                        // 中国大陆
                        guest.Name = reader["中文姓名"].ToString();
                        // The "0" prefix keeps domestic codes apart from foreign ones in the same
                        // dictionary, so a raw type "11" is looked up as "011".
                        guest.IdCardTypeID = GetIdCardTypeID("0" + reader["证件类型"].ToString());
                        guest.CountryCode = "geo.cn";
                        // Column 16 is read by position, and only its first two characters are
                        // used for the province lookup.
                        guest.ProvinceCode = GetProvinceCode(reader[16].ToString());
                        guest.Nationality = GetNationality(reader["民族"].ToString());
                        guest.Address = reader["详细地址"].ToString();
                    }
                    else
                    {
                        // The given name and surname are joined with no separator.
                        guest.Name = reader["英文名"].ToString() + reader["英文姓"].ToString();
                        guest.IdCardTypeID = GetIdCardTypeID("1" + reader["证件类型"].ToString());
                        guest.CountryCode = GetCountryCode(reader["国家地区"].ToString());
                        guest.ProvinceCode = "";
                        guest.Nationality = "";
                        guest.Address = "";
                    }

                    // A non-numeric gender makes int.Parse throw. The outer catch then ends the
                    // loop, and the rows already added are still returned.
                    guest.GenderID = GetGenderID(int.Parse(reader["性别"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardNo = reader["证件号码"].ToString();
                    guest.Birthday = GetBirthday(reader["出生日期"].ToString());
                    guest.RoomNo = roomNo;
                    // Column 28 is read by position and must match yyyyMMddHHmm.
                    guest.EnterTime = GetEnterTime(reader[28].ToString());
                    guestList.Add(guest);
                }
                reader.Close();
                connection.Close();
            }
            catch (Exception e)
            {
                // A message box appears on every failure, so this code assumes a UI thread is
                // present.
                MessageBox.Show(e.Message);
                logger.Error("", e);
            }
            finally
            {
                // OdbcConnection.Close may be called again after the earlier Close in the try
                // block.
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return guestList;
        }
        /// <summary>
        /// Raw sex 1 maps to gender 0, and 2 maps to 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }
        
        /// <summary>
        /// The salutation follows the gender directly, so raw sex 1 gives salutation 1.
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// Unknown types map to 99. A known key whose value is non-numeric throws instead.
        /// </summary>
        private int GetIdCardTypeID(String id)
        {
            if (idCardTypeDic.ContainsKey(id))
            {
                return int.Parse(idCardTypeDic[id]);
            }
            return 99;
        }

        private String GetCountryCode(String id)
        {
            if (countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }
            // A miss returns a single space, unlike the empty string set for foreign guests'
            // province and nationality.
            return " ";
        }
        private String GetProvinceCode(String id)
        {
			// An ID such as "320102..." is looked up as "32". Shorter strings are used whole.
			id = id.Length >= 2 ? id.Substring(0, 2) : id;
            if (provinceDic.ContainsKey(id))
            {
                return provinceDic[id];
            }
            return " ";
        }
        private String GetNationality(String id)
        {
            if (nationDic.ContainsKey(id))
            {
                return nationDic[id];
            }
            return " ";
        }
        /// <summary>
        /// Unparseable input is logged and yields DateTime.MinValue rather than an exception.
        /// </summary>
        private DateTime GetBirthday(String str)
        {
            DateTime Birthday = new DateTime();
            try
            {
                Birthday = DateTime.ParseExact(str, "yyyyMMdd", null);
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return Birthday;
        }

        private DateTime GetEnterTime(String str)
        {
            DateTime enterTime = new DateTime();
            try
            {
                enterTime = DateTime.ParseExact(str, "yyyyMMddHHmm", null);
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return enterTime;
        }

        private String GetDir()
        {
            String file = Assembly.GetExecutingAssembly().Location;
            // If the path had no separator, lh would be -1 and Substring would throw.
            int lh = file.LastIndexOfAny(new char[] { '\\', '/' });
            return file.Substring(0, lh);
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(WuxiPolice));
    }
}
