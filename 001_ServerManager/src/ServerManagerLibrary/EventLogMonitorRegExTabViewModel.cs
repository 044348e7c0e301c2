/*
 * Event log monitor tab that passes the COLUMNS resource to its base and names the regex columns
 * help topic. All behaviour comes from BaseSelectEventLogsViewModel.
 */
using Monitor_Reports.Common;

namespace ServerManagerLibrary
{
    public class EventLogMonitorRegExTabViewModel : BaseSelectEventLogsViewModel<EventLogMonitorItemModel, EventLogMonitorItemViewModel<EventLogMonitorItemModel>>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template Log Columns RegEx";
            }
        }

        public EventLogMonitorRegExTabViewModel(TemplatePropertiesDocViewModel vm, BatchEventLogMonitorViewModel selectDirectoriesVM) : base(Resources.COLUMNS, vm, selectDirectoriesVM)
        {
        }
    }
}
