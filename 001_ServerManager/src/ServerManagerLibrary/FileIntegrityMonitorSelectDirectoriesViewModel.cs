/*
 * Directory selection view model for the file integrity monitor editor. It passes the template
 * document and the shared batch directory view model straight to its base.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class FileIntegrityMonitorSelectDirectoriesViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, FileIntegrityMonitorItemModel, FileIntegrityMonitorItemViewModel>
    {
        public FileIntegrityMonitorSelectDirectoriesViewModel(TemplatePropertiesDocViewModel vm, BatchFileIntegrityMonitorViewModel selectDirectoriesVM)
            :base(vm, selectDirectoriesVM)
        {
            
        }
    }
}
