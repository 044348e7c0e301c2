/*
 * Supplies the account lockout report's fixed display name, its description from the resource
 * strings, and its ReportTypes value.
 */
using System;

using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.AccountLockout
{
    public class AccountLockoutDefinition : BaseReportDefinition, IReportDefinition
    {
        /// <summary>
        /// Also read by the lockout action data as the title line of its text and CSV output.
        /// </summary>
        public static String NAME = "Account Lockout (Event Log)";

        public override string Name
        {
            get
            {
                return NAME;
            }
        }

        public String Description
        {
            get
            {
                return Resources.REPORT_DESC_ACCOUNT_LOCKOUT;
            }
        }

        public override ReportTypes Type
        {
            get
            {
                return ReportTypes.AccountLockout;
            }
        }
    }
}
