/*
 * Looks up the guests still checked into one room in a password-protected database file read
 * through OLE DB, and turns each row into a GuestInfo. The constructor loads the connection
 * settings and four code dictionaries from the folder of the running assembly. FindGuests then
 * queries the domestic registration table and the foreigner table in turn. It converts raw codes
 * through the private lookup helpers, which fall back to a single space, or to 99 for ID types,
 * when a key is missing.
 */
using System;
using System.Collections.Generic;
using PMS.Client;
using PMS.Client.Police;
using System.Data.OleDb;
using System.Reflection;


namespace PMS.Client.Police
{

	public class WelsalorPolice : IPolice
	{

        /// <summary>
        /// Supplies the data file path and password that FindGuests puts into its connection string
        /// on every call.
        /// </summary>
        private PoliceSetting setting;

        /// <summary>
        /// Keyed by a "200"-prefixed ID type code, with the internal ID type number stored as a
        /// string; read only by GetIdCardTypeID.
        /// </summary>
        private Dictionary<string,string> idCardTypeDic;
        private Dictionary<string,string> countryDic;
        private Dictionary<string,string> provinceDic;
        private Dictionary<string,string> nationDic;

        /// <summary>
        /// Every dictionary is filled here and only read afterwards. GetDir is called once per
        /// dictionary and gives the same folder each time.
        /// </summary>
        public WelsalorPolice()
        {
            this.setting = PoliceSettingManager.GetInstance().LoadSetting();
            this.idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            this.countryDic = CommonInfoManager.GetCountryDic(GetDir());
            this.provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            this.nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        /// <summary>
        /// 查找客人
        /// </summary>
        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> guestList = new List<GuestInfo>();
            // The connection string is rebuilt on each call, so a change to the loaded setting
            // object shows up on the next lookup.
            string conStr = "Provider=Microsoft.Jet.OLEDB.4.0;"
                    + "Data Source=" + setting.DataFilePath + ";"
                    + "Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = conStr;

            try
            {
                conn.Open();

                OleDbCommand command = conn.CreateCommand();

                // 从F_database规范查找入住客人
                command.CommandText = "SELECT * FROM dengji WHERE dj_ruzhufanghao like ? AND dj_tuifangshijian IS NULL";
                // The room number has no wildcard, so like matches the whole room number only.
                command.Parameters.AddWithValue("@roomNo", roomNo);

                OleDbDataReader reader = command.ExecuteReader();

                // Each open registration row gives exactly one GuestInfo. Domestic guests are
                // added before any foreign guests.
                while (reader.Read())
                {                    
                     GuestInfo info = new GuestInfo();

                     info.Name = reader["dj_xingming"].ToString();

                     // 0-未知的性别; 1-男性; 2-女性; 5-女性改(为男性); 9-男性改(为女性)
                     info.GenderID = GetGenderID(int.Parse(reader["dj_xingbie"].ToString().Trim()));

                     // The salutation is derived from the mapped gender and is not read from the
                     // row.
                     info.SalutationID = GetSalutationID(info.GenderID);

                     info.IdCardTypeID = GetIdCardTypeID(reader["dj_zhengjianleixing"].ToString());

                     info.IdCardNo = reader["dj_zhengjianhaoma"].ToString();
                     info.CountryCode = "geo.cn";
                     info.ProvinceCode = GetProvinceCode(reader["dj_shengshixian"].ToString());
                     
                     info.Nationality = GetNationality(reader["dj_minzu"].ToString());
                     info.Address = reader["dj_xiangzhi"].ToString();
                     // A null birth date becomes the default DateTime value rather than null.
                     info.Birthday = reader["dj_chushengriqi"] is DBNull ? new DateTime() : (DateTime)reader["dj_chushengriqi"];
                     // RoomNo is taken from the argument, not from the row.
                     info.RoomNo = roomNo;
                     // The entry time is cast directly, so a null entry time also ends the whole
                     // lookup with an exception.
                     info.EnterTime = (DateTime)reader["dj_ruzhushijian"];

                     guestList.Add(info);
                }
                reader.Close();

                // 查找外宾
                command.CommandText = "SELECT * FROM Foreigner WHERE f_room like ? AND f_tuifangshijian IS NULL";
                
                // Reuses the same command, so the one "?" parameter still holds the room number
                // and also filters foreign guests by the whole room number.
                reader = command.ExecuteReader();

                while (reader.Read())
                {                    
                     GuestInfo info = new GuestInfo();

                     // The display name is the first name, a space, then the last name.
                     info.Name = reader["f_firstname"] + " " + reader["f_lastname"];
                     // A blank or non-numeric gender code throws here, which fails the whole
                     // lookup.
                     info.GenderID = GetGenderID(int.Parse(reader["f_xingbie"].ToString().Trim()));
                     info.SalutationID = GetSalutationID(info.GenderID);
                     info.IdCardTypeID = GetIdCardTypeID(reader["f_idtype"].ToString());
                     info.IdCardNo = reader["f_idnumber"].ToString();
                     // For foreign rows the country comes from the nationality code. The province
                     // stays a single space, the same value the helpers return when nothing
                     // matches.
                     info.CountryCode = GetCountryCode(reader["f_guoji"].ToString());
                     info.ProvinceCode = " ";
                     info.Birthday = reader["f_birth"] is DBNull ? new DateTime() : (DateTime)reader["f_birth"];
                     info.RoomNo = roomNo;
                     info.EnterTime = (DateTime)reader["f_ruzhushijian"];

                     guestList.Add(info);
                }
                reader.Close();

                conn.Close();
            }
            catch (Exception ex)
            {
                // Any failure is logged and passed on, so the caller never takes the guests
                // collected before the error for the complete list.
                logger.Error("", ex);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    // Close may be called on a connection that is already closed, so this also
                    // covers the path where an exception skipped the earlier Close.
                    conn.Close();
                }
            }

            return guestList;
        }

        /// <summary>
        /// Traced: raw 1 gives 0, 2 gives 1, 0 gives -1, 5 gives 4 and 9 gives 8.
        /// </summary>
        private int GetGenderID(int sex)
        {
            // 0-未知的性别; 1-男性; 2-女性; 5-女性改(为男性); 9-男性改(为女性)
            return sex - 1;
        }

        private int GetSalutationID(int genderID)
        {
            // Adding one back means the salutation number equals the raw gender code, for example
            // raw 2 → gender 1 → salutation 2.
            return genderID + 1;
        }
        /// <summary>
        /// 获取证件类型ID
        /// </summary>
        private int GetIdCardTypeID(string id)
        {
            // For example, code "11" is looked up as "20011". A missing key returns 99, and a
            // stored value that isn't numeric throws from int.Parse.
            id = "200" + id;
            if (idCardTypeDic.ContainsKey(id))
            {
                return int.Parse(idCardTypeDic[id]);
            }
            return 99;
        }
        private string GetCountryCode(string id)
        {
            // A missing country code returns a single space rather than null.
            if (countryDic.ContainsKey(id))
            { 
                return countryDic[id];
            }
            return " ";
        }
        private string GetProvinceCode(string id)
        {
            // Only the first two characters of the region code are kept and padded to a province
            // key, so "330102" is looked up as "330000". Input shorter than two characters is not
            // found.
            if (id.Length < 2)
            {
                return " ";
            }
            id = id.Substring(0, 2) + "0000";
            if (provinceDic.ContainsKey(id))
            { 
                return provinceDic[id];
            }
            return " ";
        }
        private string GetNationality(string id)
        {

            // Ethnic group codes are matched exactly, without trimming; a missing code returns a
            // single space.
            if (nationDic.ContainsKey(id))
            { 
                return nationDic[id];
            }
            return " ";
        }

        private string GetDir()
        {       
            string path = Assembly.GetExecutingAssembly().Location;
            // Cuts at the last slash or backslash, so "C:\app\Police.dll" gives "C:\app" with no
            // trailing separator.
            int index = path.LastIndexOfAny(new char[] { '\\', '/' });
            return path.Substring(0, index);
        }


        /// <summary>
        /// One logger is shared by all instances. FindGuests uses it only to record the exception
        /// before rethrowing.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(WelsalorPolice));
	}
}
