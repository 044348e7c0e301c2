/*
 * Names the logon sessions report, maps it to ReportTypes.LogonSessions and takes its description
 * from resources; LogonSessionsReportCfg.Definition returns a new instance of this class on each
 * call.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports.LogMonitors.LogonSessions {
    public class LogonSessionsDefinition : BaseReportDefinition, IReportDefinition {
        public static string NAME = "Logon Sessions";

        public override string Name {
            get { return NAME; }
        }

        public string Description {
            get { return Resources.REPORT_DESC_LOGON_SESSIONS; }
        }

        public override ReportTypes Type {
            get { return ReportTypes.LogonSessions; }
        }
    }
}
