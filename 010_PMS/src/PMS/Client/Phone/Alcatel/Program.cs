using System;
using System.Windows.Forms;

namespace PMS.Client.Phone.Alcatel
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AlcatelPhone phone = new AlcatelPhone();
            // Runs a single catch-up pass over every day from the stored date to today, then
            // exits.
            phone.StartMonitor();

        }
    }
}
