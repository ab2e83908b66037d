/*
 * Parses fixed-width call records that arrive as text and turns each chargeable one into a phone
 * bill. HandleComData passes only records starting with "MZ" to HandleNewBill. That method slices
 * fields at fixed character offsets, skips numbers FreePhoneManager reports as free, and hands the
 * PhoneBillInfo to the IPhoneBillManager supplied through SetPhoneBillManager, which must be
 * called before records arrive. Any parse or range failure is logged and the record dropped.
 */
using System;
using PMS.Client.Phone;
using log4net;

namespace PMS.Client.ComPhone
{
    public class WinJfsPhone : IComPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(WinJfsPhone));

        IPhoneBillManager phoneBillManager = null;

        public void SetPhoneBillManager(IPhoneBillManager phoneBillManager)
        {
            this.phoneBillManager = phoneBillManager;
        }

        //处理com数据接口函数
        //类型:0传话记录 
        //内容:CCMZ080371    71672929   12.7  84315  1.5    1        20101122   105514   00
        //位数:1234 5678901234567890123456789012345678901234567890123456789012345678901234567890

        public void HandleComData(string data)
        {
            logger.Info("Received Com Data:" + data);
            // Input shorter than two characters yields an empty head and is ignored, as is any
            // record whose first two characters are not "MZ".
            string headstr = data.Length < 2 ? "" : data.Substring(0, 2);

            if (headstr == "MZ")
            {
                HandleNewBill(data);
            }
        }

        //处理新计费记录
        private void HandleNewBill(string data)
        {
            try
            {
                // Replacing '.' with a space keeps every character at its index, so the fixed
                // offsets below still line up; a record shorter than 76 characters makes the
                // Substring calls throw, which the catch logs.
                data = data.Replace('.', ' ');
                //去掉分割符去掉小数点
                //简单提取技术参数
                string roomID = data.Substring(48, 8).Trim();
                string called = data.Substring(56, 20).Trim();

                //如果是免费电话则直接返回
                if (FreePhoneManager.IsFreePhone(called))
                {
                    // Free numbers return before any billing field is parsed, so nothing is saved
                    // for them.
                    return;
                }

                PhoneBillInfo bill = new PhoneBillInfo();
                bill.CallNumber = roomID;
                bill.CalledNumber = called;
                // int.Parse and double.Parse accept surrounding spaces, so space-padded fields
                // parse without trimming; the duration sits in characters 25 to 29.
                bill.CallTimeSpan = int.Parse(data.Substring(25, 5));
                // Characters 11 to 24 hold the time as yyyyMMddHHmmss, and ParseExact rejects any
                // other shape.
                bill.CallDateTime = GetCallDateTime(data.Substring(11, 14));
                // The charge is the sum of three fields at characters 34–37, 38–41 and 42–47.
                bill.Money = double.Parse(data.Substring(34, 4).Trim()) + double.Parse(data.Substring(38, 4)) + double.Parse(data.Substring(42, 6));
                bill.CallTypeName = GetCallTypeName(data.Substring(10, 1));

                //保存费用记录并转发
                phoneBillManager.CreatePhoneBill(bill);

                //转发请求已经在费用管理器完成，这里不再转发
            }
            catch (Exception e)
            {
                //处理com数据出错不再请求
                logger.Error("", e);
            }
        }

        private DateTime GetCallDateTime(string callDateTimeStr)
        {
            return DateTime.ParseExact(callDateTimeStr, "yyyyMMddHHmmss", null);
        }

        private string GetCallTypeName(string callTypeStr)
        {
            string callTypeName = "";
            // A single code character "1" to "8" picks a named call type; anything else, including
            // a space, falls to the default name.
            switch (callTypeStr)
            {
                case "1": callTypeName = "市话";
                    break;
                case "2": callTypeName = "本地网";
                    break;
                case "3": callTypeName = "国内长途";
                    break;
                case "4": callTypeName = "国际长途";
                    break;
                case "5": callTypeName = "互联网";
                    break;
                case "6": callTypeName = "专网内线";
                    break;
                case "7": callTypeName = "专网国内长途";
                    break;
                case "8": callTypeName = "专网国际长途";
                    break;
                default: callTypeName = "其它";
                    break;
            }

            return callTypeName;
        }

        /// <summary>
        /// 设置房间闹钟时间
        /// </summary>
        /// <param name="phoneNo">电话号码</param>
        /// <param name="alarmTime">闹钟时间</param>
        public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
        {
        }

        /// <summary>
        /// 设置房间电话级别
        /// </summary>
        /// <param name="phoneNo">电话号码</param>
        /// <param name="phoneClass">电话级别</param>
        public void SetRoomPhoneClass(string phoneNo, int phoneClass)
        {
        }
    }
}
