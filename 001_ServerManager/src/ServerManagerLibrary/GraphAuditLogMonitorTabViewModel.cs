/*
 * Graph audit log monitor tab that passes the MONITOR resource to its base and names the log
 * monitor help topic. All behaviour comes from BaseSelectGraphAuditLogsViewModel.
 */
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class GraphAuditLogMonitorTabViewModel : BaseSelectGraphAuditLogsViewModel<GraphAuditLogMonitorItemModel, GraphAuditLogMonitorItemViewModel<GraphAuditLogMonitorItemModel>>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template Log Monitor";
            }
        }

        public GraphAuditLogMonitorTabViewModel(TemplatePropertiesDocViewModel vm, BatchGraphAuditLogMonitorViewModel selectDirectoriesVM) : base(Resources.MONITOR, vm, selectDirectoriesVM)
        {
        }
    }
}
