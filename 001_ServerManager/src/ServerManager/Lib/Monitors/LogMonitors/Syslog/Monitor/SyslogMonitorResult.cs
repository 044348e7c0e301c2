using System;
using System.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Monitor
{
    /// <summary>
    /// Result of a syslog monitor: the state and message of the filter rule that fired last.
    /// </summary>
    public class SyslogMonitorResult : MonitorResult
    {
        public SyslogMonitorResult() : base() { }

        public SyslogMonitorResult(DateTime startTime) : base(startTime) { }

        public SyslogMonitorResult(BinaryReader br) : base(br) { }

        public SyslogMonitorResult(BaseResult result) : base(result) { }

        public override MonitorResult CreateCopy()
        {
            return new SyslogMonitorResult(this);
        }

        public override ResultTypes Type
        {
            get { return ResultTypes.SyslogMonitor; }
        }
    }
}
