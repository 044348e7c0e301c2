/*
 * Samples CPU load on a monitored host over WMI and compares it with the template's threshold.
 * When the load reaches the threshold, it reports a critical result, optionally with a table of
 * the busiest processes. Execute connects the management scope and caches the CPU detail in state
 * once. It then gathers the per-CPU items through CpuHelper, averages them and throws a
 * MonitorException on a breach, which its own catch turns into the Critical result. Process
 * samples are stored on the result, and both the process table and the trigger-period average
 * combine the current result with the prior results held in state.FailureRateResults.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Logging;
using Delimon.Win32.IO;
using System.Management;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Wmi;
using System.Linq;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;

namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{
    public class CpuMonitor : BaseServerMonitor
    {
        /// <summary>
        /// Caps the number of process rows GetTopProcessReport puts in its table.
        /// </summary>
        private const int MAX_PROCESSES = 10;

        public CpuMonitor(HostCfg hostCfg, ServerManager.Lib.Templates.TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {

        }

        #region Abstract Members

        /// <summary>
        /// Always true, because Execute and LoadProcessInformation both query WMI through
        /// managementScope.
        /// </summary>
        public override bool RequiresManagementScope { get { return true; } }
        
        /// <summary>
        /// Threshold breaches are thrown as MonitorException inside the try and caught at its end,
        /// so they come back as a Critical result. Any other exception type leaves this method, and
        /// a result that stays under the threshold is returned in its default state.
        /// </summary>
        protected override MonitorResult Execute()
        {
            CpuResult result = new CpuResult();

            try
            {
                CpuTemplateCfg cpuTemplate = (CpuTemplateCfg)templateCfg.BaseCfg;
                // The returned flag decides below whether a failed CpuHelper.Get may be retried
                // after a reconnect.
                bool firstTry = ConnectToManagementScope();

                // The detail is kept in state and fetched only while it is not valid, so later
                // runs skip that query.
                if (!((StateDat)state).Detail.IsValid)
                {
                    ((StateDat)state).Detail = CpuHelper.GetDetail(managementScope);
                }

                List<CpuItemResult> results = null; 
                
                try
                {
                    results = CpuHelper.Get(managementScope);
                }
                catch(Exception ex)
                {
                    // If ConnectToManagementScope returned false, the error is rethrown unchanged.
                    // Otherwise the scope is replaced by WmiHelper.Reconnect and Get is tried
                    // exactly once more. A second failure propagates out of Execute, since only
                    // MonitorException is caught there.
                    if (!firstTry)
                    {
                        throw;
                    }

                    managementScope = WmiHelper.Reconnect(hostCfg, managementScope, ex);

                    results = CpuHelper.Get(managementScope);
                }

                result.Items.AddRange(results);

                // Fills AverageLoad and MaxLoad on the result; the returned item's DeviceId names
                // the CPU in the multi-CPU message that reports MaxLoad.
                CpuItemResult maximum = result.CalculateAverageAndMaximum();
                
                string returnMsg;

                // A single CPU is reported as "Load", because its average is just its own value.
                if(result.Items.Count == 1)
                {
                    returnMsg = string.Format("Load: {0}%", result.AverageLoad);
                }
                else
                {
                    returnMsg = string.Format("Average Load: {0}%", result.AverageLoad);
                }

                // The informational status is sent only when a UI observer is attached; the
                // critical status further down is sent regardless.
                if (uiMonitorObserver != null)
                {
                    Status(Priority.Info, returnMsg);
                }

                // Processes are sampled before the threshold test, so they are stored on this
                // result even when nothing triggers. This lets later runs average over them as
                // prior results.
                if (cpuTemplate.ShowProcessDetail)
                {
                    LoadProcessInformation(result);
                }

                // UseAverage compares the mean across CPUs, otherwise the busiest CPU is compared.
                // With two CPUs at 90 and 30 and a threshold of 80, the average of 60 passes but
                // the maximum of 90 triggers.
                if (cpuTemplate.UseAverage)
                {
                    if (result.AverageLoad >= cpuTemplate.MaximumLoadPercentage)
                    {
                        // Computed only once a breach is found, since it is used solely in the
                        // exception message.
                        int averageTriggerPeriod = CalculateAverageCpuLoadOverTriggerPeriod(result);

                        if (result.Items.Count == 1)
                        {
                            if (cpuTemplate.ShowProcessDetail)
                            {
                                throw new MonitorException(string.Format("CPU load is {0}%.  Average over trigger period is {1}%.\r\n\r\n{2}", result.AverageLoad, averageTriggerPeriod, GetTopProcessReport(result)));
                            }
                            else
                            {
                                throw new MonitorException(string.Format("CPU load is {0}%.  Average over trigger period is {1}%.", result.AverageLoad, averageTriggerPeriod));
                            }
                        }
                        else
                        {
                            if (cpuTemplate.ShowProcessDetail)
                            {
                                throw new MonitorException(string.Format("Average CPU load is {0}%.  Average over trigger period is {1}%.\r\n\r\n{2}", result.AverageLoad, averageTriggerPeriod, GetTopProcessReport(result)));
                            }
                            else
                            {
                                throw new MonitorException(string.Format("Average CPU load is {0}%.  Average over trigger period is {1}%.", result.AverageLoad, averageTriggerPeriod));
                            }
                        }
                    }
                }
                else
                {
                    if (result.MaxLoad >= cpuTemplate.MaximumLoadPercentage)
                    {
                        int averageTriggerPeriod = CalculateAverageCpuLoadOverTriggerPeriod(result);

                        if (result.Items.Count == 1)
                        {
                            if (cpuTemplate.ShowProcessDetail)
                            {
                                throw new MonitorException(string.Format("CPU load is {0}%.  Average over trigger period is {1}%.\r\n\r\n{2}", result.MaxLoad, averageTriggerPeriod, GetTopProcessReport(result)));
                            }
                            else
                            {
                                throw new MonitorException(string.Format("CPU load is {0}%.  Average over trigger period is {1}%.", result.MaxLoad, averageTriggerPeriod));
                            }
                        }
                        else
                        {
                            if (cpuTemplate.ShowProcessDetail)
                            {
                                // With several CPUs the message names the busiest CPU and also
                                // gives the cross-CPU average for context.
                                throw new MonitorException(string.Format("CPU load on '{0}' is {1}%.  Average across the {2} CPUs is {3}%.  Average over trigger period is {4}%.\r\n\r\n{5}", maximum.DeviceId, result.MaxLoad, result.Items.Count, result.AverageLoad, averageTriggerPeriod, GetTopProcessReport(result)));
                            }
                            else
                            {
                                throw new MonitorException(string.Format("CPU load on '{0}' is {1}%.  Average across the {2} CPUs is {3}%.  Average over trigger period is {4}%.", maximum.DeviceId, result.MaxLoad, result.Items.Count, result.AverageLoad, averageTriggerPeriod));
                            }
                        }
                    }
                }
            }
            catch (MonitorException ex)
            {
                // Prefixes the breach text with the host's display name; this message becomes both
                // the result's exception and the critical status.
                result.Exception = new MonitorException(string.Format("Degraded performance detected on {0}. {1}", hostCfg.LongDisplay, ex.Message));
                result.MonitorState = MonitorStates.Critical;
                     
                Status(Priority.Critical, result.Exception.Message);
            }

            return result;
        }
        
        #endregion

        #region Private Members

        /// <summary>
        /// Reads the raw per-process counters twice, one second apart, with the same searcher. Each
        /// item is built from the first reading, and the second reading is passed to AddData of the
        /// item with the same id. On any error a Warning is sent and whatever was collected,
        /// possibly nothing, is still assigned to result.Processes.
        /// </summary>
        private void LoadProcessInformation(CpuResult result)
        {            
            Dictionary<uint, ProcessItem> processes = new Dictionary<uint, ProcessItem>();
            
            try
            {
                // With no scope, the empty dictionary is assigned to the result.
                if (managementScope != null)
                {
                    SelectQuery processQuery = new SelectQuery("Select IDProcess, Name, PercentProcessorTime, TimeStamp_Sys100NS from Win32_PerfRawData_PerfProc_Process");

                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, processQuery))
                    {
                        using (ManagementObjectCollection collection = searcher.Get())
                        {                            
                            foreach (ManagementObject managementObject in collection)
                            {
                                using (managementObject)
                                {
                                    uint id = (uint)managementObject.Properties["IDProcess"].Value;
                                    
                                    string name = (string)managementObject.Properties["Name"].Value;

                                    // The "_Total" instance reports id 0, as the Idle instance
                                    // does. It is moved to key uint.MaxValue so both fit in the
                                    // dictionary, and GetTopProcessReport reads the total from
                                    // that key.
                                    if (id == 0 && name == "_Total")
                                    {
                                        id = uint.MaxValue;
                                    }

                                    ProcessItem item = new ProcessItem(id, name, managementObject);

                                    // If an id repeats within one reading, the first instance is
                                    // kept and later ones are dropped.
                                    if (!processes.ContainsKey(id))
                                    {
                                        processes.Add(id, item);
                                    }
                                }
                            }
                        }

                        //Sleep for a second and query again.
                        System.Threading.Thread.Sleep(1000);

                        //Query once to add a new data point
                        using (ManagementObjectCollection collection = searcher.Get())
                        {
                            foreach (ManagementObject managementObject in collection)
                            {
                                using (managementObject)
                                {
                                    uint id = (uint)managementObject.Properties["IDProcess"].Value;

                                    string name = (string)managementObject.Properties["Name"].Value;

                                    if (id == 0 && name == "_Total")
                                    {
                                        id = uint.MaxValue;
                                    }

                                    // Processes that appear only in the second reading are
                                    // ignored; those seen only in the first keep just their first
                                    // reading.
                                    if (processes.ContainsKey(id))
                                    {
                                        processes[id].AddData(managementObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Status(Priority.Warning, string.Format("Unable to get process information.  {0}", ex.Message));
            }

            result.Processes = processes;
        }

        /// <summary>
        /// Groups the process items of the current and prior results by id and sums their
        /// PercentProcessorTime. Each sum is divided by 1 plus the number of prior results that
        /// have any processes. A process absent from some samples therefore counts as zero for
        /// them: readings of 40 and 20 with three qualified priors give 60 / 4 = 15.
        /// </summary>
        private Dictionary<uint, ProcessItem> CalculateAverageProcessInformation(CpuResult result)
        {
            List<MonitorResult> priorResults = state.FailureRateResults;

            //Find all processes from this sample and from prior samples
            Dictionary<uint, List<ProcessItem>> density = new Dictionary<uint, List<ProcessItem>>();

            // The current dictionary is already keyed by id, so each id is added once here.
            foreach(ProcessItem item in result.Processes.Values)
            {
                if(!density.ContainsKey(item.Id))
                {
                    List<ProcessItem> temp = new List<ProcessItem>();
                    temp.Add(item);
                    density.Add(item.Id, temp);
                }
            }

            foreach(CpuResult priorResult in priorResults)
            {
                foreach(ProcessItem item in priorResult.Processes.Values)
                {
                    if (!density.ContainsKey(item.Id))
                    {
                        List<ProcessItem> temp = new List<ProcessItem>();
                        temp.Add(item);
                        density.Add(item.Id, temp);
                    }
                    else
                    {
                        density[item.Id].Add(item);
                    }
                }
            }

            //Get the maximum available sample size
            IEnumerable<MonitorResult> qualifiedSamples = priorResults.Where(i => ((CpuResult)i).Processes.Count > 0);

            // The current sample counts as one even when its own process dictionary is empty.
            int sampleSize = 1 + qualifiedSamples.Count();

            //Now find the average CPU usage per process
            Dictionary<uint, ProcessItem> averageProcesses = new Dictionary<uint, ProcessItem>();

            foreach(List<ProcessItem> d in density.Values)
            {
                int accumulator = 0;

                ProcessItem process = null;

                foreach (ProcessItem p in d)
                {
                    if(process == null)
                    {
                        process = p;
                    }
                    accumulator += p.PercentProcessorTime;
                }

                // Integer division truncates, so 59 / 4 gives 14.
                int averageCpu = accumulator / sampleSize;

                if (process != null)
                {
                    // The first item found, the current sample's where present, supplies the name
                    // and id for the averaged copy.
                    averageProcesses.Add(process.Id, new ProcessItem(process, averageCpu));
                }
            }

            return averageProcesses;
        }

        /// <summary>
        /// Scales each averaged process figure by the rounded "_Total" figure divided by 100. For
        /// example, a total of 398 rounds to 400, giving a divisor of 4, so a process at 120 is
        /// shown as 30%. Without a total entry, or when the total rounds to 0, the divisor stays 1.
        /// </summary>
        private string GetTopProcessReport(CpuResult result)
        {
            Dictionary<uint, ProcessItem> procesess = CalculateAverageProcessInformation(result);
            
            AsciiTable table = new AsciiTable();
            table.ShowBoarders = false;
            table.ShowHeader = true;
            table.AddColumn("Process", Alignment.LEFT);
            table.AddColumn("CPU", Alignment.RIGHT);

            int divisor = 1;

            if (procesess.ContainsKey(uint.MaxValue))
            {
                int total = procesess[uint.MaxValue].PercentProcessorTime;

                total = RoundToTheNearest100(total);

                divisor = total / 100;

                if (divisor == 0)
                {
                    divisor = 1;
                }
            }

            // Keeps real processes only, dropping id 0 and the remapped total, and orders them
            // busiest first.
            IEnumerable<ProcessItem> values = procesess.Where(i => i.Key != 0 && i.Key != uint.MaxValue && i.Value.PercentProcessorTime > 0).OrderByDescending(i => i.Value.PercentProcessorTime).Select(i => i.Value);

            int limit = 0;

            foreach (ProcessItem p in values)
            {
                decimal adjustedCpu = (decimal)p.PercentProcessorTime / divisor;
                // decimal Math.Round uses round-half-to-even, so 2.5 becomes 2 and 3.5 becomes 4.
                adjustedCpu = Math.Round(adjustedCpu);

                // The list is in descending order, so once one row rounds to 0 all remaining rows
                // would too.
                if (adjustedCpu == 0)
                {
                    break;
                }

                table.AddRow(new string[] { p.name, adjustedCpu + "%" });

                limit++;

                // Stops after MAX_PROCESSES rows.
                if(limit == MAX_PROCESSES)
                {
                    break;
                }
            }

            return table.Generate();
        }

        /// <summary>
        /// Also rounds half to even: 250 gives 200, 350 gives 400, and 398 gives 400.
        /// </summary>
        private int RoundToTheNearest100(int value)
        {
            return (int)(Math.Round((decimal)value / 100) * 100);
        }

        /// <summary>
        /// Averages the AverageLoad of every prior result together with the current one. For
        /// example, priors of 70 and 80 plus a current 90 give 240 / 3 = 80. If anything throws,
        /// such as a prior result that is not a CpuResult failing the foreach cast, the current
        /// AverageLoad is returned instead.
        /// </summary>
        private int CalculateAverageCpuLoadOverTriggerPeriod(CpuResult result)
        {
            try
            {
                List<MonitorResult> priorResults = state.FailureRateResults;
                int sum = 0;
                foreach (CpuResult r in priorResults)
                {
                    sum += r.AverageLoad;
                }

                sum += result.AverageLoad;

                // decimal.Divide keeps the fraction so the result is rounded rather than
                // truncated; 250 / 3 = 83.33 gives 83.
                return (int)Math.Round(decimal.Divide(sum, priorResults.Count + 1));               
            }
            catch(Exception)
            {
                return result.AverageLoad;
            }            
        }
        #endregion
    }
}
