using System.Collections.Generic;
using ServerManager.Lib.Data;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class GetDataProviderStatsCommand : Command
	{
		public List<DataProviderStats> Stats;

		public GetDataProviderStatsCommand() : base(ConfigConstants.GET_DATA_PROVIDER_STATS)
		{
		}
	}
}
