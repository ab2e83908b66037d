using System;
using PMS.Client.Phone;

namespace PMS.Client.ComPhone
{    
	/// <summary>
	/// Contract for a phone-switch driver fed with serial-port text. Call charges go to the manager
	/// given in SetPhoneBillManager, and rooms are addressed by phone number.
	/// </summary>
	public interface IComPhone 
    {
        /// <summary>
        /// 设置电话账单管理器
        /// </summary>
        /// <param name="phoneBillManager">账单管理器</param>
        void SetPhoneBillManager(IPhoneBillManager phoneBillManager);
        /// <summary>
        /// 处理串口数据
        /// </summary>
        /// <param name="data">数据</param>
        void HandleComData(String data);
        /// <summary>
        /// 设置叫醒时间
        /// </summary>
        /// <param name="phoneNo">电话号</param>
        /// <param name="alarmTime">叫醒时间</param>
        void SetRoomAlarmTime(String phoneNo,DateTime alarmTime);
        /// <summary>
        /// 设置房间通讯级别
        /// </summary>
        /// <param name="phoneNo">电话号</param>
        /// <param name="phoneClass">类别</param>
        void SetRoomPhoneClass(String phoneNo, int phoneClass);
	}
}
