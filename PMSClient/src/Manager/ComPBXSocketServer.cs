/*
 * Accepts TCP connections on the configured PBX port and turns each received XML command into a
 * wake-up or call-class call on the switch object taken from ComPhoneManager. A single instance is
 * created lazily. Start runs BeginListen on a new thread, which serves one connection at a time:
 * accept, read until a zero byte or close, process, close, with no reply sent. Results and errors
 * go to the log and, through AddMessage, to MessageManager. The constructor reads ComPhoneManager
 * and the client settings, so both must be ready before the first GetInstance call.
 */
using System;
using System.Text;
using log4net;
using System.Reflection;
using System.Net.Sockets;
using System.Threading;
using PMS.Client.ComPhone;
using PMS.Client.Manager;
using System.Net;
using PMS.Client.Model;
using System.IO;
using System.Xml;

namespace PMS.Client.Manager
{
    /// <summary>
    /// PBX的Socket服务端, 处理外部程序接口的Socket连接请求
    /// </summary>
    class ComPBXSocketServer
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static ComPBXSocketServer server;

        private Thread thread;
        private Socket socket;
        private IComPhone pbx;
        private MessageManager messageManager;
        private ComPhoneSetting comPhoneSetting;

        /// <summary>
        /// 单例构造
        /// </summary>
        private ComPBXSocketServer()
        {
            // The switch object is captured once here; a later change of ComPhone in
            // ComPhoneManager does not reach this instance.
            pbx = ComPhoneManager.GetInstance().ComPhone;
            messageManager = MessageManager.GetInstance();
            comPhoneSetting = ClientSettingManager.GetInstance().LoadSetting().ComPhoneSetting;
        }


        public static ComPBXSocketServer GetInstance()
        {
            if (server == null)
            {
                server = new ComPBXSocketServer();
            }
            return server;
        }

        /// <summary>
        /// 开始监听连接
        /// </summary>
        public void Start()
        {
            thread = new Thread(new ThreadStart(BeginListen));
            thread.Start();
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void Stop()
        {
            try
            {
                if (thread != null && thread.IsAlive)
                {
                    // ThreadAbortException is rethrown at the end of every catch block, so the
                    // catch inside the listen loop cannot keep the loop running.
                    thread.Abort();
                }
                if (socket != null)
                {
                    socket.Close();
                }
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }
        }

        //通过监听配置的PBX端口来监听连接请求
        private void BeginListen()
        {

            String IpStr = "0.0.0.0";
            int Port = comPhoneSetting.PbxPort;

            IPAddress Ip = IPAddress.Parse(IpStr);//通过"点分十进制"的字符串形式创建IP地址实例
            IPEndPoint Point = new IPEndPoint(Ip, Port);//组合IP和端口号

            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);//初始化Socket(IP4寻址协议, 流式连接, TCP传输协议)
            try
            {
                // If the port cannot be bound, for example because it is already in use, the
                // thread reports it and ends; nothing retries.
                socket.Bind(Point);//绑定对端口
            }
            catch (SocketException e)
            {
                AddMessage("PBX异常: " + e.Message);
                logger.Error("", e);
                return;
            }


            while (true)
            {
                Socket connSocket = null;
                try
                {
                    // The argument sets the length of the queue of pending connections; accepted
                    // connections are still handled one by one on this thread.
                    socket.Listen(5);//设置同一时间最大连接数 5
                    //往socket中放入一个连接请求,这里注意线程的中断，该线程中断后会抛出异常
                    connSocket = socket.Accept();

                    //接收消息
                    byte[] recvBytes = new byte[1000];//定义一个1000位的内存空间
                    MemoryStream recvData = new MemoryStream();
                    int recvCount;
                    //读到对方发来的结束符\0或对方关闭连接为止
                    while ((recvCount = connSocket.Receive(recvBytes)) > 0)//将套接字连接的数据读到 connSocket 数据缓冲区
                    {
                        recvData.Write(recvBytes, 0, recvCount);
                        // Only the last byte of each chunk is checked, so a zero byte ends the
                        // read only when it arrives at the end of a Receive. TrimEnd below removes
                        // it before parsing.
                        if (recvBytes[recvCount - 1] == 0)
                            break;
                    }
                    //在此处理请求字符串
                    ProcessRequest(Encoding.UTF8.GetString(recvData.ToArray()).TrimEnd('\0'));
                    connSocket.Close();
                }
                catch (Exception e)
                {
                    // Also catches anything ProcessRequest throws outside its own try blocks, such
                    // as a missing type attribute or child element, and reports it.
                    if (connSocket != null) connSocket.Close();
                    AddMessage("PBX异常: " + e.Message);
                    logger.Error("", e);
                }
            }
        }

        /// <summary>
        /// 处理请求字符串
        /// 格式: XML文档, 根节点的type属性为命令(SetAlarm或SetPhoneClass),
        /// 第一个子节点为分机号, 第二个子节点为参数
        /// </summary>
        /// <param name="message"></param>
        private void ProcessRequest(string message)
        {
            logger.Info(message);
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(message);
            }
            catch (XmlException)
            {
                AddMessage("无效的XML文档 " + message);
                logger.Error("无效的XML文档 " + message);
                return;
            }

            XmlElement root = xmlDoc.DocumentElement;
            string eventType = root.Attributes["type"].InnerText;
            // Children are taken by position, not by name. For <x
            // type="SetPhoneClass"><a>8001</a><b>2</b></x>, roomNo is "8001" and class 2 reaches
            // SetRoomPhoneClass, which sends code "03".
            string roomNo = root.ChildNodes[0].InnerText.Trim();

            // Any other type value is ignored, apart from the log entry above.
            if (eventType == "SetAlarm")
            {
                string alarmTimeStr = root.ChildNodes[1].InnerText.Trim();
                DateTime alarmTime = new DateTime();
                try
                {
                    logger.Info("alarmTimeStr=" + alarmTimeStr);
                    // The parameter must match this pattern exactly, including the date; the
                    // Alcatel implementation uses only the hour and minute when building its
                    // command.
                    alarmTime = DateTime.ParseExact(alarmTimeStr, "yyyy-MM-dd HH:mm", null);
                    pbx.SetRoomAlarmTime(roomNo, alarmTime);
                    AddMessage("已设置" + roomNo + "分机叫醒时间");
                    logger.Info("已设置" + roomNo + "分机叫醒时间");
                }
                catch (Exception e)
                {
                    // Parse or send failures are only logged here, not shown through AddMessage.
                    logger.Error("", e);
                }
            }
            else if (eventType == "SetPhoneClass")
            {
                string phoneClassStr = root.ChildNodes[1].InnerText.Trim();
                try
                {
                    int phoneClass = Int32.Parse(phoneClassStr);
                    pbx.SetRoomPhoneClass(roomNo, phoneClass);
                    AddMessage("已设置" + roomNo + "分机电话等级");
                    logger.Info("已设置" + roomNo + "分机电话等级");
                }
                catch (Exception e)
                {
                    logger.Error("", e);
                }
            }
        }

        private void AddMessage(string message)
        {
            // Each message gets a local timestamp, the interface tag and a line break before going
            // to MessageManager.
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[PBX接口]-->"
                + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
    }
}
