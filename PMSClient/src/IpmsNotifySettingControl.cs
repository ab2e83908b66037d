/*
 * A settings panel for the room-status interface. On construction it loads the stored Setting from
 * ClientSettingManager, fills the interface-type combo box from an XML file under the working
 * directory, and copies the IpmsNotifySetting values into the controls. SaveChange checks the two
 * port fields with ValidateNumber, fetches the Setting again, and calls StoreData. StoreData
 * copies back only the fields that differ from the held IpmsNotifySetting and raises the changed
 * flag for each one. The Setting is written through the manager only when that flag is set.
 * InitControl must run before LoadData, because LoadData selects among combo box items that must
 * already be bound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client
{
    /// <summary>
    /// 房态同步接口配置
    /// </summary>
    public partial class IpmsNotifySettingControl : UserControl
    {
        private ClientSettingManager settingManager;
        private Setting setting;
        private IpmsNotifySetting ipmsNotifySetting;
        /// <summary>
        /// Only StoreData sets this, and only to true; nothing here clears it, so after one save
        /// has written, every later SaveChange also writes.
        /// </summary>
        private bool changed;

        public IpmsNotifySettingControl()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance();
            setting = settingManager.LoadSetting();
            ipmsNotifySetting = setting.IpmsNotifySetting;
            InitControl();
            LoadData();
        }

        //初始化列表
        private void InitControl()
        {
            //房态接口
            DataSet dataSet = new DataSet();
            // The first table's Name column is displayed and its Path column is the selected
            // value; StoreData compares that value with IpmsNotifyTypePath.
            dataSet.ReadXml(Environment.CurrentDirectory + "\\Client\\IpmsNotify\\ipmsnotify.xml");
            ipmsNotifyTypeCmb.DataSource = dataSet.Tables[0];
            ipmsNotifyTypeCmb.DisplayMember = "Name";
            ipmsNotifyTypeCmb.ValueMember = "Path";
        }

        private void LoadData()
        {
            // Selects the interface by its display name, while changes are detected by path.
            ipmsNotifyTypeCmb.Text = ipmsNotifySetting.IpmsNotifyTypeName;
            ipmsNotifyPortTxt.Text = ipmsNotifySetting.IpmsNotifyPort.ToString();
            ipmsRequestPortTxt.Text = ipmsNotifySetting.IpmsRequestPort.ToString();
            // The address list is shown joined with commas, the same form StoreData compares
            // against; a list of a and b shows as "a,b".
            ipmsAddressTxt.Text = string.Join(",", ipmsNotifySetting.IpmsAddressList.ToArray());
            enableNotifyChk.Checked = ipmsNotifySetting.EnableNotify;
            enableRequestChk.Checked = ipmsNotifySetting.EnableRequest;
            useNativeRoomNoChk.Checked = ipmsNotifySetting.UseNativeRoomNo;
            isDisabledChk.Checked = ipmsNotifySetting.IsDisabled;
        }

        /// <summary>
        /// Each port's trimmed text is compared with the stored int's string, so " 8883" against
        /// 8883 is not a change.
        /// </summary>
        private void StoreData()
        {
            //房态接口
            if (ipmsNotifyTypeCmb.SelectedValue.ToString() !=
                ipmsNotifySetting.IpmsNotifyTypePath)
            {
                changed = true;
                ipmsNotifySetting.IpmsNotifyTypeName = ipmsNotifyTypeCmb.Text;
                ipmsNotifySetting.IpmsNotifyTypePath = ipmsNotifyTypeCmb.SelectedValue.ToString();
            }
            //通知端口
            if (ipmsNotifyPortTxt.Text.Trim() != ipmsNotifySetting.IpmsNotifyPort.ToString())
            {
                changed = true;
                // SaveChange reaches this only after ValidateNumber has returned true for both
                // port texts; int.Parse throws on text that is not an integer.
                ipmsNotifySetting.IpmsNotifyPort = int.Parse(ipmsNotifyPortTxt.Text.Trim());
            }
            //房态发送端口
            if (ipmsRequestPortTxt.Text.Trim() != ipmsNotifySetting.IpmsRequestPort.ToString())
            {
                changed = true;
                ipmsNotifySetting.IpmsRequestPort = int.Parse(ipmsRequestPortTxt.Text.Trim());
            }
            //iPMS地址
            if (ipmsAddressTxt.Text.Trim() != string.Join(",", ipmsNotifySetting.IpmsAddressList.ToArray()))
            {
                changed = true;
                ipmsNotifySetting.IpmsAddressList = new List<string>();
                foreach (string address in ipmsAddressTxt.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ipmsNotifySetting.IpmsAddressList.Add(address.Trim());
                }
            }
            if (enableNotifyChk.Checked != ipmsNotifySetting.EnableNotify)
            {
                changed = true;
                ipmsNotifySetting.EnableNotify = enableNotifyChk.Checked;
            }
            if (enableRequestChk.Checked != ipmsNotifySetting.EnableRequest)
            {
                changed = true;
                ipmsNotifySetting.EnableRequest = enableRequestChk.Checked;
            }
            if (useNativeRoomNoChk.Checked != ipmsNotifySetting.UseNativeRoomNo)
            {
                changed = true;
                ipmsNotifySetting.UseNativeRoomNo = useNativeRoomNoChk.Checked;
            }
            //禁用
            if (isDisabledChk.Checked != ipmsNotifySetting.IsDisabled)
            {
                changed = true;
                ipmsNotifySetting.IsDisabled = isDisabledChk.Checked;
            }
        }

        #region 按钮事件处理
        public void SaveChange()
        {
            // If either port text fails validation, nothing is copied back and nothing is stored.
            if (!(ValidateUtil.ValidateNumber("通知端口", ipmsNotifyPortTxt.Text)
                && ValidateUtil.ValidateNumber("房态发送端口", ipmsRequestPortTxt.Text)))
            {
                return;
            }
            // Takes a fresh Setting from LoadSetting so the write starts from what the manager
            // returns now, not from the copy taken in the constructor.
            setting = settingManager.LoadSetting();
            StoreData();
            if (changed == true)
            {
                // StoreData has already updated the held IpmsNotifySetting object in place, so
                // that object is attached to the fresh Setting.
                setting.IpmsNotifySetting = ipmsNotifySetting;
                settingManager.StoreSetting(setting);
            }
        }
        #endregion
    }
}
