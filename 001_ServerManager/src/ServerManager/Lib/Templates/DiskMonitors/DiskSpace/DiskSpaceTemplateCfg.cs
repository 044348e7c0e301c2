/*
 * Holds the settings for a disk-space monitor template: one size-threshold entry per net name, a
 * list of share exclusions, a scan-all flag, and the warning and critical action sets. A new
 * instance gets its defaults, and an instance can also be built as a deep copy, read from a binary
 * stream in the version 1 or version 2 layout, or converted from a legacy disk-monitor host and
 * disk configuration. Mutators set isDirty, and IsDirty also checks the child configurations.
 * SerializeOut writes the version 2 layout and clears the new and dirty flags. The factory
 * overrides build the monitor, state, result, control and tree-node objects tied to templateCfg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
	[Serializable]
	public class DiskSpaceTemplateCfg : BaseTemplateTypeCfg, INetNamesCfg
	{
		/// <summary>
		/// Layout markers for the serialized stream; SerializeOut always writes VERSION_2, and the
		/// reader still accepts VERSION_1.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		/// <summary>
		/// When set to true through the property, netNameCfgs is reduced to a single entry with an
		/// empty name, which acts as the fallback for every share.
		/// </summary>
		private bool scanAllDiskShares = false;
		private bool ignoreNetNameNotFoundErrors = false;
		private List<NetNameCfg> netNameCfgs = new List<NetNameCfg>();
		private List<string> exclusions = new List<string>();
		private ServerManager.Lib.Actions.ActionsCfg warningActionsCfg = null;
		private ServerManager.Lib.Actions.ActionsCfg criticalActionsCfg = null;

		/// <summary>
		/// SetDefaultValues turns ScanAllDiskShares on, so a new template starts with one
		/// empty-named fallback entry; the new and dirty flags make sure it is saved.
		/// </summary>
		public DiskSpaceTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
		{
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Net names and both action sets are deep copied and exclusions go into a new list, so
		/// editing the copy leaves the source untouched.
		/// </summary>
		public DiskSpaceTemplateCfg(TemplateCfg templateCfg, DiskSpaceTemplateCfg cfg) : base(templateCfg, cfg)
		{
			scanAllDiskShares = cfg.scanAllDiskShares;
			ignoreNetNameNotFoundErrors = cfg.ignoreNetNameNotFoundErrors;
			foreach (var t in cfg.netNameCfgs)
			{
				netNameCfgs.Add(new NetNameCfg(t));
			}
			exclusions = cfg.Exclusions.ToList();
			warningActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(cfg.warningActionsCfg);
			criticalActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(cfg.criticalActionsCfg);
		}

		/// <summary>
		/// Reads fields in the order SerializeOut writes them. If the first byte is 1, a
		/// NetNamesCfg block follows and then a second version byte that must also be 1. Any other
		/// first byte must be 1 or 2, otherwise an exception is thrown.
		/// </summary>
		public DiskSpaceTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
		{
			byte ver = br.ReadByte();
			ServerManager.Lib.IO.NetNamesCfg netNames = null;
			if (ver == VERSION_1)
			{
				netNames = new ServerManager.Lib.IO.NetNamesCfg(br);
				// In the version 1 layout this second byte selects the layout of the rest of the
				// stream.
				ver = br.ReadByte();
				if (ver > VERSION_1 || ver == 0)
				{
					throw (new Exception("DiskSpaceTemplateCfg: Invalid version"));
				}

				scanAllDiskShares = netNames.ScanAllDiskShares;
				exclusions = netNames.Exclusions;
			}

			if (ver > VERSION_2 || ver == 0)
			{
				throw (new Exception("DiskSpaceTemplateCfg: Invalid version"));
			}

			// Version 1 stored one warning threshold and one critical threshold for all shares, so
			// each created entry receives the same pair of SizeCfg values.
			if (ver == VERSION_1)
			{
				SizeCfg warningSizeCfg = new SizeCfg(br);
				warningActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(br);
				SizeCfg criticalSizeCfg = new SizeCfg(br);
				criticalActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(br);

				if (scanAllDiskShares)
				{
					// An empty name marks the fallback entry that GetNetName returns when no name
					// matches.
					NetNameCfg nnCfg = new NetNameCfg(templateCfg.Dats, string.Empty);
					nnCfg.WarningSizeCfg = warningSizeCfg;
					nnCfg.CriticalSizeCfg = criticalSizeCfg;
					netNameCfgs.Add(nnCfg);
				}
				else
				{
					foreach (var t in netNames.NetNames)
					{
						NetNameCfg nnCfg = new NetNameCfg(templateCfg.Dats, t);
						nnCfg.WarningSizeCfg = warningSizeCfg;
						nnCfg.CriticalSizeCfg = criticalSizeCfg;
						netNameCfgs.Add(nnCfg);
					}
				}
			}
			else
			{
				// Version 2 order: scan-all flag, ignore flag, UInt16 count followed by that many
				// entries, UInt16 count followed by that many exclusions, then warning actions and
				// critical actions.
				scanAllDiskShares = br.ReadBoolean();
				ignoreNetNameNotFoundErrors = br.ReadBoolean();
				ushort netNameCfgsCount = br.ReadUInt16();
				for (ushort i = 0; i < netNameCfgsCount; ++i)
				{
					netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, br));
				}
				ushort exclusionsCount = br.ReadUInt16();
				for (ushort i = 0; i < exclusionsCount; ++i)
				{
					exclusions.Add(br.ReadString());
				}
				warningActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(br);
				criticalActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(br);
			}
		}

		/// <summary>
		/// Converts a legacy single-disk configuration. The net name is parsed from the disk's
		/// access path by Share. Assigning ScanAllDiskShares = false through the property clears
		/// netNameCfgs, so the entry added afterwards is the only one. Legacy action IDs are
		/// translated through actionMappings.
		/// </summary>
		public DiskSpaceTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Disks.HostCfg legacyHostCfg, SM.DiskMonitor.Lib.Disks.DiskCfg legacyDiskCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ServerManager.Lib.Actions.ActionCfg> actionMappings) : base(templateCfg, legacyDiskCfg.SizeScheduleCfg, schedulesDat, scheduleGroupCfg, legacyHostCfg.ErrorCfg, actionMappings)
		{
			ScanAllDiskShares = false;

			Share share = new Share(legacyDiskCfg.AccessPath);
			NetNameCfg nnCfg = new NetNameCfg(templateCfg.Dats, share.NetName);
			nnCfg.WarningSizeCfg = new SizeCfg(legacyDiskCfg.WarningSizeCfg);
			nnCfg.CriticalSizeCfg = new SizeCfg(legacyDiskCfg.CriticalSizeCfg);

			netNameCfgs.Add(nnCfg);
			warningActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(legacyDiskCfg.WarningSizeCfg.ActionsCfg, legacyDiskCfg.WarningSizeCfg.ActionRulesCfg, actionMappings);
			criticalActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(legacyDiskCfg.CriticalSizeCfg.ActionsCfg, legacyDiskCfg.CriticalSizeCfg.ActionRulesCfg, actionMappings);
		}

		/// <summary>
		/// The legacy template variant has no concrete disk, so its thresholds go on an empty-named
		/// fallback entry.
		/// </summary>
		public DiskSpaceTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Disks.HostCfgTemplate legacyHostCfg, SM.DiskMonitor.Lib.Disks.DiskCfgTemplate legacyDiskCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ServerManager.Lib.Actions.ActionCfg> actionMappings) : base(templateCfg, legacyDiskCfg.SizeScheduleCfg, schedulesDat, scheduleGroupCfg, legacyHostCfg.ErrorCfg, actionMappings)
		{
			ScanAllDiskShares = false;

			NetNameCfg nnCfg = new NetNameCfg(templateCfg.Dats, string.Empty);
			nnCfg.WarningSizeCfg = new SizeCfg(legacyDiskCfg.WarningSizeCfg);
			nnCfg.CriticalSizeCfg = new SizeCfg(legacyDiskCfg.CriticalSizeCfg);

			netNameCfgs.Add(nnCfg);
			warningActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(legacyDiskCfg.WarningSizeCfg.ActionsCfg, legacyDiskCfg.WarningSizeCfg.ActionRulesCfg, actionMappings);
			criticalActionsCfg = new ServerManager.Lib.Actions.ActionsCfg(legacyDiskCfg.CriticalSizeCfg.ActionsCfg, legacyDiskCfg.CriticalSizeCfg.ActionRulesCfg, actionMappings);
		}

		/// <summary>
		/// The result is true if the base, any net-name entry or either action set reports dirty,
		/// and otherwise comes from the local flag. Both action sets must be non-null here.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
				{
					return true;
				}
				foreach (var t in netNameCfgs)
				{
					if (t.IsDirty)
					{
						return true;
					}
				}
				if (warningActionsCfg.IsDirty)
				{
					return true;
				}
				if (criticalActionsCfg.IsDirty)
				{
					return true;
				}
				return isDirty;
			}
		}

		public override ServerManager.Lib.Templates.TemplateTypes Type
		{
			get { return TemplateTypes.DiskSpace; }
		}

		public override ServerManager.Lib.Templates.ITemplateDefinition Definition
		{
			get { return new DiskSpaceDefinition(); }
		}

		/// <summary>
		/// The setter marks the template dirty without comparing values, so assigning the same
		/// object still counts as a change.
		/// </summary>
		public ServerManager.Lib.Actions.ActionsCfg WarningActionsCfg
		{
			get { return warningActionsCfg; }

			set
			{
				warningActionsCfg = value;
				isDirty = true;
			}
		}

		public ServerManager.Lib.Actions.ActionsCfg CriticalActionsCfg
		{
			get { return criticalActionsCfg; }

			set
			{
				criticalActionsCfg = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Names are compared with the case-sensitive, culture-aware string.Compare, so "Data" and
		/// "data" are treated as two separate entries.
		/// </summary>
		public bool AddNetName(string name)
		{
			if (!ContainsNetName(name))
			{
				netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, name));
				isDirty = true;
				return true;
			}
			return false;
		}

		public bool ContainsNetName(string name)
		{
			foreach (var t in netNameCfgs)
			{
				if (string.Compare(t.Name, name) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns matching netName.  Otherwise, returns netName for '*'
		/// NOTE: You should always use GetNetName to get the NetNameCfg to insure proper fallback to '*'
		/// </summary>
		public NetNameCfg GetNetName(string name)
		{
			// The first pass looks for an exact name. The second pass returns any entry whose Key
			// is null or empty. For example, with entries "" and "C$", asking for "D$" returns the
			// "" entry; if there is no such entry the result is null.
			foreach (var t in netNameCfgs)
			{
				if (string.Compare(t.Name, name) == 0)
				{
					return t;
				}
			}
			foreach (var t in netNameCfgs)
			{
				if (string.IsNullOrEmpty(t.Key))
				{
					return t;
				}
			}
			return null;
		}

		public INetNameCfg GetINetName(string name)
		{
			return GetNetName(name);
		}

		public bool RemoveNetName(string name)
		{
			bool removed = false;
			// Every matching entry is removed. The loop runs over a copy because removing from the
			// list while enumerating it would throw.
			foreach (var t in netNameCfgs.ToList())
			{
				if (string.Compare(t.Name, name) == 0)
				{
					netNameCfgs.Remove(t);
					isDirty = true;
					removed = true;
				}
			}
			return removed;
		}

		public bool ClearNetNames()
		{
			if (netNameCfgs.Count > 0)
			{
				netNameCfgs.Clear();
				isDirty = true;
				return true;
			}
			return false;
		}

		public List<NetNameCfg> NetNameCfgs
		{
			// Returns a new list sorted by Name, so reordering or adding to it does not change the
			// template, although the entries themselves are shared.
			get { return netNameCfgs.OrderBy(i => i.Name).ToList(); }
		}

		public List<INetNameCfg> INetNameCfgs
		{
			get { return netNameCfgs.OrderBy(i => i.Name).Select(i => (INetNameCfg)i).ToList(); }
		}

		public List<string> Exclusions
		{
			// Returns the live list, so items added to it directly skip the duplicate check, the
			// trimming and the dirty flag.
			get { return exclusions; }
			private set
			{
				exclusions = value;
				isDirty = true;
			}
		}

		public bool ContainsExclusion(string exclusion)
		{
			// Input is trimmed and compared case-insensitively, so " data " matches "DATA".
			exclusion = exclusion.Trim();
			foreach (var t in exclusions)
			{
				if (string.Compare(t, exclusion, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool AddExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			if (!ContainsExclusion(exclusion))
			{
				// SerializeOut writes the count as UInt16, so 65535 is the largest count that can
				// be stored.
				if (exclusions.Count == UInt16.MaxValue)
				{
					throw new Exception("Maximum number of exclusions already in use.");
				}

				exclusions.Add(exclusion);
				isDirty = true;
				return true;
			}
			return false;
		}

		public void RemoveExclusion(string exclusion)
		{
			exclusion = exclusion.Trim();
			// Only the first case-insensitive match is removed, and the break is required because
			// the list cannot be modified while foreach is still enumerating it.
			foreach (var t in exclusions)
			{
				if (string.Compare(t, exclusion, true) == 0)
				{
					exclusions.Remove(t);
					isDirty = true;
					break;
				}
			}
		}

		public void ClearExclusions()
		{
			if (exclusions.Count > 0)
			{
				exclusions.Clear();
				isDirty = true;
			}
		}

		private bool Exclude(Share share)
		{
			// An entry that starts with \\ is compared as a full UNC path. Any other entry is
			// treated as a share name on the share's own server. For example, share \\srv\data and
			// exclusion "DATA" give \\srv\DATA, which matches without regard to case.
			foreach (string t in exclusions)
			{
				//This is a UNC path
				if (t.StartsWith(@"\\"))
				{
					if (string.Compare(share.ToString(), t, true) == 0)
					{
						return true;
					}
				}
				else
				{
					Share shareToExclude = new Share(@"\\" + share.Server + @"\" + t);
					if (string.Compare(share.ToString(), shareToExclude.ToString(), true) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool ScanAllDiskShares
		{
			get { return scanAllDiskShares; }

			// The list is reshaped even when the value does not change. Setting true keeps only
			// the first entry, renames it to empty, or creates one if the list is empty. Setting
			// false removes every entry. Neither marks the template dirty if the flag was already
			// at that value.
			set
			{
				if (scanAllDiskShares != value)
				{
					scanAllDiskShares = value;
					isDirty = true;
				}
				if (scanAllDiskShares)
				{
					NetNameCfg nnCfg = null;
					if (netNameCfgs.Count > 0)
					{
						nnCfg = netNameCfgs[0];
						netNameCfgs.Clear();
						nnCfg.Name = string.Empty;
					}
					else
					{
						nnCfg = new NetNameCfg(templateCfg.Dats, string.Empty);
					}
					netNameCfgs.Add(nnCfg);
				}
				else
				{
					netNameCfgs.Clear();
				}
			}
		}

		public bool IgnoreNetNameNotFoundErrors
		{
			get { return ignoreNetNameNotFoundErrors; }

			set
			{
				if (ignoreNetNameNotFoundErrors != value)
				{
					ignoreNetNameNotFoundErrors = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Checks the base configuration first, then the warning actions, then the critical
		/// actions, and stops at the first one that references the action.
		/// </summary>
		public override bool References(ServerManager.Lib.Actions.ActionCfg actionCfg)
		{
			if (base.References(actionCfg))
			{
				return true;
			}

			if (warningActionsCfg.References(actionCfg))
			{
				return true;
			}

			if (criticalActionsCfg.References(actionCfg))
			{
				return true;
			}

			return false;
		}

		public override void RemoveReferences(ServerManager.Lib.Actions.ActionCfg actionCfg)
		{
			// Clears the reference from the base configuration and from both action sets, so that
			// References on this template no longer finds it.
			base.RemoveReferences(actionCfg);

			warningActionsCfg.RemoveReference(actionCfg);
			criticalActionsCfg.RemoveReference(actionCfg);
		}

		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
		}

		public override ServerManager.Lib.Monitors.BaseMonitorStateDat GetState(ServerManager.Lib.Hosts.HostCfg hostCfg)
		{
			return new StateDat(hostCfg, templateCfg);
		}

		public override ServerManager.Lib.Monitors.BaseMonitorStateDat GetState(ServerManager.Lib.Hosts.HostCfg hostCfg, byte version, BinaryReader br)
		{
			return new StateDat(hostCfg, templateCfg, version, br);
		}

		public override ServerManager.Lib.Monitors.MonitorResult ReadResult(BinaryReader br)
		{
			return new DiskSpaceResult(br);
		}

		public override ServerManager.Lib.Monitors.MonitorResult ReadResultFromPacket(BinaryReader br)
		{
			return new DiskSpaceResult(br, true);
		}

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new DiskSpaceMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new DiskSpaceDocumentViewCtrl();
		}

		public override MonitorResult CreateResult()
		{
			return new DiskSpaceResult();
		}

		public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
		{
			return new DiskMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
		}

		/// <summary>
		/// Column order here must match the row layout the summary output fills in; Free, Used and
		/// Capacity are right-aligned.
		/// </summary>
		public override AsciiTable CreateSummaryHeader()
		{
			AsciiTable table = new AsciiTable();
			table.AddColumn("Status", Alignment.LEFT);
			table.AddColumn("Host", Alignment.LEFT);
			table.AddColumn("Disk", Alignment.LEFT);
			table.AddColumn("Free", Alignment.RIGHT);
			table.AddColumn("% Free", Alignment.RIGHT);
			table.AddColumn("Used", Alignment.RIGHT);
			table.AddColumn("% Used", Alignment.RIGHT);
			table.AddColumn("Capacity", Alignment.RIGHT);
			table.AddColumn("Message", Alignment.LEFT);
			table.AddColumn("Time", Alignment.LEFT);
			return table;
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_2);
			bw.Write(scanAllDiskShares);
			bw.Write(ignoreNetNameNotFoundErrors);
			// The count is cast to UInt16, which matches the ReadUInt16 in the stream constructor.
			bw.Write((UInt16)netNameCfgs.Count);
			foreach (NetNameCfg t in netNameCfgs)
			{
				t.SerializeOut(bw);
			}
			// When only specific net names are monitored, the in-memory exclusions are cleared as
			// well as left out of the stream, so a count of zero is written.
			if (!scanAllDiskShares)
			{
				exclusions.Clear();
			}
			bw.Write((UInt16)exclusions.Count);
			foreach (string t in exclusions)
			{
				bw.Write(t);
			}
			warningActionsCfg.SerializeOut(bw);
			criticalActionsCfg.SerializeOut(bw);

			isNew = false;
			isDirty = false;
		}

		/// <summary>
		/// The public setters are used, so every default marks the template dirty, and turning
		/// ScanAllDiskShares on creates the fallback entry. The hourly schedule is looked up by
		/// name; if it is not found, the base schedule is left in place.
		/// </summary>
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			this.RetainHistoryDays = 90;
			this.ScanAllDiskShares = true;
			this.IgnoreNetNameNotFoundErrors = false;
			this.WarningActionsCfg = new ServerManager.Lib.Actions.ActionsCfg();
			this.CriticalActionsCfg = new ServerManager.Lib.Actions.ActionsCfg();

			//Default to 1 hour checking
			ServerManager.Lib.Schedules.ScheduleCfg hourlySchedule = templateCfg.Dats.SchedulesDat.GetItem("Every 01 hours (Range)");
			if (hourlySchedule != null)
			{
				this.SchedulesCfg.ScheduleId = hourlySchedule.Id;
			}
		}

		/// <summary>
		/// Each net-name entry checks its own thresholds, and the first invalid entry throws.
		/// </summary>
		public override void ValidateMonitor()
		{
			foreach (NetNameCfg t in netNameCfgs)
			{
				t.ValidateConfiguration();
			}
		}

		public void ValidatePaths()
		{
			var scanAll = scanAllDiskShares;
			var netNameCount = netNameCfgs.Count;

			// An exception is raised only when scan-all is off and no disk has been chosen; when
			// scan-all is on, an empty list is accepted.
			if ((scanAll == false) && (netNameCount == 0))
			{
				throw new Exception("Please select at least one disk to monitor.");
			}
		}

		/// <summary>
		/// Both lists are compared position by position, so the same items in a different order are
		/// not equal. Exclusions are compared with case-sensitive != here, while ContainsExclusion
		/// ignores case.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
			{
				return false;
			}
			DiskSpaceTemplateCfg cfg = obj as DiskSpaceTemplateCfg;
			if (cfg == null)
			{
				return false;
			}

			if (scanAllDiskShares != cfg.scanAllDiskShares)
			{
				return false;
			}

			if (ignoreNetNameNotFoundErrors != cfg.ignoreNetNameNotFoundErrors)
			{
				return false;
			}

			if (netNameCfgs.Count != cfg.netNameCfgs.Count)
			{
				return false;
			}

			for (int i = 0; i < netNameCfgs.Count; ++i)
			{
				if (!netNameCfgs[i].Equals(cfg.netNameCfgs[i]))
				{
					return false;
				}
			}

			if (exclusions.Count != cfg.exclusions.Count)
			{
				return false;
			}

			for (int i = 0; i < exclusions.Count; ++i)
			{
				if (exclusions[i] != cfg.exclusions[i])
				{
					return false;
				}
			}

			if (!warningActionsCfg.Equals(cfg.warningActionsCfg))
			{
				return false;
			}

			if (!criticalActionsCfg.Equals(cfg.criticalActionsCfg))
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Equal instances must already satisfy base.Equals, so the base hash keeps equal
			// objects in the same bucket.
			return base.GetHashCode();
		}
	}
}
