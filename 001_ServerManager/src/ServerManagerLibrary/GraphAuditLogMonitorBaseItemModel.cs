/*
 * Describes one Graph audit log source (its type, an enabled flag, filter-action pairs, regular
 * expressions and result columns) and keeps it copyable, comparable, dirty-tracked and
 * serializable. Filter and action ids stored in FilterActionModels are its links to other models:
 * the reference methods list, test, remap and remove them, and GetFilterActionModels picks the
 * pairs that apply to a given filter and optional proximity filter. Column layouts come from
 * GetDefaultColumns, which ApplyDefaultColumns places between fixed leading and trailing columns.
 * Binary data is read and written in a fixed field order under a one-byte version, and version 0
 * streams lack the regular expressions and columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable]
  public abstract class GraphAuditLogMonitorBaseItemModel : BaseModel, ILogMonitorItemModel, INameItemModel, IColumnsModel, IFilterAssignment, IAssignment<FilterModel>, IActionAssignment, IAssignment<ActionModel>, IRegExsModel
  {
    /// <summary>
    /// Streams tagged 0 stop after the filter actions; streams tagged 1 also carry regular
    /// expressions and columns.
    /// </summary>
    private const byte VERSION_0 = (byte) 0;
    private const byte VERSION_1 = (byte) 1;
    private GraphAuditLogTypes type;
    private bool enabled;

    public ListModel<FilterActionModel> FilterActionModels { get; set; } = new ListModel<FilterActionModel>();

    public ListModel<RegExModel> RegExsModel { get; private set; } = new ListModel<RegExModel>();

    public ColumnsModel ColumnsModel { get; private set; } = new ColumnsModel();

    /// <summary>
    /// Leaves type at its default value and enabled false, unlike the type constructor, which
    /// enables the item.
    /// </summary>
    public GraphAuditLogMonitorBaseItemModel()
    {
    }

    public GraphAuditLogMonitorBaseItemModel(GraphAuditLogTypes type)
    {
      this.type = type;
      this.enabled = true;
    }

    /// <summary>
    /// Copy gives this instance new ListModel and ColumnsModel objects built from the source's, so
    /// the two items do not share those containers.
    /// </summary>
    public GraphAuditLogMonitorBaseItemModel(GraphAuditLogMonitorBaseItemModel model) => this.Copy((BaseModel) model);

    /// <summary>
    /// Property initializers run before the base constructor in C#, so the lists and ColumnsModel
    /// already exist whenever base(br) runs.
    /// </summary>
    public GraphAuditLogMonitorBaseItemModel(BinaryReader br)
      : base(br)
    {
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);
      // A source of another BaseModel type contributes only its base state; the Graph-specific
      // fields keep their current values.
      if (!(baseModel is GraphAuditLogMonitorBaseItemModel monitorBaseItemModel))
        return;
      this.type = monitorBaseItemModel.type;
      this.enabled = monitorBaseItemModel.enabled;
      this.FilterActionModels = new ListModel<FilterActionModel>(monitorBaseItemModel.FilterActionModels);
      this.RegExsModel = new ListModel<RegExModel>(monitorBaseItemModel.RegExsModel);
      this.ColumnsModel = new ColumnsModel(monitorBaseItemModel.ColumnsModel);
    }

    /// <summary>
    /// Lazy iterator that creates fresh ColumnModel instances on every enumeration. Audit yields 5
    /// columns, IdentityRisk 11 and SignIn 6; any other value falls to the default branch, which
    /// yields all three sets in that order (22 columns), so names such as USER, IP, LOCATION and
    /// ACTIVITY appear more than once.
    /// </summary>
    public static IEnumerable<ColumnModel> GetDefaultColumns(
      GraphAuditLogTypes type)
    {
      switch (type)
      {
        case GraphAuditLogTypes.Audit:
          yield return new ColumnModel("SERVICE", DataTableDataTypes.String, true);
          yield return new ColumnModel("CATEGORY", DataTableDataTypes.String, true);
          yield return new ColumnModel("ACTIVITY", DataTableDataTypes.String, true);
          yield return new ColumnModel("TARGET", DataTableDataTypes.String, true);
          yield return new ColumnModel("INITIATED_BY", DataTableDataTypes.String, true);
          break;
        case GraphAuditLogTypes.IdentityRisk:
          yield return new ColumnModel("USER", DataTableDataTypes.String, true);
          yield return new ColumnModel("SOURCE", DataTableDataTypes.String, true);
          yield return new ColumnModel("IP", DataTableDataTypes.String, true);
          yield return new ColumnModel("LOCATION", DataTableDataTypes.String, true);
          yield return new ColumnModel("DETECTION_TYPE", DataTableDataTypes.String, true);
          yield return new ColumnModel("RISK_TYPE", DataTableDataTypes.String, true);
          yield return new ColumnModel("RISK_STATE", DataTableDataTypes.String, true);
          yield return new ColumnModel("ACTIVITY", DataTableDataTypes.String, true);
          yield return new ColumnModel("RISK_DETAIL", DataTableDataTypes.String, true);
          yield return new ColumnModel("TOKEN_ISSUER_TYPE", DataTableDataTypes.String, true);
          yield return new ColumnModel("ADDITIONAL_INFO", DataTableDataTypes.String, true);
          break;
        case GraphAuditLogTypes.SignIn:
          yield return new ColumnModel("USER", DataTableDataTypes.String, true);
          // ERROR_CODE is the only Int32 column in this set, and FAILURE_REASON is the only one
          // given a MaxLength, capped at 128.
          yield return new ColumnModel("ERROR_CODE", DataTableDataTypes.Int32, true);
          yield return new ColumnModel("FAILURE_REASON", DataTableDataTypes.String, true)
          {
            MaxLength = 128
          };
          yield return new ColumnModel("APPLICATION", DataTableDataTypes.String, true);
          yield return new ColumnModel("IP", DataTableDataTypes.String, true);
          yield return new ColumnModel("LOCATION", DataTableDataTypes.String, true);
          break;
        default:
          yield return new ColumnModel("SERVICE", DataTableDataTypes.String, true);
          yield return new ColumnModel("CATEGORY", DataTableDataTypes.String, true);
          yield return new ColumnModel("ACTIVITY", DataTableDataTypes.String, true);
          yield return new ColumnModel("TARGET", DataTableDataTypes.String, true);
          yield return new ColumnModel("INITIATED_BY", DataTableDataTypes.String, true);
          yield return new ColumnModel("USER", DataTableDataTypes.String, true);
          yield return new ColumnModel("SOURCE", DataTableDataTypes.String, true);
          yield return new ColumnModel("IP", DataTableDataTypes.String, true);
          yield return new ColumnModel("LOCATION", DataTableDataTypes.String, true);
          yield return new ColumnModel("DETECTION_TYPE", DataTableDataTypes.String, true);
          yield return new ColumnModel("RISK_TYPE", DataTableDataTypes.String, true);
          yield return new ColumnModel("RISK_STATE", DataTableDataTypes.String, true);
          yield return new ColumnModel("ACTIVITY", DataTableDataTypes.String, true);
          yield return new ColumnModel("RISK_DETAIL", DataTableDataTypes.String, true);
          yield return new ColumnModel("TOKEN_ISSUER_TYPE", DataTableDataTypes.String, true);
          yield return new ColumnModel("ADDITIONAL_INFO", DataTableDataTypes.String, true);
          yield return new ColumnModel("USER", DataTableDataTypes.String, true);
          yield return new ColumnModel("ERROR_CODE", DataTableDataTypes.Int32, true);
          yield return new ColumnModel("FAILURE_REASON", DataTableDataTypes.String, true)
          {
            MaxLength = 128
          };
          yield return new ColumnModel("APPLICATION", DataTableDataTypes.String, true);
          yield return new ColumnModel("IP", DataTableDataTypes.String, true);
          yield return new ColumnModel("LOCATION", DataTableDataTypes.String, true);
          break;
      }
    }

    /// <summary>
    /// Returns a new eight-element array on each call; unlike ApplyDefaultColumns it has no
    /// type-specific columns but does include FLAG, an IntArray column.
    /// </summary>
    public static ColumnModel[] GetDefaultReportColumnModels() => new ColumnModel[8]
    {
      new ColumnModel("LEVEL_IMAGE", (string) null, DataTableDataTypes.DefaultDataTableImageCellType, true),
      new ColumnModel("STATUS", DataTableDataTypes.String, true),
      new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime, true),
      new ColumnModel("HOST", DataTableDataTypes.String, false),
      new ColumnModel("LOG", DataTableDataTypes.String, true),
      new ColumnModel("CORRELATION_ID", DataTableDataTypes.String, true),
      new ColumnModel("FLAG", DataTableDataTypes.IntArray, true),
      new ColumnModel("MESSAGE", DataTableDataTypes.String, true)
    };

    public string Name => GraphAuditLogTypeHelper.Get(this.type);

    /// <summary>
    /// Replaces all columns with five fixed leading columns, then the type's defaults, then
    /// CORRELATION_ID and MESSAGE; for SignIn that gives 5 + 6 + 2 = 13 columns.
    /// </summary>
    public void ApplyDefaultColumns()
    {
      this.ColumnsModel.Columns.Clear();
      this.ColumnsModel.Columns.Add(new ColumnModel("LEVEL_IMAGE", (string) null, DataTableDataTypes.DefaultDataTableImageCellType, true), true);
      this.ColumnsModel.Columns.Add(new ColumnModel("STATUS", DataTableDataTypes.String, true), true);
      this.ColumnsModel.Columns.Add(new ColumnModel("DATE", "TIME", DataTableDataTypes.DateTime, true), true);
      this.ColumnsModel.Columns.Add(new ColumnModel("HOST", DataTableDataTypes.String, false), true);
      this.ColumnsModel.Columns.Add(new ColumnModel("LOG", DataTableDataTypes.String, true), true);
      foreach (ColumnModel defaultColumn in GraphAuditLogMonitorBaseItemModel.GetDefaultColumns(this.type))
        this.ColumnsModel.Columns.Add(defaultColumn, true);
      this.ColumnsModel.Columns.Add(new ColumnModel("CORRELATION_ID", DataTableDataTypes.String, true), true);
      this.ColumnsModel.Columns.Add(new ColumnModel("MESSAGE", DataTableDataTypes.String, true), true);
    }

    /// <summary>
    /// True when any filter action's frequency threshold holds a less-than rule; false for an empty
    /// list.
    /// </summary>
    public bool ContainsLessThanFilterActionModel
    {
      get
      {
        foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
        {
          if (filterActionModel.FrequencyThresholdModel.ContainsLessThanRules)
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// filterModel is dereferenced for each entry, so it must be non-null whenever the list has
    /// entries; proximityFilterModel may be null.
    /// </summary>
    public List<FilterActionModel> GetFilterActionModels(
      FilterModel filterModel,
      FilterModel proximityFilterModel)
    {
      List<FilterActionModel> filterActionModels = new List<FilterActionModel>();
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        uint? filterId = filterActionModel.FilterId;
        // An entry passes the primary test when its FilterId equals filterModel.Id, or when it has
        // no FilterId and filterModel.Id is 0; an entry with FilterId null tested against
        // filterModel.Id 7 is skipped.
        bool filterMatches = filterId.HasValue && filterId.Value == filterModel.Id;
        if (!filterMatches && (filterId.HasValue || filterModel.Id != 0U))
          continue;
        uint? proximityFilterId = filterActionModel.ProximityFilterId;
        // A ProximityFilterId above zero demands a proximity filter model, so such entries are
        // dropped when none is given.
        bool needsProximity = proximityFilterId.HasValue && proximityFilterId.Value > 0U;
        if (needsProximity && proximityFilterModel == null)
          continue;
        // When both sides are present the ids must match: an entry with ProximityFilterId 0 is
        // dropped against a proximity model of Id 3, yet the same entry is kept when no proximity
        // model is passed.
        if (proximityFilterId.HasValue && proximityFilterModel != null && proximityFilterId.Value != proximityFilterModel.Id)
          continue;
        filterActionModels.Add(filterActionModel);
      }
      return filterActionModels;
    }

    /// <summary>
    /// Lookup by Equals that returns the instance held in the list rather than the argument, or
    /// null when nothing matches.
    /// </summary>
    public FilterActionModel GetFilterActionModel(FilterActionModel model)
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        if (filterActionModel.Equals((object) model))
          return filterActionModel;
      }
      return (FilterActionModel) null;
    }

    /// <summary>
    /// The getter reports dirty if this item or any of its three child collections changed. Setting
    /// false also clears the children, while setting true marks only this level.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty || this.FilterActionModels.IsDirty || this.RegExsModel.IsDirty || this.ColumnsModel.IsDirty)
          return true;
        return this.isDirty;
      }
      set
      {
        base.IsDirty = value;
        if (value)
          return;
        this.FilterActionModels.IsDirty = false;
        this.RegExsModel.IsDirty = false;
        this.ColumnsModel.IsDirty = false;
      }
    }

    public GraphAuditLogTypes Type
    {
      get => this.type;
      // Marks dirty only on a real change, so assigning the current value leaves IsDirty as it
      // was; Enabled follows the same rule.
      set
      {
        if (this.type == value)
          return;
        this.type = value;
        this.isDirty = true;
      }
    }

    public bool Enabled
    {
      get => this.enabled;
      set
      {
        if (this.enabled == value)
          return;
        this.enabled = value;
        this.isDirty = true;
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);
      // Read right after the base fields and before anything this class owns; any value outside
      // 0..1 raises VersionException.
      int num = (int) br.ReadByte();
      if (num < 0 || num > 1)
        throw new VersionException((object) this, num);
      // Stored as a single byte, matching the byte cast in SerializeOut.
      this.type = (GraphAuditLogTypes) br.ReadByte();
      this.enabled = br.ReadBoolean();
      this.FilterActionModels = new ListModel<FilterActionModel>(br);
      // A version 0 stream ends here, leaving RegExsModel and ColumnsModel as the instances this
      // object already holds.
      if (num <= 0)
        return;
      this.RegExsModel.SerializeIn(br);
      this.ColumnsModel.SerializeIn(br);
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      // Always writes version 1, so the field order below must match the version 1 path of
      // SerializeIn.
      bw.Write((byte) 1);
      bw.Write((byte) this.type);
      bw.Write(this.enabled);
      this.FilterActionModels.SerializeOut(bw);
      this.RegExsModel.SerializeOut(bw);
      this.ColumnsModel.SerializeOut(bw);
    }

    public override string ToString() => this.Name;

    public override bool Equals(object obj)
    {
      if (this == obj)
        return true;
      // Needs base equality and the same class before comparing the filter actions, regular
      // expressions and columns; type and enabled are not compared directly in this method.
      if (!base.Equals(obj) || !(obj is GraphAuditLogMonitorBaseItemModel monitorBaseItemModel) || !this.FilterActionModels.Equals((object) monitorBaseItemModel.FilterActionModels) || !this.RegExsModel.Equals((object) monitorBaseItemModel.RegExsModel))
        return false;
      return this.ColumnsModel.Equals((object) monitorBaseItemModel.ColumnsModel);
    }

    /// <summary>
    /// Hashes on base state only, which stays consistent with Equals because equal objects must
    /// already be equal at the base level.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// For each entry yields FilterId and then ProximityFilterId, each only when set and above
    /// zero; an entry with both set to 4 yields 4 twice, since nothing is deduplicated.
    /// </summary>
    public virtual IEnumerable<uint> GetReferencedFilterIds()
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        uint? filterId = filterActionModel.FilterId;
        uint num = 0;
        if (filterId.GetValueOrDefault() > num & filterId.HasValue)
        {
          filterId = filterActionModel.FilterId;
          yield return filterId.Value;
        }
        filterId = filterActionModel.ProximityFilterId;
        num = 0U;
        if (filterId.GetValueOrDefault() > num & filterId.HasValue)
        {
          filterId = filterActionModel.ProximityFilterId;
          yield return filterId.Value;
        }
      }
    }

    public virtual void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
        filterActionModel.ReplaceReferencedFilterIds(kvps);
    }

    /// <summary>
    /// FilterId and ProximityFilterId are both compared.
    /// </summary>
    public virtual bool References(FilterModel model)
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        uint? filterId = filterActionModel.FilterId;
        uint id = model.Id;
        // The lifted comparison is false when ProximityFilterId is null, so an entry without a
        // proximity filter matches only through FilterId.
        if (filterId.GetValueOrDefault() == id & filterId.HasValue || filterActionModel.ProximityFilterId == id)
          return true;
      }
      return false;
    }

    public virtual void RemoveReferences(FilterModel model)
    {
      // Matches are collected first and removed after the loop, so FilterActionModels is not
      // changed while it is being enumerated; the list is only allocated once a match is found.
      List<FilterActionModel> filterActionModelList = (List<FilterActionModel>) null;
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        uint? filterId = filterActionModel.FilterId;
        uint id = model.Id;
        if (filterId.GetValueOrDefault() == id & filterId.HasValue || filterActionModel.ProximityFilterId == id)
        {
          if (filterActionModelList == null)
            filterActionModelList = new List<FilterActionModel>();
          filterActionModelList.Add(filterActionModel);
        }
      }
      if (filterActionModelList == null)
        return;
      foreach (FilterActionModel filterActionModel in filterActionModelList)
        this.FilterActionModels.Remove(filterActionModel);
    }

    /// <summary>
    /// Yields every action id of every entry in turn, with repeats kept.
    /// </summary>
    public IEnumerable<uint> GetReferencedActionIds()
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        foreach (uint num in filterActionModel.ActionIdsModel.Ids)
          yield return num;
      }
    }

    public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
        filterActionModel.ReplaceReferencedActionIds(kvps);
    }

    public bool References(ActionModel model)
    {
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        if (filterActionModel.ActionIdsModel.ContainsId(model.Id))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Removes the action id from every entry that holds it and drops an entry entirely once its
    /// action list becomes empty; entries still holding other actions stay.
    /// </summary>
    public void RemoveReferences(ActionModel model)
    {
      List<FilterActionModel> filterActionModelList = (List<FilterActionModel>) null;
      foreach (FilterActionModel filterActionModel in this.FilterActionModels.Items)
      {
        if (filterActionModel.ActionIdsModel.ContainsId(model.Id))
        {
          filterActionModel.ActionIdsModel.RemoveId(model.Id);
          if (filterActionModel.ActionIdsModel.Ids.Count == 0)
          {
            if (filterActionModelList == null)
              filterActionModelList = new List<FilterActionModel>();
            filterActionModelList.Add(filterActionModel);
          }
        }
      }
      // No entry was emptied, so FilterActionModels is left as it is.
      if (filterActionModelList == null)
        return;
      foreach (FilterActionModel filterActionModel in filterActionModelList)
        this.FilterActionModels.Remove(filterActionModel);
    }
  }
}
