namespace PMS.Client
{
    partial class PhoneRateConfigForm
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
            this.rateTable = new System.Windows.Forms.DataGridView();
            this.HeaderColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FirstTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FirstRateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitRateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DiscountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SurchargeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.headerTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.typeNameTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.firstTimeTxt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.firstRateTxt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.unitTimeTxt = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.unitRateTxt = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.discountTxt = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.surchargeTxt = new System.Windows.Forms.TextBox();
            this.newBtn = new System.Windows.Forms.Button();
            this.editBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.rateTable)).BeginInit();
            this.SuspendLayout();
            // 
            // rateTable
            // 
            this.rateTable.AllowUserToAddRows = false;
            this.rateTable.AutoGenerateColumns = false;
            this.rateTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.rateTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.rateTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.HeaderColumn,
            this.TypeNameColumn,
            this.FirstTimeColumn,
            this.FirstRateColumn,
            this.UnitTimeColumn,
            this.UnitRateColumn,
            this.DiscountColumn,
            this.SurchargeColumn});
            this.rateTable.Location = new System.Drawing.Point(12, 12);
            this.rateTable.Name = "rateTable";
            this.rateTable.MultiSelect = false;
            this.rateTable.ReadOnly = true;
            this.rateTable.RowTemplate.Height = 23;
            this.rateTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.rateTable.Size = new System.Drawing.Size(760, 280);
            this.rateTable.TabIndex = 0;
            this.rateTable.SelectionChanged += new System.EventHandler(this.rateTable_SelectionChanged);
            // 
            // HeaderColumn
            // 
            this.HeaderColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.HeaderColumn.DataPropertyName = "Header";
            this.HeaderColumn.HeaderText = "号码前缀";
            this.HeaderColumn.Name = "HeaderColumn";
            this.HeaderColumn.ReadOnly = true;
            // 
            // TypeNameColumn
            // 
            this.TypeNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TypeNameColumn.DataPropertyName = "TypeName";
            this.TypeNameColumn.HeaderText = "通话类型";
            this.TypeNameColumn.Name = "TypeNameColumn";
            this.TypeNameColumn.ReadOnly = true;
            // 
            // FirstTimeColumn
            // 
            this.FirstTimeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FirstTimeColumn.DataPropertyName = "FirstTime";
            this.FirstTimeColumn.HeaderText = "首时长(秒)";
            this.FirstTimeColumn.Name = "FirstTimeColumn";
            this.FirstTimeColumn.ReadOnly = true;
            // 
            // FirstRateColumn
            // 
            this.FirstRateColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FirstRateColumn.DataPropertyName = "FirstRate";
            this.FirstRateColumn.HeaderText = "首时段费用";
            this.FirstRateColumn.Name = "FirstRateColumn";
            this.FirstRateColumn.ReadOnly = true;
            // 
            // UnitTimeColumn
            // 
            this.UnitTimeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.UnitTimeColumn.DataPropertyName = "UnitTime";
            this.UnitTimeColumn.HeaderText = "单位时长(秒)";
            this.UnitTimeColumn.Name = "UnitTimeColumn";
            this.UnitTimeColumn.ReadOnly = true;
            // 
            // UnitRateColumn
            // 
            this.UnitRateColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.UnitRateColumn.DataPropertyName = "UnitRate";
            this.UnitRateColumn.HeaderText = "单位费用";
            this.UnitRateColumn.Name = "UnitRateColumn";
            this.UnitRateColumn.ReadOnly = true;
            // 
            // DiscountColumn
            // 
            this.DiscountColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DiscountColumn.DataPropertyName = "Discount";
            this.DiscountColumn.HeaderText = "折扣";
            this.DiscountColumn.Name = "DiscountColumn";
            this.DiscountColumn.ReadOnly = true;
            // 
            // SurchargeColumn
            // 
            this.SurchargeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SurchargeColumn.DataPropertyName = "Surcharge";
            this.SurchargeColumn.HeaderText = "附加费";
            this.SurchargeColumn.Name = "SurchargeColumn";
            this.SurchargeColumn.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 309);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "号码前缀:";
            // 
            // headerTxt
            // 
            this.headerTxt.Location = new System.Drawing.Point(97, 305);
            this.headerTxt.Name = "headerTxt";
            this.headerTxt.Size = new System.Drawing.Size(90, 21);
            this.headerTxt.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(202, 309);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "通话类型:";
            // 
            // typeNameTxt
            // 
            this.typeNameTxt.Location = new System.Drawing.Point(287, 305);
            this.typeNameTxt.Name = "typeNameTxt";
            this.typeNameTxt.Size = new System.Drawing.Size(90, 21);
            this.typeNameTxt.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(392, 309);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "首时长(秒):";
            // 
            // firstTimeTxt
            // 
            this.firstTimeTxt.Location = new System.Drawing.Point(477, 305);
            this.firstTimeTxt.Name = "firstTimeTxt";
            this.firstTimeTxt.Size = new System.Drawing.Size(90, 21);
            this.firstTimeTxt.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(582, 309);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "首时段费用:";
            // 
            // firstRateTxt
            // 
            this.firstRateTxt.Location = new System.Drawing.Point(667, 305);
            this.firstRateTxt.Name = "firstRateTxt";
            this.firstRateTxt.Size = new System.Drawing.Size(90, 21);
            this.firstRateTxt.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 339);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "单位时长(秒):";
            // 
            // unitTimeTxt
            // 
            this.unitTimeTxt.Location = new System.Drawing.Point(97, 335);
            this.unitTimeTxt.Name = "unitTimeTxt";
            this.unitTimeTxt.Size = new System.Drawing.Size(90, 21);
            this.unitTimeTxt.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(202, 339);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 12);
            this.label6.TabIndex = 11;
            this.label6.Text = "单位费用:";
            // 
            // unitRateTxt
            // 
            this.unitRateTxt.Location = new System.Drawing.Point(287, 335);
            this.unitRateTxt.Name = "unitRateTxt";
            this.unitRateTxt.Size = new System.Drawing.Size(90, 21);
            this.unitRateTxt.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(392, 339);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "折扣:";
            // 
            // discountTxt
            // 
            this.discountTxt.Location = new System.Drawing.Point(477, 335);
            this.discountTxt.Name = "discountTxt";
            this.discountTxt.Size = new System.Drawing.Size(90, 21);
            this.discountTxt.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(582, 339);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 12);
            this.label8.TabIndex = 15;
            this.label8.Text = "附加费:";
            // 
            // surchargeTxt
            // 
            this.surchargeTxt.Location = new System.Drawing.Point(667, 335);
            this.surchargeTxt.Name = "surchargeTxt";
            this.surchargeTxt.Size = new System.Drawing.Size(90, 21);
            this.surchargeTxt.TabIndex = 16;
            // 
            // newBtn
            // 
            this.newBtn.Location = new System.Drawing.Point(535, 370);
            this.newBtn.Name = "newBtn";
            this.newBtn.Size = new System.Drawing.Size(75, 23);
            this.newBtn.TabIndex = 17;
            this.newBtn.Text = "新  建";
            this.newBtn.UseVisualStyleBackColor = true;
            this.newBtn.Click += new System.EventHandler(this.newBtn_Click);
            // 
            // editBtn
            // 
            this.editBtn.Location = new System.Drawing.Point(616, 370);
            this.editBtn.Name = "editBtn";
            this.editBtn.Size = new System.Drawing.Size(75, 23);
            this.editBtn.TabIndex = 18;
            this.editBtn.Text = "修  改";
            this.editBtn.UseVisualStyleBackColor = true;
            this.editBtn.Click += new System.EventHandler(this.editBtn_Click);
            // 
            // deleteBtn
            // 
            this.deleteBtn.Location = new System.Drawing.Point(697, 370);
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(75, 23);
            this.deleteBtn.TabIndex = 19;
            this.deleteBtn.Text = "删  除";
            this.deleteBtn.UseVisualStyleBackColor = true;
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // PhoneRateConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 405);
            this.Controls.Add(this.rateTable);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.headerTxt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.typeNameTxt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.firstTimeTxt);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.firstRateTxt);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.unitTimeTxt);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.unitRateTxt);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.discountTxt);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.surchargeTxt);
            this.Controls.Add(this.newBtn);
            this.Controls.Add(this.editBtn);
            this.Controls.Add(this.deleteBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhoneRateConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "费率配置";
            ((System.ComponentModel.ISupportInitialize)(this.rateTable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView rateTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn HeaderColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FirstTimeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FirstRateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitTimeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitRateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DiscountColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn SurchargeColumn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox headerTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox typeNameTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox firstTimeTxt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox firstRateTxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox unitTimeTxt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox unitRateTxt;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox discountTxt;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox surchargeTxt;
        private System.Windows.Forms.Button newBtn;
        private System.Windows.Forms.Button editBtn;
        private System.Windows.Forms.Button deleteBtn;
    }
}
