/*
 * Reads Alcatel PBX call records from a Visual FoxPro table over ODBC and passes each charged,
 * non-free call to the injected bill manager. It also sends wake-up and phone-class commands to
 * the PBX over TCP. StartMonitor walks day by day from the stored last day to today, calling
 * HandleNewPhoneBill for each day and storing the setting after every successful day. Room
 * commands are fixed-width text with an XOR checksum, framed by STX and ETX and written one
 * character at a time.
 */
using System;
using PMS.Client;
using PMS.Client.Phone;
using log4net;
using System.Threading;
using System.Net.Sockets;
using System.Data.Odbc;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace PMS.Client.Phone.Alcatel
{
    public class AlcatelPhone : IPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(AlcatelPhone));
        private AlcatelSetting setting;
        IPhoneBillManager phoneBillManager;
        int delayMinute;

        /// <summary>
        /// Together with lastDateTime, this lets HandleNewPhoneBill skip a repeat request for the
        /// same day when the data file has not been written since.
        /// </summary>
        DateTime lastFileWriteTime = new DateTime();
        DateTime lastDateTime = new DateTime();

        Socket socket;
        public AlcatelPhone()
        {
            setting = AlcatelSettingManager.GetInstance().LoadSetting();
        }

        /// <summary>
        /// Connects the socket field to the configured PBX. A connection failure is logged and
        /// gives false; an unparsable PbxIp throws before the try.
        /// </summary>
        private bool InitSwitch()
        {
            IPAddress ip = IPAddress.Parse(setting.PbxIp);
            IPEndPoint endpoint = new IPEndPoint(ip, setting.PbxPort);
            this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(endpoint);
                return true;
            }
            catch (SocketException e)
            {
                logger.Info(e.Message);
                return false;
            }
        }

        public void SetPhoneBillManager(IPhoneBillManager phoneBillManager)
        {
            this.phoneBillManager = phoneBillManager;
            
        }

        public void SetDelayMinute(int delayMinute)
        {
            this.delayMinute = delayMinute;
        }

        /// <summary>
        /// Both ends are inclusive and compared by date only, so the stored day is read again. A
        /// failed day does not stop the loop, and a later success moves LastDateTime past it.
        /// </summary>
        public void StartMonitor()
        {
            DateTime DBdate = setting.LastDateTime;
            DateTime today = DateTime.Now;
            for (DateTime s = DBdate.Date; s.Date <= today.Date; s =s.AddDays(1))
            {
                bool success = HandleNewPhoneBill(s);
                //如果当天数据提取成功，更新配置文件中的最后一天
                if (success == true)
                {
                    setting.LastDateTime = s;
                    AlcatelSettingManager.GetInstance().StoreSetting(setting);
                }
            }


        }

        private bool HandleNewPhoneBill(DateTime date)
        {
            bool success = true;

            FileInfo info = new FileInfo(setting.DataFilePath);
            if (info.LastWriteTime == lastFileWriteTime && lastDateTime == date)
            {
                return true;
            }

            lastFileWriteTime = info.LastWriteTime;
            lastDateTime = date;

            // SourceDB takes the folder part of DataFilePath, because a DBF source is a directory
            // of tables.
            String strDsn = @"Driver={Microsoft Visual FoxPro Driver};SourceType=DBF;SourceDB=" + setting.DataFileDir
                             + @";Exclusive=No;NULL=NO;Collate=Machine;BACKGROUNDFETCH=NO;DELETED=NO";
            OdbcConnection conn = new OdbcConnection();
            conn.ConnectionString = strDsn;
            try
            {
                conn.Open();

                OdbcCommand cmd = conn.CreateCommand();
                // Selects rows with a nonzero Hd_hf whose Hd_gjsj runs from the day before date
                // (inclusive) to the day after (exclusive), so a call appears in two consecutive
                // days' reads. The escaped slashes keep the MM/dd/yy text for ctod literal under
                // any culture.
                string selectString =string.Format("SELECT * FROM Bill WHERE Hd_gjsj>=ctod('{0}') and  Hd_gjsj<ctod('{1}') and Hd_hf<>0", date.AddDays(-1).ToString(@"MM\/dd\/yy"), date.AddDays(1).ToString(@"MM\/dd\/yy"));
             
                cmd.CommandText = selectString;
                OdbcDataReader reader = cmd.ExecuteReader();
                String callNo;
                PhoneBillInfo phoneBillInfo;

                while (reader.Read())
                {
                    callNo = reader["Hd_zj"].ToString();
                    // The free-number check gets the untrimmed Hd_zj; only CallNumber is trimmed.
                    if (!FreePhoneManager.IsFreePhone(callNo))
                    {
                        phoneBillInfo = new PhoneBillInfo();
                        phoneBillInfo.CallDateTime = (DateTime)reader["Hd_gjsj"];
                        // A non-integer Hd_sc throws into the catch below, which marks the day as
                        // failed, while bills already created for earlier rows stay.
                        phoneBillInfo.CallTimeSpan = int.Parse(reader["Hd_sc"].ToString().Trim());
                        phoneBillInfo.CallNumber = callNo.Trim();
                        phoneBillInfo.CalledNumber = PhoneUtil.GetPhoneNo(reader["Hd_bj"].ToString().Trim());
                        phoneBillInfo.Money = GetMoney(reader["Hd_hf"].ToString());
                        phoneBillInfo.CallTypeName = GetCallTypeName(reader["Hd_zl"].ToString().Trim());
                        phoneBillManager.CreatePhoneBill(phoneBillInfo);
                    }
                }
                reader.Close();
                conn.Close();
            }
            catch (Exception e)
            {
                logger.Error("", e);
                // The box is modal, so monitoring waits until the user closes it.
                MessageBox.Show(e.Message);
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

        double DateToInt(DateTime date)
        {
            DateTime dt = Convert.ToDateTime("1899-12-30 00:00:00");
            TimeSpan span = date - dt;

            return span.Days;
        }

        /// <summary>
        /// The integer part counts days from the base and the fraction is part of a day, split into
        /// hours, minutes and seconds by truncation: 1.75 gives one day and 18 hours.
        /// </summary>
        private DateTime DoubleToDateTime(string str)
        {
            double result = double.Parse(str);
            int intPart = (int)result;
            double floatPart = result - intPart;
            double floatHour = floatPart * 24;
            int intHour = (int)floatHour;
            double floatMinute = (floatHour - intHour) * 60;
            int intMinute = (int)floatMinute;
            double floatSecond = (floatMinute - intMinute) * 60;
            int intSecond = (int)floatSecond;

            DateTime dt = Convert.ToDateTime("1899-12-30 00:00:00");
            DateTime dt1 = dt.AddDays(intPart);
            DateTime dt2 = dt1.AddHours(intHour);
            dt = dt2.AddMinutes(intMinute).AddSeconds(intSecond);
            return dt;
        }

        /// <summary>
        /// Codes 1 to 8 get fixed labels; any other code, including an empty one, gets the label
        /// for other.
        /// </summary>
        string GetCallTypeName(string callType)
        {
            string result = "";
            switch (callType)
            {
                case "1" :
                    result= "市话";
                    break;
                case "2":
                    result = "IP";
                    break;
                case "3":
                    result = "国内";
                    break;
                case "4":
                    result = "国际";
                    break;
                case "5":
                    result = "信息";
                    break;
                case "6":
                    result = "专网";
                    break;
                case "7":
                    result = "内线";
                    break;
                case "8":
                    result = "来电";
                    break;
                default:
                    result="其它";
                    break;
            }
            return result;
        }

        /// <summary>
        /// A raw 1250 gives 12.5; a value that fails to parse is logged and gives 0 without
        /// aborting the row.
        /// </summary>
        public static double GetMoney(String moneyStr)
        {
            double money = 0;
            try
            {
                money = double.Parse(moneyStr);
                if (money != 0)
                {
                    money = money / 100;
                }
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return money;
        }

        public void SetRoomAlarmTime(String phoneNo, DateTime alarmTime)
        {
            // Sends only when the alarm is at most a day ahead: one 30 hours away returns here,
            // one 10 hours away or already past goes on.
            DateTime destTime = alarmTime.AddDays(-1);
            if (destTime.CompareTo(DateTime.Now) > 0)
            {
                return;
            }
            // A blank address or port 0 means no PBX is configured.
            if (setting.PbxIp.Length == 0)
            {
                return;
            }

            if (setting.PbxPort == 0)
            {
                return;
            }

            string command, cmdString;
            // M, the number right-aligned in five characters (812 becomes two spaces and 812,
            // longer numbers are not cut), padding, then HHmm and spaces. The checksum covers all
            // of this text.
            command = "M" + String.Format("{0}", phoneNo.PadLeft(5,' ')) + "                                          " + alarmTime.ToString("HHmm ") + " ";

            command += ExecuteCrcValue(command);



            char STX = Convert.ToChar(2);
            char ETX = Convert.ToChar(3);
            cmdString = STX.ToString() + command + ETX.ToString();
            logger.Info("以string格式发送叫醒命令：" + cmdString);
            SendPbxCommand(cmdString);
        }

        public void SetRoomPhoneClass(String phoneNo, int phoneClass)
        {
            if (setting.PbxIp.Length == 0)
            {
                return;
            }

            if (setting.PbxPort == 0)
            {
                return;
            }

            String strPhoneClass = "";
            // Classes 0 to 3 map to 01 to 04; any other value falls back to 02, like class 1.
            switch (phoneClass)
            {
                case 0:
                    strPhoneClass = "01";

                    break;
                case 1:
                    strPhoneClass = "02";
                    break;
                case 2:
                    strPhoneClass = "03";
                    break;
                case 3:
                    strPhoneClass = "04";
                    break;
                default:
                    strPhoneClass = "02";
                    break;

            }

            string command, cmdString;
            command = "M" + String.Format("{0}", phoneNo.PadLeft(5,' ')) + "                              " + strPhoneClass + "                ";
            command += ExecuteCrcValue(command);

            char STX = Convert.ToChar(2);
            char ETX = Convert.ToChar(3);
            cmdString = STX.ToString() + command + ETX.ToString();
            logger.Info("以string格式发送等级命令：" + cmdString);
            SendPbxCommand(cmdString);

        }

        /// <summary>
        /// XOR of every character code as two lowercase hex digits: for AB, 0x41 XOR 0x42 gives 03.
        /// Convert.ToByte throws above 255.
        /// </summary>
        private string ExecuteCrcValue(string s)
        {
            char[] cs = s.ToCharArray();
            int crc = 0;
            for (int i = 0; i < cs.Length; i++)
            {
                crc ^= Convert.ToByte(cs[i]);
            } 

            return string.Format("{0:x2}", crc);
        }
        /// <summary>
        /// Opens a new connection per command and sleeps SendDelay milliseconds after each
        /// character, so 60 characters at 25 ms take at least 1.5 seconds. A SocketException is
        /// swallowed without logging, so the caller never learns whether the PBX got the command.
        /// </summary>
        private void SendPbxCommand(string command)
        {
            IPAddress ip = IPAddress.Parse(setting.PbxIp);
            IPEndPoint endpoint = new IPEndPoint(ip, setting.PbxPort);
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(endpoint);
                for (int i = 0; i < command.Length; i++)
                {
                    socket.Send(Encoding.ASCII.GetBytes(command.Substring(i, 1)));
                    Thread.Sleep(setting.SendDelay);

                }
                socket.Close();
            }
            catch (SocketException)
            {
            }
        }
    }
}
