/*
 * Reads the guests of one room from a password-protected Access database through Jet OLE DB and
 * turns each row into a GuestInfo. The constructor loads the police settings and four lookup
 * dictionaries from files beside the running assembly. FindGuests then uses the settings to
 * connect and queries the NATIVE table and then the FOREIGNER table. The private helpers turn text
 * fields into codes and fall back to a single space, or to 99 for document types, when a value is
 * not found. Native guests get the fixed country code geo.cn; foreign guests get a looked-up
 * country and empty province, nationality and address.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;
using log4net;
using PMS.Client;

namespace PMS.Client.Police
{
    public class YunnanPolice : IPolice
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(YunnanPolice));

        /// <summary>
        /// Loaded once in the constructor; FindGuests reads its DataFilePath and Password for every
        /// connection.
        /// </summary>
        private PoliceSetting setting;
        //证件类型
        private Dictionary<string, string> idCardTypeDic;
        //国籍
        private Dictionary<string , string > countryDic;
        
        /// <summary>
        /// Keyed by the first two characters of a native guest's SHENGSHIXIAN value.
        /// </summary>
        private Dictionary<string , string > provinceDic;
        private Dictionary<string, string> nationDic;

        public YunnanPolice()
        {
            // All four dictionaries are filled here before any lookup runs, and the lookup helpers
            // index them without a null check.
            setting = PoliceSettingManager.GetInstance().LoadSetting();

            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic( GetDir() );
            countryDic = CommonInfoManager.GetCountryDic( GetDir() );
            provinceDic = CommonInfoManager.GetProvinceDic( GetDir() );
            nationDic = CommonInfoManager.GetNationDic( GetDir() );

        }

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> list = new List<GuestInfo>();
            // The Jet 4.0 provider opens the Access file at DataFilePath using its database
            // password.
            string connectString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connectString;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                // Only rows whose TUIFANGSHIJIAN value contains a dot are returned. OLE DB binds
                // the ? placeholders by position, so the parameter's name plays no part.
                cmd.CommandText = "SELECT * FROM NATIVE WHERE RUZHUFANGHAO like ? AND TUIFANGSHIJIAN like '%.%'";
                // The room number has no wildcard, so like matches the whole room number only.
                cmd.Parameters.AddWithValue("@roomNo", roomNo);
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader["XINGMING"].ToString().Trim();
                    guest.GenderID = GetGenderID(reader["XINGBIE"].ToString().Trim());
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    // For native guests the key is 116 joined with the document name; foreign
                    // guests use 115 with their document name.
                    guest.IdCardTypeID = GetIdCardTypeID("116" + reader["ZHENGJIANMINGCHENG"].ToString().Trim());
                    guest.IdCardNo = reader["ZHENGJIANHAOMA"].ToString();
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = GetProvinceCode(reader["SHENGSHIXIAN"].ToString().Trim());
                    guest.Nationality = GetNationality(reader["MINZU"].ToString().Trim());
                    guest.Address = reader["XIANGZHI"].ToString().Trim();
                    // ParseExact throws on any other layout, such as 1990/01/02, and that ends the
                    // whole call.
                    guest.Birthday = DateTime.ParseExact(reader["CHUSHENGRIQI"].ToString().Trim(), "yyyy-MM-dd", null);
                    guest.RoomNo = roomNo;
                    guest.EnterTime = DateTime.ParseExact(reader["RUZHUSHIJIAN"].ToString().Trim(), "yyyy-MM-dd HH:mm", null);
                    list.Add(guest);
                }
                reader.Close();

                //外国人
                cmd.CommandText = "SELECT * FROM FOREIGNER WHERE RUZHUFANGHAO like ? AND TUIFANGSHIJIAN like '%.%'";
                // The room-number parameter added for the first query is still on cmd, so it also
                // binds to this query's placeholder.
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = reader["YINGWENXM"].ToString().Trim();
                    
                    guest.GenderID = GetGenderID(reader["XINGBIE"].ToString().Trim());
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID("115" + reader["ZHENGJIANMC"].ToString().Trim());
                    guest.IdCardNo = reader["ZHENGJIANHM"].ToString();
                    guest.CountryCode = GetCountryCode(reader["GUOJIDIQU"].ToString().Trim());
                    guest.ProvinceCode = "";
                    guest.Nationality = "";
                    guest.Address = "";
                    guest.Birthday = DateTime.ParseExact(reader["CHUSHENGRIQI"].ToString().Trim(), "yyyy-MM-dd", null);
                    guest.RoomNo = roomNo;
                    guest.EnterTime = DateTime.ParseExact(reader["RUZHUSHIJIAN"].ToString().Trim(), "yyyy-MM-dd HH:mm", null);

                    list.Add(guest);
                }
                reader.Close();

                conn.Close();


            }
            catch ( Exception ex )
            {
                // Any failure, such as a bad date, ends reading. The error is logged and passed
                // on, so the guests added before it are not returned.
                logger.Error("", ex);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    // Closing a connection that is already closed is allowed, so this runs safely
                    // after the Close in the try block.
                    conn.Close();
                }
            }
            return list;
        }


        /// <summary>
        /// 0=男1=女
        /// </summary>
        private int GetGenderID(string sex)
        {
            if (sex == "男")
                return 0;
            // Any value other than 男, including an empty one, gives 1.
            return 1;
        }

        /// <summary>
        /// 称谓 1=先生2=女士
        /// </summary>
        private int GetSalutationID(int sex)
        {
            // Gender 0 gives salutation 1 and gender 1 gives salutation 2.
            return sex + 1;
        }

        private int GetIdCardTypeID(string cardType)
        {
            string t = "";
            if (idCardTypeDic.ContainsKey(cardType))
                t = idCardTypeDic[cardType];
            else
                t = "99";
            // A name that is not found falls back to 99. int.Parse throws if a dictionary value is
            // not numeric.
            return int.Parse(t);
        }

        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
                return countryDic[id];
            // A missing code gives a single space rather than an empty string. The province and
            // nationality lookups return the same fallback.
            return " ";
        }

        private string GetProvinceCode(string id)
        {
            // The first two characters are the lookup key, e.g. "云南省昆明市" gives "云南". A value
            // shorter than two characters is not found.
            if (id.Length < 2)
                return " ";
            id = id.Substring(0, 2);
            if (provinceDic.ContainsKey(id))
                return provinceDic[id];
            return " ";
        }

        private string GetNationality(string id)
        {
            if ( nationDic.ContainsKey(id) )
                return nationDic[id];
            return " ";
        }


        private string GetDir()
        {
            string path = Assembly.GetExecutingAssembly().Location;
            // Cut at the last separator, whichever of \ and / the path uses.
            int pos = path.LastIndexOfAny(new char[] { '\\', '/' });
            // Returns the running assembly's directory without the trailing separator; the
            // constructor reads the lookup dictionaries from there.
            return path.Substring(0, pos);
        }

    }
}
