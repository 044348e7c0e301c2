/*
 * Event log monitor tab that passes the TAB_USER_FILTER resource to its base. It reuses the log
 * monitor help topic; all behaviour comes from BaseSelectEventLogsViewModel.
 */
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class EventLogUserFiltersTabViewModel : BaseSelectEventLogsViewModel<EventLogMonitorItemModel, EventLogMonitorItemViewModel<EventLogMonitorItemModel>>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template Log Monitor";
            }
        }

        public EventLogUserFiltersTabViewModel(TemplatePropertiesDocViewModel vm, BatchEventLogMonitorViewModel selectDirectoriesVM) : base(Resources.TAB_USER_FILTER, vm, selectDirectoriesVM)
        {
        }
    }
}
