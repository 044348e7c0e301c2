using ServerManager.Lib.Reports;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that follow one report: its completed runs.
	/// </summary>
	public static class ReportCompleteSubscriptions
	{
		private static readonly KeyedSubscribers<uint> subscribers = new KeyedSubscribers<uint>();

		public static void AddSubscription(ReportCfg cfg, BaseSmp smp)
		{
			subscribers.Add(cfg.Id, smp);
		}

		public static void RemoveSubscription(ReportCfg cfg, BaseSmp smp)
		{
			subscribers.Remove(cfg.Id, smp);
		}

		public static void RemoveSubscription(BaseSmp smp)
		{
			subscribers.Remove(smp);
		}

		public static void Fire(ReportStateDat state)
		{
			subscribers.Fire(state.ReportCfg.Id, smp => smp.Fire(state));
		}
	}
}
