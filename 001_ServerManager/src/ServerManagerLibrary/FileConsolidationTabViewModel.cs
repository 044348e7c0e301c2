/*
 * Options tab for a template's file consolidation settings. It gives the shared batch view model
 * and an options title to the base class and names its help topic.
 */
namespace ServerManagerLibrary {
    public class FileConsolidationTabViewModel : BaseSelectFileSystemMasksViewModel<TemplateModel, FileConsolidationItemModel, FileConsolidationItemViewModel> {

        public override string HelpTopic {
            get {
                return "Template File Consolidation";
            }
        }

        public FileConsolidationTabViewModel(TemplatePropertiesDocViewModel vm, BatchFileConsolidationViewModel selectDirectoriesVM)
            : base(Resources.OPTIONS, vm, selectDirectoriesVM) {
        }
    }
}
