/*
 * Turns file monitor results into one size history chart per result caption. Update clears the
 * charts and walks the results, creating a chart the first time a caption appears. When a result
 * has a size, it adds a point at the result's start time, converted into that chart's unit. Where
 * the template defines the item, the chart takes its unit from the threshold settings and draws
 * warning and critical lines for the thresholds that are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class FileMonitorHistoryTabViewModel : BaseHistoryChartsTabViewModel<FileMonitorItemResultModel>
    {
        public FileMonitorHistoryTabViewModel(IMonitorViewModel vm)
            : base(vm)
        {
            this.DateRangeId = 3;
        }

        ~FileMonitorHistoryTabViewModel()
        {

        }
        
        /// <summary>
        /// Finds the largest size among results of this type with the given key. Other keys, other
        /// types and missing sizes are ignored, and no match gives 0.
        /// </summary>
        ulong GetMaxValue(string key, SResultModel[] srms)
        {
            ulong max = 0;

            foreach (var srm in srms)
            {
                FileMonitorItemResultModel r = srm.ResultModel as FileMonitorItemResultModel;

                if (r != null && r.Key == key && r.Size.HasValue)
                {
                    max = Math.Max(max, r.Size.Value);
                }
            }

            return max;
        }

        protected override void Update(SResultModel[] srms)
        {
            this.ItemVMs.Clear();

            Dictionary<string, ChartViewModel> ht = new Dictionary<string, ChartViewModel>();
            Dictionary<string, string> units = new Dictionary<string, string>();
            int paneIndex = 0;

            foreach (var srm in srms)
            {
                var r = srm.ResultModel as FileMonitorItemResultModel;

                // Results flagged as having invalid data add neither a chart nor a point.
                if (r != null && r.IsDataValid)
                {
                    if (!ht.ContainsKey(r.Caption))
                    {
                        // The first unit comes from the largest size recorded for this key across
                        // the whole set, so every point on one chart shares a scale.
                        string unit = BinarySize.GetUnits(GetMaxValue(r.Key, srms));

                        if (unit == "TB")
                        {
                            // TB is lowered to GB, so very large files are plotted in gigabytes.
                            unit = "GB";
                        }

                        units.Add(r.Caption, unit);

                      
                        if (this.TabContent is IMonitorViewModel vm)
                        {
                            GenericComplexCriteria warningc = null;
                            GenericComplexCriteria criticalc = null;

                            if (vm.Template.TypeModel is FileMonitorModel _typeModel)
                            {
                                FileMonitorItemModel mim = _typeModel.GetItemModel(r.Key);

                                if (mim != null)
                                {
                                    // When the item is found, its threshold units replace the unit
                                    // taken from the data. The larger of the warning and critical
                                    // MaxUnits enum values wins, so the threshold lines and the
                                    // points share one scale.
                                    unit = DiskMonitorSizeModel.GetMaxUnitsString((SizeThresholdUnitTypes)Math.Max((int)mim.WarningSizeModel.MaxUnits, (int)mim.CriticalSizeModel.MaxUnits));
                                    units[r.Caption] = unit;

                                    if (mim.WarningSizeModel.MaxEnabled)
                                    {
                                        // The threshold is converted to bytes using its own unit
                                        // string and then into the chart unit. A threshold entered
                                        // in one unit therefore lines up with points plotted in
                                        // another.
                                        GenericPropertyModel sc = new GenericPropertyModel(r.Caption, DataTableDataTypes.DOUBLE)
                                        {
                                            Value = BinarySize.ConvertToUnits(BinarySize.ConvertToBytes((ulong)mim.WarningSizeModel.MaxThreshold, mim.WarningSizeModel.MaxUnitsString), unit)
                                        };

                                        // The criteria stay null when a threshold is disabled, so
                                        // the chart draws no line for it.
                                        warningc = new GenericComplexCriteria()
                                        {
                                            GenericPropertyModel = sc
                                        };
                                    }

                                    if (mim.CriticalSizeModel.MaxEnabled)
                                    {
                                        GenericPropertyModel sc = new GenericPropertyModel(r.Caption, DataTableDataTypes.DOUBLE)
                                        {
                                            Value = BinarySize.ConvertToUnits(BinarySize.ConvertToBytes((ulong)mim.CriticalSizeModel.MaxThreshold, mim.CriticalSizeModel.MaxUnitsString), unit)
                                        };

                                        criticalc = new GenericComplexCriteria()
                                        {
                                            GenericPropertyModel = sc
                                        };
                                    }
                                }
                            }

                            // Pane indexes follow the order in which captions first appear in the
                            // results.
                            var array = new ChartViewModel(r.Caption, paneIndex++, this.YSizeFormatter, warningc, criticalc);
                            array.YAxixTitle = Resources.FILE_SIZE + " (" + units[r.Caption] + ")";
                            ht.Add(r.Caption, array);
                        }
                    }

                    // This indexing assumes a chart exists for the caption; results without a
                    // Size add no point.
                    if (r.Size.HasValue)
                    {
                        var varModel = new VariableModel(r.Caption, BinarySize.ConvertToUnits(r.Size.Value, units[r.Caption]));
                        ht[r.Caption].Add(srm.StartTime, varModel);
                    }
                }
            }

            this.ItemVMs.ReplaceRange(ht.Values);
            this.InitializeLayout();
        }
    }
}
