/*
 * Holds one request for iPMS as a type tag plus an XML string; the enum has a single member, room
 * status change.
 */
using System;

namespace PMS.Client.Ipms
{
    /// <summary>
    /// 请求类型
    /// </summary>
    public enum IpmsRequestType
    {
        //房态变化
        ROOM_STATUS_CHANGE
    }

    /// <summary>
    /// 向iPMS发送的请求
    /// </summary>
    public class IpmsRequestInfo
    {
        private IpmsRequestType requestType;
        /// <summary>
        /// Stored as plain text; nothing here checks that it is well-formed XML.
        /// </summary>
        private string requestXml;

        public IpmsRequestType RequestType
        {
            get { return requestType; }
            set { requestType = value; }
        }

        public String RequestXml
        {
            get { return requestXml; }
            set { requestXml = value; }
        }
    }
}
