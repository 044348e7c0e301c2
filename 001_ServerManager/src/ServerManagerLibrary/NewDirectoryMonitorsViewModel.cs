/*
 * Category node that groups seven file and directory template types, covering monitoring,
 * consolidation and cleanup; selecting it only expands it. All children share the sender passed
 * in, so a template created from any of them can be assigned to a host sender.
 */
namespace ServerManagerLibrary
{
    public class NewDirectoryMonitorsViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_DIRECTORY_MONITORS; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_DIRECTORY_MONITORS_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "DirectoryMonitorImageLargeStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewDirectoryMonitorsViewModel(object sender)
        {
            // Children appear in the order they are added here, and each wraps a fresh model that
            // supplies its text, image style and type.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new FileIntegrityMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new FileMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new FileConsolidationModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DirectorySizeMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DirectoryWatcherMonitorModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DirectoryCleanerModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new DeleteTempFilesModel()), false);
        }
    }
}
