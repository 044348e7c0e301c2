/*
 * Builds the item view models that the generic masks base class asks for when file consolidation
 * settings are edited across several models, and hides files so only directories are listed.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {

    public class BatchFileConsolidationViewModel : BaseFileSystemMasksViewModel<TemplateModel, FileConsolidationItemModel, FileConsolidationItemViewModel>    {

        public BatchFileConsolidationViewModel(TemplatePropertiesDocViewModel vm, List<IFileSystemBaseModel<FileConsolidationItemModel>> models)
            : base(vm, models) {
        }

        protected override FileConsolidationItemViewModel CreateAllSelectedItemViewmodel() {
            List<FileConsolidationItemModel> allModels = new List<FileConsolidationItemModel>();
            foreach (var item in Models) {
                allModels.AddRange(item.ItemModels);
            }
            return new FileConsolidationItemViewModel(this, allModels);
        }

        protected override FileConsolidationItemViewModel CreateItemViewModel(BaseViewModel sender, FileConsolidationItemModel itemModel) {
            // Passes GetItems(name) instead of the single model, so one view model edits every
            // item with that name across the models.
            return new FileConsolidationItemViewModel(this, GetItems(itemModel.Name));
        }

        protected override bool ShowFiles {
            get {
                return false;
            }
        }
    }
}
