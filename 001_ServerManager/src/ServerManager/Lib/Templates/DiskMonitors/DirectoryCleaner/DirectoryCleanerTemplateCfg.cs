/*
 * Holds the settings of a directory-cleaning monitor template: the include and exclusion file
 * masks, whether an age limit in days is enforced, the limit itself and whether to recurse into
 * subdirectories. An instance is built from defaults, from another config, from a binary stream or
 * from a legacy directory config. SerializeOut writes the fields in the same order that the stream
 * constructor reads them. Setters and mask methods mark the config dirty only on a real change,
 * and saving clears that flag. The remaining overrides hand out the monitor, state, result, tree
 * node and view objects for this template type.
 */
using SM.DiskMonitor.Lib.Dirs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.TreeNodes;
using DirectoryCleanerResult = ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner.DirectoryCleanerResult;
using HostCfg = ServerManager.Lib.Hosts.HostCfg;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner
{
	[Serializable]
	public class DirectoryCleanerTemplateCfg : BaseDirectoryMonitorTemplateCfg, IFileSystemMaskCfg
	{
	    #region Constructors

	    /// <summary>
	    /// Starts from the defaults, which include the schedule named Daily when one exists.
	    /// </summary>
	    public DirectoryCleanerTemplateCfg(TemplateCfg templateCfg) :
			base(templateCfg)
		{
			SetDefaultValues();
		}

		public DirectoryCleanerTemplateCfg(TemplateCfg templateCfg, DirectoryCleanerTemplateCfg cfg) :
			base(templateCfg, cfg)
		{
			directoriesCfg = new DirectoriesCfg(templateCfg.Dats, cfg.DirectoriesCfg);
			// ToList gives this copy its own mask lists, so later edits here leave the source
			// config unchanged.
			masks = cfg.Masks.ToList();
			exclusionMasks = cfg.ExclusionMasks.ToList();
			enforceMaxDays = cfg.EnforceMaxDays;
			maxDays = cfg.MaxDays;
            recurse = cfg.recurse;
        }

		public DirectoryCleanerTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br)
		{
			// After the base data the stream holds: a version byte, a count byte and that many
			// include masks, the same for exclusion masks, then the enforce flag, a 16-bit day
			// limit and, from version 2 on, the recurse flag.
			byte version = br.ReadByte();
			// Versions 1 and 2 are accepted; 0 and anything above 2 are rejected.
			if ((version > VERSION_2) || (version == 0))
				throw new Exception("DirectoryCleanerTemplateCfg: Invalid version");

			byte count = br.ReadByte();
			for (int i = 0; i < count; i++)
			{
				masks.Add(br.ReadString());
			}

			count = br.ReadByte();
			for (int i = 0; i < count; i++)
			{
				exclusionMasks.Add(br.ReadString());
			}

			enforceMaxDays = br.ReadBoolean();
			maxDays = br.ReadUInt16();

			// Version 1 streams end before the recurse flag, so recurse keeps its default of
			// false.
			if (version > VERSION_1)
			{
				recurse = br.ReadBoolean();
			}
		}

		//Conversion Constructors
		public DirectoryCleanerTemplateCfg(TemplateCfg templateCfg, DirectoryCfg legacyDirCfg,
			SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg,
			Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyDirCfg, legacyDirCfg.DirectoryCleanerCfg, schedulesDat, scheduleGroupCfg, actionMappings)
		{
			// Legacy configs carry no recurse setting, so recurse stays false.
			masks = legacyDirCfg.DirectoryCleanerCfg.Masks.ToList();
			exclusionMasks = legacyDirCfg.DirectoryCleanerCfg.ExclusionMasks.ToList();
			enforceMaxDays = legacyDirCfg.DirectoryCleanerCfg.EnforceMaxDays;
			maxDays = legacyDirCfg.DirectoryCleanerCfg.MaxDays;
		}

		public DirectoryCleanerTemplateCfg(TemplateCfg templateCfg, DirectoryCfgTemplate legacyDirCfg,
			SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg,
			Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyDirCfg, legacyDirCfg.DirectoryCleanerCfg, schedulesDat, scheduleGroupCfg, actionMappings)
		{
			masks = legacyDirCfg.DirectoryCleanerCfg.Masks.ToList();
			exclusionMasks = legacyDirCfg.DirectoryCleanerCfg.ExclusionMasks.ToList();
			enforceMaxDays = legacyDirCfg.DirectoryCleanerCfg.EnforceMaxDays;
			maxDays = legacyDirCfg.DirectoryCleanerCfg.MaxDays;
		}

		#endregion

		#region Protected Members

		#region Member Variables

		private bool enforceMaxDays;
		private ushort maxDays;
		private bool recurse;

		/// <summary>
		/// Each list's count is stored in one byte, which is why AddMask and AddExclusionMask stop
		/// at 255 entries.
		/// </summary>
		private List<string> masks = new List<string>();
		private List<string> exclusionMasks = new List<string>();

		const int DEFAULT_MAX_DAYS = 30;
		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;

		#endregion

		#endregion

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// When no schedule named Daily exists, ScheduleId stays as the base defaults left it.
			ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Daily");
			if (scheduleCfg != null)
			{
				SchedulesCfg.ScheduleId = scheduleCfg.Id;
			}

			directoriesCfg = new DirectoriesCfg(templateCfg.Dats);
			// These values go through the properties, so any change from the field values marks
			// the config dirty.
			EnforceMaxDays = true;
			MaxDays = DEFAULT_MAX_DAYS;
            Recurse = false;
		}

		#region Public Properties

		public override TemplateTypes Type
		{
			get { return TemplateTypes.DirectoryCleaner; }
		}

		public override ITemplateDefinition Definition
		{
			get { return new DirectoryCleanerDefinition(); }
		}

		public override bool SupportsReportExecution
		{
			get { return false; }
		}

		#endregion


		#region IFileSystemMaskCfg Members

		public void ClearMasks()
		{
			if (masks.Count > 0)
			{
				masks.Clear();
				isDirty = true;
			}
		}

		/// <summary>
		/// Replaces the first entry equal to oldValue, but the new value is appended, so the mask
		/// moves to the end of the list. Returning right after the edit keeps the foreach from
		/// going on over a changed list. If oldValue is absent, nothing changes.
		/// </summary>
		public void SetMask(string oldValue, string newValue)
		{
			foreach (string mask in masks)
			{
				if (oldValue == mask)
				{
					masks.Remove(mask);
					masks.Add(newValue);
					isDirty = true;
					return;
				}
			}
		}

		/// <summary>
		/// Returns the live list, so edits made through it do not set isDirty.
		/// </summary>
		public List<string> Masks
		{
			get
			{
				return masks;
			}
		}

		public void AddMask(string mask)
		{
			if (!masks.Contains(mask))
			{
				// The cap is checked only for a mask not yet present, so adding a duplicate is
				// silently ignored even when the list is full.
				if (masks.Count == 255)
					throw new Exception("Maximum number of masks already in use.");

				masks.Add(mask);
				isDirty = true;
			}
		}

		public void RemoveMask(string mask)
		{
			if (masks.Contains(mask))
			{
				masks.Remove(mask);
				isDirty = true;
			}
		}

		public bool ContainsMask(string mask)
		{
			return masks.Contains(mask);
		}

		public void ClearExclusionMasks()
		{
			if (exclusionMasks.Count > 0)
			{
				exclusionMasks.Clear();
				isDirty = true;
			}
		}

		/// <summary>
		/// Works like SetMask, but on the exclusion list.
		/// </summary>
		public void SetExclusionMask(string oldValue, string newValue)
		{
			foreach (string mask in exclusionMasks)
			{
				if (oldValue == mask)
				{
					exclusionMasks.Remove(mask);
					exclusionMasks.Add(newValue);
					isDirty = true;
					return;
				}
			}
		}

		public List<string> ExclusionMasks
		{
			get
			{
				return exclusionMasks;
			}
		}

		public void AddExclusionMask(string mask)
		{
			if (!exclusionMasks.Contains(mask))
			{
				if (exclusionMasks.Count == 255)
					throw new Exception("Maximum number of exclusion masks already in use.");

				exclusionMasks.Add(mask);
				isDirty = true;
			}
		}

		public void RemoveExclusionMask(string mask)
		{
			if (exclusionMasks.Contains(mask))
			{
				exclusionMasks.Remove(mask);
				isDirty = true;
			}
		}

		public bool ContainsExclusionMask(string mask)
		{
			return exclusionMasks.Contains(mask);
		}

		#endregion

		public bool EnforceMaxDays
		{
			get
			{
				return enforceMaxDays;
			}
			set
			{
				if (enforceMaxDays != value)
				{
					enforceMaxDays = value;
					isDirty = true;
				}
			}
		}

		public ushort MaxDays
		{
			get
			{
				return maxDays;
			}

			set
			{
				if (maxDays != value)
				{
					maxDays = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Returns the cutoff as ticks: local midnight at the start of tomorrow minus MaxDays whole
		/// days. With MaxDays 30 that is midnight at the start of the day 29 days before today, so
		/// today counts as one of the days. With MaxDays 0 the cutoff is tomorrow's midnight.
		/// </summary>
		public long GetMinimumTicks() //Delete files older than x days
		{
			DateTime now = DateTime.Now;
            // Building the date from year, month and day drops the time of day, leaving today's
            // midnight.
            DateTime dt = new DateTime(now.Year, now.Month, now.Day);

            dt = dt.AddDays(1); //We want to delete it tomorrow

            DateTime computedDateTime = new DateTime(dt.Ticks);

            
			TimeSpan timeSpan = new TimeSpan(maxDays, 0, 0, 0);
			computedDateTime = computedDateTime.Subtract(timeSpan);

			return computedDateTime.Ticks;

		}

        public bool Recurse
        {
            get
            {
                return recurse;
            }
            set
            {
                if (recurse != value)
                {
                    recurse = value;
                    isDirty = true;
                }
            }
        }

		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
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
			return new DirectoryCleanerResult(br);
		}

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new DirectoryCleanerMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new DirectoryCleanerDocumentViewCtrl();
		}

		public override MonitorResult CreateResult()
		{
			return new DirectoryCleanerResult();
		}

		public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
		{
			return new DirectoryMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// Always writes version 2, so the recurse flag is always included, and the write order
			// must stay in step with the BinaryReader constructor.
			bw.Write(VERSION_2);
			// The byte casts rely on the 255-entry cap in the add methods.
			bw.Write((byte)masks.Count);
			foreach (string mask in masks)
			{
				bw.Write(mask);
			}

			bw.Write((byte)exclusionMasks.Count);
			foreach (string mask in exclusionMasks)
			{
				bw.Write(mask);
			}

			bw.Write(enforceMaxDays);
			bw.Write(maxDays);
			bw.Write(recurse);

			// Writing counts as saving, so both the new and the dirty flags are cleared.
			isNew = false;
			isDirty = false;
		}

		public override AsciiTable CreateSummaryHeader()
		{
			AsciiTable table = new AsciiTable();
			// The table has seven columns, and only the two numeric ones are right-aligned.
			table.AddColumn("Status", ServerManager.Lib.Formatting.Alignment.LEFT);
			table.AddColumn("Host", ServerManager.Lib.Formatting.Alignment.LEFT);
			table.AddColumn("Path", ServerManager.Lib.Formatting.Alignment.LEFT);
			table.AddColumn("Files Deleted", ServerManager.Lib.Formatting.Alignment.RIGHT);
			table.AddColumn("Size of Files", ServerManager.Lib.Formatting.Alignment.RIGHT);
			table.AddColumn("Message", ServerManager.Lib.Formatting.Alignment.LEFT);
			table.AddColumn("Time", ServerManager.Lib.Formatting.Alignment.LEFT);
			return table;
		}


		/// <summary>
		/// Masks are compared as sets, regardless of order: the counts must match and each side
		/// must contain every entry of the other.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
				return false;

			DirectoryCleanerTemplateCfg cfg = obj as DirectoryCleanerTemplateCfg;
			if (cfg == null)
				return false;

			if (masks.Count != cfg.masks.Count)
				return false;
			foreach (string mask in masks)
			{
				if (!cfg.ContainsMask(mask))
					return false;
			}
			foreach (string mask in cfg.masks)
			{
				if (!this.ContainsMask(mask))
					return false;
			}

			if (exclusionMasks.Count != cfg.exclusionMasks.Count)
				return false;
			foreach (string mask in exclusionMasks)
			{
				if (!cfg.ContainsExclusionMask(mask))
					return false;
			}
			foreach (string mask in cfg.exclusionMasks)
			{
				if (!this.ContainsExclusionMask(mask))
					return false;
			}

			if (this.enforceMaxDays != cfg.enforceMaxDays)
				return false;
            if (this.maxDays != cfg.maxDays)
                return false;
            if (this.recurse != cfg.recurse)
                return false;
            return true;
		}

		/// <summary>
		/// Uses only the base hash, so configs that differ only in these settings share a hash
		/// code. This still agrees with Equals, which first requires base equality.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override int HelpTopic
		{
			get { return 145; }
		}
	}
}
