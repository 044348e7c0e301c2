/*
 * Holds a date filter for history queries: a range kind, an inclusive lower and upper time bound,
 * and two flags saying which bound applies. Setting Value picks the flags for the kind and calls
 * UpdateTimes, which recomputes both bounds from the current time. UpdateTimes then pulls the
 * upper bound back one millisecond so it ends just before the next period. IsMatch and
 * ContinueReading test record timestamps against the bounds. SerializeOut and the BinaryReader
 * constructor write and read the same six values in the same order, and ToString renders the range
 * for display.
 */
#region Using Directives

using System;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.DateTimeRange;

#endregion

namespace ServerManager.Lib.History
{
	[Serializable]
	public class DateCriteriaCfg : BaseCfg
	{
		// Data members

		private DateTimeRanges value;
		/// <summary>
		/// Hour count used only by the LAST_X_HOURS range; the default constructor sets it to 12.
		/// </summary>
		private UInt16 lastXHours;
		/// <summary>
		/// Flags for whether the lower and upper bounds apply; the Value setter sets them per range
		/// kind, except CUSTOM, which keeps them as they are.
		/// </summary>
		private Boolean useAfter;
		private Boolean useBefore;
		private DateTime after;
		private DateTime before;

		///////////////////////////////////////////////////////////////////////////////

		#region Constructors

		public DateCriteriaCfg()
		{
			// Fields are set directly, so the Value setter's flag logic does not run here and
			// useAfter and useBefore stay false.
			value = DateTimeRanges.LAST_7_DAYS;
			lastXHours = 12;

			var dt = DateTime.Now;
			// Subtracting 7 days plus today's time of day lands on midnight seven days ago. With
			// now at Wednesday 15:30, after is the previous Wednesday 00:00, and adding 8 days
			// makes before Thursday 00:00, the midnight after today.
			var ts = new TimeSpan(7, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
			dt = dt.Subtract(ts);
			after = dt;

			ts = new TimeSpan(8, 0, 0, 0);
			dt = dt.Add(ts);
			before = dt;
		}

		public DateCriteriaCfg(BinaryReader br)
		{
			// Reads the values in the exact order SerializeOut writes them: range byte, hour
			// count, lower flag, lower ticks, upper flag, upper ticks. A change to either side
			// must be mirrored on the other.
			value = (DateTimeRanges)br.ReadByte();
			lastXHours = br.ReadUInt16();
			useAfter = br.ReadBoolean();
			after = new DateTime(br.ReadInt64());
			useBefore = br.ReadBoolean();
			before = new DateTime(br.ReadInt64());
		}

		public DateCriteriaCfg(DateCriteriaCfg cfg)
		{
			value = cfg.Value;
			lastXHours = cfg.LastXHours;
			useAfter = cfg.UseAfter;
			after = cfg.After;
			useBefore = cfg.UseBefore;
			before = cfg.Before;
		}

		#endregion

		///////////////////////////////////////////////////////////////////////////////

		#region Properties

		public DateTimeRanges Value
		{
			get { return value; }
			set
			{
				// Unlike the other setters, this one marks the object dirty and recomputes the
				// bounds even when the kind is unchanged.
				this.value = value;
				// Kinds that run up to now need only a lower bound. Closed past periods
				// (YESTERDAY, LAST_WEEK, LAST_MONTH, LAST_YEAR) need both. IGNORE and LAST_X_HOURS
				// use neither flag, and CUSTOM leaves both flags untouched.
				switch (this.value)
				{
					case DateTimeRanges.IGNORE:
					case DateTimeRanges.LAST_X_HOURS:
						useAfter = false;
						useBefore = false;
						break;
					case DateTimeRanges.LAST_7_DAYS:
					case DateTimeRanges.LAST_30_DAYS:
					case DateTimeRanges.LAST_90_DAYS:
						useAfter = true;
						useBefore = false;
						break;
					case DateTimeRanges.TODAY:
					case DateTimeRanges.THIS_WEEK:
					case DateTimeRanges.THIS_MONTH:
					case DateTimeRanges.THIS_YEAR:
						useAfter = true;
						useBefore = false;
						break;
					case DateTimeRanges.YESTERDAY:
					case DateTimeRanges.LAST_WEEK:
					case DateTimeRanges.LAST_MONTH:
					case DateTimeRanges.LAST_YEAR:
						useAfter = true;
						useBefore = true;
						break;
					case DateTimeRanges.CUSTOM:
						break;
				}
				// Bounds are recomputed from the clock at the moment of the change.
				UpdateTimes(DateTime.Now);
				isDirty = true;
			}
		}

		public ushort LastXHours
		{
			get { return lastXHours; }
			set
			{
				// This setter and the ones below mark the object dirty only on a real change. A
				// new hour count does not move after until UpdateTimes runs again.
				if (lastXHours != value)
				{
					lastXHours = value;
					isDirty = true;
				}
			}
		}

		public Boolean UseAfter
		{
			get { return useAfter; }
			set
			{
				if (useAfter != value)
				{
					useAfter = value;
					isDirty = true;
				}
			}
		}

		public Boolean UseBefore
		{
			get { return useBefore; }
			set
			{
				if (useBefore != value)
				{
					useBefore = value;
					isDirty = true;
				}
			}
		}

		public DateTime After
		{
			get { return after; }
			set
			{
				if (after != value)
				{
					after = value;
					isDirty = true;
				}
			}
		}

		public DateTime Before
		{
			get { return before; }
			set
			{
				if (before != value)
				{
					before = value;
					isDirty = true;
				}
			}
		}

		#endregion

		///////////////////////////////////////////////////////////////////////////////

		#region ToString

		public override string ToString()
		{
			// Increment until the next day if we are on the millisecond boundary (Display rules)

			var dtBefore = before;
			// For example, a stored 10 March 23:59:59.999 is shown as 11 March 00:00.
			if (before.Millisecond == 999)
			{
				dtBefore = dtBefore.AddMilliseconds(1);
			}

			switch (value)
			{
				case DateTimeRanges.TODAY:
				case DateTimeRanges.YESTERDAY:
					// Single-day ranges show only the start date.
					return after.ToShortDateString();
				case DateTimeRanges.LAST_X_HOURS:
					return String.Format(
						"{0} {1} - {2} {3}"
						, after.ToShortDateString(), after.ToShortTimeString()
						, dtBefore.ToShortDateString(), dtBefore.ToShortTimeString()
					);
				case DateTimeRanges.CUSTOM:
					return after.ToString() + " - " + dtBefore.ToString();
				default:
					// Other kinds show the raw before, so the last date shown is the final day
					// included: LAST_7_DAYS computed on 10 March shows 4 March - 10 March.
					return after.ToShortDateString() + " - " + before.ToShortDateString();
			}
		}

		#endregion

		///////////////////////////////////////////////////////////////////////////////

		#region Validation

		public override void ValidateConfiguration()
		{
			// A custom range must have its lower bound enabled; one with only an upper bound, or
			// with neither bound, is rejected.
			if ((value == DateTimeRanges.CUSTOM) && (!useAfter))
			{
				if (!useAfter)
				{
					throw new Exception("You must specify a custom date/time range.");
				}
			}
		}

		#endregion

		///////////////////////////////////////////////////////////////////////////////

		#region Serialize Methods

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write((byte)value);
			bw.Write(lastXHours);
			bw.Write(useAfter);
			bw.Write(after.Ticks);
			bw.Write(useBefore);
			bw.Write(before.Ticks);
			// Writing the values marks the settings as saved.
			isNew = false;
			isDirty = false;
		}

		#endregion

		///////////////////////////////////////////////////////////////////////////////

		#region Behaviour

		public void UpdateTimes(DateTime dt)
		{
			// Midnight at the end of dt's day: with dt on 10 March, it is 11 March 00:00, the end
			// used by ranges that run up to today.
			var yesterday = new DateTime(dt.Year, dt.Month, dt.Day);
			yesterday = yesterday.AddDays(1);

			switch (value)
			{
				case DateTimeRanges.LAST_7_DAYS:
					after = yesterday.AddDays(-7);
					before = yesterday;
					break;
				case DateTimeRanges.LAST_30_DAYS:
					after = yesterday.AddDays(-30);
					before = yesterday;
					break;
				case DateTimeRanges.LAST_90_DAYS:
					after = yesterday.AddDays(-90);
					before = yesterday;
					break;
				case DateTimeRanges.TODAY:
					after = new DateTime(dt.Year, dt.Month, dt.Day);
					before = yesterday;
					break;
				case DateTimeRanges.YESTERDAY:
					dt = new DateTime(dt.Year, dt.Month, dt.Day);
					after = dt.AddDays(-1);
					before = dt;
					break;
				case DateTimeRanges.THIS_WEEK:
					dt = new DateTime(dt.Year, dt.Month, dt.Day);
					// DayOfWeek counts Sunday as 0, so weeks start on Sunday: for a Wednesday 12
					// March, day is 3 and after becomes Sunday 9 March.
					var day = (int)dt.DayOfWeek;
					dt = dt.AddDays(0 - day);
					after = dt;
					before = yesterday;
					break;
				case DateTimeRanges.LAST_WEEK:
					dt = new DateTime(dt.Year, dt.Month, dt.Day);
					day = (int)dt.DayOfWeek;
					dt = dt.AddDays(0 - day);
					// The whole previous week: with 12 March as above, after is 2 March and before
					// is 9 March.
					after = dt.AddDays(-7);
					before = dt;
					break;
				case DateTimeRanges.THIS_MONTH:
					dt = new DateTime(dt.Year, dt.Month, dt.Day);
					// Steps back Day - 1 days to the 1st of the month.
					dt = dt.AddDays(1 - dt.Day);
					after = dt;
					before = yesterday;
					break;
				case DateTimeRanges.LAST_MONTH:
					dt = new DateTime(dt.Year, dt.Month, 1);
					after = dt.AddMonths(-1);
					before = dt;
					break;
				case DateTimeRanges.THIS_YEAR:
					after = new DateTime(dt.Year, 1, 1);
					before = yesterday;
					break;
				case DateTimeRanges.LAST_YEAR:
					// Previous calendar year from 1 January up to 1 January of the current year.
					after = new DateTime(dt.Year - 1, 1, 1);
					before = new DateTime(dt.Year, 1, 1);
					break;
				case DateTimeRanges.LAST_X_HOURS:
					// Unlike the other kinds, this keeps dt's time of day: 12 hours before 15:30
					// is 03:30 the same day.
					after = dt.AddHours(0 - lastXHours);
					before = yesterday;
					break;
				case DateTimeRanges.IGNORE:
					// new DateTime() is DateTime.MinValue, so the lower bound admits every record.
					after = new DateTime();
					before = yesterday;
					break;
				case DateTimeRanges.CUSTOM:
					// Custom bounds stay as they are, but the step below still runs, so each call
					// moves a custom before one more millisecond earlier.
					break;
			}
			// Turns each boundary into an inclusive end one millisecond before it, so 11 March
			// 00:00 becomes 10 March 23:59:59.999, which IsMatch still accepts.
			before = before.AddMilliseconds(-1);
		}

		///////////////////////////////////////////////////////////////////////////////

		public Boolean ContinueReading(Int64 ticks)
		{
			// Tests only the lower bound: false means the timestamp is earlier than after, and
			// timestamps past before still return true.
			if (after.Ticks <= ticks)
			{
				return true;
			}

			return false;
		}

		public Boolean ContinueReading(DateTime dtTest)
		{
			if (after.Ticks <= dtTest.Ticks)
			{
				return true;
			}

			return false;
		}

		public Boolean IsMatch(Int64 ticks)
		{
			// Both bounds are inclusive, and the useAfter and useBefore flags are not consulted
			// here.
			if (after.Ticks > ticks)
			{
				return false;
			}

			if (before.Ticks < ticks)
			{
				return false;
			}

			return true;
		}

		public Boolean IsMatch(DateTime dtTest)
		{
			if (after.Ticks > dtTest.Ticks)
			{
				return false;
			}

			if (before.Ticks < dtTest.Ticks)
			{
				return false;
			}

			return true;
		}

		#endregion

		///////////////////////////////////////////////////////////////////////////////

		#region Equals

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			var m = obj as DateCriteriaCfg;
			if (m == null)
			{
				return false;
			}

			// Compares all six stored values, so two filters of the same kind computed at
			// different times differ in after and before.
			if (value != m.Value)
			{
				return false;
			}

			if (lastXHours != m.LastXHours)
			{
				return false;
			}

			if (useAfter != m.UseAfter)
			{
				return false;
			}

			if (after != m.After)
			{
				return false;
			}

			if (useBefore != m.UseBefore)
			{
				return false;
			}

			if (before != m.Before)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
