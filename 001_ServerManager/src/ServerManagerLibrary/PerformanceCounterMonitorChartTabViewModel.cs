/*
 * Rebuilds the performance counter history chart from a batch of stored results. Category,
 * instance and counter come from the template's type model rather than from each result. Because
 * of that, every result with a value feeds one chart titled with those three parts. Warning and
 * critical thresholds, when enabled, become float criteria on that chart. The item list is
 * replaced in one call and the layout is recalculated.
 */
using System;
using System.Collections.Generic;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class PerformanceCounterMonitorChartTabViewModel : BaseHistoryChartsTabViewModel<PerformanceCounterMonitorResultModel>
	{
		public PerformanceCounterMonitorChartTabViewModel(IMonitorViewModel vm) : base(vm)
		{
		}

		~PerformanceCounterMonitorChartTabViewModel()
		{
		}

        protected override void Update(SResultModel[] srms)
        {
			ItemVMs.Clear();

			// Direct casts: TabContent must be a monitor view model whose template type model is a
			// performance counter model, or an InvalidCastException is thrown.
			var pcmm = (PerformanceCounterMonitorModel)((IMonitorViewModel)TabContent).Template.TypeModel;
			var dictionary = new Dictionary<string, ChartViewModel>();

			foreach (var srm in srms)
            {
                var resultModel = srm.ResultModel as PerformanceCounterMonitorResultModel;

				if (resultModel != null)
                {
					int gridCount = 0;

					// Results with no Value are skipped.
					if (resultModel.Value != null)
                    {
                        // For category Processor, instance _Total and counter % Processor Time,
                        // the topic is "Processor / _Total / % Processor Time".
                        string topic = pcmm.Category + " / " + pcmm.Instance + " / " + pcmm.Counter;

                        if (dictionary.ContainsKey(topic) == false)
                        {
							GenericComplexCriteria warningCriteria = null;
							GenericComplexCriteria criticalCriteria = null;

							if (pcmm.WarningThresholdModel.Enabled)
							{
								// The criteria are named with the warning and critical title
								// resources rather than the topic.
								var gpm = new GenericPropertyModel(Resources.THRESHOLD_WARNING_TITLE, DataTableDataTypes.Float) { Value = (double)pcmm.WarningThresholdModel.Value };
								warningCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
							}

							if (pcmm.CriticalThresholdModel.Enabled)
							{
								var gpm = new GenericPropertyModel(Resources.THRESHOLD_CRITICAL_TITLE, DataTableDataTypes.Float) { Value = (double)pcmm.CriticalThresholdModel.Value };
								criticalCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
							}

							ChartViewModel cvm = new ChartViewModel(topic, gridCount++, new Func<double, string>(YIntegerFormatter), warningCriteria, criticalCriteria);

                            dictionary.Add(topic, cvm);
                        }

						VariableModel vm = new VariableModel(topic, (double)resultModel.Value.Value);
                        // Each sample is keyed by the stored result's start time.
                        dictionary[topic].Add(srm.StartTime, vm);
                    }
                }
            }

            ItemVMs.ReplaceRange(dictionary.Values);

			InitializeLayout();
		}
	}
}
