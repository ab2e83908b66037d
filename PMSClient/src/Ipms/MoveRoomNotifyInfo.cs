/*
 * Carries one room-move notice handed to IIpmsNotify.MoveRoomNotify. The room being left and the
 * room being entered are each described by the same six fields: number, type name, building name
 * and code, floor name and code. These are kept as separate Old and New properties. The notice
 * also holds the move time, the CheckOutOldRoom flag and a guest list.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Ipms
{
    /// <summary>
    /// 换房通知
    /// </summary>
    public class MoveRoomNotifyInfo
    {
        /// <summary>
        /// Old and new fields are independent; nothing here requires the two rooms to differ or
        /// checks that any of them is set.
        /// </summary>
        private string oldRoomNo;
        private string oldRoomTypeName;
        private string oldRoomBuildingName;
        private string oldRoomBuildingCode;
        private string oldRoomFloorName;
        private string oldRoomFloorCode;
        /// <summary>
        /// These mirror the Old fields one for one.
        /// </summary>
        private string newRoomNo;
        private string newRoomTypeName;
        private string newRoomBuildingName;
        private string newRoomBuildingCode;
        private string newRoomFloorName;
        private string newRoomFloorCode;
        /// <summary>
        /// Unset, it stays DateTime.MinValue; the string fields start null.
        /// </summary>
        private DateTime moveTime;
        private bool checkOutOldRoom;
        /// <summary>
        /// Starts as an empty list; the getter returns that list itself, so guests added through it
        /// belong to this notice.
        /// </summary>
        private List<GuestInfo> guestInfos = new List<GuestInfo>();

        public String OldRoomNo
        {
            get { return oldRoomNo; }
            set { oldRoomNo = value; }
        }

        public String OldRoomTypeName
        {
            get { return oldRoomTypeName; }
            set { oldRoomTypeName = value; }
        }

        public String OldRoomBuildingName
        {
            get { return oldRoomBuildingName; }
            set { oldRoomBuildingName = value; }
        }

        public String OldRoomBuildingCode
        {
            get { return oldRoomBuildingCode; }
            set { oldRoomBuildingCode = value; }
        }

        public String OldRoomFloorName
        {
            get { return oldRoomFloorName; }
            set { oldRoomFloorName = value; }
        }

        public String OldRoomFloorCode
        {
            get { return oldRoomFloorCode; }
            set { oldRoomFloorCode = value; }
        }

        public String NewRoomNo
        {
            get { return newRoomNo; }
            set { newRoomNo = value; }
        }

        public String NewRoomTypeName
        {
            get { return newRoomTypeName; }
            set { newRoomTypeName = value; }
        }

        public String NewRoomBuildingName
        {
            get { return newRoomBuildingName; }
            set { newRoomBuildingName = value; }
        }

        public String NewRoomBuildingCode
        {
            get { return newRoomBuildingCode; }
            set { newRoomBuildingCode = value; }
        }

        public String NewRoomFloorName
        {
            get { return newRoomFloorName; }
            set { newRoomFloorName = value; }
        }

        public String NewRoomFloorCode
        {
            get { return newRoomFloorCode; }
            set { newRoomFloorCode = value; }
        }

        public DateTime MoveTime
        {
            get { return moveTime; }
            set { moveTime = value; }
        }

        public bool CheckOutOldRoom
        {
            get { return checkOutOldRoom; }
            set { checkOutOldRoom = value; }
        }

        /// <summary>
        /// The setter replaces the list outright, null included.
        /// </summary>
        public List<GuestInfo> GuestInfos
        {
            get { return guestInfos; }
            set { guestInfos = value; }
        }
    }
}
