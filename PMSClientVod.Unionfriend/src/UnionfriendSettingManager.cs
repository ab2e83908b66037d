/*
 * Supplies one shared UnionfriendSetting manager, created on the first GetInstance call, and gives
 * the base SettingManager the XML file name vod_unionfriend_setting.xml from which the setting is
 * loaded.
 */
using PMS.Client.Vod;

namespace PMS.Client.Vod
{
    public class UnionfriendSettingManager : SettingManager<UnionfriendSetting>
    {
        private static UnionfriendSettingManager settingManager;

        private UnionfriendSettingManager()
        {
        }

        public static UnionfriendSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new UnionfriendSettingManager();
            }
            return settingManager;
        }
     
        protected override string GetFileName()
        {
            return "vod_unionfriend_setting.xml";
        }

    }

}
