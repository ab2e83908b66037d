/*
 * Edits departments (name and base fee) and the extensions assigned to each one, using two grids
 * bound to lists from PhoneInfoManager. Selecting a department copies it into the edit boxes and
 * filters the phone grid to that department's extensions; selecting a phone copies it into the
 * phone boxes. The Store methods validate the boxes and write them into an object, and the button
 * handlers pass that object to the matching PhoneInfoManager call and rebind the affected grid.
 * Rebinding the department grid also refreshes the phone grid, because the phone list depends on
 * the current department.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PMS.Client.Manager;
using PMS.Client.Model;

namespace PMS.Client
{
    /// <summary>
    /// 分机号码：部门(名称、座机费)及其分机(分机号、短号、长号、端口号)
    /// </summary>
    public partial class PhoneDepartmentForm : Form
    {
        public PhoneDepartmentForm()
        {
            InitializeComponent();
            RefreshDepartmentTable();
        }

        /// <summary>
        /// Casts the current row's bound item, so the grid must be bound to Department objects, as
        /// RefreshDepartmentTable does; returns null when there is no current row.
        /// </summary>
        private Department SelectedDepartment
        {
            get { return departmentTable.CurrentRow == null ? null : (Department)departmentTable.CurrentRow.DataBoundItem; }
        }

        private PhoneInfo SelectedPhone
        {
            get { return phoneTable.CurrentRow == null ? null : (PhoneInfo)phoneTable.CurrentRow.DataBoundItem; }
        }

        private void RefreshDepartmentTable()
        {
            departmentTable.DataSource = PhoneInfoManager.GetDepartments();
            RefreshPhoneTable();
        }

        private void RefreshPhoneTable()
        {
            // Loads every phone and filters the list in memory by DepartmentID; with no department
            // selected the predicate is false for every phone, so the grid is empty.
            Department department = SelectedDepartment;
            List<PhoneInfo> phones = PhoneInfoManager.GetPhones();
            phoneTable.DataSource = phones.FindAll(delegate(PhoneInfo phone) { return department != null && phone.DepartmentID == department.ID; });
        }

        private void departmentTable_SelectionChanged(object sender, EventArgs e)
        {
            Department department = SelectedDepartment;
            // With no current department the edit boxes keep their previous text.
            if (department != null)
            {
                nameTxt.Text = department.Name;
                baseFeeTxt.Text = department.BaseFee.ToString();
            }
            RefreshPhoneTable();
        }

        private void phoneTable_SelectionChanged(object sender, EventArgs e)
        {
            PhoneInfo phone = SelectedPhone;
            if (phone != null)
            {
                phoneNoTxt.Text = phone.PhoneNo;
                shortNoTxt.Text = phone.ShortPhoneNo;
                longNoTxt.Text = phone.LongPhoneNo;
                pbxNoTxt.Text = phone.PhoneNoPort.ToString();
            }
        }

        private bool StoreDepartment(Department department)
        {
            double baseFee;
            // Both checks must pass before any field is written, so on failure the object is left
            // unchanged; a name with the fee "abc" shows the prompt and returns false.
            if (nameTxt.Text.Trim().Length == 0 || !double.TryParse(baseFeeTxt.Text.Trim(), out baseFee))
            {
                MessageBox.Show("请输入部门名称和座机费.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            department.Name = nameTxt.Text.Trim();
            department.BaseFee = baseFee;
            return true;
        }

        private bool StorePhone(PhoneInfo phone)
        {
            int pbxNo;
            if (phoneNoTxt.Text.Trim().Length == 0 || !int.TryParse(pbxNoTxt.Text.Trim(), out pbxNo))
            {
                MessageBox.Show("请输入分机号和端口号.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            phone.PhoneNo = phoneNoTxt.Text.Trim();
            // Short and long numbers are optional and are stored trimmed, possibly empty.
            phone.ShortPhoneNo = shortNoTxt.Text.Trim();
            phone.LongPhoneNo = longNoTxt.Text.Trim();
            phone.PhoneNoPort = pbxNo;
            // Attaches the phone to the currently selected department, so saving an edited phone
            // also assigns it to whatever department is selected at that moment.
            phone.DepartmentID = SelectedDepartment.ID;
            return true;
        }

        private void newDepartmentBtn_Click(object sender, EventArgs e)
        {
            Department department = new Department();
            if (StoreDepartment(department))
            {
                PhoneInfoManager.CreateDepartment(department);
                RefreshDepartmentTable();
            }
        }

        private void editDepartmentBtn_Click(object sender, EventArgs e)
        {
            Department department = SelectedDepartment;
            // Edit works on the bound object itself, so StoreDepartment changes the instance shown
            // in the grid before ModifyDepartment saves it.
            if (department != null && StoreDepartment(department))
            {
                PhoneInfoManager.ModifyDepartment(department);
                RefreshDepartmentTable();
            }
        }

        private void deleteDepartmentBtn_Click(object sender, EventArgs e)
        {
            Department department = SelectedDepartment;
            if (department != null && MessageBox.Show("确定删除该部门及其分机?", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                PhoneInfoManager.DeleteDepartment(department.ID);
                RefreshDepartmentTable();
            }
        }

        private void newPhoneBtn_Click(object sender, EventArgs e)
        {
            PhoneInfo phone = new PhoneInfo();
            // The department check comes first because StorePhone reads SelectedDepartment.ID; &&
            // skips StorePhone when no department is selected.
            if (SelectedDepartment != null && StorePhone(phone))
            {
                PhoneInfoManager.CreatePhone(phone);
                // Phone changes rebind only the phone grid, which leaves the department grid and
                // its selection as they are.
                RefreshPhoneTable();
            }
        }

        private void editPhoneBtn_Click(object sender, EventArgs e)
        {
            PhoneInfo phone = SelectedPhone;
            if (phone != null && StorePhone(phone))
            {
                PhoneInfoManager.ModifyPhone(phone);
                RefreshPhoneTable();
            }
        }

        private void deletePhoneBtn_Click(object sender, EventArgs e)
        {
            PhoneInfo phone = SelectedPhone;
            if (phone != null && MessageBox.Show("确定删除?", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                PhoneInfoManager.DeletePhone(phone.ID);
                RefreshPhoneTable();
            }
        }
    }
}
