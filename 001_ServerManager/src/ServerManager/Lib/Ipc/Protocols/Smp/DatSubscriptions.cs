using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that get every changed dat (each client session subscribes when it starts).
	/// </summary>
	public static class DatSubscriptions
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

		public static void Fire(BaseDat dat)
		{
			subscribers.Fire(smp => smp.Fire(dat));
		}
	}
}
