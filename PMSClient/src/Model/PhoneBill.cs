/*
 * Holds one call record as plain values: the call time as text, the duration in whole seconds, the
 * calling and called numbers, the amount and the call type name. Properties read and write their
 * fields with no checks, and ToString joins every field, ID included, into one labelled line.
 */
namespace PMS.Client.Model
{
    /// <summary>
    /// 话单(T_PhoneBill)
    /// </summary>
    public class PhoneBill
    {
        //ID号
        private string id;
        //通话时间 yyyy-MM-dd HH:mm:ss
        private string callDateTime;
        //通话时长(秒)
        private int callTimeSpan;
        //主叫号码
        private string callNumber;
        //被叫号码
        private string calledNumber;
        //金额
        private double money;
        //通话类型
        private string callTypeName;

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The time is kept as text, so the format in the field comment is not checked here; any
        /// string, or null, is stored as given.
        /// </summary>
        public string CallDateTime
        {
            get { return callDateTime; }
            set { callDateTime = value; }
        }

        public int CallTimeSpan
        {
            get { return callTimeSpan; }
            set { callTimeSpan = value; }
        }

        public string CallNumber
        {
            get { return callNumber; }
            set { callNumber = value; }
        }

        public string CalledNumber
        {
            get { return calledNumber; }
            set { calledNumber = value; }
        }

        public double Money
        {
            get { return money; }
            set { money = value; }
        }

        public string CallTypeName
        {
            get { return callTypeName; }
            set { callTypeName = value; }
        }

        /// <summary>
        /// Null text fields come out empty in the joined line, and the amount uses the default
        /// double formatting of the current culture.
        /// </summary>
        public override string ToString()
        {
            return "ID: " + id
                + ",通话时间: " + callDateTime
                + ",时长: " + callTimeSpan.ToString()
                + ",主叫: " + callNumber
                + ",被叫: " + calledNumber
                + ",金额: " + money
                + ",类型: " + callTypeName;
        }
    }
}
