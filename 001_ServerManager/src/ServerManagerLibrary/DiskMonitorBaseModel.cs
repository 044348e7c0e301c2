/*
 * Generic base for disk-monitor templates, holding a list of disk items of type T, a scan method,
 * a flag for disk-not-found errors, and an exclusions list. Subclasses supply the CreateItemModel
 * overloads, which build items from a name, a stream or an existing item. Mutators set isDirty
 * only on a real change, and IsDirty also reports changes made inside items and exclusions. The
 * writer always emits version 3. The reader accepts versions 0 to 3 and upgrades older data, for
 * example by rewriting two-character names ending in "$" into drive-letter form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable()]
  public abstract class DiskMonitorBaseModel<T> : BaseTemplateTypeModel, IDiskMonitorModel, IKeyMonitorModel
    where T : DiskMonitorBaseItemModel
  {
    #region Version Tracking

    /// <summary>
    /// SerializeIn accepts VERSION_0 through VERSION_3, and SerializeOut always writes VERSION_3.
    /// </summary>
    private const byte VERSION_0 = 0x00;
    private const byte VERSION_1 = 0x01;
    private const byte VERSION_2 = 0x02;
    private const byte VERSION_3 = 0x03;

    #endregion

    #region Main Properties

    private bool ignoreDiskNotFoundErrors;

    private DiskMonitorScanMethodTypes scanMethodType;

    #endregion

    #region Constructors

    public DiskMonitorBaseModel()
    {
    }

    /// <summary>
    /// Only newly created templates get defaults, including one ALL disk entry; the stream and copy
    /// constructors start with no disks.
    /// </summary>
    public DiskMonitorBaseModel(TemplateModel parent) : base(parent)
    {
      SetDefaultValues();
    }

    public DiskMonitorBaseModel(TemplateModel parent, BinaryReader br) : base(parent, br)
    {
    }

    /// <summary>
    /// The item list is still empty here, so Copy fills it only with copies of the source's items.
    /// </summary>
    public DiskMonitorBaseModel(TemplateModel parent, DiskMonitorBaseModel<T> model) : base(parent)
    {
      Copy(model);
    }

    #endregion

    #region Common Model Functions that Should Not Change

    /// <summary>
    /// Items are appended, not replaced, and each copy is built through CreateItemModel(T).
    /// Exclusions become a new StringListModel built from the source's list.
    /// </summary>
    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);

      DiskMonitorBaseModel<T> model = baseModel as DiskMonitorBaseModel<T>;

      if (model != null)
      {
        scanMethodType = model.scanMethodType;
        ignoreDiskNotFoundErrors = model.ignoreDiskNotFoundErrors;

        foreach (T item in model.itemModels)
        {
          itemModels.Add(CreateItemModel(item));
        }

        Exclusions = new StringListModel(model.Exclusions);
      }
    }

    #endregion

    #region Custom Model Functions

    /// <summary>
    /// Adding the ALL disk through AddDisk marks the new model dirty.
    /// </summary>
    private void SetDefaultValues()
    {
      scanMethodType = DiskMonitorScanMethodTypes.Discover;
      ignoreDiskNotFoundErrors = false;
      Exclusions = new StringListModel();

      AddDisk(Resources.PARENTHESIS_ALL);
    }

    /// <summary>
    /// Names are sorted, joined with ", " and wrapped in parentheses. Example: disks "D:" and "C:"
    /// give DefaultName followed by " (C:, D:)". With no disks the result is DefaultName followed
    /// by a trailing space.
    /// </summary>
    public override string GenerateNameFromValues()
    {
      List<T> knownDisks = itemModels.OrderBy(x => x.Name).ToList();

      StringBuilder names = new StringBuilder();

      for (int i = 0; i < knownDisks.Count; i++)
      {
        if (i == 0)
        {
          names.Append("(");
        }
        else
        {
          names.Append(", ");
        }

        names.Append(knownDisks[i].Name);

        if (i + 1 == knownDisks.Count)
        {
          names.Append(")");
        }
      }

      return string.Format("{0} {1}", DefaultName, names);
    }
    #endregion

    #region Getters And Setters

    public string CollectionKey
    {
      get
      {
        return Resources.DISK;
      }
    }

    /// <summary>
    /// Like IgnoreDiskNotFoundErrors, this setter marks the model dirty only when the value
    /// actually changes.
    /// </summary>
    public DiskMonitorScanMethodTypes ScanMethodType
    {
      get
      {
        return scanMethodType;
      }
      set
      {
        if (scanMethodType != value)
        {
          scanMethodType = value;
          isDirty = true;
        }
      }
    }

    public bool IgnoreDiskNotFoundErrors
    {
      get
      {
        return ignoreDiskNotFoundErrors;
      }
      set
      {
        if (ignoreDiskNotFoundErrors != value)
        {
          ignoreDiskNotFoundErrors = value;
          isDirty = true;
        }
      }
    }

    public void AddDisk(string name)
    {
      AddDiskEx(name);
    }

    /// <summary>
    /// Lookup ignores case, so adding "c:" when "C:" exists returns the existing item and leaves
    /// isDirty untouched.
    /// </summary>
    public T AddDiskEx(string name)
    {
      if (!ContainsDisk(name))
      {
        T model = CreateItemModel(name);
        itemModels.Add(model);
        isDirty = true;

        return model;
      }

      return GetDisk(name);
    }

    public bool ContainsDisk(string name)
    {
      foreach (T model in itemModels)
      {
        if (string.Compare(model.Name, name, true) == 0)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Returns null when no name matches, because T is constrained to a class.
    /// </summary>
    public T GetDisk(string name)
    {
      foreach (T model in itemModels)
      {
        if (string.Compare(model.Name, name, true) == 0)
        {
          return model;
        }
      }

      return default(T);
    }

    /// <summary>
    /// Matching here is case-sensitive, unlike ContainsDisk and GetDisk. The method returns right
    /// after Remove, so the foreach never advances over the changed list, which would otherwise
    /// throw.
    /// </summary>
    public bool RemoveDisk(string name)
    {
      foreach (T key in itemModels)
      {
        if (key.Name == name)
        {
          itemModels.Remove(key);
          isDirty = true;

          return true;
        }
      }

      return false;
    }

    public void ClearDisks()
    {
      if (itemModels.Count > 0)
      {
        itemModels.Clear();
        isDirty = true;
      }
    }

    /// <summary>
    /// Returns a sorted snapshot array whose elements are the same item objects as in the list.
    /// </summary>
    public T[] ItemModels
    {
      get
      {
        return itemModels.OrderBy(i => i.Name).ToArray();
      }
    }

    /// <summary>
    /// Reports dirty if this model, any item or the exclusions changed. Setting false clears the
    /// items and exclusions as well; setting true only reaches the base.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (isDirty)
        {
          return true;
        }

        if (itemModels.Any(item => item.IsDirty))
        {
          return true;
        }

        if (Exclusions.IsDirty)
        {
          return true;
        }

        return false;
      }
      set
      {
        if (!value)
        {
          Exclusions.IsDirty = false;

          foreach (T item in itemModels)
          {
            item.IsDirty = false;
          }
        }

        base.IsDirty = value;
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Stream order: base data, version, scan method byte, flag, ushort item count, items,
    /// exclusions.
    /// </summary>
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      int version = br.ReadByte();

      if (version < VERSION_0 || version > VERSION_3)
      {
        throw new VersionException(this, version);
      }

      scanMethodType = (DiskMonitorScanMethodTypes)br.ReadByte();
      ignoreDiskNotFoundErrors = br.ReadBoolean();

      ushort itemCount = br.ReadUInt16();

      for (ushort index = 0; index < itemCount; index++)
      {
        itemModels.Add(CreateItemModel(br));
      }

      // For versions up to 2, a two-character name ending in "$" becomes letter plus colon, for
      // example "C$" becomes "C:". Other names are kept.
      if (version <= VERSION_2)
      {
        foreach (T item in itemModels)
        {
          if (item.Name.EndsWith("$") && item.Name.Length == 2)
          {
            item.Name = string.Format(@"{0}:", item.Name[0]);
          }
        }
      }

      // Version 0 stored exclusions inline as a ushort count followed by strings; later versions
      // use StringListModel's own format.
      if (version > VERSION_0)
      {
        Exclusions = new StringListModel(br);
      }
      else
      {
        Exclusions = new StringListModel();

        ushort count = br.ReadUInt16();

        for (ushort i = 0; i < count; i++)
        {
          Exclusions.Add(br.ReadString(), true);
        }
      }

      // Exclusions are snapshotted, cleared and re-added, applying the same "$" rewrite while
      // keeping their order.
      if (version <= VERSION_2)
      {
        string[] exclusions = Exclusions.Items.ToArray();

        Exclusions.Clear();

        foreach (string exclusion in exclusions)
        {
          string adjustedExclusion = exclusion;

          if (adjustedExclusion.EndsWith("$") && adjustedExclusion.Length == 2)
          {
            adjustedExclusion = string.Format(@"{0}:", adjustedExclusion[0]);
          }

          Exclusions.Add(adjustedExclusion, true);
        }
      }
    }

    /// <summary>
    /// The count is written as a ushort, so the list must hold at most 65535 items to match what
    /// SerializeIn reads.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_3);
      bw.Write((byte)scanMethodType);
      bw.Write(ignoreDiskNotFoundErrors);

      bw.Write((ushort)itemModels.Count);

      foreach (T item in itemModels)
      {
        item.SerializeOut(bw);
      }

      Exclusions.SerializeOut(bw);
    }

    #endregion

    #region Object Functions

    /// <summary>
    /// Items are compared pairwise in list order, not sorted order, so the same disks added in a
    /// different order compare unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      DiskMonitorBaseModel<T> model = obj as DiskMonitorBaseModel<T>;

      if (model == null)
      {
        return false;
      }

      if (scanMethodType != model.scanMethodType)
      {
        return false;
      }

      if (ignoreDiskNotFoundErrors != model.ignoreDiskNotFoundErrors)
      {
        return false;
      }

      if (!Exclusions.Equals(model.Exclusions))
      {
        return false;
      }

      if (itemModels.Count != model.itemModels.Count)
      {
        return false;
      }

      for (int i = 0; i < itemModels.Count; i++)
      {
        if (!itemModels[i].Equals(model.itemModels[i]))
        {
          return false;
        }
      }

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    #region Error Provider

    /// <summary>
    /// Reports a validation error only for the ItemModels column, and only when the list is empty.
    /// </summary>
    public override string this[string columnName]
    {
      get
      {
        if (columnName == "ItemModels" && itemModels.Count == 0)
        {
          return Resources.VALIDATION_ERROR_DISK;
        }

        return null;
      }
    }

    #endregion

    #region IKeyMonitorModel Functions

    #region Abstract Functions

    /// <summary>
    /// Used by AddDiskEx, SerializeIn and Copy respectively, so subclasses decide the concrete item
    /// type.
    /// </summary>
    protected abstract T CreateItemModel(string name);

    protected abstract T CreateItemModel(BinaryReader br);

    protected abstract T CreateItemModel(T model);

    #endregion

    /// <summary>
    /// The summary report offers one column, the disk key.
    /// </summary>
    public override IEnumerable<ColumnModel> SummaryReportOptions()
    {
      yield return new ColumnModel("KEY", "DISK", default(DataTableDataTypes), true);
    }

    #endregion

    #region Fields

    /// <summary>
    /// Kept in insertion order; the ItemModels property exposes a sorted view of it.
    /// </summary>
    private readonly List<T> itemModels = new List<T>();

    public StringListModel Exclusions;

    #endregion

    public override ResultTypes ResultType
    {
      get
      {
        return ResultTypes.KeyCollection;
      }
    }
  }
}
