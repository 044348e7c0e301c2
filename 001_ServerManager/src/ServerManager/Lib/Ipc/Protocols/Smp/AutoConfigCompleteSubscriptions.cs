using ServerManager.Lib.AutoConfigs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that follow one auto configurator: its completed runs.
	/// </summary>
	public static class AutoConfigCompleteSubscriptions
	{
		private static readonly KeyedSubscribers<uint> subscribers = new KeyedSubscribers<uint>();

		public static void AddSubscription(AutoConfigCfg cfg, BaseSmp smp)
		{
			subscribers.Add(cfg.Id, smp);
		}

		public static void RemoveSubscription(AutoConfigCfg cfg, BaseSmp smp)
		{
			subscribers.Remove(cfg.Id, smp);
		}

		public static void RemoveSubscription(BaseSmp smp)
		{
			subscribers.Remove(smp);
		}

		public static void Fire(AutoConfigStateDat state)
		{
			subscribers.Fire(state.AutoConfigCfg.Id, smp => smp.Fire(state));
		}
	}
}
