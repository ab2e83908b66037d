namespace PMS.Client
{
    partial class RestartSettingForm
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.isEnableTimingRebootChk = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rebootIntervalNum = new System.Windows.Forms.NumericUpDown();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.rebootIntervalNum)).BeginInit();
            this.SuspendLayout();
            // 
            // isEnableTimingRebootChk
            // 
            this.isEnableTimingRebootChk.AutoSize = true;
            this.isEnableTimingRebootChk.Location = new System.Drawing.Point(22, 20);
            this.isEnableTimingRebootChk.Name = "isEnableTimingRebootChk";
            this.isEnableTimingRebootChk.Size = new System.Drawing.Size(96, 16);
            this.isEnableTimingRebootChk.TabIndex = 0;
            this.isEnableTimingRebootChk.Text = "启用定时重启";
            this.isEnableTimingRebootChk.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(173, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "未收到话单时重启间隔(小时):";
            // 
            // rebootIntervalNum
            // 
            this.rebootIntervalNum.Location = new System.Drawing.Point(199, 48);
            this.rebootIntervalNum.Maximum = new decimal(new int[] { 720, 0, 0, 0 });
            this.rebootIntervalNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.rebootIntervalNum.Name = "rebootIntervalNum";
            this.rebootIntervalNum.Size = new System.Drawing.Size(60, 21);
            this.rebootIntervalNum.TabIndex = 2;
            this.rebootIntervalNum.Value = new decimal(new int[] { 24, 0, 0, 0 });
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(103, 88);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "确  定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(184, 88);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "取  消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // RestartSettingForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(284, 128);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.rebootIntervalNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.isEnableTimingRebootChk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RestartSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "定时重启";
            ((System.ComponentModel.ISupportInitialize)(this.rebootIntervalNum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox isEnableTimingRebootChk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown rebootIntervalNum;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
    }
}
