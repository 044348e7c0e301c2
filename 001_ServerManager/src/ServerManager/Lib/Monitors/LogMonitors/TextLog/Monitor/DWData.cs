/*
 * Holds a mask configuration together with the FileSystemWatcher paired with it.
 */
using System.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor
{
	public class DWData
	{
		public Templates.LogMonitors.TextLog.Monitor.MaskCfg MaskCfg;
		public FileSystemWatcher Watcher;
	}
}
