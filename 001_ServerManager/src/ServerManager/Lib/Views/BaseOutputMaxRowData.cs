/*
 * Response record for row positions rather than page dates and counters. It holds the answered
 * command, the latest and oldest positions, the flags and an optional error message. SerializeOut
 * writes them in the order the BinaryReader constructor reads them.
 */
using System;
using System.IO;

namespace ServerManager.Lib.Views
{
  public abstract class BaseOutputMaxRowData
  {
    public Cmds CmdResponse;
    public int LatestPosition;
    public int OldestPosition;
    public Boolean Clear;
    public Exception Exception;
    public Boolean AutoAdvance;

    public BaseOutputMaxRowData(Cmds cmdResponse, int latestPosition, int oldestPosition, Boolean clear, Boolean autoAdvance)
    {
      CmdResponse = cmdResponse;
      LatestPosition = latestPosition;
      OldestPosition = oldestPosition;
      Clear = clear;
      AutoAdvance = autoAdvance;
    }

    /// <summary>
    /// Error form: ERROR command, zero positions, Clear set so the view is emptied, and
    /// auto-advance off.
    /// </summary>
    public BaseOutputMaxRowData(Exception ex)
    {
      Exception = ex;
      CmdResponse = Cmds.ERROR;
      LatestPosition = 0;
      OldestPosition = 0;
      Clear = true;
      AutoAdvance = false;
    }

    public BaseOutputMaxRowData(BinaryReader br)
    {
      CmdResponse = (Cmds)br.ReadByte();
      LatestPosition = br.ReadInt32();
      OldestPosition = br.ReadInt32();
      Clear = br.ReadBoolean();
      AutoAdvance = br.ReadBoolean();
      if (br.ReadBoolean()) Exception = new Exception(br.ReadString());
    }

    public virtual void SerializeOut(BinaryWriter bw)
    {
      bw.Write((Byte)CmdResponse);
      bw.Write(LatestPosition);
      bw.Write(OldestPosition);
      bw.Write(Clear);
      bw.Write(AutoAdvance);
      if (Exception == null) bw.Write(false); else { bw.Write(true); bw.Write(Exception.Message); }
    }
  }
}
