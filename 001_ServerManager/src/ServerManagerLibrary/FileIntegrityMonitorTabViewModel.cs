/*
 * Options tab of the file integrity monitor editor, captioned with the options resource. It is
 * built on the same batch directory view model as the directory selector and supplies its help
 * topic.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class FileIntegrityMonitorTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, FileIntegrityMonitorItemModel, FileIntegrityMonitorItemViewModel>
    {
        public override string HelpTopic
        {
            get
            {
                return "Template File Integrity Monitor";
            }
        }

        public FileIntegrityMonitorTabViewModel(TemplatePropertiesDocViewModel vm, BatchFileIntegrityMonitorViewModel selectDirectoriesVM)
            : base(Resources.OPTIONS, vm, selectDirectoriesVM)
        {
        }
    }
}
