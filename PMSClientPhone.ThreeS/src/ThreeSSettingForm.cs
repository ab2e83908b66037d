/*
 * Dialog for the ThreeS interface that edits four values: a flag for using the Mdb database, a
 * text bill file, an Access billing database and a start read date. The constructor builds the
 * controls and loads the saved setting through the ThreeSSettingManager singleton. If nothing
 * loads, it uses a new ThreeSSetting. It then fills the controls. OK copies all four values back
 * into that object and stores it. Cancel closes and leaves the stored setting untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PMS.Client.Phone.ThreeS
{
    /// <summary>
    /// 设置是否使用Mdb数据库、Txt话单文件、数据库文件(其所在目录放每月的Bill数据库)和读取起始日期, 通过ThreeSSettingManager保存
    /// </summary>
    public class ThreeSSettingForm : Form
    {
        private ThreeSSetting setting;

        public ThreeSSettingForm()
        {
            InitializeComponent();

            setting = ThreeSSettingManager.GetInstance().LoadSetting();
            // No saved setting yields null, so a default object is edited instead and is written
            // only on OK.
            if (setting == null)
            {
                setting = new ThreeSSetting();
            }

            // Must come after InitializeComponent, since LoadData fills the controls created
            // there.
            LoadData();
        }

        private void LoadData()
        {
            isUseMdbChk.Checked = setting.IsUseMdb;
            dataFilePathTxt.Text = setting.DataFilePath;
            databaseFilePathTxt.Text = setting.DatabaseFilePath;
            lastDatePicker.Value = setting.LastDate;
        }

        private bool ValidateData()
        {
            return true;
        }

        private void StoreData()
        {
            // Both paths are saved whatever the checkbox says, so turning the flag on or off later
            // keeps the other path.
            setting.IsUseMdb = isUseMdbChk.Checked;
            setting.DataFilePath = dataFilePathTxt.Text;
            setting.DatabaseFilePath = databaseFilePathTxt.Text;
            // .Date keeps only the day part; 2:30 PM on a chosen day is stored as midnight of that
            // day.
            setting.LastDate = lastDatePicker.Value.Date;
        }

        private void dataFileSelectBtn_Click(object sender, EventArgs e)
        {
            // Both path boxes are read-only, so the two file dialogs are the only way to set them;
            // this one lists .txt bill files first.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "话单文件(*.txt)|*.txt|所有文件(*.*)|*.*||";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                dataFilePathTxt.Text = openFileDialog.FileName;
            }
        }

        private void databaseFileSelectBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.RestoreDirectory = true;
            // Same pattern as the text-file picker, but the filter offers .mdb Access files;
            // cancelling keeps the current path.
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

                ThreeSSettingManager.GetInstance().StoreSetting(setting);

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
            this.isUseMdbChk = new System.Windows.Forms.CheckBox();
            this.dataFilePathTxt = new System.Windows.Forms.TextBox();
            this.databaseFilePathTxt = new System.Windows.Forms.TextBox();
            this.lastDatePicker = new System.Windows.Forms.DateTimePicker();
            this.dataFileSelectBtn = new System.Windows.Forms.Button();
            this.databaseFileSelectBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.isUseMdbChk);
            this.groupBox1.Controls.Add(this.dataFilePathTxt);
            this.groupBox1.Controls.Add(this.databaseFilePathTxt);
            this.groupBox1.Controls.Add(this.lastDatePicker);
            this.groupBox1.Controls.Add(this.dataFileSelectBtn);
            this.groupBox1.Controls.Add(this.databaseFileSelectBtn);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(336, 164);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // isUseMdbChk
            // 
            this.isUseMdbChk.AutoSize = true;
            this.isUseMdbChk.Location = new System.Drawing.Point(8, 20);
            this.isUseMdbChk.Name = "isUseMdbChk";
            this.isUseMdbChk.Size = new System.Drawing.Size(108, 16);
            this.isUseMdbChk.TabIndex = 0;
            this.isUseMdbChk.Text = "使用Mdb数据库";
            this.isUseMdbChk.UseVisualStyleBackColor = true;
            // 
            // dataFilePathTxt
            // 
            this.dataFilePathTxt.Location = new System.Drawing.Point(89, 53);
            this.dataFilePathTxt.Name = "dataFilePathTxt";
            this.dataFilePathTxt.ReadOnly = true;
            this.dataFilePathTxt.Size = new System.Drawing.Size(187, 21);
            this.dataFilePathTxt.TabIndex = 1;
            // 
            // dataFileSelectBtn
            // 
            this.dataFileSelectBtn.Location = new System.Drawing.Point(282, 51);
            this.dataFileSelectBtn.Name = "dataFileSelectBtn";
            this.dataFileSelectBtn.Size = new System.Drawing.Size(39, 23);
            this.dataFileSelectBtn.TabIndex = 2;
            this.dataFileSelectBtn.Text = "选择";
            this.dataFileSelectBtn.UseVisualStyleBackColor = true;
            this.dataFileSelectBtn.Click += new System.EventHandler(this.dataFileSelectBtn_Click);
            // 
            // databaseFilePathTxt
            // 
            this.databaseFilePathTxt.Location = new System.Drawing.Point(89, 87);
            this.databaseFilePathTxt.Name = "databaseFilePathTxt";
            this.databaseFilePathTxt.ReadOnly = true;
            this.databaseFilePathTxt.Size = new System.Drawing.Size(187, 21);
            this.databaseFilePathTxt.TabIndex = 3;
            // 
            // databaseFileSelectBtn
            // 
            this.databaseFileSelectBtn.Location = new System.Drawing.Point(282, 85);
            this.databaseFileSelectBtn.Name = "databaseFileSelectBtn";
            this.databaseFileSelectBtn.Size = new System.Drawing.Size(39, 23);
            this.databaseFileSelectBtn.TabIndex = 4;
            this.databaseFileSelectBtn.Text = "选择";
            this.databaseFileSelectBtn.UseVisualStyleBackColor = true;
            this.databaseFileSelectBtn.Click += new System.EventHandler(this.databaseFileSelectBtn_Click);
            // 
            // lastDatePicker
            // 
            this.lastDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.lastDatePicker.Location = new System.Drawing.Point(89, 121);
            this.lastDatePicker.Name = "lastDatePicker";
            this.lastDatePicker.Size = new System.Drawing.Size(187, 21);
            this.lastDatePicker.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "Txt话单文件";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "计费数据库";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "起始读取日期";
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(273, 190);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "取  消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(192, 190);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 2;
            this.okBtn.Text = "确  定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // ThreeSSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 225);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThreeSSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ThreeS电话计费接口设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private GroupBox groupBox1;
        private CheckBox isUseMdbChk;
        private TextBox dataFilePathTxt;
        private TextBox databaseFilePathTxt;
        private DateTimePicker lastDatePicker;
        private Button dataFileSelectBtn;
        private Button databaseFileSelectBtn;
        private Label label1;
        private Label label2;
        private Label label3;
        private Button cancelBtn;
        private Button okBtn;
        private IContainer components;
    }
}
