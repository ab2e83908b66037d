/*
 * Holds the database file path and the last processed day, which ZenrotiaSettingManager loads and
 * stores for ZenrotiaPhone.
 */
using System;
using PMS.Client;

namespace PMS.Client.Phone.Zenrotia
{
    public class ZenrotiaSetting
    {
        private string dataFilePath;
        public string DataFilePath
        {
            get { return dataFilePath; }
            set { dataFilePath = value; }
        }

        private DateTime lastDate = DateTime.Now;
        public DateTime LastDate
        {
            get { return lastDate; }
            set { lastDate = value; }
        }
    }
}
