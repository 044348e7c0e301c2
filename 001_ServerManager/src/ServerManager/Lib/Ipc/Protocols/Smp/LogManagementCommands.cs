/*
 * Defines the request commands for the log-management side of the protocol. Each class passes its
 * command code from a constants class to the base constructor, and where a request has parameters
 * it overrides WriteBody to append them to a BinaryWriter in a fixed order. Commands built on
 * BaseDataProviderCfgCommand and its host and log variants add no body here. The streaming read,
 * report and top commands each take repository ids plus input data and forward every status and
 * log-message callback to the Observer they were given. The other commands set flags or notes,
 * subscribe or unsubscribe, delete repository items or ask for a single result. Public fields such
 * as LogEntryCounts, Users or FullPath are result slots that no code in this file assigns. The
 * byte order each WriteBody produces is what the receiving side parses, so a field can't be moved
 * or added without changing the reader as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Views;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp {
	#region Text Log Commands
	/// <summary>
	/// Sends only what BaseDataProviderCfgCommand writes for dpCfg, since it has no WriteBody
	/// override. Index, a map from string to string lists, stays null after construction.
	/// </summary>
	public class GetTextLogIndexCommand : BaseDataProviderCfgCommand {
		public Dictionary<string, List<string>> Index;

		public GetTextLogIndexCommand(DataProviderCfg dpCfg) : base(TextLogEntriesConstants.GET_TEXT_LOG_INDEX, dpCfg) {}
	}
	#endregion

	#region Text Log Command
	/// <summary>
	/// Adds a host name through BaseDataProviderHostCfgCommand, so the request covers one computer.
	/// LogNames stays null until something outside this class sets it.
	/// </summary>
	public class GetComputerTextLogListCommand : BaseDataProviderHostCfgCommand {
		public List<string> LogNames;

		public GetComputerTextLogListCommand(DataProviderCfg dpCfg, string host) : base(TextLogEntriesConstants.GET_COMPUTER_TEXT_LOG_LIST, dpCfg, host) {}
	}
	#endregion

	#region Syslog Commands
	/// <summary>
	/// Has the same shape as GetTextLogIndexCommand, sent under the syslog list code, with
	/// HostNames as the result slot.
	/// </summary>
	public class GetSyslogListCommand : BaseDataProviderCfgCommand {
		public List<string> HostNames;

		public GetSyslogListCommand(DataProviderCfg dpCfg) : base(SyslogsConstants.GET_SYSLOG_LIST, dpCfg) {}
	}
	#endregion

	#region Event Log Commands
	/// <summary>
	/// The two event-log count commands differ only in their command code. Counts are held as a
	/// list of string/int pairs rather than a dictionary, so the received order and any repeated
	/// keys are kept.
	/// </summary>
	public class GetEventLogsHostEntryCountCommand : BaseDataProviderCfgCommand {
		public List<KeyValuePair<string, int>> LogEntryCounts;

		public GetEventLogsHostEntryCountCommand(DataProviderCfg dpCfg) : base(ConsolidatedEventLogsSummaryConstants.GET_HOST_ENTRIES_COUNT, dpCfg) {}
	}

	public class GetEventLogsEntryCountCommand : BaseDataProviderCfgCommand {
		public List<KeyValuePair<string, int>> LogEntryCounts;

		public GetEventLogsEntryCountCommand(DataProviderCfg dpCfg) : base(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_ENTRIES_COUNT, dpCfg) {}
	}

	/// <summary>
	/// Uses BaseDataProviderLogCfgCommand, which takes both a host and a log name, so the summary
	/// covers one log on one host.
	/// </summary>
	public class GetEventLogSummaryCommand : BaseDataProviderLogCfgCommand {
		public EventLogSummary EventLogSummary;

		public GetEventLogSummaryCommand(DataProviderCfg dpCfg, string host, string log) : base(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_SUMMARY, dpCfg, host, log) {}
	}

	public class GetEventLogLevelSummaryCommand : BaseDataProviderLogCfgCommand {
		public EventLogLevelSummary EventLogLevelSummary;

		public GetEventLogLevelSummaryCommand(DataProviderCfg dpCfg, string host, string log) : base(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_LEVEL_SUMMARY, dpCfg, host, log) {}
	}

	/// <summary>
	/// This is the only config-based command here that extends its base body: the date window and
	/// the result cap are held privately and written after the base fields.
	/// </summary>
	public class GetEventLogEventSummaryCommand : BaseDataProviderLogCfgCommand {
		public List<SourceIdentifier> SourceIdentifiers;

		private DateTime oldestDT;
		private DateTime latestDT;
		/// <summary>
		/// A UInt16 cap, so it ranges from 0 to 65535.
		/// </summary>
		private UInt16 maxResults;

		public GetEventLogEventSummaryCommand(DataProviderCfg dpCfg, string host, string log, DateTime oldestDT, DateTime latestDT, UInt16 maxResults) : base(ConsolidatedEventLogsSummaryConstants.GET_EVENT_LOG_EVENT_SUMMARY, dpCfg, host, log) {
			this.oldestDT = oldestDT;
			this.latestDT = latestDT;
			this.maxResults = maxResults;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// The base fields must be written first because the reader consumes them before the
			// extra values. Writing them later would shift every field that follows.
			base.WriteBody(bw);
			// Only Ticks is sent, as an 8-byte Int64, so DateTime.Kind is not carried. With two
			// tick values and a 2-byte cap, 18 bytes follow the base body.
			bw.Write(oldestDT.Ticks);
			bw.Write(latestDT.Ticks);
			bw.Write(maxResults);
		}
	}
	#endregion

	#region Syslog Commands
	/// <summary>
	/// This is the syslog counterpart of the event-log count commands, with results as a list of
	/// string/int pairs.
	/// </summary>
	public class GetSyslogsTotalEntryCountCommand : BaseDataProviderCfgCommand {
		public List<KeyValuePair<string, int>> LogEntryCounts;

		public GetSyslogsTotalEntryCountCommand(DataProviderCfg dpCfg) : base(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_ENTRIES_COUNT, dpCfg) {}
	}

	/// <summary>
	/// The syslog summaries use the host-only base, so no log name is sent: each request names a
	/// data provider and a host.
	/// </summary>
	public class GetSyslogSummaryCommand : BaseDataProviderHostCfgCommand {
		public SyslogSummary SyslogSummary;

		public GetSyslogSummaryCommand(DataProviderCfg dpCfg, string host) : base(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_SUMMARY, dpCfg, host) {}
	}

	public class GetSyslogFacilitySummaryCommand : BaseDataProviderHostCfgCommand {
		public SyslogFacilitySummary SyslogFacilitySummary;

		public GetSyslogFacilitySummaryCommand(DataProviderCfg dpCfg, string host) : base(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_FACILITY_SUMMARY, dpCfg, host) {}
	}

	public class GetSyslogPrioritySummaryCommand : BaseDataProviderHostCfgCommand {
		public SyslogPrioritySummary SyslogPrioritySummary;

		public GetSyslogPrioritySummaryCommand(DataProviderCfg dpCfg, string host) : base(ConsolidatedSyslogsSummaryConstants.GET_SYSLOG_PRIORITY_SUMMARY, dpCfg, host) {}
	}
	#endregion

	#region Text Log Commands
	/// <summary>
	/// This is the text-log counterpart of the total entry count commands.
	/// </summary>
	public class GetTextLogsTotalEntryCountCommand : BaseDataProviderCfgCommand {
		public List<KeyValuePair<string, int>> LogEntryCounts;

		public GetTextLogsTotalEntryCountCommand(DataProviderCfg dpCfg) : base(ConsolidatedTextLogsSummaryConstants.GET_TEXT_LOG_ENTRIES_COUNT, dpCfg) {}
	}

	/// <summary>
	/// Like the event-log summary, it is scoped by host and log name through
	/// BaseDataProviderLogCfgCommand.
	/// </summary>
	public class GetTextLogSummaryCommand : BaseDataProviderLogCfgCommand {
		public TextLogSummary TextLogSummary;

		public GetTextLogSummaryCommand(DataProviderCfg dpCfg, string host, string log) : base(ConsolidatedTextLogsSummaryConstants.GET_TEXT_LOG_SUMMARY, dpCfg, host, log) {}
	}
	#endregion

	#region Event Log Commands
	/// <summary>
	/// Acts as both the request and the relay for its replies: it implements the reader and
	/// log-message observer interfaces and hands each callback unchanged to Observer.
	/// </summary>
	public class GetConsolidatedEventLogCommand : Command, IEventLogReaderObserver, ILogMessageObserver {
		private List<RepositoryEventLogId> repLogIds;
		private EventLogInputData inputData;
		public IEventLogReaderObserver Observer;

		/// <summary>
		/// The single id is wrapped in a new list so that WriteBody has one path for both
		/// constructors.
		/// </summary>
		public GetConsolidatedEventLogCommand(RepositoryEventLogId repLogId, EventLogInputData inputData, IEventLogReaderObserver observer) : base(ConsolidatedEventLogConstants.GET_EVENT_LOG) {
			repLogIds = new List<RepositoryEventLogId>();
			repLogIds.Add(repLogId);
			this.inputData = inputData;
			this.Observer = observer;
		}
		/// <summary>
		/// The caller's list is stored by reference, not copied, so any change to it before
		/// WriteBody runs changes what is sent.
		/// </summary>
		public GetConsolidatedEventLogCommand(List<RepositoryEventLogId> repLogIds, EventLogInputData inputData, IEventLogReaderObserver observer) : base(ConsolidatedEventLogConstants.GET_EVENT_LOG) {
			this.repLogIds = repLogIds;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// A 16-bit count comes first so the reader knows how many ids follow. For example, 3
			// ids give 3, then the three serialized ids, then the input data. In the default
			// unchecked context the cast keeps only the low 16 bits, so 65536 ids would be written
			// as 0.
			bw.Write((UInt16)repLogIds.Count);
			foreach (RepositoryEventLogId repLogId in repLogIds) {
				repLogId.SerializeOut(bw);
			}
			// The input data follows the ids. If inputData is null this call throws and the body
			// is left partly written.
			inputData.SerializeOut(bw);
		}

		#region IEventLogReaderObserver Implementation
		public void OnStatusReceived(EventLogOutputData outputData) {
			// Observer is dereferenced on every callback, so it must be non-null before any reply
			// is delivered or this throws NullReferenceException.
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Uses the same layout as GetConsolidatedEventLogCommand but sends the report code with
	/// EventLogReportInputData. Replies still go to an IEventLogReaderObserver.
	/// </summary>
	public class GetEventLogReportCommand : Command, IEventLogReaderObserver, ILogMessageObserver {
		private List<RepositoryEventLogId> repLogIds;
		private EventLogReportInputData inputData;
		public IEventLogReaderObserver Observer;

		public GetEventLogReportCommand(RepositoryEventLogId repLogId, EventLogReportInputData inputData, IEventLogReaderObserver observer) : base(ConsolidatedEventLogConstants.GET_REPORT) {
			repLogIds = new List<RepositoryEventLogId>();
			repLogIds.Add(repLogId);
			this.inputData = inputData;
			this.Observer = observer;
		}
		public GetEventLogReportCommand(List<RepositoryEventLogId> repLogIds, EventLogReportInputData inputData, IEventLogReaderObserver observer) : base(ConsolidatedEventLogConstants.GET_REPORT) {
			this.repLogIds = repLogIds;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// The count, ids and input order matches the consolidated command, so one id-list
			// parser can read both.
			bw.Write((UInt16)repLogIds.Count);
			foreach (RepositoryEventLogId repLogId in repLogIds) {
				repLogId.SerializeOut(bw);
			}
			inputData.SerializeOut(bw);
		}

		#region IEventLogReaderObserver Implementation
		public void OnStatusReceived(EventLogOutputData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Takes exactly one repository id, and its replies are the max-row kind, relayed to
	/// IEventLogMaxRowReaderObserver.
	/// </summary>
	public class GetConsolidatedEventLogTopCommand : Command, IEventLogMaxRowReaderObserver, ILogMessageObserver {
		private RepositoryEventLogId repLogId;
		private EventLogInputData inputData;
		public IEventLogMaxRowReaderObserver Observer;

		public GetConsolidatedEventLogTopCommand(RepositoryEventLogId repLogId, EventLogInputData inputData, IEventLogMaxRowReaderObserver observer) : base(ConsolidatedEventLogConstants.GET_EVENT_LOG_TOP) {
			this.repLogId = repLogId;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// There is no count prefix here, unlike the list-based commands, so the reader must
			// expect a single id directly.
			repLogId.SerializeOut(bw);
			inputData.SerializeOut(bw);
		}

		#region IEventLogMaxRowReaderObserver Implementation
		public void OnStatusReceived(EventLogOutputMaxRowData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// The flag and notes setters write identical bodies, so only the command code tells the two
	/// requests apart.
	/// </summary>
	public class SetEventLogEntryFlagCommand : Command {
		private RepositoryEventLogId repLogId;
		private CBEventLogEntry entry;

		public SetEventLogEntryFlagCommand(RepositoryEventLogId repLogId, CBEventLogEntry entry) : base(ConsolidatedEventLogConstants.SET_FLAG) {
			this.repLogId = repLogId;
			this.entry = entry;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			// A literal byte goes between the repository id and the entry id, and the reader must
			// consume it at this position. The event-log setters write 5, and the syslog and
			// text-log setters write 0.
			bw.Write((byte)5);
			// The entry id is written on its own, ahead of the entry's serialized form.
			bw.Write(entry.Id);
			entry.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Its body is byte for byte the same layout as SetEventLogEntryFlagCommand; only the command
	/// code differs.
	/// </summary>
	public class SetEventLogEntryNotesCommand : Command {
		private RepositoryEventLogId repLogId;
		private CBEventLogEntry entry;

		public SetEventLogEntryNotesCommand(RepositoryEventLogId repLogId, CBEventLogEntry entry) : base(ConsolidatedEventLogConstants.SET_NOTES) {
			this.repLogId = repLogId;
			this.entry = entry;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			bw.Write((byte)5);
			bw.Write(entry.Id);
			entry.SerializeOut(bw);
		}
	}
	#endregion

	#region Syslog Commands
	/// <summary>
	/// This mirrors the event-log consolidated command with syslog ids and input, sent under
	/// ConsolidatedSyslogConstants.GET_EVENT_LOG.
	/// </summary>
	public class GetConsolidatedSyslogCommand : Command, ISyslogReaderObserver, ILogMessageObserver {
		private List<RepositorySyslogId> repLogIds;
		private SyslogInputData inputData;
		public ISyslogReaderObserver Observer;

		public GetConsolidatedSyslogCommand(RepositorySyslogId repLogId, SyslogInputData inputData, ISyslogReaderObserver observer) : base(ConsolidatedSyslogConstants.GET_EVENT_LOG) {
			repLogIds = new List<RepositorySyslogId>();
			repLogIds.Add(repLogId);
			this.inputData = inputData;
			this.Observer = observer;
		}
		public GetConsolidatedSyslogCommand(List<RepositorySyslogId> repLogIds, SyslogInputData inputData, ISyslogReaderObserver observer) : base(ConsolidatedSyslogConstants.GET_EVENT_LOG) {
			this.repLogIds = repLogIds;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// It writes a 16-bit count, then each id, then the input data, with the same
			// truncation on counts above 65535.
			bw.Write((UInt16)repLogIds.Count);
			foreach (RepositorySyslogId repLogId in repLogIds) {
				repLogId.SerializeOut(bw);
			}
			inputData.SerializeOut(bw);
		}

		#region ISyslogReaderObserver Implementation
		public void OnStatusReceived(SyslogOutputData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Uses SyslogReportInputData with the report code. Single-id and list constructors behave as
	/// in the event-log report command.
	/// </summary>
	public class GetSyslogReportCommand : Command, ISyslogReaderObserver, ILogMessageObserver {
		private List<RepositorySyslogId> repLogIds;
		private SyslogReportInputData inputData;
		public ISyslogReaderObserver Observer;

		public GetSyslogReportCommand(RepositorySyslogId repLogId, SyslogReportInputData inputData, ISyslogReaderObserver observer) : base(ConsolidatedSyslogConstants.GET_SYSLOG_REPORT) {
			repLogIds = new List<RepositorySyslogId>();
			repLogIds.Add(repLogId);
			this.inputData = inputData;
			this.Observer = observer;
		}

		public GetSyslogReportCommand(List<RepositorySyslogId> repLogIds, SyslogReportInputData inputData, ISyslogReaderObserver observer) : base(ConsolidatedSyslogConstants.GET_SYSLOG_REPORT) {
			this.repLogIds = repLogIds;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write((UInt16)repLogIds.Count);
			foreach (RepositorySyslogId repLogId in repLogIds) {
				repLogId.SerializeOut(bw);
			}
			inputData.SerializeOut(bw);
		}

		#region ISyslogReaderObserver Implementation
		public void OnStatusReceived(SyslogOutputData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Takes one syslog id with no count prefix. Max-row replies go to ISyslogMaxRowReaderObserver.
	/// </summary>
	public class GetConsolidatedSyslogTopCommand : Command, ISyslogMaxRowReaderObserver, ILogMessageObserver {
		private RepositorySyslogId repLogId;
		private SyslogInputData inputData;
		public ISyslogMaxRowReaderObserver Observer;

		public GetConsolidatedSyslogTopCommand(RepositorySyslogId repLogId, SyslogInputData inputData, ISyslogMaxRowReaderObserver observer) : base(ConsolidatedSyslogConstants.GET_EVENT_LOG_TOP) {
			this.repLogId = repLogId;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			inputData.SerializeOut(bw);
		}

		#region ISyslogMaxRowReaderObserver Implementation
		public void OnStatusReceived(SyslogOutputMaxRowData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Its body is the repository id, a literal byte, the entry id and then the serialized
	/// SyslogEntry.
	/// </summary>
	public class SetSyslogEntryFlagCommand : Command {
		private RepositorySyslogId repLogId;
		private SyslogEntry entry;

		public SetSyslogEntryFlagCommand(RepositorySyslogId repLogId, SyslogEntry entry) : base(ConsolidatedSyslogConstants.SET_FLAG) {
			this.repLogId = repLogId;
			this.entry = entry;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			// Writes 0 in the slot where the event-log setters write 5.
			bw.Write((byte)0);
			bw.Write(entry.Id);
			entry.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Only its command code separates it from SetSyslogEntryFlagCommand.
	/// </summary>
	public class SetSyslogEntryNotesCommand : Command {
		private RepositorySyslogId repLogId;
		private SyslogEntry entry;

		public SetSyslogEntryNotesCommand(RepositorySyslogId repLogId, SyslogEntry entry) : base(ConsolidatedSyslogConstants.SET_NOTES) {
			this.repLogId = repLogId;
			this.entry = entry;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			bw.Write((byte)0);
			bw.Write(entry.Id);
			entry.SerializeOut(bw);
		}
	}
	#endregion

	#region Text Log Commands
	/// <summary>
	/// The text-log counterpart of the consolidated read, sent under
	/// ConsolidatedTextLogConstants.GET_EVENT_LOG with the same count-then-ids layout.
	/// </summary>
	public class GetConsolidatedTextLogCommand : Command, ITextLogReaderObserver, ILogMessageObserver {
		private List<RepositoryTextLogId> repLogIds;
		private TextLogInputData inputData;
		public ITextLogReaderObserver Observer;

		public GetConsolidatedTextLogCommand(RepositoryTextLogId repLogId, TextLogInputData inputData, ITextLogReaderObserver observer) : base(ConsolidatedTextLogConstants.GET_EVENT_LOG) {
			repLogIds = new List<RepositoryTextLogId>();
			repLogIds.Add(repLogId);
			this.inputData = inputData;
			this.Observer = observer;
		}
		public GetConsolidatedTextLogCommand(List<RepositoryTextLogId> repLogIds, TextLogInputData inputData, ITextLogReaderObserver observer) : base(ConsolidatedTextLogConstants.GET_EVENT_LOG) {
			this.repLogIds = repLogIds;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write((UInt16)repLogIds.Count);
			foreach (RepositoryTextLogId repLogId in repLogIds) {
				repLogId.SerializeOut(bw);
			}
			inputData.SerializeOut(bw);
		}

		#region ITextLogReaderObserver Implementation
		public void OnStatusReceived(TextLogOutputData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Uses TextLogReportInputData with the report code and relays replies to
	/// ITextLogReaderObserver.
	/// </summary>
	public class GetTextLogReportCommand : Command, ITextLogReaderObserver, ILogMessageObserver {
		private List<RepositoryTextLogId> repLogIds;
		private TextLogReportInputData inputData;
		public ITextLogReaderObserver Observer;

		public GetTextLogReportCommand(RepositoryTextLogId repLogId, TextLogReportInputData inputData, ITextLogReaderObserver observer) : base(ConsolidatedTextLogConstants.GET_REPORT) {
			repLogIds = new List<RepositoryTextLogId>();
			repLogIds.Add(repLogId);
			this.inputData = inputData;
			this.Observer = observer;
		}
		public GetTextLogReportCommand(List<RepositoryTextLogId> repLogIds, TextLogReportInputData inputData, ITextLogReaderObserver observer) : base(ConsolidatedTextLogConstants.GET_REPORT) {
			this.repLogIds = repLogIds;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write((UInt16)repLogIds.Count);
			foreach (RepositoryTextLogId repLogId in repLogIds) {
				repLogId.SerializeOut(bw);
			}
			inputData.SerializeOut(bw);
		}

		#region ITextLogReaderObserver Implementation
		public void OnStatusReceived(TextLogOutputData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Takes a single text-log id with no count prefix. Max-row replies go to
	/// ITextLogMaxRowReaderObserver.
	/// </summary>
	public class GetConsolidatedTextLogTopCommand : Command, ITextLogMaxRowReaderObserver, ILogMessageObserver {
		private RepositoryTextLogId repLogId;
		private TextLogInputData inputData;
		public ITextLogMaxRowReaderObserver Observer;

		public GetConsolidatedTextLogTopCommand(RepositoryTextLogId repLogId, TextLogInputData inputData, ITextLogMaxRowReaderObserver observer) : base(ConsolidatedTextLogConstants.GET_EVENT_LOG_TOP) {
			this.repLogId = repLogId;
			this.inputData = inputData;
			this.Observer = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			inputData.SerializeOut(bw);
		}

		#region ITextLogMaxRowReaderObserver Implementation
		public void OnStatusReceived(TextLogOutputMaxRowData outputData) {
			this.Observer.OnStatusReceived(outputData);
		}
		#endregion

		#region ILogMessageObserver Implementation
		public void OnLogMessageReceived(FunctionLogMessage logMessage) {
			this.Observer.OnLogMessageReceived(logMessage);
		}
		#endregion
	}

	/// <summary>
	/// Follows the syslog setters' layout: repository id, a literal 0 byte, the entry id and the
	/// serialized TextLogEntry.
	/// </summary>
	public class SetTextLogEntryFlagCommand : Command {
		private RepositoryTextLogId repLogId;
		private TextLogEntry entry;

		public SetTextLogEntryFlagCommand(RepositoryTextLogId repLogId, TextLogEntry entry) : base(ConsolidatedTextLogConstants.SET_FLAG) {
			this.repLogId = repLogId;
			this.entry = entry;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			bw.Write((Byte)0);
			bw.Write(entry.Id);
			entry.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Only its command code separates it from SetTextLogEntryFlagCommand.
	/// </summary>
	public class SetTextLogEntryNotesCommand : Command {
		private RepositoryTextLogId repLogId;
		private TextLogEntry entry;

		public SetTextLogEntryNotesCommand(RepositoryTextLogId repLogId, TextLogEntry entry) : base(ConsolidatedTextLogConstants.SET_NOTES) {
			this.repLogId = repLogId;
			this.entry = entry;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLogId.SerializeOut(bw);
			bw.Write((Byte)0);
			bw.Write(entry.Id);
			entry.SerializeOut(bw);
		}
	}
	#endregion

	#region Security Event Log Commands
	/// <summary>
	/// Its body is only the serialized report config. The observer goes into the inherited
	/// FunctionObserver rather than a field of its own, and Users stays null here.
	/// </summary>
	public class GetSecurityEventLogUsersCommand : Command {
		private ReportCfg reportCfg;
		public string[] Users;

		public GetSecurityEventLogUsersCommand(ReportCfg reportCfg, IFunctionObserver observer) : base(WindowsSecurityConstants.GET_SEC_EVENT_LOG_USERS) {
			this.reportCfg = reportCfg;
			this.FunctionObserver = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			reportCfg.SerializeOut(bw);
		}
	}
	#endregion

	#region Event Log Commands
	/// <summary>
	/// The three values are kept as fields so WriteBody can send them, and read-only properties
	/// expose them after construction.
	/// </summary>
	public class SubscribeToEventLogCommand : Command {
		private HostCfg hostCfg;
		private string logName;
		private bool isMsAppLog;

		public SubscribeToEventLogCommand(HostCfg hostCfg, string logName, bool isMsAppLog) : base(WindowsEventLogsConstants.SUBSCRIBE) {
			this.hostCfg = hostCfg;
			this.logName = logName;
			this.isMsAppLog = isMsAppLog;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// The host id comes first, then the log name as a length-prefixed string, then
			// isMsAppLog as a single byte. A null hostCfg throws here.
			bw.Write(hostCfg.Id);
			bw.Write(logName);
			bw.Write(isMsAppLog);
		}
		
		public HostCfg HostCfg {
			get { return hostCfg; }
		}
		public string LogName {
			get { return logName; }
		}
		public bool IsMsAppLog {
			get { return isMsAppLog; }
		}
	}

	/// <summary>
	/// The body has only two fields: the host id and the log name. No isMsAppLog flag is sent,
	/// unlike the subscribe command.
	/// </summary>
	public class UnSubscribeFromEventLogCommand : Command {
		private HostCfg hostCfg;
		private string logName;

		public UnSubscribeFromEventLogCommand(HostCfg hostCfg, string logName) : base(WindowsEventLogsConstants.UNSUBSCRIBE) {
			this.hostCfg = hostCfg;
			this.logName = logName;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write(hostCfg.Id);
			bw.Write(logName);
		}
	}
	#endregion

	#region Syslog Commands
	/// <summary>
	/// Unlike the event-log subscribe, a null host config is accepted and handled in WriteBody.
	/// </summary>
	public class SubscribeToSyslogCommand : Command {
		private HostCfg hostCfg;

		public SubscribeToSyslogCommand(HostCfg hostCfg) : base(SyslogsConstants.SUBSCRIBE) {
			this.hostCfg = hostCfg;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// With no host config, a four-byte zero stands where the host id would go, and the
			// method returns so nothing more is written.
			if (hostCfg == null) {
				bw.Write((UInt32)0);
				return;
			}

			bw.Write(hostCfg.Id);
		}
		
		public HostCfg HostCfg {
			get { return hostCfg; }
		}
	}

	/// <summary>
	/// Handles a null host config exactly as SubscribeToSyslogCommand does.
	/// </summary>
	public class UnSubscribeFromSyslogCommand : Command {
		private HostCfg hostCfg;

		public UnSubscribeFromSyslogCommand(HostCfg hostCfg) : base(SyslogsConstants.UNSUBSCRIBE) {
			this.hostCfg = hostCfg;
		}

		protected override void WriteBody(BinaryWriter bw) {
			if (hostCfg == null) {
				bw.Write((UInt32)0);
				return;
			}

			bw.Write(hostCfg.Id);
		}
	}
	#endregion

	/// <summary>
	/// The host config is a public field named cfg, and Items is the result slot. The body is the
	/// host id followed by msAppLogs as one byte.
	/// </summary>
	public class GetEventLogListCommand : Command {
		public HostCfg cfg;
		private bool msAppLogs;
		public List<string> Items;

		public GetEventLogListCommand(HostCfg cfg, bool msAppLogs) : base(WmiConstants.GET_EVENT_LOG_LIST) {
			this.cfg = cfg;
			this.msAppLogs = msAppLogs;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write(cfg.Id);
			bw.Write(msAppLogs);
		}
	}

	#region Repository Log Commands
	/// <summary>
	/// The body is the serialized repository id and nothing else.
	/// </summary>
	public class DeleteEventLogRepositoryItemCommand : Command {
		private RepositoryEventLogId repLog;

		public DeleteEventLogRepositoryItemCommand(RepositoryEventLogId repLog) : base(ConsolidatedEventLogConstants.DELETE_EVENT_LOG) {
			this.repLog = repLog;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLog.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Unlike the event-log and text-log deletes, it does not call the id's own serialization.
	/// </summary>
	public class DeleteSyslogRepositoryItemCommand : Command {
		private RepositorySyslogId repLog;

		public DeleteSyslogRepositoryItemCommand(RepositorySyslogId repLog) : base(ConsolidatedSyslogConstants.DELETE_SYSLOG) {
			this.repLog = repLog;
		}

		protected override void WriteBody(BinaryWriter bw) {
			// Writes only the data provider id and then the host as a length-prefixed string, so
			// the receiver must read those two fields in this order.
			bw.Write(repLog.DataProviderCfg.Id);
			bw.Write(repLog.Host);
		}
	}

	/// <summary>
	/// Like the event-log delete, the body is the serialized repository id.
	/// </summary>
	public class DeleteTextLogRepositoryItemCommand : Command {
		private RepositoryTextLogId repLog;

		public DeleteTextLogRepositoryItemCommand(RepositoryTextLogId repLog) : base(ConsolidatedTextLogConstants.DELETE_TEXT_LOG) {
			this.repLog = repLog;
		}

		protected override void WriteBody(BinaryWriter bw) {
			repLog.SerializeOut(bw);
		}
	}
	#endregion

	#region Event Log Commands
	/// <summary>
	/// Sends the host and log as two plain length-prefixed strings rather than config ids.
	/// EventLogProperties is the result slot.
	/// </summary>
	public class GetEventLogPropertiesCommand : Command {
		public EventLogProperties EventLogProperties;
		private string host;
		private string log;

		public GetEventLogPropertiesCommand(string host, string log)
			: base(WmiConstants.GET_EVENT_LOG_PROPERTIES) {
			this.host = host;
			this.log = log;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write(host);
			bw.Write(log);
		}
	}
	#endregion

	#region Host Test
	/// <summary>
	/// Serializes the whole host config, not just its id as the subscribe commands do. Success
	/// defaults to false until assigned.
	/// </summary>
	public class TestWindowsCredentialsCommand : Command {
		public bool Success;
		private HostCfg hostCfg;

		public TestWindowsCredentialsCommand(HostCfg hostCfg, IFunctionObserver observer) : base(TestingConstants.TEST_WINDOWS_CREDENTIALS) {
			this.hostCfg = hostCfg;
			this.FunctionObserver = observer;
		}

		protected override void WriteBody(BinaryWriter bw) {
			hostCfg.SerializeOut(bw);
		}
	}
	#endregion

	#region Subscribe Commands
	/// <summary>
	/// Takes no arguments: the machine name is read when WriteBody runs, not when the command is
	/// constructed.
	/// </summary>
	public class SubscribeToDesktopActionsCommand : Command {
		public SubscribeToDesktopActionsCommand() : base(AlertDlgConstants.SUBSCRIBE_2) {
		}

		/// <summary>
		/// The body is this machine's name as a length-prefixed string, which SUBSCRIBE_2 reads.
		/// </summary>
		protected override void WriteBody(BinaryWriter bw) {
			bw.Write(Environment.MachineName);
		}
	}
	#endregion

	#region Get File Commands
	/// <summary>
	/// An abstract base for file requests. Each subclass supplies its own command code, and the
	/// body is the overrideDefault byte followed by the file name. FullPath is the result slot.
	/// </summary>
	public abstract class GetFileCommand : Command {
		private bool overrideDefault;
		private string fileName;
		public string FullPath;

		/// <summary>
		/// value is forwarded unchanged to Command as the command code.
		/// </summary>
		public GetFileCommand(bool overrideDefault, string fileName, UInt16 value) : base(value) {
			this.overrideDefault = overrideDefault;
			this.fileName = fileName;
		}

		protected override void WriteBody(BinaryWriter bw) {
			bw.Write(overrideDefault);
			bw.Write(fileName);
		}
	}

	public class GetHtmlTemplateFileCommand : GetFileCommand {
		/// <summary>
		/// The template config's ToString result becomes the file name. A null cfg throws while the
		/// base arguments are evaluated.
		/// </summary>
		public GetHtmlTemplateFileCommand(ServerManager.Lib.Export.HtmlTemplateCfg cfg) : base(cfg.OverrideDefault, cfg.ToString(), TextResourcesFilesConstants.GET_HTML_TEMPLATE_FILE) { }
	}
	#endregion
}
