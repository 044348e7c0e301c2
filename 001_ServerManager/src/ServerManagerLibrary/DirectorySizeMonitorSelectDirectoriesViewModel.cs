/*
 * Directory-selection tab for size-monitor items that keeps the base class's default title and
 * help topic.
 */
namespace ServerManagerLibrary {
	public class DirectorySizeMonitorSelectDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, DirectorySizeMonitorItemModel, DirectorySizeMonitorItemViewModel> {
		//Constructor
		public DirectorySizeMonitorSelectDirectoriesViewModel(TemplatePropertiesDocViewModel vm, BatchDirectorySizeMonitorViewModel selectDirectoriesVM) : base(vm, selectDirectoriesVM) {
		}
	}
}
