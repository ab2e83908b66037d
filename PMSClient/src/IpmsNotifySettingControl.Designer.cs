namespace PMS.Client
{
    partial class IpmsNotifySettingControl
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
            this.label1 = new System.Windows.Forms.Label();
            this.ipmsNotifyTypeCmb = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ipmsNotifyPortTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ipmsRequestPortTxt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ipmsAddressTxt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.enableNotifyChk = new System.Windows.Forms.CheckBox();
            this.enableRequestChk = new System.Windows.Forms.CheckBox();
            this.useNativeRoomNoChk = new System.Windows.Forms.CheckBox();
            this.isDisabledChk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "房态接口";
            // 
            // ipmsNotifyTypeCmb
            // 
            this.ipmsNotifyTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ipmsNotifyTypeCmb.FormattingEnabled = true;
            this.ipmsNotifyTypeCmb.Location = new System.Drawing.Point(144, 30);
            this.ipmsNotifyTypeCmb.Name = "ipmsNotifyTypeCmb";
            this.ipmsNotifyTypeCmb.Size = new System.Drawing.Size(174, 20);
            this.ipmsNotifyTypeCmb.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(85, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "通知端口";
            // 
            // ipmsNotifyPortTxt
            // 
            this.ipmsNotifyPortTxt.Location = new System.Drawing.Point(144, 68);
            this.ipmsNotifyPortTxt.Name = "ipmsNotifyPortTxt";
            this.ipmsNotifyPortTxt.Size = new System.Drawing.Size(51, 21);
            this.ipmsNotifyPortTxt.TabIndex = 3;
            this.ipmsNotifyPortTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(61, 108);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "房态发送端口";
            // 
            // ipmsRequestPortTxt
            // 
            this.ipmsRequestPortTxt.Location = new System.Drawing.Point(144, 102);
            this.ipmsRequestPortTxt.Name = "ipmsRequestPortTxt";
            this.ipmsRequestPortTxt.Size = new System.Drawing.Size(51, 21);
            this.ipmsRequestPortTxt.TabIndex = 5;
            this.ipmsRequestPortTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(85, 142);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "iPMS地址";
            // 
            // ipmsAddressTxt
            // 
            this.ipmsAddressTxt.Location = new System.Drawing.Point(144, 136);
            this.ipmsAddressTxt.Name = "ipmsAddressTxt";
            this.ipmsAddressTxt.Size = new System.Drawing.Size(174, 21);
            this.ipmsAddressTxt.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(324, 142);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "多个以逗号分隔";
            // 
            // enableNotifyChk
            // 
            this.enableNotifyChk.AutoSize = true;
            this.enableNotifyChk.Location = new System.Drawing.Point(144, 174);
            this.enableNotifyChk.Name = "enableNotifyChk";
            this.enableNotifyChk.Size = new System.Drawing.Size(150, 16);
            this.enableNotifyChk.TabIndex = 9;
            this.enableNotifyChk.Text = "接收第三方PMS房态通知";
            this.enableNotifyChk.UseVisualStyleBackColor = true;
            // 
            // enableRequestChk
            // 
            this.enableRequestChk.AutoSize = true;
            this.enableRequestChk.Location = new System.Drawing.Point(144, 202);
            this.enableRequestChk.Name = "enableRequestChk";
            this.enableRequestChk.Size = new System.Drawing.Size(102, 16);
            this.enableRequestChk.TabIndex = 10;
            this.enableRequestChk.Text = "向iPMS发送房态";
            this.enableRequestChk.UseVisualStyleBackColor = true;
            // 
            // useNativeRoomNoChk
            // 
            this.useNativeRoomNoChk.AutoSize = true;
            this.useNativeRoomNoChk.Location = new System.Drawing.Point(144, 230);
            this.useNativeRoomNoChk.Name = "useNativeRoomNoChk";
            this.useNativeRoomNoChk.Size = new System.Drawing.Size(114, 16);
            this.useNativeRoomNoChk.TabIndex = 11;
            this.useNativeRoomNoChk.Text = "使用本地房号对照";
            this.useNativeRoomNoChk.UseVisualStyleBackColor = true;
            // 
            // isDisabledChk
            // 
            this.isDisabledChk.AutoSize = true;
            this.isDisabledChk.ForeColor = System.Drawing.Color.Red;
            this.isDisabledChk.Location = new System.Drawing.Point(144, 262);
            this.isDisabledChk.Name = "isDisabledChk";
            this.isDisabledChk.Size = new System.Drawing.Size(48, 16);
            this.isDisabledChk.TabIndex = 12;
            this.isDisabledChk.Text = "禁用";
            this.isDisabledChk.UseVisualStyleBackColor = true;
            // 
            // IpmsNotifySettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.isDisabledChk);
            this.Controls.Add(this.useNativeRoomNoChk);
            this.Controls.Add(this.enableRequestChk);
            this.Controls.Add(this.enableNotifyChk);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ipmsAddressTxt);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ipmsRequestPortTxt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ipmsNotifyPortTxt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ipmsNotifyTypeCmb);
            this.Controls.Add(this.label1);
            this.Name = "IpmsNotifySettingControl";
            this.Size = new System.Drawing.Size(441, 312);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ipmsNotifyTypeCmb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ipmsNotifyPortTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ipmsRequestPortTxt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox ipmsAddressTxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox enableNotifyChk;
        private System.Windows.Forms.CheckBox enableRequestChk;
        private System.Windows.Forms.CheckBox useNativeRoomNoChk;
        private System.Windows.Forms.CheckBox isDisabledChk;
    }
}
