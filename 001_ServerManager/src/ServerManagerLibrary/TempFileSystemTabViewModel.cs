/*
 * Tab that reuses the file system tab title but shows a TempFileSystemBrowserViewModel, so it
 * lists only the monitored host's temporary directories.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class TempFileSystemTabViewModel : TabItemViewModel
    {
        #region Properties

        #region FileSystem

        public ObservableCollection<TreeNodeViewModel> RootViewModels { get; private set; } = new ObservableCollection<TreeNodeViewModel>();

        #endregion FileSystem

        #endregion Properties

        public TempFileSystemTabViewModel(IMonitorViewModel vm) : base(Resources.TAB_FILE_SYSTEM, vm)
        {
            TabContent = new TempFileSystemBrowserViewModel(vm.Host);
        }
    }
}
