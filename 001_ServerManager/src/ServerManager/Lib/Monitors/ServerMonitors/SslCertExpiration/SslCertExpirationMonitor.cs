using System;
using System.Globalization;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration;

namespace ServerManager.Lib.Monitors.ServerMonitors.SslCertExpiration {
	public class SslCertExpirationMonitor : BaseServerMonitor {
		public SslCertExpirationMonitor(HostCfg hostCfg,
										TemplateCfg templateCfg,
										DateTime startDateTime,
										IMonitorObserver observer)
								: base(	hostCfg,
										templateCfg,
										startDateTime,
										observer) {
		} // SslCertExpirationMonitor

		protected override MonitorResult Execute() {
			MonitorResult result = new MonitorResult();

			try {
				SslCertExpirationTemplateCfg cfg = (SslCertExpirationTemplateCfg)this.templateCfg.BaseCfg;
				Status(Priority.Info, "Checking SSL certificate expiration date...");

				string url = string.Format(CultureInfo.InvariantCulture, "https://{0}", hostCfg.Host);
				WebRequest wr = WebRequest.Create(url);
				try {
					// The response is closed at once, because only the handshake's side effect on
					// the service point is needed, not the body.
					wr.GetResponse().Close();
				} catch(WebException webEx) {
					// An error status or an untrusted certificate still leaves the handshake result
					// on the service point.
					if(webEx.Status != WebExceptionStatus.ProtocolError &&
						webEx.Status != WebExceptionStatus.TrustFailure) {
						// Any status other than these two is rethrown to the caller.
						throw;
					}
					if(webEx.Response != null) {
						webEx.Response.Close();
					}
				}

				ServicePoint sp = ServicePointManager.FindServicePoint(new Uri(url));
				if(sp == null) {
					throw new Exception("No service point found.");
				}

				X509Certificate cert = sp.Certificate;
				if(cert == null) {
					throw new Exception("No certificate returned.");
				}

				if(uiMonitorObserver != null) {
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Effective Date: {0}", cert.GetEffectiveDateString()));
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Expiration Date: {0}", cert.GetExpirationDateString()));
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Certificate Hash: {0}", cert.GetCertHashString()));
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Format: {0}", cert.GetFormat()));
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Issuer: {0}", cert.Issuer));
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Key Algorithm: {0}", cert.GetKeyAlgorithm()));
					uiMonitorObserver.ResponseReceived(this.commandId, 
						string.Format(CultureInfo.CurrentCulture, "Key Algorithm Parameters: {0}", cert.GetKeyAlgorithmParametersString()));
					uiMonitorObserver.ResponseReceived(this.commandId,
						string.Format(CultureInfo.CurrentCulture, "Serial Number: {0}", cert.GetSerialNumberString()));
					uiMonitorObserver.ResponseReceived(this.commandId, 
						string.Format(CultureInfo.CurrentCulture, "Subject: {0}", cert.Subject));
				}

				string date = cert.GetExpirationDateString();
				DateTime specifiedDate = DateTime.Parse(date);
				// Days left are the tick difference between expiry and local now. For example, an
				// expiry 10 days ahead with cfg.Days 30 gives 10 <= 30, so the check fails, while
				// 45 days ahead passes with an "Expires on" message. An already expired
				// certificate gives a negative count and also fails.
				TimeSpan ts = new TimeSpan(specifiedDate.Ticks - DateTime.Now.Ticks);
				if(ts.TotalDays <= cfg.Days) {
					throw new MonitorException(string.Format(CultureInfo.CurrentCulture,
						"The SSL Certificate at {0} will expire in {1} days on {2}.",
						url, (int)ts.TotalDays, date));
				} else {
					result.Message = string.Format(CultureInfo.CurrentCulture, "Expires on {0}.", date);
				}

				Status(Priority.Info, result.Message);
			} catch(MonitorException ex) {
				// The failure is recorded in the result, marked Critical and reported as an Alert
				// instead of escaping.
				result.Exception = ex;
				result.MonitorState = MonitorStates.Critical;
				Status(Priority.Alert, result.Exception.Message);
			}
			return result;
		} // Execute
	} // SslCertExpirationMonitor
} // ServerManager.Lib.Monitors.ServerMonitors.SslCertExpiration
