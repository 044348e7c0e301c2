/*
 * Serves as a document built from tab view models. Dispose, Close and OnReconnected are passed to
 * every tab, and the selected tab index is tracked with change notification.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public abstract class TabDocumentViewModel : DocumentViewModel
    {
        public ObservableCollection<TabItemViewModel> TabItemViewModels { get; set; } = new ObservableCollection<TabItemViewModel>();
        protected int selectedTabIndex = 0;

        public override void Dispose()
        {
            // Each tab is disposed and the collection is dropped before the base class disposes.
            if (TabItemViewModels != null)
            {
                foreach (var tab in TabItemViewModels)
                {
                    tab.Dispose();
                }

                TabItemViewModels = null;
            }

            base.Dispose();
        }
        public virtual int SelectedTabIndex
        {
            get => selectedTabIndex;
            set
            {
                // Assigning the current index raises no change notification.
                if (value != selectedTabIndex)
                {
                    selectedTabIndex = value;
                    OnPropertyChanged("SelectedTabIndex");
                }
            }
        }

        public override void Close()
        {
            // Every tab is closed before the base close runs.
            foreach (var tab in TabItemViewModels)
            {
                tab.Close();
            }

            base.Close();
        }

        public override void OnReconnected()
        {
            foreach (var tab in TabItemViewModels)
            {
                tab.OnReconnected();
            }
        }
    }
}
