/*
 * Wraps an EventLogReportItemModel as an ISelectedItemViewModel, reading Name from the model on
 * each access.
 */
namespace ServerManagerLibrary
{
    public class EventLogReportItemViewModel : BaseViewModel, ISelectedItemViewModel
    {
        public EventLogReportItemModel Model;

        public EventLogReportItemViewModel(EventLogReportItemModel model)
        {
            this.Model = model;
        }

        public string Name { get { return Model.Name; } }
    }
}
