/*
 * Shows the rows of the T_FreePhone table in a read-only grid and lets the user add, edit or
 * delete entries. Adding and editing go through FreeCalledPhoneInfoForm, and deleting goes through
 * PhoneBillManager. After each action the whole table is read again from the database.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PMS.Client.Model;
using PMS.Client.Manager;
using System.Configuration;

namespace PMS.Client
{
    public partial class FreePhoneForm : Form
    {
        private PhoneBillManager phoneBillManager;
        public FreePhoneForm()
        {
            InitializeComponent();
            phoneBillManager = new PhoneBillManager();
            RefreshPhoneTable();
        }

        private void RefreshPhoneTable()
        {
            // Reads the "ConnectionString" entry from the application config. Each call loads a
            // new DataTable, and rebinding replaces the previous one.
            string strConn = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
            string strSQL = "SELECT * FROM T_FreePhone";
            System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter(strSQL, strConn);
            System.Data.OleDb.OleDbCommandBuilder builder = new System.Data.OleDb.OleDbCommandBuilder(da);
            DataTable dataTable = new DataTable();
            da.Fill(dataTable);
            // The grid's columns bind PhoneNo and Note, so the query must return columns with
            // those names.
            bindingSource.DataSource = dataTable;
        }

        private void newBtn_Click(object sender, EventArgs e)
        {
            FreePhone freePhone = new FreePhone();
            FreeCalledPhoneInfoForm freePhoneInfoForm = new FreeCalledPhoneInfoForm(freePhone);
            freePhoneInfoForm.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed
            // explicitly before the refresh.
            freePhoneInfoForm.Dispose();
            RefreshPhoneTable();
        }

        private void editBtn_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = phoneTable.SelectedRows;
            if (rows.Count == 0) return;
            // Cell 0 is the PhoneNo column; when several rows are selected, only the first is
            // edited.
            string phoneNo = rows[0].Cells[0].Value.ToString();
            FreePhone freePhone = phoneBillManager.GetFreePhone(phoneNo);
            FreeCalledPhoneInfoForm freePhoneInfoForm = new FreeCalledPhoneInfoForm(freePhone);
            freePhoneInfoForm.ShowDialog();
            freePhoneInfoForm.Dispose();
            RefreshPhoneTable();
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = phoneTable.SelectedRows;
            if (rows.Count == 0) return;
            // Each selected row is deleted by its phone number in turn, and the grid is reloaded
            // once after the loop.
            foreach (DataGridViewRow row in rows)
            {
                string phoneNo = row.Cells[0].Value.ToString();
                phoneBillManager.DeleteFreePhone(phoneNo);
            }
            RefreshPhoneTable();
        }

        private void phoneTable_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dataGrid = ((DataGridView)sender);
            Rectangle rectangle = new Rectangle(e.RowBounds.Location.X,
                e.RowBounds.Location.Y,
                dataGrid.RowHeadersWidth - 4,
                e.RowBounds.Height);

            // Draws the 1-based row number right-aligned in the row header, so RowIndex 0 shows
            // "1". The width is reduced by 4 pixels to keep the text off the header's right edge.
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                dataGrid.RowHeadersDefaultCellStyle.Font,
                rectangle,
                dataGrid.RowHeadersDefaultCellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }
    }
}
