/*
 * Reads the guests still staying in one room from a password-protected Jet database and turns each
 * row into a GuestInfo. The constructor loads the database path and password from the police
 * setting, and four code tables from files in the assembly's folder. FindGuests reads the domestic
 * guest table and then the overseas guest table with the same room parameter, and maps each code
 * through a lookup helper. A code missing from its table becomes 99 or a single space instead of
 * raising an error.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using PMS.Client.Properties;
using Microsoft.Win32;
using log4net;
using System.Data.OleDb;

namespace PMS.Client.Police
{
    public class HainanPolice:IPolice
    {
        /// <summary>
        /// Supplies DataFilePath and Password for the connection string; it is read once, in the
        /// constructor.
        /// </summary>
        PoliceSetting setting;

        private static readonly ILog logger = LogManager.GetLogger(typeof(HainanPolice));

        /// <summary>
        /// Keyed by "116" or "115" followed by the paper type; the values are numeric strings that
        /// GetIdCardTypeID parses.
        /// </summary>
        private Dictionary<string, string> idCardTypeDic;
        private Dictionary<string, string> countryDic;
        private Dictionary<string, string> provinceDic;
        private Dictionary<string, string> nationDic;

        /// <summary>
        /// 构造函数
        /// </summary>
        public HainanPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            // Each table is loaded from GetDir(), the folder that holds the executing assembly.
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        /// <summary>
        /// 根据房号查找旅客
        /// </summary>
        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> result = new List<GuestInfo>();

            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;"
                  + "Data Source=" + setting.DataFilePath + ";"
                  + "Jet OLEDB:Database Password=" + setting.Password;

            OleDbConnection oleDbConnection = new OleDbConnection();
            oleDbConnection.ConnectionString = strConn;
            try
            {
                oleDbConnection.Open();

                OleDbCommand command = oleDbConnection.CreateCommand();
                command.CommandText = "SELECT * FROM TINTERNALGUESTS WHERE FLIVEINROOMCODE LIKE ? AND FISLEAVE=0";
                // The room number has no wildcard, so LIKE matches the whole room number only;
                // only rows with FISLEAVE=0 (not checked out) are read.
                command.Parameters.AddWithValue("@roomNo", roomNo);

                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo gi = new GuestInfo();
                    gi.Name = reader["FNAME"].ToString();
                    // FSEX is trimmed and parsed, so a non-numeric value throws and ends the whole
                    // search; FSEX 1 gives GenderID 0 and SalutationID 1.
                    gi.GenderID = GetGenderID(int.Parse(reader["FSEX"].ToString().Trim()));
                    gi.SalutationID = GetSalutationID(gi.GenderID);
                    // The prefix keeps domestic and overseas paper types apart: FPAPERTYPE "11" is
                    // looked up as "11611" here and as "11511" for overseas guests.
                    gi.IdCardTypeID = GetIdCardTypeID("116" + reader["FPAPERTYPE"]);
                    gi.IdCardNo = reader["FPAPERCODE"].ToString();
                    // Domestic guests always get this fixed country code, and their province comes
                    // from the canton code.
                    gi.CountryCode = "geo.cn";
                    gi.ProvinceCode = GetProvinceCode(reader["FCANTONCODE"].ToString());
                    gi.Nationality = GetNationality(reader["FFOLK"].ToString());
                    gi.Address = reader["FGUESTADDRESS"].ToString();
                    // The birthday must be exactly eight digits, year then month then day, and the
                    // check-in time twelve digits ending in hours and minutes; anything else
                    // throws.
                    gi.Birthday = DateTime.ParseExact(reader["FBIRTHDAY"].ToString(), "yyyyMMdd", null);
                    // RoomNo is copied from the argument, not from the row.
                    gi.RoomNo = roomNo;
                    gi.EnterTime = DateTime.ParseExact(reader["FLIVEINTIME"].ToString(), "yyyyMMddHHmm", null);

                    result.Add(gi);
                }
                reader.Close();

                // The command keeps the room-number parameter added for the first query, so the
                // overseas query binds the same room number without adding it again.
                command.CommandText = "SELECT * FROM TOVERSEASGUESTS WHERE FLIVEINROOMCODE LIKE ? AND FISLEAVE=0";
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo gi = new GuestInfo();
                    // The English first and last names are joined with one space.
                    gi.Name = reader["FENFIRSTNAME"] + " " + reader["FENLASTNAME"];
                    gi.GenderID = GetGenderID(int.Parse(reader["FSEX"].ToString().Trim()));
                    gi.SalutationID = GetSalutationID(gi.GenderID);
                    gi.IdCardTypeID = GetIdCardTypeID("115" + reader["FPAPERTYPE"]);
                    gi.IdCardNo = reader["FPAPERCODE"].ToString();
                    gi.CountryCode = GetCountryCode(reader["FNATIONALITY"].ToString());
                    // Overseas guests get a blank province, and their Nationality is left unset.
                    gi.ProvinceCode = " ";
                    gi.Birthday = DateTime.ParseExact(reader["FBIRTHDAY"].ToString(), "yyyyMMdd", null);
                    gi.RoomNo = roomNo;
                    gi.EnterTime = DateTime.ParseExact(reader["FLIVEINTIME"].ToString(), "yyyyMMddHHmm", null);

                    result.Add(gi);
                }
                reader.Close();
                oleDbConnection.Close();
            }
            catch (Exception e)
            {
                // Any failure, such as a bad date or sex value, stops reading and is logged and
                // passed on, so the guests collected before the failure are not returned.
                logger.Error("", e);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed even when the
                // exception is rethrown; closing an already closed OleDbConnection is allowed.
                if (oleDbConnection != null)
                    oleDbConnection.Close();
            }

            // The list is empty when nothing matches.
            return result;
        }

        /// <summary>
        /// Maps FSEX 1 to 0 and 2 to 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            return sex - 1;
        }

        /// <summary>
        /// Reverses GetGenderID, so the salutation equals the original FSEX value.
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// An unknown key gives 99; a value in the table that is not an integer makes int.Parse
        /// throw.
        /// </summary>
        private int GetIdCardTypeID(string id)
        {
            if (idCardTypeDic.ContainsKey(id))
                return int.Parse(idCardTypeDic[id]);
            else
                return 99;
        }

        /// <summary>
        /// A single space stands for an unknown code here, as in the province and nationality
        /// lookups.
        /// </summary>
        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
                return countryDic[id];
            else
                return " ";
        }

        private string GetProvinceCode(string id)
        { 
            // Only the first two characters of the canton code are looked up, so a code shorter
            // than two characters is not found.
            if (id.Length < 2)
                return " ";
            // For example, "123456" is looked up as "12".
            id = id.Substring(0, 2);
            if (provinceDic.ContainsKey(id))
                return provinceDic[id];
            else
                return " ";
        }

        private string GetNationality(string id)
        {
            if (nationDic.ContainsKey(id))
                return nationDic[id];
            else
                return " ";
        }

        /// <summary>
        /// Returns the folder without a trailing separator; "C:\app\x.dll" gives "C:\app".
        /// </summary>
        private string GetDir()
        {
            string path = Assembly.GetExecutingAssembly().Location;
            int pos = path.LastIndexOfAny(new char[] { '\\', '/' });
            return path.Substring(0, pos);
        }
    }
}
