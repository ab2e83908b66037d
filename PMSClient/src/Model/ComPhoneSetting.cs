/*
 * Holds the serial-port phone settings and their defaults: the disabled flag, the PBX control
 * port, the bill-format name, and the serial line parameters and read timeout as System.IO.Ports
 * enum and numeric values. Each property is a plain get/set over its field with no range checks.
 */
using System;
using System.IO.Ports;

namespace PMS.Client.Model
{
    /// <summary>
    /// 串口电话配置
    /// </summary>
    public class ComPhoneSetting
    {
        //模块启用
        private bool isDisabled = true;
        //PBX控制端口
        private int pbxPort = 8882;
        //话单格式
        private string phoneTypeName = "Alcatel";
        //串口
        private string portName = "COM1";
        /// <summary>
        /// Together the defaults give 9600 baud, 8 data bits, no parity, one stop bit and no
        /// handshaking.
        /// </summary>
        private int baudRate = 9600;
        private Parity parity = Parity.None;
        private int dataBits = 8;
        private StopBits stopBits = StopBits.One;
        private Handshake handshake = Handshake.None;
        //读超时(毫秒)
        private int readTimeout = 500;

        /// <summary>
        /// The field defaults to true, so a new instance starts with the module disabled.
        /// </summary>
        public bool IsDisabled
        {
            get { return isDisabled; }
            set { isDisabled = value; }
        }

        public int PbxPort
        {
            get { return pbxPort; }
            set { pbxPort = value; }
        }

        public String PhoneTypeName
        {
            get { return phoneTypeName; }
            set { phoneTypeName = value; }
        }

        public String PortName
        {
            get { return portName; }
            set { portName = value; }
        }

        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        public Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        public StopBits StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }

        public Handshake Handshake
        {
            get { return handshake; }
            set { handshake = value; }
        }

        public int ReadTimeout
        {
            get { return readTimeout; }
            set { readTimeout = value; }
        }
    }
}
