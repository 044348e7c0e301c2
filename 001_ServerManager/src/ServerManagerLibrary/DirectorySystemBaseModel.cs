/*
 * Provides the generic base for templates that watch a list of directory items. It keeps an
 * insertion-ordered item list plus an IgnoreFileSystemNotFoundErrors flag, and it lets subclasses
 * pick the concrete item type through three CreateItemModel factories. Items are added under a
 * normalized name and rejected if they duplicate one already in the list. They can be found and
 * removed by Name or by a text log item's LogicalFileName. Changes set isDirty, and IsDirty also
 * rolls up the items' own dirty state. The list is persisted as a version byte, the flag, a 16-bit
 * count and then each item, and the load reads back in that same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using XPlatformShared;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class DirectorySystemBaseModel<T> : BaseTemplateTypeModel, IFileSystemBaseModel<T>, IBaseModel, IDataErrorInfo, IDirectoryMonitorModel, IKeyMonitorModel where T : DirectoryItemModel
    {
        #region Fields

        private const byte VERSION_0 = 0;
        /// <summary>
        /// Kept in insertion order. Equals and GenerateNameFromValues use this order, while
        /// ItemModels exposes a copy sorted by Name.
        /// </summary>
        private readonly List<T> itemModels = new();
        private bool ignoreFileSystemNotFoundErrors;

        #endregion

        #region Abstract Properties

        /// <summary>
        /// Subclasses extend these two base columns by yielding them first and then adding their
        /// own.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("KEY", "MASK", XPlatformShared.Data.DataTableDataTypes.StringType, false);
            yield return new ColumnModel("PATH", XPlatformShared.Data.DataTableDataTypes.StringType, true);
        }

        public override IEnumerable<string> GetVariableTags()
        {
            yield return "{KEY}";
            yield return "{MASK}";
            yield return "{LOG}";
            yield return "{FILENAME}";
            yield return "{NET_NAME}";
        }

        #endregion

        #region Constructor

        public DirectorySystemBaseModel()
        {
        }

        /// <summary>
        /// Only the parent constructor applies the defaults. The stream constructor and the copy
        /// constructor take their values from the source instead.
        /// </summary>
        public DirectorySystemBaseModel(TemplateModel parent) : base(parent)
        {
            SetDefaultValues();
        }

        public DirectorySystemBaseModel(TemplateModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public DirectorySystemBaseModel(TemplateModel parent, DirectorySystemBaseModel<T> model) : base(parent, model)
        {
            // Copy is virtual, so a subclass override also runs during copy construction.
            Copy(model);
        }

        /// <summary>
        /// Rebuilds the item list from the source through CreateItemModel(T), so each copied item
        /// is a new object of the subclass's item type.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            if (baseModel is DirectorySystemBaseModel<T> model)
            {
                ignoreFileSystemNotFoundErrors = model.ignoreFileSystemNotFoundErrors;

                itemModels.Clear();
                foreach (T itemModel in model.itemModels)
                    itemModels.Add(CreateItemModel(itemModel));
            }
        }

        private void SetDefaultValues()
        {
            IgnoreFileSystemNotFoundErrors = false;
        }
        /// <summary>
        /// Builds the name from the first inserted item. If that item's name starts with
        /// Share.HOSTNAME, the prefix is stripped. If that item also has exactly one include file,
        /// the file is joined to the path. For example, a remainder X with include file Y gives
        /// DefaultName plus Path.Combine(X, Y) in parentheses. With no items, the base naming is
        /// used.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (itemModels != null && itemModels.Count > 0)
            {
                string value = itemModels[0].Name;
                if (value.StartsWith(Share.HOSTNAME))
                {
                    value = value.Substring(Share.HOSTNAME.Length);

                    if (itemModels[0].IncludeFiles.Count == 1)
                        return DefaultName + " (" + Path.Combine(value, itemModels[0].IncludeFiles.Items[0]) + ")";
                }

                return DefaultName + " (" + value + ")";
            }

            return base.GenerateNameFromValues();
        }
        #endregion

        #region Public Properties

        public virtual string CollectionKey => Resources.DIRECTORY;

        /// <summary>
        /// Marks the model dirty only when the value actually changes.
        /// </summary>
        public bool IgnoreFileSystemNotFoundErrors
        {
            get => ignoreFileSystemNotFoundErrors;
            set
            {
                if (ignoreFileSystemNotFoundErrors != value)
                {
                    ignoreFileSystemNotFoundErrors = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// These defaults cast a new DirectoryItemModel to T. They only succeed when T is
        /// DirectoryItemModel itself, so a subclass with a derived item type must override all
        /// three.
        /// </summary>
        protected virtual T CreateItemModel(string name)
        {
            return (T)new DirectoryItemModel(name);
        }

        protected virtual T CreateItemModel(BinaryReader br)
        {
            return (T)new DirectoryItemModel(br);
        }

        protected virtual T CreateItemModel(T model)
        {
            return (T)new DirectoryItemModel(model);
        }

        #endregion

        #region Item Model Methods

        public void AddItemModel(string name, bool isUnix)
        {
            AddItemModelEx(name, isUnix);
        }

        /// <summary>
        /// Normalizes the name before the duplicate check. With isUnix set, backslashes become
        /// forward slashes, so "\var\log" becomes "/var/log". Returns the new item, or null when an
        /// item with that name already exists.
        /// </summary>
        public T AddItemModelEx(string name, bool isUnix)
        {
            if (isUnix) name = name.Replace('\\', '/');
            else name = Share.GetGenericFromPath(name);

            if (!ContainsItemModel(name))
            {
                T itemModel = CreateItemModel(name);
                itemModels.Add(itemModel);
                isDirty = true;
                return itemModel;
            }

            return default;
        }

        private bool ContainsItemModel(string name)
        {
            foreach (T itemModel in itemModels)
            {
                if (itemModel.Name == name)
                {
                    return true;
                }
            }

            foreach (T itemModel in itemModels)
            {
                if (itemModel.Name == name)
                {
                    return true;
                }

                if (itemModel is TextLogMonitorBaseItemModel tlmbm && tlmbm.LogicalFileName == name)
                {
                    return true;
                }
            }

            return false;
        }

        public bool ContainsItemModel(T itemModel) => itemModels.Find(i => ReferenceEquals(i, itemModel)) != null;

        /// <summary>
        /// An exact Name match takes precedence over a LogicalFileName match on a text log item,
        /// even when the Name match comes later in the list.
        /// </summary>
        public T GetItemModel(string name)
        {
            foreach (T itemModel in itemModels)
            {
                if (itemModel.Name == name)
                {
                    return itemModel;
                }
            }

            foreach (T itemModel in itemModels)
            {
                if (itemModel is TextLogMonitorBaseItemModel tlmbm && tlmbm.LogicalFileName == name)
                {
                    return itemModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the first item that matches by Name or by LogicalFileName. It returns
        /// immediately after Remove, so the foreach enumerator never advances over the modified
        /// list.
        /// </summary>
        public bool RemoveItemModel(string name)
        {
            foreach (T itemModel in itemModels)
            {
                if (itemModel.Name == name)
                {
                    itemModels.Remove(itemModel);
                    isDirty = true;
                    return true;
                }

                if (itemModel is TextLogMonitorBaseItemModel tlmbm && tlmbm.LogicalFileName == name)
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
            if (itemModels.Count > 0)
            {
                itemModels.Clear();
                isDirty = true;
            }
        }

        /// <summary>
        /// Returns a new array sorted by Name on each access. Changing the array does not change
        /// the stored list, and its indices do not match the internal order.
        /// </summary>
        public T[] ItemModels => itemModels.OrderBy(i => i.Name).ToArray();

        #endregion

        #region IBaseModel

        /// <summary>
        /// Dirty if this model's own field is set or if any item reports dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty) return true;
                foreach (T itemModel in itemModels)
                {
                    if (itemModel.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                // Clearing cascades to every item before the base clears the model's own flag.
                if (!value)
                {
                    foreach (T itemModel in itemModels)
                    {
                        itemModel.IsDirty = false;
                    }
                }
                base.IsDirty = value;
            }
        }

        /// <summary>
        /// Items read here are appended to itemModels through CreateItemModel(BinaryReader).
        /// Version 0 is the only format accepted.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            switch (version)
            {
                case VERSION_0:
                    {
                        ignoreFileSystemNotFoundErrors = br.ReadBoolean();

                        ushort count = br.ReadUInt16();
                        for (ushort n = 0; n < count; n++)
                        {
                            itemModels.Add(CreateItemModel(br));
                        }
                    }
                    break;
                default:
                    throw new VersionException(this, version);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.Write(ignoreFileSystemNotFoundErrors);

            // The count is written as an unsigned 16-bit value, so the format holds up to 65535
            // items.
            bw.Write((ushort)itemModels.Count);
            foreach (T itemModel in itemModels)
            {
                itemModel.SerializeOut(bw);
            }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// IDataErrorInfo validation: the ItemModels property reports an error when the list is
        /// empty. Every other property reports none.
        /// </summary>
        public override string this[string columnName] => columnName switch
        {
            nameof(ItemModels) => (itemModels.Count == 0) ? Resources.VALIDATION_ERROR_FILE : null,
            _ => null
        };

        public string Error => null;
        #endregion

        #region Equals / GetHashCode

        /// <summary>
        /// Compares the flag and then the items pairwise in insertion order. The same items added
        /// in a different order compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is not DirectorySystemBaseModel<T> model) return false;
            if (ignoreFileSystemNotFoundErrors != model.ignoreFileSystemNotFoundErrors) return false;
            
            if (itemModels.Count != model.itemModels.Count) return false;
            for (int n = 0; n < itemModels.Count; n++)
            {
                if (!itemModels[n].Equals(model.itemModels[n])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
