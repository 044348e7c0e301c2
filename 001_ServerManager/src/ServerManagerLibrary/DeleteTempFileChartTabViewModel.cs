/*
 * Turns delete-temp-files results into up to two history charts: one for the number of files
 * deleted and one for their total size. Update clears the charts and creates each chart the first
 * time a result carries that value. It adds one point per result at the result's start time, then
 * replaces the chart list and redoes the layout. All points on the size chart share one unit,
 * picked from the largest size in the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPlatformShared;
using XPlatformShared.Formatting;

namespace ServerManagerLibrary
{
    public class DeleteTempFileChartTabViewModel : BaseHistoryChartsTabViewModel<DeleteTempFilesResultModel>
    {
        public DeleteTempFileChartTabViewModel(IMonitorViewModel vm)
            : base(vm)
        {
        }

        ~DeleteTempFileChartTabViewModel()
        {

        }

        /// <summary>
        /// Scans every result for the largest deleted size. Results of another type or with no size
        /// are skipped, and an empty set gives 0.
        /// </summary>
        private ulong GetMaxSize(SResultModel[] srms)
        {
            ulong max = 0;

            foreach (var srm in srms)
            {
                var r = srm.ResultModel as DeleteTempFilesResultModel;

                if (r != null)
                {
                    if (r.SizeOfFilesDeleted != null)
                    {
                        max = Math.Max(max, r.SizeOfFilesDeleted.Value);
                    }
                }
            }

            return max;
        }

        protected override void Update(SResultModel[] srms)
        {
            this.ItemVMs.Clear();

            Dictionary<string, ChartViewModel> dic = new Dictionary<string, ChartViewModel>();

            string fileKey = Resources.FILES_DELETED;
            string sizeKey = Resources.FILES_DELETED_SIZE;

            string sizeUnits = BinarySize.GetUnits(GetMaxSize(srms));

            // Panes are numbered in the order the charts are first needed. If the first result has
            // only a size, the size chart takes pane 0.
            int paneIndex = 0;

            foreach (var srm in srms)
            {
                var r = srm.ResultModel as DeleteTempFilesResultModel;

                if (r is DeleteTempFilesResultModel)
                {
                    if (r.NumberOfFilesDeleted != null)
                    {
                        if (!dic.ContainsKey(fileKey))
                        {
                            var c = new ChartViewModel(fileKey, paneIndex++, this.YIntegerFormatter, null, null);
                            c.YAxixTitle = fileKey;
                            dic.Add(c.Title, c);
                        }

                        dic[fileKey].Add(srm.StartTime, new VariableModel(fileKey, r.NumberOfFilesDeleted.Value));
                    }

                    if (r.SizeOfFilesDeleted != null)
                    {
                        if (!dic.ContainsKey(sizeKey))
                        {
                            var c = new ChartViewModel(sizeKey, paneIndex++, this.YSizeFormatter, null, null);
                            // The unit goes into the axis title because the values plotted below
                            // are converted into it.
                            c.YAxixTitle = sizeKey + " (" + sizeUnits + ")"; 
                            dic.Add(c.Title, c);
                        }

                        double v = BinarySize.ConvertToUnits(r.SizeOfFilesDeleted.Value, sizeUnits);

                        dic[sizeKey].Add(srm.StartTime, new VariableModel(sizeKey, v));
                    }
                }
            }

            this.ItemVMs.ReplaceRange(dic.Values);
            this.InitializeLayout();
        }
    }
}
