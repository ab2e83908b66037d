/*
 * Holds the path of the call-record file, the path of the file that maps address ids to numbers,
 * and the last date read. SwsrvSettingManager stores these, the settings form edits the paths, and
 * SwsrvPhone moves LastDate forward.
 */
using System;

namespace PMS.Client.Phone.Swsrv
{
    public class SwsrvSetting
    {
        public SwsrvSetting()
        {
        }
        private string dataFilePath;

        public string DataFilePath
        {
            get { return dataFilePath; }
            set { dataFilePath = value; }
        }
        private string databaseFilePath;

        public string DatabaseFilePath
        {
            get { return databaseFilePath; }
            set { databaseFilePath = value; }
        }
        /// <summary>
        /// A new setting starts at the current time, so the first read begins with today.
        /// </summary>
        private DateTime lastDate = DateTime.Now;

        public DateTime LastDate
        {
            get { return lastDate; }
            set { lastDate = value; }
        }
    }
}
