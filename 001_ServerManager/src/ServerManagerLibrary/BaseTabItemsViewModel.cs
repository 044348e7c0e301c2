/*
 * A tab item view model that owns a collection of child view models and a notifying selected-tab
 * index; disposing it disposes every child.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public abstract class BaseTabItemsViewModel : TabItemViewModel
    {
        public BaseTabItemsViewModel(string title) : base(title)
        {
        }

        public ObservableCollection<BaseViewModel> TabItemViewModels { get; private set; } = new ObservableCollection<BaseViewModel>();

        public override void Dispose()
        {
            base.Dispose();
            // Nulling the collection afterwards makes a second Dispose skip this block instead of
            // disposing the children again.
            if (TabItemViewModels != null)
            {
                foreach (var tabItemVM in TabItemViewModels)
                {
                    tabItemVM.Dispose();
                }
                TabItemViewModels.Clear();
                TabItemViewModels = null;
            }
        }

        private int selectedTabIndex;
        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set
            {
                // Notifies only when the index actually changes.
                if (value != selectedTabIndex)
                {
                    selectedTabIndex = value;
                    NotifyPropertyChanged("SelectedTabIndex");
                }
            }
        }
    }
}
