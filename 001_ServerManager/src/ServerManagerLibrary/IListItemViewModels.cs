/*
 * Exposes an observable collection of list item view models, limited to BaseViewModel-derived
 * types.
 */
namespace ServerManagerLibrary
{
    public interface IListItemViewModels<T> where T : BaseViewModel
    {
        MyObservableCollection<T> ListItemVMs { get; }
    }
}
