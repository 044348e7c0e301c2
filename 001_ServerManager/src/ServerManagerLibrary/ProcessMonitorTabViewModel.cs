/*
 * Options tab for a process monitor template, which adds a process picker tied to the selected
 * host to the Win32 process base. The picker is rebuilt when the selected host changes. Its Path
 * changes flow back into FileName, which is stored as Key on every model. Validate passes only
 * when every model's key is valid.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class ProcessMonitorTabViewModel : BaseWin32ProcessMonitorTabViewModel<ProcessMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic => "Template Process Monitor";

        public SelectProcessViewModel SelectProcessVM { get; set; }

        public ProcessMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, ProcessMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        public ProcessMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<ProcessMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        public override void InitializationComplete()
        {
            // The base call must come first: it selects the default host, and the picker below
            // reads SelectHostVM.SelectedModel.
            base.InitializationComplete();
            InitializeSelectProcessVM();
        }

        /// <summary>
        /// Falls back to the main view model's service host when no host is selected. The picker is
        /// rebuilt only when none exists or its host Id differs, so reselecting the same host keeps
        /// the current one. The old picker is disposed before being replaced.
        /// </summary>
        void InitializeSelectProcessVM()
        {
            var hostModel = SelectHostVM.SelectedModel;
            if (hostModel == null)
            {
                hostModel = MainViewModel.Instance.ServiceHost;
            }

            if (SelectProcessVM == null || SelectProcessVM?.HostModel.Id != hostModel.Id)
            {
                SelectProcessVM?.Dispose();
                SelectProcessVM = new SelectProcessViewModel(hostModel, FileName);
                // The handler is attached before InitializationComplete, so a Path change raised
                // during the picker's initialization is still copied into FileName.
                SelectProcessVM.PropertyChanged += SelectProcessVM_PropertyChanged;
                SelectProcessVM.InitializationComplete();
                NotifyPropertyChanged("SelectProcessVM");
            }
        }

        public override void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectHostVMPropertyChanged(sender, e);

            // Only SelectedId changes rebuild the picker; other host property changes go to the
            // base alone.
            if (e.PropertyName == "SelectedId")
            {
                InitializeSelectProcessVM();
            }
        }

        void SelectProcessVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Path")
            {
                FileName = SelectProcessVM.Path;
            }
        }

        public string FileName
        {
            // Reads only the first model's Key; returns null when Models is empty.
            get { return Models.FirstOrDefault()?.Key; }
            set
            {
                // Null is ignored, so a picker reporting no path leaves the existing keys and
                // raises no notification.
                if (value != null)
                {
                    foreach (var model in Models)
                    {
                        if (model.Key != value)
                        {
                            model.Key = value;
                        }
                    }

                    OnPropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// Stops at the first invalid key; an empty Models list validates as true.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in Models)
            {
                if (!model.IsKeyValid())
                {
                    return false;
                }
            }

            return true;
        }

    }
}
