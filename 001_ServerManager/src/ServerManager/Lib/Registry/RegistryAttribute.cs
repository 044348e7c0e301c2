/*
 * Describes one registry value's name and kind. It offers a copy constructor, a binary round trip
 * (the name, then the kind as one byte) and value equality on both fields, so copies compare and
 * hash alike.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace ServerManager.Lib.Registry
{
  [Serializable]
  public class RegistryAttribute
  {
    private string name;
    private RegistryValueKind dataType;

    public RegistryAttribute ()
    {
      name = string.Empty;
      dataType = RegistryValueKind.String;
    }

    public RegistryAttribute (RegistryAttribute ra)
    {
      name = ra.name;
      dataType = ra.dataType;
    }

    public RegistryAttribute (string name, RegistryValueKind dataType)
    {
      this.name = name;
      this.dataType = dataType;
    }

    /// <summary>
    /// Reads the layout SerializeOut writes: the name first, then the kind from a single byte.
    /// Changing the order on either side breaks the other.
    /// </summary>
    public RegistryAttribute (BinaryReader br)
    {
      name = br.ReadString ();
      dataType = (RegistryValueKind) br.ReadByte ();
    }

    public string Name
    {
      get {return name; }
      set {name = value;}
    }

    /// <summary>
    /// An empty or null name is the key's unnamed value, shown as "(default)"; ToString returns the
    /// same text with a capital D.
    /// </summary>
    public string DisplayName
    {
      get
      {
        if (string.IsNullOrEmpty (name)) return "(default)";
        return name;
      }
    }

    public RegistryValueKind DataType
    {
      get {return dataType; }
    }

    public void SerializeOut (BinaryWriter bw)
    {
      bw.WriteString (name);
      bw.Write ((byte) dataType);
    }

    public override bool Equals (object obj)
    {
      if (this == obj) return true;

      var ra = obj as RegistryAttribute;
      if (ra == null) return false;

      if (name != ra.name) return false;

      if (dataType != ra.dataType) return false;

      return true;
    }

    public override int GetHashCode ()
    {
      return name.GetHashCode () ^ dataType.GetHashCode ();
    }

    public override string ToString ()
    {
      if (string.IsNullOrEmpty (name)) return "(Default)";
      return name;
    }
  }
}
