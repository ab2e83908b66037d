/*
 * Turns call-record files into phone bills. StartMonitor walks each day from the stored last date
 * to today and hands both the previous day's file and that day's file to HandleNewPhoneBillTxt.
 * That method splits each record on '|', prices it through GetPhoneRate and GetMoney, and passes
 * the bill to the injected bill manager. Lines that fail are written back to the file.
 * SetPhoneBillManager must be called before records are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PMS.Client;
using PMS.Client.Phone;
using log4net;

namespace PMS.Client.Phone.Ipc
{
	public class IpcPhone : IPhone
	{
		/// <summary>
		/// Loaded once when the type is first used and shared by every instance; GetPhoneRate reads
		/// it.
		/// </summary>
		private static List<PhoneRate> phoneRateList = PhoneRateConfigManager.GetPhoneRateList();
		private List<string> freePhoneList = PhoneRateConfigManager.GetFreePhoneList();
		private static readonly ILog logger = LogManager.GetLogger(typeof(IpcPhone));

		private IpcSetting setting;
		private IPhoneBillManager phoneBillManager;
		private int delayMinute;
		private DateTime lastFileWriteTime1;
		private DateTime lastFileWriteTime2;
		private DateTime lastDate1;
		private DateTime lastDate2;

		public IpcPhone()
		{
			setting = IpcSettingManager.GetInstance().LoadSetting();
		}

		// IPhone members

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
			DateTime lastDate = setting.LastDate;
			DateTime now = DateTime.Now;
			// LastDate moves forward only when both calls return true. Each call needs its file to
			// exist and to have changed since that slot last handled it.
			for (DateTime date = lastDate.Date; date <= now.Date; date = date.AddDays(1))
			{
				bool succ1 = HandleNewPhoneBillTxt(date.AddDays(-1), true);
				bool succ2 = HandleNewPhoneBillTxt(date, false);

				if (succ1 && succ2)
				{
					setting.LastDate = date;
					IpcSettingManager.GetInstance().StoreSetting(setting);
				}
			}
		}

		private bool HandleNewPhoneBillTxt(DateTime date, bool isYesterday)
		{
			// The name is the date as eight digits, year then month then day, followed by
			// "_0.acr".
			string fileNameTemplate = date.ToString("yyyyMMdd") + "_{0}.acr";
			string fileName = setting.DataFileDir + @"\" + String.Format(fileNameTemplate, 0);

			FileInfo fi = new FileInfo(fileName);
			if (!fi.Exists) return false;

			// The previous-day file and the same-day file are tracked in separate slots. A file
			// whose write time and date match its slot's last values is skipped and reported as
			// false.
			if (isYesterday)
			{
				if (fi.LastWriteTime == this.lastFileWriteTime1 && date == this.lastDate1) return false;
				this.lastFileWriteTime1 = fi.LastWriteTime;
				this.lastDate1 = date;
			}
			else
			{
				if (fi.LastWriteTime == this.lastFileWriteTime2 && date == this.lastDate2) return false;
				this.lastFileWriteTime2 = fi.LastWriteTime;
				this.lastDate2 = date;
			}

			bool succ = true;
			string[] lines = null;

			try
			{
				// Read and emptied through one handle; a failed emptying keeps none of the lines.
				lines = PhoneUtil.ReadLinesAndEmpty(fileName);
				if (lines != null && lines.Length > 0)
				{
					for (int i = 0; i < lines.Length; i++)
					{
						try
						{
							char[] spl = new char[] { '|' };
							// Fields used: 5 is the called number, 7 the call time, 9 the
							// duration, 16 the calling extension and 20 the call type.
							string[] fs = lines[i].Split(spl);
							// 在线当前分机号码	呼入电话前4~20位（不含分机号）
							string callNumber = fs[16].Trim();
							// 拨打的号码
							string calledNumber = fs[5].Trim();

							// Free numbers make no bill but are still marked as handled below.
							if (!FreePhoneManager.IsFreePhone(calledNumber))
							{
								// 生成话费
								PhoneBillInfo phoneBill = new PhoneBillInfo();
								phoneBill.CallNumber = callNumber;
								phoneBill.CalledNumber = calledNumber;
								phoneBill.CallDateTime = GetCallDateTime(fs[7].Trim());
								phoneBill.CallTimeSpan = int.Parse(fs[9].Trim());
								phoneBill.Money = GetMoney(GetPhoneRate(phoneBill.CalledNumber), phoneBill.CallTimeSpan);
								phoneBill.CallTypeName = GetCallTypeName(fs[20].Trim());

								phoneBillManager.CreatePhoneBill(phoneBill);
							}

							// Only lines that reach this point are dropped from the file. A bad
							// index, a failed parse or a number with no rate throws first, so that
							// line is kept.
							lines[i] = "Succ";
						}
						catch (Exception)
						{
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.Error("", ex);
				succ = false;
			}
			finally
			{
				// Unhandled lines are appended back to the emptied file, so they are read again on
				// the next pass.
				string errLines = null;
				if (lines != null)
				{
					foreach (string line in lines)
					{
						if (line != "Succ")
						{
							errLines += line + Environment.NewLine;
						}
					}
				}
				if (errLines != null)
				{
					File.AppendAllText(fileName, errLines, Encoding.Default);
				}
			}

			return succ;
		}

		static public DateTime GetCallDateTime(string callDateTime)
		{
			// An unparsable time is logged, and the call keeps DateTime's default value.
			DateTime dt = default(DateTime);

			try
			{
				dt = DateTime.ParseExact(callDateTime, "yyyyMMddHHmmss", null);
			}
			catch (Exception ex)
			{
				logger.Error("", ex);
			}

			return dt;
		}

		private string GetCallTypeName(string callType)
		{
			switch (callType)
			{
				case "0":
					return "市话";
				case "1":
					return "国内长途";
				case "2":
					return "国际长途";
				default:
					return "其它";
			}
		}

		private PhoneRate GetPhoneRate(string calledNumber)
		{
			// Longest-prefix match: the whole number is tried first, then one character shorter
			// each time. An empty number or no match returns null.
			for (int i = calledNumber.Length; i >= 1; i--)
			{
				string header = calledNumber.Substring(0, i);
				foreach (PhoneRate phoneRate in phoneRateList)
				{
					if (phoneRate.Header == header)
					{
						return phoneRate;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Example: FirstRate 0.2, FirstTime 180, UnitTime 60, UnitRate 0.1 and a 250 duration.
		/// That leaves 70 extra, which rounds up to 2 units, giving 0.2 + 0.2 = 0.4. The discount
		/// is applied next, then the surcharge, so the surcharge is never discounted.
		/// </summary>
		private double GetMoney(PhoneRate rate, int callTimeSpan)
		{
			double money = 0;
			int unitTimes = 0;

			money = rate.FirstRate;

			if (callTimeSpan > rate.FirstTime)
			{
				int surplusTime = callTimeSpan - rate.FirstTime;
				if (rate.UnitTime != 0)
				{
					unitTimes = surplusTime / rate.UnitTime;
					if (surplusTime % rate.UnitTime != 0)
					{
						unitTimes++;
					}
					money += unitTimes * rate.UnitRate;
				}
			}

			if (rate.Discount != 0)
			{
				money *= rate.Discount;
			}
			if (rate.Surcharge != 0)
			{
				money += rate.Surcharge;
			}

			return money;
		}

		public void SetRoomAlarmTime(string phoneNo, DateTime alarmTime)
		{
		}

		public void SetRoomPhoneClass(string phoneNo, int phoneClass)
		{
		}
	}

	/// <summary>
	/// Numbering starts at 1, so no member has the value 0.
	/// </summary>
	public enum RateType
	{
		/// <summary>
		/// 市话
		/// </summary>
		City = 1,
		/// <summary>
		/// 国内长途
		/// </summary>
		Country = 2,
		/// <summary>
		/// 国际长途
		/// </summary>
		Abroad = 3,
	}
}
