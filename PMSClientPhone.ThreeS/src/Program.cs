using System;
using System.Windows.Forms;
using PMS.Client.Manager;

namespace PMS.Client.Phone.ThreeS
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
            // Run blocks until the settings form closes, so monitoring starts with whatever
            // setting was saved there.
            Application.Run(new ThreeSSettingForm());
            // The constructor loads the setting, so it must come after the form has closed.
            ThreeSPhone threeSPhone = new ThreeSPhone();
            // The client's bill manager takes the bills, as PhoneManager hands it to the plug-in, into the
            // client database of the folder the launcher is started from (bin/).
            AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
            threeSPhone.SetPhoneBillManager(new PhoneBillManager());
            threeSPhone.StartMonitor();
        }
    }
}
