namespace PMS.Client.Model
{
    /// <summary>
    /// 部门电话实体，记录了部门的电话
    /// </summary>
    public class DepartmentPhone
    {
        private int id;
        /// <summary>
        /// 电话ID
        /// </summary>
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        private int departmentID;
        /// <summary>
        /// 部门ID
        /// </summary>
        public int DepartmentID
        {
            get
            {
                return departmentID;
            }
            set
            {
                departmentID = value;
            }
        }
        private string phoneNo;
        /// <summary>
        /// 电话号码
        /// </summary>
        public string PhoneNo
        {
            get
            {
                return phoneNo;
            }
            set
            {
                phoneNo = value;
            }
        }
    }
}
