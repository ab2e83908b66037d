/*
 * Keeps an in-memory queue of outgoing room-status requests for iPMS. CreateIpmsRequestInfo turns
 * a RoomStatusInfo into an XML string and appends it to the queue. GetIpmsRequestInfos hands out
 * the queue, and RemoveSendSuccRequestInfos drops an entry once it has been sent.
 */
using System;
using System.Collections.Generic;
using System.Security;
using PMS.Client.Ipms;
using log4net;

namespace PMS.Client.Manager
{
    /// <summary>
    /// 外部iPMS需要请求外发数据列表管理器
    /// </summary>
    public class IpmsRequestInfoManager: IIpmsRequestInfoManager
    {
        private List<IpmsRequestInfo> ipmsRequestInfos;

        private static readonly ILog logger = LogManager.GetLogger(typeof(IpmsRequestInfoManager));

        public IpmsRequestInfoManager()
        {
            ipmsRequestInfos = new List<IpmsRequestInfo>();
        }
        /// <summary>
        /// 创建请求对象
        /// </summary>
        /// <param name="roomStatusInfo">房态信息</param>
        public void CreateIpmsRequestInfo(RoomStatusInfo roomStatusInfo)
        {
            IpmsRequestInfo info = new IpmsRequestInfo();
            info.RequestType = IpmsRequestType.ROOM_STATUS_CHANGE;
            //请求字符串
            String requestXmlString = "<IpmsRequest>" +
                                        "<RoomStatusRequest>" +
                                            "<RoomNo>" + SecurityElement.Escape(roomStatusInfo.RoomNo) + "</RoomNo>" +
                                            "<Dnd>" + roomStatusInfo.Dnd + "</Dnd>" +
                                            "<Clean>" + roomStatusInfo.Clean + "</Clean>" +
                                            "<Repaired>" + roomStatusInfo.Repaired + "</Repaired>" +
                                            "<CheckOut>" + roomStatusInfo.CheckOut + "</CheckOut>";
            //添加客人信息
            foreach (GuestInfo guest in roomStatusInfo.GuestInfos)
            {
                requestXmlString += "<Guest>" +
                                        "<IdCardTypeID>" + SecurityElement.Escape(guest.IdCardTypeID) + "</IdCardTypeID>" +
                                        "<IdCardNo>" + SecurityElement.Escape(guest.IdCardNo) + "</IdCardNo>" +
                                        "<Name>" + SecurityElement.Escape(guest.GuestName) + "</Name>" +
                                        "<Nationality>" + SecurityElement.Escape(guest.Nationality) + "</Nationality>" +
                                        "<GenderID>" + guest.GenderID.ToString() + "</GenderID>" +
                                        "<SalutationID>" + guest.SalutationID.ToString() + "</SalutationID>" +
                                        "<CountryCode>" + SecurityElement.Escape(guest.CountryCode) + "</CountryCode>" +
                                        "<ProvinceCode>" + SecurityElement.Escape(guest.ProvinceCode) + "</ProvinceCode>" +
                                        "<Address>" + SecurityElement.Escape(guest.Address) + "</Address>" +
                                        "<Birthday>" + guest.Birthday.ToString("yyyy-MM-dd") + "</Birthday>" +
                                     "</Guest>";                                        
            }
            // The message ends with a NUL character, the same terminator IpmsNotifySocketServer
            // waits for on incoming messages.
            requestXmlString += "</RoomStatusRequest></IpmsRequest>\0";//使用最后一个是\0
            info.RequestXml = requestXmlString;

            ipmsRequestInfos.Add(info);
        }
        /// <summary>
        /// 获取请求列表
        /// </summary>
        /// <returns></returns>
        public List<IpmsRequestInfo> GetIpmsRequestInfos()
        {
            // Returns the list itself, not a copy, so entries added or removed later are visible
            // to callers holding it.
            return ipmsRequestInfos;
        }
        /// <summary>
        /// 移除发送数据成功后的请求
        /// </summary>
        /// <param name="info">请求对象</param>
        public void RemoveSendSuccRequestInfos(IpmsRequestInfo info)
        {
            // Removes the first entry equal to info; if none is found, nothing changes.
            ipmsRequestInfos.Remove(info);
        }
    }
}
