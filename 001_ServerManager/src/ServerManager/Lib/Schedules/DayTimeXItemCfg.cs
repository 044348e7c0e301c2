/*
 * Describes one weekly recurring exclusion period as a begin and an end, each given by a day of
 * week, an hour and a minute. It can test whether a moment falls inside the period and measure its
 * length in ticks. BeginDateTime and EndDateTime anchor the fields to the current
 * Sunday-to-Saturday week, and Contains and IsMatch compare moments against that week and the week
 * after it. The fields are stored as a version byte followed by six bytes, and the setters and
 * SerializeOut maintain the inherited isDirty and isNew flags. Equals and GetHashCode compare by
 * value.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;
using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Schedules
{
	[Serializable]
	public class DayTimeXItemCfg : BaseCfg
	{
		#region private vars
		// constants
		private String DATE_TIME_FORMAT = "dddd @ h:mm tt";
		/// <summary>
		/// Version byte that leads the serialized form; the BinaryReader constructor rejects any
		/// other value.
		/// </summary>
		private const byte VERSION_1 = 1;

		// member vars
		private DayOfWeek beginDay;
		/// <summary>
		/// Hours are expected in 0–23 and minutes in 0–59, because BeginDateTime and EndDateTime
		/// pass them to the DateTime constructor, which throws outside those ranges.
		/// </summary>
		private byte beginHour;
		private byte beginMinute;
		private DayOfWeek endDay;
		private byte endHour;
		private byte endMinute;
		#endregion

		#region constructors
		/// <summary>
		/// Defaults to midnight Sunday through midnight Monday, which IsDayExclusion treats as
		/// excluding all of Sunday.
		/// </summary>
		public DayTimeXItemCfg()
		{
			SetDateTimeFormat();
			beginDay = System.DayOfWeek.Sunday;
			endDay = System.DayOfWeek.Monday;
			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Reads the layout written by SerializeOut: the version byte, then begin day, hour and
		/// minute, then end day, hour and minute, one byte each; any version other than 1 throws.
		/// </summary>
		public DayTimeXItemCfg(BinaryReader br)
		{
			SetDateTimeFormat();
			byte version = br.ReadByte();
			if (version != VERSION_1)
			{
				throw new Exception("DayTimeXItemCfg: Invalid version");
			}
			beginDay = (DayOfWeek)br.ReadByte();
			beginHour = br.ReadByte();
			beginMinute = br.ReadByte();
			endDay = (DayOfWeek)br.ReadByte();
			endHour = br.ReadByte();
			endMinute = br.ReadByte();
		}

		/// <summary>
		/// Copies the six fields and both flags, giving an object equal to cfg under Equals.
		/// </summary>
		public DayTimeXItemCfg(DayTimeXItemCfg cfg)
		{
			SetDateTimeFormat();
			beginDay = cfg.BeginDay;
			beginHour = cfg.BeginHour;
			beginMinute = cfg.BeginMinute;
			endDay = cfg.EndDay;
			endHour = cfg.EndHour;
			endMinute = cfg.EndMinute;
			isDirty = cfg.IsDirty;
			isNew = cfg.IsNew;
		}

		/// <summary>
		/// Chains to the default constructor, so the result is marked new and dirty, and then takes
		/// the legacy object's times.
		/// </summary>
		public DayTimeXItemCfg(SM.Schedule.DayTimeXItemCfg legacyCfg) : this()
		{
			beginDay = legacyCfg.BeginDay;
			beginHour = legacyCfg.BeginHour;
			beginMinute = legacyCfg.BeginMinute;
			endDay = legacyCfg.EndDay;
			endHour = legacyCfg.EndHour;
			endMinute = legacyCfg.EndMinute;
		}

		public DayTimeXItemCfg(DayOfWeek dayOfWeek)
		{
			SetDateTimeFormat();
			isNew = true;
			isDirty = true;
			ExcludeDay(dayOfWeek);
		}

		/// <summary>
		/// Keeps only the day of week, hour and minute of each DateTime; seconds and the calendar
		/// date are dropped.
		/// </summary>
		public DayTimeXItemCfg(DateTime beginDT, DateTime endDT)
		{
			SetDateTimeFormat();
			beginDay = beginDT.DayOfWeek;
			beginHour = (byte)beginDT.Hour;
			beginMinute = (byte)beginDT.Minute;
			endDay = endDT.DayOfWeek;
			endHour = (byte)endDT.Hour;
			endMinute = (byte)endDT.Minute;
		}

		/// <summary>
		/// Replaces the default format with the current thread culture's short time pattern at
		/// construction time, so BeginString and EndString show the full day name plus that
		/// culture's time.
		/// </summary>
		private void SetDateTimeFormat()
		{
			DateTimeFormatInfo dateFormatInfo = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			DATE_TIME_FORMAT = "dddd @ " + dateFormatInfo.ShortTimePattern;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Day for audits to begin
		/// </summary>
		public DayOfWeek BeginDay
		{
			get { return this.beginDay; }
			set 
			{
				if (this.beginDay != value)
				{
					this.beginDay = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Hour on day specified that audits begin
		/// </summary>
		public byte BeginHour
		{
			get { return this.beginHour; }
			set 
			{
				if (this.beginHour != value)
				{
					this.beginHour = value;
					isDirty = true;
				}
			}

		}

		/// <summary>
		/// Minute on day and hour specified when audits begin
		/// </summary>
		public byte BeginMinute
		{
			get { return this.beginMinute; }
			set 
			{
				if (this.beginMinute != value)
				{
					this.beginMinute = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Day to end audits (if audits are currently running they will stop)
		/// </summary>
		public DayOfWeek EndDay
		{
			get { return this.endDay; }
			set 
			{ 
				if (this.endDay != value)
				{
					this.endDay = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Hour on day specified to end audits
		/// </summary>
		public byte EndHour
		{
			get { return this.endHour; }
			set 
			{ 
				if (this.endHour != value)
				{
					this.endHour = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Minute on day and hour specified to end audits
		/// </summary>
		public byte EndMinute
		{
			get { return this.endMinute; }
			set
			{
				if (this.endMinute != value)
				{
					this.endMinute = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Get begin time in string format
		/// </summary>
		public String BeginString
		{
			get
			{
				return BeginDateTime.ToString(DATE_TIME_FORMAT);
			}
		}

		public DateTime BeginDateTime
		{
			get
			{
				DateTime today = DateTime.Now;
				// DayOfWeek counts from Sunday as 0, so subtracting it reaches this week's Sunday.
				// For example, on a Wednesday it goes back 3 days, and a beginDay of Friday (5) at
				// 22:30 then yields this week's Friday 22:30.
				today = today.AddDays(-(int)today.DayOfWeek);
				DateTime xdt = new DateTime(today.Year, today.Month, today.Day, beginHour, beginMinute, 0);
				return xdt.AddDays((int)beginDay);
			}
		}

		/// <summary>
		/// Get end time in string format
		/// </summary>
		public String EndString
		{
			get
			{
				return EndDateTime.ToString(DATE_TIME_FORMAT);
			}
		}

		public DateTime EndDateTime
		{
			get
			{
				DateTime today = DateTime.Now;
				today = today.AddDays(-(int)today.DayOfWeek);
				DateTime xdt = new DateTime(today.Year, today.Month, today.Day, endHour, endMinute, 0);
				return xdt.AddDays((int)endDay);
			}
		}

		public bool IsDayExclusion
		{
			get
			{
				// True only for midnight to the following midnight. Saturday to Sunday is tested
				// separately because Sunday is 0, which makes the difference -6.
				if (beginHour==0 && beginMinute==0 && endHour==0 && endMinute==0)
				{
					if ((int)endDay - (int)beginDay == 1)
					{
						return true;
					}
					else if (endDay == DayOfWeek.Sunday && beginDay == DayOfWeek.Saturday)
					{
						return true;
					}
				}
				return false;
			}
		}
		#endregion

		#region local public methods
		/// <summary>
		/// Returns true if the input DateTime falls within the exclusion period - always looking 1 week in the forward direction from the input date
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public bool Contains(DateTime dt)
		{
			// When begin precedes end, the moment is tested against this week's range and the same
			// range seven days later; a begin equal to end matches nothing.
			DateTime begin = BeginDateTime;
			DateTime end = EndDateTime;
			if (begin.Ticks <= end.Ticks)
			{
				if (dt.Ticks >= begin.Ticks && dt.Ticks < end.Ticks)
				{
					return true;
				}
				else
				{
					begin = begin.AddDays(7);
					end = end.AddDays(7);
					return dt.Ticks >= begin.Ticks && dt.Ticks < end.Ticks;
				}
			}
			else
			{
				// The period wraps past Saturday into Sunday, so its end falls earlier in the
				// anchored week than its begin. Any moment before that end returns true; otherwise
				// the moment must lie between begin and the end moved a week later.
				if (dt.Ticks < end.Ticks)
				{
					return true;
				}
				else
				{
					end = end.AddDays(7);
					return dt.Ticks >= begin.Ticks && dt.Ticks < end.Ticks;
				}
			}
		}

		/// <summary>
		/// Determine if input DateTime is a match, no matter what week the input DateTime falls within
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public bool IsMatch(DateTime dt)
		{
			DateTime now = DateTime.Now;
			TimeSpan diff = new TimeSpan(now.Ticks - dt.Ticks);
			// Shifts dt by whole weeks so it lands after now and at most seven days later, inside
			// the two weeks Contains checks. For example, a dt 10 days ago gives 1 + floor(10/7) =
			// 2 weeks and moves 4 days past now, while a dt 3 days ahead gives 1 + floor(-3/7) = 0
			// and stays put.
			int weeks = 1 + (int)Math.Floor(diff.TotalDays / 7);
			dt = dt.AddDays(7 * weeks);
			return Contains(dt);
		}

		public void ExcludeDay(DayOfWeek dayOfWeek)
		{
			beginDay = dayOfWeek;
			beginHour = 0;
			beginMinute = 0;
			// Sunday is 0, so Saturday's end wraps to Sunday instead of 7.
			endDay = dayOfWeek == DayOfWeek.Saturday ? 0 : (DayOfWeek)((int)dayOfWeek + 1);
			endHour = 0;
			endMinute = 0;
		}

		public override void ValidateConfiguration()
		{
			// Only an identical begin and end is rejected; Contains would match nothing for such a
			// period.
			if (beginDay == endDay && beginHour == endHour && beginMinute == endMinute)
			{
				throw new Exception("The beginning and end day and times are identical.");
			}
		}

		/// <summary>
		/// Writes seven bytes in the order the BinaryReader constructor reads them, then clears
		/// isNew and isDirty.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write((byte)beginDay);
			bw.Write(beginHour);
			bw.Write(beginMinute);
			bw.Write((byte)endDay);
			bw.Write(endHour);
			bw.Write(endMinute);
			isNew = false;
			isDirty = false;
		}

		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;

			DayTimeXItemCfg ti = obj as DayTimeXItemCfg;
			if (ti == null)
				return false;

			if (beginDay != ti.BeginDay)
				return false;

			if (beginHour != ti.BeginHour)
				return false;

			if (beginMinute != ti.BeginMinute)
				return false;

			if (endDay != ti.EndDay)
				return false;

			if (endHour != ti.EndHour)
				return false;

			if (endMinute != ti.EndMinute)
				return false;

			return true;
		}

		/// <summary>
		/// XORs the same six fields that Equals compares, so equal periods hash alike, which
		/// Distinct in the list control depends on.
		/// </summary>
		public override int GetHashCode()
		{
			return ((int)beginDay).GetHashCode() ^
				((int)beginHour).GetHashCode() ^ 
				((int)beginMinute).GetHashCode() ^ 
				((int)endDay).GetHashCode() ^ 
				((int)endHour).GetHashCode() ^ 
				((int)endMinute).GetHashCode();
		}

		public override String ToString()
		{
			return IsDayExclusion ? beginDay.ToString() : String.Format("{0} - {1}", BeginString, EndString);
		}
		#endregion

		#region private helpers
		/// <summary>
		/// Length of the period in ticks; 24L * 3600 * 10000000 and 864000000000 both equal one
		/// day. A same-day period whose end is not later wraps through the week: Monday 22:00 to
		/// Monday 06:00 gives 2 h + 6 days + 6 h, and equal times give 7 days.
		/// </summary>
		public long ExclusionTicks
		{
			get
			{
				if (beginDay == endDay)
				{
					if ((beginHour < endHour) || ((beginHour == endHour) && (beginMinute < endMinute)))
					{
						// same day
						return EndTS.Ticks - BeginTS.Ticks;
					}
					else
					{
						// equivalent of 1 week minus one day plus up to a whole day
						return (24L * 3600 * 10000000) - BeginTS.Ticks + (6L * 24 * 3600 * 10000000) + EndTS.Ticks;
					}
				}
				else
				{
					// Adds the rest of the begin day, the whole days between, and the end day's
					// part. Friday 20:00 to Tuesday 08:00 crosses 4 nights, giving 4 h + 3 days +
					// 8 h = 3.5 days.
					return (24L * 3600 * 10000000) - BeginTS.Ticks + ((NumberOfNights - 1) * 864000000000) + EndTS.Ticks;
				}
			}
		}

		private TimeSpan BeginTS
		{
			get
			{
				return new TimeSpan(beginHour, beginMinute, 0);
			}
		}

		private TimeSpan EndTS
		{
			get
			{
				return new TimeSpan(endHour, endMinute, 0);
			}
		}

		/// <summary>
		/// Counts the midnights crossed from begin to end, wrapping across Saturday: Friday (5) to
		/// Tuesday (2) gives 7 - 5 + 2 = 4. On the same day it gives 0 when the end time is later,
		/// else 7.
		/// </summary>
		private int NumberOfNights
		{
			get
			{
				if ((int)beginDay < (int)endDay)
				{
					return (int)endDay - (int)beginDay;
				}
				else if (beginDay == endDay)
				{
					if (!((beginHour > endHour) || ((beginHour == endHour) && (beginMinute >= endMinute))))
					{
						return 0;
					}
				}

				return 7 - (int)beginDay + (int)endDay;
			}
		}

		/// <summary>
		/// Uses only the times and ignores the days: 22:00 to 06:00 wraps past midnight to 2 h + 6
		/// h = 8 h, and equal times give a full day.
		/// </summary>
		public long ExclusionTicksToday
		{
			get
			{
				if ((beginHour < endHour) || ((beginHour == endHour) && (beginMinute < endMinute)))
				{
					// same day
					return EndTS.Ticks - BeginTS.Ticks;
				}
				else
				{
					return (24L * 3600 * 10000000) - BeginTS.Ticks + EndTS.Ticks;
				}
			}
		}

		/// <summary>
		/// Remainder of the day outside the exclusion; it is 0 when the begin and end times are
		/// equal.
		/// </summary>
		public long AvailableTicksToday
		{
			get
			{
				return (24L * 3600 * 10000000) - ExclusionTicksToday;
			}
		}
		#endregion
	}
}
