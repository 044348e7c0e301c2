/*
 * Models a directory size monitor. Each watched directory item carries warning and critical
 * thresholds for total size and for file count, and the monitor holds a list of these items
 * through its generic directory base class. That base class builds every item through the
 * CreateItemModel overrides: by name when adding, from a stream when loading, and as a copy when
 * copying. An item is stored as its base fields, then a version byte, then the size thresholds and
 * then the count thresholds. The monitor also declares its summary report columns and variable
 * tags, and it turns a result into cells for whichever of its columns a table contains.
 */
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// One monitored directory with two threshold pairs: warning and critical size, and warning and
    /// critical file count. Each pair is tagged with its trigger level.
    /// </summary>
    [System.Serializable]
    public class DirectorySizeMonitorItemModel : DirectoryItemModel
    {
        /// <summary>
        /// VERSION_0 streams hold only the two size thresholds. VERSION_1 streams add the two file
        /// count thresholds.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        public DiskMonitorSizeModel WarningSizeModel { get; private set; }
        public DiskMonitorSizeModel CriticalSizeModel { get; private set; }
        public CountMonitorModel WarningFileCountModel { get; private set; }
        public CountMonitorModel CriticalFileCountModel { get; private set; }

        /// <summary>
        /// A new item starts with four default threshold models, each built for its trigger level
        /// and for the directory size monitor template.
        /// </summary>
        public DirectorySizeMonitorItemModel(string name) : base(name)
        {
            WarningSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.Warning, TemplateTypes.DirectorySizeMonitor);
            CriticalSizeModel = new DiskMonitorSizeModel(TriggerLevelTypes.Critical, TemplateTypes.DirectorySizeMonitor);
            WarningFileCountModel = new CountMonitorModel(TriggerLevelTypes.Warning, TemplateTypes.DirectorySizeMonitor);
            CriticalFileCountModel = new CountMonitorModel(TriggerLevelTypes.Critical, TemplateTypes.DirectorySizeMonitor);
        }

        public DirectorySizeMonitorItemModel(BinaryReader br) : base(br)
        {
        }

        public DirectorySizeMonitorItemModel(DirectorySizeMonitorItemModel model) : base(model)
        {
        }

        /// <summary>
        /// Runs the base copy first. If the source is the same item type, it replaces all four
        /// thresholds with new models built from the source's thresholds, so the two items do not
        /// share threshold objects.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            if (baseModel is DirectorySizeMonitorItemModel model)
            {
                WarningSizeModel = new DiskMonitorSizeModel(model.WarningSizeModel);
                CriticalSizeModel = new DiskMonitorSizeModel(model.CriticalSizeModel);
                WarningFileCountModel = new CountMonitorModel(model.WarningFileCountModel);
                CriticalFileCountModel = new CountMonitorModel(model.CriticalFileCountModel);
            }
        }

        /// <summary>
        /// The item counts as dirty when the base, any of the four thresholds, or its own isDirty
        /// field is dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty) return true;
                if (WarningSizeModel.IsDirty) return true;
                if (CriticalSizeModel.IsDirty) return true;
                if (WarningFileCountModel.IsDirty) return true;
                if (CriticalFileCountModel.IsDirty) return true;
                return isDirty;
            }
            set
            {
                // Clearing the flag cascades to all four thresholds. Setting it to true marks only
                // this item; the thresholds keep their own state.
                if (!value)
                {
                    WarningSizeModel.IsDirty = false;
                    CriticalSizeModel.IsDirty = false;
                    WarningFileCountModel.IsDirty = false;
                    CriticalFileCountModel.IsDirty = false;
                }
                base.IsDirty = value;
            }
        }

        /// <summary>
        /// Base fields are read first, so the stream must have been written by SerializeOut in the
        /// same field order.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            switch (version)
            {
                case VERSION_0:
                case VERSION_1:
                    {
                        WarningSizeModel = new DiskMonitorSizeModel(br);
                        CriticalSizeModel = new DiskMonitorSizeModel(br);

                        // A version 0 stream has no count thresholds. In that case they get the
                        // same defaults as the name constructor. For example, an old file loads
                        // its size limits and fresh warning and critical count models.
                        if (version == VERSION_0)
                        {
                            WarningFileCountModel = new CountMonitorModel(TriggerLevelTypes.Warning, TemplateTypes.DirectorySizeMonitor);
                            CriticalFileCountModel = new CountMonitorModel(TriggerLevelTypes.Critical, TemplateTypes.DirectorySizeMonitor);
                        }
                        else
                        {
                            WarningFileCountModel = new CountMonitorModel(br);
                            CriticalFileCountModel = new CountMonitorModel(br);
                        }

                        break;
                    }
                default:
                    // Any version byte other than 0 or 1 stops the load with a VersionException.
                    throw new VersionException(this, version);
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Always writes VERSION_1, so an item loaded from a version 0 stream is saved again
            // with its default count thresholds included.
            bw.Write(VERSION_1);

            WarningSizeModel.SerializeOut(bw);
            CriticalSizeModel.SerializeOut(bw);

            WarningFileCountModel.SerializeOut(bw);
            CriticalFileCountModel.SerializeOut(bw);
        }

        /// <summary>
        /// Two items are equal only if the base comparison passes, both are this type, and all four
        /// thresholds compare equal pairwise.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            if (obj is DirectorySizeMonitorItemModel model)
            {
                if (!WarningSizeModel.Equals(model.WarningSizeModel)) return false;
                if (!CriticalSizeModel.Equals(model.CriticalSizeModel)) return false;
                if (!WarningFileCountModel.Equals(model.WarningFileCountModel)) return false;
                if (!CriticalFileCountModel.Equals(model.CriticalFileCountModel)) return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the base fields feed the hash. Items that are equal by Equals also pass
        /// base.Equals, so they share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// The monitor template. Its item list, persistence and validation come from the directory base
    /// class. The overrides supply identity, capabilities, report columns, tags and the item type.
    /// </summary>
    [System.Serializable]
    public class DirectorySizeMonitorModel : DirectorySystemBaseModel<DirectorySizeMonitorItemModel>, IKeyMonitorModel
    {
        public override TemplateTypes Type => TemplateTypes.DirectorySizeMonitor;
        public override TemplateSubTypes SubType => TemplateSubTypes.DirectorySizeMonitor;
        public override ResultTypes ResultType => ResultTypes.DirectorySizeMonitor;
        public override string DisplayParentType => DisplayType;
        public override string DisplayType => Resources.TEMPLATE_DIRECTORY_SIZE_MONITOR;
        public override string Description => Resources.TEMPLATE_DIRECTORY_SIZE_MONITOR_DESC_EX;
        public override bool SupportsScan => true;
        public override bool SupportsRealTime => true;
        public override bool SupportsReportExecution => true;
        public override bool SupportsErrorRate => true;
        public override bool SupportsWarningTrigger => true;
        public override bool SupportsCriticalTrigger => true;
        public override bool SupportsTest => true;
        public override bool AutoSelectLocalHost => false;

        /// <summary>
        /// Base columns come first and these four follow, in the order that GetCells emits their
        /// values.
        /// </summary>
        public override IEnumerable<ColumnModel> SummaryReportOptions()
        {
            foreach (ColumnModel column in base.SummaryReportOptions())
                yield return column;

            yield return new ColumnModel("DIRECTORY_SIZE", DataTableDataTypes.UInt64Type, true);
            yield return new ColumnModel("FILE_COUNT", DataTableDataTypes.UInt32Type, true);
            yield return new ColumnModel("DIRECTORY_COUNT", DataTableDataTypes.UInt32Type, true);
            yield return new ColumnModel("GAUGE", DataTableDataTypes.DoubleType, true);
        }

        /// <summary>
        /// The tag list can contain repeats. For example, {NET_NAME} is yielded both by the base
        /// class and here.
        /// </summary>
        public override IEnumerable<string> GetVariableTags()
        {
            foreach (string keyTag in base.GetVariableTags())
                yield return keyTag;

            yield return "{NET_NAME}";
            yield return "{DIRECTORY_SIZE}";
            yield return "{DIRECTORY_SIZE_PERCENT}";
            yield return "{FILE_COUNT}";
            yield return "{SUB_DIRECTORY_COUNT}";
            yield return "{THRESHOLD}";
        }

        /// <summary>
        /// Emits the base cells, then one cell for each of the four columns that the table actually
        /// has. A column left out of the table gets no cell, so the cells stay aligned with the
        /// table's columns.
        /// </summary>
        public override IEnumerable<object> GetCells(DataTableEx dt, ResultModel rm)
        {
            foreach (object result in base.GetCells(dt, rm))
                yield return result;

            DirectorySizeMonitorItemResultModel irm = rm as DirectorySizeMonitorItemResultModel;
            if (dt.GetColumnFromKey("DIRECTORY_SIZE") != null)
            {
                // When the result is marked invalid, the cell is null and no value is shown.
                if (rm.IsDataValid) yield return irm.DirectorySize;
                else yield return null;
            }
            if (dt.GetColumnFromKey("FILE_COUNT") != null)
            {
                if (rm.IsDataValid) yield return irm.FileCount;
                else yield return null;
            }
            if (dt.GetColumnFromKey("DIRECTORY_COUNT") != null)
            {
                if (rm.IsDataValid) yield return irm.DirectoryCount;
                else yield return null;
            }
            if (dt.GetColumnFromKey("GAUGE") != null)
            {
                if (rm.IsDataValid) yield return irm.GaugePercent;
                else yield return null;
            }
        }

        public DirectorySizeMonitorModel()
        {
        }

        public DirectorySizeMonitorModel(TemplateModel parent) : base(parent)
        {
        }

        public DirectorySizeMonitorModel(TemplateModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public DirectorySizeMonitorModel(TemplateModel parent, DirectorySizeMonitorModel model) : base(parent, model)
        {
        }

        /// <summary>
        /// These three overrides make the base class create, load and copy
        /// DirectorySizeMonitorItemModel. Without them the base class's cast from
        /// DirectoryItemModel would fail.
        /// </summary>
        protected override DirectorySizeMonitorItemModel CreateItemModel(string name)
        {
            return new DirectorySizeMonitorItemModel(name);
        }

        protected override DirectorySizeMonitorItemModel CreateItemModel(BinaryReader br)
        {
            return new DirectorySizeMonitorItemModel(br);
        }

        protected override DirectorySizeMonitorItemModel CreateItemModel(DirectorySizeMonitorItemModel model)
        {
            return new DirectorySizeMonitorItemModel(model);
        }

        /// <summary>
        /// Equal when the other object is also a DirectorySizeMonitorModel and the base class
        /// compares settings and items as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is DirectorySizeMonitorModel && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
