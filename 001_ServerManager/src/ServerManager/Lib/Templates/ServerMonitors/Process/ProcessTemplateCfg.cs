using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Process;

namespace ServerManager.Lib.Templates.ServerMonitors.Process
{
    /// <summary>
    /// Template that watches one executable, by scanning or through process events, and alerts when it stops or runs, or starts or stops it.
    /// </summary>
    [Serializable]
    public class ProcessTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        string fileName;
        ProcessOptions options;

        public ProcessTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public ProcessTemplateCfg(TemplateCfg templateCfg, ProcessTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            fileName = cfg.fileName;
            options = cfg.options;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public ProcessTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("ProcessTemplateCfg: Invalid version");

            fileName = br.ReadString();
            options = (ProcessOptions)br.ReadByte();
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            fileName = String.Empty;
            options = ProcessOptions.START_AND_FIRE;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Process; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new ProcessDefinition(); }
        }

        /// <summary>
        /// The executable watched, e.g. notepad.exe.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { if (fileName != value) { fileName = value; isDirty = true; } }
        }

        public ProcessOptions Options
        {
            get { return options; }
            set { if (options != value) { options = value; isDirty = true; } }
        }

        /// <summary>
        /// True for FIRE_STOPPED and START_AND_FIRE, the options that expect the process to run.
        /// </summary>
        public bool IsRunningToPreventFailure
        {
            get { return options == ProcessOptions.FIRE_STOPPED || options == ProcessOptions.START_AND_FIRE; }
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new RealTimeScanTemplateCfgCtrl();
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new ProcessTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new ProcessMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(fileName);
            bw.Write((byte)options);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (String.IsNullOrEmpty(fileName))
                throw new Exception("Please specify the process to monitor.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            ProcessTemplateCfg cfg = obj as ProcessTemplateCfg;
            return cfg != null
                && fileName == cfg.fileName
                && options == cfg.options;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the Process Monitor type; Type must match ProcessTemplateCfg.Type.
    /// </summary>
    public class ProcessDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Process Monitor"; }
        }

        public string Description
        {
            get { return "Verify a process is either running or stopped."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Process; }
        }
    }
}
