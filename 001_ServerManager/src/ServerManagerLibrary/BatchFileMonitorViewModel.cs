/*
 * Directory list view model for the batch file monitor editor, built over the file monitor models
 * of the templates being edited. Selecting all merges every model's items into one item view
 * model. Selecting one entry wraps the items that GetItems returns for that entry's name.
 */
using System.Collections.Generic;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class BatchFileMonitorViewModel : BaseFileSystemMasksViewModel<TemplateModel, FileMonitorItemModel, FileMonitorItemViewModel>
    {
        public BatchFileMonitorViewModel(TemplatePropertiesDocViewModel vm, List<IFileSystemBaseModel<FileMonitorItemModel>> models)
            : base(Resources.DIRECTORIES, vm, models, LogTypes.ALL)
        {
        }

        protected override FileMonitorItemViewModel CreateAllSelectedItemViewmodel()
        {
            List<FileMonitorItemModel> itemModels = new List<FileMonitorItemModel>();
            foreach (IFileSystemBaseModel<FileMonitorItemModel> fsmim in this.Models)
            {
                itemModels.AddRange(fsmim.ItemModels);
            }

            return new FileMonitorItemViewModel(this, itemModels);
        }

        protected override FileMonitorItemViewModel CreateItemViewModel(XPlatformShared.BaseViewModel sender, FileMonitorItemModel itemModel)
        {
            return new FileMonitorItemViewModel(this, this.GetItems(itemModel.Name));
        }

        protected override bool ShowFiles
        {
            get
            {
                // Tells the base class to list files as well as directories.
                return true;
            }
        }
    }
}
