/*
 * Feeds live process readings into real-time charts. Each tick fetches the current resource values
 * for the monitor's host and template. Then, on MainViewModel's context, it adds one point per
 * numeric resource to the chart named by that resource's label, creating the chart the first time
 * the label appears.
 */
using System;
using System.Threading.Tasks;
using ServerManagerLibrary;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class Win32ProcessMonitorRealTimeTabViewModel : BaseRealTimeChartCollectionViewModel
    {
        public Win32ProcessMonitorRealTimeTabViewModel(IMonitorViewModel vm)
            : base(vm)
        {

        }

        protected override async Task ExecuteAsync(DateTime startDT)
        {
            VariableModel[] resources;
            try
            {
                // A failed fetch drops this tick without plotting or reporting anything.
                resources = await MainViewModel.Instance.GetProcessResources(MonitorVM.Host, MonitorVM.Template);
            }
            catch (Exception)
            {
                return;
            }

            // Post queues the chart work on MainViewModel's context and returns, so ExecuteAsync
            // completes before the points are plotted.
            MainViewModel.Instance.Context.Post(x =>
            {
                // PERF: Each resource produces a single data point
                foreach (var resource in resources)
                {
                    // only chart numeric variables
                    if (!resource.IsNumericType)
                    {
                        continue;
                    }

                    var label = CIMWin32Process.GetLabel(resource.Key);

                    RealTimeChartViewModel chartVM = null;
                    if (!Contains(label))
                    {
                        var monitorVM = TabContent as IMonitorViewModel;
                        if (monitorVM != null)
                        {
                            GenericComplexCriteria triggerFilter = null;
                            GenericComplexCriteria criticalTriggerFilter = null;

                            // Thresholds are read only when the template's type model is a
                            // ServiceMonitorModel and the trigger is enabled.
                            var cimWin32TemplateModel = monitorVM.Template.TypeModel as ServiceMonitorModel;
                            if (cimWin32TemplateModel != null)
                            {
                                if (cimWin32TemplateModel.IsTriggerEnabled)
                                {
                                    triggerFilter = cimWin32TemplateModel.TriggerFilterModel.GetFirstProperty(resource.Key);
                                }

                                if (cimWin32TemplateModel.IsCriticalTriggerEnabled)
                                {
                                    criticalTriggerFilter = cimWin32TemplateModel.CriticalTriggerFilterModel.GetFirstProperty(resource.Key);
                                }
                            }

                            // Numbered by the current chart count, so charts take indices in
                            // creation order.
                            chartVM = new RealTimeChartViewModel(label, ItemVMs.Count, YIntegerFormatter, triggerFilter, criticalTriggerFilter);
                        }
                    }
                    //Plot it
                    try
                    {
                        if (chartVM != null)
                        {
                            // Axis limits are set from the update interval and start time before
                            // the chart joins the collection.
                            chartVM.SetAxisLimits(UpdateInterval, startDT);
                            Add(chartVM);
                        }

                        //There will be no value, if there were errors in the Add or 
                        //initialization of chart
                        Get(label)?.Add(UpdateInterval, new VariableDataPoint(startDT, resource));
                    }
                    catch (Exception ex)
                    {
                        // An error on one resource is shown, and the loop goes on with the next
                        // resource.
                        Commands.DisplayException.Invoke(ex);
                    }

                    // Reached only for numeric resources, so an empty or all-non-numeric result
                    // leaves the flag unchanged.
                    IsWaitingForResult = false;
                }
            }, null);
        }
    }
}
