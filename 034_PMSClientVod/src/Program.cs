using System;
using System.Windows.Forms;
using PMS.Client.Manager;
using PMS.Client.Vod;

namespace PMS.Client.Vod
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
            // Blocks until the settings window closes, so the chosen data source is saved before
            // the connection below reads it.
            Application.Run(new UnionfriendSettingForm());

            UnionfriendVod vod = new UnionfriendVod();
            vod.SetVodBillManager(new VodBillManager());
            vod.StartMonitor();
        }
    }
}
