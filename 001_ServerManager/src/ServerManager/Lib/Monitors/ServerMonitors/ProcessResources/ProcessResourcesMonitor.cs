using System;
using System.IO;
using System.Management;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.ProcessResources;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Wmi;
using ServerManager.Lib.Wmi.Win32Process;

namespace ServerManager.Lib.Monitors.ServerMonitors.ProcessResources
{
	/// <summary>
	/// This host monitor samples the resource usage of a process.
	/// </summary>
	public class ProcessResourcesMonitor : BaseServerMonitor
	{
		/// <summary>
		/// Constructs a ProcessResources monitor.
		/// </summary>
		/// <param name="hostCfg">Host configuration.</param>
		/// <param name="templateCfg">Template configuration.</param>
		/// <param name="startDateTime">Monitor activation date/time.</param>
		/// <param name="observer">Listens for the monitor's completion.</param>
		public ProcessResourcesMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base(hostCfg, templateCfg, startDateTime, observer)
		{
		}

		/// <summary>
		/// Gets whether this monitor requires a management scope instance.
		/// </summary>
		public override bool RequiresManagementScope
		{
			get { return true; }
		}

		/// <summary>
		/// Called on a background thread to execute the monitor.
		/// </summary>
		/// <returns>The result of the monitor.</returns>
		protected override MonitorResult Execute()
		{
			ProcessResourcesResult result = new ProcessResourcesResult();
			ProcessResourcesTemplateCfg templateCfg = (ProcessResourcesTemplateCfg)this.templateCfg.BaseCfg;

			try
			{
				Wmi.Win32Process.Process process;
				ProcessItem item;

				// A new connection will always be created if using perfmon.exe. 
				// perfmon.exe doesn't listen for connectivity changes.
				if (ConnectToManagementScope())
				{
					process = ProcessHelper.GetProcess(managementScope, templateCfg.FileName, true);
				}
				else
				{
					// There is a potential for an error if using the built-in remote connection 
					// mechanism which doesn't listen for connectivity changes.
					try
					{
						process = ProcessHelper.GetProcess(managementScope, templateCfg.FileName, true);
					}
					catch (Exception e)
					{
						// A failed lookup reconnects and retries once. A second failure escapes
						// Execute, because only MonitorException is caught below.
						managementScope = WmiHelper.Reconnect(hostCfg, managementScope, e);
						process = ProcessHelper.GetProcess(managementScope, templateCfg.FileName, true);
					}
				}

				// Handle reports 0xFFFFFFFF when PercentProcessorTime is first retrieved.
				item = ProcessHelper.GetProcessItem(managementScope, process, true);

				// Store the results.
				result.CpuLoad = (byte)item.PercentProcessorTime;
				result.Memory = process.WorkingSetSize;
				result.ThreadCount = process.ThreadCount;
				result.HandleCount = process.HandleCount;

				// The checks run in order, and the first limit passed throws, so later limits are
				// not tested. CPU and memory must exceed their maximum, while thread and handle
				// counts trip on reaching it.
				if (templateCfg.MonitorCpuLoad &&
					result.CpuLoad > templateCfg.MaxCpuLoad)
				{
					throw new MonitorException(string.Format("CPU load is {0}%.", result.CpuLoad));
				}

				if (templateCfg.MonitorMemory)
				{
					if (templateCfg.MaxMemoryUnits == SizeThresholdUnits.Percent)
					{
						// The working set is divided by 1024 before it is set against the system
						// memory total.
						int memoryLoad = LoadPercentage(result.Memory / 1024);
						if ((ulong)memoryLoad > templateCfg.MaxMemory)
						{
							throw new MonitorException(string.Format("Memory load is {0}%", memoryLoad));
						}
					}
					else
					{
						ulong memoryThreshold = BinarySize.ConvertToBytes(templateCfg.MaxMemory, templateCfg.MaxMemoryUnits.ToString());

						if (result.Memory > memoryThreshold)
						{
							throw new MonitorException(string.Format("Memory size is {0}", BinarySize.Format(result.Memory)));
						}
					}
				}

				if (templateCfg.MonitorThreadCount &&
					result.ThreadCount >= templateCfg.MaxThreadCount)
				{
					throw new MonitorException(string.Format("Thread count is {0}.", result.ThreadCount));
				}

				if (templateCfg.MonitorHandleCount &&
					result.HandleCount >= templateCfg.MaxHandleCount)
				{
					throw new MonitorException(string.Format("Handle count is {0}.", result.HandleCount));
				}
			}
			catch (MonitorException e)
			{
				// Get the file name.
				FileInfo info = new FileInfo(templateCfg.FileName);
				// Any exceeded limit becomes a Critical result with an alert. Otherwise the result
				// is returned with its default state.
				string message = string.Format("The '{0}' process has exceeded the maximum allocated resource load. {1}", info.Name, e.Message);
				result.Exception = new MonitorException(message);
				result.MonitorState = MonitorStates.Critical;
				Status(Logging.Priority.Alert, result.Exception.Message);
			}

			return result;
		}

		/// <summary>
		/// This method calculates the load percentage.
		/// </summary>
		/// <param name="processMemory">Process memory size.</param>
		/// <returns>Load percentage.</returns>
		public byte LoadPercentage(ulong processMemory)
		{
			MemoryLoad info = OperatingSystemHelper.GetMemory(managementScope);
			// This reduces to 100 * processMemory / Total, truncated by the byte cast. A Total of
			// 8,000,000 and processMemory of 2,000,000 give 25. A Total of zero throws
			// DivideByZeroException.
			return (byte)(100 - (100 * (decimal)(info.Total - processMemory) / info.Total));
		}
	}
}
