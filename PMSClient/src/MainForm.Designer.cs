using System.Windows.Forms;
using System;

namespace PMS.Client
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.phoneMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.phoneBillSearchtripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.historyPhoneBillSearchStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.高级ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.phoneRateConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freePhoneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.phoneDepartmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableTimingRebootMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.optionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePasswordMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HideFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.updateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearInfoTimer = new System.Windows.Forms.Timer(this.components);
            this.clearDataTimer = new System.Windows.Forms.Timer(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.statusLabel = new System.Windows.Forms.Label();
            this.infoTxt = new System.Windows.Forms.TextBox();
            this.showInfoTimer = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.systemCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.roomNoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.phoneMenu,
            this.高级ToolStripMenuItem,
            this.toolMenu,
            this.helpMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(887, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // phoneMenu
            // 
            this.phoneMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.phoneBillSearchtripMenuItem,
            this.historyPhoneBillSearchStripMenuItem,
            this.readDataMenuItem});
            this.phoneMenu.Name = "phoneMenu";
            this.phoneMenu.Size = new System.Drawing.Size(59, 20);
            this.phoneMenu.Text = "查询(&S)";
            // 
            // phoneBillSearchtripMenuItem
            // 
            this.phoneBillSearchtripMenuItem.Name = "phoneBillSearchtripMenuItem";
            this.phoneBillSearchtripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.phoneBillSearchtripMenuItem.Text = "话单查询(&P)";
            this.phoneBillSearchtripMenuItem.Click += new System.EventHandler(this.phoneBillSearchtripMenuItem_Click);
            // 
            // historyPhoneBillSearchStripMenuItem
            // 
            this.historyPhoneBillSearchStripMenuItem.Name = "historyPhoneBillSearchStripMenuItem";
            this.historyPhoneBillSearchStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.historyPhoneBillSearchStripMenuItem.Text = "历史话单查询(&H)";
            this.historyPhoneBillSearchStripMenuItem.Click += new System.EventHandler(this.historyPhoneBillSearchStripMenuItem_Click);
            // 
            // readDataMenuItem
            // 
            this.readDataMenuItem.Name = "readDataMenuItem";
            this.readDataMenuItem.Size = new System.Drawing.Size(160, 22);
            this.readDataMenuItem.Text = "读串口数据(&R)";
            this.readDataMenuItem.Click += new System.EventHandler(this.readDataMenuItem_Click);
            // 
            // 高级ToolStripMenuItem
            // 
            this.高级ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.phoneRateConfigToolStripMenuItem,
            this.freePhoneMenuItem,
            this.phoneDepartmentToolStripMenuItem,
            this.enableTimingRebootMenuItem,
            this.roomNoToolStripMenuItem});
            this.高级ToolStripMenuItem.Name = "高级ToolStripMenuItem";
            this.高级ToolStripMenuItem.Size = new System.Drawing.Size(59, 20);
            this.高级ToolStripMenuItem.Text = "高级(A)";
            // 
            // phoneRateConfigToolStripMenuItem
            // 
            this.phoneRateConfigToolStripMenuItem.Name = "phoneRateConfigToolStripMenuItem";
            this.phoneRateConfigToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.phoneRateConfigToolStripMenuItem.Text = "费率配置(&R)";
            this.phoneRateConfigToolStripMenuItem.Click += new System.EventHandler(this.phoneRateConfigToolStripMenuItem_Click);
            // 
            // freePhoneMenuItem
            // 
            this.freePhoneMenuItem.Name = "freePhoneMenuItem";
            this.freePhoneMenuItem.Size = new System.Drawing.Size(152, 22);
            this.freePhoneMenuItem.Text = "免费电话(&F)";
            this.freePhoneMenuItem.Click += new System.EventHandler(this.freePhoneNoMenuItem_Click);
            // 
            // phoneDepartmentToolStripMenuItem
            // 
            this.phoneDepartmentToolStripMenuItem.Name = "phoneDepartmentToolStripMenuItem";
            this.phoneDepartmentToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.phoneDepartmentToolStripMenuItem.Text = "分机号码(&P)";
            this.phoneDepartmentToolStripMenuItem.Click += new System.EventHandler(this.phoneDepartmentToolStripMenuItem_Click);
            // 
            // enableTimingRebootMenuItem
            // 
            this.enableTimingRebootMenuItem.Name = "enableTimingRebootMenuItem";
            this.enableTimingRebootMenuItem.Size = new System.Drawing.Size(152, 22);
            this.enableTimingRebootMenuItem.Text = "定时重启(&T)";
            this.enableTimingRebootMenuItem.Click += new System.EventHandler(this.enableTimingRebootMenuItem_Click);
            // 
            // toolMenu
            // 
            this.toolMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionMenuItem,
            this.changePasswordMenuItem,
            this.HideFormToolStripMenuItem});
            this.toolMenu.Name = "toolMenu";
            this.toolMenu.Size = new System.Drawing.Size(59, 20);
            this.toolMenu.Text = "工具(&T)";
            // 
            // optionMenuItem
            // 
            this.optionMenuItem.Name = "optionMenuItem";
            this.optionMenuItem.Size = new System.Drawing.Size(172, 22);
            this.optionMenuItem.Text = "选项...(&O)";
            this.optionMenuItem.Click += new System.EventHandler(this.optionMenuItem_Click);
            // 
            // changePasswordMenuItem
            // 
            this.changePasswordMenuItem.Name = "changePasswordMenuItem";
            this.changePasswordMenuItem.Size = new System.Drawing.Size(172, 22);
            this.changePasswordMenuItem.Text = "更改管理员密码(&C)";
            this.changePasswordMenuItem.Click += new System.EventHandler(this.changePasswordMenuItem_Click);
            // 
            // HideFormToolStripMenuItem
            // 
            this.HideFormToolStripMenuItem.Name = "HideFormToolStripMenuItem";
            this.HideFormToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.HideFormToolStripMenuItem.Text = "最小化到托盘(&M)";
            this.HideFormToolStripMenuItem.Click += new System.EventHandler(this.HideFormToolStripMenuItem_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateMenuItem,
            this.aboutMenuItem});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(59, 20);
            this.helpMenu.Text = "帮助(&H)";
            // 
            // updateMenuItem
            // 
            this.updateMenuItem.Name = "updateMenuItem";
            this.updateMenuItem.Size = new System.Drawing.Size(112, 22);
            this.updateMenuItem.Text = "升级(&U)";
            this.updateMenuItem.Click += new System.EventHandler(this.updateMenuItem_Click);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Size = new System.Drawing.Size(112, 22);
            this.aboutMenuItem.Text = "关于(&A)";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // clearInfoTimer
            // 
            this.clearInfoTimer.Enabled = true;
            this.clearInfoTimer.Interval = 1800000;
            this.clearInfoTimer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // clearDataTimer
            // 
            this.clearDataTimer.Enabled = true;
            this.clearDataTimer.Interval = 288000000;
            this.clearDataTimer.Tick += new System.EventHandler(this.clearTimer_Tick);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.tabControl1.Location = new System.Drawing.Point(3, 29);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(881, 506);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.statusLabel);
            this.tabPage1.Controls.Add(this.infoTxt);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(873, 481);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "运行信息";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.statusLabel.AutoSize = true;
            this.statusLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.statusLabel.Location = new System.Drawing.Point(15, 462);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(101, 12);
            this.statusLabel.TabIndex = 2;
            this.statusLabel.Text = "正在运行的服务：";
            // 
            // infoTxt
            // 
            this.infoTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoTxt.BackColor = System.Drawing.SystemColors.ControlLight;
            this.infoTxt.ForeColor = System.Drawing.SystemColors.WindowText;
            this.infoTxt.Location = new System.Drawing.Point(18, 18);
            this.infoTxt.Multiline = true;
            this.infoTxt.Name = "infoTxt";
            this.infoTxt.ReadOnly = true;
            this.infoTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.infoTxt.Size = new System.Drawing.Size(834, 440);
            this.infoTxt.TabIndex = 0;
            // 
            // showInfoTimer
            // 
            this.showInfoTimer.Enabled = true;
            this.showInfoTimer.Interval = 1000;
            this.showInfoTimer.Tick += new System.EventHandler(this.showInfoTimer_Tick);
            // 
            // notifyIcon
            // 
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "罗盘iPMS客户端";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // systemCheckTimer
            // 
            this.systemCheckTimer.Enabled = true;
            this.systemCheckTimer.Interval = 300000;
            this.systemCheckTimer.Tick += new System.EventHandler(this.systemCheckTimer_Tick);
            // 
            // roomNoToolStripMenuItem
            // 
            this.roomNoToolStripMenuItem.Name = "roomNoToolStripMenuItem";
            this.roomNoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.roomNoToolStripMenuItem.Text = "房号设置(&L)";
            this.roomNoToolStripMenuItem.Click += new System.EventHandler(this.roomNoToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(887, 536);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "罗盘iPMS客户端";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MenuStrip menuStrip;
        private ToolStripMenuItem helpMenu; // 帮助
        private ToolStripMenuItem toolMenu; // 工具
        private ToolStripMenuItem optionMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private ToolStripMenuItem phoneMenu;
        private Timer clearInfoTimer;
        private ToolStripMenuItem phoneBillSearchtripMenuItem;
        private ToolStripMenuItem updateMenuItem;
        private Timer clearDataTimer;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TextBox infoTxt;
        private Timer showInfoTimer;
        private ToolStripMenuItem changePasswordMenuItem;
        private ToolStripMenuItem historyPhoneBillSearchStripMenuItem;
        private ToolStripMenuItem 高级ToolStripMenuItem;
        private ToolStripMenuItem phoneRateConfigToolStripMenuItem;
        private ToolStripMenuItem phoneDepartmentToolStripMenuItem;
        private ToolStripMenuItem readDataMenuItem;
        private ToolStripMenuItem freePhoneMenuItem;
        private ToolStripMenuItem enableTimingRebootMenuItem;
        private NotifyIcon notifyIcon;
        private ToolStripMenuItem HideFormToolStripMenuItem;
        private Timer systemCheckTimer;
        private Label statusLabel;
        private ToolStripMenuItem roomNoToolStripMenuItem;
    }
}
