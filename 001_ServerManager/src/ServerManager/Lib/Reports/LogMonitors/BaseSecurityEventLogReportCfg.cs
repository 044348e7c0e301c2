/*
 * Extends the event log report settings for Security-log reports with user filtering: an Active
 * Directory-only flag plus case-insensitive include and exclude lists, saved as a versioned
 * section after the base data. GetRepLogIds is narrowed to the Security log of each assigned host
 * and each group host. IncludeUser applies the filters to one user name and caches directory
 * lookups in a dictionary the caller supplies. ForEachSecurityEntry feeds filtered log entries to
 * a handler, and CreateLogonTable and AddLogonRow build the logon tables those handlers fill.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Logon;

namespace ServerManager.Lib.Reports.LogMonitors {

	[Serializable]
	public abstract class BaseSecurityEventLogReportCfg : BaseEventLogReportCfg {
		/// <summary>
		/// When set, IncludeUser rejects names that DirectoryServicesHelper.IsUserAccount does not
		/// confirm.
		/// </summary>
		protected bool onlyShowADUsers;
		protected List<string> includeUsers = new List<string>();
		protected List<string> excludeUsers = new List<string>();

		/// <summary>
		/// Version byte of this class's own section, written after the base class's section.
		/// </summary>
		private const byte VERSION_1 = 1;

		#region Constructors

		public BaseSecurityEventLogReportCfg( ReportCfg reportCfg) : base( reportCfg) {
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public BaseSecurityEventLogReportCfg(ReportCfg reportCfg, BaseSecurityEventLogReportCfg cfg) : base( reportCfg, cfg) {
			onlyShowADUsers = cfg.OnlyShowADUsers;
			foreach ( string user in cfg.IncludeUsers) {
				includeUsers.Add( user);
			}
			foreach ( string user in cfg.ExcludeUsers) {
				excludeUsers.Add( user);
			}
		}

		/// <summary>
		/// Reads the section SerializeOut writes, after the base class has consumed its part; only
		/// version 1 is accepted.
		/// </summary>
		public BaseSecurityEventLogReportCfg(ReportCfg reportCfg, BinaryReader br) : base( reportCfg, br) {
			byte version = br.ReadByte();
			if ( version > VERSION_1 || version == 0) throw new Exception("BaseSecurityEventLogReportCfg: Invalid version");

			onlyShowADUsers = br.ReadBoolean();
			int count = br.ReadUInt16();
			for( ushort i = 0; i < count; ++i) includeUsers.Add( br.ReadString());

			count = br.ReadUInt16();
			for ( ushort i = 0; i < count; ++i) excludeUsers.Add( br.ReadString());
		}

		public BaseSecurityEventLogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.EventLogs.BaseSecurityReportCfg cfg, HostsDat hostsDat, HostGroupsDat hostGroupsDat, HostGroupReportLinksDat hostGroupReportLinksDat, HostReportLinksDat hostReportLinksDat, Dictionary<uint, DataProviderCfg> dataProviderMappings) : base(reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings) {
			onlyShowADUsers = cfg.OnlyShowADUsers;
			foreach ( string user in cfg.IncludeUsers) {
				includeUsers.Add( user);
			}
			foreach ( string user in cfg.ExcludeUsers) {
				excludeUsers.Add( user);
			}
		}

		#endregion

		#region Methods

		public bool OnlyShowADUsers {
			get { return onlyShowADUsers; }
			set {
				if ( onlyShowADUsers != value) {
					onlyShowADUsers = value;
					isDirty = true;
				}
			}
		}

		public bool ContainsIncludeUser(string user) {
			// The argument is trimmed and case is ignored, so " Alice " matches a stored "alice".
			user = user.Trim();
			foreach ( string iUser in includeUsers) {
				if ( String.Compare(iUser, user, true) == 0) {
					return true;
				}
			}
			return false;
		}

		public bool AddIncludeUser(string user) {
			if ( !ContainsIncludeUser( user)) {
				// The list is capped at 255 entries, and the stored string is the caller's own,
				// not the trimmed copy that ContainsIncludeUser compared.
				if ( includeUsers.Count == 255 ) throw new Exception("Maximum number of include users already in use.");
				includeUsers.Add( user);
				isDirty = true;
				return true;
			}
			return false;
		}

		public void RemoveIncludeUser(string user) {
			user = user.Trim();
			foreach ( string iUser in includeUsers) {
				if ( String.Compare(iUser, user, true) == 0) {
					// The method returns right after Remove, so the enumeration does not continue
					// over the changed list.
					includeUsers.Remove( iUser);
					isDirty = true;
					return;
				}
			}
		}

		public void ClearIncludeUsers() {
			if ( includeUsers.Count > 0) {
				includeUsers.Clear();
				isDirty = true;
			}
		}
		
		public List<string> IncludeUsers {
			get { return includeUsers; }
		}

		public bool ContainsExcludeUser(string user) {
			user = user.Trim();
			foreach ( string eUser in excludeUsers) {
				if ( String.Compare( eUser, user, true) == 0) {
					return true;
				}
			}
			return false;
		}

		public bool AddExcludeUser(string user) {
			if ( !ContainsExcludeUser( user)) {
				if ( excludeUsers.Count == 255 ) throw new Exception("Maximum number of exclude users already in use.");
				excludeUsers.Add( user);
				isDirty = true;
				return true;
			}
			return false;
		}

		public void RemoveExcludeUser(string user) {
			user = user.Trim();
			foreach ( string eUser in excludeUsers) {
				if ( String.Compare(eUser, user, true) == 0) {
					excludeUsers.Remove( eUser);
					isDirty = true;
					return;
				}
			}
		}

		public void ClearExcludeUsers() {
			if ( excludeUsers.Count > 0) {
				excludeUsers.Clear();
				isDirty = true;
			}
		}

		public List<string> ExcludeUsers {
			get { return excludeUsers; }
		}

		public abstract String[] GetUsers();
		public abstract String[] GetUsers(IWin32Window owner);

		/// <summary>
		/// Uses the same three sources as the base method, but every host is paired with the fixed
		/// "Security" log and the logs list is not used; explicit repLogIds are kept with whatever
		/// log they name.
		/// </summary>
		public override List<RepositoryEventLogId> GetRepLogIds() {
			List<RepositoryEventLogId> repLogIds = new List<RepositoryEventLogId>();

			DataProviderCfg dataProviderCfg = reportCfg.Dats.DataProvidersDat.PrimaryDataProviderCfg;

			foreach (HostCfg hostCfg in reportCfg.GetAssignedHostTree()) { // Computers
				repLogIds.Add(new RepositoryEventLogId(dataProviderCfg, hostCfg.Key, "Security"));
			}
			repLogIds.AddRange(this.repLogIds); // Repository Collections

			foreach (RepositoryGroupId repHostGroupId in this.repGroupIds) { // Repository Directories
				foreach (HostCfg hostCfg in repHostGroupId.GroupCfg.GetAssignedHostTree()) {
					repLogIds.Add(new RepositoryEventLogId(repHostGroupId.DataProviderCfg, hostCfg.Key, "Security"));
				}
			}

			return repLogIds;
		}

		/// <summary>
		/// Layout: base data, version byte, AD flag, then each user list as a 16-bit count followed
		/// by its strings.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw) {
			base.SerializeOut( bw);
			bw.Write( VERSION_1);

			bw.Write( onlyShowADUsers);
			bw.Write( (ushort)includeUsers.Count);
			foreach ( string user in includeUsers) bw.Write( user);
			bw.Write( (ushort)excludeUsers.Count);
			foreach ( string user in excludeUsers) bw.Write( user);
		}
		
		public override void SetDefaultValues() {
			base.SetDefaultValues();
			OnlyShowADUsers = false;
			ClearIncludeUsers();
			ClearExcludeUsers();
		}

		/// <summary>
		/// A user passes only when all three checks hold: AD validity if required, presence in
		/// includeUsers if that list is non-empty, and absence from excludeUsers. With includes
		/// {alice} and no excludes, "ALICE" passes and "bob" fails. An empty include list lets
		/// everyone through to the exclude check, and the name is not trimmed here.
		/// </summary>
		public bool IncludeUser(Dictionary<string, bool> userHash, string user) {
			if ( onlyShowADUsers && !IsADUserValid( userHash, user)) {
				return false;
			}

			if ( includeUsers.Count > 0) {
				bool found = false;
				foreach ( string iUser in includeUsers) {
					if (String.Compare(iUser, user, true) == 0) {
						found = true;
						break;
					}
				}
				if ( !found) {
					return false;
				}
			}
			if ( excludeUsers.Count > 0) {
				bool found = false;
				foreach ( string eUser in excludeUsers) {
					if ( String.Compare( eUser, user, true) == 0) {
						found = true;
						break;
					}
				}
				if ( found) {
					return false;
				}
			}
			return true;
		}

		private bool IsADUserValid(Dictionary<string, bool> userHash, string userName) {
			// The name is normalized first, so the cache key is the normalized form; each distinct
			// name costs one directory lookup for as long as the caller keeps the same userHash.
			userName = DirectoryServicesHelper.GetUserName( userName);

			if ( userHash.ContainsKey( userName)) return userHash[userName];

			bool userValid = DirectoryServicesHelper.IsUserAccount( reportCfg.Dats, userName);
			userHash.Add( userName, userValid);
			return userValid;
		}

		#endregion

		#region Logon tables

		/// <summary>
		/// Reads the given events of every Security log of the report in its date range, leaves
		/// out the times the day and time filter matches, and hands each entry on. A log that
		/// cannot be read is reported and skipped; a stop request ends the run.
		/// </summary>
		protected void ForEachSecurityEntry(IEnumerable<int> eventIds, Action<CBEventLogEntry> handle) {
			// The event ids are materialized once so the same list goes to every repository query.
			List<int> ids = new List<int>(eventIds);
			foreach (RepositoryEventLogId repLogId in GetRepLogIds()) {
				// Checked before each log and each entry, so a stop request ends the run without
				// reading further entries.
				if (signalStop) {
					throw new Exception(CANCELED_MSG);
				}
				try {
					Status(Priority.Info, string.Format("Querying the log repository for logon events...  Computer: {0}", repLogId.Host));
					IRepositoryEventLog log = EventLogRepositoryFactory.Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
					List<CBEventLogEntry> entries = log.GetEntries(ids, dateCriteriaCfg.After, dateCriteriaCfg.Before);
					Status(Priority.Info, string.Format("Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLogId.Host, entries.Count));
					foreach (CBEventLogEntry entry in entries) {
						if (signalStop) {
							throw new Exception(CANCELED_MSG);
						}
						if (!dayTimeXCfg.IsMatch(entry.DateTime)) {
							handle(entry);
						}
					}
				} catch (Exception e) {
					// A stop rethrows so the cancellation reaches the caller; any other failure is
					// reported and the next log is tried.
					if (signalStop) {
						throw;
					}
					Status(Priority.Error, e.Message);
				}
			}
		}

		/// <summary>
		/// A table of logon events. Counted tables hold one row per host, event, user,
		/// workstation and detail with the number of events; the others one row per event.
		/// </summary>
		protected static DataTable CreateLogonTable(string tableName, bool showCount) {
			DataTable table = new DataTable(tableName);
			if (showCount) {
				table.Columns.Add("Count", typeof(int));
			} else {
				table.Columns.Add("Date/Time", typeof(DateTime));
			}
			// Columns from Host onward must stay in this order, because AddLogonRow fills cells by
			// position and puts the Count or Date/Time value in column 0.
			table.Columns.Add("Host", typeof(string));
			table.Columns.Add("Event", typeof(int));
			table.Columns.Add("User", typeof(string));
			table.Columns.Add("Domain", typeof(string));
			table.Columns.Add("Workstation", typeof(string));
			table.Columns.Add("Source Address", typeof(string));
			table.Columns.Add("Logon Type", typeof(string));
			table.Columns.Add("Detail", typeof(string));
			return table;
		}

		protected static void AddLogonRow(DataTable table, bool showCount, CBEventLogEntry entry, string user, string domain,
			string workstation, string address, int logonType, string detail) {
			// Logon types of 0 or less get an empty description.
			string type = logonType > 0 ? LogonTypeDescription.GetShortDescription(logonType) : string.Empty;
			object[] values = { entry.DisplayHost, entry.EventId, user ?? string.Empty, domain ?? string.Empty,
				workstation ?? string.Empty, address ?? string.Empty, type, detail ?? string.Empty };
			// In counted mode the existing rows are scanned, comparing all eight value columns as
			// strings with case ignored, and a match increments Count instead of adding a row. Two
			// events with the same host, id, user, domain, workstation, address, type and detail
			// give one row with Count 2.
			if (showCount) {
				foreach (DataRow row in table.Rows) {
					bool same = true;
					for (int i = 0; i < values.Length && same; i++) {
						same = string.Equals(row[i + 1].ToString(), values[i].ToString(), StringComparison.OrdinalIgnoreCase);
					}
					if (same) {
						row[0] = (int)row[0] + 1;
						return;
					}
				}
			}
			// New row: column 0 holds 1 in counted mode or the entry's time otherwise, and the
			// values follow from column 1.
			object[] cells = new object[values.Length + 1];
			cells[0] = showCount ? (object)1 : entry.DateTime;
			values.CopyTo(cells, 1);
			table.Rows.Add(cells);
		}

		#endregion
	}
}
