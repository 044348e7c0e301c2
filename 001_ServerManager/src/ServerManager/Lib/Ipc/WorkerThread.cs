using System.Threading;

namespace ServerManager.Lib.Threading
{
	/// <summary>
	/// A class that runs its Run method on its own background thread. Run loops until
	/// signalClose is set and clears isRunning when it returns.
	/// </summary>
	public abstract class WorkerThread
	{
		protected bool signalClose;
		protected bool isRunning;

		Thread thread;

		public bool IsRunning
		{
			get { return isRunning; }
		}

		/// <summary>
		/// The thread's work. It must watch signalClose and set isRunning to false when done.
		/// </summary>
		protected abstract void Run();

		public virtual void Start()
		{
			signalClose = false;
			isRunning = true;
			thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Name = GetType().Name;
			thread.Start();
		}

		/// <summary>
		/// Asks the thread to finish; returns at once.
		/// </summary>
		public virtual void SignalClose()
		{
			signalClose = true;
		}

		/// <summary>
		/// Asks the thread to finish and waits until it has.
		/// </summary>
		public virtual void Stop()
		{
			SignalClose();

			Thread t = thread;
			if (t != null && t != Thread.CurrentThread && t.IsAlive)
			{
				t.Join();
			}

			isRunning = false;
		}
	}
}
