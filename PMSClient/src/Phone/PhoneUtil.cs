/*
 * Turns the text fields of a raw call bill into typed values and drains text bill files. Each
 * parse method catches its own exception, logs it and returns a default (DateTime.MinValue or 0),
 * so callers see no failure and must treat those defaults as unparsed; GetPhoneNo and
 * ReadLinesAndEmpty do not catch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using log4net;

namespace PMS.Client.Phone
{
    /// <summary>
    /// 话单字段转换工具
    /// </summary>
    public static class PhoneUtil
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PhoneUtil));

        //话单时间格式
        private static readonly string[] dateTimeFormats = { "yyyy-M-d H:mm:ss", "yyyy/M/d H:mm:ss", "yyyyMMddHHmmss", "yyyyMMdd HHmmss" };

        /// <summary>
        /// 返回通话时间, 日期与时间分开给出, 如 "2024-01-05", "10:20:30"
        /// </summary>
        public static DateTime GetCallDateTime(string date, string time)
        {
            // Both parts are trimmed and joined by one space, the separator the spaced formats
            // expect.
            return GetCallDateTime(date.Trim() + " " + time.Trim());
        }

        /// <summary>
        /// 返回通话时间, 如 "2024-01-05 10:20:30" 或 "20240105102030"; 无法解析时返回DateTime.MinValue
        /// </summary>
        public static DateTime GetCallDateTime(string callDateTimeStr)
        {
            DateTime callDateTime = default(DateTime);
            try
            {
                // ParseExact tries each listed format in turn with the invariant culture; the M, d
                // and H patterns take one or two digits.
                callDateTime = DateTime.ParseExact(callDateTimeStr.Trim(), dateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return callDateTime;
        }

        /// <summary>
        /// 返回通话时长(秒), 格式 HHmmss, DDHHmmss 或 HH:mm:ss; 无法解析时返回0
        /// </summary>
        public static int GetCallTimeSpan(string callTimeSpanStr)
        {
            int callTimeSpan = 0;
            try
            {
                // Colons are dropped and the rest is left-padded to eight digits as DDHHmmss.
                // Example: 1:02:03 becomes 00010203, so 1 hour, 2 minutes, 3 seconds gives 3723;
                // 01020304 gives 1 day, 2 hours, 3 minutes, 4 seconds, so 93784. Only the first
                // eight characters are read.
                string str = callTimeSpanStr.Trim().Replace(":", "").PadLeft(8, '0');
                int day = int.Parse(str.Substring(0, 2));
                int hour = int.Parse(str.Substring(2, 2));
                int minute = int.Parse(str.Substring(4, 2));
                int second = int.Parse(str.Substring(6, 2));
                callTimeSpan = ((day * 24 + hour) * 60 + minute) * 60 + second;
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return callTimeSpan;
        }

        /// <summary>
        /// 返回话费(元); 无法解析时返回0
        /// </summary>
        public static double GetMoney(string moneyStr)
        {
            double money = 0;
            try
            {
                // The invariant culture makes the dot the decimal separator whatever the system
                // locale.
                money = double.Parse(moneyStr.Trim(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                logger.Error("", ex);
            }
            return money;
        }

        /// <summary>
        /// 返回电话号码: 去掉号码后面的填充字符, 只取开头的数字
        /// </summary>
        public static string GetPhoneNo(string phoneNoStr)
        {
            int length = 0;
            // Stops at the first non-digit: 8001 followed by padding gives 8001, and text starting
            // with a non-digit gives an empty string.
            while (length < phoneNoStr.Length && char.IsDigit(phoneNoStr[length]))
            {
                length++;
            }
            return phoneNoStr.Substring(0, length);
        }

        /// <summary>
        /// 读出文本话单文件的全部行(系统ANSI编码)并清空该文件. 读与清空用同一个不许写入的句柄,
        /// 两者之间不会有新行写入; 文件清空后才返回读到的行, 清空失败则抛出异常, 不返回任何行
        /// </summary>
        public static string[] ReadLinesAndEmpty(string path)
        {
            // FileShare.Read lets other processes read but not write while this handle is open.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                List<string> read = new List<string>();
                StreamReader reader = new StreamReader(stream, Encoding.Default);
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    read.Add(line);
                }
                // An empty file is left as it is rather than truncated.
                if (read.Count > 0)
                {
                    stream.SetLength(0);
                }
                return read.ToArray();
            }
        }
    }
}
