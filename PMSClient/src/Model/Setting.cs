/*
 * Root of the system configuration: it owns one PhoneSetting, PoliceSetting, ComPhoneSetting,
 * VodSetting and IpmsNotifySetting each, plus switches for rate config, history bills and timed
 * reboot, the reboot interval and the administrator password. PasswordForm reads Password from the
 * instance that ClientSettingManager loads and compares it with the typed text.
 */
using System;

namespace PMS.Client.Model
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Each nested settings object is created with the instance, so reading a sub-setting needs
        /// no null check unless a setter later assigns null.
        /// </summary>
        private PhoneSetting phoneSetting = new PhoneSetting();
        private PoliceSetting policeSetting = new PoliceSetting();
        private ComPhoneSetting comPhoneSetting = new ComPhoneSetting();
        private VodSetting vodSetting = new VodSetting();
        private IpmsNotifySetting ipmsNotifySetting = new IpmsNotifySetting();
        //是否启用费率配置
        private bool isEnablePhoneRateConfig = false;
        //是否保存历史话单
        private bool isEnableHistoryBill = false;
        //是否定时重启
        private bool isEnableTimingReboot = false;
        //定时重启间隔(小时)
        private int rebootInterval = 24;
        //管理员密码
        private string password = "admin";

        public PhoneSetting PhoneSetting
        {
            get { return phoneSetting; }
            set { phoneSetting = value; }
        }

        public PoliceSetting PoliceSetting
        {
            get { return policeSetting; }
            set { policeSetting = value; }
        }

        public ComPhoneSetting ComPhoneSetting
        {
            get { return comPhoneSetting; }
            set { comPhoneSetting = value; }
        }

        public VodSetting VodSetting
        {
            get { return vodSetting; }
            set { vodSetting = value; }
        }

        public IpmsNotifySetting IpmsNotifySetting
        {
            get { return ipmsNotifySetting; }
            set { ipmsNotifySetting = value; }
        }

        public bool IsEnablePhoneRateConfig
        {
            get { return isEnablePhoneRateConfig; }
            set { isEnablePhoneRateConfig = value; }
        }

        public bool IsEnableHistoryBill
        {
            get { return isEnableHistoryBill; }
            set { isEnableHistoryBill = value; }
        }

        public bool IsEnableTimingReboot
        {
            get { return isEnableTimingReboot; }
            set { isEnableTimingReboot = value; }
        }

        /// <summary>
        /// Hours between timed reboots; there is no range check, and the value is kept even while
        /// IsEnableTimingReboot is false.
        /// </summary>
        public int RebootInterval
        {
            get { return rebootInterval; }
            set { rebootInterval = value; }
        }

        /// <summary>
        /// PasswordForm compares this with the typed text by exact, case-sensitive string equality.
        /// </summary>
        public String Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
