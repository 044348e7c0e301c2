/*
 * Pairs an observable collection of file system list item view models with a hook for selection
 * changes.
 */
namespace ServerManagerLibrary
{
    public interface IFileSystemListItemViewModels
    {
        MyObservableCollection<FileSystemListItemViewModel> ListItemVMs { get; }
        void OnSelectedListItemChanged();
    }
}
