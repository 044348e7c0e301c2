/*
 * Holds the configuration of a syslog monitor: a list of filter/action rules, a list of regular
 * expressions and a column layout, plus default columns for the live and report views. Rules are
 * matched by filter and proximity filter id. The IFilterAssignment and IActionAssignment members
 * let callers list, remap or strip filter and action ids across every rule. Dirty tracking, Equals
 * and Copy all cover the same three lists. The binary form writes them after the base fields
 * behind a version byte, and version 0 streams carry only the rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SyslogMonitorModel : BaseModel, IRegExsModel, IColumnsModel, IFilterAssignment, IActionAssignment
    {
        /// <summary>
        /// SerializeIn accepts both versions, while SerializeOut always writes VERSION_1.
        /// </summary>
        private const byte VERSION_0 = 0x00;
        private const byte VERSION_1 = 0x01;

        #region Properties
        /// <summary>
        /// Only the constructors set Parent, and the parameterless one leaves it null.
        /// </summary>
        public LogMonitorModel Parent { get; private set; }

        public ListModel<FilterActionModel> FilterActionModels = new ListModel<FilterActionModel>();

        public ListModel<RegExModel> RegExsModel { get; private set; } = new ListModel<RegExModel>();

        public ColumnsModel ColumnsModel { get; private set; } = new ColumnsModel();

        /// <summary>
        /// Builds a fresh array on every call, so callers can change the returned models without
        /// touching later defaults. It holds ten columns, starting with LEVEL_IMAGE and ending with
        /// MESSAGE.
        /// </summary>
        public static ColumnModel[] GetDefaultColumnModels()
        {
            return new ColumnModel[]
            {
                new ColumnModel("LEVEL_IMAGE", null, DataTableDataTypes.Image, true),
                new ColumnModel("PRIORITY", DataTableDataTypes.String, true),
                new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime, true),
                new ColumnModel("HOST", DataTableDataTypes.String, true),
                new ColumnModel("FACILITY", DataTableDataTypes.String, true),
                new ColumnModel("APPLICATION", DataTableDataTypes.String, false),
                new ColumnModel("PROCESS_ID", DataTableDataTypes.String, false),
                new ColumnModel("MESSAGE_ID", DataTableDataTypes.String, false),
                new ColumnModel("DATA", DataTableDataTypes.String, false),
                new ColumnModel("MESSAGE", DataTableDataTypes.String, true),
            };
        }

        /// <summary>
        /// Same columns in the same order as GetDefaultColumnModels, with a COUNT column of type
        /// UInt in front, giving eleven.
        /// </summary>
        public static ColumnModel[] GetDefaultReportColumnModels()
        {
            return new ColumnModel[]
            {
                new ColumnModel("COUNT", DataTableDataTypes.UInt, false),
                new ColumnModel("LEVEL_IMAGE", null, DataTableDataTypes.Image, true),
                new ColumnModel("PRIORITY", DataTableDataTypes.String, true),
                new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime, true),
                new ColumnModel("HOST", DataTableDataTypes.String, true),
                new ColumnModel("FACILITY", DataTableDataTypes.String, true),
                new ColumnModel("APPLICATION", DataTableDataTypes.String, false),
                new ColumnModel("PROCESS_ID", DataTableDataTypes.String, false),
                new ColumnModel("MESSAGE_ID", DataTableDataTypes.String, false),
                new ColumnModel("DATA", DataTableDataTypes.String, false),
                new ColumnModel("MESSAGE", DataTableDataTypes.String, true),
            };
        }

        /// <summary>
        /// Clears first, so any existing layout is replaced rather than extended.
        /// </summary>
        public void ApplyDefaultColumns()
        {
            ColumnsModel.Columns.Clear();
            foreach (ColumnModel columnModel in GetDefaultColumnModels())
                ColumnsModel.Columns.Add(columnModel, true);
        }
        #endregion

        #region Constructors
        public SyslogMonitorModel()
            : base()
        {
        }

        public SyslogMonitorModel(LogMonitorModel parent)
            : base()
        {
            Parent = parent;
        }

        public SyslogMonitorModel(LogMonitorModel parent, BinaryReader br)
            : base(br)
        {
            Parent = parent;
        }

        /// <summary>
        /// Unlike the other constructors, this one calls the parameterless base and then fills
        /// every field through Copy.
        /// </summary>
        public SyslogMonitorModel(LogMonitorModel parent, SyslogMonitorModel model)
            : base()
        {
            Parent = parent;
            Copy(model);
        }
        #endregion

        #region Methods

        /// <summary>
        /// If baseModel is not a SyslogMonitorModel, only the base fields are copied and the three
        /// lists stay as they are. Otherwise each list is replaced by a new ListModel or
        /// ColumnsModel built from the source's one.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SyslogMonitorModel syslogMonitorModel = baseModel as SyslogMonitorModel;
            if (syslogMonitorModel != null)
            {
                FilterActionModels = new ListModel<FilterActionModel>(syslogMonitorModel.FilterActionModels);
                RegExsModel = new ListModel<RegExModel>(syslogMonitorModel.RegExsModel);
                ColumnsModel = new ColumnsModel(syslogMonitorModel.ColumnsModel);
            }
        }

        #region IsDirty
        /// <summary>
        /// The getter reports dirty if this model's own flag or any of the three lists is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                    return true;

                if (FilterActionModels.IsDirty)
                    return true;

                if (RegExsModel.IsDirty)
                    return true;

                if (ColumnsModel.IsDirty)
                    return true;

                return false;
            }
            set
            {
                // Clearing the flag also clears all three lists, so the getter can return false
                // afterwards. Setting it to true marks only this model's own flag.
                if (!value)
                {
                    FilterActionModels.IsDirty = false;
                    RegExsModel.IsDirty = false;
                    ColumnsModel.IsDirty = false;
                }

                base.IsDirty = value;
            }
        }
        #endregion

        /// <summary>
        /// A rule with a null FilterId matches only a filter whose Id is 0. For example, FilterId
        /// null with Id 3 is skipped, FilterId 3 with Id 3 is kept, and FilterId null with Id 0 is
        /// kept. filterModel must not be null.
        /// </summary>
        public List<FilterActionModel> GetFilterActionModels(FilterModel filterModel, FilterModel proximityFilterModel)
        {
            List<FilterActionModel> ret = new List<FilterActionModel>();

            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
            {
                if (filterActionModel.FilterId != filterModel.Id
                    && (filterActionModel.FilterId.HasValue || filterModel.Id != 0))
                    continue;

                // A rule that needs a proximity filter (ProximityFilterId above 0) is skipped when
                // none is given. When one is given, a rule with any ProximityFilterId value,
                // including 0, must match its Id. A rule with a null ProximityFilterId passes in
                // both cases. For example, ProximityFilterId 7 with a null proximity filter is
                // skipped.
                if ((filterActionModel.ProximityFilterId > 0 && proximityFilterModel == null)
                    || (filterActionModel.ProximityFilterId.HasValue
                    && proximityFilterModel != null
                    && filterActionModel.ProximityFilterId != proximityFilterModel.Id))
                    continue;

                ret.Add(filterActionModel);
            }

            return ret;
        }

        /// <summary>
        /// Compares with Equals, not by reference, and returns the stored instance, or null if no
        /// rule is equal.
        /// </summary>
        public FilterActionModel GetFilterActionModel(FilterActionModel model)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.Equals(model))
                    return filterActionModel;

            return null;
        }

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // A version above VERSION_1 throws VersionException. For version 0 the regex list and
            // columns are not read and keep their current contents.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_1)
                throw new VersionException(this, version);

            FilterActionModels.SerializeIn(br);

            if (version > VERSION_0)
            {
                RegExsModel.SerializeIn(br);
                ColumnsModel.SerializeIn(br);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Always writes the newest layout with all three lists, in the order SerializeIn reads
            // them.
            bw.Write(VERSION_1);

            FilterActionModels.SerializeOut(bw);
            RegExsModel.SerializeOut(bw);
            ColumnsModel.SerializeOut(bw);
        }
        #endregion

        #region Validation
        /// <summary>
        /// Only the FilterActionModels property is validated. Every other name returns null,
        /// meaning no error.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(FilterActionModels))
                    return Validate();
                else
                    return null;
            }
        }

        public string Validate()
        {
            if (!IsValid())
                return Resources.VALIDATION_LOG_MONITOR_RULES;

            return null;
        }

        /// <summary>
        /// A monitor counts as valid only when it has at least one rule.
        /// </summary>
        public bool IsValid()
        {
            return FilterActionModels.Items.Count > 0;
        }
        #endregion

        #region IFilterAssignment Members

        /// <summary>
        /// For each rule, yields FilterId and then ProximityFilterId, skipping null and 0. The same
        /// id can appear more than once.
        /// </summary>
        public virtual IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
            {
                if (filterActionModel.FilterId > 0)
                    yield return filterActionModel.FilterId.Value;

                if (filterActionModel.ProximityFilterId > 0)
                    yield return filterActionModel.ProximityFilterId.Value;
            }
        }

        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                filterActionModel.ReplaceReferencedFilterIds(kvps);
        }

        /// <summary>
        /// Checks the main FilterId and the ProximityFilterId.
        /// </summary>
        public bool References(FilterModel model)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.FilterId == model.Id || filterActionModel.ProximityFilterId == model.Id)
                    return true;

            return false;
        }

        /// <summary>
        /// Any rule whose main or proximity filter matches is removed as a whole. Matches are
        /// collected first, so FilterActionModels is not changed while its Items are enumerated.
        /// </summary>
        public void RemoveReferences(FilterModel model)
        {
            List<FilterActionModel> removeFilterActionModels = null;
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
            {
                if (filterActionModel.FilterId == model.Id || filterActionModel.ProximityFilterId == model.Id)
                {
                    if (removeFilterActionModels == null)
                        removeFilterActionModels = new List<FilterActionModel>();

                    removeFilterActionModels.Add(filterActionModel);
                }
            }

            if (removeFilterActionModels != null)
                foreach (FilterActionModel removeFilterActionModel in removeFilterActionModels)
                    FilterActionModels.Remove(removeFilterActionModel);
        }
        #endregion

        #region IActionAssignment Members

        /// <summary>
        /// Yields every action id of every rule in order, with no duplicate removal.
        /// </summary>
        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                foreach (uint id in filterActionModel.ActionIdsModel.Ids)
                    yield return id;
        }

        public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                filterActionModel.ReplaceReferencedActionIds(kvps);
        }

        public bool References(ActionModel model)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.ActionIdsModel.ContainsId(model.Id))
                    return true;

            return false;
        }

        /// <summary>
        /// Removes the action id from each rule that has it, and drops a rule only once it has no
        /// actions left. For example, a rule with actions {4, 9} keeps {9} after action 4 goes,
        /// while a rule with only {4} is removed.
        /// </summary>
        public void RemoveReferences(ActionModel model)
        {
            List<FilterActionModel> removeFilterActionModels = null;

            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
            {
                if (filterActionModel.ActionIdsModel.ContainsId(model.Id))
                {
                    filterActionModel.ActionIdsModel.RemoveId(model.Id);
                    if (filterActionModel.ActionIdsModel.Ids.Count == 0)
                    {
                        if (removeFilterActionModels == null)
                            removeFilterActionModels = new List<FilterActionModel>();

                        removeFilterActionModels.Add(filterActionModel);
                    }
                }
            }

            if (removeFilterActionModels != null)
                foreach (FilterActionModel removeFilterActionModel in removeFilterActionModels)
                    FilterActionModels.Remove(removeFilterActionModel);
        }
        #endregion

        /// <summary>
        /// Two monitors are equal when their rules, regular expressions and columns are equal. Base
        /// fields and Parent are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            SyslogMonitorModel model = obj as SyslogMonitorModel;
            if (model == null)
                return false;

            if (!FilterActionModels.Equals(model.FilterActionModels))
                return false;

            if (!RegExsModel.Equals(model.RegExsModel))
                return false;

            if (!ColumnsModel.Equals(model.ColumnsModel))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
