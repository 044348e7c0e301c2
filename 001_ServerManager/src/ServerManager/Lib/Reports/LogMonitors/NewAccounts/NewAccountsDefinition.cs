using System;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.LogMonitors.NewAccounts
{
    /// <summary>
    /// Defines the new accounts report.
    /// </summary>
    public class NewAccountsDefinition : BaseReportDefinition, IReportDefinition
    {
        /// <summary>Name of the report.</summary>
        public static string NAME = "New Accounts";

        /// <summary>Name of the report.</summary>
        public override string Name { get { return NAME; } }

        /// <summary>Description of the report.</summary>
        public string Description { get { return ServerManager.Lib.Properties.Resources.REPORT_DESC_NEW_ACCOUNTS; } }

        /// <summary>Type of report.</summary>
        public override ReportTypes Type { get { return ReportTypes.NewAccounts; } }

        /// <summary>
        /// Constructor for NewAccountsDefinition.
        /// </summary>
        public NewAccountsDefinition() { }
    }
}
