/*
 * Category node that groups four log management template types, covering consolidation, retention,
 * backup and monitoring; selecting it only expands it. The shared sender goes to every child, so a
 * template created here can be assigned to a host sender.
 */
namespace ServerManagerLibrary
{
    public class NewLogManagementViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_LOG_MANAGEMENT; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_LOG_MANAGEMENT_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LogManagementImageLargeStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewLogManagementViewModel(object sender)
        {
            // Each child wraps a fresh model that supplies its display text and template type.
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new LogConsolidationModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new LogRetentionModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new LogBackupModel()), false);
            this.AddChild(new NewTemplateDefinitionViewModel(sender, new LogMonitorModel()), false);
        }
    }
}
