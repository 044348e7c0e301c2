/*
 * Adapts the file-system masks view model to directory-cleaner items: it groups item models into
 * DirectoryCleanerItemViewModel instances and turns off showing files, so only directories are
 * offered.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {
    public class BatchDirectoryCleanerViewModel : BaseFileSystemMasksViewModel<TemplateModel, DirectoryCleanerItemModel, DirectoryCleanerItemViewModel> {
		public BatchDirectoryCleanerViewModel(TemplatePropertiesDocViewModel vm, List<IFileSystemBaseModel<DirectoryCleanerItemModel>> models) : base(vm, models) {
			
		}

		/// <summary>
		/// Gathers the item models of every entry in Models into one view model, so a single edit
		/// reaches all of them.
		/// </summary>
		protected override DirectoryCleanerItemViewModel CreateAllSelectedItemViewmodel() {
			List<DirectoryCleanerItemModel> itemModels = new List<DirectoryCleanerItemModel>();
			foreach (IFileSystemBaseModel<DirectoryCleanerItemModel> dm in this.Models) {
				itemModels.AddRange(dm.ItemModels);
			}
			return new DirectoryCleanerItemViewModel(this, itemModels);
		}

		/// <summary>
		/// Wraps the items GetItems returns for this item's name, so entries sharing that name are
		/// edited together.
		/// </summary>
		protected override DirectoryCleanerItemViewModel CreateItemViewModel(BaseViewModel sender, DirectoryCleanerItemModel itemModel) => new DirectoryCleanerItemViewModel(this, this.GetItems(itemModel.Name));

		protected override bool ShowFiles => false;
	}
}
