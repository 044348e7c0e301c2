/*
 * Holds one template's configuration: an enable/disable block, an auto-open flag, a type-specific
 * BaseTemplateTypeCfg built through TemplateFactory, and the ids of the hosts and host groups
 * assigned to it. An instance can be made fresh, cloned, read from a plain stream, or read from a
 * packet. With a plain stream the assignments are then reloaded from the host and host-group link
 * dats; a packet carries them inline. SerializeOut and SerializeToPacket write the matching
 * layouts. Assignment edits set their own dirty flags, apart from isDirty. GetAssignedHostTree
 * resolves every host reached directly, through groups, or through consolidation templates. Legacy
 * import constructors copy only an imported object's enabled state onto a new default config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.TreeNodes;

using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;


namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Name, id, dats, isNew and isDirty are inherited from BaseGroupAssignmentCfg and are used
    /// throughout this class.
    /// </summary>
    [Serializable]
    public class TemplateCfg : BaseGroupAssignmentCfg
    {
        #region "Fields"
        /// <summary>
        /// Every constructor sets this, and IsDirty, SerializeOut and the import constructors
        /// dereference it.
        /// </summary>
        private EnableDisableCfg enableDisableCfg;
        /// <summary>
        /// Read only from version 2 streams; a version 1 stream leaves it at its default of false.
        /// </summary>
        private bool autoOpen;

        // base config per template
        private BaseTemplateTypeCfg baseCfg;

        // ssignments
        private System.Collections.Generic.List<uint> assignedHostIds;
        /// <summary>
        /// Tracks host assignment edits apart from isDirty; IsDirty does not include it, so
        /// assigning hosts alone leaves IsDirty false.
        /// </summary>
        private bool assignedHostsIsDirty;

        /// <summary>
        /// The host-group list and its flag follow the same rules as the host list and its flag.
        /// </summary>
        private System.Collections.Generic.List<uint> assignedHostGroupIds;
        private bool assignedHostGroupsIsDirty;

        /// <summary>
        /// Stream format versions: both writers always emit VERSION_2, while both readers accept
        /// either value.
        /// </summary>
        const byte VERSION_1 = 1;
        const byte VERSION_2 = 2;
        #endregion

        #region "Constructor(s)"
        /// <summary>
        /// Same as the parent-id constructor, with parentId 0.
        /// </summary>
        public TemplateCfg(Dats dats)
            : this(dats, 0)
        {
        }

        /// <summary>
        /// Builds a fresh template; baseCfg stays null until the BaseCfg setter is used, so
        /// SetDefaultValues skips it here.
        /// </summary>
        public TemplateCfg(Dats dats, uint parentId)
            : base(dats, dats.TemplateGroupsDat, parentId)
        {
            SetDefaultValues();

            // The lists start empty rather than null, so the Assign and IsAssigned methods work
            // before any load.
            assignedHostIds = new System.Collections.Generic.List<uint>();
            assignedHostGroupIds = new System.Collections.Generic.List<uint>();

            // isNew lets the BaseCfg setter copy the type's description; SerializeOut clears both
            // flags on the first save.
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Takes the non-copy path, so the name and the assignment ids are kept as they are in cfg.
        /// </summary>
        public TemplateCfg(TemplateCfg cfg)
            : this(cfg.Dats, cfg, false)
        {
        }

        /// <summary>
        /// Same as the previous constructor, but binds to the given Dats instead of cfg's own.
        /// </summary>
        public TemplateCfg(Dats dats, TemplateCfg cfg)
            : this(dats, cfg, false)
        {
        }

        /// <summary>
        /// With copy true, a name already in TemplatesDat is replaced by GetNextAvailableName and
        /// the assignments start empty. With copy false, the AssignedHostIds and
        /// AssignedHostGroupIds getters return ToList copies, so the two objects never share list
        /// instances. In both cases the enable/disable block and the base cfg are built anew from
        /// cfg's.
        /// </summary>
        public TemplateCfg(Dats dats, TemplateCfg cfg, bool copy)
            : base(dats, dats.TemplateGroupsDat, cfg, copy)
        {
            if (copy && dats.TemplatesDat.Contains(name))
            {
                name = dats.TemplatesDat.GetNextAvailableName(name);
            }

            enableDisableCfg = new EnableDisableCfg(cfg.EnableDisableCfg);
            autoOpen = cfg.AutoOpen;

            // make a copy of the base template dervied cfg object
            baseCfg = TemplateFactory.CreateBaseTemplateCopy(cfg.BaseCfg, this);

            // Don't copy the assignments to the clone
            assignedHostIds = !copy ? cfg.AssignedHostIds : new System.Collections.Generic.List<uint>();
            assignedHostGroupIds = !copy ? cfg.AssignedHostGroupIds : new System.Collections.Generic.List<uint>();
        }

        /// <summary>
        /// Reads the SerializeOut layout in this order: base fields, version byte, enable/disable
        /// block, autoOpen (version 2 only), template type as a ushort, then the type-specific
        /// body.
        /// </summary>
        public TemplateCfg(Dats dats, BinaryReader br)
            : base(dats, dats.TemplateGroupsDat, br)
        {
            byte version = br.ReadByte();
            switch (version)
            {
                case VERSION_1:
                    enableDisableCfg = new EnableDisableCfg(br);
                    break;
                case VERSION_2:
                    enableDisableCfg = new EnableDisableCfg(br);
                    autoOpen = br.ReadBoolean();
                    break;
                default:
                    // An unknown version throws, so no partially read object is returned.
                    throw new Exception("TemplateCfg: Invalid version");
            }
            // The type code tells TemplateFactory.CreateBaseCfg which body to read, so it must be
            // read before the body.
            TemplateTypes templateType = (TemplateTypes)br.ReadUInt16();
            baseCfg = TemplateFactory.CreateBaseCfg(templateType, this, br);

            // Assignments are not in this stream; they are loaded from the link dats, which needs
            // this object and this.id already set by the base read.
            LoadHostAssignments();
            LoadHostGroupAssignments();
        }

        /// <summary>
        /// Packet layout, as written by SerializeToPacket: the same header and body, then a host id
        /// count with the ids, then a host-group id count with the ids. The groups come after the
        /// hosts. A reader that skips hosts but reads groups steps over the host ids first. A list
        /// whose flag is false is left unset here.
        /// </summary>
        public TemplateCfg(Dats dats, BinaryReader br, bool loadHostAssignments, bool loadHostGroupAssignments)
            : base(dats, dats.TemplateGroupsDat, br)
        {
            // This header parsing repeats the stream constructor's; both must stay in step with
            // SerializeOut and SerializeToPacket.
            byte version = br.ReadByte();
            switch (version)
            {
                case VERSION_1:
                    enableDisableCfg = new EnableDisableCfg(br);
                    break;
                case VERSION_2:
                    enableDisableCfg = new EnableDisableCfg(br);
                    autoOpen = br.ReadBoolean();
                    break;
                default:
                    throw new Exception("TemplateCfg: Invalid version");
            }
            TemplateTypes templateType = (TemplateTypes)br.ReadUInt16();
            baseCfg = TemplateFactory.CreateBaseCfg(templateType, this, br);

            // Example: hosts [4, 9] and groups [2] are written as 2, 4, 9, 1, 2. With only the
            // group flag set, the else branch reads 2 and skips 4 and 9, and the group read then
            // sees count 1 and id 2. With both flags false, nothing past the body is read.
            if (loadHostAssignments)
            {
                assignedHostIds = new System.Collections.Generic.List<uint>();
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    assignedHostIds.Add(br.ReadUInt32());
                }
            }
            else if (loadHostGroupAssignments)
            {
                // Step over the host ids so the group count is read from its own place.
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    br.ReadUInt32();
                }
            }
            // Group ids are read only after the host section has been consumed or skipped.
            if (loadHostGroupAssignments)
            {
                assignedHostGroupIds = new System.Collections.Generic.List<uint>();
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    assignedHostGroupIds.Add(br.ReadUInt32());
                }
            }
        }

        #region "Disk Monitor 4 Conversion Constructors"
        /// <summary>
        /// Each import constructor starts from the fresh-template constructor under the import
        /// group's id and copies only the enabled state; none of them sets baseCfg.
        /// </summary>
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Disks.HostCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.TempFilesCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Disks.HostCfgTemplate legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.TempFilesCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Disks.DiskCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.SizeEnabled;
        }
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Disks.DiskCfgTemplate legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.SizeEnabled;
        }
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Disks.SmartCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.Enabled;
        }
        /// <summary>
        /// Maps IsConfigured to Enabled and IsDisabled to Disabled, and turns AutoReEnable off.
        /// </summary>
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Disks.DeFragCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.IsConfigured;
            enableDisableCfg.AutoReEnable = false;
            enableDisableCfg.Disabled = legacyCfg.IsDisabled;
        }

        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Dirs.DirectoryCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.SizeEnabled;
        }
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Dirs.DirectoryCfgTemplate legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.SizeEnabled;
        }
        /// <summary>
        /// Uses the same three-field mapping as the DeFrag import.
        /// </summary>
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Dirs.DirectoryCleanerCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.IsConfigured;
            enableDisableCfg.AutoReEnable = false;
            enableDisableCfg.Disabled = legacyCfg.IsDisabled;
        }
        public TemplateCfg(Dats dats, SM.DiskMonitor.Lib.Dirs.DirectoryWatcherCfg legacyCfg, TemplateGroupCfg dmImportTemplateGroupCfg)
            : this(dats, dmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.IsConfigured;
        }
        #endregion

        #region "ISM 3 Conversion Constructors"
        /// <summary>
        /// Only the monitor's Enabled flag is carried over.
        /// </summary>
        public TemplateCfg(Dats dats, SM.ISM.Lib.Monitors9.BaseMonitorCfg9 legacyCfg, TemplateGroupCfg ismImportTemplateGroupCfg)
            : this(dats, ismImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.Enabled;
        }
        #endregion

        #region "LogManager 4 Conversion Constructors"
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Consolidation.DataManagementCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Consolidation.ConsolidationCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.Enabled;
        }

        // Event Log Templates
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.EventLogs.LogCfg legacyLogCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            // Enabled if either polling or the real-time schedule was on in the source.
            enableDisableCfg.Enabled = legacyLogCfg.PollEnabled || legacyLogCfg.RealTimeScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.EventLogs.Templates.LogTemplateCfg legacyLogCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyLogCfg.PollEnabled || legacyLogCfg.RealTimeScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.EventLogs.EvtBackUpCfg legacyLogCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            // Enabled if either the backup or the clear action was on.
            enableDisableCfg.Enabled = legacyLogCfg.Backup || legacyLogCfg.Clear;
        }

        // SysLog Templates
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.Syslogs.LogCfg legacyLogCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyLogCfg.ScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.Syslogs.Templates.LogTemplateCfg legacyLogCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyLogCfg.ScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.Syslogs.DataBackupCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.Enabled;
        }

        // Text Log Templates
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.RealTimeScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.TextLogs.Templates.LogTemplateCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.RealTimeScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.RealTimeScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.RealTimeScheduleCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.IdleFileCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            enableDisableCfg.Enabled = legacyCfg.Enabled;
        }
        public TemplateCfg(Dats dats, SM.LogManager.Lib.Logs.SizeCfg legacyCfg, TemplateGroupCfg lmImportTemplateGroupCfg)
            : this(dats, lmImportTemplateGroupCfg.Id)
        {
            // Either kind of size limit being on enables the template.
            enableDisableCfg.Enabled = legacyCfg.MaxEnabled || legacyCfg.DeltaEnabled;
        }
        #endregion
        #endregion

        #region "Properties"
        /// <summary>
        /// True if the base, the enable/disable block, the type body or this object's own flag is
        /// dirty; the two assignment flags are not checked.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty) return true;
                if (enableDisableCfg.IsDirty) return true;
                if (baseCfg.IsDirty) return true;
                return isDirty;
            }
        }

        /// <summary>
        /// The setter compares references, so assigning the same instance does not mark dirty;
        /// edits made inside the instance show up through enableDisableCfg.IsDirty instead.
        /// </summary>
        public EnableDisableCfg EnableDisableCfg
        {
            set
            {
                if (enableDisableCfg != value)
                {
                    enableDisableCfg = value;
                    isDirty = true;
                }
            }
            get
            {
                return enableDisableCfg;
            }
        }

        /// <summary>
        /// Marks dirty only when the value actually changes.
        /// </summary>
        public bool AutoOpen
        {
            set
            {
                if (autoOpen != value)
                {
                    autoOpen = value;
                    isDirty = true;
                }
            }
            get
            {
                return autoOpen;
            }
        }

        /// <summary>
        /// Exposed so the flag can be set or cleared from outside; SerializeToPacket and
        /// LoadHostAssignments also clear it.
        /// </summary>
        public bool AssignedHostsIsDirty
        {
            set { assignedHostsIsDirty = value; }
            get { return assignedHostsIsDirty; }
        }
        public bool AssignedHostGroupsIsDirty
        {
            set { assignedHostGroupsIsDirty = value; }
            get { return assignedHostGroupsIsDirty; }
        }

        /// <summary>
        /// Always marks dirty, even when the same object is assigned again. While isNew is true,
        /// Description is copied from the type's definition, so picking a type fills in its default
        /// text; after the first SerializeOut it is left alone.
        /// </summary>
        public BaseTemplateTypeCfg BaseCfg
        {
            set
            {
                baseCfg = value;
                // if the cfg is new
                if (isNew)
                {
                    this.Description = baseCfg.Definition.Description;
                }
                isDirty = true;
            }
            get { return baseCfg; }
        }
        #endregion

        public override BaseTreeNode CreateTreeNode(IMainForm mainForm, BaseTreeNode parentTN)
        {
            return new TemplateTreeNode(mainForm, this, parentTN);
        }

        /// <summary>
        /// Runs from the fresh constructor before baseCfg exists, hence the null check; it replaces
        /// the enable/disable block with a new default instance rather than resetting the existing
        /// one.
        /// </summary>
        public override void SetDefaultValues()
        {
            enableDisableCfg = new EnableDisableCfg();
            
            if ( baseCfg != null) baseCfg.SetDefaultValues();
        }

        /// <summary>
        /// Writes the format the stream constructor reads, always tagged VERSION_2. It clears isNew
        /// and isDirty but not the assignment flags, since the assignments are not written here.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_2);
            enableDisableCfg.SerializeOut(bw);
            bw.Write(autoOpen);
            bw.Write((ushort)baseCfg.Type);
            baseCfg.SerializeOut(bw);

            isNew = false;
            isDirty = false;
        }

        /// <summary>
        /// Writes the same header and body as SerializeOut, then the host count and ids, then the
        /// group count and ids, matching the four-argument reader. Counts are written as int and
        /// ids as uint, to match ReadInt32 and ReadUInt32. All four flags are cleared because the
        /// assignments are written too.
        /// </summary>
        public void SerializeToPacket(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_2);
            enableDisableCfg.SerializeOut(bw);
            bw.Write(autoOpen);
            bw.Write((ushort)baseCfg.Type);
            baseCfg.SerializeOut(bw);
            bw.Write(assignedHostIds.Count);
            foreach (uint assignedHostId in assignedHostIds)
            {
                bw.Write(assignedHostId);
            }
            bw.Write(assignedHostGroupIds.Count);
            foreach (uint assignedHostGroupId in assignedHostGroupIds)
            {
                bw.Write(assignedHostGroupId);
            }

            isNew = false;
            isDirty = false;
            assignedHostsIsDirty = false;
            assignedHostGroupsIsDirty = false;
        }

        /// <summary>
        /// When GetDocumentView already finds a view under this template's key, nothing new is
        /// opened. Otherwise the view is added first and then initialized with dats and this cfg.
        /// </summary>
        public void ViewProperties()
        {
            BaseDocumentViewCtrl bdvc = MainFormHelper.IMainForm.GetDocumentView(PropertiesDocumentViewKey, true);
            if (bdvc != null)
            {
                return;
            }

            bdvc = new TemplateCfgDocumentViewCtrl();
            MainFormHelper.IMainForm.AddDocumentView(PropertiesDocumentViewKey, this.Name, Properties.Resources.template, bdvc);
            bdvc.Initialize(dats, this);
        }

        /// <summary>
        /// Runs only the base checks and skips the type body.
        /// </summary>
        public void ValidateGeneral()
        {
            base.ValidateConfiguration();
        }

        /// <summary>
        /// Runs the base checks first, then the type body's own validation.
        /// </summary>
        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            baseCfg.ValidateConfiguration();
        }

        /// <summary>
        /// Resolved from the in-memory id list through HostsDat.
        /// </summary>
        public System.Collections.Generic.List<HostCfg> AssignedHostsCfgs
        {
            get
            {
                return dats.HostsDat.GetItems(assignedHostIds);
            }
        }

        /// <summary>
        /// The getter returns a copy, so changing the returned list does not change this template.
        /// The setter stores the given list as it is and does not set assignedHostsIsDirty.
        /// </summary>
        public System.Collections.Generic.List<uint> AssignedHostIds
        {
            get
            {
                return assignedHostIds.ToList();
            }
            set
            {
                assignedHostIds = value;
            }
        }
        /// <summary>
        /// Adds the id only if it is absent and returns true only then; a repeat call returns false
        /// and leaves the flag untouched.
        /// </summary>
        public bool AssignHost(HostCfg hostCfg)
        {
            if (!assignedHostIds.Contains(hostCfg.Id))
            {
                assignedHostIds.Add(hostCfg.Id);
                assignedHostsIsDirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same rule to each item, so the flag is set only if at least one id was new;
        /// an empty list changes nothing.
        /// </summary>
        public void AssignHosts(System.Collections.Generic.List<HostCfg> hostCfgs)
        {
            foreach (HostCfg hostCfg in hostCfgs)
            {
                if (!assignedHostIds.Contains(hostCfg.Id))
                {
                    assignedHostIds.Add(hostCfg.Id);
                    assignedHostsIsDirty = true;
                }
            }
        }
        /// <summary>
        /// Clearing an already empty list does not mark dirty.
        /// </summary>
        public void ClearAssignedHosts()
        {
            if (assignedHostIds.Count > 0)
            {
                assignedHostIds.Clear();
                assignedHostsIsDirty = true;
            }
        }

        public bool IsHostAssigned(uint hostId)
        {
            return assignedHostIds.Contains(hostId);
        }

        /// <summary>
        /// Checks three routes in order and returns at the first match: a direct in-memory
        /// assignment, the host trees of assigned host groups, then GetAssignedHostTree, which also
        /// covers template groups and retention-policy links.
        /// </summary>
        public bool IsHostAssignedToTree(HostCfg testHostCfg)
        {
            if (IsHostAssigned(testHostCfg.Id))
            {
                return true;
            }

            foreach (HostGroupCfg hostGroupCfg in AssignedHostGroupsCfgs)
            {
                foreach (HostCfg hostCfg in hostGroupCfg.GetAssignedHostTree())
                {
                    if (hostCfg.Id == testHostCfg.Id)
                    {
                        return true;
                    }
                }
            }

            foreach (HostCfg hostCfg in this.GetAssignedHostTree())
            {
                if (hostCfg.Id == testHostCfg.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the in-memory list with the ids held in HostTemplateLinksDat and clears the
        /// flag, so any unsaved edits are dropped.
        /// </summary>
        public void LoadHostAssignments()
        {
            assignedHostIds = dats.HostTemplateLinksDat.GetAssignedHostIds(this);
            assignedHostsIsDirty = false;
        }

        /// <summary>
        /// Marks dirty only if the id was present; List.Remove drops a single occurrence.
        /// </summary>
        public void UnAssignHost(HostCfg hostCfg)
        {
            if (assignedHostIds.Remove(hostCfg.Id))
            {
                assignedHostsIsDirty = true;
            }
        }
        public void UnAssignHosts(System.Collections.Generic.List<HostCfg> hostCfgs)
        {
            foreach (HostCfg hostCfg in hostCfgs)
            {
                if (assignedHostIds.Remove(hostCfg.Id))
                {
                    assignedHostsIsDirty = true;
                }
            }
        }

        public System.Collections.Generic.List<BaseGroupCfg> AssignedHostGroupsCfgs
        {
            get
            {
                return dats.HostGroupsDat.GetItems(assignedHostGroupIds);
            }
        }

        /// <summary>
        /// Same as AssignedHostIds: the getter returns a copy and the setter stores the list
        /// without setting the flag.
        /// </summary>
        public System.Collections.Generic.List<uint> AssignedHostGroupIds
        {
            get
            {
                return assignedHostGroupIds.ToList();
            }
            set
            {
                assignedHostGroupIds = value;
            }
        }
        /// <summary>
        /// Follows the same add-if-absent rule and return value as AssignHost.
        /// </summary>
        public bool AssignHostGroup(HostGroupCfg hostGroupCfg)
        {
            if (!assignedHostGroupIds.Contains(hostGroupCfg.Id))
            {
                assignedHostGroupIds.Add(hostGroupCfg.Id);
                assignedHostGroupsIsDirty = true;
                return true;
            }
            return false;
        }

        public void AssignHostGroups(System.Collections.Generic.List<HostGroupCfg> hostGroupCfgs)
        {
            foreach (HostGroupCfg hostGroupCfg in hostGroupCfgs)
            {
                if (!assignedHostGroupIds.Contains(hostGroupCfg.Id))
                {
                    assignedHostGroupIds.Add(hostGroupCfg.Id);
                    assignedHostGroupsIsDirty = true;
                }
            }
        }
        public void ClearAssignedHostGroups()
        {
            if (assignedHostGroupIds.Count > 0)
            {
                assignedHostGroupIds.Clear();
                assignedHostGroupsIsDirty = true;
            }
        }

        public bool IsHostGroupAssigned(uint hostGroupId)
        {
            return assignedHostGroupIds.Contains(hostGroupId);
        }
        /// <summary>
        /// Reloads the ids from HostGroupTemplateLinksDat by this.id and clears the flag.
        /// </summary>
        public void LoadHostGroupAssignments()
        {
            assignedHostGroupIds = dats.HostGroupTemplateLinksDat.GetAssignedHostGroupIds(this.id);
            assignedHostGroupsIsDirty = false;
        }

        public void UnAssignHostGroup(HostGroupCfg hostGroupCfg)
        {
            if (assignedHostGroupIds.Remove(hostGroupCfg.Id))
            {
                assignedHostGroupsIsDirty = true;
            }
        }
        public void UnAssignHostGroups(System.Collections.Generic.List<HostGroupCfg> hostGroupCfgs)
        {
            foreach (HostGroupCfg hostGroupCfg in hostGroupCfgs)
            {
                if (assignedHostGroupIds.Remove(hostGroupCfg.Id))
                {
                    assignedHostGroupsIsDirty = true;
                }
            }
        }

        /// <summary>
        /// TemplateFactory builds the monitor for this template and the given host.
        /// </summary>
        public BaseMonitor CreateMonitor(HostCfg hostCfg, System.DateTime startDateTime, IMonitorObserver observer)
        {
            return TemplateFactory.CreateMonitor(hostCfg, this, startDateTime, observer);
        }

        /// <summary>
        /// For a LogRepositoryRetentionPolicy template, first adds the host trees of every
        /// consolidation template whose retention-policy id lists contain this id, recursing
        /// through their GetAssignedHostTree. Then it adds directly linked hosts, hosts of this
        /// template's template groups, and hosts of linked host groups. Those last three come from
        /// the link dats, not from assignedHostIds or assignedHostGroupIds, so unsaved assignment
        /// edits are not seen.
        /// </summary>
        public System.Collections.Generic.List<HostCfg> GetAssignedHostTree()
        {
            System.Collections.Generic.List<HostCfg> hostCfgs = new System.Collections.Generic.List<HostCfg>();

            TemplateTypes templateType = baseCfg.Type;
            if (templateType == TemplateTypes.LogRepositoryRetentionPolicy)
            {
                // Only this template type is looked up through consolidation templates.
                System.Collections.Generic.List<TemplateCfg> eventLogConsolidationTemplateCfgs = Dats.TemplatesDat.GetItems(TemplateTypes.EventLogConsolidation);
                System.Collections.Generic.List<TemplateCfg> syslogConsolidationTemplateCfgs = Dats.TemplatesDat.GetItems(TemplateTypes.SyslogConsolidation);
                System.Collections.Generic.List<TemplateCfg> textLogConsolidationTemplateCfgs = Dats.TemplatesDat.GetItems(TemplateTypes.TextLogConsolidation);

                foreach (TemplateCfg templateCfg in eventLogConsolidationTemplateCfgs)
                {
                    EventLogConsolidationTemplateCfg cfg = templateCfg.BaseCfg as EventLogConsolidationTemplateCfg;
                    foreach (ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.LogCfg logCfg in cfg.LogCfgs)
                    {
                        if (logCfg.LogRepositoryRetentionPolicyTemplateIdsCfg.ContainsId(this.id))
                        {
                            foreach (HostCfg hostCfg in templateCfg.GetAssignedHostTree())
                            {
                                if (!hostCfgs.Contains(hostCfg)) hostCfgs.Add(hostCfg);
                            }
                            // One matching log is enough to include that template's hosts, so the
                            // scan of its logs stops there.
                            break;
                        }
                    }
                }
                foreach (TemplateCfg templateCfg in syslogConsolidationTemplateCfgs)
                {
                    SyslogConsolidationTemplateCfg cfg = templateCfg.BaseCfg as SyslogConsolidationTemplateCfg;
                    // Syslog consolidation keeps a single retention-policy id list for the whole
                    // template, so no per-log loop or break is needed.
                    if (cfg.LogRepositoryRetentionPolicyTemplateIdsCfg.ContainsId(this.id))
                    {
                        foreach (HostCfg hostCfg in templateCfg.GetAssignedHostTree())
                        {
                            if (!hostCfgs.Contains(hostCfg)) hostCfgs.Add(hostCfg);
                        }
                    }
                }
                foreach (TemplateCfg templateCfg in textLogConsolidationTemplateCfgs)
                {
                    TextLogConsolidationTemplateCfg cfg = templateCfg.BaseCfg as TextLogConsolidationTemplateCfg;
                    foreach (ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.MaskCfg maskCfg in cfg.MaskCfgs)
                    {
                        if (maskCfg.LogRepositoryRetentionPolicyTemplateIdsCfg.ContainsId(this.id))
                        {
                            foreach (HostCfg hostCfg in templateCfg.GetAssignedHostTree())
                            {
                                if (!hostCfgs.Contains(hostCfg)) hostCfgs.Add(hostCfg);
                            }
                            break;
                        }
                    }
                }
            }
            // Get All hosts assigned to this template directly
            hostCfgs.AddRange(dats.HostTemplateLinksDat.GetAssignedHosts(this));

            // Get all hosts of the template groups this template is assigned to
            foreach (TemplateGroupCfg templateGroupCfg in dats.TemplateGroupsDat.GetItems(this.GroupAssignmentsCfg.Ids))
            {
                hostCfgs.AddRange(templateGroupCfg.GetAssignedHostTree());
            }

            foreach (HostGroupCfg hostGroupCfg in dats.HostGroupTemplateLinksDat.GetAssignedHostGroups(this))
            {
                hostCfgs.AddRange(hostGroupCfg.GetAssignedHostTree());
            }

            // Sorts by Host, then Distinct removes repeats that AddRange let through, using
            // HostCfg's equality and keeping the sorted order; for example, a host reached both
            // directly and via a group appears once.
            return hostCfgs.OrderBy(i => i.Host).Distinct().ToList();
        }

        /// <summary>
        /// Compares only the type-specific bodies with Equals; name, enable state and assignments
        /// are ignored.
        /// </summary>
        public bool IsEquivelent(TemplateCfg templateCfg)
        {
            if (!baseCfg.Equals(templateCfg.BaseCfg))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns the check box state of this template for the given id lists
        /// </summary>
        /// <param name="templatesCfg"></param>
        /// <returns></returns>
        public CheckState GetCheckState(System.Collections.Generic.List<FkIdsCfg> templatesCfg)
        {
            // Returns Checked when every list contains this id, and Unchecked when none does or
            // when the list is empty. It returns Indeterminate as soon as both kinds have been
            // seen. Example for id 3: lists {3} and {3,5} give Checked, while {3} and {5} stop at
            // Indeterminate on the second list.
            bool containsId = false;
            bool doesNotContainId = false;
            CheckState checkState = CheckState.Unchecked;
            foreach (FkIdsCfg fkIdsCfg in templatesCfg)
            {
                if (fkIdsCfg.ContainsId(this.id))
                {
                    doesNotContainId = true;
                    checkState = CheckState.Checked;
                }
                else
                {
                    containsId = true;
                    checkState = CheckState.Unchecked;
                }
                // We have a mixture, some id lists contain this.id but not others
                // so we are in an indeterminate state
                if (doesNotContainId && containsId)
                {
                    checkState = CheckState.Indeterminate;
                    break;
                }
            }
            return checkState;
        }

        /// <summary>
        /// With Scan on, the window comes from the schedule that is current for monitorState: Fixed
        /// and Range schedules give their DayTimeXCfg, and any other schedule type falls through to
        /// null. With Scan off, the body's own DayTimeXCfg is returned.
        /// </summary>
        public DayTimeXCfg GetDayTimeXCfg(MonitorStates monitorState)
        {
            if (baseCfg.Scan)
            {
                ScheduleCfg scheduleCfg = baseCfg.SchedulesCfg.GetCurrentScheduleCfg(monitorState);
                // No schedule chosen (or it was deleted): no window, rather than stopping every timer rule.
                if (scheduleCfg == null)
                    return null;
                switch (scheduleCfg.Type)
                {
                    case ScheduleTypes.Fixed:
                        return scheduleCfg.FixedCfg.DayTimeXCfg;
                    case ScheduleTypes.Range:
                        return scheduleCfg.RangeCfg.DayTimeXCfg;
                }
            }
            else
            {
                return baseCfg.DayTimeXCfg;
            }
            return null;
        }
        /// <summary>
        /// Get the help topic for the GUI
        /// </summary>
        public int HelpTopic
        {
            get
            {
                // Without a type body a fixed topic is returned; otherwise the body supplies its
                // own topic.
                if (baseCfg == null)
                {
                    return 139;
                }
                else
                {
                    return baseCfg.HelpTopic;
                }
            }
        }

        /// <summary>
        /// Matches by Id, not by reference, so a separately loaded copy of the same template counts
        /// as present.
        /// </summary>
        public static bool ListContains(System.Collections.Generic.List<TemplateCfg> templateCfgs, TemplateCfg templateCfgToCheck)
        {
            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                if (templateCfg.Id == templateCfgToCheck.Id) return true;
            }
            return false;
        }
    }
}
