using System;
using System.Collections.Generic;

namespace PMS.Client.Ipms
{
    /// <summary>
    /// 第三方PMS房态接口(插件)
    /// </summary>
    public interface IIpmsNotify
    {
        /// <summary>
        /// 入住通知
        /// </summary>
        bool CheckInNotify(CheckInNotifyInfo checkInInfo, out string errorMsg);

        /// <summary>
        /// 退房通知
        /// </summary>
        bool CheckOutNotify(CheckOutNotifyInfo checkOutInfo, out string errorMsg);

        /// <summary>
        /// 换房通知
        /// </summary>
        bool MoveRoomNotify(MoveRoomNotifyInfo moveInfo, out string errorMsg);

        /// <summary>
        /// 设置房态请求管理器，插件通过它向iPMS发送房态
        /// </summary>
        void SetIpmsRequestInfoManager(IIpmsRequestInfoManager ipmsRequestInfoManager);
    }

    /// <summary>
    /// 向iPMS发送的请求列表
    /// </summary>
    public interface IIpmsRequestInfoManager
    {
        /// <summary>
        /// 创建请求对象
        /// </summary>
        void CreateIpmsRequestInfo(RoomStatusInfo roomStatusInfo);

        /// <summary>
        /// 获取请求列表
        /// </summary>
        List<IpmsRequestInfo> GetIpmsRequestInfos();

        /// <summary>
        /// 移除发送数据成功后的请求
        /// </summary>
        void RemoveSendSuccRequestInfos(IpmsRequestInfo info);
    }
}
