using System;
using System.Diagnostics;
using System.Threading;
using ServerManager.Lib.Threading;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    public class DedicatedThreadSleepTests
    {
        // A monitor's dedicated loop (job 3) waits between runs with its interval and stop flag
        // passed by reference: a stop, or a shorter interval set while it waits, ends the wait.
        [Fact]
        public void Wait_EndsOnStopOrOnAShorterInterval()
        {
            long interval = TimeSpan.FromMinutes(10).Ticks;
            bool stop = false;
            Stopwatch sw = Stopwatch.StartNew();
            Thread t = new Thread(() => CBThread.Sleep(DateTime.Now.Ticks, ref interval, ref stop));
            t.Start();
            Thread.Sleep(200);
            stop = true;
            Assert.True(t.Join(3000));
            Assert.True(sw.Elapsed < TimeSpan.FromSeconds(3));

            stop = false;
            long start = DateTime.Now.Ticks;
            long next = 0;
            t = new Thread(() => next = CBThread.Sleep(start, ref interval, ref stop));
            t.Start();
            Thread.Sleep(200);
            interval = TimeSpan.FromMilliseconds(300).Ticks;
            Assert.True(t.Join(3000));
            Assert.True(next >= start + interval);
        }
    }
}
