/*
 * Options tab for account lockout reports that can edit several report models at once. Each
 * nullable setter copies a non-null value into every model in Models. The directory service
 * selector is built only in InitializationComplete, after the base has finished, and it receives
 * this view model. Validation runs over all models.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public class AccountLockoutReportPropertiesViewModel : BaseReportProperitesTabItemViewModel<AccountLockoutReportModel>, IDirectoryServiceViewModel, IDataErrorInfo
    {
        public SelectDirectoryServiceViewModel SelectDirectoryServiceVM { get; set; }


        #region Constructors
        
        public AccountLockoutReportPropertiesViewModel(ReportPropertiesDocViewModel parentVM, List<ReportModel> reportModels, List<AccountLockoutReportModel> models): 
            base(Resources.OPTIONS, parentVM, reportModels, models)
        { }

        #endregion Constructors
        #region Methods

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Created here rather than in the constructor, so SelectDirectoryServiceVM is null
            // until InitializationComplete runs; the notification lets bindings pick up the new
            // instance.
            SelectDirectoryServiceVM = new SelectDirectoryServiceViewModel(this);
            NotifyPropertyChanged("SelectDirectoryServiceVM");
        }

        #endregion Methods
        #region Properties

        public bool? ScanHosts 
        {
            set
            {
                // A null value, such as the undetermined state of a three-state check box, leaves
                // every model unchanged and raises no notification.
                if (value == null)
                {
                    return;
                }
                foreach (AccountLockoutReportModel model in Models)
                {
                    model.ScanHosts = value.Value;
                }
                OnPropertyChanged("ScanHosts");
            }
        }

        public bool? ScanActiveDirectory
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (AccountLockoutReportModel model in Models)
                {
                    model.ScanActiveDirectory = value.Value;
                }
                OnPropertyChanged("ScanActiveDirectory");
            }
        }

        public uint? DirectoryServiceId
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (AccountLockoutReportModel model in Models)
                {
                    model.DirectoryServiceId = value.Value;
                }
                OnPropertyChanged("DirectoryServiceId");
                // The selector's binding is refreshed as well, so it picks up the new
                // DirectoryServiceId.
                NotifyPropertyChanged("SelectDirectoryServiceVM");
            }
        }
        #endregion Properties

        #region IDirectroyServiceViewModel Members

        public void OnDirectoryServiceUpdated()
        {}

        #endregion

        #region IDataErrorInfo Members

        public override string this[string columnName]
        {
            get
            {
                // Errors for the selector control are reported under the model property it edits,
                // so the base indexer is asked about DirectoryServiceId instead.
                if (columnName == "SelectDirectoryServiceVM")
                {
                    columnName = "DirectoryServiceId";
                }
                return base[columnName];
            }
        }

        public override bool Validate()
        {
            // Returns false at the first model whose DirectoryServiceId is invalid; an empty
            // Models list validates as true.
            foreach (AccountLockoutReportModel model in Models)
            {
                if (!model.IsDirectoryServiceIdValid())
                {
                    return false;
                }
            }
            return true;
        }
            
        #endregion IDataErrorInfo Members
    }
}
