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
            vod.SetVodBillManager(new VodBillManager());
            vod.StartMonitor();
        }
    }
}
