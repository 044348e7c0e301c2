/*
 * Extends ICrudObject<ReportModel> and IExecutableObject with report calls: linking reports to
 * host groups, and viewing report content either by stored report id or by a whole ReportModel. It
 * also declares saving content to files and cancelling. Table views of log reports take reader
 * params and return TableReadResponse, while content reports return Task-wrapped content models.
 * Every method takes a sender object first.
 */
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IReportsObject : ICrudObject<ReportModel>, IExecutableObject
    {
        void AssignHostGroupsToReport(object sender, uint reportId, uint[] hostGroupIds, bool link);
        void AssignReportsToHostGroup(object sender, uint hostGroupId, uint[] reportIds, bool link);
        void UnassignAll(object sender, uint reportId);
        void UnassignReportFromHostGroup(object sender, uint reportId, uint hostGroupId);
        NodeModel[] GetChildren(object sender, ReportModel model);

        event ReportChildItemCreatedEventDelegate ChildItemCreatedEvent;
        event ReportChildItemDeletedEventDelegate ChildItemDeletedEvent;

        /// <summary>
        /// Takes only the sender and returns a uint id.
        /// </summary>
        uint GetTempId(object sender);

        /// <summary>
        /// The stored views take a reportId, while the Temp variants take a ReportModel. Only the
        /// event log and syslog reports have a Temp table variant.
        /// </summary>
        TableReadResponse ViewEventLogTableReport(object sender, uint reportId, EventLogReaderParams args);
        TableReadResponse ViewEventLogTableTempReport(object sender, ReportModel r, EventLogReaderParams args);
        TableReadResponse ViewSyslogTableReport(object sender, uint reportId, ReaderParams args);
        TableReadResponse ViewSyslogTableTempReport(object sender, ReportModel r, ReaderParams args);
        TableReadResponse ViewTextLogTableReport(object sender, uint reportId, TextLogReaderParams args);
        TableReadResponse ViewGraphAuditLogReport(object sender, uint reportId, GraphAuditLogReaderParams args);
        TableReadResponse ViewSnmpTrapReport(object sender, uint reportId, SnmpTrapReaderParams args);
        TableReadResponse ViewHashCheckReport(object sender, uint reportId, HashCheckReaderParams args);

        /// <summary>
        /// Has no Temp counterpart, unlike the host inventory and table reports below.
        /// </summary>
        Task<SummaryReportContentModel> ViewSummaryReport(object sender, uint reportId);

        Task<HostInventoryReportContentModel> ViewHostInventoryReport(object sender, uint reportId);
        Task<HostInventoryReportContentModel> ViewTempHostInventoryReport(object sender, ReportModel reportModel);

        Task<TableReportContentModel> ViewTableReport(object sender, uint reportId);
        Task<TableReportContentModel> ViewTempTableReport(object sender, ReportModel reportModel);

        /// <summary>
        /// All six save calls return an int. The first two take a host or template id and a file
        /// name, the three content-model saves take an ext string, and SaveDataTablePageCollection
        /// takes a file name again.
        /// </summary>
        int SaveHostSummary(object sender, uint hostId, string fileName);
        int SaveTemplateSummary(object sender, uint templateId, string fileName);
        int SaveSummaryReportContentModel(object sender, ReportModel reportModel, SummaryReportContentModel contentModel, string ext);
        int SaveHostInventoryReportContentModel(object sender, ReportModel reportModel, HostInventoryReportContentModel contentModel, string ext);
        int SaveTableReportContentModel(object sender, ReportModel reportModel, TableReportContentModel contentModel, string ext);
        int SaveDataTablePageCollection(object sender, DataTableEx dataTable, PageCollectionModel pageCollectionModel, string fileName);

        event SaveAsCompleteEventDelegate SaveAsCompleteEvent;

        /// <summary>
        /// Identifies its work by an int taskId, while ManualCancel uses a report id.
        /// </summary>
        void CancelDownloadReportAsync(object sender, int taskId);
        void ManualCancel(object sender, uint reportId);
        /// <summary>
        /// Takes a group id. GetColumnModels reads columns from a whole ReportModel.
        /// </summary>
        void ExecuteAllReports(object sender, uint groupId);
        ColumnModel[] GetColumnModels(object sender, ReportModel reportModel);
    }
}
