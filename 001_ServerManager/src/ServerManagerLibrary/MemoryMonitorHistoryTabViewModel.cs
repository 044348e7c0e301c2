/*
 * Rebuilds the memory history charts from a batch of stored results, with one chart per memory
 * caption. A result is skipped if its model is not a memory result or its data is invalid. The
 * first valid result for a caption creates the chart, adding warning and critical criteria from
 * the template when those thresholds are enabled. Every valid result then adds its percent-used
 * value at its start time. The item list is replaced in one call and the layout is recomputed.
 */
using System.Collections.Generic;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class MemoryMonitorHistoryTabViewModel : BaseHistoryChartsTabViewModel<MemoryMonitorResultModel>
    {
        public MemoryMonitorHistoryTabViewModel(IMonitorViewModel vm) : base(vm)
        {
        }

        protected override void Update(SResultModel[] srms)
        {
            // Clears first so charts from an earlier batch do not remain.
            ItemVMs.Clear();
            var dictionary = new Dictionary<string, ChartViewModel>();

            // Increments only when a chart is created, so each caption takes the next grid slot in
            // first-seen order: captions A, B, A give A slot 0 and B slot 1.
            int gridCount = 0;

            foreach (var srm in srms)
            {
                var resultModel = srm.ResultModel as MemoryMonitorResultModel;

                if (resultModel != null && resultModel.IsDataValid)
                {
                    if (dictionary.ContainsKey(resultModel.Caption) == false)
                    {
                        IMonitorViewModel ivm = TabContent as IMonitorViewModel;

                        if (ivm != null)
                        {
                            GenericComplexCriteria warningCriteria = null;
                            GenericComplexCriteria criticalCriteria = null;
                            MemoryMonitorModel templateType = ivm.Template.TypeModel as MemoryMonitorModel;

                            if (templateType != null)
                            {
                                // Each enabled threshold becomes a float property criteria named
                                // after the caption; a disabled threshold leaves its criteria
                                // null.
                                if (templateType.WarningThresholdModel.Enabled)
                                {
                                    var gpm = new GenericPropertyModel(resultModel.Caption, DataTableDataTypes.Float, templateType.WarningThresholdModel.Value);
                                    warningCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
                                }

                                if (templateType.CritcalThresholdModel.Enabled)
                                {
                                    var gpm = new GenericPropertyModel(resultModel.Caption, DataTableDataTypes.Float, templateType.CritcalThresholdModel.Value);
                                    criticalCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
                                }
                            }

                            var chartVM = new ChartViewModel(resultModel.Caption, gridCount++, new System.Func<double, string>(YSizeFormatter), warningCriteria, criticalCriteria) { YAxixTitle = Resources.PERCENT };

                            dictionary.Add(resultModel.Caption, chartVM);
                        }
                    }

                    // Plots PercentUsed, which matches the percent Y axis title.
                    var varModel = new VariableModel(resultModel.Caption, resultModel.PercentUsed);

                    dictionary[resultModel.Caption].Add(srm.StartTime, varModel);
                }
            }

            // ReplaceRange swaps in all the built charts in one call, before the layout is
            // recalculated.
            ItemVMs.ReplaceRange(dictionary.Values);

            InitializeLayout();
        }
    }
}
