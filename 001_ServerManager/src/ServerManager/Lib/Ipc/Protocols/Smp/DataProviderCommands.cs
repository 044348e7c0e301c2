/*
 * Subscribe and unsubscribe commands for SNMP traps on one host; each body is just the host id.
 */
using System.IO;

using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// This command instructs the collector to subscribe to SNMP traps.
	/// </summary>
	public class SubscribeToSnmpTrapsCommand : Command
	{
		HostCfg hostCfg;

		public SubscribeToSnmpTrapsCommand( HostCfg hostCfg ) : base( SnmpTrapsConstants.SUBSCRIBE )
		{
			this.hostCfg = hostCfg;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			// A null host writes id 0, which keeps the body a single int.
			if( hostCfg == null )
			{
				bw.Write( (int) 0 );
			}
			else
			{
				bw.Write( hostCfg.Id );
			}
		}

		public HostCfg HostCfg
		{
			get { return hostCfg; }
		}
	}

	public class UnSubscribeFromSnmpTrapsCommand : Command
	{
		HostCfg hostCfg;

		public UnSubscribeFromSnmpTrapsCommand( HostCfg hostCfg ) : base( SnmpTrapsConstants.UNSUBSCRIBE )
		{
			this.hostCfg = hostCfg;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			if( hostCfg == null )
			{
				bw.Write( (int) 0 );
			}
			else
			{
				bw.Write( hostCfg.Id );
			}
		}
	}
}
