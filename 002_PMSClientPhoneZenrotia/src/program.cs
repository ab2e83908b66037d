using System;
using System.Windows.Forms;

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
            zenrotiaPhone.StartMonitor();
        }
    }
}
