/*
 * Dialog for choosing the two Access files that SwsrvPhone reads: the call-record file and the
 * file that maps address ids to phone numbers. It loads the stored setting, or a new one when none
 * is stored, and shows the paths in read-only text boxes. The paths can therefore only be changed
 * through the browse buttons. OK copies the paths into the setting, stores it through
 * SwsrvSettingManager and closes the form. Cancel closes without storing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PMS.Client.Phone.Swsrv
{
    public class SwsrvSettingForm : Form
    {
        private SwsrvSetting setting;

        public SwsrvSettingForm()
        {
            InitializeComponent();

            // A missing setting is replaced by a new one whose LastDate is the current time.
            setting = SwsrvSettingManager.GetInstance().LoadSetting();
            if (setting == null)
            {
                setting = new SwsrvSetting();
            }

            LoadData();            
        }

        private void LoadData()
        {
            dataFilePathTxt.Text = setting.DataFilePath;
            databaseFilePathTxt.Text = setting.DatabaseFilePath;
        }

        private bool ValidateData()
        {
            return true;
        }

        private void StoreData()
        {
            // Only the paths are copied, so the LastDate that was loaded is stored back unchanged
            // and reading progress is kept.
            setting.DataFilePath = dataFilePathTxt.Text;
            setting.DatabaseFilePath = databaseFilePathTxt.Text;
        }

        private void dataFileSelectBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "Access数据库文件(*.mdb)|*.mdb|所有文件(*.*)|*.*||";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                dataFilePathTxt.Text = openFileDialog.FileName;
            }
        }

        private void databaseFileSelectBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "Access数据库文件(*.mdb)|*.mdb|所有文件(*.*)|*.*||";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                databaseFilePathTxt.Text = openFileDialog.FileName;
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ValidateData())
            {
                StoreData();

                // A running SwsrvPhone loaded its setting in its constructor, which is why the
                // message asks for a restart before the new paths take effect.
                SwsrvSettingManager.GetInstance().StoreSetting(setting);

                MessageBox.Show("设置成功,请重新启动程序,让设置生效!", "信息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                this.Close();
            }
        }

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
            this.dataFilePathTxt = new System.Windows.Forms.TextBox();
            this.databaseFilePathTxt = new System.Windows.Forms.TextBox();
            this.databaseFileSelectBtn = new System.Windows.Forms.Button();
            this.dataFileSelectBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataFilePathTxt);
            this.groupBox1.Controls.Add(this.databaseFilePathTxt);
            this.groupBox1.Controls.Add(this.databaseFileSelectBtn);
            this.groupBox1.Controls.Add(this.dataFileSelectBtn);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(336, 96);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // dataFilePathTxt
            // 
            this.dataFilePathTxt.Location = new System.Drawing.Point(89, 19);
            this.dataFilePathTxt.Name = "dataFilePathTxt";
            this.dataFilePathTxt.ReadOnly = true;
            this.dataFilePathTxt.Size = new System.Drawing.Size(187, 21);
            this.dataFilePathTxt.TabIndex = 5;
            // 
            // databaseFilePathTxt
            // 
            this.databaseFilePathTxt.Location = new System.Drawing.Point(89, 53);
            this.databaseFilePathTxt.Name = "databaseFilePathTxt";
            this.databaseFilePathTxt.ReadOnly = true;
            this.databaseFilePathTxt.Size = new System.Drawing.Size(187, 21);
            this.databaseFilePathTxt.TabIndex = 4;
            // 
            // databaseFileSelectBtn
            // 
            this.databaseFileSelectBtn.Location = new System.Drawing.Point(282, 53);
            this.databaseFileSelectBtn.Name = "databaseFileSelectBtn";
            this.databaseFileSelectBtn.Size = new System.Drawing.Size(39, 23);
            this.databaseFileSelectBtn.TabIndex = 3;
            this.databaseFileSelectBtn.Text = "选择";
            this.databaseFileSelectBtn.UseVisualStyleBackColor = true;
            this.databaseFileSelectBtn.Click += new System.EventHandler(this.databaseFileSelectBtn_Click);
            // 
            // dataFileSelectBtn
            // 
            this.dataFileSelectBtn.Location = new System.Drawing.Point(282, 17);
            this.dataFileSelectBtn.Name = "dataFileSelectBtn";
            this.dataFileSelectBtn.Size = new System.Drawing.Size(39, 23);
            this.dataFileSelectBtn.TabIndex = 2;
            this.dataFileSelectBtn.Text = "选择";
            this.dataFileSelectBtn.UseVisualStyleBackColor = true;
            this.dataFileSelectBtn.Click += new System.EventHandler(this.dataFileSelectBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "软件数据文件";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "话单数据文件";
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(273, 122);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "取  消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(192, 122);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 2;
            this.okBtn.Text = "确  定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // OavipSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 157);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OavipSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "示例电话计费软件接口设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private GroupBox groupBox1;
        private TextBox dataFilePathTxt;
        private TextBox databaseFilePathTxt;
        private Button databaseFileSelectBtn;
        private Button dataFileSelectBtn;
        private Label label2;
        private Label label1;
        private Button cancelBtn;
        private Button okBtn;
        private IContainer components;
    }
}
