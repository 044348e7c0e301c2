/*
 * Holds the shared settings of event log reports: a date range, a day-and-time filter, and which
 * logs to read. Logs are chosen as explicit repository log ids, as repository host groups, or as
 * log names applied to the report's assigned hosts. An instance is built new with defaults, copied
 * from another, read from a versioned binary stream, or imported from a SM.LogManager report
 * config, and SerializeOut writes the layout the stream constructor reads. GetRepLogIds expands
 * all three sources into the flat host-and-log list a report uses. The host string helpers format
 * that list's distinct hosts, and every mutator sets isDirty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.Groups;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports.LogMonitors {
	[Serializable]
	public abstract class BaseEventLogReportCfg : BaseReportCfg {
		#region Fields

		// Event Log Repository
		protected List<RepositoryEventLogId> repLogIds = new List<RepositoryEventLogId>();
		/// <summary>
		/// Repository host groups; in GetRepLogIds each group's assigned hosts are paired with
		/// every name in logs, under the group's own data provider.
		/// </summary>
		protected List<RepositoryGroupId> repGroupIds = new List<RepositoryGroupId>();
		/// <summary>
		/// Log names, applied to the report's assigned hosts and to each repository group's hosts;
		/// entries in repLogIds carry their own log and do not use this list.
		/// </summary>
		protected List<string> logs = new List<string>();

		protected DateCriteriaCfg dateCriteriaCfg;
		protected DayTimeXCfg dayTimeXCfg;
		
		/// <summary>
		/// Stream layout version that SerializeOut writes; version 1 data has no group or log-name
		/// sections.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

		#endregion

		#region Constructors

		/// <summary>
		/// Defaults are set first, then the config is flagged new and dirty so it gets saved.
		/// </summary>
		public BaseEventLogReportCfg( ReportCfg reportCfg) : base( reportCfg) {
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Sub-configs are copied through their copy constructors, and the three lists are refilled
		/// item by item into this instance's own lists, so adding or removing items on either
		/// instance leaves the other's lists unchanged.
		/// </summary>
		public BaseEventLogReportCfg(ReportCfg reportCfg, BaseEventLogReportCfg cfg) : base( reportCfg, cfg) {
			dateCriteriaCfg = new DateCriteriaCfg( cfg.DateCriteriaCfg);
			dayTimeXCfg = new DayTimeXCfg( cfg.DayTimeXCfg);

			foreach ( RepositoryEventLogId repLogId in cfg.RepLogIds) {
				repLogIds.Add( repLogId);
			}

			foreach( RepositoryGroupId repGroupId in cfg.RepGroupIds) {
				repGroupIds.Add( repGroupId);
			}

			foreach ( string log in cfg.Logs) {
				logs.Add( log);
			}
		}

		/// <summary>
		/// Reads what SerializeOut writes, after the base class has read its part; versions 1 and 2
		/// are accepted, while 0 or anything newer throws.
		/// </summary>
		public BaseEventLogReportCfg(ReportCfg reportCfg, BinaryReader br) : base( reportCfg, br) {
			Dats dats = reportCfg.Dats;

			byte version = br.ReadByte();
			if ( version > VERSION_2 || version == 0) throw new Exception( "BaseEventLogReportCfg: Invalid version");

			dateCriteriaCfg = new DateCriteriaCfg( br);
			dayTimeXCfg = new DayTimeXCfg( br);

			int count = br.ReadUInt16();
			for ( int i = 0; i < count; ++i) {
				uint providerId = br.ReadUInt32();
				string key = br.ReadString();
				string log = br.ReadString();

				// Entries whose data provider no longer exists in DataProvidersDat are dropped, so
				// the loaded list can be shorter than count.
				DataProviderCfg providerCfg = dats.DataProvidersDat.GetItem( providerId);
				if ( providerCfg != null) {
					repLogIds.Add( new RepositoryEventLogId( providerCfg, key, log));
				}
			}

			// Only version 2 streams carry the group and log-name sections; a version 1 config
			// loads with both lists empty.
			if ( version > VERSION_1) {
				count = br.ReadUInt16();
				for ( int i = 0; i < count; ++i) {
					uint providerId = br.ReadUInt32();
					uint hostGroupId = br.ReadUInt32();

					DataProviderCfg providerCfg = dats.DataProvidersDat.GetItem( providerId);
					HostGroupCfg hostGroupCfg = (HostGroupCfg)dats.HostGroupsDat.GetItem( hostGroupId);
					// A group is kept only when both its provider and its host group still exist.
					if ( providerCfg != null && hostGroupCfg != null) {
						repGroupIds.Add( new RepositoryGroupId( providerCfg, hostGroupCfg));
					}
				}

				count = br.ReadUInt16();
				for ( int i = 0; i < count; ++i) {
					logs.Add( br.ReadString());
				}
			}
		}

		/// <summary>
		/// Imports a SM.LogManager event log report whose computer and group entries are plain keys
		/// or "providerId\key". A first pass checks whether any prefixed entry maps through
		/// dataProviderMappings to a provider other than the primary one. If so, everything is
		/// imported as repository entries; otherwise hosts and groups are linked to the report
		/// directly.
		/// </summary>
		public BaseEventLogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.EventLogs.BaseEventLogReportCfg cfg, HostsDat hostsDat, HostGroupsDat hostGroupsDat, HostGroupReportLinksDat hostGroupReportLinksDat, HostReportLinksDat hostReportLinksDat, Dictionary<uint, DataProviderCfg> dataProviderMappings) : base(reportCfg) {
			dateCriteriaCfg = new DateCriteriaCfg( cfg.DateCriteriaCfg);
			dayTimeXCfg = new DayTimeXCfg( cfg.DayTimeXCfg);

			DataProviderCfg primaryDataProviderCfg = reportCfg.Dats.DataProvidersDat.PrimaryDataProviderCfg;

			bool foundDataProvider = false;
			// For example, with primary id 1 and mappings {5 → provider 2}, the entry "5\web01"
			// sets foundDataProvider, while "1\web01" mapped to provider 1, or an unmapped prefix,
			// does not. Convert.ToUInt32 throws on a non-numeric prefix.
			foreach ( string hostKey in cfg.Computers) {
				if ( hostKey.Contains( @"\")) { // dataProviderId\hostKey
					string[] tokens = hostKey.Split( '\\');
					uint dataProviderId = Convert.ToUInt32( tokens[0]);
					if ( dataProviderMappings.ContainsKey( dataProviderId) && dataProviderMappings[dataProviderId].Id != primaryDataProviderCfg.Id) {
						foundDataProvider = true;
					}
				}
			}
			foreach ( string hostGroupName in cfg.Groups) {
				if ( hostGroupName.Contains( @"\")) { // dataProviderId\hostKey
					string[] tokens = hostGroupName.Split( '\\');
					uint dataProviderId = Convert.ToUInt32( tokens[0]);
					if ( dataProviderMappings.ContainsKey( dataProviderId) && dataProviderMappings[dataProviderId].Id != primaryDataProviderCfg.Id) {
						foundDataProvider = true;
					}
				}
			}
			// Repository path: each computer becomes one RepositoryEventLogId per log name under
			// its possibly mapped provider, and each group becomes a RepositoryGroupId.
			if ( foundDataProvider) {
				// Import the Repository
				foreach ( string hostKey in cfg.Computers) {
					uint dataProviderId;
					string hKey;
					if ( !hostKey.Contains( @"\")) { // dataProviderId\hostKey
						dataProviderId = primaryDataProviderCfg.Id;
						hKey = hostKey;
					} else {
						string[] tokens = hostKey.Split( '\\');
						dataProviderId = Convert.ToUInt32( tokens[0]);
						// An id missing from the mappings is used as it stands, and the entry is
						// skipped below if DataProvidersDat has no such provider. Only tokens[1],
						// the text after the first backslash up to any next one, is kept as the
						// key.
						if ( dataProviderMappings.ContainsKey( dataProviderId)) dataProviderId = dataProviderMappings[dataProviderId].Id;
						hKey = tokens[1];
					}
					foreach ( string log in cfg.Logs) {
						// The entry's id, translated through dataProviderMappings when mapped, is
						// looked up here.
						DataProviderCfg dpc = reportCfg.Dats.DataProvidersDat.GetItem( dataProviderId);
						if ( dpc != null) {
							repLogIds.Add( new RepositoryEventLogId( dpc, hKey, log));
						}
					}
				}
				foreach ( string hostGroupName in cfg.Groups) {
					uint dataProviderId;
					string hKey;
					if ( !hostGroupName.Contains( @"\")) { // dataProviderId\hostKey
						dataProviderId = primaryDataProviderCfg.Id;
						hKey = hostGroupName;
					} else {
						string[] tokens = hostGroupName.Split( '\\');
						dataProviderId = Convert.ToUInt32( tokens[0]);
						if ( dataProviderMappings.ContainsKey( dataProviderId)) dataProviderId = dataProviderMappings[dataProviderId].Id;
						hKey = tokens[1];
					}
					DataProviderCfg dpc = reportCfg.Dats.DataProvidersDat.GetItem( dataProviderId);
					// The group is looked up by name in the hostGroupsDat passed in, not in
					// reportCfg.Dats.
					HostGroupCfg hgc = (HostGroupCfg)hostGroupsDat.GetItem( hKey);
					if ( dpc != null && hgc != null) {
						repGroupIds.Add( new RepositoryGroupId( dpc, hgc));
					}
				}
			} else {
				// Direct path: the provider prefix is dropped, hosts missing from hostsDat are
				// created, and each host and each found group is linked to the report; repLogIds
				// and repGroupIds get nothing on this path.
				foreach ( string hostKey in cfg.Computers) {
					string fetchedHostKey;
					if ( !hostKey.Contains( @"\")) { // dataProviderId\hostKey
						fetchedHostKey = hostKey;
					} else {
						string[] tokens = hostKey.Split( '\\');
						fetchedHostKey = tokens[1];
					}
					HostCfg hCfg = hostsDat.GetItem( fetchedHostKey);
					if ( hCfg == null) {
						// Create the HostCfg
						hCfg = new HostCfg( reportCfg.Dats, fetchedHostKey);
						hostsDat.SetItem( hCfg, false);
					}
					// Create the HostReportLinkCfg
					hostReportLinksDat.AddItem( hCfg, reportCfg, false);
				}
				foreach ( string hostGroupName in cfg.Groups) {
					string fetchedHostKey;
					if ( !hostGroupName.Contains( @"\")) { // dataProviderId\hostKey
						fetchedHostKey = hostGroupName;
					} else {
						string[] tokens = hostGroupName.Split( '\\');
						fetchedHostKey = tokens[1];
					}
					// Unknown groups are skipped rather than created.
					HostGroupCfg hgCfg = (HostGroupCfg)hostGroupsDat.GetItem( fetchedHostKey);
					if ( hgCfg != null) {
						// Create the HostGroupReportLinkCfg
						hostGroupReportLinksDat.AddItem( hgCfg, reportCfg, false);
					}
				}
			}

			logs = cfg.Logs;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Dirty when the base part, either sub-config, or this class's own flag has changed.
		/// </summary>
		public override bool IsDirty {
			get {
				if ( base.IsDirty) return true;
				if ( dateCriteriaCfg.IsDirty) return true;
				if ( dayTimeXCfg.IsDirty) return true;
				return isDirty;
			}
		}

		public DateCriteriaCfg DateCriteriaCfg {
			get { return dateCriteriaCfg; }
			private set {
				dateCriteriaCfg = new DateCriteriaCfg();
				isDirty = true;
			}
		}

		public DayTimeXCfg DayTimeXCfg {
			get { return dayTimeXCfg; }
			private set {
				dayTimeXCfg = new DayTimeXCfg();
				isDirty = true;
			}
		}
		
		public List<RepositoryEventLogId> RepLogIds {
			get { return repLogIds; }
			// Replaces the whole list with no duplicate check, unlike AddRepLog.
			set {
				repLogIds = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Linear scan using RepositoryEventLogId.Equals; an equal id already present means false
		/// and no change.
		/// </summary>
		public bool AddRepLog(RepositoryEventLogId repLogId) {
			foreach (RepositoryEventLogId repEventLogId in repLogIds) {
				if (repEventLogId.Equals(repLogId))
					return false;
			}

			repLogIds.Add(repLogId);

			isDirty = true;
			return true;
		}

		public bool ContainsRepLog(RepositoryEventLogId repLogId) {
			foreach (RepositoryEventLogId repEventLogId in repLogIds) {
				if (repEventLogId.Equals(repLogId))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Removes the first equal entry and returns right after Remove, so the enumeration does
		/// not continue over the changed list.
		/// </summary>
		public bool RemoveRepLog(RepositoryEventLogId repLogId) {
			foreach (RepositoryEventLogId repEventLogId in repLogIds) {
				if (repEventLogId.Equals(repLogId)) {
					repLogIds.Remove(repEventLogId);

					isDirty = true;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns whether anything was removed; an empty list leaves isDirty untouched.
		/// </summary>
		public bool ClearRepLogs() {
			if (repLogIds.Count > 0) {
				repLogIds.Clear();

				isDirty = true;
				return true;
			}

			return false;
		}

		public List<RepositoryGroupId> RepGroupIds {
			get { return repGroupIds; }
			set {
				repGroupIds = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// Same duplicate rule as AddRepLog, using RepositoryGroupId.Equals.
		/// </summary>
		public bool AddRepGroup(RepositoryGroupId repGroupId) {
			foreach (RepositoryGroupId repEventGroupId in repGroupIds) {
				if (repEventGroupId.Equals(repGroupId))
					return false;
			}

			repGroupIds.Add(repGroupId);

			isDirty = true;
			return true;
		}

		public bool ContainsRepGroup(RepositoryGroupId repGroupId) {
			foreach (RepositoryGroupId repEventGroupId in repGroupIds) {
				if (repEventGroupId.Equals(repGroupId))
					return true;
			}

			return false;
		}

		public bool RemoveRepGroup(RepositoryGroupId repGroupId) {
			foreach (RepositoryGroupId repEventGroupId in repGroupIds) {
				if (repEventGroupId.Equals(repGroupId)) {
					repGroupIds.Remove(repEventGroupId);

					isDirty = true;
					return true;
				}
			}

			return false;
		}

		public bool ClearRepGroups() {
			if (repGroupIds.Count > 0) {
				repGroupIds.Clear();

				isDirty = true;
				return true;
			}

			return false;
		}

		public List<string> Logs {
			get { return logs; }
			set {
				logs = value;
				isDirty = true;
			}
		}

		/// <summary>
		/// List.Contains compares strings ordinally, so "System" and "system" count as different
		/// logs.
		/// </summary>
		public bool AddLog(string log) {
			if (logs.Contains( log)) return false;

			logs.Add( log);
			isDirty = true;
			return true;
		}

		public bool ContainsLog(string log) {
			return logs.Contains( log);
		}

		public bool RemoveLog(string log) {
			if ( logs.Contains( log)) {
				logs.Remove( log);
				isDirty = true;
				return true;
			}

			return false;
		}

		public bool ClearLogs() {
			if ( logs.Count > 0) {
				logs.Clear();
				isDirty = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Distinct host names of the expanded list, sorted; a host that appears under several logs
		/// or sources is listed once.
		/// </summary>
		public string[] HostArray() {
			return GetRepLogIds().OrderBy( i => i.Host).Select( i => i.Host).Distinct().ToArray();
		}

		public string HostArrayToString() {
			IEnumerable<string> tokens = GetRepLogIds().OrderBy( i => i.Host).Select( i => i.Host).Distinct();
			return String.Join( ", ", tokens.ToArray<String>());
		}

		public string HostArrayToHtmlString() {
			IEnumerable<string> tokens = GetRepLogIds().OrderBy( i => i.Host).Select( i => i.Host).Distinct();
			return String.Join( "<br />", tokens.ToArray<String>());
		}

		/// <summary>
		/// Hosts are joined with newlines into one value; csv stays null when GetRepLogIds yields
		/// no hosts.
		/// </summary>
		public string HostArrayToCsvString() {
			string csv = null;
			foreach ( string host in GetRepLogIds().OrderBy( i => i.Host).Select( i => i.Host).Distinct()) {
				if ( csv == null) {
					csv = host;
				} else {
					csv += "\n" + host;
				}
			}
			return CsvHelper.Escape( csv);
		}

		/// <summary>
		/// Builds a new list on each call from three sources in order: assigned hosts × logs under
		/// the primary provider, then the explicit repLogIds, then each group's hosts × logs under
		/// that group's provider. For example, 2 assigned hosts and logs {Application, System} give
		/// 4 entries before the others. Duplicates across sources are kept.
		/// </summary>
		public virtual List<RepositoryEventLogId> GetRepLogIds() {
			List<RepositoryEventLogId> repLogIds = new List<RepositoryEventLogId>();

			DataProviderCfg dataProviderCfg = reportCfg.Dats.DataProvidersDat.PrimaryDataProviderCfg;

			foreach (HostCfg hostCfg in reportCfg.GetAssignedHostTree()) { // Computers
				foreach (string log in logs) { // Logs
					repLogIds.Add(new RepositoryEventLogId(dataProviderCfg, hostCfg.Key, log));
				}
			}
			repLogIds.AddRange(this.repLogIds); // Repository Collections

			foreach (RepositoryGroupId repHostGroupId in this.repGroupIds) { // Repository Directories
				// Group hosts are paired with the group's own data provider.
				foreach (HostCfg hostCfg in repHostGroupId.GroupCfg.GetAssignedHostTree()) {
					foreach (string log in logs) {
						repLogIds.Add(new RepositoryEventLogId(repHostGroupId.DataProviderCfg, hostCfg.Key, log));
					}
				}
			}

			return repLogIds;
		}

		/// <summary>
		/// Writes base data, then version 2 and the sections in the order the stream constructor
		/// reads them; counts are written as 16-bit values to match ReadUInt16.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(VERSION_2);

			dateCriteriaCfg.SerializeOut(bw);
			dayTimeXCfg.SerializeOut(bw);

			bw.Write((ushort)repLogIds.Count);
			foreach (RepositoryEventLogId repLogId in repLogIds) {
				bw.Write( repLogId.DataProviderCfg.Id);
				bw.Write( repLogId.Host);
				bw.Write( repLogId.Log);
			}

			bw.Write((ushort)repGroupIds.Count);
			foreach (RepositoryGroupId repGroupId in repGroupIds) {
				bw.Write( repGroupId.DataProviderCfg.Id);
				bw.Write( repGroupId.GroupCfg.Id);
			}

			bw.Write((ushort)logs.Count);
			foreach (string log in logs) {
				bw.Write( log);
			}
		}
		
		/// <summary>
		/// Assigning through the private setters replaces both sub-configs and marks the config
		/// dirty.
		/// </summary>
		public override void SetDefaultValues() {
			DateCriteriaCfg = new DateCriteriaCfg();
			DayTimeXCfg = new DayTimeXCfg();
		}

		#endregion
	}
}
