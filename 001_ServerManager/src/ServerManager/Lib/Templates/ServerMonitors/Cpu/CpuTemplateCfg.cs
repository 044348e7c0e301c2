/*
 * Configures a CPU load monitor template: a maximum load percentage, whether to average across
 * CPUs, and whether to show process detail, on top of the shared server monitor template settings.
 * It can be built from defaults, copied, read from a versioned binary stream, or converted from a
 * legacy CpuCfg. The legacy conversion turns the old schedule period into an error-rate window.
 * The class also acts as the factory for the CPU monitor, its state, its results and its UI
 * controls, and it defines the column layout of the summary table. SerializeOut writes the base
 * part first and then the CPU fields. The BinaryReader constructor reads them back in the same
 * order.
 */
using System;
using System.Collections.Generic;

using System.IO;

using SM.ISM.Lib.Dat;
using SM.ISM.Lib.Monitors9;
using SM.ISM.Lib.Monitors9.Cpu;
using SM.Schedule;

using ServerManager.Lib.Groups;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Templates.ServerMonitors.Cpu
{
    [Serializable]
    public class CpuTemplateCfg : BaseServerMonitorTemplateCfg
    {
        #region Constants
        /// <summary>
        /// The threshold used for new templates; with it, DefaultName yields "CPU Load Exceeds
        /// 75%".
        /// </summary>
        public const int DEFAULT_PERCENT = 75;
        private const byte VERSION_1 = 1;
        /// <summary>
        /// Version 2 added the showProcessDetail flag. SerializeOut always writes this version.
        /// </summary>
        private const byte VERSION_2 = 2;

        #endregion Constants

        #region Constructors and Destructors

        /// <summary>
        /// A new template gets the defaults and is flagged as new and dirty so that it is saved.
        /// </summary>
        public CpuTemplateCfg(TemplateCfg templateCfg) :
            base(templateCfg)
        {
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copies the three CPU fields directly; the base constructor handles everything else.
        /// </summary>
        public CpuTemplateCfg(TemplateCfg templateCfg, CpuTemplateCfg cfg) :
            base(templateCfg, cfg)
        {
            maximumLoadPercentage = cfg.maximumLoadPercentage;
            useAverage = cfg.useAverage;
            showProcessDetail = cfg.showProcessDetail;
        }

        /// <summary>
        /// The base constructor consumes its part of the stream first, so the version byte read
        /// here must directly follow the base fields.
        /// </summary>
        public CpuTemplateCfg(TemplateCfg templateCfg, BinaryReader br) :
            base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_2 ||
                version == 0)
            {
                throw new Exception("CpuCfg: Invalid version");
            }

            maximumLoadPercentage = br.ReadByte();
            useAverage = br.ReadBoolean();

            // Version 1 streams end after useAverage, so showProcessDetail keeps the bool default
            // of false.
            if (version > VERSION_1)
            {
                showProcessDetail = br.ReadBoolean();
            }
        }

        /// <summary>
        /// Converts a legacy CPU configuration, with the base constructor handling the schedule,
        /// group and action mappings. The legacy Period is treated as seconds and becomes an
        /// error-rate window sized to the legacy schedule's unit.
        /// </summary>
        public CpuTemplateCfg(TemplateCfg templateCfg, CpuCfg legacyCfg, ServerManager.Lib.Dat.TemplatesDat templatesDat, ServerManager.Lib.Dat.SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg,
                              Dictionary<uint, ServerManager.Lib.Actions.ActionCfg> triggerActionMappings,
                              Dictionary<uint, ServerManager.Lib.Actions.ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            maximumLoadPercentage = (byte)legacyCfg.Percent;
            useAverage = legacyCfg.AverageCpus;

            //show process detail is never set in the old version so leave it to the default

            ScheduleCfg scheduleCfg = legacyCfg.GetScheduleToConvert();

            if (scheduleCfg != null)
            {
                switch (scheduleCfg.ScheduleType)
                {
                    // Keeps the period in seconds and sets the threshold to the number of checks
                    // that fit in it. For example, a Period of 60 checked every 15 seconds gives a
                    // threshold of 60/15 = 4.
                    case ScheduleType.seconds:
                        ErrorRateCfg.ErrorRateEnabled = true;

                        ErrorRateCfg.ErrorRatePeriodValue = (ushort)legacyCfg.Period;
                        ErrorRateCfg.ErrorRateThresholdValue = (ushort)(legacyCfg.Period / scheduleCfg.EveryXSeconds);
                        ErrorRateCfg.ErrorRateUnits = ErrorRateUnits.Seconds;
                        break;
                    case ScheduleType.minutes:
                        int remainder;
                        // Rounds the seconds up to whole minutes. For example, 90 gives 1
                        // remainder 30, which becomes 2, and the period and threshold are both set
                        // to 2 minutes.
                        int minutes = Math.DivRem(legacyCfg.Period, 60, out remainder); // divide by number of seconds we have in a minute
                        if (remainder != 0)
                        {
                            // round up
                            minutes++;
                        }

                        ErrorRateCfg.ErrorRateEnabled = true;

                        ErrorRateCfg.ErrorRatePeriodValue = ErrorRateCfg.ErrorRateThresholdValue = (ushort)minutes;
                        ErrorRateCfg.ErrorRateUnits = ErrorRateUnits.Minutes;
                        break;
                    case ScheduleType.hourly:
                        int remainderHours;
                        // Rounds up to whole hours. For example, 5400 seconds gives 1 remainder
                        // 1800, which becomes 2 hours for both period and threshold.
                        int hours = Math.DivRem(legacyCfg.Period, 3600, out remainderHours); // divide by number of seconds we have in an hour
                        if (remainderHours != 0)
                        {
                            // round up
                            hours++;
                        }

                        ErrorRateCfg.ErrorRateEnabled = true;

                        ErrorRateCfg.ErrorRatePeriodValue = ErrorRateCfg.ErrorRateThresholdValue = (ushort)hours;
                        ErrorRateCfg.ErrorRateUnits = ErrorRateUnits.Hours;
                        break;
                }
            }

            // A threshold of 0 or 1 replaces the error-rate settings with a new ErrorRateCfg. This
            // covers cases such as a Period of 30 checked every 30 seconds, which yields 1. It
            // also applies when there is no schedule or the schedule type is not one of the three
            // above, if the error-rate threshold from the base is still 1 or less.
            if (ErrorRateCfg.ErrorRateThresholdValue <= 1)
            {
                ErrorRateCfg = new ErrorRateCfg();
            }
        }
        #endregion Constructors and Destructors

        public override string DefaultName
        {
            get 
            {
                // Builds the name from the current threshold, for example "CPU Load Exceeds 90%".
                return string.Format("CPU Load Exceeds {0}%", maximumLoadPercentage);
            }
        }

        /// <summary>
        /// The base defaults are applied first, and the CPU and error-rate values are then written
        /// over them. The CPU properties go through their setters, so they mark the object dirty
        /// only when a value changes.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            MaximumLoadPercentage = DEFAULT_PERCENT;
            UseAverage = true;
            ShowProcessDetail = false;

            // By default the error rate uses a threshold of 10 within a period of 5 minutes.
            errorRateCfg.ErrorRateEnabled = true;
            errorRateCfg.ErrorRatePeriodValue = 5;
            errorRateCfg.ErrorRateThresholdValue = 10;
            errorRateCfg.ErrorRateUnits = ErrorRateUnits.Minutes;

            errorActionsCfg.ActionRulesCfg.SuppressActions = false;
            errorActionsCfg.ActionRulesCfg.Units = ClearFrequencyUnits.Hours;


            onlyFireWhenSiblingsAreOK = true;

            // Default to Every 15 seconds
            Lib.Schedules.ScheduleCfg schedule = templateCfg.Dats.SchedulesDat.GetItem("Every 15 Seconds");
            // If no schedule named "Every 15 Seconds" exists, the schedule set by the base
            // defaults is kept.
            if (schedule != null)
            {
                SchedulesCfg.ScheduleId = schedule.Id;
            }
        }

        #region Properties
        public override TemplateTypes Type
        {
            get { return TemplateTypes.Cpu; }
        }

        public override ITemplateDefinition Definition
        {
            // Returns a new CpuDefinition on each access.
            get { return new CpuDefinition(); }
        }

        /// <summary>
        /// Stored as one byte, so the value is limited to 0–255; no range check is done here.
        /// </summary>
        public byte MaximumLoadPercentage
        {
            get
            {
                return maximumLoadPercentage;
            }

            set
            {
                if (maximumLoadPercentage != value)
                {
                    maximumLoadPercentage = value;
                    isDirty = true;
                }
            }
        }
        private byte maximumLoadPercentage;

        public bool UseAverage
        {
            get
            {
                return useAverage;
            }

            set
            {
                if (useAverage != value)
                {
                    useAverage = value;
                    isDirty = true;
                }
            }
        }
        private bool useAverage;

        public bool ShowProcessDetail
        {
            get
            {
                return showProcessDetail;
            }

            set
            {
                if (showProcessDetail != value)
                {
                    showProcessDetail = value;
                    isDirty = true;
                }
            }
        }
        private bool showProcessDetail;

        #endregion Properties

        #region Overridden Methods

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new CpuTemplateCfgCtrl();
        }
        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.StateDat(hostCfg, templateCfg);
        }
        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.StateDat(hostCfg, templateCfg, version, br);
        }
        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult(br);
        }
        /// <summary>
        /// The detail stream holds the result followed by its detail variables. Averages and maxima
        /// are computed from the result as soon as it has been read, and the detail variables are
        /// then read from the same reader.
        /// </summary>
        public override MonitorResult ReadDetailResult(BinaryReader br)
        {
            ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult result = new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult(br);
            result.CalculateAverageAndMaximum();

            result.SerializeInDetailVariables(br);

            return result;
        }

        /// <summary>
        /// The packet form carries a CpuDetail record immediately after the result.
        /// </summary>
        public override MonitorResult ReadResultFromPacket(BinaryReader br)
        {
            ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult result = new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult(br);

            result.Detail = new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuDetail(br);

            return result;
        }
        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuDocumentViewCtrl();
        }

        public override MonitorResult CreateResult()
        {
            return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult();
        }

        /// <summary>
        /// Writes the base fields, then the version byte, then the three CPU fields, in the order
        /// the BinaryReader constructor expects.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_2);
            bw.Write(maximumLoadPercentage);
            bw.Write(useAverage);
            bw.Write(showProcessDetail);

            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// The CPU template has no settings that need monitor-level validation.
        /// </summary>
        public override void ValidateMonitor()
        {
            //Nothing to check
        }

        /// <summary>
        /// Two objects are equal only if the base parts match and all three CPU fields are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            
            CpuTemplateCfg cfg = obj as CpuTemplateCfg;
            if (cfg == null)
            {
                return false;
            }

            if (maximumLoadPercentage != cfg.maximumLoadPercentage)
            {
                return false;
            }

            if (useAverage != cfg.useAverage)
            {
                return false;
            }

            if (showProcessDetail != cfg.showProcessDetail)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Only the base hash is used, so the CPU fields do not affect it; objects that Equals
            // treats as equal also have equal base parts.
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds an empty ten-column table for CPU summaries. Numeric columns (architecture, clock
        /// speed, cores, average, maximum) are right-aligned and the text columns left-aligned.
        /// </summary>
        public override AsciiTable CreateSummaryHeader()
        {
            AsciiTable table = new AsciiTable();

            table.AddColumn("Status", Alignment.LEFT);
            table.AddColumn("Host", Alignment.LEFT);
            table.AddColumn("Name", Alignment.LEFT);
            table.AddColumn("Architecture", Alignment.RIGHT);
            table.AddColumn("Clock Speed", Alignment.RIGHT);
            table.AddColumn("Cores", Alignment.RIGHT);
            table.AddColumn("Average", Alignment.RIGHT);
            table.AddColumn("Maximum", Alignment.RIGHT);
            table.AddColumn("Message", Alignment.LEFT);
            table.AddColumn("Time", Alignment.LEFT);

            return table;
        }
        #endregion Overridden Methods

   

    }
}
