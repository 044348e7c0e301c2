using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Monitors.WindowsSslCertExpiration {
	public static class WindowsSslCertificateHelper {
		/// <summary>
		/// Reads the host's LocalMachine "My" store under the host's credentials and returns
		/// certificates ordered by NotAfter, soonest expiry first.
		/// </summary>
		public static X509Certificate2[] GetCertificates(HostCfg hostCfg) {
			using(new Impersonation(hostCfg)) {
				X509Store xs = new X509Store(String.Format(@"\\{0}\My", hostCfg.Host), StoreLocation.LocalMachine);
				xs.Open(OpenFlags.ReadOnly);
				X509Certificate2[] certs = new X509Certificate2[xs.Certificates.Count];
				xs.Certificates.CopyTo(certs, 0);
				return (from i in certs orderby i.NotAfter.Ticks select i).ToArray();
			}			
		}

		/// <summary>
		/// Sets a certificate's friendly name read back from a packet. Mono refuses the setter off
		/// Windows, where a certificate has no friendly name, so an unchanged name is not set.
		/// </summary>
		public static void SetFriendlyName(X509Certificate2 cert, string friendlyName) {
			if (friendlyName != cert.FriendlyName)
				cert.FriendlyName = friendlyName;
		}
	}
}
