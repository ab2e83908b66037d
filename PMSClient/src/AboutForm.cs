/*
 * Shows the about dialog; the constructor fills the version label from the running assembly's
 * version, and the OK button closes the form.
 */
using System;
using System.Windows.Forms;

namespace PMS.Client
{
    /// <summary>
    /// 关于：程序名称和版本
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
            versionLabel.Text = "版本: " + typeof(AboutForm).Assembly.GetName().Version.ToString();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
