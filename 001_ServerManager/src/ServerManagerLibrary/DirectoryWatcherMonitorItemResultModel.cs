/*
 * Holds one directory-watcher result: a change type plus target and old paths, layered on the base
 * file result data. It copies these fields between instances, writes them in a versioned binary
 * layout after the base fields, and renders them as a table row or a one-line display message.
 * SerializeIn must read in the same order SerializeOutCommon writes: the base data, then a version
 * byte, a nullable change-type byte, and then the two strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
  public class DirectoryWatcherMonitorItemResultModel : BaseFileResultModel
  {
    /// <summary>
    /// This is the only layout version SerializeIn accepts, and SerializeOutCommon always writes
    /// it.
    /// </summary>
    private const byte VERSION_0 = 0;

    /// <summary>
    /// A null value means no change was recorded, and IsDataValid depends only on whether this is
    /// set.
    /// </summary>
    public WatcherChangeTypes? ChangeType;

    public override ResultTypes ResultType
    {
      get
      {
        return ResultTypes.DirectoryWatcherItem;
      }
    }

    public string TargetPath { get; set; }

    public string OldPath { get; set; }

    public DirectoryWatcherMonitorItemResultModel()
    {
    }

    public DirectoryWatcherMonitorItemResultModel(string mask)
      : base(mask)
    {
    }

    public DirectoryWatcherMonitorItemResultModel(string mask, Exception ex)
      : base(mask, ex)
    {
    }

    public DirectoryWatcherMonitorItemResultModel(string mask, ResultState monitorState, string message)
      : base(mask, monitorState, message)
    {
    }

    public DirectoryWatcherMonitorItemResultModel(string mask, string fileName)
      : base(mask, fileName)
    {
    }

    public DirectoryWatcherMonitorItemResultModel(string mask, string fileName, Exception ex)
      : base(mask, fileName, ex)
    {
    }

    public DirectoryWatcherMonitorItemResultModel(string mask, string fileName, ResultState monitorState, string message)
      : base(mask, fileName, monitorState, message)
    {
    }

    // Create From pre deserialize
    public DirectoryWatcherMonitorItemResultModel(BinaryReader br) : base(br)
    {
    }

    // Copy constructor
    public DirectoryWatcherMonitorItemResultModel(DirectoryWatcherMonitorItemResultModel model) : base(model)
    {
    }

    // Clone copy
    public override ResultModel CreateCopy()
    {
      return new DirectoryWatcherMonitorItemResultModel(this);
    }

    // Regular Copy
    public override void Copy(BaseModel baseModel)
    {
      // The base fields are always copied, but the three watcher fields are copied only when the
      // source is this same type; otherwise they keep their current values.
      base.Copy(baseModel);
      // Is obj the same type as instance
      if (baseModel is DirectoryWatcherMonitorItemResultModel model)
      {
        this.ChangeType = model.ChangeType;
        this.TargetPath = model.TargetPath;
        this.OldPath = model.OldPath;
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);
      var version = br.ReadByte();
      // Since version is a byte and VERSION_0 is zero, this throws for any byte other than 0.
      if (version < VERSION_0 || version > VERSION_0)
        throw new VersionException(this, version);

      var byteNull = br.ReadNullableByte();
      if (byteNull.HasValue)
      {
        // This turns the byte written by SerializeOutCommon back into the enum; a missing value
        // leaves ChangeType as it was.
        ChangeType = (WatcherChangeTypes)byteNull.Value;
      }

      TargetPath = br.ReadString();
      OldPath = br.ReadString();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      SerializeOutCommon(bw);
    }

    public override void SerializeOutToHistory(BinaryWriter bw)
    {
      // The history output appends the same tail as SerializeOut, after whatever the base class
      // writes.
      base.SerializeOutToHistory(bw);
      SerializeOutCommon(bw);
    }

    private void SerializeOutCommon(BinaryWriter bw)
    {
      bw.Write(VERSION_0);
      // The enum is narrowed to a byte and written as a nullable byte, so an unset ChangeType
      // stays distinguishable on read.
      bw.Write(ChangeType.HasValue ? (byte)ChangeType : (byte?)null);
      bw.WriteString(TargetPath);
      bw.WriteString(OldPath);
    }

    public string[] GetColumnHeaders()
    {
      // The header order must match ToRow: change type, target path, then old path shown under the
      // source label.
      return new string[]
      {
        Resources.CHANGE_TYPE,
        Resources.TARGET_PATH,
        Resources.SOURCE_PATH
      };
    }

    public object[] ToRow()
    {
      return new List<object>
      {
        ChangeTypeString,
        TargetPath,
        OldPath
      }.ToArray();
    }

    public override bool IsDataValid
    {
      get
      {
        return ChangeType.HasValue;
      }
    }

    public override string DisplayMessage
    {
      get
      {
        // An explicit Message overrides the built text; for example, Renamed with OldPath "a.txt"
        // yields three entries, while an empty OldPath yields only two.
        if (!string.IsNullOrEmpty(Message))
          return Message;

        if (IsDataValid)
        {
          Dictionary<string, object> dic = new Dictionary<string, object>()
          {
            { Resources.CHANGE_TYPE, ChangeTypeString},
            { Resources.TARGET_PATH, TargetPath }
          };

          if (!string.IsNullOrEmpty(OldPath))
            dic.Add(Resources.SOURCE_PATH, OldPath);

          return dic.ToLine();
        }

        return base.DisplayMessage;
      }
    }

    public string ChangeTypeString
    {
      get
      {
        // This returns null when ChangeType is unset, so rows show an empty change type.
        if (!ChangeType.HasValue)
          return null;

        return ChangeType.Value.ToString();
      }
    }
  }
}
