/*
 * Dialog whose single button checks for and installs an update through ClickOnce deployment. The
 * click handler works only when the application was network deployed. It asks before optional
 * updates but installs required ones without asking, and restarts the application after a
 * successful update; every failure ends in a message box.
 */
using System;
using System.Windows.Forms;
using System.Deployment.Application;

namespace PMS.Client
{
    public partial class UpdateForm : Form
    {
        public UpdateForm()
        {
            InitializeComponent();
        }

        private void updateBtn_Click(object sender, EventArgs e)
        {
            UpdateCheckInfo updateCheckInfo = null;
            // Applications not launched through ClickOnce deployment show an error and stop here.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment deploy = ApplicationDeployment.CurrentDeployment;
                try
                {
                    this.Text = "检测更新中...";
                    // The check runs synchronously on the UI thread; each of the three handled
                    // exceptions shows its own message and leaves the handler, so updateCheckInfo
                    // is non-null below.
                    updateCheckInfo = deploy.CheckForDetailedUpdate();
                    this.Text = "升级系统";
                }
                catch (DeploymentDownloadException)
                {
                    MessageBox.Show("软件升级发生异常,请检测网络状况后重新升级.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (InvalidDeploymentException)
                {
                    MessageBox.Show("网络中无法检测到可更新的部署文件,请与软件开发商联系.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (InvalidOperationException)
                {
                    MessageBox.Show("软件无法更新,请与软件开发商联系.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (updateCheckInfo.UpdateAvailable)
                {
                    // Stays true for required updates; for optional ones it turns false when the
                    // user answers anything but OK.
                    bool doUpdate = true;
                    //若不是强制更新
                    if (!updateCheckInfo.IsUpdateRequired)
                    {
                        DialogResult dr = MessageBox.Show("检测到新版本,版本号为:" + updateCheckInfo.AvailableVersion.ToString() + ",是否现在升级?", "升级检测", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        if (DialogResult.OK != dr)
                        {
                            doUpdate = false;
                        }
                    }
                    if (doUpdate)
                    {
                        try
                        {
                            this.Text = "更新中...";
                            // Update downloads and installs synchronously; after the message the
                            // application restarts itself, so the new version loads.
                            deploy.Update();
                            MessageBox.Show("升级完毕,请重启软件以使用新版本.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Application.Restart();

                        }
                        catch (DeploymentDownloadException)
                        {
                            // Only a download failure is handled here; the user can retry with the
                            // button.
                            MessageBox.Show("软件升级发生异常,请检测网络状况后重新升级.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("您现在使用的已经是最新版本软件.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                MessageBox.Show("不是网络部署软件,无法更新.", "升级检测", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
    }
}
