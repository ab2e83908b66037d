/*
 * Accepts PBX commands over TCP on PbxPort on every IPv4 interface and handles one connection at a
 * time. For each connection it takes a single receive of up to 1000 bytes, parses it as XML and,
 * for "SetAlarm" or "SetPhoneClass" requests, calls the IPhone taken from PhoneManager. Nothing is
 * written back to the client. GetInstance creates the single instance on its first call. Start
 * runs the listen loop on a new thread, and Stop aborts that thread and closes the listening
 * socket.
 */
using System;
using System.Text;

using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using log4net;
using System.IO;


using PMS.Client.Model;
using System.Xml;

namespace PMS.Client.Manager
{
    /// <summary>
    /// PBX socket 服务器
    /// </summary>
    class PBXSocketServer
    {
        #region 字段
        //日志
        static readonly ILog logger = LogManager.GetLogger(typeof(PBXSocketServer));

        //PBX socket 服务器 (单件)
        static PBXSocketServer server;

        //监听线程
        private Thread thread;

        //服务器Socket
        private Socket socket;

        //PBX实现
        private PMS.Client.Phone.IPhone pbx;

        //消息管理器
        MessageManager messageManager;

        //电话配置
        PhoneSetting phoneSetting;
        #endregion

        #region 属性
        #endregion

        #region 构造函数
        //构造函数
        private PBXSocketServer()
        {
            // The phone implementation is fetched once, here, so PhoneManager must already hold it
            // before the first GetInstance call.
            pbx = PhoneManager.GetInstance().Phone;
            messageManager = MessageManager.GetInstance();
            phoneSetting = ClientSettingManager.GetInstance().LoadSetting().PhoneSetting;
        }
        #endregion

        #region 静态方法
        public static PBXSocketServer GetInstance()
        {
            if (server == null)
                server = new PBXSocketServer();

            return server;
        }
        #endregion

        #region 公共方法
        public void Start()
        {
            // The thread keeps the default foreground setting, so it keeps the process alive until
            // Stop aborts it.
            thread = new Thread(new ThreadStart(BeginListen));
            thread.Start();
        }

        public void Stop()
        {
            try
            {
                // Both the abort and the socket close are attempted; any exception from either is
                // only logged.
                if (thread != null && thread.IsAlive)
                    thread.Abort();

                if (socket != null)
                    socket.Close();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 监听线程
        /// </summary>
        private void BeginListen()
        {
            string ip = "0.0.0.0";
            int port = phoneSetting.PbxPort;

            IPAddress ipAddress = IPAddress.Parse(ip);
            IPEndPoint serverEP = new IPEndPoint(ipAddress, port);

            socket = new Socket(
                AddressFamily.InterNetwork,
                SocketType.Stream,
                ProtocolType.Tcp);

            try
            {
                // A bind failure, such as the port already being in use, is reported and ends the
                // listening thread; there is no retry.
                socket.Bind(serverEP);
            }
            catch (SocketException ex)
            {
                AddMessage("PBX异常: " + ex.Message);
                return;
            }

            //一次一个连接
            while (true)
            {
                Socket newSocket = null;

                try
                {
                    // Listen is called again on every pass with a backlog of 5 pending
                    // connections.
                    socket.Listen(5);
                    newSocket = socket.Accept();

                    byte[] buffer = new byte[1000];
                    // Only one Receive is made. A request longer than 1000 bytes, or one split
                    // across several reads, is processed only in part.
                    int count = newSocket.Receive(buffer);

                    ProcessRequest(System.Text.Encoding.UTF8.GetString(buffer, 0, count));

                    newSocket.Close();
                }
                catch (Exception ex)
                {
                    // Any exception in accepting, reading or processing closes that connection and
                    // is reported, and the loop goes on to the next client.
                    if (newSocket != null)
                        newSocket.Close();
                    AddMessage("PBX异常: " + ex.Message);
                }
            }
        }

        private void ProcessRequest(string xmlMessage)
        {

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the request are not
            // fetched.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xmlMessage);
            }
            catch (XmlException)
            {
                AddMessage("无效的XML文档 " + xmlMessage);
                logger.Error("无效的XML文档 " + xmlMessage);
                return;
            }

            XmlElement root = doc.DocumentElement;

            // The root element must carry a "type" attribute and at least one child. If either is
            // missing, the exception reaches BeginListen's handler.
            string operation = root.Attributes["type"].InnerText;

            //房间号
            string roomNo = root.ChildNodes[0].InnerText.Trim();

            // The first child holds the room number. For SetAlarm the second child holds a time in
            // yyyy-MM-dd HH:mm form; for SetPhoneClass it holds an integer class. Any other type
            // value is ignored without a message.
            if (operation == "SetAlarm")
            {
                string alarmTime = root.ChildNodes[1].InnerText.Trim();

                DateTime time = new DateTime();

                try
                {
                    // ParseExact throws on any other layout. That error, like any error from the
                    // PBX call, is only logged and no UI message is shown.
                    time = DateTime.ParseExact(alarmTime, "yyyy-MM-dd HH:mm", null);

                    pbx.SetRoomAlarmTime(roomNo, time);

                    AddMessage("已设置" + roomNo + "分机叫醒时间");
                    logger.Info("已设置" + roomNo + "分机叫醒时间");
                }
                catch (Exception ex)
                {
                    logger.Error("", ex);
                }
            }
            else if (operation == "SetPhoneClass")
            {
                string phoneClass = root.ChildNodes[1].InnerText.Trim();

                try
                {
                    // A non-numeric class makes int.Parse throw, and the room's class is left
                    // unchanged.
                    int classValue = int.Parse(phoneClass);

                    pbx.SetRoomPhoneClass(roomNo, classValue);
                    AddMessage("已设置" + roomNo + "分机电话等级");
                    logger.Info("已设置" + roomNo + "分机电话等级");
                }
                catch (Exception ex)
                {
                    logger.Error("", ex);
                }
            }
        }

        /// <summary>
        /// 向消息管理器发送消息,等待信息在界面上显示
        /// </summary>
        /// <param name="message"></param>
        private void AddMessage(string message)
        {
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[PBX接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
        #endregion
    }
}
