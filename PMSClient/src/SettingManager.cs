/*
 * Saves and loads a settings object of type T as XML, in a file whose name the subclass supplies.
 * The file lives in the ClickOnce data directory when the app is deployed that way, and otherwise
 * in the folder of the executing assembly. LoadSetting and StoreSetting both build the path from
 * GetDir and GetFileName, so those must stay stable for a stored value to be read back. Both
 * methods log and swallow every exception.
 */
using System;
using System.Deployment.Application;
using System.IO;
using System.Xml.Serialization;
using log4net;

namespace PMS.Client
{
	/// <summary>
	/// ISetting‚ÌŠÇ—‚ğs‚¤.
	/// </summary>
	public abstract class SettingManager<T> 
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(SettingManager<T>));

		protected SettingManager() {}

		/// <summary>
		/// ‚»‚ê‚¼‚ê‚Ìİ’è‚Ì¥°«Şª²Ù–¼‚ğ•Ô‚·
		/// </summary>
		/// <returns>¥°«Şª²Ù–¼</returns>
		protected abstract string GetFileName();

		/// <summary>
		/// İ’è‚ğ“Ç‚İ‚İİ’è‚É“n‚·
		/// </summary>
		public virtual T LoadSetting() {
			// Stays as default(T), which is null for reference types, when the file is missing or
			// reading fails.
			T result = default(T);
		    try
		    {
                //“Ç‚İ‚İ
                FileInfo info = new FileInfo(GetDir() + @"\" + GetFileName());
                if (!info.Exists)
                    return result;

                XmlSerializer serializer = new XmlSerializer(typeof(T));

                using (Stream stream = new FileStream(
					GetDir() + @"\" + GetFileName(),
					FileMode.Open,
					FileAccess.Read,
					FileShare.Read))
				{
					result = (T)serializer.Deserialize(stream);
				}
            }
			catch (Exception ex)
			{
				logger.Error("", ex);
			}

            return result;
		}

	    /// <summary>
		/// İ’è‚ğŠi”[‚·‚é
		/// </summary>
		/// <param name="setting">İ’è¥¼°¼Ş</param>
		public virtual void StoreSetting(T setting) 
		{
		    try
		    {
                //‰Á·
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // FileMode.Create replaces any existing file, so each store fully overwrites the
                // previous settings.
                Stream stream = new FileStream(
                    GetDir() + @"\" + GetFileName(),
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.None);

                serializer.Serialize(stream, setting);
                
                stream.Close();
            }
			catch (Exception ex)
			{
				logger.Error("", ex);
			}
		}

		/// <summary>
		/// İ’è‚ÌŠi”[êŠ‚ğæ“¾‚·‚é
		/// </summary>
		/// <returns>İ’è‚ÌŠi”[êŠ</returns>
		protected string GetDir()
		{
			string dir = "";
  
			try
			{
				// CurrentDeployment throws when the app was not launched through ClickOnce, which
				// sends control to the assembly-folder fallback.
				dir = ApplicationDeployment.CurrentDeployment.DataDirectory;
			}
			catch (Exception)
			{
				string assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
				// Cuts at the last directory separator to drop the file name, so C:\App\Client.exe
				// yields C:\App.
				int p = assemblyPath.LastIndexOf(Path.DirectorySeparatorChar);
				dir = assemblyPath.Substring(0, p);
			}

			return dir;
		}
	}
}
