/*
 * Builds history charts for directory-size results. Update groups the valid results by caption
 * into one chart each, chooses a display unit per chart, adds warning and critical threshold lines
 * from the template's size settings, and plots each directory size at its start time. The unit
 * comes from the largest size recorded for the result's key, with TB shown as GB, unless the
 * template has an item model for that key, in which case the larger of its two threshold units is
 * used instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPlatformShared.Data;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary {
	public class DirectorySizeMonitorHistoryTabViewModel : BaseHistoryChartsTabViewModel<DirectorySizeMonitorItemResultModel> {
		public DirectorySizeMonitorHistoryTabViewModel(IMonitorViewModel vm) : base(vm) {
			this.DateRangeId = 3;
		}

		~DirectorySizeMonitorHistoryTabViewModel() {
		}

		/// <summary>
		/// Scans all results, valid or not, for the given key. Example: sizes 5 and 9 for the key
		/// give 9; no matching result gives 0.
		/// </summary>
		private ulong GetMaxValue(string key, SResultModel[] srms) {
			ulong maxValue = 0;
			foreach (SResultModel srm in srms) {
				DirectorySizeMonitorItemResultModel rModel = srm.ResultModel as DirectorySizeMonitorItemResultModel;
				if (rModel != null && rModel.Key == key) {
					maxValue = Math.Max(maxValue, rModel.DirectorySize);
				}
			}
			return maxValue;
		}

		protected override void Update(SResultModel[] srms) {
			// Charts are rebuilt from scratch on each update, not merged.
			this.ItemVMs.Clear();
			Dictionary<string, ChartViewModel> charts = new Dictionary<string, ChartViewModel>();
			Dictionary<string, string> unitSizes = new Dictionary<string, string>();
			// Gives each new chart its display position in the order captions first appear.
			int index = 0;
			foreach (SResultModel srm in srms) {
				DirectorySizeMonitorItemResultModel rModel = srm.ResultModel as DirectorySizeMonitorItemResultModel;
				if (rModel != null && rModel.IsDataValid) {
					// Charts are grouped by caption, while the maximum size is looked up by key.
					if (!charts.ContainsKey(rModel.Caption)) {
						string units = BinarySize.GetUnits(this.GetMaxValue(rModel.Key, srms));
						// TB is capped so the axis shows values in GB.
						if (units == "TB") {
							units = "GB";
						}
						unitSizes.Add(rModel.Caption, units);
						IMonitorViewModel vm = this.TabContent as IMonitorViewModel;
						if (vm != null) {
							GenericComplexCriteria warningCriteria = null;
							GenericComplexCriteria criticalCriteria = null;
							DirectorySizeMonitorModel model = vm.Template.TypeModel as DirectorySizeMonitorModel;
							if (model != null) {
								DirectorySizeMonitorItemModel itemModel = model.GetItemModel(rModel.Key);
								if (itemModel != null) {
									// The larger SizeThresholdUnitTypes value of the warning and
									// critical MaxUnits replaces the unit derived from the data.
									units = DiskMonitorSizeModel.GetMaxUnitsString(((SizeThresholdUnitTypes)Math.Max((int)itemModel.WarningSizeModel.MaxUnits, (int)itemModel.CriticalSizeModel.MaxUnits)));
									unitSizes[rModel.Caption] = units;
									// Each threshold goes to bytes from its own units and then to
									// the chart's unit, so the line matches the plotted values.
									if (itemModel.WarningSizeModel.MaxEnabled) {
										GenericPropertyModel warningPropertyModel = new GenericPropertyModel(rModel.Caption, DataTableDataTypes.Number) {
											Value = BinarySize.ConvertToUnits(BinarySize.ConvertToBytes(itemModel.WarningSizeModel.MaxThreshold, itemModel.WarningSizeModel.MaxUnitsString), units)
										};
										warningCriteria = new GenericComplexCriteria() {
											GenericPropertyModel = warningPropertyModel
										};
									}
									if (itemModel.CriticalSizeModel.MaxEnabled) {
										GenericPropertyModel criticalPropertyModel = new GenericPropertyModel(rModel.Caption, DataTableDataTypes.Number) {
											Value = BinarySize.ConvertToUnits(BinarySize.ConvertToBytes(itemModel.CriticalSizeModel.MaxThreshold, itemModel.CriticalSizeModel.MaxUnitsString), units)
										};
										criticalCriteria = new GenericComplexCriteria() {
											GenericPropertyModel = criticalPropertyModel
										};
									}
								}
							}
							// A criteria stays null when its threshold is disabled or no item
							// model matches the key, so no line is drawn for it.
							ChartViewModel chartVM = new ChartViewModel(rModel.Caption, index++, this.YSizeFormatter, warningCriteria, criticalCriteria) {
								YAxixTitle = Resources.DIRECTORY_SIZE + " (" + unitSizes[rModel.Caption] + ")"
							};
							charts.Add(rModel.Caption, chartVM);
						}
					}
					// Every point uses its chart's unit, fixed when the chart was first created.
					VariableModel vm2 = new VariableModel(rModel.Caption, BinarySize.ConvertToUnits(rModel.DirectorySize, unitSizes[rModel.Caption]));
					charts[rModel.Caption].Add(srm.StartTime, vm2);
				}
			}
			// Charts are published in a single replace once all points are added.
			this.ItemVMs.ReplaceRange(charts.Values);
			this.InitializeLayout();
		}
	}
}
