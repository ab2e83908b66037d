/*
 * Reads call-billing lines from a serial port, passes each line to a phone-format parser chosen
 * from the settings, and then asks PhoneSocketServer to push any unsent bills. It also writes PBX
 * control data back out through the same port. Callers get one shared instance through
 * GetInstance; its constructor picks the IComPhone implementation and gives it its own
 * PhoneBillManager. Start must run before either SendPbxMessage overload, because InitSerialPort
 * inside Start creates the SerialPort they write to. Incoming data reaches serialPort_DataReceived
 * from two places: the DataReceived event and a background polling thread.
 */
using System;

using PMS.Client.Model;
using log4net;
using System.Threading;

using System.IO.Ports;
using PMS.Client.ComPhone;

namespace PMS.Client.Manager
{
    /// <summary>
    /// 负责串口话单的管理器和发送pbx信息
    /// </summary>
    class ComPhoneManager
    {
        #region 字段
        static readonly ILog logger = LogManager.GetLogger(typeof(ComPhoneManager));
        private SerialPort serialPort;
        private MessageManager messageManager;
        private IComPhone comPhone;
        private static ComPhoneManager comPhoneManager;
        /// <summary>
        /// Settings are loaded once, when the field is initialised, and are shared by the
        /// constructor and InitSerialPort; later changes to the settings take effect only in a new
        /// instance.
        /// </summary>
        private Setting setting = ClientSettingManager.GetInstance().LoadSetting();
        #endregion

        #region 属性
        public IComPhone ComPhone
        {
            get { return comPhone; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ComPhoneManager()
        {
            messageManager = MessageManager.GetInstance();

            //选择话单格式
            switch (setting.ComPhoneSetting.PhoneTypeName)
            {
                case "Alcatel":
                    comPhone = new AlcatelPhone();
                    break;
                case "WinJfs":
                    comPhone = new WinJfsPhone();
                    break;
            }

            PhoneBillManager phoneBillManager = new PhoneBillManager();
            comPhone.SetPhoneBillManager(phoneBillManager);
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// The instance is built on the first call and the same object is returned on every later
        /// call.
        /// </summary>
        public static ComPhoneManager GetInstance()
        {
            if (comPhoneManager == null)
            {
                comPhoneManager = new ComPhoneManager();
            }
            return comPhoneManager;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 启动串口话单
        /// </summary>
        public bool Start()
        {
            // Each call to Start builds a fresh SerialPort from the current settings and attaches
            // both event handlers to it.
            InitSerialPort();

            bool retFlag = false;

            // The loop repeats until Open succeeds. Start therefore blocks its caller for as long
            // as the port stays unavailable, and it only ever returns true.
            while (!retFlag)
            {
                //尝试打开串口
                try
                {
                    serialPort.Open();
                    // The polling thread started below checks BytesToRead every 100 ms while the
                    // port is open. It passes null event args to the handler, which does not read
                    // them. Closing the port in Stop ends that thread's loop.
                    retFlag = true;
                    //Mono不触发DataReceived事件，由读线程在有数据时调用处理函数
                    new Thread(delegate() { while (serialPort.IsOpen) { if (serialPort.BytesToRead > 0) serialPort_DataReceived(serialPort, null); else Thread.Sleep(100); } }) { IsBackground = true }.Start();
                }
                catch (Exception)
                {
                    string msg = "打开串口:" +
                                setting.ComPhoneSetting.PortName +
                                "出错！请检查串口设置，或者此串口正在被使用。";

                    logger.Info("打开串口:" +
                        setting.ComPhoneSetting.PortName +
                        "出错！请检查串口设置，或者此串口正在被使用。");

                    AddMessage(msg);

                    retFlag = false;
                    // There is a 10-second pause before the next attempt. The failure is reported
                    // to both the log and the UI message list.
                    Thread.Sleep(10000);
                }
            }

            return retFlag;
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        public void Stop()
        {
            try
            {
                // The null check covers Stop being called before Start has created a port.
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
        }

        /// <summary>
        /// 初始化串口管理器
        /// </summary>
        public void InitSerialPort()
        {
            ComPhoneSetting comphoneSetting =setting.ComPhoneSetting;

            serialPort = new SerialPort();
            serialPort.PortName = comphoneSetting.PortName;
            serialPort.BaudRate = comphoneSetting.BaudRate;
            serialPort.Parity = comphoneSetting.Parity;
            serialPort.DataBits = comphoneSetting.DataBits;
            serialPort.StopBits = comphoneSetting.StopBits;
            serialPort.Handshake = comphoneSetting.Handshake;
            // DTR and RTS are always switched on, whatever the settings contain.
            serialPort.DtrEnable = true;
            serialPort.RtsEnable = true;
            // This timeout bounds each ReadLine in serialPort_DataReceived. If a partial line gets
            // no terminator within this time, a TimeoutException ends that drain loop, and the
            // data already read is not handed to the parser.
            serialPort.ReadTimeout = comphoneSetting.ReadTimeout;

            serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
            serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(serialPort_ErrorReceived);
        }

        /// <summary>
        /// 解析和发送完整话单
        /// </summary>
        private void serialPort_DataReceived(
            object sender, SerialDataReceivedEventArgs e)
        {
            //某些电话在声音大的情况下会发送大量数据
            while (serialPort.BytesToRead > 0)
            {
                string str;
                try
                {
                    // ReadLine returns text up to the port's NewLine sequence, without the
                    // sequence itself.
                    str = serialPort.ReadLine();
                }
                catch (TimeoutException)
                {
                    //读超时仍未收到行尾(不完整的一行)：结束本次读取，等待后续数据
                    break;
                }
                // Empty lines are skipped. After each non-empty line the bill server is notified,
                // and it is notified once more after the loop. ProcessNewPhoneBill is
                // synchronized, so concurrent calls from the event thread and the polling thread
                // run one after another.
                if (str.Length > 0)
                {
                    comPhone.HandleComData(str);
                    
                    //通知话单发送服务器，有新话单
                    PhoneSocketServer.GetInstance().ProcessNewPhoneBill();
                }
            }

            //通知话单发送服务器，有新话单
            PhoneSocketServer.GetInstance().ProcessNewPhoneBill();
        }

        void serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // The modal message box is shown on the thread that raised ErrorReceived, before the
            // UI message is added.
            System.Windows.Forms.MessageBox.Show
                ("读串口错误!", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

            AddMessage("读串口错误");
        }

        /// <summary>
        /// 发送PBX控制信息
        /// </summary>
        public void SendPbxMessage(string data)
        {
            try
            {
                // WriteLine appends the port's NewLine sequence to data.
                serialPort.WriteLine(data);
            }
            catch (Exception ex)
            {
                logger.Error("串口发送数据异常", ex);
                logger.Info("程序尝试重新打开端口以恢复错误");
                // A reopen is attempted only if the port is closed. If the write failed on an open
                // port, the data is logged as failed and not resent. An exception from Open or
                // from the second write propagates to the caller.
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                    Thread.Sleep(500);
                    if (serialPort.IsOpen)
                    {
                        logger.Info("串口重新打开成功");
                        serialPort.WriteLine(data);
                    }
                    else
                    {
                        logger.Info("串口重新打开失败");
                    }
                }
            }
        }
        /// <summary>
        /// 发送PBX控制信息
        /// </summary>
        public void SendPbxMessage(byte[] buffer, int offset, int count)
        {
            try
            {
                // This overload sends count bytes starting at offset, with no line terminator, and
                // uses the same recovery path as the string overload.
                serialPort.Write(buffer,offset,count);
            }
            catch (Exception ex)
            {
                logger.Error("串口发送数据异常", ex);
                logger.Info("程序尝试重新打开端口以恢复错误");
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                    Thread.Sleep(500);
                    if (serialPort.IsOpen)
                    {
                        logger.Info("串口重新打开成功");
                        serialPort.Write(buffer, offset, count);
                    }
                    else
                    {
                        logger.Info("串口重新打开失败");
                    }
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 向消息管理器发送消息,等待信息在界面上显示
        /// </summary>
        /// <param name="message"></param>
        private void AddMessage(string message)
        {
            // The message is prefixed with a local timestamp in yyyy-MM-dd HH:mm:ss form and the
            // serial-interface tag, and a newline is appended before it is queued for display.
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[串口电话计费接口]-->" + message + Environment.NewLine;
            messageManager.AddMessage(message);
        }
        #endregion
    }
}
