/*
 * Configures a directory-size monitor template from a warning and a critical size threshold, each
 * with its own action list, plus a flag for measuring size on disk. An instance is built in one of
 * four ways: from defaults, by copying, from a binary stream, or from older directory
 * configurations. SerializeOut writes this class's data after the base class's data.
 * ValidateMonitor checks that warning thresholds sit below critical ones. IsDirty, Equals,
 * References and RemoveReferences extend the base class across the four threshold and action
 * objects. The remaining overrides are factories that pass the base templateCfg to this monitor
 * kind's state, result, monitor, detail view and tree-node types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Groups;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.TreeNodes;
using SM.DiskMonitor.Lib;
using SM.DiskMonitor.Lib.Dirs;
using HostCfg = ServerManager.Lib.Hosts.HostCfg;
using ActionsCfg = ServerManager.Lib.Actions.ActionsCfg;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectorySize {
	[Serializable]
	public class DirectorySizeTemplateCfg : BaseDirectoryMonitorTemplateCfg {
		private const int DEFAULT_WARNING_MIN = 10;
        private const SizeThresholdUnits DEFAULT_WARNING_UNITS = SizeThresholdUnits.GB;
        private const int DEFAULT_WARNING_CHANGE_MIN = 10;
        private const SizeThresholdUnits DEFAULT_WARNING_CHANGE_UNITS = SizeThresholdUnits.GB;

		private const int DEFAULT_CRITICAL_MIN = 20;
        private const SizeThresholdUnits DEFAULT_CRITICAL_UNITS = SizeThresholdUnits.GB;
        private const int DEFAULT_CRITICAL_CHANGE_MIN = 20;
        private const SizeThresholdUnits DEFAULT_CRITICAL_CHANGE_UNITS = SizeThresholdUnits.GB;

		private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

		private SizeCfg warningSizeCfg;
		private ActionsCfg warningActionsCfg;
		private SizeCfg criticalSizeCfg;
		private ActionsCfg criticalActionsCfg;
		private bool calculateSizeOnDisk;

        public DirectorySizeTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg) {
			SetDefaultValues();
		}

        public DirectorySizeTemplateCfg(TemplateCfg templateCfg, DirectorySizeTemplateCfg cfg)
			: base(templateCfg, cfg) {
			// Each threshold and action object is rebuilt through its own constructor, so the copy
			// works on separate instances from cfg's.
			warningSizeCfg = new SizeCfg(cfg.WarningSizeCfg);
			warningActionsCfg = new ActionsCfg(cfg.WarningActionsCfg);
			criticalSizeCfg = new SizeCfg(cfg.CriticalSizeCfg);
			criticalActionsCfg = new ActionsCfg(cfg.CriticalActionsCfg);
            calculateSizeOnDisk = cfg.calculateSizeOnDisk;
		}

        public DirectorySizeTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br) {
			// The base class reads its data first and this version byte follows it, mirroring the
			// order SerializeOut writes.
			byte version = br.ReadByte();
			if (version > VERSION_2 || version == 0) {
				throw new Exception("DirectorySizeTemplateCfg: Invalid version");
			}

			// The four objects are read in a fixed order: warning size, warning actions, critical
			// size, critical actions. Changing this order breaks existing data.
			warningSizeCfg = new SizeCfg(br);
			warningActionsCfg = new ActionsCfg(br);
			criticalSizeCfg = new SizeCfg(br);
			criticalActionsCfg = new ActionsCfg(br);
            // Version 1 data has no size-on-disk flag, so it is not read here.
            if (version > VERSION_1) {
                calculateSizeOnDisk = br.ReadBoolean();
            }
		}

		//import from older version
        public DirectorySizeTemplateCfg(TemplateCfg templateCfg, DirectoryCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, actionMappings) {
			// Each legacy size setting carries its own actions and action rules, and
			// actionMappings supplies the ActionCfg objects that the new lists use. Neither import
			// constructor assigns calculateSizeOnDisk.
			warningSizeCfg = new SizeCfg(legacyCfg.WarningSizeCfg);
			warningActionsCfg = new ActionsCfg(legacyCfg.WarningSizeCfg.ActionsCfg, legacyCfg.WarningSizeCfg.ActionRulesCfg, actionMappings);
			criticalSizeCfg = new SizeCfg(legacyCfg.CriticalSizeCfg);
            criticalActionsCfg = new ActionsCfg(legacyCfg.CriticalSizeCfg.ActionsCfg, legacyCfg.CriticalSizeCfg.ActionRulesCfg, actionMappings);
		}

		//imports templates from older version
        public DirectorySizeTemplateCfg(TemplateCfg templateCfg, DirectoryCfgTemplate legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, actionMappings) {
            // This uses the same mapping as the import above, but its source is a legacy template
            // rather than a single legacy directory configuration.
            warningSizeCfg = new SizeCfg(legacyCfg.WarningSizeCfg);
            warningActionsCfg = new ActionsCfg(legacyCfg.WarningSizeCfg.ActionsCfg, legacyCfg.WarningSizeCfg.ActionRulesCfg, actionMappings);
            criticalSizeCfg = new SizeCfg(legacyCfg.CriticalSizeCfg);
            criticalActionsCfg = new ActionsCfg(legacyCfg.CriticalSizeCfg.ActionsCfg, legacyCfg.CriticalSizeCfg.ActionRulesCfg, actionMappings);
		}

		public override void SetDefaultValues() {
			// Base defaults run first, so the 90-day retention set next overrides whatever the
			// base chose.
			base.SetDefaultValues();

			RetainHistoryDays = 90;

			// Assigning through the properties rather than the fields marks this object dirty.
			WarningSizeCfg = new SizeCfg();
			WarningActionsCfg = new ActionsCfg();
			CriticalSizeCfg = new SizeCfg();
			CriticalActionsCfg = new ActionsCfg();

			// Defaults turn both maximum checks on, with warning at 10 GB and critical at 20 GB.
			// Change checks are off but preset to 10 GB and 20 GB. These defaults pass
			// ValidateMonitor because 10 GB is below 20 GB.
			WarningSizeCfg.MaxEnabled = true;
            WarningSizeCfg.MaxThreshold = DEFAULT_WARNING_MIN;
			WarningSizeCfg.MaxUnits = DEFAULT_WARNING_UNITS;
            
			WarningSizeCfg.DeltaEnabled = false;
            WarningSizeCfg.DeltaThreshold = DEFAULT_WARNING_CHANGE_MIN;
            WarningSizeCfg.DeltaUnits = DEFAULT_WARNING_CHANGE_UNITS;

			CriticalSizeCfg.MaxEnabled = true;
			CriticalSizeCfg.MaxThreshold = DEFAULT_CRITICAL_MIN;
			CriticalSizeCfg.MaxUnits = DEFAULT_CRITICAL_UNITS;

            CriticalSizeCfg.DeltaEnabled = false;
			CriticalSizeCfg.DeltaThreshold = DEFAULT_CRITICAL_CHANGE_MIN;
			CriticalSizeCfg.DeltaUnits = DEFAULT_CRITICAL_CHANGE_UNITS;

            CalculateSizeOnDisk = false;
		}

		public override bool IsDirty {
			get {
				// The template is dirty if the base, the directory list, any of the four threshold
				// or action objects, or this object's own fields changed. The first dirty part
				// found ends the check.
				if (base.IsDirty) {
					return true;
				}
				if (directoriesCfg.IsDirty) {
					return true;
				}
				if (warningSizeCfg.IsDirty) {
					return true;
				}
				if (warningActionsCfg.IsDirty) {
					return true;
				}
				if (criticalSizeCfg.IsDirty) {
					return true;
				}
				if (criticalActionsCfg.IsDirty) {
					return true;
				}
				return isDirty;
			}
		}

		public override TemplateTypes Type {
			get { return TemplateTypes.DirectorySize; }
		}

		public override ITemplateDefinition Definition {
			// Each access returns a new definition object.
			get { return new DirectorySizeDefinition(); }
		}

		public SizeCfg WarningSizeCfg {
			get {
				return warningSizeCfg;
			}
			// Replacing the whole object marks this template dirty. Edits inside the object are
			// picked up through IsDirty instead.
			set {
				warningSizeCfg = value;
				isDirty = true;
			}
		}

		public ActionsCfg WarningActionsCfg {
			get {
				return warningActionsCfg;
			}
			set {
				warningActionsCfg = value;
				isDirty = true;
			}
		}

		public SizeCfg CriticalSizeCfg {
			get {
				return criticalSizeCfg;
			}
			set {
				criticalSizeCfg = value;
				isDirty = true;
			}
		}

		public ActionsCfg CriticalActionsCfg {
			get {
				return criticalActionsCfg;
			}
			set {
				criticalActionsCfg = value;
				isDirty = true;
			}
		}

		public bool CalculateSizeOnDisk {
			get { return calculateSizeOnDisk; }
			set {
				// Assigning the current value leaves isDirty unchanged.
				if (calculateSizeOnDisk != value) {
					calculateSizeOnDisk = value;
					isDirty = true;
				}
			}
		}

		public override bool References(ActionCfg actionCfg) {
			// An action counts as referenced if the base or either threshold's action list uses
			// it.
			if (base.References(actionCfg)) {
				return true;
			}
			if (warningActionsCfg.References(actionCfg)) {
				return true;
			}
			if (criticalActionsCfg.References(actionCfg)) {
				return true;
			}
			return false;
		}

		public override void RemoveReferences(ActionCfg actionCfg) {
			// Removal is applied to the base and both lists regardless of which of them held the
			// action.
			base.RemoveReferences(actionCfg);
			warningActionsCfg.RemoveReference(actionCfg);
			criticalActionsCfg.RemoveReference(actionCfg);
		}

		public override BaseTemplateCfgCtrl CreateCfgCtrl() {
			return new TemplateCfgCtrl();
		}

		/// <summary>
		/// State, monitor and tree node are built from the base templateCfg rather than from this
		/// object.
		/// </summary>
		public override BaseMonitorStateDat GetState(HostCfg hostCfg) {
			return new StateDat(hostCfg, templateCfg);
		}

		public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br) {
			return new StateDat(hostCfg, templateCfg, version, br);
		}

		public override MonitorResult ReadResult(BinaryReader br) {
			return new DirectorySizeResult(br);
		}

		public override MonitorResult ReadResultFromPacket(BinaryReader br) {
			return new DirectorySizeResult(br, true);
		}

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer) {
			return new DirectorySizeMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl() {
			return new DirectorySizeDocumentViewCtrl();
		}

		public override MonitorResult CreateResult() {
			return new DirectorySizeResult();
		}

		public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg) {
			return new DirectoryMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
		}

		public override void SerializeOut(BinaryWriter bw) {
			// The layout is: base data, the version byte (always 2), the four objects in the order
			// the stream constructor reads them, then the size-on-disk flag.
			base.SerializeOut(bw);

			bw.Write(VERSION_2);

			warningSizeCfg.SerializeOut(bw);
			warningActionsCfg.SerializeOut(bw);
			criticalSizeCfg.SerializeOut(bw);
            criticalActionsCfg.SerializeOut(bw);
            bw.Write(calculateSizeOnDisk);

			isNew = false;
			isDirty = false;
		}

		public override void ValidateMonitor() {
			// Maximum thresholds are compared only when both are enabled. If either uses Percent,
			// both must, and warning must be strictly lower. For example, 80 against 90 passes,
			// while 90 against 80 or 90 against 90 throws. Mixing Percent with GB throws.
			// Otherwise both are converted to bytes, so 10 GB against 20 GB passes and 20 GB
			// against 10 GB throws.
			if (warningSizeCfg.MaxEnabled && criticalSizeCfg.MaxEnabled) {
                if (warningSizeCfg.MaxUnits == SizeThresholdUnits.Percent || criticalSizeCfg.MaxUnits == SizeThresholdUnits.Percent) {
                    if (warningSizeCfg.MaxUnits == SizeThresholdUnits.Percent && criticalSizeCfg.MaxUnits == SizeThresholdUnits.Percent) {
                        if (warningSizeCfg.MaxThreshold >= criticalSizeCfg.MaxThreshold) {
                            throw new Exception("Please set the minimum warning threshold to a value less than the critical threshold.");
                        }
                    } else {
                        throw new Exception("When specifying a percentage threshold, both warning and critical thresholds must be set to percentage.");
                    }
                } else {
                    if (warningSizeCfg.GetMaxThresholdBytes() >= criticalSizeCfg.GetMaxThresholdBytes()) {
                        throw new Exception("Please set the minimum warning threshold to a value less than the critical threshold.");
                    }
                }
			}
            
			// Change thresholds follow the same rules, again only when both are enabled. Mixing
			// Percent with a size unit throws, and a warning equal to or above critical throws.
			if (warningSizeCfg.DeltaEnabled && criticalSizeCfg.DeltaEnabled) {
                if (warningSizeCfg.DeltaUnits == SizeThresholdUnits.Percent || criticalSizeCfg.DeltaUnits == SizeThresholdUnits.Percent) {
                    if (warningSizeCfg.DeltaUnits == SizeThresholdUnits.Percent && criticalSizeCfg.DeltaUnits == SizeThresholdUnits.Percent) {
                        if (warningSizeCfg.DeltaUnits == criticalSizeCfg.DeltaUnits && warningSizeCfg.DeltaThreshold >= criticalSizeCfg.DeltaThreshold) {
                            throw new Exception("Please set the change in directory size warning threshold to a value less than the critical threshold.");
                        }
                    } else {
                        throw new Exception("When specifying a percentage threshold, both warning and critical thresholds must be set to percentage.");
                    }
                } else {
                    if (warningSizeCfg.GetDeltaThresholdBytes() >= criticalSizeCfg.GetDeltaThresholdBytes()) {
                        throw new Exception("Please set the change in directory size warning threshold to a value less than the critical threshold.");
                    }
                }
            }
		}

		public override AsciiTable CreateSummaryHeader() {
			// There are eight columns. Text columns are left-aligned; size, count and percentage
			// columns are right-aligned.
			AsciiTable table = new AsciiTable();
			table.AddColumn("Status", Alignment.LEFT);
			table.AddColumn("Host", Alignment.LEFT);
			table.AddColumn("Directory", Alignment.LEFT);
			table.AddColumn("Size", Alignment.RIGHT);
			table.AddColumn("Files", Alignment.RIGHT);
			table.AddColumn("Sub-Directories", Alignment.RIGHT);
			table.AddColumn("% of Disk", Alignment.RIGHT);
			table.AddColumn("Message", Alignment.LEFT);
			return table;
		}

		public override bool Equals(object obj) {
			// Base state must match first. Then each threshold and action object and the
			// size-on-disk flag are compared.
			if (!base.Equals(obj)) {
				return false;
			}

			DirectorySizeTemplateCfg cfg = obj as DirectorySizeTemplateCfg;
			if (cfg == null) {
				return false;
			}

			if (!warningSizeCfg.Equals(cfg.warningSizeCfg)) {
				return false;
			}

			if (!warningActionsCfg.Equals(cfg.warningActionsCfg)) {
				return false;
			}

			if (!criticalSizeCfg.Equals(cfg.criticalSizeCfg)) {
				return false;
			}

			if (!criticalActionsCfg.Equals(cfg.criticalActionsCfg)) {
				return false;
			}

            if (calculateSizeOnDisk != cfg.calculateSizeOnDisk) {
                return false;
            }

            return true;
		}

		public override int GetHashCode() {
			// The hash uses only base state, so templates that differ only in thresholds can share
			// a hash while Equals still tells them apart.
			return base.GetHashCode();
		}
	}
}
