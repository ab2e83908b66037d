/*
 * Edits the timed-restart switch and its interval in hours. The constructor loads the shared
 * Setting and fills both controls. OK copies them back and stores the whole Setting before
 * closing, while Cancel closes without storing.
 */
using System;
using System.Windows.Forms;
using PMS.Client.Manager;
using PMS.Client.Model;

namespace PMS.Client
{
    /// <summary>
    /// 定时重启设置：程序在间隔时间内未收到话单时自动重启（重启程序后生效）
    /// </summary>
    public partial class RestartSettingForm : Form
    {
        private ClientSettingManager settingManager;
        private Setting setting;

        public RestartSettingForm()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance();
            setting = settingManager.LoadSetting();
            isEnableTimingRebootChk.Checked = setting.IsEnableTimingReboot;
            // The number box accepts 1 to 720. Assigning a stored value outside that range throws
            // ArgumentOutOfRangeException.
            rebootIntervalNum.Value = setting.RebootInterval;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            setting.IsEnableTimingReboot = isEnableTimingRebootChk.Checked;
            setting.RebootInterval = (int)rebootIntervalNum.Value;
            settingManager.StoreSetting(setting);
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
