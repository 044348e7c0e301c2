/*
 * Polls one performance counter on the monitored host and plots it on a real-time chart. The
 * counter's category, instance and counter are read from the template's type model. After the
 * awaited query, either the error display or the plotting is posted to the main view model's
 * context, and both paths clear IsWaitingForResult there. The chart is created when no chart with
 * the key exists, with warning and critical criteria from enabled thresholds.
 */
using System;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
	public class PerformanceCounterMonitorRealTimeTabViewModel : BaseRealTimeChartCollectionViewModel
	{
		/// <summary>
		/// Public field holding the template's type model; the cast in the constructor throws if
		/// the template has another type model.
		/// </summary>
		public PerformanceCounterMonitorModel typeModel;

		public PerformanceCounterMonitorRealTimeTabViewModel(IMonitorViewModel vm) : base(vm)
		{
			typeModel = (PerformanceCounterMonitorModel)vm.Template.TypeModel;
		}

        protected override async Task ExecuteAsync(DateTime startDT)
        {
            float value;

			try
			{
				decimal result = await MainViewModel.Instance.GetPerformanceMonitorCounterValue(MonitorVM.Host, typeModel.Category, typeModel.Instance, typeModel.Counter);
				// The decimal result is narrowed to float here and widened to double when plotted,
				// so precision beyond float is lost.
				value = (float)result;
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

			// Category A, instance B and counter C give the key "A / B / C", the same form the
			// history chart uses as its topic.
			string key = typeModel.Category + " / " + typeModel.Instance + " / " + typeModel.Counter;

			MainViewModel.Instance.Context.Post((x) =>
			{
				RealTimeChartViewModel rtcvm = null;

				if (Contains(key) == false)
				{
					GenericComplexCriteria warningCriteria = null;
					GenericComplexCriteria criticalCriteria = null;

					if (typeModel.WarningThresholdModel.Enabled)
					{
						var gpm = new GenericPropertyModel(Resources.THRESHOLD_WARNING_TITLE, DataTableDataTypes.Float) { Value = (double)typeModel.WarningThresholdModel.Value };
						warningCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
					}

					if (typeModel.CriticalThresholdModel.Enabled)
					{
						var gpm = new GenericPropertyModel(Resources.THRESHOLD_CRITICAL_TITLE, DataTableDataTypes.Float) { Value = (double)typeModel.CriticalThresholdModel.Value };
						criticalCriteria = new GenericComplexCriteria() { GenericPropertyModel = gpm };
					}

					// ItemVMs.Count gives the new chart the next grid slot.
					rtcvm = new RealTimeChartViewModel(key, ItemVMs.Count, YIntegerFormatter, warningCriteria, criticalCriteria);
				}

				try
				{
					if(rtcvm != null)
					{
						rtcvm.SetAxisLimits(UpdateInterval, startDT);

						Add(rtcvm);
					}
					
					VariableModel vm = new VariableModel(key, (double)value);
					Get(key)?.Add(UpdateInterval, new VariableDataPoint(startDT, vm));
				}
				catch (Exception ex)
				{
					Commands.DisplayException.Invoke(ex);
				}

				// Cleared whether or not plotting threw, so the next sample is not blocked.
				IsWaitingForResult = false;
			}, null);
		}
	}
}
