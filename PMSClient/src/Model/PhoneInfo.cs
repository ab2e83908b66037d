/*
 * Plain data holder for one phone: an ID, the number in three forms, a port number and the owning
 * department, each exposed as a read-write property over a private field.
 */
using System;

namespace PMS.Client.Model
{
    public class PhoneInfo
    {
        /// <summary>
        /// 获取和设置电话ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 获取和设置电话号码
        /// </summary>
        public String PhoneNo
        {
            get { return phoneNo; }
            set { phoneNo = value; }
        }
        /// <summary>
        /// 获取和设置电话的短号码
        /// </summary>
        public String ShortPhoneNo
        {
            get { return shortPhoneNo; }
            set { shortPhoneNo = value; }
        }
        /// <summary>
        /// 获取和设置电话的长号码
        /// </summary>
        public String LongPhoneNo
        {
            get { return longPhoneNo; }
            set { longPhoneNo = value; }
        }
        /// <summary>
        /// 获取和设置电话的串口
        /// </summary>
        public int PhoneNoPort
        {
            get { return phoneNoPort; }
            set { phoneNoPort = value; }
        }

        /// <summary>
        /// 获取和设置电话的部门ID
        /// </summary>
        public int DepartmentID
        {
            // Reads -1 until a department is assigned, because the backing field starts at -1
            // while the other fields start at 0 or null.
            get { return departmentID; }
            set { departmentID = value; }
        }
    
        //电话ID
        private int id;
        //电话号码
        private string phoneNo;
        //电话短号码
        private string shortPhoneNo;
        //电话长号码
        private string longPhoneNo;
        //电话串口
        private int phoneNoPort;
        //电话所属部门ID
        private int departmentID = -1;
    }
}
