/*
 * Tool pane view model for template testing: the constructor docks it at the bottom, sets a
 * resource title and opens it, while VerboseVM and TestCommand are left for callers to assign.
 */
using ServerManagerLibrary.Interfaces;
using ServerManagerLibrary.Models;
using ServerManagerLibrary.Properties;

namespace ServerManagerLibrary {
    public class TemplateTestToolItemViewModel : ToolItemViewModel {
        public BaseVerboseViewModel VerboseVM { get; set; }

        public IAsyncCommand TestCommand { get; set; }

        public TemplateTestToolItemViewModel() {
            DefaultDockSide = ToolItemDockSide.Bottom;
            Title = Resources.TEST;

            IsOpen = true;
        }
    }
}
