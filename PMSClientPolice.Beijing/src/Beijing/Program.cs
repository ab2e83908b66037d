/*
 * Starts the Windows Forms app on a settings form for "Beijing"; after that form closes, it builds
 * a BeijingPolice and runs one guest lookup for a fixed room and date.
 */
using System;
using System.Windows.Forms;

using PMS.Client.Police;

namespace PMS.Client.Police.Beijing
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
            Application.Run(new PoliceSettingForm("Beijing"));

            BeijingPolice bj = new BeijingPolice();
            bj.FindGuests("8102", DateTime.ParseExact("2008-06-13", "yyyy-MM-dd", null));
        }
    }
}
