/*
 * Options tab for size-monitor items, titled OPTIONS and with its own help topic, over a batch
 * size-monitor view model.
 */
namespace ServerManagerLibrary {
	public class DirectorySizeMonitorTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, DirectorySizeMonitorItemModel, DirectorySizeMonitorItemViewModel> {
		public override string HelpTopic => "Template Directory Size";

		public DirectorySizeMonitorTabViewModel(TemplatePropertiesDocViewModel vm, BatchDirectorySizeMonitorViewModel selectDirectoriesVM) : base(Resources.OPTIONS, vm, selectDirectoriesVM) {
		}
	}
}
