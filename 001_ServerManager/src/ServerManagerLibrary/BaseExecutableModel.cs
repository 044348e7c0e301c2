using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// This class is used as a base class for all executable models.
    /// </summary>
    [Serializable]
    public abstract class BaseExecutableModel : BaseGroupAssignmentModel, IExecutableModel, IKeyParameters, IScheduleAssignment, IAssignment<ScheduleModel>, IActionAssignment, IAssignment<ActionModel>
    {
        /// <summary>
        /// The original serializer version
        /// </summary>
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Added error rate.
        /// </summary>
        private const byte VERSION_1 = 1;
        /// <summary>
        /// Added on critical ids.
        /// Added on recovery ids.
        /// </summary>
        private const byte VERSION_2 = 2;
        /// <summary>
        /// Added on trigger recovery ids.
        /// </summary>
        private const byte VERSION_3 = 3;
        /// <summary>
        /// Added Audit, Compliance fields.
        /// </summary>
        private const byte VERSION_4 = 4;

        #region Fields

        /// <summary>
        /// The number of days to retain the object's run history.
        /// </summary>
        private ushort retainHistoryDays;
        /// <summary>
        /// The on start actions model.
        /// </summary>
        public FkIdsModel OnStartActionIdsModel;
        /// <summary>
        /// The on complete actions model.
        /// </summary>
        public FkIdsModel OnCompleteActionIdsModel;
        /// <summary>
        /// The on trigger actions model.
        /// </summary>
        public FkIdsModel OnTriggerActionIdsModel;
        /// <summary>
        /// The on critical actions model.
        /// </summary>
        public FkIdsModel OnCriticalActionIdsModel;
        /// <summary>
        /// The on error actions model.
        /// </summary>
        public FkIdsModel OnErrorActionIdsModel;
        /// <summary>
        /// The on trigger recover actions model.
        /// </summary>
        public FkIdsModel OnTriggerRecoverActionIdsModel;
        /// <summary>
        /// The on recover actions model.
        /// </summary>
        public FkIdsModel OnRecoverActionIdsModel;
        /// <summary>
        /// The ActionRulesModel model
        /// </summary>
        public ActionRulesModel ActionRulesModel;
        /// <summary>
        /// The error rate model.
        /// </summary>
        public ErrorRateModel ErrorRateModel;

        /// <summary>
        /// The Audit field
        /// </summary>
        private bool isAudit;
        /// <summary>
        /// The assigned to field.
        /// </summary>
        private string assignedTo;
        /// <summary>
        /// The due days enabled field.
        /// </summary>
        private bool isDueDaysEnabled;
        /// <summary>
        /// The due days field.
        /// </summary>
        private ushort dueDays;

        /// <summary>
        /// The key to use for the licensing system.
        /// </summary>
        /// <returns>The licensing key string.</returns>
        public abstract string KeyCode
        {
            get;
        }

        /// <summary>
        /// Returns any numbers that relate to the object's total count towards usage.
        /// </summary>
        /// <returns>An array of key parameters.</returns>
        public abstract uint[] GetKeyParameters();
        #endregion

        /// <summary>
        /// Reads or Writes if the set of actions are enabled.
        /// </summary>
        public ExecutionEnabledModel ExecutionEnabledModel { get; set; }
        /// <summary>
        /// Reads or Writes the list of schedules.
        /// </summary>
        public SchedulesModel SchedulesModel { get; set; }
        /// <summary>
        /// Reads or Writes the list of function happenings.
        /// </summary>
        public DayTimeXModel DayTimeXModel { get; set; }

        #region Properties

        #region Trigger Settings

        /// <summary>
        /// A flag indicating whether or not this model supports the trigger window.
        /// </summary>
        public virtual bool SupportsWarningTrigger { get { return true; } }
        /// <summary>
        /// A flag indicating whether or not this model supports the critical window.
        /// </summary>
        public virtual bool SupportsCriticalTrigger { get { return false; } }
        /// <summary>
        /// A flag indicating whether or not this model supports the trigger recovery.
        /// </summary>
        public virtual bool SupportsRecoveryTrigger { get { return this.SupportsWarningTrigger || this.SupportsCriticalTrigger; } }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public BaseExecutableModel() : base()
        {
            // Only this constructor sets defaults in this class; the reading and cloning
            // constructors add nothing on top of their base calls.
            this.ExecutionEnabledModel = new ExecutionEnabledModel();
            this.SchedulesModel = new SchedulesModel();
            this.DayTimeXModel = new DayTimeXModel();

            // The same 30 days SerializeIn falls back to when the stored value is null.
            this.retainHistoryDays = 30;

            this.OnStartActionIdsModel = new FkIdsModel();
            this.OnCompleteActionIdsModel = new FkIdsModel();
            this.OnErrorActionIdsModel = new FkIdsModel();

            this.OnTriggerActionIdsModel = new FkIdsModel();
            this.OnCriticalActionIdsModel = new FkIdsModel();
            this.OnRecoverActionIdsModel = new FkIdsModel();
            this.OnTriggerRecoverActionIdsModel = new FkIdsModel();

            this.ActionRulesModel = new ActionRulesModel();

            this.ErrorRateModel = new ErrorRateModel();

            // assignedTo starts empty and dueDays at 7, the values SerializeIn gives streams older
            // than version 4; both audit flags start false.
            this.assignedTo = string.Empty;
            this.dueDays = 7;
        }
        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        /// <param name="br">An open reader to a model.</param>
        public BaseExecutableModel(BinaryReader br) : base(br)
        {
        }
        /// <summary>
        /// Create a new instance of this class.
        /// </summary>
        /// <param name="model">The model to clone from.</param>
        /// <param name="copy">Flag set to true to create a duplicated instance of model.</param>
        public BaseExecutableModel(BaseExecutableModel model, bool copy) : base(model, copy)
        {
        }

        #endregion

        /// <summary>
        /// Copies the contents of an existing model to this object.
        /// </summary>
        /// <param name="baseModel">The model to copy from.</param>
        public override void Copy(BaseModel baseModel)
        {
            // Copying onto itself returns before base.Copy runs and before any nested model is
            // rebuilt.
            if (this == baseModel)
            {
                return;
            }

            base.Copy(baseModel);

            // When baseModel is not a BaseExecutableModel only the base part is copied, and
            // everything declared in this class keeps its current value.
            if (baseModel is BaseExecutableModel model)
            {
                // Each nested model is built with its own constructor rather than assigned, so
                // this object and the source do not hold the same nested instances.
                this.ExecutionEnabledModel = new ExecutionEnabledModel(model.ExecutionEnabledModel);
                this.SchedulesModel = new SchedulesModel(model.SchedulesModel);
                this.DayTimeXModel = new DayTimeXModel(model.DayTimeXModel);

                this.retainHistoryDays = model.retainHistoryDays;

                this.OnStartActionIdsModel = new FkIdsModel(model.OnStartActionIdsModel);
                this.OnCompleteActionIdsModel = new FkIdsModel(model.OnCompleteActionIdsModel);
                this.OnErrorActionIdsModel = new FkIdsModel(model.OnErrorActionIdsModel);

                this.OnTriggerActionIdsModel = new FkIdsModel(model.OnTriggerActionIdsModel);
                this.OnCriticalActionIdsModel = new FkIdsModel(model.OnCriticalActionIdsModel);
                this.OnRecoverActionIdsModel = new FkIdsModel(model.OnRecoverActionIdsModel);
                this.OnTriggerRecoverActionIdsModel = new FkIdsModel(model.OnTriggerRecoverActionIdsModel);

                this.ActionRulesModel = new ActionRulesModel(model.ActionRulesModel);

                this.ErrorRateModel = new ErrorRateModel(model.ErrorRateModel);

                // These go through the properties, so isDirty is set only when a value differs;
                // the fields above are assigned directly and set no flag here.
                this.IsAudit = model.isAudit;
                this.AssignedTo = model.assignedTo;
                this.IsDueDaysEnabled = model.isDueDaysEnabled;
                this.DueDays = model.dueDays;
            }
        }

        #region Convenience Properties

        /// <summary>
        /// A flag indicating whether or not this object supports scan schedules.
        /// </summary>
        public virtual bool SupportsScan { get { return true; } }
        /// <summary>
        /// A flag indicating whether or not this object supports real-time schedules.
        /// </summary>
        public virtual bool SupportsRealTime { get { return false; } }
        /// <summary>
        /// A flag indicating whether or not this object supports an error rate.
        /// </summary>
        public virtual bool SupportsErrorRate { get { return false; } }
        /// <summary>
        /// A flag indicating whether or not this object supports tests.
        /// </summary>
        public virtual bool SupportsTest { get { return false; } }
        /// <summary>
        /// A flag indicating whether or not this object supports error schedules.
        /// </summary>
        public virtual bool SupportsErrorSchedule { get { return true; } }

        /// <summary>
        /// Reads or writes if this object is enabled.
        /// </summary>
        public bool Enabled { get { return ExecutionEnabledModel.Enabled; } set { ExecutionEnabledModel.Enabled = value; } }
        /// <summary>
        /// Reads the current opacity level for the object.
        /// </summary>
        public double Opacity
        {
            get
            {
                // Always full opacity at this level, whatever the enabled state.
                return 1.0;
            }
        }

        /// <summary>
        /// Reads or Writes the Audit flag.
        /// </summary>
        public bool IsAudit
        {
            get => this.isAudit;
            set
            {
                // Each of these setters flags isDirty only on an actual change, so assigning the
                // current value again keeps the object clean.
                if (this.isAudit != value)
                {
                    this.isAudit = value;
                    this.isDirty = true;
                }
            }
        }
        /// <summary>
        /// Reads or Writes the assigned to.
        /// </summary>
        public string AssignedTo
        {
            get => this.assignedTo;
            set
            {
                if (this.assignedTo != value)
                {
                    this.assignedTo = value;
                    this.isDirty = true;
                }
            }
        }
        /// <summary>
        /// Reads or Writes the Is Due Days Enabled flag.
        /// </summary>
        public bool IsDueDaysEnabled
        {
            get => this.isDueDaysEnabled;
            set
            {
                if (this.isDueDaysEnabled != value)
                {
                    this.isDueDaysEnabled = value;
                    this.isDirty = true;
                }
            }
        }
        /// <summary>
        /// Reads or Writes the Due Days Count.
        /// </summary>
        public ushort DueDays
        {
            get => this.dueDays;
            set
            {
                if (this.dueDays != value)
                {
                    this.dueDays = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Reads or writes the number of days to retain the object's run history.
        /// </summary>
        public ushort RetainHistoryDays
        {
            get
            {
                return retainHistoryDays;
            }
            set
            {
                
                // Any ushort from 0 to 65535 is stored as given; no range check applies.
                if (retainHistoryDays != value)
                {
                    retainHistoryDays = value;
                    this.isDirty = true;
                }
            }
        }
        #endregion

        #region IModel Interface Properties

        /// <summary>
        /// Reads or writes if the object has any changes to its properties from when it was added or when it was last serialized.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // Any dirty nested model makes the whole object dirty. A nested model added to
                // this class has to be listed here and in the setter's clear, or its edits go
                // unnoticed or never clear.
                if (base.IsDirty)
                {
                    return true;
                }

                if (this.ExecutionEnabledModel.IsDirty)
                {
                    return true;
                }
                else if (this.SchedulesModel.IsDirty)
                {
                    return true;
                }
                else if (this.DayTimeXModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnStartActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnCompleteActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnErrorActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnTriggerActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnCriticalActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnRecoverActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.OnTriggerRecoverActionIdsModel.IsDirty)
                {
                    return true;
                }
                else if (this.ActionRulesModel.IsDirty)
                {
                    return true;
                }
                else if (this.ErrorRateModel.IsDirty)
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Clearing cascades to every nested model so the getter can return false
                // afterwards. Setting true only marks this level, which is enough because the
                // getter returns true as soon as base.IsDirty does.
                if (value == false)
                {
                    this.ExecutionEnabledModel.IsDirty = false;
                    this.SchedulesModel.IsDirty = false;
                    this.DayTimeXModel.IsDirty = false;
                    this.OnStartActionIdsModel.IsDirty = false;
                    this.OnCompleteActionIdsModel.IsDirty = false;
                    this.OnErrorActionIdsModel.IsDirty = false;
                    this.OnTriggerActionIdsModel.IsDirty = false;
                    this.OnCriticalActionIdsModel.IsDirty = false;
                    this.OnRecoverActionIdsModel.IsDirty = false;
                    this.OnTriggerRecoverActionIdsModel.IsDirty = false;
                    this.ActionRulesModel.IsDirty = false;
                    this.ErrorRateModel.IsDirty = false;
                }
                base.IsDirty = value;
            }
        }

        #endregion

        #region IKvm Interface Methods

        /// <summary>
        /// Writes the model's properties to a binary serializer.
        /// </summary>
        /// <param name="bw">An open BinaryWriter.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Always writes the newest version. SerializeIn reads the fields back in exactly this
            // order, so a new field goes after dueDays, with a new version constant and a matching
            // branch there.
            bw.Write(VERSION_4);

            this.ExecutionEnabledModel.SerializeOut(bw);

            this.SchedulesModel.SerializeOut(bw);
            this.DayTimeXModel.SerializeOut(bw);

            // Written as a nullable ushort to pair with ReadNullableUInt16 in SerializeIn, so the
            // two must change together.
            bw.Write(new ushort?(this.retainHistoryDays));

            this.OnStartActionIdsModel.SerializeOut(bw);
            this.OnCompleteActionIdsModel.SerializeOut(bw);
            this.OnErrorActionIdsModel.SerializeOut(bw);
            this.OnTriggerActionIdsModel.SerializeOut(bw);
            this.OnCriticalActionIdsModel.SerializeOut(bw);
            this.OnRecoverActionIdsModel.SerializeOut(bw);
            this.OnTriggerRecoverActionIdsModel.SerializeOut(bw);

            this.ActionRulesModel.SerializeOut(bw);

            this.ErrorRateModel.SerializeOut(bw);

            bw.Write(this.isAudit);
            bw.WriteString(this.assignedTo);
            bw.Write(this.isDueDaysEnabled);
            bw.Write(this.dueDays);
        }

        /// <summary>
        /// Reads the model's properties from a binary serializer.
        /// </summary>
        /// <param name="br">An open BinaryReader.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version byte comes right after the base class's data, which base.SerializeIn
            // must consume first.
            var version = br.ReadByte();

            // A byte is never below zero, so only versions above VERSION_4 throw. By then
            // base.SerializeIn has already consumed the base class's data, but none of the fields
            // declared here have been read.
            if (version < VERSION_0 || version > VERSION_4)
            {
                throw new VersionException(this, version);
            }

            // Each nested model is replaced by a fresh instance read from the stream, in the same
            // order SerializeOut wrote them.
            this.ExecutionEnabledModel = new ExecutionEnabledModel(br);

            this.SchedulesModel = new SchedulesModel(br);
            this.DayTimeXModel = new DayTimeXModel(br);

            // A null value falls back to the same 30 days the default constructor sets.
            this.retainHistoryDays = br.ReadNullableUInt16() ?? (ushort)30;

            this.OnStartActionIdsModel = new FkIdsModel(br);
            this.OnCompleteActionIdsModel = new FkIdsModel(br);
            this.OnErrorActionIdsModel = new FkIdsModel(br);

            this.OnTriggerActionIdsModel = new FkIdsModel(br);

            // Critical and recovery ids are stored from version 2 on; version 0 and 1 streams get
            // empty lists.
            if (version > VERSION_1)
            {
                this.OnCriticalActionIdsModel = new FkIdsModel(br);
                this.OnRecoverActionIdsModel = new FkIdsModel(br);
            }
            else
            {
                this.OnCriticalActionIdsModel = new FkIdsModel();
                this.OnRecoverActionIdsModel = new FkIdsModel();
            }

            // Version 3 gave trigger recovery its own list. Older streams build it from the on
            // recover ids just read, so objects saved before then load with the same ids in both
            // lists.
            if (version > VERSION_2)
            {
                this.OnTriggerRecoverActionIdsModel = new FkIdsModel(br);
            }
            else
            {
                this.OnTriggerRecoverActionIdsModel = new FkIdsModel(OnRecoverActionIdsModel);
            }

            this.ActionRulesModel = new ActionRulesModel(br);

            // The error rate is stored from version 1 on; version 0 streams get a new default
            // ErrorRateModel.
            if (version > VERSION_0)
            {
                this.ErrorRateModel = new ErrorRateModel(br);
            }
            else
            {
                this.ErrorRateModel = new ErrorRateModel();
            }

            // The audit and due date fields are stored from version 4 on. Older streams get the
            // constructor's values for assigned to (empty) and due days (7); isAudit and
            // isDueDaysEnabled are not assigned in this branch.
            if (version > VERSION_3)
            {
                this.isAudit = br.ReadBoolean();
                this.assignedTo = br.ReadString();
                this.isDueDaysEnabled = br.ReadBoolean();
                this.dueDays = br.ReadUInt16();
            }
            else
            {
                this.assignedTo = string.Empty;
                this.dueDays = 7;
            }
        }

        #endregion

        /// <summary>
        /// Returns any validation message for the given column name.
        /// </summary>
        /// <param name="columnName">The column to find the validation message for.</param>
        /// <returns>The validation message for the column.</returns>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(this.Name))
                {
                    return this.ValidateName();
                }
                else if (columnName == nameof(this.TypeId))
                {
                    return this.ValidateType();
                }

                // Schedule errors are reported only while the object is enabled, so a disabled
                // object without a schedule passes. Name and type are checked in any state, and
                // null means no error.
                if (this.Enabled)
                {
                    var scheduleMsg = this.SchedulesModel[columnName];
                    if (!string.IsNullOrEmpty(scheduleMsg))
                    {
                        return scheduleMsg;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns any error message associated with the name.
        /// </summary>
        /// <returns>Null if the name is valid, otherwise the error message.</returns>
        public string ValidateName()
        {
            if (!this.IsNameValid())
            {
                return Resources.VALIDATION_ERROR_NAME;
            }
            return null;
        }

        /// <summary>
        /// Returns any error message associated with the type.
        /// </summary>
        /// <returns>Null if the type is valid, otherwise the error message.</returns>
        public string ValidateType()
        {
            if (!this.IsTypeValid())
            {
                return Resources.VALIDATION_ERROR_TYPE;
            }

            return null;
        }

        /// <summary>
        /// Returns any error message associated with the schedule.
        /// </summary>
        /// <returns>Null if the schedule is valid, otherwise the error message.</returns>
        public string ValidateSchedule()
        {
            if (!this.IsScheduleValid)
            {
                return Resources.VALIDATION_ERROR_SCHEDULE;
            }

            return null;
        }

        #region IScheduleAssignment Interface Methods

        /// <summary>
        /// Reads a flag indicating if the current schedule is valid.
        /// </summary>
        public bool IsScheduleValid
        {
            get
            {
                // A disabled object needs no schedule. An enabled one needs scan or real-time
                // support and a ScheduleId other than zero; for example, an enabled object with
                // ScheduleId 0 is invalid.
                if (!this.ExecutionEnabledModel.Enabled)
                {
                    return true;
                }

                return (this.SupportsScan || this.SupportsRealTime) && this.SchedulesModel.ScheduleId != 0;
            }
        }
        #endregion

        #region IScheduleAssignment Interface Methods

        /// <summary>
        /// Returns any references to Schedules.
        /// </summary>
        /// <returns>The enumerable set of Schedule ids.</returns>
        public IEnumerable<uint> GetReferencedScheduleIds()
        {
            // Zero marks an unset schedule and is never yielded. When both ids are the same, that
            // id is yielded twice.
            if (this.SchedulesModel.ScheduleId > 0)
            {
                yield return this.SchedulesModel.ScheduleId;
            }

            if (this.SchedulesModel.ErrorScheduleId > 0)
            {
                yield return this.SchedulesModel.ErrorScheduleId;
            }
        }

        /// <summary>
        /// Replaces any references to schedules in the given dictionary.
        /// </summary>
        /// <param name="kvps">Key-value pairs indicating what schedule ids to change.</param>
        public void ReplaceReferencedScheduleIds(Dictionary<uint, ScheduleModel> kvps)
        {
            // Only ids present as keys change, and each takes the Id of the model it maps to; the
            // schedule and error schedule are looked up separately.
            if (kvps.ContainsKey(this.SchedulesModel.ScheduleId))
            {
                this.SchedulesModel.ScheduleId = kvps[this.SchedulesModel.ScheduleId].Id;
            }
            if (kvps.ContainsKey(this.SchedulesModel.ErrorScheduleId))
            {
                this.SchedulesModel.ErrorScheduleId = kvps[this.SchedulesModel.ErrorScheduleId].Id;
            }
        }

        /// <summary>
        /// Returns a flag indicating if the object has a reference to the given model.
        /// </summary>
        /// <param name="model">The model to inspect.</param>
        /// <returns>True if it references the model, false otherwise.</returns>
        public bool References(ScheduleModel model)
        {
            return this.SchedulesModel.References(model);
        }

        /// <summary>
        /// Removes any references to the given model.
        /// </summary>
        /// <param name="model">The model to remove.</param>
        public void RemoveReferences(ScheduleModel model)
        {
            this.SchedulesModel.RemoveReferences(model);
        }

        #endregion

        #region IFilterAssignment Interface methods

        /// <summary>
        /// Returns if the given filter model is referenced by the this object.
        /// </summary>
        /// <param name="model">The model to check for references to.</param>
        /// <returns>True if it contains a reference, false otherwise.</returns>
        public virtual bool References(FilterModel model)
        {
            return false;
        }
        #endregion

        #region IActionAssignment Interface Methods

        /// <summary>
        /// Returns all references to the given Action Ids.
        /// </summary>
        /// <returns>Any numeric action ids.</returns>
        public virtual IEnumerable<uint> GetReferencedActionIds()
        {
            // The lists are walked in this fixed order and nothing is de-duplicated, so an action
            // used by several events appears once per list.
            foreach (var id in this.OnStartActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in this.OnCompleteActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in this.OnErrorActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in this.OnTriggerActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in this.OnCriticalActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in this.OnRecoverActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in this.OnTriggerRecoverActionIdsModel.Ids)
            {
                yield return id;
            }
        }

        /// <summary>
        /// Replaces any references to actions based on the key-value pairs in the given dictionary.
        /// </summary>
        /// <param name="kvps">The first value are the OLD ids, the second is the NEW ids.</param>
        public virtual void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            // Every list is remapped with the same dictionary; ids that are not keys stay as they
            // are.
            ReplaceReferencedActionIds(this.OnStartActionIdsModel, kvps);
            ReplaceReferencedActionIds(this.OnCompleteActionIdsModel, kvps);
            ReplaceReferencedActionIds(this.OnErrorActionIdsModel, kvps);
            ReplaceReferencedActionIds(this.OnTriggerActionIdsModel, kvps);
            ReplaceReferencedActionIds(this.OnCriticalActionIdsModel, kvps);
            ReplaceReferencedActionIds(this.OnRecoverActionIdsModel, kvps);
            ReplaceReferencedActionIds(this.OnTriggerRecoverActionIdsModel, kvps);
        }
        /// <summary>
        /// Replaces any references to actions based on the key-value pairs in the given dictionary.
        /// </summary>
        /// <param name="model">The model to be replaced.</param>
        /// <param name="kvps">The first value are the OLD ids, the second is the NEW ids.</param>
        protected void ReplaceReferencedActionIds(FkIdsModel model, Dictionary<uint, ActionModel> kvps)
        {
            // The ids are taken into an array first because the loop removes and adds ids on the
            // same model while walking them.
            foreach (var id in model.Ids.ToArray())
            {
                if (kvps.ContainsKey(id))
                {
                    model.RemoveId(id);
                    model.AddId(kvps[id].Id);
                }
            }
        }
        /// <summary>
        /// Returns a flag indicating if the object has a reference to the given model.
        /// </summary>
        /// <param name="model">Returns a flag indicating if the object has a reference to the given model.</param>
        /// <returns>True if it references the model, false otherwise.</returns>
        public virtual bool References(ActionModel model)
        {
            // Checks the same seven lists as GetReferencedActionIds; a list added there belongs
            // here, in RemoveReferences and in ReplaceReferencedActionIds as well.
            if (this.OnStartActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            if (this.OnCompleteActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            if (this.OnErrorActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            if (this.OnTriggerActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            if (this.OnCriticalActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            if (this.OnRecoverActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            if (this.OnTriggerRecoverActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes any references the object has to the given model.
        /// </summary>
        /// <param name="model">The model to remove.</param>
        public virtual void RemoveReferences(ActionModel model)
        {
            // The id is removed from all seven lists, so an action shared by several events is
            // dropped from each of them.
            this.OnStartActionIdsModel.RemoveId(model.Id);
            this.OnCompleteActionIdsModel.RemoveId(model.Id);
            this.OnErrorActionIdsModel.RemoveId(model.Id);
            this.OnTriggerActionIdsModel.RemoveId(model.Id);
            this.OnCriticalActionIdsModel.RemoveId(model.Id);
            this.OnRecoverActionIdsModel.RemoveId(model.Id);
            this.OnTriggerRecoverActionIdsModel.RemoveId(model.Id);
        }
        #endregion

        /// <summary>
        /// Returns a string representation for the object.
        /// </summary>
        /// <returns>If the name is not null it returns the name, otherwise NewObject.</returns>
        public override string ToString()
        {
            // A null or empty name shows as the NEW_OBJECT resource text.
            if (!string.IsNullOrEmpty(this.name))
            {
                return this.name;
            }
            else
            {
                return Resources.NEW_OBJECT;
            }
        }
        #region IEquatable Methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns>True if the objects are considered equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Equality needs both the base comparison and the full content check in IsEquivalent.
            if (!base.Equals(obj))
            {
                return false;
            }

            return IsEquivalent(obj);
        }

        /// <summary>
        /// Determines whether the specified object is content equal to the current object.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns>True if the objects are considered content equal, false otherwise.</returns>
        public override bool IsEquivalent(object obj)
        {
            if (!base.IsEquivalent(obj))
            {
                return false;
            }

            var other = obj as BaseExecutableModel;

            if (other == null)
            {
                return false;
            }
            
            if (this.retainHistoryDays != other.retainHistoryDays)
            {
                return false;
            }
            // The enabled state is compared with IsEquivalent, while the other nested models use
            // Equals.
            if (!this.ExecutionEnabledModel.IsEquivalent(other.ExecutionEnabledModel))
            {
                return false;
            }

            if (!this.SchedulesModel.Equals(other.SchedulesModel))
            {
                return false;
            }
            if (!this.DayTimeXModel.Equals(other.DayTimeXModel))
            {
                return false;
            }

            if (!this.OnStartActionIdsModel.Equals(other.OnStartActionIdsModel))
            {
                return false;
            }
            if (!this.OnCompleteActionIdsModel.Equals(other.OnCompleteActionIdsModel))
            {
                return false;
            }
            if (!this.OnErrorActionIdsModel.Equals(other.OnErrorActionIdsModel))
            {
                return false;
            }

            if (!this.OnTriggerActionIdsModel.Equals(other.OnTriggerActionIdsModel))
            {
                return false;
            }
            if (!this.OnCriticalActionIdsModel.Equals(other.OnCriticalActionIdsModel))
            {
                return false;
            }
            if (!this.OnRecoverActionIdsModel.Equals(other.OnRecoverActionIdsModel))
            {
                return false;
            }
            if (!this.OnTriggerRecoverActionIdsModel.Equals(other.OnTriggerRecoverActionIdsModel))
            {
                return false;
            }

            if (!this.ActionRulesModel.Equals(other.ActionRulesModel))
            {
                return false;
            }

            if (!this.ErrorRateModel.Equals(other.ErrorRateModel))
            {
                return false;
            }
            
            if (this.isAudit != other.isAudit)
            {
                return false;
            }
            if (this.assignedTo != other.assignedTo)
            {
                return false;
            }
            if (this.isDueDaysEnabled != other.isDueDaysEnabled)
            {
                return false;
            }
            if (this.dueDays != other.dueDays)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Objects that are equal here also pass base.Equals, so hashing only the base part
            // keeps equal objects on equal hash codes as far as the base hash does.
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Returns all the usable variables.
        /// </summary>
        /// <returns>An enumerable set of variable strings</returns>
        public virtual IEnumerable<string> GetVariableTags()
        {
            // The shared base tags come first, then the four tags every executable model offers;
            // overrides can extend the list.
            foreach (var tag in ReplacementTag.BaseItems)
            {
                yield return tag;
            }
            yield return "{NAME}";
            yield return "{OBJECT_TYPE}";
            yield return "{META_DATA}";
            yield return "{DATA_TABLES}";
        }
    }
}
