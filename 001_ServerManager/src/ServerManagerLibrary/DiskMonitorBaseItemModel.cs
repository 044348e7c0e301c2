/*
 * Represents one disk entry that is identified only by its Name. After the base data it serializes
 * a version byte and the name. ToString and Equals are both based on that name.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
  [Serializable()]
  public class DiskMonitorBaseItemModel : BaseModel
  {
    #region Version Tracking

    private const byte VERSION_0 = 0x00;

    #endregion

    #region Constructors

    public DiskMonitorBaseItemModel()
    {
    }

    public DiskMonitorBaseItemModel(string name)
    {
      Name = name;
    }

    /// <summary>
    /// Name is assigned directly here because this class does not override Copy.
    /// </summary>
    public DiskMonitorBaseItemModel(DiskMonitorBaseItemModel model)
    {
      Name = model.Name;

      Copy(model);
    }

    public DiskMonitorBaseItemModel(BinaryReader br) : base(br)
    {
    }

    #endregion

    #region Main Properties

    public string Name
    {
      get; set;
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Only version 0 is accepted; the name follows the version byte.
    /// </summary>
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      int version = br.ReadByte();

      if (version < VERSION_0 || version > VERSION_0)
      {
        throw new VersionException(this, version);
      }

      Name = br.ReadString();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_0);
      bw.WriteString(Name);
    }

    #endregion

    #region String Functions

    public override string ToString()
    {
      return Name;
    }

    #endregion

    #region Object Functions

    /// <summary>
    /// Names are compared exactly, so "C:" and "c:" are unequal here, although the disk lookups in
    /// DiskMonitorBaseModel ignore case.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      DiskMonitorBaseItemModel model = obj as DiskMonitorBaseItemModel;

      if (model == null)
      {
        return false;
      }

      if (Name != model.Name)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The hash comes from the base, not from Name.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
