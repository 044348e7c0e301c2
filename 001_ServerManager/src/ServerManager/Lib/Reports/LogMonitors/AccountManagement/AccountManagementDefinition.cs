/*
 * Describes the account management report type: a fixed display name, a description read from the
 * Resources class, and the ReportTypes.AccountManagement value.
 */
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.AccountManagement
{
    public class AccountManagementDefinition : BaseReportDefinition, IReportDefinition
    {
        public static string NAME = "Account Management";

        public override string Name
        {
            get { return NAME; }
        }

        public string Description
        {
            get { return Resources.REPORT_DESC_ACCOUNT_MGMT; }
        }

        public override ReportTypes Type
        {
            get { return ReportTypes.AccountManagement; }
        }
    }
}
