/*
 * Contract for a result history store. Append saves one BaseResult and Import takes a list of
 * them; GetHistory returns all results, a capped set with info results optionally hidden, or a
 * date range. Truncate takes a cutoff DateTime and returns an int, and Log has one overload each
 * for monitor, report and auto config states.
 */
using System.Collections.Generic;

using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.History
{
    public interface IHistory
    {
        // save history
        void Append(BaseResult result);

        string Location { get; }

        void Clear();

        int Truncate(System.DateTime minDT);

        // used to import results from transport
        void Import(List<BaseResult> records);

        // no filter
        List<BaseResult> GetHistory();

        List<BaseResult> GetHistory(bool hideInfoResults, int maxRows);

        // filter by date
        List<BaseResult> GetHistory(DateCriteriaCfg dcCfg);

        // write to log
        void Log(MonitorStates monitorState, string message);

        void Log(ReportStates monitorState, string message);

        void Log(AutoConfigStates monitorState, string message);
    }
}
