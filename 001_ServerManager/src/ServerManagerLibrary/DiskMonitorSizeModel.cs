/*
 * Holds one warning or critical size rule for a disk, directory or log monitor and turns it into
 * concrete limits. The constructor sets defaults by template type and trigger level, and the
 * property setters raise isDirty only when a value really changes. GetThesholdBytes and
 * GetThresholdGBs start from the main limit. For percentage rules with maxOrEnabled, they merge in
 * the second, absolute limit according to maxLogicalType. SerializeOut writes the newest format
 * and SerializeIn reads every older format, so the field order in the two methods must stay in
 * step; Copy and Equals both cover all eleven rule fields.
 */
using System;
using System.IO;
using System.Linq;
using ServerManagerLibrary.Helpers;
using XPlatformShared.Data;
using XPlatformShared.Formatting;
using XPlatformShared.Helpers;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DiskMonitorSizeModel : BaseModel
    {
        #region Constants

        /// <summary>
        /// Stream format versions. SerializeOut always writes VERSION_3, while SerializeIn accepts
        /// 0 through 3 and fills in defaults for fields that older formats lack.
        /// </summary>
        private const byte VERSION_0 = 0;//%released 8.0
        private const byte VERSION_1 = 1;//%released 9.2
        private const byte VERSION_2 = 2;//%released 13.1 Added sliders for MaxOperandType
        private const byte VERSION_3 = 3;

        /// <summary>
        /// Disk-space defaults for the main limit are percentages, because that template sets
        /// maxUnits to Percent. The matching OR defaults are read as GB, because maxOrUnits is
        /// always GB after construction.
        /// </summary>
        private const int DEFAULT_WARNING_MAX_DISK_SIZE_THRESHOLD = 30;//%released 8.0                    
        private const int DEFAULT_CRITICAL_MAX_DISK_SIZE_THRESHOLD = 15;//%released 8.0
        private const int DEFAULT_WARNING_MAX_OR_DISK_SIZE_THRESHOLD = 30;// Added second rule
        private const int DEFAULT_CRITICAL_MAX_OR_DISK_SIZE_THRESHOLD = 15;// Added second rule

        /// <summary>
        /// Directory defaults are absolute GB values, and here the warning limit sits below the
        /// critical one.
        /// </summary>
        private const int DEFAULT_WARNING_MAX_DIRECTORY_SIZE_THRESHOLD = 10;//%released 8.0                    
        private const int DEFAULT_CRITICAL_MAX_DIRECTORY_SIZE_THRESHOLD = 20;//%released 8.0
        private const int DEFAULT_WARNING_MAX_OR_DIRECTORY_SIZE_THRESHOLD = 10;// Added second rule
        private const int DEFAULT_CRITICAL_MAX_OR_DIRECTORY_SIZE_THRESHOLD = 20;// Added second rule

        private const int DEFAULT_WARNING_DELTA_THRESHOLD = 10;//%released 8.0
        private const int DEFAULT_CRITICAL_DELTA_THRESHOLD = 20;//%released 8.0

        /// <summary>
        /// Log-monitor defaults in GB. The constructor applies them whatever the trigger level is.
        /// </summary>
        private const int DEFAULT_WARNING_MAX_FIL_SIZE_THRESHOLD = 10;
        private const int DEFAULT_WARNING_FILE_DELTA_THRESHOLD = 1;

        #endregion

        /// <summary>
        /// Delta rule: an on/off flag, an amount and its units. The threshold methods here never
        /// read these fields.
        /// </summary>
        protected bool deltaEnabled;
        protected decimal deltaThreshold;
        protected SizeThresholdUnitTypes deltaUnits;

        /// <summary>
        /// Main limit: a comparison operand, a threshold and its units. When the units are Percent,
        /// the threshold is a share of the total size rather than a fixed amount.
        /// </summary>
        protected bool maxEnabled;
        private OperandTypes maxOperandType;
        protected decimal maxThreshold;
        protected SizeThresholdUnitTypes maxUnits;

        /// <summary>
        /// Second, absolute limit. It is combined with the main limit through maxLogicalType, but
        /// only in the Percent branches of the threshold methods and only while maxOrEnabled is
        /// true.
        /// </summary>
        protected bool maxOrEnabled;
        protected LogicalTypes maxLogicalType;
        protected decimal maxOrThreshold;
        protected SizeThresholdUnitTypes maxOrUnits;

        #region Constructor/Destructor Methods

        public DiskMonitorSizeModel()
        {
        }

        /// <summary>
        /// Any level other than warning or critical leaves the disk and directory thresholds at
        /// zero. Only DiskSpaceMonitor enables the OR rule; the other templates leave maxOrEnabled
        /// false. Example: (critical, DiskSpaceMonitor) gives 15 Percent, OR 15 GB and delta 20 GB.
        /// </summary>
        public DiskMonitorSizeModel(TriggerLevelTypes level, TemplateTypes type)
        {
            if (type == TemplateTypes.LogMonitor)
            {
                this.maxUnits = SizeThresholdUnitTypes.GB;
                this.maxThreshold = DEFAULT_WARNING_MAX_FIL_SIZE_THRESHOLD;
                this.deltaThreshold = DEFAULT_WARNING_FILE_DELTA_THRESHOLD;
            }
            else if (type == TemplateTypes.DiskSpaceMonitor)
            {
                this.maxUnits = SizeThresholdUnitTypes.Percent;
                this.maxOrEnabled = true;
                switch (level)
                {
                    case TriggerLevelTypes.warning:
                        this.maxThreshold = DEFAULT_WARNING_MAX_DISK_SIZE_THRESHOLD;
                        this.maxOrThreshold = DEFAULT_WARNING_MAX_OR_DISK_SIZE_THRESHOLD;
                        this.deltaThreshold = DEFAULT_WARNING_DELTA_THRESHOLD;
                        break;
                    case TriggerLevelTypes.critical:
                        this.maxThreshold = DEFAULT_CRITICAL_MAX_DISK_SIZE_THRESHOLD;
                        this.maxOrThreshold = DEFAULT_CRITICAL_MAX_OR_DISK_SIZE_THRESHOLD;
                        this.deltaThreshold = DEFAULT_CRITICAL_DELTA_THRESHOLD;
                        break;
                }
            }
            else
            {
                this.maxUnits = SizeThresholdUnitTypes.GB;
                switch (level)
                {
                    case TriggerLevelTypes.warning:
                        this.maxThreshold = DEFAULT_WARNING_MAX_DIRECTORY_SIZE_THRESHOLD;
                        this.maxOrThreshold = DEFAULT_WARNING_MAX_OR_DIRECTORY_SIZE_THRESHOLD;
                        this.deltaThreshold = DEFAULT_WARNING_DELTA_THRESHOLD;
                        break;
                    case TriggerLevelTypes.critical:
                        this.maxThreshold = DEFAULT_CRITICAL_MAX_DIRECTORY_SIZE_THRESHOLD;
                        this.maxOrThreshold = DEFAULT_CRITICAL_MAX_OR_DIRECTORY_SIZE_THRESHOLD;
                        this.deltaThreshold = DEFAULT_CRITICAL_DELTA_THRESHOLD;
                        break;
                }
            }

            // These values apply to every template, so a LogMonitor rule also ends up enabled with
            // GreaterThan and GB units for delta and OR.
            this.maxEnabled = true;
            this.maxOperandType = OperandTypes.GreaterThan;

            this.maxOrUnits = SizeThresholdUnitTypes.GB;

            this.deltaUnits = SizeThresholdUnitTypes.GB;
        }

        public DiskMonitorSizeModel(DiskMonitorSizeModel model)
        {
            Copy(model);
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <param name="br"></param>
        public DiskMonitorSizeModel(BinaryReader br) : base(br)
        {
        }

        #endregion

        /// <summary>
        /// The base part is copied first. The rule fields are copied only when the source is also a
        /// DiskMonitorSizeModel; any other BaseModel leaves them as they were. isDirty is not
        /// changed here.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            if (baseModel is DiskMonitorSizeModel model)
            {
                deltaEnabled = model.deltaEnabled;
                deltaThreshold = model.deltaThreshold;
                deltaUnits = model.deltaUnits;

                maxEnabled = model.maxEnabled;
                maxOperandType = model.maxOperandType;
                maxThreshold = model.maxThreshold;
                maxUnits = model.maxUnits;

                maxOrEnabled = model.maxOrEnabled;
                maxLogicalType = model.maxLogicalType;
                maxOrThreshold = model.maxOrThreshold;
                maxOrUnits = model.maxOrUnits;
            }
        }

        #region Properties

        /// <summary>
        /// Every setter below follows the same pattern: it writes the field and sets isDirty only
        /// when the new value differs, so assigning the same value does not mark the model dirty.
        /// </summary>
        public bool DeltaEnabled
        {
            get => deltaEnabled;
            set
            {
                if (deltaEnabled != value)
                {
                    deltaEnabled = value;
                    isDirty = true;
                }
            }
        }

        public decimal DeltaThreshold
        {
            get => deltaThreshold;
            set
            {
                if (deltaThreshold != value)
                {
                    deltaThreshold = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The percent sign is added whatever deltaUnits is. Example: a deltaThreshold of 10 gives
        /// "10%".
        /// </summary>
        public string DeltaThresholdPercent => $"{deltaThreshold}%";

        public SizeThresholdUnitTypes DeltaUnits
        {
            get => deltaUnits;
            set
            {
                if (deltaUnits != value)
                {
                    deltaUnits = value;
                    isDirty = true;
                }
            }
        }

        public bool MaxEnabled
        {
            get => maxEnabled;
            set
            {
                if (maxEnabled != value)
                {
                    maxEnabled = value;
                    isDirty = true;
                }
            }
        }

        public OperandTypes MaxOperandType
        {
            get => maxOperandType;
            set
            {
                if (maxOperandType != value)
                {
                    maxOperandType = value;
                    isDirty = true;
                }
            }
        }

        public decimal MaxThreshold
        {
            get => maxThreshold;
            set
            {
                if (maxThreshold != value)
                {
                    maxThreshold = value;
                    isDirty = true;
                }
            }
        }

        public string MaxThresholdPercent => $"{maxThreshold}%";

        public SizeThresholdUnitTypes MaxUnits
        {
            get => maxUnits;
            set
            {
                if (maxUnits != value)
                {
                    maxUnits = value;
                    isDirty = true;
                }
            }
        }

        public bool MaxOrEnabled
        {
            get => maxOrEnabled;
            set
            {
                if (maxOrEnabled != value)
                {
                    maxOrEnabled = value;
                    isDirty = true;
                }
            }
        }

        public LogicalTypes MaxLogicalType
        {
            get => maxLogicalType;
            set
            {
                if (maxLogicalType != value)
                {
                    maxLogicalType = value;
                    isDirty = true;
                }
            }
        }

        public decimal MaxOrThreshold
        {
            get => maxOrThreshold;
            set
            {
                if (maxOrThreshold != value)
                {
                    maxOrThreshold = value;
                    isDirty = true;
                }
            }
        }

        public SizeThresholdUnitTypes MaxOrUnits
        {
            get => maxOrUnits;
            set
            {
                if (maxOrUnits != value)
                {
                    maxOrUnits = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Percent and any value not listed fall through to "GB", so MaxUnitsString also shows "GB"
        /// for a percentage rule.
        /// </summary>
        public static string GetMaxUnitsString(SizeThresholdUnitTypes units)
        {
            switch (units)
            {
                case SizeThresholdUnitTypes.Bytes:
                    return "Bytes";
                case SizeThresholdUnitTypes.KB:
                    return "KB";
                case SizeThresholdUnitTypes.MB:
                    return "MB";
                case SizeThresholdUnitTypes.GB:
                    return "GB";
                case SizeThresholdUnitTypes.TB:
                    return "TB";
                default:
                    return "GB";
            }
        }

        public string MaxUnitsString => GetMaxUnitsString(maxUnits);

        /// <summary>
        /// The percent case formats as "&lt;operand description&gt; 30%". The other units use the
        /// enum name through MaxUnits, for example "&lt;operand description&gt; 10 GB".
        /// </summary>
        public string MaxTheshold
        {
            get
            {
                if (maxUnits == SizeThresholdUnitTypes.Percent)
                {
                    return $"{OperandHelper.GetDescription(maxOperandType)} {maxThreshold}%";
                }
                else
                {
                    return $"{OperandHelper.GetDescription(maxOperandType)} {maxThreshold} {MaxUnits}";
                }
            }
        }

        /// <summary>
        /// Returns a byte limit for a size in bytes, and 0 when the size is 0. In Percent mode with
        /// maxOrEnabled, Or takes the larger limit and any other logical type takes the smaller.
        /// </summary>
        public ulong GetThesholdBytes(ulong size)
        {
            if (size == 0)
            {
                return 0;
            }
            if (maxUnits == SizeThresholdUnitTypes.Percent)
            {
                // The decimal result is rounded to a whole number of bytes. Example: 15% of 1000
                // bytes gives 150.
                ulong maxThresholdInBytes = Convert.ToUInt64((maxThreshold / 100) * size);

                if (!maxOrEnabled)
                {
                    return maxThresholdInBytes;
                }

                // The OR limit is absolute, so it does not depend on size at all.
                ulong maxOrThresholdInBytes = XPlatformShared.Formatting.BinarySize.ConvertToBytes(maxOrThreshold, maxOrUnits.ToString());

                if (maxLogicalType == LogicalTypes.Or)
                {
                    return Math.Max(maxThresholdInBytes, maxOrThresholdInBytes);
                }
                else
                {
                    return Math.Min(maxThresholdInBytes, maxOrThresholdInBytes);
                }
            }
            else
            {
                // Non-percent rules ignore size and the OR rule entirely and just convert
                // maxThreshold from maxUnits to bytes.
                return XPlatformShared.Formatting.BinarySize.ConvertToBytes(maxThreshold, maxUnits.ToString());
            }
        }

        /// <summary>
        /// Returns the total minus the threshold amount, in GB, and 0 for a zero total. The OR
        /// merge here runs opposite to GetThesholdBytes: Or takes the smaller result and any other
        /// logical type takes the larger.
        /// </summary>
        public double GetThresholdGBs(double totalSizeInGBs)
        {
            if (totalSizeInGBs == 0)
            {
                return 0;
            }
            if (maxUnits == SizeThresholdUnitTypes.Percent)
            {
                // maxThreshold is read as the share that must stay free. Example: 30% of a 500 GB
                // total gives 0.7 × 500 = 350.
                double maxThresholdInGBs = Convert.ToDouble((100 - maxThreshold) / 100) * totalSizeInGBs;

                if (!maxOrEnabled)
                {
                    return maxThresholdInGBs;
                }

                double maxOrTestSpaceGBs = BinarySize.ConvertToUnits(BinarySize.ConvertToBytes(maxOrThreshold, maxOrUnits.ToString()), "GB");
                // When the OR amount exceeds the whole total, subtracting it would go negative, so
                // the percentage result is used on its own.
                if (maxOrTestSpaceGBs > totalSizeInGBs)
                {
                    return maxThresholdInGBs;
                }
                // Example: with the 30% rule and an OR amount that comes to 30 GB on a 500 GB
                // total, this is 470. Or then returns 350, and And returns 470.
                double maxOrThresholdInGBs = totalSizeInGBs - maxOrTestSpaceGBs;

                if (maxLogicalType == LogicalTypes.Or)
                {
                    return Math.Min(maxThresholdInGBs, maxOrThresholdInGBs);
                }
                else
                {
                    return Math.Max(maxThresholdInGBs, maxOrThresholdInGBs);
                }
            }
            else
            {
                ulong thesholdSizeInBytes = XPlatformShared.Formatting.BinarySize.ConvertToBytes(maxThreshold, maxUnits.ToString());
                // Example: a 10 GB limit on a 500 GB total gives 490. A limit larger than the
                // total is clamped to 0 below.
                double thesholdSizeInGBs = totalSizeInGBs - BinarySize.ConvertToUnits(thesholdSizeInBytes, "GB");
                if (thesholdSizeInGBs < 0)
                {
                    thesholdSizeInGBs = 0;
                }
                return thesholdSizeInGBs;
            }
        }

        #region Overload Methods

        /// <summary>
        /// Reads the base part, then a version byte, then the delta fields and the main limit. The
        /// operand byte is present only from version 2, and the OR block only from version 1. That
        /// block's logical-type byte appears only in version 3, so older streams default to
        /// GreaterThan and Or. Any version above 3 throws VersionException.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_3)
            {
                throw new VersionException(this, version);
            }
            deltaEnabled = br.ReadBoolean();
            deltaThreshold = br.ReadDecimal();
            deltaUnits = (SizeThresholdUnitTypes)br.ReadByte();

            maxEnabled = br.ReadBoolean();
            if (version > VERSION_1)
            {
                maxOperandType = (OperandTypes)br.ReadByte();
            }
            else
            {
                maxOperandType = OperandTypes.GreaterThan;
            }
            maxThreshold = br.ReadDecimal();
            maxUnits = (SizeThresholdUnitTypes)br.ReadByte();

            if (version > VERSION_0)
            {
                maxOrEnabled = br.ReadBoolean();
                if (version > VERSION_2)
                {
                    maxLogicalType = (LogicalTypes)br.ReadByte();
                }
                else
                {
                    maxLogicalType = LogicalTypes.Or;
                }
                maxOrThreshold = br.ReadDecimal();
                maxOrUnits = (SizeThresholdUnitTypes)br.ReadByte();
            }
        }

        /// <summary>
        /// Writes every field in the version 3 layout, in exactly the order SerializeIn reads them,
        /// after the base part.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_3);
            bw.Write(deltaEnabled);
            bw.Write(deltaThreshold);
            bw.Write((byte)deltaUnits);

            bw.Write(maxEnabled);
            bw.Write((byte)maxOperandType);
            bw.Write(maxThreshold);
            bw.Write((byte)maxUnits);

            bw.Write(maxOrEnabled);
            bw.Write((byte)maxLogicalType);
            bw.Write(maxOrThreshold);
            bw.Write((byte)maxOrUnits);
        }

        /// <summary>
        /// Compares only the eleven rule fields, not the base part. Decimal thresholds compare by
        /// value, so 10 and 10.0 count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is DiskMonitorSizeModel model))
            {
                return false;
            }

            if (deltaEnabled != model.deltaEnabled)
            {
                return false;
            }
            if (deltaThreshold != model.deltaThreshold)
            {
                return false;
            }
            if (deltaUnits != model.deltaUnits)
            {
                return false;
            }
            if (maxEnabled != model.maxEnabled)
            {
                return false;
            }
            if (maxOperandType != model.maxOperandType)
            {
                return false;
            }
            if (maxThreshold != model.maxThreshold)
            {
                return false;
            }
            if (maxUnits != model.maxUnits)
            {
                return false;
            }
            if (maxOrEnabled != model.maxOrEnabled)
            {
                return false;
            }
            if (maxLogicalType != model.maxLogicalType)
            {
                return false;
            }
            if (maxOrThreshold != model.maxOrThreshold)
            {
                return false;
            }
            if (maxOrUnits != model.maxOrUnits)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Built from the main limit only, so models that Equals reports equal share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return maxThreshold.GetHashCode() ^ maxUnits.GetHashCode();
        }

        #endregion
    }
}
