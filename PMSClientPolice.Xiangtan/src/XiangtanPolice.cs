/*
 * Reads the guests still checked in to one room from a password-protected Jet database and maps
 * each row to a GuestInfo. The constructor loads the police setting and lookup dictionaries from
 * the folder of the executing assembly. FindGuests runs the same room query against the domestic
 * guest table and then the foreign guest table, converting codes through small private helpers.
 * Dictionary lookups that miss fall back to a single space. Both result sets go into one list,
 * with domestic guests first.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using log4net;
using PMS.Client;
using PMS.Client.Police;

namespace PMS.Client.Police
{
    /// <summary>
    /// 湘潭派出所
    /// </summary>
    public class XiangtanPolice : PMS.Client.Police.IPolice
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(XiangtanPolice));

        private PoliceSetting setting;

        private Dictionary<string, string> idCardTypeDic;

        private Dictionary<string, string> countryDic;

        private Dictionary<string, string> provinceDic;

        private Dictionary<string, string> nationDic;

        public XiangtanPolice()
        {
            // FindGuests reads DataFilePath and Password from this setting each time it builds its
            // connection string.
            setting = PMS.Client.Police.PoliceSettingManager.GetInstance().LoadSetting(); 
            // Each dictionary is loaded from the directory that GetDir derives from the executing
            // assembly's location.
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());     
        }

        /// <summary>
        /// 查找入住的宾客
        /// </summary>
        public List<GuestInfo> FindGuests(string roomNo,DateTime checkInDateTime)
        {
            List<GuestInfo> guests = new List<GuestInfo>();

            // The Jet 4.0 provider opens the file at setting.DataFilePath and uses
            // setting.Password as the database password.
            String constr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password="+setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = constr;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                // The one positional parameter is added once and serves both queries, because
                // OleDb binds '?' placeholders by position, not by name.
                cmd.Parameters.AddWithValue("?", roomNo);

                //查询客人表
                cmd.CommandText = "SELECT * FROM T_GNLK WHERE NOROOM=?" +
                    " AND ETIME=''";
                OleDbDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    GuestInfo p = new GuestInfo();
                    p.Name = sdr["NAME"].ToString();
                    // SEX, IDNAME, BDATE and STIME must parse; one malformed row throws, and the
                    // catch passes the exception on, so the whole look-up fails.
                    p.GenderID = this.GetGenderID(int.Parse(sdr["SEX"].ToString().Trim()));
                    // The salutation follows from the gender. For example, SEX 1 gives gender 0
                    // and salutation 1, and SEX 2 gives gender 1 and salutation 2.
                    p.SalutationID = this.GetSalutationID(p.GenderID);
                    p.IdCardTypeID = this.GetIdCardTypeID(int.Parse(sdr["IDNAME"].ToString().Trim()));
                    p.IdCardNo = sdr["IDCODE"].ToString();
                    // Domestic guests always get the fixed country code "geo.cn".
                    p.CountryCode = "geo.cn";
                    // Only the first two characters of the region code are used to look up the
                    // province. A value shorter than two characters is padded with spaces, matches
                    // no province and gives " ".
                    p.ProvinceCode = this.GetProvinceCode(sdr["XZQH"].ToString().PadRight(2).Substring(0, 2));
                    p.Nationality = this.GetNationality(sdr["NATION"].ToString());
                    p.Address = sdr["ADDRESS"].ToString();
                    // The exact formats are yyyyMMdd for BDATE and yyyyMMddHHmm for STIME, and the
                    // null provider means the current culture is used.
                    p.Birthday = DateTime.ParseExact(sdr["BDATE"].ToString(), "yyyyMMdd", null);
                    p.RoomNo = roomNo;
                    p.EnterTime = DateTime.ParseExact(sdr["STIME"].ToString(), "yyyyMMddHHmm", null);

                    guests.Add(p);

                }
                // The reader is closed before the same command runs the second query on the same
                // connection.
                sdr.Close();

                //查询外宾表
                cmd.CommandText = "SELECT * FROM T_GWLK WHERE NOROOM=?" +
                    " AND ETIME=''";
                sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    GuestInfo p = new GuestInfo();
                    // A foreign guest's name is FNAME, then a space, then SURNAME.
                    p.Name = sdr["FNAME"].ToString() + " " + sdr["SURNAME"].ToString();
                    p.GenderID = this.GetGenderID(int.Parse(sdr["SEX"].ToString().Trim()));
                    p.SalutationID = this.GetSalutationID(p.GenderID);
                    // Foreign card types are offset by 100, so IDNAME 3 becomes 103. This keeps
                    // them apart from domestic codes, which pass through unchanged.
                    p.IdCardTypeID = this.GetForeignIdCardTypeID(int.Parse(sdr["IDNAME"].ToString().Trim()));
                    p.IdCardNo = sdr["IDCODE"].ToString();
                    p.CountryCode = this.GetCountryCode(sdr["COUNTRY"].ToString());
                    // Foreign guests get " " as their province and have no Nationality assigned.
                    p.ProvinceCode = " ";
                    p.Address = sdr["ADDRESS"].ToString();
                    p.Birthday = DateTime.ParseExact(sdr["BDATE"].ToString(), "yyyyMMdd", null);
                    p.RoomNo = roomNo;
                    p.EnterTime = DateTime.ParseExact(sdr["STIME"].ToString(), "yyyyMMddHHmm", null);

                    guests.Add(p);
 
                }
                sdr.Close();
                // The finally block closes the connection again. Closing an OleDbConnection that
                // is already closed has no effect.
                conn.Close();
  
            }
            catch (Exception ex)
            {
                // Every failure is logged and passed on, so callers get an exception instead of a
                // partial or empty list.
                logger.Error("", ex);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    // This close also runs when a query or a parse throws, so the connection is
                    // released before the exception is passed on.
                    conn.Close();
                }
            }

            return guests;
        }

        /// <summary>
        /// 根据性别代码获得系统性别代码
        /// </summary>
        private int GetGenderID(int sex)
        {
            // No range check is made here. SEX 1 gives 0, SEX 2 gives 1, and SEX 0 would give -1.
            return sex - 1;
        }

        /// <summary>
        /// 根据性别代码获得系统敬称代码
        /// </summary>
        private int GetSalutationID(int genderID)
        {
            return genderID + 1;
        }

        /// <summary>
        /// 根据卡类型代码获得系统证件类型代码 中国居民
        /// </summary>
        private int GetIdCardTypeID(int cardType)
        {
            return cardType;
        }

        /// <summary>
        /// 根据卡类型代码获得系统证件类型代码 外国人
        /// </summary>
        private int GetForeignIdCardTypeID(int cardType)
        {
            return 100 + cardType;
        }

        /// <summary>
        /// 根据国家代码获得国际代码
        /// </summary>
        private string GetCountryCode(string id)
        {
            // The key must match the column text exactly, with no trimming. An unknown code gives
            // " ".
            if (countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }

            return " ";
        }

        /// <summary>
        /// 根据行政区获得省市区代码
        /// </summary>
        private string GetProvinceCode(string id)
        {
            // The key here is the two-character prefix passed in by FindGuests.
            if (provinceDic.ContainsKey(id))
            {
                return provinceDic[id];
            }

            return " ";
        }

        /// <summary>
        /// 根据民族获得系统民族代码
        /// </summary>
        private string GetNationality(string id)
        {
            // The NATION text is used as the key without trimming, so surrounding spaces make the
            // lookup miss and return " ".
            if (nationDic.ContainsKey(id))
            {
                return nationDic[id];
            }

            return " ";
        }


        /// <summary>
        /// Cuts the assembly path at its last backslash or slash, so "C:\app\x.dll" gives "C:\app".
        /// A path with no separator makes LastIndexOfAny return -1, and Substring then throws.
        /// </summary>
        private String GetDir()
        {
            String filePath = System.Reflection.Assembly.GetExecutingAssembly().Location;

            int splitPos = filePath.LastIndexOfAny(new char[] { '\\', '/' });


            return filePath.Substring(0, splitPos);
        }

    }
}
