/*
 * Graph audit log monitor tab that passes the COLUMNS resource to its base and names the regex
 * columns help topic. All behaviour comes from BaseSelectGraphAuditLogsViewModel.
 */
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class GraphAuditLogMonitorRegExTabViewModel : BaseSelectGraphAuditLogsViewModel<GraphAuditLogMonitorItemModel, GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel>>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template Log Columns RegEx";
            }
        }

        public GraphAuditLogMonitorRegExTabViewModel(TemplatePropertiesDocViewModel vm, BatchGraphAuditLogMonitorViewModel selectDirectoriesVM) : base(Resources.COLUMNS, vm, selectDirectoriesVM)
        {
        }
    }
}
