namespace CSharpDemo
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnScanAndRecog = new System.Windows.Forms.Button();
            this.textBoxScanSize = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textBoxCardType = new System.Windows.Forms.TextBox();
            this.textBoxUserID = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.labelCardType = new System.Windows.Forms.Label();
            this.btnLoadKernal = new System.Windows.Forms.Button();
            this.btnGetSDKVersion = new System.Windows.Forms.Button();
            this.groupBoxDisplayResult = new System.Windows.Forms.GroupBox();
            this.textBoxDisplayResult = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnGetDeviceSN = new System.Windows.Forms.Button();
            this.btnGetBtnStatus = new System.Windows.Forms.Button();
            this.btnCurrDeviceName = new System.Windows.Forms.Button();
            this.btnCheckDeviceOnLine = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxVertResolution = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxHoriResolution = new System.Windows.Forms.TextBox();
            this.btnSetImageResolution = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxImageHeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxImageWidth = new System.Windows.Forms.TextBox();
            this.btnSetImageSize = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxImageType = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxLightType = new System.Windows.Forms.TextBox();
            this.btnSetImageProperty = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnScanAndRecog);
            this.groupBox1.Controls.Add(this.textBoxScanSize);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.textBoxCardType);
            this.groupBox1.Controls.Add(this.textBoxUserID);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.labelCardType);
            this.groupBox1.Controls.Add(this.btnLoadKernal);
            this.groupBox1.Location = new System.Drawing.Point(24, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(226, 182);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "扫描识别流程";
            // 
            // btnScanAndRecog
            // 
            this.btnScanAndRecog.Location = new System.Drawing.Point(56, 143);
            this.btnScanAndRecog.Name = "btnScanAndRecog";
            this.btnScanAndRecog.Size = new System.Drawing.Size(115, 23);
            this.btnScanAndRecog.TabIndex = 8;
            this.btnScanAndRecog.Text = "识别";
            this.btnScanAndRecog.UseVisualStyleBackColor = true;
            this.btnScanAndRecog.Click += new System.EventHandler(this.btnScanAndRecog_Click);
            // 
            // textBoxScanSize
            // 
            this.textBoxScanSize.Location = new System.Drawing.Point(78, 113);
            this.textBoxScanSize.Name = "textBoxScanSize";
            this.textBoxScanSize.Size = new System.Drawing.Size(140, 21);
            this.textBoxScanSize.TabIndex = 7;
            this.textBoxScanSize.Text = "2";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 118);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(65, 12);
            this.label20.TabIndex = 6;
            this.label20.Text = "扫描尺寸：";
            // 
            // textBoxCardType
            // 
            this.textBoxCardType.Location = new System.Drawing.Point(79, 83);
            this.textBoxCardType.Name = "textBoxCardType";
            this.textBoxCardType.Size = new System.Drawing.Size(140, 21);
            this.textBoxCardType.TabIndex = 5;
            this.textBoxCardType.Text = "2";
            // 
            // textBoxUserID
            // 
            this.textBoxUserID.Location = new System.Drawing.Point(82, 29);
            this.textBoxUserID.Name = "textBoxUserID";
            this.textBoxUserID.Size = new System.Drawing.Size(140, 21);
            this.textBoxUserID.TabIndex = 4;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 32);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(53, 12);
            this.label19.TabIndex = 3;
            this.label19.Text = "用户ID：";
            // 
            // labelCardType
            // 
            this.labelCardType.AutoSize = true;
            this.labelCardType.Location = new System.Drawing.Point(9, 88);
            this.labelCardType.Name = "labelCardType";
            this.labelCardType.Size = new System.Drawing.Size(65, 12);
            this.labelCardType.TabIndex = 2;
            this.labelCardType.Text = "证件类型：";
            // 
            // btnLoadKernal
            // 
            this.btnLoadKernal.Location = new System.Drawing.Point(55, 54);
            this.btnLoadKernal.Name = "btnLoadKernal";
            this.btnLoadKernal.Size = new System.Drawing.Size(115, 23);
            this.btnLoadKernal.TabIndex = 0;
            this.btnLoadKernal.Text = "加载核心";
            this.btnLoadKernal.UseVisualStyleBackColor = true;
            this.btnLoadKernal.Click += new System.EventHandler(this.btnLoadKernal_Click);
            // 
            // btnGetSDKVersion
            // 
            this.btnGetSDKVersion.Location = new System.Drawing.Point(29, 67);
            this.btnGetSDKVersion.Name = "btnGetSDKVersion";
            this.btnGetSDKVersion.Size = new System.Drawing.Size(132, 23);
            this.btnGetSDKVersion.TabIndex = 0;
            this.btnGetSDKVersion.Text = "获取SDK版本号";
            this.btnGetSDKVersion.UseVisualStyleBackColor = true;
            this.btnGetSDKVersion.Click += new System.EventHandler(this.btnGetSDKVersion_Click);
            // 
            // groupBoxDisplayResult
            // 
            this.groupBoxDisplayResult.Location = new System.Drawing.Point(20, 297);
            this.groupBoxDisplayResult.Name = "groupBoxDisplayResult";
            this.groupBoxDisplayResult.Size = new System.Drawing.Size(747, 213);
            this.groupBoxDisplayResult.TabIndex = 3;
            this.groupBoxDisplayResult.TabStop = false;
            this.groupBoxDisplayResult.Text = "显示结果";
            // 
            // textBoxDisplayResult
            // 
            this.textBoxDisplayResult.Location = new System.Drawing.Point(38, 319);
            this.textBoxDisplayResult.Multiline = true;
            this.textBoxDisplayResult.Name = "textBoxDisplayResult";
            this.textBoxDisplayResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDisplayResult.Size = new System.Drawing.Size(708, 171);
            this.textBoxDisplayResult.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnGetDeviceSN);
            this.groupBox2.Controls.Add(this.btnGetBtnStatus);
            this.groupBox2.Controls.Add(this.btnCurrDeviceName);
            this.groupBox2.Controls.Add(this.btnCheckDeviceOnLine);
            this.groupBox2.Controls.Add(this.btnGetSDKVersion);
            this.groupBox2.Location = new System.Drawing.Point(469, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(183, 211);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "其他接口调用";
            // 
            // btnGetDeviceSN
            // 
            this.btnGetDeviceSN.Location = new System.Drawing.Point(29, 173);
            this.btnGetDeviceSN.Name = "btnGetDeviceSN";
            this.btnGetDeviceSN.Size = new System.Drawing.Size(132, 23);
            this.btnGetDeviceSN.TabIndex = 4;
            this.btnGetDeviceSN.Text = "获取当前设备序列号";
            this.btnGetDeviceSN.UseVisualStyleBackColor = true;
            this.btnGetDeviceSN.Click += new System.EventHandler(this.btnGetDeviceSN_Click);
            // 
            // btnGetBtnStatus
            // 
            this.btnGetBtnStatus.Location = new System.Drawing.Point(29, 138);
            this.btnGetBtnStatus.Name = "btnGetBtnStatus";
            this.btnGetBtnStatus.Size = new System.Drawing.Size(132, 23);
            this.btnGetBtnStatus.TabIndex = 3;
            this.btnGetBtnStatus.Text = "检测按钮状态";
            this.btnGetBtnStatus.UseVisualStyleBackColor = true;
            this.btnGetBtnStatus.Click += new System.EventHandler(this.btnGetBtnStatus_Click);
            // 
            // btnCurrDeviceName
            // 
            this.btnCurrDeviceName.Location = new System.Drawing.Point(29, 35);
            this.btnCurrDeviceName.Name = "btnCurrDeviceName";
            this.btnCurrDeviceName.Size = new System.Drawing.Size(132, 23);
            this.btnCurrDeviceName.TabIndex = 2;
            this.btnCurrDeviceName.Text = "获取当前设备名称";
            this.btnCurrDeviceName.UseVisualStyleBackColor = true;
            this.btnCurrDeviceName.Click += new System.EventHandler(this.btnCurrDeviceName_Click);
            // 
            // btnCheckDeviceOnLine
            // 
            this.btnCheckDeviceOnLine.Location = new System.Drawing.Point(29, 105);
            this.btnCheckDeviceOnLine.Name = "btnCheckDeviceOnLine";
            this.btnCheckDeviceOnLine.Size = new System.Drawing.Size(132, 23);
            this.btnCheckDeviceOnLine.TabIndex = 1;
            this.btnCheckDeviceOnLine.Text = "检测设备是否在线";
            this.btnCheckDeviceOnLine.UseVisualStyleBackColor = true;
            this.btnCheckDeviceOnLine.Click += new System.EventHandler(this.btnCheckDeviceOnLine_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.textBoxVertResolution);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.textBoxHoriResolution);
            this.groupBox3.Controls.Add(this.btnSetImageResolution);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.textBoxImageHeight);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.textBoxImageWidth);
            this.groupBox3.Controls.Add(this.btnSetImageSize);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.textBoxImageType);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.textBoxLightType);
            this.groupBox3.Controls.Add(this.btnSetImageProperty);
            this.groupBox3.Location = new System.Drawing.Point(270, 7);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(182, 265);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "扫描参数设置接口";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(139, 210);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(23, 12);
            this.label7.TabIndex = 26;
            this.label7.Text = "DPI";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(141, 185);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(23, 12);
            this.label8.TabIndex = 25;
            this.label8.Text = "DPI";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 211);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 12);
            this.label9.TabIndex = 24;
            this.label9.Text = "垂直方向:";
            // 
            // textBoxVertResolution
            // 
            this.textBoxVertResolution.Location = new System.Drawing.Point(71, 205);
            this.textBoxVertResolution.Name = "textBoxVertResolution";
            this.textBoxVertResolution.Size = new System.Drawing.Size(62, 21);
            this.textBoxVertResolution.TabIndex = 23;
            this.textBoxVertResolution.Text = "300";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(9, 186);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 12);
            this.label10.TabIndex = 22;
            this.label10.Text = "水平方向:";
            // 
            // textBoxHoriResolution
            // 
            this.textBoxHoriResolution.Location = new System.Drawing.Point(69, 180);
            this.textBoxHoriResolution.Name = "textBoxHoriResolution";
            this.textBoxHoriResolution.Size = new System.Drawing.Size(66, 21);
            this.textBoxHoriResolution.TabIndex = 21;
            this.textBoxHoriResolution.Text = "300";
            // 
            // btnSetImageResolution
            // 
            this.btnSetImageResolution.Location = new System.Drawing.Point(11, 232);
            this.btnSetImageResolution.Name = "btnSetImageResolution";
            this.btnSetImageResolution.Size = new System.Drawing.Size(82, 20);
            this.btnSetImageResolution.TabIndex = 20;
            this.btnSetImageResolution.Text = "设置";
            this.btnSetImageResolution.UseVisualStyleBackColor = true;
            this.btnSetImageResolution.Click += new System.EventHandler(this.btnSetImageResolution_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(115, 129);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 19;
            this.label5.Text = "英寸/1000";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(116, 104);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 18;
            this.label6.Text = "英寸/1000";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "图像高:";
            // 
            // textBoxImageHeight
            // 
            this.textBoxImageHeight.Location = new System.Drawing.Point(60, 124);
            this.textBoxImageHeight.Name = "textBoxImageHeight";
            this.textBoxImageHeight.Size = new System.Drawing.Size(47, 21);
            this.textBoxImageHeight.TabIndex = 16;
            this.textBoxImageHeight.Text = "0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "图像宽:";
            // 
            // textBoxImageWidth
            // 
            this.textBoxImageWidth.Location = new System.Drawing.Point(58, 99);
            this.textBoxImageWidth.Name = "textBoxImageWidth";
            this.textBoxImageWidth.Size = new System.Drawing.Size(49, 21);
            this.textBoxImageWidth.TabIndex = 14;
            this.textBoxImageWidth.Text = "0";
            // 
            // btnSetImageSize
            // 
            this.btnSetImageSize.Location = new System.Drawing.Point(11, 151);
            this.btnSetImageSize.Name = "btnSetImageSize";
            this.btnSetImageSize.Size = new System.Drawing.Size(82, 20);
            this.btnSetImageSize.TabIndex = 13;
            this.btnSetImageSize.Text = "设置";
            this.btnSetImageSize.UseVisualStyleBackColor = true;
            this.btnSetImageSize.Click += new System.EventHandler(this.btnSetImageSize_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "图像类型:";
            // 
            // textBoxImageType
            // 
            this.textBoxImageType.Location = new System.Drawing.Point(74, 45);
            this.textBoxImageType.Name = "textBoxImageType";
            this.textBoxImageType.Size = new System.Drawing.Size(89, 21);
            this.textBoxImageType.TabIndex = 11;
            this.textBoxImageType.Text = "1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "光源类型:";
            // 
            // textBoxLightType
            // 
            this.textBoxLightType.Location = new System.Drawing.Point(75, 20);
            this.textBoxLightType.Name = "textBoxLightType";
            this.textBoxLightType.Size = new System.Drawing.Size(89, 21);
            this.textBoxLightType.TabIndex = 9;
            this.textBoxLightType.Text = "1";
            // 
            // btnSetImageProperty
            // 
            this.btnSetImageProperty.Location = new System.Drawing.Point(12, 72);
            this.btnSetImageProperty.Name = "btnSetImageProperty";
            this.btnSetImageProperty.Size = new System.Drawing.Size(82, 20);
            this.btnSetImageProperty.TabIndex = 0;
            this.btnSetImageProperty.Text = "设置";
            this.btnSetImageProperty.UseVisualStyleBackColor = true;
            this.btnSetImageProperty.Click += new System.EventHandler(this.btnSetImageProperty_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 529);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.textBoxDisplayResult);
            this.Controls.Add(this.groupBoxDisplayResult);
            this.Controls.Add(this.groupBox1);
            this.Name = "Form1";
            this.Text = "Zennetor ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelCardType;
        private System.Windows.Forms.Button btnLoadKernal;
        private System.Windows.Forms.Button btnGetSDKVersion;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBoxUserID;
        private System.Windows.Forms.GroupBox groupBoxDisplayResult;
        private System.Windows.Forms.TextBox textBoxDisplayResult;
        private System.Windows.Forms.TextBox textBoxScanSize;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBoxCardType;
        private System.Windows.Forms.Button btnScanAndRecog;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnCheckDeviceOnLine;
        private System.Windows.Forms.Button btnCurrDeviceName;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnSetImageProperty;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxImageType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxLightType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxImageHeight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxImageWidth;
        private System.Windows.Forms.Button btnSetImageSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxVertResolution;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxHoriResolution;
        private System.Windows.Forms.Button btnSetImageResolution;
        private System.Windows.Forms.Button btnGetBtnStatus;
        private System.Windows.Forms.Button btnGetDeviceSN;

        private System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
    }
}
