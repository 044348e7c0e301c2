/*
 * Describes a monitoring template and hands everything type-specific to a TypeModel that
 * TemplateFactory builds. It builds a new one when Type changes, when Copy runs and when
 * SerializeIn runs. The template itself keeps the type id, the client-push and agent flags, idle
 * rules and the ids of actions to run when idle. Reference queries go straight to TypeModel.
 * Action references combine the base ids, the idle-action ids and the type's own ids.
 * Serialization writes the type id ahead of the type's own data, and IsDirty and IsEquivalent
 * combine the same parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    [Serializable()]
    public sealed class TemplateModel : BaseExecutableModel, IScheduleAssignment, IFilterAssignment, IActionAssignment, IDataProviderAssignment, IDirectoryServiceAssignment
    {
        #region Consts

        /// <summary>
        /// The version shows which fields follow the type data. Versions 1 and up add the
        /// client-push flag, 2 and up add the agent flag, and 3 adds the idle rules and idle action
        /// ids.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;   //1.0.1.9900 Added: isClientSidePushTemplate    //2.0.0823.001: Client side delecated in base class.
        private const byte VERSION_2 = 2;   //2.0.0826.0001 Added: IsServiceMonitorUsingPowerShellService
        private const byte VERSION_3 = 3;   //2.0.0719.0001 Template Idle functionality

        #endregion

        #region Fields

        /// <summary>
        /// Copy and SerializeIn write this field directly, because the Type setter would build a
        /// TypeModel that they then replace at once.
        /// </summary>
        TemplateTypes type;

        bool isClientSidePushTemplate;
        bool isAgentTemplate;

        /// <summary>
        /// Can be null before a type is set. The Supports* properties, GenerateNameFromValues and
        /// the data-table builders check for null, but the reference and delegation methods below
        /// need it to be non-null.
        /// </summary>
        public BaseTemplateTypeModel TypeModel { get; set; }

        public IdleRulesModel IdleRulesModel { get; set; }
        /// <summary>
        /// These ids are counted, replaced and removed together with the base action references.
        /// They are also compared in IsEquivalent.
        /// </summary>
        public FkIdsModel OnIdleActionIdsModel;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates the idle, schedule and DayTimeX models, but not TypeModel. It stays null until
        /// Type is given a value other than the field's default.
        /// </summary>
        public TemplateModel()
        {
            IdleRulesModel = new IdleRulesModel();
            OnIdleActionIdsModel = new FkIdsModel();
            SchedulesModel = new SchedulesModel();
            DayTimeXModel = new DayTimeXModel();
        }

        /// <summary>
        /// The Type setter acts only on a change. If the argument equals the field's default value,
        /// TypeModel stays null and Name is not set.
        /// </summary>
        public TemplateModel(TemplateTypes type) : this()
        {
            this.Type = type;
            if (TypeModel != null)
            {
                Name = TypeModel.DefaultName;
            }
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so the idle models here are assigned
        /// only by SerializeIn.
        /// </summary>
        public TemplateModel(BinaryReader br) : base(br)
        {
        }

        /// <summary>
        /// The copy is made with copyAllFields false and then marked clean.
        /// </summary>
        public TemplateModel(TemplateModel model) : base(model, copyAllFields: false)
        {
            IsDirty = false;
        }

        /// <summary>
        /// A call with only a model binds to the constructor above, so this one runs only when copy
        /// is passed explicitly.
        /// </summary>
        public TemplateModel(TemplateModel model, bool copy = false) : base(model, copyAllFields: copy)
        {

        }

        #endregion

        #region Cloneable

        /// <summary>
        /// Returns straight away when copying onto itself. The type field is set before
        /// TemplateFactory.Create runs, so the new TypeModel is built for the source's type.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            if (this == baseModel)
            {
                return;
            }
            base.Copy(baseModel);

            if (baseModel is TemplateModel)
            {
                var templateModel = (TemplateModel)baseModel;

                this.type = templateModel.Type;                                 //Do not use Property!
                this.TypeModel = TemplateFactory.Create(this, templateModel);   //Shouldn't call Property here because we already set the type above.

                this.isClientSidePushTemplate = templateModel.isClientSidePushTemplate;
                this.isAgentTemplate = templateModel.isAgentTemplate;
                this.OnIdleActionIdsModel = new FkIdsModel(templateModel.OnIdleActionIdsModel);
                this.IdleRulesModel = new IdleRulesModel(templateModel.IdleRulesModel);
            }
        }

        #endregion

        #region Public Overrides

        public override string KeyCode
        {
            get { return "t"; }
        }

        public override uint[] GetKeyParameters()
        {
            return new uint[] { Id };
        }

        /// <summary>
        /// The agent suffix is added only for agent templates. The result is empty when there is no
        /// TypeModel.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (TypeModel != null)
            {
                return isAgentTemplate ? TypeModel.GenerateNameFromValues() + " (" + Resources.AGENT + ")" : TypeModel.GenerateNameFromValues();
            }

            return String.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each real change replaces TypeModel with a new factory-built one, and type-specific
        /// settings do not carry over. The setter does not mark the template dirty itself, while
        /// TypeId does.
        /// </summary>
        public TemplateTypes Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    type = value;
                    TypeModel = TemplateFactory.Create(this);
                }
            }
        }

        public TemplateSubTypes SubType
        {
            get { return TypeModel != null ? TypeModel.SubType : TemplateSubTypes.None; }
        }

        /// <summary>
        /// Both sides are cut to ushort before comparing. For example, a value of 65537 is treated
        /// as type 1.
        /// </summary>
        public override int TypeId
        {
            get
            {
                return (ushort)type;
            }
            set
            {
                if ((ushort)this.Type != (ushort)value)
                {
                    this.Type = (TemplateTypes)(ushort)value;
                    isDirty = true;
                }
            }
        }

        public bool IsAgentTemplate
        {
            get { return isAgentTemplate; }
            set
            {
                if (isAgentTemplate != value)
                {
                    isAgentTemplate = value;
                    isDirty = true;
                }
            }
        }
        #endregion

        #region Public Base Properties

        public override bool SupportsScan { get { return TypeModel != null ? TypeModel.SupportsScan : false; } }

        public override bool SupportsRealTime { get { return TypeModel != null ? TypeModel.SupportsRealTime : false; } }

        public override bool SupportsWarningTrigger { get { return TypeModel != null ? TypeModel.SupportsWarningTrigger : false; } }

        public override bool SupportsCriticalTrigger { get { return TypeModel != null ? TypeModel.SupportsCriticalTrigger : false; } }

        public override bool SupportsRecoveryTrigger { get { return TypeModel != null ? TypeModel.SupportsRecoveryTrigger : false; } }

        public override bool SupportsErrorRate { get { return TypeModel != null ? TypeModel.SupportsErrorRate : false; } }

        public override bool SupportsTest { get { return TypeModel != null ? TypeModel.SupportsTest : false; } }

        public override bool SupportsErrorSchedule { get { return TypeModel != null ? TypeModel.SupportsErrorSchedule : false; } }

        #endregion

        #region Dirty

        /// <summary>
        /// With no TypeModel the getter reports dirty. The setter acts only on false, so assigning
        /// true changes nothing at all.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (IdleRulesModel.IsDirty)
                {
                    return true;
                }

                if (OnIdleActionIdsModel.IsDirty)
                {
                    return true;
                }

                return TypeModel != null ? TypeModel.IsDirty : true;
            }
            set
            {
                if (!value)
                {
                    base.IsDirty = value;

                    IdleRulesModel.IsDirty = false;
                    OnIdleActionIdsModel.IsDirty = false;

                    if (TypeModel != null)
                    {
                        TypeModel.IsDirty = value;
                    }
                }
            }
        }
        #endregion

        #region Serializable

        /// <summary>
        /// After the base fields come the version, the ushort type, the type's own data and then
        /// the fields that depend on the version. Older data gets new empty idle models. Flags that
        /// are missing from older versions keep whatever values this instance already had.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_3)
            {
                throw new VersionException(this, version);
            }

            // The type is in place before the factory call that reads the type's data.
            type = (TemplateTypes)br.ReadUInt16();
            TypeModel = TemplateFactory.Create(this, br);

            // In order to keep backward compatibility
            if (version > VERSION_0)
            {
                isClientSidePushTemplate = br.ReadBoolean();
            }

            if (version > VERSION_1)
            {
                isAgentTemplate = br.ReadBoolean();
            }

            if (version > VERSION_2)
            {
                IdleRulesModel = new IdleRulesModel(br);
                OnIdleActionIdsModel = new FkIdsModel(br);
            }
            else
            {
                IdleRulesModel = new IdleRulesModel();
                OnIdleActionIdsModel = new FkIdsModel();
            }
        }

        /// <summary>
        /// Writes every field of version 3 in the order SerializeIn reads them. The type's data is
        /// written only when TypeModel exists.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_3);
            bw.Write((ushort)type);
            if (TypeModel != null)
            {
                TypeModel.SerializeOut(bw);
            }

            bw.Write(isClientSidePushTemplate);
            bw.Write(isAgentTemplate);
            IdleRulesModel.SerializeOut(bw);
            OnIdleActionIdsModel.SerializeOut(bw);
        }
        #endregion

        #region Validation

        /// <summary>
        /// Only TemplateTypes.None counts as invalid.
        /// </summary>
        public override bool IsTypeValid()
        {
            if (this.type == TemplateTypes.None)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool IsDependentOn(TemplateModel model)
        {
            return TypeModel.IsDependentOn(model);
        }

        public bool References(TemplateModel model)
        {
            return TypeModel.References(model);
        }

        public void RemoveReferences(TemplateModel model)
        {
            TypeModel.RemoveReferences(model);
        }

        #endregion

        #region ITemplate Filter Ids

        public IEnumerable<UInt32> GetReferencedFilterIds()
        {
            foreach (var id in TypeModel.GetReferencedFilterIds())
            {
                yield return id;
            }
        }

        public void ReplaceReferencedFilterIds(Dictionary<UInt32, FilterModel> kvps)
        {
            TypeModel.ReplaceReferencedFilterIds(kvps);
        }

        #endregion

        #region IFilter references

        public override bool References(FilterModel model)
        {
            return TypeModel.References(model);
        }

        public void RemoveReferences(FilterModel model)
        {
            TypeModel.RemoveReferences(model);
        }

        #endregion

        #region IExecutableModel Actions

        /// <summary>
        /// Yields the type's ids, then the idle-action ids, then the base ids. Duplicates across
        /// these sources are not removed.
        /// </summary>
        public override IEnumerable<UInt32> GetReferencedActionIds()
        {
            foreach (var id in TypeModel.GetReferencedActionIds())
            {
                yield return id;
            }
            foreach (var id in OnIdleActionIdsModel.Ids)
            {
                yield return id;
            }
            foreach (var id in base.GetReferencedActionIds())
            {
                yield return id;
            }
        }

        /// <summary>
        /// Replacements are made in the base references, the idle-action ids and the type model, so
        /// each place that can hold an action id is updated.
        /// </summary>
        public override void ReplaceReferencedActionIds(Dictionary<UInt32, ActionModel> kvps)
        {
            base.ReplaceReferencedActionIds(kvps);

            ReplaceReferencedActionIds(OnIdleActionIdsModel, kvps);

            TypeModel.ReplaceReferencedActionIds(kvps);
        }

        /// <summary>
        /// The base and the idle ids are checked before the call to TypeModel. A match in either
        /// returns without reaching the type model.
        /// </summary>
        public override bool References(ActionModel model)
        {
            if (base.References(model))
            {
                return true;
            }

            if (OnIdleActionIdsModel.Ids.Contains(model.Id))
            {
                return true;
            }

            return TypeModel.References(model);
        }

        /// <summary>
        /// Removes the id from the base references, the idle list and the type model, the same
        /// three places that References checks.
        /// </summary>
        public override void RemoveReferences(ActionModel model)
        {
            base.RemoveReferences(model);

            OnIdleActionIdsModel.RemoveId(model.Id);

            TypeModel.RemoveReferences(model);
        }

        #endregion

        #region Template Data Provider References

        public IEnumerable<UInt32> GetReferencedDataProviderIds()
        {
            foreach (var id in TypeModel.GetReferencedDataProviderIds())
            {
                yield return id;
            }
        }

        public void ReplaceReferencedDataProviderIds(Dictionary<UInt32, DataProviderModel> kvps)
        {
            TypeModel.ReplaceReferencedDataProviderIds(kvps);
        }

        #endregion

        #region Dependents

        public bool References(DataProviderModel model)
        {
            return TypeModel.References(model);
        }

        public void RemoveReferences(DataProviderModel model)
        {
            TypeModel.RemoveReferences(model);
        }

        #endregion

        #region Template Directory Service References

        public IEnumerable<UInt32> GetReferencedDirectoryServiceIds()
        {
            foreach (var id in TypeModel.GetReferencedDirectoryServiceIds())
            {
                yield return id;
            }
        }

        public void ReplaceReferencedDirectoryServiceIds(Dictionary<UInt32, DirectoryServiceModel> kvps)
        {
            TypeModel.ReplaceReferencedDirectoryServiceIds(kvps);
        }

        #endregion

        #region Directory Service References

        public bool References(DirectoryServiceModel model)
        {
            return TypeModel.References(model);
        }

        public void RemoveReferences(DirectoryServiceModel model)
        {
            TypeModel.RemoveReferences(model);
        }

        #endregion
        #region IsEquivalent

        /// <summary>
        /// Both base.Equals and IsEquivalent must pass, and IsEquivalent runs the base equivalence
        /// check again.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            return this.IsEquivalent(obj);
        }

        public override bool IsEquivalent(object obj)
        {
            if (!base.IsEquivalent(obj))
            {
                return false;
            }

            var model = obj as TemplateModel;
            if (model == null)
            {
                return false;
            }
            // The static Equals call treats two null TypeModels as equal and one null as unequal.
            return
                (isAgentTemplate == model.isAgentTemplate) &&
                IdleRulesModel.Equals(model.IdleRulesModel) &&
                OnIdleActionIdsModel.Equals(model.OnIdleActionIdsModel) &&
                Equals(TypeModel, model.TypeModel);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Data Table Columns

        public IEnumerable<DataColumnEx> GetSummaryDataColumns(SummaryReportGroupOptionsModel optionsModel)
        {
            return TypeModel.GetSummaryDataColumns(optionsModel);
        }

        #endregion

        #region IsWindowsTemplate

        /// <summary>
        /// Null TypeModel gives SubType None, so the result is false.
        /// </summary>
        public bool IsWindowsTemplate
        {
            get
            {
                switch (SubType)
                {
                    case TemplateSubTypes.EventLogConsolidation:
                    case TemplateSubTypes.EventLogMonitor:
                    case TemplateSubTypes.EventLogBackup:
                    case TemplateSubTypes.CpuMonitor:
                    case TemplateSubTypes.MemoryMonitor:
                    case TemplateSubTypes.AccountLockoutMonitor:
                    case TemplateSubTypes.ProcessMonitor:
                    case TemplateSubTypes.ServiceMonitor:
                    case TemplateSubTypes.RegistryMonitor:
                    case TemplateSubTypes.DiskSpaceMonitor:
                    case TemplateSubTypes.DiskSpaceSharesMonitor:
                    case TemplateSubTypes.WindowsSSLCertificateMonitor:
                    case TemplateSubTypes.PerformanceCounterMonitor:
                        return true;
                }

                return false;
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// The tag order is base tags, host tags, {TEMPLATE}, then the type's tags with null
        /// entries skipped.
        /// </summary>
        public override IEnumerable<string> GetVariableTags()
        {
            //HostReplacementTag has {host/device/computer/server/etc}.
            foreach (var replacementTag in base.GetVariableTags())
            {
                yield return replacementTag;
            }

            foreach (var replacementTag in new HostReplacementTag().Items)
            {
                yield return replacementTag;
            }

            yield return "{TEMPLATE}"; //2.0.1212.0001: Added {TEMPLATE} so it can be replaced with the template name.

            if (TypeModel != null)
            {
                foreach (var model in TypeModel.GetVariableTags())
                {
                    if (model != null)
                    {
                        yield return model;
                    }
                }
            }
        }
        #endregion

        #region RealtimeUI

        /// <summary>
        /// Returns a table with no columns when there is no TypeModel. Otherwise the type's columns
        /// sit between four fixed leading columns and three fixed trailing ones.
        /// </summary>
        public DataTableEx GetDataTable()
        {
            DataTableEx table = new DataTableEx(Name);

            if (TypeModel == null)
            {
                return table;
            }

            table.AddColumn(new DataColumnEx("LEVEL_IMAGE", null, DataTableDataTypes.ResultLevelImage));
            table.AddColumn(new DataColumnEx("RUNNING", Resources.RUNNING, DataTableDataTypes.ImageRunning));
            table.AddColumn(new DataColumnEx("STATUS", Resources.STATUS, DataTableDataTypes.String));
            table.AddColumn(new DataColumnEx("HOST", Resources.HOST, DataTableDataTypes.String));

            foreach (var dc in TypeModel.GetDataColumns())
            {
                if (dc != null)
                {
                    table.AddColumn(dc);
                }
            }

            table.AddColumn(new DataColumnEx("TIME", Resources.TIME, DataTableDataTypes.DateTimeLocal));
            table.AddColumn(new DataColumnEx("DURATION", Resources.DURATION, DataTableDataTypes.TimeSpan));
            table.AddColumn(new DataColumnEx("NEXT_TIME", Resources.NEXT_TIME, DataTableDataTypes.DateTimeLocal));

            return table;
        }

        /// <summary>
        /// Same layout as GetDataTable, but it takes the type's simple column set.
        /// </summary>
        public DataTableEx GetSimpleDataTable()
        {
            DataTableEx table = new DataTableEx(Name);

            if (TypeModel == null)
            {
                return table;
            }

            table.AddColumn(new DataColumnEx("LEVEL_IMAGE", null, DataTableDataTypes.ResultLevelImage));
            table.AddColumn(new DataColumnEx("RUNNING", Resources.RUNNING, DataTableDataTypes.ImageRunning));
            table.AddColumn(new DataColumnEx("STATUS", Resources.STATUS, DataTableDataTypes.String));
            table.AddColumn(new DataColumnEx("HOST", Resources.HOST, DataTableDataTypes.String));

            foreach (var dc in TypeModel.GetSimpleDataColumns())
            {
                if (dc != null)
                {
                    table.AddColumn(dc);
                }
            }

            table.AddColumn(new DataColumnEx("TIME", Resources.TIME, DataTableDataTypes.DateTimeLocal));
            table.AddColumn(new DataColumnEx("DURATION", Resources.DURATION, DataTableDataTypes.TimeSpan));
            table.AddColumn(new DataColumnEx("NEXT_TIME", Resources.NEXT_TIME, DataTableDataTypes.DateTimeLocal));

            return table;
        }

        #endregion

        #region Key Monitor

        /// <summary>
        /// Only types that implement IKeyMonitorModel give a key. TcpPortMonitorModel, for example,
        /// returns Resources.PORT, and every other type gives null.
        /// </summary>
        public string CollectionKey
        {
            get
            {
                var keyMonitorModel = TypeModel as IKeyMonitorModel;
                return keyMonitorModel != null ? keyMonitorModel.CollectionKey : null;
            }
        }

        #endregion
    }
}
