/*
 * Single shared manager that loads and stores SwsrvSetting through the SettingManager base, using
 * the file name phone_swsrv_setting.xml.
 */
using System.Xml.Serialization;
using PMS.Client;

namespace PMS.Client.Phone.Swsrv
{
    public class SwsrvSettingManager : SettingManager<SwsrvSetting>
    {
        private SwsrvSettingManager()
        {
        }

        /// <summary>
        /// Created on the first call, then the same instance is returned to SwsrvPhone and the
        /// settings form.
        /// </summary>
        public static SwsrvSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new SwsrvSettingManager();
            }

            return settingManager;
        }

        protected override string GetFileName()
        {
            return "phone_swsrv_setting.xml";
        }

        private static SwsrvSettingManager settingManager;
    }
}
