namespace PMS.Client.Vod
{
    using System;
    using System.Windows.Forms;
    using PMS.Client.Manager;

    //本文件只是用于手动测试VOD接口是否工作正常
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Manual test only: opens the settings form first.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new WelmelioSettingForm());

            // Runs once, after the form is closed, and polls the database a single time.
            WelmelioVod vod = new WelmelioVod();
            // The client's bill manager takes the bills, as VodManager hands it to the plug-in, into the
            // client database of the folder the launcher is started from (bin/).
            AppDomain.CurrentDomain.SetData("DataDirectory", Environment.CurrentDirectory);
            vod.SetVodBillManager(new VodBillManager());
            vod.StartMonitor();
        }
    }
}
