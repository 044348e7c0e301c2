/*
 * Directory selector for report models. It lists directories only, because ShowFiles is false, and
 * has no all-selected entry, because CreateAllSelectedItemViewmodel returns null.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SelectReportDirectoriesViewModel : BaseFileSystemMasksViewModel<
        ReportModel,
        DirectoryItemModel,
        DirectoryItemViewModel<DirectoryItemModel>>
    {
        #region Constructors

        public SelectReportDirectoriesViewModel(
            ReportPropertiesDocViewModel vm,
            List<IFileSystemBaseModel<DirectoryItemModel>> models):
            base(vm, models)
        {}

        #endregion Constructors
        #region Methods

        protected override DirectoryItemViewModel<DirectoryItemModel> CreateAllSelectedItemViewmodel()
        {
            return null;
        }

        protected override DirectoryItemViewModel<DirectoryItemModel> CreateItemViewModel(BaseViewModel sender, DirectoryItemModel itemModel)
        {
            // Each item view model is created with this selector as its parent; sender is not
            // used.
            return new DirectoryItemViewModel<DirectoryItemModel>(this, itemModel);
        }

        #endregion Methods
        #region Properties

        protected override bool ShowFiles { get => false; }
  
        #endregion Properties
    }
}
