/*
 * Edits options for one or several AD user monitor templates: a directory service selector plus
 * separate warning and critical threshold editors, all working on the same Models list.
 * InitializationComplete disposes and rebuilds the three children, so it can run more than once,
 * and Dispose releases them before the base. The directory service id is written to every model.
 * Validation checks only that each model's directory service id is valid.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class ADUserMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<ADUserMonitorModel>, IDirectoryServiceViewModel
    {
        public SelectDirectoryServiceViewModel SelectDirectoryServiceVM
        {
            get;
            set;
        }

        public ADUserThresholdViewModel WarningFilterVM
        {
            get;
            private set;
        }

        public ADUserThresholdViewModel CriticalFilterVM
        {
            get;
            private set;
        }

        #region Constructors

        public ADUserMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, ADUserMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        public ADUserMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<ADUserMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        public override void Dispose()
        {
            this.SelectDirectoryServiceVM?.Dispose();
            this.WarningFilterVM?.Dispose();
            this.CriticalFilterVM?.Dispose();

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            this.SelectDirectoryServiceVM?.Dispose();
            this.SelectDirectoryServiceVM = new SelectDirectoryServiceViewModel(this);
            NotifyPropertyChanged(nameof(SelectDirectoryServiceVM));

            this.WarningFilterVM?.Dispose();
            // Both threshold editors wrap the same models. WarningFilterVM is built with false and
            // CriticalFilterVM with true, and that flag is all that tells them apart.
            this.WarningFilterVM = new ADUserThresholdViewModel(Models, false);
            this.WarningFilterVM.InitializationComplete();
            NotifyPropertyChanged(nameof(WarningFilterVM));

            this.CriticalFilterVM?.Dispose();
            this.CriticalFilterVM = new ADUserThresholdViewModel(Models, true);
            this.CriticalFilterVM.InitializationComplete();
            NotifyPropertyChanged(nameof(CriticalFilterVM));
        }
        #endregion
        #region Help Topic

        public override string HelpTopic => "Template AD User Monitor";

        #endregion
        #region Display Host 

        public override bool DisplayHost => false;

        #endregion

        /// <summary>
        /// Write-only. Null leaves the models as they are; otherwise every model receives the id
        /// and the selector is signaled.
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

        /// <summary>
        /// The threshold editors are not consulted; only each model's directory service id decides.
        /// An empty Models list passes.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in this.Models)
            {
                if (model.IsDirectoryServiceModelIdValid() == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps the selector's binding name to DirectoryServiceId so its validation error appears
        /// on the selector.
        /// </summary>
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
    }
}
