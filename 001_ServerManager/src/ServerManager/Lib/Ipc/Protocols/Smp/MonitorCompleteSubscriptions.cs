using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that follow one monitor (a host's template): its completed runs, alerts and
	/// log lines.
	/// </summary>
	public static class MonitorCompleteSubscriptions
	{
		private static readonly KeyedSubscribers<ulong> subscribers = new KeyedSubscribers<ulong>();

		private static ulong Key(HostCfg hostCfg, TemplateCfg templateCfg)
		{
			return ((ulong)hostCfg.Id << 32) | templateCfg.Id;
		}

		public static void AddSubscription(HostCfg hostCfg, TemplateCfg templateCfg, BaseSmp smp)
		{
			subscribers.Add(Key(hostCfg, templateCfg), smp);
		}

		public static void RemoveSubscription(HostCfg hostCfg, TemplateCfg templateCfg, BaseSmp smp)
		{
			subscribers.Remove(Key(hostCfg, templateCfg), smp);
		}

		public static void RemoveSubscriptions(BaseSmp smp)
		{
			subscribers.Remove(smp);
		}

		public static void Fire(BaseMonitorStateDat state)
		{
			subscribers.Fire(Key(state.HostCfg, state.TemplateCfg), smp => smp.Fire(state));
		}

		public static void Fire(BaseMonitorStateDat state, BaseResult result)
		{
			subscribers.Fire(Key(state.HostCfg, state.TemplateCfg), smp => smp.Fire(state, result));
		}

		public static void Fire(HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, string message)
		{
			subscribers.Fire(Key(hostCfg, templateCfg), smp => smp.Fire(hostCfg, templateCfg, monitorState, message));
		}
	}
}
