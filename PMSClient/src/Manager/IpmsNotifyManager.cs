/*
 * A process-wide manager, created lazily, that loads the room-status plugin. The stored
 * IpmsNotifyTypePath names a plugin folder under the working directory. ConfigManager supplies the
 * plugin's DllName and ClassName, and the class is created by reflection and exposed as
 * IIpmsNotify. The plugin is chosen only at the first GetInstance, so later setting changes do not
 * load a different one.
 */
using System;

using PMS.Client.Ipms;
using PMS.Client.Model;
using System.Reflection;

namespace PMS.Client.Manager
{
    /// <summary>
    /// 加载第三方PMS房态接口插件(Client\IpmsNotify\路径\config.xml)
    /// </summary>
    public class IpmsNotifyManager
    {
        #region 字段
        static IpmsNotifyManager ipmsNotifyManager;

        IIpmsNotify ipmsNotify;
        #endregion

        #region 属性
        public IIpmsNotify IpmsNotify
        {
            get { return ipmsNotify; }
        }
        #endregion

        #region 构造函数
        private IpmsNotifyManager()
        {
            IpmsNotifySetting ipmsNotifySetting =
                ClientSettingManager.GetInstance().LoadSetting().IpmsNotifySetting;

            //获取DllName和ClassName
            Config config =
                ConfigManager.GetIpmsNotifyConfig(ipmsNotifySetting.IpmsNotifyTypePath);

            //拼接程序集路径
            string dllFilePath = System.Environment.CurrentDirectory +
                "\\Client\\IpmsNotify\\" + ipmsNotifySetting.IpmsNotifyTypePath + "\\" +
                config.DllName;

            //加载程序集
            Assembly assembly = Assembly.LoadFrom(dllFilePath);

            // Assembly.CreateInstance returns null when the type name is not found, so IpmsNotify
            // can be null; a type that does not implement IIpmsNotify makes the cast throw.
            ipmsNotify = (IIpmsNotify)assembly.CreateInstance(config.ClassName);
        }
        #endregion

        #region 静态方法
        public static IpmsNotifyManager GetInstance()
        {
            if (ipmsNotifyManager == null)
            {
                ipmsNotifyManager = new IpmsNotifyManager();
            }
            return ipmsNotifyManager;
        }
        #endregion
    }
}
