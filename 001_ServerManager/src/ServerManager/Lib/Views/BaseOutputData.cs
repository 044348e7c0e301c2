/*
 * Base response record for paged results. It holds the answered command, the time span of the
 * current page, the page counters and flags. It is read from or written to a binary stream in one
 * fixed field order.
 */
using System;
using System.IO;

namespace ServerManager.Lib.Views
{
  public abstract class BaseOutputData
  {
    public Cmds CmdResponse;
    public Int64 PageLatestDT;
    public Int64 PageOldestDT;
    public UInt16 CurrentPage = 1;
    public UInt16 TotalPages = 1;
    public Boolean Clear;
    public Boolean AutoAdvance;
    public Exception Exception;

    public BaseOutputData(Cmds cmdResponse, Int64 pageLatestDT, Int64 pageOldestDT, int currentPage, int totalPages, Boolean clear, Boolean autoAdvance)
    {
      CmdResponse = cmdResponse;
      PageLatestDT = pageLatestDT;
      PageOldestDT = pageOldestDT;
      CurrentPage = (UInt16)currentPage;
      TotalPages = (UInt16)totalPages;
      Clear = clear;
      AutoAdvance = autoAdvance;
    }

    /// <summary>
    /// Error response: marks the command as ERROR, clears the view, resets to page 1 of 1 and turns
    /// auto-advance off.
    /// </summary>
    public BaseOutputData(Exception ex)
    {
      Exception = ex;
      CmdResponse = Cmds.ERROR;
      PageLatestDT = 0;
      PageOldestDT = 0;
      CurrentPage = 1;
      TotalPages = 1;
      Clear = true;
      AutoAdvance = false;
    }

    public BaseOutputData(BinaryReader br)
    {
      CmdResponse = (Cmds)br.ReadByte();
      PageLatestDT = br.ReadInt64();
      PageOldestDT = br.ReadInt64();
      CurrentPage = br.ReadUInt16();
      TotalPages = br.ReadUInt16();
      Clear = br.ReadBoolean();
      AutoAdvance = br.ReadBoolean();
      // Only the exception's message crosses the stream, so the reader gets a plain Exception with
      // that text and no type or stack trace.
      if (br.ReadBoolean()) Exception = new Exception(br.ReadString());
    }

    public virtual void SerializeOut(BinaryWriter bw)
    {
      bw.Write((Byte)CmdResponse);
      bw.Write(PageLatestDT);
      bw.Write(PageOldestDT);
      bw.Write(CurrentPage);
      bw.Write(TotalPages);
      bw.Write(Clear);
      bw.Write(AutoAdvance);
      if (Exception == null) bw.Write(false);
      else { bw.Write(true); bw.Write(Exception.Message); }
    }
  }
}
