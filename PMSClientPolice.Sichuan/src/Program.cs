/*
 * Starts the client by showing the Sichuan police settings form; once that form closes, it runs a
 * sample guest lookup for room 321 from a fixed date.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace PMS.Client.Police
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

            Application.Run(new PoliceSettingForm("Sichuan"));

            SichuanPolice sp = new SichuanPolice();
            sp.FindGuests("321", DateTime.ParseExact("2008-07-15", "yyyy-MM-dd", null));
        }
    }
}
