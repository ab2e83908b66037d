
/*
 * Police settings manager that callers reach only through GetInstance, because the constructor is
 * private. The first call creates the instance, later calls return the same object, and
 * GetFileName returns "police_setting.xml".
 */
namespace PMS.Client.Police
{
    public class PoliceSettingManager : SettingManager<PoliceSetting>
    {
        private static PoliceSettingManager settingManager;

        private PoliceSettingManager() { }

        public static PoliceSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new PoliceSettingManager();
            }
            return settingManager;
        }

        override protected string GetFileName()
        {
            return "police_setting.xml";
        }

    }
}
