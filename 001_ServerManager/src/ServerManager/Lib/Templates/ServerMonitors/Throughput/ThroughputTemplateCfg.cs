using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Throughput;

namespace ServerManager.Lib.Templates.ServerMonitors.Throughput
{
    /// <summary>
    /// Template that measures the download and upload rate to the host and alerts when either falls below its minimum.
    /// </summary>
    [Serializable]
    public class ThroughputTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        ulong minimumDownloadBitsPerSecond;
        ulong minimumUploadBitsPerSecond;

        public ThroughputTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public ThroughputTemplateCfg(TemplateCfg templateCfg, ThroughputTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            minimumDownloadBitsPerSecond = cfg.minimumDownloadBitsPerSecond;
            minimumUploadBitsPerSecond = cfg.minimumUploadBitsPerSecond;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public ThroughputTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("ThroughputTemplateCfg: Invalid version");

            minimumDownloadBitsPerSecond = br.ReadUInt64();
            minimumUploadBitsPerSecond = br.ReadUInt64();
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            minimumDownloadBitsPerSecond = 1000000;
            minimumUploadBitsPerSecond = 1000000;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Throughput; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new ThroughputDefinition(); }
        }

        /// <summary>
        /// The download rate, in bits per second, below which the host is reported.
        /// </summary>
        public ulong MinimumDownloadBitsPerSecond
        {
            get { return minimumDownloadBitsPerSecond; }
            set { if (minimumDownloadBitsPerSecond != value) { minimumDownloadBitsPerSecond = value; isDirty = true; } }
        }

        /// <summary>
        /// The upload rate, in bits per second, below which the host is reported.
        /// </summary>
        public ulong MinimumUploadBitsPerSecond
        {
            get { return minimumUploadBitsPerSecond; }
            set { if (minimumUploadBitsPerSecond != value) { minimumUploadBitsPerSecond = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new ThroughputTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new ThroughputMonitor(hostCfg, templateCfg, startDateTime, observer);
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
            return new ThroughputResult(br);
        }

        public override MonitorResult CreateResult()
        {
            return new ThroughputResult();
        }

        public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new ThroughputDocumentViewCtrl();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(minimumDownloadBitsPerSecond);
            bw.Write(minimumUploadBitsPerSecond);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (minimumDownloadBitsPerSecond == 0 || minimumUploadBitsPerSecond == 0)
                throw new Exception("The minimum rates must be above zero.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            ThroughputTemplateCfg cfg = obj as ThroughputTemplateCfg;
            return cfg != null
                && minimumDownloadBitsPerSecond == cfg.minimumDownloadBitsPerSecond
                && minimumUploadBitsPerSecond == cfg.minimumUploadBitsPerSecond;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the Throughput Monitor type; Type must match ThroughputTemplateCfg.Type.
    /// </summary>
    public class ThroughputDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Throughput Monitor"; }
        }

        public string Description
        {
            get { return "Verify the download and upload rates to a server stay above a minimum."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Throughput; }
        }
    }
}
