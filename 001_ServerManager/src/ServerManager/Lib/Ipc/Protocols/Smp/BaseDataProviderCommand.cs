/*
 * Commands whose body is the whole data provider configuration written by its SerializeOut, with
 * the observer stored in FunctionObserver; the three concrete classes differ only in the command
 * code.
 */
using System.IO;

using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public abstract class BaseDataProviderCommand : Command
	{
		DataProviderCfg cfg;

		protected BaseDataProviderCommand( ushort commmand, DataProviderCfg cfg, IFunctionObserver observer ) : base( commmand )
		{
			this.cfg = cfg;
			FunctionObserver = observer;
		}

		protected override void WriteBody( BinaryWriter bw )
		{
			// The whole configuration is serialized here, not just its id as the provider config
			// commands send.
			cfg.SerializeOut( bw );
		}
	}

	public class InitializeDataProviderCommand : BaseDataProviderCommand
	{
		public InitializeDataProviderCommand( DataProviderCfg cfg, IFunctionObserver observer ) : base( DataProvidersConstants.INITIALIZE_DATA_PROVIDER, cfg, observer )
		{
		}
	}

	public class TestDataProviderCommand : BaseDataProviderCommand
	{
		public TestDataProviderCommand( DataProviderCfg cfg, IFunctionObserver observer ) : base( DataProvidersConstants.TEST_DATA_PROVIDER, cfg, observer )
		{
		}
	}

	public class ConvertDataProviderTablesCommand : BaseDataProviderCommand
	{
		public ConvertDataProviderTablesCommand( DataProviderCfg cfg, IFunctionObserver observer ) : base( DataProvidersConstants.CONVERT_TABLES, cfg, observer )
        {

        }
	}
}
