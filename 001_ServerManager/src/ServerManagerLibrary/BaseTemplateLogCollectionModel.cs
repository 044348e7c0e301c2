/*
 * Base for templates that collect log entries. It holds the log type, a set of user filters and a
 * type-specific TypeModel that the subclass builds through the abstract CreateTypeModel overloads.
 * Naming, summary columns, dirty tracking, validation and filter and action reference handling all
 * branch on logType or pass through to TypeModel. When TypeModel does not implement the needed
 * interface, those calls do nothing. The stream layout is the base data, then a version byte, the
 * log type byte, the user filters (version 1 and later), and last the TypeModel data, so
 * SerializeIn and SerializeOut must keep that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class BaseTemplateLogCollectionModel : BaseTemplateTypeModel, IKeyMonitorModel, IItemModelsTemplate
    {
        #region Constants

        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Backing value for LogType. Zero counts as "no type chosen", which IsTypeValid rejects.
        /// </summary>
        protected LogTypes logType;

        #endregion Fields

        #region Properties

        public abstract LogTypes LogType { get; set; }

        /// <summary>
        /// Used by Copy to rebuild TypeModel from another instance's data.
        /// </summary>
        public abstract void CreateTypeModel(BaseTemplateLogCollectionModel model);
        /// <summary>
        /// Called last in SerializeIn, after the reader has consumed everything before the
        /// TypeModel data, and its result becomes TypeModel.
        /// </summary>
        public abstract BaseModel CreateTypeModel(BinaryReader br);

        public BaseModel TypeModel { get; set; }

        /// <summary>
        /// The report columns are KEY and PATH for every log type. BaseTemplateTypeModel.GetCells
        /// fills them from key and file result models.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            yield return new ColumnModel("KEY", XPlatformShared.Data.DataTableDataTypes.String, true);
            yield return new ColumnModel("PATH", XPlatformShared.Data.DataTableDataTypes.String, true);
        }

        /// <summary>
        /// Text, CSV and W3C logs are file based, so they get the KEY and PATH columns under the
        /// MASK and FILENAME names. Every other log type gets only KEY, named LOG.
        /// </summary>
        public override IEnumerable<ColumnModel> SummarySimpleOptions()
        {
            switch (logType)
            {
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    yield return new ColumnModel("KEY", "MASK", XPlatformShared.Data.DataTableDataTypes.String, true);
                    yield return new ColumnModel("PATH", "FILENAME", XPlatformShared.Data.DataTableDataTypes.String, true);
                    break;

                default:
                    yield return new ColumnModel("KEY", "LOG", XPlatformShared.Data.DataTableDataTypes.String, true);
                    break;
            }
        }

        /// <summary>
        /// Lists all four tags for every log type, including tags whose columns the current log
        /// type does not show.
        /// </summary>
        public override IEnumerable<string> GetVariableTags()
        {
            yield return "{KEY}";
            yield return "{MASK}";
            yield return "{LOG}";
            yield return "{FILENAME}";
        }


        #endregion Properties
        #region Constructors

        public BaseTemplateLogCollectionModel() : base()
        {
        }

        public BaseTemplateLogCollectionModel(TemplateModel parent)
            : base(parent)
        { }

        public BaseTemplateLogCollectionModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        { }

        /// <summary>
        /// The base constructor only stores the parent, so Copy does the actual field copying here.
        /// </summary>
        public BaseTemplateLogCollectionModel(TemplateModel parent, BaseTemplateLogCollectionModel model)
            : base(parent, model)
        {
            Copy(model);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// After the base copy, takes the other model's log type, gives this model its own
        /// UserFiltersModel built from the source's filters, and lets the subclass rebuild
        /// TypeModel from the source. Inputs of other types only get the base copy.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is BaseTemplateLogCollectionModel model)
            {
                logType = model.logType;
                UserFiltersModel = new UserFiltersModel(model.UserFiltersModel);
                CreateTypeModel(model);
            }
        }

        
        /// <summary>
        /// Appends the type-specific log or file names in parentheses when they are present. For
        /// example, an EventLog template whose monitor model has Logs "System" becomes DefaultName
        /// + " (System)". Syslog always returns DefaultName. If names are missing or the TypeModel
        /// type does not match, it falls through to the base, which returns DisplayType.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            switch (logType)
            {
                case LogTypes.EventLog:
                    if (TypeModel is EventLogMonitorModel eventLogMonitorModel
                        && !string.IsNullOrEmpty(eventLogMonitorModel.Logs))
                    {
                        return DefaultName + " (" + eventLogMonitorModel.Logs + ")";
                    }
                    if (TypeModel is EventLogBackupModel eventLogBackupModel
                        && !string.IsNullOrEmpty(eventLogBackupModel.Logs))
                    {
                        return DefaultName + " (" + eventLogBackupModel.Logs + ")";
                    }
                    break;

                case LogTypes.GraphAuditLog:
                    if (TypeModel is GraphAuditLogMonitorModel graphAuditLogMonitorModel
                        && !string.IsNullOrEmpty(graphAuditLogMonitorModel.Logs))
                    {
                        return DefaultName + " (" + graphAuditLogMonitorModel.Logs + ")";
                    }
                    break;

                case LogTypes.Syslog:
                    return DefaultName;

                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    if (TypeModel is TextLogMonitorModel textLogMonitorModel
                        && !string.IsNullOrEmpty(textLogMonitorModel.Names))
                    {
                        return DefaultName + " (" + textLogMonitorModel.Names + ")";
                    }
                    break;
            }

            return base.GenerateNameFromValues();
        }

        #endregion Methods

        #region Properties

        public override bool SupportsReportExecution
        {
            get { return false; }
        }

        /// <summary>
        /// The getter reads the field directly, but the setter goes through the abstract LogType
        /// property, so any subclass logic for changing type runs. This is the property name the
        /// validation indexer checks.
        /// </summary>
        public int LogTypeId
        {
            get { return ((int)logType); }
            set { LogType = (LogTypes)(int)value; }
        }

        /// <summary>
        /// Starts as an empty filter set. It stays that way after reading a version 0 stream, which
        /// carries no filters.
        /// </summary>
        public UserFiltersModel UserFiltersModel { get; private set; } = new UserFiltersModel();

        public string CollectionKey => Resources.LOG;

        #region DirtyFlag Implementation

        /// <summary>
        /// Dirty if this model, its filters or its TypeModel is dirty. A null TypeModel adds
        /// nothing.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                {
                    return true;
                }

                if (UserFiltersModel.IsDirty)
                {
                    return true;
                }

                if (TypeModel != null)
                {
                    return TypeModel.IsDirty;
                }

                return false;
            }
            // Setting true marks only this model. Setting false also clears the filters and
            // TypeModel, so a single reset after saving cleans the whole tree.
            set
            {
                base.IsDirty = value;

                if (!value)
                {
                    UserFiltersModel.IsDirty = false;
                    if (TypeModel != null)
                    {
                        TypeModel.IsDirty = false;
                    }
                }
            }
        }

        #endregion DirtyFlag Implementation

        #endregion Properties

        #region ISerializable Methods

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Versions 0 and 1 are accepted. Version 0 predates the user filters block, so filters
            // are read only when version is at least 1.
            int version = br.ReadByte(); // Version

            if (version < 0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            logType = (LogTypes)br.ReadByte();

            if (version > VERSION_0)
            {
                UserFiltersModel.SerializeIn(br);
            }

            TypeModel = CreateTypeModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 1, so the filters block is always present in new output.
            bw.Write(VERSION_1); // Version

            bw.Write((byte)logType);

            UserFiltersModel.SerializeOut(bw);

            // When TypeModel is null, nothing is written for it.
            TypeModel?.SerializeOut(bw);
        }

        #endregion ISerializable Methods

        #region IDataErrorInfo Members

        /// <summary>
        /// Returns null when there is no error. LogTypeId is validated here, and every other column
        /// name is passed to TypeModel's own indexer.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "LogTypeId")
                {
                    return ValidateType();
                }

                if (TypeModel != null)
                {
                    return TypeModel[columnName];
                }

                return null;
            }
        }

        #region OBJ_TYPE Methods

        public string ValidateType()
        {
            if (!IsTypeValid())
            {
                return Resources.VALIDATION_ERROR_DATA_PROVIDER_TYPE;
            }

            return null;
        }

        /// <summary>
        /// A log type of zero, the default for an unset value, is invalid. Any non-zero value
        /// passes.
        /// </summary>
        public bool IsTypeValid()
        {
            if ((int)logType == 0)
            {
                return false;
            }

            return true;
        }

        #endregion OBJ_TYPE Methods

        #endregion IDataErrorInfo Members

        #region IFilterAssignment Methods

        /// <summary>
        /// Filter references live in TypeModel. Each of these methods forwards to it when it
        /// implements IFilterAssignment, and otherwise yields nothing, does nothing or returns
        /// false.
        /// </summary>
        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            if (TypeModel is IFilterAssignment filterAssignment)
            {
                foreach (var filterId in filterAssignment.GetReferencedFilterIds())
                {
                    yield return filterId;
                }
            }
        }

        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            if (TypeModel is IFilterAssignment filterAssignment)
            {
                filterAssignment.ReplaceReferencedFilterIds(kvps);
            }
        }

        public override bool References(FilterModel model)
        {
            return ((TypeModel as IFilterAssignment)?.References(model) ?? false);
        }

        public override void RemoveReferences(FilterModel model)
        {
            if (TypeModel is IFilterAssignment filterAssignment)
            {
                filterAssignment.RemoveReferences(model);
            }
        }

        #endregion IFilterAssignment Methods

        #region IActionAssignment Methods

        /// <summary>
        /// Action references are handled the same way, through IActionAssignment on TypeModel.
        /// </summary>
        public override IEnumerable<uint> GetReferencedActionIds()
        {
            if (TypeModel is IActionAssignment actionAssignment)
            {
                foreach (var actionId in actionAssignment.GetReferencedActionIds())
                {
                    yield return actionId;
                }
            }
        }

        public override void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            if (TypeModel is IActionAssignment actionAssignment)
            {
                actionAssignment.ReplaceReferencedActionIds(kvps);
            }
        }

        public override bool References(ActionModel model)
        {
            return ((TypeModel as IActionAssignment)?.References(model) ?? false);
        }

        public override void RemoveReferences(ActionModel model)
        {
            if (TypeModel is IActionAssignment actionAssignment)
            {
                actionAssignment.RemoveReferences(model);
            }
        }
        #endregion IActionAssignment Methods

        #region Object Overrides

        /// <summary>
        /// Value equality on log type, user filters and TypeModel. It does not call the base
        /// Equals, which only matches the same reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is BaseTemplateLogCollectionModel model))
            {
                return false;
            }

            if (logType != model.logType)
            {
                return false;
            }

            if (logType != model.logType)
            {
                return false;
            }

            if (!UserFiltersModel.Equals(model.UserFiltersModel))
            {
                return false;
            }

            // Either TypeModel may be null.
            if (!Equals(TypeModel, model.TypeModel))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Object Overrides
    }
}
