/*
 * Keeps a list of named log items, looked up case-insensitively by name, plus a flag for ignoring
 * missing logs, with dirty tracking that also covers the items. Derived classes supply the item
 * type through the three CreateItemModel factories, used for adding by name, reading from a stream
 * and copying. Items are stored in insertion order but exposed sorted by name, and the stream
 * holds a version byte, a 16-bit count, the items and the flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ServerManagerLibrary
{
  public abstract class LogBaseModel<T> : BaseModel where T : BasePkNameModel
  {
    private const byte VERSION_0 = 0;
    private bool ignoreLogNotFoundErrors;
    private readonly List<T> itemModels = new List<T>();

    protected abstract T CreateItemModel(string name);

    protected abstract T CreateItemModel(BinaryReader br);

    protected abstract T CreateItemModel(T model);

    public LogBaseModel()
    {
    }

    public LogBaseModel(BinaryReader br)
      : base(br)
    {
    }

    /// <summary>
    /// Each item goes through the CreateItemModel(T) factory instead of being added by reference.
    /// </summary>
    public LogBaseModel(LogBaseModel<T> model)
    {
      foreach (T itemModel in model.itemModels)
        this.itemModels.Add(this.CreateItemModel(itemModel));
      this.ignoreLogNotFoundErrors = model.ignoreLogNotFoundErrors;
    }

    public bool IgnoreNotFoundErrors
    {
      get => this.ignoreLogNotFoundErrors;
      set
      {
        if (this.ignoreLogNotFoundErrors == value)
          return;
        this.ignoreLogNotFoundErrors = value;
        this.isDirty = true;
      }
    }

    /// <summary>
    /// Returns null instead of adding when the name already exists in any letter case, so callers
    /// must check the result; AddLog("System") after "system" gives null.
    /// </summary>
    public T AddLog(string name)
    {
      if (this.ContainsLog(name))
        return default (T);
      T itemModel = this.CreateItemModel(name);
      this.itemModels.Add(itemModel);
      this.isDirty = true;
      return itemModel;
    }

    public bool ContainsLog(string name)
    {
      foreach (T itemModel in this.itemModels)
      {
        if (string.Compare(itemModel.Name, name, true) == 0)
          return true;
      }
      return false;
    }

    public T GetLog(string name)
    {
      foreach (T itemModel in this.itemModels)
      {
        if (string.Compare(itemModel.Name, name, true) == 0)
          return itemModel;
      }
      return default (T);
    }

    /// <summary>
    /// Only the first case-insensitive match is removed, and the method returns right after the
    /// removal, so the loop never continues over the changed list.
    /// </summary>
    public bool RemoveLog(string name)
    {
      foreach (T itemModel in this.itemModels)
      {
        if (string.Compare(itemModel.Name, name, true) == 0)
        {
          this.itemModels.Remove(itemModel);
          this.isDirty = true;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Marks dirty only when there was something to remove.
    /// </summary>
    public void Clear()
    {
      if (this.itemModels.Count <= 0)
        return;
      this.itemModels.Clear();
      this.isDirty = true;
    }

    public T[] ItemModels
    {
      // Builds a new array sorted by Name on each call; the stored order stays insertion order,
      // which is also the order SerializeOut writes.
      get => this.itemModels.OrderBy<T, string>((Func<T, string>) (i => i.Name)).ToArray<T>();
    }

    public override bool IsDirty
    {
      get
      {
        if (this.isDirty)
          return true;
        foreach (T itemModel in this.itemModels)
        {
          if (itemModel.IsDirty)
            return true;
        }
        return false;
      }
      // Setting false also clears every item, while setting true marks only this level.
      set
      {
        if (!value)
        {
          foreach (T itemModel in this.itemModels)
            itemModel.IsDirty = false;
        }
        base.IsDirty = value;
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);
      int num = (int) br.ReadByte();
      if (num != 0)
        throw new VersionException((object) this, num);
      // Items read here are appended to any already held.
      ushort num1 = br.ReadUInt16();
      for (ushort index = 0; index < num1; ++index)
        this.itemModels.Add(this.CreateItemModel(br));
      this.ignoreLogNotFoundErrors = br.ReadBoolean();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      bw.Write((byte) 0);
      // The count is written as a 16-bit value, the width SerializeIn reads back.
      bw.Write((ushort) this.itemModels.Count);
      foreach (T itemModel in this.itemModels)
        itemModel.SerializeOut(bw);
      bw.Write(this.ignoreLogNotFoundErrors);
    }

    /// <summary>
    /// Validation hook that reports VALIDATION_ERROR_LOG for ItemModels when no log is configured,
    /// and null for every other column or state.
    /// </summary>
    public override string this[string columnName] => columnName == "ItemModels" && this.itemModels.Count == 0 ? Resources.VALIDATION_ERROR_LOG : (string) null;
  }
}
