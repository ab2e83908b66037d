/*
 * Holds the ODBC data source name that UnionfriendVod puts after "DSN=" to connect to the VOD
 * server.
 */
namespace PMS.Client.Vod
{
    public class UnionfriendSetting
    {
        private string dataSourceName;
        public string DataSourceName
        {
            get { return dataSourceName; }
            set { dataSourceName = value; }
        }
    }
}
