/*
 * Holds the edit state of an auto configuration document as a list of AutoConfigModel objects,
 * most members here reading only the first, while Save refuses more than one.
 * InitializationComplete builds the tabs once; Validate, Save and OnReconnected then walk them.
 * Save validates, passes the first model to MainViewModel.Instance.UpdateModel when dirty,
 * refreshes the title and bound properties, and puts a status tab in front if it is missing.
 * Delete and Execute wrap the first model in a fresh AutoConfigViewModel and hand off to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class AutoConfigPropertiesDocViewModel : PropertiesTabsDocViewModel, IExecutablePropertiesTabViewModel, IIsWaitingForResultViewModel
    {
        public override ICommand SaveCommand { get { return new AsyncCommand(Save); } }
        public override ICommand DeleteCommand { get { return new AsyncCommand(DeletePrompt); } }

        // Display delete
        public override bool DisplayDelete
        {
            get
            {
                // Delete is offered only when the first model has a nonzero Id; an empty list or
                // an Id of 0 hides it.
                return this.Models.Count > 0 && this.Models[0].Id != 0;
            }
        }

        // Image large style
        public string ImageLargeStyle
        {
            get
            {
                return "AutoConfigDocumentStyle";
            }
        }

        // Models
        public List<AutoConfigModel> Models { get; private set; } = new List<AutoConfigModel>();

        // Constructors
        public AutoConfigPropertiesDocViewModel(AutoConfigModel model)
        {
            // A model that is not new is replaced by a new AutoConfigModel built from it, so this
            // document works on that instance rather than the object passed in.
            if(!model.IsNew)
            {
                model = new AutoConfigModel(model);
            }
            this.Models.Add(model);

            // IsNew reads Models[0], so the title can only be chosen after the Add above.
            Title = IsNew ? Resources.NEW_AUTO_CONFIG_EX : model.ToString();
        }

        ~AutoConfigPropertiesDocViewModel()
        {

        }

        public override void Dispose()
        {
            this.Models = null;
            base.Dispose();
        }

        // InitializationComplete
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                this.TabItemViewModels = GetTabItemViewModels();
                NotifyPropertyChanged("TabItemViewModels");
            }
        }


        private ObservableCollection<TabItemViewModel> GetTabItemViewModels()
        {
            // With no models this returns null, which leaves TabItemViewModels null; Validate
            // skips the tab walk in that case.
            if (this.Models == null || this.Models.Count == 0) { return null; }

            List<BaseExecutableModel> executableModels = this.Models.ConvertAll<BaseExecutableModel>(i => i);
            ObservableCollection<TabItemViewModel> viewModels = new ObservableCollection<TabItemViewModel>();

            // The status tab comes first and only for a single model whose Id is above 0; a model
            // without an Id gets it later, in Save.
            if (this.Models.Count == 1 && this.Models[0].Id > 0)
            {
                viewModels.Add(new AutoConfigStatusTabViewModel(this));
            }

            viewModels.Add(new GeneralTabViewModel(executableModels));
            viewModels.Add(new AutoConfigPropertiesTabViewModel(this));
            // Host assignments come from the first model only, even when several are loaded.
            viewModels.Add(new AutoConfigHostAssignmentsTabViewModel(this.Models[0].HostAssignmentsModel));
            viewModels.Add(new ActionsTabViewModel(executableModels));

            return viewModels;
        }

        // VM
        public AutoConfigViewModel VM
        {
            get
            {
                // The loop returns on its first pass, so only the first model is wrapped; an empty
                // list gives null.
                foreach (AutoConfigModel model in this.Models)
                {
                    return new AutoConfigViewModel(null, model, true);
                }
                return null;
            }
        }

        // IsNew
        public bool IsNew
        {
            get
            {
                return this.Models.Count > 0 && this.Models[0].Id == 0;
            }
        }

        // Id
        public override uint Id
        {
            get
            {
                // Any count other than one, including zero, reports Id 0.
                if (this.Models.Count != 1) { return 0; }
                return this.Models[0].Id;
            }
        }

        // Name
        public string Name
        {
            get
            {
                if(Models.Count != 1) { return Resources.PARENTHESIS_ALL; }
                return this.Models[0].Name;
            }
        }

        // DetailTitle
        public string DetailTitle
        {
            get
            {
                foreach (AutoConfigModel model in this.Models)
                {
                    AutoConfigViewModel vm = new AutoConfigViewModel(null, model, true);
                    return vm.Model.IsNew ? Resources.NEW_AUTO_CONFIG_EX : Resources.AUTO_CONFIG_EX;
                }
                return null;
            }
        }

        // DetailSubTitle
        public string DetailSubTitle
        {
            get { return Resources.NEWABLE_OBJECT_AUTO_CONFIG_DESC; }
        }

        // IsDirty
        public override bool IsDirty
        {
            get
            {
                foreach(AutoConfigModel model in this.Models)
                {
                    // Dirty if any model is dirty, not just the first.
                    if(model.IsDirty) { return true; }
                }
                return false;
            }
        }


        // Validate
        public override bool Validate()
        {
            int index = 0;

            if (this.TabItemViewModels != null)
            {
                foreach (TabItemViewModel tabItemVM in this.TabItemViewModels)
                {
                    // Tabs are checked in display order; the first failing one is selected so its
                    // errors are shown, and later tabs are not validated.
                    if (!tabItemVM.Validate())
                    {
                        SelectedTabIndex = index;
                        return false;
                    }

                    ++index;
                }
            }

            return true;
        }

        // Save
        public override async Task Save()
        {
            // More than one model throws before anything is validated or written.
            if (this.Models.Count > 1) { throw new NotSupportedException(); }

            if (!Validate())
            {
                throw new Exception(Resources.VALIDATION_ERRORS);
            }

            // A clean model skips the update call but still gets the title refresh and
            // notifications below.
            if (this.Models[0].IsDirty)
            {
                await MainViewModel.Instance.UpdateModel(this.Models[0]);
            }

            this.Title = this.Models[0].ToString();

            // DetailTitle and DisplayDelete depend on the model's Id, which the update may have
            // changed, so bindings are told to read them again.
            NotifyPropertiesChanged();

            // Only the first tab is examined: if it is not the status tab, one is inserted at
            // index 0, and the return right after Insert leaves the loop before the changed
            // collection would be enumerated again.
            foreach (TabItemViewModel tabItemVM in this.TabItemViewModels)
            {
                if (tabItemVM is AutoConfigStatusTabViewModel) { break; }
                this.TabItemViewModels.Insert(0, new AutoConfigStatusTabViewModel(this));
                return;
            }
        }

        // DeletePrompt
        private async Task DeletePrompt()
        {
            foreach (AutoConfigModel model in this.Models)
            {
                AutoConfigViewModel vm = new AutoConfigViewModel(null, model, true);
                await MainViewModel.Instance.DeletePrompt(vm); return;
            }
        }

        // NotifyPropertiesChanged
        private void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("DetailTitle");
            NotifyPropertyChanged("DetailSubTitle");
            NotifyPropertyChanged("DisplayCustomCommand");
            NotifyPropertyChanged("DisplayDelete");
        }

        // ToString
        public override string ToString()
        {
            return Name;
        }

        // OnReconnected
        public override void OnReconnected()
        {
            // reconnect report views
            foreach (TabItemViewModel tabItemVM in this.TabItemViewModels)
            {
                // Only report status tabs react to a reconnect; other tab types are skipped.
                ReportStatusTabViewModel reportVM = tabItemVM as ReportStatusTabViewModel;
                if (reportVM != null)
                {
                    reportVM.OnReconnected();
                }
            }
        }

        // Execute
        public async Task Execute()
        {
            foreach(AutoConfigModel model in this.Models)
            {
                // The first model is run through a fresh AutoConfigViewModel, and the return stops
                // after that one run.
                AutoConfigViewModel vm = new AutoConfigViewModel(null, model, true);
                await vm.Execute();
                return;
            }
        }
    }
}
