/*
 * Rebuilds the CPU history charts from a batch of stored results. Each usable
 * CpuMonitorResultModel is grouped by its Caption into one ChartViewModel, and its Value is
 * plotted at the owning SResultModel's StartTime. A chart is created when the first sample of a
 * caption appears, numbered in order of first appearance, and carries warning and critical
 * threshold lines taken from the monitor's template. The finished set replaces ItemVMs in one step
 * before InitializeLayout arranges it.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class CpuMonitorHistoryTabViewModel : BaseHistoryChartsTabViewModel<CpuMonitorResultModel>
    {
        public CpuMonitorHistoryTabViewModel(IMonitorViewModel vm) : base(vm)
        { }

        /// <summary>
        /// ItemVMs is cleared first, so an empty batch leaves the tab with no charts.
        /// </summary>
        protected override void Update(SResultModel[] srms)
        {
            ItemVMs.Clear();
            var charts = new Dictionary<string, ChartViewModel>();
            // Counter that gives each new chart its index. With captions A, B, A the charts get 0
            // and 1, and the second A sample joins chart 0.
            var numberOfCharts = 0;

            foreach (var srm in srms)
            {
                var cpuResultModel = srm.ResultModel as CpuMonitorResultModel;
                // Results of another type, or flagged invalid, are skipped. A caption whose
                // samples are all invalid therefore gets no chart.
                if (cpuResultModel == null || cpuResultModel.IsDataValid == false)
                {
                    continue;
                }
                if (!charts.ContainsKey(cpuResultModel.Caption))
                {
                    if (TabContent is IMonitorViewModel vm)
                    {
                        GenericComplexCriteria warningCriteria = null;
                        GenericComplexCriteria criticalCriteria = null;
                        // Threshold lines are drawn only when the template type model is a
                        // CpuMonitorModel, and each line only when its threshold is enabled.
                        if (vm.Template.TypeModel is CpuMonitorModel model)
                        {
                            if (model.WarningThresholdModel.Enabled)
                            {
                                // The threshold value is bound to the caption and typed as a
                                // double, so the line belongs to this chart's series.
                                var gpm = new GenericPropertyModel(cpuResultModel.Caption,
                                    XPlatformShared.Data.DataTableDataTypes.DOUBLE, 
                                    model.WarningThresholdModel.Value);
                                warningCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
                            }
                            if (model.CritcalThresholdModel.Enabled)
                            {
                                var gpm = new GenericPropertyModel(cpuResultModel.Caption,
                                    XPlatformShared.Data.DataTableDataTypes.DOUBLE, 
                                    model.CritcalThresholdModel.Value);
                                criticalCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
                            }
                        }
                        // The index is taken before the increment, so the first chart is 0.
                        var cvm = new ChartViewModel(
                            cpuResultModel.Caption, 
                            numberOfCharts++, 
                            YSizeFormatter, 
                            warningCriteria, 
                            criticalCriteria) { YAxixTitle = Resources.PERCENT};
                        charts.Add(cpuResultModel.Caption, cvm);
                    }
                }

                // Each valid sample becomes one named point in its caption's chart, keyed by the
                // run's StartTime rather than by the result's own time.
                var vmm = new VariableModel(cpuResultModel.Caption, cpuResultModel.Value);
                charts[cpuResultModel.Caption].Add(srm.StartTime, vmm);
            }
            // The values come out in the dictionary's enumeration order.
            ItemVMs.ReplaceRange(charts.Values);
            InitializeLayout();
        }

    }
}
