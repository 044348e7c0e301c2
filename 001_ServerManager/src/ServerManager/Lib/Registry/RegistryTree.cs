/*
 * Models a registry key as a node name with a parent link and a child array. It is serialized
 * depth first as the name, an Int32 child count, then each child. The parent link is not written;
 * reading restores it by handing each child its new parent.
 */
using System.Collections.Generic;
using System.IO;

namespace ServerManager.Lib.Registry
{
  public class RegistryTree
  {
    public string node;
    public RegistryTree parentKey;
    public RegistryTree[] subKeys;

    public RegistryTree ()
    {
      node = string.Empty;
    }

    public RegistryTree (string node, RegistryTree parentKey)
    {
      this.node = node;
      this.parentKey = parentKey;
    }

    public RegistryTree (BinaryReader br)
    {
      node = br.ReadString ();
      int count = br.ReadInt32 ();
      if (count < 0) throw new InvalidDataException ("Negative sub key count.");

      var keys = new List<RegistryTree> ();
      for (int i = 0; i < count; i++)
      {
        keys.Add (new RegistryTree (br, this));
      }
      subKeys = keys.ToArray ();
    }

    /// <summary>
    /// The chained constructor reads the whole subtree first, then sets this node's parent.
    /// </summary>
    public RegistryTree (BinaryReader br, RegistryTree parentKey) : this (br)
    {
      this.parentKey = parentKey;
    }

    public void SerializeOut (BinaryWriter bw)
    {
      bw.WriteString (node);

      // A node built without reading has null subKeys, which is written as a count of 0.
      int subKeyCount = subKeys == null ? 0 : subKeys.Length;

      bw.Write (subKeyCount);

      if (subKeyCount > 0)
      {
        foreach (RegistryTree subKey in subKeys)
        {
          subKey.SerializeOut (bw);
        }
      }
    }

    /// <summary>
    /// Joins names up the parent chain, skipping empty ones: "" then "SOFTWARE" then "Foo" gives
    /// "SOFTWARE\Foo".
    /// </summary>
    public string Path
    {
      get
      {
        if (parentKey == null) return node;

        string parentPath = parentKey.Path;

        if (string.IsNullOrEmpty (parentPath)) return node;

        return parentPath + "\\" + node;
      }
    }
  }
}
