using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Reflection;

using log4net;

using PMS.Client.Manager;
using PMS.Client.Model;

namespace PMS.Client
{
    public partial class MainForm : Form
    {
        private ClientSettingManager settingManager;
        private Setting setting;
        private MessageManager messageManager;

        private static readonly ILog logger = LogManager.GetLogger(typeof(MainForm));

        private Stopwatch stopWatch; //计时器，用于定时重启程序

        public MainForm()
        {
            InitializeComponent();
            
            messageManager = MessageManager.GetInstance();

            settingManager = ClientSettingManager.GetInstance();

            setting = settingManager.LoadSetting();

            if (setting == null)
            {
                setting = new Setting();
                settingManager.StoreSetting(setting);
                this.statusLabel.Text += "-无 ";
            }

            if (!setting.PhoneSetting.IsDisabled)
            {
                PhoneManager.GetInstance().Start();
                PhoneSocketServer.GetInstance().Start();
                PBXSocketServer.GetInstance().Start();
                this.statusLabel.Text += "-电话 ";
            }

            if (!setting.PoliceSetting.IsDisabled)
            {
                PoliceSocketServer.GetInstance().Start();
                this.statusLabel.Text += "-公安 ";
            }

            if (!setting.ComPhoneSetting.IsDisabled)
            {
                ComPhoneManager.GetInstance().Start();
                if (setting.PhoneSetting.IsDisabled) PhoneSocketServer.GetInstance().Start();
                ComPBXSocketServer.GetInstance().Start();
                this.statusLabel.Text += "-串口电话 ";
            }

            if (!setting.VodSetting.IsDisabled)
            {
                VodManager.GetInstance().Start();
                VodControlSocketServer.GetInstance().Start();
                VodBillSocketServer.GetInstance().Start();
                this.statusLabel.Text += "-VOD ";
            }

            if (!setting.IpmsNotifySetting.IsDisabled)
            {
                if (setting.IpmsNotifySetting.EnableNotify)
                {
                    IpmsNotifySocketServer.GetInstance().Start();
                }

                if (setting.IpmsNotifySetting.EnableRequest)
                {
                    IpmsRequestSocketClient.GetInstance().Start();
                }

                this.statusLabel.Text += "-房态外发 ";
            }

            if (setting.IsEnableTimingReboot)
            {
                stopWatch = new Stopwatch();
                stopWatch.Start();
            }

            logger.Info("###############################################");
            logger.Info("############### 程序已经启动 ##################");
            logger.Info("###############################################");
        }

        private bool ValidateUser()
        {
            PasswordForm form = new PasswordForm();
            DialogResult result = form.ShowDialog();
            if (result == DialogResult.Yes)
            {
                return true;
            }
            if(result == DialogResult.No)
            {
                MessageBox.Show("密码错误", "消息", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                return false;
            }
            return false;
        }

        private void optionMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                OptionForm optionForm = new OptionForm();
                optionForm.ShowDialog();
            }
        }

        private void changePasswordMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                ChangePasswordForm changePasswordForm = new ChangePasswordForm();
                changePasswordForm.ShowDialog();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            infoTxt.Clear();
            infoTxt.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " 系统正在运行......" + Environment.NewLine);

            logger.Info("###############################################");
            logger.Info("############### 系统正在运行 ##################");
            logger.Info("###############################################");
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm form = new AboutForm();
            form.ShowDialog();
        }


        private void freePhoneNoMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                FreePhoneForm form = new FreePhoneForm();
                form.ShowDialog();
            }
        }

        private void phoneBillSearchtripMenuItem_Click(object sender, EventArgs e)
        {
            PhoneBillSearchForm form = new PhoneBillSearchForm();
            form.ShowDialog();
        }

        private void updateMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                UpdateForm form = new UpdateForm();
                form.ShowDialog();
            }          
        }

        /// <summary>
        /// 主界面在关闭过程中，关闭所有服务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!setting.IsEnableTimingReboot)  //如果不是定时重启，则弹出密码确认框
            {
                if (!ValidateUser())
                {
                    e.Cancel = true;//禁止退出
                    return;
                }
            }

            #region 关闭所有的服务
            if (!setting.PhoneSetting.IsDisabled)
            {
                if (!PhoneManager.IsNull())
                {
                    PhoneManager.GetInstance().Stop();
                }
                PhoneSocketServer.GetInstance().Stop();
                PBXSocketServer.GetInstance().Stop();
            }

            if (!setting.PoliceSetting.IsDisabled)
            {
                PoliceSocketServer.GetInstance().Stop();
            }

            if (!setting.ComPhoneSetting.IsDisabled)
            {
                if (ComPhoneManager.GetInstance() != null)
                {
                    ComPhoneManager.GetInstance().Stop();
                    ComPBXSocketServer.GetInstance().Stop();
                }
                PhoneSocketServer.GetInstance().Stop();
            }

            if (!setting.VodSetting.IsDisabled)
            {
                if (VodManager.GetInstance() != null)
                {
                    VodManager.GetInstance().Stop();
                }
                VodControlSocketServer.GetInstance().Stop();
                VodBillSocketServer.GetInstance().Stop();
            }

            if (!setting.IpmsNotifySetting.IsDisabled)
            {
                if (!setting.IpmsNotifySetting.IsDisabled)
                {
                    if (setting.IpmsNotifySetting.EnableNotify)
                    {
                        IpmsNotifySocketServer.GetInstance().Stop();
                    }

                    if (setting.IpmsNotifySetting.EnableRequest)
                    {
                        IpmsRequestSocketClient.GetInstance().Stop();
                    }
                }
            }

            if (stopWatch != null)
            {
                stopWatch.Stop();
            }
            #endregion


            logger.Info("###############################################");
            logger.Info("############### 程序正常关闭 ##################");
            logger.Info("###############################################");
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }

        private void clearTimer_Tick(object sender, EventArgs e)
        {
            Thread thread = new Thread(new ThreadStart(Clear));
            thread.Start();
        }

        /// <summary>
        /// 清空过期话单和点播记录
        /// </summary>
        private void Clear()
        {
            //清空过期话单
            PMS.Client.Manager.PhoneBillManager phoneBillManager = new PMS.Client.Manager.PhoneBillManager();
            phoneBillManager.ClearPhoneBill();

            //清空过期点播记录
            PMS.Client.Manager.VodBillManager vodBillManager = new PMS.Client.Manager.VodBillManager();
            vodBillManager.ClearVodBill();
        }

        private void showInfoTimer_Tick(object sender, EventArgs e)
        {
            while (messageManager.HasMoreMessage())
            {
                infoTxt.AppendText(messageManager.GetMessage());
            }
        }

        private void systemCheckTimer_Tick(object sender, EventArgs e)
        {
            if (setting.IsEnableTimingReboot)  //是否存在定时重启任务
            {
                CheckingTimingReboot();
            }
        }
        /// <summary>
        /// 定时重启检测
        /// </summary>
        private void CheckingTimingReboot()
        {
            if (stopWatch.Elapsed.TotalHours >= setting.RebootInterval)  //正好达到定时重启的时间
            {
                if (!PhoneBillManager.ReceivedNewPhoneBillsInAppointedTime(setting.RebootInterval))  //实际上在指定的时间内未接收到话单
                {
                    logger.Info("程序已经 " + setting.RebootInterval + "小时没有接收到话单了，程序即将自动重启……");
                    Application.Exit();
                    Thread.Sleep(10000);
                    Process.Start(Assembly.GetExecutingAssembly().Location);
                }
                else 
                {
                    logger.Info("系统进行话单检测，数据接收正常");
                }
            }
        }

        private void readDataMenuItem_Click(object sender, EventArgs e)
        {
            ReadDataForm readDataForm = new ReadDataForm();
            readDataForm.ShowDialog(); 
        }

        private void historyPhoneBillSearchStripMenuItem_Click(object sender, EventArgs e)
        {
            HistoryPhoneBillSearchForm historyPhoneBillSearchForm = new HistoryPhoneBillSearchForm();
            historyPhoneBillSearchForm.ShowDialog();
        }

        private void phoneRateConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                PhoneRateConfigForm phoneRateConfigForm = new PhoneRateConfigForm();
                phoneRateConfigForm.ShowDialog();
            }
        }

        private void phoneDepartmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                PhoneDepartmentForm form = new PhoneDepartmentForm();
                form.ShowDialog();
            }
        }

        private void enableTimingRebootMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                RestartSettingForm form = new RestartSettingForm();
                form.ShowDialog();
            }
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Visible = true;
            WindowState = FormWindowState.Normal;
            notifyIcon.Visible = false;
        }

        private void HideFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
            notifyIcon.Visible = true;
        }

        private void roomNoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ValidateUser())
            {
                RoomForm form = new RoomForm();
                form.ShowDialog();
            }
        }
    }
}
