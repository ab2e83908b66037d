using System;
using System.Windows.Forms;
using PMS.Client;

namespace PMS.Client.Phone.Swsrv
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

            SwsrvPhone phone = new SwsrvPhone();
            // Runs one catch-up pass and returns; with no message loop, the process then exits.
            phone.StartMonitor();
        }
    }
}
