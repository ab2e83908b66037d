/*
 * A plain data holder for one room registration. It holds the room's building, floor and number;
 * the check-in date and time as two separate DateTime values; the check-out date; the guest and
 * group names; creation and update timestamps; and a note. No property validates or changes its
 * value. Unset strings stay null, and unset DateTime fields stay DateTime.MinValue.
 */
using System;

namespace PMS.Client.Model
{
    public class Register
    {
        public string RoomBuildingCode
        {
            get { return roomBuildingCode; }
            set { roomBuildingCode = value; }
        }
        private string roomBuildingCode;

        public string RoomFloorCode
        {
            get { return roomFloorCode; }
            set { roomFloorCode = value; }
        }
        private string roomFloorCode;

        public string RoomNo
        {
            get { return roomNo; }
            set { roomNo = value; }
        }
        private string roomNo;

        /// <summary>
        /// The date and the time of check-in are stored as two separate DateTime properties, and
        /// this class never combines them.
        /// </summary>
        public DateTime CheckInDate
        {
            get { return checkInDate; }
            set { checkInDate = value; }
        }
        private DateTime checkInDate;

        public DateTime CheckInTime
        {
            get { return checkInTime; }
            set { checkInTime = value; }
        }
        private DateTime checkInTime;

        public DateTime CheckOutDate
        {
            get { return checkOutDate; }
            set { checkOutDate = value; }
        }
        private DateTime checkOutDate;

        public string GuestName
        {
            get { return guestName; }
            set { guestName = value; }
        }
        private string guestName;

        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }
        private string groupName;

        /// <summary>
        /// This class never fills CreatedAt or UpdatedAt itself; whoever builds or saves a Register
        /// has to set them.
        /// </summary>
        public DateTime CreatedAt
        {
            get { return createdAt; }
            set { createdAt = value; }
        }
        private DateTime createdAt;

        public DateTime UpdatedAt
        {
            get { return updatedAt; }
            set { updatedAt = value; }
        }
        private DateTime updatedAt;

        public string Note
        {
            get { return note; }
            set { note = value; }
        }
        private string note;
    }
}
