/*
 * Edits the serial-phone part of the client setting. The constructor loads the setting once, fills
 * the option lists, then copies ComPhoneSetting values into the controls. SaveChange later
 * validates the numeric boxes, reloads the setting and copies edited values back onto the same
 * ComPhoneSetting object. It stores the setting only if the changed flag shared with StoreData is
 * set.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using PMS.Client.Model;
using PMS.Client.Manager;

namespace PMS.Client
{
    /// <summary>
    /// 串口电话参数配置
    /// </summary>
    public class ComPhoneSettingControl : UserControl
    {
        private ClientSettingManager settingManager;
        private PMS.Client.Model.Setting setting;
        private ComPhoneSetting comPhoneSetting;
        /// <summary>
        /// StoreData sets this whenever a control differs from the stored value; nothing in this
        /// control clears it, so it stays true after the first save that found a change.
        /// </summary>
        private bool changed = false;
        private ComboBox phoneTypeCmb;
        private ComboBox portNameCmb;
        private ComboBox baudRateCmb;
        private ComboBox parityCmb;
        private TextBox dataBitsTxt;
        private ComboBox stopBitsCmb;
        private ComboBox handshakeCmb;
        private TextBox readTimeoutTxt;
        private TextBox pbxPortTxt;
        private CheckBox isDisabledChk;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters: controls must exist before InitControl fills their lists, and the lists
        /// must be filled before LoadData so the DropDownList combos can match the Text values it
        /// sets.
        /// </summary>
        public ComPhoneSettingControl()
        {
            InitializeComponent();
            settingManager = ClientSettingManager.GetInstance();
            setting = settingManager.LoadSetting();
            comPhoneSetting = setting.ComPhoneSetting;
            InitControl();
            LoadData();
        }

        private void InitControl()
        {
            //话单格式
            phoneTypeCmb.Items.AddRange(new object[] { "Alcatel", "WinJfs" });
            //串口
            portNameCmb.Items.AddRange(SerialPort.GetPortNames());
            // Baud rates are strings so they match BaudRate.ToString() in LoadData and StoreData;
            // this combo is not a DropDownList, so an unlisted rate can be typed.
            baudRateCmb.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            parityCmb.Items.AddRange(Enum.GetNames(typeof(Parity)));
            stopBitsCmb.Items.AddRange(Enum.GetNames(typeof(StopBits)));
            handshakeCmb.Items.AddRange(Enum.GetNames(typeof(Handshake)));
        }

        private void LoadData()
        {
            phoneTypeCmb.Text = comPhoneSetting.PhoneTypeName;
            portNameCmb.Text = comPhoneSetting.PortName;
            baudRateCmb.Text = comPhoneSetting.BaudRate.ToString();
            parityCmb.Text = comPhoneSetting.Parity.ToString();
            dataBitsTxt.Text = comPhoneSetting.DataBits.ToString();
            stopBitsCmb.Text = comPhoneSetting.StopBits.ToString();
            handshakeCmb.Text = comPhoneSetting.Handshake.ToString();
            readTimeoutTxt.Text = comPhoneSetting.ReadTimeout.ToString();
            pbxPortTxt.Text = comPhoneSetting.PbxPort.ToString();
            isDisabledChk.Checked = comPhoneSetting.IsDisabled;
        }

        /// <summary>
        /// Compares each control with the current ComPhoneSetting and copies only differing values;
        /// free-text boxes are trimmed first, DropDownList combos are not.
        /// </summary>
        private void StoreData()
        {
            if (phoneTypeCmb.Text != comPhoneSetting.PhoneTypeName)
            {
                changed = true;
                comPhoneSetting.PhoneTypeName = phoneTypeCmb.Text;
            }

            if (portNameCmb.Text.Trim() != comPhoneSetting.PortName)
            {
                changed = true;
                comPhoneSetting.PortName = portNameCmb.Text.Trim();
            }

            if (baudRateCmb.Text.Trim() != comPhoneSetting.BaudRate.ToString())
            {
                changed = true;
                // Example: stored 9600 and box text " 19200" trims to "19200", differs from "9600"
                // and parses to 19200; text "9600 " matches and leaves the value alone.
                comPhoneSetting.BaudRate = Int32.Parse(baudRateCmb.Text.Trim());
            }

            if (parityCmb.Text != comPhoneSetting.Parity.ToString())
            {
                changed = true;
                comPhoneSetting.Parity = (Parity)Enum.Parse(typeof(Parity), parityCmb.Text);
            }

            if (dataBitsTxt.Text.Trim() != comPhoneSetting.DataBits.ToString())
            {
                changed = true;
                comPhoneSetting.DataBits = Int32.Parse(dataBitsTxt.Text.Trim());
            }

            if (stopBitsCmb.Text != comPhoneSetting.StopBits.ToString())
            {
                changed = true;
                comPhoneSetting.StopBits = (StopBits)Enum.Parse(typeof(StopBits), stopBitsCmb.Text);
            }

            if (handshakeCmb.Text != comPhoneSetting.Handshake.ToString())
            {
                changed = true;
                comPhoneSetting.Handshake = (Handshake)Enum.Parse(typeof(Handshake), handshakeCmb.Text);
            }

            if (readTimeoutTxt.Text.Trim() != comPhoneSetting.ReadTimeout.ToString())
            {
                changed = true;
                comPhoneSetting.ReadTimeout = Int32.Parse(readTimeoutTxt.Text.Trim());
            }

            if (pbxPortTxt.Text.Trim() != comPhoneSetting.PbxPort.ToString())
            {
                changed = true;
                comPhoneSetting.PbxPort = Int32.Parse(pbxPortTxt.Text.Trim());
            }

            if (isDisabledChk.Checked != comPhoneSetting.IsDisabled)
            {
                changed = true;
                comPhoneSetting.IsDisabled = isDisabledChk.Checked;
            }
        }

        public void SaveChange()
        {
            // The && chain stops at the first failing field, so later fields go unchecked; on any
            // failure nothing is loaded or stored.
            if (!(ValidateUtil.ValidateNumber("波特率", baudRateCmb.Text)
                && ValidateUtil.ValidateNumber("数据位", dataBitsTxt.Text)
                && ValidateUtil.ValidateNumber("读超时(毫秒)", readTimeoutTxt.Text)
                && ValidateUtil.ValidateNumber("PBX控制端口", pbxPortTxt.Text)))
            {
                return;
            }
            // Reloads the whole setting, then puts back the ComPhoneSetting object taken at
            // construction and edited by StoreData.
            setting = settingManager.LoadSetting();
            StoreData();

            if (changed)
            {
                setting.ComPhoneSetting = comPhoneSetting;
                settingManager.StoreSetting(setting);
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

        /// <summary>
        /// Lays out nine label/input rows 28 pixels apart, labels[i] pairing with inputs[i], so
        /// both arrays must keep the same length and order. For i = 2 the baud box lands at y = 76
        /// with its label 3 pixels lower; the checkbox follows at y = 20 + 9 × 28 = 272.
        /// </summary>
        private void InitializeComponent()
        {
            this.phoneTypeCmb = new System.Windows.Forms.ComboBox();
            this.portNameCmb = new System.Windows.Forms.ComboBox();
            this.baudRateCmb = new System.Windows.Forms.ComboBox();
            this.parityCmb = new System.Windows.Forms.ComboBox();
            this.dataBitsTxt = new System.Windows.Forms.TextBox();
            this.stopBitsCmb = new System.Windows.Forms.ComboBox();
            this.handshakeCmb = new System.Windows.Forms.ComboBox();
            this.readTimeoutTxt = new System.Windows.Forms.TextBox();
            this.pbxPortTxt = new System.Windows.Forms.TextBox();
            this.isDisabledChk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // 各行: 标签 + 输入控件
            // 
            string[] labels = { "话单格式", "串口", "波特率", "校验位", "数据位", "停止位", "握手协议", "读超时(毫秒)", "PBX控制端口" };
            Control[] inputs = { this.phoneTypeCmb, this.portNameCmb, this.baudRateCmb, this.parityCmb, this.dataBitsTxt,
                this.stopBitsCmb, this.handshakeCmb, this.readTimeoutTxt, this.pbxPortTxt };
            for (int i = 0; i < labels.Length; i++)
            {
                Label label = new System.Windows.Forms.Label();
                label.AutoSize = true;
                label.Location = new System.Drawing.Point(20, 23 + i * 28);
                label.Text = labels[i];
                inputs[i].Location = new System.Drawing.Point(120, 20 + i * 28);
                inputs[i].Size = new System.Drawing.Size(160, 21);
                this.Controls.Add(label);
                this.Controls.Add(inputs[i]);
            }
            this.phoneTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parityCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBitsCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.handshakeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // isDisabledChk
            // 
            this.isDisabledChk.AutoSize = true;
            this.isDisabledChk.Location = new System.Drawing.Point(120, 20 + labels.Length * 28);
            this.isDisabledChk.Name = "isDisabledChk";
            this.isDisabledChk.Text = "禁用";
            this.Controls.Add(this.isDisabledChk);
            // 
            // ComPhoneSettingControl
            // 
            this.Name = "ComPhoneSettingControl";
            this.Size = new System.Drawing.Size(400, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
