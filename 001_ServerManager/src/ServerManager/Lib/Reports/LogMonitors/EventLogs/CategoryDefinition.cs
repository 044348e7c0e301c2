using System.Collections.Generic;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;
using ServerManager.Lib.Reports.LogMonitors.NewAccounts;
using ServerManager.Lib.Reports.LogMonitors.ObjectAccess;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    /// <summary>
    /// The event log report and the Security event log reports. Both lists are new on every read.
    /// </summary>
    public class CategoryDefinition : IReportCategoryDefinition
    {
        public string Name
        {
            get { return "Event Logs"; }
        }

        public string Description
        {
            get { return "Contains various Event Log and Security Event Log reports."; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public List<IReportCategoryDefinition> SubCategoryDefinitions
        {
            get { return new List<IReportCategoryDefinition>(); }
        }

        public List<IReportDefinition> Definitions
        {
            get
            {
                return new List<IReportDefinition> {
                    new Standard.EventLogDefinition(),
                    new FailedLogonsDefinition(),
                    new SuccessLogonsDefinition(),
                    new LogonSessionsDefinition(),
                    new AccountLockout.AccountLockoutDefinition(),
                    new AccountManagementDefinition(),
                    new SecurityGroupManagementDefinition(),
                    new NewAccountsDefinition(),
                    new ObjectAccessDefinition()
                };
            }
        }
    }
}
