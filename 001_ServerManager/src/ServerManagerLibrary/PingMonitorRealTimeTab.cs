/*
 * Drives a live ping chart. Start copies PollInterval, sets the time-axis window and starts or
 * retunes a repeating timer. On each tick the host is pinged through MainViewModel, and the result
 * is added to a capped, locked list of samples. The callback and the axis update are then posted
 * to MainViewModel's context. A failed ping is dropped without a sample. Close stops and disposes
 * the timer.
 */
using EvriVio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;

namespace ServerManagerLibrary
{
    public class PingMonitorRealTimeTabViewModel : TabItemViewModel
    {
        private double _axisMax;
        private double _axisMin;

        /// <summary>
        /// Number of poll intervals shown on the axis; it is also the basis for the sample cap and
        /// the axis step.
        /// </summary>
        public const int MAX_VALUES = 60;

        public IMonitorViewModel monitorVM;
        public Action<uint> OnNewValueReceived;

        private Timer timer;
        public int PollInterval { get; set; } = 1;
        public int UpdateInterval { get; set; }
        public double AxisStep { get; set; }
        public double AxisUnit { get; set; } = 1e7;

        /// <summary>
        /// A copy of PollInterval taken in Start, so a new PollInterval only takes effect at the
        /// next Start.
        /// </summary>
        int pollInterval = 1;

        public List<PingSeriesModel> seriesModels = new List<PingSeriesModel>();

        public PingMonitorRealTimeTabViewModel(IMonitorViewModel vm) : base(Resources.REAL_TIME, vm)
        {
            monitorVM = vm;
        }

        public override void Close()
        {
            base.Close();

            if (timer != null)
            {
                timer.Close();
                timer.Dispose();
                timer = null;
            }
        }

        #region Polling

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set. With AutoReset, ticks can overlap if a ping outlasts the interval.
        /// </summary>
        public void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            PollLoadAsync().FireAndForget();
        }

        private async Task PollLoadAsync()
        {
            uint result;

            try
            {
                result = await MainViewModel.Instance.Ping(monitorVM.Host, monitorVM.Template);
            }
            catch (Exception)
            {
                return;
            }

            DateTime now = DateTime.Now;

            // Locked because overlapping ticks can append at the same time. Once the count passes
            // MAX_VALUES + 2 (62), the oldest sample is removed, so the list holds at most 62
            // entries.
            lock (seriesModels)
            {
                seriesModels.Add(new PingSeriesModel { DateTime = now, Value = result });

                if (seriesModels.Count > MAX_VALUES + 2)
                {
                    seriesModels.RemoveAt(0);
                }
            }

            // The callback and the AxisMax/AxisMin change notifications run through
            // MainViewModel.Instance.Context rather than on the timer thread. Exceptions there are
            // shown through Commands.DisplayException.
            MainViewModel.Instance.Context.Post(x =>
            {
                try
                {
                    OnNewValueReceived?.Invoke(result);
                    SetAxisLimits(now);
                }
                catch (Exception ex)
                {
                    Commands.DisplayException.Invoke(ex);
                }
            },
            null);
        }
        #endregion

        #region ViewModels / Model Properties

        /// <summary>
        /// Axis values are in DateTime ticks. With pollInterval 1, the maximum is now plus
        /// 10,000,000 ticks (1 s) and the minimum is now minus 60 s, a 61-second window that slides
        /// with each sample.
        /// </summary>
        public void SetAxisLimits(DateTime now)
        {
            AxisMax = now.Ticks + pollInterval * TimeSpan.TicksPerSecond;
            AxisMin = now.Ticks - TimeSpan.FromSeconds(pollInterval * MAX_VALUES).Ticks;
        }

        public double AxisMax
        {
            get
            {
                return (_axisMax);
            }
            set
            {
                _axisMax = value;
                NotifyPropertyChanged("AxisMax");
            }
        }

        public double AxisMin
        {
            get
            {
                return (_axisMin);
            }
            set
            {
                _axisMin = value;
                NotifyPropertyChanged("AxisMin");
            }
        }

        #endregion

        #region Process Methods

        /// <summary>
        /// With PollInterval 2, the timer fires every 2000 ms. AxisStep is (60 / 10) × 2 s =
        /// 120,000,000 ticks, and AxisUnit is 20,000,000 ticks. Any exception here is caught and
        /// ignored.
        /// </summary>
        public void Start()
        {
            try
            {
                pollInterval = PollInterval;

                SetAxisLimits(DateTime.Now);

                if (timer == null)
                {
                    timer = new Timer(TimeSpan.FromSeconds(pollInterval).TotalMilliseconds);
                    timer.Elapsed += Timer_Elapsed;
                    timer.AutoReset = true;
                    timer.Enabled = true;
                }
                else
                {
                    timer.Interval = TimeSpan.FromSeconds(pollInterval).TotalMilliseconds;
                }

                AxisStep = (MAX_VALUES / 10) * TimeSpan.FromSeconds(pollInterval).Ticks;
                AxisUnit = TimeSpan.TicksPerSecond * pollInterval;

                NotifyPropertyChanged("AxisStep");
                NotifyPropertyChanged("AxisUnit");
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// One charted sample: when the ping completed and the value it returned.
    /// </summary>
    public class PingSeriesModel
    {
        public DateTime DateTime { get; set; }
        public uint Value { get; set; }
    }
}
