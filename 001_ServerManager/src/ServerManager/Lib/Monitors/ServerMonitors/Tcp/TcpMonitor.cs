/*
 * Checks that a TCP port on the host accepts connections and can optionally read the first data
 * the server sends. A successful connect, and read if enabled, yields an Info status with the
 * message. Socket failures propagate as exceptions, so no status is written for them here.
 */
using System;
using System.Net.Sockets;
using System.Text;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Tcp;

namespace ServerManager.Lib.Monitors.ServerMonitors.Tcp {
	public class TcpMonitor : BaseServerMonitor {
		public TcpMonitor(	HostCfg hostCfg,
							TemplateCfg templateCfg,
							DateTime startDateTime,
							IMonitorObserver observer)
					: base(	hostCfg,
							templateCfg,
							startDateTime,
							observer) {
		} // TcpMonitor

		protected override MonitorResult Execute() {
			MonitorResult result = new MonitorResult();
			TcpTemplateCfg cfg = (TcpTemplateCfg)this.templateCfg.BaseCfg;

			try {
				using(Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)) {
				// Both options take the configured value as milliseconds and bound the blocking
				// Receive and any send; they do not apply to Connect.
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, (int)cfg.Timeout);
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, (int)cfg.Timeout);
				s.Connect(hostCfg.Host, cfg.Port);

				if(cfg.Read) {
					StringBuilder sb = new StringBuilder();
					byte[] buf = new byte[4096];
					// A single Receive reads at most 4096 bytes of whatever has arrived. Each byte
					// is decoded as ASCII and NUL bytes become '.', so bytes 'O','K',0 give "OK.".
					int nbytes = s.Receive(buf);
					for(int i=0; i < nbytes; i++) {
						string data = Encoding.ASCII.GetString(buf, i, 1);
						if(data == "\0") {
							data = ".";
						}
						sb.Append(data);
					}
					string recv = sb.ToString();
					if(recv.Length > 0) {
						result.Message = string.Format("Successfully connected to {0}:{1}\r\nReceived: {2}", hostCfg.Host, cfg.Port, recv);
					} else {
						result.Message = string.Format("Successfully connected to {0}:{1}\r\nNo data received", hostCfg.Host, cfg.Port);
					}
				} else {
					result.Message = string.Format("Successfully connected to {0}:{1}", hostCfg.Host, cfg.Port);
				}
				}
			} catch(SocketException ex) {
				if(ex.InnerException != null) {
					// A socket exception that carries an inner exception is replaced by a plain
					// exception with only the inner message; otherwise the original is rethrown.
					throw new Exception(ex.InnerException.Message);
				} else {
					throw;
				}
			}
			Status(Priority.Info, result.Message);
			return result;
		} // Execute
	} // TcpMonitor
} // ServerManager.Lib.Monitors.ServerMonitors.Tcp
