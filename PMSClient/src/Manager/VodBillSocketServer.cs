/*
 * Keeps a list of billing clients connected on VodBillPort and pushes every unsent VOD bill to
 * each of them as an XML request, marking bills sent according to their replies. The flow matches
 * PhoneSocketServer: BeginListen only accepts and records clients, and ProcessNewVodBill sends and
 * receives synchronously on the caller's thread. Both lock the instance, through the Synchronized
 * attribute and lock(this). Each exchange is one Send and one Receive of up to 1000 bytes, and any
 * reply other than a "200" first child counts as a rejection.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;


using System.Runtime.CompilerServices;

using log4net;
using System.IO;
using PMS.Client.Model;
using System.Xml;
using PMS.Client.Vod;

namespace PMS.Client.Manager
{
    /// <summary>
    /// Vod计费Socket服务器
    /// </summary>
    public class VodBillSocketServer
    {
        #region 字段
        //日志
        static readonly ILog logger = LogManager.GetLogger(typeof(VodBillSocketServer));

        //Vod计费Socket服务器 (单件)
        static VodBillSocketServer server;

        //Vod Socket服务器监听线程
        private Thread thread;

        //服务器Socket
        private Socket socket;

        //连接的客户端Socket
        private List<Socket> clients;

        //Vod消费单管理器
        private VodBillManager vodBillManager;

        //消息管理器
        private MessageManager messageManager;

        //Vod配置
        private VodSetting setting;
        #endregion

        #region 属性
        #endregion

        #region 构造函数
        private VodBillSocketServer()
        {
            clients = new List<Socket>();
            // Bills are read and marked through this server's own VodBillManager instance.
            vodBillManager = new VodBillManager();
            messageManager = MessageManager.GetInstance();
            setting = ClientSettingManager.GetInstance().LoadSetting().VodSetting;
        }

        #endregion

        #region 静态方法
        public static VodBillSocketServer GetInstance()
        {
            if (server == null)
                server = new VodBillSocketServer();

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
            if (thread != null && thread.IsAlive)
                thread.Abort();

            if (socket != null)
                socket.Close();

            // Every client socket is closed, but the closed sockets stay in the list.
            foreach (Socket client in clients)
            {
                client.Close();
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ProcessNewVodBill()
        {
            // There is no outer try here. Only SocketException is caught per client, so any other
            // exception propagates to the caller and leaves later bills pending.
            List<VodBill> lstUnSendedVodBill =
                vodBillManager.GetUnSendedVodBills();

            String requestXml;
            List<Socket> sendErrClients;
            int sendRetFlag;
            byte[] readbuffer;
            int handleRetFlag;

            foreach (VodBill vodBill in lstUnSendedVodBill)
            {
                requestXml = GetRequestXml(vodBill);

                sendErrClients = new List<Socket>();
                // sendRetFlag counts the clients that answered this bill with a code other than
                // "200".
                sendRetFlag = 0;

                //发送消息
                foreach (Socket socket in clients)
                {
                    try
                    {
                        socket.Send(
                            System.Text.Encoding.UTF8.GetBytes(requestXml));

                        readbuffer = new byte[1000];
                        // Receive blocks until the client answers, holding the instance lock for
                        // the whole wait.
                        int readCount = socket.Receive(readbuffer);

                        handleRetFlag =
                            ProcessResponse(
                            System.Text.Encoding.UTF8.GetString(readbuffer, 0, readCount));

                        // Success marks the bill at once but still sends it to the remaining
                        // clients. A result of 0, from an empty or invalid reply, leaves the bill
                        // pending without counting it.
                        if (handleRetFlag == 1)
                        {
                            //处理成功
                            AddMessage("Vod消费单:" +
                                vodBill.ToString() + "发送成功.");

                            vodBillManager.SetVodBillSendSucc(
                                vodBill.ID);

                            logger.Info("Vod消费单发送成功: " + vodBill.ToString());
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
                    // A bill rejected by every client is marked sent too, so it is not offered
                    // again. For example, 2 clients both answering non-200 give 2, which equals
                    // Count. With no clients connected, the count is 0 and the bill stays pending.
                    vodBillManager.SetVodBillSendSucc(
                        vodBill.ID);

                    logger.Info("Vod消费单发送失败: " + vodBill.ToString());
                }

                //断开连接
                foreach (Socket socket in sendErrClients)
                {
                    // Clients that threw a SocketException are removed after each bill without
                    // being closed.
                    clients.Remove(socket);
                }

            }
        }
        #endregion

        #region 私有方法
        private void BeginListen()
        {
            string ip = "0.0.0.0";
            int port = setting.VodBillPort;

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
            AddMessage("Vod计费监听服务器已经启动,端口:" + port.ToString());

            while (true)
            {
                // Unlike the phone server, this loop has no try, so any exception from Listen or
                // Accept ends the listening thread.
                socket.Listen(5);
                Socket newSocket = socket.Accept();

                AddMessage("客户端[" + ((IPEndPoint)(newSocket.RemoteEndPoint)).Address.ToString() + "]已连接计费服务器");

                //与ProcessNewVodBill互斥
                lock (this)
                {
                    clients.Add(newSocket);
                }
            }
        }

        private string GetRequestXml(VodBill vodBill)
        {
            String requestXml;

            DateTime dt = vodBill.StartDateTime;

            // The start time becomes milliseconds since 1970-01-01 00:00, with no time-zone
            // conversion. For example, a start exactly one hour after that moment gives
            // 36,000,000,000 ticks, and dividing by 10,000 gives 3,600,000.
            long ticks = dt.Ticks - (new DateTime(1970, 1, 1, 0, 0, 0)).Ticks;
            ticks = ticks / 10000; // 转换成毫秒

            // Bill values are concatenated into the markup as they are, and the message ends with
            // a NUL character.
            requestXml =
                "<VodBillRequest><VodBill>" +
                "<ID>" + vodBill.ID + "</ID>" +
                "<VodDateTime>" + ticks.ToString() + "</VodDateTime>" +
                "<VodTimeSpan>" + vodBill.TimeSpan + "</VodTimeSpan>" +
                "<RoomNo>" + vodBill.RoomNo + "</RoomNo>" +
                "<Money>" + vodBill.Money + "</Money>" +
                "<Note>" + vodBill.Note + "</Note>" +
                "</VodBill></VodBillRequest>" + '\0';

            return requestXml;
        }

        private int ProcessResponse(string responseMsg)
        {
            responseMsg = responseMsg.Trim();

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
                AddMessage("Vod计费处理:无效的XML文档 " + responseMsg);
                logger.Error("Vod计费处理:无效的XML文档 " + responseMsg);
                return 0;
            }

            XmlElement root = doc.DocumentElement;

            // The result is 1 for a "200" first child and -1 for any other code; 0 is returned
            // earlier for an empty or unparsable reply.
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
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[Vod计费接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
        #endregion
    }
}
