/*
 * Reads daily binary call-record files from the configured data directory, prices each call from
 * its type and duration, and passes each bill to the bill manager set through SetPhoneBillManager,
 * which must be set before StartMonitor reads any record. StartMonitor walks each day from the
 * stored last date to today, reads that day's file and the previous day's, and moves the stored
 * date forward only past days whose reads finished. Four instance fields remember the last file
 * read per slot so an unchanged file is not billed twice while this object lives. The room methods
 * write fixed-layout records into two files in the record directory, converting packed structs to
 * and from bytes through marshalling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using log4net;

namespace PMS.Client.Phone.Huawei
{
    public class HuaweiPhone : IPhone
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(HuaweiPhone));

        /// <summary>
        /// Loaded once in the constructor; supplies LastDate, DataFileDir and RecordFileDir, and is
        /// written back by StartMonitor after each finished day.
        /// </summary>
        private HuaweiSetting setting;

        private IPhoneBillManager phoneBillManager;

        private int delayMinute;

        private List<string> freePhoneList = PhoneRateConfigManager.GetFreePhoneList();

        /// <summary>
        /// Rates are read once when the object is built, keyed by RateType cast to int (City 1,
        /// Country 2, Abroad 3); later config changes are not seen by this instance.
        /// </summary>
        private PhoneRate cityRate = PhoneRateConfigManager.GetPhoneRate((int)RateType.City);

        private PhoneRate countryRate = PhoneRateConfigManager.GetPhoneRate((int)RateType.Country);

        private PhoneRate abroadRate = PhoneRateConfigManager.GetPhoneRate((int)RateType.Abroad);

        public HuaweiPhone()
        {
            setting = HuaweiSettingManager.GetInstance().LoadSetting();
        }

        public void SetPhoneBillManager(IPhoneBillManager phoneBillManager)
        {
            this.phoneBillManager = phoneBillManager;
        }

        public void SetDelayMinute(int delayMinute)
        {
            this.delayMinute = delayMinute;
        }

        public void StartMonitor()
        {
            // LoadSetting gives null until a setting is stored; there is nothing to read before.
            if (setting == null)
            {
                return;
            }
            DateTime startDate = setting.LastDate;
            DateTime currDate = DateTime.Now;
            // Dates run inclusive on the date part only. With LastDate two days ago, the loop
            // handles that day, yesterday and today, each pass also reading the day before it.
            for (DateTime date = startDate.Date; date <= currDate.Date; date = date.AddDays(1.0))
            {
                bool monitorFinish = HandleNewPhoneBill(date);
                if (monitorFinish)
                {
                    // Storing the loop date rather than the current time means the next run starts
                    // on this same day again, so today's file, which can still grow, is read
                    // again.
                    setting.LastDate = date;
                    HuaweiSettingManager.GetInstance().StoreSetting(setting);
                }
            }
        }

        /// <summary>
        /// Slot 1 belongs to the previous-day read and slot 2 to the same-day read. They start at
        /// the default DateTime, so the first read of any file always goes ahead; they are not
        /// stored, so a new instance reads everything again.
        /// </summary>
        DateTime lastFileWriteTime1;
        DateTime lastFileWriteTime2;
        DateTime lastDate1;
        DateTime lastDate2;
        private bool HandleNewPhoneBill(DateTime date)
        {
            // Both reads run before the result is tested, so the same-day file is still billed
            // when the previous-day file fails. The day counts as finished only when both return
            // true.
            bool monitorFinish1 = HandleNewPhoneBill(date.AddDays(-1.0), true);
            bool monitorFinish2 = HandleNewPhoneBill(date, false);
            if (monitorFinish1)
            {
                return monitorFinish2;
            }
            return false;
        }

        private bool HandleNewPhoneBill(DateTime date, bool isYesterday)
        {
            bool monitorFinish = true;
            // The file name is the day formatted as yyyyMMdd plus .bil, joined to DataFileDir with
            // a backslash.
            string fileName = date.ToString("yyyyMMdd") + ".bil";
            string absoluteFileName = setting.DataFileDir + "\\" + fileName;
            FileInfo fileInfo = new FileInfo(absoluteFileName);
            if (!fileInfo.Exists)
            {
                // A missing file counts as finished, so days without a file don't keep the stored
                // date from moving forward.
                return true;
            }
            if (isYesterday)
            {
                // The file is skipped only when both its write time and its date match the last
                // successful read for the same slot. Yesterday and today keep separate slots, so
                // they don't reset each other's state.
                if (fileInfo.LastWriteTime == lastFileWriteTime1 && date == lastDate1)
                {
                    return true;
                }
            }
            else
            {
                if (fileInfo.LastWriteTime == lastFileWriteTime2 && date == lastDate2)
                {
                    return true;
                }
            }
            FileStream fileStream = null;
            BinaryReader fileBinaryReader = null;
            try
            {
                fileStream = File.OpenRead(absoluteFileName);
                fileBinaryReader = new BinaryReader(fileStream);
                byte[] buffer = new byte[118];
                // Records are a fixed 118 bytes. The loop ends on the first short read, so a
                // trailing partial record is dropped and is only seen if the file's write time
                // later changes.
                while (fileBinaryReader.Read(buffer, 0, buffer.Length) == buffer.Length)
                {
                    DateTime callDateTime = GetCallDateTime(buffer);
                    // Bytes 20 and 21 form a little-endian 16-bit duration: 0x2C in byte 20 and
                    // 0x01 in byte 21 give 256 + 44 = 300, in the units the rate times are
                    // measured in.
                    int callTimeSpan = GetCallTimeSpan(buffer);
                    // The caller number is packed in bytes 26 to 33 and the called number in bytes
                    // 38 to 59; byte 37, between them, holds the call type.
                    string callNumber = GetCallOrCalledNumber(buffer, 26, 8);
                    string calledNumber = GetCallOrCalledNumber(buffer, 38, 22);
                    // Calls to free numbers produce no bill at all.
                    if (FreePhoneManager.IsFreePhone(calledNumber))
                    {
                        continue;
                    }
                    int callType = buffer[37];
                    // A call the exchange marks as local (type 0) but whose number starts with 0
                    // is billed as national (type 2).
                    if(callType == 0 && calledNumber.StartsWith("0"))
                    {
                        callType = 2;
                    }
                    string callTypeName = GetCallTypeName(callType);
                    double money = GetMoney(callType, callTimeSpan);
                    PhoneBillInfo phoneBill = new PhoneBillInfo();
                    phoneBill.CallDateTime = callDateTime;
                    phoneBill.CallNumber = callNumber;
                    phoneBill.CalledNumber = calledNumber;
                    phoneBill.CallTimeSpan = callTimeSpan;
                    phoneBill.CallTypeName = callTypeName;
                    phoneBill.Money = money;
                    phoneBillManager.CreatePhoneBill(phoneBill);
                }
                // Slots are updated only after every record was read without an exception, so a
                // failed read leaves the file eligible to be read again.
                if (isYesterday)
                {
                    lastFileWriteTime1 = fileInfo.LastWriteTime;
                    lastDate1 = date;
                }
                else
                {
                    lastFileWriteTime2 = fileInfo.LastWriteTime;
                    lastDate2 = date;
                }
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
                // The day is not done, so the whole file is read again on the next pass.
                monitorFinish = false;
            }
            finally
            {
                if (fileBinaryReader != null)
                {
                    fileBinaryReader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return monitorFinish;
        }

        /// <summary>
        /// Bytes 8 to 13 hold two-digit year, month, day, hour, minute and second as plain binary
        /// values; each is padded to two characters, so a value of 9 becomes "09".
        /// </summary>
        private DateTime GetCallDateTime(byte[] data)
        {
            string timeString = "";
            timeString += PrefixZero(data[8]);
            timeString += "-";
            timeString += PrefixZero(data[9]);
            timeString += "-";
            timeString += PrefixZero(data[10]);
            timeString += " ";
            timeString += PrefixZero(data[11]);
            timeString += ":";
            timeString += PrefixZero(data[12]);
            timeString += ":";
            timeString += PrefixZero(data[13]);
            // On a parse failure the default DateTime is returned and the bill is still created
            // with it.
            DateTime result = new DateTime();
            try
            {
                // The null provider means the current culture, which also decides the century for
                // the two-digit year; a byte of 100 or more gives three characters and fails the
                // parse.
                result = DateTime.ParseExact(timeString, "yy-MM-dd HH:mm:ss", null); ;
            }
            catch (Exception ex)
            {
                logger.Error("日期转换错误", ex);
            }
            return result;
        }

        private int GetCallTimeSpan(byte[] data)
        {
            return (data[21] << 8) + data[20];
        }

        /// <summary>
        /// Numbers are packed two digits per byte, high nibble first, and end at the first 0xF
        /// nibble. Bytes 0x13 0x8F give "138". Without an end marker all length bytes are read, and
        /// nibbles 0xA to 0xE are appended as "10" to "14".
        /// </summary>
        private string GetCallOrCalledNumber(byte[] data, int index, int length)
        {
            string result = "";
            for (int i = index; i < index + length; i++)
            {
                byte value = data[i];
                byte value1 = (byte)(value >> 4);
                byte value2 = (byte)(value & 0x0f);
                if (value1 == 0x0f)
                {
                    break;
                }
                result += value1;
                if (value2 == 0x0f)
                {
                    break;
                }
                result += value2;
            }
            return result;
        }

        private string PrefixZero(byte value)
        {
            if (value < 10)
            {
                return "0" + value;
            }
            return "" + value;
        }

        /// <summary>
        /// Type 1 and every code other than 0, 2 and 3 fall into the catch-all name.
        /// </summary>
        private string GetCallTypeName(int callType)
        {
            string result = "";
            switch (callType)
            {
                case 0:
                    result = "本地市话";
                    break;
                case 2:
                    result = "国内长途";
                    break;
                case 3:
                    result = "国际长途";
                    break;
                default:
                    result = "其它";
                    break;
            }
            return result;
        }

        /// <summary>
        /// An exact match is free; otherwise the first prefix tried is four characters, so any free
        /// number sharing its first four characters with the called number matches, e.g. free
        /// "4008" and called "40081234". Longer prefixes can only be reached after the
        /// four-character one differs, so they never match. Numbers shorter than four characters
        /// match only exactly.
        /// </summary>
        private bool IsFreePhone(string calledNumber)
        {
            if (freePhoneList.Contains(calledNumber))
            {
                return true;
            }
            foreach (string freePhone in freePhoneList)
            {
                for (int i = 4; i <= 20; i++)
                {
                    if (freePhone.Length < i || calledNumber.Length < i)
                    {
                        break;
                    }
                    if (freePhone.Substring(0, i) == calledNumber.Substring(0, i))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Type 0 always charges FirstRate, even for a zero duration, then bills time past
        /// FirstTime in whole units rounded up. With FirstRate 0.2, FirstTime 180, UnitTime 60,
        /// UnitRate 0.1 and 250 units, the 70 left need 2 units, giving 0.4.
        /// </summary>
        private double GetMoney(int callType, int callTimeSpan)
        {
            double money = 0;
            int unit = 0;
            switch (callType)
            {
                case 0:
                    money = cityRate.FirstRate;
                    if (callTimeSpan > cityRate.FirstTime)
                    {
                        int remainTimeSpan = callTimeSpan - cityRate.FirstTime;
                        if (cityRate.UnitTime != 0)
                        {
                            unit = remainTimeSpan / cityRate.UnitTime;
                            if (remainTimeSpan % cityRate.UnitTime != 0)
                            {
                                unit++;
                            }
                            money += unit * cityRate.UnitRate;
                        }
                    }
                    break;
                case 2:
                    // Types 2 and 3 have no opening period: the whole duration is billed in units
                    // rounded up, so 61 with UnitTime 60 is 2 units. A UnitTime of 0 skips the
                    // division and leaves the charge at 0; unknown types also cost 0.
                    if (countryRate.UnitTime != 0)
                    {
                        unit = callTimeSpan / countryRate.UnitTime;
                        if (callTimeSpan % countryRate.UnitTime != 0)
                        {
                            unit++;
                        }
                        money = unit * countryRate.UnitRate;
                    }
                    break;
                case 3:
                    if (abroadRate.UnitTime != 0)
                    {
                        unit = callTimeSpan / abroadRate.UnitTime;
                        if (callTimeSpan % abroadRate.UnitTime != 0)
                        {
                            unit++;
                        }
                        money = unit * abroadRate.UnitRate;
                    }
                    break;
            }
            return money;
        }

        /// <summary>
        /// Appends a 14-byte wake-up record to JIAOXING.LIB; an earlier record for the same phone
        /// is left in place. A null short number writes nothing.
        /// </summary>
        public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
        {
            phoneNo = GetShortPhoneNo(phoneNo);
            if (phoneNo == null)
            {
                return;
            }
            logger.Info("phoneNo=" + phoneNo + "; alarmTime=" + alarmTime.ToString("HH:mm"));
            string fileName = setting.RecordFileDir + "\\JIAOXING.LIB";
            FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
            try
            {
                Wakeup wakeup = new Wakeup();
                char[] phoneNoChars = phoneNo.ToCharArray();
                // Each character becomes one byte and unused bytes stay 0, filling the fixed
                // 8-byte field.
                wakeup.PhoneNo = new byte[8];
                for (int i = 0; i < phoneNoChars.Length; i++)
                {
                    wakeup.PhoneNo[i] = (byte)phoneNoChars[i];
                }
                wakeup.Language = 0;
                // HH:mm always yields exactly five characters, matching the fixed Time field.
                char[] timeChars = alarmTime.ToString("HH:mm").ToCharArray();
                wakeup.Time = new byte[5];
                for (int i = 0; i < 5; i++)
                {
                    wakeup.Time[i] = (byte)timeChars[i];
                }
                // OpenOrCreate with write access starts at position 0, so the seek to the end is
                // what makes this an append.
                fileStream.Seek(0, SeekOrigin.End);
                byte[] buffer = RawSerialize(wakeup, typeof(Wakeup));
                fileStream.Write(buffer, 0, buffer.Length);
                fileStream.Close();
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

        }

        /// <summary>
        /// Class 0 to 3 is mapped to 1, 2, 4 and 5; any other value is written unchanged. DHQX.LIB
        /// is scanned for the phone and its record is rewritten in place, or a new record is
        /// appended.
        /// </summary>
        public void SetRoomPhoneClass(string phoneNo, int phoneClass)
        {
            phoneNo = GetShortPhoneNo(phoneNo);
            if (phoneNo == null || phoneNo.Trim().Length == 0)
            {
                return;
            }
            switch (phoneClass)
            {
                case 0:
                    phoneClass = 1;
                    break;
                case 1:
                    phoneClass = 2;
                    break;
                case 2:
                    phoneClass = 4;
                    break;
                case 3:
                    phoneClass = 5;
                    break;
            }
            string fileName = setting.RecordFileDir + "\\DHQX.LIB";
            FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            try
            {
                int size = Marshal.SizeOf(typeof(RoomCall));
                byte[] recordBuffer = new byte[size];
                bool exist = false;
                // Records are read one RoomCall size at a time and the stored number is rebuilt by
                // skipping zero bytes, so it compares equal to the trimmed short number.
                while (fileStream.Read(recordBuffer, 0, size) != 0)
                {
                    RoomCall roomCall = (RoomCall)RawDeserialize(recordBuffer, typeof(RoomCall));
                    string currPhoneNo = "";
                    for (int i = 0; i < 8; i++)
                    {
                        char char1 = (char)roomCall.PhoneNo[i];
                        if (char1 != 0)
                        {
                            currPhoneNo += char1;
                        }
                    }
                    if (currPhoneNo == phoneNo)
                    {
                        exist = true;
                        // An existing record gets InClass 1 while a new one gets InClass 5; OkMark
                        // is reset to 0 in both cases.
                        roomCall.InClass = 1;
                        roomCall.OutClass = (byte)phoneClass;
                        roomCall.OkMark = 0;
                        byte[] buffer = RawSerialize(roomCall, typeof(RoomCall));
                        // The read has moved past the matching record, so stepping back one record
                        // size makes the write overwrite it rather than the next one.
                        fileStream.Seek(-size, SeekOrigin.Current);
                        fileStream.Write(buffer, 0, buffer.Length);
                        fileStream.Close();
                        break;
                    }
                }
                if (!exist)
                {
                    RoomCall roomCall = new RoomCall();
                    char[] phoneNoChars = phoneNo.ToCharArray();
                    roomCall.PhoneNo = new byte[8];
                    for (int i = 0; i < phoneNoChars.Length; i++)
                    {
                        roomCall.PhoneNo[i] = (byte)phoneNoChars[i];
                    }
                    roomCall.InClass = 5;
                    roomCall.OutClass = (byte)phoneClass;
                    roomCall.OkMark = 0;
                    byte[] buffer = RawSerialize(roomCall, typeof(RoomCall));
                    fileStream.Seek(0, SeekOrigin.End);
                    fileStream.Write(buffer, 0, buffer.Length);
                    fileStream.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        private string GetShortPhoneNo(string phoneNo)
        {
            return PhoneRateConfigManager.GetShortPhoneNo(phoneNo);
        }


        /// <summary>
        /// The struct is marshalled into unmanaged memory and copied out, so the bytes follow its
        /// packed sequential layout with array fields at their fixed sizes.
        /// </summary>
        public static byte[] RawSerialize(object obj, Type anytype)
        {
            int rawsize = Marshal.SizeOf(obj);
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.StructureToPtr(obj, buffer, false);
            byte[] rawdatas = new byte[rawsize];
            Marshal.Copy(buffer, rawdatas, 0, rawsize);
            Marshal.FreeHGlobal(buffer);
            return rawdatas;
        }

        public static object RawDeserialize(byte[] rawdatas, Type anytype)
        {
            int rawsize = Marshal.SizeOf(anytype);
            // Returns null rather than reading past the end when the buffer is shorter than the
            // struct.
            if (rawsize > rawdatas.Length)
                return null;
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, anytype);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }
    }

    /// <summary>
    /// With Pack 1 the layout is 8 number bytes, then InClass, OutClass and OkMark, 11 bytes per
    /// record in DHQX.LIB.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RoomCall
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] PhoneNo;
        public byte InClass;
        public byte OutClass;
        public byte OkMark;
    }

    /// <summary>
    /// With Pack 1 a record is 8 number bytes, one language byte and 5 time characters, 14 bytes in
    /// all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct Wakeup
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] PhoneNo;
        public byte Language;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] Time;
    }

    /// <summary>
    /// These values key the rate config and differ from the call-type codes 0, 2 and 3 read from
    /// the bill file.
    /// </summary>
    public enum RateType
    {
        City = 1, Country, Abroad
    }
}
