using System;
using PMS.Client;

namespace PMS.Client.Phone.ThreeS
{
    /// <summary>
    /// Persists ThreeSSetting to the file named by GetFileName; the shared instance is created
    /// lazily without locking.
    /// </summary>
    public class ThreeSSettingManager : SettingManager<ThreeSSetting>
    {
        private static ThreeSSettingManager settingManager;

        private ThreeSSettingManager() { }

        public static ThreeSSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new ThreeSSettingManager();
            }
            return settingManager;
        }

        protected override string GetFileName()
        {
            // File name only; where it is stored is decided by SettingManager.
            return "phone_threes_setting.xml";
        }
    }

    public class ThreeSSetting
    {
        /// <summary>
        /// Defaults to reading the monthly Access databases; false switches to the text export.
        /// </summary>
        private bool isUseMdb = true;   //默认为代码Mdb

        /// <summary>
        /// 是否使用Mdb数据库
        /// </summary>
        public bool IsUseMdb
        {
            get { return isUseMdb; }
            set { isUseMdb = value; }
        }

        private string dataFilePath;

        /// <summary>
        /// 拜特电话计费的Txt文件路径
        /// </summary>
        public string DataFilePath
        {
            get { return dataFilePath; }
            set { dataFilePath = value; }
        }

        private string databaseFilePath;

        /// <summary>
        /// 拜特电话计费数据库路径
        /// </summary>
        public string DatabaseFilePath
        {
            get { return databaseFilePath; }
            set { databaseFilePath = value; }
        }

        /// <summary>
        /// 拜特电话计费数据库目录
        /// </summary>
        public string DatabaseFileDir
        {
            get {
                // Requires a path containing a backslash or slash; with none, pos is -1 and Substring
                // throws, and a null path throws as well. For "D:\\bill\\Bill2024-03.mdb" this
                // gives "D:\\bill".
                int pos = databaseFilePath.LastIndexOfAny(new char[] { '\\', '/' });
                return databaseFilePath.Substring(0,pos);
            }
        }

        /// <summary>
        /// Starts at the current time, so a fresh setting processes only today.
        /// </summary>
        private DateTime lastDate = DateTime.Now;

        /// <summary>
        /// 更新最后读取计费包时间
        /// </summary>
        public DateTime LastDate
        {
            get { return lastDate; }
            set { lastDate = value; }
        }
    }
}
