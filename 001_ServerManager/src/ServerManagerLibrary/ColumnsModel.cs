/*
 * Describes the column layout of a report view: the ordered column list, plus sort-by and group-by
 * entries that refer to columns by key. The single-value SortByColumn, SortDirection and
 * GroupByColumn properties read and replace only the first entry of each list. IsDirty combines
 * the model's own flag with the three lists. SerializeOut writes version 2, which holds all three
 * lists. SerializeIn still accepts versions 0 and 1, which stored one sort key, its direction and
 * one group key. CopyDataTableDefinition pushes the whole layout into a DataTableEx.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class ColumnsModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        #region construction and initialization
        /// <summary>
        /// Starts with empty column, sort-by and group-by lists, because the IsDirty getter and the
        /// lookup helpers read all three without null checks.
        /// </summary>
        public ColumnsModel()
        {
            Columns = new ListModel<ColumnModel>();
            SortBys = new ListModel<SortByModel>();
            GroupBys = new ListModel<SortByModel>();
        }

        public ColumnsModel(ColumnModel[] columnModels)
        {
            Columns = new ListModel<ColumnModel>(columnModels);
            SortBys = new ListModel<SortByModel>();
            GroupBys = new ListModel<SortByModel>();
        }

        public ColumnsModel(IEnumerable<ColumnModel> columnModels)
        {
            Columns = new ListModel<ColumnModel>(columnModels);
            SortBys = new ListModel<SortByModel>();
            GroupBys = new ListModel<SortByModel>();
        }

        public ColumnsModel(BinaryReader br) : base(br)
        {
        }

        /// <summary>
        /// All three lists are created inside Copy as new ListModel instances built from the
        /// source's lists.
        /// </summary>
        public ColumnsModel(ColumnsModel model)
        {
            Copy(model);
        }
        #endregion construction and initialization

        #region overridden implementation
        public ListModel<ColumnModel> Columns { get; set; }
        public ListModel<SortByModel> SortBys { get; set; }
        public ListModel<SortByModel> GroupBys { get; set; }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is ColumnsModel model)
            {
                Columns = new ListModel<ColumnModel>(model.Columns);
                SortBys = new ListModel<SortByModel>(model.SortBys);
                GroupBys = new ListModel<SortByModel>(model.GroupBys);
            }
        }

        /// <summary>
        /// The model is dirty if its own flag or any of the three lists reports dirty. Setting
        /// false clears all four flags; setting true sets only the model's own flag and leaves the
        /// lists as they are.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                {
                    return true;
                }

                if (Columns.IsDirty)
                {
                    return true;
                }

                if (SortBys.IsDirty)
                {
                    return true;
                }

                if (GroupBys.IsDirty)
                {
                    return true;
                }

                return false;
            }

            set
            {
                base.IsDirty = value;

                if (!value)
                {
                    Columns.IsDirty = false;
                    SortBys.IsDirty = false;
                    GroupBys.IsDirty = false;
                }
            }
        }

        // some basic helper functions
        public bool IsColumnEnabled(string key)
        {
            // Returns the Enabled flag of the first column with this key; an unknown key counts as
            // disabled.
            for (int i = 0; i < Columns.Count; ++i)
            {
                if (Columns.Items[i].Key == key)
                {
                    return Columns.Items[i].Enabled;
                }
            }

            return false;
        }

        public ColumnModel GetFromName(string name)
        {
            for (int i = 0; i < Columns.Count; ++i)
            {
                if (Columns.Items[i].Name == name)
                {
                    return Columns.Items[i];
                }
            }

            return null;
        }

        public bool ContainsKey(string key)
        {
            for (int i = 0; i < Columns.Count; ++i)
            {
                if (Columns.Items[i].Key == key)
                {
                    return true;
                }
            }

            return false;
        }

        public ColumnModel GetFromKey(string key)
        {
            for (int i = 0; i < Columns.Count; ++i)
            {
                if (Columns.Items[i].Key == key)
                {
                    return Columns.Items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Only the first sort-by entry is used, because the loop returns on its first pass. An
        /// empty list, or a key with no matching column, gives null.
        /// </summary>
        public ColumnModel GetSortByColumnModel()
        {
            foreach (SortByModel model in SortBys.Items)
            {
                return GetFromKey(model.Key);
            }

            return null;
        }

        public bool ContainsGroupByKey(string key)
        {
            for (int i = 0; i < GroupBys.Count; ++i)
            {
                if (GroupBys.Items[i].Key == key)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same first-entry rule as GetSortByColumnModel, applied to the group-by list.
        /// </summary>
        public ColumnModel GetGroupByColumnModel()
        {
            foreach (SortByModel model in GroupBys.Items)
            {
                return GetFromKey(model.Key);
            }

            return null;
        }

        /// <summary>
        /// Keeps sort and group entries from pointing at a removed column. Only the first matching
        /// entry in each list is removed, and the break ends the enumeration right after the list
        /// changes.
        /// </summary>
        public void OnColumnRemoved(ColumnModel columnModel)
        {
            foreach (var model in SortBys.Items)
            {
                if (model.Key == columnModel.Key)
                {
                    SortBys.Remove(model);
                    break;
                }
            }

            foreach (var model in GroupBys.Items)
            {
                if (model.Key == columnModel.Key)
                {
                    GroupBys.Remove(model);
                    break;
                }
            }
        }

        public string SortByColumn
        {
            get
            {
                foreach (SortByModel model in SortBys.Items)
                {
                    return model.Key;
                }

                return null;
            }

            // Replaces any existing sort with a single ascending sort on the given key. A null
            // key, or one with no matching column, leaves the sort list empty, so the getter then
            // returns null.
            set
            {
                SortBys.Clear();

                ColumnModel columnModel = GetFromKey(value);
                if (columnModel != null)
                {
                    SortBys.Add(new SortByModel(columnModel, ListSortDirection.Ascending), true);
                }
            }
        }

        public ListSortDirection SortDirection
        {
            get
            {
                foreach (SortByModel model in SortBys.Items)
                {
                    return model.SortDirection;
                }

                return ListSortDirection.Ascending;
            }

            // Applies the direction to every sort-by entry. With no sort entries the value is
            // dropped, and the getter keeps returning Ascending.
            set
            {
                foreach (SortByModel model in SortBys.Items)
                {
                    model.SortDirection = value;
                }
            }
        }

        public string GroupByColumn
        {
            get
            {
                foreach (SortByModel model in GroupBys.Items)
                {
                    return model.Key;
                }

                return null;
            }

            // Works like the SortByColumn setter: it clears the group-by list and adds one
            // ascending entry only if the key names an existing column.
            set
            {
                GroupBys.Clear();

                ColumnModel columnModel = GetFromKey(value);
                if (columnModel != null)
                {
                    GroupBys.Add(new SortByModel(columnModel, ListSortDirection.Ascending), true);
                }
            }
        }

        /// <summary>
        /// Returns the position counted among enabled columns only. For example, with columns A
        /// (enabled), B (disabled) and C (enabled), IndexOf(C) is 1 and IndexOf(B) is -1, because
        /// disabled columns are neither counted nor matched.
        /// </summary>
        public int IndexOf(ColumnModel columnModel)
        {
            int i = 0;

            for (int j = 0; j < Columns.Count; ++j)
            {
                if (Columns.Items[j].Enabled)
                {
                    if (Columns.Items[j] == columnModel)
                    {
                        return i;
                    }

                    ++i;
                }
            }

            return -1;
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_2))
            {
                throw new VersionException(this, version);
            }

            Columns = new ListModel<ColumnModel>(br);

            // Version 2 stores the full sort-by and group-by lists, the same way SerializeOut
            // writes them.
            if (version > VERSION_1)
            {
                SortBys = new ListModel<SortByModel>(br);
                GroupBys = new ListModel<SortByModel>(br);
            }
            else // version 0 and 1
            {
                SortBys = new ListModel<SortByModel>();
                GroupBys = new ListModel<SortByModel>();
                SortByModel sortBy = new SortByModel();
                SortByModel groupBy = new SortByModel();

                // Version 1 puts a presence flag before each legacy key; version 0 always stored
                // the key string.
                if (version > VERSION_0)
                {
                    if (br.ReadBoolean())
                    {
                        sortBy.Key = br.ReadString();
                    }
                }
                else
                {
                    sortBy.Key = br.ReadString();
                }

                // Both old versions store the sort direction byte even when no sort key was
                // stored, so it must be read to keep the stream aligned.
                sortBy.SortDirection = (ListSortDirection)br.ReadByte();

                // An empty or missing key means no sort was set, so no entry is added. For
                // example, a version 1 stream with flag false, direction 0, flag true and key
                // "Date" gives no sort and one group-by on "Date".
                if (!string.IsNullOrEmpty(sortBy.Key))
                {
                    SortBys.Add(sortBy, true);
                }

                // No direction byte follows the legacy group key, so the group-by entry keeps
                // whatever direction a new SortByModel has.
                if (version > VERSION_0)
                {
                    if (br.ReadBoolean())
                    {
                        groupBy.Key = br.ReadString();
                    }
                }
                else
                {
                    groupBy.Key = br.ReadString();
                }

                if (!string.IsNullOrEmpty(groupBy.Key))
                {
                    GroupBys.Add(groupBy, true);
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes the newest format, so a layout loaded from version 0 or 1 is saved as
            // version 2.
            bw.Write(VERSION_2);

            Columns.SerializeOut(bw);
            SortBys.SerializeOut(bw);
            GroupBys.SerializeOut(bw);
        }

        /// <summary>
        /// Two models are equal when their column, sort-by and group-by lists compare equal; the
        /// base model's data is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is ColumnsModel model))
            {
                return false;
            }

            if (!Columns.Equals(model.Columns))
            {
                return false;
            }

            if (!SortBys.Equals(model.SortBys))
            {
                return false;
            }

            if (!GroupBys.Equals(model.GroupBys))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Columns are added first, then group-bys, then sort-bys. The group and sort entries pass
        /// only a key, which refers to a column added in the first loop.
        /// </summary>
        public void CopyDataTableDefinition(DataTableEx dt)
        {
            // add all columns
            foreach (ColumnModel model in Columns.Items)
            {
                dt.AddColumn(model.Key, model.Name, model.DataType, model.Enabled);
            }

            // add all group bys first
            foreach (SortByModel model in GroupBys.Items)
            {
                dt.AddGroupByColumnFromKey(model.Key, model.SortDirection, model.SortByCount);
            }

            // add all sort bys
            foreach (SortByModel model in SortBys.Items)
            {
                dt.AddSortByColumnFromKey(model.Key, model.SortDirection);
            }
        }
        #endregion overridden implementation
    }
}
