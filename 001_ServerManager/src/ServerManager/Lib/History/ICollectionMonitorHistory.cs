/*
 * Adds per-key history to IHistory: every read and Log call takes a string key, and reads return
 * BaseCollectionMonitorResultItem lists, either capped with info results optionally hidden,
 * unfiltered, or limited to a date range.
 */
using System.Collections.Generic;

using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.History
{
    public interface ICollectionMonitorHistory: IHistory
    {
        List<BaseCollectionMonitorResultItem> GetHistory(string key, bool hideInfoResults, int maxRowCount);

        List<BaseCollectionMonitorResultItem> GetHistory(string key);

        List<BaseCollectionMonitorResultItem> GetRange(string key, DateCriteriaCfg dtCfg);
        
        // write to log
        void Log(string key, MonitorStates monitorState, string message);
    }
}
