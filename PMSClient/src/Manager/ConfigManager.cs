/*
 * Loads the descriptor of a plug-in client (door lock, police, phone, VOD or iPMS notify) from a
 * config.xml file under the working directory's Client folder. Each public method only builds the
 * path for its kind of client and passes it to GetConfig. GetConfig reads the whole file, parses
 * it as XML, and copies the text of the root's first four child nodes, by position, into a new
 * Config.
 */
using System;
using System.Xml;
using System.IO;
using PMS.Client.Model;
using log4net;

namespace PMS.Client.Manager
{
    /// <summary>
    /// config文件管理器
    /// </summary>
    public class ConfigManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ConfigManager));

        /// <summary>
        /// 获取开锁客户端描述文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>config信息</returns>
        public static Config GetDoorLockConfig(String path)
        {
            // The path starts from Environment.CurrentDirectory, not the executable's folder, so a
            // different working directory changes which file is read; for path "A" this gives
            // <cwd>\Client\DoorLock\A\config.xml.
            String str = Environment.CurrentDirectory + "\\Client\\DoorLock\\" + path + "\\config.xml";
            return GetConfig(str);
        }
        /// <summary>
        /// 获取公安登记客户端描述文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>config信息</returns>
        public static Config GetPoliceConfig(string path)
        {
            String str = Environment.CurrentDirectory + "\\Client\\Police\\" + path + "\\config.xml";
            return GetConfig(str);
        }
        /// <summary>
        /// 获取电话客户端描述文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>config信息</returns>
        public static Config GetPhoneConfig(string path)
        {
            String str = Environment.CurrentDirectory + "\\Client\\Phone\\" + path + "\\config.xml";
            return GetConfig(str);
        }
        /// <summary>
        /// 获取点播客户端描述文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>config信息</returns>
        public static Config GetVodConfig(string path)
        {
            String str = Environment.CurrentDirectory + "\\Client\\Vod\\" + path + "\\config.xml";
            return GetConfig(str);
        }
        /// <summary>
        /// 获取一代PMS接口客户端描述文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>config信息</returns>
        public static Config GetIpmsNotifyConfig(string path)
        {
            String str = Environment.CurrentDirectory + "\\Client\\IpmsNotify\\" + path + "\\config.xml";
            return GetConfig(str);
        }

        private static Config GetConfig(string filePath)
        {
            Stream stream = null;
            StreamReader sr = null;
            // Every read failure is logged and rethrown, so this default is always replaced before
            // parsing and a missing file reaches the caller as an exception, not as an empty
            // Config.
            String content = "<Root></Root>";
            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                sr = new StreamReader(stream);
                content = sr.ReadToEnd();
                stream.Close();
                sr.Close();                
            }
            catch (Exception ex)
            {
                logger.Error( "", ex );
                throw;
            }
            finally
            {
                if ( stream != null )
                    stream.Close();
                if ( sr != null )
                    sr.Close();
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml( content );
            XmlElement root = doc.DocumentElement;
            Config config = new Config();
            // Fields are taken by child position, not by element name: the first four children map
            // to Name, DllName, SettingFormClassName and ClassName in that order. Reordering the
            // elements, or putting a comment node before them, shifts every value, and fewer than
            // four children makes this code fail.
            config.Name = root.ChildNodes[0].InnerText;
            config.DllName = root.ChildNodes[1].InnerText;
            config.SettingFormClassName = root.ChildNodes[2].InnerText;
            config.ClassName = root.ChildNodes[3].InnerText;
            return config;
        }
    }
}
