/*
 * Describes one room's status as flags for do-not-disturb, cleaned, repair and checked-out, plus
 * its guests; IIpmsRequestInfoManager.CreateIpmsRequestInfo takes it to create a request for iPMS.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Ipms
{
    /// <summary>
    /// 房态信息
    /// </summary>
    public class RoomStatusInfo
    {
        private string roomNo;
        //请勿打扰
        private bool dnd;
        //已清洁
        private bool clean;
        //维修
        private bool repaired;
        //已退房
        private bool checkOut;
        /// <summary>
        /// Starts empty and stays non-null unless a caller sets null.
        /// </summary>
        private List<GuestInfo> guestInfos = new List<GuestInfo>();

        public String RoomNo
        {
            get { return roomNo; }
            set { roomNo = value; }
        }

        /// <summary>
        /// Each flag defaults to false, so an unset status reads as none of the four.
        /// </summary>
        public bool Dnd
        {
            get { return dnd; }
            set { dnd = value; }
        }

        public bool Clean
        {
            get { return clean; }
            set { clean = value; }
        }

        public bool Repaired
        {
            get { return repaired; }
            set { repaired = value; }
        }

        public bool CheckOut
        {
            get { return checkOut; }
            set { checkOut = value; }
        }

        public List<GuestInfo> GuestInfos
        {
            get { return guestInfos; }
            set { guestInfos = value; }
        }
    }
}
