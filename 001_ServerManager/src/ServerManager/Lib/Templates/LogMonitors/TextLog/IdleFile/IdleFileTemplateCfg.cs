/*
 * Holds the settings of an idle-file log-monitor template: a list of file masks, a flag for
 * ignoring file-not-found errors and a set of critical actions, on top of the base template
 * settings. An instance is built fresh with defaults, copied from another instance, read from a
 * binary stream, or converted from one of four legacy log or directory configurations. Each legacy
 * constructor starts the template with one mask, and the matching AddMask overload appends more.
 * SerializeOut writes the base data, a version byte, the mask count, each mask, the flag and the
 * critical actions, and the BinaryReader constructor must read them back in that same order. The
 * class also creates the monitor, its state, its results, its config control and its tree node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;
using SM.LogManager.Lib.Logs.TextLogDirectories;
using SM.LogManager.Lib.Logs.TextLogDirectories.Templates;
using SM.LogManager.Lib.Logs.TextLogs;
using SM.LogManager.Lib.Logs.TextLogs.Templates;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile {
    /// <summary>
    /// Masks are stored in insertion order. Equals and SerializeOut use that order, while MaskCfgs
    /// returns them sorted by name.
    /// </summary>
    [Serializable]
    public class IdleFileTemplateCfg : BaseTemplateTypeCfg, IMasksCfg {
        /// <summary>
        /// Name lookups walk this list with String.Compare(string, string), which is
        /// case-sensitive, so "A.log" and "a.log" count as different masks.
        /// </summary>
        private List<MaskCfg> maskCfgs = new List<MaskCfg>();
        private bool ignoreFileNotFoundErrors;
        /// <summary>
        /// Each constructor shown assigns this field, directly or through SetDefaultValues.
        /// IsDirty, References, RemoveReferences, Equals and SerializeOut all dereference it.
        /// </summary>
        private ActionsCfg criticalActionsCfg;

        /// <summary>
        /// Written after the base data. The reader accepts only this value and rejects 0 or
        /// anything larger.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// This ctor is called when first adding this template type
        /// </summary>
        public IdleFileTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg) {
            // Runs after the base constructor, so templateCfg.Dats can be used to look up the
            // default schedule. The new and dirty flags make the template count as unsaved.
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        /// <summary>
        /// Copy constructor: each mask and the critical actions are rebuilt as new objects rather
        /// than shared with the source list.
        /// </summary>
        public IdleFileTemplateCfg(TemplateCfg templateCfg, IdleFileTemplateCfg cfg)
            : base(templateCfg, cfg) {
            foreach (MaskCfg maskCfg in cfg.maskCfgs) {
                this.maskCfgs.Add(new MaskCfg(maskCfg));
            }

            this.ignoreFileNotFoundErrors = cfg.ignoreFileNotFoundErrors;
            this.criticalActionsCfg = new ActionsCfg(cfg.CriticalActionsCfg);
        }

        public IdleFileTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br) {
            // A byte of 0 or 2 or more throws before any field is read, so a stream from an
            // unknown layout is not partly loaded.
            byte version = br.ReadByte();
            if ((version > VERSION_1) || (version == 0)) {
                throw new Exception("IdleFileTemplateCfg: Invalid version");
            }

            // The mask count is a ushort, matching what SerializeOut writes.
            ushort len = br.ReadUInt16();
            for (ushort ii = 0; ii < len; ii++) {
                // Each mask is read with the template's Dats, as it is in AddMask(string).
                this.maskCfgs.Add(new MaskCfg(templateCfg.Dats, br));
            }

            this.ignoreFileNotFoundErrors = br.ReadBoolean();
            this.criticalActionsCfg = new ActionsCfg(br);
        }

        /// <summary>
        /// Converts a legacy LogCfg: its poll schedule and error config go to the base, and
        /// actionMappings is passed on for building actions.
        /// </summary>
        public IdleFileTemplateCfg(TemplateCfg templateCfg,
                                   LogCfg legacyCfg,
                                   SchedulesDat schedulesDat,
                                   ScheduleGroupCfg scheduleGroupCfg,
                                   Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.PollSchedule, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings) {
            // If a schedule named "Every 01 Minutes" exists, it replaces the schedule the base
            // constructor set from the legacy poll schedule; otherwise that schedule stays.
            ScheduleCfg every01MinutesScheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (every01MinutesScheduleCfg != null) {
                SchedulesCfg.ScheduleId = every01MinutesScheduleCfg.Id;
            }

            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
            this.ignoreFileNotFoundErrors = false;
            // Critical actions are built from the legacy idle-file settings through the same
            // actionMappings.
            this.criticalActionsCfg = new ActionsCfg(legacyCfg.IdleFileCfg, actionMappings);
        }

        /// <summary>
        /// Unlike AddMask(string), this neither checks for a duplicate name nor sets isDirty.
        /// </summary>
        public void AddMask(TemplateCfg templateCfg,
                            LogCfg legacyCfg) {
            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
        }

        /// <summary>
        /// Same conversion as the LogCfg constructor, for a legacy LogTemplateCfg.
        /// </summary>
        public IdleFileTemplateCfg(TemplateCfg templateCfg,
                                   LogTemplateCfg legacyCfg,
                                   SchedulesDat schedulesDat,
                                   ScheduleGroupCfg scheduleGroupCfg,
                                   Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.PollSchedule, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings) {
            ScheduleCfg every01MinutesScheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (every01MinutesScheduleCfg != null) {
                SchedulesCfg.ScheduleId = every01MinutesScheduleCfg.Id;
            }

            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
            this.ignoreFileNotFoundErrors = false;
            this.criticalActionsCfg = new ActionsCfg(legacyCfg.IdleFileCfg, actionMappings);
        }

        public void AddMask(TemplateCfg templateCfg,
                            LogTemplateCfg legacyCfg) {
            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
        }

        /// <summary>
        /// Same conversion for a legacy directory and its mask; the poll schedule, error config and
        /// idle-file settings come from the mask, and both objects build the new mask.
        /// </summary>
        public IdleFileTemplateCfg(TemplateCfg templateCfg,
                                   DirectoryCfg legacyDirCfg,
                                   SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg,
                                   SchedulesDat schedulesDat,
                                   ScheduleGroupCfg scheduleGroupCfg,
                                   Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.PollSchedule, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings) {
            ScheduleCfg every01MinutesScheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (every01MinutesScheduleCfg != null) {
                SchedulesCfg.ScheduleId = every01MinutesScheduleCfg.Id;
            }

            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
            this.ignoreFileNotFoundErrors = false;
            this.criticalActionsCfg = new ActionsCfg(legacyCfg.IdleFileCfg, actionMappings);
        }

        /// <summary>
        /// Appends another legacy directory mask without a name check or dirty flag.
        /// </summary>
        public void AddMask(TemplateCfg templateCfg,
                            DirectoryCfg legacyDirCfg,
                            SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg) {
            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
        }

        /// <summary>
        /// Same conversion for a legacy directory template and mask template pair.
        /// </summary>
        public IdleFileTemplateCfg(TemplateCfg templateCfg,
                                   DirectoryTemplateCfg legacyDirCfg,
                                   MaskTemplateCfg legacyCfg,
                                   SchedulesDat schedulesDat,
                                   ScheduleGroupCfg scheduleGroupCfg,
                                   Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.PollSchedule, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings) {
            ScheduleCfg every01MinutesScheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (every01MinutesScheduleCfg != null) {
                SchedulesCfg.ScheduleId = every01MinutesScheduleCfg.Id;
            }

            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
            this.ignoreFileNotFoundErrors = false;
            this.criticalActionsCfg = new ActionsCfg(legacyCfg.IdleFileCfg, actionMappings);
        }

        public void AddMask(TemplateCfg templateCfg,
                            DirectoryTemplateCfg legacyDirCfg,
                            MaskTemplateCfg legacyCfg) {
            this.maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
        }

        public override TemplateTypes Type {
            get {
                return TemplateTypes.IdleFile;
            }
        }

        /// <summary>
        /// Returns a new definition object on every call.
        /// </summary>
        public override ITemplateDefinition Definition {
            get {
                return new IdleFileDefinition();
            }
        }

        /// <summary>
        /// True if the base reports a change, or the critical actions or any mask do. Checks stop
        /// at the first changed part.
        /// </summary>
        public override bool IsDirty {
            get {
                if (base.IsDirty) {
                    return true;
                }

                if (this.criticalActionsCfg.IsDirty) {
                    return true;
                }

                foreach (MaskCfg cfg in this.maskCfgs) {
                    if (cfg.IsDirty) {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Builds a new list on each call, so adding to or removing from it leaves the stored masks
        /// alone; the items are the same mask objects.
        /// </summary>
        public List<IMaskCfg> IMaskCfgs {
            get {
                List<IMaskCfg> cfgs = new List<IMaskCfg>();
                foreach (IMaskCfg cfg in this.maskCfgs) {
                    cfgs.Add(cfg);
                }

                return cfgs;
            }
        }

        public bool IgnoreFileNotFoundErrors {
            get {
                return this.ignoreFileNotFoundErrors;
            }

            // Only an actual change of value marks the template dirty.
            set {
                if (this.ignoreFileNotFoundErrors != value) {
                    this.ignoreFileNotFoundErrors = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing if a mask with exactly this name already exists.
        /// </summary>
        public bool AddMask(string name) {
            if (!this.ContainsMask(name)) {
                this.maskCfgs.Add(new MaskCfg(this.templateCfg.Dats, name));
                this.isDirty = true;
                return true;
            }
            return false;
        }

        public bool ContainsMask(string name) {
            foreach (MaskCfg maskCfg in this.maskCfgs) {
                if (String.Compare(maskCfg.Name, name) == 0) {
                    return true;
                }
            }

            return false;
        }

        public IMaskCfg GetMask(string name) {
            foreach (MaskCfg maskCfg in this.maskCfgs) {
                if (String.Compare(maskCfg.Name, name) == 0) {
                    return maskCfg;
                }
            }

            return null;
        }

        /// <summary>
        /// Iterates over a ToList snapshot so the Remove inside the loop does not break the
        /// enumeration. Every mask with the name is removed, which matters because the legacy
        /// AddMask overloads can add duplicates.
        /// </summary>
        public bool RemoveMask(string name) {
            bool removed = false;
            foreach (MaskCfg maskCfg in this.maskCfgs.ToList()) {
                if (String.Compare(maskCfg.Name, name) == 0) {
                    this.maskCfgs.Remove(maskCfg);
                    this.isDirty = true;
                    removed = true;
                }
            }

            return removed;
        }

        /// <summary>
        /// An empty list returns false and leaves the dirty flag alone.
        /// </summary>
        public bool ClearMasks() {
            if (this.maskCfgs.Count > 0) {
                this.maskCfgs.Clear();
                this.isDirty = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sorted by name into a new array on each call. For example, masks added as "b.txt" then
        /// "a.log" come back as "a.log", "b.txt".
        /// </summary>
        public MaskCfg[] MaskCfgs {
            get {
                return this.maskCfgs.OrderBy(i => i.Name).ToArray<MaskCfg>();
            }
        }

        public ActionsCfg CriticalActionsCfg {
            get {
                return this.criticalActionsCfg;
            }

            // Marks the template dirty on any assignment, even of the same object.
            // SetDefaultValues goes through this setter.
            set {
                this.criticalActionsCfg = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// True if the base settings or the critical actions point at the action.
        /// </summary>
        public override bool References(ActionCfg actionCfg) {
            if (base.References(actionCfg)) {
                return true;
            }

            if (this.criticalActionsCfg.References(actionCfg)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the action from both the base settings and the critical actions.
        /// </summary>
        public override void RemoveReferences(ActionCfg actionCfg) {
            base.RemoveReferences(actionCfg);

            this.criticalActionsCfg.RemoveReference(actionCfg);
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl() {
            return new TemplateCfgCtrl();
        }

        /// <summary>
        /// A fresh state for the host. The overload below restores a state from the stream with the
        /// given version.
        /// </summary>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg) {
            return new StateDat(hostCfg, this.templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg,
                                                     byte version,
                                                     BinaryReader br) {
            return new StateDat(hostCfg, this.templateCfg, version, br);
        }

        public override MonitorResult ReadResult(BinaryReader br) {
            return new IdleFileResult(br);
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg,
                                                  DateTime startDateTime,
                                                  IMonitorObserver observer) {
            return new IdleFileMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override MonitorResult CreateResult() {
            return new IdleFileResult();
        }

        public override MonitorTreeNode CreateTreeNode(IMainForm mainForm,
                                                       HostCfg cfg) {
            return new BaseFileMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, this.templateCfg));
        }

        /// <summary>
        /// Six columns, with the idle time span right-aligned.
        /// </summary>
        public override AsciiTable CreateSummaryHeader() {
            AsciiTable table = new AsciiTable();
            table.AddColumn("Status", Alignment.LEFT);
            table.AddColumn("Host", Alignment.LEFT);
            table.AddColumn("Log", Alignment.LEFT);
            table.AddColumn("Idle Time Span", Alignment.RIGHT);
            table.AddColumn("Message", Alignment.LEFT);
            table.AddColumn("Time", Alignment.LEFT);
            return table;
        }

        /// <summary>
        /// Finds the mask that produced a file name. If the host has a stored state, the file name
        /// is looked up in the last result and the item's Key is treated as a mask name. For
        /// example, an item with FileName "x.log" and Key "*.log" returns the mask named "*.log" if
        /// it still exists. When a state exists but nothing matches, null is returned without
        /// searching the disk. The file system is listed only when there is no state.
        /// </summary>
        public IMaskCfg GetMaskFromFileName(HostCfg hostCfg,
                                            string fileName) {
            StateDat stateDat = TemplateFactory.GetState(hostCfg, this.templateCfg) as StateDat;
            if (stateDat != null) {
                IdleFileResult result = stateDat.Result as IdleFileResult;
                if (result != null) {
                    foreach (IdleFileResultItem item in result.Items) {
                        if (item.FileName == fileName) {
                            MaskCfg maskCfg = this.GetMask(item.Key) as MaskCfg;
                            if (maskCfg != null) {
                                return maskCfg;
                            }
                        }
                    }
                }
            } else {
                // Runs the listing under the host's credentials. The using block disposes the
                // impersonation on both the early return and the normal exit.
                using (new Impersonation(hostCfg)) {
                    foreach (MaskCfg maskCfg in this.maskCfgs) {
                        // Masks are tried in insertion order, so if two masks match the same file,
                        // the first one added wins.
                        foreach (string item in maskCfg.GetMatchingFiles(hostCfg, true)) {
                            if (item == fileName) {
                                return maskCfg;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The write order here must mirror the BinaryReader constructor field for field.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.Write((ushort) this.maskCfgs.Count);
            foreach (MaskCfg maskCfg in this.maskCfgs) {
                maskCfg.SerializeOut(bw);
            }

            bw.Write(this.ignoreFileNotFoundErrors);
            this.criticalActionsCfg.SerializeOut(bw);

            // After writing, the template counts as saved and no longer new.
            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// The one-minute schedule replaces the base default only if a schedule with that name
        /// exists. The critical actions start as an empty ActionsCfg.
        /// </summary>
        public override void SetDefaultValues() {
            base.SetDefaultValues();

            ScheduleCfg every01MinutesScheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (every01MinutesScheduleCfg != null) {
                SchedulesCfg.ScheduleId = every01MinutesScheduleCfg.Id;
            }
            IgnoreFileNotFoundErrors = false;
            CriticalActionsCfg = new ActionsCfg();
        }

        /// <summary>
        /// Throws with a user-facing message when no mask has been defined.
        /// </summary>
        public void ValidateMasks() {
            if (this.maskCfgs.Count == 0) {
                throw new Exception("Please select at least one file or search mask (e.g. <yyyyMMdd>.log or *.txt).");
            }
        }

        /// <summary>
        /// Masks are compared position by position, so the same masks added in a different order
        /// make two templates unequal.
        /// </summary>
        public override bool Equals(object obj) {
            if (!base.Equals(obj)) {
                return false;
            }

            IdleFileTemplateCfg cfg = obj as IdleFileTemplateCfg;
            if (cfg == null) {
                return false;
            }

            if (this.maskCfgs.Count != cfg.maskCfgs.Count) {
                return false;
            }
            for (int i = 0; i < this.maskCfgs.Count; i++) {
                if (!this.maskCfgs[i].Equals(cfg.maskCfgs[i])) {
                    return false;
                }
            }

            if (this.ignoreFileNotFoundErrors != cfg.ignoreFileNotFoundErrors) {
                return false;
            }

            if (!this.criticalActionsCfg.Equals(cfg.criticalActionsCfg)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses only the base hash. This stays consistent with Equals, since equal objects must
        /// first be equal under base.Equals.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

}
