/*
 * Adds a LogType that each concrete log view model must supply; both constructors only forward to
 * the base, with or without an explicit tab title.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Defines common methods and properties to all logs
    /// </summary>
    public abstract class BaseLogReportViewModel<T> : BaseReportTypeViewModel<T> where T : BaseLogReportModel
    {
        public BaseLogReportViewModel(ReportPropertiesDocViewModel vm, List<T> models):
            base(vm, models)
        {}

        public BaseLogReportViewModel(string title, ReportPropertiesDocViewModel vm, List<T> models):
            base(title, vm, models)
        {}

        public abstract LogTypes LogType { get; }
    }
}
