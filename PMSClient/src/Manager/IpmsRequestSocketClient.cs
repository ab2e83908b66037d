/*
 * Forwards queued room-status XML to every configured iPMS address over TCP on a background
 * thread. The constructor reads the notify settings once and shares its IpmsRequestInfoManager
 * queue with the IpmsNotify object. Start launches BeginSend, which turns the address list into
 * endpoints and then calls ProcessRequestInfo in an endless loop until Stop aborts the thread.
 * Each queued request is sent to all endpoints in turn and then removed, and progress is reported
 * to MessageManager.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Runtime.CompilerServices;
using PMS.Client.Model;
using PMS.Client.Police;
using System.Collections.Generic;
using PMS.Client.Ipms;
using log4net;

namespace PMS.Client.Manager
{
    public class IpmsRequestSocketClient
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(IpmsRequestSocketClient));
        private static IpmsRequestSocketClient socketClient;

        private Thread thread;  //线程
        private Socket socket;      //客户端Socket
        private List<Socket> servers;   //需要通知的服务器
        private MessageManager messageManager;  //消息管理
        private IpmsNotifySetting ipmsNotifySetting ;   //配置
        private IpmsRequestInfoManager ipmsRequestInfoManager;  //消息管理

        /// <summary>
        /// Filled by BeginSend from the configured addresses and the single request port, then read
        /// on every pass.
        /// </summary>
        private List<IPEndPoint> ipmsEndPoints = new List<IPEndPoint>();    //所有目标IP地址

        private IpmsRequestSocketClient()
        {
            servers = new List<Socket>();
            messageManager = MessageManager.GetInstance();
            ipmsNotifySetting = ClientSettingManager.GetInstance().LoadSetting().IpmsNotifySetting;
            ipmsRequestInfoManager = new IpmsRequestInfoManager();
            IpmsNotifyManager.GetInstance().IpmsNotify.SetIpmsRequestInfoManager(ipmsRequestInfoManager);
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static IpmsRequestSocketClient GetInstance()
        {
            if (socketClient == null)
            {
                socketClient = new IpmsRequestSocketClient();
            }
            return socketClient;
        }

        /// <summary>
        /// 开启发送服务
        /// </summary>
        public void Start()
        {
            // Each call starts a new thread running BeginSend.
            thread = new Thread(new ThreadStart(BeginSend));
            thread.Start();
        }

        /// <summary>
        /// 停止发送服务
        /// </summary>
        public void Stop()
        {
            if (thread != null && thread.IsAlive)
            {
                thread.Abort();
            }
        }

        /// <summary>
        /// 开始发送服务
        /// </summary>
        private void BeginSend()
        {
            try
            {
                List<String> ipmsAddressList = ipmsNotifySetting.IpmsAddressList;    //Ipms服务端IP
                int ipmsRequestPort = ipmsNotifySetting.IpmsRequestPort;     //Ipms服务端通知端口号
                //创建ip-port对象
                foreach (string ipmsAddress in ipmsAddressList)
                {
                    // IPAddress.Parse throws on a malformed address; the catch reports it and the
                    // thread ends without sending anything.
                    IPAddress ip = IPAddress.Parse(ipmsAddress);
                    IPEndPoint ipmsEndPoint = new IPEndPoint(ip, ipmsRequestPort);
                    ipmsEndPoints.Add(ipmsEndPoint);
                }

                AddMessage("【开启功能二】：允许第三方PMS系统向iPMS发送房态信息,端口:" + ipmsRequestPort);
            }
            catch (Exception e)
            {
                AddMessage("接收第三方房态信息的iPMS客户端IP地址错误");
                logger.Error("接收第三方房态信息的iPMS客户端IP地址错误", e);
                return;
            }

            // The loop has no exit of its own; it ends only when Stop aborts the thread.
            while (true)
            {
                ProcessRequestInfo();
            }
        }

        /// <summary>
        /// 处理等请求的房态信息
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void ProcessRequestInfo()
        {
            // MethodImplOptions.Synchronized locks on this instance for the whole pass, so only
            // one thread at a time runs it.
            try
            {
                //获取房态信息
                List<IpmsRequestInfo> roomStatus = ipmsRequestInfoManager.GetIpmsRequestInfos();
                // Iterating a copied array keeps the loop unaffected if the returned list changes
                // while requests are sent.
                foreach (IpmsRequestInfo roomStatusInfo in roomStatus.ToArray())
                {
                    String msg = roomStatusInfo.RequestXml;
                    //向各ipms客户端发送
                    foreach (IPEndPoint ipmsEndPoint in ipmsEndPoints)
                    {
                        try
                        {
                            // Every request opens a fresh connection to each endpoint and closes
                            // it after one Send of the UTF-8 bytes.
                            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            socket.Connect(ipmsEndPoint);
                            logger.Info("向iPMS客户端[ " + ipmsEndPoint.Address.ToString() + " ] 发送房态信息" + msg);
                            socket.Send(Encoding.UTF8.GetBytes(msg));
                            AddMessage("第三方PMS房态信息更新" + msg);
                            socket.Close();
                        }
                        catch (SocketException se)
                        {
                            // Only SocketException is handled per endpoint, so one unreachable
                            // address does not stop delivery to the rest; other exceptions end the
                            // whole pass in the outer catch without removing the current request.
                            AddMessage(ipmsEndPoint.Address.ToString() + se.Message);
                            logger.Error(ipmsEndPoint.Address.ToString(), se);
                        }
                    }
                    // The request is removed once every endpoint has been tried, whether or not
                    // any send succeeded.
                    ipmsRequestInfoManager.RemoveSendSuccRequestInfos(roomStatusInfo);
                }
            }
            catch (Exception e)
            {
                logger.Error("", e);
            }

        }

        /// <summary>
        /// 添加日志消息
        /// </summary>
        /// <param name="message"></param>
        private void AddMessage(string message)
        {
            // Each message gets a local timestamp, the [PmsRequest接口] tag and a trailing newline
            // before it reaches the shared MessageManager.
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[PmsRequest接口]-->" + message + Environment.NewLine;
            this.messageManager.AddMessage(message);
        }

    }
}
