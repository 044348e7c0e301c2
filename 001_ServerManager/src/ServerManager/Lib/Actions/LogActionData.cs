using System;
using System.Collections.Generic;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Templates.LogMonitors;

// What the log monitors hand to their actions: the entries a filter matched, or the news that a
// filter matched fewer entries than expected within its period.

namespace ServerManager.Lib.Monitors.LogMonitors
{
    /// <summary>
    /// A filter matched fewer entries in its period than it expects.
    /// </summary>
    public class EntryNotFoundActionData : MonitorActionData
    {
        public string LogName;
        public string FileName;
        public FilterCfg FilterCfg;
        public TimeSpan TimeSpan;
        public uint ExpectedCount;
        public int ActualCount;

        public EntryNotFoundActionData(HostTemplateContainer container, string logName, FilterCfg filterCfg,
            TimeSpan timeSpan, uint expectedCount, int actualCount)
            : base(container)
        {
            LogName = logName;
            FilterCfg = filterCfg;
            TimeSpan = timeSpan;
            ExpectedCount = expectedCount;
            ActualCount = actualCount;
            shortMessage = String.Format("{0} of {1} expected entries matching '{2}' found in '{3}' within {4}.",
                actualCount, expectedCount, filterCfg == null ? null : filterCfg.Name,
                String.IsNullOrEmpty(FileName) ? logName : FileName, timeSpan);
        }

        public override string ReplaceTags(string buf)
        {
            return new TextMessageParser(buf).ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            html.Export(this);
        }
    }
}

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog
{
    /// <summary>
    /// Syslog entries that matched a filter with actions assigned.
    /// </summary>
    public class SyslogActionData : MonitorActionData
    {
        public FilterCfg FilterCfg;
        public SyslogEntry[] Entries;

        public SyslogActionData(HostTemplateContainer container, BaseFilterActionAssignmentCfg faaCfg, List<SyslogEntry> entries)
            : base(container)
        {
            FilterCfg = faaCfg.FilterCfg;
            MonitorState = faaCfg.MonitorState;
            Entries = entries == null ? new SyslogEntry[0] : entries.ToArray();
            shortMessage = String.Format("{0} syslog entries matched '{1}'.", Entries.Length, FilterCfg == null ? null : FilterCfg.Name);
        }

        public override string ReplaceTags(string buf)
        {
            return new TextMessageParser(buf).ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            html.Export(this);
        }
    }

    public class SyslogEntryNotFoundActionData : EntryNotFoundActionData
    {
        public SyslogEntryNotFoundActionData(HostTemplateContainer container, string logName, FilterCfg filterCfg,
            TimeSpan timeSpan, uint expectedCount, int actualCount)
            : base(container, logName, filterCfg, timeSpan, expectedCount, actualCount)
        {
        }
    }
}

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog
{
    /// <summary>
    /// Event log entries that matched a filter with actions assigned.
    /// </summary>
    public class EventLogActionData : MonitorActionData
    {
        public Templates.LogMonitors.EventLog.ILogCfg LogCfg;
        public FilterCfg FilterCfg;
        public CBEventLogEntry[] Entries;

        public EventLogActionData(HostTemplateContainer container, Templates.LogMonitors.EventLog.ILogCfg logCfg,
            BaseFilterActionAssignmentCfg faaCfg, List<CBEventLogEntry> entries)
            : base(container)
        {
            LogCfg = logCfg;
            FilterCfg = faaCfg.FilterCfg;
            MonitorState = faaCfg.MonitorState;
            Entries = entries == null ? new CBEventLogEntry[0] : entries.ToArray();
            shortMessage = String.Format("{0} '{1}' entries matched '{2}'.", Entries.Length,
                logCfg == null ? null : logCfg.Name, FilterCfg == null ? null : FilterCfg.Name);
        }

        public override string ReplaceTags(string buf)
        {
            return new TextMessageParser(buf).ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            html.Export(this);
        }
    }

    public class EventLogEntryNotFoundActionData : EntryNotFoundActionData
    {
        public EventLogEntryNotFoundActionData(HostTemplateContainer container, string logName, FilterCfg filterCfg,
            TimeSpan timeSpan, uint expectedCount, int actualCount)
            : base(container, logName, filterCfg, timeSpan, expectedCount, actualCount)
        {
        }
    }
}

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog
{
    /// <summary>
    /// Text log entries of the files of a mask that matched a filter with actions assigned.
    /// </summary>
    public class TextLogActionData : MonitorActionData
    {
        public Templates.LogMonitors.TextLog.Monitor.MaskCfg MaskCfg;
        public FilterCfg FilterCfg;
        public List<string> FileNames;
        public TextLogEntry[] Entries;

        public TextLogActionData(HostTemplateContainer container, Templates.LogMonitors.TextLog.Monitor.MaskCfg maskCfg,
            BaseFilterActionAssignmentCfg faaCfg, List<TextLogEntry> entries, List<string> fileNames)
            : base(container)
        {
            MaskCfg = maskCfg;
            FilterCfg = faaCfg.FilterCfg;
            MonitorState = faaCfg.MonitorState;
            FileNames = fileNames ?? new List<string>();
            Entries = entries == null ? new TextLogEntry[0] : entries.ToArray();
            shortMessage = String.Format("{0} entries of '{1}' matched '{2}'.", Entries.Length,
                maskCfg == null ? null : maskCfg.Name, FilterCfg == null ? null : FilterCfg.Name);
        }

        public string FileNamesString
        {
            get { return string.Join(", ", FileNames.ToArray()); }
        }

        public override string ReplaceTags(string buf)
        {
            return new TextMessageParser(buf).ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            html.Export(this);
        }
    }

    /// <summary>
    /// The file, when one is known, is what the {LOG} and {FILENAME} tags show.
    /// </summary>
    public class TextLogEntryNotFoundActionData : EntryNotFoundActionData
    {
        public TextLogEntryNotFoundActionData(HostTemplateContainer container, string logName, string fileName,
            FilterCfg filterCfg, TimeSpan timeSpan, uint expectedCount, int actualCount)
            : base(container, logName, filterCfg, timeSpan, expectedCount, actualCount)
        {
            FileName = fileName;
        }
    }
}
