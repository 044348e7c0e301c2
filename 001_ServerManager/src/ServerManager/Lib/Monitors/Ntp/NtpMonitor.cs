using System;
using System.Management;
using System.Net;
using System.Net.Sockets;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.Ntp;
using ServerManager.Lib.Wmi;

namespace ServerManager.Lib.Monitors.Ntp {
	/// <summary>
	/// Asks the template's NTP server for the time (one SNTP request over UDP port 123) and sets
	/// the host's clock to it through WMI (Win32_OperatingSystem.SetDateTime).
	/// </summary>
	public class NtpMonitor : BaseFunctionMonitor {
		private const int NTP_PORT = 123;
		private const int TIMEOUT_MS = 10000;
		private static readonly DateTime NTP_EPOCH = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public override bool RequiresManagementScope {
			get { return true; }
		}

		public NtpMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base(hostCfg, templateCfg, startDateTime, observer) { }

		protected override MonitorResult Execute() {
			NtpTemplateCfg cfg = (NtpTemplateCfg)templateCfg.BaseCfg;
			Status(Priority.Debug, string.Format("Querying {0}...", cfg.NtpServer));
			DateTime utcNow = QueryTime(cfg.NtpServer);

			if (managementScope == null || !managementScope.IsConnected) {
				managementScope = WmiHelper.GetManagementScope(hostCfg);
				managementScope.Connect();
			}
			using (ManagementObjectCollection moc = WmiHelper.GetCollection(managementScope, "SELECT * FROM Win32_OperatingSystem")) {
				foreach (ManagementObject os in moc) {
					// The DMTF string carries the offset of this machine's time zone.
					uint rc = Convert.ToUInt32(os.InvokeMethod("SetDateTime", new object[] { ManagementDateTimeConverter.ToDmtfDateTime(utcNow.ToLocalTime()) }));
					if (rc != 0) {
						throw new MonitorException(string.Format("Unable to set the date and time on {0}.  SetDateTime returned {1}.", hostCfg.Host, rc));
					}
				}
			}
			MonitorResult result = new MonitorResult();
			result.Message = string.Format("Set the date and time on {0} to {1} from {2}.", hostCfg.Host, utcNow.ToLocalTime(), cfg.NtpServer);
			Status(Priority.Info, result.Message);
			return result;
		}

		/// <summary>
		/// Sends a client request (version 3, mode 3) and reads the transmit timestamp of the reply,
		/// corrected by half the round trip.
		/// </summary>
		public static DateTime QueryTime(string server) {
			byte[] packet = new byte[48];
			packet[0] = 0x1B;
			using (UdpClient udp = new UdpClient()) {
				udp.Client.ReceiveTimeout = TIMEOUT_MS;
				udp.Connect(server, NTP_PORT);
				DateTime sent = DateTime.UtcNow;
				udp.Send(packet, packet.Length);
				IPEndPoint remote = null;
				byte[] reply = udp.Receive(ref remote);
				DateTime received = DateTime.UtcNow;
				if (reply.Length < 48) {
					throw new MonitorException(string.Format("Invalid NTP reply from {0} ({1} bytes).", server, reply.Length));
				}
				ulong seconds = ((ulong)reply[40] << 24) | ((ulong)reply[41] << 16) | ((ulong)reply[42] << 8) | reply[43];
				ulong fraction = ((ulong)reply[44] << 24) | ((ulong)reply[45] << 16) | ((ulong)reply[46] << 8) | reply[47];
				double ms = seconds * 1000.0 + fraction * 1000.0 / 0x100000000L;
				return NTP_EPOCH.AddMilliseconds(ms) + TimeSpan.FromTicks((received - sent).Ticks / 2);
			}
		}
	}
}
