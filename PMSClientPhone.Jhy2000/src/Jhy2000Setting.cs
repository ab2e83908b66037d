using System;

namespace PMS.Client.Phone.Jhy2000
{
    public class Jhy2000Setting
    {
        private String dataFilePath;
        /// <summary>
        /// 获取或设置数据文件路径
        /// </summary>
        public String DataFilePath
        {
            get { return dataFilePath; }
            set { dataFilePath = value; }
        }

        public String DataFileDir
        {
            get
            {
                // Everything before the last backslash or slash; with neither in the path the index
                // is -1 and Substring throws.
                int idx = dataFilePath.LastIndexOfAny(new char[] { '\\', '/' });
                return dataFilePath.Substring(0, idx);
            }
        }

        /// <summary>
        /// Defaults to now, so without a stored date monitoring starts from today.
        /// </summary>
        private DateTime lastDate = DateTime.Now;
        public DateTime LastDate
        {
            get { return lastDate; }
            set { lastDate = value; }
        }
    }
}
