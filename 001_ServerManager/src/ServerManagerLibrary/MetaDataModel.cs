using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  #region Log Meta Data

  // Meta Data model, contains the CSTools/CSMon meta data (id, name)
  // In addition contains key value pairs of a Meta Data dictionary
  //
  public class MetaDataModel : BaseModel
  {
    #region constants

    // constants
    private const byte VERSION_0 = 0;

    #endregion

    #region properties

    // id of CSTools/CSMon log file
    public uint Id;

    // name of the CSTools/CSMon log file
    public string Name;

    // key value pairs of the Mta Data dictionary
    public Dictionary<string, object> MetaData;

    #endregion

    #region public constructors

    /// <summary>
    /// Only this constructor creates an empty dictionary, which SerializeIn then fills.
    /// </summary>
    public MetaDataModel()
    {
      this.MetaData = new Dictionary<string, object>();
    }

    /// <summary>
    /// The dictionary passed in is kept as it is, so SerializeIn fails if it is null and throws on
    /// a key that is already there.
    /// </summary>
    public MetaDataModel(Dictionary<string, object> metaData)
    {
      this.MetaData = metaData;
    }

    #endregion

    #region ISerialize Implementations

    // De-serializes this object from a binary reader
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // Read the version of this class expects
      Int32 version = br.ReadByte();

      if (version != VERSION_0)
        // throw and exception if versions do not match
        throw new VersionException(this, version);

      // Read CSTools/CSMon log file id
      this.Id = br.ReadUInt32();

      // Read CSTools/CSMon log file name
      this.Name = br.ReadString();

      // read the number of key/value pairs (metadata)
      var count = (Int32)br.ReadInt32();

      // deserialize each key value pair
      for (var i = 0; i < count; i++)
      {
        // read key
        var key = br.ReadString();

        // read value
        var value = br.ReadString();

        // add the key value pair to the meta data
        this.MetaData.Add(key, value);
      }
    }

    // Serializes this object to a binary writer
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // write version
      bw.Write(VERSION_0);

      // write the CSTools/CSMon log file id
      bw.Write(this.Id);

      // write the CSTools/CSMon log file name
      bw.WriteString(this.Name);

      // write the count of key value pairs (metadata)
      bw.Write(this.MetaData.Count);

      // write each key value pair
      foreach (var kvp in MetaData)
      {
        // write the key
        bw.WriteString(kvp.Key);

        // write the value
        bw.WriteString(kvp.Value.ToString());
      }
    }


    #endregion
  }
  #endregion
}
