/*
 * Runs a TCP listener on a background thread that accepts connections from a third-party PMS. For
 * each connection it reads one NUL-terminated UTF-8 message and passes it to
 * IpmsNotifyProcessManager.ProcessNotification. Start creates and starts the thread, and Stop
 * aborts it and closes the listening socket. Progress and errors go to MessageManager, and nothing
 * is written back to the connected client.
 */
using System;
using System.Text;
using System.Threading;
using PMS.Client.Ipms;
using System.Net.Sockets;
using System.Net;
using System.IO;
using log4net;


namespace PMS.Client.Manager
{
    /// <summary>
    /// IpmsNotifySocket通讯服务器，必须使用单例模式，不允许在别处再创建对象
    /// 只能通过GetInstance来创建对象
    /// </summary>
    class IpmsNotifySocketServer
    {
        //单例
        private static IpmsNotifySocketServer server;
        //处理第三方PMS系统发来的命令
        private IpmsNotifyProcessManager ipmsNotifyProcessManager;
        //监听线程
        private Thread thread;
        //通讯服务端
        private Socket socket;
        //Ipms提供的接口
        private IIpmsNotify ipmsNotify;
        //消息管理器
        private MessageManager messageManager;
        //外设设置
        private PMS.Client.Model.IpmsNotifySetting ipmsNotifySetting;

        private static readonly ILog logger = LogManager.GetLogger(typeof(IpmsNotifySocketServer));

        /// <summary>
        /// The port is read from settings loaded here, once, when GetInstance first creates the
        /// server.
        /// </summary>
        private IpmsNotifySocketServer()
        {
            ipmsNotify = IpmsNotifyManager.GetInstance().IpmsNotify;
            messageManager = MessageManager.GetInstance();
            ClientSettingManager manager = ClientSettingManager.GetInstance();
            Model.Setting setting = manager.LoadSetting();
            ipmsNotifySetting = setting.IpmsNotifySetting;
            ipmsNotifyProcessManager = IpmsNotifyProcessManager.GetInstance();
        }
        /// <summary>
        /// 获取对象
        /// </summary>
        /// <returns>对象</returns>
        public static IpmsNotifySocketServer GetInstance()
        {
            if (server == null)
            {
                server = new IpmsNotifySocketServer();
            }
            return server;
        }
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            // BeginListen runs on its own thread so Start returns at once; its Accept call blocks
            // that thread while it waits for each connection.
            thread = new Thread(new ThreadStart(BeginListen));
            thread.Start();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            try
            {
                if (thread != null)
                {
                    //停止监听线程
                    if (thread.IsAlive)
                        thread.Abort();
                }
                //关闭监听socket
                if (socket != null)
                {
                    socket.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error( "", ex );
            }
        }
        /// <summary>
        /// 开始监听
        /// </summary>
        private void BeginListen()
        {
            string ip = "0.0.0.0";
            int port = ipmsNotifySetting.IpmsNotifyPort;

            IPAddress ipaddress = IPAddress.Parse(ip);
            IPEndPoint local = new IPEndPoint(ipaddress, port);
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Bind( local );
            }
            catch (SocketException ex)
            {
                // A bind failure, for example a port already in use, is reported and ends the
                // thread, so the server stays stopped until Start is called again.
                AddMessage("PmsNotify异常: " + ex.Message);
                return;
            }
            AddMessage("【开启功能一】：启用iPMS向第三方PMS系统发送房态信息,端口:" + port.ToString() );
            while (true)
            {
                Socket clientSocket = null;
                try
                {
                    // Backlog of 5 pending connections; connections are served one at a time on
                    // this thread.
                    socket.Listen( 5 );
                    clientSocket = socket.Accept();
                    Byte[] data = new Byte[1000];
                    MemoryStream received = new MemoryStream();
                    int count;
                    //读到对方发来的结束符\0或对方关闭连接为止
                    while ((count = clientSocket.Receive(data)) > 0)
                    {
                        received.Write(data, 0, count);
                        if (data[count - 1] == 0)
                            break;
                    }
                    bool result;
                    string errorMsg = "";
                    // The bytes are decoded as UTF-8, and trailing NUL characters are removed
                    // before parsing.
                    result = ipmsNotifyProcessManager.ProcessNotification(Encoding.UTF8.GetString(received.ToArray()).TrimEnd('\0'), out errorMsg);
                    if (result)
                    {
                        AddMessage("完成一次PMS房态转发任务");
                    }
                    else
                    {
                        AddMessage("正在进行的房态同步失败了：" + errorMsg);
                    }
                    clientSocket.Close();
                }
                catch (Exception ex)
                {
                    // Errors in one connection are caught here, so the loop goes on to accept the
                    // next one.
                    if (clientSocket != null)
                        clientSocket.Close();
                    AddMessage("PmsNotify异常: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// 添加消息记录
        /// </summary>
        /// <param name="message">要添加的消息</param>
        private void AddMessage(String message)
        {
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[PmsNotify 接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
    }
}
