/*
 * Runs a pooled worker thread that serves one assigned session at a time, receiving on it once and
 * then handing itself back to the InQueue. Whoever sets Session wakes the thread, and Run then
 * claims the session through its IsAvailable flag, calls Recv, releases the flag and returns
 * itself to the pool. The handler's own monitor guards the session field, and each session's
 * monitor guards its IsAvailable flag. A session that still has queued packets after Recv is added
 * back to the InQueue for another handler.
 */
using System;
using System.Threading;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Threading;

namespace ServerManager.Service.Ipc
{
    public class Handler : WorkerThread
    {
        /// <summary>
        /// The currently assigned session, or null while idle; Run reads and clears it under this
        /// handler's monitor.
        /// </summary>
        private Session session;
        private InQueue inQueue;

        public Handler(InQueue inQueue)
        {
            this.inQueue = inQueue;
        }

        public Session Session
        {
            set
            {
                // Run holds this monitor for its whole loop and releases it only inside
                // Monitor.Wait, so this setter blocks until Run is waiting; PulseAll then ends the
                // one-second wait early.
                lock (this)
                {
                    session = value;
                    Monitor.PulseAll(this);
                }
            }
        }

        /// <summary>
        /// Wakes Run from its wait, so that stopping the pool does not wait a second for each handler.
        /// </summary>
        public override void SignalClose()
        {
            base.SignalClose();
            lock (this)
            {
                Monitor.PulseAll(this);
            }
        }

        protected override void Run()
        {
            try
            {
                lock (this)
                {
                    while (!signalClose)
                    {
                        try
                        {
                            if (session == null)
                            {
                                try
                                {
                                    // Timed so the loop rechecks signalClose at least once a
                                    // second even without a pulse.
                                    Monitor.Wait(this, 1000);
                                }
                                catch (ThreadInterruptedException) { }
                            }

                            if (session == null)
                            {
                                continue;
                            }

                            bool isAvailable = false;

                            // Checking and clearing IsAvailable under the session's monitor lets
                            // only one thread claim the session for Recv.
                            lock (session)
                            {
                                if (!session.IsAvailable)
                                {
                                    try
                                    {
                                        Monitor.Wait(session, 5);
                                    }
                                    catch (ThreadInterruptedException) { }
                                }

                                if (session.IsAvailable)
                                {
                                    // A session marked for shutdown is destroyed rather than
                                    // received, and the handler returns to the pool.
                                    if (session.PendingShutdown)
                                    {
                                        session.Destroy();
                                        session = null;
                                    }
                                    else
                                    {
                                        session.IsAvailable = false;
                                        isAvailable = true;
                                    }
                                }
                            }

                            if (session == null)
                            {
                                inQueue.ReturnHandler(this);
                                continue;
                            }

                            // If the session stayed busy after the 5 ms wait, the handler keeps it
                            // and retries on the next pass without the one-second wait.
                            if (isAvailable)
                            {
                                try
                                {
                                    session.Recv();
                                }
                                finally
                                {
                                    // Runs even if Recv throws, so the session is always made
                                    // available again; with packets still queued it is requeued
                                    // and IsProcessing is left set.
                                    lock (session)
                                    {
                                        session.IsAvailable = true;

                                        if (session.QueuedPacketCount > 0)
                                        {
                                            inQueue.Add(session);
                                        }
                                        else
                                        {
                                            session.IsProcessing = false;
                                        }
                                    }
                                }

                                // Each assignment gets one Recv, after which the handler rejoins
                                // the pool.
                                session = null;
                                inQueue.ReturnHandler(this);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure drops the session and returns the handler, so the loop
                            // keeps serving.
                            Logger.Log(Priority.Error, string.Format("IPC Handler: {0}", ex.Message));
                            session = null;
                            inQueue.ReturnHandler(this);
                        }
                    }
                }

                // Reached only once signalClose ends the loop.
                isRunning = false;
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }
    }
}
