using System.Collections.Generic;

using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.TextLogs;

namespace ServerManager.Lib.LogRepository
{
    /// <summary>
    /// Query surface over every stored log, grouped by computer, for tree views and summaries.
    /// </summary>
    public interface IRepository
    {
        // used to populate a tree view. the key element in the directory is a computer name and the value element is a 
        // list of base paths for each log on the computer  
        Dictionary<string, List<string>> GetEventLogs();

        /// <summary>
        /// Returns the base paths of the event logs stored for a single computer.
        /// </summary>
        List<string> GetEventLogs(string computer);

        /// <summary>
        /// Syslogs are listed flat, not grouped by computer like event and text logs.
        /// </summary>
        List<string> GetSyslogs();

        // used to populate a tree view. the key element in the directory is a computer name and the value element is a 
        // list of base paths for each log on the computer         
        Dictionary<string, List<string>> GetTextLogs();

        /// <summary>
        /// Returns the base paths of the text logs stored for a single computer.
        /// </summary>
        List<string> GetTextLogs(string computer);

        // gets a summary of all of event logs on the host
        EventLogSummary GetEventLogSummary();

        // gets each computer that has a log in the libary, and the number of log files the computer has
        List<KeyValuePair<string, int>> GetSyslogHostSummary();

        EventLogLevelSummary GetEventLogLevelSummary();

        SyslogSummary GetSyslogSummary();

        SyslogFacilitySummary GetSyslogFacilitySummary();

        SyslogPrioritySummary GetSyslogPrioritySummary();

        TextLogSummary    GetTextLogSummary();

        // gets the entry count of all logs per computer
        List<KeyValuePair<string, int>> GetAllTextLogEntryCounts();
    }
}
