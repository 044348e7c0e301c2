/*
 * Directory selection view for file consolidation. It passes the properties view model and the
 * shared batch consolidation view model to the base constructor.
 */
namespace ServerManagerLibrary {

    #region Administration

    public class FileConsolidationSelectDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, FileConsolidationItemModel, FileConsolidationItemViewModel> {
        public FileConsolidationSelectDirectoriesViewModel(TemplatePropertiesDocViewModel vm, BatchFileConsolidationViewModel selectDirectoriesVM)
            : base(vm, selectDirectoriesVM) {
        }
    }

    #endregion
}
