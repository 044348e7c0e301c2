/*
 * Directory-selection tab for cleaner items that keeps the base class's default title and help
 * topic.
 */
namespace ServerManagerLibrary {
	public class DirectoryCleanerSelectDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, DirectoryCleanerItemModel, DirectoryCleanerItemViewModel> {
		public DirectoryCleanerSelectDirectoriesViewModel(TemplatePropertiesDocViewModel vm, BatchDirectoryCleanerViewModel selectDirectoriesVM) : base(vm, selectDirectoriesVM) {
		}
	}
}
