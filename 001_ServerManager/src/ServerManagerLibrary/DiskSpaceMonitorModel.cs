/*
 * Describes a disk-space monitor as a collection of items, each holding a warning and a critical
 * DiskMonitorSizeModel. The item type deep-copies, serializes and compares those two rules and
 * folds their dirty flags into its own. The monitor type plugs that item into the generic
 * DiskMonitorBaseModel through the CreateItemModel factories and declares which features it
 * supports. It also appends its own report columns and alert tags after the base ones. GetCells
 * produces one value per present column, in the same fixed order in which SummaryReportOptions
 * lists them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Logging;
using ServerManagerLibrary.Helpers;
using XPlatformShared.Data;
using XPlatformShared.Formatting;
using XPlatformShared.Helpers;
using XPlatformShared.Data.Sorting;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DiskSpaceMonitorItemModel : DiskMonitorBaseItemModel
    {
        #region Constants

        private const byte VERSION_0 = 0;//%released 8.0

        #endregion

        #region Constructor/Destructor Method

        /// <summary>
        /// A new item gets disk-space defaults. Warning is 30% with a 30 GB OR limit, and critical
        /// is 15% with a 15 GB OR limit, both enabled with GreaterThan.
        /// </summary>
        public DiskSpaceMonitorItemModel(string name) : base(name)
        {
            WarningSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.warning, TemplateTypes.DiskSpaceMonitor);
            CriticalSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.critical, TemplateTypes.DiskSpaceMonitor);
        }


        public DiskSpaceMonitorItemModel(DiskSpaceMonitorItemModel model) : base(model)
        {
        }

        /// <summary>
        /// In this class the two size models are otherwise set only in the name constructor, in
        /// Copy and in SerializeIn.
        /// </summary>
        public DiskSpaceMonitorItemModel(BinaryReader br) : base(br)
        {
        }

        #endregion

        #region Properties

        public DiskMonitorSizeModel WarningSizeModel { get; private set; }

        public DiskMonitorSizeModel CriticalSizeModel { get; private set; }

        #endregion
        #region Overload Methods

        /// <summary>
        /// The size models are rebuilt through the copy constructor, so the two items never share
        /// rule instances. When the source is another item type, the current size models are kept.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is DiskSpaceMonitorItemModel model)
            {
                WarningSizeModel = new DiskMonitorSizeModel(model.WarningSizeModel);
                CriticalSizeModel = new DiskMonitorSizeModel(model.CriticalSizeModel);
            }
        }

        /// <summary>
        /// An item counts as dirty if its base, either size model or its own flag is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }
                if (WarningSizeModel.IsDirty)
                {
                    return true;
                }
                if (CriticalSizeModel.IsDirty)
                {
                    return true;
                }
                return isDirty;
            }
            set
            {
                // Clearing the flag also clears both size models; otherwise the getter would still
                // report dirty. Setting it true goes only to the base and leaves the size models
                // as they are.
                if (!value)
                {
                    WarningSizeModel.IsDirty = false;
                    CriticalSizeModel.IsDirty = false;
                }
                base.IsDirty = value;
            }
        }

        /// <summary>
        /// The layout is the base part, then an item version byte (only 0 is accepted), then the
        /// warning rule and then the critical rule. Each rule reads its own header from the same
        /// stream, so this order must match SerializeOut.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            WarningSizeModel = new DiskMonitorSizeModel(br);
            CriticalSizeModel = new DiskMonitorSizeModel(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            WarningSizeModel.SerializeOut(bw);
            CriticalSizeModel.SerializeOut(bw);
        }

        /// <summary>
        /// Base equality is checked first, then the type, then both size models. The hash below
        /// uses only the base part, so the rules do not affect it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var model = obj as DiskSpaceMonitorItemModel;
            if (model == null)
            {
                return false;
            }

            if (!WarningSizeModel.Equals(model.WarningSizeModel))
            {
                return false;
            }
            if (!CriticalSizeModel.Equals(model.CriticalSizeModel))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

    [Serializable]
    public class DiskSpaceMonitorModel : DiskMonitorBaseModel<DiskSpaceMonitorItemModel>
    {

        /// <summary>
        /// All three identifiers map to the disk-space monitor.
        /// </summary>
        public override TemplateTypes Type => TemplateTypes.DiskSpaceMonitor;
        public override TemplateSubTypes SubType => TemplateSubTypes.DiskSpaceMonitor;
        public override ResultTypes ResultType => ResultTypes.DiskSpaceMonitor;

        #region Constructor/Destructor Methods

        public DiskSpaceMonitorModel()
        {
        }

        public DiskSpaceMonitorModel(TemplateModel parent) : base(parent)
        {
        }

        public DiskSpaceMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public DiskSpaceMonitorModel(TemplateModel parent, DiskSpaceMonitorModel model) : base(parent, model)
        {
        }

        #endregion

        public override string DisplayParentType => DisplayType;

        public override string DisplayType => Resources.TEMPLATE_DISK_MONITOR;

        public override string Description => Resources.TEMPLATE_DISK_MONITOR_DESC_EX;

        /// <summary>
        /// This monitor runs as a scan and in reports, has warning and critical triggers and a test
        /// mode, but does not run in real time or preselect the local host.
        /// </summary>
        public override bool SupportsScan => true;

        public override bool SupportsRealTime => false;

        public override bool SupportsReportExecution => true;

        public override bool SupportsErrorRate => true;

        public override bool SupportsWarningTrigger => true;

        public override bool SupportsCriticalTrigger => true;

        public override bool SupportsTest => true;

        public override bool AutoSelectLocalHost => false;

        #region Overload Methods

        #region Reports
        /// <summary>
        /// These six columns follow the base columns. GAUGE and USED_PERCENT are both filled from
        /// PercentUsed in GetCells.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            foreach (var column in base.SummaryReportOptions())
            {
                yield return column;
            }
            yield return new ColumnModel("FREE", DataTableDataTypes.Int64, true);
            yield return new ColumnModel("FREE_PERCENT", DataTableDataTypes.Percent, true);
            yield return new ColumnModel("GAUGE", DataTableDataTypes.Gauge, true);
            yield return new ColumnModel("USED", DataTableDataTypes.Int64, true);
            yield return new ColumnModel("USED_PERCENT", DataTableDataTypes.Percent, true);
            yield return new ColumnModel("SIZE", DataTableDataTypes.Int64, true);
        }
        #endregion
        #region Alerts

        /// <summary>
        /// These tags are added after the base tags.
        /// </summary>
        public override IEnumerable<string> GetVariableTags()
        {
            foreach (var variable in base.GetVariableTags())
            {
                yield return variable;
            }
            yield return "{SIZE}";
            yield return "{USED_SPACE}";
            yield return "{USED_SPACE_PERCENT}";
            yield return "{FREE_SPACE}";
            yield return "{FREE_SPACE_PERCENT}";
            yield return "{LAST_KNOWN_USED_SPACE}";
            yield return "{DELTA_SIZE}";
            yield return "{DELTA_PERCENT}";
            yield return "{THRESHOLD}";
        }

        #endregion

        /// <summary>
        /// After the base cells, each of the six keys yields exactly one cell, but only if the
        /// table has that column. Example: a table with only FREE_PERCENT and SIZE gets the base
        /// cells, then PercentFree, then Size.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            foreach (var cell in base.GetCells(dt, rm))
            {
                yield return cell;
            }
            // A result of another type becomes null here rather than throwing, and then every disk
            // cell below is null.
            var rrm = rm as DiskSpaceMonitorItemResultModel;

            if (dt.GetColumnFromKey("FREE") != null)
            {
                if (rm.IsDataValid && rrm != null)
                {
                    yield return rrm.FreeSpace;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("FREE_PERCENT") != null)
            {
                if (rm.IsDataValid && rrm != null)
                {
                    yield return rrm.PercentFree;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("GAUGE") != null)
            {
                if (rm.IsDataValid && rrm != null)
                {
                    yield return rrm.PercentUsed;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("USED") != null)
            {
                if (rm.IsDataValid && rrm != null)
                {
                    yield return rrm.UsedSpace;
                }
                else
                {
                    yield return null;
                }
            }

            if (dt.GetColumnFromKey("USED_PERCENT") != null)
            {
                if (rm.IsDataValid && rrm != null)
                {
                    yield return rrm.PercentUsed;
                }
                else
                {
                    yield return null;
                }
            }
            if (dt.GetColumnFromKey("SIZE") != null)
            {
                if (rm.IsDataValid && rrm != null)
                {
                    yield return rrm.Size;
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// These factories let the generic base create items by name, from a stream or as copies,
        /// without knowing the item type.
        /// </summary>
        protected override DiskSpaceMonitorItemModel CreateItemModel(string name)
        {
            return new DiskSpaceMonitorItemModel(name);
        }

        protected override DiskSpaceMonitorItemModel CreateItemModel(BinaryReader br)
        {
            return new DiskSpaceMonitorItemModel(br);
        }

        protected override DiskSpaceMonitorItemModel CreateItemModel(DiskSpaceMonitorItemModel model)
        {
            return new DiskSpaceMonitorItemModel(model);
        }
        /// <summary>
        /// Returns an SResultModel tagged DiskSpaceMonitor rather than one of the result classes
        /// shown here.
        /// </summary>
        public override SResultModel CreateResult()
        {
            return new SResultModel(ResultTypes.DiskSpaceMonitor);
        }

        /// <summary>
        /// The same reference is equal at once, any other type is not, and everything else is left
        /// to the base comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is DiskSpaceMonitorModel))
            {
                return false;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
