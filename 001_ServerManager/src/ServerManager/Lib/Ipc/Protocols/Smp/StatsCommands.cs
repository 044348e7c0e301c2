using System.Collections.Generic;

using ServerManager.Lib.Licensing;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class GetDataProviderStatsCommand : Command
	{
		public List<DataProviderStats> Stats;

		public GetDataProviderStatsCommand() : base(ConfigConstants.GET_DATA_PROVIDER_STATS)
		{
		}
	}

	public class GetLicensesCommand : Command
	{
		public License[] Licenses;

		public GetLicensesCommand() : base(LicensingConstants.GET_LICENSES)
		{
		}
	}
}
