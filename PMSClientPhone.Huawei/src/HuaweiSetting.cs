using System;

namespace PMS.Client.Phone.Huawei
{
    public class HuaweiSetting
    {
        /// <summary>
        /// Defaults to now, so a fresh setting reads only yesterday's and today's files.
        /// </summary>
        private DateTime lastDate = DateTime.Now;
        public DateTime LastDate
        {
            get { return lastDate; }
            set { lastDate = value; }
        }

        /// <summary>
        /// 话单文件(yyyyMMdd.bil)目录
        /// </summary>
        private string dataFileDir;
        public string DataFileDir
        {
            get { return dataFileDir; }
            set { dataFileDir = value; }
        }

        /// <summary>
        /// 叫醒(JIAOXING.LIB)与电话权限(DHQX.LIB)文件目录
        /// </summary>
        private string recordFileDir;
        public string RecordFileDir
        {
            get { return recordFileDir; }
            set { recordFileDir = value; }
        }

        /// <summary>
        /// 酒店软件数据库(长短号对照表)路径
        /// </summary>
        private string hwhotelFilePath;
        public string HwhotelFilePath
        {
            get { return hwhotelFilePath; }
            set { hwhotelFilePath = value; }
        }
    }
}
