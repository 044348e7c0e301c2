/*
 * Polls the memory load of the monitored host and plots it on one real-time chart. The query is
 * awaited, and both the error path and the plotting are then posted to the main view model's
 * synchronization context. Each of those paths clears IsWaitingForResult there.
 */
using System;
using System.Threading.Tasks;
using XPlatformShared.Data;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class MemoryMonitorRealTimeTabViewModel : BaseRealTimeChartCollectionViewModel
    {
        public MemoryMonitorRealTimeTabViewModel(IMonitorViewModel vm) : base(vm)
        {
        }

        protected override async Task ExecuteAsync(DateTime startDT)
        {
            byte results;

            try
            {
                // A failed query is shown and drops this sample; IsWaitingForResult is reset so
                // the next poll can run.
                byte result = await MainViewModel.Instance.GetMemoryLoad(MonitorVM.Host);
                results = result;
            }
            catch (Exception ex)
            {
                MainViewModel.Instance.Context.Post((x) =>
                {
                    Commands.DisplayException.Invoke(ex);
                    IsWaitingForResult = false;
                }, null);
                return;
            }

            // The chart is created only when no chart with the memory topic exists yet and the tab
            // content is a monitor view model; it takes the next slot after the existing items.
            MainViewModel.Instance.Context.Post((x) =>
            {
                string topic = Resources.MEMORY;

                RealTimeChartViewModel rtcvm = null;

                if (Contains(topic) == false && TabContent is IMonitorViewModel)
                {
                    rtcvm = new RealTimeChartViewModel(topic, ItemVMs.Count, YIntegerFormatter, null, null);
                }

                try
                {
                    if(rtcvm != null)
                    {
                        // Axis limits are set from the update interval and this sample's start
                        // time before the chart is added.
                        rtcvm.SetAxisLimits(UpdateInterval, startDT);

                        Add(rtcvm);
                    }
                                        
                    // The byte load reading becomes the plotted value.
                    var varModel = new VariableModel(topic, results);

                    // If Get finds no chart for the topic, the sample is dropped without an error.
                    Get(topic)?.Add(UpdateInterval, new VariableDataPoint(startDT, varModel));
                }
                catch (Exception ex)
                {
                    Commands.DisplayException.Invoke(ex);
                }

                // Cleared whether or not plotting threw.
                IsWaitingForResult = false;
            }, null);
        }
    }
}
