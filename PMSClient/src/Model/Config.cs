/*
 * Carries values read from a plugin's config.xml. IpmsNotifyManager and PhoneManager append
 * DllName to the plugin folder path to find the assembly, and pass ClassName to
 * Assembly.CreateInstance as the type name.
 */
using System;

namespace PMS.Client.Model
{
    /// <summary>
    /// 插件描述文件(config.xml)的内容
    /// </summary>
    public class Config
    {
        private string name;
        private string dllName;
        private string settingFormClassName;
        private string className;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String DllName
        {
            get { return dllName; }
            set { dllName = value; }
        }

        public String SettingFormClassName
        {
            get { return settingFormClassName; }
            set { settingFormClassName = value; }
        }

        public String ClassName
        {
            get { return className; }
            set { className = value; }
        }
    }
}
