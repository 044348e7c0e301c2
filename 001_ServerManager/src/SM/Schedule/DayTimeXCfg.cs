/*
 * Holds an ordered list of weekly exclusion windows, each a DayTimeXItemCfg, and answers whether a
 * moment falls in any of them. The list is filled in one of three ways: by reading a versioned
 * binary record, by copying another instance, or by converting older settings. In that conversion,
 * a day-of-week bitmask becomes whole-day windows and a daily begin/end time becomes one window
 * per weekday. Add keeps duplicates out and caps the list at 255 items, which matches the single
 * count byte of the binary form. Contains and ExclusionTicks check or sum every item.
 */
namespace SM.Schedule
{
    using SM.Cfg;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class DayTimeXCfg
    {
        private const byte VERSION_1 = 1;
        private List<DayTimeXItemCfg> items = new List<DayTimeXItemCfg>();

        public DayTimeXCfg()
        {
        }

        /// <summary>
        /// Binary layout: a version byte that must be 1, a count byte, then that many item records,
        /// each read by DayTimeXItemCfg's own reader.
        /// </summary>
        public DayTimeXCfg(BinaryReader br)
        {
            if (br.ReadByte() != VERSION_1)
            {
                throw new Exception("DayTimeXCfg: Invalid version");
            }
            byte count = br.ReadByte();
            for (int i = 0; i < count; i++)
            {
                this.items.Add(new DayTimeXItemCfg(br));
            }
        }

        /// <summary>
        /// Deep copy: each item is cloned, so changing an item in this list leaves the source
        /// untouched.
        /// </summary>
        public DayTimeXCfg(DayTimeXCfg cfg)
        {
            foreach (DayTimeXItemCfg itemCfg in cfg.items)
            {
                this.items.Add(new DayTimeXItemCfg(itemCfg));
            }
        }

        public DayTimeXCfg(CBDayOfWeek dayOfWeekExclusion, TimeExclusion timeExclusion)
        {
            this.Convert(dayOfWeekExclusion);
            this.Convert(timeExclusion);
        }

        public DayTimeXCfg(CBDayOfWeek dayOfWeekExclusion)
        {
            this.Convert(dayOfWeekExclusion);
        }

        public DayTimeXCfg(CBDayOfWeek dayOfWeekExclusion, string beginString, string endString)
        {
            this.Convert(dayOfWeekExclusion);
            this.Convert(beginString, endString);
        }

        /// <summary>
        /// Applies only the hour and minute of both DateTimes, never their dates, to all seven days
        /// from Sunday (0) through Saturday (6).
        /// </summary>
        public DayTimeXCfg(DateTime beginTimeDT, DateTime endTimeDT)
        {
            for (byte i = 0; i < 7; i = (byte) (i + 1))
            {
                this.AddTimeExclusion((DayOfWeek) i, new TimeOfDay(beginTimeDT), new TimeOfDay(endTimeDT));
            }
        }

        public void Convert(CBDayOfWeek dayOfWeekExclusion)
        {
            // Bit n of the mask stands for DayOfWeek n, from 1 for Sunday up to 0x40 for Saturday.
            // For example, 0x41 adds whole-day windows for Sunday and Saturday only. The eighth
            // bit is ignored.
            if (1 == (((byte) dayOfWeekExclusion) & 1))
            {
                this.AddDayExclusion(DayOfWeek.Sunday);
            }
            if (2 == (((byte) dayOfWeekExclusion) & 2))
            {
                this.AddDayExclusion(DayOfWeek.Monday);
            }
            if (4 == (((byte) dayOfWeekExclusion) & 4))
            {
                this.AddDayExclusion(DayOfWeek.Tuesday);
            }
            if (8 == (((byte) dayOfWeekExclusion) & 8))
            {
                this.AddDayExclusion(DayOfWeek.Wednesday);
            }
            if (0x10 == (((byte) dayOfWeekExclusion) & 0x10))
            {
                this.AddDayExclusion(DayOfWeek.Thursday);
            }
            if (0x20 == (((byte) dayOfWeekExclusion) & 0x20))
            {
                this.AddDayExclusion(DayOfWeek.Friday);
            }
            if (0x40 == (((byte) dayOfWeekExclusion) & 0x40))
            {
                this.AddDayExclusion(DayOfWeek.Saturday);
            }
        }

        public void Convert(TimeExclusion timeExclusion)
        {
            // When the range is disabled nothing is added, so the day mask alone decides what is
            // excluded.
            if (timeExclusion.ExcludeTimeRange)
            {
                TimeOfDay begin = new TimeOfDay(timeExclusion.ExcludeTimeBeginString);
                TimeOfDay end = new TimeOfDay(timeExclusion.ExcludeTimeEndString);
                for (byte i = 0; i < 7; i = (byte) (i + 1))
                {
                    this.AddTimeExclusion((DayOfWeek) i, begin, end);
                }
            }
        }

        public void Convert(string beginString, string endString)
        {
            // Both strings are parsed as H:MM on today's date. An empty string yields the current
            // hour and minute.
            TimeOfDay begin = new TimeOfDay(beginString);
            TimeOfDay end = new TimeOfDay(endString);
            for (byte i = 0; i < 7; i = (byte) (i + 1))
            {
                this.AddTimeExclusion((DayOfWeek) i, begin, end);
            }
        }

        /// <summary>
        /// Turns one daily begin/end pair into a window that starts on dayOfWeek. If begin is
        /// earlier in the day, the window ends the same day. If the times are equal, nothing is
        /// added. Otherwise the window runs past midnight and ends the next day, with Saturday
        /// wrapping to Sunday: Friday 22:00–06:00 becomes Friday 22:00 to Saturday 06:00. Items are
        /// appended directly, without Add's duplicate and count checks.
        /// </summary>
        private void AddTimeExclusion(DayOfWeek dayOfWeek, TimeOfDay begin, TimeOfDay end)
        {
            DayTimeXItemCfg item;
            if (begin.Hour < end.Hour)
            {
                item = new DayTimeXItemCfg();
                item.BeginDay = dayOfWeek;
                item.BeginHour = begin.Hour;
                item.BeginMinute = begin.Minute;
                item.EndDay = dayOfWeek;
                item.EndHour = end.Hour;
                item.EndMinute = end.Minute;
                this.items.Add(item);
            }
            else if (begin.Hour == end.Hour)
            {
                if (begin.Minute == end.Minute)
                {
                    return;
                }
                if (begin.Minute < end.Minute)
                {
                    item = new DayTimeXItemCfg();
                    item.BeginDay = dayOfWeek;
                    item.BeginHour = begin.Hour;
                    item.BeginMinute = begin.Minute;
                    item.EndDay = dayOfWeek;
                    item.EndHour = end.Hour;
                    item.EndMinute = end.Minute;
                    this.items.Add(item);
                }
                else
                {
                    item = new DayTimeXItemCfg();
                    item.BeginDay = dayOfWeek;
                    item.BeginHour = begin.Hour;
                    item.BeginMinute = begin.Minute;
                    item.EndDay = (dayOfWeek == DayOfWeek.Saturday) ? DayOfWeek.Sunday : (dayOfWeek + 1);
                    item.EndHour = end.Hour;
                    item.EndMinute = end.Minute;
                    this.items.Add(item);
                }
            }
            else
            {
                item = new DayTimeXItemCfg();
                item.BeginDay = dayOfWeek;
                item.BeginHour = begin.Hour;
                item.BeginMinute = begin.Minute;
                item.EndDay = (dayOfWeek == DayOfWeek.Saturday) ? DayOfWeek.Sunday : (dayOfWeek + 1);
                item.EndHour = end.Hour;
                item.EndMinute = end.Minute;
                this.items.Add(item);
            }
        }

        /// <summary>
        /// A whole-day window runs from midnight of the day to midnight of the next. Exceptions are
        /// suppressed, so an identical existing item or a full list makes this call do nothing.
        /// </summary>
        public void AddDayExclusion(DayOfWeek dayOfWeek)
        {
            DayTimeXItemCfg newItem = new DayTimeXItemCfg();
            newItem.ExcludeDay(dayOfWeek);
            this.Add(newItem, true);
        }

        public void RemoveDayExclusion(DayOfWeek dayOfWeek)
        {
            DayTimeXItemCfg item = new DayTimeXItemCfg();
            item.ExcludeDay(dayOfWeek);
            // Matches by value through Equals. Returning right after Remove means the enumerator
            // is never advanced over the changed list. Only the first match is removed.
            foreach (DayTimeXItemCfg itemCfg in this.items)
            {
                if (itemCfg.Equals(item))
                {
                    this.items.Remove(itemCfg);
                    return;
                }
            }
        }

        public long ExclusionTicks
        {
            get
            {
                // Sums each item's length in ticks; when items overlap, each is still counted in
                // full.
                long ticks = 0L;
                foreach (DayTimeXItemCfg cfg in this.items)
                {
                    ticks += cfg.ExclusionTicks;
                }
                return ticks;
            }
        }

        public bool Add(DayTimeXItemCfg newItem, bool suppressExceptions)
        {
            // 255 is the largest count the single count byte of the binary form can hold.
            if (this.items.Count == 0xff)
            {
                if (!suppressExceptions)
                {
                    throw new Exception("The maximum number of exclusion periods has already been reached.");
                }
                return false;
            }
            // Duplicates are found by value (same begin and end day, hour and minute), not by
            // reference.
            foreach (DayTimeXItemCfg cfg in this.items)
            {
                if (cfg.Equals(newItem))
                {
                    if (!suppressExceptions)
                    {
                        throw new Exception("This exclusion period has already been applied.");
                    }
                    return false;
                }
            }
            this.items.Add(newItem);
            return true;
        }

        /// <summary>
        /// List.Contains and List.Remove compare through DayTimeXItemCfg.Equals, so an equal copy
        /// removes the first equal item.
        /// </summary>
        public bool Remove(DayTimeXItemCfg item)
        {
            if (this.items.Contains(item))
            {
                this.items.Remove(item);
                return true;
            }
            return false;
        }

        public void Clear()
        {
            if (this.items.Count > 0)
            {
                this.items.Clear();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made through it skip Add's checks.
        /// </summary>
        public List<DayTimeXItemCfg> Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// True if any item contains dt; an empty list contains nothing.
        /// </summary>
        public bool Contains(DateTime dt)
        {
            foreach (DayTimeXItemCfg cfg in this.items)
            {
                if (cfg.Contains(dt))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(DayTimeXItemCfg testItem)
        {
            foreach (DayTimeXItemCfg cfg in this.items)
            {
                if (cfg.Equals(testItem))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order matters: two lists holding the same items in a different order are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }
            DayTimeXCfg cfg = obj as DayTimeXCfg;
            if (cfg == null)
            {
                return false;
            }
            if (this.items.Count != cfg.Items.Count)
            {
                return false;
            }
            for (int i = 0; i < this.items.Count; i++)
            {
                if (!this.items[i].Equals(cfg.items[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
