/*
 * Tab that shows a file system browser for the monitored host, allowing any kind of selection and
 * starting with no chosen path; disposing the tab disposes that browser first.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class FileSystemTabViewModel : TabItemViewModel
    {
        #region Properties

        #region FileSystem

        public ObservableCollection<TreeNodeViewModel> RootViewModels { get; private set; } = new ObservableCollection<TreeNodeViewModel>();

        #endregion FileSystem

        #endregion Properties

        public FileSystemTabViewModel(IMonitorViewModel vm) : base(Resources.TAB_FILE_SYSTEM, vm)
        {
            TabContent = new FileSystemBrowserViewModel(vm.Host, FileSelectionModeTypes.All, null);
        }

        public override void Dispose()
        {
            TabContent?.Dispose();
            base.Dispose();
        }
    }
}
