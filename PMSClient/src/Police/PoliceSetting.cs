namespace PMS.Client.Police
{
    /// <summary>
    /// Stored by PoliceSettingManager under the file name police_setting.xml.
    /// </summary>
    public class PoliceSetting
    {
        private string dataFilePath; //数据文件路径

        private string password; //访问密码

        private string groupFilePath;

        private string username;

        private string userpwd;

        private string lastDateTime;//最后录入时间

        public string DataFilePath { get => dataFilePath; set => dataFilePath = value; }
        /// <summary>
        /// Everything before the last directory separator of DataFilePath, for example "C:\\police\\data.mdb"
        /// gives "C:\\police". Substring throws if the path is null or has no separator.
        /// </summary>
        public string DataFileDir
        {
            get
            {
                int index = dataFilePath.LastIndexOfAny(new char[] { '\\', '/' });             
                return dataFilePath.Substring(0, index);

            }
        }




        public PoliceSetting()
        {
        }

        public string Password { get => password; set => password = value; }
        public string LastDateTime { get => lastDateTime; set => lastDateTime = value; }
        public string GroupFilePath { get => groupFilePath; set => groupFilePath = value; }
        public string Username { get => username; set => username = value; }
        public string Userpwd { get => userpwd; set => userpwd = value; }
    }
}
