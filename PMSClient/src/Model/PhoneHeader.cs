namespace PMS.Client.Model
{
    /// <summary>
    /// 电话拨号前缀
    /// </summary>
    public class PhoneHeader
    {
        //ID号
        private int id;
        //电话号的前缀
        private string header;
        //前缀名称
        private string name;

        /// <summary>
        /// ID号
        /// </summary>
        public int ID
        {
            // Plain data holder with no validation. ID, Header and Name accept any value,
            // including null strings.
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 拨号前缀
        /// </summary>
        public string Header
        {
            get { return header; }
            set { header = value; }
        }
        /// <summary>
        /// 前缀名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
