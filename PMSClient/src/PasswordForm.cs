/*
 * Asks for the administrator password and reports the outcome only through DialogResult, so the
 * caller decides what to do on Yes, No or Cancel.
 */
using System;
using System.Windows.Forms;
using PMS.Client.Manager;

namespace PMS.Client
{
    /// <summary>
    /// 管理员密码验证：密码正确返回 DialogResult.Yes，错误返回 DialogResult.No，取消或关闭返回 DialogResult.Cancel
    /// </summary>
    public partial class PasswordForm : Form
    {
        public PasswordForm()
        {
            InitializeComponent();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // The password is fetched at click time rather than when the form is built; setting
            // DialogResult closes the form when it is shown modally.
            string password = ClientSettingManager.GetInstance().LoadSetting().Password;
            this.DialogResult = passwordTxt.Text == password ? DialogResult.Yes : DialogResult.No;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
