/*
 * Tracks open IPC sessions in a locked set and drives them from a worker thread that calls each
 * session's Run on a 3000 ms step. A nested monitor thread, started by the constructor, checks
 * once a second for connected sessions whose sends have been blocked for over ten seconds, and
 * closes their sockets. A closed session leaves the set, is flagged for shutdown and is handed to
 * the inqueue. Stop sends quit to the sessions, halts the monitor, then flags the remaining
 * sessions before stopping the main loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
using ServerManager.Lib.Threading;

namespace ServerManager.Service.Ipc
{
	public class SessionManager : WorkerThread
	{
		private HashSet<Session> sessions = new HashSet<Session>();
		private InQueue inqueue;
		private SocketSendMonitor socketSendMonitor;

		public SessionManager(
			InQueue inqueue)
		{
			this.inqueue = inqueue;
			this.socketSendMonitor = new SocketSendMonitor(this);
			socketSendMonitor.Start();
		}

		/// <summary>
		/// Returns a copy taken under the lock, so callers can iterate while other threads open or
		/// close sessions.
		/// </summary>
		public List<Session> Sessions
		{
			get
			{
				lock (this.sessions)
				{
					return this.sessions.ToList();
				}
			}
		}

		/// <summary>
		/// The session is removed first so neither loop runs it again, then it is flagged and
		/// queued.
		/// </summary>
		public void SessionClosed(Session session)
		{
			lock (this.sessions)
			{
				this.sessions.Remove(session);
			}

			session.PendingShutdown = true;
			this.inqueue.Add(session);
		}

		public void SessionOpened(Session session)
		{
			lock (this.sessions)
			{
				this.sessions.Add(session);
			}
		}

		public void SendQuit()
		{
			lock (this.sessions)
			{
				foreach (var session in this.sessions)
				{
					session.SendQuit();
				}
			}
		}

		protected override void Run()
		{
			try
			{
				var socketSender = new SocketSendMonitor(this);

				var now = DateTime.Now;

				while (!this.signalClose)
				{
					try 
					{
						foreach (var session in this.Sessions)
						{
							session.Run(now);
						}

						// Now is rebuilt from the ticks the sleep returns, a 3000 ms step, rather
						// than read again from the clock.
						var nextTicks = CBThread.Sleep(now.Ticks, 3000 * TimeSpan.TicksPerMillisecond, ref this.signalClose);
						now = new DateTime(nextTicks);
					}
					catch (Exception e)
					{
						// A failure in one pass is logged, and the loop goes on to the next pass.
						this.Status(Priority.Error, e.Message);
					}
				}

				this.isRunning = false;
			}
			catch (Exception e)
			{
				Logger.LogUnhandledException(e);
			}
		}

		public override void Stop()
		{
			this.Status(Priority.Notice, "Stopping...");

			this.SendQuit();

			this.socketSendMonitor.Stop();

			foreach (var session in this.Sessions)
				session.PendingShutdown = true;

			base.Stop();

			this.Status(Priority.Notice, "Stopped");
		}

		private void Status(Priority pri, string msg)
		{
			Logger.Log(pri, String.Format("IPC Session Manager: {0}", msg));
		}

		private class SocketSendMonitor : WorkerThread
		{
			private SessionManager owner;

			public SocketSendMonitor(SessionManager owner)
			{
				this.owner = owner;
			}

			protected override void Run()
			{
				try
				{
					var blockedTimeout = TimeSpan.FromSeconds(10);

					while (!this.signalClose)
					{
						try
						{
							var sessions = owner.Sessions;
							var now = DateTime.Now;

							foreach (var session in sessions)
							{
								// Only connected sessions are closed, so a socket that is already
								// closed is not closed or reported again.
								if (session.IsSendBlocked(now, blockedTimeout) &&
									session.State == SocketStates.Connected)
								{
									session.CloseSocket();

									owner.Status(Priority.Warning, String.Format("Socket blocked on send.  Closing connection to '{0}'...", session.IpAddress));
								}
							}

							System.Threading.Thread.Sleep(1000);
						}
						catch (Exception ex)
						{
							owner.Status(Priority.Error, String.Format("Socket send monitor errored.  {0}", ex));
						}
					}

					this.isRunning = false;
				}
				catch (Exception e)
				{
					Logger.LogUnhandledException(e);
				}
			}
		}
	}
}
