/*
 * Builds duration history charts from past results. Update keeps results with a positive duration
 * and valid data and groups them by result key, with keyless results grouped under the monitor's
 * name. It then makes one chart per group that plots duration against start time, replaces the
 * tab's items in one call and lays them out again. Groups is cleared on each call, so it holds
 * only the latest results.
 */
using System;
using System.Collections.Generic;
using ZalroTro;

namespace ServerManagerLibrary
{
    public class MonitorDurationChartTabViewModel : BaseHistoryChartsTabViewModel<ResultModel>
    {
        private IMonitorViewModel vm;

        public Dictionary<string, List<SResultModel>> Groups { get; private set; } = new Dictionary<string, List<SResultModel>>();

        public MonitorDurationChartTabViewModel(IMonitorViewModel vm) : base(Resources.MONITOR_DURATION_HISTORY_TAB_TITLE, vm)
        {
            this.vm = vm;

            this.DateRangeId = 18;
        }

        protected override void Update(SResultModel[] srms)
        {
            this.ItemVMs.Clear();
            this.Groups.Clear();

            // Keyless results are grouped under the monitor's display name.
            string name = vm.ToString();

            foreach (SResultModel srm in srms)
            {
                ResultModel rm = srm.ResultModel;

                // Results with zero or negative duration or invalid data get no chart point.
                if (rm.Duration.Ticks > 0 && rm.IsDataValid)
                {
                    BaseKeyResultModel bkrm = srm.ResultModel as BaseKeyResultModel;
                    if (bkrm != null)
                    {
                        if (this.Groups.ContainsKey(bkrm.Key))
                        {
                            this.Groups[bkrm.Key].Add(srm);
                        }
                        else
                        {
                            List<SResultModel> list = new List<SResultModel>();
                            list.Add(srm);
                            this.Groups.Add(bkrm.Key, list);
                        }
                    }
                    else
                    {
                        if (this.Groups.ContainsKey(name))
                        {
                            this.Groups[name].Add(srm);
                        }
                        else
                        {
                            List<SResultModel> list = new List<SResultModel>();
                            list.Add(srm);
                            this.Groups.Add(name, list);
                        }
                    }
                }
            }

            List<ChartViewModel> cvms = new List<ChartViewModel>();

            foreach (KeyValuePair<string, List<SResultModel>> pair in this.Groups)
            {
                string title = null;

                // An empty key uses the DURATION text alone as the title.
                if (String.IsNullOrEmpty(pair.Key))
                {
                    title = Resources.DURATION;
                }
                else
                {
                    // A key ending in ":" or "$" gets no added colon, so "C:" gives "C: " plus
                    // DURATION and "Disk" gives "Disk: " plus DURATION.
                    string oo = (pair.Key.EndsWith(":") || pair.Key.EndsWith("$")) ? String.Empty : ":";
                    title = pair.Key + oo + " " + Resources.DURATION;
                }

                ChartViewModel cvm = new ChartViewModel(title, 0, YTimeSpanFormatter)
                {
                    YAxixTitle = Resources.TIME_SPAN == null ? "" : Resources.TIME_SPAN,
                };

                foreach (SResultModel srm in pair.Value)
                {
                    ResultModel rm = srm.ResultModel;

                    // Any result without a model is skipped.
                    if (rm != null)
                    {
                        VariableModel value = new VariableModel(Resources.DURATION, rm.Duration);
                        cvm.Add(rm.StartTime, value);
                    }
                }

                cvms.Add(cvm);
            }
       
            // All charts replace the old items in one call before the layout is rebuilt.
            this.ItemVMs.ReplaceRange(cvms);
            InitializeLayout();
        }
    }
}
