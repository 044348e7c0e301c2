/*
 * Category node that groups three file report types; selecting it only expands it. Each child is a
 * report definition entry built on its own model, which gives the entry's name and description and
 * sets the type of the report it opens.
 */
namespace ServerManagerLibrary
{
    public class NewFilesReportViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_FILES_GROUP; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_FILES_GROUP_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeReportImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewFilesReportViewModel(object sender)
        {
            this.AddChild(new NewReportDefinitionViewModel(sender, new PermissionFilesReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new DuplicateFilesReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new SortedFilesReportModel()), false);
        }
    }
}
