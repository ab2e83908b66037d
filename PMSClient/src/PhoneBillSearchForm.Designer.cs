namespace PMS.Client
{
    partial class PhoneBillSearchForm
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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.departmentCmb = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.phoneNoTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.startDateDtp = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.endDateDtp = new System.Windows.Forms.DateTimePicker();
            this.searchBtn = new System.Windows.Forms.Button();
            this.phoneBillTable = new System.Windows.Forms.DataGridView();
            this.IDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DepartmentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CallNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalledNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CallTypeNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CallDateTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CallTimeSpan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Money = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.sumMoneyLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.phoneBillTable)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.departmentCmb);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.phoneNoTxt);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.startDateDtp);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.endDateDtp);
            this.groupBox1.Controls.Add(this.searchBtn);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(923, 71);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 36);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "部门:";
            // 
            // departmentCmb
            // 
            this.departmentCmb.FormattingEnabled = true;
            this.departmentCmb.Location = new System.Drawing.Point(41, 32);
            this.departmentCmb.Name = "departmentCmb";
            this.departmentCmb.Size = new System.Drawing.Size(95, 20);
            this.departmentCmb.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(140, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "分机号:";
            // 
            // phoneNoTxt
            // 
            this.phoneNoTxt.Location = new System.Drawing.Point(193, 32);
            this.phoneNoTxt.Name = "phoneNoTxt";
            this.phoneNoTxt.Size = new System.Drawing.Size(83, 21);
            this.phoneNoTxt.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(282, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "通话时间:从";
            // 
            // startDateDtp
            // 
            this.startDateDtp.Location = new System.Drawing.Point(359, 31);
            this.startDateDtp.Name = "startDateDtp";
            this.startDateDtp.Size = new System.Drawing.Size(130, 21);
            this.startDateDtp.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(495, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "到";
            // 
            // endDateDtp
            // 
            this.endDateDtp.Location = new System.Drawing.Point(518, 31);
            this.endDateDtp.Name = "endDateDtp";
            this.endDateDtp.Size = new System.Drawing.Size(125, 21);
            this.endDateDtp.TabIndex = 7;
            // 
            // searchBtn
            // 
            this.searchBtn.Location = new System.Drawing.Point(649, 26);
            this.searchBtn.Name = "searchBtn";
            this.searchBtn.Size = new System.Drawing.Size(75, 30);
            this.searchBtn.TabIndex = 8;
            this.searchBtn.Text = "查 询";
            this.searchBtn.UseVisualStyleBackColor = true;
            this.searchBtn.Click += new System.EventHandler(this.searchBtn_Click);
            // 
            // phoneBillTable
            // 
            this.phoneBillTable.AllowUserToAddRows = false;
            this.phoneBillTable.AutoGenerateColumns = false;
            this.phoneBillTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.phoneBillTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.phoneBillTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IDColumn,
            this.DepartmentColumn,
            this.CallNumberColumn,
            this.CalledNumberColumn,
            this.CallTypeNameColumn,
            this.CallDateTimeColumn,
            this.CallTimeSpan,
            this.Money});
            this.phoneBillTable.ContextMenuStrip = this.contextMenu;
            this.phoneBillTable.Location = new System.Drawing.Point(12, 98);
            this.phoneBillTable.Name = "phoneBillTable";
            this.phoneBillTable.ReadOnly = true;
            this.phoneBillTable.RowTemplate.Height = 23;
            this.phoneBillTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.phoneBillTable.Size = new System.Drawing.Size(923, 351);
            this.phoneBillTable.TabIndex = 1;
            this.phoneBillTable.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.phoneBillTable_RowPostPaint);
            this.phoneBillTable.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.phoneBillTable_CellFormatting);
            // 
            // IDColumn
            // 
            this.IDColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IDColumn.DataPropertyName = "ID";
            this.IDColumn.HeaderText = "ID";
            this.IDColumn.Name = "IDColumn";
            this.IDColumn.ReadOnly = true;
            this.IDColumn.Visible = false;
            // 
            // DepartmentColumn
            // 
            this.DepartmentColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DepartmentColumn.DataPropertyName = "DepartmentName";
            this.DepartmentColumn.HeaderText = "部门";
            this.DepartmentColumn.Name = "DepartmentColumn";
            this.DepartmentColumn.ReadOnly = true;
            // 
            // CallNumberColumn
            // 
            this.CallNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CallNumberColumn.DataPropertyName = "CallNumber";
            this.CallNumberColumn.HeaderText = "分机号";
            this.CallNumberColumn.Name = "CallNumberColumn";
            this.CallNumberColumn.ReadOnly = true;
            // 
            // CalledNumberColumn
            // 
            this.CalledNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CalledNumberColumn.DataPropertyName = "CalledNumber";
            this.CalledNumberColumn.HeaderText = "被叫号码";
            this.CalledNumberColumn.Name = "CalledNumberColumn";
            this.CalledNumberColumn.ReadOnly = true;
            // 
            // CallTypeNameColumn
            // 
            this.CallTypeNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CallTypeNameColumn.DataPropertyName = "CallTypeName";
            this.CallTypeNameColumn.HeaderText = "通话类型";
            this.CallTypeNameColumn.Name = "CallTypeNameColumn";
            this.CallTypeNameColumn.ReadOnly = true;
            // 
            // CallDateTimeColumn
            // 
            this.CallDateTimeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CallDateTimeColumn.DataPropertyName = "CallDateTime";
            this.CallDateTimeColumn.HeaderText = "通话时间";
            this.CallDateTimeColumn.Name = "CallDateTimeColumn";
            this.CallDateTimeColumn.ReadOnly = true;
            // 
            // CallTimeSpan
            // 
            this.CallTimeSpan.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CallTimeSpan.DataPropertyName = "CallTimeSpan";
            this.CallTimeSpan.HeaderText = "通话时长";
            this.CallTimeSpan.Name = "CallTimeSpan";
            this.CallTimeSpan.ReadOnly = true;
            // 
            // Money
            // 
            this.Money.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Money.DataPropertyName = "Money";
            this.Money.HeaderText = "金额";
            this.Money.Name = "Money";
            this.Money.ReadOnly = true;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(95, 26);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Size = new System.Drawing.Size(94, 22);
            this.deleteMenuItem.Text = "删除";
            this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(795, 469);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "话费合计:";
            // 
            // sumMoneyLabel
            // 
            this.sumMoneyLabel.AutoSize = true;
            this.sumMoneyLabel.Location = new System.Drawing.Point(872, 469);
            this.sumMoneyLabel.Name = "sumMoneyLabel";
            this.sumMoneyLabel.Size = new System.Drawing.Size(29, 12);
            this.sumMoneyLabel.TabIndex = 3;
            this.sumMoneyLabel.Text = "0.00";
            // 
            // PhoneBillSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(947, 501);
            this.Controls.Add(this.phoneBillTable);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.sumMoneyLabel);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhoneBillSearchForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "话单查询";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.phoneBillTable)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox departmentCmb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox phoneNoTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker startDateDtp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker endDateDtp;
        private System.Windows.Forms.Button searchBtn;
        private System.Windows.Forms.DataGridView phoneBillTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn IDColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DepartmentColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CallNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CalledNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CallTypeNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CallDateTimeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CallTimeSpan;
        private System.Windows.Forms.DataGridViewTextBoxColumn Money;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label sumMoneyLabel;
    }
}
