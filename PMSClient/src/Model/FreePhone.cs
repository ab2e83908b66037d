namespace PMS.Client.Model
{
    /// <summary>
    /// 免费电话
    /// </summary>
    public class FreePhone
    {
        //ID号
        private int id;
        //电话
        private string phoneNo;
        //备注
        private string note;

        /// <summary>
        /// 获取或设置ID 
        /// </summary>
        public int ID
        {
            // Plain data holder with no validation. ID, PhoneNo and Note accept any value,
            // including null strings.
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string PhoneNo
        {
            get { return phoneNo; }
            set { phoneNo = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return note; }
            set { note = value; }
        }
    }
}
