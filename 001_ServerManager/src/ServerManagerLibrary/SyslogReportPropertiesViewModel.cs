/*
 * Ties the syslog report's properties view to the standard log report base for SyslogReportModel,
 * with the log type fixed to Syslog.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SyslogReportPropertiesViewModel : BaseStandardLogReportViewModel<SyslogReportModel>
    {
        #region Constructors

        public SyslogReportPropertiesViewModel( ReportPropertiesDocViewModel vm, List<SyslogReportModel> models )
            : base( vm, models )
        {
        }

        #endregion Constructors

        #region LogType

        public override LogTypes LogType { get { return LogTypes.Syslog; } }

        #endregion LogType
    }
}
