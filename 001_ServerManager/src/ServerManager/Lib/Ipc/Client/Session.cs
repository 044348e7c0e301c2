using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Ipc.Client
{
	/// <summary>
	/// The client's end of one connection to the service. The IpcClient reads the socket
	/// (CheckInputStream) and sends the commands; the session's own thread keeps the framing
	/// layer running (heartbeats, hello and idle timeouts).
	/// </summary>
	public class Session : BaseSession
	{
		const int RUN_INTERVAL = 1000;

		IpcClient ipcClient;
		NlpImpl nlp;
		Runner runner;

		public Session(IpcClient ipcClient, Socket s) : base(s)
		{
			this.ipcClient = ipcClient;

			nlp = new NlpImpl();
			nlp.Init(this, new PlpImpl());

			runner = new Runner(this);
			runner.Start();
		}

		public IpcClient IpcClient
		{
			get { return ipcClient; }
		}

		public SmpImpl Smp
		{
			get { return nlp.Plp.Smp; }
		}

		protected override void NotifyListener(MemoryStream packet)
		{
			Reset();
			nlp.Recv(packet);
		}

		public void SignalClose()
		{
			runner.SignalClose();
		}

		public void Stop()
		{
			runner.Stop();
		}

		class Runner : WorkerThread
		{
			Session session;

			public Runner(Session session)
			{
				this.session = session;
			}

			protected override void Run()
			{
				while (!signalClose && session.State == SocketStates.Open)
				{
					try
					{
						session.nlp.Run(DateTime.Now);
					}
					catch (Exception ex)
					{
						session.Status(Priority.Error, string.Format("Run error.  {0}", ex.Message), false);
					}

					Thread.Sleep(RUN_INTERVAL);
				}

				isRunning = false;
			}
		}
	}
}
