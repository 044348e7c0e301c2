/*
 * Adds an error-rate setting to server monitor templates, and defines how they serialize,
 * validate, compare and create per-host state and editors. The base class handles the shared
 * template fields first. Each constructor then builds the ErrorRateCfg from another config, a
 * binary stream or a legacy monitor config; the one-argument constructor leaves it for
 * SetDefaultValues. The binary layout is the base data, a version byte, then the error-rate data,
 * and the stream constructor must read in the order SerializeOut writes. Subclasses supply their
 * Monitor tab editor through CreateServerMonitorTemplateCfgCtrl.
 */
namespace ServerManager.Lib.Templates.ServerMonitors
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using SM.ISM.Lib.Monitors9;

    using ServerManager.Lib.Actions;
    using ServerManager.Lib.Dat;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.Monitors;
    using ServerManager.Lib.Monitors.ServerMonitors;
    using ServerManager.Lib.Schedules;

    [Serializable]
    public abstract class BaseServerMonitorTemplateCfg : BaseTemplateTypeCfg
    {
        /// <summary>
        /// Null after the one-argument constructor until SetDefaultValues assigns it, yet IsDirty,
        /// SerializeOut, ValidateSchedule and Equals all dereference it.
        /// </summary>
        protected ErrorRateCfg errorRateCfg;

        const Byte VERSION_1 = 1;

        public abstract BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl();

        protected BaseServerMonitorTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
        {
            // nothing to do
        }

        protected BaseServerMonitorTemplateCfg(TemplateCfg templateCfg, BaseServerMonitorTemplateCfg cfg) : base(templateCfg, cfg)
        {
            // Gives the copy its own ErrorRateCfg instance built from the source's settings rather
            // than the source's reference.
            this.errorRateCfg = new ErrorRateCfg(cfg.ErrorRateCfg);
        }

        protected BaseServerMonitorTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
        {
            Byte Version = br.ReadByte();
            // Accepts exactly 1: both 0 and anything above 1 throw, so a block with an unknown
            // layout is rejected before its error-rate data is read.
            if (Version > VERSION_1 || 0 == Version)
            {
                throw new System.Exception("BaseServerMonitorCfg: Invalid version");
            }

            this.errorRateCfg = new ErrorRateCfg(br);
        }

        protected BaseServerMonitorTemplateCfg(TemplateCfg templateCfg, BaseMonitorCfg9 legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings) : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            this.errorRateCfg = new ErrorRateCfg(legacyCfg);
        }
        
        public override bool IsDirty
        {
            get
            {
                // Dirty when either the shared template fields or the error-rate settings changed;
                // edits made inside the current ErrorRateCfg show up here even though they never
                // pass through the setter.
                if (base.IsDirty)
                {
                    return true;
                }

                if (this.errorRateCfg.IsDirty)
                {
                    return true;
                }

                return false;
            }
        }
        
        public ErrorRateCfg ErrorRateCfg
        {
            get
            {
                return this.errorRateCfg;
            }
            set
            {
                // Only a value that compares unequal to the current one marks the config dirty.
                if (this.errorRateCfg != value)
                {
                    this.errorRateCfg = value;
                    this.isDirty = true;
                }
            }
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new ServerMonitorStateDat(hostCfg, this.templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new ServerMonitorStateDat(hostCfg, this.templateCfg, version, br);
        }

        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new ServerMonitorDocumentViewCtrl();
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            // Goes through the property, so replacing the settings with fresh defaults marks the
            // config dirty.
            this.ErrorRateCfg = new ErrorRateCfg();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Version
            bw.Write(VERSION_1);

            // Must stay after the version byte, because the stream constructor reads the
            // error-rate data only after checking that byte.
            this.errorRateCfg.SerializeOut(bw);
        }
        
        public override void ValidateSchedule()
        {
            base.ValidateSchedule();

            // if we have an error rate check, make sure the schedule is aggressive enough to check prior to resetting
            if (this.errorRateCfg.ErrorRateEnabled)
            {
                var scfg = this.Dats.SchedulesDat.GetItem(this.schedulesCfg.ScheduleId);
                // A schedule id that finds no schedule skips the check instead of failing.
                if (null != scfg)
                {
                    TimeSpan checkTimeSpan = TimeSpan.Zero;
                    switch (scfg.Type)
                    {
                        case ScheduleTypes.Fixed:
                            {
                                checkTimeSpan = scfg.FixedCfg.Interval;
                            }
                            break;

                        case ScheduleTypes.Range:
                            {
                                checkTimeSpan = scfg.RangeCfg.Interval;
                            }
                            break;

                        default:
                            // Schedule types other than Fixed and Range throw whenever the error
                            // rate is enabled.
                            throw new NotImplementedException();
                    }

                    // Worked case: a Fixed schedule with a 5-minute interval and a threshold value
                    // of 3 gives 15 minutes, so the error-rate TimeSpan must exceed 15 minutes;
                    // exactly 15 minutes throws.
                    TimeSpan maxDownTimeSpan = new TimeSpan((checkTimeSpan.Ticks * this.errorRateCfg.ErrorRateThresholdValue));
                    if (this.errorRateCfg.TimeSpan <= maxDownTimeSpan)
                    {
                        throw new System.Exception(Properties.Resources.STR_INVALID_FAILURE_RATE);
                    }
                }
            }
        }

        /// <summary>
        /// Same reference returns early. Otherwise the base fields must match before the type check
        /// and the error-actions and error-rate comparisons.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!base.Equals(obj))
            {
                return false;
            }

            // Passing base.Equals does not prove obj is a server monitor template, so the type is
            // checked before its settings are read.
            var sscfg = obj as BaseServerMonitorTemplateCfg;
            if (null == sscfg)
            {
                return false;
            }

            if (!this.ErrorActionsCfg.Equals(sscfg.ErrorActionsCfg))
            {
                return false;
            }

            // ErrorRateCfg has no Equals of its own, so its settings are compared here.
            if (this.errorRateCfg.ErrorRateEnabled != sscfg.ErrorRateCfg.ErrorRateEnabled
                || this.errorRateCfg.ErrorRateUnits != sscfg.ErrorRateCfg.ErrorRateUnits
                || this.errorRateCfg.ErrorRatePeriodValue != sscfg.ErrorRateCfg.ErrorRatePeriodValue
                || this.errorRateCfg.ErrorRateThresholdValue != sscfg.ErrorRateCfg.ErrorRateThresholdValue)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Hashes only the inherited fields, so templates that differ only in error-rate or
            // action settings share a hash code.
            return base.GetHashCode();
        }
    }
}
