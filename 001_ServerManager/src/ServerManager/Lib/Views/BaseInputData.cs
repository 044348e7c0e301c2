/*
 * Base request record that carries a command plus paging options and writes itself to a binary
 * stream. The BinaryReader constructor reads the fields in exactly the order SerializeOut writes
 * them, so the two must change together.
 */
using System;
using System.IO;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Views
{
  public abstract class BaseInputData
  {
    public Cmds Cmd;
    public int MoveToPage;
    public int DaysPerPage;
    public Boolean AutoAdvance;
    public DayTimeXCfg DayTimeXCfg;

    public BaseInputData(Cmds cmd, int moveToPage, int daysPerPage, Boolean autoAdvance, DayTimeXCfg dayTimeXCfg)
    {
      Cmd = cmd;
      MoveToPage = moveToPage;
      DaysPerPage = daysPerPage;
      AutoAdvance = autoAdvance;
      DayTimeXCfg = dayTimeXCfg;
    }

    public BaseInputData(BinaryReader br)
    {
      Cmd = (Cmds)br.ReadByte();
      MoveToPage = br.ReadInt32();
      DaysPerPage = br.ReadInt32();
      AutoAdvance = br.ReadBoolean();
      // A boolean presence flag comes before DayTimeXCfg. False means it stays null.
      if (br.ReadBoolean()) DayTimeXCfg = new DayTimeXCfg(br);
    }

    public virtual void SerializeOut(BinaryWriter bw)
    {
      bw.Write((Byte)Cmd);
      bw.Write(MoveToPage);
      bw.Write(DaysPerPage);
      bw.Write(AutoAdvance);
      if (DayTimeXCfg == null) bw.Write(false); else { bw.Write(true); DayTimeXCfg.SerializeOut(bw); }
    }
  }
}
