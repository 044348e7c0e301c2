using System.Collections.Generic;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// The owner of a report list that SelectReportsCtrl edits: it adds and removes reports by id
    /// and gives the current reports with their check state.
    /// </summary>
    public interface IReportsCfgImpl
    {
        void AddReport(object sender, uint id);

        void AddReports(object sender, List<ReportCfg> reportCfgs);

        void RemoveReport(object sender, uint id);

        List<ReportCfgItem> GetReportCfgItems(object sender);
    }
}
