using System;
using System.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor
{
    /// <summary>
    /// Result of an event log monitor: one item per monitored log with its download counts.
    /// </summary>
    public class EventLogMonitorResult : BaseCollectionMonitorResult
    {
        public EventLogMonitorResult() : base() { }

        public EventLogMonitorResult(DateTime startTime) : base(startTime) { }

        public EventLogMonitorResult(BinaryReader br) : base(br) { }

        public EventLogMonitorResult(BaseResult result) : base(result)
        {
            EventLogMonitorResult other = result as EventLogMonitorResult;
            if (other != null)
            {
                foreach (BaseCollectionMonitorResultItem item in other.items)
                    items.Add(new EventLogMonitorResultItem((EventLogMonitorResultItem)item));
            }
        }

        public override MonitorResult CreateCopy()
        {
            return new EventLogMonitorResult(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.EventLogMonitor; }
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new EventLogMonitorResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new EventLogMonitorResultItem(key, monitorState, message);
        }

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new EventLogMonitorResultItem(br);
        }

        public string LongMessage(HostTemplateContainer container)
        {
            return LongMessage(container, "Event Log Monitor Results");
        }
    }
}
