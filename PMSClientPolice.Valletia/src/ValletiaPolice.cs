using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;
using System.Data.OleDb;

namespace PMS.Client.Police
{
    /// <summary>
    /// 公安接口实现
    /// </summary>
    public class ValletiaPolice : IPolice
    {
        #region 实例域
        private PoliceSetting setting;      // 配置信息

        //存储板卡证件类型数据库明细
        private Dictionary<String, String> idCardTypeDic;

        //存储国家代码数据库明细
        private Dictionary<String, String> countryDic;

        //存储省市代码数据库明细
        private Dictionary<String, String> provinceDic;

        //存储民族数据库明细,注意民族里的00未知 单独处理
        private Dictionary<String, String> nationDic;
        #endregion

        #region 构造函数
        public ValletiaPolice()
        {
            // The settings and all code tables are loaded once here. Every FindGuests call reuses
            // them.
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir()); //板卡证件类型数据库
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());
        }
        #endregion

        #region 公有方法
        public List<GuestInfo> FindGuests(String roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> list = new List<GuestInfo>();

            string connectionDataSource = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
                + setting.DataFilePath + ";Jet OLEDB:Database Password=" + setting.Password;

            OleDbConnection connection = new OleDbConnection();
            connection.ConnectionString = connectionDataSource;

            try
            {
                connection.Open();

                OleDbCommand command = connection.CreateCommand();

                //--临时住宿
                command.CommandText = "SELECT * FROM cguester WHERE DJ_RUZHUFANGHAO like ? AND DJ_TUIFANGSHIJIAN IS NULL";
                // The room number has no wildcard, so like matches the whole room number only.
                // Only rows with no checkout time are returned.
                command.Parameters.AddWithValue("@room", roomNo);

                OleDbDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    GuestInfo guestInfo = new GuestInfo();

                    guestInfo.Name = reader["DJ_XINGMING"].ToString();

                    // The stored gender code is shifted down by one, so 1 becomes 0 and 2 becomes
                    // 1. A non-numeric value throws here, which abandons all remaining rows.
                    guestInfo.GenderID = GetGenderID(Int32.Parse(reader["DJ_XINGBIE"].ToString().Trim()));

                    // Salutation follows gender by adding one, so gender 0 gives 1 and gender 1
                    // gives 2.
                    guestInfo.SalutationID = GetSalutationID(guestInfo.GenderID);

                    // The "116" prefix selects the domestic-guest section of the shared ID type
                    // table. For example, type "11" is looked up as "11611". Foreign guests use
                    // "115" below.
                    guestInfo.IdCardTypeID = GetIdCardTypeID("116" + reader["DJ_ZHENGJIANLEIXING"].ToString().Trim());

                    guestInfo.IdCardNo = reader["DJ_ZHENGJIANHAOMA"].ToString();

                    // Domestic guests are always given the China country code. Foreign guests
                    // leave province, ethnicity and address blank.
                    guestInfo.CountryCode = "geo.cn";

                    guestInfo.ProvinceCode = GetProvinceCode(reader["DJ_SHENGSHIXIAN"].ToString().Trim());

                    guestInfo.Nationality = GetNationality(reader["DJ_MINZU"].ToString().Trim());

                    guestInfo.Address = reader["DJ_XIANGZHI"].ToString().Trim();

                    // A null date in the database is left at the default date.
                    guestInfo.Birthday = reader["DJ_CHUSHENGRIQI"] is DBNull ? new DateTime() : (DateTime)reader["DJ_CHUSHENGRIQI"];

                    guestInfo.RoomNo = roomNo;

                    guestInfo.EnterTime = (DateTime)reader["DJ_RUZHUSHIJIAN"];

                    list.Add(guestInfo);
                }

                // The first reader must be closed before the same connection runs the second
                // query.
                reader.Close();

                command.CommandText = "SELECT * FROM eguester WHERE f_room like ? AND f_tuifangshijian IS NULL";
                // The command is reused, so the domestic room parameter is removed to leave
                // exactly one value for the single placeholder.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@room", roomNo);
                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    GuestInfo guestInfo = new GuestInfo();
                    // Foreign names are joined as first name, a space, then last name.
                    guestInfo.Name = reader["f_firstname"].ToString() + " " + reader["f_lastname"].ToString();

                    guestInfo.GenderID = GetGenderID(Int32.Parse(reader["f_xingbie"].ToString().Trim()));

                    guestInfo.SalutationID = GetSalutationID(guestInfo.GenderID);

                    guestInfo.IdCardTypeID = GetIdCardTypeID("115" + reader["f_idtype"].ToString().Trim());

                    guestInfo.IdCardNo = reader["f_idnumber"].ToString();

                    guestInfo.CountryCode = GetCountryCode(reader["f_guoji"].ToString().Trim());

                    guestInfo.ProvinceCode = "";

                    guestInfo.Nationality = "";

                    guestInfo.Address = "";

                    guestInfo.Birthday = reader["f_birth"] is DBNull ? new DateTime() : (DateTime)reader["f_birth"];

                    guestInfo.RoomNo = roomNo;

                    guestInfo.EnterTime = (DateTime)reader["f_ruzhushijian"];

                    list.Add(guestInfo);
                }

                reader.Close();

                // The finally block closes the connection again, so the connection is also closed
                // when an exception occurs.
                connection.Close();
            }
            catch (Exception e)
            {
                // Any failure is logged and passed on. The caller never receives the guests read
                // before the failure as the complete list.
                logger.Error("", e);
                throw;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }

            return list;
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 根据PMS性别ID获取公安性别ID
        /// (0 女, 1 男)
        /// (0 先生, 1 女士, 2 小姐)
        /// (0 男 1 女 2 其他)
        /// </summary>
        /// <param name="sex"></param>
        /// <returns></returns>
        private Int32 GetGenderID(Int32 sex)
        {
            // The result stays in step with GetSalutationID, which adds the one back.
            return sex - 1;
        }

        /// <summary>
        /// 根据性别ID获取称谓ID
        /// (0 女, 1 男)
        /// (0 先生, 1 女士, 2 小姐)
        /// (0 男 1 女 2 其他)
        /// </summary>
        /// <param name="sex"></param>
        /// <returns></returns>
        private Int32 GetSalutationID(Int32 sex)
        {
            return sex + 1;
        }

        /// <summary>
        /// 获取公安证件类型ID
        /// (0 护照, 1 港澳通行证, 2 台湾通行证, 3 军官证, 4 海员证, 5 外国人永久居民身份证, 
        /// 6 回乡证, 7 驾驶证, 8 国外护照, 9 香港身份证, 10 台湾身份证, 11 学生证, 12 营业执照, 13 其它)
        /// </summary>
        /// <param name="cardType"></param>
        /// <returns></returns>
        private Int32 GetIdCardTypeID(String cardType)
        {
            String id = "";
            if (idCardTypeDic.ContainsKey(cardType))
            {
                id = idCardTypeDic[cardType];
            }
            else
            {
                // A type missing from the table maps to 99. Whatever the table holds must parse as
                // an integer, or the whole lookup stops.
                id = "99";
            }

            return Int32.Parse(id);
        }

        /// <summary>
        /// 获取国籍
        /// </summary>
        /// <param name="id">最早的key值</param>
        /// <returns>国籍ID</returns>
        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
            {
                return countryDic[id];
            }
            // An unmatched code yields a single space rather than an empty string. The province
            // and ethnicity lookups do the same.
            return " ";
        }


        /// <summary>
        /// 获取省市ID
        /// </summary>
        /// <param name="id">最早的key值</param>
        /// <returns></returns>
        private string GetProvinceCode(string id)
        {
            // Only the first two characters select the province, so "110105" is looked up as "11".
            // A value shorter than two characters is not found.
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

        /// <summary>
        /// 获取民族
        /// </summary>
        /// <param name="id">最早的key值</param>
        /// <returns></returns>
        private string GetNationality(string id)
        {
            if (nationDic.ContainsKey(id))
            {
                return nationDic[id];
            }
            return " ";
        }

        /// <summary>
        /// 获取目录名
        /// </summary>
        /// <returns></returns>
        private String GetDir()
        {
            // The code table files are read from the folder that contains this assembly.
            String dir = Assembly.GetExecutingAssembly().Location;
            int index = dir.LastIndexOfAny(new char[] { '\\', '/' });
            return dir.Substring(0, index);
        }
        #endregion

        #region 静态域
        /// <summary>
        /// log4net相关
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(ValletiaPolice));
        #endregion
    }
}
