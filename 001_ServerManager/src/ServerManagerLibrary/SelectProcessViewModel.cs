/*
 * Variant of the file picker for a required executable or script, without the view-in-explorer
 * option. It also fills Processes from the list MainViewModel returns for the host.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class SelectProcessViewModel : SelectFileViewModel
    {
        #region Properties

        public ObservableCollection<string> Processes { get; private set; }

        public override bool DisplayViewInExplorer { get { return false; } }

        #endregion Properties

        public SelectProcessViewModel(HostModel hostModel, string fileName) : base(hostModel)
        {
            // Set before InitializationComplete so the base can seed the browser with this path
            // and filter.
            Path = fileName;
            IsRequired = true;
            Title = Resources.SELECT_FILENAME_TITLE_EXE_SCRIPT;
            Filter = I18NResources.SELECT_FILENAME_EXE_SCRIPTS;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            Processes = new ObservableCollection<string>();

            // Shows the current path at once while the full list loads in the background.
            if (!string.IsNullOrEmpty(Path))
                Processes.Add(Path);

            NotifyPropertyChanged("Processes");

            GetProcesses().FireAndForget();
        }

        private async Task GetProcesses()
        {
            List<string> items = new List<string>(await MainViewModel.Instance.GetProcesses(HostModel.Id));

            // Keeps the current Path at the top of the list even when the host's list does not
            // contain it.
            if (!items.Contains(Path))
                items.Insert(0, Path);

            Processes = new ObservableCollection<string>(items);
            NotifyPropertyChanged("Processes");
        }
    }
}
