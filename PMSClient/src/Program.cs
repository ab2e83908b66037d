/*
 * Sets up log4net logging, then runs MainForm as the Windows Forms main window, blocking until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace PMS.Client
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //从 PMSClient.exe.config 读取 log4net 配置
            log4net.Config.XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            // Must come before any window is created, so it stays ahead of MainForm.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
