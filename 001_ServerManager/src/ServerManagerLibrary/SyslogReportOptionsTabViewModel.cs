/*
 * Gives the syslog report's options tab the standard log report behaviour for SyslogReportModel,
 * fixing its log type to Syslog and its help topic to the syslog report page.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SyslogReportOptionsTabViewModel : BaseStandardLogReportViewModel<SyslogReportModel>
    {
        #region HelpTopic

        public override string HelpTopic
        {
            get { return "Report Syslog"; }
        }

        #endregion HelpTopic

        #region LogType

        public override LogTypes LogType { get { return LogTypes.Syslog; } }

        #endregion LogType

        #region Constructors

        public SyslogReportOptionsTabViewModel( ReportPropertiesDocViewModel vm, List<SyslogReportModel> models )
            : base( vm, models )
        {
        }

        #endregion Constructors
    }
}
