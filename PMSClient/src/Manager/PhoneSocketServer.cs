/*
 * Keeps a list of billing clients connected on PhoneBillPort and pushes every unsent phone bill to
 * each of them as an XML request, marking bills sent according to their replies. BeginListen, on
 * its own thread, only accepts connections and adds them to the list. ProcessNewPhoneBill, called
 * from ComPhoneManager after serial data arrives, does the sending on the caller's thread. Both
 * sides lock on the instance: MethodImplOptions.Synchronized on an instance method locks this,
 * matching lock(this) in BeginListen. Each exchange is one Send followed by one Receive of up to
 * 1000 bytes on the same client.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;


using System.Runtime.CompilerServices ;

using log4net;
using System.IO;


using PMS.Client.Model;
using System.Xml;

namespace PMS.Client.Manager
{
    /// <summary>
    /// 电话Socket服务器
    /// </summary>
    public class PhoneSocketServer
    {
        #region 字段
        //日志
        static readonly ILog logger = LogManager.GetLogger(typeof(PhoneSocketServer));

        //电话Socket服务器 (单件)
        static PhoneSocketServer server;

        //电话Socket服务器监听线程
        private Thread thread;

        //服务器Socket
        private Socket socket;

        //连接的客户端Socket
        private List<Socket> clients;

        //话单管理器
        private PhoneBillManager phoneBillManager;

        //消息管理器
        MessageManager messageManager;

        //电话配置
        PhoneSetting phoneSetting;
        #endregion

        #region 属性
        #endregion

        #region 构造函数
        //构造函数
        private PhoneSocketServer()
        {
            clients = new List<Socket>();
            // Bills are read and marked through this server's own PhoneBillManager instance.
            phoneBillManager = new PhoneBillManager();
            messageManager = MessageManager.GetInstance();
            phoneSetting = ClientSettingManager.GetInstance().LoadSetting().PhoneSetting;
        }
        #endregion

        #region 静态方法
        public static PhoneSocketServer GetInstance()
        {
            if (server == null)
                server = new PhoneSocketServer();

            return server;
        }
        #endregion

        #region 公共方法
        public void Start()
        {
            thread = new Thread(new ThreadStart(BeginListen));
            thread.Start();
        }

        public void Stop()
        {
            // Every client socket is closed, but the closed sockets stay in the list.
            if (thread != null && thread.IsAlive)
                thread.Abort();

            if (socket != null)
                socket.Close();

            foreach (Socket client in clients)
            {
                client.Close();
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ProcessNewPhoneBill()
        {
            try
            {
                // The whole method is inside one try. A non-socket exception, such as a bad
                // CallDateTime in GetRequestXml, skips the remaining bills until the next call and
                // is only logged.
                List<PhoneBill> lstUnSendedPhoneBill =
                    phoneBillManager.GetUnSendedPhoneBills();

                String requestXml;
                List<Socket> sendErrClients;
                int sendRetFlag;
                byte[] readbuffer;
                int handleRetFlag;

                foreach (PhoneBill phoneBill in lstUnSendedPhoneBill)
                {
                    requestXml = GetRequestXml(phoneBill);

                    sendErrClients = new List<Socket>();
                    // sendRetFlag counts the clients that answered this bill with a code other
                    // than "200".
                    sendRetFlag = 0;

                    //发送消息
                    foreach (Socket socket in clients)
                    {
                        // With no clients connected, nothing is sent and the bill stays unsent, so
                        // it is offered again on the next call.
                        try
                        {
                            socket.Send(
                                System.Text.Encoding.UTF8.GetBytes(requestXml));

                            readbuffer = new byte[1000];
                            // Receive blocks until this client replies. A client that never
                            // answers holds the lock, and the serial handler that called this
                            // method, until data or an error arrives.
                            int readCount = socket.Receive(readbuffer);

                            handleRetFlag =
                                ProcessResponse(
                                System.Text.Encoding.UTF8.GetString(readbuffer, 0, readCount));

                            // A result of 1 marks the bill sent at once, but the loop still sends
                            // it to the remaining clients. A result of 0, from an empty or invalid
                            // reply, neither marks the bill nor counts it.
                            if (handleRetFlag == 1)
                            {
                                //处理成功
                                AddMessage("话单:" +
                                    phoneBill.CallDateTime + "/" +
                                    phoneBill.CallNumber + "/" +
                                    phoneBill.CalledNumber + "/" +
                                    phoneBill.CallTimeSpan + "/" + "发送成功.");

                                phoneBillManager.SetPhoneBillSendSucc(
                                    phoneBill.ID);

                                logger.Info("话单发送成功: " + phoneBill.ToString());
                            }
                            else if (handleRetFlag == -1)
                            {
                                sendRetFlag++;
                            }

                        }
                        catch (SocketException ex)
                        {
                            AddMessage(ex.Message);
                            sendErrClients.Add(socket);

                            logger.Error("", ex);
                        }
                    }

                    //全部客户端都不发送成功
                    if (sendRetFlag != 0 && sendRetFlag == clients.Count)
                    {
                        // The bill is also marked sent when every client rejected it, so it is not
                        // offered again. For example, with 3 clients all answering non-200,
                        // sendRetFlag is 3, which equals Count, and the bill is marked and logged
                        // as failed. If one of the three had thrown instead, 2 is not equal to 3
                        // and the bill stays pending.
                        phoneBillManager.SetPhoneBillSendSucc(
                            phoneBill.ID);

                        logger.Info("话单发送失败: " + phoneBill.ToString());
                    }

                    //断开连接
                    foreach (Socket socket in sendErrClients)
                    {
                        // Clients that threw a SocketException are dropped from the list after
                        // each bill, so later bills skip them. They are not closed here.
                        clients.Remove(socket);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
        }
        #endregion

        #region 私有方法
        private void BeginListen()
        {
            string ip = "0.0.0.0";
            int port = phoneSetting.PhoneBillPort;

            IPAddress ipAddress = IPAddress.Parse(ip);
            IPEndPoint serverEP = new IPEndPoint(ipAddress, port);

            socket = new Socket(
                AddressFamily.InterNetwork,
                SocketType.Stream,
                ProtocolType.Tcp);

            try
            {
                socket.Bind(serverEP);
            }
            catch (SocketException ex)
            {
                AddMessage(ex.Message);
                return;
            }
            AddMessage("电话计费监听服务器已经启动,端口:" + port.ToString());

            while (true)
            {
                try
                {
                    // Listen is re-issued with a backlog of 5 before each Accept.
                    socket.Listen(5);
                    Socket newSocket = socket.Accept();

                    AddMessage("客户端[" + ((IPEndPoint)(newSocket.RemoteEndPoint)).Address.ToString() + "]已连接计费服务器");

                    //与ProcessNewPhoneBill互斥
                    lock (this)
                    {
                        // Any exception from Listen or Accept is swallowed, and the loop
                        // continues.
                        clients.Add(newSocket);
                    }
                }
                catch (Exception) { }
            }
        }

        private string GetRequestXml(PhoneBill phoneBill)
        {
            String requestXml;

            // CallDateTime must be a string in exactly yyyy-MM-dd HH:mm:ss form, or ParseExact
            // throws.
            DateTime dt = DateTime.
                ParseExact(phoneBill.CallDateTime, "yyyy-MM-dd HH:mm:ss", null);

            // The call time becomes milliseconds since 1970-01-01 00:00, with no time-zone
            // conversion. For example, a call exactly one day after that moment gives
            // 864,000,000,000 ticks, and dividing by 10,000 gives 86,400,000.
            long ticks = dt.Ticks - (new DateTime(1970, 1, 1, 0, 0, 0)).Ticks;
            ticks = ticks / 10000; // 转换成毫秒

            // Bill values are concatenated into the markup as they are, and the message ends with
            // a NUL character after the closing tag.
            requestXml =
                "<PhoneRequest><PhoneBill>" +
                "<ID>" + phoneBill.ID + "</ID>" +
                "<CallDateTime>" + ticks.ToString() + "</CallDateTime>" +
                "<CallTimeSpan>" + phoneBill.CallTimeSpan + "</CallTimeSpan>" +
                "<CallNumber>" + phoneBill.CallNumber + "</CallNumber>" +
                "<CalledNumber>" + phoneBill.CalledNumber + "</CalledNumber>" +
                "<Money>" + phoneBill.Money + "</Money>" +
                "<CallTypeName>" + phoneBill.CallTypeName + "</CallTypeName>" +
                "</PhoneBill></PhoneRequest>" + '\0';

            return requestXml;
        }

        private int ProcessResponse(string responseMsg)
        {
            responseMsg = responseMsg.Trim();

            // An empty or whitespace-only reply yields 0, so the bill is neither counted nor
            // marked.
            if (responseMsg.Length == 0)
            {
                return 0;
            }

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(responseMsg);
            }
            catch (XmlException)
            {
                AddMessage("电话计费处理:无效的XML文档 " + responseMsg);
                logger.Error("电话计费处理:无效的XML文档 " + responseMsg);
                return 0;
            }

            XmlElement root = doc.DocumentElement;

            // The result code is the text of the root's first child. "200" maps to 1 and every
            // other value to -1; a reply that is not valid XML maps to 0.
            string code = root.ChildNodes[0].InnerText;
            if (code == "200")
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 向消息管理器发送消息,等待信息在界面上显示
        /// </summary>
        /// <param name="message"></param>
        private void AddMessage(string message)
        {
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[电话计费接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
        #endregion
    }
}
