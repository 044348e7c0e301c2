using System;
using System.ComponentModel;
using System.Threading;

namespace ServerManager.Lib.Threading
{
    /// <summary>
    /// Waits for fixed-rate loops, measured from the previous tick value so the rate stays steady,
    /// and named mutexes.
    /// </summary>
    public static class CBThread
    {
        private const int STEP_MS = 100;

        /// <summary>
        /// Sleeps until baseTicks + intervalTicks or until the worker is cancelled, in short steps.
        /// Returns the ticks the next wait is measured from. If the time is already past, the next
        /// interval is measured from now.
        /// </summary>
        public static long Sleep(long baseTicks, ref long intervalTicks, BackgroundWorker worker)
        {
            long next = baseTicks + intervalTicks;
            while (DateTime.Now.Ticks < next)
            {
                if (worker != null && worker.CancellationPending)
                {
                    break;
                }
                Thread.Sleep(StepMs(next));
                next = baseTicks + intervalTicks;
            }
            long now = DateTime.Now.Ticks;
            return next > now - intervalTicks ? next : now;
        }

        /// <summary>
        /// As above, ending early once signalClose is set.
        /// </summary>
        public static long Sleep(long baseTicks, long intervalTicks, ref bool signalClose)
        {
            long next = baseTicks + intervalTicks;
            while (!signalClose && DateTime.Now.Ticks < next)
            {
                Thread.Sleep(StepMs(next));
            }
            long now = DateTime.Now.Ticks;
            return next > now - intervalTicks ? next : now;
        }

        /// <summary>
        /// As above, with the interval read again at every step, so a change made while waiting
        /// (a monitor's next schedule) takes effect at once.
        /// </summary>
        public static long Sleep(long baseTicks, ref long intervalTicks, ref bool signalClose)
        {
            long next = baseTicks + intervalTicks;
            while (!signalClose && DateTime.Now.Ticks < next)
            {
                Thread.Sleep(StepMs(next));
                next = baseTicks + intervalTicks;
            }
            long now = DateTime.Now.Ticks;
            return next > now - intervalTicks ? next : now;
        }

        private static int StepMs(long untilTicks)
        {
            long ms = (untilTicks - DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond;
            return (int)Math.Max(1, Math.Min(STEP_MS, ms));
        }

        /// <summary>
        /// A mutex shared by every process of this machine under the name prefix + name.
        /// </summary>
        public static Mutex CreateMutex(string prefix, string name)
        {
            return new Mutex(false, prefix + name);
        }
    }
}
