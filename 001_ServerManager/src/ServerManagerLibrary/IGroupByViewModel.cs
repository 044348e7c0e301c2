/*
 * Declares grouping state for a collection view model: a settable title, a toolbar enable flag and
 * a read-only state key. IGroupByViewModelEx adds a callback that takes the display string.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface IGroupByViewModel : ICollectionViewModel, INotifyPropertyChanged
    {
        string GroupByTitle { get; set; }
        bool IsGroupByToolbarEnabled { get; set; }
        string StateKey { get; }
    }

    public interface IGroupByViewModelEx : IGroupByViewModel
    {
        void OnGroupByChanged(string display);
    }
}
