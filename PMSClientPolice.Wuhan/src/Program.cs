/*
 * Starts the Windows Forms app by showing the police settings form for Wuhan. Once that form
 * closes, it runs one guest lookup for a fixed room and date.
 */
using System;
using System.Windows.Forms;
using PMS.Client;

namespace PMS.Client.Police {
    static class Program {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PoliceSettingForm("Wuhan"));

            WuhanPolice police = new WuhanPolice();
            police.FindGuests("0218",DateTime.ParseExact("2010-01-12","yyyy-MM-dd",null));
        }
    }
}
