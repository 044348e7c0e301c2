/*
 * Event log monitor tab that passes the OPTIONS resource to its base and names the log monitor
 * help topic. All behaviour comes from BaseSelectEventLogsViewModel.
 */
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class EventLogMonitorTabViewModel : BaseSelectEventLogsViewModel<EventLogMonitorItemModel, EventLogMonitorItemViewModel<EventLogMonitorItemModel>>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template Log Monitor";
            }
        }

        public EventLogMonitorTabViewModel(TemplatePropertiesDocViewModel vm, BatchEventLogMonitorViewModel selectDirectoriesVM) : base(Resources.OPTIONS, vm, selectDirectoriesVM)
        {
        }
    }
}
