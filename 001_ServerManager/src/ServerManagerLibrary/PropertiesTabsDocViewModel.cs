/*
 * Builds a properties document from tab view models. Dispose, Close and OnReconnected are passed
 * to every tab. Validate checks the tabs in order and switches to the first one that fails.
 */
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public abstract class PropertiesTabsDocViewModel : PropertiesDocViewModel
    {
        public ObservableCollection<TabItemViewModel> TabItemViewModels { get; set; } = new ObservableCollection<TabItemViewModel>();
        /// <summary>
        /// The first tab, index 0, is selected at start.
        /// </summary>
        protected int selectedTabIndex = 0;

        public override void Dispose()
        {
            if (TabItemViewModels != null)
            {
                foreach (var tab in TabItemViewModels)
                {
                    tab.Dispose();
                }

                // Tabs are disposed before the collection is dropped and before the base class
                // disposes.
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

        public override bool Validate()
        {
            int index = 0;
            // The loop stops at the first failing tab. For example, if tabs 0 and 1 pass and tab 2
            // fails, SelectedTabIndex becomes 2, false is returned and later tabs are not checked.
            foreach (var pvm in TabItemViewModels)
            {
                if (!pvm.Validate())
                {
                    SelectedTabIndex = index;
                    return false;
                }

                index++;
            }

            return true;
        }
    }
}
