/*
 * Base for log-based report settings: date criteria, day and time limits, an explicit list of host
 * and log pairs, regular expressions, columns, user filters, referenced filter ids and a filter
 * option. Copy, the binary format, Equals and the dirty flag all walk the same set of child
 * models, so a new child must be added to each of them. SerializeOut always writes version 4,
 * while SerializeIn reads versions 0 to 4 and fills defaults for parts an older version lacks. The
 * class also keeps filter and data provider references in step when those objects are removed or
 * replaced, and builds display names and a host and log label.
 */
using XPlatformShared.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ServerManagerLibrary
{
    [Serializable()]
    public abstract class BaseLogReportModel : BaseReportTypeModel, ISecurityEventLogFilterModel, IRegExsModel, IColumnsModel
    {
        /// <summary>
        /// Each version added data: 1 changed how explicit logs are stored, 2 added columns, 3
        /// added regular expressions, and 4 added user filters, filter ids and the filter option.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;
        private const byte VERSION_4 = 4;

        public DateCriteriaModel DateCriteriaModel { get; private set; }
        public DayTimeXModel DayTimeXModel { get; private set; }
        public ListModel<LogRepositoryLogModel> ExplicitModels { get; private set; }
        public ListModel<RegExModel> RegExsModel { get; set; }
        public ColumnsModel ColumnsModel { get; protected set; }
        public UserFiltersModel UserFiltersModel { get; protected set; }
        public FkIdsModel FilterIds { get; protected set; }
        /// <summary>
        /// Set through FilterOption so that changes mark the model dirty. Data older than version 4
        /// loads it as Any.
        /// </summary>
        protected FilterOptionTypes filterOption;

        /// <summary>
        /// Leaves all child models null until Copy or SerializeIn assigns them.
        /// </summary>
        public BaseLogReportModel() : base()
        {
        }

        /// <summary>
        /// Starts every child model empty; filterOption keeps its default enum value.
        /// </summary>
        public BaseLogReportModel(ReportModel reportModel) : base(reportModel)
        {
            this.DateCriteriaModel = new DateCriteriaModel();
            this.DayTimeXModel = new DayTimeXModel();
            ExplicitModels = new ListModel<LogRepositoryLogModel>();
            RegExsModel = new ListModel<RegExModel>();
            ColumnsModel = new ColumnsModel();
            UserFiltersModel = new UserFiltersModel();
            FilterIds = new FkIdsModel();
        }

        public BaseLogReportModel(ReportModel reportModel, System.IO.BinaryReader br) : base(reportModel, br)
        {
        }

        public BaseLogReportModel(ReportModel reportModel, BaseLogReportModel model) : base(reportModel)
        {
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            // Base data is copied first. Then, only if the source is a log report, each child is
            // rebuilt from the source's matching child.
            base.Copy(baseModel);

            BaseLogReportModel model = (baseModel as BaseLogReportModel);
            if (null != model)
            {
                this.DateCriteriaModel = new DateCriteriaModel(model.DateCriteriaModel);
                this.DayTimeXModel = new DayTimeXModel(model.DayTimeXModel);
                ExplicitModels = new ListModel<LogRepositoryLogModel>(model.ExplicitModels);
                RegExsModel = new ListModel<RegExModel>(model.RegExsModel);
                ColumnsModel = new ColumnsModel(model.ColumnsModel);
                UserFiltersModel = new UserFiltersModel(model.UserFiltersModel);
                FilterIds = new FkIdsModel(model.FilterIds);
                filterOption = model.filterOption;
            }
        }

        /// <summary>
        /// Applies only in the console. If the first filter id resolves to a filter, the name is
        /// "DisplayType (filter)". Otherwise, exactly one explicit log gives "DisplayType (log)".
        /// Any other case falls back to the base name. Only the first filter id is looked at.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (MainViewModel.IsConsole)
            {
                if (this.FilterIds != null && this.FilterIds.Count > 0)
                {
                    var filter = MainViewModel.Instance.FilterVMs.GetObjectModel(this.FilterIds.Ids[0]);
                    if (null != filter)
                    {
                        return string.Format("{0} ({1})", this.DisplayType, filter.ToString());
                    }
                }

                if (this.ExplicitModels.Count == 1)
                {
                    // The loop returns on its first and only item.
                    foreach (var explicitModel in this.ExplicitModels.Items)
                    {
                        return this.DisplayType + " (" + explicitModel.Log + ")";
                    }
                }
            }
            return base.GenerateNameFromValues();
        }

        public virtual void AddFilter(uint filterId)
        {
            // Stores the id; References, GetReferencedFilterIds and ReplaceReferencedFilterIds
            // read it back from FilterIds.
            this.FilterIds.AddId(filterId);
        }

        public override void SerializeIn(System.IO.BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_4)
            {
                throw new VersionException(this, version);
            }

            // These two parts are present in every version.
            this.DateCriteriaModel = new DateCriteriaModel(br);
            this.DayTimeXModel = new DayTimeXModel(br);

            // Version 0 wrote the explicit logs as an Int32 count followed by the items; later
            // versions use the list model's own format.
            if (version > VERSION_0)
            {
                ExplicitModels = new ListModel<LogRepositoryLogModel>(br);
            }
            else
            {
                ExplicitModels = new ListModel<LogRepositoryLogModel>();
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    ExplicitModels.Add(new LogRepositoryLogModel(br), true);
                }
            }

            // Reads follow the write order in SerializeOut, so regular expressions come before
            // columns in the stream even though columns were added in an earlier version.
            if (version > VERSION_2)
            {
                RegExsModel = new ListModel<RegExModel>(br);
            }
            else
            {
                RegExsModel = new ListModel<RegExModel>();
            }

            if (version > VERSION_1)
            {
                ColumnsModel = new ColumnsModel(br);
            }
            else
            {
                ColumnsModel = new ColumnsModel();
            }

            // The three version 4 parts are read together. Older data gets empty filters and
            // FilterOptionTypes.Any.
            if (version > VERSION_3)
            {
                this.UserFiltersModel = new UserFiltersModel(br);
                FilterIds = new FkIdsModel(br);
                // Stored as one byte, matching the cast in SerializeOut.
                this.filterOption = (FilterOptionTypes)br.ReadByte();
            }
            else
            {
                this.UserFiltersModel = new UserFiltersModel();
                FilterIds = new FkIdsModel();
                this.filterOption = FilterOptionTypes.Any;
            }
        }

        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // This order is the order SerializeIn reads for version 4; any change must be made in
            // both places along with a new version number.
            bw.Write(VERSION_4);
            this.DateCriteriaModel.SerializeOut(bw);
            this.DayTimeXModel.SerializeOut(bw);
            ExplicitModels.SerializeOut(bw);
            RegExsModel.SerializeOut(bw);
            ColumnsModel.SerializeOut(bw);
            this.UserFiltersModel.SerializeOut(bw);
            FilterIds.SerializeOut(bw);
            bw.Write((byte)this.filterOption);
        }

        /// <summary>
        /// Groups the explicit logs by host, drops duplicate log names per host, sorts the logs and
        /// the hosts, and joins them. Example: (B, System), (A, Security), (A, Application), (A,
        /// Security) gives "A (Application, Security), B (System)". An empty list gives an empty
        /// string. Host keys are matched case-sensitively, so "A" and "a" stay separate.
        /// </summary>
        public string GetExplicitLogsLabel()
        {
            var builder = new StringBuilder();

            Dictionary<string, List<string>> kvpsHostToLogs = new Dictionary<string, List<string>>();
            foreach (var explicitLogModel in this.ExplicitModels.Items)
            {
                if (false == kvpsHostToLogs.ContainsKey(explicitLogModel.Host))
                {
                    kvpsHostToLogs.Add(explicitLogModel.Host, new List<string>());
                }
                var logs = kvpsHostToLogs[explicitLogModel.Host];
                if (false == logs.Contains(explicitLogModel.Log))
                {
                    logs.Add(explicitLogModel.Log);
                }
            }
            foreach (var kvp in kvpsHostToLogs)
            {
                kvp.Value.Sort();
            }
            List<string> hosts = new List<string>(kvpsHostToLogs.Keys);
            hosts.Sort();
            {
                int j = 0;
                foreach (var host in hosts)
                {
                    // The separator goes before every host except the first.
                    if (j > 0)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(host);
                    builder.Append(" (" + string.Join(", ", kvpsHostToLogs[host]) + ")");
                    ++j;
                }
            }

            return builder.ToString();
        }

        public FilterOptionTypes FilterOption
        {
            get { return this.filterOption; }
            set
            {
                if (this.filterOption != value)
                {
                    this.filterOption = value;
                    this.isDirty = true;
                }
            }
        }

        public override bool IsDirty
        {
            // True if the model's own flag or any child model is dirty.
            get
            {
                if (this.isDirty)
                {
                    return true;
                }
                if (this.DateCriteriaModel.IsDirty)
                {
                    return true;
                }
                if (this.DayTimeXModel.IsDirty)
                {
                    return true;
                }
                if (this.ExplicitModels.IsDirty)
                {
                    return true;
                }
                if (this.RegExsModel.IsDirty)
                {
                    return true;
                }
                if (this.ColumnsModel.IsDirty)
                {
                    return true;
                }
                if (this.UserFiltersModel.IsDirty)
                {
                    return true;
                }
                if (this.FilterIds.IsDirty)
                {
                    return true;
                }

                return this.isDirty;
            }
            // The value is passed to the base. Only false also clears each child; true marks none
            // of them dirty.
            set
            {
                base.IsDirty = value;
                if (false == value)
                {
                    this.DateCriteriaModel.IsDirty = false;
                    this.DayTimeXModel.IsDirty = false;
                    this.ExplicitModels.IsDirty = false;
                    this.RegExsModel.IsDirty = false;
                    this.ColumnsModel.IsDirty = false;
                    this.UserFiltersModel.IsDirty = false;
                    this.FilterIds.IsDirty = false;
                }
            }
        }

        public abstract string Logs { get; }

        /// <summary>
        /// Lazy: the ids are read only when the caller enumerates, and 0 entries are skipped.
        /// </summary>
        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (uint filterId in this.FilterIds.Ids)
            {
                if (0 == filterId)
                    continue;
                yield return filterId;
            }
        }

        /// <summary>
        /// Search the kvps for the filters currently associated with this model.  If the filter is found,
        /// then replace the current filter id with the new one.
        /// </summary>
        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            // Example: ids {3, 7} with kvps mapping 7 to a filter whose Id is 12 end up as {3,
            // 12}. Ids not found in kvps stay as they are.
            foreach (uint filterId in this.FilterIds.Ids.ToArray()) // iterate over a copy
            {
                if (kvps.ContainsKey(filterId))
                {
                    this.FilterIds.RemoveId(filterId);
                    this.FilterIds.AddId(kvps[filterId].Id);
                }
            }
        }

        /// <summary>
        /// True if the filter's id is among FilterIds.
        /// </summary>
        public override bool References(FilterModel model)
        {
            return this.FilterIds.ContainsId(model.Id);
        }

        public override void RemoveReferences(FilterModel model)
        {
            this.FilterIds.RemoveId(model.Id);
        }

        /// <summary>
        /// True if any explicit log comes from this data provider.
        /// </summary>
        public override bool References(DataProviderModel model)
        {
            foreach (var explicitModel in this.ExplicitModels.Items)
            {
                if (explicitModel.DataProviderId == model.Id)
                {
                    return true;
                }
            }
            return false;
        }

        public override void RemoveReferences(DataProviderModel model)
        {
            // Matches are gathered first and removed afterwards, so the list is not changed while
            // it is being enumerated. The holding list is created only when there is a match.
            List<LogRepositoryLogModel> explicitModelsToRemove = null;
            foreach (var explicitModel in this.ExplicitModels.Items)
            {
                if (explicitModel.DataProviderId == model.Id)
                {
                    if (null == explicitModelsToRemove)
                    {
                        explicitModelsToRemove = new List<LogRepositoryLogModel>();
                    }
                    explicitModelsToRemove.Add(explicitModel);
                }
            }
            if (null != explicitModelsToRemove)
            {
                foreach (var explicitModelToRemove in explicitModelsToRemove)
                {
                    this.ExplicitModels.Remove(explicitModelToRemove);
                }
            }
        }

        /// <summary>
        /// The same instance is equal at once. Otherwise every child model and the filter option
        /// must match, and any object that is not a log report is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            BaseLogReportModel model = obj as BaseLogReportModel;
            if (null != model)
            {
                if (false == this.DateCriteriaModel.Equals(model.DateCriteriaModel))
                {
                    return false;
                }
                if (false == this.DayTimeXModel.Equals(model.DayTimeXModel))
                {
                    return false;
                }
                if (false == this.ExplicitModels.Equals(model.ExplicitModels))
                {
                    return false;
                }
                if (false == this.RegExsModel.Equals(model.RegExsModel))
                {
                    return false;
                }
                if (false == this.ColumnsModel.Equals(model.ColumnsModel))
                {
                    return false;
                }
                if (false == this.UserFiltersModel.Equals(model.UserFiltersModel))
                {
                    return false;
                }
                if (false == this.FilterIds.Equals(model.FilterIds))
                {
                    return false;
                }
                if (this.filterOption != model.filterOption)
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// The hash comes from the base class.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Uses the column key "COUNT".
        /// </summary>
        public void SetCountColumnEnabled(bool value, ColumnsModel model)
        {
            SetCountColumnEnabled("COUNT", value, model);
        }

        /// <summary>
        /// Turns the given column on or off. When turning it off, a sort on that column moves to
        /// the DATE column if the layout has one, and grouping by that column is cleared. Turning
        /// it on changes only the column's Enabled flag. Example: sorted by COUNT, grouped by
        /// COUNT, value false gives sorted by DATE with no grouping.
        /// </summary>
        public void SetCountColumnEnabled(string key, bool value, ColumnsModel model)
        {
            ColumnModel countColumnModel = model.GetFromKey(key);
            if (null != countColumnModel)
            {
                countColumnModel.Enabled = value;
            }

            if (false == value)
            {
                ColumnModel sortByColumnModel = model.GetSortByColumnModel();
                if (null != sortByColumnModel && sortByColumnModel.Key == key)
                {
                    ColumnModel dateColumnModel = model.GetFromKey("DATE");
                    if (null != dateColumnModel)
                    {
                        model.SortByColumn = dateColumnModel.Key;
                    }
                }

                ColumnModel groupByColumnModel = model.GetGroupByColumnModel();
                if (null != groupByColumnModel && groupByColumnModel.Key == key)
                {
                    model.GroupByColumn = null;
                }
            }
        }
    }
}
