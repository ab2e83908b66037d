/*
 * Gives the IPC phone-billing interface one shared settings manager, built on the first
 * GetInstance call, with its file name from GetFileName.
 */
namespace PMS.Client.Phone.Ipc
{
	public class IpcSettingManager : SettingManager<IpcSetting>
	{
		private static IpcSettingManager settingManager;

		private IpcSettingManager()
		{
		}

		public static IpcSettingManager GetInstance()
		{
			if (settingManager == null)
			{
				settingManager = new IpcSettingManager();
			}
			return settingManager;
		}

		protected override string GetFileName()
		{
			return "phone_ipc_setting.xml";
		}
	}
}
