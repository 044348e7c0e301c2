/*
 * Directory selection view for the directory watcher. It forwards the properties view model and
 * the shared batch view model to the base constructor, with no title.
 */
namespace ServerManagerLibrary {

    #region Administration

    public class DirectoryWatcherSelectDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, DirectoryWatcherMonitorItemModel, DirectoryWatcherMonitorItemViewModel> {
        public DirectoryWatcherSelectDirectoriesViewModel(TemplatePropertiesDocViewModel vm, BatchDirectoryWatcherMonitorViewModel selectDirectoriesVM)
            : base(vm, selectDirectoriesVM) {
        }
    }
    
    #endregion
}
