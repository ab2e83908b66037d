/*
 * Changes the stored admin password: on OK it loads the setting, rejects a wrong old password,
 * rejects mismatched new entries, then stores the setting and closes.
 */
using System;
using System.Windows.Forms;
using PMS.Client.Manager;
using PMS.Client.Model;

namespace PMS.Client
{
    /// <summary>
    /// 更改管理员密码
    /// </summary>
    public partial class ChangePasswordForm : Form
    {
        private ClientSettingManager settingManager;

        public ChangePasswordForm()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // The setting is loaded on each click, not once at construction.
            Setting setting = settingManager.LoadSetting();
            if (oldPasswordTxt.Text != setting.Password)
            {
                MessageBox.Show("原密码错误", "消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only equality is checked, so two empty boxes pass and set an empty password.
            if (newPasswordTxt.Text != repeatPasswordTxt.Text)
            {
                MessageBox.Show("两次输入的新密码不一致", "消息", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The loaded setting object is reused, so its other values are stored back as they
            // were loaded.
            setting.Password = newPasswordTxt.Text;
            settingManager.StoreSetting(setting);
            MessageBox.Show("密码修改成功", "消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
