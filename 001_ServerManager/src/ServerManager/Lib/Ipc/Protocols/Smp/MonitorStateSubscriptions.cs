using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that follow the state of every monitor.
	/// </summary>
	public static class MonitorStateSubscriptions
	{
		private static readonly Subscribers subscribers = new Subscribers();

		public static void AddSubscription(BaseSmp smp)
		{
			subscribers.Add(smp);
		}

		public static void RemoveSubscription(BaseSmp smp)
		{
			subscribers.Remove(smp);
		}

		public static void Fire(MonitorStateUpdateData data)
		{
			subscribers.Fire(smp => smp.Fire(data));
		}

		public static void Fire(HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, bool isRunning)
		{
			subscribers.Fire(smp => smp.Fire(hostCfg, templateCfg, monitorState, isRunning));
		}
	}
}
