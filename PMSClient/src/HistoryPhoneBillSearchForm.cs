/*
 * Lets a user search historical call records by date range, with optional department name and
 * extension filters, then delete, export or summarise them. RefreshTable joins the history,
 * department and department-phone tables, binds the result to the grid and adds up the Money cells
 * into the total label. AppendFilterConditions and AddFilterParameters have to be applied as a
 * pair to the same query, because one writes the placeholders and the other binds them.
 * ExportExcel repeats the grid query and then writes the same filtered rows to an Excel sheet
 * through COM interop. reportBtn_Click sums money per extension and call type over the date range
 * alone, and lays the totals out per department with a base fee.
 */
using PMS.Client.Manager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Configuration;
using System.Diagnostics;
using PMS.Client.Model;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;

namespace PMS.Client
{
    public class HistoryPhoneBillSearchForm : Form
    {
        /// <summary>
        /// Owns the context menu and binding source created in InitializeComponent, and is disposed
        /// with the form.
        /// </summary>
        private IContainer components;
        private GroupBox groupBox2;
        private Button searchBtn;
        private Label label4;
        private DateTimePicker endDateDtp;
        private DateTimePicker startDateDtp;
        private Label label3;
        private DataGridView phoneBillTable;
        /// <summary>
        /// Set as the grid's DataSource at design time, but each query replaces the grid's
        /// DataSource with a fresh DataTable.
        /// </summary>
        private BindingSource bindingSource;
        private TextBox phoneNoTxt;
        private Label label1;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem deleteMenuItem;
        private Label label2;
        private Label sumMoneyLabel;
        private Label label5;
        private ComboBox departmentCmb;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn CallTimeSpan;
        private DataGridViewTextBoxColumn Money;
        private Button exportBtn;
        private Button reportBtn;
        /// <summary>
        /// Created in the constructor and used here only to delete history records by ID.
        /// </summary>
        private PhoneBillManager phoneBillManager;
       
        /// <summary>
        /// Disposes the designer components only on an explicit dispose, not on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// AutoGenerateColumns is false, so only the eight declared columns appear, each bound
        /// through DataPropertyName to a query column name. The column Names "CallTimeSpan" and
        /// "Money" are the keys used by CellFormatting and the total loops. The hidden ID column is
        /// added first, which the delete handler depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.reportBtn = new System.Windows.Forms.Button();
            this.exportBtn = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.departmentCmb = new System.Windows.Forms.ComboBox();
            this.phoneNoTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.searchBtn = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.endDateDtp = new System.Windows.Forms.DateTimePicker();
            this.startDateDtp = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.phoneBillTable = new System.Windows.Forms.DataGridView();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CallTimeSpan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Money = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.sumMoneyLabel = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.phoneBillTable)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.reportBtn);
            this.groupBox2.Controls.Add(this.exportBtn);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.departmentCmb);
            this.groupBox2.Controls.Add(this.phoneNoTxt);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.searchBtn);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.endDateDtp);
            this.groupBox2.Controls.Add(this.startDateDtp);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(923, 71);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // reportBtn
            // 
            this.reportBtn.Location = new System.Drawing.Point(842, 27);
            this.reportBtn.Name = "reportBtn";
            this.reportBtn.Size = new System.Drawing.Size(75, 30);
            this.reportBtn.TabIndex = 10;
            this.reportBtn.Text = "生成报表";
            this.reportBtn.UseVisualStyleBackColor = true;
            this.reportBtn.Click += new System.EventHandler(this.reportBtn_Click);
            // 
            // exportBtn
            // 
            this.exportBtn.Location = new System.Drawing.Point(730, 27);
            this.exportBtn.Name = "exportBtn";
            this.exportBtn.Size = new System.Drawing.Size(85, 30);
            this.exportBtn.TabIndex = 9;
            this.exportBtn.Text = "导出查询结果";
            this.exportBtn.UseVisualStyleBackColor = true;
            this.exportBtn.Click += new System.EventHandler(this.exportBtn_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 36);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "部门:";
            // 
            // departmentCmb
            // 
            this.departmentCmb.FormattingEnabled = true;
            this.departmentCmb.Location = new System.Drawing.Point(41, 32);
            this.departmentCmb.Name = "departmentCmb";
            this.departmentCmb.Size = new System.Drawing.Size(95, 20);
            this.departmentCmb.TabIndex = 7;
            // 
            // phoneNoTxt
            // 
            this.phoneNoTxt.Location = new System.Drawing.Point(193, 32);
            this.phoneNoTxt.Name = "phoneNoTxt";
            this.phoneNoTxt.Size = new System.Drawing.Size(83, 21);
            this.phoneNoTxt.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(140, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "分机号:";
            // 
            // searchBtn
            // 
            this.searchBtn.Location = new System.Drawing.Point(649, 26);
            this.searchBtn.Name = "searchBtn";
            this.searchBtn.Size = new System.Drawing.Size(75, 30);
            this.searchBtn.TabIndex = 4;
            this.searchBtn.Text = "查 询";
            this.searchBtn.UseVisualStyleBackColor = true;
            this.searchBtn.Click += new System.EventHandler(this.searchBtn_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(495, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "到";
            // 
            // endDateDtp
            // 
            this.endDateDtp.Location = new System.Drawing.Point(518, 31);
            this.endDateDtp.Name = "endDateDtp";
            this.endDateDtp.Size = new System.Drawing.Size(125, 21);
            this.endDateDtp.TabIndex = 2;
            // 
            // startDateDtp
            // 
            this.startDateDtp.Location = new System.Drawing.Point(359, 31);
            this.startDateDtp.Name = "startDateDtp";
            this.startDateDtp.Size = new System.Drawing.Size(130, 21);
            this.startDateDtp.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(282, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "通话时间:从";
            // 
            // phoneBillTable
            // 
            this.phoneBillTable.AllowUserToAddRows = false;
            this.phoneBillTable.AutoGenerateColumns = false;
            this.phoneBillTable.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.phoneBillTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.phoneBillTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.phoneBillTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column6,
            this.Column2,
            this.Column4,
            this.Column5,
            this.Column1,
            this.CallTimeSpan,
            this.Money});
            this.phoneBillTable.ContextMenuStrip = this.contextMenu;
            this.phoneBillTable.DataSource = this.bindingSource;
            this.phoneBillTable.Location = new System.Drawing.Point(12, 98);
            this.phoneBillTable.Name = "phoneBillTable";
            this.phoneBillTable.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.phoneBillTable.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.phoneBillTable.RowTemplate.Height = 23;
            this.phoneBillTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.phoneBillTable.Size = new System.Drawing.Size(923, 351);
            this.phoneBillTable.TabIndex = 1;
            this.phoneBillTable.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.phoneBillTable_RowPostPaint);
            this.phoneBillTable.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.phoneBillTable_CellFormatting);
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "ID";
            this.Column3.HeaderText = "ID";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Visible = false;
            // 
            // Column6
            // 
            this.Column6.DataPropertyName = "DepartmentName";
            this.Column6.HeaderText = "部门";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.DataPropertyName = "CallNumber";
            this.Column2.FillWeight = 60F;
            this.Column2.HeaderText = "分机号";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column4.DataPropertyName = "CalledNumber";
            dataGridViewCellStyle3.Format = "G";
            dataGridViewCellStyle3.NullValue = null;
            this.Column4.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column4.HeaderText = "被叫号码";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.DataPropertyName = "CallTypeName";
            this.Column5.HeaderText = "通话类型";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DataPropertyName = "CallDateTime";
            this.Column1.HeaderText = "通话时间";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // CallTimeSpan
            // 
            this.CallTimeSpan.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CallTimeSpan.DataPropertyName = "CallTimeSpan";
            dataGridViewCellStyle4.Format = "G";
            dataGridViewCellStyle4.NullValue = null;
            this.CallTimeSpan.DefaultCellStyle = dataGridViewCellStyle4;
            this.CallTimeSpan.FillWeight = 60F;
            this.CallTimeSpan.HeaderText = "通话时长";
            this.CallTimeSpan.Name = "CallTimeSpan";
            this.CallTimeSpan.ReadOnly = true;
            // 
            // Money
            // 
            this.Money.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Money.DataPropertyName = "Money";
            this.Money.FillWeight = 60F;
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
            // HistoryPhoneBillSearchForm
            // 
            this.ClientSize = new System.Drawing.Size(947, 501);
            this.Controls.Add(this.phoneBillTable);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.sumMoneyLabel);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistoryPhoneBillSearchForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "历史话单查询";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.phoneBillTable)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Loads the department list into the combo box while the form is built, so a database
        /// error here throws out of the constructor.
        /// </summary>
        public HistoryPhoneBillSearchForm()
        {
            InitializeComponent();
            phoneBillManager = new PhoneBillManager();

            // The combo shows each department's Name, and its ID is the value, but the filters
            // read only the displayed text.
            this.departmentCmb.DisplayMember = "Name";
            this.departmentCmb.ValueMember = "ID";

            // Taken from PhoneInfoManager, while the query methods read the "ConnectionString"
            // configuration entry.
            string connStr = PhoneInfoManager.connectionString;
           
            string fsql = "SELECT ID, Name FROM T_Department";
          
            OleDbDataAdapter fda = new OleDbDataAdapter(fsql, connStr);
            OleDbCommandBuilder fcb = new OleDbCommandBuilder(fda);
            DataTable fdt = new DataTable();
            fda.Fill(fdt);
            // When the table has rows, binding selects the first one, so its name fills the Text
            // and the department filter is in effect until the text is cleared.
            departmentCmb.DataSource = fdt;
        }

        /// <summary>
        /// The appended conditions must match AddFilterParameters one for one. Adding a condition
        /// here without a matching parameter leaves a placeholder unbound.
        /// </summary>
        private string AppendFilterConditions(string sql)
        {
            // Filters on the combo's Text, not SelectedValue, so typed text also filters, matched
            // against department names. Text that is only whitespace counts as empty and adds no
            // condition.
            if (departmentCmb.Text.Trim().Length > 0)
                sql += " AND d.Name=?";
            if (phoneNoTxt.Text.Trim().Length > 0)
                sql += " AND CallNumber=?";
            return sql;
        }

        /// <summary>
        /// The "?" markers are positional in OLE DB, so these checks must stay in the same order as
        /// in AppendFilterConditions; the parameter names are ignored.
        /// </summary>
        private void AddFilterParameters(OleDbDataAdapter da)
        {
            // The trimmed text is bound, matching the trimmed test that decided whether the
            // placeholder was added.
            if (departmentCmb.Text.Trim().Length > 0)
                da.SelectCommand.Parameters.AddWithValue("@DepartmentName", departmentCmb.Text.Trim());
            if (phoneNoTxt.Text.Trim().Length > 0)
                da.SelectCommand.Parameters.AddWithValue("@CallNumber", phoneNoTxt.Text.Trim());
        }

        /// <summary>
        /// Re-runs the filtered query and rebinds the grid. If the "ConnectionString" entry is
        /// missing, the indexer returns null and ToString throws.
        /// </summary>
        private void RefreshTable()
        {
            string connStr = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
            // Only the date part of the picker is kept. The bounds are embedded as yyyy-MM-dd
            // string literals in the SQL.
            string startTime = startDateDtp.Value.ToString("yyyy-MM-dd").Trim();
            // The upper bound is the day after the picked end date, compared with "<", so calls
            // late on the end day are still included. Picking the same day for both bounds gives a
            // 24-hour window.
            string endTime = endDateDtp.Value.AddDays(1).ToString("yyyy-MM-dd").Trim();
            
            // The start bound is written as ">" OR "=" so a call stamped exactly at midnight of
            // the start day is included.
            String sql = "SELECT ph.*, d.Name AS DepartmentName FROM T_PhoneBill_History ph, T_Department d, T_DepartmentPhone dp "
                    + "WHERE (CallDateTime>'" + startTime + "' OR CallDateTime='" + startTime + "') AND CallDateTime <'" + endTime + "'"
                    + " AND ph.CallNumber=dp.PhoneNo AND dp.DepartmentID=d.ID";
            // The optional filters go after the fixed WHERE clause, so each one begins with AND.
            sql = AppendFilterConditions(sql);

            OleDbDataAdapter da = new OleDbDataAdapter(sql, connStr);
            // Parameters are added to the adapter's SelectCommand before Fill, which is when they
            // are bound to the placeholders.
            AddFilterParameters(da);
            OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // The grid now shows the new table, so the loop below sums exactly the rows on screen.
            phoneBillTable.DataSource = dt;
            double sumMoney = 0;
            // The total is read from grid rows after rebinding. A Money value that is not a
            // double, including DBNull, throws on the cast.
            foreach (DataGridViewRow dr in phoneBillTable.Rows)
            {
                sumMoney += (double)dr.Cells["Money"].Value;
            }
            // "F" uses the culture's default decimal digits. With two digits, a sum of 12.5 shows
            // as 12.50.
            sumMoneyLabel.Text = sumMoney.ToString("F");
        }

        /// <summary>
        /// Runs after each row is painted, so the number is drawn on top of the row header.
        /// </summary>
        private void phoneBillTable_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            System.Windows.Forms.DataGridView gridView = (System.Windows.Forms.DataGridView)sender;
            // Row numbers are drawn 1-based into the row header. Taking 4 off the width keeps the
            // right-aligned text clear of the header edge.
            Rectangle rowNumberHeaderBounds = new Rectangle(
                   e.RowBounds.Location.X,
                   e.RowBounds.Location.Y,
                   gridView.RowHeadersWidth - 4,
                   e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics,
                           (e.RowIndex + 1).ToString(),
                            gridView.RowHeadersDefaultCellStyle.Font,
                            rowNumberHeaderBounds,
                            gridView.RowHeadersDefaultCellStyle.ForeColor,
                            TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Each click re-queries the database with the current pickers and filters.
        /// </summary>
        private void searchBtn_Click(object sender, EventArgs e)
        {
            RefreshTable();
        }

        /// <summary>
        /// Deletes every selected row, after a Yes/No confirmation, by passing its ID string to
        /// PhoneBillManager.
        /// </summary>
        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = phoneBillTable.SelectedRows;
            // With nothing selected, no prompt is shown.
            if (rows.Count == 0) return;
            //询问是否删除
            if (MessageBox.Show("确定删除?", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    // Cells[0] is the hidden ID column, so the ID column must stay first in the
                    // grid.
                    string id = rows[i].Cells[0].Value.ToString();
                    // Each row is deleted with its own call. If one throws, rows already deleted
                    // stay deleted and the refresh below does not run.
                    phoneBillManager.DeleteHistoryPhoneBill(id);
                }
                // Re-querying drops the deleted rows and recomputes the total.
                RefreshTable();
            }
            
        }

        /// <summary>
        /// Replaces the raw values of the duration and money columns with display strings, leaving
        /// the other columns as bound.
        /// </summary>
        private void phoneBillTable_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // Matches the column's Name, not its header text, so renaming the column in the
            // designer stops this formatting.
            if (dgv.Columns[e.ColumnIndex].Name == "CallTimeSpan")
            {
                // CallTimeSpan must hold whole seconds as an int. For example, 3725 shows as
                // 01:02:05, and hours of 100 or more print with three digits.
                int time = (int)e.Value;
                int hour = time / 3600;
                // With 3725, hour is 1, then 3725 - 3600 = 125 gives minute 2, and second is 125 -
                // 120 = 5.
                int minute = (time - hour * 3600) / 60;
                int second = time - hour * 3600 - minute * 60;
                e.Value = (hour < 10 ? "0" + hour.ToString() : hour.ToString()) + ":" +
                    (minute < 10 ? "0" + minute.ToString() : minute.ToString()) + ":" +
                    (second < 10 ? "0" + second.ToString() : second.ToString());
            }
            else if (dgv.Columns[e.ColumnIndex].Name == "Money")
            {
                // Like the total loop, this assumes Money arrives as a double. DBNull or another
                // numeric type throws on the unboxing cast.
                double money = (double)e.Value;
                e.Value = money.ToString("F");
            }
        }

        /// <summary>
        /// Export uses the current pickers and filter fields, not a snapshot of the grid.
        /// </summary>
        private void exportBtn_Click(object sender, EventArgs e)
        {
            ExportExcel();
        }

        /// <summary>
        /// Runs two queries with the same date range and filters. The first refreshes the grid and
        /// total as RefreshTable does, and the second fetches the fixed column list written to the
        /// sheet.
        /// </summary>
        private void ExportExcel()
        {
            string connStr = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
            string startTime = startDateDtp.Value.ToString("yyyy-MM-dd").Trim();
            string endTime = endDateDtp.Value.AddDays(1).ToString("yyyy-MM-dd").Trim();
            
            String sql = "SELECT ph.*, d.Name AS DepartmentName FROM T_PhoneBill_History ph, T_Department d, T_DepartmentPhone dp "
                    + "WHERE (CallDateTime>'" + startTime + "' OR CallDateTime='" + startTime + "') AND CallDateTime <'" + endTime + "'"
                    + " AND ph.CallNumber=dp.PhoneNo AND dp.DepartmentID=d.ID";
            sql = AppendFilterConditions(sql);

            OleDbDataAdapter da = new OleDbDataAdapter(sql, connStr);
            AddFilterParameters(da);
            OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // Rebinding here makes the on-screen rows match what is about to be exported.
            phoneBillTable.DataSource = dt;
            double sumMoney = 0;
            foreach (DataGridViewRow dr in phoneBillTable.Rows)
            {
                sumMoney += (double)dr.Cells["Money"].Value;
            }
            sumMoneyLabel.Text = sumMoney.ToString("F");

            // This query selects exactly eight columns in the order of the eight header cells
            // written below. The copy loop relies on that order.
            sql = "";
            sql = "SELECT ph.ID, d.Name AS DepartmentName, ph.CallNumber, ph.CalledNumber, ph.CallTypeName, ph.CallDateTime, ph.CallTimeSpan, ph.Money "
                            + " FROM T_PhoneBill_History ph, T_Department d, T_DepartmentPhone dp "
                            + "WHERE (CallDateTime>'" + startTime + "' OR CallDateTime='" + startTime + "') AND CallDateTime <'" + endTime + "'"
                            + " AND ph.CallNumber=dp.PhoneNo AND dp.DepartmentID=d.ID";
            sql = AppendFilterConditions(sql);

            da = new OleDbDataAdapter(sql, connStr);
            AddFilterParameters(da);
            DataSet myData = new DataSet();
            // The DataSet holds only this table, so Tables[0] below refers to it.
            da.Fill(myData, "T_PhoneBill_History");

            if (myData == null) return;
            string fileName = "";
            bool fileSaved = false;
            // The dialog's result is not checked. Cancel is detected from the file name in the
            // test below.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "xls";
            saveFileDialog.Filter = "Excel文件|*.xls";
            saveFileDialog.FileName = "查询结果";
            saveFileDialog.ShowDialog();
            fileName = saveFileDialog.FileName;
            // After a cancel, FileName keeps the preset name, which is not a full path, so the
            // export stops here.
            if (!Path.IsPathRooted(fileName)) return; //被点了取消 
            Excel.Application xlBook = new Excel.ApplicationClass();
            if (xlBook == null)
            {
                MessageBox.Show("无法创建Excel表，请检查您的机器中是否安装了MS-Office工具");
                return;
            }
            Excel.Workbooks workbooks = xlBook.Workbooks;
            
            // The xlWBATWorksheet template creates a workbook with a single sheet, and Excel
            // collections are 1-based, so index 1 is that sheet.
            Excel.Workbook workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            Excel.Worksheet worksheet = (Excel.Worksheet)workbook.Worksheets[1];//取得sheet1
            worksheet.Cells[1, 1] = "编  号";
            worksheet.Cells[1, 2] = "所属部门";
            worksheet.Cells[1, 3] = "分机号";
            worksheet.Cells[1, 4] = "被叫号码";
            worksheet.Cells[1, 5] = "通话类型";
            worksheet.Cells[1, 6] = "通话时间";
            worksheet.Cells[1, 7] = "通话时长";
            worksheet.Cells[1, 8] = "金  额";

            // Data starts in row 2 below the headers, and Excel cells are 1-based, hence +2 and
            // +1.
            for (int k = 0; k < myData.Tables[0].Rows.Count; k++)
            {
                for (int l = 0; l < myData.Tables[0].Columns.Count; l++)
                {
                    // Values are copied as the DataTable holds them, so durations are written as
                    // raw seconds, not the grid's hh:mm:ss text.
                    worksheet.Cells[k + 2, l + 1] = myData.Tables[0].Rows[k][l];
                }
                // Writing cell by cell is slow, so pumping messages keeps the window responsive
                // during a long export.
                System.Windows.Forms.Application.DoEvents();
            }

            // Autofit runs after all values are written, so column widths follow the longest
            // content.
            worksheet.Columns.EntireColumn.AutoFit();
            if (fileName != "")
            {
                try
                {
                    // Marking the workbook saved keeps Quit from prompting. SaveCopyAs writes the
                    // file without changing that flag.
                    workbook.Saved = true;
                    workbook.SaveCopyAs(fileName);
                    fileSaved = true;
                }
                catch (Exception ex)
                {
                    fileSaved = false;
                    MessageBox.Show("导出文件时出错,文件可能正在使用中！\n" + ex.Message);
                }
            }
            else
            {
                fileSaved = false;
            }
            // Quit does not prompt because the workbook was marked saved before the copy was
            // written.
            xlBook.Quit();
            // Collecting after Quit lets the released COM references go so the Excel process can
            // end.
            GC.Collect();//强行销毁  
            // Starting a file path opens it with the application associated with its extension.
            if (fileSaved && System.IO.File.Exists(fileName))
                try { Process.Start(fileName); } //打开EXCEL 
                catch (Exception ex) { MessageBox.Show("文件已保存,但无法打开！\n" + ex.Message); }
        }

        /// <summary>
        /// Builds a per-department report. The query filters on the date range only, so the
        /// department and extension fields have no effect here.
        /// </summary>
        private void reportBtn_Click(object sender, EventArgs e)
        {
            // Every department ID gets a list before any phone is added. A phone whose
            // DepartmentID has no matching department throws KeyNotFoundException.
            List<Department> departments = PhoneInfoManager.GetDepartments();
            List<PhoneInfo> phones = PhoneInfoManager.GetPhones();
            Dictionary<int, List<PhoneInfo>> departmentPhoneMap = new Dictionary<int, List<PhoneInfo>>();
            for (int i = 0; i < departments.Count; i++)
            {
                departmentPhoneMap[departments[i].ID] = new List<PhoneInfo>();
            }
            for (int i = 0; i < phones.Count; i++)
            {
                departmentPhoneMap[phones[i].DepartmentID].Add(phones[i]);
            }

            string connStr = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
            string startTime = startDateDtp.Value.ToString("yyyy-MM-dd").Trim();
            string endTime = endDateDtp.Value.AddDays(1).ToString("yyyy-MM-dd").Trim();

            //读取历史话单
            String sql = "SELECT CallNumber,CallTypeName, Sum(Money) AS TotalMoney FROM T_PhoneBill_History WHERE (CallDateTime>'" + startTime + "' OR CallDateTime='" + startTime + "') AND CallDateTime <'" + endTime + "'  Group By CallNumber, CallTypeName";
            // Grouping by extension and call type gives one row per pair, with money summed over
            // the range.
            OleDbDataAdapter da = new OleDbDataAdapter(sql, connStr);
            DataSet ms = new DataSet();
            da.Fill(ms, "T_PhoneBill_History");
            // Call types are indexed in first-seen order, and that index fixes each type's report
            // column at 4 + index.
            List<string> types = new List<string>();
            Dictionary<string, int> typeIndexMap = new Dictionary<string, int>();
            for (int i = 0; i < ms.Tables[0].Rows.Count; i++)
            {
                // Column 1 is CallTypeName, column 0 is CallNumber and column 2 is TotalMoney, in
                // the order of the SELECT list.
                string typeName = ms.Tables[0].Rows[i][1].ToString();
                if (!typeIndexMap.ContainsKey(typeName))
                {
                    typeIndexMap[typeName] = types.Count;
                    types.Add(typeName);
                }
            }
            //构造报表数据表
            Dictionary<string, double[]> phoneBillDic = new Dictionary<string, double[]>();
            for (int i = 0; i < ms.Tables[0].Rows.Count; i++)
            {
                // Extensions that appear in the history but not in any department's phone list get
                // an entry here but are never written to the sheet.
                string phoneNo = ms.Tables[0].Rows[i][0].ToString();
                string typeName = ms.Tables[0].Rows[i][1].ToString();
                // A DBNull TotalMoney becomes an empty string, and double.Parse throws on it.
                double money = double.Parse(ms.Tables[0].Rows[i][2].ToString());
                if (!phoneBillDic.ContainsKey(phoneNo))
                {
                    // Each extension gets one slot per call type, in the same index order as the
                    // header columns.
                    phoneBillDic[phoneNo] = new double[types.Count + 1];
                }
                // A phone with no calls of a given type keeps 0 in that slot.
                phoneBillDic[phoneNo][typeIndexMap[typeName]] = money;
            }
            string fileName = "";
            bool fileSaved = false;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "xls";
            saveFileDialog.Filter = "Excel文件|*.xls";
            // The default file name shows the end date as picked, not the exclusive day-after
            // bound used in the query.
            saveFileDialog.FileName = startTime + "至" + endDateDtp.Value.ToString("yyyy-MM-dd").Trim();
            saveFileDialog.ShowDialog();
            fileName = saveFileDialog.FileName;
            if (!Path.IsPathRooted(fileName)) return; //被点了取消 
            // The same Excel steps as the export are used: one worksheet, then a copy saved to the
            // chosen path.
            Excel.Application xlBook = new Excel.ApplicationClass();
            if (xlBook == null)
            {
                MessageBox.Show("无法创建Excel表，请检查您的机器中是否安装了MS-Office工具");
                return;
            }
            Excel.Workbooks workbooks = xlBook.Workbooks;

            Excel.Workbook workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            Excel.Worksheet worksheet = (Excel.Worksheet)workbook.Worksheets[1];//取得sheet1
            // Fixed columns are department 1, extension 2 and base fee 3. Types start at column 4,
            // and the total comes after the last type.
            worksheet.Cells[1, 1] = "部门名称";
            worksheet.Cells[1, 2] = "分机号";
            worksheet.Cells[1, 3] = "座机费";
            for (int i = 0; i < types.Count; i++)
            {
                worksheet.Cells[1, 4 + i] = types[i];
            }
            worksheet.Cells[1, 4 + types.Count] = "合计";

            // The department name goes in column c and its phones go one column to the right. With
            // 2 call types the layout is phone in col 2, base fee in col 3, types in cols 4–5 and
            // the total in col 6, matching the header row.
            int r = 2, c = 1;
            // Each department takes one name row, one row per phone and one sum row. A department
            // with two phones starting at row 2 uses rows 2, 3–4 and 5, and the next department
            // starts at row 6.
            for (int i = 0; i < departments.Count; i++)
            {
                worksheet.Cells[r, c] = departments[i].Name;
                r++;
                c++;
                double sum = 0;
                // Phones come from the department map built at the start, so a department with no
                // phones writes only its name row and a zero sum row.
                List<PhoneInfo> pList = departmentPhoneMap[departments[i].ID];
                for (int j = 0; j < pList.Count; j++)
                {
                    string phoneNo = pList[j].PhoneNo;
                    worksheet.Cells[r, c] = phoneNo;
                    double phoneSum = 0;
                    // The base fee is added only for phones with at least one call in the range.
                    // Other phones get zero in the base fee, every type column and the total,
                    // which is types.Count + 2 cells starting at c + 1.
                    if (phoneBillDic.ContainsKey(phoneNo))
                    {
                        // BaseFee is taken from the department, so every active phone in it is
                        // charged the same fee.
                        worksheet.Cells[r, c + 1] = departments[i].BaseFee;
                        phoneSum += departments[i].BaseFee;
                    
                        for (int k = 0; k < types.Count; k++)
                        {
                            double number = phoneBillDic[phoneNo][k];
                            worksheet.Cells[r, c + 2 + k] = number;
                            phoneSum += number;
                        }
                        
                        // The phone total is the base fee plus every type amount. With a base fee
                        // of 10 and types 3.5 and 2, it is 15.5.
                        worksheet.Cells[r, c + 2 + types.Count] = phoneSum;
                    }
                    else
                    {
                        for (int k = 0; k < types.Count + 2; k++)
                            worksheet.Cells[r, c + 1 + k] = 0;
                    }
                    r++;
                    // Phones without calls add a phoneSum of 0, so the department sum covers only
                    // phones that had calls.
                    sum += phoneSum;
                }

                // The label sits in the last type column and the department sum in the total
                // column. With 2 types that is col 5 and col 6.
                worksheet.Cells[r, c + types.Count + 1] = "部门合计:";
                worksheet.Cells[r, c + types.Count + 2] = sum;
                r++;
                // Restores column 1 so the next department name starts at the left edge.
                c--;
            }

            // The chosen path is rooted at this point, so the else branch does not write anything.
            if (fileName != "")
            {
                try
                {
                    workbook.Saved = true;
                    workbook.SaveCopyAs(fileName);
                    fileSaved = true;
                }
                catch (Exception ex)
                {
                    fileSaved = false;
                    MessageBox.Show("导出文件时出错,文件可能正在使用中！\n" + ex.Message);
                }
            }
            else
            {
                fileSaved = false;
            }
            // Excel is closed whether or not the save succeeded. The report is only kept on disk
            // if SaveCopyAs worked.
            xlBook.Quit();
            GC.Collect();//强行销毁  
            if (fileSaved && System.IO.File.Exists(fileName))
                try { Process.Start(fileName); } //打开EXCEL 
                catch (Exception ex) { MessageBox.Show("文件已保存,但无法打开！\n" + ex.Message); }
        }
    }
}
