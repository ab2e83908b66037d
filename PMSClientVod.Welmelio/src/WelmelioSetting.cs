namespace PMS.Client.Vod
{
    public class WelmelioSetting
    {
        /// <summary>
        /// Path to the Access database file; every connection string in WelmelioVod is built from
        /// it.
        /// </summary>
        private string dataFilePath;
        public string DataFilePath {
            get { return dataFilePath; }
            set { dataFilePath = value; }
        }
    }
}
