using System.Collections.Generic;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that show desktop actions (message box, sound, manage process). An action goes
	/// to the sessions whose client is one of the action's hosts.
	/// </summary>
	public static class ActionSubscriptions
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

		/// <summary>
		/// Returns how many sessions got the action.
		/// </summary>
		public static int Fire(List<HostCfg> hosts, BaseDesktopActionData data)
		{
			return subscribers.Fire(
				smp => smp.Fire(data),
				smp =>
				{
					List<uint> ids = smp.PossilbleHostCfgId;
					return hosts.Exists(h => ids.Contains(h.Id));
				});
		}
	}
}
