/*
 * Runs a TCP listener on its own thread that takes one XML command per connection, opens or closes
 * a VOD channel through the IVod from VodManager, and writes back an XML result. GetInstance
 * creates the shared instance on its first call. Start launches BeginListen, and Stop aborts that
 * thread and closes the listening socket. Connections are handled one at a time: read once, parse,
 * call Open or Close, reply, then close.
 */
using System;
using System.Text;
using System.Net;
using System.Threading;
using System.Runtime.Remoting;
using System.Net.Sockets;
using PMS.Client.Vod;
using PMS.Client.Model;
using log4net;

namespace PMS.Client.Manager
{
    /// <summary>
    /// Vod客户端控制socket服务器
    /// </summary>
    public class VodControlSocketServer
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(VodControlSocketServer));
        private static VodControlSocketServer server;
        private VodControlSocketServer()
        {
            // The IVod, message sink and VOD settings are captured once here, so a port or
            // DelayMinute changed later is not picked up by this instance.
            vod = VodManager.GetInstance().Vod;
            messageManager = MessageManager.GetInstance();
            setting = ClientSettingManager.GetInstance().LoadSetting().VodSetting;
        }
        private Thread thread;
        private Socket socket;
        private IVod vod;
        private MessageManager messageManager;
        private VodSetting setting;

        public static VodControlSocketServer GetInstance()
        {
            if (server == null)
            {
                server = new VodControlSocketServer();
            }
            return server;
        }

        public void Start()
        {
            //监听线程
            thread = new Thread(new ThreadStart(BeginListen));
            thread.Start();
        }

        public void Stop()
        {
            if (thread != null && thread.IsAlive)
            {
                thread.Abort();
            }
            if (socket != null)
            {
                socket.Close();
            }
        }

        private void BeginListen()
        {
            string host = "0.0.0.0";
            int port = setting.VodControlPort;
            IPAddress address = IPAddress.Parse(host);
            IPEndPoint endPoint = new IPEndPoint(address, port);
            // Binding happens before the loop's try, so an error here, such as the port already in
            // use, is not caught or reported through AddMessage.
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Bind(endPoint);
            AddMessage("Vod控制监听服务器已经启动,端口:" + port.ToString());
            while (true)
            {
                Socket transportSocket = null;
                try
                {
                    // Allows up to 5 pending connections to queue while the current one is being
                    // served.
                    socket.Listen(5);
                    transportSocket = socket.Accept();
                    // A single Receive of at most 1000 bytes is taken as the whole request; bytes
                    // beyond that or arriving in a later packet are not read.
                    byte[] buffer = new byte[1000];
                    int received = transportSocket.Receive(buffer);
                    // Trailing NUL characters are stripped, the same terminator GetResponseXml
                    // puts on replies; a closed connection yields zero bytes and an empty request.
                    string request = Encoding.UTF8.GetString(buffer, 0, received).TrimEnd('\0');
                    if (request != null)
                    {
                        request = request.Trim();
                        if (request.Length > 0)
                        {
                            string result = ProcessRequest(request);
                            if (result.Length > 0)
                            {
                                transportSocket.Send(Encoding.UTF8.GetBytes(result));
                            }
                        }
                    }
                    transportSocket.Close();
                }
                catch (Exception e)
                {
                    // Any error, including a malformed field inside ProcessRequest, closes the
                    // client without a reply, and the loop then goes on to the next connection.
                    if (transportSocket != null)
                    {
                        transportSocket.Close();
                    }
                    AddMessage("Vod控制接口异常: " + e.Message);
                }
            }
        }

        private string ProcessRequest(string message)
        {
            logger.Info("处理请求: " + message);
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(message);
            }
            catch (System.Xml.XmlException e)
            {
                AddMessage("Vod控制请求:无效的XML文档 " + message);
                logger.Error("", e);
                return "";
            }

            System.Xml.XmlElement rootElement = doc.DocumentElement;
            // Fields are read by child position, not by element name: 0 is the VOD id, 1 the
            // operation, and for an open 2 is the IP, 3 the port, 4 the start and 5 the end.
            string vodId = rootElement.ChildNodes[0].InnerText.Trim();
            int opStatus = int.Parse(rootElement.ChildNodes[1].InnerText.Trim());
            string errMsg = "";

            //关
            if (opStatus == 0)
            {
                // Operation 0 closes. Every other value, not just one, takes the open path and is
                // passed to Open unchanged.
                bool isClosed = vod.Close(vodId, out errMsg);
                if (isClosed)
                {
                    return GetResponseXml("200", "Vod关成功");
                }
                return GetResponseXml("500", errMsg);
            }

            //开
            string ip = rootElement.ChildNodes[2].InnerText.Trim();
            int port = int.Parse(rootElement.ChildNodes[3].InnerText.Trim());
            string startTime = rootElement.ChildNodes[4].InnerText.Trim();
            string endTime = rootElement.ChildNodes[5].InnerText.Trim();
            DateTime beginTimeDt = new DateTime(), endTimeDt = new DateTime();
            try
            {
                //从XML中获取时间
                beginTimeDt = Convert.ToDateTime(startTime);
                endTimeDt = Convert.ToDateTime(endTime);

                //开始时间提前
                beginTimeDt = beginTimeDt.AddMinutes(-setting.DelayMinute);
            }
            catch (Exception e)
            {
                // A time that fails to parse is only logged, and Open is still called. A bad start
                // leaves both times at the DateTime default, while a bad end leaves the start
                // parsed but not shifted.
                logger.Error(e.Message);
            }
            // On success the start has been moved earlier by DelayMinute; for example, a 20:00
            // start with DelayMinute 5 reaches Open as 19:55.
            bool isOpened = vod.Open(vodId, opStatus, ip, port, beginTimeDt, endTimeDt, out errMsg);
            if (isOpened)
            {
                return GetResponseXml("200", "Vod开成功");
            }
            return GetResponseXml("500", errMsg);
        }

        private string GetResponseXml(string code, string message)
        {
            string responseXml = "<VodResponse>";
            responseXml += "<ResultCode>" + code + "</ResultCode><ResultMessage>" + message + "</ResultMessage>";
            // The reply ends in a NUL character, which the client can treat as its terminator.
            responseXml += "</VodResponse>\0";
            logger.Info("处理结果: " + responseXml);
            return responseXml;
        }

        private void AddMessage(string message)
        {
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[Vod控制接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
    }
}
