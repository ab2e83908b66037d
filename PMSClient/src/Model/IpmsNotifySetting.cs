/*
 * Holds the room-status interface settings that IpmsNotifySettingControl edits, with defaults set
 * when an instance is created. A new instance starts disabled, with notification on, requests off,
 * two fixed ports and an empty address list. IpmsNotifyTypePath names the plugin folder that
 * IpmsNotifyManager loads from.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Model
{
    /// <summary>
    /// 房态外发配置
    /// </summary>
    public class IpmsNotifySetting
    {
        //模块启用
        private bool isDisabled = true;
        //接收第三方PMS的通知
        private bool enableNotify = true;
        //向iPMS发送房态
        private bool enableRequest = false;
        //使用本地房号对照
        private bool useNativeRoomNo = false;
        //通知端口
        private int ipmsNotifyPort = 8883;
        //房态发送端口
        private int ipmsRequestPort = 8884;
        //iPMS服务端地址
        private List<string> ipmsAddressList = new List<string>();
        //接口类型
        private string ipmsNotifyTypeName = "StandIn";
        //接口路径
        private string ipmsNotifyTypePath = "StandIn";

        public bool IsDisabled
        {
            get { return isDisabled; }
            set { isDisabled = value; }
        }

        public bool EnableNotify
        {
            get { return enableNotify; }
            set { enableNotify = value; }
        }

        public bool EnableRequest
        {
            get { return enableRequest; }
            set { enableRequest = value; }
        }

        public bool UseNativeRoomNo
        {
            get { return useNativeRoomNo; }
            set { useNativeRoomNo = value; }
        }

        public int IpmsNotifyPort
        {
            get { return ipmsNotifyPort; }
            set { ipmsNotifyPort = value; }
        }

        public int IpmsRequestPort
        {
            get { return ipmsRequestPort; }
            set { ipmsRequestPort = value; }
        }

        /// <summary>
        /// StoreData replaces the list through this setter instead of clearing it, and LoadData and
        /// StoreData call ToArray on it, so it must not be set to null.
        /// </summary>
        public List<string> IpmsAddressList
        {
            get { return ipmsAddressList; }
            set { ipmsAddressList = value; }
        }

        public String IpmsNotifyTypeName
        {
            get { return ipmsNotifyTypeName; }
            set { ipmsNotifyTypeName = value; }
        }

        public String IpmsNotifyTypePath
        {
            get { return ipmsNotifyTypePath; }
            set { ipmsNotifyTypePath = value; }
        }
    }
}
