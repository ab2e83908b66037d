/*
 * Holds one guest's identity and stay details as plain properties over private fields. Only
 * AltName adds logic. Name, IdCardNo, Address, FirstName, LastName and AltName start as empty
 * strings. CountryCode, ProvinceCode, Nationality and RoomNo start as null, the int IDs start at
 * 0, and Birthday and EnterTime start at DateTime.MinValue until they are set.
 */
using log4net;
using System;

namespace PMS.Client.Police
{
    public class GuestInfo
    {

        private string name = "";
        private string idCardNo = "";
        private string address = "";

        private int genderId;
        private int salutationId;
        private int idCardTypeId;
        private string countryCode;
        private string provinceCode;
        private string nationality;
        private DateTime birthday;
        private string roomNo;
        private DateTime enterTime;

        private string firstName = "";
        private string lastName = "";
        private string altName = "";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public string AltName
        {
            get {
                // Hides an alternate name that only repeats Name. For example, with Name "X" and
                // AltName set to "X", the getter returns "", while the stored altName is still
                // "X". When both are empty, it also returns "".
                if (name==altName)
                {
                    return "";
                }
                else
                {
                    return altName;
                }

            }
            set { altName = value; }
        }       

        public int GenderID
        {
            get { return genderId; }
            set { genderId = value; }
        }

        public int SalutationID
        {
            get { return salutationId; }
            set { salutationId = value; }
        }

        public int IdCardTypeID
        {
            get { return idCardTypeId; }
            set { idCardTypeId = value; }
        }

        public string IdCardNo
        {
            get { return idCardNo; }
            set { idCardNo = value; }
        }

        public string CountryCode
        {
            get { return countryCode; }
            set { countryCode = value; }
        }

        public string ProvinceCode
        {
            get { return provinceCode; }
            set { provinceCode = value; }
        }

        public string Nationality
        {
            get { return nationality; }
            set { nationality = value; }
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

       

        public DateTime Birthday { get => birthday; set => birthday = value; }
        public string RoomNo { get => roomNo; set => roomNo = value; }
        public DateTime EnterTime { get => enterTime; set => enterTime = value; }
    }
}
