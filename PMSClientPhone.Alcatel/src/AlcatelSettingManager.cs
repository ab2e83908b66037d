/*
 * Lazily created single instance of the generic SettingManager for AlcatelSetting. Its only own
 * choice is the file name phone_alcatel_setting.xml; loading and storing come from the base class.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
namespace PMS.Client.Phone.Alcatel
{
    public class AlcatelSettingManager : SettingManager<AlcatelSetting>
    {
        static AlcatelSettingManager settingManager;
        private AlcatelSettingManager()
        {
            
        }

        public static AlcatelSettingManager GetInstance()
        {
            if (settingManager == null)
            {
                settingManager = new AlcatelSettingManager();
            }
            return settingManager;
        }

        protected override string GetFileName()
        {
            return "phone_alcatel_setting.xml";
        }
    }
}
