using System;
using System.Windows.Forms;
using PMS.Client.Manager;

namespace PMS.Client.Phone.Zenrotia
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ZenrotiaSettingForm());

            // Application.Run blocks until the settings form closes, so the import starts only
            // after it closes.
            ZenrotiaPhone zenrotiaPhone = new ZenrotiaPhone();
            // The client's bill manager takes the bills, as PhoneManager hands it to the plug-in, into the
            // client database of the folder the launcher is started from (bin/).
            AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
            zenrotiaPhone.SetPhoneBillManager(new PhoneBillManager());
            zenrotiaPhone.StartMonitor();
        }
    }
}
