/*
 * Holds and runs the settings of an action that writes filtered log entries into a user-chosen
 * table of a configured database. The settings are a data provider id, a table-name template built
 * from {HOST}, {LOG} and {FILTER} tags, and a flag that empties the table before writing. Property
 * setters raise the inherited dirty flag, SerializeOut clears it, and the BinaryReader constructor
 * reads the same versioned layout back. Execute looks up the provider, creates the matching MySQL,
 * Oracle or SQL Server connection, then branches on the kind of action data to resolve the table
 * name and write rows through that provider's repository. Failures inside Execute are reported to
 * the observer instead of thrown, and the connection is closed in finally.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.LogMonitors.EventLog;
using ServerManager.Lib.Monitors.LogMonitors.Syslog;
using ServerManager.Lib.Monitors.LogMonitors.TextLog;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository.MySql;
using ServerManager.Lib.LogRepository.Oracle;
using ServerManager.Lib.LogRepository.SqlServer;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Actions.Database
{
	public class DatabaseCfg : BaseActionCfg
	{
		/// <summary>
		/// Format version that SerializeOut writes first; the reading constructor accepts only 1
		/// and rejects 0 or any higher value.
		/// </summary>
		const byte VERSION_1 = 1;

		#region Fields

		/// <summary>
		/// Table-name template, which may hold replacement tags; it is resolved afresh on every
		/// Execute, so one setting can target different tables per host, log or filter.
		/// </summary>
		string table;
		/// <summary>
		/// When true, each Execute that has something to write deletes all existing rows of the
		/// resolved table before inserting.
		/// </summary>
		bool clear;
		/// <summary>
		/// Id looked up in DataProvidersDat; 0 means no database selected, which
		/// ValidateConfiguration rejects.
		/// </summary>
		uint dataProviderId;

		#endregion

		#region Constructors

		/// <summary>
		/// A brand-new action: defaults are applied, then it is flagged new and dirty so it gets
		/// saved.
		/// </summary>
		public DatabaseCfg(ActionCfg actionCfg)
			: base(actionCfg)
		{
			this.SetDefaultValues();
			this.isNew = true;
			this.isDirty = true;
		}

		/// <summary>
		/// Copies the three settings straight into the fields, bypassing the setters, so this
		/// constructor does not touch the dirty flag itself.
		/// </summary>
		public DatabaseCfg(ActionCfg actionCfg, DatabaseCfg cfg, bool copy)
			: base(actionCfg, cfg)
		{
			this.dataProviderId = cfg.dataProviderId;
			this.table = cfg.table;
			this.clear = cfg.clear;
		}

		/// <summary>
		/// Reads in exactly the order SerializeOut writes: a version byte, a UInt32 provider id, a
		/// length-prefixed string, then a Boolean. Changing either side means changing both and
		/// raising the version.
		/// </summary>
		public DatabaseCfg(ActionCfg actionCfg, BinaryReader br)
			: base(actionCfg)
		{
			byte version = br.ReadByte();
			if (version > VERSION_1 || version == 0) throw new Exception("DatabaseCfg: Invalid version");

			this.dataProviderId = br.ReadUInt32();
			this.table = br.ReadString();
			this.clear = br.ReadBoolean();
		}

		/// <summary>
		/// Chains to the new-action constructor, so it starts from defaults and is new and dirty,
		/// then takes table and clear from the legacy settings. The provider id stays 0 here, so
		/// ValidateConfiguration asks for a target database until one is chosen.
		/// </summary>
		public DatabaseCfg(ActionCfg actionCfg, SM.LogManager.Lib.Actions.Database.DatabaseCfg legacyCfg)
			: this(actionCfg)
		{
			this.table = legacyCfg.Table;
			this.clear = legacyCfg.Clear;
		}

		#endregion

		#region Overriden Methods

		public override void SetDefaultValues()
		{
			// Resolves to the template "{HOST}_{LOG}_{FILTER}". Going through the properties marks
			// the config dirty only if a value actually changes; DataProviderId is left as it is.
			this.Table = String.Format("{0}_{1}_{2}", TableNameReplacementTag.HOST, TableNameReplacementTag.LOG, TableNameReplacementTag.FILTER);
			this.Clear = false;
		}

		#endregion

		#region Abstract Method Overrides

		public override ActionTypes Type { get { return ActionTypes.Database; } }

		public override string DefaultName { get { return "Write to User Database Table"; } }

		#endregion

		#region Properties

		/// <summary>
		/// Each of the three setters compares before assigning, so assigning the current value
		/// leaves isDirty unchanged.
		/// </summary>
		public string Table
		{ 
			get { return this.table; }
			set
			{
				if (this.table != value)
				{
					this.table = value;
					this.isDirty = true;
				}
			}
		}

		public bool Clear
		{
			get { return this.clear; }
			set
			{
				if (this.clear != value)
				{
					this.clear = value;
					this.isDirty = true;
				}
			}
		}

		public uint DataProviderId
		{
			get { return this.dataProviderId; }
			set
			{
				if (this.dataProviderId != value)
				{
					this.dataProviderId = value;
					this.isDirty = true;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Checks run in order: a provider is selected, it still exists in DataProvidersDat, and a
		/// table name is given. The first failure throws with a message meant for the user. Tags in
		/// the table name are not resolved here.
		/// </summary>
		public override void ValidateConfiguration()
		{
			if (this.dataProviderId == 0) throw new Exception("Please select the target database.");

			DataProviderCfg cfg = actionCfg.Dats.DataProvidersDat.GetItem(this.dataProviderId);
			if (cfg == null) throw new Exception("Target data provider not found.");

			if (String.IsNullOrEmpty(this.table)) throw new Exception("Please specify a table name.");
		}

		#endregion

		#region Serialization

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);

			bw.Write(this.dataProviderId);
			bw.Write(this.table);
			bw.Write(this.clear);

			// After a write the config counts as saved, so the new and dirty flags are cleared.
			this.isNew = false;
			this.isDirty = false;
		}

		#endregion

		/// <summary>
		/// Equality compares only the three settings of this class, after a quick reference check;
		/// base-class state is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj) return true;

			DatabaseCfg cfg = obj as DatabaseCfg;
			if (cfg == null) return false;

			if (this.dataProviderId != cfg.dataProviderId) return false;
			if (this.table != cfg.table) return false;
			if (this.clear != cfg.clear) return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#region Executable Action Members

		public override string Test()
		{
			// Any validation error surfaces first; a valid configuration still always ends in the
			// exception below.
			this.ValidateConfiguration();

			throw new Exception("Sorry this action cannot be tested.");
		}

		/// <summary>
		/// Creates one connection for the call and handles exactly one kind of action data, tested
		/// in a fixed order: event log, event log not found, syslog, syslog not found, text log,
		/// text log not found. The first matching branch writes and returns; any other type reaches
		/// the "not supported" exception.
		/// </summary>
		public override void Execute(ActionData actionData, object overrideData, IStatus observer)
		{
			// Declared outside the try so that finally can close whatever connection was created.
			DBBase db = null;

			try
			{
				DataProviderCfg cfg = actionCfg.Dats.DataProvidersDat.GetItem(this.dataProviderId);
				if (cfg == null) throw new Exception("Target database connection not found.");

				// The provider type picks the connection class, and cfg.BaseCfg is cast to the
				// matching settings type. An unknown type throws NotImplementedException, which
				// the catch below turns into an error status.
				switch (cfg.Type)
				{
					case DataProviderTypes.MySQL: db = new MySQLBase((MySQLDataProviderCfg)cfg.BaseCfg); break;
					case DataProviderTypes.Oracle: db = new OracleBase((OracleDataProviderCfg)cfg.BaseCfg); break;
					case DataProviderTypes.SqlServer: db = new SqlServerBase((SqlServerDataProviderCfg)cfg.BaseCfg); break;
					default: throw new NotImplementedException();
				}

				BaseEntry[] entries = null;
				string tableName = null;

				EventLogActionData eventLogData = actionData as EventLogActionData;
				if (eventLogData != null)
				{
					FilterCfg filterCfg = eventLogData.FilterCfg;

					if (eventLogData != null) entries = eventLogData.Entries;

					// With no entries, only a notice is sent: no connection is opened and the
					// Clear option does not empty the table.
					if (entries == null || entries.Length == 0)
					{
						observer.Status(Priority.Notice, String.Format("No Event Log entries to save to database.  Filter: '{0}'  Action: '{1}'", eventLogData.FilterCfg, this.actionCfg.Name));
					}
					else
					{
						// The name pipeline runs tags first, then escaping, then truncation, so
						// truncation acts on the already escaped name.
						tableName = ReplacementTag.ReplaceTags(eventLogData, this.table, false);
						tableName = db.EscapeTableName(tableName);
						tableName = db.TruncateTableName(tableName);

						// The connection opens only after the name is resolved, so a failure while
						// resolving never opens it.
						db.Open();

						// Clearing happens inside this call and before the inserts, so each run
						// with entries replaces the rows left by the previous run.
						if (this.clear) db.DeleteAllRecords(tableName);

						// The foreach casts each BaseEntry to CBEventLogEntry; an entry of another
						// type throws InvalidCastException and is reported by the catch.
						foreach (CBEventLogEntry entry in entries)
						{
							switch (cfg.Type)
							{
								// Real entries pass false as the last argument; the not-found
								// branches pass true.
								case DataProviderTypes.SqlServer: SqlServerEventLogRepository.WriteToUserTable((SqlServerBase)db, tableName, entry, false); break;
								case DataProviderTypes.MySQL: MySqlEventLogRepository.WriteToUserTable((MySQLBase)db, tableName, entry, false); break;
								case DataProviderTypes.Oracle: OracleEventLogRepository.WriteToUserTable((OracleBase)db, tableName, entry, false); break;
							}
						}

						// Only the wording differs: one entry gets a singular message, and any
						// other count is put into the message.
						if (entries.Length == 1)
						{
							observer.Status(Priority.Notice, String.Format("Saved entry to database.  Filter: '{0}'  Action: '{1}'", eventLogData.FilterCfg, this.actionCfg.Name));
						}
						else
						{
							observer.Status(Priority.Notice, String.Format("Saved '{0}' entries to database.  Filter: '{1}'  Action: '{2}'", entries.Length, eventLogData.FilterCfg, this.actionCfg.Name));
						}
					}

					return;
				}

				EventLogEntryNotFoundActionData eventLogEntryNotFoundData = actionData as EventLogEntryNotFoundActionData;
				if (eventLogEntryNotFoundData != null)
				{
					FilterCfg filterCfg = eventLogEntryNotFoundData.FilterCfg;
					// A not-found event gets a single synthetic entry built from the log name, the
					// container's host text and a fixed message. Its Count carries ActualCount,
					// and it is written with no empty check.
					entries = new CBEventLogEntry[1];
					entries[0] = new CBEventLogEntry(eventLogEntryNotFoundData.LogName, eventLogEntryNotFoundData.Container.HostCfg.ToString(), "Entry not found.");
					entries[0].Count = eventLogEntryNotFoundData.ActualCount;

					tableName = ReplacementTag.ReplaceTags(eventLogEntryNotFoundData, this.table, false);
					tableName = db.EscapeTableName(tableName);
					tableName = db.TruncateTableName(tableName);

					db.Open();

					if (this.clear) db.DeleteAllRecords(tableName);

					foreach (CBEventLogEntry entry in entries)
					{
						switch (cfg.Type)
						{
							case DataProviderTypes.SqlServer: SqlServerEventLogRepository.WriteToUserTable((SqlServerBase)db, tableName, entry, true); break;
							case DataProviderTypes.MySQL: MySqlEventLogRepository.WriteToUserTable((MySQLBase)db, tableName, entry, true); break;
							case DataProviderTypes.Oracle: OracleEventLogRepository.WriteToUserTable((OracleBase)db, tableName, entry, true); break;
						}
					}

					observer.Status(Priority.Notice, String.Format("Saved log entry not found to database.  Filter: '{0}'  Action: '{1}'", eventLogEntryNotFoundData.FilterCfg, this.actionCfg.Name));

					return;
				}

				SyslogActionData syslogData = actionData as SyslogActionData;
				if (syslogData != null)
				{
					FilterCfg filterCfg = syslogData.FilterCfg;

					if (syslogData != null) entries = syslogData.Entries;

					if (entries == null || entries.Length == 0)
					{
						observer.Status(Priority.Notice, String.Format("No Event Log entries to save to database.  Filter: '{0}'  Action: '{1}'", syslogData.FilterCfg, this.actionCfg.Name));
					}
					else
					{
						tableName = ReplacementTag.ReplaceTags(syslogData, this.table, false);
						tableName = db.EscapeTableName(tableName);
						tableName = db.TruncateTableName(tableName);

						db.Open();

						if (this.clear) db.DeleteAllRecords(tableName);

						foreach (SyslogEntry entry in entries)
						{
							switch (cfg.Type)
							{
								case DataProviderTypes.SqlServer: SqlServerSyslogRepository.WriteToUserTable((SqlServerBase)db, tableName, entry, false); break;
								case DataProviderTypes.MySQL: MySqlSyslogRepository.WriteToUserTable((MySQLBase)db, tableName, entry, false); break;
								case DataProviderTypes.Oracle: OracleSyslogRepository.WriteToUserTable((OracleBase)db, tableName, entry, false); break;
							}
						}

						if (entries.Length == 1)
						{
							observer.Status(Priority.Notice, String.Format("Saved entry to database.  Filter: '{0}'  Action: '{1}'", syslogData.FilterCfg, this.actionCfg.Name));
						}
						else
						{
							observer.Status(Priority.Notice, String.Format("Saved '{0}' entries to database.  Filter: '{1}'  Action: '{2}'", entries.Length, syslogData.FilterCfg, this.actionCfg.Name));
						}
					}

					return;
				}

				SyslogEntryNotFoundActionData SyslogEntryNotFoundData = actionData as SyslogEntryNotFoundActionData;
				if (SyslogEntryNotFoundData != null)
				{
					FilterCfg filterCfg = SyslogEntryNotFoundData.FilterCfg;
					entries = new SyslogEntry[1];

					// The stored text becomes "<129> Entry not found.", with the number placed in
					// angle brackets ahead of the message.
					int priority = 129;

					string data = "<" + priority + ">" + " Entry not found.";
					// The synthetic syslog entry takes the host from the container's HostCfg text,
					// and its Count is set to ActualCount before writing.
					entries[0] = new SyslogEntry(SyslogEntryNotFoundData.Container.HostCfg.ToString(), data);
					entries[0].Count = SyslogEntryNotFoundData.ActualCount;

					tableName = ReplacementTag.ReplaceTags(SyslogEntryNotFoundData, this.table, false);
					tableName = db.EscapeTableName(tableName);
					tableName = db.TruncateTableName(tableName);

					db.Open();

					if (this.clear) db.DeleteAllRecords(tableName);

					foreach (SyslogEntry entry in entries)
					{
						switch (cfg.Type)
						{
							case DataProviderTypes.SqlServer: SqlServerSyslogRepository.WriteToUserTable((SqlServerBase)db, tableName, entry, true); break;
							case DataProviderTypes.MySQL: MySqlSyslogRepository.WriteToUserTable((MySQLBase)db, tableName, entry, true); break;
							case DataProviderTypes.Oracle: OracleSyslogRepository.WriteToUserTable((OracleBase)db, tableName, entry, true); break;
						}
					}

					observer.Status(Priority.Notice, String.Format("Saved log entry not found to database.  Filter: '{0}'  Action: '{1}'", SyslogEntryNotFoundData.FilterCfg, this.actionCfg.Name));

					return;
				}

				// The text-log branch follows the same steps as the event-log branch, but casts
				// entries to TextLogEntry and uses the text-log repositories.
				TextLogActionData textLogData = actionData as TextLogActionData;
				if (textLogData != null)
				{
					FilterCfg filterCfg = textLogData.FilterCfg;

					if (textLogData != null) entries = textLogData.Entries;

					if (entries == null || entries.Length == 0)
					{
						observer.Status(Priority.Notice, String.Format("No Event Log entries to save to database.  Filter: '{0}'  Action: '{1}'", textLogData.FilterCfg, this.actionCfg.Name));
					}
					else
					{
						tableName = ReplacementTag.ReplaceTags(textLogData, this.table, false);
						tableName = db.EscapeTableName(tableName);
						tableName = db.TruncateTableName(tableName);

						db.Open();

						if (this.clear) db.DeleteAllRecords(tableName);

						foreach (TextLogEntry entry in entries)
						{
							switch (cfg.Type)
							{
								case DataProviderTypes.SqlServer: SqlServerTextLogRepository.WriteToUserTable((SqlServerBase)db, tableName, entry, false); break;
								case DataProviderTypes.MySQL: MySqlTextLogRepository.WriteToUserTable((MySQLBase)db, tableName, entry, false); break;
								case DataProviderTypes.Oracle: OracleTextLogRepository.WriteToUserTable((OracleBase)db, tableName, entry, false); break;
							}
						}

						if (entries.Length == 1)
						{
							observer.Status(Priority.Notice, String.Format("Saved entry to database.  Filter: '{0}'  Action: '{1}'", textLogData.FilterCfg, this.actionCfg.Name));
						}
						else
						{
							observer.Status(Priority.Notice, String.Format("Saved '{0}' entries to database.  Filter: '{1}'  Action: '{2}'", entries.Length, textLogData.FilterCfg, this.actionCfg.Name));
						}
					}

					return;
				}

				TextLogEntryNotFoundActionData textLogEntryNotFoundData = actionData as TextLogEntryNotFoundActionData;
				if (textLogEntryNotFoundData != null)
				{
					FilterCfg filterCfg = textLogEntryNotFoundData.FilterCfg;
					// A single synthetic text-log entry with the host text and a fixed message,
					// counted with ActualCount.
					entries = new TextLogEntry[1];
					entries[0] = new TextLogEntry(textLogEntryNotFoundData.Container.HostCfg.ToString(), "Entry not found.");
					entries[0].Count = textLogEntryNotFoundData.ActualCount;

					tableName = ReplacementTag.ReplaceTags(textLogEntryNotFoundData, this.table, false);
					tableName = db.EscapeTableName(tableName);
					tableName = db.TruncateTableName(tableName);

					db.Open();

					if (this.clear) db.DeleteAllRecords(tableName);

					foreach (TextLogEntry entry in entries)
					{
						switch (cfg.Type)
						{
							case DataProviderTypes.SqlServer: SqlServerTextLogRepository.WriteToUserTable((SqlServerBase)db, tableName, entry, true); break;
							case DataProviderTypes.MySQL: MySqlTextLogRepository.WriteToUserTable((MySQLBase)db, tableName, entry, true); break;
							case DataProviderTypes.Oracle: OracleTextLogRepository.WriteToUserTable((OracleBase)db, tableName, entry, true); break;
						}
					}

					observer.Status(Priority.Notice, String.Format("Saved log entry not found to database.  Filter: '{0}'  Action: '{1}'", textLogEntryNotFoundData.FilterCfg, this.actionCfg.Name));

					return;
				}

				// Reached only when actionData matches none of the six types, including when it is
				// null.
				throw new Exception("Database action not supported.");
			}
			catch (Exception e)
			{
				// Any exception from the try, including the validation-style throws above, ends as
				// an Error status with the action name and e.Message; nothing propagates to the
				// caller.
				observer.Status(Priority.Error, String.Format("Failed to save filtered entries to user database table.  Action: '{0}'  Error: {1}", this.actionCfg.Name, e.Message));
			}
			finally
			{
				// Finally also runs after each early return, so every branch closes the connection
				// created above.
				if (db != null) db.Close();
			}
		}

		#endregion
	}
}
