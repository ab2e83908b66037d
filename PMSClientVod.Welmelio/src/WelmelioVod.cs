/*
 * Connects the client to a VOD system whose data lives in an Access database, reached through the
 * Jet OLE DB provider. The constructor loads the database path once from WelmelioSettingManager.
 * Each method then opens its own connection from that path and closes it in finally. StartMonitor
 * makes one pass of HandleNewVodBill, which reads unbilled charges from Vjdetail, marks them and
 * passes each to the IVodBillManager, so SetVodBillManager must be called before it. Open adds a
 * GuestInfo row and writes the room's level to Vodclos, and Close writes '0' there. Errors are
 * logged and reported as a false result.
 */
namespace PMS.Client.Vod
{
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.IO;
    using PMS.Client;
    using log4net;

    public class WelmelioVod : IVod
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(WelmelioVod));

        private WelmelioSetting setting;
        private IVodBillManager vodBillManager;
        /// <summary>
        /// Starts at DateTime.MinValue, which an existing file's write time will not match, so the
        /// first poll reads the database.
        /// </summary>
        private DateTime lastFileWriteTime;
        private int delayMinute = 1;

        public WelmelioVod()
        {
            // Every connection string in this class is built from the path loaded by this single
            // call.
            setting = WelmelioSettingManager.GetInstance().LoadSetting();
        }

        public void SetVodBillManager(IVodBillManager vodBillManager)
        {
            this.vodBillManager = vodBillManager;
        }

        public void SetDelayMinute(int delayMinute)
        {
            this.delayMinute = delayMinute;
        }

        public void StartMonitor()
        {
            // Runs one pass only, and its bool result is dropped.
            HandleNewVodBill();
        }

        /// <summary>
        /// Skips the database when the file's write time is unchanged since the last poll. The time
        /// is recorded before reading and forgotten when the pass fails, so the next poll reads
        /// again.
        /// </summary>
        private bool HandleNewVodBill()
        {
            bool success = true;

            FileInfo fileInfo = new FileInfo(setting.DataFilePath);
            if (fileInfo.LastWriteTime == lastFileWriteTime) 
                return true;

            lastFileWriteTime = fileInfo.LastWriteTime;
            string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connectionStr;
            try
            {
                conn.Open();
                OleDbCommand comm = conn.CreateCommand();
                // ZT='1' marks charges not yet billed; they are reset to '0' below, then billed.
                string commandText = "SELECT * FROM Vjdetail WHERE ZT='1'";
                comm.CommandText = commandText;
                OleDbDataReader reader = comm.ExecuteReader();
                string ids = "";
                List<object> idValues = new List<object>();
                List<VodBill> vodBills = new List<VodBill>();
                while (reader.Read())
                {
                    VodBill vodBill = new VodBill();
                    vodBill.RoomNo = reader["FJH"].ToString();
                    vodBill.StartDateTime = (DateTime)reader["KSSJ"];
                    vodBill.Note = reader["JMMC"].ToString();
                    // SSSJ is multiplied by 60, so a value of 45 is stored as a TimeSpan of 2700.
                    vodBill.TimeSpan = int.Parse(reader["SSSJ"].ToString()) * 60;
                    // A non-numeric JF, or a KSSJ that is not a DateTime, throws here, before the
                    // UPDATE. The pass then fails with no rows marked and no bills created.
                    vodBill.Money = double.Parse(reader["JF"].ToString());

                    // Bills are created only after the update below has marked these rows; if it
                    // fails, no bill is created and the rows stay at ZT='1' for the next poll.
                    vodBills.Add(vodBill);

                    // One placeholder is added per row. For example, three rows give "?,?,?,",
                    // which is trimmed below to "?,?,?" and matched with the three IDs in
                    // idValues.
                    ids += "?,";
                    idValues.Add(reader["ID"]);
                }
                // The reader must be closed before the same command and connection can run the
                // UPDATE.
                reader.Close();
                // ids is empty when no row has ZT='1'. In that case the UPDATE is skipped, since
                // "IN ()" would not be valid SQL.
                if (ids != "")
                {
                    ids = ids.Substring(0, ids.Length - 1);
                    commandText = "UPDATE Vjdetail SET ZT='0' WHERE ID in (" + ids + ")";
                    comm.CommandText = commandText;
                    foreach (object id in idValues)
                    {
                        // OLE DB binds "?" by position, so the IDs are added in the order the rows
                        // were read. The list starts empty because the SELECT used no parameters.
                        comm.Parameters.AddWithValue("?", id);
                    }
                    comm.ExecuteNonQuery();
                }
                foreach (VodBill vodBill in vodBills)
                {
                    vodBillManager.CreateVodBill(vodBill);
                }
                conn.Close();
            }
            catch (Exception e)
            {
                logger.Error("", e);
                lastFileWriteTime = DateTime.MinValue;
                success = false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return success;
        }

        /**
        * Assumption:
        *   Only one record per room in Vodclos and Guestinfo.
        */
        public bool Open(string roomNo, 
            int level, 
            string guestNames, 
            int genderId, 
            DateTime checkInTime, 
            DateTime checkOutTime,
            out string errorInfo)
        {
            bool success = true;
            errorInfo = "";
            string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connectionStr;
            try
            {
                conn.Open();
                OleDbCommand comm = conn.CreateCommand();
                string commandText;

                commandText = "INSERT INTO GuestInfo(" +
                "GUESTROOM, " +
                "SEX, " +
                "GUESTNAME, " +
                "CHECKINTIME, " +
                "CHECKOUTTIME, MARK" +
                ") VALUES (" +
                "?, ?, ?, ?, ?, '1'" +
                ")";

                comm.CommandText = commandText;
                comm.Parameters.AddWithValue("?", roomNo ?? "");
                // Only genderId 0 selects the first SEX text, and every other value selects the
                // second.
                comm.Parameters.AddWithValue("?", genderId == 0 ? "男" : "女");
                comm.Parameters.AddWithValue("?", guestNames ?? "");
                // Both times are sent as text in the 24-hour yyyy-MM-dd HH:mm:ss pattern, not as
                // date parameters.
                comm.Parameters.AddWithValue("?", checkInTime.ToString("yyyy-MM-dd HH:mm:ss"));
                comm.Parameters.AddWithValue("?", checkOutTime.ToString("yyyy-MM-dd HH:mm:ss"));
                comm.ExecuteNonQuery();

                // Open writes level as the TAG text and Close writes '0'. Both set CHANGED to '1'.
                commandText = "UPDATE Vodclos SET TAG=?, CHANGED='1' WHERE ROOMNO=?";

                comm.CommandText = commandText;
                // Without clearing, the five INSERT values would still be bound first, and the two
                // "?" would take the wrong ones.
                comm.Parameters.Clear();
                comm.Parameters.AddWithValue("?", level.ToString());
                comm.Parameters.AddWithValue("?", roomNo ?? "");
                // If no Vodclos row has this ROOMNO, nothing is changed and Open still returns
                // true.
                comm.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception e)
            {
                logger.Error("", e);
                errorInfo = e.Message;
                success = false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }

            return success;
        }

        public bool Close(string roomNo, out string errorInfo)
        {
            bool success = true;
            errorInfo = "";
            string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath;
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = connectionStr;
            try
            {
                conn.Open();
                OleDbCommand comm = conn.CreateCommand();
                // As in Open, a room with no Vodclos row changes nothing, and the method still
                // returns true. A null roomNo is matched as an empty string.
                string commandText = "UPDATE Vodclos SET TAG='0', CHANGED='1' WHERE ROOMNO=?";

                comm.CommandText = commandText;
                comm.Parameters.AddWithValue("?", roomNo ?? "");
                comm.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception e)
            {
                logger.Error("", e);
                errorInfo = e.Message;
                success = false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return success;
        }
    }
}
