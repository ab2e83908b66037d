/*
 * Shows every T_PhoneRate row in a read-only, single-selection grid and edits the rows through the
 * text boxes below it. Selecting a row copies its values into the boxes. The new, edit and delete
 * buttons check those boxes through StoreRate, call PhoneRateConfigManager, and then reload the
 * grid from the database. SelectedRate, the handlers and RefreshRateTable all work on the grid's
 * current row and its bound list.
 */
using System;
using System.Windows.Forms;

namespace PMS.Client
{
    /// <summary>
    /// 费率配置(T_PhoneRate)：按被叫号码前缀计费，重启程序后生效
    /// </summary>
    public partial class PhoneRateConfigForm : Form
    {
        public PhoneRateConfigForm()
        {
            InitializeComponent();
            RefreshRateTable();
        }

        /// <summary>
        /// Null when the grid has no current row, for instance when the table is empty. Otherwise
        /// it is the PhoneRate object bound to that row, which is the instance held in the list
        /// from GetPhoneRateList.
        /// </summary>
        private PhoneRate SelectedRate
        {
            get { return rateTable.CurrentRow == null ? null : (PhoneRate)rateTable.CurrentRow.DataBoundItem; }
        }

        private void RefreshRateTable()
        {
            // A freshly loaded list is bound each time, so a change made in memory to a bound
            // PhoneRate is replaced on the next refresh by what the database holds.
            rateTable.DataSource = PhoneRateConfigManager.GetPhoneRateList();
        }

        private void rateTable_SelectionChanged(object sender, EventArgs e)
        {
            PhoneRate rate = SelectedRate;
            // With no current row, the boxes keep whatever was last shown.
            if (rate != null)
            {
                headerTxt.Text = rate.Header;
                typeNameTxt.Text = rate.TypeName;
                firstTimeTxt.Text = rate.FirstTime.ToString();
                firstRateTxt.Text = rate.FirstRate.ToString();
                unitTimeTxt.Text = rate.UnitTime.ToString();
                unitRateTxt.Text = rate.UnitRate.ToString();
                discountTxt.Text = rate.Discount.ToString();
                surchargeTxt.Text = rate.Surcharge.ToString();
            }
        }

        private bool StoreRate(PhoneRate rate)
        {
            int firstTime, unitTime;
            double firstRate, unitRate, discount, surcharge;
            // Every field is parsed before any is assigned, so bad input leaves the passed rate
            // untouched. Only Header must be non-empty; TypeName may be blank. Parsing uses the
            // current culture, as ToString does in the selection handler, so shown values parse
            // back.
            if (headerTxt.Text.Trim().Length == 0
                || !int.TryParse(firstTimeTxt.Text.Trim(), out firstTime) || !double.TryParse(firstRateTxt.Text.Trim(), out firstRate)
                || !int.TryParse(unitTimeTxt.Text.Trim(), out unitTime) || !double.TryParse(unitRateTxt.Text.Trim(), out unitRate)
                || !double.TryParse(discountTxt.Text.Trim(), out discount) || !double.TryParse(surchargeTxt.Text.Trim(), out surcharge))
            {
                MessageBox.Show("请填写号码前缀，时长为整数秒，费用、折扣、附加费为数字.", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            rate.Header = headerTxt.Text.Trim();
            rate.TypeName = typeNameTxt.Text.Trim();
            rate.FirstTime = firstTime;
            rate.FirstRate = firstRate;
            rate.UnitTime = unitTime;
            rate.UnitRate = unitRate;
            rate.Discount = discount;
            rate.Surcharge = surcharge;
            return true;
        }

        private void newBtn_Click(object sender, EventArgs e)
        {
            PhoneRate rate = new PhoneRate();
            if (StoreRate(rate))
            {
                PhoneRateConfigManager.CreatePhoneRate(rate);
                RefreshRateTable();
            }
        }

        private void editBtn_Click(object sender, EventArgs e)
        {
            PhoneRate rate = SelectedRate;
            // StoreRate writes into the bound object before ModifyPhoneRate runs. Because the
            // manager swallows errors, the refresh after it is what shows whether the database
            // kept the change.
            if (rate != null && StoreRate(rate))
            {
                PhoneRateConfigManager.ModifyPhoneRate(rate);
                RefreshRateTable();
            }
        }

        private void deleteBtn_Click(object sender, EventArgs e)
        {
            PhoneRate rate = SelectedRate;
            // The && short-circuits, so no confirmation is asked when nothing is selected.
            if (rate != null && MessageBox.Show("确定删除?", "信息", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                PhoneRateConfigManager.DeletePhoneRate(rate.ID);
                RefreshRateTable();
            }
        }
    }
}
