/*
 * Imports call records from a billing export into the phone bill manager, either from monthly
 * Access databases or from a space-separated text file, as the stored setting chooses. The setting
 * is loaded once at construction, and SetPhoneBillManager must be called before StartMonitor,
 * because each record whose called number is not a free phone goes to CreatePhoneBill. On the
 * database path, StartMonitor walks each day from the stored last date to today, saving that date
 * after each day read without error. In-memory write-time markers let a repeat call on the same
 * instance skip a file that has not changed. On the text path, the file is emptied on read, and
 * lines that fail to parse are appended back for the next call.
 */
using System;
using System.Text;
using PMS.Client;
using log4net;
using System.IO;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace PMS.Client.Phone.ThreeS
{
    public class ThreeSPhone : IPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ThreeSPhone));
        private ThreeSSetting setting;
        private IPhoneBillManager phoneBillManager;
        private int delayMinute; //迟延时间,包括开机迟延和回复通讯的迟延
        private DateTime lastFileWriteTime1;    //上次文件写入的时间
        private DateTime lastFileWriteTime2;    //上次文件写入的时间
        private DateTime lastDate1;        //计费日子
        private DateTime lastDate2;        //计费日子

        public ThreeSPhone()
        {
            // Loaded once, so later changes to the stored file are not seen by this instance,
            // apart from LastDate, which StartMonitor writes back itself.
            setting = ThreeSSettingManager.GetInstance().LoadSetting();
        }

        public void SetPhoneBillManager(IPhoneBillManager phoneBillManager)
        {
            // Each non-free record is passed here. If this is never set, each CreatePhoneBill call
            // throws: the database path then logs a failed day, and the text path keeps the line
            // for a retry.
            this.phoneBillManager = phoneBillManager;
        }

        public void SetDelayMinute(int delayMinute)
        {
            this.delayMinute = delayMinute;
        }

        /// <summary>
        /// 遍历时做监听动作
        /// </summary>
        public void StartMonitor()
        {
            // LoadSetting gives null until a setting is stored; there is nothing to read before.
            if (setting == null)
            {
                return;
            }
            // The loop starts at the stored date itself, not the day after it, so the last saved
            // day is read again on every run. The markers only skip a repeat within the same
            // instance.
            if (setting.IsUseMdb)
            {
                //获得上次读取计费包日期
                DateTime lastDate = setting.LastDate;
                //获得当前日期
                DateTime today = DateTime.Now;

                //开始循环日期
                for (DateTime date = lastDate.Date; date <= today.Date; date = date.AddDays(1))
                {
                    //当前日子
                    if (date.Day == 1)
                    {
                        //上个月计费
                        string databaseLastMonth = "Bill" + date.AddMonths(-1).ToString("yyyy-MM") + ".mdb";
                        // Its result is ignored, so a failed read of the previous month's file
                        // does not hold back the saved date.
                        HandleNewPhoneBillMdb(date, databaseLastMonth, true);
                    }
                    // The name is Bill, the four-digit year, a dash, the two-digit month and .mdb,
                    // so every day of a month reads the same file.
                    string database = "Bill" + date.ToString("yyyy-MM") + ".mdb";
                    bool result = HandleNewPhoneBillMdb(date, database, false);
                    // A failed day leaves LastDate at the last good day, but the loop still goes
                    // on to the later days. A later success then moves the saved date past the
                    // failed day.
                    if (result)
                    {
                        //自动保存读取计费包的日期
                        setting.LastDate = date;
                        ThreeSSettingManager.GetInstance().StoreSetting(setting);
                    }
                }
            }
            else
            {
                HandleNewPhoneBillTxt();
            }
        }

        /// <summary>
        /// 处理mdb数据库的情况
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        private bool HandleNewPhoneBillMdb(DateTime date, string database, bool isLastMonth)
        {
            bool result = true;

            //获得数据库文件的最后写入时间
            string databaseFilePath = setting.DatabaseFileDir + "\\" + database;
            // FileInfo caches its attributes on first access, so the write time stored in the
            // marker after the read is the one seen at the skip check.
            FileInfo fileInfo = new FileInfo(databaseFilePath);
            if (isLastMonth)
            {
                // Skips re-reading when the same file and day were read successfully and the file
                // has not been written since. Last month and this month keep separate markers so
                // they do not reset each other.
                if (fileInfo.LastWriteTime == lastFileWriteTime1 && lastDate1 == date) return true;
            }
            else
            {
                if (fileInfo.LastWriteTime == lastFileWriteTime2 && lastDate2 == date) return true;
            }
            // Only the directory of the configured DatabaseFilePath is used; the month's file name
            // replaces the configured file name.
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" 
                            + setting.DatabaseFileDir + "\\" + database;
            OleDbConnection connection = new OleDbConnection();
            connection.ConnectionString = connectionString;
            try
            {
                connection.Open();
                OleDbCommand command = connection.CreateCommand();
                // OleDb binds ? placeholders by the order they are added, not by the given names,
                // so fromDate must be added before toDate.
                command.CommandText = "SELECT * FROM wesun WHERE s_date>=? AND s_date<=?";
                // Both bounds are midnight and inclusive: for a loop date of the 5th, the window
                // runs from 00:00 on the 4th to 00:00 on the 5th.
                command.Parameters.Add("@fromDate", OleDbType.Date).Value = date.AddDays(-1);
                command.Parameters.Add("@toDate", OleDbType.Date).Value = date;
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string callNumber = reader["ds"].ToString();
                    string calledNumber = reader["code"].ToString();
                    {
                        if (!FreePhoneManager.IsFreePhone(calledNumber))
                        {
                            PhoneBillInfo phoneBillInfo = new PhoneBillInfo();
                            phoneBillInfo.CallDateTime = PhoneUtil.GetCallDateTime(
                                reader["w_datetime"].ToString() + ":00");
                            phoneBillInfo.CallTimeSpan = PhoneUtil.GetCallTimeSpan(reader["u_time"].ToString());
                            phoneBillInfo.CallNumber = callNumber;
                            phoneBillInfo.CalledNumber = calledNumber;
                            phoneBillInfo.CallTypeName = reader["type"].ToString();
                            phoneBillInfo.Money = PhoneUtil.GetMoney(reader["c_charge"].ToString());
                            phoneBillManager.CreatePhoneBill(phoneBillInfo);
                        }
                    }
                }
                // Markers are set only after every row has been read. An exception mid-read leaves
                // them unchanged and returns false, so the file is read again next time, while
                // bills already created for earlier rows remain.
                reader.Close();
                connection.Close();
                if (isLastMonth)
                {
                    lastFileWriteTime1 = fileInfo.LastWriteTime;
                    lastDate1 = date;
                }
                else
                {
                    lastFileWriteTime2 = fileInfo.LastWriteTime;
                    lastDate2 = date;
                }
            }
            catch (Exception e)
            {
                // Covers, for example, a month's file that is missing or cannot be opened, as well
                // as any error thrown while reading a row.
                logger.Error("", e);
                result = false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// 处理txt文件情况
        /// </summary>
        private bool HandleNewPhoneBillTxt()
        {
            bool result = true;

            //从文件中读取计时信息
            string[] phoneBillInfos = null;
            // This path has no date loop; the whole file is read once per call.
            string dataFilePath = setting.DataFilePath;
            try
            {
                // Read in the system ANSI code page, which must match the export's encoding, and
                // emptied through one handle; a failed emptying keeps none of the lines.
                phoneBillInfos = PhoneUtil.ReadLinesAndEmpty(dataFilePath);
                if (phoneBillInfos != null && phoneBillInfos.Length > 0)
                {
                    for (int i = 0; i < phoneBillInfos.Length; i++)
                    {
                        try
                        {  
                            // Runs of spaces count as one separator. Index 1 is the caller, 8 the
                            // called number, 4 and 5 the date and time, 6 the duration, 10 the
                            // charge and 11 the call type.
                            char[] spliter = { ' ' };
                            //分隔数据
                            string[] splitedPhoneInfo = phoneBillInfos[i].Split(spliter, StringSplitOptions.RemoveEmptyEntries);
                            string callNumber = splitedPhoneInfo[1].Trim();
                            string calledNumber = splitedPhoneInfo[8].Trim();
                            if (!FreePhoneManager.IsFreePhone(calledNumber))
                            {
                                //数据存入数据库
                                PhoneBillInfo phoneBillInfo = new PhoneBillInfo();
                                phoneBillInfo.CallNumber = callNumber;
                                phoneBillInfo.CalledNumber = calledNumber;
                                phoneBillInfo.CallDateTime = PhoneUtil.GetCallDateTime(splitedPhoneInfo[4].Trim(), splitedPhoneInfo[5].Trim());
                                phoneBillInfo.CallTimeSpan = PhoneUtil.GetCallTimeSpan(splitedPhoneInfo[6].Trim());
                                phoneBillInfo.Money = PhoneUtil.GetMoney(splitedPhoneInfo[10].Trim());
                                phoneBillInfo.CallTypeName = splitedPhoneInfo[11].Trim();
                                phoneBillManager.CreatePhoneBill(phoneBillInfo);
                            }
                            // Free-phone lines are marked handled as well. A line with too few
                            // fields throws before reaching this point and keeps its text.
                            phoneBillInfos[i] = "Succ";
                        }
                        catch (Exception)
                        {                           
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("", e);
                result = false;
            }
            finally
            {
                string errorText = null;
                // Any unmarked line, whether it threw or was never reached after an outer
                // exception, is written back. When every line succeeds, errorText stays null and
                // nothing is written.
                if (phoneBillInfos != null)
                {
                    foreach (string text in phoneBillInfos)
                    {
                        if (text != "Succ") errorText = errorText + text + Environment.NewLine;
                    }
                }
                if (errorText != null)
                {
                    // The lines are appended rather than overwritten, so lines the export wrote
                    // after the file was emptied stay ahead of the restored ones.
                    File.AppendAllText(dataFilePath, errorText, Encoding.Default);
                }
            }
            // Only an exception outside the per-line handling makes this false. StartMonitor does
            // not use the result.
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
