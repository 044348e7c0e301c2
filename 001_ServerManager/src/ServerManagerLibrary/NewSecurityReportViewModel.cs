/*
 * Category node that groups nine security report types, covering account lockouts, logons,
 * sessions, account and group management, new accounts and object access; selecting it only
 * expands it. Each child is a report definition entry built on its own model, which supplies the
 * entry's name and description and sets the type of the report opened when it is selected.
 */
namespace ServerManagerLibrary
{
    public class NewSecurityReportViewModel : BaseNewObjectCategoryViewModel
    {
        public string Name
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_SECURITY_GROUP; }
        }

        public string Description
        {
            get { return Resources.NEWABLE_OBJECT_REPORT_SECURITY_GROUP_DESC; }
        }

        public string ImageLargeStyle
        {
            get { return "LargeReportImageStyle"; }
        }

        //////////////////////////////////////////////
        //  Construction

        public NewSecurityReportViewModel(object sender)
        {
            // The entries appear in the order of these calls, and each one receives a fresh model
            // instance rather than a shared one.
            this.AddChild(new NewReportDefinitionViewModel(sender, new AccountLockoutReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new EventLogAccountLockoutReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new SuccessLogonsReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new FailedLogonsReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new LogonSessionsReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new AccountManagementReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new SecurityGroupManagementReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new NewAccountsReportModel()), false);
            this.AddChild(new NewReportDefinitionViewModel(sender, new ObjectAccessReportModel()), false);
        }
    }
}
