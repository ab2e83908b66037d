using System;
using System.Windows.Forms;
using PMS.Client.Manager;

namespace PMS.Client.Phone.Jhy2000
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

            // Run blocks until the settings form closes, and only then does monitoring run, once.
            Application.Run(new Jhy2000SettingForm());
            Jhy2000Phone phone = new Jhy2000Phone();
            // The client's bill manager takes the bills, as PhoneManager hands it to the plug-in, into the
            // client database of the folder the launcher is started from (bin/).
            AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
            phone.SetPhoneBillManager(new PhoneBillManager());
            phone.StartMonitor();
        }
    }
}
