/*
 * Base classes for commands that address a data provider configuration, where each level adds one
 * field to the serialized body: provider id, then host, then log name. Each override calls
 * base.WriteBody first, so the fields always appear in that order.
 */
using System.IO;

using ServerManager.Lib.Data;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public abstract class BaseDataProviderCfgCommand : Command
	{
		public DataProviderCfg DpCfg;

		public BaseDataProviderCfgCommand( ushort command, DataProviderCfg dpCfg ) : base( command )
		{
			DpCfg = dpCfg;

			// int.MaxValue is kept as it is, since multiplying it would overflow; any other value
			// is scaled by 1000, so 30 becomes 30000.
			if( dpCfg.CommandTimeout == int.MaxValue )
			{
				this.timeout = dpCfg.CommandTimeout;
			}
			else
			{
				this.timeout = dpCfg.CommandTimeout * 1000;
			}
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			if( DpCfg == null )
			{
				// A null config writes id 0, so the body layout stays the same.
				bw.Write( (int) 0 );
			}
			else
			{
				bw.Write( DpCfg.Id );
			}
		}
	}

	public abstract class BaseDataProviderHostCfgCommand : BaseDataProviderCfgCommand
	{
		public string Host;

		public BaseDataProviderHostCfgCommand( ushort command, DataProviderCfg dpCfg, string host ) : base( command, dpCfg )
		{
			Host = host;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			base.WriteBody( bw );

			if( Host == null )
			{
				// BinaryWriter.Write(string) throws on null, so a missing host is sent as an empty
				// string.
				bw.Write( string.Empty );
			}
			else
			{
				bw.Write( Host );
			}
		}
	}

	public abstract class BaseDataProviderLogCfgCommand : BaseDataProviderHostCfgCommand
	{
		public string Log;

		public BaseDataProviderLogCfgCommand( ushort command, DataProviderCfg dpCfg, string host, string log ) : base( command, dpCfg, host )
		{
			Log = log;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			base.WriteBody( bw );

			if( Log == null )
			{
				bw.Write( string.Empty );
			}
			else
			{
				bw.Write( Log );
			}
		}
	}

	public class GetEventLogIndexCommand : BaseDataProviderCfgCommand
	{
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> Index;

		public GetEventLogIndexCommand( DataProviderCfg dpCfg ) : base( EventLogEntriesConstants.GET_EVENT_LOG_INDEX, dpCfg )
		{
		}
	}

	public class GetComputerEventLogListCommand : BaseDataProviderHostCfgCommand
	{
		public System.Collections.Generic.List<string> LogNames;

		public GetComputerEventLogListCommand( DataProviderCfg dpCfg, string host ) : base( EventLogEntriesConstants.GET_COMPUTER_EVENT_LOG_LIST, dpCfg, host )
		{
		}
	}
}
