/*
 * Stores, prices, queries and prunes call records in an OLE DB database, and keeps a separate
 * table of free numbers. CreatePhoneBill is the main path. It drops a record whose calling number
 * and call time already exist, and can price it using the longest matching number prefix in the
 * rate list and GetMoney. It then inserts the record into T_PhoneBill under a generated ID and can
 * copy it, with the same ID, into T_PhoneBill_History. Other callers read unsent, non-zero bills
 * with GetUnSendedPhoneBills and flag each one with SetPhoneBillSendSucc. Each method opens and
 * closes its own connection, and most log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using PMS.Client.Model;
using System.Configuration;
using log4net;
using PMS.Client.Phone;

namespace PMS.Client.Manager
{
    /// <summary>
    /// 话单管理
    /// </summary>
    public class PhoneBillManager : IPhoneBillManager
    {
        /// <summary>
        /// Loaded once, when the type is first used, and shared by every instance; this class never
        /// reloads it, so later rate edits are not seen here.
        /// </summary>
        private static List<PhoneRate> phoneRateList = PhoneRateConfigManager.GetPhoneRateList();
        private List<string> freePhoneList = PhoneRateConfigManager.GetFreePhoneList();
        private string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
        /// <summary>
        /// Snapshot taken when the instance is constructed; the rate-pricing and history-copy flags
        /// come from here and are not reread on each call.
        /// </summary>
        private PMS.Client.Model.Setting setting = ClientSettingManager.GetInstance().LoadSetting();

        private static readonly ILog logger = LogManager.GetLogger(typeof(PhoneBillManager));
        /// <summary>
        /// 创建通话记录
        /// </summary>
        /// <param name="phoneBillInfo">话单信息对象</param>
        public void CreatePhoneBill(PhoneBillInfo phoneBillInfo)
        {
            ////重复话单过滤
            if (IsPhoneBillExist(phoneBillInfo))
            {
                // A bill with the same calling number and call time, to the second, is skipped
                // silently. The check runs outside the try below, so a database error in it
                // reaches the caller instead of being logged here.
                return;
            }
            OleDbConnection conn = null;
            try
            {
                #region 计算话单费用
                // When rate pricing is off, Money and CallTypeName keep whatever the caller
                // already put in phoneBillInfo.
                if (setting.IsEnablePhoneRateConfig)
                {
                    // Longest-prefix match on the called number; the result is null both when no
                    // header matches and when the lookup throws.
                    PhoneRate rate = GetPhoneRate(phoneBillInfo.CalledNumber);
                    if (rate != null)
                    {
                        phoneBillInfo.CallTypeName = rate.TypeName;

                        phoneBillInfo.Money = GetMoney(rate, phoneBillInfo.CallTimeSpan);
                    }
                    else
                    {
                        logger.Info("费率未配置，请将费率表配置完整");
                        // Without a matching rate the bill is not inserted at all, and the caller
                        // gets no signal that it was dropped.
                        return;
                    }
                }
                #endregion

                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                DateTime now = DateTime.Now;
                int maxNum = 10;
                Random r = new Random();
                // The ID starts with the call's own date and time as 12 digits. Next comes the
                // current millisecond padded to three digits by adding 1000 and dropping the
                // leading 1, so 7 ms gives 1007 and then 007. Three random digits and a P follow.
                // With 7 ms and random digits 4, 1 and 9, the ID ends in 007419P and is 19
                // characters long.
                string id = phoneBillInfo.CallDateTime.ToString("yyMMddHHmmss") + (now.Millisecond + 1000).ToString().Substring(1, 3) + r.Next(maxNum).ToString() + r.Next(maxNum).ToString() + r.Next(maxNum).ToString() + "P";

                OleDbCommand cmd = conn.CreateCommand();
                // OLE DB binds parameters by position, not by name, so the AddWithValue calls must
                // stay in the same order as the placeholders in this statement.
                cmd.CommandText = string.Format("INSERT INTO T_PhoneBill(ID, CallDateTime, CallTimeSpan, CallNumber, CalledNumber, [Money], CallTypeName, Data) VALUES (@id, @callDateTime, @callTimeSpan, @callNumber, @calledNumber, @money, @callTypeName, @data)");
                cmd.Parameters.AddWithValue("@id", id);
                // Stored as yyyy-MM-dd HH:mm:ss text; IsPhoneBillExist and
                // ReceivedNewPhoneBillsInAppointedTime compare against this same format.
                cmd.Parameters.AddWithValue("@callDateTime", phoneBillInfo.CallDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@callTimeSpan", phoneBillInfo.CallTimeSpan);
                cmd.Parameters.AddWithValue("@callNumber", phoneBillInfo.CallNumber);
                cmd.Parameters.AddWithValue("@calledNumber", phoneBillInfo.CalledNumber);
                cmd.Parameters.AddWithValue("@money", phoneBillInfo.Money);
                cmd.Parameters.AddWithValue("@callTypeName", phoneBillInfo.CallTypeName);
                // Concatenating with an empty string makes a null Data go in as an empty string
                // instead of null.
                cmd.Parameters.AddWithValue("@data", "" + phoneBillInfo.Data);
                cmd.ExecuteNonQuery();
                conn.Close();
                logger.Info("话单读取成功: " + phoneBillInfo.ToString());

                //将本次读取到的话单保存到历史库, 以"时间(12位)+毫秒数(3位)+随机数(3位)+P"为ID
                if (setting.IsEnableHistoryBill)
                {
                    // Runs only after the main insert has succeeded and reuses its ID so the two
                    // rows can be matched. A failure here is logged inside CreateHistoryPhoneBill
                    // and does not undo the main row.
                    CreateHistoryPhoneBill(phoneBillInfo, id);
                }
            }
            catch (Exception err)
            {
                // Insert errors are logged here and not rethrown, so the caller returns normally
                // either way.
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    // Also reached on every normal path after the explicit Close above; closing an
                    // already closed OleDbConnection has no effect.
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 通话记录是否已存在
        /// </summary>
        private bool IsPhoneBillExist(PhoneBillInfo phoneBillInfo)
        {
            bool isExist = false;
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // Only the calling number and call time are compared, so two calls from one number
                // in the same second count as one bill; the called number is not checked.
                cmd.CommandText = "SELECT * FROM T_PhoneBill WHERE CallNumber=@callNumber AND CallDateTime=@callDateTime";
                cmd.Parameters.AddWithValue("@callNumber", "" + phoneBillInfo.CallNumber);
                cmd.Parameters.AddWithValue("@callDateTime", phoneBillInfo.CallDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    isExist = true;
                }
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
                // Rethrown after logging, so CreatePhoneBill stops before inserting when the
                // duplicate check itself could not run.
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return isExist;
        }

        /// <summary>
        /// 删除话单
        /// </summary>
        public void DeletePhoneBill(string id)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // Removes only the live record; a copy with the same ID in T_PhoneBill_History
                // stays until DeleteHistoryPhoneBill removes it.
                cmd.CommandText = "DELETE FROM T_PhoneBill WHERE ID=@id";
                cmd.Parameters.AddWithValue("@id", "" + id);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 置话单为已发送状态
        /// </summary>
        public void SetPhoneBillSendSucc(string id)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // Once flagged, the bill no longer appears in GetUnSendedPhoneBills; an unknown ID
                // updates no rows and raises no error.
                cmd.CommandText = "UPDATE T_PhoneBill SET IsSended=true WHERE ID=@id";
                cmd.Parameters.AddWithValue("@id", "" + id);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 获得未发送的话单列表
        /// </summary>
        /// <returns></returns>
        public List<PhoneBill> GetUnSendedPhoneBills()
        {
            OleDbConnection conn = null;
            List<PhoneBill> list = new List<PhoneBill>();
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // Bills with zero Money are never returned, whether GetMoney priced them at zero
                // or the caller passed zero in, so they are never offered for sending.
                cmd.CommandText = string.Format("SELECT * FROM T_PhoneBill WHERE IsSended=false AND Money<>0");
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    PhoneBill bill = new PhoneBill();
                    bill.ID = reader["ID"].ToString();
                    bill.CallDateTime = reader["CallDateTime"].ToString();
                    // A column that fails to parse jumps to the catch, and the method then returns
                    // the bills already read instead of an empty list.
                    bill.CallTimeSpan = int.Parse(reader["CallTimeSpan"].ToString());
                    bill.CallNumber = reader["CallNumber"].ToString();
                    bill.CalledNumber = reader["CalledNumber"].ToString();
                    bill.Money = double.Parse(reader["Money"].ToString());
                    bill.CallTypeName = reader["CallTypeName"].ToString();
                    list.Add(bill);
                }
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            // The result is an empty list, not null, when nothing matches or the query fails
            // before any row is read.
            return list;
        }
        /// <summary>
        /// 创建历史话单记录
        /// </summary>
        public void CreateHistoryPhoneBill(PhoneBillInfo phoneBillInfo, string id)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // Same columns and parameter order as the T_PhoneBill insert in CreatePhoneBill;
                // the caller supplies the ID so it matches the live record.
                cmd.CommandText = string.Format("INSERT INTO T_PhoneBill_History(ID, CallDateTime, CallTimeSpan, CallNumber, CalledNumber, [Money], CallTypeName, Data) VALUES (@id, @callDateTime, @callTimeSpan, @callNumber, @calledNumber, @money, @callTypeName, @data)");
                cmd.Parameters.AddWithValue("@id", id);
                cmd.Parameters.AddWithValue("@callDateTime", phoneBillInfo.CallDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@callTimeSpan", phoneBillInfo.CallTimeSpan);
                cmd.Parameters.AddWithValue("@callNumber", phoneBillInfo.CallNumber);
                cmd.Parameters.AddWithValue("@calledNumber", phoneBillInfo.CalledNumber);
                cmd.Parameters.AddWithValue("@money", phoneBillInfo.Money);
                cmd.Parameters.AddWithValue("@callTypeName", phoneBillInfo.CallTypeName);
                cmd.Parameters.AddWithValue("@data", "" + phoneBillInfo.Data);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 删除历史话单记录
        /// </summary>
        public void DeleteHistoryPhoneBill(string id)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE FROM T_PhoneBill_History WHERE ID=@id";
                cmd.Parameters.AddWithValue("@id", "" + id);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 创建免费号码
        /// </summary>
        /// <param name="phone"></param>
        public void CreateFreePhone(FreePhone phone)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();

                cmd.CommandText = "INSERT INTO T_FreePhone(PhoneNo, [Note]) VALUES (@phoneNo, @note)";
                cmd.Parameters.AddWithValue("@phoneNo", "" + phone.PhoneNo);
                cmd.Parameters.AddWithValue("@note", "" + phone.Note);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 修改免费号码
        /// </summary>
        public void ModifyFreePhone(FreePhone phone)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // PhoneNo is the lookup key, so only the note can change; parameters are
                // positional, so @note is added before @phoneNo to follow their order in the
                // statement.
                cmd.CommandText = "UPDATE T_FreePhone SET [Note]=@note WHERE PhoneNo=@phoneNo";
                cmd.Parameters.AddWithValue("@note", "" + phone.Note);
                cmd.Parameters.AddWithValue("@phoneNo", "" + phone.PhoneNo);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 删除免费号码
        /// </summary>
        public void DeleteFreePhone(string phoneNo)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE FROM T_FreePhone WHERE PhoneNo=@phoneNo";
                cmd.Parameters.AddWithValue("@phoneNo", "" + phoneNo);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
        /// <summary>
        /// 根据号码获取免费号对象
        /// </summary>
        public FreePhone GetFreePhone(string phoneNo)
        {
            // Stays null when the number is not found or the query fails, so callers have to check
            // for null.
            FreePhone phone = null;
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM T_FreePhone where PhoneNo=@phoneNo";
                cmd.Parameters.AddWithValue("@phoneNo", "" + phoneNo);
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    phone = new FreePhone();
                    phone.ID = int.Parse(reader["ID"].ToString());
                    phone.PhoneNo = reader["PhoneNo"].ToString();
                    phone.Note = reader["Note"].ToString();
                }
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return phone;
        }

        /// <summary>
        /// 根据被叫号获取对应的费率对象
        /// </summary>
        private PhoneRate GetPhoneRate(string calledNumber)
        {
            PhoneRate rate = null;
            try
            {
                // Every rate whose Header begins the called number is a candidate, and the longest
                // one wins. With headers 0 and 010, the number 01012345678 matches both and gets
                // the 010 rate. On a tie the earlier list entry stays, because the comparison is
                // strictly greater. An empty Header can never win, since its length never exceeds
                // the starting 0.
                int maxHeaderLength = 0;
                int headerLength;
                foreach (PhoneRate item in phoneRateList)
                {
                    headerLength = item.Header.Length;
                    if (calledNumber.Length >= headerLength && calledNumber.Substring(0, headerLength) == item.Header)
                    {
                        if (headerLength > maxHeaderLength)
                        {
                            maxHeaderLength = headerLength;
                            rate = item;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // A null called number or header throws inside the loop. It is logged and null is
                // returned, which CreatePhoneBill treats the same as an unconfigured rate.
                logger.Error("费率获取失败", err);
            }
            return rate;
        }

        /// <summary>
        /// 根据被叫号获取对应的费率对象方式2
        /// </summary>
        private PhoneRate GetPhoneRate2(string calledNumber)
        {
            List<PhoneRate> phoneRateList2 = new List<PhoneRate>(phoneRateList);
            PhoneRate rate = null;
            string tempStr;
            List<PhoneRate> tempList;

            for (int i = 1; i <= calledNumber.Length; i++)
            {
                tempStr = calledNumber.Substring(0, i);
                tempList = new List<PhoneRate>();
                for (int j = 0; j <= phoneRateList2.Count - 1; j++)
                {
                    if (phoneRateList2[j].Header.Length < tempStr.Length)
                        break;
                    if (phoneRateList2[j].Header.Substring(0, i) == tempStr)
                    {
                        if (phoneRateList2[j].Header.Length == tempStr.Length)
                        {
                            rate = phoneRateList2[j];
                        }
                        tempList.Add(phoneRateList2[j]);
                    }
                }
                if (tempList.Count == 0 || (tempList.Count == 1 && rate != null))
                    break;
                phoneRateList2.Clear();
                phoneRateList2 = tempList;
            }
            return rate;
        }

        /// <summary>
        /// 计算话单金额
        /// </summary>
        private double GetMoney(PhoneRate rate, int callTimeSpan)
        {
            // Every call is charged at least FirstRate, even one of zero length, with the discount
            // and surcharge applied after.
            double money = 0d;
            int n = 0;

            ////根据话单和费率计算相应话单的费用

            ////其中，计费方式的计算采用（通话总时间-首时长）/单位时长==n
            ////，得出小数，向上取整数n1，n1*单位资费+首时段资费

            money = rate.FirstRate;
            ////大于首时间时计费
            if (callTimeSpan > rate.FirstTime)
            {
                // Only the time beyond FirstTime is billed, in whole units rounded up. Take
                // FirstTime 180, FirstRate 0.2, UnitTime 60, UnitRate 0.1 and a span of 250. That
                // leaves 70 over, and 70 / 60 is 1 with remainder 10, so n becomes 2. Money is
                // then 0.2 + 2 * 0.1 = 0.4.
                int time = callTimeSpan - rate.FirstTime;
                // A zero UnitTime skips unit billing, which leaves only FirstRate and avoids
                // dividing by zero.
                if (rate.UnitTime != 0)
                {
                    n = time / rate.UnitTime;
                    if (time % rate.UnitTime != 0)
                    {
                        n++;
                    }
                    money += n * rate.UnitRate;
                }
            }

            //考虑折扣因素(1: 原价, 0.1: 1折, 0.9: 9折, 2: 2倍价格)，以及附加费，一起计算出费用
            if (rate.Discount != 1.0)
            {
                // The discount is applied before the surcharge, so the surcharge itself is never
                // discounted. In the example, a 0.9 discount turns 0.4 into 0.36, and a 0.5
                // surcharge then gives 0.86.
                money = money * rate.Discount;
            }
            if (rate.Surcharge != 0.0)
            {
                money = money + rate.Surcharge;
            }
            return money;
        }

        /// <summary>
        /// 一定时间段内，是否收到新的话单记录，判定是否已断网(指定时间段内没有任何话单)或话单读取异常.
        /// </summary>
        /// <param name="hour"></param>
        /// <returns></returns>
        public static bool ReceivedNewPhoneBillsInAppointedTime(int hour)
        {
            bool result = true;
            OleDbConnection conn = null;
            try
            {               
                conn = new OleDbConnection();
                // The method is static, so it cannot use the instance fields and reads the
                // connection string itself.
                conn.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // Looks for any bill newer than now minus the given number of hours; with hour 2
                // at 14:30 the cutoff is 12:30 the same day. The cutoff is written as yyyy-MM-dd
                // HH:mm:ss text, the same form CreatePhoneBill stores, and that form sorts in the
                // same order as the times it encodes.
                cmd.CommandText = string.Format("SELECT Top 1 * FROM T_PhoneBill WHERE CallDateTime>'{0}' ORDER BY CallDateTime DESC", DateTime.Now.AddHours(-hour).ToString("yyyy-MM-dd HH:mm:ss"));
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
                // A failed query reports false, the same as finding no recent bill, so callers see
                // both cases as a reading problem.
                result = false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// 清空话单
        /// </summary>
        public void ClearPhoneBill()
        {
            // Only live bills from the last 100 days are kept; older rows go from T_PhoneBill, and
            // T_PhoneBill_History is left alone.
            DateTime dt = DateTime.Now.AddDays(-100);
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // The cutoff is embedded as a # delimited literal, the date-literal form of
                // Access/Jet SQL, using the DateTime's default string form.
                cmd.CommandText = string.Format("DELETE FROM T_PhoneBill WHERE CallDateTime<#{0}#", dt);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception err)
            {
                logger.Error("", err);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
    }
}
