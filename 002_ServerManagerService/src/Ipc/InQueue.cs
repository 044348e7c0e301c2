/*
 * Dispatches queued sessions to a pool of Handler threads and grows or shrinks that pool with
 * demand. Add queues a session and wakes Run. Run takes sessions in arrival order and hands each
 * to the oldest idle handler, which comes back through ReturnHandler when done. The pool starts at
 * two handlers, adds one whenever none is idle (up to the cap), and removes idle ones after a long
 * stretch of spare capacity. This object's monitor guards all the lists and counters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Threading;

namespace ServerManager.Service.Ipc
{
    public class InQueue : WorkerThread
    {
        /// <summary>
        /// The percentage of idle handlers above which the pool counts as oversized.
        /// </summary>
        private const int MAX_PERCENT_FREE = 20;
        /// <summary>
        /// Milliseconds that NextAvailableThread waits in each Monitor.Wait for a handler to come
        /// back.
        /// </summary>
        private const int MAX_WAIT_TIME = 10 * 1000;
        private const int MAX_THREADS = 100;
        private const int MIN_THREADS = 2;
        /// <summary>
        /// DateTime ticks are 100 ns each, so 6,000,000,000 ticks is 600 seconds.
        /// </summary>
        private const long DESTROY_DELAY = 6000000000;  // 10 minutes

        private List<Session> sessions = new List<Session>();
        private List<Handler> threads = new List<Handler>();
        private List<Handler> availableThreads = new List<Handler>();
        /// <summary>
        /// Count of idle handlers; every change to it, made under the lock, is paired with the same
        /// change to availableThreads.
        /// </summary>
        private int available;
        private int max;
        private int min;
        /// <summary>
        /// Static, so it is shared by every InQueue in the process and read through ThreadCount.
        /// </summary>
        private static int threadCount;

        public InQueue(int max)
        {
            // Requests above 100 are capped; for example, 250 gives a ceiling of 100.
            if (max > MAX_THREADS)
                this.max = MAX_THREADS;

            else
                this.max = max;

            this.min = MIN_THREADS;
            // Starts two handlers before Run begins, so sessions can be served at once.
            CreateMinimumThreads();
        }

        public static int ThreadCount
        {
            get
            {
                return threadCount;
            }
        }

        public void Add(Session session)
        {
            lock(this)
            {
                sessions.Add(session);
                // Wakes Run from its short wait so the session is dispatched promptly.
                Monitor.PulseAll(this);
            }
        }

        public void ReturnHandler(Handler handler)
        {
            lock (this)
            {
                // Handlers are appended here and taken from the front by NextAvailableThread, so
                // idle handlers are reused in turn.
                availableThreads.Add(handler);
                available++;
                Monitor.PulseAll(this);
            }
        }

        public override void Stop()
        {
            Status(Priority.Info, "Stopping...");

            lock (this)
            {
                Monitor.PulseAll(this);
            }

            base.Stop();
            Status(Priority.Info, "Stopped");
        }

        protected override void Run()
        {
            try
            {
                // The time the pool was first seen with surplus idle handlers; zero means no
                // surplus is being timed.
                long firstFreeStamp = 0;

                while (!signalClose)
                {
                    try
                    {
                        Session session = null;

                        lock (this)
                        {
                            if (sessions.Count == 0)
                            {
                                try
                                {
                                    // A 5 ms wait keeps the loop cycling, so the shrink check
                                    // below also runs when nothing is queued.
                                    Monitor.Wait(this, 5);
                                }
                                catch (ThreadInterruptedException) { }
                            }

                            if (sessions.Count > 0)
                            {
                                session = sessions[0];
                                sessions.RemoveAt(0);
                            }
                        }

                        if (session != null)
                        {
                            try
                            {
                                // Blocks until a handler is idle; if this throws, the session is
                                // put back at the front so it keeps its place.
                                NextAvailableThread.Session = session;
                            }
                            catch (Exception ex)
                            {
                                Status(Priority.Warning, ex.Message);
                                lock (this)
                                {
                                    sessions.Insert(0, session);
                                }
                            }

                            // When no handler is left idle after dispatch and there is room under
                            // max, one more is started; the surplus timer is reset and the shrink
                            // check is skipped for this pass.
                            if (available == 0 && threadCount < max)
                            {
                                AddThread();
                                firstFreeStamp = 0;
                                continue;
                            }
                        }

                        // Shrinking is considered only when more than the minimum of two handlers
                        // are idle.
                        if (available > min)
                        {
                            if (PercentAvailable > MAX_PERCENT_FREE)
                            {
                                long timeStamp = DateTime.Now.Ticks;

                                if (firstFreeStamp == 0)
                                {
                                    firstFreeStamp = timeStamp;
                                }
                                else if (timeStamp - firstFreeStamp >= DESTROY_DELAY) // 10 minutes
                                {
                                    // firstFreeStamp is not reset after a removal. Once ten
                                    // minutes of surplus have passed, each later pass removes
                                    // another idle handler, until the idle share falls to 20
                                    // percent or the idle count falls to two.
                                    RemoveThread();
                                }
                            }
                            else
                            {
                                firstFreeStamp = 0;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, ex.Message);
                    }
                }

                // Stops every handler once the loop ends.
                DestroyThreadPool();

                isRunning = false;
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        private void AddThread()
        {
            Handler handler = new Handler(this);
            handler.Start();

            lock (this)
            {
                threads.Add(handler);
                threadCount++;
                availableThreads.Add(handler);
                available++;
            }
        }

        private void CreateMinimumThreads()
        {
            for (int loop = 0; loop < min; loop++)
            {
                AddThread();
            }
        }

        private void DestroyThreadPool()
        {
            for (int loop = 0; loop < threads.Count; loop++)
            {
                threads[loop].Stop();
            }
        }

        private Handler NextAvailableThread
        {
            get
            {
                lock (this)
                {
                    long startNanoTime = DateTime.Now.Ticks;

                    while (!signalClose && available == 0)
                    {
                        try
                        {
                            Monitor.Wait(this, MAX_WAIT_TIME);
                        }
                        catch (ThreadInterruptedException) { }

                        if (available == 0)
                        {
                            // Each wait lasts up to ten seconds. If none is idle afterwards and
                            // more than 10000 ticks (1 ms) have passed since entry, the exception
                            // reports the pool as full, so one failed wait ends the call.
                            if (startNanoTime + new TimeSpan(10000).Ticks < DateTime.Now.Ticks)
                            {
                                throw new Exception(string.Format("The packet handler thread pool is fully allocated. Total: {0}  Available: {1}", threadCount, available));
                            }
                        }
                    }

                    // Takes the oldest idle handler from the front of the list.
                    Handler handler = availableThreads[0];
                    availableThreads.RemoveAt(0);
                    available--;
                    return handler;
                }
            }
        }

        private int PercentAvailable
        {
            get
            {
                // Multiplying by MAX_THREADS, which is 100, gives a whole-number percent: 5 idle
                // of 20 gives 5*100/20 = 25, above the 20 limit. Run calls this only when more
                // than two handlers are idle, so threadCount is nonzero.
                return available * MAX_THREADS / threadCount;
            }
        }

        private void RemoveThread()
        {
            lock (this)
            {
                // Removes only an idle handler and never takes the pool below the minimum of two
                // threads.
                if (available > 0 && threadCount > min)
                {
                    Handler handler = availableThreads[0];
                    availableThreads.RemoveAt(0);
                    available--;
                    handler.Stop();
                    threads.Remove(handler);
                    threadCount--;
                }
            }
        }

        private void Status(Priority pri, string msg)
        {
            Logger.Log(pri, string.Format("IPC In Queue: {0}", msg));
        }
    }
}
