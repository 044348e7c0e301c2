/*
 * Holds the two event log summaries exchanged with the IPC client. One has counts per entry level;
 * the other has the time range, entry count and two sizes. Each is read from and written to a
 * binary stream in a fixed field order, and each has an Add that merges another summary into this
 * one. The level summary can also be filled from a query result table.
 */
#define TRACE

using System;
using System.Data;
using System.Diagnostics;
using System.IO;

using ServerManager.Lib.Data;
using ServerManager.Lib.Properties;


namespace ServerManager.Lib.Logs.EventLogs
{
  #region EventLogLevelSummary
  public class EventLogLevelSummary
  {
    public int Info;
    public int Warning;
    public int Error;
    public int AuditSuccess;
    public int AuditFailure;

    public EventLogLevelSummary()
    {
    }

    /// <summary>
    /// Reads five Int32 values, 20 bytes, in the order SerializeOut writes them. Changing one order
    /// without the other shifts every count.
    /// </summary>
    public EventLogLevelSummary(BinaryReader br)
    {
      this.Info         = br.ReadInt32();
      this.Warning      = br.ReadInt32();
      this.Error        = br.ReadInt32();
      this.AuditSuccess = br.ReadInt32();
      this.AuditFailure = br.ReadInt32();
    }

    public EventLogLevelSummary(DataTable dt)
    {
      // Column 0 holds the entry type as a byte and column 1 its count. For example, a row (2, 37)
      // sets Warning to 37, since Warning is 2 in EventLogEntryType. Types not listed are ignored,
      // and a later row for the same type overwrites the earlier value.
      foreach(DataRow row in dt.Rows)
      {
        EventLogEntryType type = (EventLogEntryType)DBBase.GetByte(row, 0);
        switch(type)
        {
          case EventLogEntryType.Information:
            this.Info         = DBBase.GetInt(row,1);
            break;

          case EventLogEntryType.Warning:
            this.Warning      = DBBase.GetInt(row,1);
            break;

          case EventLogEntryType.Error:
            this.Error        = DBBase.GetInt(row,1);
            break;

          case EventLogEntryType.SuccessAudit:
            this.AuditSuccess = DBBase.GetInt(row,1);
            break;

          case EventLogEntryType.FailureAudit:
            this.AuditFailure = DBBase.GetInt(row,1);
            break;

          default:
            break;
        }
      }
    }

    public int Total
    {
      get
      {
        return this.Info + this.Warning + this.Error + this.AuditSuccess + this.AuditFailure;
      }
    }

    public void Add(EventLogLevelSummary x)
    {
      this.Info         += x.Info;
      this.Warning      += x.Warning;
      this.Error        += x.Error;
      this.AuditSuccess += x.AuditSuccess;
      this.AuditFailure += x.AuditFailure;
    }


    public void SerializeOut(BinaryWriter bw)
    {
      bw.Write(this.Info);
      bw.Write(this.Warning);
      bw.Write(this.Error);
      bw.Write(this.AuditSuccess);
      bw.Write(this.AuditFailure);
    }
  }
  #endregion

  #region EventLogSummary
  public class EventLogSummary
  {
    private const byte VERSION_1       = 1;

    public DateTime OldestDT;
    public DateTime LatestDT;
    public uint       NumberOfEntries;
    /// <summary>
    /// Two sizes, which the summary control labels data size and index size.
    /// </summary>
    public ulong[]     Size = new ulong[2];

    public EventLogSummary()
    {
    }

    public EventLogSummary(BinaryReader br)
    {
      byte version = br.ReadByte();
      // Only version 1 is accepted. Zero or any newer value throws before any other field is read.
      if(version > VERSION_1 || version == 0)
      {
        throw new Exception("Unable to read the EventLog summary.  Unsupported version.  Please update your Server Manager Console to the latest version.");
      }

      this.LatestDT       = new DateTime(br.ReadInt64());
      this.OldestDT       = new DateTime(br.ReadInt64());
      this.NumberOfEntries= br.ReadUInt32();
      this.Size[0]        = br.ReadUInt64();
      this.Size[1]        = br.ReadUInt64();
    }

    public void Add(EventLogSummary ss)
    {
      // Zero Ticks means no time yet. The first merge takes the other side's value; after that,
      // only a later non-zero time replaces it.
      if(LatestDT.Ticks == 0)
      {
        LatestDT = ss.LatestDT;
      }
      else if(ss.LatestDT.Ticks > 0 && LatestDT < ss.LatestDT)
      {
        LatestDT = ss.LatestDT;
      }

      // For example, Oldest at 0 merged with T5 gives T5, a later merge with T3 gives T3, and a
      // merge with 0 leaves T3.
      if(OldestDT.Ticks == 0)
      {
        OldestDT = ss.OldestDT;
      }
      else if(ss.OldestDT.Ticks > 0 && OldestDT > ss.OldestDT)
      {
        OldestDT = ss.OldestDT;
      }

      this.NumberOfEntries += ss.NumberOfEntries;
      this.Size[0]         += ss.Size[0];
      this.Size[1]         += ss.Size[1];
    }

    public void SerializeOut(BinaryWriter bw)
    {
      // Writes 37 bytes, version byte first, in the order the BinaryReader constructor reads them.
      bw.Write(EventLogSummary.VERSION_1);                // 1 - Version Number of this serialized component
      bw.Write(this.LatestDT.Ticks);                      // 8
      bw.Write(this.OldestDT.Ticks);                      // 8
      bw.Write(this.NumberOfEntries);                     // 4
      bw.Write(this.Size[0]);                             // 8
      bw.Write(this.Size[1]);                             // 8
    }
  }
  #endregion
}
