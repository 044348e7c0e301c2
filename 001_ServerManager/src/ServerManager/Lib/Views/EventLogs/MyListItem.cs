/*
 * Wraps one event log entry as a list row, tied either to a live repository log (RepLog) or to a
 * stored log id (RepLogId), and holds its duplicate rows. Items are written with SerializeOut and
 * rebuilt through the BinaryReader constructor, which recurses into duplicates. CompareTo orders
 * rows by record number, then by Id, then by time. ForeColor and Log take the log name from RepLog
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Views.EventLogs
{
  /// <summary>
  /// Represents an item to be displayed in the listview
  /// </summary>
  public class MyListItem : BaseMyListItem, IEventLogEntry
  {
    #region Private Member Properties
    /// <summary>
    /// Holds the same entry passed to the base, typed, so Entry and the sort and colour code read
    /// its fields without casting.
    /// </summary>
    private CBEventLogEntry cbEventLogEntry;
    #endregion

    #region IEventLogEntry Members
    /// <summary>
    /// The log coming from either the older (FileSystem) or newer (LiveView) repository
    /// </summary>
    public IRepositoryEventLog RepLog;
    public RepositoryEventLogId RepLogId;

    /// <summary>
    /// Stays null when there are no duplicates; DuplicateCount and SerializeOut treat null and
    /// empty alike.
    /// </summary>
    public List<MyListItem> Duplicates;
    #endregion

    /// <summary>
    /// Constructor, saves the Entry
    /// </summary>
    /// <param name="entry"></param>
    public MyListItem(CBEventLogEntry entry)
      : base(entry)
    {
      cbEventLogEntry = entry;
    }
    public MyListItem(CBEventLogEntry entry,IRepositoryEventLog repLog)
      : this(entry)
    {
      RepLog = repLog;
    }
    /// <summary>
    /// Reads an Int32 id, the entry, an Int32 count, an Int32 duplicate count, then that many
    /// nested items in the same order. The id is read before the entry is built and then copied
    /// onto it.
    /// </summary>
    public MyListItem(RepositoryEventLogId repLogId, ELFVersion elfVersion, BinaryReader br)
    {
      RepLogId = repLogId;
      int id = br.ReadInt32();
      // Sets the inherited entry and the typed field to one object, since this constructor does
      // not go through base(entry).
      entry = cbEventLogEntry = new CBEventLogEntry(repLogId.Log, elfVersion, br);
      entry.Id = id;
      entry.Count = br.ReadInt32();
      int duplicatesCnt = br.ReadInt32();
      for (int i = 0; i < duplicatesCnt;i++ )
      {
        if (Duplicates == null)
        {
          Duplicates = new List<MyListItem>();
        }
        Duplicates.Add(new MyListItem(repLogId, elfVersion, br));
      }
    }
    public CBEventLogEntry Entry
    {
      get { return cbEventLogEntry; }
    }
    /// <summary>
    /// The foreground color
    /// </summary>
    public Color ForeColor
    {
      get
      {
        // Only the first non-null source is checked: a RepLog whose Log is "Setup" gives
        // WindowText even when RepLogId or the entry names "System".
        if (UserPreferencesDat.ColorLogNames)
        {
          if (RepLog != null)
          {
            if (RepLog.Log == "Security") { return Color.DarkRed; }
            if (RepLog.Log == "System") { return Color.DarkBlue; }
            if (RepLog.Log == "Application") { return Color.DarkGreen; }
          }
          else if (RepLogId != null)
          {
            if (RepLogId.Log == "Security") { return Color.DarkRed; }
            if (RepLogId.Log == "System") { return Color.DarkBlue; }
            if (RepLogId.Log == "Application") { return Color.DarkGreen; }
          }
          else if (cbEventLogEntry != null)
          {
            if (cbEventLogEntry.Log == "Security") { return Color.DarkRed; }
            if (cbEventLogEntry.Log == "System") { return Color.DarkBlue; }
            if (cbEventLogEntry.Log == "Application") { return Color.DarkGreen; }
          }
        }

        return SystemColors.WindowText;
      }
    }

    /// <summary>
    /// This is used when the log is formatted, and is colored accordingly
    /// </summary>
    public string Log
    {
      get
      {
        // Unlike ForeColor, RepLogId is not consulted, so an item read from a stream takes its
        // name from the entry.
        if (this.RepLog != null)
        {
          return RepLog.Log;
        }
        else if (this.cbEventLogEntry != null)
        {
          return cbEventLogEntry.Log;
        }
        return null;
      }
    }
    /// <summary>
    /// Compare one entry to another
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override int CompareTo(object obj)
    {
      MyListItem itemRef = obj as MyListItem;
      if (Object.ReferenceEquals(this, obj))
      {
        return 0;
      }
      // Record numbers decide when both are positive: 10 against 7 gives 3, so this item sorts
      // after.
      if (this.cbEventLogEntry.RecordNumber > 0 && itemRef.Entry.RecordNumber > 0)
      {
        return (int)(this.cbEventLogEntry.RecordNumber - itemRef.Entry.RecordNumber);
      }
      // An ascending RepLog compares by Id without checking that the Ids are positive.
      if (this.RepLog != null && this.RepLog.IsAscending)
      {
        return this.cbEventLogEntry.Id - itemRef.Entry.Id;
      }
      if (itemRef.Entry.Id > 0 && this.cbEventLogEntry.Id > 0)
      {
        return this.cbEventLogEntry.Id - itemRef.Entry.Id;
      }

      // Last resort is reversed time: the other's TimeGenerated minus this one's, so the later
      // entry compares lower and sorts first.
      return (int)(itemRef.Entry.TimeGenerated - this.cbEventLogEntry.TimeGenerated);
    }
    public void SerializeOut(BinaryWriter bw)
    {
      // Writes the entry, then the duplicate count (0 when there are none), then each duplicate in
      // the same layout.
      cbEventLogEntry.SerializeOutToPacket(bw);
      if (this.Duplicates == null || this.Duplicates.Count == 0)
      {
        bw.Write((int)0);
      }
      else
      {
        bw.Write(this.Duplicates.Count);
        foreach (MyListItem m in this.Duplicates)
        {
          m.SerializeOut(bw);
        }
      }
    }
    public int DuplicateCount
    {
      get
      {
        if (Duplicates != null && Duplicates.Count > 0)
        {
          return Duplicates.Count;
        }
        return 0;
      }
    }
    public string DisplayDuplicateCount
    {
      get
      {
        int cnt = this.DuplicateCount;
        // Zero shows as an empty cell rather than "0"; four duplicates shows "4".
        return cnt != 0 ? cnt.ToString() : string.Empty;
      }
    }
    public int FrequencyCount
    {
      get
      {
        return cbEventLogEntry.Count;
      }
    }
    public string DisplayFrequencyCount
    {
      get
      {
        int cnt = this.FrequencyCount;
        return cnt != 0 ? cnt.ToString() : string.Empty;
      }
    }
  }
  /// <summary>
  /// Swaps in MyRowSection for rows while keeping the per-column cell sections it inherits.
  /// </summary>
  internal class MyPreviewSectionFactory : MySectionFactory
  {
    public override RowSection CreateRowSection(ListControl listControl, RowIdentifier rowIdenifier, HeaderSection headerSection, int position)
    {
      return new MyRowSection(listControl, rowIdenifier, headerSection, position);
    }
  }
}
