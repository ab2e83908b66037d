/*
 * A settings panel for phone billing. The constructor loads the client Setting, fills the software
 * list from phone.xml and shows the stored values. SaveChange validates both number fields,
 * reloads Setting, copies in only the fields that differ, and stores it only when something
 * changed. The configure button loads the selected software's DLL and shows the settings form
 * named in its config.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Configuration;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client
{
    public partial class PhoneSettingControl : UserControl
    {
        private ClientSettingManager settingManager;
        private Setting setting;
        /// <summary>
        /// Loaded in the constructor and kept. SaveChange puts this same object back into the
        /// freshly loaded Setting, so phone values come from this copy while other sections come
        /// from the reload.
        /// </summary>
        private PhoneSetting phoneSetting;
        /// <summary>
        /// Set by StoreData whenever any field differs; SaveChange stores only when it is true.
        /// </summary>
        private bool changed;

        public PhoneSettingControl()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance(); 
            setting = settingManager.LoadSetting();
            phoneSetting = setting.PhoneSetting;
            InitControl();
            LoadData();
        }

        //初始化列表
        private void InitControl()
        {
            //计费软件
            DataSet dataSet = new DataSet();
            // The path is relative to the current working directory, and a missing file throws
            // here, so the control cannot be created. The first table supplies the Name shown in
            // the list and the Path used as its value.
            dataSet.ReadXml(Environment.CurrentDirectory + "\\Client\\Phone\\phone.xml");
            phoneTypeCmb.DataSource = dataSet.Tables[0];
            phoneTypeCmb.DisplayMember = "Name";
            phoneTypeCmb.ValueMember = "Path";
        }
        
        private void LoadData()
        {
            // Selects the list item whose Name equals the stored name.
            phoneTypeCmb.Text = phoneSetting.PhoneTypeName;
            intervalTxt.Text = phoneSetting.Interval.ToString();
            delayMinuteTxt.Text = phoneSetting.DelayMinute.ToString();
            isDisabledChk.Checked = phoneSetting.IsDisabled;    
            isEnableHistoryBillChk.Checked = setting.IsEnableHistoryBill;
            isEnablePhoneRateChk.Checked = setting.IsEnablePhoneRateConfig;
        }

        /// <summary>
        /// Both fields must parse as Int32, and &amp;&amp; stops at the first failure, so only one
        /// message is shown.
        /// </summary>
        private  bool ValidateData()
        {
            return ValidateUtil.ValidateNumber("监视的时间间隔", intervalTxt.Text)
                && ValidateUtil.ValidateNumber("交换机软件慢", delayMinuteTxt.Text);
        }

        private void StoreData()
        {
            //计费软件
            if (phoneTypeCmb.SelectedValue.ToString() !=
                phoneSetting.PhoneTypePath)
            {
                changed = true;
                phoneSetting.PhoneTypeName =
                    phoneTypeCmb.Text;
                phoneSetting.PhoneTypePath =
                    phoneTypeCmb.SelectedValue.ToString();
            }
            //电话监视时间间隔
            if (intervalTxt.Text != phoneSetting.Interval.ToString())
            {
                changed = true;
                phoneSetting.Interval =
                    int.Parse(intervalTxt.Text.Trim());
            }
            //电话监视延迟（分钟）
            if (delayMinuteTxt.Text.Trim() != phoneSetting.DelayMinute.ToString())
            {
                changed = true;
                phoneSetting.DelayMinute =
                    int.Parse(delayMinuteTxt.Text.Trim());
            }
            //禁用
            if (isDisabledChk.Checked != phoneSetting.IsDisabled)
            {
                changed = true;
                phoneSetting.IsDisabled = isDisabledChk.Checked;
            }
            //启用历史话单
            if (isEnableHistoryBillChk.Checked != setting.IsEnableHistoryBill)
            {
                changed = true;
                setting.IsEnableHistoryBill = isEnableHistoryBillChk.Checked;
            }
            //启用全费率配置
            if (isEnablePhoneRateChk.Checked != setting.IsEnablePhoneRateConfig)
            {
                changed = true;
                setting.IsEnablePhoneRateConfig = isEnablePhoneRateChk.Checked;
 
            }
        }

        #region 按钮事件处理
        public void SaveChange()
        {
            if (!ValidateData())
            {
                return;
            }
            // Reloaded so that IsEnableHistoryBill and IsEnablePhoneRateConfig are compared
            // against what is stored now.
            setting = settingManager.LoadSetting();
            StoreData();
            if (changed == true)
            {
                // Attaches the phone settings that StoreData just edited to the Setting being
                // stored.
                setting.PhoneSetting = phoneSetting;
                settingManager.StoreSetting(setting);
            }
        }

        private void settingBtn_Click(object sender, EventArgs e)
        {
            string phonePath = phoneTypeCmb.SelectedValue.ToString();
            Config config = ConfigManager.GetPhoneConfig(phonePath);
            // Path "X" with DllName "Y.dll" gives <current dir>\Client\Phone\X\Y.dll. The named
            // class is created with its parameterless constructor and shown modally.
            string path = Environment.CurrentDirectory + "\\Client\\Phone\\"
                + phonePath + "\\" + config.DllName;
            System.Reflection.Assembly ass = System.Reflection.Assembly.LoadFrom(path);
            object obj = ass.CreateInstance(config.SettingFormClassName);             
            Form form = (Form)obj;
            form.ShowDialog(); 
            form.Dispose();
        }

        private void departmentBtn_Click(object sender, EventArgs e)
        {
            PhoneDepartmentForm phoneDepartmentForm = new PhoneDepartmentForm();
            phoneDepartmentForm.ShowDialog();
        }

        private void phoneRateConfigBtn_Click(object sender, EventArgs e)
        {
            PhoneRateConfigForm phoneRateConfigForm = new PhoneRateConfigForm();
            phoneRateConfigForm.ShowDialog();
        }
        #endregion
    }
}
