/*
 * Reads call records from the Jet database file named in the stored settings and hands each
 * billable call to the injected bill manager. StartMonitor walks day by day from the stored
 * LastDate up to today and calls HandleNewPhoneBill for each day. After each successful day it
 * saves that day as LastDate, so a later run resumes there. The file's write time and the last
 * queried day are kept in fields so an unchanged repeat can be skipped. SetPhoneBillManager has to
 * be called before StartMonitor, or each day with a billable row fails and is logged.
 */
using System;
using System.IO;
using System.Data.OleDb;
using PMS.Client;
using log4net;

namespace PMS.Client.Phone.Zenrotia
{
    public class ZenrotiaPhone : IPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ZenrotiaPhone));

        private ZenrotiaSetting setting = null;

        private IPhoneBillManager phoneBillManager;

        private int delayMinute;

        public ZenrotiaPhone()
        {
            this.setting = ZenrotiaSettingManager.GetInstance().LoadSetting();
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
            DateTime nextDate = setting.LastDate;
            DateTime now = DateTime.Now;
            // Dates are cut to midnight, so the range is inclusive at both ends. A LastDate three
            // days ago at any hour gives four passes, ending with today. The saved day itself is
            // queried again on the next run.
            for (DateTime current = nextDate.Date; current <= now.Date; current = current.AddDays(1))
            {
                bool processed = HandleNewPhoneBill(current);
                if (processed)
                {
                    // A failed day does not stop the loop, and a later successful day still moves
                    // LastDate past it.
                    setting.LastDate = current;
                    ZenrotiaSettingManager.GetInstance().StoreSetting(setting);
                }
            }
        }

        /// <summary>
        /// Both fields start at DateTime.MinValue, so the first call always runs the query.
        /// </summary>
        private DateTime lastFileWriteTime;
        private DateTime lastDate;
        private bool HandleNewPhoneBill(DateTime date)
        {
            bool result = true;
            FileInfo fileInfo = new FileInfo(setting.DataFilePath);
            // Same file time and same date as the previous successful query means nothing new, so it
            // counts as processed without a query.
            if (fileInfo.LastWriteTime == lastFileWriteTime && lastDate == date)
            {
                return true;
            }
            string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + setting.DataFilePath;

            OleDbConnection dbConnection = new OleDbConnection();
            dbConnection.ConnectionString = connectionStr;
            try
            {
                dbConnection.Open();
                OleDbCommand dbCommand = dbConnection.CreateCommand();

                // For a day d, rows dated from d minus one day through d are selected, compared as
                // yyyy-MM-dd text.
                string sql = String.Format("SELECT * FROM Bill WHERE startdate>='{0}'AND startdate<='{1}'",
                    date.AddDays(-1).ToString("yyyy-MM-dd"), date.ToString("yyyy-MM-dd"));
                                
                dbCommand.CommandText = sql;                
                OleDbDataReader dataReader = dbCommand.ExecuteReader();

                while (dataReader.Read())
                {
                    string phone = dataReader["Phone"].ToString();
                    // A typecode that does not parse throws, which fails the whole day through the
                    // catch below.
                    int typecode = int.Parse(dataReader["typecode"].ToString().Trim());
                    // 去掉市内电话
                    if (typecode == 9)
                    {
                        continue;
                    }

                    if (FreePhoneManager.IsFreePhone(phone))
                    {
                        continue;
                    } 

                    PhoneBillInfo phoneBill = new PhoneBillInfo();
                    phoneBill.CallDateTime = PhoneUtil.GetCallDateTime(dataReader["startdate"].ToString().Trim(),
                        dataReader["starttime"].ToString().Trim());                    
                    phoneBill.CallTimeSpan = PhoneUtil.GetCallTimeSpan(dataReader["duration"].ToString().Trim());
                    phoneBill.CallNumber = phone;
                    phoneBill.CalledNumber = dataReader["Dialnumber"].ToString();
                    phoneBill.Money = PhoneUtil.GetMoney(dataReader["charge"].ToString());
                    phoneBill.CallTypeName = dataReader["type"].ToString();
                    // Rows with a zero call length are dropped.
                    if (phoneBill.CallTimeSpan > 0)
                    {
                        this.phoneBillManager.CreatePhoneBill(phoneBill);
                    } 
                }
                dataReader.Close();
                
                dbConnection.Close();
                // The cache is set only after every row was read, so a failed day is queried again
                // next time.
                lastFileWriteTime = fileInfo.LastWriteTime;
                lastDate = date;
            }
            catch (Exception ex)
            {
                // Any failure, whether opening, parsing or in the bill manager, is logged and
                // makes the day count as unprocessed. Rows already handed over before the failure
                // stay handed over.
                logger.Error("", ex);
                result = false;
            }
            finally
            {
                if (dbConnection != null)
                {
                    dbConnection.Close();
                }
            }
            return result;
        }

        public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
        {
        }

        public void SetRoomPhoneClass(string phoneNo, int phoneClass)
        {
        }
    }
}
