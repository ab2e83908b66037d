/*
 * Loads the Unionfriend setting through its manager singleton, or uses a new UnionfriendSetting
 * when none loads. It shows the data source name in an editable text box. OK trims the text,
 * writes it into the same object and stores it. Cancel closes without saving.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PMS.Client.Vod
{
    /// <summary>
    /// Dialog that edits the ODBC data source name and saves it through UnionfriendSettingManager.
    /// </summary>
    public class UnionfriendSettingForm : Form
    {
        private UnionfriendSetting setting;

        public UnionfriendSettingForm()
        {
            InitializeComponent();

            setting = UnionfriendSettingManager.GetInstance().LoadSetting();
            if (setting == null)
            {
                setting = new UnionfriendSetting();
            }

            LoadData();
        }

        private void LoadData()
        {
            dataSourceNameTxt.Text = setting.DataSourceName;
        }

        private void StoreData()
        {
            // Trim removes surrounding spaces, so " VOD " is saved as "VOD", and an all-blank
            // entry is saved as an empty string.
            setting.DataSourceName = dataSourceNameTxt.Text.Trim();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            StoreData();

            // UnionfriendVod reads the setting only in its constructor, so a new DSN applies on the
            // next start.
            UnionfriendSettingManager.GetInstance().StoreSetting(setting);

            MessageBox.Show("设置成功,请重新启动程序,让设置生效!", "信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            this.Close();
        }

        /// <summary>
        /// Closing here skips StoreData, so any text typed into the box is discarded.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dataSourceNameTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataSourceNameTxt);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(336, 62);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // dataSourceNameTxt
            // 
            this.dataSourceNameTxt.Location = new System.Drawing.Point(89, 19);
            this.dataSourceNameTxt.Name = "dataSourceNameTxt";
            this.dataSourceNameTxt.Size = new System.Drawing.Size(232, 21);
            this.dataSourceNameTxt.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ODBC数据源名";
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(273, 88);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "取  消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(192, 88);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 1;
            this.okBtn.Text = "确  定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // UnionfriendSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 123);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnionfriendSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VOD点播系统接口设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private GroupBox groupBox1;
        private TextBox dataSourceNameTxt;
        private Label label1;
        private Button cancelBtn;
        private Button okBtn;
        private IContainer components;
    }
}
