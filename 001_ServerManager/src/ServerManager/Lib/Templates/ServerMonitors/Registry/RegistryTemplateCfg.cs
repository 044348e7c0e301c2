namespace ServerManager.Lib.Templates.ServerMonitors.Registry
{
    using System;
    using System.IO;

    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.Monitors;
    using ServerManager.Lib.Monitors.ServerMonitors.Registry;
    using ServerManager.Lib.Registry;

    /// <summary>
    /// Template that reads one registry value of a key and, when Trigger is on, alerts when the
    /// value compares to the stored Value by Operand. Key, Operand, the flags and Value are stored
    /// after the shared server monitor block; Attribute is the attribute of Value.
    /// </summary>
    [Serializable]
    public class RegistryTemplateCfg : BaseServerMonitorTemplateCfg
    {
        const Byte VERSION_1 = 1;

        string key;

        string operand;

        bool trigger;

        bool matchCase;

        bool useRegEx;

        RegistryAttributeValue value;

        public RegistryTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
        {
            this.SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public RegistryTemplateCfg(TemplateCfg templateCfg, RegistryTemplateCfg cfg) : base(templateCfg, cfg)
        {
            this.key = cfg.key;
            this.operand = cfg.operand;
            this.trigger = cfg.trigger;
            this.matchCase = cfg.matchCase;
            this.useRegEx = cfg.useRegEx;
            this.value = cfg.value == null ? null : new RegistryAttributeValue(cfg.value);
        }

        /// <summary>
        /// Layout after the base block: version, key, operand, trigger, match case, regex, then
        /// whether a value follows and the value.
        /// </summary>
        public RegistryTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
        {
            Byte version = br.ReadByte();

            if (version > VERSION_1 || 0 == version)
            {
                throw new Exception("RegistryTemplateCfg: Invalid version");
            }

            this.key = br.ReadString();
            this.operand = br.ReadString();
            this.trigger = br.ReadBoolean();
            this.matchCase = br.ReadBoolean();
            this.useRegEx = br.ReadBoolean();
            this.value = br.ReadBoolean() ? new RegistryAttributeValue(br) : null;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            this.Key = string.Empty;
            this.Operand = "=";
            this.Trigger = false;
            this.MatchCase = false;
            this.UseRegEx = false;
            this.Value = null;
        }

        public override TemplateTypes Type => TemplateTypes.Registry;

        public override ITemplateDefinition Definition => new RegistryDefinition();

        public override bool SupportsReportExecution => true;

        public string Key
        {
            get { return this.key; }
            set { if (this.key != value) { this.key = value; this.isDirty = true; } }
        }

        /// <summary>
        /// The attribute (name and registry type) of the value compared.
        /// </summary>
        public RegistryAttribute Attribute
        {
            get { return this.value == null ? null : this.value.Attribute; }
        }

        /// <summary>
        /// One of =, !=, &lt;=, &gt;=, &lt;, &gt; for numbers and "Contains" or "Does Not Contain"
        /// for text.
        /// </summary>
        public string Operand
        {
            get { return this.operand; }
            set { if (this.operand != value) { this.operand = value; this.isDirty = true; } }
        }

        public RegistryAttributeValue Value
        {
            get { return this.value; }
            set { if (!object.Equals(this.value, value)) { this.value = value; this.isDirty = true; } }
        }

        public bool Trigger
        {
            get { return this.trigger; }
            set { if (this.trigger != value) { this.trigger = value; this.isDirty = true; } }
        }

        public bool MatchCase
        {
            get { return this.matchCase; }
            set { if (this.matchCase != value) { this.matchCase = value; this.isDirty = true; } }
        }

        public bool UseRegEx
        {
            get { return this.useRegEx; }
            set { if (this.useRegEx != value) { this.useRegEx = value; this.isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new RegistryTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new RegistryMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write(this.key);
            bw.Write(this.operand);
            bw.Write(this.trigger);
            bw.Write(this.matchCase);
            bw.Write(this.useRegEx);
            bw.Write(this.value != null);
            if (this.value != null)
            {
                this.value.SerializeOut(bw);
            }

            this.isNew = false;
            this.isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (string.IsNullOrEmpty(this.key))
            {
                throw new Exception("Please enter the registry key to monitor.");
            }

            if (this.value == null)
            {
                throw new Exception("Please select the registry value to monitor.");
            }
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var cfg = obj as RegistryTemplateCfg;
            if (null == cfg)
            {
                return false;
            }

            return this.key == cfg.key && this.operand == cfg.operand && this.trigger == cfg.trigger
                && this.matchCase == cfg.matchCase && this.useRegEx == cfg.useRegEx && object.Equals(this.value, cfg.value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
