namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The sessions that follow the state of every auto configurator.
	/// </summary>
	public static class AutoConfigStateSubscriptions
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

		public static void Fire(AutoConfigStateUpdateData data)
		{
			subscribers.Fire(smp => smp.Fire(data));
		}
	}
}
