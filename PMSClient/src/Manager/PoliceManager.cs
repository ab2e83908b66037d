/*
 * Loads the police interface implementation at run time. From the configured area path it gets a
 * DLL name and a class name, loads that assembly from Client\Police\<area path> under the current
 * directory, and creates the class by name. GetInstance creates the single instance on first use.
 */
using System;

using PMS.Client.Model;
using log4net;
using System.Reflection;

namespace PMS.Client.Manager
{
    public class PoliceManager
    {
        #region 字段
        static PoliceManager policeManager;
        ClientSettingManager settingManager;

        Setting setting;
        PoliceSetting policeSetting;

        PMS.Client.Police.IPolice police;
        #endregion

        #region 属性
        public PMS.Client.Police.IPolice Police
        {
            get { return police; }
        }
        #endregion

        #region 构造函数
        private PoliceManager()
        {
            settingManager = ClientSettingManager.GetInstance();
            setting = settingManager.LoadSetting();

            policeSetting = setting.PoliceSetting;

            //获取DllName和ClassName
            Config policeConfig =
                ConfigManager.GetPoliceConfig(policeSetting.AreaPath);

            //拼接程序集路径
            string dllFilePath = System.Environment.CurrentDirectory +
                "\\Client\\Police\\" + policeSetting.AreaPath + "\\" +
                policeConfig.DllName;

            //加载程序集
            Assembly assembly = System.Reflection.Assembly.LoadFrom(dllFilePath);

            // Assembly.CreateInstance returns null when the class name is not found, leaving
            // Police null. A class that does not implement IPolice makes the cast throw
            // InvalidCastException.
            police = (PMS.Client.Police.IPolice)assembly.CreateInstance(policeConfig.ClassName);
        }
        #endregion

        #region 静态方法
        public static PoliceManager GetInstance()
        {
            if (policeManager == null)
            {
                policeManager = new PoliceManager();
            }
            return policeManager;
        }

        /// <summary>
        /// This reports whether the instance exists without creating it, so callers can check
        /// without loading the assembly.
        /// </summary>
        public static bool IsNull()
        {
            if (policeManager == null)
                return true;
            return false;
        }
        #endregion
    }
}
