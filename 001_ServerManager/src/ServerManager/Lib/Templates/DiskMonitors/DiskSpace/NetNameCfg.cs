/*
 * Holds the free-space alert thresholds for one monitored network name. It adds a warning SizeCfg
 * and a critical SizeCfg to BaseNetNameCfg. It covers copying, binary serialization with a version
 * byte, conversion from a legacy disk config, dirty tracking, default values and a check that the
 * two thresholds are ordered sensibly. ValidateConfiguration requires the warning level to come
 * before the critical one, for both the minimum-free-space rule and the change rule.
 */
using System;
using System.IO;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
    [Serializable]
    public class NetNameCfg : BaseNetNameCfg
    {
        /// <summary>
        /// SetDefaultValues applies these constants.
        /// Max is a minimum free space, so the warning (20%) sits above the critical (10%). Change
        /// is the reverse: warning 100 MB, critical 10 GB.
        /// </summary>
        public const int DEFAULT_WARNING_MIN = 20;

        private const SizeThresholdUnits DEFAULT_WARNING_UNITS = SizeThresholdUnits.Percent;

        private const int DEFAULT_WARNING_CHANGE_MIN = 100;

        private const SizeThresholdUnits DEFAULT_WARNING_CHANGE_UNITS = SizeThresholdUnits.MB;

        public const int DEFAULT_CRITICAL_MIN = 10;

        private const SizeThresholdUnits DEFAULT_CRITICAL_UNITS = SizeThresholdUnits.Percent;

        private const int DEFAULT_CRITICAL_CHANGE_MIN = 10;

        private const SizeThresholdUnits DEFAULT_CRITICAL_CHANGE_UNITS = SizeThresholdUnits.GB;

        /// <summary>
        /// Both size configs must be assigned, by a constructor or by SetDefaultValues, before
        /// IsDirty, Equals, SerializeOut or ValidateConfiguration is used, because those members
        /// dereference them.
        /// </summary>
        private SizeCfg warningSizeCfg;

        private SizeCfg criticalSizeCfg;

        /// <summary>
        /// The reader and SerializeOut both use this constant.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Reports dirty if the base, either threshold object or this object's own flag is dirty,
        /// so an edit made directly inside a SizeCfg also counts.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }
                if (this.warningSizeCfg.IsDirty)
                {
                    return true;
                }
                if (this.criticalSizeCfg.IsDirty)
                {
                    return true;
                }
                return this.isDirty;
            }
        }

        public SizeCfg WarningSizeCfg
        {
            get
            {
                return this.warningSizeCfg;
            }

            // Replacing the whole threshold object marks this config dirty.
            set
            {
                this.warningSizeCfg = value;
                this.isDirty = true;
            }
        }

        public SizeCfg CriticalSizeCfg
        {
            get
            {
                return this.criticalSizeCfg;
            }

            set
            {
                this.criticalSizeCfg = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Leaves both thresholds unset; call SetDefaultValues, or assign the thresholds, before
        /// use.
        /// </summary>
        public NetNameCfg(ServerManager.Lib.Dat.Dats dats, string netName)
            : base(dats, netName)
        {
        }

        public NetNameCfg(NetNameCfg cfg)
            : base(cfg)
        {
            // Builds new SizeCfg instances from the source's thresholds instead of sharing the
            // source's references.
            this.warningSizeCfg = new SizeCfg(cfg.WarningSizeCfg);
            this.criticalSizeCfg = new SizeCfg(cfg.CriticalSizeCfg);
        }
        
        public NetNameCfg(ServerManager.Lib.Dat.Dats dats, BinaryReader br)
            : base(dats, br)
        {
            // Accepts only version 1; a version byte of 0 or above 1 throws before any threshold
            // data is read.
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("NetNameCfg: Invalid version");
            }
            this.SerializeIn(br);
            this.warningSizeCfg = new SizeCfg(br);
            this.criticalSizeCfg = new SizeCfg(br);
        }

        /// <summary>
        /// Takes the network name from the legacy config's AccessPath and builds new threshold
        /// objects from its warning and critical settings.
        /// </summary>
        public NetNameCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Disks.DiskCfg legacyCfg)
            : base(templateCfg.Dats, legacyCfg.AccessPath)
        {
            this.warningSizeCfg = new SizeCfg(legacyCfg.WarningSizeCfg);
            this.criticalSizeCfg = new SizeCfg(legacyCfg.CriticalSizeCfg);
        }

        /// <summary>
        /// Equal only when the base parts match, the other object is a NetNameCfg, and both
        /// threshold objects compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            NetNameCfg value = obj as NetNameCfg;
            if (value == null)
            {
                return false;
            }
            if (!this.warningSizeCfg.Equals(value.WarningSizeCfg))
            {
                return false;
            }
            if (!this.criticalSizeCfg.Equals(value.CriticalSizeCfg))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Hashes only the base part; objects that Equals treats as equal already match in the
            // base.
            return base.GetHashCode();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // Writes the version byte first, then the base data, then the warning and critical
            // thresholds, in that order.
            bw.Write(VERSION_1);
            base.SerializeOut(bw);
            this.warningSizeCfg.SerializeOut(bw);
            this.criticalSizeCfg.SerializeOut(bw);
            // Clears only this object's own new and dirty flags; IsDirty can still be true if the
            // base or a threshold object reports dirty.
            this.isNew = false;
            this.isDirty = false;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            // New threshold objects are assigned through the setters before their fields are set,
            // which also marks this config dirty. The change thresholds start disabled, so by
            // default ValidateConfiguration checks only the minimum-free-space pair.
            this.WarningSizeCfg = new SizeCfg();
            this.CriticalSizeCfg = new SizeCfg();
            this.WarningSizeCfg.MaxEnabled = true;
            this.WarningSizeCfg.MaxThreshold = new decimal(DEFAULT_WARNING_MIN);
            this.WarningSizeCfg.MaxUnits = SizeThresholdUnits.Percent;
            this.WarningSizeCfg.DeltaEnabled = false;
            this.WarningSizeCfg.DeltaThreshold = new decimal(DEFAULT_WARNING_CHANGE_MIN);
            this.WarningSizeCfg.DeltaUnits = SizeThresholdUnits.MB;
            this.CriticalSizeCfg.MaxEnabled = true;
            this.CriticalSizeCfg.MaxThreshold = new decimal(DEFAULT_CRITICAL_MIN);
            this.CriticalSizeCfg.MaxUnits = SizeThresholdUnits.Percent;
            this.CriticalSizeCfg.DeltaEnabled = false;
            this.CriticalSizeCfg.DeltaThreshold = new decimal(DEFAULT_CRITICAL_CHANGE_MIN);
            this.CriticalSizeCfg.DeltaUnits = SizeThresholdUnits.GB;
        }

        public override void ValidateConfiguration()
        {
            // Both branches run only when the rule is enabled on both sides; if either side is
            // disabled there is nothing to compare and no error.
            decimal warningValue;
            decimal critValue;
            // Max threshold validation
            if ((this.warningSizeCfg.MaxEnabled && this.criticalSizeCfg.MaxEnabled))
            {
                // Either is a percentage
                if (this.warningSizeCfg.MaxUnits == SizeThresholdUnits.Percent || this.criticalSizeCfg.MaxUnits == SizeThresholdUnits.Percent)
                {
                    // Both must be percentage
                    if (this.warningSizeCfg.MaxUnits == SizeThresholdUnits.Percent && this.criticalSizeCfg.MaxUnits == SizeThresholdUnits.Percent)
                    {
                        // warning must be greater than the critical
                        if (this.warningSizeCfg.MaxThreshold <= this.criticalSizeCfg.MaxThreshold)
                        {
                            // With the defaults, 20% against 10% passes; 10% against 10% throws,
                            // because equal values are rejected.
                            throw new Exception("Please set the minimum free disk space warning threshold to a value greater than the critical threshold.");
                        }
                    }
                    else
                    {
                        // Mixed units, such as 20% against 5 GB, cannot be compared, so they are
                        // rejected.
                        throw new Exception("When specifying a percentage threshold, both warning and critical thresholds must be set to percentage.");
                    }
                }
                else
                {
                    // warning must be greater than the critical
                    warningValue = this.warningSizeCfg.GetMaxThresholdBytes();
                    // Non-percent thresholds are converted to bytes before comparison, so a
                    // warning in GB can be checked against a critical value in MB.
                    critValue = this.criticalSizeCfg.GetMaxThresholdBytes();
                    if (warningValue <= critValue)
                    {
                        throw new Exception("Please set the minimum free disk space warning threshold to a value greater than the critical threshold.");
                    }
                }
            }
            // Delta threshold validation
            if ((this.warningSizeCfg.DeltaEnabled && this.criticalSizeCfg.DeltaEnabled))
            {
                // Either is a percentage
                if (this.warningSizeCfg.DeltaUnits == SizeThresholdUnits.Percent || this.criticalSizeCfg.DeltaUnits == SizeThresholdUnits.Percent)
                {
                    // Both must be percentage
                    if (this.warningSizeCfg.DeltaUnits == SizeThresholdUnits.Percent && this.criticalSizeCfg.DeltaUnits == SizeThresholdUnits.Percent)
                    {
                        // warning must be less than the critical
                        if (this.warningSizeCfg.DeltaUnits == this.criticalSizeCfg.DeltaUnits && this.warningSizeCfg.DeltaThreshold >= this.criticalSizeCfg.DeltaThreshold)
                        {
                            // For change, the order is reversed: the warning must be strictly
                            // smaller. For example, 5% against 10% passes, and 10% against 10%
                            // throws.
                            throw new Exception("Please set the change in free disk space warning threshold to a value less than the critical threshold.");
                        }
                    }
                    else
                    {
                        throw new Exception("When specifying a percentage threshold, both warning and critical thresholds must be set to percentage.");
                    }
                }
                else
                {
                    // warning must be less than the critical
                    warningValue = this.warningSizeCfg.GetDeltaThresholdBytes();
                    // As with the minimum rule, size units are compared in bytes. With warning at
                    // 100 MB and critical at 10 GB, as in the defaults, this check passes once
                    // both change rules are enabled.
                    critValue = this.criticalSizeCfg.GetDeltaThresholdBytes();
                    if (warningValue >= critValue)
                    {
                        throw new Exception("Please set the change in free disk space warning threshold to a value less than the critical threshold.");
                    }
                }
            }
        }
    }
}
