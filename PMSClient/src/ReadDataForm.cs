/*
 * Opens the serial port described by the saved ComPhoneSetting and echoes its incoming text into a
 * read-only box. The constructor only configures the port. Load opens it and starts a 200 ms timer
 * whose ticks append whatever characters have arrived. FormClosing stops the timer and closes the
 * port. If opening fails, an error line is shown and the timer is never started, so nothing is
 * read.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using PMS.Client.Model;
using PMS.Client.Manager;
using log4net;

namespace PMS.Client
{
    /// <summary>
    /// 读串口数据：打开串口配置中的串口，显示交换机输出的每一行数据，便于安装人员查看
    /// </summary>
    public class ReadDataForm : Form
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ReadDataForm));
        private SerialPort serialPort;
        private TextBox dataTxt;
        private Timer readTimer;
        private System.ComponentModel.IContainer components = null;

        public ReadDataForm()
        {
            InitializeComponent();
            ComPhoneSetting comPhoneSetting = ClientSettingManager.GetInstance().LoadSetting().ComPhoneSetting;
            serialPort = new SerialPort();
            serialPort.PortName = comPhoneSetting.PortName;
            serialPort.BaudRate = comPhoneSetting.BaudRate;
            serialPort.Parity = comPhoneSetting.Parity;
            serialPort.DataBits = comPhoneSetting.DataBits;
            serialPort.StopBits = comPhoneSetting.StopBits;
            serialPort.Handshake = comPhoneSetting.Handshake;
            // DTR and RTS are raised whatever handshake the settings choose.
            serialPort.DtrEnable = true;
            serialPort.RtsEnable = true;
            serialPort.ReadTimeout = comPhoneSetting.ReadTimeout;
        }

        private void ReadDataForm_Load(object sender, EventArgs e)
        {
            try
            {
                serialPort.Open();
                this.Text = "读串口数据 - " + serialPort.PortName;
                // The timer starts only after Open succeeds.
                readTimer.Start();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
                dataTxt.AppendText("打开串口:" + serialPort.PortName + "出错！请检查串口设置，或者此串口正在被使用。" + Environment.NewLine);
            }
        }

        private void readTimer_Tick(object sender, EventArgs e)
        {
            //Mono不触发DataReceived事件，定时读取已到达的数据
            if (serialPort.IsOpen && serialPort.BytesToRead > 0)
            {
                // ReadExisting returns only what is already buffered, decoded with the port's
                // Encoding, so a line may arrive split across ticks. Appending it unchanged keeps
                // the text contiguous in the box.
                dataTxt.AppendText(serialPort.ReadExisting());
            }
        }

        private void ReadDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer first ends further reads. The port is then closed only if Load
            // managed to open it.
            readTimer.Stop();
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// components owns readTimer, which was created with it, so disposing the form also
        /// disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataTxt = new System.Windows.Forms.TextBox();
            this.readTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // dataTxt
            // 
            this.dataTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataTxt.Multiline = true;
            this.dataTxt.Name = "dataTxt";
            this.dataTxt.ReadOnly = true;
            this.dataTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            // 
            // readTimer
            // 
            this.readTimer.Interval = 200;
            this.readTimer.Tick += new System.EventHandler(this.readTimer_Tick);
            // 
            // ReadDataForm
            // 
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.dataTxt);
            this.Name = "ReadDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "读串口数据";
            this.Load += new System.EventHandler(this.ReadDataForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReadDataForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
