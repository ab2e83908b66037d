// Stand-in for the IpmsNotify plug-in, the third-party PMS's adapter (outside code that is not in the repo).
// Every notice the client hands it is recorded as one line in notify.txt beside this assembly (kind, room as
// building-floor-room, times, guests as name/ID card no) and answered true. Room status from its side: each
// line "room,dnd,clean,repaired,checkout" (flags 1 or 0) written to status.txt beside it is queued through the
// IIpmsRequestInfoManager the client hands on; the file is checked every second and taken once read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PMS.Client.Ipms.StandIn
{
    public class FileIpmsNotify : IIpmsNotify
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        private string dir = Path.GetDirectoryName(typeof(FileIpmsNotify).Assembly.Location);
        private IIpmsRequestInfoManager ipmsRequestInfoManager;
        private Timer timer;

        public bool CheckInNotify(CheckInNotifyInfo info, out string errorMsg)
        {
            Record("CheckIn", Room(info.RoomBuildingCode, info.RoomFloorCode, info.RoomNo),
                info.CheckInTime.ToString(TimeFormat) + "~" + info.CheckOutTime.ToString(TimeFormat), info.GuestInfos);
            errorMsg = "";
            return true;
        }

        public bool CheckOutNotify(CheckOutNotifyInfo info, out string errorMsg)
        {
            Record("CheckOut", Room(info.RoomBuildingCode, info.RoomFloorCode, info.RoomNo),
                info.CheckOutTime.ToString(TimeFormat), info.GuestInfos);
            errorMsg = "";
            return true;
        }

        public bool MoveRoomNotify(MoveRoomNotifyInfo info, out string errorMsg)
        {
            Record("MoveRoom", Room(info.OldRoomBuildingCode, info.OldRoomFloorCode, info.OldRoomNo) + "->" +
                Room(info.NewRoomBuildingCode, info.NewRoomFloorCode, info.NewRoomNo),
                info.MoveTime.ToString(TimeFormat), info.GuestInfos);
            errorMsg = "";
            return true;
        }

        public void SetIpmsRequestInfoManager(IIpmsRequestInfoManager ipmsRequestInfoManager)
        {
            this.ipmsRequestInfoManager = ipmsRequestInfoManager;
            timer = new Timer(ReadStatus, null, 0, 1000);
        }

        private static string Room(string buildingCode, string floorCode, string roomNo)
        {
            return buildingCode + "-" + floorCode + "-" + roomNo;
        }

        private void Record(string kind, string room, string times, List<GuestInfo> guestInfos)
        {
            List<string> guests = new List<string>();
            foreach (GuestInfo guest in guestInfos)
                guests.Add(guest.GuestName + "/" + guest.IdCardNo);
            File.AppendAllText(Path.Combine(dir, "notify.txt"),
                kind + "\t" + room + "\t" + times + "\t" + string.Join(",", guests.ToArray()) + Environment.NewLine);
        }

        private void ReadStatus(object state)
        {
            string file = Path.Combine(dir, "status.txt");
            string taken = file + ".read";
            try
            {
                if (!File.Exists(file))
                    return;
                File.Delete(taken);
                File.Move(file, taken);
                foreach (string line in File.ReadAllLines(taken))
                {
                    string[] fields = line.Split(',');
                    if (fields.Length < 5)
                        continue;
                    RoomStatusInfo info = new RoomStatusInfo();
                    info.RoomNo = fields[0].Trim();
                    info.Dnd = fields[1].Trim() == "1";
                    info.Clean = fields[2].Trim() == "1";
                    info.Repaired = fields[3].Trim() == "1";
                    info.CheckOut = fields[4].Trim() == "1";
                    ipmsRequestInfoManager.CreateIpmsRequestInfo(info);
                }
                File.Delete(taken);
            }
            catch (IOException)
            {
                //文件正在写入，下次再读
            }
        }
    }
}
