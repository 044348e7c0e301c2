/*
 * Edits one or several executable items together in one properties document. Initialize fills
 * SelectedVMs from VMs, putting a combined view model first when there is more than one item, and
 * SelectedIndex picks the entry that SelectedVM exposes. Save either sends all host models in one
 * update or saves each dirty item, then closes the document. Delete removes the selected item
 * alone, or every item after one confirmation. Subclasses fill VMs before calling Initialize.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class BatchEnabledPropertiesDocViewModel : PropertiesDocViewModel
    {
        /// <summary>
        /// Set only when VMs holds more than one item; while it is null, IsDirty reads the single
        /// item instead.
        /// </summary>
        protected BatchAllEnabledPropertiesViewModel allVM;

        /// <summary>
        /// Indexes SelectedVMs, not VMs: with three items, index 0 is the combined entry and
        /// indexes 1 to 3 are the items themselves.
        /// </summary>
        private int selectedIndex = 0;

        public abstract string ImageLargeStyle { get; }

        public string SelectedLabel { get; set; }

        public override ICommand SaveCommand { get { return new AsyncCommand(Save); } }

        public override ICommand DeleteCommand { get { return new AsyncCommand(Delete); } }

        protected List<IExecutableViewModel> VMs { get; set; } = new List<IExecutableViewModel>();

        public ObservableCollection<IExecutableViewModel> SelectedVMs { get; set; } = new ObservableCollection<IExecutableViewModel>();

        protected BatchEnabledPropertiesDocViewModel() { }

        protected void Initialize()
        {
            Title = Resources.BATCH_EXECUTABLE_PROPERTIES_TITLE;

            if (VMs.Count > 1)
            {
                List<IExecutionEnabledViewModel> vms = new List<IExecutionEnabledViewModel>();
                foreach (IExecutableViewModel vm in VMs)
                {
                    vms.Add(vm.ExecutionEnabledVM);
                }

                // Added ahead of the individual items, so it is the first entry and the one that
                // index 0 selects.
                allVM = new BatchAllEnabledPropertiesViewModel(VMs);
                SelectedVMs.Add(allVM);
            }

            foreach (IExecutableViewModel vm in VMs)
            {
                SelectedVMs.Add(vm);
            }
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
            }

            if (allVM != null)
            {
                allVM.InitializationComplete();
            }
        }

        public string DetailTitle
        {
            get
            {
                return Resources.BATCH_EXECUTABLE_PROPERTIES_TITLE;
            }
        }

        /// <summary>
        /// With one item, that item's state counts; with several, only the combined view model's
        /// state decides.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (allVM == null)
                {
                    return VMs[0].IsDirty;
                }
                else
                {
                    return allVM.IsDirty;
                }
            }
        }

        public string EnableDisableTitle
        {
            get
            {
                return Resources.MENU_ITEM_ENABLE_DISABLE + " " + SelectedLabel;
            }
        }

        public override async Task Save()
        {
            // Stops a second save from starting while the first is still being awaited.
            if (IsWaitingForResult)
            {
                return;
            }

            try
            {
                IsWaitingForResult = true;
                // The path is chosen from the first entry alone; hosts go to the server as one
                // batch of models instead of one save per item.
                if (VMs.Count > 0 && VMs[0] is HostViewModel)
                {
                    List<HostModel> models = new List<HostModel>();
                    foreach (HostViewModel hostVM in VMs)
                    {
                        models.Add(hostVM.Model);
                    }
                    await MainViewModel.Instance.UpdateModels(models.ToArray());
                }
                else
                {
                    foreach (IExecutableViewModel vm in VMs)
                    {
                        if (vm.IsDirty)
                        {
                            await vm.Save(false);
                        }
                    }
                }
                // Reached only when every save completed; an exception skips the close, and the
                // finally still clears the waiting flag.
                MainViewModel.Instance.CloseDocumentView(this);
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        private async Task Delete()
        {
            TreeNodeViewModel tnvm;
            IExecutableViewModel objectVM = SelectedVM as IExecutableViewModel;
            // A single delete needs an entry that is both executable and a tree node; otherwise,
            // including when nothing is selected, the user is asked to delete every item.
            if (objectVM != null
                && (tnvm = SelectedVM as TreeNodeViewModel) != null)
            {
                string promptMessage = tnvm.GetConfirmDeleteMessage();

                if (Commands.AskQuestion(promptMessage))
                {
                    await objectVM.Delete(objectVM as BaseViewModel);
                    VMs.Remove(objectVM);
                    SelectedVMs.Remove(objectVM);
                    // Points the detail pane back at the first remaining entry, which is the
                    // combined entry whenever one exists.
                    SelectedIndex = 0;
                }
            }
            else if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(VMs)))
            {
                foreach (IExecutableViewModel vm in VMs)
                {
                    await vm.Delete(vm as BaseViewModel);
                }
                VMs.Clear();
            }

            if (VMs.Count == 0)
            {
                MainViewModel.Instance.CloseDocumentView(this);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    NotifyPropertyChanged("SelectedIndex");
                    NotifyPropertyChanged("SelectedVM");
                }
            }
        }

        public object SelectedVM
        {
            get
            {
                // An out-of-range index, such as -1, yields null instead of throwing.
                if (selectedIndex < 0 || selectedIndex >= SelectedVMs.Count)
                {
                    return null;
                }
                return SelectedVMs[selectedIndex];
            }
        }
    }
}
