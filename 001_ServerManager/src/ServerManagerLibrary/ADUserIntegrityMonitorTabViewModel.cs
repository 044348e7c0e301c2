/*
 * Edits the options of one or several AD user integrity monitor templates at once: which directory
 * service to use and which user properties to track. Initialization rebuilds both child view
 * models, disposing any earlier ones. The property chooser receives every model's Properties list
 * together with a fixed set of selectable attribute names. Changes are written to every model in
 * Models, and validation passes only when each model has a valid directory service and valid
 * properties. The indexer maps child view model names to model field names so that validation
 * errors appear on the matching controls.
 */
using ClientServerCommon;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class ADUserIntegrityMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<ADUserIntegrityMonitorModel>, IDirectoryServiceViewModel
    {
        public SelectDirectoryServiceViewModel SelectDirectoryServiceVM
        {
            get;
            set;
        }

        public SelectStringListModelViewModel2 PropertiesVM
        {
            get;
            private set;
        }

        #region Constructors

        public ADUserIntegrityMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, ADUserIntegrityMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        public ADUserIntegrityMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<ADUserIntegrityMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        public override void Dispose()
        {
            this.SelectDirectoryServiceVM?.Dispose();
            this.PropertiesVM?.Dispose();
            base.Dispose();
        }
        #endregion
        #region Initialization

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Disposing before replacing lets InitializationComplete run again without leaving the
            // previous child alive.
            this.SelectDirectoryServiceVM?.Dispose();
            this.SelectDirectoryServiceVM = new SelectDirectoryServiceViewModel(this);
            NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));

            this.PropertiesVM?.Dispose();
            // One list per model, so a change made in the chooser can reach every selected
            // template.
            var lists = new List<StringListModel>();
            foreach (var model in this.Models)
            {
                lists.Add(model.Properties);
            }
            this.PropertiesVM = new SelectStringListModelViewModel2(lists)
            {
                LabelContent = Resources.PROPERTIES,
                QueryAvailableItems = AvailableProperties
            };
            NotifyPropertyChanged(nameof(PropertiesVM));
            // The chooser's own change notices are re-raised as a change of PropertiesVM, so
            // bindings and validation on this tab re-read it.
            this.PropertiesVM.PropertyChanged += PropertiesVM_PropertyChanged;
        }

        private void PropertiesVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(PropertiesVM));
        }

        /// <summary>
        /// Returns a new collection on each call, holding 32 lower-case directory attribute names.
        /// The list is passed through BubbleSort before it is wrapped.
        /// </summary>
        ObservableCollection<string> AvailableProperties()
        {
            var keys = new List<string>
            {
                "givenname",
                "codepage",
                "objectcategory",
                "dscorepropagationdata",
                "usnchanged",
                "instancetype",
                "logoncount",
                "name",
                "badpasswordtime",
                "pwdlastset",
                "objectclass",
                "badpwdcount",
                "samaccounttype",
                "usncreated",
                "sn",
                "objectguid",
                "memberof",
                "whencreated",
                "adspath",
                "useraccountcontrol",
                "cn",
                "countrycode",
                "primarygroupid",
                "whenchanged",
                "lastlogon",
                "distinguishedname",
                "samaccountname",
                "objectsid",
                "lastlogoff",
                "displayname",
                "accountexpires",
                "userprincipalname"
            };
            keys.BubbleSort();
            return new ObservableCollection<string>(keys);
        }
        #endregion

        #region Help Topic

        public override string HelpTopic => "Template AD User Integrity Monitor";

        #endregion

        #region Display Host 

        public override bool DisplayHost => false;

        #endregion

        #region Setters

        /// <summary>
        /// Write-only. A value is copied to every model, while null is ignored and leaves the
        /// models unchanged.
        /// </summary>
        public uint? DirectoryServiceId
        {
            set
            {
                if (value.HasValue == false)
                {
                    return;
                }
                foreach (var templateModel in this.Models)
                {
                    templateModel.DirectoryServiceId = value.Value;
                }
                OnPropertyChanged(nameof(DirectoryServiceId));
                // SelectDirectoryServiceVM is signaled as well, so views bound to the selector
                // re-read it.
                NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));
            }
        }

        public void OnDirectoryServiceUpdated()
        {

        }

        #endregion

        #region Validation

        /// <summary>
        /// Validation errors are keyed by model field names. The selector's name is mapped to
        /// DirectoryServiceId and the chooser's to "Properties" before the base lookup.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(SelectDirectoryServiceVM))
                {
                    columnName = nameof(DirectoryServiceId);
                }
                if (columnName == nameof(PropertiesVM))
                {
                    columnName = "Properties";
                }
                return base[columnName];
            }
        }

        /// <summary>
        /// Stops at the first model that fails either check. With no models it returns true.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in this.Models)
            {
                if (model.IsDirectoryServiceModelIdValid() == false)
                {
                    return false;
                }
                if(model.IsPropertiesValid() == false)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
