/*
 * Filter tab that passes a SelectReportDirectoriesViewModel to the tab base and finishes its own
 * initialization in the constructor.
 */
namespace ServerManagerLibrary {
	public class DirectoryMonitorFilterTabViewModel : TabItemViewModel, IHelpTopic {
		public string HelpTopic => "Template Target Files";

		public DirectoryMonitorFilterTabViewModel(SelectReportDirectoriesViewModel vm) : base(Resources.TEMPLATE_DIRECTORY_MONITOR_FILTER_TITLE, vm) {
			this.InitializationComplete();
		}
	}
}
