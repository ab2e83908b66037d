namespace PMS.Client
{
    partial class PhoneDepartmentForm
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.departmentTable = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BaseFeeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.nameTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.baseFeeTxt = new System.Windows.Forms.TextBox();
            this.newDepartmentBtn = new System.Windows.Forms.Button();
            this.editDepartmentBtn = new System.Windows.Forms.Button();
            this.deleteDepartmentBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.phoneTable = new System.Windows.Forms.DataGridView();
            this.PhoneNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShortNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LongNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PbxNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.phoneNoTxt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.shortNoTxt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.longNoTxt = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pbxNoTxt = new System.Windows.Forms.TextBox();
            this.newPhoneBtn = new System.Windows.Forms.Button();
            this.editPhoneBtn = new System.Windows.Forms.Button();
            this.deletePhoneBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.departmentTable)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.phoneTable)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.departmentTable);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nameTxt);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.baseFeeTxt);
            this.groupBox1.Controls.Add(this.newDepartmentBtn);
            this.groupBox1.Controls.Add(this.editDepartmentBtn);
            this.groupBox1.Controls.Add(this.deleteDepartmentBtn);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(330, 360);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "部门";
            // 
            // departmentTable
            // 
            this.departmentTable.AllowUserToAddRows = false;
            this.departmentTable.AutoGenerateColumns = false;
            this.departmentTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.departmentTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.departmentTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.BaseFeeColumn});
            this.departmentTable.Location = new System.Drawing.Point(10, 20);
            this.departmentTable.Name = "departmentTable";
            this.departmentTable.MultiSelect = false;
            this.departmentTable.ReadOnly = true;
            this.departmentTable.RowTemplate.Height = 23;
            this.departmentTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.departmentTable.Size = new System.Drawing.Size(310, 250);
            this.departmentTable.TabIndex = 0;
            this.departmentTable.SelectionChanged += new System.EventHandler(this.departmentTable_SelectionChanged);
            // 
            // NameColumn
            // 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameColumn.DataPropertyName = "Name";
            this.NameColumn.HeaderText = "部门名称";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // BaseFeeColumn
            // 
            this.BaseFeeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.BaseFeeColumn.DataPropertyName = "BaseFee";
            this.BaseFeeColumn.HeaderText = "座机费";
            this.BaseFeeColumn.Name = "BaseFeeColumn";
            this.BaseFeeColumn.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 285);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "名称:";
            // 
            // nameTxt
            // 
            this.nameTxt.Location = new System.Drawing.Point(50, 281);
            this.nameTxt.Name = "nameTxt";
            this.nameTxt.Size = new System.Drawing.Size(100, 21);
            this.nameTxt.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(165, 285);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "座机费:";
            // 
            // baseFeeTxt
            // 
            this.baseFeeTxt.Location = new System.Drawing.Point(215, 281);
            this.baseFeeTxt.Name = "baseFeeTxt";
            this.baseFeeTxt.Size = new System.Drawing.Size(100, 21);
            this.baseFeeTxt.TabIndex = 4;
            // 
            // newDepartmentBtn
            // 
            this.newDepartmentBtn.Location = new System.Drawing.Point(10, 320);
            this.newDepartmentBtn.Name = "newDepartmentBtn";
            this.newDepartmentBtn.Size = new System.Drawing.Size(75, 23);
            this.newDepartmentBtn.TabIndex = 5;
            this.newDepartmentBtn.Text = "新  建";
            this.newDepartmentBtn.UseVisualStyleBackColor = true;
            this.newDepartmentBtn.Click += new System.EventHandler(this.newDepartmentBtn_Click);
            // 
            // editDepartmentBtn
            // 
            this.editDepartmentBtn.Location = new System.Drawing.Point(95, 320);
            this.editDepartmentBtn.Name = "editDepartmentBtn";
            this.editDepartmentBtn.Size = new System.Drawing.Size(75, 23);
            this.editDepartmentBtn.TabIndex = 6;
            this.editDepartmentBtn.Text = "修  改";
            this.editDepartmentBtn.UseVisualStyleBackColor = true;
            this.editDepartmentBtn.Click += new System.EventHandler(this.editDepartmentBtn_Click);
            // 
            // deleteDepartmentBtn
            // 
            this.deleteDepartmentBtn.Location = new System.Drawing.Point(180, 320);
            this.deleteDepartmentBtn.Name = "deleteDepartmentBtn";
            this.deleteDepartmentBtn.Size = new System.Drawing.Size(75, 23);
            this.deleteDepartmentBtn.TabIndex = 7;
            this.deleteDepartmentBtn.Text = "删  除";
            this.deleteDepartmentBtn.UseVisualStyleBackColor = true;
            this.deleteDepartmentBtn.Click += new System.EventHandler(this.deleteDepartmentBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.phoneTable);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.phoneNoTxt);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.shortNoTxt);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.longNoTxt);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.pbxNoTxt);
            this.groupBox2.Controls.Add(this.newPhoneBtn);
            this.groupBox2.Controls.Add(this.editPhoneBtn);
            this.groupBox2.Controls.Add(this.deletePhoneBtn);
            this.groupBox2.Location = new System.Drawing.Point(352, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(420, 360);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "分机号码";
            // 
            // phoneTable
            // 
            this.phoneTable.AllowUserToAddRows = false;
            this.phoneTable.AutoGenerateColumns = false;
            this.phoneTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.phoneTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.phoneTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PhoneNoColumn,
            this.ShortNoColumn,
            this.LongNoColumn,
            this.PbxNoColumn});
            this.phoneTable.Location = new System.Drawing.Point(10, 20);
            this.phoneTable.Name = "phoneTable";
            this.phoneTable.MultiSelect = false;
            this.phoneTable.ReadOnly = true;
            this.phoneTable.RowTemplate.Height = 23;
            this.phoneTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.phoneTable.Size = new System.Drawing.Size(400, 220);
            this.phoneTable.TabIndex = 0;
            this.phoneTable.SelectionChanged += new System.EventHandler(this.phoneTable_SelectionChanged);
            // 
            // PhoneNoColumn
            // 
            this.PhoneNoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PhoneNoColumn.DataPropertyName = "PhoneNo";
            this.PhoneNoColumn.HeaderText = "分机号";
            this.PhoneNoColumn.Name = "PhoneNoColumn";
            this.PhoneNoColumn.ReadOnly = true;
            // 
            // ShortNoColumn
            // 
            this.ShortNoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ShortNoColumn.DataPropertyName = "ShortPhoneNo";
            this.ShortNoColumn.HeaderText = "短号";
            this.ShortNoColumn.Name = "ShortNoColumn";
            this.ShortNoColumn.ReadOnly = true;
            // 
            // LongNoColumn
            // 
            this.LongNoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LongNoColumn.DataPropertyName = "LongPhoneNo";
            this.LongNoColumn.HeaderText = "长号";
            this.LongNoColumn.Name = "LongNoColumn";
            this.LongNoColumn.ReadOnly = true;
            // 
            // PbxNoColumn
            // 
            this.PbxNoColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PbxNoColumn.DataPropertyName = "PhoneNoPort";
            this.PbxNoColumn.HeaderText = "端口号";
            this.PbxNoColumn.Name = "PbxNoColumn";
            this.PbxNoColumn.ReadOnly = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 255);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "分机号:";
            // 
            // phoneNoTxt
            // 
            this.phoneNoTxt.Location = new System.Drawing.Point(60, 251);
            this.phoneNoTxt.Name = "phoneNoTxt";
            this.phoneNoTxt.Size = new System.Drawing.Size(120, 21);
            this.phoneNoTxt.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(210, 255);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "短号:";
            // 
            // shortNoTxt
            // 
            this.shortNoTxt.Location = new System.Drawing.Point(260, 251);
            this.shortNoTxt.Name = "shortNoTxt";
            this.shortNoTxt.Size = new System.Drawing.Size(120, 21);
            this.shortNoTxt.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 285);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "长号:";
            // 
            // longNoTxt
            // 
            this.longNoTxt.Location = new System.Drawing.Point(60, 281);
            this.longNoTxt.Name = "longNoTxt";
            this.longNoTxt.Size = new System.Drawing.Size(120, 21);
            this.longNoTxt.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(210, 285);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "端口号:";
            // 
            // pbxNoTxt
            // 
            this.pbxNoTxt.Location = new System.Drawing.Point(260, 281);
            this.pbxNoTxt.Name = "pbxNoTxt";
            this.pbxNoTxt.Size = new System.Drawing.Size(120, 21);
            this.pbxNoTxt.TabIndex = 8;
            // 
            // newPhoneBtn
            // 
            this.newPhoneBtn.Location = new System.Drawing.Point(10, 320);
            this.newPhoneBtn.Name = "newPhoneBtn";
            this.newPhoneBtn.Size = new System.Drawing.Size(75, 23);
            this.newPhoneBtn.TabIndex = 9;
            this.newPhoneBtn.Text = "新  建";
            this.newPhoneBtn.UseVisualStyleBackColor = true;
            this.newPhoneBtn.Click += new System.EventHandler(this.newPhoneBtn_Click);
            // 
            // editPhoneBtn
            // 
            this.editPhoneBtn.Location = new System.Drawing.Point(95, 320);
            this.editPhoneBtn.Name = "editPhoneBtn";
            this.editPhoneBtn.Size = new System.Drawing.Size(75, 23);
            this.editPhoneBtn.TabIndex = 10;
            this.editPhoneBtn.Text = "修  改";
            this.editPhoneBtn.UseVisualStyleBackColor = true;
            this.editPhoneBtn.Click += new System.EventHandler(this.editPhoneBtn_Click);
            // 
            // deletePhoneBtn
            // 
            this.deletePhoneBtn.Location = new System.Drawing.Point(180, 320);
            this.deletePhoneBtn.Name = "deletePhoneBtn";
            this.deletePhoneBtn.Size = new System.Drawing.Size(75, 23);
            this.deletePhoneBtn.TabIndex = 11;
            this.deletePhoneBtn.Text = "删  除";
            this.deletePhoneBtn.UseVisualStyleBackColor = true;
            this.deletePhoneBtn.Click += new System.EventHandler(this.deletePhoneBtn_Click);
            // 
            // PhoneDepartmentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 384);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhoneDepartmentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "分机号码";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.departmentTable)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.phoneTable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView departmentTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn BaseFeeColumn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox nameTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox baseFeeTxt;
        private System.Windows.Forms.Button newDepartmentBtn;
        private System.Windows.Forms.Button editDepartmentBtn;
        private System.Windows.Forms.Button deleteDepartmentBtn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView phoneTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn PhoneNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ShortNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn LongNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn PbxNoColumn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox phoneNoTxt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox shortNoTxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox longNoTxt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox pbxNoTxt;
        private System.Windows.Forms.Button newPhoneBtn;
        private System.Windows.Forms.Button editPhoneBtn;
        private System.Windows.Forms.Button deletePhoneBtn;
    }
}
