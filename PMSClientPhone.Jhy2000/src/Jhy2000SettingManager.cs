/*
 * Lazily created single instance of the setting manager for this switch, whose only own behavior
 * is supplying the file name phone_jhy2000_setting.xml through the GetFileName override.
 */
using PMS.Client;

namespace PMS.Client.Phone.Jhy2000
{
    public class Jhy2000SettingManager : SettingManager<Jhy2000Setting>
    {
        private static Jhy2000SettingManager settingManager;

        private Jhy2000SettingManager()
        {

        }

        public static Jhy2000SettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new Jhy2000SettingManager();
            }
            return settingManager;
        }

        protected override string GetFileName()
        {
            return "phone_jhy2000_setting.xml";
        }
    }
}
