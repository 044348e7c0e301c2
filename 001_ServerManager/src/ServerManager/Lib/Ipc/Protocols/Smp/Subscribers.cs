using System;
using System.Collections.Generic;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A list of subscribed sessions, safe to change while it is being fired. A session whose
	/// send fails is logged and the others still get the update.
	/// </summary>
	public class Subscribers
	{
		private readonly List<BaseSmp> items = new List<BaseSmp>();

		public void Add(BaseSmp smp)
		{
			lock (items)
			{
				if (!items.Contains(smp))
				{
					items.Add(smp);
				}
			}
		}

		public void Remove(BaseSmp smp)
		{
			lock (items)
			{
				items.Remove(smp);
			}
		}

		public bool IsEmpty
		{
			get
			{
				lock (items)
				{
					return items.Count == 0;
				}
			}
		}

		/// <summary>
		/// Hands the update to every subscriber; returns how many got it.
		/// </summary>
		public int Fire(Action<BaseSmp> fire)
		{
			return Fire(fire, null);
		}

		/// <summary>
		/// Hands the update to the subscribers that accept takes (all when it is null).
		/// </summary>
		public int Fire(Action<BaseSmp> fire, Predicate<BaseSmp> accept)
		{
			BaseSmp[] snapshot;
			lock (items)
			{
				snapshot = items.ToArray();
			}

			int count = 0;
			foreach (BaseSmp smp in snapshot)
			{
				if (accept != null && !accept(smp))
				{
					continue;
				}

				try
				{
					fire(smp);
					count++;
				}
				catch (Exception ex)
				{
					Logger.Log(Priority.Error, string.Format("IPC: Unable to notify a subscriber.  {0}", ex.Message));
				}
			}

			return count;
		}
	}

	/// <summary>
	/// Subscribers keyed by the id of what they follow (a report, an auto configurator ...).
	/// </summary>
	public class KeyedSubscribers<TKey>
	{
		private readonly Dictionary<TKey, Subscribers> items = new Dictionary<TKey, Subscribers>();

		public void Add(TKey key, BaseSmp smp)
		{
			lock (items)
			{
				Subscribers s;
				if (!items.TryGetValue(key, out s))
				{
					s = new Subscribers();
					items.Add(key, s);
				}

				s.Add(smp);
			}
		}

		public void Remove(TKey key, BaseSmp smp)
		{
			lock (items)
			{
				Subscribers s;
				if (items.TryGetValue(key, out s))
				{
					s.Remove(smp);
					if (s.IsEmpty)
					{
						items.Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// Removes the session from every key.
		/// </summary>
		public void Remove(BaseSmp smp)
		{
			lock (items)
			{
				foreach (TKey key in new List<TKey>(items.Keys))
				{
					Remove(key, smp);
				}
			}
		}

		public int Fire(TKey key, Action<BaseSmp> fire)
		{
			Subscribers s;
			lock (items)
			{
				if (!items.TryGetValue(key, out s))
				{
					return 0;
				}
			}

			return s.Fire(fire);
		}
	}
}
