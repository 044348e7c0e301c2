/*
 * Holds the settings of a directory watcher template: include and exclusion masks, a subdirectory
 * flag, which kinds of file system change to watch, and the actions to trigger. An instance is
 * built with defaults, copied from another instance, read back from a binary stream, or converted
 * from one of two legacy directory configurations using a table that maps uint keys to action
 * configurations. Setters and mask methods set the inherited dirty flag when they change
 * something, and SerializeOut clears it after writing. The layout SerializeOut writes must match
 * the reading constructor field for field. Factory overrides tie the template to its own monitor,
 * result, state, control and tree node types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;

using SM.DiskMonitor.Lib.Dirs;
using HostCfg = ServerManager.Lib.Hosts.HostCfg;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher
{
    [Serializable()]
    public class DirectoryWatcherTemplateCfg : BaseDirectoryMonitorTemplateCfg, IFileSystemMaskCfg
    {
        /// <summary>
        /// Format version written after the base class data. The reading constructor rejects 0 and
        /// any value above this one.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Both mask lists are stored with a single count byte, so each list can hold at most 255
        /// entries. AddMask and AddExclusionMask enforce that limit.
        /// </summary>
        private List<string> masks = new List<string>();
        private List<string> exclusionMasks = new List<string>();
        private bool includeSubDirectories;
        private WatcherChangeTypes watcherChangeTypes = WatcherChangeTypes.All;
        private ActionsCfg triggerActionsCfg;

        /// <summary>
        /// Creates a new template. SetDefaultValues runs after the base constructor, and the mask
        /// lists start empty from their field initializers.
        /// </summary>
        public DirectoryWatcherTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Copy constructor. ToList gives the copy its own mask lists, so adding or removing masks
        /// on one instance does not affect the other.
        /// </summary>
        public DirectoryWatcherTemplateCfg(TemplateCfg templateCfg, DirectoryWatcherTemplateCfg cfg) : base(templateCfg, cfg)
        {
            this.masks = cfg.Masks.ToList();
            this.exclusionMasks = cfg.ExclusionMasks.ToList();
            this.includeSubDirectories = cfg.IncludeSubDirectories;
            this.watcherChangeTypes = cfg.WatcherChangeTypes;
            this.triggerActionsCfg = new ActionsCfg(cfg.TriggerActionsCfg);
        }

        /// <summary>
        /// The base constructor consumes its part of the stream first. This constructor then reads
        /// the fields in exactly the order SerializeOut writes them: version, mask count and
        /// strings, exclusion count and strings, subdirectory flag, change types byte, trigger
        /// actions.
        /// </summary>
        public DirectoryWatcherTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            // Rejects version 0 and any version newer than this code writes, before reading
            // anything else.
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("DirectoryWatcherTemplateCfg: Invalid version");
            }

            // The count is one byte, so between 0 and 255 strings follow. A count of 0 leaves the
            // list empty.
            byte maskCount = br.ReadByte();
            for (int i = 0; i < maskCount; i++)
            {
                this.masks.Add(br.ReadString());
            }

            maskCount = br.ReadByte();
            for (int i = 0; i < maskCount; i++)
            {
                this.exclusionMasks.Add(br.ReadString());
            }

            this.includeSubDirectories = br.ReadBoolean();
            // The WatcherChangeTypes values (Created 1, Deleted 2, Changed 4, Renamed 8, All 15)
            // all fit in a byte, so this cast reverses the byte cast in SerializeOut.
            this.watcherChangeTypes = (WatcherChangeTypes)br.ReadByte();
            this.triggerActionsCfg = new ActionsCfg(br);
        }

        /// <summary>
        /// Converts a legacy DirectoryCfg. The trigger actions are rebuilt from the legacy actions
        /// and rules, with actionMappings supplying the ActionCfg for each uint key.
        /// </summary>
        public DirectoryWatcherTemplateCfg(TemplateCfg templateCfg, DirectoryCfg legacyDirCfg, Dictionary<uint, ActionCfg> actionMappings) : 
                        base(templateCfg,
                             legacyDirCfg,
                             legacyDirCfg.DirectoryWatcherCfg,
                             actionMappings)
        {
            this.masks = legacyDirCfg.DirectoryWatcherCfg.Masks.ToList();
            this.exclusionMasks = legacyDirCfg.DirectoryWatcherCfg.ExclusionMasks.ToList();
            this.includeSubDirectories = legacyDirCfg.DirectoryWatcherCfg.IncludeSubDirectories;
            this.watcherChangeTypes = legacyDirCfg.DirectoryWatcherCfg.WatcherChangeTypes;
            this.triggerActionsCfg = new ActionsCfg(legacyDirCfg.DirectoryWatcherCfg.ActionsCfg,
                                                    legacyDirCfg.DirectoryWatcherCfg.ActionRulesCfg,
                                                    actionMappings);
        }

        /// <summary>
        /// Same conversion for the DirectoryCfgTemplate legacy type. The body matches the previous
        /// constructor, so any change to one must be made in both.
        /// </summary>
        public DirectoryWatcherTemplateCfg(TemplateCfg templateCfg, DirectoryCfgTemplate legacyDirCfg, Dictionary<uint, ActionCfg> actionMappings) :
                        base(templateCfg,
                             legacyDirCfg,
                             legacyDirCfg.DirectoryWatcherCfg,
                             actionMappings)
        {
            this.masks = legacyDirCfg.DirectoryWatcherCfg.Masks.ToList();
            this.exclusionMasks = legacyDirCfg.DirectoryWatcherCfg.ExclusionMasks.ToList();
            this.includeSubDirectories = legacyDirCfg.DirectoryWatcherCfg.IncludeSubDirectories;
            this.watcherChangeTypes = legacyDirCfg.DirectoryWatcherCfg.WatcherChangeTypes;
            this.triggerActionsCfg = new ActionsCfg(legacyDirCfg.DirectoryWatcherCfg.ActionsCfg,
                                                    legacyDirCfg.DirectoryWatcherCfg.ActionRulesCfg,
                                                    actionMappings);
        }

        /// <summary>
        /// Mask lists are not touched here. Because the TriggerActionsCfg setter always sets the
        /// dirty flag, the instance is dirty once this method returns.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            this.Scan = false;
            this.IncludeSubDirectories = false;
            this.WatcherChangeTypes = WatcherChangeTypes.All;
            this.TriggerActionsCfg = new ActionsCfg();
            this.TriggerActionsCfg.ActionRulesCfg.SuppressActions = false;
        }

        public override TemplateTypes Type {
            get { return TemplateTypes.DirectoryWatcher; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new DirectoryWatcherDefinition(); }
        }

        /// <summary>
        /// Reports that this template type does not support report execution.
        /// </summary>
        public override bool SupportsReportExecution
        {
            get { return false; }
        }

        /// <summary>
        /// Changes inside the trigger action configuration are tracked by that object, not by this
        /// class's flag, so they are checked here as well.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (this.triggerActionsCfg.IsDirty)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Sets the dirty flag only when the list actually had entries.
        /// </summary>
        public void ClearMasks()
        {
            if (this.masks.Count > 0)
            {
                this.masks.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Replaces the first entry equal to oldValue. The new value is appended, so order changes:
        /// [a,b,c] with SetMask("a","x") becomes [b,c,x]. Returning right after modifying the list
        /// ends the foreach before its enumerator is used again. If oldValue is absent, nothing
        /// happens.
        /// </summary>
        public void SetMask(string oldValue, string newValue)
        {
            foreach (string mask in this.masks)
            {
                if (oldValue == mask)
                {
                    this.masks.Remove(mask);
                    this.masks.Add(newValue);
                    this.isDirty = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the live list. Changes made directly to it do not set the dirty flag.
        /// </summary>
        public List<string> Masks
        {
            get { return this.masks; }
        }

        /// <summary>
        /// Duplicates are ignored without error. The 255 limit matches the single count byte
        /// written by SerializeOut.
        /// </summary>
        public void AddMask(string mask)
        {
            if (!this.masks.Contains(mask))
            {
                if (this.masks.Count == 255)
                {
                    throw new Exception("Maximum number of masks already in use.");
                }

                this.masks.Add(mask);
                this.isDirty = true;
            }
        }

        /// <summary>
        /// List.Remove deletes only the first matching entry.
        /// </summary>
        public void RemoveMask(string mask)
        {
            if (this.masks.Contains(mask))
            {
                this.masks.Remove(mask);
                this.isDirty = true;
            }
        }

        public bool ContainsMask(string mask)
        {
            return this.masks.Contains(mask);
        }

        public void ClearExclusionMasks()
        {
            if (this.exclusionMasks.Count > 0)
            {
                this.exclusionMasks.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Same replacement rule as SetMask: the first match is removed, newValue is appended at
        /// the end, and no change is made when oldValue is missing.
        /// </summary>
        public void SetExclusionMask(string oldValue, string newValue)
        {
            foreach (string mask in this.exclusionMasks)
            {
                if (oldValue == mask)
                {
                    this.exclusionMasks.Remove(mask);
                    this.exclusionMasks.Add(newValue);
                    this.isDirty = true;
                    return;
                }
            }
        }

        public List<string> ExclusionMasks
        {
            get { return this.exclusionMasks; }
        }

        /// <summary>
        /// Same duplicate handling and 255 limit as AddMask, because the exclusion count is also
        /// written as one byte.
        /// </summary>
        public void AddExclusionMask(string mask)
        {
            if (!this.exclusionMasks.Contains(mask))
            {
                if (this.exclusionMasks.Count == 255)
                {
                    throw new Exception("Maximum number of exclusion masks already in use.");
                }

                this.exclusionMasks.Add(mask);
                this.isDirty = true;
            }
        }

        public void RemoveExclusionMask(string mask)
        {
            if (this.exclusionMasks.Contains(mask))
            {
                this.exclusionMasks.Remove(mask);
                this.isDirty = true;
            }
        }

        public bool ContainsExclusionMask(string mask)
        {
            return this.exclusionMasks.Contains(mask);
        }

        /// <summary>
        /// Sets the dirty flag only when the value actually changes.
        /// </summary>
        public bool IncludeSubDirectories
        {
            get { return this.includeSubDirectories; }
            set
            {
                if (this.includeSubDirectories != value)
                {
                    this.includeSubDirectories = value;
                    this.isDirty = true;
                }
            }
        }

        public WatcherChangeTypes WatcherChangeTypes
        {
            get { return this.watcherChangeTypes; }
            set
            {
                if (this.watcherChangeTypes != value)
                {
                    this.watcherChangeTypes = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Each Watch property tests one flag. For example, Created|Deleted makes WatchCreate and
        /// WatchDelete true and WatchChange and WatchRename false.
        /// </summary>
        public bool WatchChange
        {
            get { return (WatcherChangeTypes.Changed == (this.watcherChangeTypes & WatcherChangeTypes.Changed)); }
        }

        public bool WatchCreate
        {
            get { return (WatcherChangeTypes.Created == (this.watcherChangeTypes & WatcherChangeTypes.Created)); }
        }

        public bool WatchDelete
        {
            get { return (WatcherChangeTypes.Deleted == (this.watcherChangeTypes & WatcherChangeTypes.Deleted)); }
        }

        public bool WatchRename
        {
            get { return (WatcherChangeTypes.Renamed == (this.watcherChangeTypes & WatcherChangeTypes.Renamed)); }
        }

        /// <summary>
        /// The setter sets the dirty flag even when the same instance is assigned again.
        /// </summary>
        public ActionsCfg TriggerActionsCfg
        {
            get { return this.triggerActionsCfg; }
            set
            {
                this.triggerActionsCfg = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Checks the base settings first, then the trigger actions. A match in either one is
        /// enough.
        /// </summary>
        public override bool References(ActionCfg actionCfg)
        {
            if (base.References(actionCfg))
            {
                return true;
            }

            if (this.triggerActionsCfg.References(actionCfg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the action from the base settings and from the trigger actions, so References
        /// returns false afterwards for both parts.
        /// </summary>
        public override void RemoveReferences(ActionCfg actionCfg)
        {
            base.RemoveReferences(actionCfg);
            this.triggerActionsCfg.RemoveReference(actionCfg);
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        /// <summary>
        /// State objects are built from the wrapping templateCfg, not from this settings object.
        /// </summary>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, this.templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat(hostCfg, this.templateCfg, version, br);
        }

        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new DirectoryWatcherResult(br);
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new DirectoryWatcherMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new DirectoryWatcherDocumentViewCtrl();
        }

        public override MonitorResult CreateResult()
        {
            return new DirectoryWatcherResult();
        }

        public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
        {
            return new DirectoryMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, this.templateCfg));
        }

        /// <summary>
        /// Writes the base data first, then this class's block under VERSION_1. Each count is cast
        /// to a byte to match the single-byte count the reading constructor expects.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write((byte) this.masks.Count);
            foreach (string mask in this.masks)
            {
                bw.Write(mask);
            }

            bw.Write((byte) this.exclusionMasks.Count);
            foreach (string exclusionMask in this.exclusionMasks)
            {
                bw.Write(exclusionMask);
            }

            bw.Write(this.includeSubDirectories);
            bw.Write((byte)this.watcherChangeTypes);
            this.triggerActionsCfg.SerializeOut(bw);

            // After a write, the template counts as saved and no longer new.
            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// Summary tables have five left-aligned columns: status, host, directory, message and
        /// time.
        /// </summary>
        public override AsciiTable CreateSummaryHeader()
        {
            AsciiTable header = new AsciiTable();

            header.AddColumn("Status", Alignment.LEFT);
            header.AddColumn("Host", Alignment.LEFT);
            header.AddColumn("Directory", Alignment.LEFT);
            header.AddColumn("Message", Alignment.LEFT);
            header.AddColumn("Time", Alignment.LEFT);
            return header;
        }

        /// <summary>
        /// Mask lists are compared by count and by membership in both directions, so order is
        /// ignored: [a,b] equals [b,a]. This keeps the reordering done by SetMask from affecting
        /// equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            DirectoryWatcherTemplateCfg cfg = obj as DirectoryWatcherTemplateCfg;
            if (cfg == null)
            {
                return false;
            }

            if (this.masks.Count != cfg.masks.Count) { return false; }
            foreach (string mask in this.masks)
            {
                if (!cfg.ContainsMask(mask)) { return false; }
            }
            foreach (string mask in cfg.masks)
            {
                if (!this.ContainsMask(mask)) { return false; }
            }

            if (this.exclusionMasks.Count != cfg.exclusionMasks.Count) { return false; }
            foreach (string mask in this.exclusionMasks)
            {
                if (!cfg.ContainsExclusionMask(mask)) { return false; }
            }
            foreach (string mask in cfg.exclusionMasks)
            {
                if (!this.ContainsExclusionMask(mask)) { return false; }
            }

            if (this.includeSubDirectories != cfg.includeSubDirectories) { return false; }
            if (this.watcherChangeTypes != cfg.watcherChangeTypes) { return false; }
            if (!this.triggerActionsCfg.Equals(cfg.triggerActionsCfg)) { return false; }

            return true;
        }

        /// <summary>
        /// Uses only the base hash. Instances that differ only in this class's fields share a hash
        /// code, which stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
