/*
 * Real-time tab that polls a host's SNMP value on a System.Timers.Timer and keeps a rolling list
 * of recent samples. Start copies PollInterval into the working interval, sets the axis range, and
 * creates the timer or retunes an existing one. Each tick starts PollLoadAsync without awaiting
 * it; the timer raises Elapsed on thread-pool threads, so seriesModels is locked while it is
 * changed. New values and axis limits are posted to MainViewModel's context. Close stops and
 * releases the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XPlatformShared.Common;
using System.Timers;

namespace ServerManagerLibrary
{
    public class SnmpGetMonitorRealTimeTabViewModel : TabItemViewModel
    {
        /// <summary>
        /// Window size in samples. The axis spans MAX_VALUES poll intervals back, and the list
        /// holds at most MAX_VALUES + 2 = 62 entries.
        /// </summary>
        public const int MAX_VALUES = 60;

        public IMonitorViewModel monitorVM;
        public int UpdateInterval { get; set; }
        public int PollInterval { get; set; } = 1;
        public double AxisMax
        {
            get
            {
                return _axisMax;
            }
            set
            {
                _axisMax = value;
                NotifyPropertyChanged("AxisMax");
            }
        }
        private double _axisMax;
        public double AxisMin
        {
            get
            {
                return _axisMin;
            }
            set
            {
                _axisMin = value;
                NotifyPropertyChanged("AxisMin");
            }
        }
        private double _axisMin;
        public double AxisStep { get; set; }
        public double AxisUnit { get; set; } = TimeSpan.TicksPerSecond; //1 second
        /// <summary>
        /// Working copy of PollInterval, taken in Start. Changing PollInterval has no effect until
        /// Start runs again.
        /// </summary>
        private int pollInterval = 1;

        /// <summary>
        /// Shared between timer threads and readers; lock on the list itself when touching it.
        /// </summary>
        public List<SnmpGetSeriesModel> seriesModels = new List<SnmpGetSeriesModel>();

        /// <summary>
        /// Invoked on MainViewModel's context with each new value.
        /// </summary>
        public Action<double> OnNewValueReceived;
        Timer timer;
        public SnmpGetMonitorRealTimeTabViewModel(IMonitorViewModel vm) : base(global::ServerManagerLibrary.Resources.REAL_TIME, (IBaseViewModel)vm)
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
        public void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The task is not awaited, so overlapping ticks can each poll at once.
            PollLoadAsync().FireAndForget();
        }
        async Task PollLoadAsync()
        {
            double? d = null;
            try
            {
                var res = await MainViewModel.Instance.GetSnmpValue(monitorVM.Host, monitorVM.Template);
                d = res.DoubleValue;
            }
            catch (Exception)
            {
                // A failed SNMP get drops that tick: nothing is added or posted, and d.Value below
                // is reached only after a successful read.
                return;
            }
            var now = DateTime.Now;
            lock (seriesModels)
            {
            seriesModels.Add(new SnmpGetSeriesModel
            {
                DateTime = now,
                Value = d.Value
            });
            // One removal per addition keeps the list at 62 entries once full.
            if (seriesModels.Count > MAX_VALUES + 2)
            {
                seriesModels.RemoveAt(0);
            }
            }
            // Posts to MainViewModel's context so the callback and the axis property notifications
            // run there instead of on the timer thread.
            MainViewModel.Instance.Context.Post(x =>
           {
               try
               {
                   if (OnNewValueReceived != null)
                   {
                       OnNewValueReceived(d.Value);
                   }
                   SetAxisLimits(now);
               }
               catch (Exception ex)
               {
                   Commands.DisplayException(ex);
               }
           }, null);
        }
        /// <summary>
        /// The axis runs from MAX_VALUES intervals before now to one interval after it; 10000000L
        /// is TimeSpan.TicksPerSecond. With pollInterval 1 it runs from now − 60 s to now + 1 s.
        /// With pollInterval 5 it runs from now − 300 s to now + 5 s.
        /// </summary>
        public void SetAxisLimits(DateTime now)
        {
            AxisMax = now.Ticks + (pollInterval * 10000000L);
            AxisMin = now.Ticks - (TimeSpan.FromSeconds(pollInterval * MAX_VALUES).Ticks);
        }
        /// <summary>
        /// Can be called again while running: an existing timer only gets a new Interval. Any
        /// exception here is caught and discarded.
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
                // The step is six poll intervals in ticks and the unit one interval. For example,
                // pollInterval 2 gives a step of 12 s and a unit of 2 s.
                AxisStep = TimeSpan.FromSeconds(pollInterval).Ticks * 6; //seems like a good default
                AxisUnit = (TimeSpan.TicksPerSecond * pollInterval); 
                NotifyPropertyChanged("AxisStep");
                NotifyPropertyChanged("AxisUnit");
            }
            catch (Exception)
            {

            }
        }

    }
    /// <summary>
    /// One polled sample: the local time of the read and its value as a double.
    /// </summary>
    public class SnmpGetSeriesModel
    {
        public DateTime DateTime { get; set; }
        public double Value { get; set; }
    }
}
