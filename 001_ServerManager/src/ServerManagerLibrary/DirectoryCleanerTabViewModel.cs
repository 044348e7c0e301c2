/*
 * Options tab for cleaner items, titled OPTIONS and with its own help topic, over the shared batch
 * cleaner view model.
 */
namespace ServerManagerLibrary {
	public class DirectoryCleanerTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, DirectoryCleanerItemModel, DirectoryCleanerItemViewModel> {
		public override string HelpTopic => "Template Directory Cleaner";

		public DirectoryCleanerTabViewModel(TemplatePropertiesDocViewModel vm, BatchDirectoryCleanerViewModel selectDirectoriesVM) : base(Resources.OPTIONS, vm, selectDirectoriesVM) {
			
		}
	}
}
