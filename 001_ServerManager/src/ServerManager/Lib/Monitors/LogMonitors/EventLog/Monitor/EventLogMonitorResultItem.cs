/*
 * Holds one log's result from an event log monitor run: counts of entries downloaded, duplicated,
 * written and filtered, the time the download started from, and the entries that share the newest
 * generation time. The counts are set directly on the public fields. SetDownloadMessage then marks
 * the item OK and builds its status text from the formatted counts. The newest entries are
 * collected by AddToLatestEntryList and carried through SerializeOut and the BinaryReader
 * constructor. Both must use the same order: base data, a 16-bit count, a format byte only when
 * the count is nonzero, then each entry.
 */
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.LogRepository.FileSystem;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor
{
  public class EventLogMonitorResultItem : BaseCollectionMonitorResultItem
  {
    #region Publics

    public uint NumberOfEntriesDownloaded;

    public uint NumberOfDuplicateEntriesDownloaded;

    public uint NumberOfEntriesWritten;

    public uint NumberOfEntriesFiltered;

    public DateTime DownloadFromDT;

    public List<CBEventLogEntry> LastEntries;
    #region Constructors

    public EventLogMonitorResultItem() : base() { }

    public EventLogMonitorResultItem(string logName) : base(logName) { }

    public EventLogMonitorResultItem(string logName, Exception ex) : base(logName, ex) { }

    public EventLogMonitorResultItem(string logName, MonitorStates monitorState, string message) : base(logName, monitorState, message) { }

    public EventLogMonitorResultItem(BinaryReader br) : base(br)
    {
      // The count is read after the base data, matching SerializeOut; on zero no format byte
      // follows and LastEntries stays null.
      UInt16 entryCount = br.ReadUInt16();
      if (entryCount > 0)
      {
        LastEntries = new List<CBEventLogEntry>();
        ELFVersion ELFVersion = (ELFVersion)br.ReadByte();
        for (ushort i = 0; i < entryCount; i++)
        {
          // Each entry gets this item's Key, already set by the base reader, and the single format
          // byte read for the whole list.
          LastEntries.Add(new CBEventLogEntry(Key, ELFVersion, br));
        }
      }
    }

    public EventLogMonitorResultItem(DataRow dr) : base(dr) { }

    public EventLogMonitorResultItem(EventLogMonitorResultItem itemResult) : base(itemResult)
    {
      NumberOfEntriesDownloaded = itemResult.NumberOfEntriesDownloaded;
      NumberOfDuplicateEntriesDownloaded = itemResult.NumberOfDuplicateEntriesDownloaded;
      NumberOfEntriesWritten = itemResult.NumberOfEntriesWritten;
      NumberOfEntriesFiltered = itemResult.NumberOfEntriesFiltered;
      DownloadFromDT = itemResult.DownloadFromDT;
      // A new list is made so the copy and the source don't share one list, though both still
      // refer to the same entry objects.
      if (itemResult.LastEntries != null)
        LastEntries = new List<CBEventLogEntry>(itemResult.LastEntries);
    }

    public EventLogMonitorResultItem(BaseCollectionMonitorResult result) : base(result)
    {

    }
    #endregion

    public override MonitorResult CreateCopy()
    {
      return new EventLogMonitorResultItem(this);
    }

    public override ResultTypes Type
    {
      get
      {
        return ResultTypes.EventLogMonitorItem;
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // Last Event Log Entries
      if (LastEntries == null)
      {
        bw.Write((UInt16)0);
      }
      else
      {
        // The count is written as UInt16 to match the ReadUInt16 in the reading constructor.
        bw.Write((UInt16)LastEntries.Count);
        // Entries are always written in the current (Version_6) format, and the reading constructor
        // passes this byte back to each entry.
        bw.Write((Byte)(ELFVersion.Version_6));
        foreach (CBEventLogEntry entry in LastEntries)
          entry.SerializeOut(bw);
      }

    }

    public void SetDownloadMessage()
    {
      // The message is built from the counts, e.g. "Downloaded: 1,200  Duplicate: 3  From: ...".
      // The Duplicate and Filtered parts appear only when nonzero, and the written count is not
      // included.
      MonitorState = MonitorStates.OK;
      EndTime = DateTime.Now;

      StringBuilder sb = new StringBuilder();
      sb.Append("Downloaded: " + NumberOfEntriesDownloadedString);
      if (NumberOfDuplicateEntriesDownloaded > 0)
        sb.Append("  Duplicate: " + NumberOfDuplicateEntriesDownloadedString);

      if (NumberOfEntriesFiltered > 0)
        sb.Append("  Filtered: " + NumberOfEntriesFilteredString);

      sb.Append("  From: " + DownloadFromDTString);
      message = sb.ToString();
    }

    public string NumberOfEntriesDownloadedString
    {
      get
      {
        // When IsDataValid is false every formatted property returns an empty string. Otherwise n0
        // gives a whole number with group separators, e.g. 12345 as 12,345 under an English
        // culture.
        if (!IsDataValid)
          return string.Empty;
        return string.Format("{0:n0}", NumberOfEntriesDownloaded);
      }
    }

    public string NumberOfDuplicateEntriesDownloadedString
    {
      get
      {
        if (!IsDataValid)
          return string.Empty;
        return string.Format("{0:n0}", NumberOfDuplicateEntriesDownloaded);
      }
    }

    public string NumberOfEntriesFilteredString
    {
      get
      {
        if (!IsDataValid)
          return string.Empty;
        return string.Format("{0:n0}", NumberOfEntriesFiltered);
      }
    }

    public string NumberOfEntriesWrittenString
    {
      get
      {
        if (!IsDataValid)
          return string.Empty;
        return string.Format("{0:n0}", NumberOfEntriesWritten);
      }

    }


    public string DownloadFromDTString
    {
      get
      {
        if (!IsDataValid)
          return string.Empty;
        return DownloadFromDT.ToString();
      }
    }
    #endregion

    /// <summary>
    /// Keeps only the entries with the latest TimeGenerated seen: a newer entry clears the list, an
    /// equal one is appended, and an older one is dropped. For times 10:00, 10:05, 10:05 and 10:01,
    /// the two 10:05 entries remain.
    /// </summary>
    public void AddToLatestEntryList(CBEventLogEntry entry)
    {
      if (LastEntries == null)
        LastEntries = new List<CBEventLogEntry>();
      if (LastEntries.Count == 0)
      {
        LastEntries.Add(entry);
      }
      else
      {
        if (entry.TimeGenerated > LastEntries[0].TimeGenerated)
        {
          LastEntries.Clear();
          LastEntries.Add(entry);
        }
        else if (entry.TimeGenerated == LastEntries[0].TimeGenerated)
        {
          LastEntries.Add(entry);
        }
      }
    }

    /// <summary>
    /// Returns the raw message field, which SetDownloadMessage fills.
    /// </summary>
    public override string SaveMessage
    {
      get
      {
        return this.message;
      }
    }
  }
}
