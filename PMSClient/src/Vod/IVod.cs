/*
 * Holds on-demand viewing bills and declares the contracts for the service that produces them.
 * VodBill is a mutable record with a room number, start time, duration, amount, note and sent
 * flag, and it renders these as a readable line. IVod opens and closes the service per room,
 * starts monitoring, and accepts a bill manager and a delay in minutes. IVodBillManager takes
 * VodBill objects through CreateVodBill.
 */
using System;

namespace PMS.Client.Vod
{
    /// <summary>
    /// 代表一个点播客账单
    /// </summary>
    public class VodBill
    {
        private string id;
        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private string roomNo;
        /// <summary>
        /// 房间号
        /// </summary>
        public string RoomNo
        {
            get { return roomNo; }
            set { roomNo = value; }
        }

        private DateTime startDateTime;
        /// <summary>
        /// 点播时间
        /// </summary>
        public DateTime StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; }
        }

        /// <summary>
        /// Inside this class the name TimeSpan refers to this int property, so the System.TimeSpan
        /// type would need its full name here; no unit is given for the value.
        /// </summary>
        private int timeSpan;
        /// <summary>
        /// 点播时长
        /// </summary>
        public int TimeSpan
        {
            get { return timeSpan; }
            set { timeSpan = value; }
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

        private string note;
        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        private bool isSended;
        /// <summary>
        /// 是否已发送
        /// </summary>
        public bool IsSended
        {
            get { return isSended; }
            set { isSended = value; }
        }


        /// <summary>
        /// Leaves out ID and IsSended. A null roomNo or note appears as empty text, the time uses a
        /// 24-hour pattern, and money uses default double formatting, so 12.5 prints as "12.5".
        /// </summary>
        public override string ToString()
        {
            return "房间号: " + roomNo
                + ",观看时间: " + startDateTime.ToString("yyyy-MM-dd HH:mm:ss")
                + ",时长: " + timeSpan.ToString()
                + ",金额: " + money
                + ",备注: " + note;
        }
    }

    /// <summary>
    /// 点播客相关接口
    /// </summary>
    public interface IVod
    {
        /// <summary>
        /// 打开点播客
        /// </summary>
        bool Open(string roomNo, int level, string guestNames, int genderId, DateTime checkInTime, DateTime checkOutTime, out string errorInfo);

        /// <summary>
        /// 断电点播客
        /// </summary>
        bool Close(string roomNo, out string errorInfo);

        /// <summary>
        /// 开启监视器
        /// </summary>
        void StartMonitor();

        /// <summary>
        /// Supplies the bill manager that receives created bills.
        /// </summary>
        void SetVodBillManager(IVodBillManager vodBillManager);
        void SetDelayMinute(int delayMinute);
    }

    /// <summary>
    /// Receives each VodBill to be recorded.
    /// </summary>
    public interface IVodBillManager
    {
        /// <summary>
        /// 创建一个点播账单
        /// </summary>
        void CreateVodBill(VodBill vodBill);
    }
}
