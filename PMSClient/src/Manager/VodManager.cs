/*
 * A lazily created single instance loads a VOD plug-in at construction. It reads VodTypePath from
 * the client settings, fetches the matching config, and loads DllName from
 * Client\Vod\<VodTypePath> under the current directory. It then creates ClassName as an IVod and
 * gives it a bill manager and the delay setting. Start runs a UI timer, and each tick starts a
 * worker thread that calls the plug-in's StartMonitor and then processes new bills. Stop acts only
 * on the worker thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using PMS.Client.Model;
using PMS.Client.Vod;

namespace PMS.Client.Manager
{
	public class VodManager
	{
		private static VodManager vodManager;
		private ClientSettingManager settingManager;
		private VodBillManager vodBillManager;
		private Setting setting;
		private VodSetting vodSetting;
		private IVod vod;
		
		private VodManager() 
		{
			settingManager = ClientSettingManager.GetInstance();
			setting = settingManager.LoadSetting();
			vodSetting = setting.VodSetting;
			Config config = ConfigManager.GetVodConfig(vodSetting.VodTypePath);
			// The path is built from the current working directory, not from the executable's
			// folder.
			string path = System.Environment.CurrentDirectory + "\\Client\\Vod\\" + vodSetting.VodTypePath + "\\" + config.DllName;
			Assembly assembly = Assembly.LoadFrom (path);
			vod = (IVod)assembly.CreateInstance(config.ClassName);
			vodBillManager = new VodBillManager();
			vod.SetVodBillManager(vodBillManager);
			vod.SetDelayMinute(vodSetting.DelayMinute);
		}

		public static VodManager GetInstance() 
		{
			// The first call builds the instance, loading the assembly; every later call returns
			// that same object.
			if(vodManager == null) 
			{
				vodManager = new VodManager();
			}
			return vodManager;
		}

		public static bool IsNull()
		{
			if(vodManager == null)
			{
				return true;
			}
			return false;
		}

		public void Start()
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			// Interval is in minutes and is converted to milliseconds, so a setting of 5 gives
			// 5*60*1000 = 300000.
			timer.Interval = vodSetting.Interval*60*1000;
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
		/// Synchronized locks on this instance, so two runs of ThreadMethod cannot overlap.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void ThreadMethod()
		{
			vod.StartMonitor();
			VodBillSocketServer.GetInstance().ProcessNewVodBill();
		}

		Thread thread;

		private void timer_Tick(object sender, EventArgs e)
		{
			// A new worker starts only when none exists or the last one has finished; ticks that
			// arrive during a run are skipped.
			if(thread == null) 
			{
				thread = new Thread(new ThreadStart(ThreadMethod));
				thread.Start();
			} 
			else 
			{
				if(!thread.IsAlive)
				{
					thread = new Thread(new ThreadStart(ThreadMethod));
					thread.Start();
				}
			}
		}

		public IVod Vod
		{
			get
			{
				return vod;
			}
		}

	}
}
