/*
 * Links the hotel client to a VOD server over ODBC. The constructor opens one static connection,
 * shared by every instance, to the DSN named in the loaded setting. Open inserts a vodusr row for
 * a checked-in room, and Close switches that row off; both set its Modsts flag to '1'.
 * StartMonitor runs one pass of HandleNewVodBill. That pass reads the vodclr rows flagged '1',
 * resets each flag to '0' and gives a VodBill for the row to the bill manager, so
 * SetVodBillManager must be called before StartMonitor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.Odbc;
using log4net;
using PMS.Client.Vod;

namespace PMS.Client.Vod
{
    public class UnionfriendVod : IVod
    {
        // Logger
        private static readonly ILog logger = LogManager.GetLogger(typeof(UnionfriendVod));

        private UnionfriendSetting setting;
        
        private IVodBillManager vodBillManager;

        private int delayMinute = 1;

        /// <summary>
        /// Static, so every instance shares this connection: each constructor sets its string and
        /// tries to open it, and each finalizer closes it.
        /// </summary>
        private static OdbcConnection conn = new OdbcConnection();
        
        public UnionfriendVod()
        {
            setting = UnionfriendSettingManager.GetInstance().LoadSetting();

            // A DataSourceName of X gives the connection string DSN=X.
            string dsn = "DSN=" + setting.DataSourceName;
            conn.ConnectionString = dsn;
            // A failed open is logged and shown in a message box but not rethrown, so the object
            // is still built; Open and Close reopen the connection later if it is not open.
            try
            {
                conn.Open();
                logger.Info("已经跟Vod服务器取得连接, 通信正常");
            }
            catch (Exception e)
            {
                logger.Error("", e);
                logger.Info("未连接到VOD服务器,请从新启动接口程序");
                MessageBox.Show("VOD接口无法连接到聚友视讯服务器，请确保服务器正常运行且罗盘接口配置无误后重新启动接口");
            }

        }

        /// <summary>
        /// Runs at garbage collection and closes the shared static connection; errors are only
        /// logged, because an exception escaping a finalizer would end the process.
        /// </summary>
        ~UnionfriendVod()
        {
            try
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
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
            HandleNewVodBill();
        }

        /// <summary>
        /// Returns false on any error. A row that cannot be read stops the pass before any row is
        /// reset to '0' or billed; the rows read are then reset one by one, each billed once reset,
        /// so a failed reset leaves that row and the rest flagged for the next pass.
        /// </summary>
        private bool HandleNewVodBill()
        {
            bool isOk = true;
            try
            {
                OdbcCommand odbcCommand = conn.CreateCommand();
                string cond = "SELECT * FROM vodclr WHERE Modsts='1'";
                odbcCommand.CommandText = cond;
                OdbcDataReader odbcDataReader = odbcCommand.ExecuteReader();
                List<VodBill> vodBills = new List<VodBill>();
                List<object[]> keys = new List<object[]>();
                while (odbcDataReader.Read())
                {
                    VodBill vodBill = new VodBill();
                    vodBill.RoomNo = odbcDataReader["Usr_id"].ToString();
                    
                    // Pads a numeric id to four digits: 12 becomes 0012, and 12345 stays 12345. A
                    // non-numeric id throws here, which ends the pass before any row is reset.
                    vodBill.RoomNo = String.Format("{0:D4}", int.Parse(vodBill.RoomNo));

                    // Str_time must be exactly 14 digits in this pattern; any other text throws
                    // and ends the pass.
                    vodBill.StartDateTime = DateTime.ParseExact(odbcDataReader["Str_time"].ToString(),
                                                                     "yyyyMMddHHmmss", null);
                    vodBill.Note = odbcDataReader["Pgm_name"].ToString();
                    vodBill.TimeSpan = 0;
                    vodBill.Money = Double.Parse(odbcDataReader["Pgm_amt"].ToString());
                    vodBills.Add(vodBill);
                    // Keeps the raw column values rather than the padded room number, so the
                    // UPDATE below matches each row exactly as it is stored.
                    keys.Add(new object[] { odbcDataReader["Usr_id"], odbcDataReader["Str_time"] });
                }
                // The reader is closed before the same command and connection run the updates.
                odbcDataReader.Close();
                
                //逐行更新读到的行的Modsts字段为 0, 说明该行数据已经处理过, 再生成该行的账单
                cond = "UPDATE vodclr SET Modsts='0' WHERE Usr_id=? AND Str_time=?";
                odbcCommand.CommandText = cond;
                for (int i = 0; i < vodBills.Count; i++)
                {
                    // The command is reused for every row, so the parameters from the last row are
                    // cleared first. ODBC binds ? markers by position, so the order of the adds
                    // decides the binding and the names do not.
                    odbcCommand.Parameters.Clear();
                    odbcCommand.Parameters.AddWithValue("@Usr_id", keys[i][0]);
                    odbcCommand.Parameters.AddWithValue("@Str_time", keys[i][1]);
                    odbcCommand.ExecuteNonQuery();
                    vodBillManager.CreateVodBill(vodBills[i]);
                }

            }
            catch (Exception e)
            {
                logger.Error("", e);
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 开户
        /// </summary>
        /// <returns>成功返回true, 失败返回false</returns>
        public bool Open(string roomNo, int level, string guestNames, int genderId, DateTime checkInTime, DateTime checkOutTime, out string errorInfo)
        {
            bool isOk = true;
            errorInfo = "";
            try
            {
                // Reopens a connection that failed in the constructor or was closed; Close does
                // the same.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                OdbcCommand odbcCommand = conn.CreateCommand();
                // Usr_lvl and Usr_tp are fixed at '0', Acnt at 0.00, and Vod_sts and Modsts at
                // '1'.
                odbcCommand.CommandText = "INSERT INTO vodusr " +
                                          "(Usr_id, Usr_name, Usr_sex, Usr_lvl, Usr_tp, Acnt, Open_date, Close_date, Vod_sts, Modsts) " +
                                          "VALUES " +
                                          "( ?, ?, ?, '0', '0', 0.00,  ?, ?, '1', '1')";
                odbcCommand.Parameters.AddWithValue("@Usr_id", roomNo ?? "");
                odbcCommand.Parameters.AddWithValue("@Usr_name", guestNames ?? "");
                // A genderId of 0 is stored as '1', and every other value as '0'.
                odbcCommand.Parameters.AddWithValue("@Usr_sex", genderId == 0 ? "1" : "0");
                // Dates are written in the same 14-digit form that HandleNewVodBill parses from
                // vodclr.
                odbcCommand.Parameters.AddWithValue("@Open_date", checkInTime.ToString("yyyyMMddHHmmss"));
                odbcCommand.Parameters.AddWithValue("@Close_date", checkOutTime.ToString("yyyyMMddHHmmss"));
                odbcCommand.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                logger.Error("", e);
                // On success errorInfo stays empty; on failure it carries the exception message to
                // the caller.
                errorInfo = e.Message;
                isOk = false;
            }

            return isOk;
        }

        public bool Close(string roomNo, out string errorInfo)
        {
            bool isOk = true;
            errorInfo = "";
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                OdbcCommand odbcCommand = conn.CreateCommand();
                // A room with no vodusr row is not an error: the update changes nothing and true
                // is still returned.
                odbcCommand.CommandText = "UPDATE vodusr SET vod_sts ='0', modsts='1' WHERE usr_id=?";
                odbcCommand.Parameters.AddWithValue("@usr_id", roomNo ?? "");
                odbcCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                logger.Error("", e);
                errorInfo = e.Message;
                isOk = false;
            }
            return isOk;
        }

    }
}
