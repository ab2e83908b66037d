/*
 * Builds the police-interface settings dialog, fills it from the stored setting or a blank one,
 * and on OK copies the boxes back into that same object and passes it to PoliceSettingManager to
 * store. The area string picks a default data-file password from a fixed table, used only when no
 * password has been stored. The two file paths change only through file dialogs. Cancel closes
 * without copying anything back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PMS.Client.Police
{
    /// <summary>
    /// Edits the single PoliceSetting kept by PoliceSettingManager. The confirmation on OK asks the
    /// user to restart, so saved values are not applied to the running program.
    /// </summary>
    public class PoliceSettingForm : Form
    {
        /// <summary>
        /// The object shown in the boxes. StoreData writes into it in place before it is handed to
        /// StoreSetting.
        /// </summary>
        private PoliceSetting setting;

        /// <summary>
        /// Set once in the constructor and read only by LoadData, as the key into passwords.
        /// </summary>
        private string area;
        /// <summary>
        /// Filled by InitPasswords and keyed by area name. An empty-string value gives an empty
        /// password box, the same result as an unknown area.
        /// </summary>
        private Dictionary<string, string> passwords;

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private Label label1;
        private Button selectDataFileBtn;
        private TextBox dataFilePathTxt;
        private Button cancelBtn;
        private Button okBtn;
        private TextBox passwordTxt;
        private Label label2;
        private TextBox userpwdTxt;
        private Label label5;
        private TextBox usernameTxt;
        private Label label4;
        private Label label3;
        private Button selectGroupFilePathBtn;
        private TextBox groupFilePathTxt;

        public PoliceSettingForm(string area)
        {
            // Must come first, because LoadData writes to the text boxes created here.
            InitializeComponent();

            this.area = area;

            // Must run before LoadData, which reads the area password table.
            InitPasswords();

            // A null result falls back to an empty setting, so LoadData never dereferences null.
            setting = PoliceSettingManager.GetInstance().LoadSetting();

            if (setting == null)
            {
                setting = new PoliceSetting();
            }

            LoadData();
        }

        /// <summary>
        /// Default data-file password per area. The area passed in must match a key exactly, since
        /// the dictionary comparison is case-sensitive. Add throws on a duplicate key.
        /// </summary>
        private void InitPasswords()
        {
            passwords = new Dictionary<string, string>();

            passwords.Add("Beijing", "<DATA_FILE_PASSWORD_1>");
            passwords.Add("Beijing2", "<DATA_FILE_PASSWORD_1>");
            passwords.Add("Sichuan", "<DATA_FILE_PASSWORD_2>");
            passwords.Add("Valletia", "<DATA_FILE_PASSWORD_3>");
            passwords.Add("Hebei2", "<DATA_FILE_PASSWORD_4>");
            passwords.Add("Guangdong", "<DATA_FILE_PASSWORD_5>");
            passwords.Add("Guangdong3", "<DATA_FILE_PASSWORD_6>");
            // These areas are listed with an empty default, so ContainsKey succeeds and the box is
            // set to "".
            passwords.Add("Welsalor", "");
            passwords.Add("Sichuan-Xichang", "");
            passwords.Add("Chongqing", "");
            passwords.Add("Jiangsu", "<DATA_FILE_PASSWORD_7>");
            passwords.Add("Jiangsu-Suzhou", "");
            passwords.Add("Zhejiang","<DATA_FILE_PASSWORD_8>");
            passwords.Add("Shanghai", "");
            passwords.Add("Elvilin","<DATA_FILE_PASSWORD_9>");
            passwords.Add("Welsalor2","<DATA_FILE_PASSWORD_9>");
        }

        private void LoadData()
        {
            // A null property shows as an empty box, since TextBox turns null into "". After OK,
            // StoreData writes "" back, so null paths and names become empty strings.
            dataFilePathTxt.Text = setting.DataFilePath;
            // Only a null stored password falls back to the area default. A stored empty string is
            // kept as is, and an unknown area gives an empty box.
            if (setting.Password != null)
            {
                passwordTxt.Text = setting.Password;
            }
            else if (passwords.ContainsKey(area))
            {
                passwordTxt.Text = passwords[area];
            }
            else
            {
                passwordTxt.Text = "";
            }

            groupFilePathTxt.Text = setting.GroupFilePath;
            usernameTxt.Text = setting.Username;
            userpwdTxt.Text = setting.Userpwd;
        }

        private bool ValidateData()
        {
            // Returns true for any input, so okBtn_Click stores whatever the boxes hold, including
            // empty paths.
            return true;
        }

        private void StoreData()
        {
            setting.DataFilePath = dataFilePathTxt.Text;
            // The box text is always written, even when empty. After the first OK the stored
            // password is never null, so the area default is no longer used.
            setting.Password = passwordTxt.Text;
            setting.GroupFilePath = groupFilePathTxt.Text;
            setting.Username = usernameTxt.Text;
            setting.Userpwd = userpwdTxt.Text;
        }

        /// <summary>
        /// The path box is read-only, so this dialog is the only way to set the data file path.
        /// </summary>
        private void selectDataFileBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.RestoreDirectory = true;
            // The first filter pair lists .mdb files and the second lists every file, so a file of
            // another type can still be chosen.
            openDialog.Filter = "Access数据库文件(*.mdb)|*.mdb|所有文件(*.*)|*.*||";
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                dataFilePathTxt.Text = openDialog.FileName;
            }
            openDialog.Dispose();
        }

        /// <summary>
        /// The workgroup path box is also read-only and is set only here.
        /// </summary>
        private void selectGroupFilePathBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.RestoreDirectory = true;
            // Same pattern as the data-file dialog, but the first filter pair lists .mdw workgroup
            // files.
            openDialog.Filter = "Access工作组文件(*.mdw)|*.mdw|所有文件(*.*)|*.*||";
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                groupFilePathTxt.Text = openDialog.FileName;
            }
            openDialog.Dispose();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ValidateData())
            {

                // Must run before StoreSetting so the manager persists the edited values.
                StoreData();

                // The manager receives the object this form loaded, now holding the edited values.
                PoliceSettingManager.GetInstance().StoreSetting(setting);

                MessageBox.Show("设置成功,请重新启动程序,让设置生效!", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);

                Close();
            }
           
        }

        /// <summary>
        /// No StoreData call here, so the edits in the boxes are dropped and setting keeps the
        /// values it was loaded with.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and only base.Dispose
        /// does work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the four button handlers. Both path boxes
        /// are ReadOnly, and layout is suspended until every control is added to groupBox1 and the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.passwordTxt = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.selectDataFileBtn = new Button();
            this.dataFilePathTxt = new TextBox();
            this.cancelBtn = new Button();
            this.okBtn = new Button();
            this.label3 = new Label();
            this.selectGroupFilePathBtn = new Button();
            this.groupFilePathTxt = new TextBox();
            this.label4 = new Label();
            this.usernameTxt = new TextBox();
            this.userpwdTxt = new TextBox();
            this.label5 = new Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.userpwdTxt);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.usernameTxt);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.selectGroupFilePathBtn);
            this.groupBox1.Controls.Add(this.groupFilePathTxt);
            this.groupBox1.Controls.Add(this.passwordTxt);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.selectDataFileBtn);
            this.groupBox1.Controls.Add(this.dataFilePathTxt);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(386, 189);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            // 
            // passwordTxt
            // 
            this.passwordTxt.Location = new Point(103, 52);
            this.passwordTxt.Name = "passwordTxt";
            this.passwordTxt.Size = new Size(159, 21);
            this.passwordTxt.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 55);
            this.label2.Name = "label2";
            this.label2.Size = new Size(77, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "数据文件密码";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "数据文件路径";
            // 
            // selectDataFileBtn
            // 
            this.selectDataFileBtn.Location = new Point(335, 14);
            this.selectDataFileBtn.Name = "selectDataFileBtn";
            this.selectDataFileBtn.Size = new Size(45, 23);
            this.selectDataFileBtn.TabIndex = 6;
            this.selectDataFileBtn.Text = "选择";
            this.selectDataFileBtn.UseVisualStyleBackColor = true;
            this.selectDataFileBtn.Click += new EventHandler(this.selectDataFileBtn_Click);
            // 
            // dataFilePathTxt
            // 
            this.dataFilePathTxt.Location = new Point(103, 16);
            this.dataFilePathTxt.Name = "dataFilePathTxt";
            this.dataFilePathTxt.ReadOnly = true;
            this.dataFilePathTxt.Size = new Size(226, 21);
            this.dataFilePathTxt.TabIndex = 5;
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new Point(314, 219);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 23);
            this.cancelBtn.TabIndex = 7;
            this.cancelBtn.Text = "取  消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new Point(233, 219);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(75, 23);
            this.okBtn.TabIndex = 6;
            this.okBtn.Text = "确  定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(6, 105);
            this.label3.Name = "label3";
            this.label3.Size = new Size(89, 12);
            this.label3.TabIndex = 10;
            this.label3.Text = "工作组文件路径";
            // 
            // selectGroupFilePathBtn
            // 
            this.selectGroupFilePathBtn.Location = new Point(332, 100);
            this.selectGroupFilePathBtn.Name = "selectGroupFilePathBtn";
            this.selectGroupFilePathBtn.Size = new Size(45, 23);
            this.selectGroupFilePathBtn.TabIndex = 11;
            this.selectGroupFilePathBtn.Text = "选择";
            this.selectGroupFilePathBtn.UseVisualStyleBackColor = true;
            this.selectGroupFilePathBtn.Click += new EventHandler(this.selectGroupFilePathBtn_Click);
            // 
            // groupFilePathTxt
            // 
            this.groupFilePathTxt.Location = new Point(103, 102);
            this.groupFilePathTxt.Name = "groupFilePathTxt";
            this.groupFilePathTxt.ReadOnly = true;
            this.groupFilePathTxt.Size = new Size(226, 21);
            this.groupFilePathTxt.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(56, 138);
            this.label4.Name = "label4";
            this.label4.Size = new Size(41, 12);
            this.label4.TabIndex = 12;
            this.label4.Text = "用户名";
            // 
            // usernameTxt
            // 
            this.usernameTxt.Location = new Point(103, 129);
            this.usernameTxt.Name = "usernameTxt";
            this.usernameTxt.Size = new Size(159, 21);
            this.usernameTxt.TabIndex = 13;
            // 
            // userpwdTxt
            // 
            this.userpwdTxt.Location = new Point(103, 156);
            this.userpwdTxt.Name = "userpwdTxt";
            this.userpwdTxt.Size = new Size(159, 21);
            this.userpwdTxt.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(68, 159);
            this.label5.Name = "label5";
            this.label5.Size = new Size(29, 12);
            this.label5.TabIndex = 14;
            this.label5.Text = "密码";
            // 
            // PoliceSettingForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(410, 254);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PoliceSettingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "公安接口设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
