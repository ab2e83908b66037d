/*
 * Keeps the client Setting as XML in a main file and a backup copy under GetDir(), and hands out
 * one shared manager through GetInstance. LoadSetting tries the main file, then the backup, which
 * it also copies back over the main file. Failing both, it falls back to a new default Setting
 * that StoreSetting writes to both files. Errors are logged rather than thrown.
 */
using PMS.Client.Model;
using System;
using System.IO;
using System.Xml.Serialization;
using log4net;


namespace PMS.Client.Manager
{
    public class ClientSettingManager : SettingManager<Setting>
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ClientSettingManager));

        private static ClientSettingManager settingManager;

        /**
         * 私有构造
         */
        private ClientSettingManager()
        {
        }

        /**
         * @return 配置管理工具实例
         */
        public static ClientSettingManager GetInstance()
        {
            // The instance is created on the first call and reused afterwards.
            if (settingManager == null)
            {
                settingManager = new ClientSettingManager();
            }
            return settingManager;
        }

        /// <summary>
        /// 加载系统配置
        /// </summary>
        public override Setting LoadSetting()
        {
            Setting setting = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Setting));

                //配置文件存在，读取配置文件中的系统设置
                FileInfo fileInfo = new FileInfo(GetDir() + "\\" + GetFileName());
                // A missing main file skips straight to the backup check with setting still null.
                if (fileInfo.Exists)
                {
                    try
                    {
                        using (Stream stream = new FileStream(GetDir() + "\\" + GetFileName(), FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // If deserializing throws, the catch leaves setting null, which sends
                            // the code on to the backup.
                            setting = (Setting)serializer.Deserialize(stream);
                        }
                    }
                    catch (Exception e)
                    {
                        //配置文件损坏或无法读取，Setting为空，下面从备份文件恢复
                        logger.Error(e);
                    }
                }

                //若配置文件不存在，则加载默认配置并保存成配置文件，以便下次读取使用；
                //若配置文件存在但Setting为空，则初始化Setting，并重写配置文件
                if (setting == null)
                {
                    //检测备份文件是否存在，若存在，则恢复备份文件
                    fileInfo = new FileInfo(GetDir() + "\\" + GetFileNameBak());
                    if (fileInfo.Exists)
                    {
                        using (Stream stream = new FileStream(GetDir() + "\\" + GetFileNameBak(), FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // A backup that loads is written back over the main file by
                            // RestoreSetting, so the next load reads the main file again; if the
                            // backup itself fails to deserialize, the outer catch logs it and the
                            // method returns null.
                            setting = (Setting)serializer.Deserialize(stream);
                        }

                        //恢复备份文件内容
                        RestoreSetting(setting);
                        logger.Info("配置文件丢失，已自动从备份文件中恢复");
                    }
                }

                // Reached when neither file gave a Setting; the default is stored in both files so
                // later loads find it.
                if (setting == null)
                {
                    setting = new Setting();
                    StoreSetting(setting);
                }

            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return setting;
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="setting"></param>
        public override void StoreSetting(Setting setting)
        {
            try
            {
                //保存标准用户信息配置
                XmlSerializer serializer = new XmlSerializer(typeof(Setting));
                // FileMode.Create replaces any existing file; the main file is written before the
                // backup, so an exception on the main file leaves the backup untouched.
                Stream stream = new FileStream(GetDir() + "\\" + GetFileName(), FileMode.Create, FileAccess.Write, FileShare.None);
                serializer.Serialize(stream, setting);
                stream.Close();

                //同时保存一份备用配置
                stream = new FileStream(GetDir() + "\\" + GetFileNameBak(), FileMode.Create, FileAccess.Write, FileShare.None);
                serializer.Serialize(stream, setting);
                stream.Close();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// 从备份文件恢复主配置文件
        /// </summary>
        /// <param name="setting"></param>
        private void RestoreSetting(Setting setting)
        {
            try
            {
                //保存标准用户信息配置
                XmlSerializer serializer = new XmlSerializer(typeof(Setting));
                // Only the main file is rewritten; the backup it came from is left as it is.
                Stream stream = new FileStream(GetDir() + "\\" + GetFileName(), FileMode.Create, FileAccess.Write, FileShare.None);
                serializer.Serialize(stream, setting);
                stream.Close();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// 配置文件名
        /// </summary>
        protected override String GetFileName()
        {
            // Both names are joined to GetDir() with a backslash, so the two files share one
            // directory.
            return "client_setting.cfg";
        }

        /// <summary>
        /// 配置文件备份名
        /// </summary>
        protected String GetFileNameBak()
        {
            return "client_setting.bak";
        }

        
    }

    
}
