using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ServerManagerLibrary
{
  #region public class RealTimeTextLogReadResponse

  // this class defines the data returned when reading real time text log entries
  public class RealTimeTextLogReadResponse : BaseModel
  {
    // the command that this reponse is for
    public ReaTimeTextLogCmds CmdResponse;

    // the total number of entries
    public long TotalEntryCount;

    // the entries
    public List<RealTimeTextLogEntry> Entries = new List<RealTimeTextLogEntry>();

    public bool SelectLastEntry;

    public bool ClearPreviousEntries;

    public int FirstId;
    public int LastId;

    #region public constructors


    public RealTimeTextLogReadResponse() : base()
    {
    }

    public RealTimeTextLogReadResponse(BinaryReader br)
      : base(br)
    {
    }

    /// <summary>
    /// Entries stays empty, the flags stay false and both ids stay zero.
    /// </summary>
    public RealTimeTextLogReadResponse(long totalEntryCount, ReaTimeTextLogCmds cmdResponse) : base()
    {
      this.TotalEntryCount = totalEntryCount;

      this.CmdResponse = cmdResponse;
    }

    public RealTimeTextLogReadResponse(long totalEntryCount, int firstId, int lastId, List<RealTimeTextLogEntry> entries, 
      ReaTimeTextLogCmds cmdResponse, bool selectLastEntry, bool clearPreviousEntries) 
        : base()
    {
      this.TotalEntryCount = totalEntryCount;

      // The list passed in replaces the default one, so a null list makes SerializeOut throw when
      // it reads Count.
      this.Entries = entries;

      this.CmdResponse = cmdResponse;

      this.SelectLastEntry = selectLastEntry;

      this.ClearPreviousEntries = clearPreviousEntries;

      this.FirstId = firstId;
      this.LastId = lastId;
    }

    #endregion

    #region Serialization Implementations

    // De-serializes this object from a binary reader
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // read the response type
      this.CmdResponse = (ReaTimeTextLogCmds)br.ReadByte();

      // read the total record count
      this.TotalEntryCount = br.ReadInt64();

      // read the number of entries
      int count = br.ReadInt32();

      // de-serialize each entry
      for (int i = 0; i < count; i++)
      {
        // Adds to the existing list, so reading into an object that already holds entries appends
        // to them.
        this.Entries.Add(new RealTimeTextLogEntry(br));
      }

      // These fields come after the entries, so the entry count must match exactly or the fields
      // that follow are read from the wrong place.
      SelectLastEntry = br.ReadBoolean();

      ClearPreviousEntries = br.ReadBoolean();

      FirstId = br.ReadInt32();
      LastId = br.ReadInt32();
    }

    // Serializes this object to a binary writer
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // write the response type
      bw.Write((byte)this.CmdResponse);

      // write the total record count
      bw.Write(this.TotalEntryCount);

      // write the number of entries 
      bw.Write(this.Entries.Count);

      // serialize out each entry
      foreach (var entry in this.Entries)
      {
        entry.SerializeOut(bw);
      }

      bw.Write(this.SelectLastEntry);

      bw.Write(this.ClearPreviousEntries);

      bw.Write(FirstId);
      bw.Write(LastId);
    }

    #endregion
  }

  #endregion

  #region public class RealTimeTextLogCmdObject
  public class RealTimeTextLogCmdObject
  {
    // the command category (add, delete, ...)
    public ReaTimeTextLogCmds Cmd;

    // the command data
    public Object CmdData;

    public RealTimeTextLogCmdObject(ReaTimeTextLogCmds cmd)
    {
      this.Cmd = cmd;
    }

    // a command containing line number id data
    public RealTimeTextLogCmdObject(ReaTimeTextLogCmds cmd, Int32 lineNumber)
    {
      this.Cmd = cmd;
      this.CmdData = lineNumber;
    }

    public RealTimeTextLogCmdObject(ReaTimeTextLogCmds cmd, Int32 fromEntryNumber, FilterModel filter, Boolean searchUp)
    {
      this.Cmd = cmd;
      // CmdData is an object array in the order starting entry number, filter, search direction,
      // and readers must unpack it in that order.
      this.CmdData = new Object[] { fromEntryNumber, filter, searchUp };
    }
  }  

  #endregion
}
