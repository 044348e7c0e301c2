/*
 * Polls live CPU load for the monitored host and appends one point per device to a real-time
 * chart. The chart for a device id is created the first time that id appears. The fetch is
 * awaited, then the chart updates are posted to the synchronization context held by MainViewModel,
 * so they run on that context instead of in the polling continuation.
 */
using System;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class CpuMonitorRealTimeTabViewModel: BaseRealTimeChartCollectionViewModel
    {
        public CpuMonitorRealTimeTabViewModel(IMonitorViewModel vm) : base(vm)
        {
        }

        protected override async Task ExecuteAsync(DateTime startDT)
        {
            CpuRealTimeModel[] results = null;
            try
            {
                // Any exception from the fetch ends this cycle: nothing is posted and no chart
                // changes.
                results = await MainViewModel.Instance.GetCpuLoad(MonitorVM.Host);
            }
            catch (Exception) { return; }

            MainViewModel.Instance.Context.Post((x) =>
            {
            
                foreach (var executionResults in results)
                {
                    var key = executionResults.deviceId;


                    RealTimeChartViewModel chart = null;
                    // The device id is the chart key. A new chart is indexed by the current chart
                    // count, so the first device gets 0.
                    if (!Contains(key) && TabContent is IMonitorViewModel )
                    {
                        chart = new RealTimeChartViewModel(key, ItemVMs.Count,YIntegerFormatter,
                                null, null);
                    }

                    try
                    {
                        if (chart != null)
                        {
                            // A new chart gets its axis window from the update interval and this
                            // cycle's start time before it is added. Get then finds it in the same
                            // pass.
                            chart.SetAxisLimits(UpdateInterval, startDT);
                            Add(chart);
                        }

                        Get(key)?.Add(UpdateInterval, new VariableDataPoint(startDT,
                            new VariableModel(executionResults.name, executionResults.loadPercentage)));
                    }
                    catch(Exception ex)
                    {
                        // A failure for one device is shown and the loop moves on to the next
                        // device.
                        Commands.DisplayException(ex);
                    }

                IsWaitingForResult = false;
                }
            
            }, null);
        }
    }
}
