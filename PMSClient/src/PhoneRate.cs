/*
 * Holds one call-rate row: a number prefix with its call type, the length and fee of the first
 * period, the length and fee of each further unit, a discount factor and a surcharge. Its
 * properties are plain get/set pairs with no validation or calculation, so any value, including
 * zero or negative lengths, is stored as given.
 */
namespace PMS.Client
{
    /// <summary>
    /// 电话费率(T_PhoneRate), 按被叫号码前缀匹配
    /// </summary>
    public class PhoneRate
    {
        //ID
        private int id;
        //号码前缀
        private string header;
        //通话类型
        private string typeName;
        //首时长(秒)
        private int firstTime;
        //首时段费用
        private double firstRate;
        //单位时长(秒)
        private int unitTime;
        //单位时长费用
        private double unitRate;
        //折扣(1: 原价)
        private double discount = 1.0;
        //附加费
        private double surcharge;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        public int FirstTime
        {
            get { return firstTime; }
            set { firstTime = value; }
        }

        public double FirstRate
        {
            get { return firstRate; }
            set { firstRate = value; }
        }

        public int UnitTime
        {
            get { return unitTime; }
            set { unitTime = value; }
        }

        public double UnitRate
        {
            get { return unitRate; }
            set { unitRate = value; }
        }

        /// <summary>
        /// Starts at 1.0 from the field initializer, so an instance whose discount is never set
        /// keeps the undiscounted value; the other numeric properties start at zero, and Header and
        /// TypeName start at null.
        /// </summary>
        public double Discount
        {
            get { return discount; }
            set { discount = value; }
        }

        public double Surcharge
        {
            get { return surcharge; }
            set { surcharge = value; }
        }
    }
}
