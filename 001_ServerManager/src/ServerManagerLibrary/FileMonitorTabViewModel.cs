/*
 * Options tab of the file monitor editor, captioned with the options resource. It shares the batch
 * directory view model with the directory selector and supplies its help topic.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class FileMonitorTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, FileMonitorItemModel, FileMonitorItemViewModel>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template File Monitor";
            }
        }
        
        public FileMonitorTabViewModel(TemplatePropertiesDocViewModel vm, BatchFileMonitorViewModel selectDirectoriesVM)
            : base(Resources.OPTIONS, vm, selectDirectoriesVM)
        {
        }
    }
}
