using System;
using System.Windows.Forms;
using PMS.Client;
using PMS.Client.Manager;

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
            // The client's bill manager takes the bills, as PhoneManager hands it to the plug-in, into the
            // client database of the folder the launcher is started from (bin/).
            AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
            phone.SetPhoneBillManager(new PhoneBillManager());
            // Runs one catch-up pass and returns; with no message loop, the process then exits.
            phone.StartMonitor();
        }
    }
}
