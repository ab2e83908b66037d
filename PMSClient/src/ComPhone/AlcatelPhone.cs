/*
 * Turns fixed-width call records from the Alcatel switch into PhoneBillInfo objects and hands them
 * to the injected bill manager. It also builds framed commands that set a room's wake-up time or
 * call class. Incoming text goes from HandleComData to HandleNewBill, which cuts fields by
 * position, drops free numbers, classifies the called number and stores the bill. Outgoing
 * commands are "M" plus the padded extension and fixed fields, then a two-hex-digit XOR checksum,
 * wrapped in STX (char 2) and ETX (char 3) and sent through the ComPhoneManager singleton.
 * SetPhoneBillManager has to run before the first record arrives, or storing fails and is only
 * logged.
 */
using System;
using log4net;
using System.Reflection;
using PMS.Client.Phone;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client.ComPhone
{
    /// <summary>
    /// 阿尔卡特程控交换机
    /// 模式：格式码+号码+通道号 该格式如下图：
    ///                |<-------------------39字符--------------------｜
    /// ┌───┬─────────┬──┬───┬───┬─────┬──┬────┬──────┬──────┬────────┬───┬───┐
    /// │<02│8 byte╳│20 byte │3   byte╳│2byte│5byte ╳│8byte╳│8byte  ╳│3    byte╳│ <03│
    /// └───┴─────────┴──┴───┴───┴─────┴──┴────┴──────┴──────┴────────┴───┴───┘
    ///     (话单数据) (话务结合)   (计费区)   (计费级) (呼叫时间)(通话时间) (花费)    (RingBack Signal)
    /// </summary>
    public class AlcatelPhone : IComPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set only through SetPhoneBillManager; HandleNewBill calls CreatePhoneBill on it for
        /// every record that is not a free number.
        /// </summary>
        private IPhoneBillManager phoneBillManager;
        public void SetPhoneBillManager(IPhoneBillManager phoneBillManager)
        {
            this.phoneBillManager = phoneBillManager;
        }

        /// <summary>
        /// 注意串口的数据读写方式为阻塞式，这里是处理汉显单元的信息
        /// </summary>
        /// <param name="data"></param>
        public void HandleComData(string data)
        {
            //记录原始话单数据
            logger.Info("Received Com Data=" + data);
            //处理新话单
            HandleNewBill(data);
        }

        /// <summary>
        /// 处理新产生的话单
        /// </summary>
        /// <param name="data"></param>
        private void HandleNewBill(string data)
        {
            // Offsets count from index 0, which holds the record's start character: caller 1–8,
            // called 24–43, call time 45–49, duration 51–58, money 60–67. A record shorter than 68
            // characters throws in Substring and lands in the catch below, so nothing is stored.
            // Money is parsed with the current culture, so "00.7" becomes 0.7.
            try
            {
                //每通电话的数据
                //02
                //A006        06311 24          5b        2b 9180200返返返返返返返返000062 07:30 000011 00.7 返03

                //获得电话号码
                string callNumber = data.Substring(1, 8).Trim();
                //被叫号码
                string calledNumber = data.Substring(24, 20).Trim();
                //判断是否免费电话，是免费电话的则不保存入库，剔除处理
                if (FreePhoneManager.IsFreePhone(calledNumber))
                {
                    // Free numbers are dropped before any time or money field is parsed, so a
                    // malformed tail on a free call is never noticed.
                    return;
                }
                //创建电话费用对象
                PhoneBillInfo phoneBillInfo = new PhoneBillInfo();
                //放入主叫和被叫号码
                phoneBillInfo.CallNumber = callNumber;
                phoneBillInfo.CalledNumber = calledNumber;

                //期间页计费区，计费级内容取到不便，由于该交换机打电话时间超过１小时我们才收费，因此为此暂时可以不取，再视情况而定
                //通话时长 数据格式：DDHHMMSS
                //RPHONE：计费系统根据当前的打话时长来计费
                phoneBillInfo.CallTimeSpan = PhoneUtil.GetCallTimeSpan(data.Substring(51, 8));
                //电话呼叫时间 HH:mm
                phoneBillInfo.CallDateTime = GetCallDateTime(data.Substring(45, 5));
                //花费金额
                phoneBillInfo.Money = Double.Parse(data.Substring(60, 8).Trim());


                //根据"被叫号码"获得“电话种类”
                phoneBillInfo.CallTypeName = GetCallTypeName(phoneBillInfo.CalledNumber);
                //记录电话话单
                phoneBillManager.CreatePhoneBill(phoneBillInfo);
            }
            catch (Exception e)
            {//捕获处理异常，保证通讯线程继续工作
                // Only the exception message is logged; the raw record itself is in the Info entry
                // written by HandleComData.
                logger.Error(e.Message);
            }
        }


        /// <summary>
        /// 返回电话呼叫日期
        /// </summary>
        /// <param name="callDateTimeStr">HH:mm</param>
        /// <returns></returns>
        private DateTime GetCallDateTime(string callDateTimeStr)
        {
            // Returned unchanged (DateTime.MinValue) when parsing fails, so a bad time field still
            // yields a stored bill.
            DateTime dateTime = new DateTime();
            try
            {
                // The pattern holds only hour and minute, so ParseExact fills in the current date:
                // "07:30" becomes today at 07:30.
                dateTime = DateTime.ParseExact(callDateTimeStr, "HH:mm", null);
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return dateTime;
        }

        /// <summary>
        /// 获得通话时间
        /// </summary>
        /// <param name="callTimeSpanStr">HHmmss</param>
        /// <returns></returns>
        private int GetCallTimeSpan(string callTimeSpanStr)
        {
            int callTimeSpan = 0;
            try
            {
                string hour = callTimeSpanStr.Substring(0, 2);
                string min = callTimeSpanStr.Substring(2, 2);
                string second = callTimeSpanStr.Substring(4, 2);
                int hourInt = Int32.Parse(hour);
                int minInt = Int32.Parse(min);
                int secondInt = Int32.Parse(second);
                callTimeSpan = hourInt * 3600 + minInt * 60 + secondInt;
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
            return callTimeSpan;
        }


        /// <summary>
        /// 根据被叫号码获得“电话种类”
        /// 00国际长途、0国内长途、1~9本地市话
        /// </summary>
        /// <param name="calledNumber"></param>
        /// <returns></returns>
        private string GetCallTypeName(string calledNumber)
        {
            string typeName = "";
            // Needs at least two characters; a shorter called number throws, HandleNewBill catches
            // it, and no bill is stored. The checks run in order: "00852..." gets the
            // international name, "010..." the domestic long-distance name, and "8001" the local
            // name.
            if (calledNumber.Substring(0, 2) == "00")
            {
                typeName = "国际长途";
            }
            else if (calledNumber.Substring(0, 1) == "0")
            {
                typeName = "国内长途";
            }
            else
            {
                typeName = "本地市话";
            }
            return typeName;
        }


        #region 设置叫醒
        /// <summary>
        /// 设置叫醒时间
        /// </summary>
        /// <param name="phoneNo">电话分机号</param>
        /// <param name="alarmTime">叫醒时间</param>
        public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
        {
            //M+电话号码(五位)+空格+alarmTime的HHmm+空格
            string s = "M" + string.Format("{0}", phoneNo.PadLeft(5, ' '))
                + "                                          "
                + alarmTime.ToString("HHmm ") + " ";
            // The checksum covers everything from "M" through the last space, but not the STX/ETX
            // added afterwards. For 06:30 the time field is "0630", and the format's own trailing
            // space plus the added one put two spaces before the checksum.
            s += ExecuteCrcValue(s);

            //加上开始符和结束符
            string command = System.Convert.ToChar(2).ToString()
                + s + System.Convert.ToChar(3).ToString();
            //以string格式发送
            logger.Info("以string格式发送叫醒命令：" + command);
            PMS.Client.Manager.ComPhoneManager.GetInstance().SendPbxMessage(command);
        }

        /// <summary>
        /// XORs every character's code into one value: for "AB" that is 0x41 ^ 0x42 = 0x03,
        /// returned as "03". A character above 255 makes Convert.ToByte throw OverflowException.
        /// </summary>
        private string ExecuteCrcValue(string s)
        {
            char[] chars = s.ToCharArray();
            int crc = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                crc = crc ^ System.Convert.ToByte(chars[i]);
            }
            // An XOR of byte values stays within 0–255, so "x2" always yields exactly two
            // lowercase hex digits.
            return string.Format("{0:x2}", crc);
        }
        #endregion


        #region 设置电话等级
        /// <summary>
        /// 设置电话等级
        /// </summary>
        /// <param name="phoneNo"></param>
        /// <param name="phoneClass">电话等级， "01"锁机 "02"不能直拨国际 "03"不能直拨国际和国内"04"只能拨内线</param>
        public void SetRoomPhoneClass(string phoneNo, int phoneClass)
        {
            string value="";
            // Maps the caller's class 0–3 onto switch codes "01"–"04"; any other value, including
            // a negative one, falls back to "02", the same code as 1.
            switch (phoneClass)
            { 
                case 0:
                    value = "01";
                    break;
                case 1:
                    value = "02";
                    break;
                case 2:
                    value = "03";
                    break;
                case 3:
                    value = "04";
                    break;
                default:
                    value = "02";
                    break;
            }
            //M+电话号码(五位)+空格+电话等级+空格
            string s = "M" + string.Format("{0}", phoneNo.PadLeft(5, ' '))
                + "                              "
                + value+"                "//电话等级
                ;
            // Same checksum and framing as the wake-up command; only the field layout between the
            // extension and the checksum differs.
            s += ExecuteCrcValue(s);

            //加上开始符和结束符
            string command = System.Convert.ToChar(2).ToString()
                + s + System.Convert.ToChar(3).ToString();
            //以string格式发送
            logger.Info("以string格式发送等级命令：" + command);
            PMS.Client.Manager.ComPhoneManager.GetInstance().SendPbxMessage(command);
        }
        #endregion
    }
}
