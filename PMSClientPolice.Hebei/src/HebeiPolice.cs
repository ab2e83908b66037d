/*
 * Reads the guests still checked into one room from a Paradox database over Jet OLE DB and turns
 * each row into a GuestInfo. FindGuests queries the Gnlk table and then the Jwlk table on one
 * connection, which the existing comment calls the foreign-guest table, and appends the rows from
 * both. Coded columns are translated through lookup dictionaries that the constructor fills once
 * from the assembly's folder. The region name in the address comes from a separate Xzqh query, run
 * once per Gnlk row.
 */
using System;
using System.Collections.Generic;
using PMS.Client.Police;
using System.Data.OleDb;
using System.Reflection;

namespace PMS.Client.Police
{
    public class HebeiPolice : IPolice
    {
        /// <summary>
        /// Read once in the constructor; its DataFileDir and Password feed every connection string,
        /// so later changes to the setting are not seen by this instance.
        /// </summary>
        PoliceSetting setting;
        Dictionary<string, string> idCardTypeDic;
        Dictionary<string, string> countryDic;
        Dictionary<string, string> provinceDic;
        Dictionary<string, string> nationDic;

        public HebeiPolice()
        {
            setting = PoliceSettingManager.GetInstance().LoadSetting();
            // Each dictionary is loaded from the folder holding this assembly, as returned by
            // GetDir.
            idCardTypeDic = CommonInfoManager.GetIdCardTypeDic(GetDir());
            countryDic = CommonInfoManager.GetCountryDic(GetDir());
            provinceDic = CommonInfoManager.GetProvinceDic(GetDir());
            nationDic = CommonInfoManager.GetNationDic(GetDir());

        }
        #region IPolice 成员

        public List<GuestInfo> FindGuests(string roomNo, DateTime checkInDateTime)
        {
            List<GuestInfo> guests = new List<GuestInfo>();
            string connString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                   "Data Source=" + setting.DataFileDir + ";" +
                   "Extended Properties=Paradox 5.x;" +
                   ";Jet OLEDB:Database Password=" + setting.Password;


            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connString;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM Gnlk WHERE RZFH LIKE ? AND TFSJ IS NULL"; //如果房间变化，则没有退房时间，入住房间有两个交集
                // OLE DB matches parameters by their position among the ? marks, not by the
                // "@RZFH" name.
                cmd.Parameters.AddWithValue("@RZFH", roomNo);

                OleDbDataReader r = cmd.ExecuteReader();
                while (r.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = r["XM"].ToString();
                    // int.Parse throws on an empty or non-numeric XB value; the catch below
                    // rethrows, so one bad row fails the whole lookup.
                    guest.GenderID = GetGenderID(int.Parse(r["XB"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    // The "00" prefix here and "01" in the Jwlk loop let the same ZJLX code map to
                    // different IDs; for example, ZJLX "11" becomes key "0011".
                    guest.IdCardTypeID = GetIdCardTypeID("00" + r["ZJLX"].ToString());
                    guest.IdCardNo = r["ZJHM"].ToString();
                    guest.CountryCode = "geo.cn";
                    guest.ProvinceCode = GetProvinceCode(r["SSXQ"].ToString());
                    guest.Nationality = GetNationality(r["MZ"].ToString());
                    // GetProvinceCity opens its own connection for each row and returns "" on a
                    // miss or an error, which leaves only the XZ value.
                    guest.Address = GetProvinceCity(r["SSXQ"].ToString()) + r["XZ"].ToString();
                    guest.Birthday = GetBirthday(r["CSRQ"].ToString());
                    guest.RoomNo = roomNo;
                    // A null provider means the current culture; any value that is not exactly
                    // twelve digits in this layout throws.
                    guest.EnterTime = DateTime.ParseExact(r["RZSJ"].ToString(), "yyyyMMddHHmm", null);

                    guests.Add(guest);
                }
                r.Close();

                // The command and its roomNo parameter are reused, so this foreign-guest query
                // matches rooms the same way as the domestic one; with no wildcard, LIKE matches
                // the whole room number only.
                cmd.CommandText = "SELECT * FROM Jwlk WHERE RZFH LIKE ? AND TFSJ IS NULL";
                r = cmd.ExecuteReader();
                while (r.Read())
                {
                    GuestInfo guest = new GuestInfo();
                    guest.Name = r["XM"].ToString();
                    guest.GenderID = GetGenderID(int.Parse(r["XB"].ToString().Trim()));
                    guest.SalutationID = GetSalutationID(guest.GenderID);
                    guest.IdCardTypeID = GetIdCardTypeID("01" + r["ZJLX"].ToString());
                    guest.IdCardNo = r["ZJHM"].ToString();
                    guest.CountryCode = GetCountryCode(r["GJ"].ToString().Trim());
                    // Jwlk rows get empty strings here, while lookup misses elsewhere give a
                    // single space.
                    guest.ProvinceCode = "";
                    guest.Nationality = "";
                    guest.Address = "";
                    guest.Birthday = GetBirthday(r["CSRQ"].ToString());
                    guest.RoomNo = roomNo;
                    guest.EnterTime = DateTime.ParseExact(r["RZSJ"].ToString(), "yyyyMMddHHmm", null);

                    guests.Add(guest);
                }
                r.Close();

                conn.Close();
            }

            catch (Exception ex)
            {
                // The message is shown and then the exception is rethrown, so the caller still
                // sees the failure.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                throw;
            }
            finally
            {
                // Closing an already closed OleDbConnection does nothing, so the earlier Close in
                // the try does not conflict with this one.
                if (conn != null)
                    conn.Close();
            }

            return guests;
        }
        #endregion

        /// <summary>
        /// Per the comment below, XB 1 gives 0 and XB 2 gives 1.
        /// </summary>
        private int GetGenderID(int sex)
        {
            //字典：0 男 1 女
            return sex - 1; 
        }

        /// <summary>
        /// This undoes GetGenderID, so the salutation equals the original XB value: XB 2 gives
        /// gender 1, which gives salutation 2.
        /// </summary>
        private int GetSalutationID(int sex)
        {
            //字典：1 男 2 女
            return sex + 1;
        }

        /// <summary>
        /// Unknown keys give 99; a dictionary value that is not numeric makes int.Parse throw.
        /// </summary>
        private int GetIdCardTypeID(string cardType)
        {
            if (idCardTypeDic.ContainsKey(cardType))
                return int.Parse(idCardTypeDic[cardType]);
            else
                return 99;
        }

        private string GetCountryCode(string id)
        {
            if (countryDic.ContainsKey(id))
                return countryDic[id];
            else
                return " ";
        }
        private string GetProvinceCode(string id)
        {
            // Only the first two characters of SSXQ pick the province; a value shorter than two
            // characters is not found.
            if (id.Length < 2)
                return " ";
            // For example, "123456" is looked up as "12".
            id = id.Substring(0, 2);
            if (provinceDic.ContainsKey(id))
                return provinceDic[id];
            else
                return " ";
        }

        /// <summary>
        /// Unlike FindGuests, errors here are shown and then swallowed, so the caller always gets a
        /// string.
        /// </summary>
        private string GetProvinceCity(string id)
        {
            string ret = "";
            string connString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                   "Data Source=" + setting.DataFileDir + ";" +
                   "Extended Properties=Paradox 5.x;" +
                   ";Jet OLEDB:Database Password=" + setting.Password;

            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connString;
            try
            {
                conn.Open();
                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM Xzqh WHERE DM=?";
                // A null id is sent as an empty string, so the parameter always carries a value.
                cmd.Parameters.AddWithValue("@DM", id ?? "");

                OleDbDataReader r = cmd.ExecuteReader();
                // Only the first matching row is used.
                if (r.Read())
                {
                    ret = r["MC"].ToString();
                }

                r.Close();

                conn.Close();
            }

            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            return ret;
        }

        private string GetNationality(string id)
        {
            if (nationDic.ContainsKey(id))
                return nationDic[id];
            else
                return " ";
        }

        /// <summary>
        /// A value that does not parse as yyyyMMdd leaves dt at its default, DateTime.MinValue,
        /// instead of throwing.
        /// </summary>
        private DateTime GetBirthday(string str)
        {
            DateTime dt = new DateTime();
            try
            {
                dt = DateTime.ParseExact(str, "yyyyMMdd", null);
            }
            catch (Exception)
            {
            }
            return dt;
        }

        private string GetDir()
        {
            string str1 = Assembly.GetExecutingAssembly().Location;
            // If the path has no separator, i is -1 and Substring throws.
            int i = str1.LastIndexOfAny(new char[] { '\\', '/' });
            return str1.Substring(0, i);

        }
    }
}
