/*
 * Drives the client's serial PBX support end to end over a pseudo-terminal pair made by socat:
 * each test writes raw PBX text into the far end and checks the bills the client stores, or reads
 * back what the client writes to the line. StartLine must run first in every test; it sets the
 * data directory, creates the line, stores serial settings and clears the ComPhoneManager and
 * ComPBXSocketServer singletons. xUnit builds a new instance per test, so Dispose stops the
 * manager and socat after each one. Field builds fixed-width bill lines and WaitForOneBill polls
 * the bill store.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PMS.Client.Manager;
using PMS.Client.Model;
using Xunit;

namespace PMS.Client.Tests
{
    /// <summary>
    /// The serial PBX line as socat's pty pair (the client opens ttyPMS, the "PBX" is ttyPBX); the test
    /// process runs with the pty shim preloaded (README test command).
    /// </summary>
    public class SerialPbxTests : IDisposable
    {
        /// <summary>
        /// The socat process holding both pty ends; killed in Dispose.
        /// </summary>
        private Process socat;
        /// <summary>
        /// Path of the pty end that plays the PBX; the helpers open it anew for each write or read.
        /// </summary>
        private string pbxEnd;

        private void StartLine(string phoneTypeName, int pbxPort, bool startManager = true)
        {
            // Points the DataDirectory substitution at a fresh folder holding a copy of
            // client.sql, so each test works on its own database.
            string dir = TestEnv.NewDir("serial");
            File.Copy(Path.Combine(TestEnv.RepoDir, "PMSClient", "client.sql"), Path.Combine(dir, "client.sql"));
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            pbxEnd = Path.Combine(dir, "ttyPBX");
            // Two raw ptys without echo are linked as ttyPMS, handed to the client as its port,
            // and ttyPBX.
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + dir + "/ttyPMS pty,raw,echo=0,link=" + pbxEnd);
            // Waits up to 5 s (50 × 100 ms) for socat to create the link; the loop ends without
            // error if it never appears.
            for (int i = 0; i < 50 && !File.Exists(pbxEnd); i++)
                Thread.Sleep(100);
            TestEnv.Configure(s =>
            {
                s.ComPhoneSetting.IsDisabled = false;
                s.ComPhoneSetting.PhoneTypeName = phoneTypeName;
                s.ComPhoneSetting.PortName = dir + "/ttyPMS";
                s.ComPhoneSetting.PbxPort = pbxPort;
            });
            // The singletons are dropped after the settings are stored, so the next GetInstance
            // builds them from these settings.
            TestEnv.Reset(typeof(ComPhoneManager));
            TestEnv.Reset(typeof(ComPBXSocketServer));
            // False leaves the manager unstarted for the test that only saves settings and reads
            // the line through ReadDataForm.
            if (startManager)
                Assert.True(ComPhoneManager.GetInstance().Start());
        }

        public void Dispose()
        {
            // The manager is stopped before socat is killed, so the client's port is closed before
            // its pty goes away.
            ComPhoneManager.GetInstance().Stop();
            socat.Kill();
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
        }

        /// <summary>
        /// Sends all lines in one write, each ended by a newline: ("a", "b") gives "a\nb\n".
        /// </summary>
        private void WriteLines(params string[] lines)
        {
            Write(string.Join("\n", lines) + "\n");
        }

        private void Write(string text)
        {
            // Opens the far pty for this call only and writes ASCII bytes; Encoding.ASCII sends
            // any non-ASCII character as '?'.
            using (FileStream far = new FileStream(pbxEnd, FileMode.Open, FileAccess.Write))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                far.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Overwrites value.Length characters at offset and keeps the line length: Field("    ", 1,
        /// "ab") gives " ab ". Offset plus value length must lie within the line or Remove throws.
        /// </summary>
        private static string Field(string line, int offset, string value)
        {
            return line.Remove(offset, value.Length).Insert(offset, value);
        }

        /// <summary>
        /// Polls the unsent bills up to 30 times at 200 ms; once one appears it waits 500 ms more
        /// and asserts exactly one, so a late bill from a line that should have been skipped still
        /// fails the test. Throws if none arrives in about 6 s.
        /// </summary>
        private static PMS.Client.Model.PhoneBill WaitForOneBill()
        {
            for (int i = 0; i < 30; i++)
            {
                var bills = new PhoneBillManager().GetUnSendedPhoneBills();
                if (bills.Count > 0)
                {
                    Thread.Sleep(500);
                    return Assert.Single(new PhoneBillManager().GetUnSendedPhoneBills());
                }
                Thread.Sleep(200);
            }
            throw new Xunit.Sdk.XunitException("no bill arrived");
        }

        private static string AlcatelLine(string calledNumber)
        {
            // An STX, 67 spaces and an ETX (69 characters), with fields laid over the spaces:
            // caller 8001 at 1, called number at 24, time 07:30 at 45, duration 00000130 at 51 and
            // charge 00.7 right-aligned at 60. The test expects the duration back as 90 seconds,
            // one minute and thirty.
            string line = "\x02" + new string(' ', 67) + "\x03";
            line = Field(line, 1, "8001");
            line = Field(line, 24, calledNumber);
            line = Field(line, 45, "07:30");
            line = Field(line, 51, "00000130");
            return Field(line, 60, "    00.7");
        }

        [Fact]
        public void AlcatelBillLinesBecomeBillsButFreeNumbersAndNoiseDoNot()
        {
            StartLine("Alcatel", TestEnv.FreePort());
            // 110 is registered as a free number, so its line must yield no bill.
            FreePhone free = new FreePhone();
            free.PhoneNo = "110";
            PMS.Client.PhoneRateConfigManager.CreateFreePhone(free);

            // Only the third line may become a bill; WaitForOneBill checks that neither the noise
            // nor the free-number line added one.
            WriteLines("noise", AlcatelLine("110"), AlcatelLine("013912345678"));

            PMS.Client.Model.PhoneBill bill = WaitForOneBill();
            Assert.Equal("8001", bill.CallNumber);
            Assert.Equal("013912345678", bill.CalledNumber);
            Assert.Equal(90, bill.CallTimeSpan);
            Assert.Equal(0.7, bill.Money);
            Assert.Equal("国内长途", bill.CallTypeName);
            // The line holds only a time of day, so only the time part of the bill's date is
            // checked.
            Assert.EndsWith("07:30:00", bill.CallDateTime);
        }

        [Fact]
        public void WinJfsBillLinesBecomeBillsAndOtherLinesAreIgnored()
        {
            StartLine("WinJfs", TestEnv.FreePort());
            // A 76-character WinJfs line: MZ at 0, a yyyyMMddHHmmss start time at 11, duration
            // 00090 at 25, caller 8002 at 48 and called number at 56.
            string line = new string(' ', 76);
            line = Field(line, 0, "MZ");
            line = Field(line, 10, "3");
            line = Field(line, 11, "20261214103000");
            line = Field(line, 25, "00090");
            line = Field(line, 34, "00010002000003");
            line = Field(line, 48, "8002");
            line = Field(line, 56, "02588888888");

            // A line broken off for longer than the read timeout, and a line of one character, are passed over.
            Write("CC" + line.Substring(0, 30));
            Thread.Sleep(1000);
            WriteLines(line.Substring(30), "X", line);

            // Exactly one bill is allowed, so the fragment, its tail and the one-character line
            // must all yield none.
            PMS.Client.Model.PhoneBill bill = WaitForOneBill();
            Assert.Equal("8002", bill.CallNumber);
            Assert.Equal("02588888888", bill.CalledNumber);
            Assert.Equal("2026-12-14 10:30:00", bill.CallDateTime);
            Assert.Equal(90, bill.CallTimeSpan);
            Assert.Equal(6, bill.Money);
            Assert.Equal("国内长途", bill.CallTypeName);
        }

        [Fact]
        public void SetAlarmOnThePbxPortIsWrittenToTheLineAsAlcatelFrame()
        {
            int port = TestEnv.FreePort();
            StartLine("Alcatel", port);
            // The PBX socket server listens on the port given to StartLine and turns requests on
            // it into frames on the serial line.
            ComPBXSocketServer.GetInstance().Start();
            try
            {
                string frame = null;
                // The reader opens the far pty before the request is sent so the frame is not
                // missed, and reads byte by byte until the ETX (0x03) arrives.
                Thread reader = new Thread(delegate()
                {
                    using (FileStream far = new FileStream(pbxEnd, FileMode.Open, FileAccess.Read))
                    {
                        StringBuilder text = new StringBuilder();
                        while (text.ToString().IndexOf('\x03') < 0)
                            text.Append((char)far.ReadByte());
                        frame = text.ToString();
                    }
                });
                // Background, so a reader still blocked after a failed Join does not keep the test
                // process alive.
                reader.IsBackground = true;
                reader.Start();
                // Gives the reader time to open the pty before the client writes.
                Thread.Sleep(300);
                using (TcpClient client = new TcpClient("127.0.0.1", port))
                {
                    byte[] request = Encoding.UTF8.GetBytes("<x type=\"SetAlarm\"><room>8001</room><time>2026-12-15 06:45</time></x>");
                    client.GetStream().Write(request, 0, request.Length);
                }
                // Fails if no complete frame arrives within 5 s.
                Assert.True(reader.Join(5000));

                // Expected frame: STX, a 54-character body of M, room 8001, 42 spaces and 06:45
                // written as 0645 plus two spaces, then the XOR of every body character as two
                // lowercase hex digits, then ETX. The XOR starts 'M' 0x4D ^ ' ' 0x20 = 0x6D.
                string body = "M 8001" + new string(' ', 42) + "0645  ";
                int crc = 0;
                foreach (char c in body)
                    crc ^= c;
                Assert.Equal("\x02" + body + crc.ToString("x2") + "\x03", frame);
            }
            finally
            {
                ComPBXSocketServer.GetInstance().Stop();
            }
        }
    

        [Fact]
        public void TheOptionsPageStoresTheSerialSettingsAndReadDataFormShowsTheLine()
        {
            StartLine("Alcatel", TestEnv.FreePort(), false);
            // Controls are found by index, so this depends on the page's control order: 1 is used
            // as the phone type box and 9 as the data bits box.
            using (ComPhoneSettingControl page = new ComPhoneSettingControl())
            {
                ((ComboBox)page.Controls[1]).Text = "WinJfs";
                ((TextBox)page.Controls[9]).Text = "7";
                page.SaveChange();
            }
            ComPhoneSetting stored = ClientSettingManager.GetInstance().LoadSetting().ComPhoneSetting;
            Assert.Equal("WinJfs", stored.PhoneTypeName);
            Assert.Equal(7, stored.DataBits);
            // The port name stored by StartLine survives the save.
            Assert.EndsWith("ttyPMS", stored.PortName);

            using (ReadDataForm form = new ReadDataForm())
            {
                form.Show();
                WriteLines("MZ line from the PBX");
                TextBox data = (TextBox)form.Controls[0];
                // Pumps the form's messages for up to 5 s so text read from the line can show in
                // the box.
                for (int i = 0; i < 50 && !data.Text.Contains("MZ line from the PBX"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.Contains("MZ line from the PBX", data.Text);
                form.Close();
            }
        }
    }
}
