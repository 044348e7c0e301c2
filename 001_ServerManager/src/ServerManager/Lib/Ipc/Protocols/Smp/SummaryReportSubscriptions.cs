using System.Collections.Generic;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that want a summary report's items when it completes.
	/// </summary>
	public static class SummaryReportSubscriptions
	{
		private static readonly KeyedSubscribers<uint> subscribers = new KeyedSubscribers<uint>();

		public static void AddSubscription(ReportCfg reportCfg, BaseSmp smp)
		{
			subscribers.Add(reportCfg.Id, smp);
		}

		public static void RemoveSubscription(ReportCfg reportCfg, BaseSmp smp)
		{
			subscribers.Remove(reportCfg.Id, smp);
		}

		public static void Fire(ReportCfg reportCfg, List<SummaryReportItem> srItems, bool serializeRuntimeVariables)
		{
			subscribers.Fire(reportCfg.Id, smp => smp.Fire(reportCfg, srItems, serializeRuntimeVariables));
		}
	}
}
