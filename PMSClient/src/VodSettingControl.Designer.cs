namespace PMS.Client
{
    partial class VodSettingControl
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
            this.vodTypeCmb = new System.Windows.Forms.ComboBox();
            this.settingBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.intervalTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.delayMinuteTxt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.vodControlPortTxt = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.vodBillPortTxt = new System.Windows.Forms.TextBox();
            this.isDisabledChk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Vod点播软件";
            // 
            // vodTypeCmb
            // 
            this.vodTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vodTypeCmb.FormattingEnabled = true;
            this.vodTypeCmb.ItemHeight = 12;
            this.vodTypeCmb.Location = new System.Drawing.Point(144, 61);
            this.vodTypeCmb.MaxDropDownItems = 16;
            this.vodTypeCmb.Name = "vodTypeCmb";
            this.vodTypeCmb.Size = new System.Drawing.Size(174, 20);
            this.vodTypeCmb.TabIndex = 3;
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
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(61, 153);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "开始时间提前";
            // 
            // delayMinuteTxt
            // 
            this.delayMinuteTxt.Location = new System.Drawing.Point(144, 150);
            this.delayMinuteTxt.Name = "delayMinuteTxt";
            this.delayMinuteTxt.Size = new System.Drawing.Size(51, 21);
            this.delayMinuteTxt.TabIndex = 10;
            this.delayMinuteTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(201, 153);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "分钟";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(73, 190);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 12;
            this.label6.Text = "Vod控制端口";
            // 
            // vodControlPortTxt
            // 
            this.vodControlPortTxt.Location = new System.Drawing.Point(144, 187);
            this.vodControlPortTxt.Name = "vodControlPortTxt";
            this.vodControlPortTxt.Size = new System.Drawing.Size(51, 21);
            this.vodControlPortTxt.TabIndex = 13;
            this.vodControlPortTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(73, 227);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 14;
            this.label7.Text = "Vod计费端口";
            // 
            // vodBillPortTxt
            // 
            this.vodBillPortTxt.Location = new System.Drawing.Point(144, 224);
            this.vodBillPortTxt.Name = "vodBillPortTxt";
            this.vodBillPortTxt.Size = new System.Drawing.Size(51, 21);
            this.vodBillPortTxt.TabIndex = 15;
            this.vodBillPortTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // isDisabledChk
            // 
            this.isDisabledChk.AutoSize = true;
            this.isDisabledChk.ForeColor = System.Drawing.Color.Red;
            this.isDisabledChk.Location = new System.Drawing.Point(144, 262);
            this.isDisabledChk.Name = "isDisabledChk";
            this.isDisabledChk.Size = new System.Drawing.Size(48, 16);
            this.isDisabledChk.TabIndex = 16;
            this.isDisabledChk.Text = "禁用";
            this.isDisabledChk.UseVisualStyleBackColor = true;
            // 
            // VodSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.isDisabledChk);
            this.Controls.Add(this.vodBillPortTxt);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.vodControlPortTxt);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.delayMinuteTxt);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.intervalTxt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.settingBtn);
            this.Controls.Add(this.vodTypeCmb);
            this.Controls.Add(this.label2);
            this.Name = "VodSettingControl";
            this.Size = new System.Drawing.Size(441, 312);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox vodTypeCmb;
        private System.Windows.Forms.Button settingBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox intervalTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox delayMinuteTxt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox vodControlPortTxt;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox vodBillPortTxt;
        private System.Windows.Forms.CheckBox isDisabledChk;
    }
}
