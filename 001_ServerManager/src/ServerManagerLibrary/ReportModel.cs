/*
 * Defines a report that can be scheduled and run, and hands its type-specific data to a separate
 * type model. ReportFactory builds that type model whenever the report's type is set, copied or
 * read from a stream. Filter, directory service, action and data provider reference queries are
 * passed on to the type model; actions also check the base. Serialization writes the base data, a
 * version byte, the drop-empty flag and the type byte, then the type model's own data, and reading
 * must follow the same order. SiemReportModel and SnmpTrapReportModel are two type models that
 * build a default column list sorted by DATE descending when they are created fresh or when a
 * loaded column list looks out of date.
 */
using ITA.Licensing.Licensing;
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    #region Report Model
    /// <summary>
    /// The data class for a report.
    /// </summary>
    [Serializable]
    public class ReportModel : BaseExecutableModel, IFilterAssignment, IAssignment<FilterModel>
    {
        #region Constants and Enums
        // increment this when serialization changes
        private const byte VERSION_0 = 0;
        #endregion Constants and Enums

        #region Properties

        /// <summary>
        /// Get or set the Type Model.
        /// </summary>
        public BaseReportTypeModel TypeModel { get; set; }

        /// <summary>
        /// Reports do not support error schedules, and SupportsWarningTrigger below also turns off
        /// warning triggers.
        /// </summary>
        public override bool SupportsErrorSchedule => false;

        #region Private Properties
        /// <summary>
        /// Backing field for Type. The Type setter rebuilds TypeModel when this changes, but Copy
        /// and SerializeIn write the field directly and then create TypeModel themselves.
        /// </summary>
        private ReportTypes type;
        private bool dropEmptyReports;
        #endregion Private Properties
        #endregion Properties

        #region Constructors and Destructor
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ReportModel() : base() { }
        /// <summary>
        /// Type must be assigned before Name, because DefaultName is read from the TypeModel that
        /// the Type setter creates.
        /// </summary>
        public ReportModel(ReportTypes type) : this()
        {
            this.Type = type;
            this.Name = this.TypeModel.DefaultName;
        }
        /// <summary>
        /// Constructor that initialized from a binary stream.
        /// </summary>
        /// <param name="br"></param>
        public ReportModel(BinaryReader br) : base(br) { }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="model"></param>
        public ReportModel(ReportModel model) : base(model, false) { }
        /// <summary>
        /// The copy flag is passed unchanged to the base copy constructor; the one-argument
        /// overload above always passes false.
        /// </summary>
        public ReportModel(ReportModel model, bool copy = false) : base(model, copy) { }
        /// <summary>
        /// Copies the base state first. TypeModel is then rebuilt through ReportFactory from both
        /// this report and the source, rather than taking the source's instance. If baseModel is
        /// not a ReportModel, only the base part is copied.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            // Copying onto itself would rebuild TypeModel from its own state, so this case returns
            // early.
            if (this == baseModel) return;
            base.Copy(baseModel);
            ReportModel model = baseModel as ReportModel;
            if (model != null)
            {
                this.type = model.type;
                this.TypeModel = ReportFactory.Create(this, model);
                this.dropEmptyReports = model.dropEmptyReports;
            }
        }
        #endregion Constructors and Destructor

        #region Methods
        public override bool SupportsWarningTrigger
        {
            get { return false; }
        }
        /// <summary>
        /// A report is keyed by the code "r" plus a single parameter, its Id.
        /// </summary>
        public override string KeyCode { get { return "r"; } }
        public override uint[] GetKeyParameters()
        {
            return new uint[] { this.Id };
        }
        /// <summary>
        /// Returns an empty string when no TypeModel exists; otherwise the type model produces the
        /// name.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (this.TypeModel != null)
                return this.TypeModel.GenerateNameFromValues();
            else
                return string.Empty;
        }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public ReportTypes Type
        {
            get { return this.type; }
            // Only a real change replaces TypeModel with a fresh one from ReportFactory, so data
            // held by the old type model is dropped. This setter does not mark the report dirty;
            // TypeId does.
            set
            {
                if (this.type != value)
                {
                    this.type = value;
                    this.TypeModel = ReportFactory.Create(this);
                }
            }
        }
        /// <summary>
        /// Exposes the report type as a number, taken as the byte value of the enum.
        /// </summary>
        public override int TypeId
        {
            get { return (byte)this.type; }
            set
            {
                // Only the low byte of value is compared and used. For example, 258 casts to byte
                // 2, so it counts as type 2. If that differs from the current type, Type is set
                // (rebuilding TypeModel) and the report is marked dirty.
                if ((byte)this.Type != (byte)value)
                {
                    this.Type = (ReportTypes)(byte)value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Drop Empty Reports flag.
        /// </summary>
        public bool DropEmptyReports
        {
            get { return this.dropEmptyReports; }
            set
            {
                // The flag is only marked dirty when the value actually changes; assigning the
                // same value leaves isDirty alone.
                if (this.dropEmptyReports != value)
                {
                    this.dropEmptyReports = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dirty flag.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The report is dirty if the base is dirty or the type model is dirty. A missing
                // TypeModel counts as dirty.
                return base.IsDirty || (this.TypeModel?.IsDirty ?? true);
            }
            set
            {
                // Only clearing is handled, and it clears both the base flag and the type model's
                // flag. Assigning true does nothing here; dirtiness is raised through the isDirty
                // field instead.
                if (!value)
                {
                    base.IsDirty = value;
                    if (this.TypeModel != null)
                        this.TypeModel.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Deserializes the model from the binary stream passed in.
        /// </summary>
        /// <param name="br"></param>
        public override void SerializeIn(BinaryReader br)
        {
            // The read order must match SerializeOut exactly: base data, version byte, drop-empty
            // flag, type byte, then the type model data.
            base.SerializeIn(br);
            int version = br.ReadByte();     // store what the version is
            // Any version byte other than 0 throws VersionException. A change to the layout needs
            // a new version constant and a branch here.
            if (version != VERSION_0) throw new VersionException(this, version);

            this.dropEmptyReports = br.ReadBoolean();
            // The type byte is cast without a range check and stored straight into the field, so
            // the Type setter's factory call does not run. TypeModel is created on the next line
            // from the remaining stream.
            this.type = (ReportTypes)br.ReadByte();
            this.TypeModel = ReportFactory.Create(this, br);
        }

        /// <summary>
        /// Serializes the model to the binary stream passed in.
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);             // write what version this is.
            bw.Write(this.dropEmptyReports); // changed in version 0
            // The type is written as one byte, which matches how TypeId and SerializeIn treat it.
            bw.Write((byte)this.Type);
            // When TypeModel is null, nothing is written after the type byte.
            if (this.TypeModel != null)
                this.TypeModel.SerializeOut(bw);
        }

        /// <summary>
        /// A type whose byte value is 0 is treated as not set and invalid. Any other value passes,
        /// even one the enum does not define.
        /// </summary>
        public override bool IsTypeValid()
        {
            if ((byte)this.type == 0)
                return false;
            return true;
        }
        #endregion Methods

        #region IFilterAssignment Members

        /// <summary>
        /// This is an iterator, so TypeModel is only accessed when the caller starts enumerating,
        /// not when the method is called.
        /// </summary>
        public virtual IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (uint filterId in this.TypeModel.GetReferencedFilterIds())
                yield return filterId;
        }

        /// <summary>
        /// The map from ids to filters is handed to the type model, which holds the filter
        /// references.
        /// </summary>
        public virtual void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            this.TypeModel.ReplaceReferencedFilterIds(kvps);
        }
        #endregion IFilterAssignment

        #region IReferencedModel Members

        /// <summary>
        /// Filter references live only in the type model; the base is not consulted.
        /// </summary>
        public override bool References(FilterModel model)
        {
            return this.TypeModel.References(model);
        }

        public void RemoveReferences(FilterModel model)
        {
            this.TypeModel.RemoveReferences(model);
        }
        #endregion IReferencedModel Members

        #region IReferencedModel Members

        /// <summary>
        /// Directory service references are answered by the type model alone.
        /// </summary>
        public bool References(DirectoryServiceModel model)
        {
            return this.TypeModel.References(model);
        }

        public void RemoveReferences(DirectoryServiceModel model)
        {
            this.TypeModel.RemoveReferences(model);
        }
        #endregion IReferencedModel Members

        #region IReferencedModel Members

        /// <summary>
        /// Action references are checked in the base first and then in the type model, so either
        /// one holding the action gives true.
        /// </summary>
        public override bool References(ActionModel model)
        {
            if (base.References(model)) return true;
            if (this.TypeModel.References(model)) return true;
            return false;
        }

        /// <summary>
        /// Removes the action from the base and then from the type model, matching the two places
        /// References checks.
        /// </summary>
        public override void RemoveReferences(ActionModel model)
        {
            base.RemoveReferences(model);
            this.TypeModel.RemoveReferences(model);
        }
        #endregion IReferencedModel Members

        #region IReferencedModel Members

        /// <summary>
        /// Data provider references are answered by the type model alone.
        /// </summary>
        public bool References(DataProviderModel model)
        {
            return this.TypeModel.References(model);
        }

        public void RemoveReferences(DataProviderModel model)
        {
            this.TypeModel.RemoveReferences(model);
        }
        #endregion IReferencedModel Members

        /// <summary>
        /// Requires base equality and then IsEquivalent. IsEquivalent also calls base.IsEquivalent,
        /// so both base checks apply.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            return this.IsEquivalent(obj);
        }

        /// <summary>
        /// Two reports are equivalent only if their base parts match, the other object is a
        /// ReportModel, their drop-empty flags match and their type models are equal.
        /// </summary>
        public override bool IsEquivalent(object obj)
        {
            if (!base.IsEquivalent(obj)) return false;

            ReportModel model = obj as ReportModel;
            if (model == null) return false;

            if (this.dropEmptyReports != model.dropEmptyReports) return false;
            // The static object.Equals treats two null type models as equal and one null as
            // unequal; otherwise it uses the type model's own Equals.
            return Equals(this.TypeModel, model.TypeModel);
        }

        /// <summary>
        /// The hash comes from the base only, so DropEmptyReports and TypeModel, which Equals also
        /// compares, do not affect it.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the base tags first, then the four report-specific placeholder tags.
        /// </summary>
        public override IEnumerable<string> GetVariableTags()
        {
            // include our base tags
            foreach (string tag in base.GetVariableTags())
                yield return tag;

            // yield our tags
            yield return "{HOST}";
            yield return "{LOG}";
            yield return "{FILTER}";
            yield return "{DATE_RANGE}";
        }
    }
    #endregion Report Model

    #region Siem Report Model
    /// <summary>
    /// The SIEM report type model.
    /// </summary>
    [Serializable]
    public class SiemReportModel : BaseStandardLogReportModel
    {
        #region Fields (1)

        /// <summary>
        /// Matches the number of columns Initalize creates (12). Loaded lists shorter than this are
        /// treated as out of date.
        /// </summary>
        const int COLUMN_COUNT = 12;

        #endregion Fields

        #region Properties

        public override ReportTypes Type
        {
            get { return ReportTypes.Siem; }
        }
        /// <summary>
        /// Get the Default Name
        /// </summary>
        public override string DefaultName { get { return Resources.REPORT_NAME_SIEM; } }
        public override string Description { get { return Resources.REPORT_NAME_SIEM_DESC; } }
        public override string HelpTopic { get { return "Report SIEM"; } }

        #endregion Properties

        #region Constructor(s)

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public SiemReportModel() : base() { }
        /// <summary>
        /// Initialized to defaults.
        /// </summary>
        public SiemReportModel(ReportModel reportModel) : base(reportModel)
        {
            // A new SIEM type model starts with the default column list and sort.
            this.Initalize();
        }
        /// <summary>
        /// Constructor that initialized from a binary stream.
        /// </summary>
        /// <param name="br"></param>
        public SiemReportModel(ReportModel parent, BinaryReader br) : base(parent, br)
        {
            // If a loaded list has fewer than 12 columns, the whole list and the sort are replaced
            // with the defaults. For example, 10 loaded columns become the 12 defaults sorted by
            // DATE descending, and any loaded column settings are lost.
            if (this.ColumnsModel.Columns.Count < COLUMN_COUNT)
                this.Initalize();
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="model"></param>
        public SiemReportModel(ReportModel parent, SiemReportModel model) : base(parent, model) { }

        /// <summary>
        /// Replaces Columns entirely rather than merging with existing entries. The last
        /// constructor argument is true for every column except the two SNMP OID columns.
        /// </summary>
        private void Initalize()
        {
            // create columns appropriate for this report
            this.ColumnsModel.Columns = new ListModel<ColumnModel>(new ColumnModel[]
            {
                  new ColumnModel("LEVEL_IMAGE", (string)null, XPlatformShared.Data.DataTableDataTypes.Image, true),
                  new ColumnModel("LEVEL", XPlatformShared.Data.DataTableDataTypes.String, true),
                  new ColumnModel("DATE", "TIME", XPlatformShared.Data.DataTableDataTypes.Date, true),
                  new ColumnModel("HOST", XPlatformShared.Data.DataTableDataTypes.String, true),
                  new ColumnModel("LOG", XPlatformShared.Data.DataTableDataTypes.String, true),
                  new ColumnModel("SOURCE_FACILITY", XPlatformShared.Data.DataTableDataTypes.String, true),
                  new ColumnModel("CATEGORY", XPlatformShared.Data.DataTableDataTypes.String, true),
                  new ColumnModel("EVENT", XPlatformShared.Data.DataTableDataTypes.Integer, true),
                  new ColumnModel("CORRELATION_ID", XPlatformShared.Data.DataTableDataTypes.String, true),
                  new ColumnModel("SNMP_TRAP_OID", XPlatformShared.Data.DataTableDataTypes.String, false),
                  new ColumnModel("SNMP_VARIABLE_OID", XPlatformShared.Data.DataTableDataTypes.String, false),
                  new ColumnModel("MESSAGE", XPlatformShared.Data.DataTableDataTypes.String, true)
            });
            // The sort key must be the key of one of the columns created above.
            this.ColumnsModel.SortByColumn = "DATE";
            this.ColumnsModel.SortDirection = System.ComponentModel.ListSortDirection.Descending;
        }
        #endregion Constructor(s)

        #region Method (s)

        public override string DisplayType
        {
            get { return this.DefaultName; }
        }

        /// <summary>
        /// SIEM reports cover all logs, shown with the shared "all" resource text.
        /// </summary>
        public override string Logs
        {
            get { return Resources.ALL; }
        }
        #endregion Methods
    }
    #endregion Siem Report Model

    #region Snmp Trap Report Model
    /// <summary>
    /// The SNMP trap report type model.
    /// </summary>
    [Serializable]
    public class SnmpTrapReportModel : BaseStandardLogReportModel
    {
        #region Properties

        public override ReportTypes Type
        {
            get { return ReportTypes.SnmpTraps; }
        }

        /// <summary>
        /// Get the Default Name
        /// </summary>
        public override string DefaultName { get { return Resources.REPORT_NAME_SNMP_TRAPS; } }
        public override string Description { get { return Resources.REPORT_NAME_SNMP_TRAPS_DESC; } }
        public override string HelpTopic { get { return "Report SNMP Traps"; } }
        #endregion Properties

        #region Constructor(s)

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public SnmpTrapReportModel() : base() { }
        /// <summary>
        /// Initialized to defaults.
        /// </summary>
        public SnmpTrapReportModel(ReportModel reportModel) : base(reportModel)
        {
            // A new SNMP trap type model starts with the default column list and sort.
            this.Initialize();
        }
        /// <summary>
        /// Constructor that initialized from a binary stream.
        /// </summary>
        /// <param name="br"></param>
        public SnmpTrapReportModel(ReportModel parent, BinaryReader br) : base(parent, br)
        {
            // A loaded list is reset to the defaults when it is empty or when it has no FLAG
            // column. Otherwise the loaded columns are kept as they are.
            if (this.ColumnsModel.Columns.Count == 0)
            {
                this.Initialize();
            }
            else
            {
                if (this.ColumnsModel.GetFromKey("FLAG") == null)
                {
                    this.Initialize();
                }
            }
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="model"></param>
        public SnmpTrapReportModel(ReportModel parent, SnmpTrapReportModel model) : base(parent, model) { }

        /// <summary>
        /// Builds the ten default SNMP trap columns, starting with COUNT and ending with FLAG, and
        /// replaces any existing list and sort.
        /// </summary>
        private void Initialize()
        {
            // create columns appropriate for this report
            this.ColumnsModel.Columns = new ListModel<ColumnModel>(new ColumnModel[]
            {
                new ColumnModel("COUNT", XPlatformShared.Data.DataTableDataTypes.LargeButVeryPositiveInteger, false),
                new ColumnModel("DATE", "TIME", XPlatformShared.Data.DataTableDataTypes.Date, true),
                new ColumnModel("HOST", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("SNMP_TRAP_OID", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("SNMP_TRAP_NAME", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("SNMP_VARIABLE_OID", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("SNMP_VARIABLE_NAME", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("VALUE", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("DATA_TYPE", XPlatformShared.Data.DataTableDataTypes.String, true),
                new ColumnModel("FLAG", XPlatformShared.Data.DataTableDataTypes.Bool, true)
            });
            // DATE is one of the columns created above, so the sort key resolves.
            this.ColumnsModel.SortByColumn = "DATE";
            this.ColumnsModel.SortDirection = System.ComponentModel.ListSortDirection.Descending;
        }
        #endregion Constructor(s)

        #region Method (s)

        public override string DisplayType
        {
            get { return DefaultName; }
        }

        public override string Logs
        {
            // The Logs value is a fixed literal here, not a resource string as in SiemReportModel.
            get { return "SNMP Traps"; }
        }
        /// <summary>
        /// The other object must be an SnmpTrapReportModel before the base comparison runs, so a
        /// different type model with the same base data is never equal to this one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SnmpTrapReportModel)) return false;
            return base.Equals(obj);
        }
        /// <summary>
        /// The hash is left to the base, matching Equals, which adds only a type check on top of
        /// base equality.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion Method (s)
    }
    #endregion Snmp Trap Report Model
}
