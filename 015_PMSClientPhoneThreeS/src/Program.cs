using System;
using System.Windows.Forms;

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
            threeSPhone.StartMonitor();
        }
    }
}
