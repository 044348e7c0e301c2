/*
 * Describes a database monitor template type and how its results appear in reports. It reports
 * fixed capability flags and defines five summary report columns, whose cells GetCells pulls from
 * a DatabaseMonitorResultModel. It holds a data provider id, a command, and a warning and a
 * critical threshold, and tracks whether any of them changed. It writes a version byte after the
 * base data, reads its fields back in the same order, and validates the provider id and command
 * for data binding by column name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;


namespace ServerManagerLibrary
{
    /// <summary>
    /// A class that models a template of type Database Monitor.
    /// </summary>
    [Serializable]
    public class DatabaseMonitorModel : BaseTemplateTypeModel, IDataProviderAssignment, IAssignment<DataProviderModel>
    {
        #region Properties

        /// <inheritdoc />
        public override TemplateTypes Type
        {
            get { return TemplateTypes.DatabaseMonitor; }
        }

        /// <inheritdoc />
        public override TemplateSubTypes SubType
        {
            get { return TemplateSubTypes.DatabaseMonitor; }
        }

        /// <inheritdoc />
        public override ResultTypes ResultType
        {
            get { return ResultTypes.DatabaseMonitor; }
        }

        /// <inheritdoc />
        public override string DisplayParentType
        {
            get { return DisplayType; }
        }

        /// <inheritdoc />
        public override string DisplayType
        {
            get { return Resources.TEMPLATE_DATABASE_MONITOR; }
        }

        /// <inheritdoc />
        public override string Description
        {
            get { return Resources.TEMPLATE_DATABASE_MONITOR_DESC; }
        }

        /// <inheritdoc />
        public override bool SupportsScan
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsRealTime
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool SupportsReportExecution
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsErrorRate
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsWarningTrigger
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsCriticalTrigger
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool SupportsTest
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool AutoSelectLocalHost
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            // important: don't change the keys since third party report writers might rely on it

            yield return new ColumnModel("DATABASE_HOST", DataTableDataTypes.String, true);
            yield return new ColumnModel("DATABASE", DataTableDataTypes.String, true);
            yield return new ColumnModel("CONNECTION_TIME", DataTableDataTypes.TimeSpan, true);
            yield return  new ColumnModel("COMMAND_TIME", DataTableDataTypes.TimeSpan, true);
            yield return new ColumnModel("ROWS", DataTableDataTypes.UInt64, true);
        }

        /// <inheritdoc />
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            // The cast yields null when rm is some other result type, so every requested column
            // still gets a cell, just a null one, and the row keeps its width.
            var trm = rm as DatabaseMonitorResultModel;

            // Cells are yielded in the same order as SummaryReportOptions, and only for keys the
            // table actually has; if dt holds just DATABASE and ROWS, two cells come out:
            // Database, then NumberOfRowsRecevied.
            if (dt.GetColumnFromKey("DATABASE_HOST") != null)
            {
                yield return trm?.Host;
            }

            if (dt.GetColumnFromKey("DATABASE") != null)
            {
                yield return trm?.Database;
            }

            if (dt.GetColumnFromKey("CONNECTION_TIME") != null)
            {
                yield return trm?.ConnectionTimeSpan;
            }

            if (dt.GetColumnFromKey("COMMAND_TIME") != null)
            {
                yield return trm?.CommandTimeSpan;
            }

            if (dt.GetColumnFromKey("ROWS") != null)
            {
                yield return trm?.NumberOfRowsRecevied;
            }
        }

        /// <summary>
        /// Written right after the base data; SerializeIn throws a VersionException for any other
        /// byte.
        /// </summary>
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Zero means no provider: IsDataProviderModelIdValid treats it as invalid,
        /// RemoveReferences resets to it, and GenerateNameFromValues skips the lookup.
        /// </summary>
        private uint dataProviderId;
        private string command;

        /// <summary>
        /// The threshold for warning triggers.
        /// </summary>
        public DatabaseThresholdModel WarningThresholdModel { get; private set; }

        /// <summary>
        /// The threshold for critical triggers.
        /// </summary>
        public DatabaseThresholdModel CriticalThresholdModel { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseMonitorModel" /> class.
        /// </summary>
        public DatabaseMonitorModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseMonitorModel" /> class.
        /// </summary>
        /// <param name="parent">The parent template.</param>
        public DatabaseMonitorModel(TemplateModel parent)
            : base(parent)
        {
            // Each trigger level gets its own threshold object, both tied to the DatabaseMonitor
            // template type; this is the only constructor here that creates them.
            WarningThresholdModel = new DatabaseThresholdModel(TriggerLevelTypes.Warning, TemplateTypes.DatabaseMonitor);
            CriticalThresholdModel = new DatabaseThresholdModel(TriggerLevelTypes.Critical, TemplateTypes.DatabaseMonitor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseMonitorModel" /> class.
        /// </summary>
        /// <param name="parent">The parent template.</param>
        /// <param name="br">The binary reader containing the serialized data.</param>
        public DatabaseMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseMonitorModel" /> class.
        /// </summary>
        /// <param name="parent">The parent template.</param>
        /// <param name="model">The model to copy from.</param>
        public DatabaseMonitorModel(TemplateModel parent, DatabaseMonitorModel model)
            : base(parent, model)
        {
            // Copy builds new threshold objects from the source's thresholds, so this copy and its
            // source hold separate DatabaseThresholdModel instances.
            Copy(model);
        }

        #endregion

        #region ICopyable Methods

        /// <inheritdoc />
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // If baseModel is not a DatabaseMonitorModel, only the base-class state is copied and
            // the fields here keep their values.
            if (baseModel is DatabaseMonitorModel model)
            {
                dataProviderId = model.dataProviderId;
                WarningThresholdModel = new DatabaseThresholdModel(model.WarningThresholdModel);
                CriticalThresholdModel = new DatabaseThresholdModel(model.CriticalThresholdModel);
                command = model.command;
            }
        }

        /// <summary>
        /// Gets and sets the data provider id, setting isDirty as necessary.
        /// </summary>
        public uint DataProviderId
        {
            get
            {
                return dataProviderId;
            }
            set
            {
                // isDirty is set only on an actual change, so assigning the current id again
                // leaves the flag as it was.
                if (dataProviderId != value)
                {
                    dataProviderId = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets and sets the command, setting isDirty as necessary.
        /// </summary>
        public string Command
        {
            get
            {
                return command;
            }
            set
            {
                // String != compares content, so assigning an equal string is no change, while
                // switching between null and empty counts as one and marks the model dirty.
                if (command != value)
                {
                    command = value;
                    isDirty = true;
                }
            }
        }

        /// <inheritdoc />
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                // The thresholds keep their own dirty flags, so an edit to either one makes the
                // whole template dirty even when the base-class state is unchanged.
                if (WarningThresholdModel.IsDirty)
                {
                    return true;
                }

                if (CriticalThresholdModel.IsDirty)
                {
                    return true;
                }

                return false;
            }
            set
            {
                base.IsDirty = value;

                // Setting true only marks the base; setting false also clears both thresholds,
                // because otherwise a leftover threshold flag would keep the getter returning true
                // after a save.
                if (!value)
                {
                    // important: need to override with false too
                    WarningThresholdModel.IsDirty = false;
                    CriticalThresholdModel.IsDirty = false;
                }
            }
        }

        #endregion

        #region IServerManagerModel Methods

        /// <inheritdoc />
        public override string GenerateNameFromValues()
        {
            // The provider's name is added only when the id is non-zero, the code is running as
            // the console and the lookup finds the provider, giving "DisplayType (provider)"; in
            // every other case the plain DisplayType is returned.
            if (dataProviderId > 0 && MainViewModel.IsConsole)
            {
                var dataProvider = MainViewModel.Instance.DataProviderVMs.GetObjectModel(dataProviderId);

                if (dataProvider != null)
                {
                    return $"{DisplayType} ({dataProvider})";
                }
            }

            return DisplayType;
        }

        #endregion

        #region ISerializable methods

        /// <inheritdoc />
        public override void SerializeIn(BinaryReader br)
        {
            // The read order must mirror SerializeOut exactly: base data, version byte, provider
            // id as UInt32, the warning threshold, the critical threshold, then the command.
            base.SerializeIn(br);

            // version check
            var version = br.ReadByte();

            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            dataProviderId = br.ReadUInt32();
            // Both thresholds read from the same stream one after the other, each taking its own
            // bytes, so swapping these two lines would swap warning and critical.
            WarningThresholdModel = new DatabaseThresholdModel(br);
            CriticalThresholdModel = new DatabaseThresholdModel(br);
            command = br.ReadString();
        }

        /// <inheritdoc />
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.Write(dataProviderId);
            WarningThresholdModel.SerializeOut(bw);
            CriticalThresholdModel.SerializeOut(bw);

            bw.WriteString(command);
        }

        #endregion

        #region IDataProviderAssignment Methods

        /// <inheritdoc />
        public override IEnumerable<uint> GetReferencedDataProviderIds()
        {
            // Exactly one id is yielded, even when it is 0.
            yield return dataProviderId;
        }

        /// <inheritdoc />
        public override void ReplaceReferencedDataProviderIds(Dictionary<uint, DataProviderModel> kvps)
        {
            // kvps maps an old provider id to its replacement model; an id that is not in the map
            // is left unchanged, and isDirty is not touched here.
            if (kvps.ContainsKey(dataProviderId))
            {
                dataProviderId = kvps[dataProviderId].Id;
            }
        }

        #endregion

        #region IAssignment<DataProviderModel> Methods

        /// <inheritdoc />
        public override bool References(DataProviderModel model)
        {
            return dataProviderId == model.Id;
        }

        /// <inheritdoc />
        public override void RemoveReferences(DataProviderModel model)
        {
            // Resetting to 0 and marking dirty means the removal gets saved, and afterwards
            // validation reports that no data provider is specified.
            if (dataProviderId == model.Id)
            {
                dataProviderId = 0;
                isDirty = true;
            }
        }

        #endregion

        #region IDataErrorInfo Methods

        /// <inheritdoc />
        public override string this[string columnName]
        {
            get
            {
                // Indexer used for data-binding validation: it returns null for a valid value or
                // for any column name other than these two exact property names, and an error
                // message otherwise.
                if (columnName == "DataProviderId")
                {
                    return ValidateDataProviderModelId();
                }

                if (columnName == "Command")
                {
                    return ValidateCommand();
                }

                return null;
            }
        }

        /// <summary>
        /// Returns a value indicating if the data provider id is valid.
        /// </summary>
        /// <returns>True if valid, false otherwise.</returns>
        public bool IsDataProviderModelIdValid()
        {
            return dataProviderId != 0;
        }

        private string ValidateDataProviderModelId()
        {
            if (IsDataProviderModelIdValid())
            {
                return null;
            }

            return Resources.VALIDATION_ERROR_NO_DATA_PROVIDER_SPECIFIED;
        }

        /// <summary>
        /// Returns a value indicating if the command is valid.
        /// </summary>
        /// <returns>True if valid, false otherwise.</returns>
        public bool IsCommandValid()
        {
            // A command is required only when the command threshold of the warning or the critical
            // level is enabled; for example, with the warning command threshold enabled and
            // Command empty, this returns false.
            if ((WarningThresholdModel.CommandThresholdModel.Enabled || CriticalThresholdModel.CommandThresholdModel.Enabled) && string.IsNullOrEmpty(Command))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a validation error message if the command is invalid.
        /// </summary>
        /// <returns>Null if valid, an error message otherwise.</returns>
        public string ValidateCommand()
        {
            if (IsCommandValid())
            {
                return null;
            }

            return Resources.TEMPLATE_DATABASE_MONITOR_NO_COMMAND_SPECIFIED;
        }

        #endregion

        #region Object Override Methods

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A reference to the same instance is equal to itself without comparing any fields.
            if (this == obj)
            {
                return true;
            }

            // Equality here covers only the provider id, the command and the two thresholds;
            // base-class state is not compared.
            if (!(obj is DatabaseMonitorModel model))
            {
                return false;
            }

            if (dataProviderId != model.dataProviderId)
            {
                return false;
            }

            if(command != model.command)
            {
                return false;
            }

            // Thresholds are compared with their own Equals, warning against warning and critical
            // against critical.
            if (!WarningThresholdModel.Equals(model.WarningThresholdModel))
            {
                return false;
            }

            if (!CriticalThresholdModel.Equals(model.CriticalThresholdModel))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
