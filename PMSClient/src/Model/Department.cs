namespace PMS.Client.Model
{
    /// <summary>
    /// 部门
    /// </summary>
    public class Department
    {
        //部门ID
        private int id;
        //部门名称
        private string name;
        //基本费用
        private double baseFee;

        /// <summary>
        /// 获取或设置部门ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 基本费用
        /// </summary>
        public double BaseFee
        {
            get { return baseFee; }
            set { baseFee = value; }
        }
    }
}
