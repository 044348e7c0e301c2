/*
 * Describes the account-lockout report to the report framework: a fixed display name, a
 * description taken from the resource table, and the AccountLockout2 report type.
 */
using System;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.AccountLockout
{
    public class AccountLockoutDefinition : BaseReportDefinition, IReportDefinition
    {
        public static string NAME = "Account Lockout (AD/WMI)";

        public override string Name { get { return NAME; } }

        public string Description { get { return Resources.REPORT_DESC_ACCOUNT_LOCKOUT2; } }

        public override ReportTypes Type { get { return ReportTypes.AccountLockout2; } }
    }
}
