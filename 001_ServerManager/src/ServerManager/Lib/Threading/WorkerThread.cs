using System;
using System.Threading;

namespace ServerManager.Lib.Threading
{
    /// <summary>
    /// A background thread that runs Run until signalClose is set. Start begins it (once while it
    /// runs), SignalClose asks it to end, Stop asks and waits for it. Run sets isRunning back to false
    /// when it leaves.
    /// </summary>
    public abstract class WorkerThread
    {
        protected Thread thread;
        protected bool signalClose;
        protected bool isRunning;

        public bool IsRunning
        {
            get { return isRunning; }
        }

        public virtual void Start()
        {
            lock (this)
            {
                if (isRunning)
                {
                    return;
                }
                signalClose = false;
                isRunning = true;
                thread = new Thread(ThreadStart);
                thread.IsBackground = true;
                thread.Name = GetType().Name;
                thread.Start();
            }
        }

        private void ThreadStart()
        {
            try
            {
                Run();
            }
            finally
            {
                isRunning = false;
            }
        }

        public virtual void SignalClose()
        {
            signalClose = true;
        }

        /// <summary>
        /// Signals the thread and waits for it to end; a thread blocked in a wait is interrupted.
        /// A thread that still does not end (blocked in a socket call) is left to finish on its own;
        /// it is a background thread. Called from the thread itself it only signals.
        /// </summary>
        public virtual void Stop()
        {
            SignalClose();
            Thread t = thread;
            if (t == null || t == Thread.CurrentThread)
            {
                return;
            }
            if (!t.Join(1000))
            {
                t.Interrupt();
                t.Join(5000);
            }
        }

        protected abstract void Run();
    }
}
