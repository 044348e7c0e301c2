/*
 * Tab that holds EVTX property view models and tracks which one is selected. Changing
 * SelectedIndex notifies both SelectedIndex and SelectedVM, and it calls InitializationComplete on
 * the newly selected item when that item is a BaseViewModel.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class EvtxPropertiesCollectionViewModel : TabItemViewModel
    {
        #region Fields
        private int selectedIndex;
        #endregion
        #region Constructors

        public EvtxPropertiesCollectionViewModel(MonitorDocViewModel vm) : base(Resources.MENU_ITEM_EVTX_PROPERTIES, vm)
        {
        }
        #endregion

        #region Properties

        public ObservableCollection<EvtxPropertiesViewModel> ItemVMs { get; set; } = new ObservableCollection<EvtxPropertiesViewModel>();

        public override void Dispose()
        {
            // Clears the items before nulling the list, and it does both before the base disposal
            // runs.
            ItemVMs?.Clear();
            ItemVMs = null;

            base.Dispose();
        }
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // Reselecting the same index does nothing, so InitializationComplete is not called
                // again.
                if (selectedIndex == value) return;
                selectedIndex = value;
                NotifyPropertyChanged("SelectedIndex");
                NotifyPropertyChanged("SelectedVM");
                var vm = SelectedVM as BaseViewModel;
                vm?.InitializationComplete();
            }
        }
        public object SelectedVM
        {
            get
            {
                // An index outside the list, such as -1 or one equal to Count, returns null
                // instead of throwing. The starting index 0 with an empty list also returns null.
                bool isInvalid = selectedIndex < 0 || selectedIndex >= ItemVMs.Count;
                if (isInvalid) return null;
                return ItemVMs[selectedIndex];
            }
        }


        #endregion
    }
}
