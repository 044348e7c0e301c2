using System;
using System.Threading.Tasks;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Threading
{
	public static class TaskUtilities
	{
		/// <summary>
		/// Lets a task run on without awaiting it. A fault is logged instead of being lost.
		/// </summary>
		public static void FireAndForget(Task task)
		{
			task.ContinueWith(t => Logger.LogUnhandledException(t.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
