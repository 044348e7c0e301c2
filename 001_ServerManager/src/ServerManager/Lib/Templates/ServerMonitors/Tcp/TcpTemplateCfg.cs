using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Tcp;

namespace ServerManager.Lib.Templates.ServerMonitors.Tcp
{
    /// <summary>
    /// Template that connects to Port of the host within Timeout milliseconds and, when Read is set, reads what the server sends.
    /// </summary>
    [Serializable]
    public class TcpTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        ushort port;
        uint timeout;
        bool read;

        public TcpTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public TcpTemplateCfg(TemplateCfg templateCfg, TcpTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            port = cfg.port;
            timeout = cfg.timeout;
            read = cfg.read;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public TcpTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("TcpTemplateCfg: Invalid version");

            port = br.ReadUInt16();
            timeout = br.ReadUInt32();
            read = br.ReadBoolean();
        }

        /// <summary>
        /// The older TCP monitor kept its port.
        /// </summary>
        public TcpTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.Tcp.TcpCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            port = legacyCfg.Port;
            timeout = 5000;
            read = false;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            port = 80;
            timeout = 5000;
            read = false;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Tcp; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new TcpDefinition(); }
        }

        public ushort Port
        {
            get { return port; }
            set { if (port != value) { port = value; isDirty = true; } }
        }

        /// <summary>
        /// Milliseconds the connection and the read may take.
        /// </summary>
        public uint Timeout
        {
            get { return timeout; }
            set { if (timeout != value) { timeout = value; isDirty = true; } }
        }

        public bool Read
        {
            get { return read; }
            set { if (read != value) { read = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new TcpTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new TcpMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(port);
            bw.Write(timeout);
            bw.Write(read);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (port == 0)
                throw new Exception("Please specify a port.");
            if (timeout == 0)
                throw new Exception("Please specify a timeout.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            TcpTemplateCfg cfg = obj as TcpTemplateCfg;
            return cfg != null
                && port == cfg.port
                && timeout == cfg.timeout
                && read == cfg.read;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the TCP Port Monitor type; Type must match TcpTemplateCfg.Type.
    /// </summary>
    public class TcpDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "TCP Port Monitor"; }
        }

        public string Description
        {
            get { return "Verify a server accepts connections on a TCP port."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Tcp; }
        }
    }
}
