/*
 * Carries one check-in notice handed to IIpmsNotify.CheckInNotify: the room's number, type,
 * building and floor as names and codes, the check-in and check-out times, the CheckInRoom flag
 * and a guest list.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Ipms
{
    /// <summary>
    /// 入住通知
    /// </summary>
    public class CheckInNotifyInfo
    {
        /// <summary>
        /// String fields start null, unlike GuestInfo's, which start empty.
        /// </summary>
        private string roomNo;
        private string roomTypeName;
        private string roomBuildingName;
        private string roomBuildingCode;
        private string roomFloorName;
        private string roomFloorCode;
        /// <summary>
        /// Unset times keep DateTime's default, DateTime.MinValue.
        /// </summary>
        private DateTime checkInTime;
        private DateTime checkOutTime;
        private bool checkInRoom;
        /// <summary>
        /// Starts as an empty list so a new notice can take guests without setup; the setter
        /// accepts any list, null included.
        /// </summary>
        private List<GuestInfo> guestInfos = new List<GuestInfo>();

        public String RoomNo
        {
            get { return roomNo; }
            set { roomNo = value; }
        }

        public String RoomTypeName
        {
            get { return roomTypeName; }
            set { roomTypeName = value; }
        }

        public String RoomBuildingName
        {
            get { return roomBuildingName; }
            set { roomBuildingName = value; }
        }

        public String RoomBuildingCode
        {
            get { return roomBuildingCode; }
            set { roomBuildingCode = value; }
        }

        public String RoomFloorName
        {
            get { return roomFloorName; }
            set { roomFloorName = value; }
        }

        public String RoomFloorCode
        {
            get { return roomFloorCode; }
            set { roomFloorCode = value; }
        }

        public DateTime CheckInTime
        {
            get { return checkInTime; }
            set { checkInTime = value; }
        }

        public DateTime CheckOutTime
        {
            get { return checkOutTime; }
            set { checkOutTime = value; }
        }

        public bool CheckInRoom
        {
            get { return checkInRoom; }
            set { checkInRoom = value; }
        }

        /// <summary>
        /// Returns the held list itself, so adding to it changes this notice.
        /// </summary>
        public List<GuestInfo> GuestInfos
        {
            get { return guestInfos; }
            set { guestInfos = value; }
        }
    }
}
