/*
 * Keeps the list of directory or file item models a report works on, together with an
 * ignore-not-found flag and a column layout, and stores them in a versioned binary block after the
 * base report data. Items are added by name through AddItemModelEx, which normalises separators
 * and refuses names already taken. Items are looked up or removed either by Name or, for
 * log-monitor items, by LogicalFileName. Subclasses supply item instances through the
 * CreateItemModel overloads, which AddItemModelEx, Copy and SerializeIn call, and they append
 * their own versioned block after this one. Dirty tracking covers the own flag, every item and the
 * columns model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPlatformShared;

namespace ServerManagerLibrary
{
  /// <typeparam name="T">
  /// If this type is not of <c>TextLogMonitor</c>, the <see cref="DirectoryItemModel.Name"/> is taken as a literal file name.
  /// If this type is a <c>TextLogMonitor</c>, the <see cref="DirectoryItemModel.Name"/> is taken as the literal name of a <see cref="TextLogMonitorModel"/>
  /// when this report was created; however, after serialize-out, the store may change the name of a <c>TextLogMonitor</c> via the value of the
  /// <see cref="TextLogMonitorBaseItemModel.LogicalFileName"/>
  /// </typeparam>
  [Serializable]
  public abstract class BaseDirectorySystemReportModel<T> : BaseReportTypeModel, IFileSystemBaseModel<T>
    where T : DirectoryItemModel
  {
    /// <summary>
    /// Format tag written before this class's block; SerializeIn accepts only this value and throws
    /// VersionException for any other.
    /// </summary>
    private const byte VERSION_0 = 0;

    private bool ignoreFileSystemNotFoundErrors;

    /// <summary>
    /// Created by the ReportModel constructor, replaced by Copy and rebuilt by SerializeIn; the
    /// parameterless and parent-only constructors do not set it themselves.
    /// </summary>
    public ColumnsModel ColumnsModel { get; protected set; }

    /// <summary>
    /// <see cref="T"/>s may differ by uniqueness constraints
    /// </summary>
    private readonly List<T> itemModels = new List<T>();

    public BaseDirectorySystemReportModel()
    {
    }

    public BaseDirectorySystemReportModel(ReportModel reportModel)
      : base(reportModel)
    {
      ColumnsModel = new ColumnsModel();
    }
        
    public BaseDirectorySystemReportModel(ReportModel parent, BinaryReader br)
      : base(parent, br)
    {
    }

    public BaseDirectorySystemReportModel(ReportModel parent, BaseDirectorySystemReportModel<T> model)
      : base(parent)
    {
      Copy(model);
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);

      // Fields are copied only when the source is of the same closed generic type; for any other
      // BaseModel only the base part is copied.
      BaseDirectorySystemReportModel<T> brwiModel = baseModel as BaseDirectorySystemReportModel<T>;
      if (brwiModel != null)
      {
        ignoreFileSystemNotFoundErrors = brwiModel.ignoreFileSystemNotFoundErrors;
        // Each item is rebuilt through CreateItemModel(T), so the copy holds new instances rather
        // than sharing the source's items.
        itemModels.Clear();
        foreach (T itemModel in brwiModel.itemModels)
          itemModels.Add(CreateItemModel(itemModel));

        ColumnsModel = new ColumnsModel(brwiModel.ColumnsModel);
      }
    }

    public bool IgnoreFileSystemNotFoundErrors
    {
      get { return ignoreFileSystemNotFoundErrors; }
      set
      {
        if (this.ignoreFileSystemNotFoundErrors == value)
          return;

        this.ignoreFileSystemNotFoundErrors = value;
        isDirty = true;
      }
    }

    /// <summary>
    /// Factory hooks used by AddItemModelEx, SerializeIn and Copy. The base versions build a plain
    /// DirectoryItemModel, so a subclass whose T derives from DirectoryItemModel must override all
    /// three, or the cast throws InvalidCastException.
    /// </summary>
    protected virtual T CreateItemModel(string name)
    {
      return (T)(BaseModel)(new DirectoryItemModel(name));
    }

    protected virtual T CreateItemModel(BinaryReader br)
    {
      return (T)(BaseModel)(new DirectoryItemModel(br));
    }

    protected virtual T CreateItemModel(T model)
    {
      return (T)(BaseModel)(new DirectoryItemModel((DirectoryItemModel)model));
    }

    public void AddItemModel(string name, bool isUnix)
    {
      AddItemModelEx(name, isUnix);
    }

    /// <summary>
    /// Returns the new item, or null when the normalised name is already taken; only in the first
    /// case is the report marked dirty.
    /// </summary>
    public T AddItemModelEx(string name, bool isUnix)
    {
      // On Unix every backslash becomes a forward slash, so logs\a.txt is stored and matched as
      // logs/a.txt; other hosts go through Share.GetGenericFromPath. The duplicate check below
      // runs on the normalised name.
      if (isUnix)
        name = name.Replace('\\', '/');
      else
        name = Share.GetGenericFromPath(name);

      if (!ContainsItemModel(name))
      {
        T itemModel = CreateItemModel(name);
        itemModels.Add(itemModel);
        isDirty = true;
        return itemModel;
      }
      return default(T);
    }

    /// <summary>
    /// A name counts as taken if it equals any item's Name or any log-monitor item's
    /// LogicalFileName, so a new file name cannot collide with a monitor's logical name.
    /// </summary>
    private bool ContainsItemModel(string name)
    {
      // There may be ItemModels that simply don't exist --- they may have been deleted, for example.
      foreach (T itemModel in itemModels)
      {
        if (itemModel.Name == name)
          return true;
      }

      foreach (T itemModel in itemModels)
      {
        if (itemModel.Name == name)
          return true;

        TextLogMonitorBaseItemModel tlmItemModel = itemModel as TextLogMonitorBaseItemModel;
        if (tlmItemModel != null && tlmItemModel.LogicalFileName == name)
          return true;
      }

      return false;
    }

    public bool ContainsItemModel(T itemModel)
    {
      return itemModels.Find(i => i == itemModel) != null;
    }

    /// <summary>
    /// Searches in two passes, so a Name match anywhere wins over a LogicalFileName match earlier
    /// in the list; returns null when neither matches.
    /// </summary>
    public T GetItemModel(string name)
    {
      // There may be ItemModels that simply don't exist --- they may have been deleted, for example. There can't be two of any one name.
      foreach (T itemModel in itemModels)
      {
        if (itemModel.Name == name)
          return itemModel;
      }

      foreach (T itemModel in itemModels)
      {
        TextLogMonitorBaseItemModel tlmItemModel = itemModel as TextLogMonitorBaseItemModel;
        if (tlmItemModel != null && tlmItemModel.LogicalFileName == name)
          return itemModel;
      }

      return default(T);
    }

    /// <summary>
    /// Unlike GetItemModel, this takes the first item matching either Name or LogicalFileName in a
    /// single pass. Returning right after Remove stops the foreach from continuing over the
    /// modified list.
    /// </summary>
    public bool RemoveItemModel(string name)
    {
      // There may be ItemModels that simply don't exist --- they may have been deleted, for example. There can't be two of any one name.
      foreach (T itemModel in itemModels)
      {
        if (itemModel.Name == name)
        {
          itemModels.Remove(itemModel);
          isDirty = true;
          return true;
        }

        TextLogMonitorBaseItemModel tlmItemModel = itemModel as TextLogMonitorBaseItemModel;
        if (tlmItemModel != null && tlmItemModel.LogicalFileName == name)
        {
          itemModels.Remove(itemModel);
          isDirty = true;
          return true;
        }
      }

      return false;
    }

    public void ClearItemModels()
    {
      // Only a non-empty list marks the report dirty, so clearing an empty one leaves IsDirty
      // unchanged.
      if (itemModels.Count > 0)
      {
        itemModels.Clear();
        isDirty = true;
      }
    }

    /// <summary>
    /// Returns a new array sorted by Name; changing it does not change the stored list, whose order
    /// stays the order of insertion or deserialisation.
    /// </summary>
    public T[] ItemModels { get { return itemModels.OrderBy(i => i.Name).ToArray(); } }

    public override bool IsDirty
    {
      get
      {
        if (isDirty)
          return true;

        foreach (T itemModel in itemModels)
        {
          if (itemModel.IsDirty)
            return true;
        }

        if (ColumnsModel.IsDirty)
          return true;

        return false;
      }
      set
      {
        base.IsDirty = value;
        // Clearing propagates to every item and to the columns model; setting true only sets the
        // own flag through the base.
        if (!value)
        {
          foreach (T itemModel in itemModels)
            itemModel.IsDirty = false;

          ColumnsModel.IsDirty = false;
        }
      }
    }

    public string Error { get { return null; } }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // Layout after the base data: version byte, the ignore flag, a ushort item count, that many
      // items read through CreateItemModel, then the columns model; SerializeOut writes the same
      // order.
      byte version = br.ReadByte();

      switch (version)
      {
        case VERSION_0:
          {
            ignoreFileSystemNotFoundErrors = br.ReadBoolean();

            ushort itemModelsCount = br.ReadUInt16();
            // Items are appended to whatever the list already holds.
            for (ushort i = 0; i < itemModelsCount; ++i)
              itemModels.Add(CreateItemModel(br));

            ColumnsModel = new ColumnsModel(br);

            break;
          }

        default:
          {
            throw new VersionException(this, version);
          }
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      bw.Write(VERSION_0);

      bw.Write(ignoreFileSystemNotFoundErrors);

      bw.Write((ushort)itemModels.Count);
      foreach (T itemModel in itemModels)
        itemModel.SerializeOut(bw);

      ColumnsModel.SerializeOut(bw);
    }

    public override string this[string columnName]
    {
      get
      {
        // Validation for the column named ItemModels: a report with no items yields the file error
        // resource, and every other case returns null.
        if (columnName == "ItemModels" && itemModels.Count == 0)
          return Resources.VALIDATION_ERROR_FILE;

        return null;
      }
    }

    public override bool Equals(object obj)
    {
      if (this == obj)
        return true;

      BaseDirectorySystemReportModel<T> that = obj as BaseDirectorySystemReportModel<T>;
      if (that == null)
        return false;

      if (this.ignoreFileSystemNotFoundErrors != that.ignoreFileSystemNotFoundErrors)
        return false;

      if (this.itemModels.Count != that.itemModels.Count)
        return false;
            
      // Items are compared position by position in stored order, so two reports holding the same
      // items added in different orders are not equal, even though ItemModels would list them
      // alike.
      for (int i = 0; i < this.itemModels.Count; ++i)
      {
        if (!this.itemModels[i].Equals(that.itemModels[i]))
          return false;
      }

      if (!this.ColumnsModel.Equals(that.ColumnsModel))
        return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

  }
}
