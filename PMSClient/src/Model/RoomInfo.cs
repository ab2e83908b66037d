/*
 * Pairs a room number used by the PMS with the room code used by the interface, plus building and
 * floor codes, as a plain settable record.
 */
using System;

namespace PMS.Client.Model
{
    /// <summary>
    /// PMS房号与接口房间的对照
    /// </summary>
    public class RoomInfo
    {
        /// <summary>
        /// Numeric key of the mapping row; it stays 0 until set, and nothing here checks that it is
        /// unique.
        /// </summary>
        private int id;
        //PMS房号
        private string pmsRoomNo;
        //接口房号
        private string roomCode;
        //楼号
        private string buildingCode;
        //楼层号
        private string floorCode;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public String PmsRoomNo
        {
            get { return pmsRoomNo; }
            set { pmsRoomNo = value; }
        }

        public String RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }

        public String BuildingCode
        {
            get { return buildingCode; }
            set { buildingCode = value; }
        }

        public String FloorCode
        {
            get { return floorCode; }
            set { floorCode = value; }
        }
    }
}
