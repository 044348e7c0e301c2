/*
 * Pushes service status to a connected client over the Smp protocol while at least one of four
 * subscriptions is active. Each Subscribe method starts the worker thread if it is not running,
 * then sets its flag. The thread is stopped only once all four flags are false again. Run wakes
 * about every six seconds. For each flag that is set, it builds one message with
 * smpImpl.GetBinaryWriter, writes fields in a fixed order and hands it to smpImpl.Send. The four
 * flags are the only state shared between callers and the thread.
 */
using System;
using System.IO;

using ServerManager.Lib.Threading;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Email;

namespace ServerManager.Service.Ipc
{
    /// <summary>
    /// StatsWatcher monitors stats and dispatches to listeners subscribing to Stats1.
    /// </summary>
    public class StatsWatcher : WorkerThread
    {
        /// <summary>
        /// Connection used to create and send every outgoing message, supplied once by the
        /// constructor.
        /// </summary>
        SmpImpl smpImpl;
        /// <summary>
        /// There is one flag per message kind, and Run checks each one on every pass. A flag set or
        /// cleared from another thread takes effect on the next pass, within about six seconds.
        /// </summary>
        bool isSubscribedToStats1;
        bool isSubscribedToSyslogStats;
        bool isSubscribedToRunningMonitorList;
        bool isSubscribedToRunningReportList;
        
        public StatsWatcher(SmpImpl smpImpl)
        {
            this.smpImpl = smpImpl;
        }

        public void SubscribeToStats1()
        {
            // The thread is started before the flag is set. If its first pass runs before the flag
            // is visible, the first Stats1 message waits for the following pass.
            _Start();
            isSubscribedToStats1 = true;
        }

        public void UnSubscribeFromStats1()
        {
            // Acts only when currently subscribed, so repeated calls do nothing.
            if (isSubscribedToStats1)
            {
                isSubscribedToStats1 = false;
                if (!isSubscribedToSyslogStats)
                {
                    // _Stop rechecks all four flags, so the thread keeps running while a monitor
                    // list or report list subscription is still active.
                    _Stop();
                }
            }
        }

        public void SubscribeToSyslogStats()
        {
            _Start();
            isSubscribedToSyslogStats = true;
        }

        public void UnSubscribeFromSyslogStats()
        {
            if (isSubscribedToSyslogStats)
            {
                isSubscribedToSyslogStats = false;
                if (!isSubscribedToStats1)
                {
                    _Stop();
                }
            }
        }

        public void SubscribeToRunningMonitorList()
        {
            _Start();
            isSubscribedToRunningMonitorList = true;
        }

        public void UnSubscribeFromRunningMonitorList()
        {
            if (isSubscribedToRunningMonitorList)
            {
                isSubscribedToRunningMonitorList = false;
                if (!isSubscribedToRunningMonitorList)
                {
                    _Stop();
                }
            }
        }

        public void SubscribeToRunningReportList()
        {
            _Start();
            isSubscribedToRunningReportList = true;
        }

        public void UnSubscribeFromRunningReportList()
        {
            if (isSubscribedToRunningReportList)
            {
                isSubscribedToRunningReportList = false;
                if (!isSubscribedToRunningReportList)
                {
                    _Stop();
                }
            }
        }

        /// <summary>
        /// Counts enabled hosts whose current monitor state is above Clear. Example: with three
        /// hosts, one disabled and two enabled in states Clear and a higher state, the result is 1.
        /// The disabled host is not checked, whatever its state.
        /// </summary>
        public int GetHostTriggerCount()
        {
            int hostsInTriggerState = 0;
            foreach (HostCfg hostCfg in IpcServer.Dats.HostsDat.Items)
            {
                //at least this host is enabled - this currently does not consider disabled templates
                if (hostCfg.EnableDisableCfg.Enabled && !hostCfg.EnableDisableCfg.Disabled)
                {
                    if (hostCfg.GetMonitorState().MonitorState > MonitorStates.Clear)
                    {
                        ++hostsInTriggerState;
                    }
                }
            }
            return hostsInTriggerState;
        }

        private void _Start()
        {
            // Start is called only when the thread is not running, so all subscriptions share one
            // thread.
            if (isRunning == false)
            {
                base.Start();
            }
        }

        private void _Stop()
        {
            if (isSubscribedToStats1 == false && isSubscribedToSyslogStats == false
                && isSubscribedToRunningMonitorList == false && isSubscribedToRunningReportList == false)
            {
                Stop();
            }
        }

        /// <summary>
        /// Main thread entry point.
        /// </summary>
        protected override void Run()
        {
            try
            {
                long timeToSleep;

                timeToSleep = DateTime.Now.Ticks;
                // The loop ends once signalClose becomes true; between passes it is also handed by
                // reference to CBThread.Sleep.
                while (signalClose == false)
                {
                    if (isSubscribedToStats1)
                    {
                        SendStats1();
                    }
                    if (isSubscribedToSyslogStats)
                    {
                        SendSyslogStats();
                    }
                    if (isSubscribedToRunningMonitorList)
                    {
                        SendRunningMonitorList();
                    }
                    if (isSubscribedToRunningReportList)
                    {
                        SendRunningReportList();
                    }
                    // The value returned is passed back in on the next pass. The interval is
                    // TicksPerSecond * 6 = 60,000,000 ticks, i.e. six seconds.
                    timeToSleep = CBThread.Sleep(timeToSleep, TimeSpan.TicksPerSecond * 6, ref signalClose);
                }
            }
            catch (Exception ex)
            {
                // The try encloses the whole loop, so an exception from any Send or Get method
                // ends the thread after logging rather than skipping one pass.
                Logger.LogUnhandledException(ex);
            }

            // Cleared on both normal and exceptional exit, so a later subscription can start the
            // thread again through _Start.
            isRunning = false;
        }

        private CpuResult GetCpu()
        {
            // Builds a temporary CPU template and a host entry named after the local machine on
            // every call, then runs one CpuMonitor execution. The as cast gives null if Execute
            // returns anything other than a CpuResult.
            TemplateCfg templateCfg = new TemplateCfg(IpcServer.Dats);
            templateCfg.BaseCfg = new CpuTemplateCfg(templateCfg);
            templateCfg.Name = "Local CPU";
            HostCfg hostCfg = new HostCfg(IpcServer.Dats, Environment.MachineName);
            CpuMonitor monitor = new CpuMonitor(hostCfg, templateCfg, DateTime.Now, null);
            return monitor.Execute(false/*peek*/, false, false) as CpuResult;
        }

        private MemoryResult GetMemory()
        {
            // Same pattern as GetCpu, with a memory template and a MemoryMonitor.
            TemplateCfg templateCfg = new TemplateCfg(IpcServer.Dats);
            templateCfg.BaseCfg = new MemoryTemplateCfg(templateCfg);
            templateCfg.Name = "Local Memory";
            HostCfg hostCfg = new HostCfg(IpcServer.Dats, Environment.MachineName);
            MemoryMonitor monitor = new MemoryMonitor(hostCfg, templateCfg, DateTime.Now, null);
            return monitor.Execute(false/*peek*/, false, false) as MemoryResult;
        }

        private void SendStats1()
        {
            // The field order below is the message layout: user name, service start time in ticks,
            // host count, triggered host count, then executing monitor, report and auto-config
            // counts, e-mails fired, CPU average load and memory load. A reader must consume them
            // in this order.
            BinaryWriter bw = smpImpl.GetBinaryWriter((ushort)SmpCommands.RecvStats1, 0);
            bw.Write(Environment.UserName);
            bw.Write(CBServiceBase.StartDateTime.Ticks);
            bw.Write(Program.WindowsService.Dats.HostsDat.Items.Count);
            bw.Write(GetHostTriggerCount());
            bw.Write(Program.WindowsService.NumberOfExecutingMonitors);
            bw.Write(Program.WindowsService.NumberOfExecutingReports);
            bw.Write(Program.WindowsService.NumberOfExecutingAutoConfigs);
            bw.Write(SmtpMail.NumberOfEmailsFired);
            // Both loads come from monitor executions run inline here, so each Stats1 pass waits
            // for both to finish.
            bw.Write(GetCpu().AverageLoad);
            bw.Write(GetMemory().Load);
            smpImpl.Send(bw);
        }

        private void SendSyslogStats()
        {
            BinaryWriter bw = smpImpl.GetBinaryWriter((ushort)SmpCommands.RecvSyslogStats, 0);
            // UDP statistics are written before TCP, each by its own SerializeOut, so a reader
            // must expect the UDP block first.
            Program.WindowsService.UdpSyslogServer.stats.SerializeOut(bw);
            Program.WindowsService.TcpSyslogServer.stats.SerializeOut(bw);
            smpImpl.Send(bw);
        }

        private void SendRunningMonitorList()
        {
            // The array is read once, so the count written below matches the number of records
            // that follow.
            Lib.Monitors.BaseMonitor[] monitorArray = Program.WindowsService.ExecutingMonitors;

            BinaryWriter bw = smpImpl.GetBinaryWriter((ushort)SmpCommands.RecvRunningMonitorList, 0);
            // Layout is an int count, then for each monitor: host id, template id, start ticks,
            // stop flag and schedule.
            bw.Write(monitorArray.Length);
            foreach (BaseMonitor monitor in monitorArray)
            {
                bw.Write(monitor.HostCfg.Id);
                bw.Write(monitor.TemplateCfg.Id);
                bw.Write(monitor.StartTime.Ticks);
                bw.Write(monitor.SignaledToStop);
                bw.Write(monitor.Schedule);
            }
            smpImpl.Send(bw);
        }

        private void SendRunningReportList()
        {
            // Reports are sent as a count followed by id, start ticks, stop flag and schedule for
            // each. The start time and stop flag come from BaseCfg.
            ReportCfg[] reportCfgArray = Program.WindowsService.ExecutingReports;
            BinaryWriter bw = smpImpl.GetBinaryWriter((ushort)SmpCommands.RecvRunningReportList, 0);
            bw.Write(reportCfgArray.Length);
            foreach (ReportCfg reportCfg in reportCfgArray)
            {
                bw.Write(reportCfg.Id);
                bw.Write(reportCfg.BaseCfg.StartTime.Ticks);
                bw.Write(reportCfg.BaseCfg.SignaledToStop);
                bw.Write(reportCfg.Schedule);
            }
            smpImpl.Send(bw);
        }
    }
}
