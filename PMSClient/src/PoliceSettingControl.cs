/*
 * Settings page for the police interface. It fills an area list from police.xml and shows the
 * area, lead time in minutes and disabled flag from the PoliceSetting section. SaveChange writes
 * any edits back through ClientSettingManager. Its button opens the per-area configuration form,
 * which is either built in or loaded from an area DLL.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PMS.Client.Model;
using PMS.Client.Manager;
using System.IO;
using System.Reflection;

namespace PMS.Client
{
    /// <summary>
    /// 公安接口服务器参数配置
    /// </summary>
    public class PoliceSettingControl : UserControl
    {
        private ClientSettingManager settingManager;
        private PMS.Client.Model.Setting setting;
        private PMS.Client.Model.PoliceSetting policeSetting;
        private bool changed = false;
        private Label label2;
        private ComboBox areaCmb;
        private Button settingBtn;
        private CheckBox isDisabledChk;
        private Label label3;
        private TextBox delayMinuteTxt;
        private Label label1;
        private System.ComponentModel.IContainer components = null;

        public PoliceSettingControl()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance();
            setting = settingManager.LoadSetting();
            policeSetting = setting.PoliceSetting;
            InitControl();
            LoadData();
        }

        private void InitControl()
        {
            //加载地区下拉框
            DataSet areaSet = new DataSet();
            // The path is relative to the process's current directory; the first table's Name
            // column is what the user sees, and its Path column is the value compared with and
            // stored as AreaPath.
            areaSet.ReadXml(Environment.CurrentDirectory + @"\Client\Police\police.xml");
            areaCmb.DataSource = areaSet.Tables[0];
            areaCmb.DisplayMember = "Name";
            areaCmb.ValueMember = "Path";
        }

        private void LoadData()
        {
            //加载地区
            areaCmb.Text = policeSetting.AreaName;
            //提前时间
            delayMinuteTxt.Text=policeSetting.DelayMinute.ToString();
            isDisabledChk.Checked = policeSetting.IsDisabled;
        }

        private bool ValidateData()
        {
            return ValidateUtil.ValidateNumber("查询时提前", delayMinuteTxt.Text);
        }

        private void StoreData()
        {
            // The area is compared by path, so choosing another entry that shares the same Path is
            // not counted as a change.
            if (areaCmb.SelectedValue.ToString() != policeSetting.AreaPath)
            {
                changed = true;
                policeSetting.AreaName = areaCmb.Text;
                policeSetting.AreaPath = areaCmb.SelectedValue.ToString();
            }

            if (delayMinuteTxt.Text.Trim() != policeSetting.DelayMinute.ToString())
            {
                changed = true;
                // This parse relies on ValidateData having already passed in SaveChange.
                policeSetting.DelayMinute = Int32.Parse(delayMinuteTxt.Text.Trim());
            }

            if (isDisabledChk.Checked != policeSetting.IsDisabled)
            {
                changed = true;
                policeSetting.IsDisabled = isDisabledChk.Checked;
            }
        }

        public void SaveChange()
        {
            if (!ValidateData())
            {
                // An invalid lead time stops here, before any field is copied or stored.
                return;
            }
            // The rest of the settings are reloaded fresh, while the police section keeps the
            // object loaded in the constructor plus this page's edits, and that object replaces
            // whatever PoliceSetting the reload returned.
            setting = settingManager.LoadSetting();
            StoreData();

            if (changed)
            {
                setting.PoliceSetting = policeSetting;
                settingManager.StoreSetting(setting);
            }
        }

        private void settingBtn_Click(object sender, EventArgs e)
        {
            ////弹出配置窗口
            string areaPath = areaCmb.SelectedValue.ToString();
            Config config = ConfigManager.GetPoliceConfig(areaPath);
            // The area's config picks the form. The name PoliceSettingForm uses the built-in form
            // and passes it the area path. Any other name is created by type name from the DllName
            // file under Client\Police\ and the area path, then cast to Form.
            if (config.SettingFormClassName == "PoliceSettingForm")
            {
                Police.PoliceSettingForm settingForm = new Police.PoliceSettingForm(areaCmb.SelectedValue.ToString());
                settingForm.ShowDialog();
                settingForm.Dispose();
            }
            else
            {
                string filePath = Environment.CurrentDirectory + @"\Client\Police\" + areaPath + @"\" + config.DllName;
                Assembly assembly = Assembly.LoadFrom(filePath);
                object instance = assembly.CreateInstance(config.SettingFormClassName);
                Form settingForm = (Form)instance;
                settingForm.ShowDialog();
                settingForm.Dispose();
            }
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.areaCmb = new System.Windows.Forms.ComboBox();
            this.settingBtn = new System.Windows.Forms.Button();
            this.isDisabledChk = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.delayMinuteTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(104, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "地区";
            // 
            // areaCmb
            // 
            this.areaCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.areaCmb.FormattingEnabled = true;
            this.areaCmb.Location = new System.Drawing.Point(139, 66);
            this.areaCmb.MaxDropDownItems = 16;
            this.areaCmb.Name = "areaCmb";
            this.areaCmb.Size = new System.Drawing.Size(207, 20);
            this.areaCmb.TabIndex = 3;
            this.areaCmb.Tag = "";
            // 
            // settingBtn
            // 
            this.settingBtn.Location = new System.Drawing.Point(352, 64);
            this.settingBtn.Name = "settingBtn";
            this.settingBtn.Size = new System.Drawing.Size(67, 23);
            this.settingBtn.TabIndex = 5;
            this.settingBtn.Text = "参数配置";
            this.settingBtn.UseVisualStyleBackColor = true;
            this.settingBtn.Click += new System.EventHandler(this.settingBtn_Click);
            // 
            // isDisabledChk
            // 
            this.isDisabledChk.AutoSize = true;
            this.isDisabledChk.ForeColor = System.Drawing.Color.Red;
            this.isDisabledChk.Location = new System.Drawing.Point(139, 166);
            this.isDisabledChk.Name = "isDisabledChk";
            this.isDisabledChk.Size = new System.Drawing.Size(48, 16);
            this.isDisabledChk.TabIndex = 9;
            this.isDisabledChk.Text = "禁用";
            this.isDisabledChk.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(196, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "分钟";
            // 
            // delayMinuteTxt
            // 
            this.delayMinuteTxt.Location = new System.Drawing.Point(139, 119);
            this.delayMinuteTxt.Name = "delayMinuteTxt";
            this.delayMinuteTxt.Size = new System.Drawing.Size(51, 21);
            this.delayMinuteTxt.TabIndex = 11;
            this.delayMinuteTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(68, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "查询时提前";
            // 
            // PoliceSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.delayMinuteTxt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.isDisabledChk);
            this.Controls.Add(this.settingBtn);
            this.Controls.Add(this.areaCmb);
            this.Controls.Add(this.label2);
            this.Name = "PoliceSettingControl";
            this.Size = new System.Drawing.Size(474, 258);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
