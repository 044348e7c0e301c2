/*
 * Builds the item view models that the generic masks base class asks for when file integrity
 * monitoring is edited across several models. Files are listed as well as directories, and a title
 * and the file log type go to the base constructor.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {

    public class BatchFileIntegrityMonitorViewModel : BaseFileSystemMasksViewModel<TemplateModel, FileIntegrityMonitorItemModel, FileIntegrityMonitorItemViewModel> {

        public BatchFileIntegrityMonitorViewModel(TemplatePropertiesDocViewModel vm, List<IFileSystemBaseModel<FileIntegrityMonitorItemModel>> models)
            : base(Resources.DIRECTORIES_FILES, vm, models, LogTypes.File) {
        }

        /// <summary>
        /// Merges every model's item list, so one view model applies an edit to all items at once.
        /// </summary>
        protected override FileIntegrityMonitorItemViewModel CreateAllSelectedItemViewmodel() {
            List<FileIntegrityMonitorItemModel> allModels = new List<FileIntegrityMonitorItemModel>();
            foreach (var item in Models) {
                allModels.AddRange(item.ItemModels);
            }
            return new FileIntegrityMonitorItemViewModel(this, allModels);
        }

        protected override FileIntegrityMonitorItemViewModel CreateItemViewModel(BaseViewModel sender, FileIntegrityMonitorItemModel itemModel) {
            return new FileIntegrityMonitorItemViewModel(this, GetItems(itemModel.Name));
        }

        protected override bool ShowFiles {
            get {
                return true;
            }
        }
    }
}
