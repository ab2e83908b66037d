/*
 * Input checks for form fields. The two-argument methods show a message box naming the field when
 * the check fails, while the one-argument ValidateNumber only returns the result.
 */
using System;
using System.Windows.Forms;

namespace PMS.Client
{
    internal class ValidateUtil
    {
        public static bool ValidateNotNull(string desc, string str)
        {
            // Text made only of spaces counts as empty.
            if (str.Trim().Length == 0)
            {
                MessageBox.Show(desc + "不能为空!", "", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        public static bool ValidateNumber(string desc, string str)
        {
            try
            {
                // Accepts only trimmed text that fits an Int32, such as "-12"; "3.5", "" and
                // "3000000000" all fail.
                Convert.ToInt32(str.Trim());
                return true;
            }
            catch
            {
                MessageBox.Show(desc + "必须为数字!", "", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
        }

        public static bool ValidateNumber(string str)
        {
            try
            {
                Convert.ToInt32(str.Trim());
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
