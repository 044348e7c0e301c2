using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;

namespace ServerManager.Lib.Templates.ServerMonitors.Ping
{
    /// <summary>
    /// Template that pings the host with BufferLength bytes and waits Timeout milliseconds for the reply.
    /// </summary>
    [Serializable]
    public class PingTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        uint timeout;
        ushort bufferLength;

        public PingTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public PingTemplateCfg(TemplateCfg templateCfg, PingTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            timeout = cfg.timeout;
            bufferLength = cfg.bufferLength;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public PingTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("PingTemplateCfg: Invalid version");

            timeout = br.ReadUInt32();
            bufferLength = br.ReadUInt16();
        }

        /// <summary>
        /// The older ping monitor kept its timeout; the buffer size is the default.
        /// </summary>
        public PingTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.Ping.PingCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            timeout = (uint)legacyCfg.Timeout;
            bufferLength = 32;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            timeout = 1000;
            bufferLength = 32;

            Schedules.ScheduleCfg schedule = templateCfg.Dats.SchedulesDat.GetItem(Schedules.ScheduleCfg.DEFAULT_EVERY_MINUTE_NAME);
            if (schedule != null) SchedulesCfg.ScheduleId = schedule.Id;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Ping; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new PingDefinition(); }
        }

        /// <summary>
        /// Milliseconds to wait for the reply.
        /// </summary>
        public uint Timeout
        {
            get { return timeout; }
            set { if (timeout != value) { timeout = value; isDirty = true; } }
        }

        /// <summary>
        /// Bytes of data sent with the echo request.
        /// </summary>
        public ushort BufferLength
        {
            get { return bufferLength; }
            set { if (bufferLength != value) { bufferLength = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new PingTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new PingMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat(hostCfg, templateCfg, version, br);
        }

        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new PingResult(br);
        }

        public override MonitorResult CreateResult()
        {
            return new PingResult();
        }

        public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new PingDocumentViewCtrl();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(timeout);
            bw.Write(bufferLength);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (timeout == 0)
                throw new Exception("Please specify a timeout.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            PingTemplateCfg cfg = obj as PingTemplateCfg;
            return cfg != null
                && timeout == cfg.timeout
                && bufferLength == cfg.bufferLength;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
