using System;
using System.Diagnostics;
using System.Threading;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Opens a link, mail address or file with its registered program without holding up the UI.
	/// </summary>
	public static class ProcessExtentions
	{
		/// <summary>
		/// Starts fileName on a pool thread. As with the contact links' own ProcessStart, a
		/// failure to launch is dropped with no message.
		/// </summary>
		public static void StartAsych(string fileName)
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					using (Process.Start(fileName)) { }
				}
				catch (Exception)
				{
				}
			});
		}
	}
}
