namespace PMS.Client
{
    partial class PhoneSettingControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.phoneTypeCmb = new System.Windows.Forms.ComboBox();
            this.settingBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.intervalTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.isDisabledChk = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.delayMinuteTxt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.isEnableHistoryBillChk = new System.Windows.Forms.CheckBox();
            this.isEnablePhoneRateChk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "电话计费软件";
            // 
            // phoneTypeCmb
            // 
            this.phoneTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.phoneTypeCmb.FormattingEnabled = true;
            this.phoneTypeCmb.ItemHeight = 12;
            this.phoneTypeCmb.Location = new System.Drawing.Point(144, 61);
            this.phoneTypeCmb.MaxDropDownItems = 16;
            this.phoneTypeCmb.Name = "phoneTypeCmb";
            this.phoneTypeCmb.Size = new System.Drawing.Size(174, 20);
            this.phoneTypeCmb.TabIndex = 3;
            this.phoneTypeCmb.Tag = "";
            // 
            // settingBtn
            // 
            this.settingBtn.Location = new System.Drawing.Point(324, 60);
            this.settingBtn.Name = "settingBtn";
            this.settingBtn.Size = new System.Drawing.Size(67, 24);
            this.settingBtn.TabIndex = 5;
            this.settingBtn.Text = "参数配置";
            this.settingBtn.UseVisualStyleBackColor = true;
            this.settingBtn.Click += new System.EventHandler(this.settingBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "监视的时间间隔";
            // 
            // intervalTxt
            // 
            this.intervalTxt.Location = new System.Drawing.Point(144, 110);
            this.intervalTxt.Name = "intervalTxt";
            this.intervalTxt.Size = new System.Drawing.Size(51, 21);
            this.intervalTxt.TabIndex = 7;
            this.intervalTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(201, 116);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "分钟";
            // 
            // isDisabledChk
            // 
            this.isDisabledChk.AutoSize = true;
            this.isDisabledChk.ForeColor = System.Drawing.Color.Red;
            this.isDisabledChk.Location = new System.Drawing.Point(144, 256);
            this.isDisabledChk.Name = "isDisabledChk";
            this.isDisabledChk.Size = new System.Drawing.Size(48, 16);
            this.isDisabledChk.TabIndex = 9;
            this.isDisabledChk.Text = "禁用";
            this.isDisabledChk.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(201, 153);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "分钟";
            // 
            // delayMinuteTxt
            // 
            this.delayMinuteTxt.Location = new System.Drawing.Point(144, 150);
            this.delayMinuteTxt.Name = "delayMinuteTxt";
            this.delayMinuteTxt.Size = new System.Drawing.Size(51, 21);
            this.delayMinuteTxt.TabIndex = 14;
            this.delayMinuteTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(61, 153);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 13;
            this.label5.Text = "交换机软件慢";
            // 
            // isEnableHistoryBillChk
            // 
            this.isEnableHistoryBillChk.AutoSize = true;
            this.isEnableHistoryBillChk.Location = new System.Drawing.Point(144, 190);
            this.isEnableHistoryBillChk.Name = "isEnableHistoryBillChk";
            this.isEnableHistoryBillChk.Size = new System.Drawing.Size(120, 16);
            this.isEnableHistoryBillChk.TabIndex = 16;
            this.isEnableHistoryBillChk.Text = "保存话单到历史表";
            this.isEnableHistoryBillChk.UseVisualStyleBackColor = true;
            // 
            // isEnablePhoneRateChk
            // 
            this.isEnablePhoneRateChk.AutoSize = true;
            this.isEnablePhoneRateChk.Enabled = false;
            this.isEnablePhoneRateChk.Location = new System.Drawing.Point(144, 218);
            this.isEnablePhoneRateChk.Name = "isEnablePhoneRateChk";
            this.isEnablePhoneRateChk.Size = new System.Drawing.Size(108, 16);
            this.isEnablePhoneRateChk.TabIndex = 19;
            this.isEnablePhoneRateChk.Text = "启用全费率配置";
            this.isEnablePhoneRateChk.UseVisualStyleBackColor = true;
            // 
            // PhoneSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.isEnablePhoneRateChk);
            this.Controls.Add(this.isEnableHistoryBillChk);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.delayMinuteTxt);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.isDisabledChk);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.intervalTxt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.settingBtn);
            this.Controls.Add(this.phoneTypeCmb);
            this.Controls.Add(this.label2);
            this.Name = "PhoneSettingControl";
            this.Size = new System.Drawing.Size(441, 312);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox phoneTypeCmb;
        private System.Windows.Forms.Button settingBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox intervalTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox isDisabledChk;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox delayMinuteTxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox isEnableHistoryBillChk;
        private System.Windows.Forms.CheckBox isEnablePhoneRateChk;
    }
}
