/*
 * Holds the settings for a monitor that watches one process, found by its executable path, for CPU
 * load, memory, thread count and handle count, each with its own on/off flag and limit. An
 * instance is built in one of three ways: fresh with defaults, copied from another instance, or
 * read from a binary stream that SerializeOut wrote in the same field order. Property setters
 * check values and set isDirty, and ValidateMonitor checks rules that span several fields before
 * the monitor is used. The factory overrides build the monitor, state, result and controls for
 * this template type, and each gets the owning templateCfg.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Properties;


namespace ServerManager.Lib.Templates.ServerMonitors.ProcessResources
{
    /// <summary>
    /// Extends the base server monitor template with the four resource limits. The base class
    /// handles error rate, actions, schedules and the shared isNew/isDirty flags.
    /// </summary>
    [Serializable]
    public class ProcessResourcesTemplateCfg : BaseServerMonitorTemplateCfg
    {
        public const int DEFAULT_CPU_PERCENT = 75;
        /// <summary>
        /// Paired with GB units in SetDefaultValues, so the default memory limit is 1 GB.
        /// </summary>
        public const int DEFAULT_MEMORY = 1;
        public const int DEFAULT_THREADS = 100;
        public const int DEFAULT_HANDLES = 1000;

        /// <summary>
        /// Written as the first byte after the base data. The reading constructor accepts only this
        /// value.
        /// </summary>
        private const byte VERSION_1 = 1;


        private string fileName;
        private bool monitorCpuLoad;
        /// <summary>
        /// Kept between 1 and 99 by the MaxCpuLoad setter.
        /// </summary>
        private byte maxCpuLoad;
        private bool monitorMemory;
        /// <summary>
        /// Its meaning depends on maxMemoryUnits. With Percent, ValidateMonitor limits it to 1
        /// through 99.
        /// </summary>
        private ulong maxMemory;
        private SizeThresholdUnits maxMemoryUnits;
        private bool monitorThreadCount;
        private uint maxThreadCount;
        private bool monitorHandleCount;
        private uint maxHandleCount;


        /// <summary>
        /// Builds a new template. The setters called by SetDefaultValues may already set isDirty,
        /// but the flags are set here explicitly so a new template is always marked new and
        /// unsaved.
        /// </summary>
        public ProcessResourcesTemplateCfg( TemplateCfg templateCfg) : base(templateCfg)
        {
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }


        /// <summary>
        /// Copies the fields directly instead of going through the setters, so no range checks run
        /// and isDirty is not changed by this step.
        /// </summary>
        public ProcessResourcesTemplateCfg( TemplateCfg templateCfg, ProcessResourcesTemplateCfg cfg) : base(templateCfg, cfg)
        {
            fileName = cfg.fileName;
            monitorCpuLoad = cfg.monitorCpuLoad;
            maxCpuLoad = cfg.maxCpuLoad;
            monitorMemory = cfg.monitorMemory;
            maxMemory = cfg.maxMemory;
            maxMemoryUnits = cfg.maxMemoryUnits;
            monitorThreadCount = cfg.monitorThreadCount;
            maxThreadCount = cfg.maxThreadCount;
            monitorHandleCount = cfg.monitorHandleCount;
            maxHandleCount = cfg.maxHandleCount;
        }


        /// <summary>
        /// The base constructor reads its own part of the stream first. This constructor then reads
        /// the version and the fields in exactly the order SerializeOut writes them. The values go
        /// straight into the fields, so a stored zero limit is accepted here even though the
        /// setters would reject it.
        /// </summary>
        public ProcessResourcesTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
        {
			byte version = br.ReadByte();
            // Only version 1 is accepted. For example, a stream with version 0 or version 2 throws
            // before any field is read.
            if ((version > VERSION_1) || (version == 0))
            {
                throw new Exception("ProcessResourcesCfg: Invalid version");
            }

            fileName = br.ReadString();
            monitorCpuLoad = br.ReadBoolean();
            maxCpuLoad = br.ReadByte();
            monitorMemory = br.ReadBoolean();
            maxMemory = br.ReadUInt64();
            // The byte is cast to the enum without checking that it names a defined unit.
            maxMemoryUnits = (SizeThresholdUnits)br.ReadByte();
            monitorThreadCount = br.ReadBoolean();
            maxThreadCount = br.ReadUInt32();
            monitorHandleCount = br.ReadBoolean();
            maxHandleCount = br.ReadUInt32();
        }


        /// <summary>
        /// Most values go through the property setters. On a fresh object the fields start at zero
        /// or false, so each differing value is checked. For example, 75 differs from 0 and passes
        /// the 1 to 99 CPU check. fileName and maxMemoryUnits are assigned directly.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            fileName = string.Empty;
            MonitorCpuLoad = true;
            MaxCpuLoad = DEFAULT_CPU_PERCENT;
            MonitorMemory = true;
            MaxMemory = DEFAULT_MEMORY;
            maxMemoryUnits = SizeThresholdUnits.GB;
            MonitorThreadCount = false;
            MaxThreadCount = DEFAULT_THREADS;
            MonitorHandleCount = false;
            MaxHandleCount = DEFAULT_HANDLES;

            // To reduce the number of false positive alerts received from brief and normal
            // load spikes, we set the default error rate to trigger when it occurs 3 times within 5 minutes.
            this.errorRateCfg.ErrorRateEnabled = true;
            this.errorRateCfg.ErrorRatePeriodValue = 5;
            this.errorRateCfg.ErrorRateThresholdValue = 3;
            this.errorRateCfg.ErrorRateUnits = ErrorRateUnits.Minutes;

            // By default this template always has an alert action to help the
            // admin notice the server load problem, so set the auto suppress default settings.
            this.errorActionsCfg.ActionRulesCfg.SuppressActions = true;
            this.errorActionsCfg.ActionRulesCfg.AutoClear = true;
            this.errorActionsCfg.ActionRulesCfg.Units = ClearFrequencyUnits.Hours;
            this.errorActionsCfg.ActionRulesCfg.Frequency = 1;

            // We want Process Resource monitors to avoid taking a performance hit
            // from checking the process resources when they do not need checked.
            this.onlyFireWhenSiblingsAreOK = true;

            // Set default Schedule
            ScheduleCfg cfg = this.templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (cfg != null)
            {
                this.SchedulesCfg.ScheduleId = cfg.Id;
            }
        }


        public override TemplateTypes Type
        {
            get { return TemplateTypes.ProcessResources; }
        }


        public override ITemplateDefinition Definition
        {
            get
            {
                return new ProcessResourcesDefinition();
            }
        }


        /// <summary>
        /// No check is made here. An empty path is rejected later by ValidateMonitor.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set
            {
                if (fileName != value)
                {
                    fileName = value;
                    isDirty = true;
                }
            }
        }


        public bool MonitorCpuLoad
        {
            get { return monitorCpuLoad; }
            set
            {
                if (monitorCpuLoad != value)
                {
                    monitorCpuLoad = value;
                    isDirty = true;
                }
            }
        }


        /// <summary>
        /// The range check runs only when the value changes. For example, 0 or 100 throws, while 99
        /// is stored and marks the template dirty.
        /// </summary>
        public byte MaxCpuLoad
        {
            get { return maxCpuLoad; }
            set
            {
                if (maxCpuLoad != value)
                {
                    if ((value == 0) || (value >= 100))
                    {
                        throw new Exception(Resources.STR_PERCENT_ERROR);
                    }

                    maxCpuLoad = value;
                    isDirty = true;
                }
            }
        }


        public bool MonitorMemory
        {
            get { return monitorMemory; }
            set
            {
                if (monitorMemory != value)
                {
                    monitorMemory = value;
                    isDirty = true;
                }
            }
        }


        /// <summary>
        /// Only zero is rejected here, because the upper limit depends on the units. That limit is
        /// checked in ValidateMonitor once the units are known.
        /// </summary>
        public ulong MaxMemory
        {
            get { return maxMemory; }
            set
            {
                if (maxMemory != value)
                {
                    if (value == 0)
                    {
                        throw new Exception(Resources.STR_UINT_1_FFFF_ERROR);
                    }

                    maxMemory = value;
                    isDirty = true;
                }
            }
        }


        public SizeThresholdUnits MaxMemoryUnits
        {
            get { return maxMemoryUnits; }
            set
            {
                if (maxMemoryUnits != value)
                {
                    maxMemoryUnits = value;
                    isDirty = true;
                }
            }
        }


        public bool MonitorThreadCount
        {
            get { return monitorThreadCount; }
            set
            {
                if (monitorThreadCount != value)
                {
                    monitorThreadCount = value;
                    isDirty = true;
                }
            }
        }


        /// <summary>
        /// Like MaxMemory, only zero is rejected. Any positive uint is stored.
        /// </summary>
        public uint MaxThreadCount
        {
            get { return maxThreadCount; }
            set
            {
                if (maxThreadCount != value)
                {
                    if (value == 0)
                    {
                        throw new Exception(Resources.STR_UINT_1_FFFF_ERROR);
                    }

                    maxThreadCount = value;
                    isDirty = true;
                }
            }
        }


        public bool MonitorHandleCount
        {
            get { return monitorHandleCount; }
            set
            {
                if (monitorHandleCount != value)
                {
                    monitorHandleCount = value;
                    isDirty = true;
                }
            }
        }


        /// <summary>
        /// Same rule as MaxThreadCount: zero throws and any other changed value is stored.
        /// </summary>
        public uint MaxHandleCount
        {
            get { return maxHandleCount; }
            set
            {
                if (maxHandleCount != value)
                {
                    if (value == 0)
                    {
                        throw new Exception(Resources.STR_UINT_1_FFFF_ERROR);
                    }

                    maxHandleCount = value;
                    isDirty = true;
                }
            }
        }


        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new ProcessResourcesTemplateCfgCtrl();
        }


        /// <summary>
        /// Builds a fresh monitor state for the given host, tied to the owning template rather than
        /// to this settings object.
        /// </summary>
        public override BaseMonitorStateDat GetState( HostCfg hostCfg)
        {
            return new StateDat( hostCfg, templateCfg);
        }


        /// <summary>
        /// Rebuilds a saved state. The caller supplies the stored version and a reader positioned
        /// at that state's data.
        /// </summary>
        public override BaseMonitorStateDat GetState( HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat( hostCfg, templateCfg, version, br);
       }


        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new ProcessResourcesResult(br);
        }


        /// <summary>
        /// The monitor gets the owning templateCfg, so it reads these settings through the template
        /// rather than from this instance directly.
        /// </summary>
        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new ProcessResourcesMonitor(hostCfg, templateCfg, startDateTime, observer);
        }


        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new ProcessResourcesDocumentViewCtrl();
        }


        public override MonitorResult CreateResult()
        {
            return new ProcessResourcesResult();
        }

        
        /// <summary>
        /// Checks run in order and the first failure throws, so a template with an empty path
        /// reports only the path error, even if no resource is selected.
        /// </summary>
        public override void ValidateMonitor()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exception("Please type the executable path of the process to monitor.  For example: c:\\yourprocess.exe");
            }

            if ((!monitorCpuLoad) && (!monitorMemory) && (!monitorThreadCount) && (!monitorHandleCount))
            {
                throw new Exception("Please select at least one type of resource to monitor.  For example: Memory size.");
            }

            // This allows % to be set, when we do not know the total memory here.
            // Memory usage may not be set to 100%, because
            // the process would definitely eat up all of the memory.
            if ((monitorMemory) && (maxMemoryUnits == SizeThresholdUnits.Percent))
            {
                if ((maxMemory == 0) || (maxMemory >= 100))
                {
                    throw new Exception("Please set the maximum memory threshold to a value between 1 and 99.");
                }
            }
        }


        /// <summary>
        /// The write order must match the reading constructor field for field: base data, the
        /// version byte, the path, then each flag followed by its limit. Changing one side without
        /// the other would misread every later field.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut( bw);

			bw.Write(VERSION_1);
            // Read back with ReadString in the reading constructor.
            bw.WriteString(fileName);
            bw.Write(monitorCpuLoad);
            bw.Write(maxCpuLoad);
            bw.Write(monitorMemory);
            bw.Write(maxMemory);
            bw.Write((byte)maxMemoryUnits);
            bw.Write(monitorThreadCount);
            bw.Write(maxThreadCount);
            bw.Write(monitorHandleCount);
            bw.Write(maxHandleCount);

            // After a write the template counts as saved, so isNew and isDirty are both cleared.
            isNew = false;
            isDirty = false;
        }


        /// <summary>
        /// The base comparison runs first, so base settings must match before the fields here are
        /// compared. An object of another type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            ProcessResourcesTemplateCfg cfg = obj as ProcessResourcesTemplateCfg;
            if (cfg == null)
            {
                return false;
            }
            // Case-sensitive comparison of the paths. Two null paths count as equal.
            if (string.Compare(fileName, cfg.fileName) != 0) { return false; }
            if (monitorCpuLoad != cfg.monitorCpuLoad) { return false; }
            if (maxCpuLoad != cfg.maxCpuLoad) { return false; }
            if (monitorMemory != cfg.monitorMemory) { return false; }
            if (maxMemory != cfg.maxMemory) { return false; }
            if (maxMemoryUnits != cfg.maxMemoryUnits) { return false; }
            if (monitorThreadCount != cfg.monitorThreadCount) { return false; }
            if (maxThreadCount != cfg.maxThreadCount) { return false; }
            if (monitorHandleCount != cfg.monitorHandleCount) { return false; }
            if (maxHandleCount != cfg.maxHandleCount) { return false; }
            
            return true;
        }

        /// <summary>
        /// Only the base hash is used, so templates that differ only in the fields here share a
        /// hash code. Objects that are equal here also pass the base Equals check.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
