/*
 * Holds the VOD module settings with built-in defaults: type name and path, read interval,
 * disabled flag, start lead time, the ports for the control and bill socket servers, and a payment
 * type. BillingCycle is derived from the payment type rather than stored.
 */
using System;


namespace PMS.Client.Model
{
    /// <summary>
    /// Vod配置
    /// </summary>
    public class VodSetting
    {
        public String VodTypeName
        {
            get { return vodTypeName; }
            set { vodTypeName = value; }
        }

        public String VodTypePath
        {
            get { return vodTypePath; }
            set { vodTypePath = value; }
        }

        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        /// <summary>
        /// The default is true, so the module stays disabled unless the loaded settings set this to
        /// false.
        /// </summary>
        public Boolean IsDisabled
        {
            get { return isDisabled; }
            set { isDisabled = value; }
        }

        /// <summary>
        /// RegisterControlSocketServer subtracts these minutes from a requested VOD start time.
        /// </summary>
        public int DelayMinute
        {
            get { return delayMinute; }
            set { delayMinute = value; }
        }

        /// <summary>
        /// This is the TCP port RegisterControlSocketServer listens on for open and close requests.
        /// </summary>
        public int VodControlPort
        {
            get { return vodControlPort; }
            set { vodControlPort = value; }
        }

        /// <summary>
        /// This is the TCP port VodBillSocketServer listens on for billing clients.
        /// </summary>
        public int VodBillPort
        {
            get { return vodBillPort; }
            set { vodBillPort = value; }
        }

        ////////////////////////////////////////////////////////////
        //费用设置
        private int paymentType = 0;

        /// <summary>
        /// 收费类型 0：计时 1：按天 2：按月 3：按房间
        /// </summary>
        public int PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        /// <summary>
        /// 计费周期
        /// </summary>
        public double BillingCycle
        {
            // The cycle is worked out on each read. Type 1 gives 1, type 2 gives 30, and type 3
            // gives 10950, which is 30 × 365. Type 0 (timed) and any value outside 0–3 give 0.
            get 
            {
                double retValue = 0;
                switch (this.paymentType)
                { 
                    //计时
                    case 0:
                        break;
                        //按天
                    case 1:
                        retValue = 1;
                        break;
                        //按月
                    case 2:
                        retValue = 30;
                        break;
                        //按房间
                    case 3:
                        retValue = 10950;//30 * 365;
                        break;
                }

                return retValue;
            }
        }
        ////////////////////////////////////////////////////////////
        //3S
        //读取的文件类型
        private string vodTypeName = "3S话务管理软件";
        //读取的文件路径
        private string vodTypePath = "ThreeS";
        //读取的时间间隔
        private int interval = 1;
        //模块启用
        private Boolean isDisabled = true;
        //提前时间
        private int delayMinute = 1;
        //VOD控制端口
        private int vodControlPort = 8879;
        //Vod计费端口
        private int vodBillPort = 8878;
    }
}
