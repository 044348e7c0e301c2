/*
 * Holds the settings of a defrag disk-monitor template: the network names to defragment, whether
 * every disk share is scanned, whether not-found net names are ignored, and share exclusions. An
 * instance is built new with defaults, copied from another, read from a binary stream, or
 * converted from a legacy disk-monitor setup. The stream reader also accepts an older layout and
 * converts it. Each mutator sets isDirty, and SerializeOut writes the current layout and then
 * clears isNew and isDirty. The factory overrides hand out the monitor, state, result, control and
 * tree-node objects for this template type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Templates.DiskMonitors.Defrag
{
	[Serializable]
	public class DefragTemplateCfg : BaseTemplateTypeCfg, INetNamesCfg
	{
		/// <summary>
		/// Stream layout versions: the reader accepts both, while SerializeOut always writes
		/// VERSION_2.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		private bool					scanAllDiskShares = false;
		private bool					ignoreNetNameNotFoundErrors = false;
		/// <summary>
		/// When scan-all is switched on through ScanAllDiskShares, this list holds exactly one
		/// entry with an empty name.
		/// </summary>
		private List<NetNameCfg>		netNameCfgs			= new List<NetNameCfg>();
		private List<string>			exclusions			= new List<string>();

		public DefragTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg)
		{
			// Defaults go through the ScanAllDiskShares setter, so a new config starts with one
			// empty-named entry and is flagged unsaved.
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public DefragTemplateCfg(TemplateCfg templateCfg, DefragTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			scanAllDiskShares = cfg.scanAllDiskShares;
			ignoreNetNameNotFoundErrors = cfg.ignoreNetNameNotFoundErrors;
			// Each entry is copied into a new NetNameCfg, and the exclusions go into a new list,
			// so later adds and removes on the copy leave the source's lists alone.
			foreach (NetNameCfg netNameCfg in cfg.netNameCfgs)
			{
				netNameCfgs.Add(new NetNameCfg(netNameCfg));
			}
			exclusions = cfg.Exclusions.ToList();
		}

		public DefragTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br)
		{
			// After the base fields comes a version byte. Bytes [1, legacy block, 1] take the
			// conversion path. Bytes [2, ...] read the current fields directly.
			byte version = br.ReadByte();
			IO.NetNamesCfg legacyCfg = null;
			if (version == VERSION_1)
			{
				legacyCfg = new IO.NetNamesCfg(br);
				version = br.ReadByte();
				// The byte after the legacy block must itself be 1; 0 or anything higher is
				// rejected.
				if (version > VERSION_1 || version == 0)
				{
					throw new Exception("DiskSpaceTemplateCfg: Invalid version");
				}
				scanAllDiskShares = legacyCfg.ScanAllDiskShares;
				exclusions = legacyCfg.Exclusions;
			}

			// This catches a first byte of 0 or above 2 that did not take the legacy path.
			if (version > VERSION_2 || version == 0)
			{
				throw new Exception("DiskSpaceTemplateCfg: Invalid version");
			}

			if (version == VERSION_1)
			{
				// Legacy scan-all becomes a single empty-named entry, the same shape the
				// ScanAllDiskShares setter produces; otherwise each legacy name gets its own
				// entry.
				if (scanAllDiskShares)
				{
					netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, string.Empty));
				}
				else
				{
					foreach (string name in legacyCfg.NetNames)
					{
						netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, name));
					}
				}
			}
			else
			{
				// The read order must match SerializeOut: two flags, a ushort count of net-name
				// entries, then a ushort count of exclusion strings.
				scanAllDiskShares = br.ReadBoolean();
				ignoreNetNameNotFoundErrors = br.ReadBoolean();
				ushort count;
				count = br.ReadUInt16();
				for (ushort i1 = 0; i1 < count; i1++)
				{
					netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, br));
				}
				count = br.ReadUInt16();
				for (ushort i1 = 0; i1 < count; i1++)
				{
					exclusions.Add(br.ReadString());
				}
			}
		}

		public DefragTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Disks.HostCfg legacyHostCfg, SM.DiskMonitor.Lib.Disks.DiskCfg legacyDiskCfg, SM.DiskMonitor.Lib.Disks.DeFragCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyDiskCfg.MaxHistoryDays, legacyDiskCfg.DeFragCfg.ScheduleCfg, legacyDiskCfg.DeFragCfg.ActionsCfg, legacyHostCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
		{
			// Setting false clears the list before the single entry, built from the net name
			// parsed out of the legacy access path, is added.
			ScanAllDiskShares = false;
			Share share = new Share(legacyDiskCfg.AccessPath);
			netNameCfgs.Clear();
			netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, share.NetName));
		}

		public DefragTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Disks.HostCfgTemplate legacyHostCfg, SM.DiskMonitor.Lib.Disks.DiskCfgTemplate legacyDiskCfg, SM.DiskMonitor.Lib.Disks.DeFragCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
			: base(templateCfg, legacyDiskCfg.MaxHistoryDays, legacyDiskCfg.DeFragCfg.ScheduleCfg, legacyDiskCfg.DeFragCfg.ActionsCfg, legacyHostCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
		{
			// ScanAllDiskShares stays false here, yet a single empty-named entry is still added
			// after the setter has cleared the list.
			ScanAllDiskShares = false;
			netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, string.Empty));
		}

		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.Defrag;
			}
		}

		public override ITemplateDefinition Definition
		{
			get
			{
				return new DefragDefinition();
			}
		}

		public override bool SupportsReportExecution
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reports dirty if the base, any net-name entry, or this object's own flag is dirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				if (base.IsDirty)
				{
					return true;
				}

				foreach (NetNameCfg netNameCfg in netNameCfgs)
				{
					if (netNameCfg.IsDirty)
					{
						return true;
					}
				}

				return isDirty;
			}
		}

		/// <summary>
		/// Duplicates are detected by a case-sensitive name comparison, and no entry is added for
		/// them.
		/// </summary>
		public bool AddNetName(string name)
		{
			if (ContainsNetName(name) == false)
			{
				netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, name));
				isDirty = true;
				return true;
			}
			return false;
		}

		public bool ContainsNetName(string name)
		{
			foreach (NetNameCfg netNameCfg in netNameCfgs)
			{
				if (String.Compare(netNameCfg.Name, name) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When no name matches exactly, the first entry whose Key is null or empty is returned
		/// instead, so the result may carry a different name.
		/// </summary>
		public NetNameCfg GetNetName(string name)
		{
			foreach (NetNameCfg netNameCfg in netNameCfgs)
			{
				if (String.Compare(netNameCfg.Name, name) == 0)
				{
					return netNameCfg;
				}
			}
			foreach (NetNameCfg netNameCfg in netNameCfgs)
			{
				if (String.IsNullOrEmpty(netNameCfg.Key))
				{
					return netNameCfg;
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
			bool found = false;
			// Iterates over a snapshot so that removing from the live list does not break
			// enumeration; every matching entry is removed.
			foreach (NetNameCfg netNameCfg in netNameCfgs.ToList())
			{
				if (String.Compare(netNameCfg.Name, name) == 0)
				{
					netNameCfgs.Remove(netNameCfg);
					isDirty = true;
					found = true;
				}
			}
			return found;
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
			get
			{
				// Returns a new list sorted by name, so adding to or removing from it does not
				// change the config, though the entries are shared.
				return netNameCfgs.OrderBy(i => i.Name).ToList();
			}
		}

		public List<INetNameCfg> INetNameCfgs
		{
			get
			{
				return netNameCfgs.OrderBy(i => i.Name).Select(i => (INetNameCfg)i).ToList();
			}
		}

		public List<string> Exclusions
		{
			// The live list is returned, so changes made through it do not set isDirty.
			get { return exclusions; }
			private set
			{
				exclusions = value;
				isDirty = true;
			}
		}

		public bool ContainsExclusion(string exclusion)
		{
			// Comparison trims the input and ignores case, so " Data " matches "data".
			exclusion = exclusion.Trim();
			foreach (string item in exclusions)
			{
				if (String.Compare(item, exclusion, true) == 0)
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
				// The cap exists because SerializeOut writes the count as a ushort.
				if (exclusions.Count == ushort.MaxValue)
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
			foreach (string item in exclusions)
			{
				if (String.Compare(item, exclusion, true) == 0)
				{
					// Returning straight after Remove avoids enumerating a list that has just been
					// modified; only the first match is removed.
					exclusions.Remove(item);
					isDirty = true;
					return;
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

		/// <summary>
		/// An exclusion that starts with \\ is compared with the full share path. Any other
		/// exclusion is treated as a share name on the same server. For share \\srv\data, the
		/// exclusion "data" builds \\srv\data and matches, ignoring case.
		/// </summary>
		private bool Exclude(Share share)
		{
			foreach (string exclusion in exclusions)
			{
				if (exclusion.StartsWith(@"\\"))
				{
					if (String.Compare(share.ToString(), exclusion, true) == 0)
					{
						return true;
					}
				}
				else
				{
					Share exclusionShare = new Share(@"\\" + share.Server + "\\" + exclusion);
					if (String.Compare(share.ToString(), exclusionShare.ToString(), true) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		#region Properties

		public bool ScanAllDiskShares
		{
			get
			{
				return scanAllDiskShares;
			}
			set
			{
				// The rest of the setter runs even when the value is unchanged, so setting true
				// again still collapses the list.
				if (scanAllDiskShares != value)
				{
					scanAllDiskShares = value;
					isDirty = true;
				}

				// True keeps only the first existing entry, renamed to empty so its other settings
				// survive, or creates one if the list is empty. False removes every entry.
				if (scanAllDiskShares)
				{
					NetNameCfg netNameCfg = null;
					if (netNameCfgs.Count > 0)
					{
						netNameCfg = netNameCfgs[0];
						netNameCfgs.Clear();
						netNameCfg.Name = string.Empty;
					}
					else
					{
						netNameCfg = new NetNameCfg(templateCfg.Dats, string.Empty);
					}
					netNameCfgs.Add(netNameCfg);
				}
				else
				{
					netNameCfgs.Clear();
				}
			}
		}

		public bool IgnoreNetNameNotFoundErrors
		{
			get
			{
				return ignoreNetNameNotFoundErrors;
			}
			set
			{
				if (ignoreNetNameNotFoundErrors != value)
				{
					ignoreNetNameNotFoundErrors = value;
					isDirty = true;
				}
			}
		}

		#endregion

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
			return new DefragResult(br);
		}

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new DefragMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new DefragDocumentViewCtrl();
		}

		public override MonitorResult CreateResult()
		{
			return new DefragResult();
		}

		public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
		{
			return new DiskMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(VERSION_2);
			bw.Write(scanAllDiskShares);
			bw.Write(ignoreNetNameNotFoundErrors);
			bw.Write((ushort)netNameCfgs.Count);
			foreach (NetNameCfg netNameCfg in netNameCfgs)
			{
				netNameCfg.SerializeOut(bw);
			}
			// Exclusions are kept only for scan-all configs; otherwise they are cleared in memory
			// as well as written as a zero count.
			if (scanAllDiskShares == false)
			{
				exclusions.Clear();
			}
			bw.Write((ushort)exclusions.Count);
			foreach (string exclusion in exclusions)
			{
				bw.Write(exclusion);
			}
			// Only this object's flags are reset; IsDirty can still report true through the base
			// or a net-name entry.
			isNew = false;
			isDirty = false;
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			RetainHistoryDays = 30;
			// Going through the setter gives the single empty-named entry.
			ScanAllDiskShares = true;
			IgnoreNetNameNotFoundErrors = false;
			// The schedule named Weekly is used if one exists; otherwise the base default schedule
			// stays.
			ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Weekly");
			if (scheduleCfg != null)
			{
				SchedulesCfg.ScheduleId = scheduleCfg.Id;
			}
		}

		public void ValidatePaths()
		{
			// A config that does not scan all shares must name at least one disk.
			if (scanAllDiskShares == false)
			{
				if (NetNameCfgs.Count == 0)
				{
					throw new Exception("Please select at least one disk to monitor.");
				}
			}
		}

		public override bool Equals(object obj)
		{
			if (base.Equals(obj) == false) return false;
			DefragTemplateCfg rhs = obj as DefragTemplateCfg;
			if (rhs == null) return false;
			if (scanAllDiskShares != rhs.scanAllDiskShares) return false;
			if (ignoreNetNameNotFoundErrors != rhs.ignoreNetNameNotFoundErrors) return false;
			// Net names and exclusions are compared by position, so the same items in a different
			// order are not equal. Exclusions are compared here with case, unlike in
			// ContainsExclusion.
			if (netNameCfgs.Count != rhs.netNameCfgs.Count) return false;
			for (int i1 = 0; i1 < netNameCfgs.Count; i1++)
			{
				if (!netNameCfgs[i1].Equals(rhs.netNameCfgs[i1])) return false;
			}
			if (exclusions.Count != rhs.exclusions.Count) return false;
			for (int i1 = 0; i1 < exclusions.Count; i1++)
			{
				if (exclusions[i1] != rhs.exclusions[i1]) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Using only the base hash stays consistent with Equals, which requires base equality
			// first.
			return base.GetHashCode();
		}

		public override int HelpTopic
		{
			get
			{
				return 143;
			}
		}
	}
}
