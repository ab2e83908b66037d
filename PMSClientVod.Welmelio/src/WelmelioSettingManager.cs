/*
 * Keeps a single WelmelioSettingManager, created on the first GetInstance call, and gives the
 * inherited SettingManager logic its file name. WelmelioVod gets its database path through this
 * instance when it is constructed.
 */
namespace PMS.Client.Vod
{
    /// <summary>
    /// Loads and saves WelmelioSetting from vod_welmelio_setting.xml.
    /// </summary>
    public class WelmelioSettingManager : SettingManager<WelmelioSetting>
    {
        private static WelmelioSettingManager settingManager;

        private WelmelioSettingManager()
        {
        }

        public static WelmelioSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new WelmelioSettingManager();
            }

            return settingManager;
        }

        protected override string GetFileName()
        {
            return "vod_welmelio_setting.xml";
        }
    }
}
