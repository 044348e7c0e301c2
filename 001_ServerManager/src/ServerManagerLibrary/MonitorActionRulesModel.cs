/*
 * Action rules extended with a start time and a counter, which are stored after the base fields
 * behind a one-byte version that must be zero.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
  [Serializable()]
  public class MonitorActionRulesModel : ActionRulesModel
  {
    #region constants

    // version
    private const byte VERSION_0 = 0;

    #endregion

    public DateTime? SinceDT { get; set; }

    public int Count { get; set; }

    public MonitorActionRulesModel()
    {
    }

    public MonitorActionRulesModel(BinaryReader br) 
      : base(br)
    {
    }

    public TimeSpan? GetRemainingTime()
    {
      if (SinceDT == null)
      {
        return null;
      }

      // The result is now minus (SinceDT plus Interval ticks): with SinceDT at 10:00 and a
      // five-minute interval, at 10:02 it is minus three minutes, and it turns positive once the
      // interval has passed.
      return new TimeSpan((DateTime.Now.Ticks - (SinceDT.Value.Ticks + this.Interval)));
    }

    #region ISerializable Implementations

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      var version = br.ReadByte();

      if (version < VERSION_0 || version > VERSION_0)
        throw new VersionException(this, version);

      SinceDT = br.ReadNullableDateTime();
      Count = br.ReadInt16();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_0);

      bw.Write(SinceDT);
      bw.Write((Int16)Count);
    }

    #endregion
  }
}
