/*
 * Rebuilds the history charts of a process monitor from stored results. Each numeric variable goes
 * to a chart named by its label. The template's warning and critical trigger filters supply the
 * chart's thresholds when those triggers are enabled.
 */
using System.Collections.Generic;
using ServerManagerLibrary;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class Win32ProcessMonitorChartTabViewModel : BaseHistoryChartsTabViewModel<Win32ProcessMonitorResultModel>
    {
        #region Constructor/Destructor

        public Win32ProcessMonitorChartTabViewModel(IMonitorViewModel vm)
            : base(vm)
        {

        }

        ~Win32ProcessMonitorChartTabViewModel()
        {
        }

        #endregion // Constructor/Destructor

        #region Base Overrides

        protected override void Update(SResultModel[] srms)
        {
            // Charts are rebuilt from scratch on each update.
            ItemVMs.Clear();

            var chartVMs = new Dictionary<string, ChartViewModel>();

            foreach (var item in srms)
            {
                // Results of other types are skipped.
                var srm = item.ResultModel as Win32ProcessMonitorResultModel;
                if (srm == null)
                {
                    continue;
                }

                // Restarts at zero for each result and rises only when a chart is created, so the
                // labels first seen in one result are numbered 0, 1, 2 in that order.
                int index = 0;
                foreach (var variable in srm.Values)
                {
                    // only chart numeric variables
                    if (!variable.Value.IsNumericType)
                    {
                        continue;
                    }

                    // Keys that share a label feed the same chart.
                    var label = CIMWin32Process.GetLabel(variable.Key);
                    if (!chartVMs.ContainsKey(label))
                    {
                        var monitorVM = TabContent as IMonitorViewModel;
                        if (monitorVM != null)
                        {
                            GenericComplexCriteria triggerFilter = null;
                            GenericComplexCriteria criticalTriggerFilter = null;

                            var cimWin32TemplateModel = monitorVM.Template.TypeModel as Win32ProcessMonitorModel;
                            if (cimWin32TemplateModel != null)
                            {
                                // A threshold is taken only for an enabled trigger; otherwise it
                                // stays null.
                                if (cimWin32TemplateModel.IsTriggerEnabled)
                                {
                                    triggerFilter = cimWin32TemplateModel.TriggerFilterModel.GetFirstProperty(variable.Key);
                                }

                                if (cimWin32TemplateModel.IsCriticalTriggerEnabled)
                                {
                                    criticalTriggerFilter = cimWin32TemplateModel.CriticalTriggerFilterModel.GetFirstProperty(variable.Key);
                                }
                            }

                            var chartVM = new ChartViewModel(label, index++, YIntegerFormatter, triggerFilter, criticalTriggerFilter);

                            chartVMs.Add(label, chartVM);
                        }
                    }

                    // Each value is plotted at its result's start time.
                    chartVMs[label].Add(item.StartTime, variable.Value);
                }
            }

            // All the charts replace the list in one call, and then the layout is set up for them.
            ItemVMs.ReplaceRange(chartVMs.Values);

            InitializeLayout();
        }

        #endregion // Base Overrides
    }
}
