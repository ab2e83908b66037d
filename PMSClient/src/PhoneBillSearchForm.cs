/*
 * Searches call bills by call-date range, with optional department-name and extension filters,
 * shows the matching rows in a grid and totals their Money column in a label. The constructor
 * fills the department combo from T_Department. Each search click and each confirmed delete call
 * RefreshTable, which builds the SQL and its parameters from the current filter controls. Grid
 * events format the duration and money cells and paint 1-based row numbers into the row headers.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Configuration;
using System.Windows.Forms;
using PMS.Client.Manager;

namespace PMS.Client
{
    /// <summary>
    /// 话单查询(T_PhoneBill)，与历史话单查询相同的条件：通话时间、部门、分机号，并合计话费
    /// </summary>
    public partial class PhoneBillSearchForm : Form
    {
        private PhoneBillManager phoneBillManager;

        public PhoneBillSearchForm()
        {
            InitializeComponent();
            phoneBillManager = new PhoneBillManager();

            this.departmentCmb.DisplayMember = "Name";
            this.departmentCmb.ValueMember = "ID";

            OleDbDataAdapter fda = new OleDbDataAdapter("SELECT ID, Name FROM T_Department", PhoneInfoManager.connectionString);
            DataTable fdt = new DataTable();
            fda.Fill(fdt);
            departmentCmb.DataSource = fdt;
        }

        private void RefreshTable()
        {
            string connStr = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
            string startTime = startDateDtp.Value.ToString("yyyy-MM-dd").Trim();
            // The end date is moved forward one day and compared with <, so the whole end day is
            // included: picking the same day in both pickers selects calls from that day's
            // midnight up to the next midnight.
            string endTime = endDateDtp.Value.AddDays(1).ToString("yyyy-MM-dd").Trim();

            String sql = "SELECT ph.*, d.Name AS DepartmentName FROM T_PhoneBill ph, T_Department d, T_DepartmentPhone dp "
                    + "WHERE CallDateTime>=? AND CallDateTime<? AND ph.CallNumber=dp.PhoneNo AND dp.DepartmentID=d.ID";
            // OleDb binds ? placeholders by position, not by name, so each condition appended here
            // must get its parameter below in the same order and under the same test.
            if (departmentCmb.Text.Trim().Length > 0)
                sql += " AND d.Name=?";
            if (phoneNoTxt.Text.Trim().Length > 0)
                sql += " AND CallNumber=?";

            OleDbDataAdapter da = new OleDbDataAdapter(sql, connStr);
            da.SelectCommand.Parameters.AddWithValue("@StartTime", startTime);
            da.SelectCommand.Parameters.AddWithValue("@EndTime", endTime);
            // The department is matched by the combo's text against d.Name, not by the bound ID
            // value; empty text drops the condition.
            if (departmentCmb.Text.Trim().Length > 0)
                da.SelectCommand.Parameters.AddWithValue("@DepartmentName", departmentCmb.Text.Trim());
            if (phoneNoTxt.Text.Trim().Length > 0)
                da.SelectCommand.Parameters.AddWithValue("@CallNumber", phoneNoTxt.Text.Trim());
            DataTable dt = new DataTable();
            da.Fill(dt);
            phoneBillTable.DataSource = dt;
            // The total is summed from the rows just loaded, so it always matches the grid after
            // each search or delete; "F" prints fixed-point with the culture's default decimal
            // digits.
            double sumMoney = 0;
            foreach (DataRow row in dt.Rows)
            {
                sumMoney += Convert.ToDouble(row["Money"]);
            }
            sumMoneyLabel.Text = sumMoney.ToString("F");
        }

        private void searchBtn_Click(object sender, EventArgs e)
        {
            RefreshTable();
        }

        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = phoneBillTable.SelectedRows;
            if (rows.Count == 0) return;
            if (MessageBox.Show("确定删除?", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                // Each selected row is deleted through its IDColumn value one call at a time, then
                // the grid is reloaded once so that the total is recomputed.
                foreach (DataGridViewRow row in rows)
                {
                    phoneBillManager.DeletePhoneBill(row.Cells["IDColumn"].Value.ToString());
                }
                RefreshTable();
            }
        }

        private void phoneBillTable_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.Columns[e.ColumnIndex].Name == "CallTimeSpan")
            {
                // Hours come from TotalHours so they do not wrap at 24: 90061 seconds gives "25"
                // plus ":01:01", that is "25:01:01", and 3725 seconds gives "01:02:05".
                TimeSpan time = TimeSpan.FromSeconds(Convert.ToInt32(e.Value));
                e.Value = ((int)time.TotalHours).ToString("00") + time.ToString("\\:mm\\:ss");
            }
            else if (dgv.Columns[e.ColumnIndex].Name == "Money")
            {
                e.Value = Convert.ToDouble(e.Value).ToString("F");
            }
        }

        private void phoneBillTable_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView gridView = (DataGridView)sender;
            // The text box covers the row header minus a 4-pixel right margin, and the number is
            // right-aligned and vertically centred; RowIndex 0 prints "1".
            Rectangle rectangle = new Rectangle(e.RowBounds.Location.X, e.RowBounds.Location.Y,
                gridView.RowHeadersWidth - 4, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                gridView.RowHeadersDefaultCellStyle.Font, rectangle,
                gridView.RowHeadersDefaultCellStyle.ForeColor,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
    }
}
