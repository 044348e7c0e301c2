namespace ServerManagerLibrary
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using XPlatformShared.Data;

    /// <summary>
    /// Monitor model with logon monitor flags
    /// </summary>
    [Serializable]
    public class LogonMonitorModel : BaseTemplateTypeModel, IKeyMonitorModel, ISecurityEventLogFilterModel
    {
        #region fields

        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private bool? success = null;

        private FilterOptionTypes filterOption;

        #endregion fields

        #region properties

        /// <summary>
        /// Returns the Template TemplateTypes
        /// </summary>
        public override TemplateTypes Type
        {
            get { return TemplateTypes.LogonMonitor; }
        }

        /// <summary>
        /// Returns the Template TemplateSubTypes
        /// </summary>
        public override TemplateSubTypes SubType
        {
            get { return TemplateSubTypes.LogonMonitor; }
        }

        /// <summary>
        /// Returns the Template ResultTypes
        /// </summary>
        public override ResultTypes ResultType
        {
            get { return ResultTypes.LogonMonitor; }
        }

        /// <summary>
        /// Returns the Friendly Parent Name
        /// </summary>
        public override string DisplayParentType
        {
            get { return this.DisplayType; }
        }

        /// <summary>
        /// Returns the friendly version of the TemplateType as a string
        /// </summary>
        public override string DisplayType
        {
            get { return Resources.TEMPLATE_LOGON_MONITOR; }
        }

        /// <summary>
        /// Returns the detailed description of the Template TemplateType
        /// </summary>
        public override string Description
        {
            get
            {
                return Resources.TEMPLATE_LOGON_MONITOR_DESC;
            }
        }

        /// <summary>
        /// Returns a flag determining if the Template supports scan
        /// </summary>
        public override bool SupportsScan
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a flag determining if the Template supports real-time
        /// </summary>
        public override bool SupportsRealTime
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a flag determining if the Template supports report execution
        /// </summary>
        public override bool SupportsReportExecution
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a flag that determines if the Template supports error rate
        /// </summary>
        public override bool SupportsErrorRate
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a flag that determines if the Template supports the warning trigger
        /// </summary>
        public override bool SupportsWarningTrigger
        {
            get { return true; }
        }

        /// <summary>
        /// Returns a flag that determines if the Template supports the critical trigger
        /// </summary>
        public override bool SupportsCriticalTrigger
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a flag that determines if the Template supports the recovery trigger
        /// </summary>
        public override bool SupportsRecoveryTrigger
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a flag noting that the Template supports test acks and escalation
        /// </summary>
        public override bool SupportsTest
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a flag noting that Localhost is the only server that can be selected
        /// from the target selection page!
        /// </summary>
        public override bool AutoSelectLocalHost
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the specific columns that are relevant to the Template TemplateType
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            // One string key column, USER, matching the {USER} variable tag and the collection
            // key.
            yield return new ColumnModel("KEY", "USER", DataTableDataTypes.STRING, true);
        }

        /// <summary>
        /// Returns the variable tags supported by the Template TemplateType
        /// </summary>
        public override IEnumerable<string> GetVariableTags()
        {
            yield return "{USER}";
        }

        /// <summary>
        /// Model for the Log on Monitor Event Ids
        /// </summary>
        public BaseModel EventIdsModel { get; private set; }

        /// <summary>
        /// Model for the Log Type Filtering
        /// </summary>
        public LogonTypesModel LogonTypesModel { get; private set; }

        /// <summary>
        /// Model for the User Filtering
        /// </summary>
        public UserFiltersModel UserFiltersModel { get; private set; }

        /// <summary>
        /// Filter ids for Security Event Filters
        /// </summary>
        public FkIdsModel FilterIds { get; private set; }

        #endregion properties

        #region constructors

        /// <summary>
        /// Basic constructor
        /// </summary>
        public LogonMonitorModel()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Additional constructor
        /// </summary>
        /// <param name="parent">Parent Template</param>
        public LogonMonitorModel(TemplateModel parent) : base(parent)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Additional constructor
        /// </summary>
        public LogonMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="model">The object being copied</param>
        public LogonMonitorModel(TemplateModel parent, LogonMonitorModel model) : base(parent, model)
        {
            Copy(model);
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Copies the values of the given model
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            LogonMonitorModel model = baseModel as LogonMonitorModel;
            if (model != null)
            {
                // The backing field is set directly so that copying does not mark this model dirty
                // or replace the event ids with defaults through the Success setter.
                this.success = model.success;
                // The copied model must have Success set; a null value throws, and the cast below
                // assumes its event-id model matches that flag.
                if (this.success.Value)
                {
                    EventIdsModel = new SuccessLogonMonitorModel((SuccessLogonMonitorModel)model.EventIdsModel);
                }
                else
                {
                    EventIdsModel = new FailedLogonMonitorModel((FailedLogonMonitorModel)model.EventIdsModel);
                }
                // Each sub-model is rebuilt through its copy constructor so this copy does not
                // share state with the source.
                LogonTypesModel = new LogonTypesModel(model.LogonTypesModel);
                UserFiltersModel = new UserFiltersModel(model.UserFiltersModel);
                FilterIds = new FkIdsModel(model.FilterIds);
                this.filterOption = model.filterOption;
            }
        }

        /// <summary>
        /// Sets default logon model values
        /// </summary>
        private void SetDefaultValues()
        {
            // Success goes through the setter so EventIdsModel is also created; a fresh model
            // defaults to watching successful interactive and remote interactive logons.
            Success = true;
            LogonTypesModel = new LogonTypesModel();
            LogonTypesModel.Interactive = true;
            LogonTypesModel.RemoteInteractive = true;

            UserFiltersModel = new UserFiltersModel();
            UserFiltersModel = new UserFiltersModel();
            FilterIds = new FkIdsModel();
        }

        /// <summary>
        /// This will return the collection key to use when viewing the monitor results
        /// </summary>
        public string CollectionKey
        {
            get
            {
                return Resources.USER;
            }
        }

        /// <summary>
        /// Flag determining successful logons or failed logons
        /// </summary>
        public bool? Success
        {
            get
            {
                return success;
            }
            set
            {
                // Only a real change resets the event ids, because swapping between success and
                // failed needs a fresh model of the other kind; setting the same value keeps the
                // existing event-id settings.
                if (!(success == value))
                {
                    success = value;
                    isDirty = true;
                    // Assigning null throws here after the field has already been changed.
                    if (success.Value)
                    {
                        this.EventIdsModel = new SuccessLogonMonitorModel();
                    }
                    else
                    {
                        this.EventIdsModel = new FailedLogonMonitorModel();
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets dirty flag
        /// </summary>
        public override bool IsDirty
        {
            // Only clearing is passed down to every child model; setting true does nothing, since
            // dirtiness comes from the fields and children themselves.
            set
            {
                if (false == value)
                {
                    base.IsDirty = false;
                    EventIdsModel.IsDirty = false;
                    LogonTypesModel.IsDirty = false;
                    UserFiltersModel.IsDirty = false;
                    FilterIds.IsDirty = false;
                }
            }

            // The model counts as dirty when it or any child model has unsaved changes.
            get
            {
                if (base.IsDirty) return true;
                if (EventIdsModel.IsDirty) return true;
                if (LogonTypesModel.IsDirty) return true;
                if (UserFiltersModel.IsDirty) return true;
                if (FilterIds.IsDirty) return true;
                return false;
            }
        }

        /// <summary>
        /// Property determining if users are included/excluded
        /// </summary>
        public FilterOptionTypes FilterOption
        {
            get
            {
                return filterOption;
            }
            set
            {
                if (filterOption != value)
                {
                    filterOption = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Returns the referenced filter ids for this template
        /// </summary>
        public override IEnumerable<uint> GetReferencedFilterIds()
        {
            // Zero ids are skipped, so only positive ids count as filter references.
            foreach (uint filterId in FilterIds.Ids)
            {
                if (filterId > 0)
                {
                    yield return filterId;
                }
            }
        }

        /// <summary>
        /// Replaces references
        /// </summary>
        public override void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            // The ids are copied to an array first because the loop removes and adds ids, which
            // would otherwise change the collection while it is enumerated.
            foreach (uint filterId in FilterIds.Ids.ToArray())
            {
                if (kvps.ContainsKey(filterId))
                {
                    // Each old id found in the map is swapped for the id of its mapped filter; ids
                    // not in the map stay as they are.
                    FilterIds.RemoveId(filterId);
                    FilterIds.AddId(kvps[filterId].Id);
                }
            }
        }

        /// <summary>
        /// Returns flag for if this template has a reference to the filter id
        /// </summary>
        public override bool References(FilterModel model)
        {
            return FilterIds.ContainsId(model.Id);
        }

        /// <summary>
        /// Removes all references to the given filter
        /// </summary>
        public override void RemoveReferences(FilterModel model)
        {
            FilterIds.RemoveId(model.Id);
        }

        /// <summary>
        /// Adds the given filter to the model
        /// </summary>
        public void AddFilter(uint filterId)
        {
            FilterIds.AddId(filterId);
        }

        /// <summary>
        /// Deserializes all data
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version byte follows the base class's data, so base.SerializeIn must run first;
            // bytes outside 0..2 throw VersionException before any field is read.
            int version = br.ReadByte();

            // Latest version is 2
            if (version < VERSION_0 || version > VERSION_2)
            {
                throw new VersionException(this, version);
            }

            // Success is read before the event ids because it picks which event-id model parses
            // the next bytes; reading it later would misalign the stream.
            success = br.ReadBoolean();
            // Success+Failed Logon Controls
            if (success.Value)
            {
                EventIdsModel = new SuccessLogonMonitorModel(br);
            }
            else
            {
                EventIdsModel = new FailedLogonMonitorModel(br);
            }

            // Log Filtering 
            LogonTypesModel = new LogonTypesModel(br);

            // User Filtering 
            if (version > VERSION_0)
            {
                UserFiltersModel = new UserFiltersModel(br);
            }
            else
            {
                // Version 0 streams have no UserFiltersModel block; instead they hold a validate
                // flag and two string lists, included users then excluded users, which are read in
                // that order here.
                UserFiltersModel = new UserFiltersModel();
                // Exclusions are cleared so the model holds only the users from the stream, not
                // any default entries the constructor may add.
                UserFiltersModel.ExcludeUsers.Clear();

                // Local user Filtering Flags
                bool validateUsers = br.ReadBoolean();
                UserFiltersModel.ValidateADUsers = validateUsers;
                var usersFile = new StringListModel(br);
                var exclusionsFile = new StringListModel(br);
                foreach (var u in usersFile.Items)
                {
                    UserFiltersModel.IncludeUsers.Add(u, true);
                }
                foreach (var u in exclusionsFile.Items)
                {
                    UserFiltersModel.ExcludeUsers.Add(u, true);
                }
            }

            // Filter Ids
            if (version > VERSION_1)
            {
                // Filter ids and the filter option exist only from version 2 on; for older streams
                // the ids start empty and filterOption keeps its current value.
                FilterIds = new FkIdsModel(br);
                // The filter option is stored as one byte, so its enum values must stay within
                // 0..255 to round-trip.
                filterOption = (FilterOptionTypes)br.ReadByte();
            }
            else
            {
                FilterIds = new FkIdsModel();
            }
        }

        /// <summary>
        /// Serailizes all data
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Output is always written at version 2, so anything read from version 0 or 1 is
            // upgraded on the next save; the write order below must match the read order in
            // SerializeIn.
            bw.Write(VERSION_2);
            // Success must be set before saving; a null value throws here.
            bw.Write(success.Value);

            // Success+Failed Logon Controls
            EventIdsModel.SerializeOut(bw);

            // Log Filtering 
            LogonTypesModel.SerializeOut(bw);

            // User Filtering
            // Currently at version 1
            UserFiltersModel.SerializeOut(bw);

            // Filter Ids
            // Currently at version 2
            FilterIds.SerializeOut(bw);
            // Written as a single byte to match the byte read in SerializeIn.
            bw.Write((byte)filterOption);
        }

        /// <summary>
        /// Compares objects
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            var cmd = obj as LogonMonitorModel;
            if (null == cmd)
                return false;

            // The base class fields are not part of this comparison.
            if (success != cmd.success) return false;
            if (!EventIdsModel.Equals(cmd.EventIdsModel)) return false;
            if (!LogonTypesModel.Equals(cmd.LogonTypesModel)) return false;
            if (!UserFiltersModel.Equals(cmd.UserFiltersModel)) return false;
            if (!FilterIds.Equals(cmd.FilterIds)) return false;
            if (filterOption != cmd.filterOption) return false;
            return true;
        }

        /// <summary>
        /// Builds unique hash code
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the base hash so it does not depend on the fields compared in Equals.
            return base.GetHashCode();
        }

        #endregion methods
    }
}
