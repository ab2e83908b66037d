/*
 * Gives one shared settings manager for this phone type, reusing SettingManager's load and store
 * logic under its own XML file name.
 */
namespace PMS.Client.Phone.Zenrotia
{
    public class ZenrotiaSettingManager : SettingManager<ZenrotiaSetting>
    {
        private static ZenrotiaSettingManager settingManager;

        private ZenrotiaSettingManager()
        {
        }

        public static ZenrotiaSettingManager GetInstance()
        {
            // Created on the first call and reused on every later call.
            if (settingManager == null)
            {
                settingManager = new ZenrotiaSettingManager();
            }
            return settingManager;
        }

        protected override string GetFileName()
        {
            return "phone_zenrotia_setting.xml";
        }
    }
}
