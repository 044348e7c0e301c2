/*
 * Checks a host's physical memory load over WMI and reports Critical when it exceeds the
 * template's maximum percentage. Execute connects the management scope, reads the load, and
 * retries once after WmiHelper.Reconnect if the first read fails and ConnectToManagementScope
 * returned true. Going over the limit is signalled by throwing a MonitorException that carries a
 * table of the ten processes with the largest working sets; the outer catch wraps it into a
 * Critical result with an Alert status. Exceptions of other types are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.ServerMonitors.Memory
{
    public class MemoryMonitor : BaseServerMonitor
    {
        /// <summary>
        /// Copy of one Win32_Process row, kept so the ManagementObject can be disposed right after
        /// reading it.
        /// </summary>
        private class ProcessMemoryItem
        {
            public string Name;
            public ulong WorkingSetSize;

            public ProcessMemoryItem(ManagementObject mo)
            {
                this.Name = (string)mo.Properties["Name"].Value;
                this.WorkingSetSize = (UInt64)mo["WorkingSetSize"];
            }
        }

        public MemoryMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        public override bool RequiresManagementScope
        {
            get
            {
                return true;
            }
        }

        protected override MonitorResult Execute()
        {
            // Normal result

            MemoryResult monResult = new MemoryResult();

            try
            {
                MemoryTemplateCfg templateSettings = (MemoryTemplateCfg)templateCfg.BaseCfg;

                bool reconnected = ConnectToManagementScope();

                MemoryLoad load = null;

                try
                {
                    load = OperatingSystemHelper.GetMemory(managementScope);
                }
                catch (Exception e)
                {
                    // If ConnectToManagementScope returned false, the first error propagates;
                    // otherwise one retry runs on the scope that Reconnect returns, and a second
                    // failure propagates.
                    if (!reconnected)
                    {
                        throw;
                    }

                    // Attempt an implicit reconnect

                    managementScope = WmiHelper.Reconnect(hostCfg, managementScope, e);

                    load = OperatingSystemHelper.GetMemory(managementScope);
                }

                monResult.Load = load.LoadPercentage;

                // The load status line is sent only when a UI observer is watching.
                if (uiMonitorObserver != null)
                {
                    Status(Priority.Info, String.Format("Load: {0} / {1}%", load.ConsumedString, monResult.Load));
                }

                // Strictly greater: with a maximum of 90, a load of 90 passes and 91 goes
                // Critical.
                if (monResult.Load > templateSettings.MaximumLoadPercentage)
                {
                    // The process table is gathered only on this path, since it costs an extra WMI
                    // query.
                    throw new MonitorException(String.Format("Memory load is {0} / {1}%.\r\n\r\n{2}", load.ConsumedString, monResult.Load, this.GetProcessInformation()));
                }
            }
            catch (MonitorException e)
            {
                // Load was set before the throw, so the Critical result still records the measured
                // percentage beside the wrapped message.
                monResult.Exception = new MonitorException(String.Format("Degraded performance detected on {0}. {1}", hostCfg.LongDisplay, e.Message));
                monResult.MonitorState = MonitorStates.Critical;

                Status(Priority.Alert, monResult.Exception.Message);
            }

            return monResult;
        }

        private string GetProcessInformation()
        {
            try
            {
                List<ProcessMemoryItem> processes = new List<ProcessMemoryItem>();

                using (ManagementObjectCollection coll = WmiHelper.GetCollection(managementScope, "Select Name, WorkingSetSize from Win32_Process"))
                {
                    foreach (ManagementObject mo in coll)
                    {
                        // Each row object is disposed as soon as its name and working set are
                        // copied out.
                        using (mo)
                        {
                            processes.Add(new ProcessMemoryItem(mo));
                        }
                    }
                }

                // Largest working sets first, at most ten entries, or fewer if the host lists
                // fewer processes.
                var items = processes.OrderByDescending(i => i.WorkingSetSize).Take(10);

                AsciiTable table = new AsciiTable();
                table.AddColumn("Process", Alignment.LEFT);
                table.AddColumn("Memory Usage", Alignment.RIGHT);
                table.ShowBoarders = false;
                table.ShowHeader = false;

                foreach (ProcessMemoryItem item in items)
                {
                    table.AddRow(new string[] { item.Name, BinarySize.Format(item.WorkingSetSize)});
                }

                return table.Generate();
            }
            catch (Exception ex)
            {
                // Any failure shrinks to a one-line note, so the load alert is still raised with
                // the rest of its message.
                return String.Format("Unable to get process information.  {0}", ex.Message);
            }
        }
    }
}
