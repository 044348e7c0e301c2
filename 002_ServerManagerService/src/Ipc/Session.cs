/*
 * Holds one authenticated client connection: complete packets from the base session are queued
 * here, and the session is handed to the shared InQueue at most once while isProcessing is set; a
 * worker then drains packets one at a time through Recv into the NLP layer. Run lets the NLP layer
 * do timed work, with isAvailable under lock(this) keeping two Run calls from overlapping.
 */
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;

namespace ServerManager.Service.Ipc
{
	public class Session : BaseSession
	{
		private bool bDestroyed;
		private bool isProcessing;
		private bool bPendingShutdown;
		private InQueue inqueue;
		private NlpImpl nlp;
		private List<MemoryStream> packets = new List<MemoryStream>();
		private bool isAvailable = true;

		/// <summary>
		/// The NLP layer gets the client's principal and a new PlpImpl.
		/// </summary>
		public Session(Socket s, WindowsPrincipal principal, InQueue inqueue)
			: base(s)
		{
			nlp = new NlpImpl();
			nlp.Init(this, principal, new PlpImpl());
			this.inqueue = inqueue;
		}

		public bool IsAvailable
		{
			get { return isAvailable; }
			set { isAvailable = value; }
		}

		public bool IsProcessing
		{
			get
			{
				return isProcessing;
			}
			set
			{
				isProcessing = value;
			}
		}

		public bool PendingShutdown
		{
			get { return bPendingShutdown; }
			set { bPendingShutdown = true; }
		}

		public int QueuedPacketCount
		{
			get
			{
				lock (packets)
				{
					return packets.Count;
				}
			}
		}

		public void Destroy()
		{
			if (!bDestroyed)
			{
				nlp.Destroy();
				bDestroyed = true;
			}
		}

		protected override void NotifyListener(MemoryStream packet)
		{
			lock (packets)
			{
				// Rejects a packet only when more than 1024 are waiting, so the queue can reach
				// 1025; the exception propagates to the caller.
				if (packets.Count > 1024)
				{
					throw new Exception("Packet queue full.");
				}

				packets.Add(packet);
			}

			lock (this)
			{
				// Queues the session only if it is not already waiting or being processed, so one
				// session never sits in InQueue twice.
				if (!isProcessing)
				{
					isProcessing = true;
					inqueue.Add(this);
				}
			}

			Reset();
		}

		public void Recv()
		{
			MemoryStream packet;
			lock (packets)
			{
				if (packets.Count == 0)
				{
					return;
				}

				packet = packets[0];
				packets.RemoveAt(0);
			}

			try
			{
				// Packets are handled in arrival order, one per call.
				nlp.Recv(packet);
			}
			catch (CryptographicException)
			{
				Status(Priority.Error, "Cryptography failed.");
				// After a failed packet the socket is closed and the rest of the queue is dropped,
				// so no later packet from the broken stream reaches the NLP layer.
				CloseSocket();
				lock (packets)
				{
					packets.Clear();
				}
			}
			catch (Exception ex)
			{
				Status(Priority.Error, $"Recv error.  {ex.Message}");
				CloseSocket();
				lock (packets)
				{
					packets.Clear();
				}
			}
		}

		public void Run(DateTime now)
		{
			var execute = false;
			lock (this)
			{
				// A Run already in progress leaves isAvailable false, so this call returns without
				// doing anything.
				if (isAvailable)
				{
					isAvailable = false;
					execute = true;
				}
			}

			if (execute)
			{
				try
				{
					nlp.Run(now);
				}
				catch (Exception ex)
				{
					Status(Priority.Error, $"Run error.  {ex.Message}", false);
				}

				lock (this)
				{
					isAvailable = true;
					// Wakes any thread waiting on this session's monitor for Run to finish.
					Monitor.PulseAll(this);
				}
			}
		}

		public void SendQuit()
		{
			nlp.SendQuit();
		}
	}
}
