/*
 * Keeps a list of weekly exclusion periods and answers whether a moment falls in any of them. Each
 * period is a DayTimeXItemCfg with a begin and end day, hour and minute. Periods come from Add,
 * from whole-day and time-window helpers, or from legacy settings converted by the constructors; a
 * time window that crosses midnight becomes one item ending on the next day. The tick properties
 * total excluded or free time, either per item or by testing each minute of a day against
 * Contains. SerializeOut and the BinaryReader constructor share one layout: a version byte, a
 * count byte, then each item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SM.Schedule;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Schedules
{
  [Serializable]
  public class DayTimeXCfg : BaseCfg
  {
    #region Constants

    /// <summary>
    /// Written first by SerializeOut and checked by the BinaryReader constructor; any other value
    /// there is rejected.
    /// </summary>
    const byte VERSION_1 = 1;

    #endregion

    #region Instance Variables

    /// <summary>
    /// Add keeps this list at 255 items or fewer, because SerializeOut writes its count as a single
    /// byte.
    /// </summary>
    List<DayTimeXItemCfg> items = new List<DayTimeXItemCfg>();

    #endregion

    #region Constructors

    #region DayTimeXCfg()

    public DayTimeXCfg()
    {
      // A fresh config is flagged new and dirty, so it counts as unsaved until SerializeOut clears
      // the flags.
      isNew = true;
      isDirty = true;
    }

    #endregion

    #region DayTimeXCfg(BinaryReader)

    /// <summary>
    /// Reads the SerializeOut layout in the same order: a version byte, a count byte, then that
    /// many items; an unknown version throws before anything is read.
    /// </summary>
    public DayTimeXCfg(BinaryReader br)
    {
      byte ver = br.ReadByte();
      switch (ver)
      {
        case VERSION_1:
          break;
        default:
          throw new Exception("DayTimeXCfg: Invalid version");
      }

      byte count = br.ReadByte();
      for (int i = 0; i < count; ++i)
      {
        items.Add(new DayTimeXItemCfg(br));
      }
    }

    #endregion

    /// <summary>
    /// Builds a new item from each source item, so adding to or removing from either list leaves
    /// the other unchanged.
    /// </summary>
    public DayTimeXCfg(DayTimeXCfg cfg)
      : base(cfg)
    {
      foreach (DayTimeXItemCfg item in cfg.items)
      {
        items.Add(new DayTimeXItemCfg(item));
      }
    }

    #region Legacy Conversion

    /// <summary>
    /// Chains to the default constructor, so the converted config starts flagged new and dirty.
    /// </summary>
    public DayTimeXCfg(SM.Schedule.DayTimeXCfg legacyCfg) : this()
    {
      foreach (SM.Schedule.DayTimeXItemCfg item in legacyCfg.Items)
      {
        items.Add(new DayTimeXItemCfg(item));
      }
    }

    /// <summary>
    /// Whole-day exclusions go through Add, which drops duplicates; the time window then goes
    /// through AddTimeExclusion, which appends without that check.
    /// </summary>
    public DayTimeXCfg(DaysOfWeek dayOfWeekExclusion, TimeExclusionCfg timeExclusion)
    {
      Convert(dayOfWeekExclusion);
      Convert(timeExclusion);
    }

    public DayTimeXCfg(DaysOfWeek dayOfWeekExclusion)
    {
      Convert(dayOfWeekExclusion);
    }

    public DayTimeXCfg(DaysOfWeek dayOfWeekExclusion, string beginString, string endString)
    {
      Convert(dayOfWeekExclusion);
      Convert(beginString, endString);
    }

    /// <summary>
    /// Applies the same window to each of the seven DayOfWeek values, 0 (Sunday) through 6
    /// (Saturday).
    /// </summary>
    public DayTimeXCfg(DateTime beginTimeDT, DateTime endTimeDT)
    {
      for (byte d = 0; d < 7; ++d)
      {
        AddTimeExclusion((DayOfWeek)d, new TimeOfDay(beginTimeDT), new TimeOfDay(endTimeDT));
      }
    }

    /// <summary>
    /// Each flag set in the mask adds one whole-day exclusion; for example, Sunday | Saturday adds
    /// two items. A day already excluded is skipped silently, because AddDayExclusion suppresses
    /// exceptions.
    /// </summary>
    public void Convert(DaysOfWeek dayOfWeekExclusion)
    {
      if (DaysOfWeek.Sunday == (dayOfWeekExclusion & DaysOfWeek.Sunday))
      {
        AddDayExclusion(DayOfWeek.Sunday);
      }
      if (DaysOfWeek.Monday == (dayOfWeekExclusion & DaysOfWeek.Monday))
      {
        AddDayExclusion(DayOfWeek.Monday);
      }
      if (DaysOfWeek.Tuesday == (dayOfWeekExclusion & DaysOfWeek.Tuesday))
      {
        AddDayExclusion(DayOfWeek.Tuesday);
      }
      if (DaysOfWeek.Wednesday == (dayOfWeekExclusion & DaysOfWeek.Wednesday))
      {
        AddDayExclusion(DayOfWeek.Wednesday);
      }
      if (DaysOfWeek.Thursday == (dayOfWeekExclusion & DaysOfWeek.Thursday))
      {
        AddDayExclusion(DayOfWeek.Thursday);
      }
      if (DaysOfWeek.Friday == (dayOfWeekExclusion & DaysOfWeek.Friday))
      {
        AddDayExclusion(DayOfWeek.Friday);
      }
      if (DaysOfWeek.Saturday == (dayOfWeekExclusion & DaysOfWeek.Saturday))
      {
        AddDayExclusion(DayOfWeek.Saturday);
      }
    }

    public void Convert(TimeExclusionCfg timeExclusion)
    {
      // Nothing is added unless the legacy setting has its time range turned on; when it is, the
      // same window is added for every day.
      if (timeExclusion.ExcludeTimeRange)
      {
        TimeOfDay begin = new TimeOfDay(timeExclusion.ExcludeTimeBeginString);
        TimeOfDay end = new TimeOfDay(timeExclusion.ExcludeTimeEndString);

        for (byte d = 0; d < 7; ++d)
        {
          AddTimeExclusion((DayOfWeek)d, begin, end);
        }
      }
    }

    /// <summary>
    /// Same as the TimeExclusionCfg conversion, but with no on/off flag: the window is always added
    /// for all seven days.
    /// </summary>
    public void Convert(string beginString, string endString)
    {
      TimeOfDay begin = new TimeOfDay(beginString);
      TimeOfDay end = new TimeOfDay(endString);

      for (byte d = 0; d < 7; ++d)
      {
        AddTimeExclusion((DayOfWeek)d, begin, end);
      }
    }

    #region AddTimeExclusion

    /// <summary>
    /// Turns one daily window into one item for the given day, without Add's duplicate and count
    /// checks and without setting isDirty. Begin before end stays on the same day; equal times add
    /// nothing; begin after end ends on the next day. Example: Friday with 22:00 to 02:00 gives
    /// Friday 22:00 to Saturday 02:00.
    /// </summary>
    void AddTimeExclusion(DayOfWeek dayOfWeek, TimeOfDay begin, TimeOfDay end)
    {
      DayTimeXItemCfg item;
      
      // add the range
      if (begin.Hour < end.Hour)
      {
        item = new DayTimeXItemCfg();
        item.BeginDay = dayOfWeek;
        item.BeginHour = begin.Hour;
        item.BeginMinute = begin.Minute;

        item.EndDay = dayOfWeek;
        item.EndHour = end.Hour;
        item.EndMinute = end.Minute;
        items.Add(item);
      }
      else if (begin.Hour == end.Hour)
      {
        if (begin.Minute == end.Minute)
        {
          // Equal begin and end times make a zero-length window, so no item is added.
          return;
        }
        else if (begin.Minute < end.Minute)
        {
          item = new DayTimeXItemCfg();
          item.BeginDay = dayOfWeek;
          item.BeginHour = begin.Hour;
          item.BeginMinute = begin.Minute;

          item.EndDay = dayOfWeek;
          item.EndHour = end.Hour;
          item.EndMinute = end.Minute;
          items.Add(item);
        }
        else // begin.Minute > end.Minute
        {
          // Same hour but a later begin minute, for example 10:45 to 10:15, means the window wraps
          // past midnight into the next day.
          item = new DayTimeXItemCfg();
          item.BeginDay = dayOfWeek;
          item.BeginHour = begin.Hour;
          item.BeginMinute = begin.Minute;

          // Saturday is the last DayOfWeek value, so the day after it wraps to Sunday.
          item.EndDay = ((dayOfWeek == DayOfWeek.Saturday) ? DayOfWeek.Sunday : (DayOfWeek)((int)dayOfWeek + 1));
          item.EndHour = end.Hour;
          item.EndMinute = end.Minute;
          items.Add(item);
        }
      }
      else // begin.Hour > end.Hour
      {
        // A later begin hour means the window crosses midnight, so the end moves to the next day
        // with the same Saturday-to-Sunday wrap.
        item = new DayTimeXItemCfg();
        item.BeginDay = dayOfWeek;
        item.BeginHour = begin.Hour;
        item.BeginMinute = begin.Minute;

        item.EndDay = (dayOfWeek == DayOfWeek.Saturday) ? DayOfWeek.Sunday : (DayOfWeek)((int)dayOfWeek + 1);
        item.EndHour = end.Hour;
        item.EndMinute = end.Minute;
        items.Add(item);
      }
    }

    #endregion

    #region AddDayExclusion/RemoveDayExclusion

    /// <summary>
    /// Add a single day exclusion (12 AM - 12 AM)
    /// </summary>
    public void AddDayExclusion(DayOfWeek dayOfWeek)
    {
      DayTimeXItemCfg item = new DayTimeXItemCfg();
      item.ExcludeDay(dayOfWeek);

      // Exceptions are suppressed, so a day already excluded, or a full list, makes this call do
      // nothing instead of throwing.
      Add(item, true);
    }

    /// <summary>
    /// Builds the same whole-day item that AddDayExclusion would and removes the first item equal
    /// to it. Returning right after the removal also stops the foreach before it steps over the
    /// changed list, which would throw.
    /// </summary>
    public void RemoveDayExclusion(DayOfWeek dayOfWeek)
    {
      DayTimeXItemCfg testItem = new DayTimeXItemCfg();
      testItem.ExcludeDay(dayOfWeek);

      foreach (DayTimeXItemCfg item in this.items)
      {
        if (item.Equals(testItem))
        {
          this.items.Remove(item);
          return;
        }
      }
    }

    #endregion

    #endregion

    #endregion

    #region ExclusionTicks

    /// <summary>
    /// Gets the number of ticks that are excluded in the day time exclusion configuration.
    /// </summary>
    public long ExclusionTicks
    {
      // Adds up each item's own ExclusionTicks, so overlapping items are each counted in full.
      get
      {
        long ticks = 0;
        foreach (DayTimeXItemCfg item in items)
        {
          ticks += item.ExclusionTicks;
        }
        return ticks;
      }
    }

    #endregion

    #region AvailableTicksToday/ExclusionTicksToday

    /// <summary>
    /// Returns the amount of "Available" or "Not Excluded" time today.
    /// </summary>
    public long AvailableTicksToday
    {
      get
      {
        // With no items, the whole day is available.
        if (items.Count == 0)
        {
          return TimeSpan.TicksPerDay;
        }

        // Tests the start of each of the 1440 minutes from local midnight today. A minute counts
        // as free when Contains is false, so the result is a whole number of minutes; a single
        // one-hour exclusion leaves 1380 minutes.
        long ticks = 0;
        DateTime dt = DateTime.Now;
        DateTime day = new DateTime(dt.Year, dt.Month, dt.Day);

        for (int h = 0; h < 24; ++h)
        {
          for (int m = 0; m < 60; ++m)
          {
            if (!Contains(day))
            {
              ticks += TimeSpan.TicksPerMinute;
            }
            day = day.AddMinutes(1);
          }
        }

        return ticks;
      }
    }

    /// <summary>
    /// Returns the amount of "Excluded" time today.
    /// </summary>
    public long ExclusionTicksToday
    {
      get
      {
        // With no items, nothing is excluded.
        if (items.Count == 0)
        {
          return 0;
        }

        // Mirror of AvailableTicksToday: the same 1440 minute starts, counting those that Contains
        // reports as excluded.
        long ticks = 0;
        DateTime dt = DateTime.Now;
        DateTime day = new DateTime(dt.Year, dt.Month, dt.Day);

        for (int h = 0; h < 24; ++h)
        {
          for (int m = 0; m < 60; ++m)
          {
            if (Contains(day))
            {
              ticks += TimeSpan.TicksPerMinute;
            }
            day = day.AddMinutes(1);
          }
        }

        return ticks;
      }
    }

    /// <summary>
    /// Excluded ticks for the given day (nextDay is 0 for today, 1 for tomorrow, ...)
    /// </summary>
    public long GetNextDayExclusionTicks(int nextDay)
    {
      // Walks the 1440 minutes of the day nextDay days after today's local midnight, counting
      // those inside any item.
      if (items.Count == 0)
      {
        return 0;
      }

      long ticks = 0;
      DateTime dt = DateTime.Now;
      DateTime day = new DateTime(dt.Year, dt.Month, dt.Day);
      day = day.AddDays(nextDay);
      for (int h = 0; h < 24; ++h)
      {
        for (int m = 0; m < 60; ++m)
        {
          if (Contains(day))
          {
            ticks += TimeSpan.TicksPerMinute;
          }
          day = day.AddMinutes(1);
        }
      }

      return ticks;
    }

    /// <summary>
    /// Total ticks exclude in the next 7 days
    /// </summary>
    public long ExclusionTicksNext7Days
    {
      get
      {
        long ticks = 0;

        // Sums days 0 to 6 from today, so 7 × 1440 minutes are each tested against every item.
        for (int d = 0; d < 7; ++d)
        {
          ticks += GetNextDayExclusionTicks(d);
        }

        return ticks;
      }
    }

    #endregion

    #region Add

    /// <summary>
    /// Adds a new exclusion time and returns true if successful.
    /// </summary>
    /// <param name="newItem">New exclusion time.</param>
    public bool Add(DayTimeXItemCfg newItem, bool suppressExceptions)
    {
      // 255 is the largest count that fits the single count byte SerializeOut writes.
      if (items.Count == 255)
      {
        if (!suppressExceptions)
        {
          throw new Exception("The maximum number of exclusion periods has already been reached.");
        }
        return false;
      }

      // Duplicates are detected with the item's Equals, not by reference.
      foreach (DayTimeXItemCfg item in items)
      {
        if (item.Equals(newItem))
        {
          if (!suppressExceptions)
          {
            throw new Exception("This exclusion period has already been applied.");
          }
          return false;
        }
      }

      // Only a successful add marks the config dirty.
      items.Add(newItem);
      isDirty = true;

      return true;
    }

    #endregion

    #region Remove

    /// <summary>
    /// Removes the given exclusion item and returns true if successful.
    /// </summary>
    /// <param name="item">Exclusion item to remove.</param>
    public bool Remove(DayTimeXItemCfg item)
    {
      // List.Contains and List.Remove compare with Equals, so an equal but separate item also
      // matches; only the first match is removed.
      if (items.Contains(item))
      {
        items.Remove(item);
        isDirty = true;
        return true;
      }

      return false;
    }

    #endregion

    public void Clear()
    {
      // The config is marked dirty only when there was something to remove.
      if (items.Count > 0)
      {
        items.Clear();
        isDirty = true;
      }
    }

    public List<DayTimeXItemCfg> Items
    {
      // Returns the live list itself, so changes made through it skip Add's checks and do not set
      // isDirty.
      get { return items; }
    }

    /// <summary>
    /// True as soon as any item contains the moment; an empty list excludes nothing.
    /// </summary>
    public bool Contains(DateTime dt)
    {
      foreach (DayTimeXItemCfg item in items)
      {
        if (item.Contains(dt))
        {
          return true;
        }
      }
      return false;
    }

    public bool Contains(DayTimeXItemCfg testItem)
    {
      foreach (DayTimeXItemCfg item in items)
      {
        if (item.Equals(testItem))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Same any-item rule as Contains(DateTime), but it uses each item's IsMatch test.
    /// </summary>
    public bool IsMatch(DateTime dt)
    {
      foreach (DayTimeXItemCfg item in items)
      {
        if (item.IsMatch(dt))
        {
          return true;
        }
      }
      return false;
    }

    #region SerializeOut

    /// <summary>
    /// Writes the layout the BinaryReader constructor expects, then clears isNew and isDirty,
    /// because the written state is now the saved one.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      bw.Write(VERSION_1);

      bw.Write((byte)items.Count);
      foreach (DayTimeXItemCfg item in items)
      {
        item.SerializeOut(bw);
      }

      isNew = false;
      isDirty = false;
    }

    #endregion

    /// <summary>
    /// Compares items pair by pair in list order, so the same periods in a different order are not
    /// equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (this == obj)
      {
        return true;
      }

      DayTimeXCfg cfg = obj as DayTimeXCfg;
      if (cfg == null)
      {
        return false;
      }

      if (items.Count != cfg.Items.Count)
      {
        return false;
      }

      for (int i = 0; i < items.Count; ++i)
      {
        if (!items[i].Equals(cfg.items[i]))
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

    /// <summary>
    /// Writes a "Excluding:" heading, then one line per item from its ToString, with the indent
    /// widened by the helper; writes nothing when there are no items.
    /// </summary>
    public void Export(StringBuilder strBldr, string indent)
    {
      if (items != null && items.Count > 0)
      {
        strBldr.AppendLine(string.Format("{0}Excluding:", indent));
        indent = StringBuilderHelper.Indent(indent,2);
        foreach (DayTimeXItemCfg item in items)
        {
          strBldr.AppendLine(string.Format("{0}{1}", indent, item.ToString()));
        }
      }
    }
  }
}
