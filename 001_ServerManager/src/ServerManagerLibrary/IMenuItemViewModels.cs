/*
 * Exposes an observable collection of MenuItemModel items as MenuItemVMs.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public interface IMenuItemViewModels
    {
        ObservableCollection<MenuItemModel> MenuItemVMs { get; }
    }
}
