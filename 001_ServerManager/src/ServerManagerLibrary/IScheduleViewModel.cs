/*
 * Pairs a settable nullable schedule id and a read-only nullable enabled state with a settable
 * SelectScheduleViewModel and a notifier for named property changes.
 */
namespace ServerManagerLibrary
{
    public interface IScheduleViewModel
    {    
        uint? ScheduleId { get; set; }
        bool? ScheduleEnabled { get; }

        void NotifyPropertyChanged(string property);

        SelectScheduleViewModel SelectScheduleVM { get; set; }
    }
}
