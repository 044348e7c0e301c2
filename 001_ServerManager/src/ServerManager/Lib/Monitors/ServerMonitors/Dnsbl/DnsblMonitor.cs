using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Dnsbl;

namespace ServerManager.Lib.Monitors.ServerMonitors.Dnsbl {
	/// <summary>
	/// Looks the host's IPv4 addresses up in each DNS block list zone of the template
	/// (d.c.b.a.zone). An address that resolves in a zone is listed there, which is a failure.
	/// </summary>
	public class DnsblMonitor : BaseServerMonitor {
		public DnsblMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base(hostCfg, templateCfg, startDateTime, observer) {
		}

		protected override MonitorResult Execute() {
			DnsblTemplateCfg cfg = (DnsblTemplateCfg)this.templateCfg.BaseCfg;
			List<string> listed = new List<string>();
			int checkedCount = 0;
			foreach (IPAddress address in System.Net.Dns.GetHostAddresses(hostCfg.Host)) {
				if (address.AddressFamily != AddressFamily.InterNetwork) {
					continue;
				}
				byte[] b = address.GetAddressBytes();
				string reversed = string.Format("{0}.{1}.{2}.{3}", b[3], b[2], b[1], b[0]);
				foreach (string zone in cfg.DnsZones) {
					if (signalStop) {
						throw new Exception(CANCELED_MSG);
					}
					checkedCount++;
					string query = reversed + "." + zone.Trim('.');
					Status(Priority.Debug, "Looking up " + query);
					try {
						System.Net.Dns.GetHostAddresses(query);
						listed.Add(string.Format("{0} is listed on {1}", address, zone));
					} catch (SocketException) {
						// Not found: the address is not listed in this zone.
					}
				}
			}
			if (listed.Count > 0) {
				throw new MonitorException(string.Join("\r\n", listed.ToArray()));
			}
			MonitorResult result = new MonitorResult();
			result.Message = string.Format("{0} is not listed ({1} lookups)", hostCfg.Host, checkedCount);
			Status(Priority.Info, result.Message);
			return result;
		}
	}
}
