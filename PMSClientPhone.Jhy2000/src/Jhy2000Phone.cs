/*
 * Reads the switch's daily call-record text files and hands each billable outgoing call to the
 * bill manager as a PhoneBillInfo. StartMonitor walks day by day from the stored LastDate to
 * today; for each day it reads the previous day's file and that day's file, and stores the day as
 * LastDate only when both reads succeed. Two pairs of fields remember the write time and date last
 * read for each slot, so an unchanged file is not read again by the same instance.
 * SetPhoneBillManager must be called before StartMonitor, since every parsed line goes to that
 * manager.
 */
using System;
using System.Text;
using System.IO;
using log4net;

namespace PMS.Client.Phone.Jhy2000
{
    /// <summary>
    /// 简合源2000数字程控交换机
    /// </summary>
    public class Jhy2000Phone : IPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(Jhy2000Phone));
        private Jhy2000Setting setting;
        private IPhoneBillManager phoneBillManager;
        private int delayMinute = 0;

        /// <summary>
        /// Suffix 1 is the yesterday slot and suffix 2 the today slot; MinValue means nothing has
        /// been read yet, so the first check can never match.
        /// </summary>
        private DateTime lastFileWriteTime1 = DateTime.MinValue;
        private DateTime lastFileWriteTime2 = DateTime.MinValue;
        private DateTime lastDate1 = DateTime.MinValue;
        private DateTime lastDate2 = DateTime.MinValue;


        public Jhy2000Phone()
        {
            setting = Jhy2000SettingManager.GetInstance().LoadSetting();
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
            DateTime lastDate = setting.LastDate;
            DateTime now = DateTime.Now;
            // Runs from LastDate's day to today, both included: with LastDate three days back
            // there are four passes.
            for (DateTime date = lastDate.Date; date <= now.Date; date = date.AddDays(1))
            {
                bool shouldSaveDate = HandleNewPhoneBill(date);
                if (shouldSaveDate)
                {
                    // Saving after every good day means a restart resumes from the last good day,
                    // which is processed again because the loop starts at LastDate.Date.
                    setting.LastDate = date;
                    Jhy2000SettingManager.GetInstance().StoreSetting(setting);
                }
            }
        }

        /// <summary>
        /// 检查新的话费记录
        /// </summary>
        private bool HandleNewPhoneBill(DateTime date)
        {
            // Both files are always handled, even when the first fails; the day counts as done
            // only when both succeed.
            bool success1 = HandleNewPhoneBillTxt(date.AddDays(-1), true);
            bool success2 = HandleNewPhoneBillTxt(date, false);

            if (success1)
            {
                return success2;
            }
            else
            {
                return false;
            }
        }

        private bool HandleNewPhoneBillTxt(DateTime date, bool isYesterday)
        {
            bool success = true;
            // The file name is the day as eight digits in yyyyMMdd order plus .txt, looked for in
            // the directory of the configured data file path.
            String dataFileName = date.ToString("yyyyMMdd") + ".txt";
            String dataFilePath = setting.DataFileDir + "\\" + dataFileName;
            FileInfo dataFileInfo = new FileInfo(dataFilePath);
            if (!dataFileInfo.Exists)
            {
                // A missing file counts as success, so a day without records can still be stored
                // as LastDate.
                return true;
            }
            if (isYesterday)
            {
                // Skips a file whose write time and date match the last successful read. The
                // yesterday and today slots are tracked separately so each keeps its own state.
                if (dataFileInfo.LastWriteTime == lastFileWriteTime1 && date == lastDate1)
                {
                    return true;
                }
            }
            else
            {
                if (dataFileInfo.LastWriteTime == lastFileWriteTime2 && date == lastDate2)
                {
                    return true;
                }
            }
            String[] dataLines = null;
            try
            {
                // Encoding.Default is the system's default code page on .NET Framework.
                dataLines = File.ReadAllLines(dataFilePath, Encoding.Default);
                if (isYesterday)
                {
                    // The slot is updated right after the read, before parsing, so lines that fail
                    // below do not cause the file to be read again by this instance.
                    lastFileWriteTime1 = dataFileInfo.LastWriteTime;
                    lastDate1 = date;
                }
                else
                {
                    lastFileWriteTime2 = dataFileInfo.LastWriteTime;
                    lastDate2 = date;
                }
                if (dataLines != null && dataLines.Length > 0)
                {
                    for (int i = 0; i < dataLines.Length; i++)
                    {
                        try
                        {
                            char[] splitChars = new char[] { ' ' };
                            // Fields are split on spaces with runs collapsed: 0 start time, 1
                            // duration, 2 calling number, 4 called number, 5 call type, 6 amount;
                            // field 3 is not used. A line with too few fields throws here or below
                            // and only that line is logged and skipped.
                            String[] lineBlocks = dataLines[i].Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                            String callNumber = lineBlocks[2].Trim();
                            if (!FreePhoneManager.IsFreePhone(callNumber))
                            {
                                String callType = lineBlocks[5].Trim();
                                // Codes 09 and 12 are the internal-line and incoming types in
                                // GetCallTypeName, so neither is billed.
                                if (callType != "09" && callType != "12")
                                {
                                    PhoneBillInfo phoneBillInfo = new PhoneBillInfo();
                                    phoneBillInfo.CallNumber = callNumber;
                                    phoneBillInfo.CalledNumber = lineBlocks[4].Trim();
                                    phoneBillInfo.CallDateTime = this.GetCallDateTime(lineBlocks[0].Trim());
                                    phoneBillInfo.CallTimeSpan = GetCallTimeSpan(lineBlocks[1].Trim());
                                    phoneBillInfo.Money = PhoneUtil.GetMoney(lineBlocks[6].Trim());
                                    phoneBillInfo.CallTypeName = this.GetCallTypeName(callType);
                                    //录入话费
                                    phoneBillManager.CreatePhoneBill(phoneBillInfo);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(dataLines[i], ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only a failure outside the per-line handler, such as the file read itself, lands
                // here and returns false, which keeps LastDate from moving past this day.
                logger.Error("", ex);
                success = false;
            }
            return success;
        }

        private DateTime GetCallDateTime(String callDateTimeStr)
        {
            // The field has one leading character before fourteen digits in yyyyMMddHHmmss form; a
            // parse failure is logged and DateTime.MinValue is returned.
            callDateTimeStr = callDateTimeStr.Substring(1);
            DateTime callDateTime = default(DateTime);
            try
            {
                callDateTime = DateTime.ParseExact(callDateTimeStr, "yyyyMMddHHmmss", null);
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return callDateTime;
        }

        private int GetCallTimeSpan(String callTimeSpanStr)
        {
            // The duration is six digits HHMMSS, so "012345" gives 1*3600 + 23*60 + 45 = 5025
            // seconds; a short or non-numeric string is logged and gives 0, and characters past
            // the sixth are ignored.
            int timeSpanSecond = 0;
            try
            {
                String hourStr = callTimeSpanStr.Substring(0, 2);
                String minuteStr = callTimeSpanStr.Substring(2, 2);
                String secondStr = callTimeSpanStr.Substring(4, 2);
                int hour = int.Parse(hourStr);
                int minute = int.Parse(minuteStr);
                int second = int.Parse(secondStr);
                timeSpanSecond = hour * 3600 + minute * 60 + second;
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return timeSpanSecond;
        }

        private String GetCallTypeName(String callType)
        {
            // An unknown code yields an empty name; "02" and "11" both map to the same domestic
            // long-distance label.
            String callTypeName = "";
            switch (callType)
            {
                case "00":
                    callTypeName = "国际长途";
                    break;
                case "01":
                    callTypeName = "港澳台";
                    break;
                case "02":
                    callTypeName = "国内长途";
                    break;
                case "03":
                    callTypeName = "长途手机";
                    break;
                case "04":
                    callTypeName = "特服电话";
                    break;
                case "05":
                    callTypeName = "本地网电话";
                    break;
                case "06":
                    callTypeName = "传呼";
                    break;
                case "07":
                    callTypeName = "手机市话";
                    break;
                case "08":
                    callTypeName = "一般市话";
                    break;
                case "09":
                    callTypeName = "内线电话";
                    break;
                case "10":
                    callTypeName = "IP国际长途";
                    break;
                case "11":
                    callTypeName = "国内长途";
                    break;
                case "12":
                    callTypeName = "呼入电话";
                    break;
            }
            return callTypeName;
        }

        public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
        {
            // 因为没有定时提醒功能 所以这条方法就不用实现了
        }

        public void SetRoomPhoneClass(string phoneNo, int phoneClass)
        {
            // 因为没有设置房间电话授权功能 所以这条方法就不用实现了
        }
    }
}
