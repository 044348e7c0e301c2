using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Http;

namespace ServerManager.Lib.Monitors.ServerMonitors.Http {
	/// <summary>
	/// Requests the template's URL on the host and checks the response code and the page text.
	/// </summary>
	public class HttpMonitor : BaseServerMonitor {
		public HttpMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
			: base(hostCfg, templateCfg, startDateTime, observer) {
		}

		protected override MonitorResult Execute() {
			HttpTemplateCfg cfg = (HttpTemplateCfg)this.templateCfg.BaseCfg;
			string url = cfg.GetUrl(hostCfg.Host);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Timeout = cfg.Timeout;
			if (!string.IsNullOrEmpty(cfg.UserName)) {
				request.Credentials = new NetworkCredential(cfg.UserName, cfg.Password);
			}
			if (!cfg.ValidateSslCertificate) {
				request.ServerCertificateValidationCallback = delegate { return true; };
			}

			HttpWebResponse response;
			try {
				response = (HttpWebResponse)request.GetResponse();
			} catch (WebException ex) {
				response = ex.Response as HttpWebResponse;
				if (response == null || !cfg.IgnoreHttpResponseCode) {
					throw;
				}
			}

			string body;
			int code;
			using (response) {
				code = (int)response.StatusCode;
				using (StreamReader sr = new StreamReader(response.GetResponseStream())) {
					body = sr.ReadToEnd();
				}
			}

			if (!string.IsNullOrEmpty(cfg.Contains) && !Matches(cfg, body, cfg.Contains)) {
				throw new MonitorException(string.Format("{0} does not contain '{1}'", url, cfg.Contains));
			}
			if (!string.IsNullOrEmpty(cfg.DoesNotContain) && Matches(cfg, body, cfg.DoesNotContain)) {
				throw new MonitorException(string.Format("{0} contains '{1}'", url, cfg.DoesNotContain));
			}

			MonitorResult result = new MonitorResult();
			result.Message = string.Format("{0} returned {1} ({2} bytes)", url, code, body.Length);
			Status(Priority.Info, result.Message);
			return result;
		}

		private static bool Matches(HttpTemplateCfg cfg, string text, string pattern) {
			if (cfg.UseRegEx) {
				return Regex.IsMatch(text, pattern, cfg.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
			}
			return text.IndexOf(pattern, cfg.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
