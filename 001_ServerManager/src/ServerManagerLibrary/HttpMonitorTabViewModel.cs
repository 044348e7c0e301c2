/*
 * View model for the HTTP monitor tab of one template or of several templates edited together. The
 * constructors hand the models to the base class, and InitializationComplete then picks the first
 * available host and builds the warning and critical filter view models from the matching filter
 * model of each HTTP monitor model. The write-only properties push an assigned value into every
 * model, the proxy command opens the web proxy settings view, and Dispose releases the filter view
 * models before the base.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class HttpMonitorTabViewModel : BaseTcpServerTemplateProperitesTabItemViewModel<HttpMonitorModel>
    {

        #region Public Properties

        public FilterEnabledViewModel WarningFilterVM { get; set; }

        public FilterEnabledViewModel CriticalFilterVM { get; set; }

        public override string HelpTopic
        {
            get { return "Template HTTP Monitor"; }
        }
        #endregion

        #region Commands

        /// <summary>
        /// A new Command is created on each read; it calls WmiProxySettings when executed.
        /// </summary>
        public ICommand WebProxySettingsCommand
        {
            get { return new Command(WmiProxySettings); }
        }
        #endregion

        #region Constructors

        public HttpMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, HttpMonitorModel model)
            : base(parentVM, templateModel, model)
        {
            // Both constructors set the same two flags once the base constructor has run.
            this.UseSelectedHost = true;
            this.RequireUserName = false;
        }

        public HttpMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<HttpMonitorModel> models)
            : base(parentVM, templateModels, models)
        {
            this.UseSelectedHost = true;
            this.RequireUserName = false;
        }

        #endregion

        #region Public Methods

        public override void Dispose()
        {
            // The filter view models stay null until InitializationComplete creates them, so each
            // is disposed only if it exists.
            if (this.WarningFilterVM != null)
            {
                this.WarningFilterVM.Dispose();
            }

            if (this.CriticalFilterVM != null)
            {
                this.CriticalFilterVM.Dispose();
            }

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // Only the base initialization and host selection are guarded by Initialized; the
            // filter blocks below have their own null checks, so a repeated call still builds each
            // filter view model just once.
            if (!this.Initialized) //boolen indicating it has already been initialized
            {
                // The base runs first; afterwards the first item in the host list, if there is
                // one, becomes the selected host, and an empty list leaves the selection
                // untouched.
                base.InitializationComplete();

                //Set the hosts
                if (this.ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                    this.SelectHostVM.SelectedId = this.ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }

            //Set the warning and critical filter VMs
            if (this.WarningFilterVM == null)
            {
                // Collects each model's warning filter model in the order of Models, so one
                // FilterEnabledViewModel edits the warning filters of all the monitors together.
                List<FilterEnabledModel> filterModels = new List<FilterEnabledModel>();

                foreach (HttpMonitorModel model in this.Models)
                {
                    filterModels.Add(model.WarningFilterModel);
                }

                this.WarningFilterVM = new FilterEnabledViewModel(filterModels, false);
                // WarningFilterVM is an auto-property with no notification of its own, so the
                // change is announced explicitly once it is assigned.
                this.NotifyPropertyChanged("WarningFilterVM");
            }

            if (this.CriticalFilterVM == null)
            {
                List<FilterEnabledModel> filterModels = new List<FilterEnabledModel>();

                foreach (HttpMonitorModel model in this.Models)
                {
                    filterModels.Add(model.CriticalFilterModel);
                }

                // Built the same way from the critical filter models; it differs from the warning
                // one only in passing true instead of false.
                this.CriticalFilterVM = new FilterEnabledViewModel(filterModels, true);
                this.NotifyPropertyChanged("CriticalFilterVM");
            }
        }

        #region Layer Line Properties

        public string Document
        {
            set
            {
                // A null assignment is ignored, but an empty string is not null and is written to
                // every model.
                if (value != null)
                {
                    foreach (HttpMonitorModel model in Models)
                    {
                        model.Document = value;
                    }
                    
                    OnPropertyChanged("Document");
                }
            }
        }

        public bool? AllowAutoRedirect
        {
            set
            {
                if (value != null)
                {
                    foreach (HttpMonitorModel model in Models)
                    {
                        model.AllowAutoRedirect = value.Value;
                    }

                    OnPropertyChanged("AllowAutoRedirect");
                }
            }
        }
        #endregion

        #endregion

        #region WMI Proxy

        public void WmiProxySettings(object sender)
        {
            // The sender is not used; a fresh WebProxyTreeNodeViewModel is passed to the main view
            // model's ViewDetail on each call.
            MainViewModel.Instance.ViewDetail(new WebProxyTreeNodeViewModel());
        }
        #endregion
    }
}
