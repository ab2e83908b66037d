/*
 * Describes one guest and is used by the check-in, check-out, move-room and room-status types,
 * each of which holds a list of these.
 */
using System;

namespace PMS.Client.Ipms
{
    /// <summary>
    /// 房态接口中的客人信息
    /// </summary>
    public class GuestInfo
    {
        /// <summary>
        /// Every string starts as an empty string rather than null, so a guest with unset fields
        /// still yields non-null values.
        /// </summary>
        private string guestName = "";
        private string idCardNo = "";
        private string idCardTypeID = "";
        private string nationality = "";
        private string countryCode = "";
        /// <summary>
        /// Numeric IDs default to 0 when unset.
        /// </summary>
        private int genderID;
        private int salutationID;
        private string provinceCode = "";
        private string address = "";
        /// <summary>
        /// Unset, the birthday stays DateTime.MinValue.
        /// </summary>
        private DateTime birthday;

        /// <summary>
        /// The setters store whatever is given, so null can still be set later.
        /// </summary>
        public String GuestName
        {
            get { return guestName; }
            set { guestName = value; }
        }

        public String IdCardNo
        {
            get { return idCardNo; }
            set { idCardNo = value; }
        }

        public String IdCardTypeID
        {
            get { return idCardTypeID; }
            set { idCardTypeID = value; }
        }

        public String Nationality
        {
            get { return nationality; }
            set { nationality = value; }
        }

        public String CountryCode
        {
            get { return countryCode; }
            set { countryCode = value; }
        }

        public int GenderID
        {
            get { return genderID; }
            set { genderID = value; }
        }

        public int SalutationID
        {
            get { return salutationID; }
            set { salutationID = value; }
        }

        public String ProvinceCode
        {
            get { return provinceCode; }
            set { provinceCode = value; }
        }

        public String Address
        {
            get { return address; }
            set { address = value; }
        }

        public DateTime Birthday
        {
            get { return birthday; }
            set { birthday = value; }
        }
    }
}
