/*
 * Declares log repository operations. Repository-wide calls are keyed by a uint dataProviderId,
 * and calls on one stored log take a LogRepositoryLogModel. Every reader takes a reader params
 * object and a verbose flag, and most return a TableReadResponse. Download, delete, flag, reseed,
 * summaries and file import complete the contract, with two events for items created and deleted.
 */
using XPlatformShared.Data;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public interface ILogRepositoryObject
    {
        /// <summary>
        /// GetEventLogIndex returns one LogIndexModel synchronously, while GetLogIndex returns an
        /// array as a Task. GetHostLogIndexEx further down adds a host name parameter.
        /// </summary>
        LogIndexModel GetEventLogIndex(object sender, uint dataProviderId);
        Task<LogIndexModel[]> GetLogIndex(object sender, uint dataProviderId);
        uint GetTemplateFromHostAndLog(object sender, LogRepositoryLogModel model);
        /// <summary>
        /// Event log, syslog and text log readers come in pairs: an Entries call that returns a
        /// log-specific response and a Table call that returns TableReadResponse. The text log
        /// table call adds a mask string before the log name.
        /// </summary>
        EventLogRepositoryReadResponse GetEventLogEntries(object sender, uint dataProviderId, string hostName, string log, EventLogReaderParams readerParams, bool verbose);
        TableReadResponse GetEventLogTable(object sender, uint dataProviderId, string hostName, string log, EventLogReaderParams readerParams, bool verbose);
        SyslogRepositoryReadResponse GetSyslogEntries(object sender, uint dataProviderId, string hostName, ReaderParams readerParams, bool verbose);
        TableReadResponse GetSyslogTable(object sender, uint dataProviderId, string hostName, ReaderParams readerParams, bool verbose);
        TextLogRepositoryReadResponse GetTextLogEntries(object sender, uint dataProviderId, string hostName, string log, TextLogReaderParams readerParams, bool verbose);
        TableReadResponse GetTextLogTable(object sender, uint dataProviderId, string hostName, string mask, string log, TextLogReaderParams readerParams, bool verbose);
        TableReadResponse GetGraphAuditLogTable(object sender, uint dataProviderId, string hostName, string log, GraphAuditLogReaderParams readerParams, bool verbose);
        TableReadResponse GetSnmpTrapTable(object sender, uint dataProviderId, string hostName, SnmpTrapReaderParams readerParams, bool verbose);
        /// <summary>
        /// Also takes an int logType, and GetMonitorTable takes a template id in place of a log
        /// name.
        /// </summary>
        TableReadResponse GetHashCheckTable(object sender, uint dataProviderId, string hostName, string log, int logType, HashCheckReaderParams readerParams, bool verbose);
        TableReadResponse GetMonitorTable(object sender, uint dataProviderId, string hostName, uint templateId, ReaderParams readerParams, bool verbose);
        /// <summary>
        /// DownloadLogs works from a report id, and DownloadLog works from one log model.
        /// CancelEventLogDownload takes the same LogRepositoryLogModel as DownloadLog.
        /// </summary>
        Task DownloadLogs(object sender, uint reportId, bool verbose);
        Task DownloadLog(object sender, LogRepositoryLogModel model, bool verbose);
        void CancelEventLogDownload(object sender, LogRepositoryLogModel model);
        void DeleteLog(object sender, LogRepositoryLogModel model);
        TableMetaDataModel GetTableMetaData(object sender, LogRepositoryLogModel model);
        DataTableEx GetDetailedSummary(object sender, LogRepositoryLogModel model);
        EventLogLevelSummary GetEventLogLevelSummary(object sender, LogRepositoryLogModel model);
        /// <summary>
        /// Alone among the summaries, this one takes an extra int dateRangeId.
        /// </summary>
        TopEventsSummary GetEventLogTopEventsSummary(object sender, LogRepositoryLogModel model, int dateRangeId);
        SyslogPrioritySummary GetSyslogPrioritySummary(object sender, LogRepositoryLogModel model);
        SyslogFacilitySummary GetSyslogFacilitySummary(object sender, LogRepositoryLogModel model);
        TableMetaDataModel GetMonitorMetaData(object sender, LogRepositoryLogModel model, uint templateId);
        /// <summary>
        /// Takes several file names, a clear flag, an overrideHost flag with its host string, a log
        /// type and a filter id, and returns void. CancelEvtFileImport identifies the import by an
        /// int command id.
        /// </summary>
        void ImportEvtFile(object sender, string[] fileNames, bool clear, bool overrideHost, string host, string logType, uint filterId);
        void CancelEvtFileImport(object sender, int commandId);

        event LogRepositoryItemCreatedEventDelegate ItemCreatedEvent;
        event LogRepositoryItemDeletedEventDelegate ItemDeletedEvent;
        Task<MetaDataModel> GetLogRepositoryMetaData(object sender, uint dataProviderId);
        Task<LogIndexModel[]> GetHostLogIndexEx(object sender, uint dataProviderId, string hostName);
        /// <summary>
        /// Applies one byte flag value to the given int ids within a single log.
        /// </summary>
        void Flag(object sender, LogRepositoryLogModel model, int[] ids, byte flag);
        Task Reseed(object sender, LogRepositoryLogModel model);
        void DeleteGroupedLogs(object sender, uint dataProviderId, uint hostGroupId);
    }
}
