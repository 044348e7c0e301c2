/*
 * Adds a SelectFilterActionsViewModel to the selected item view model contract.
 */
namespace ServerManagerLibrary
{
    public interface ILogMonitorSelectedItemViewModel : ISelectedItemViewModel
    {
        SelectFilterActionsViewModel SelectFilterActionsVM { get; }
    }
}
