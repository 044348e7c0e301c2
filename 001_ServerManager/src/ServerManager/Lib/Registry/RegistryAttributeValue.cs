/*
 * Holds the data of one registry value next to its RegistryAttribute, with a separate field for
 * each kind (string, string array, 32-bit, 64-bit, bytes). Only the field that matches
 * Attribute.DataType carries meaning. SerializeOut, the BinaryReader constructor, ToString, Equals
 * and GetHashCode all switch on that kind to pick the field. The property setters raise a dirty
 * flag when a value changes and SerializeOut clears it, so IsDirty means changed since
 * construction or since the last write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Registry
{
  [Serializable]
  public class RegistryAttributeValue
  {
    private bool isDirty;
    private RegistryAttribute attribute;
    private byte[] binaryValue;
    private string strValue;
    private string[] strValues;
    private uint uint32Value;
    private ulong uint64Value;

    public RegistryAttributeValue ()
    {
      attribute = new RegistryAttribute ();
      strValue = string.Empty;
    }

    /// <summary>
    /// Deep copy: the attribute and both arrays are duplicated, so editing the copy's arrays leaves
    /// the source untouched. The dirty flag is not copied and starts false.
    /// </summary>
    public RegistryAttributeValue (RegistryAttributeValue value)
    {
      attribute = new RegistryAttribute (value.attribute);

      if (value.binaryValue != null)
      {
        binaryValue = new byte[value.binaryValue.Length];
        for (int i = 0; i < binaryValue.Length; i++)
        {
          binaryValue[i] = value.binaryValue[i];
        }
      }

      strValue = value.strValue;

      if (value.strValues != null)
      {
        strValues = new string[value.strValues.Length];
        for (int i = 0; i < strValues.Length; i++)
        {
          strValues[i] = value.strValues[i];
        }
      }

      uint32Value = value.uint32Value;
      uint64Value = value.uint64Value;
    }

    /// <summary>
    /// Gives the field for the attribute's kind an empty value. Unknown gets every field emptied,
    /// while kinds with no case keep the language defaults, so strValue and the arrays stay null.
    /// </summary>
    public RegistryAttributeValue (RegistryAttribute registryAttribute)
    {
      attribute = registryAttribute;

      switch (attribute.DataType)
      {
        case RegistryValueKind.String:
        case RegistryValueKind.ExpandString:
          strValue = string.Empty;
          break;
        case RegistryValueKind.DWord:
          uint32Value = 0;
          break;
        case RegistryValueKind.QWord:
          uint64Value = 0;
          break;
        case RegistryValueKind.MultiString:
          strValues = new string[0];
          break;
        case RegistryValueKind.Binary:
          binaryValue = new byte[0];
          break;
        case RegistryValueKind.Unknown:
          InitializeValues ();
          break;
      }
    }

    /// <summary>
    /// The typed constructors store the argument as given, arrays by reference, and do not check
    /// that it fits the attribute's kind.
    /// </summary>
    public RegistryAttributeValue (RegistryAttribute registryAttribute, byte[] value)
    {
      attribute = registryAttribute;
      binaryValue = value;
    }

    public RegistryAttributeValue (RegistryAttribute registryAttribute, string value)
    {
      attribute = registryAttribute;
      strValue = value;
    }

    public RegistryAttributeValue (RegistryAttribute registryAttribute, string[] value)
    {
      attribute = registryAttribute;
      strValues = value;
    }

    public RegistryAttributeValue (RegistryAttribute registryAttribute, uint value)
    {
      attribute = registryAttribute;
      uint32Value = value;
    }

    public RegistryAttributeValue (RegistryAttribute registryAttribute, ulong value)
    {
      attribute = registryAttribute;
      uint64Value = value;
    }

    /// <summary>
    /// Reads the layout SerializeOut writes: the attribute, then a payload chosen by its kind.
    /// MultiString and Binary carry an Int32 count first, and a negative count throws
    /// InvalidDataException. Kinds without a payload read nothing further and get all fields
    /// emptied.
    /// </summary>
    public RegistryAttributeValue (BinaryReader br)
    {
      attribute = new RegistryAttribute (br);

      switch (attribute.DataType)
      {
        case RegistryValueKind.String:
        case RegistryValueKind.ExpandString:
          strValue = br.ReadString ();
          break;
        case RegistryValueKind.MultiString:
          int count = br.ReadInt32 ();
          if (count < 0) throw new InvalidDataException ("Negative string count.");
          var values = new List<string> ();
          for (int i = 0; i < count; i++)
          {
            values.Add (br.ReadString ());
          }
          strValues = values.ToArray ();
          break;
        case RegistryValueKind.DWord:
          uint32Value = br.ReadUInt32 ();
          break;
        case RegistryValueKind.QWord:
          uint64Value = br.ReadUInt64 ();
          break;
        case RegistryValueKind.Binary:
          int length = br.ReadInt32 ();
          binaryValue = ReadBytes (br, length);
          break;
        default:
          InitializeValues ();
          break;
      }
    }

    /// <summary>
    /// Reads in chunks of at most 81920 bytes, so a large declared length only costs memory as data
    /// actually arrives; a length of 200000 reads 81920, 81920, then 36160. If the stream ends
    /// early, an empty chunk stops the loop and a shorter array is returned rather than an error.
    /// </summary>
    private static byte[] ReadBytes (BinaryReader br, int length)
    {
      if (length < 0) throw new InvalidDataException ("Negative byte count.");

      using (var ms = new MemoryStream ())
      {
        int remaining = length;
        while (remaining > 0)
        {
          byte[] chunk = br.ReadBytes (Math.Min (remaining, 81920));
          if (chunk.Length == 0) break;
          ms.Write (chunk, 0, chunk.Length);
          remaining -= chunk.Length;
        }
        return ms.ToArray ();
      }
    }

    private void InitializeValues ()
    {
      strValue = string.Empty;
      uint32Value = 0;
      uint64Value = 0;
      strValues = new string[0];
      binaryValue = new byte[0];
    }

    public RegistryAttribute Attribute
    {
      get {return attribute; }
    }

    public bool IsDirty
    {
      get {return isDirty; }
    }

    /// <summary>
    /// Setters compare before assigning, so writing the same value keeps IsDirty false; strings
    /// compare by content.
    /// </summary>
    public string StrValue
    {
      get {return strValue; }
      set
      {
        if (strValue != value)
        {
          strValue = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Arrays compare by reference here. Assigning a new array with equal contents still marks the
    /// value dirty, while changing elements of the current array in place does not.
    /// </summary>
    public string[] StrValues
    {
      get {return strValues; }
      set
      {
        if (strValues != value)
        {
          strValues = value;
          isDirty = true;
        }
      }
    }

    public uint UInt32Value
    {
      get {return uint32Value; }
      set
      {
        if (uint32Value != value)
        {
          uint32Value = value;
          isDirty = true;
        }
      }
    }

    public ulong UInt64Value
    {
      get {return uint64Value; }
      set
      {
        if (uint64Value != value)
        {
          uint64Value = value;
          isDirty = true;
        }
      }
    }

    public byte[] BinaryValue
    {
      get {return binaryValue; }
      set
      {
        if (binaryValue != value)
        {
          binaryValue = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Writes the attribute and then only the field for its kind, matching the reader above. Kinds
    /// without a case write no payload, which is what the reader's default branch expects.
    /// WriteStrings and WriteBytes have to emit an Int32 count ahead of the items for that reader.
    /// Writing resets IsDirty.
    /// </summary>
    public void SerializeOut (BinaryWriter bw)
    {
      attribute.SerializeOut (bw);

      switch (attribute.DataType)
      {
        case RegistryValueKind.String:
        case RegistryValueKind.ExpandString:
          bw.WriteString (strValue);
          break;
        case RegistryValueKind.MultiString:
          bw.WriteStrings (strValues);
          break;
        case RegistryValueKind.DWord:
          bw.Write (uint32Value);
          break;
        case RegistryValueKind.QWord:
          bw.Write (uint64Value);
          break;
        case RegistryValueKind.Binary:
          bw.WriteBytes (binaryValue);
          break;
      }

      isDirty = false;
    }

    /// <summary>
    /// Formats by kind for display. DWord 255 gives "0x000000ff (255)", QWord pads to 16 hex
    /// digits, and multi-strings are joined with CRLF.
    /// </summary>
    public override string ToString ()
    {
      switch (attribute.DataType)
      {
        case RegistryValueKind.String:
        case RegistryValueKind.ExpandString:
          return strValue;
        case RegistryValueKind.MultiString:
          return String.Join ("\r\n", strValues);
        case RegistryValueKind.DWord:
          return String.Format ("0x{0:x8} ({0})", uint32Value);
        case RegistryValueKind.QWord:
          return String.Format ("0x{0:x16} ({0})", uint64Value);
        case RegistryValueKind.Binary:
          return ByteHelper.ToHexString (binaryValue);
        case RegistryValueKind.Unknown:
          return "(zero-length binary value)";
        default:
          return String.Empty;
      }
    }

    /// <summary>
    /// Two values are equal when their attributes match (name and kind) and the field for that kind
    /// matches, with arrays compared element by element. Kinds without a case are equal on the
    /// attribute alone.
    /// </summary>
    public override bool Equals (object obj)
    {
      if (this == obj) return true;

      var value = obj as RegistryAttributeValue;
      if (value == null) return false;

      if (!attribute.Equals (value.attribute)) return false;

      switch (attribute.DataType)
      {
        case RegistryValueKind.String:
        case RegistryValueKind.ExpandString:
          if (strValue != value.strValue) return false;
          break;
        case RegistryValueKind.MultiString:
          if (strValues.Length != value.strValues.Length) return false;
          for (int i = 0; i < strValues.Length; i++)
          {
            if (strValues[i] != value.strValues[i]) return false;
          }
          break;
        case RegistryValueKind.DWord:
          if (uint32Value != value.uint32Value) return false;
          break;
        case RegistryValueKind.QWord:
          if (uint64Value != value.uint64Value) return false;
          break;
        case RegistryValueKind.Binary:
          if (binaryValue.Length != value.binaryValue.Length) return false;
          for (int i = 0; i < binaryValue.Length; i++)
          {
            if (binaryValue[i] != value.binaryValue[i]) return false;
          }
          break;
      }

      return true;
    }

    public override int GetHashCode ()
    {
      // Uses only the field that Equals compares for the attribute's type.
      int hash = 17;
      switch (attribute.DataType)
      {
        case RegistryValueKind.String:
        case RegistryValueKind.ExpandString:
          return strValue == null ? 0 : strValue.GetHashCode ();
        case RegistryValueKind.MultiString:
          if (strValues != null)
          {
            foreach (string s in strValues)
            {
              // Order-sensitive combine: strings with hashes h1 and h2 give (17*31 + h1)*31 + h2,
              // wrapping on overflow because of unchecked.
              hash = unchecked (hash * 31 + (s == null ? 0 : s.GetHashCode ()));
            }
          }
          return hash;
        case RegistryValueKind.DWord:
          return uint32Value.GetHashCode ();
        case RegistryValueKind.QWord:
          return uint64Value.GetHashCode ();
        case RegistryValueKind.Binary:
          if (binaryValue != null)
          {
            foreach (byte b in binaryValue)
            {
              // Bytes {1, 2} give 17*31 + 1 = 528, then 528*31 + 2 = 16370.
              hash = unchecked (hash * 31 + b);
            }
          }
          return hash;
        // Kinds that Equals judges on the attribute alone all hash to 0, which keeps the hashes of
        // equal objects equal.
        default:
          return 0;
      }
    }
  }
}
