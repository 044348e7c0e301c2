/*
 * Log entry types for text logs. TextLogEntry is built from a message, a database row, a
 * view-model row or a binary stream, and keeps its host and log names in a HostLog; its binary
 * form includes the base fields only from format version 7 up. RealTimeTextLogEntry is a lighter
 * entry with just an id and a message, and its time is the current clock. TextLogEntry.ToRow maps
 * each table column key to a property or an extra column value.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Collections.Generic;
using XPlatformShared.Data;
using ServerManagerLibrary.LogRepository.FileSystem;
using System.Data.Common;
using EvriVio;

namespace ServerManagerLibrary
{
  /// <summary>
  /// Host and log name pair; one instance can be passed to many entries.
  /// </summary>
  public class HostLog
  {
    public string Host;

    public string Log;

    public HostLog(string host, string log)
    {
      Host = host;
      Log = log;
    }
  }

  public abstract class BaseTextLogEntry : BaseEntry, ITextLogEntry
  {
    /// <summary>
    /// Current format version; TextLogEntry serializes the base fields only when its Version is at
    /// least this value.
    /// </summary>
    protected const byte TLF_VERSION = 7;

    #region BaseEntry Implementations

    protected string message;

    public override string ToString()
    {
      return message;
    }

    #endregion

    public BaseTextLogEntry()
    {
    }

    public BaseTextLogEntry(TLFVersion version)
      : base((byte)version)
    {
    }
  }

  public class RealTimeTextLogEntry : BaseTextLogEntry
  {
    public RealTimeTextLogEntry(BinaryReader br)
      : base((TLFVersion)RealTimeTextLogEntry.TLF_VERSION)
    {
      // Only the id and message are read; the base fields are not part of this format.
      this.SerializeIn(br);
    }

    public RealTimeTextLogEntry(int id, string e)
    {
      this.Id = id;
      this.message = e;
    }

    public override string Log
    {
      get
      {
        return string.Empty;
      }
    }

    public override string Message
    {
      get
      {
        return this.message;
      }
    }

    public override DateTime DateTime
    {
      get
      {
        // No time is stored, so each read returns the current clock.
        return DateTime.Now;
      }
    }

    #region public ISerializable Implementations

    public override void SerializeIn(BinaryReader br)
    {
      this.Id = br.ReadInt32();
      this.message = br.ReadString();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      bw.Write(Id);
      bw.WriteString(this.message);
    }

    #endregion
  }

  public partial class TextLogEntry : BaseTextLogEntry, IToRow
  {
    protected DateTime dt;

    public HostLog hostLog;

    public Dictionary<byte, object> columnValues;

    public TextLogEntry() 
    {
      // Version is set to the current format so SerializeIn reads the base fields first;
      // TextLogRepositoryReadResponse uses this constructor for entries it deserializes.
      Version = TextLogEntry.TLF_VERSION; 
    }

    public TextLogEntry(string msg)
    {
      this.hostLog = new HostLog(string.Empty, string.Empty);
      this.message = msg;
      dt = DateTime.Now;
    }

    public TextLogEntry(HostLog hostLog, string msg)
    {
      this.hostLog = hostLog;
      this.message = msg;
      dt = DateTime.Now;
    }

    public TextLogEntry(HostLog hostLog, DataRow dr)
    {
      this.hostLog = hostLog;

      // Columns are read by position, so the row must hold id, message, time, flag and notes in
      // that order.
      int ci = 0;

      this.Id = DBBase.GetInt(dr, ci++);

      this.message = DBBase.GetString(dr, ci++);

      dt = DBBase.GetDateTime(dr, ci++);

      Flag = (FlagTypes)DBBase.GetByte(dr, ci++);

      Notes = DBBase.GetString(dr, ci++);
    }

    public TextLogEntry(HostLog hostLog, DbDataReader dr)
    {
      this.hostLog = hostLog;

      int ci = 0;

      this.Id = DBBase.GetInt(dr, ci++);

      this.message = DBBase.GetString(dr, ci++);

      dt = DBBase.GetDateTime(dr, ci++);

      Flag = (FlagTypes)DBBase.GetByte(dr, ci++);

      Notes = DBBase.GetString(dr, ci++);
    }

    public TextLogEntry(HostLog hostLog, string auxiliary, DataRow dr)
      : this(hostLog, dr)
    {
      this.auxiliary = auxiliary;
    }

    public TextLogEntry(HostLog hostLog, string auxiliary, DbDataReader dr)
      : this(hostLog, dr)
    {
      this.auxiliary = auxiliary;
    }

    public TextLogEntry(HostLog hostLog, BinaryReader br)
      : base((TLFVersion)TextLogEntry.TLF_VERSION)
    {
      this.hostLog = hostLog;

      SerializeIn(br);
    }

    public TextLogEntry(HostLog hostLog, TLFVersion version, BinaryReader br)
      : base(version)
    {
      this.hostLog = hostLog;

      SerializeIn(br);
    }

    public TextLogEntry(HostLog hostLog, string auxiliary, TLFVersion version, BinaryReader br)
      : base(version)
    {
      this.hostLog = hostLog;

      this.auxiliary = auxiliary;

      SerializeIn(br);
    }

    /// <summary>
    /// No HostLog is set, so Host and Log return null.
    /// </summary>
    public TextLogEntry(DateTime dt, string msg)
    {
      this.dt = dt;
      this.message = msg;
    }

    public TextLogEntry(DataRowViewModel vm)
    {
      this.message = vm.Message;

      this.dt = vm.Time ?? DateTime.Now;

      // Values and ColumnModels are indexed together and must line up. Host, date, time and
      // message columns are skipped, since message and time already sit in their own fields; each
      // other column is added with a copy of its model.
      for (int i = 0; i < vm.Values.Count; i++)
      {
        var cm = vm.ColumnModels[i];

        if (cm.Key == "HOST" || cm.Key == "DATE" || cm.Key == "TIME" || cm.Key == "MESSAGE")
          continue;

        this.AddColumn(new ColumnModel(cm), vm.Values[i]);
      }
    }

    #region BaseEntry Implementations

    // the host from monitor
    public override string Host
    {
      get
      {
        // Without a HostLog, both the host and the log are null.
        return this.hostLog?.Host ?? null;
      }
    }

    // the log from monitor
    public override string Log
    {
      get
      {
        return this.hostLog?.Log ?? null;
      }
    }

    public override string Message
    {
      get
      {
        return this.message;
      }
    }

    public override DateTime DateTime
    {
      get
      {
        return this.dt;
      }
    }

    public void SetDateTime(DateTime value)
    {
      dt = value;
    }

    // not used except for column values interface
    public int TableColumnCount
    {
      get
      {
        return this.columnValues.Count;
      }
    }

    public Dictionary<byte, object> ColumnValues
    {
      get
      {
        return this.columnValues;
      }
    }

    #endregion

    #region ISerializable Implementations

    public override void SerializeIn(BinaryReader br)
    {
      // Below version 7 the stream starts directly with the time ticks; from version 7 on, the
      // base fields come first.
      if (Version >= TLF_VERSION)
      {
        base.SerializeIn(br);
      }

      // The field order is ticks, message, notes, flag, matching SerializeOut.
      dt = new DateTime(br.ReadInt64());
      message = br.ReadString();
      Notes = br.ReadString();
      Flag = (FlagTypes)br.ReadByte();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      if (Version >= TLF_VERSION)
      {
        base.SerializeOut(bw);
      }

      bw.Write(dt.Ticks);
      bw.Write(message);
      bw.WriteString(Notes);
      bw.Write((byte)Flag);
    }

    #endregion

    public object[] ToRealTimeMonitorRow()
    {
      List<object> row = new List<object>();

      row.Add(this.Message);

      // Real-time rows hold only the message.
      return row.ToArray();
    }

    public override object[] ToRow(DataTableEx dt)
    {
      List<object> row = new List<object>();

      foreach (DataColumnEx column in dt.Columns)
      {
        // Cells follow the table's column order. Known keys map to entry properties, DATE and TIME
        // both receive the full DateTime, and any other key is filled by AppendCell.
        if (column.Key == "COUNT")
        {
          row.Add(this.DisplayCount);
        }
        else if (column.Key == "DATE" || column.Key == "TIME")
        {
          row.Add(this.DateTime);
        }
        else if (column.Key == "HOST")
        {
          row.Add(this.Host);
        }
        else if (column.Key == "LOG")
        {
          row.Add(this.Log);
        }
        else if (column.Key == "FLAG")
        {
          row.Add(this.Flag);
        }
        else if (column.Key == "MESSAGE")
        {
          row.Add(this.Message);
        }
        else
        {
          this.AppendCell(column, row);
        }
      }

      return row.ToArray();
    }

    /// <summary>
    /// Two entries are equal when the messages match and the times are equal or differ only a
    /// little, measured with the tick difference check below.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (this == obj)
        return true;

      var tle = obj as TextLogEntry;

      if (tle == null)
        return false;

      if (tle.dt != this.dt)
      {
        // The difference between the two tick counts must fall between 0 and 9999, which
        // is under one millisecond.
        var ticks = Math.Abs(tle.dt.Ticks - this.dt.Ticks);

        if (ticks >= 10000)
          return false;
      }

      if (tle.Message != this.Message)
        return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public decimal GetDecimal(byte columnIndex)
    {
      // A missing dictionary, a missing column or a value of another type gives zero.
      if (this.columnValues != null && this.columnValues.ContainsKey(columnIndex))
      {
        var val = this.columnValues[columnIndex];

        if (val is decimal)
        {
          return (decimal)val;
        }
      }

      return decimal.Zero;
    }

    public string GetString(byte columnIndex)
    {
      // Same lookup as GetDecimal, falling back to an empty string.
      if (this.columnValues != null && this.columnValues.ContainsKey(columnIndex))
      {
        var val = this.columnValues[columnIndex];

        if (val is string)
        {
          return (string)val;
        }
      }

      return string.Empty;
    }
  }
}
