/*
 * Models one monitored text log item: how its lines are read and split into entries, idle-file and
 * size checks, regex and column settings, and the filter-action entries that tie filters and
 * actions to it. Each instance owns its child models (entry pattern, filter actions, file size,
 * regexes, columns), and Copy rebuilds them from the source rather than sharing references. The
 * dirty state combines this object's flag with every child's. Serialization writes the version 3
 * layout while still reading versions 0 through 2. The filter and action methods search, rewrite
 * or prune filter-action entries when filters or actions are renumbered or deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogMonitorBaseItemModel : NameItemModel, ILogMonitorItemModel, IColumnsModel, IUsePreviousDayModel, IFilterAssignment, IActionAssignment, IRegExsModel
    {
        #region Fields.

        /// <summary>
        /// SerializeOut always writes VERSION_3; SerializeIn accepts 0 through 3 and skips fields
        /// added after the version it reads.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;
        /// <summary>
        /// Used by the name constructor; SerializeIn applies the same value, written as a literal
        /// 5, for version 0 data.
        /// </summary>
        private const int DEFAULT_IDLE_FILE_THRESHOLD = 5;

        private ReadMethodTypes readMethod;
        private string logicalFileName;
        private bool idleFileEnabled;
        private ushort idleFileThreshold;
        private ClearFrequencyUnits idleFileUnits;
        private int firstLineNumber;
        private bool usePreviousDay;

        #endregion Fields.

        #region Properties.

        /// <summary>
        /// Set by the name constructor, Copy and SerializeIn. After the parameterless constructor
        /// it stays null, as does FileSizeModel, until one of those runs, and IsDirty and Equals
        /// read both.
        /// </summary>
        public EntryPatternModel EntryPatternModel { get; private set; }
        public ListModel<FilterActionModel> FilterActionModels { get; set; } = new ListModel<FilterActionModel>();
        public DiskMonitorSizeModel FileSizeModel { get; private set; }
        public ListModel<RegExModel> RegExsModel { get; private set; } = new ListModel<RegExModel>();

        public ColumnsModel ColumnsModel { get; private set; } = new ColumnsModel();

        /// <summary>
        /// Returns new instances on each call, so callers can add them to a model without sharing
        /// them with another.
        /// </summary>
        public static ColumnModel[] GetDefaultColumnModels()
        {
            return new ColumnModel[]
            {
                new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime, false),
                new ColumnModel("HOST", DataTableDataTypes.String, false),
                new ColumnModel("LOG", DataTableDataTypes.String, false),
                new ColumnModel("MESSAGE", DataTableDataTypes.String, true)
            };
        }

        /// <summary>
        /// Replaces any existing columns with the four defaults, in the order returned.
        /// </summary>
        public void ApplyDefaultColumns()
        {
            ColumnsModel.Columns.Clear();
            foreach (ColumnModel cModel in GetDefaultColumnModels())
                ColumnsModel.Columns.Add(cModel, true);
        }
        #endregion Properties.

        #region Constructors.

        public TextLogMonitorBaseItemModel()
        {
        }

        /// <summary>
        /// Starts with ReadMethodTypes.Bof, an idle threshold of 5 and an empty logical file name;
        /// the idle unit stays at the enum's zero value.
        /// </summary>
        public TextLogMonitorBaseItemModel(string name)
            : base(name)
        {
            EntryPatternModel = new EntryPatternModel();
            readMethod = ReadMethodTypes.Bof;
            FileSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.Information, (TemplateTypes)DiskMonitorSizeModel.DefaultEnabledTemplateControlType);
            idleFileThreshold = DEFAULT_IDLE_FILE_THRESHOLD;
            logicalFileName = string.Empty;
        }

        public TextLogMonitorBaseItemModel(TextLogMonitorBaseItemModel model)
            : base(model)
        {
            Copy(model);
        }

        public TextLogMonitorBaseItemModel(BinaryReader br)
            : base(br)
        {
        }
        #endregion Constructors.

        #region Methods.

        /// <summary>
        /// Child models are rebuilt through their copy constructors rather than shared as
        /// references, while FilterActionModels is refilled through its own Copy. A source that
        /// isn't a TextLogMonitorBaseItemModel copies only the base part.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            TextLogMonitorBaseItemModel model = baseModel as TextLogMonitorBaseItemModel;
            if (model != null)
            {
                EntryPatternModel = new EntryPatternModel(model.EntryPatternModel);
                readMethod = model.readMethod;
                logicalFileName = model.logicalFileName;
                FilterActionModels.Copy(model.FilterActionModels);
                idleFileEnabled = model.idleFileEnabled;
                idleFileThreshold = model.idleFileThreshold;
                idleFileUnits = model.idleFileUnits;
                FileSizeModel = new DiskMonitorSizeModel(model.FileSizeModel);
                RegExsModel = new ListModel<RegExModel>(model.RegExsModel);
                firstLineNumber = model.firstLineNumber;
                ColumnsModel = new ColumnsModel(model.ColumnsModel);
                usePreviousDay = model.usePreviousDay;
            }
        }
        #endregion Methods.

        #region Public Properties.

        /// <summary>
        /// True when at least one filter action's frequency threshold holds less-than rules; false
        /// for an empty list.
        /// </summary>
        public bool ContainsLessThanFilterActionModel
        {
            get
            {
                foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                    if (filterActionModel.FrequencyThresholdModel.ContainsLessThanRules)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// An entry matches the filter when its FilterId equals filterModel.Id, or when FilterId is
        /// null and the filter's Id is 0. A null ProximityFilterId always passes. A proximity id
        /// above 0 needs a proximity filter with that same Id, so 7 with a proximity filter of Id 7
        /// is kept and 7 with null is dropped. A proximity id of 0 is kept when no proximity filter
        /// is given, and otherwise only when that filter's Id is 0. filterModel must not be null.
        /// </summary>
        public List<FilterActionModel> GetFilterActionModels(FilterModel filterModel, FilterModel proximityFilterModel)
        {
            List<FilterActionModel> filterActionModels = new List<FilterActionModel>();
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.FilterId == filterModel.Id || (!filterActionModel.FilterId.HasValue && filterModel.Id == 0))
                {
                    if (!(filterActionModel.ProximityFilterId > 0) || proximityFilterModel != null)
                    {
                        if (!filterActionModel.ProximityFilterId.HasValue || proximityFilterModel == null)
                            filterActionModels.Add(filterActionModel);
                        else if (proximityFilterModel != null)
                            if (filterActionModel.ProximityFilterId == proximityFilterModel.Id)
                                filterActionModels.Add(filterActionModel);
                    }
                }
            return filterActionModels;
        }

        /// <summary>
        /// Returns the stored entry that Equals the argument, not the argument itself, or null when
        /// none does.
        /// </summary>
        public FilterActionModel GetFilterActionModel(FilterActionModel model)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.Equals(model))
                    return filterActionModel;
            return null;
        }

        #endregion  Public Properties.

        #region Properties.
        public string LogicalFileName
        {
            get { return logicalFileName; }
            set
            {
                if (value == logicalFileName)
                    return;

                logicalFileName = value;
                isDirty = true;
            }
        }

        public ReadMethodTypes ReadMethod
        {
            get { return readMethod; }
            set
            {
                if (value == readMethod)
                    return;

                readMethod = value;
                isDirty = true;
            }
        }

        public bool IdleFileEnabled
        {
            get { return idleFileEnabled; }
            set
            {
                if (value == idleFileEnabled)
                    return;

                idleFileEnabled = value;
                isDirty = true;
            }
        }

        public ushort IdleFileThreshold
        {
            get { return idleFileThreshold; }
            set
            {
                if (value == idleFileThreshold)
                    return;

                idleFileThreshold = value;
                isDirty = true;
            }
        }

        public ClearFrequencyUnits IdleFileUnits
        {
            get { return idleFileUnits; }
            set
            {
                if (value == idleFileUnits)
                    return;

                idleFileUnits = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Multiplies the threshold by the ticks in one unit, and any unit other than the four
        /// listed gives 0. For 5 Hours: 5 × 36,000,000,000 = 180,000,000,000 ticks. Even 65,535
        /// weeks stays well inside a long.
        /// </summary>
        public long IdleFileThresholdTicks
        {
            get
            {
                long ticks;
                switch (idleFileUnits)
                {
                    case ClearFrequencyUnits.Minutes:
                        ticks = TimeSpan.TicksPerMinute;
                        break;
                    case ClearFrequencyUnits.Hours:
                        ticks = TimeSpan.TicksPerHour;
                        break;
                    case ClearFrequencyUnits.Days:
                        ticks = TimeSpan.TicksPerDay;
                        break;
                    case ClearFrequencyUnits.Weeks:
                        ticks = TimeSpan.TicksPerDay * 7;
                        break;
                    default:
                        ticks = 0;
                        break;
                }
                return idleFileThreshold * ticks;
            }
        }

        public int FirstLineNumber
        {
            get { return firstLineNumber; }
            set
            {
                if (value == firstLineNumber)
                    return;

                firstLineNumber = value;
                isDirty = true;
            }
        }
        public bool UsePreviousDay
        {
            get { return usePreviousDay; }
            set
            {
                if (usePreviousDay == value)
                    return;

                usePreviousDay = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// Dirty when the base, this object's own flag or any of the five child models is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                    return true;
                if (EntryPatternModel.IsDirty || FilterActionModels.IsDirty || FileSizeModel.IsDirty ||
                   RegExsModel.IsDirty || ColumnsModel.IsDirty)
                    return true;

                return isDirty;
            }
            // Setting false also clears the five child models. Setting true is passed only to the
            // base, so the children keep their own state.
            set
            {
                base.IsDirty = value;
                if (!value)
                {
                    EntryPatternModel.IsDirty = false;
                    FilterActionModels.IsDirty = false;
                    FileSizeModel.IsDirty = false;
                    RegExsModel.IsDirty = false;
                    ColumnsModel.IsDirty = false;
                }
            }
        }

        #endregion Properties.

        #region Serialize Methods.

        /// <summary>
        /// The version byte decides which trailing blocks are present. Version 0 has none, 1 adds
        /// the idle-file settings and the file size model, 2 adds regexes, first line number and
        /// columns, and 3 adds usePreviousDay. Anything outside 0 to 3 throws before the rest is
        /// read.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int input = br.ReadByte();
            if (input < VERSION_0 || input > VERSION_3)
                throw new VersionException(this, input);

            EntryPatternModel = new EntryPatternModel(br);
            readMethod = (ReadMethodTypes)br.ReadByte();
            logicalFileName = br.ReadString();

            FilterActionModels = new ListModel<FilterActionModel>(br);

            if (input > VERSION_0)
            {
                idleFileEnabled = br.ReadBoolean();
                idleFileThreshold = br.ReadUInt16();
                idleFileUnits = (ClearFrequencyUnits)br.ReadByte();
                FileSizeModel = new DiskMonitorSizeModel(br);
            }
            else
            {
                // Version 0 data carries no size settings, so a default size model with MaxEnabled
                // off and the default threshold of 5 are used instead.
                FileSizeModel = new DiskMonitorSizeModel()
                {
                    MaxEnabled = false
                };
                idleFileThreshold = 5;
            }

            if (input > VERSION_1)
            {
                // These read into the existing instances, while EntryPatternModel and
                // FilterActionModels above are built anew from the reader. Data older than version
                // 2 leaves them as the constructor made them.
                RegExsModel.SerializeIn(br);
                firstLineNumber = br.ReadInt32();
                ColumnsModel.SerializeIn(br);
            }

            if (input > VERSION_2)
            {
                usePreviousDay = br.ReadBoolean();
            }
        }

        /// <summary>
        /// Always writes the full version 3 layout, and the order here must match the reads in
        /// SerializeIn branch by branch.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_3);
            EntryPatternModel.SerializeOut(bw);
            bw.Write((byte)readMethod);
            bw.WriteString(logicalFileName);

            FilterActionModels.SerializeOut(bw);

            bw.Write(idleFileEnabled);
            bw.Write(idleFileThreshold);
            bw.Write((byte)idleFileUnits);
            FileSizeModel.SerializeOut(bw);
            RegExsModel.SerializeOut(bw);
            bw.Write(firstLineNumber);
            ColumnsModel.SerializeOut(bw);
            bw.Write(usePreviousDay);
        }
        #endregion Serialize Methods.

        /// <summary>
        /// Reports no validation error for any column at this level.
        /// </summary>
        public override string this[string columnName]
        {
            get { return null; }
        }

        #region Filter Methods

        /// <summary>
        /// Yields filter and proximity ids above 0, lazily and in entry order; the same id can
        /// appear more than once.
        /// </summary>
        public virtual IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
            {
                if ((filterActionModel.FilterId.HasValue) && (filterActionModel.FilterId > 0))
                    yield return filterActionModel.FilterId.Value;
                if ((filterActionModel.ProximityFilterId.HasValue) && (filterActionModel.ProximityFilterId > 0))
                    yield return filterActionModel.ProximityFilterId.Value;
            }
        }

        public virtual void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                filterActionModel.ReplaceReferencedFilterIds(kvps);
        }

        /// <summary>
        /// An entry references the filter through either its FilterId or its ProximityFilterId.
        /// </summary>
        public bool References(FilterModel model)
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.FilterId == model.Id || filterActionModel.ProximityFilterId == model.Id)
                    return true;
            return false;
        }

        /// <summary>
        /// Whole entries are removed, even when the filter is only their proximity filter. Matches
        /// are gathered first and removed after the loop, so the list isn't changed while it is
        /// being enumerated.
        /// </summary>
        public void RemoveReferences(FilterModel model)
        {
            List<FilterActionModel> filterActionModels = null;
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.FilterId == model.Id || filterActionModel.ProximityFilterId == model.Id)
                {
                    if (filterActionModels == null)
                        filterActionModels = new List<FilterActionModel>();

                    filterActionModels.Add(filterActionModel);
                }

            if (filterActionModels != null)
                foreach (FilterActionModel filterActionModel in filterActionModels)
                    FilterActionModels.Remove(filterActionModel);
        }

        #endregion Filter Methods

        #region Action Methods

        /// <summary>
        /// Flattens every entry's action ids lazily; an id shared by several entries comes out once
        /// per entry.
        /// </summary>
        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                foreach (uint id in filterActionModel.ActionIdsModel.Ids)
                    yield return id;
        }

        public virtual void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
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
        /// Removes the action's id from each entry that holds it, then drops only the entries left
        /// with no action ids; entries that still name other actions stay. As with filters, removal
        /// from the list waits until the loop ends.
        /// </summary>
        public void RemoveReferences(ActionModel model)
        {
            List<FilterActionModel> filterActionModels = null;

            foreach (FilterActionModel filterActionModel in FilterActionModels.Items)
                if (filterActionModel.ActionIdsModel.ContainsId(model.Id))
                {
                    filterActionModel.ActionIdsModel.RemoveId(model.Id);
                    if (filterActionModel.ActionIdsModel.Ids.Count == 0)
                    {
                        if (filterActionModels == null)
                            filterActionModels = new List<FilterActionModel>();

                        filterActionModels.Add(filterActionModel);
                    }
                }

            if (filterActionModels != null)
                foreach (FilterActionModel filterActionModel in filterActionModels)
                    FilterActionModels.Remove(filterActionModel);
        }
        #endregion Action Methods
        /// <summary>
        /// Requires base equality first, then compares every field and child model declared here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            TextLogMonitorBaseItemModel model = obj as TextLogMonitorBaseItemModel;
            if (model == null)
                return false;

            if (!EntryPatternModel.Equals(model.EntryPatternModel))
                return false;

            if (readMethod != model.readMethod)
                return false;

            if (logicalFileName != model.logicalFileName)
                return false;

            if (!FilterActionModels.Equals(model.FilterActionModels))
                return false;

            if (idleFileEnabled != model.idleFileEnabled)
                return false;

            if (idleFileThreshold != model.idleFileThreshold)
                return false;

            if (idleFileUnits != model.idleFileUnits)
                return false;

            if (!FileSizeModel.Equals(model.FileSizeModel))
                return false;

            if (!RegExsModel.Equals(model.RegExsModel))
                return false;

            if (firstLineNumber != model.firstLineNumber)
                return false;

            if (!ColumnsModel.Equals(model.ColumnsModel))
                return false;

            if (usePreviousDay != model.usePreviousDay)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
