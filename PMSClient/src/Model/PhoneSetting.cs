/*
 * Holds the phone interface settings: which bill file type and path to read, the read interval and
 * lead time in minutes, the module switch and two port numbers. Every field has an initializer, so
 * a new instance already carries values.
 */
using System;

namespace PMS.Client.Model
{
    /// <summary>
    /// 电话配置
    /// </summary>
    public class PhoneSetting
    {
        //读取的文件类型
        private string phoneTypeName = "Jhy2000";
        //读取的文件路径
        private string phoneTypePath = "Jhy2000";
        //读取的时间间隔(分钟)
        private int interval = 1;
        //提前时间
        private int delayMinute = 1;
        //模块启用
        private bool isDisabled = true;
        //PBX控制端口
        private int pbxPort = 8881;
        //话单发送端口
        private int phoneBillPort = 8880;

        public String PhoneTypeName
        {
            get { return phoneTypeName; }
            set { phoneTypeName = value; }
        }

        public String PhoneTypePath
        {
            get { return phoneTypePath; }
            set { phoneTypePath = value; }
        }

        /// <summary>
        /// Minutes between reads; no range is enforced here, so zero or a negative value is stored
        /// as given.
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        public int DelayMinute
        {
            get { return delayMinute; }
            set { delayMinute = value; }
        }

        /// <summary>
        /// The field initializer makes this true on a new instance.
        /// </summary>
        public bool IsDisabled
        {
            get { return isDisabled; }
            set { isDisabled = value; }
        }

        public int PbxPort
        {
            get { return pbxPort; }
            set { pbxPort = value; }
        }

        public int PhoneBillPort
        {
            get { return phoneBillPort; }
            set { phoneBillPort = value; }
        }
    }
}
