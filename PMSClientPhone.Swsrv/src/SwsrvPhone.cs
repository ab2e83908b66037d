/*
 * Reads call records from an Access call-record file one day at a time and passes each billable
 * call to the bill manager. StartMonitor walks from the stored LastDate through today and calls
 * HandleNewPhoneBill for each date. After each date that succeeds it stores the setting, so the
 * next start resumes from there. HandleNewPhoneBill turns each record's address id into a number
 * through GetPhoneNumber, which reads a second Access file. It skips numbers that FreePhoneManager
 * reports as free and hands the rest to the manager set by SetPhoneBillManager, so that manager is
 * set before StartMonitor.
 */
using System;
using System.Data.OleDb;
using log4net;

namespace PMS.Client.Phone.Swsrv
{
    public class SwsrvPhone : IPhone
    {
        SwsrvSetting setting;
        IPhoneBillManager phoneBillManager;

        int delayMinute;
        /// <summary>
        /// The file time and date of the last complete read. They are shared across calls on this
        /// instance so that HandleNewPhoneBill can skip a repeat of that read.
        /// </summary>
        DateTime lastFileWriteTime;
        DateTime lastDate;

        private static readonly ILog logger = LogManager.GetLogger(typeof(SwsrvPhone));

        public SwsrvPhone()
        {
            setting = SwsrvSettingManager.GetInstance().LoadSetting();
        }

        public void SetPhoneBillManager(IPhoneBillManager phoneBillManager)
        {
            this.phoneBillManager = phoneBillManager;
        }

        public void SetDelayMinute(int delayMinute)
        {
            this.delayMinute = delayMinute;
        }

        public void StartMonitor()
        {
            // LoadSetting gives null until a setting is stored; there is nothing to read before.
            if (setting == null)
            {
                return;
            }
            // LastDate is the last date read successfully, and the loop starts on it again, so
            // that day is read once more. For example, with LastDate on the 3rd and today the 5th,
            // the dates read are the 3rd, 4th and 5th.
            DateTime startDate = setting.LastDate;
            DateTime nowDate = DateTime.Now;
            // Comparing dates rather than full times keeps today in the loop whatever the time of
            // day.
            for (DateTime date = startDate.Date; date <= nowDate.Date; date = date.AddDays(1))
            {
                bool success = HandleNewPhoneBill(date);
                if (success)
                {
                    // A failed date leaves LastDate as it is but does not stop the loop, so a
                    // later date that succeeds still moves LastDate past it.
                    setting.LastDate = date;
                    SwsrvSettingManager.GetInstance().StoreSetting(setting);
                }
            }
        }

        private bool HandleNewPhoneBill(DateTime date)
        {
            bool success = true;
            OleDbConnection conn = null;

            System.IO.FileInfo fi = new System.IO.FileInfo(setting.DataFilePath);
            // Skips a repeat read of the same date while the file is unchanged; the markers are
            // set after a successful read, so a failed read is retried.
            if (fi.LastWriteTime == lastFileWriteTime && lastDate == date)
            {
                return true;
            }

            String connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath;
            conn = new OleDbConnection();
            conn.ConnectionString = connectionString;

            try
            {
                conn.Open();

                OleDbCommand command = conn.CreateCommand();
                // The loop passes midnight dates, so for the 5th the window is from the 4th 00:00
                // inclusive to the 6th 00:00 exclusive. That is two days, and each day overlaps
                // the next date's window.
                command.CommandText = "SELECT * FROM Tab_Phone WHERE F_Date>=? AND F_Date<?";
                command.Parameters.Add("@startDate", OleDbType.Date).Value = date.AddDays(-1);
                command.Parameters.Add("@endDate", OleDbType.Date).Value = date.AddDays(1);

                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    int phoneNumberType = int.Parse(reader["F_PhMode"].ToString());
                    // F_CallAddr is an integer id looked up in the other file. If no row matches,
                    // the empty string from GetPhoneNumber is still checked and billed.
                    String phoneNumber = GetPhoneNumber(int.Parse(reader["F_CallAddr"].ToString()));
                    if (FreePhoneManager.IsFreePhone(phoneNumber))
                    {
                        // 免费电话不需要计费
                        continue;
                    }

                    PhoneBillInfo phoneBillInfo = new PhoneBillInfo();
                    phoneBillInfo.CallDateTime = (DateTime)reader["F_Date"];
                    phoneBillInfo.CallTimeSpan = int.Parse(reader["F_Long"].ToString());
                    phoneBillInfo.CallNumber = phoneNumber;
                    phoneBillInfo.CalledNumber = reader["F_Resp"].ToString();
                    phoneBillInfo.Money = PhoneUtil.GetMoney(reader["F_Moneny"].ToString());
                    phoneBillInfo.CallTypeName = reader["F_Memo"].ToString();

                    // An exception on any record, such as an unparsable number, ends the read.
                    // Records already handed over stay with the manager, and the skip markers are
                    // not set.
                    phoneBillManager.CreatePhoneBill(phoneBillInfo);
                }

                reader.Close();

                conn.Close();
                // The markers are set only after every row has been read.
                lastFileWriteTime = fi.LastWriteTime;
                lastDate = date;
            }
            catch (Exception e)
            {
                // Returning false keeps StartMonitor from moving LastDate to this date.
                logger.Error("", e);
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

        /// <summary>
        /// Opens a new connection for each lookup and returns the first column of the first
        /// matching row, or "" when there is no row or an error is logged.
        /// </summary>
        private string GetPhoneNumber(int phoneNumberId)
        {
            string result = "";

            OleDbConnection conn = null;

            String connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DatabaseFilePath;
            conn = new OleDbConnection();
            conn.ConnectionString = connectionString;

            try
            {
                conn.Open();

                OleDbCommand command = conn.CreateCommand();
                command.CommandText = "SELECT TXHM FROM Que_TXHM WHERE F_Addr=?";
                command.Parameters.Add("@addr", OleDbType.Integer).Value = phoneNumberId;

                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    result = reader[0].ToString();
                }
                reader.Close();

                conn.Close();
            }
            catch (Exception e)
            {
                logger.Error("", e);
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
        /// Has no effect for this phone.
        /// </summary>
        public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
        {
        }

        public void SetRoomPhoneClass(string phoneNo, int phoneClass)
        {
        }
    }
}
