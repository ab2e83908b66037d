/*
 * Holds the plug-in's configuration: the PBX address and port, the per-character send delay, the
 * call-record file path and the last day read. AlcatelSettingManager loads and stores it.
 */
using System;
using System.Windows.Forms;

namespace PMS.Client.Phone.Alcatel
{ 
    public class AlcatelSetting
    {
        String dataFilePath;
        string pbxIp;
        int pbxPort;
        /// <summary>
        /// Milliseconds slept after each character sent to the PBX.
        /// </summary>
        int sendDelay = 25;
        public AlcatelSetting()
        {
        }
        public int SendDelay
        {
            get { return sendDelay; }
            set { sendDelay = value; }
        }

        public int PbxPort
        {
            get { return pbxPort; }
            set { pbxPort = value; }
        }

        public string PbxIp
        {
            get { return pbxIp; }
            set { pbxIp = value; }
        }

        public string DataFilePath
        {
            get { return dataFilePath; }
            set { dataFilePath = value; }
        }

        //用于检查数据的起始时间
        DateTime lastDateTime = DateTime.Now;


        /// <summary>
        /// A new instance starts at the current time, so monitoring from it covers only today.
        /// </summary>
        public DateTime LastDateTime
        {
            get { return lastDateTime; }
            set { lastDateTime = value; }
        }

   
        /// <summary>
        /// Everything before the last backslash or slash in DataFilePath. The path must contain one,
        /// or Substring throws.
        /// </summary>
        public string DataFileDir
        {
            get
            {
                // For C:\pbx\bill.dbf this gives C:\pbx.
                int index = dataFilePath.LastIndexOfAny(new char[] { '\\', '/' });
                return dataFilePath.Substring(0,index);
            }
        }
    }


   
}
