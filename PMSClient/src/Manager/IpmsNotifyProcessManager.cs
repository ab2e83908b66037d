/*
 * Turns XML commands sent by a third-party PMS into check-in, check-out and room-move calls on the
 * IIpmsNotify implementation obtained from IpmsNotifyManager. ProcessNotification parses the
 * message and picks a branch from the root's type attribute. It fills a notify-info object from
 * fixed child elements, optionally maps PMS room numbers to local room codes, and calls the
 * matching IIpmsNotify method. Outcomes go to the log and to MessageManager, and every message
 * that parses but does not succeed is saved as a file under the Temp folder.
 */
using System;
using System.Collections.Generic;
using PMS.Client.Ipms;
using PMS.Client.Model;
using System.Xml;
using System.IO;
using log4net;

namespace PMS.Client.Manager
{
    /// <summary>
    /// IpmsNotify用，接受第三方PMS系统发来的命令
    /// </summary>
    public class IpmsNotifyProcessManager
    {
        private static IpmsNotifyProcessManager ipmsNotifyProcessManager;
        //Ipms提供的接口
        private IIpmsNotify ipmsNotify;
        //消息管理器
        private MessageManager messageManager;
        //programSetting;
        private IpmsNotifySetting ipmsNotifySetting;

        private static readonly ILog logger = LogManager.GetLogger(typeof(IpmsNotifyProcessManager));

        /// <summary>
        /// Settings are loaded once, here, so a later change to IpmsNotifySetting such as
        /// UseNativeRoomNo is not seen by this instance, and GetInstance only ever creates one.
        /// </summary>
        private IpmsNotifyProcessManager()
        {
            ipmsNotify = IpmsNotifyManager.GetInstance().IpmsNotify;
            messageManager = MessageManager.GetInstance();
            ClientSettingManager manager = ClientSettingManager.GetInstance();
            Setting setting = manager.LoadSetting();
            ipmsNotifySetting = setting.IpmsNotifySetting;
        }
        /// <summary>
        /// Returns the shared instance, creating it on the first call; that first creation loads
        /// the settings and looks up the IIpmsNotify implementation.
        /// </summary>
        public static IpmsNotifyProcessManager GetInstance()
        {
            if ( ipmsNotifyProcessManager == null )
            {
                ipmsNotifyProcessManager = new IpmsNotifyProcessManager();                
            }
            return ipmsNotifyProcessManager;
        }
        /// <summary>
        /// 第三方PMS系统发来命令处理方法
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>是否成功</returns>
        public bool ProcessNotification(string message, out string errorMsg )
        {
            // Logged before parsing so that even invalid documents appear in the log.
            logger.Info(message.Trim());

            // result stays false unless a notify call returns true, so every path that does not
            // reach one counts as a failure.
            bool result = false;
            XmlDocument doc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities referenced by
            // the message.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(message);
            }
            catch (XmlException)
            {
                // Invalid XML returns here, before the Temp-file step at the end, so such messages
                // are not saved to disk.
                AddMessage("无效的XML文档 " + message);
                logger.Error( "无效的XML文档 " + message);
                errorMsg = "无效的XML文档";
                return false;
            }
            XmlElement root = doc.DocumentElement;
            //获取类型
            string type = root.GetAttribute("type");
            //入住
            if ( type == "CheckIn" )
            {
                CheckInNotifyInfo checkInInfo = new CheckInNotifyInfo();
                List<GuestInfo> guestInfos = new List<GuestInfo>();
                try
                {
                    // Each SelectSingleNode expects the element as a direct child of the root; a
                    // missing one returns null, the InnerText access throws, and the catch below
                    // reports the whole command as an XML parse failure.
                    checkInInfo.RoomNo = root.SelectSingleNode("RoomNo").InnerText;
                    checkInInfo.RoomTypeName = root.SelectSingleNode("RoomTypeName").InnerText;
                    checkInInfo.RoomBuildingName = root.SelectSingleNode("RoomBuildingName").InnerText;
                    checkInInfo.RoomBuildingCode = root.SelectSingleNode("RoomBuildingCode").InnerText;
                    checkInInfo.RoomFloorName = root.SelectSingleNode("RoomFloorName").InnerText;
                    checkInInfo.RoomFloorCode = root.SelectSingleNode("RoomFloorCode").InnerText;
                    // Times must match the yyyy-MM-dd HH:mm:ss pattern exactly, with a 24-hour
                    // clock; any other layout throws and ends in the catch below.
                    checkInInfo.CheckInTime = DateTime.ParseExact(
                        root.SelectSingleNode("CheckInTime").InnerText, 
                        "yyyy-MM-dd HH:mm:ss", null );
                    checkInInfo.CheckOutTime = DateTime.ParseExact(
                        root.SelectSingleNode("CheckOutTime").InnerText,
                        "yyyy-MM-dd HH:mm:ss", null);
                    // bool.Parse accepts only True or False in any letter case; values such as 1
                    // or yes throw and fail the whole command.
                    checkInInfo.CheckInRoom = bool.Parse(root.SelectSingleNode("CheckInRoom").InnerText);
                    // When enabled, the PMS room number is looked up in the local room list and
                    // replaced by the local room, building and floor codes; the type, building and
                    // floor names are left as sent.
                    if ( ipmsNotifySetting.UseNativeRoomNo )
                    {
                        RoomInfo roomInfo = RoomInfoManager.GetRoom(checkInInfo.RoomNo);
                        if( roomInfo != null )
                        {
                            checkInInfo.RoomNo = roomInfo.RoomCode;
                            checkInInfo.RoomBuildingCode = roomInfo.BuildingCode;
                            checkInInfo.RoomFloorCode = roomInfo.FloorCode;
                        }
                        else
                        {
                            // An unknown room does not stop the command, which goes on with the
                            // PMS codes unchanged. This text only reaches the message log, because
                            // the notify call below assigns errorMsg again.
                            errorMsg = "执行操作的房间在接口房间列表中不存在,PMS房间号：" + checkInInfo.RoomNo;
                            AddMessage(errorMsg);
                            logger.Info(errorMsg);
                        }
                    }
                    //获取客人信息，可以是多个客人
                    XmlNodeList nodeList = root.SelectNodes("GuestInfo");
                    foreach( XmlElement ele in nodeList )
                    {
                        GuestInfo guestInfo = new GuestInfo();
                        guestInfo.GuestName = ele.SelectSingleNode( "GuestName" ).InnerText;
                        guestInfo.IdCardNo = ele.SelectSingleNode("IDCardNo").InnerText;
                        guestInfo.IdCardTypeID = ele.SelectSingleNode("IDCardTypeId").InnerText;
                        guestInfo.Nationality = ele.SelectSingleNode("Nationality").InnerText;
                        guestInfo.CountryCode = ele.SelectSingleNode("CountryCode").InnerText;

                        guestInfos.Add( guestInfo );
                    }
                    checkInInfo.GuestInfos = guestInfos;
                    // Once everything is parsed, the result and errorMsg come from the IIpmsNotify
                    // implementation.
                    result = ipmsNotify.CheckInNotify(checkInInfo, out errorMsg);
                }
                catch (Exception ex)
                {
                    result = false;
                    // Any exception, whether from parsing or from the notify call itself, is
                    // reported with the same parse-failure text.
                    errorMsg = "Xml解析失败";
                    logger.Error( "Xml:CheckInNotify 解析失败",ex );
                }
            }
            else if ( type == "CheckOut" )
            {
                // Same steps as the check-in branch, except that there is no check-in time and the
                // flag read is CheckOutRoom.
                CheckOutNotifyInfo checkOutInfo = new CheckOutNotifyInfo();
                List<GuestInfo> guestInfos = new List<GuestInfo>();
                try
                {
                    checkOutInfo.RoomNo = root.SelectSingleNode("RoomNo").InnerText;
                    checkOutInfo.RoomTypeName = root.SelectSingleNode("RoomTypeName").InnerText;
                    checkOutInfo.RoomBuildingName = root.SelectSingleNode("RoomBuildingName").InnerText;
                    checkOutInfo.RoomBuildingCode = root.SelectSingleNode("RoomBuildingCode").InnerText;
                    checkOutInfo.RoomFloorName = root.SelectSingleNode("RoomFloorName").InnerText;
                    checkOutInfo.RoomFloorCode = root.SelectSingleNode("RoomFloorCode").InnerText;
                    checkOutInfo.CheckOutTime = DateTime.ParseExact(
                        root.SelectSingleNode("CheckOutTime").InnerText,
                        "yyyy-MM-dd HH:mm:ss", null);
                    checkOutInfo.CheckOutRoom = bool.Parse(root.SelectSingleNode("CheckOutRoom").InnerText);
                    if (ipmsNotifySetting.UseNativeRoomNo)
                    {
                        RoomInfo roomInfo = RoomInfoManager.GetRoom(checkOutInfo.RoomNo);
                        if (roomInfo != null)
                        {
                            checkOutInfo.RoomNo = roomInfo.RoomCode;
                            checkOutInfo.RoomBuildingCode = roomInfo.BuildingCode;
                            checkOutInfo.RoomFloorCode = roomInfo.FloorCode;
                        }
                        else
                        {
                            errorMsg = "执行操作的房间在接口房间列表中不存在,PMS房间号：" + checkOutInfo.RoomNo;                            
                            AddMessage(errorMsg);
                            logger.Info(errorMsg);
                        }
                    }

                    //获取客人信息，可以是多个客人
                    XmlNodeList nodeList = root.SelectNodes("GuestInfo");
                    foreach (XmlElement ele in nodeList)
                    {
                        GuestInfo guestInfo = new GuestInfo();
                        guestInfo.GuestName = ele.SelectSingleNode("GuestName").InnerText;                        
                        guestInfo.IdCardNo = ele.SelectSingleNode("IDCardNo").InnerText;
                        guestInfo.IdCardTypeID = ele.SelectSingleNode("IDCardTypeId").InnerText;
                        guestInfo.Nationality = ele.SelectSingleNode("Nationality").InnerText;
                        guestInfo.CountryCode = ele.SelectSingleNode("CountryCode").InnerText;
                        guestInfos.Add(guestInfo);
                    }
                    checkOutInfo.GuestInfos = guestInfos;
                    result = ipmsNotify.CheckOutNotify(checkOutInfo, out errorMsg );                    
                }
                catch (Exception ex)
                {
                    result = false;                    
                    errorMsg = "Xml解析失败";
                    logger.Error( "Xml:CheckOutNotify 解析失败",ex);
                }
            }
            else if ( type == "MoveRoom")
            {
                // A move carries a full set of Old and New room fields; with UseNativeRoomNo each
                // room is mapped separately, and a missing one does not stop the lookup of the
                // other.
                MoveRoomNotifyInfo moveInfo = new MoveRoomNotifyInfo();
                List<GuestInfo> guestInfos = new List<GuestInfo>();
                try
                {
                    moveInfo.OldRoomNo = root.SelectSingleNode("OldRoomNo").InnerText;
                    moveInfo.OldRoomTypeName = root.SelectSingleNode("OldRoomTypeName").InnerText;
                    moveInfo.OldRoomBuildingName = root.SelectSingleNode("OldRoomBuildingName").InnerText;
                    moveInfo.OldRoomBuildingCode = root.SelectSingleNode("OldRoomBuildingCode").InnerText;
                    moveInfo.OldRoomFloorName = root.SelectSingleNode("OldRoomFloorName").InnerText;
                    moveInfo.OldRoomFloorCode = root.SelectSingleNode("OldRoomFloorCode").InnerText;
                    moveInfo.NewRoomNo = root.SelectSingleNode("NewRoomNo").InnerText;
                    moveInfo.NewRoomTypeName = root.SelectSingleNode("NewRoomTypeName").InnerText;
                    moveInfo.NewRoomBuildingName = root.SelectSingleNode("NewRoomBuildingName").InnerText;
                    moveInfo.NewRoomBuildingCode = root.SelectSingleNode("NewRoomBuildingCode").InnerText;
                    moveInfo.NewRoomFloorName = root.SelectSingleNode("NewRoomFloorName").InnerText;
                    moveInfo.NewRoomFloorCode = root.SelectSingleNode("NewRoomFloorCode").InnerText;
                    moveInfo.MoveTime = DateTime.ParseExact(
                        root.SelectSingleNode("MoveTime").InnerText,
                        "yyyy-MM-dd HH:mm:ss", null);
                    moveInfo.CheckOutOldRoom = bool.Parse(root.SelectSingleNode("CheckOutOldRoom").InnerText);
                    if (ipmsNotifySetting.UseNativeRoomNo)
                    {
                        RoomInfo roomInfo = RoomInfoManager.GetRoom(moveInfo.OldRoomNo);
                        if (roomInfo != null)
                        {
                            moveInfo.OldRoomNo = roomInfo.RoomCode;
                            moveInfo.OldRoomBuildingCode = roomInfo.BuildingCode;
                            moveInfo.OldRoomFloorCode = roomInfo.FloorCode;
                        }
                        else
                        {
                            errorMsg = "执行操作的房间在接口房间列表中不存在,PMS房间号：" + moveInfo.OldRoomNo;
                            AddMessage(errorMsg);
                            logger.Info(errorMsg);
                        }
                        roomInfo = RoomInfoManager.GetRoom(moveInfo.NewRoomNo);
                        if (roomInfo != null)
                        {
                            moveInfo.NewRoomNo = roomInfo.RoomCode;
                            moveInfo.NewRoomBuildingCode = roomInfo.BuildingCode;
                            moveInfo.NewRoomFloorCode = roomInfo.FloorCode;
                        }
                        else
                        {
                            errorMsg = "执行操作的房间在接口房间列表中不存在,PMS房间号：" + moveInfo.NewRoomNo;
                            AddMessage(errorMsg);
                            logger.Info(errorMsg);
                        }

                    }

                    //获取客人信息，可以是多个客人
                    XmlNodeList nodeList = root.SelectNodes("GuestInfo");
                    foreach (XmlElement ele in nodeList)
                    {
                        GuestInfo guestInfo = new GuestInfo();
                        guestInfo.GuestName = ele.SelectSingleNode("GuestName").InnerText;                        
                        guestInfo.IdCardNo = ele.SelectSingleNode("IDCardNo").InnerText;
                        guestInfo.IdCardTypeID = ele.SelectSingleNode("IDCardTypeId").InnerText;
                        guestInfo.Nationality = ele.SelectSingleNode("Nationality").InnerText;
                        guestInfo.CountryCode = ele.SelectSingleNode("CountryCode").InnerText;
                        guestInfos.Add(guestInfo);
                    }
                    moveInfo.GuestInfos = guestInfos;
                    result = ipmsNotify.MoveRoomNotify(moveInfo, out errorMsg );                    
                }
                catch (Exception ex)
                {
                    result = false;                    
                    errorMsg = "Xml解析失败";
                    logger.Error( "Xml:CheckInNotify 解析失败",ex );
                }
            }
            else
            {
                // For an unknown or missing type nothing is called, and the document is still
                // written to the Temp file below.
                result = false;
                errorMsg = "未知命令";
            }

            // Every parsed message reaches this point, so a success is logged once and any
            // failure, including an unknown type, leaves a copy on disk.
            if (result)
            {                
                AddMessage("成功执行一次外发命令");
                logger.Info( "成功执行一次外发命令");
            }
            else
            {
                //写入文件
                String fileUrl = Environment.CurrentDirectory + "\\Temp";
                // The Temp folder is created under the working directory the first time it is
                // needed.
                if (!Directory.Exists(fileUrl))
                {
                    Directory.CreateDirectory(fileUrl);
                }

                //根据年月日时分毫秒+1000 后三位+int随机数:
                DateTime current = DateTime.Now;
                int randomMax = 100;

                Random r = new Random();

                // The name is P, fourteen timestamp digits, then two three-digit parts made by
                // adding 1000 and dropping the leading 1. For example, millisecond 7 gives 1007
                // and so 007, and a random draw of 42 from 0..99 gives 1042 and so 042.
                String randomStr = "P" + current.ToString("yyyyMMddHHmmss") +
                     (current.Millisecond + 1000).ToString().Substring(1, 3) +
                     (r.Next(randomMax) + 1000).ToString().Substring(1, 3);

                String filePath = fileUrl + "\\" + randomStr + ".xml";

                //写入文件
                FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                // The parsed document is saved, not the raw message text, so whitespace and
                // formatting may differ from what was received.
                doc.Save(fs);
                fs.Close();
            }

            return result;            
        }
        /// <summary>
        /// 添加消息记录
        /// </summary>
        /// <param name="message">要添加的消息</param>
        private void AddMessage(String message)
        {
            // Each entry is prefixed with the local time and the [PmsNotify接口] tag and ends with a
            // newline.
            message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[PmsNotify接口]-->" + message + System.Environment.NewLine;
            messageManager.AddMessage(message);
        }
    }
}
