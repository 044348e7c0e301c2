using System;
using System.Management;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Throughput;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.ServerMonitors.Throughput {
	/// <summary>
	/// Reads the host's current receive and send rates, summed over its network interfaces
	/// (WMI Win32_PerfFormattedData_Tcpip_NetworkInterface), and warns when either falls below
	/// the template's minimum.
	/// </summary>
	public class ThroughputMonitor : BaseServerMonitor {
		public ThroughputMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base(hostCfg, templateCfg, startDateTime, observer) {
		}

		public override bool RequiresManagementScope {
			get { return true; }
		}

		protected override MonitorResult Execute() {
			ThroughputTemplateCfg cfg = (ThroughputTemplateCfg)this.templateCfg.BaseCfg;
			if (managementScope == null || !managementScope.IsConnected) {
				managementScope = WmiHelper.GetManagementScope(hostCfg);
				managementScope.Connect();
			}
			ThroughputResult result = new ThroughputResult();
			ulong bytesReceived = 0, bytesSent = 0;
			using (ManagementObjectCollection moc = WmiHelper.GetCollection(managementScope, "SELECT BytesReceivedPersec, BytesSentPersec FROM Win32_PerfFormattedData_Tcpip_NetworkInterface")) {
				foreach (ManagementObject mo in moc) {
					bytesReceived += Convert.ToUInt64(mo["BytesReceivedPersec"]);
					bytesSent += Convert.ToUInt64(mo["BytesSentPersec"]);
				}
			}
			result.DownloadBitsPerSecond = bytesReceived * 8;
			result.UploadBitsPerSecond = bytesSent * 8;
			if (result.DownloadBitsPerSecond < cfg.MinimumDownloadBitsPerSecond || result.UploadBitsPerSecond < cfg.MinimumUploadBitsPerSecond) {
				result.MonitorState = MonitorStates.Warning;
				result.Message = string.Format("Throughput below the minimum.\r\nDownload throughput: {0}\r\nUpload throughput: {1}", result.DownloadThroughputString, result.UploadThroughputString);
			}
			Status(Priority.Info, result.Message);
			return result;
		}
	}
}
