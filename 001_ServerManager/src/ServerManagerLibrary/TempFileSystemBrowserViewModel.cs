/*
 * Browser that shows only a host's temporary directories. Each load builds a fresh host node, adds
 * one child and list row per directory, then calculates each directory's size in turn.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class TempFileSystemBrowserViewModel : FileSystemBrowserViewModel
    {
        public TempFileSystemBrowserViewModel(HostModel hostModel) :
            base(hostModel, FileSelectionModeTypes.All, null)
        {
        }

        protected async override Task LoadFileSystem()
        {
            // IsWaitingForResult stays true for the whole load and is reset in finally even if a
            // step throws.
            IsWaitingForResult = true;

            try
            {
                RootViewModels.Clear();

                SelectedItem = null;

                HostViewModel hostVM = new HostViewModel(null, host, false);

                RootViewModels.Add(hostVM);

                // The list must exist before the loop adds a row for each directory.
                hostVM.ListItemVMs = new MyObservableCollection<FileSystemListItemViewModel>();

                foreach (var mountPoint in await MainViewModel.Instance.ReadTemporaryDirectories(host))
                {
                    FileSystemItemViewModel itemVM = new FileSystemItemViewModel(hostVM.Host, null, mountPoint, true, this);

                    hostVM.AddChild(itemVM, false);
                    hostVM.ListItemVMs.Add(itemVM.ListItemVM);
                }

                hostVM.IsExpanded = true;
                hostVM.IsSelected = true;

                foreach (var child in hostVM.Children)
                {
                    var childVM = child as FileSystemItemViewModel;

                    if (childVM != null)
                    {
                        await childVM.CalculateSize();

                        // Polls every 100 ms until the child finishes, so sizes are calculated one
                        // directory at a time rather than in parallel.
                        while (childVM.IsWaitingForResult)
                            await Task.Delay(100);
                    }
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }
    }
}
