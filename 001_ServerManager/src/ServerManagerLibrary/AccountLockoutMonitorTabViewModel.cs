/*
 * Edits account lockout monitor templates, one or several at a time. The user chooses between
 * watching a domain or a host, and which directory service to use. MonitorDomain and MonitorHost
 * are two write-only views of the same boolean on each model, and every setter also signals the
 * directory service selector. Initialization creates the selector only while Initialized is false,
 * and Dispose releases it before the base.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class AccountLockoutMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<AccountLockoutMonitorModel>, IDirectoryServiceViewModel
    {
        public SelectDirectoryServiceViewModel SelectDirectoryServiceVM
        {
            get;
            set;
        }

        #region Constructors

        public AccountLockoutMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<AccountLockoutMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {

        }

        public override void InitializationComplete()
        {
            // The body runs only while Initialized is false, so the selector is not created a
            // second time once initialization has been recorded.
            if (!Initialized)
            {
                base.InitializationComplete();
                SelectDirectoryServiceVM = new SelectDirectoryServiceViewModel(this);
                NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));
            }
        }

        public override void Dispose()
        {
            this.SelectDirectoryServiceVM?.Dispose();
            base.Dispose();
        }
        #endregion

        #region Help Topic

        public override string HelpTopic => "Template Account Lockout Monitor";

        #endregion

        #region Options

        /// <summary>
        /// Null is ignored. A value is stored on every model, and MonitorHost is signaled too
        /// because it is the inverse of this one.
        /// </summary>
        public bool? MonitorDomain
        {
            set
            {
                if (value.HasValue == false)
                {
                    return;
                }

                foreach (var templateModel in this.Models)
                {
                    templateModel.MonitorDomain = value.Value;
                }
                OnPropertyChanged(nameof(MonitorDomain));

                NotifyPropertyChanged(nameof(MonitorHost));
                NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));
            }
        }

        /// <summary>
        /// Stores the negation. MonitorHost = true sets MonitorDomain = false on every model, and
        /// false sets it to true.
        /// </summary>
        public bool? MonitorHost
        {
            set
            {
                if (value.HasValue == false)
                {
                    return;
                }

                foreach (var templateModel in this.Models)
                {
                    templateModel.MonitorDomain = !value.Value;
                }
                NotifyPropertyChanged(nameof(MonitorDomain));
                OnPropertyChanged(nameof(MonitorHost));
                NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));
            }
        }

        /// <summary>
        /// Write-only. Null leaves the models unchanged; otherwise the id is copied to every model.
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
                NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));
            }
        }

        public void OnDirectoryServiceUpdated()
        {

        }
        #endregion

        #region Validation

        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(SelectDirectoryServiceVM))
                {
                    columnName = nameof(DirectoryServiceId);
                }
                return base[columnName];
            }
        }

        /// <summary>
        /// Uses IsDirectoryServiceIdValid. The first invalid model fails the tab, and an empty
        /// Models list passes.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in this.Models)
            {
                if (model.IsDirectoryServiceIdValid() == false)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
