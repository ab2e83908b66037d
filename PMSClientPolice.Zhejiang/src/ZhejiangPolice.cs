/*
 * Reads the guests still checked in to a room from a password-protected Jet database file named in
 * the loaded police settings, and turns each row into a GuestInfo. The constructor loads the
 * settings and four code dictionaries from files beside the executing assembly. FindGuests then
 * uses small lookup helpers on those dictionaries to turn raw database codes into the
 * application's IDs and codes. Rows whose lksx flag is true fill different fields from other rows,
 * and the other rows need one extra query each, through GetCityName, to build the address.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;
using log4net;

namespace PMS.Client.Police
{
    /// <summary>
    /// Settings and dictionaries are read once, at construction. A changed setting or dictionary
    /// file only takes effect in a new instance.
    /// </summary>
    public class ZhejiangPolice : IPolice
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ZhejiangPolice));
        private PoliceSetting setting;
        
        //证件类型字典
        private Dictionary<string, string> idCardTypeDic;
        //国籍字典
        private Dictionary<string, string> countryDic;
        //省份字典
        private Dictionary<string, string> provinceDic;
        //民族字典
        private Dictionary<string, string> nationDic;

        public ZhejiangPolice()
        {
            // Settings must load before any query, because both connection strings are built from
            // setting.DataFilePath and setting.Password.
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }

        #region IPolice 成员

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> lst = new List<GuestInfo>();
            // The same Jet 4.0 connection string is rebuilt in GetCityName.
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = strConn;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();

                // The room number has no wildcard, so like matches the whole room number only; a
                // null ldsj means the guest is still checked in.
                cmd.CommandText = "SELECT * FROM jb_tab WHERE fh like ? AND ldsj IS NULL";
                // OleDb binds ? placeholders by position, so the @fh name is not what links the
                // value to the query.
                cmd.Parameters.AddWithValue("@fh", roomNo);


                OleDbDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    GuestInfo g = new GuestInfo();
                    // xb must hold an integer, since int.Parse throws on empty or non-numeric
                    // text; the exception ends the whole read and the catch block logs it and
                    // passes it on.
                    g.GenderID = GetGenderID(int.Parse(dr["xb"].ToString().Trim()));
                    // xb 1 gives GenderID 0 and SalutationID 1. xb 2 gives GenderID 1 and
                    // SalutationID 2.
                    g.SalutationID = GetSalutationID(g.GenderID);
                    g.IdCardNo = dr["lksx"].ToString();

                    //BOOL类型
                    if (dr["lksx"].ToString() == "True")
                    {
                        // The name is xm2, a space, then xm1. The card type key is the literal
                        // prefix 115 followed by the trimmed zjlx, so zjlx 14 looks up 11514.
                        // Province, nationality and address are left empty.
                        g.Name = dr["xm2"].ToString() + " " + dr["xm1"].ToString();
                        g.IdCardTypeID = GetIdCardTypeID("115" + dr["zjlx"].ToString().Trim());
                        g.IdCardNo=dr["sfzh"].ToString();
                        g.CountryCode = GetCountryCode(dr["gj"].ToString());
                        g.ProvinceCode="";
                        g.Nationality="";
                        g.Address = "";
                    }
                    else
                    {
                        // These rows use one name field, the fixed country code geo.cn and the
                        // prefix 116 for the card type key. jg supplies both the province and the
                        // city part of the address. The province lookup trims jg, but the city
                        // lookup gets it untrimmed.
                        g.Name = dr["xm"].ToString();
                        g.IdCardTypeID = GetIdCardTypeID("116" + dr["zjlx"].ToString().Trim());
                        g.IdCardNo=dr["sfzh"].ToString();
                        g.CountryCode = "geo.cn";
                        g.ProvinceCode = GetProvinceCode(dr["jg"].ToString().Trim());
                        g.Nationality = GetNationality(dr["mz"].ToString().Trim());
                        g.Address = GetCityName(dr["jg"].ToString()) + dr["zz"].ToString().Trim();
                    }
                    // A null csrq is left at the default date; rzsj is cast directly, so a null
                    // value throws and stops the read in the same way.
                    g.Birthday = dr["csrq"] is DBNull ? new DateTime() : (DateTime)dr["csrq"];
                    g.RoomNo = roomNo;
                    g.EnterTime = (DateTime)dr["rzsj"];
                    lst.Add(g);
                }
                // The finally block closes the connection again, which OleDbConnection allows.
                dr.Close();
                conn.Close();
            }
            catch (Exception e)
            {
                logger.Error("", e);
                // Rethrowing means the caller gets no partial list when any row fails.
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return lst;
        }

        #endregion

        private int GetGenderID(int sex)
        {
            // Shifts the xb code down by one. GetSalutationID then shifts that result back up.
            return sex - 1;
        }

        private int GetSalutationID(int sex)
        {
            return sex + 1;
        }

        //获取证件类型
        private int GetIdCardTypeID(string cardType)
        {
            string id = "";
            if (idCardTypeDic.ContainsKey(cardType))
            {
                id = idCardTypeDic[cardType];
            }
            else
            {
                // Any card type key missing from the dictionary maps to 99.
                id = "99";//99其它
            }
            // int.Parse throws if a dictionary value is not an integer.
            return int.Parse(id);
        }

        //获取国家代码
        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }
            // A missing country gives a single space, not an empty string. The province and
            // nationality lookups do the same.
            return " ";
        }

        //获取省代码
        private string GetProvinceCode(string id)
        {
            // Only the first two characters of jg are used as the province key; a value shorter
            // than two characters is not found.
            if (id.Length < 2)
            {
                return " ";
            }
            id = id.Substring(0, 2);
            if (provinceDic.ContainsKey(id))
            {
                return provinceDic[id];
            }
            return " ";
        }

        //获取地区名称
        private string GetCityName(string id)
        {
            string cityName = "";
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = strConn;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                // Opens its own connection for each guest while the FindGuests connection is still
                // open. Only dmqc from the first matching row is used.
                cmd.CommandText = "SELECT dmqc FROM dmxzqh_tab WHERE dmzm=?";
                // A null id is sent as DBNull.
                cmd.Parameters.AddWithValue("@dmzm", (object)id ?? DBNull.Value);
                OleDbDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    cityName = dr[0].ToString();
                }
                dr.Close();
                conn.Close();
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed. A failed lookup yields an empty city name, the
                // address becomes just the trimmed zz, and the guest is still returned.
                logger.Error("", e);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return cityName;
        }

        //获取民族
        private string GetNationality(string id)
        {
            if (nationDic.ContainsKey(id))
            {
                return nationDic[id];
            }
            return " ";
        }

        private string GetDir()
        {
            // GetDir is called once for each dictionary in the constructor, to find the dictionary
            // files beside the assembly.
            string path = Assembly.GetExecutingAssembly().Location;
            // Returns the directory without a trailing separator.
            int lastSlash = path.LastIndexOfAny(new char[] { '\\', '/' });
            return path.Substring(0, lastSlash);
        }

    }
}
