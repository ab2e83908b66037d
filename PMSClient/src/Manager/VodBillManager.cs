/*
 * Persists VOD consumption bills in T_VodBill through OLE DB as the IVodBillManager
 * implementation. Bills are inserted, the unsent ones are listed, each one is flagged as sent by
 * its ID, and rows older than 100 days are purged by start time. Every method opens its own
 * connection and logs failures instead of throwing. A failed insert or update is therefore
 * invisible to the caller, and a failed read returns the rows read before the error.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Configuration;
using log4net;
using PMS.Client.Vod;

namespace PMS.Client.Manager
{
    /// <summary>
    /// Vod消费单管理
    /// </summary>
    public class VodBillManager : IVodBillManager
    {
        /// <summary>
        /// Read from the configuration file each time a VodBillManager is constructed, unlike the
        /// static copy in RoomInfoManager.
        /// </summary>
        private string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();

        private static readonly ILog logger = LogManager.GetLogger(typeof(VodBillManager));

        /// <summary>
        /// 创建Vod消费单, 以"时间(12位)+毫秒数(3位)+随机数(3位)+V"为ID
        /// </summary>
        public void CreateVodBill(VodBill vodBill)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                DateTime now = DateTime.Now;
                int maxNum = 10;
                Random r = new Random();
                // The start time gives 12 digits. Millisecond 7 becomes 1007, and Substring(1, 3)
                // gives "007", which keeps leading zeros. Next(10) adds three digits from 0 to 9,
                // and "V" ends the ID, so every ID is 19 characters.
                string id = vodBill.StartDateTime.ToString("yyMMddHHmmss") + (now.Millisecond + 1000).ToString().Substring(1, 3) + r.Next(maxNum).ToString() + r.Next(maxNum).ToString() + r.Next(maxNum).ToString() + "V";

                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO T_VodBill(ID, RoomNo, StartDateTime, TimeSpan, [Money], [Note]) VALUES (@id, @roomNo, @startDateTime, @timeSpan, @money, @note)";
                cmd.Parameters.AddWithValue("@id", id);
                // Concatenating with "" turns a null RoomNo into an empty string, so the bound
                // value is never null; Note is handled the same way below.
                cmd.Parameters.AddWithValue("@roomNo", "" + vodBill.RoomNo);
                // The start time is bound as formatted text; ClearVodBill formats its cutoff the
                // same way.
                cmd.Parameters.AddWithValue("@startDateTime", vodBill.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@timeSpan", vodBill.TimeSpan);
                cmd.Parameters.AddWithValue("@money", vodBill.Money);
                cmd.Parameters.AddWithValue("@note", "" + vodBill.Note);
                cmd.ExecuteNonQuery();
                conn.Close();
                logger.Info("Vod消费单读取成功: " + vodBill.ToString());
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
        /// 置Vod消费单为已发送状态
        /// </summary>
        public void SetVodBillSendSucc(string id)
        {
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                // CreateVodBill does not set IsSended, so a new row shows up in
                // GetUnSendedVodBills only if the column's default is false.
                cmd.CommandText = "UPDATE T_VodBill SET IsSended=true WHERE ID=@id";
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
        /// 获得未发送的Vod消费单列表
        /// </summary>
        public List<VodBill> GetUnSendedVodBills()
        {
            OleDbConnection conn = null;
            List<VodBill> list = new List<VodBill>();
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT * FROM T_VodBill WHERE IsSended=false";
                OleDbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    VodBill bill = new VodBill();
                    bill.ID = reader["ID"].ToString();
                    bill.RoomNo = reader["RoomNo"].ToString();
                    // A conversion failure on any column ends the loop; the catch logs it and the
                    // bills read so far are returned.
                    bill.StartDateTime = Convert.ToDateTime(reader["StartDateTime"]);
                    bill.TimeSpan = int.Parse(reader["TimeSpan"].ToString());
                    bill.Money = double.Parse(reader["Money"].ToString());
                    bill.Note = reader["Note"].ToString();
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
            return list;
        }

        /// <summary>
        /// 清空100天前的Vod消费单
        /// </summary>
        public void ClearVodBill()
        {
            // The cutoff keeps the time of day; run at noon, it deletes bills that started before
            // noon 100 days earlier.
            DateTime dt = DateTime.Now.AddDays(-100);
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                conn.ConnectionString = connectionString;
                conn.Open();

                OleDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE FROM T_VodBill WHERE StartDateTime<@startDateTime";
                cmd.Parameters.AddWithValue("@startDateTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));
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
