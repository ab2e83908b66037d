/*
 * Gives the Huawei phone-billing interface one shared settings manager. It is created on the first
 * GetInstance call and reused after that, and GetFileName gives its XML file name.
 */
namespace PMS.Client.Phone.Huawei
{
    public class HuaweiSettingManager : SettingManager<HuaweiSetting>
    {
        private static HuaweiSettingManager settingManager;

        private HuaweiSettingManager()
        {
        }

        public static HuaweiSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new HuaweiSettingManager();
            }
            return settingManager;
        }

        protected override string GetFileName()
        {
            return "phone_huawei_setting.xml";
        }
    }
}
