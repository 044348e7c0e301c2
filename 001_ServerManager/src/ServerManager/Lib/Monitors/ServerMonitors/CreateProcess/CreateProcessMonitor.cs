using System;
using System.Management;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.CreateProcess;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.ServerMonitors.CreateProcess {
	/// <summary>
	/// Starts the template's program with its arguments on the host through WMI
	/// (Win32_Process.Create). A non-zero return value of Create is a failure.
	/// </summary>
	public class CreateProcessMonitor : BaseServerMonitor {
		public CreateProcessMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base(hostCfg, templateCfg, startDateTime, observer) {
		}

		public override bool RequiresManagementScope {
			get { return true; }
		}

		protected override MonitorResult Execute() {
			CreateProcessTemplateCfg cfg = (CreateProcessTemplateCfg)this.templateCfg.BaseCfg;
			if (managementScope == null || !managementScope.IsConnected) {
				managementScope = WmiHelper.GetManagementScope(hostCfg);
				managementScope.Connect();
			}
			string commandLine = string.IsNullOrEmpty(cfg.Args) ? cfg.FileName : string.Format("\"{0}\" {1}", cfg.FileName, cfg.Args);
			using (ManagementClass processClass = new ManagementClass(managementScope, new ManagementPath("Win32_Process"), null)) {
				ManagementBaseObject inParams = processClass.GetMethodParameters("Create");
				inParams["CommandLine"] = commandLine;
				ManagementBaseObject outParams = processClass.InvokeMethod("Create", inParams, null);
				uint returnValue = Convert.ToUInt32(outParams["ReturnValue"]);
				if (returnValue != 0) {
					throw new MonitorException(string.Format("Unable to start '{0}' on {1}.  Win32_Process.Create returned {2}.", commandLine, hostCfg.Host, returnValue));
				}
				MonitorResult result = new MonitorResult();
				result.Message = string.Format("Started '{0}' on {1} (process id {2})", commandLine, hostCfg.Host, outParams["ProcessId"]);
				Status(Priority.Info, result.Message);
				return result;
			}
		}
	}
}
