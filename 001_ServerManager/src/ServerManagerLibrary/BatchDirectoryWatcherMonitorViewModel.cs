/*
 * Adapts the file-system masks view model to directory-watcher items, building
 * DirectoryWatcherMonitorItemViewModel instances; unlike the cleaner and size variants it keeps
 * the base ShowFiles value.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {
    public class BatchDirectoryWatcherMonitorViewModel : BaseFileSystemMasksViewModel<TemplateModel, DirectoryWatcherMonitorItemModel, DirectoryWatcherMonitorItemViewModel> {
		public BatchDirectoryWatcherMonitorViewModel(TemplatePropertiesDocViewModel vm, List<IFileSystemBaseModel<DirectoryWatcherMonitorItemModel>> models) : base(vm, models) {
			
		}

		/// <summary>
		/// Gathers the item models of every entry in Models into one view model, so a single edit
		/// reaches all of them.
		/// </summary>
		protected override DirectoryWatcherMonitorItemViewModel CreateAllSelectedItemViewmodel() {
			List<DirectoryWatcherMonitorItemModel> itemModels = new List<DirectoryWatcherMonitorItemModel>();
			foreach (IFileSystemBaseModel<DirectoryWatcherMonitorItemModel> dm in this.Models) {
				itemModels.AddRange(dm.ItemModels);
			}
			return new DirectoryWatcherMonitorItemViewModel(this, itemModels);
		}

		/// <summary>
		/// Wraps the items GetItems returns for this item's name, so entries sharing that name are
		/// edited together.
		/// </summary>
		protected override DirectoryWatcherMonitorItemViewModel CreateItemViewModel(BaseViewModel sender, DirectoryWatcherMonitorItemModel itemModel) => new DirectoryWatcherMonitorItemViewModel(this, this.GetItems(itemModel.Name));
	}
}
