/*
 * Accepts VOD control requests over TCP on VodControlPort, one connection at a time, and answers
 * each with an XML result. A request is read with a single Receive of up to 1000 bytes, parsed,
 * and routed by the integer in its second child element: 0 closes the VOD unit, and any other
 * value opens it for a room, guest account and time window through the IVod from VodManager. The
 * reply carries code 200 on success, or 500 with the IVod's text, and ends with a NUL character.
 * GetInstance, Start and Stop follow the same lazy-instance and listen-thread pattern as
 * PBXSocketServer.
 */
using System;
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

namespace PMS.Client.Manager
{
    /// <summary>
    /// VOD控制Socket服务器
    /// </summary>
    public class RegisterControlSocketServer
    {
        #region 字段
        //日志
        static readonly ILog logger = LogManager.GetLogger(typeof(RegisterControlSocketServer));

        //Vod控制Socket服务器 (单件)
        static RegisterControlSocketServer server;

        //监听线程
        private Thread thread;

        //服务器Socket
        private Socket socket;

        //Vod接口
        private PMS.Client.Vod.IVod vod;

        //消息管理器
        MessageManager messageManager;

        //Vod配置
        VodSetting setting;
        #endregion

        #region 属性
        #endregion

        #region 构造函数
        private RegisterControlSocketServer()
        {
            // The VOD implementation is captured once, here, so VodManager must already hold it
            // before the first GetInstance call.
            vod = VodManager.GetInstance().Vod;
            messageManager = MessageManager.GetInstance();
            setting = ClientSettingManager.GetInstance().LoadSetting().VodSetting;
        }
        #endregion

        #region 静态方法
        public static RegisterControlSocketServer GetInstance()
        {
            if (server == null)
                server = new RegisterControlSocketServer();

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
            // The listener thread is aborted before the listening socket is closed; exceptions
            // from either step are not caught here.
            if (thread != null && thread.IsAlive)
                thread.Abort();

            if (socket != null)
                socket.Close();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 监听线程
        /// </summary>
        private void BeginListen()
        {
            string ip = "0.0.0.0";
            int port = setting.VodControlPort;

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
                // A bind failure is reported and ends the listening thread without a retry.
                AddMessage("Vod控制接口异常: " + ex.Message);
                return;
            }
            AddMessage("Vod控制监听服务器已经启动,端口:" + port.ToString());

            //一次一个连接
            while (true)
            {
                Socket newSocket = null;

                try
                {
                    socket.Listen(5);
                    newSocket = socket.Accept();

                    byte[] buffer = new byte[1000];
                    int count = newSocket.Receive(buffer);

                    string requestMsg = System.Text.Encoding.UTF8.GetString(buffer, 0, count);
                    if (requestMsg != null)
                    {
                        // Surrounding whitespace is trimmed off, so an all-whitespace request gets
                        // no reply and its connection is simply closed.
                        requestMsg = requestMsg.Trim();
                        if (requestMsg.Length > 0)
                        {
                            string responseMsg = ProcessRequest(requestMsg);
                            // ProcessRequest returns an empty string for invalid XML, in which
                            // case the client receives nothing before the close.
                            if (responseMsg.Length > 0)
                            {
                                //发送反应信息
                                newSocket.Send(System.Text.Encoding.UTF8.GetBytes(responseMsg));
                            }
                        }
                    }

                    newSocket.Close();
                }
                catch (Exception ex)
                {
                    // Any exception, including a missing child element or a non-numeric field in
                    // ProcessRequest, closes the connection without a reply and is reported.
                    if (newSocket != null)
                        newSocket.Close();
                    AddMessage("Vod控制接口异常: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// 处理请求
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private string ProcessRequest(string message)
        {
            logger.Info("处理请求: " + message);

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the request are not fetched.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(message);
            }
            catch (XmlException ex)
            {
                AddMessage("Vod控制请求:无效的XML文档 " + message);
                logger.Error("", ex);
                return "";
            }

            // Children are read by position: 0 is the VOD number and 1 the operation. An open
            // request also needs 2 for the room, 3 for the account id, 4 for the start and 5 for
            // the end.
            XmlElement root = doc.DocumentElement;

            //Vod编号
            string vodNo = root.ChildNodes[0].InnerText.Trim();

            //电话动作
            int operationType = int.Parse(root.ChildNodes[1].InnerText.Trim());

            // outString receives the implementation's explanation, which is sent back as the 500
            // message.
            string outString = "";
            //关闭vod
            if (operationType == 0)
            {
                bool retFlag = vod.Close(vodNo,out outString);

                if (retFlag)
                {
                    return GetResponseXml("200", "Vod关成功");
                }
                else
                {
                    return GetResponseXml("500", outString);
                }
            }
            //打开vod
            else
            {
                //房间号
                string roomNo = root.ChildNodes[2].InnerText.Trim();

                //客人账户
                int accountId = int.Parse(root.ChildNodes[3].InnerText.Trim());

                //开始时间
                string StartDateTime = root.ChildNodes[4].InnerText.Trim();

                //结束时间
                string endDateTime = root.ChildNodes[5].InnerText.Trim();

                // If either conversion below fails, the error is only logged and Open still
                // receives DateTime.MinValue for every value not yet converted, with no lead-time
                // shift applied.
                DateTime startTime = new DateTime();
                DateTime endTime = new DateTime();

                try
                {
                    startTime = Convert.ToDateTime(StartDateTime);
                    // Convert.ToDateTime parses with the current culture. Once both times parse,
                    // the start is moved earlier by DelayMinute; with the default of 1, a start of
                    // 20:00 becomes 19:59.
                    endTime = Convert.ToDateTime(endDateTime);

                    //提前时间
                    startTime = startTime.AddMinutes(-setting.DelayMinute);
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message);
                }

                //打开vod
                bool retFlag = vod.Open(
                    vodNo,
                    operationType,
                    roomNo,
                    accountId,
                    startTime,
                    endTime,
                    out outString);

                if (retFlag)
                {
                    return GetResponseXml("200", "Vod开成功");
                }
                else
                {
                    return GetResponseXml("500", outString);
                }
            }
        }

        /// <summary>
        /// 获取反应xml
        /// </summary>
        /// <param name="code"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private string GetResponseXml(string code, string message)
        {
            string retXml = "<VodResponse>";
            // The code and message are placed between the tags exactly as given.
            retXml += "<ResultCode>" + code + "</ResultCode><ResultMessage>" +
                message + "</ResultMessage>";
            retXml += "</VodResponse>" + '\0';

            logger.Info("处理结果: " + retXml);

            return retXml;
        }

        /// <summary>
        /// 向消息管理器发送消息,等待信息在界面上显示
        /// </summary>
        /// <param name="message"></param>
        private void AddMessage(string message)
        {
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[Vod控制接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
        #endregion
    }
}
