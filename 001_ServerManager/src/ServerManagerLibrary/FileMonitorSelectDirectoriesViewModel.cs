/*
 * Directory selection view model for the file monitor editor. It passes the template document and
 * the shared batch directory view model to its base.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class FileMonitorSelectDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, FileMonitorItemModel, FileMonitorItemViewModel>
    {
        public FileMonitorSelectDirectoriesViewModel(TemplatePropertiesDocViewModel vm, BatchFileMonitorViewModel selectDirectoriesVM)
            :base(vm, selectDirectoriesVM)
        {
            
        }
    }
}
