/*
 * Tests the link between the IPMS and the room plug-in: notices sent over TCP to the notify
 * server, room status sent to an IPMS listener, the request XML store and the room table. Each
 * test gets a new directory holding client.sql, points RoomInfoManager at a client.mdb there and
 * resets IpmsNotifyManager through TestEnv. Send and Wait poll up to 100 times, 100 ms apart, for
 * a listening port, a written file or a file count.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using PMS.Client.Ipms;
using PMS.Client.Manager;
using PMS.Client.Model;
using Xunit;

namespace PMS.Client.Tests
{
    public class IpmsTests
    {
        static string StandInDir
        {
            // notify.txt is read from this folder and status.txt is written to it.
            get { return Path.Combine(TestEnv.BinDir, "Client", "IpmsNotify", "StandIn"); }
        }

        public IpmsTests()
        {
            string dir = TestEnv.NewDir("ipms");
            File.Copy(Path.Combine(TestEnv.BinDir, "client.sql"), Path.Combine(dir, "client.sql"));
            // The field is static, so each test points it at its own database file.
            RoomInfoManager.connectionString = "Data Source=" + Path.Combine(dir, "client.mdb");
            TestEnv.Reset(typeof(IpmsNotifyManager));
        }

        static RoomInfo Room(string pmsRoomNo, string roomCode)
        {
            RoomInfo room = new RoomInfo();
            room.PmsRoomNo = pmsRoomNo;
            room.RoomCode = roomCode;
            // These building and floor codes make room 0101 appear as 1-01-0101 in the recorded
            // lines.
            room.BuildingCode = "1";
            room.FloorCode = "01";
            return room;
        }

        const string Guest = "<GuestInfo><GuestName>Li</GuestName><IDCardNo>110</IDCardNo>" +
            "<IDCardTypeId>1</IDCardTypeId><Nationality>CN</Nationality><CountryCode>CHN</CountryCode></GuestInfo>";

        static string Notice(string type, string body)
        {
            // Every notice carries one guest, recorded as name/card number, Li/110.
            return "<x type=\"" + type + "\">" + body + Guest + "</x>";
        }

        static string RoomXml(string prefix, string roomNo)
        {
            return "<" + prefix + "RoomNo>" + roomNo + "</" + prefix + "RoomNo><" + prefix + "RoomTypeName>T</" + prefix + "RoomTypeName>" +
                "<" + prefix + "RoomBuildingName>B</" + prefix + "RoomBuildingName><" + prefix + "RoomBuildingCode>9</" + prefix + "RoomBuildingCode>" +
                "<" + prefix + "RoomFloorName>F</" + prefix + "RoomFloorName><" + prefix + "RoomFloorCode>9</" + prefix + "RoomFloorCode>";
        }

        /// <summary>Sends once the server listens.</summary>
        static void Send(int port, string message)
        {
            // Connecting is retried until the server listens. If all tries fail, Wait returns null
            // and the write throws on the null client.
            TcpClient client = Wait(() => { try { return new TcpClient("127.0.0.1", port); } catch (SocketException) { return null; } }, c => c != null);
            using (client)
                client.GetStream().Write(Encoding.UTF8.GetBytes(message), 0, Encoding.UTF8.GetByteCount(message));
        }

        static T Wait<T>(Func<T> get, Func<T, bool> done)
        {
            T value = get();
            // Gives up after 100 waits of 100 ms, about ten seconds, and returns the last value
            // whether or not done holds.
            for (int i = 0; i < 100 && !done(value); i++)
            {
                Thread.Sleep(100);
                value = get();
            }
            return value;
        }

        [Fact]
        public void NoticesReachThePlugInWithMappedRoomsAndFailuresAreSaved()
        {
            int port = TestEnv.FreePort();
            TestEnv.Configure(s => { s.IpmsNotifySetting.IsDisabled = false; s.IpmsNotifySetting.UseNativeRoomNo = true; s.IpmsNotifySetting.IpmsNotifyPort = port; });
            RoomInfoManager.CreateRoom(Room("8101", "0101"));
            TestEnv.Reset(typeof(IpmsNotifyProcessManager));
            Type serverType = typeof(IpmsNotifyManager).Assembly.GetType("PMS.Client.Manager.IpmsNotifySocketServer");
            TestEnv.Reset(serverType);
            object server = serverType.GetMethod("GetInstance").Invoke(null, null);
            string record = Path.Combine(StandInDir, "notify.txt");
            File.Delete(record);
            string temp = Path.Combine(TestEnv.BinDir, "Temp");
            Directory.CreateDirectory(temp);
            // Counts the P*.xml files already in Temp, so the one this test adds can be told from
            // older ones.
            int saved = Directory.GetFiles(temp, "P*.xml").Length;
            serverType.GetMethod("Start").Invoke(server, null);
            try
            {
                Send(port, Notice("CheckIn", RoomXml("", "8101") +
                    "<CheckInTime>2024-05-01 12:00:00</CheckInTime><CheckOutTime>2024-05-02 12:00:00</CheckOutTime><CheckInRoom>true</CheckInRoom>"));
                Send(port, Notice("MoveRoom", RoomXml("Old", "8101") + RoomXml("New", "8102") +
                    "<MoveTime>2024-05-01 13:00:00</MoveTime><CheckOutOldRoom>true</CheckOutOldRoom>"));
                // No line is recorded for this notice, and one new P*.xml file is expected, so
                // four sends yield three lines.
                Send(port, "<x type=\"Wake\"><RoomNo>8101</RoomNo></x>");
                // A group of nine guests makes a notice longer than one read.
                Send(port, Notice("CheckOut", RoomXml("", "8101") + "<CheckOutTime>2024-05-02 12:00:00</CheckOutTime><CheckOutRoom>true</CheckOutRoom>" +
                    string.Concat(Enumerable.Repeat(Guest, 8))));
                string[] lines = Wait(() => File.Exists(record) ? File.ReadAllLines(record) : new string[0], l => l.Length >= 3);
                // 8101 is in the room table and shows as 1-01-0101. 8102 is not, so its move
                // target keeps the notice's own codes, 9-9-8102. The checkout lists 1 + 8 = 9
                // guests.
                Assert.Equal(new[] {
                    "CheckIn\t1-01-0101\t2024-05-01 12:00:00~2024-05-02 12:00:00\tLi/110",
                    "MoveRoom\t1-01-0101->9-9-8102\t2024-05-01 13:00:00\tLi/110",
                    "CheckOut\t1-01-0101\t2024-05-02 12:00:00\t" + string.Join(",", Enumerable.Repeat("Li/110", 9)) }, lines);
                Assert.Equal(saved + 1, Wait(() => Directory.GetFiles(temp, "P*.xml").Length, n => n > saved));
                Assert.True(TestEnv.StartsOnTakenPort(serverType, "PmsNotify异常"));
            }
            finally
            {
                // The server is stopped even when an assert fails, so its port is freed.
                serverType.GetMethod("Stop").Invoke(server, null);
            }

            string errorMsg;
            // A notice cut short is not well-formed XML, so processing fails with the message
            // checked.
            Assert.False(IpmsNotifyProcessManager.GetInstance().ProcessNotification("<x type=", out errorMsg));
            Assert.Equal("无效的XML文档", errorMsg);
        }

        [Fact]
        public void RoomStatusFromThePlugInReachesTheIpms()
        {
            int port = TestEnv.FreePort();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            // The test listens in the IPMS's place, on a free port that is configured as the
            // request port.
            listener.Start();
            TestEnv.Configure(s => { s.IpmsNotifySetting.IsDisabled = false; s.IpmsNotifySetting.EnableRequest = true;
                s.IpmsNotifySetting.IpmsRequestPort = port; s.IpmsNotifySetting.IpmsAddressList.Add("127.0.0.1"); });
            TestEnv.Reset(typeof(IpmsRequestSocketClient));
            IpmsRequestSocketClient.GetInstance().Start();
            try
            {
                File.WriteAllText(Path.Combine(StandInDir, "status.txt"), "0101,1,0,0,1" + Environment.NewLine);
                Assert.True(Wait(() => listener.Pending(), pending => pending));
                // The status line is a room code followed by four flags that map in order to Dnd,
                // Clean, Repaired and CheckOut, with 1 as True and 0 as False. The request ends
                // with a NUL character.
                using (StreamReader reader = new StreamReader(listener.AcceptTcpClient().GetStream()))
                    Assert.Equal("<IpmsRequest><RoomStatusRequest><RoomNo>0101</RoomNo><Dnd>True</Dnd><Clean>False</Clean>" +
                        "<Repaired>False</Repaired><CheckOut>True</CheckOut></RoomStatusRequest></IpmsRequest>\0", reader.ReadToEnd());
            }
            finally
            {
                IpmsRequestSocketClient.GetInstance().Stop();
                listener.Stop();
            }
        }

        [Fact]
        public void RoomStatusRequestKeepsGuestTextAsText()
        {
            RoomStatusInfo status = new RoomStatusInfo();
            status.RoomNo = "0101";
            GuestInfo guest = new GuestInfo();
            guest.GuestName = "Li";
            // XElement.Parse throws on a raw ampersand, so the assert passes only if the stored
            // XML escaped it.
            guest.Address = "A&B大厦3楼";
            status.GuestInfos.Add(guest);
            IpmsRequestInfoManager manager = new IpmsRequestInfoManager();
            manager.CreateIpmsRequestInfo(status);
            // The trailing NUL is trimmed, since XML parsing rejects it.
            XElement request = XElement.Parse(manager.GetIpmsRequestInfos()[0].RequestXml.TrimEnd('\0'));
            Assert.Equal("A&B大厦3楼", request.Descendants("Address").Single().Value);
        }

        [Fact]
        public void RoomTableKeepsItsRows()
        {
            RoomInfoManager.CreateRoom(Room("8101", "0101"));
            RoomInfoManager.CreateRoom(Room("8102", "0102"));
            // Rooms are looked up by their PMS room number.
            RoomInfo room = RoomInfoManager.GetRoom("8102");
            Assert.Equal("0102", room.RoomCode);
            room.RoomCode = "0202";
            RoomInfoManager.ModifyRoom(room);
            Assert.Equal("0202", RoomInfoManager.GetRoom("8102").RoomCode);
            // Deletion is by ID. Afterwards the lookup returns null, as it does for a number that
            // was never stored.
            RoomInfoManager.DeleteRoom(room.ID);
            Assert.Null(RoomInfoManager.GetRoom("8102"));
            Assert.Equal("0101", RoomInfoManager.GetRooms()[0].RoomCode);
            Assert.Null(RoomInfoManager.GetRoom("9999"));
        }
    }
}
