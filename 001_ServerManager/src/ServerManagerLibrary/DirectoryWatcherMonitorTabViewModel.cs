/*
 * Options tab for a template's directory watcher settings. It passes the shared batch directory
 * view model and an options title to the base class and names its help topic.
 */
namespace ServerManagerLibrary {

    #region Administration

    public class DirectoryWatcherMonitorTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, DirectoryWatcherMonitorItemModel, DirectoryWatcherMonitorItemViewModel> {

        public override string HelpTopic {
            get {
                return "Template Directory Watcher";
            }
        }

        public DirectoryWatcherMonitorTabViewModel(TemplatePropertiesDocViewModel vm, BatchDirectoryWatcherMonitorViewModel selectDirectoriesVM)
            : base(Resources.OPTIONS, vm, selectDirectoriesVM) {
        }
    }

    #endregion
}
