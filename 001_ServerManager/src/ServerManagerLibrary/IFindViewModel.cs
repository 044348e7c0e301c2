/*
 * Declares find operations over a non-generic IList. Find and FindPrevious take a selected item,
 * FindAll takes only the list, and each returns an IBaseViewModel.
 */
using System.Collections;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface IFindViewModel : ICollectionViewModel, INotifyPropertyChanged
    {
        IBaseViewModel Find(object selectedItem, IList items);
        IBaseViewModel FindPrevious(object selectedItem, IList items);
        IBaseViewModel FindAll(IList items);
    }
}
