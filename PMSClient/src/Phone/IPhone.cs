/*
 * Defines the record a switch adapter produces and the two contracts around it. IPhone declares
 * how an adapter is given a bill manager and a delay, started, and sent wake-up times and call
 * classes for a room phone; IPhoneBillManager receives each parsed record through CreatePhoneBill.
 * PhoneBillInfo keeps the call time as a DateTime and the raw bill text in Data, unlike the
 * text-only PhoneBill model.
 */
using System;

namespace PMS.Client.Phone
{
    /// <summary>
    /// 代表一条通话记录
    /// </summary>
    public class PhoneBillInfo
    {
        /// <summary>
        /// Left unset, or given a failed parse from PhoneUtil.GetCallDateTime, this holds
        /// DateTime.MinValue.
        /// </summary>
        private DateTime callDateTime;
        /// <summary>
        /// 通话时间
        /// </summary>
        public DateTime CallDateTime
        {
            get { return callDateTime; }
            set { callDateTime = value; }
        }

        private int callTimeSpan;
        /// <summary>
        /// 通话时长(秒)
        /// </summary>
        public int CallTimeSpan
        {
            get { return callTimeSpan; }
            set { callTimeSpan = value; }
        }

        private string callNumber;
        /// <summary>
        /// 主叫号码
        /// </summary>
        public string CallNumber
        {
            get { return callNumber; }
            set { callNumber = value; }
        }

        private string calledNumber;
        /// <summary>
        /// 被叫号码
        /// </summary>
        public string CalledNumber
        {
            get { return calledNumber; }
            set { calledNumber = value; }
        }

        private double money;
        /// <summary>
        /// 金额
        /// </summary>
        public double Money
        {
            get { return money; }
            set { money = value; }
        }

        private string callTypeName;
        /// <summary>
        /// 通话类型
        /// </summary>
        public string CallTypeName
        {
            get { return callTypeName; }
            set { callTypeName = value; }
        }

        /// <summary>
        /// Raw bill text kept next to the parsed fields; ToString leaves it out.
        /// </summary>
        private string data;
        /// <summary>
        /// 原始话单数据
        /// </summary>
        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Unlike PhoneBill.ToString there is no ID, and the time is always written with a
        /// four-digit year and two-digit month, day, hour, minute and second.
        /// </summary>
        public override string ToString()
        {
            return "通话时间: " + callDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                + ",时长: " + callTimeSpan.ToString()
                + ",主叫: " + callNumber
                + ",被叫: " + calledNumber
                + ",金额: " + money
                + ",类型: " + callTypeName;
        }
    }

    /// <summary>
    /// 电话交换机(计费软件)接口
    /// </summary>
    public interface IPhone
    {
        /// <summary>
        /// 设置话单管理器
        /// </summary>
        void SetPhoneBillManager(IPhoneBillManager phoneBillManager);

        /// <summary>
        /// 设置延迟时间(分钟)
        /// </summary>
        void SetDelayMinute(int delayMinute);

        /// <summary>
        /// 开启监视器, 读取新话单
        /// </summary>
        void StartMonitor();

        /// <summary>
        /// 设置叫醒时间
        /// </summary>
        void SetRoomAlarmTime(string phoneNo, DateTime alarmTime);

        /// <summary>
        /// 设置房间电话等级
        /// </summary>
        void SetRoomPhoneClass(string phoneNo, int phoneClass);
    }

    /// <summary>
    /// 话单管理器接口
    /// </summary>
    public interface IPhoneBillManager
    {
        /// <summary>
        /// 创建一条话单
        /// </summary>
        void CreatePhoneBill(PhoneBillInfo phoneBillInfo);
    }
}
