using System;

namespace PMS.Client.Phone.Ipc
{
	public class IpcSetting
	{
		/// <summary>
		/// Defaults to now, so a fresh setting reads only yesterday's and today's files.
		/// </summary>
		private DateTime lastDate = DateTime.Now;
		public DateTime LastDate
		{
			get { return lastDate; }
			set { lastDate = value; }
		}

		/// <summary>
		/// 话单文件(yyyyMMdd_0.acr)目录
		/// </summary>
		private string dataFileDir;
		public string DataFileDir
		{
			get { return dataFileDir; }
			set { dataFileDir = value; }
		}
	}
}
