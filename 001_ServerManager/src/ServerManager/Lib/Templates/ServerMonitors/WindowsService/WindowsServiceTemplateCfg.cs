/*
 * Holds the service name, service key and start/stop option for a template that checks a Windows
 * service, on top of the shared server-monitor settings. A new template gets defaults and is
 * flagged new and dirty. The copy, stream and legacy constructors fill the fields from their
 * source. SerializeOut appends a version byte, the two strings and the option byte after the base
 * data, then clears the new and dirty flags; the stream constructor reads these back in the same
 * order.
 */
namespace ServerManager.Lib.Templates.ServerMonitors.WindowsService
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using SM.ISM.Lib.Monitors9.WindowsService;

    using ServerManager.Lib.Actions;
    using ServerManager.Lib.Dat;
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.Monitors;
    using ServerManager.Lib.Monitors.ServerMonitors.WindowsService;

    [Serializable]
    public class WindowsServiceTemplateCfg : BaseServerMonitorTemplateCfg
    {
        const Byte VERSION_1 = 1;

        string serviceName;

        string serviceKey;

        WindowsServiceOptions options;

        public WindowsServiceTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
        {
            // SetDefaultValues also creates the ErrorRateCfg that the one-argument base
            // constructor leaves unset; the flags are set afterwards so a template that has never
            // been written counts as new and unsaved.
            this.SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public WindowsServiceTemplateCfg(TemplateCfg templateCfg, WindowsServiceTemplateCfg cfg) : base(templateCfg, cfg)
        {
            this.serviceName = cfg.ServiceName;
            this.serviceKey = cfg.ServiceKey;
            this.options = cfg.Options;
        }

        public WindowsServiceTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
        {
            Byte Version = br.ReadByte();

            // Only version 1 is accepted: 0 and newer values throw before any service fields are
            // read.
            if (Version > VERSION_1 || 0 == Version)
            {
                throw new System.Exception("WindowsServiceCfg: Invalid version");
            }

            this.serviceName = br.ReadString();
            this.serviceKey = br.ReadString();
            // The option is stored as one byte, so only enum values within 0 to 255 survive the
            // round trip unchanged.
            this.options = (WindowsServiceOptions)br.ReadByte();
        }

        public WindowsServiceTemplateCfg(TemplateCfg templateCfg, WindowsServiceCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings) : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            this.serviceName = legacyCfg.ServiceName;
            this.serviceKey = legacyCfg.ServiceKey;
            // Start wins when both legacy flags are set: Start gives START_AND_FIRE, Stop alone
            // gives STOP_AND_FIRE, and neither gives FIRE_STOPPED.
            if (legacyCfg.Start)
            {
                this.options = WindowsServiceOptions.START_AND_FIRE;
            }
            else
            {
                if (legacyCfg.Stop)
                {
                    this.options = WindowsServiceOptions.STOP_AND_FIRE;
                }
                else
                {
                    this.options = WindowsServiceOptions.FIRE_STOPPED;
                }
            }
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            // Assigning through the properties marks the config dirty whenever a value actually
            // changes.
            this.ServiceName = string.Empty;
            this.ServiceKey = string.Empty;
            this.Options = WindowsServiceOptions.START_AND_FIRE;
        }

        public override TemplateTypes Type => TemplateTypes.WindowsService;

        public override ITemplateDefinition Definition => new WindowsServiceDefinition();

        public override bool SupportsReportExecution => true;

        public string ServiceName
        {
            get
            {
                return this.serviceName;
            }
            set
            {
                if (this.serviceName != value)
                {
                    this.serviceName = value;
                    this.isDirty = true;
                }
            }
        }
        
        public string ServiceKey
        {
            get
            {
                return this.serviceKey;
            }
            set
            {
                if (this.serviceKey != value)
                {
                    this.serviceKey = value;
                    this.isDirty = true;
                }
            }
        }
        
        public WindowsServiceOptions Options
        {
            get
            {
                return this.options;
            }
            set
            {
                if (this.options != value)
                {
                    this.options = value;
                    this.isDirty = true;
                }
            }
        }

        public bool IsRunningToPreventFailure
        {
            get
            {
                // True for FIRE_STOPPED and START_AND_FIRE, false for STOP_AND_FIRE and any other
                // option.
                return (this.options == WindowsServiceOptions.FIRE_STOPPED || this.options == WindowsServiceOptions.START_AND_FIRE);
            }
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new RealTimeScanTemplateCfgCtrl();
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new WindowsServiceTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, System.DateTime startDateTime, IMonitorObserver observer)
        {
            return new WindowsServiceMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Version
            bw.Write(VERSION_1);

            // BinaryWriter writes each string with a length prefix and throws on null, so both
            // names must be set; SetDefaultValues sets them to empty strings.
            bw.Write(this.serviceName);
            bw.Write(this.serviceKey);
            bw.Write((byte)this.options);

            // Writing counts as saving, so the new and dirty flags are cleared only after every
            // field has been written.
            this.isNew = false;
            this.isDirty = false;
        }

        public override void ValidateMonitor()
        {
            // Null and empty service names both fail, with a message asking the user to pick a
            // service.
            if (string.IsNullOrEmpty(this.serviceName))
            {
                throw new Exception("Please select the service to monitor.");
            }
        }

        public override bool Equals(object obj)
        {
            // base.Equals already compares the shared and error-rate settings, so only the service
            // fields remain to check.
            if (!base.Equals(obj))
            {
                return false;
            }

            var swavcfg = obj as WindowsServiceTemplateCfg;
            if (null == swavcfg)
            {
                return false;
            }

            // The string comparison is ordinal and by value, so names that differ only in case
            // count as different.
            if (this.serviceName != swavcfg.serviceName)
            {
                return false;
            }

            if (this.serviceKey != swavcfg.serviceKey)
            {
                return false;
            }

            if (this.options != swavcfg.options)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Uses the inherited hash only, so templates that differ just in service fields share
            // a hash code.
            return base.GetHashCode();
        }
    }
}
