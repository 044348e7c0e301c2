/*
 * Sends a request whose body is only the host id; Items is a public field this class does not set.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;

using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class GetWindowsSslCertsCommand : Command
	{
		HostCfg hostCfg;

		public X509Certificate2[] Items;

		public GetWindowsSslCertsCommand( HostCfg hostCfg ) : base( WmiConstants.GET_WINDOWS_SSL_CERTIFICATES )
		{
			this.hostCfg = hostCfg;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			bw.Write( hostCfg.Id );
		}
	}
}
