/*
 * Loads the phone-billing plugin named by the stored PhoneSetting, gives it a new PhoneBillManager
 * and the configured delay, then drives it from a Windows Forms timer. On each tick a worker
 * thread is started, unless the previous one is still alive. The worker calls the plugin's
 * StartMonitor and then has PhoneSocketServer process new phone bills. Stop aborts a worker that
 * is still running.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using PMS.Client.Model;
using PMS.Client.Phone;

namespace PMS.Client.Manager
{
	/// <summary>
	/// 电话计费管理: 载入计费插件, 定时读取话单并发送
	/// </summary>
	public class PhoneManager
	{
		private static PhoneManager phoneManager;
		private ClientSettingManager settingManager;
		private PhoneBillManager phoneBillManager;
		private Setting setting;
		private PhoneSetting phoneSetting;
		private IPhone phone;

		/// <summary>
		/// 插件路径: &lt;cwd&gt;\Client\Phone\PhoneTypePath\DllName, 类为config.xml的ClassName
		/// </summary>
		private PhoneManager() 
		{
			settingManager = ClientSettingManager.GetInstance();
			setting = settingManager.LoadSetting();
			phoneSetting = setting.PhoneSetting;
			Config config = ConfigManager.GetPhoneConfig(phoneSetting.PhoneTypePath);
			string path = System.Environment.CurrentDirectory + "\\Client\\Phone\\" + phoneSetting.PhoneTypePath + "\\" + config.DllName;
			Assembly assembly = Assembly.LoadFrom (path);
			phone = (IPhone)assembly.CreateInstance(config.ClassName);
			phoneBillManager = new PhoneBillManager();
			phone.SetPhoneBillManager(phoneBillManager);
			phone.SetDelayMinute(phoneSetting.DelayMinute);
		}

		public static PhoneManager GetInstance() 
		{
			if(phoneManager == null) 
			{
				phoneManager = new PhoneManager();
			}
			return phoneManager;
		}

		/// <summary>
		/// Lets callers find out whether the plugin has been loaded without causing the load that
		/// GetInstance would start.
		/// </summary>
		public static bool IsNull()
		{
			if(phoneManager == null)
			{
				return true;
			}
			return false;
		}

		public void Start()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			// The setting is in minutes, so 5 gives 5*60*1000 = 300000 ms; the first tick comes
			// one full interval after Start.
			timer.Interval = phoneSetting.Interval*60*1000;
			timer.Enabled = true;
			timer.Tick += new System.EventHandler(timer_Tick);
			timer.Start();
		}

		public void Stop()
		{
			if(thread != null && thread.IsAlive)
			{
				thread.Abort();
			}
		}

		/// <summary>
		/// Synchronized locks on this instance, so two runs of ThreadMethod cannot overlap even if
		/// two worker threads existed.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void ThreadMethod()
		{
			phone.StartMonitor();
			PhoneSocketServer.GetInstance().ProcessNewPhoneBill();
		}

		Thread thread;

		private void timer_Tick(object sender, EventArgs e)
		{
			if(thread == null || !thread.IsAlive) 
			{
				thread = new Thread(new ThreadStart(ThreadMethod));
				thread.Start();
			}
		}

		public IPhone Phone
		{
			get
			{
				return phone;
			}
		}

	}
}
