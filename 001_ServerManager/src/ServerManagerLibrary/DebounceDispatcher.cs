/*
 * Delays or rate-limits one action at a time. Each call replaces the stored action and parameter
 * and stops any pending timer, so only the latest request survives. Debounce waits the full
 * interval from the last call. Throttle subtracts the time since the last run and runs at once
 * when the interval has already passed. A run from a zero interval executes on the caller's
 * thread. A timer-driven run is posted to MainViewModel's context. Exceptions from the action are
 * logged, not thrown.
 */
using System;
using System.Threading;
using System.Timers;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class DebounceDispatcher :IDisposable {
        private readonly DateTime timerStarted = DateTime.Now;
        /// <summary>
        /// Starts at construction, so a first Throttle counts from then; e.g. created 300 ms ago
        /// with interval 1000, it waits 700 ms.
        /// </summary>
        private DateTime lastInvoke = DateTime.Now;

        private System.Timers.Timer timer;
        private Action<object> action;
        private object param;

        public void Dispose() {
            action = null;

            if(timer != null) {
                timer.Dispose();
            }
        }
        /// <summary>
        /// An interval of 0 runs the action immediately and synchronously.
        /// </summary>
        public void Debounce(int interval, Action<object> action, object param = null) {
            timer?.Stop();
            timer = null;
            this.action = action;
            this.param = param;
            Invoke(interval);
        }
        public void Throttle(int interval, Action<object> action, object param = null) {
            timer?.Stop();
            timer = null;
            this.action = action;
            this.param = param;

            // Subtract the time already elapsed
            var span = DateTime.Now.Subtract(lastInvoke);
            var milliSeconds = (int)span.TotalMilliseconds;
            // With interval 1000 and 400 ms since the last run, the wait becomes 600 ms; after
            // 1500 ms it runs now.
            if(milliSeconds < interval) {
                interval -= milliSeconds;
            } else {
                // a zero interval will cause immediate invocation
                Invoke(0);
                return;
            }
            Invoke(interval);
        }
        /// <summary>
        /// lastInvoke is updated only when the action completes without throwing.
        /// </summary>
        private void Invoke(int interval) {
            if(interval == 0) {
                try {
                    action.Invoke(param);
                    lastInvoke = DateTime.Now;
                } catch(Exception ex) {
                    Logger.Instance.Log(ex);
                }
            } else {
                timer = new System.Timers.Timer(interval);
                timer.Elapsed += Timer_Elapsed;
                timer.Start();
            }
        }
        void Timer_Elapsed(object sender, ElapsedEventArgs e) {
            try {
                // Returns when no run is pending; clearing timer before posting means each timer
                // leads to at most one post.
                if(timer == null) {
                    return;
                }
                timer?.Stop();
                timer = null;
                MainViewModel.Instance.Context.Post(new SendOrPostCallback(x => {
                    try {
                        action.Invoke(param);
                        lastInvoke = DateTime.Now;
                    } catch(Exception ex) {
                        Logger.Instance.Log(ex);
                    }
                }), null);
            } catch(Exception ex) {
                Logger.Instance.Log(ex);
            }
        }
    }
}
