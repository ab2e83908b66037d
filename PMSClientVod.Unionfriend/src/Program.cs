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
            // The client's bill manager takes the bills, as VodManager hands it to the plug-in, into the
            // client database of the folder the launcher is started from (bin/).
            AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
            vod.SetVodBillManager(new VodBillManager());
            vod.StartMonitor();
        }
    }
}
