/*
 * Answers guest lookups over TCP on a dedicated thread, one connection at a time. BeginListen
 * binds to the configured PolicePort on all IPv4 interfaces, reads one UTF-8 request per
 * connection and passes it to ProcessRequest. ProcessRequest reads a room number and check-in time
 * from the XML, moves the time back by DelayMinute and asks the IPolice implementation for guests.
 * GetResponseXml builds the reply, and Stop aborts the thread and closes the listening socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using PMS.Client.Model;
using PMS.Client.Police;
using System.Xml;
using System.Collections.Generic;
using System.Security;
using log4net;


namespace PMS.Client.Manager
{
    public class PoliceSocketServer
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PoliceSocketServer));
        private static PoliceSocketServer server;

        private Thread thread;
        private Socket socket;
        private IPolice police;
        private MessageManager messageManager;
        private PMS.Client.Model.PoliceSetting setting;

        private PoliceSocketServer()
        {
            police = PoliceManager.GetInstance().Police;
            messageManager = MessageManager.GetInstance();
            setting = ClientSettingManager.GetInstance().LoadSetting().PoliceSetting;
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static PoliceSocketServer GetInstance()
        {
            if (server == null)
            {
                server = new PoliceSocketServer();
            }
            return server;
        }

        /// <summary>
        /// 开启监听服务
        /// </summary>
        public void Start()
        {
            thread = new Thread(new ThreadStart(BeginListen));
            thread.Start();
        }

        /// <summary>
        /// 停止监听服务
        /// </summary>
        public void Stop()
        {
            // Closing the listening socket as well frees the bound port.
            if (thread != null && thread.IsAlive)
            {
                thread.Abort();
            }
            if (socket != null)
            {
                socket.Close();
            }
        }

        /// <summary>
        /// 开始监听服务
        /// </summary>
        private void BeginListen()
        {
            string strIp = "0.0.0.0";  //本机IP
            int port = setting.PolicePort; //服务端口号
            IPAddress ip = IPAddress.Parse(strIp);
            IPEndPoint myServer = new IPEndPoint(ip, port);
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                // If the port cannot be bound, for example because it is already in use, the error
                // is reported and the thread ends without listening.
                socket.Bind(myServer);
            }
            catch (SocketException e)
            {
                AddMessage("公安异常: " + e.Message);
                return;
            }
            AddMessage("公安监听服务器已经启动,端口:" + port);
            while (true)
            {
                Socket connectionSocket = null;
                try
                {
                    // Listen runs again on every pass with a backlog of five pending connections;
                    // Accept then blocks until a client connects.
                    socket.Listen(5);
                    connectionSocket = socket.Accept();
                    byte[] buffer = new byte[1000];
                    // A single Receive reads at most 1000 bytes, so only that first chunk of a
                    // longer or split request is handled; zero bytes from a client that closed
                    // gives an empty string and no reply.
                    int count = connectionSocket.Receive(buffer);
                    string message = Encoding.UTF8.GetString(buffer, 0, count);
                    if (message != null)
                    {
                        message = message.Trim();
                        if (message.Length > 0)
                        {
                            string response = ProcessRequest(message);
                            // ProcessRequest returns an empty string only for invalid XML, and the
                            // connection is then closed without a reply.
                            if (response.Length > 0)
                            {
                                connectionSocket.Send(Encoding.UTF8.GetBytes(response));
                            }
                        }
                    }
                    connectionSocket.Close();
                }
                catch (Exception e)
                {
                    // Any failure, including an exception from ProcessRequest, closes the client
                    // connection, and the loop moves on to the next client.
                    if (connectionSocket != null)
                    {
                        connectionSocket.Close();
                    }
                    AddMessage("公安异常: " + e.Message);
                }
            }
        }

        /// <summary>
        /// 处理公安请求
        /// </summary>
        /// <param name="message"></param>
        private string ProcessRequest(string message)
        {
            logger.Info("处理请求: " + message);
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // request.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(message);
            }
            catch (XmlException e)
            {
                AddMessage("公安请求:无效的XML文档 " + message);
                logger.Error("", e);
                return "";
            }
            XmlElement requestElement = doc.DocumentElement;
            // Fields are taken by position, not by element name: the first child is the room
            // number and the second the check-in time; a request with fewer than two children
            // throws here and is handled by the catch in BeginListen.
            string roomNo = requestElement.ChildNodes[0].InnerText.Trim();
            string checkInDateTimeStr = requestElement.ChildNodes[1].InnerText.Trim();
            DateTime checkInDateTime = DateTime.MinValue;
            try
            {
                checkInDateTime = DateTime.ParseExact(checkInDateTimeStr, "yyyy-MM-dd HH:mm:ss", null);
                // With DelayMinute 30, a check-in time of 10:55:14 becomes 10:25:14 on the same
                // day before the search.
                checkInDateTime = checkInDateTime.AddMinutes(-setting.DelayMinute);
            }
            catch (Exception)
            {
                // A time that does not match yyyy-MM-dd HH:mm:ss falls back to the current time
                // shifted back by the same delay.
                checkInDateTime = DateTime.Now.AddMinutes(-setting.DelayMinute);
            }
            List<GuestInfo> guests = police.FindGuests(roomNo, checkInDateTime);
            return GetResponseXml(guests);
        }

        /// <summary>
        /// 生成响应的XML文档
        /// </summary>
        /// <param name="guests"></param>
        private string GetResponseXml(List<GuestInfo> guests)
        {
            // An empty guest list still yields a well-formed <PoliceResponse></PoliceResponse>
            // element.
            string xml = "<PoliceResponse>";
            foreach (GuestInfo info in guests)
            {
                // String fields go through SecurityElement.Escape so characters such as < and & do
                // not break the markup; numeric IDs and dates are written as formatted.
                xml += "<Guest>" +
                        "<RoomNo>" + SecurityElement.Escape(info.RoomNo) + "</RoomNo>" +
                        "<EnterTime>" + info.EnterTime.ToString("yyyy-MM-dd HH:mm:ss") + "</EnterTime>" +
                        "<IdCardTypeID>" + info.IdCardTypeID + "</IdCardTypeID>" +
                        "<IdCardNo>" + SecurityElement.Escape(info.IdCardNo.Trim()) + "</IdCardNo>" +
                        "<Name>" + SecurityElement.Escape(info.Name.Trim()) + "</Name>" +
                        "<FirstName>" + SecurityElement.Escape(info.FirstName.Trim()) + "</FirstName>" +
                        "<LastName>" + SecurityElement.Escape(info.LastName.Trim()) + "</LastName>" +
                        "<AltName>" + SecurityElement.Escape(info.AltName.Trim()) + "</AltName>" +
                        "<Nationality>" + SecurityElement.Escape(info.Nationality) + "</Nationality>" +
                        "<GenderID>" + info.GenderID + "</GenderID>" +
                        "<SalutationID>" + info.SalutationID + "</SalutationID>" +
                        "<CountryCode>" + SecurityElement.Escape(info.CountryCode) + "</CountryCode>" +
                        "<ProvinceCode>" + SecurityElement.Escape(info.ProvinceCode) + "</ProvinceCode>" +
                        "<Address>" + SecurityElement.Escape(info.Address.Trim()) + "</Address>" +
                        "<Birthday>" + info.Birthday.ToString("yyyy-MM-dd") + "</Birthday>" +
                        "</Guest>";
            }
            // The reply ends with a NUL character, which UTF-8 encodes as one zero byte after the
            // closing tag.
            xml += "</PoliceResponse>\0";

            logger.Info("处理结果: " + xml);
            return xml;
        }

        /// <summary>
        /// 添加日志消息
        /// </summary>
        /// <param name="message"></param>
        private void AddMessage(string message)
        {
            // Messages carry a local timestamp, the [公安接口] tag and a newline before going to
            // MessageManager.
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[公安接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
    }
}
