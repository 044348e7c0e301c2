/*
 * Listens for TCP clients, authenticates each with Negotiate to obtain its Windows principal, and
 * turns every accepted socket into a Session that is registered with the SessionManager. Two
 * threads share the sessions list: the WorkerThread Run loop binds the listener and accepts
 * clients, and ReaderThread polls every session's input stream and closes those that fail. The
 * constructor must start InQueue before building SessionManager on it, and Stop reverses that
 * order only after both threads have ended. Dat changes are relayed to event handlers and
 * DatSubscriptions.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
using ServerManager.Lib.Threading;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;

namespace ServerManager.Service.Ipc
{
    /// <summary>
    /// references:
    /// https://msdn.microsoft.com/en-us/library/dd277559.aspx
    /// http://www.codeguru.com/csharp/csharp/cs_misc/designtechniques/article.php/c8329/Some-Notes-about-Stream-.aspx
    /// http://stackoverflow.com/questions/13492669/closing-a-socket-not-notifying-the-client
    /// http://stackoverflow.com/questions/22785212/c-sharp-tcp-windows-server-client-with-winforms-threads
    /// </summary>
    public class IpcServer : WorkerThread
    {
        /// <summary>
        /// In milliseconds: the listener's send timeout and the pause between Connect attempts that
        /// did not bind.
        /// </summary>
        private const int SOCKET_TIMEOUT = 1000;
        private const int MAX_CONNECTIONS = 20;
        /// <summary>
        /// In ticks, ten minutes: after a failure, Connect does not rebind until this long after
        /// failureTime.
        /// </summary>
        private const long RECONNECT_TIMEOUT = TimeSpan.TicksPerMinute * 10;

        public delegate void OnDatChangedHandler(object sender, BaseDat baseDat);
        public event OnDatChangedHandler OnDatChanged;

        private Socket server;
        private bool isConnected;
        private bool isReaderThreadRunning;
        /// <summary>
        /// Shared by the accept loop, which adds entries, and the reader thread, which scans and
        /// removes them, each taking a lock on the list itself.
        /// </summary>
        private List<Session> sessions = new List<Session>();
        private SessionManager sessionManager;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first Connect passes the backoff check at once.
        /// </summary>
        private DateTime failureTime;
        /// <summary>
        /// Counts every accepted socket, including ones rejected afterwards, and is never reset.
        /// </summary>
        private int cummulativeConnectionCount;
        private int maxConnections = MAX_CONNECTIONS;
        private InQueue inQueue;
        public static Dats Dats;

        /// <summary>
        /// isReaderThreadRunning is set before the reader thread starts, so a Stop that comes
        /// before that thread runs still waits for it.
        /// </summary>
        public IpcServer(Dats dats)
        {
            Dats = dats;
            instance = this;
            inQueue = new InQueue(10);
            inQueue.Start();
            sessionManager = new SessionManager(inQueue);
            sessionManager.Start();
            Start();
            isReaderThreadRunning = true;
            new Thread(ReaderThread).Start();
        }

        private static IpcServer instance;
        public static IpcServer Instance => instance;

        /// <summary>
        /// Handlers run on the caller's thread, event subscribers first, then DatSubscriptions.
        /// </summary>
        public void DatsChanged(BaseDat dat)
        {
            OnDatChanged?.Invoke(this, dat);
            DatSubscriptions.Fire(dat);
        }

        public override void Stop()
        {
	        Status(Priority.Debug, "Stopping...");
            signalClose = true;
			try
			{
				// Closing the listener makes a blocked Accept throw, which ends the accept loop;
				// signalClose is already set, so Run logs nothing for it.
				server?.Close();
			}
			catch
			{
				// Ignore
			}

			base.Stop();
            // Polls every 100 ms until the reader finishes its current pass, which may include a
            // Select wait of up to 100 ms.
            while (isReaderThreadRunning)
            {
                Thread.Sleep(100);
            }
            // Stopped only after both threads have ended, so no new session reaches the manager or
            // the queue afterwards.
            sessionManager.Stop();
            inQueue.Stop();
			Status(Priority.Debug, "Stopped.");
		}

		protected override void Run()
        {
            try
            {
                while (!signalClose)
                {
                    try
                    {
                        // While not listening, each failed or backed-off Connect is followed by a
                        // one-second pause, so during the ten-minute backoff the loop wakes once a
                        // second.
                        if (!isConnected)
                        {
                            Connect();
                            if (!isConnected)
                            {
                                Thread.Sleep(SOCKET_TIMEOUT);
                            }
                        }
                        else
                        {
                            Socket client = null;
                            Session session = null;
                            try
                            {
                                client = server.Accept();
                                // Ten-second timeouts keep a stalled client from holding the
                                // accept loop forever during authentication.
                                client.SendTimeout = 10000;
                                client.ReceiveTimeout = 10000;
                                cummulativeConnectionCount++;

								var ipAddress = DnsHelper.GetAddress(client);

								lock (sessions)
                                {
                                    Status(Priority.Debug, $"{ipAddress} connected.  {sessions.Count + 1} connection(s).");
                                    // The count does not yet include this client; the throw lands
                                    // in the catch below, which closes the raw socket because no
                                    // session exists yet.
                                    if (sessions.Count > maxConnections)
                                    {
                                        throw new Exception($"Maximum connections exceeded. Closing connection from '{ipAddress}'...");
                                    }
                                }

                                var network = new NetworkStream(client);
                                var stream = new System.Net.Security.NegotiateStream(network);
                                // Authenticates with the service's own credentials;
                                // ProtectionLevel.None leaves the traffic unsigned and
                                // unencrypted, and Identification lets the server read the
                                // client's identity without acting as it. The stream serves only
                                // for identity: the Session is given the raw socket.
                                stream.AuthenticateAsServer(CredentialCache.DefaultNetworkCredentials, System.Net.Security.ProtectionLevel.None, TokenImpersonationLevel.Identification);
                                var principal = new WindowsPrincipal((WindowsIdentity)stream.RemoteIdentity);

                                session = new Session(client, principal, inQueue);
                                // Adding and notifying under one lock means the reader thread
                                // never scans a session that the manager has not yet been told
                                // about.
                                lock (sessions)
                                {
                                    sessions.Add(session);
                                    sessionManager.SessionOpened(session);
                                }
                            }
                            catch (Exception ex)
                            {
                                // During shutdown Accept fails because Stop closed the listener,
                                // so the error is not logged.
                                if (!signalClose)
                                {
                                    if (Logger.LogDebug)
                                    {
                                        Status(Priority.Error, $"Errored accepting client connection.\r\n{ex}");
                                    }
                                    else
                                    {
                                        Status(Priority.Error, $"Errored accepting client connection.  {ex.Message}");
                                    }
                                }

                                // A session exists only if the failure came after it was built;
                                // CloseSession then removes it, closes its socket and tells the
                                // manager.
                                if (session != null)
                                {
                                    CloseSession(session);
                                }
                                else
                                {
                                    client?.Close();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached only by errors that escape the per-client handling; setting
                        // failureTime makes Connect wait the full RECONNECT_TIMEOUT before
                        // rebinding, and all sessions are dropped.
                        Status(Priority.Error, $"{ex.Message}  Restarting server...");
                        isConnected = false;
                        failureTime = DateTime.Now;
                        CloseSessions();
                    }
                }

				server?.Close();

				isRunning = false;
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

		/// <summary>
		/// Monitors client input streams for data.
		/// </summary>
		private void ReaderThread()
        {
            try
            {
                while (!signalClose)
                {
                    var queryAvailableData = false;
                    lock (sessions)
                    {
                        var i = 0;
                        // The index moves on only after a successful check: CloseSession removes
                        // the entry, so the same index then holds the next session.
                        while (i < sessions.Count)
                        {
                            var session = sessions[i];
                            try
                            {
                                // A true result skips the wait below, so the next pass starts at
                                // once.
                                if (session.CheckInputStream())
                                {
                                    queryAvailableData = true;
                                }

                                i++;
                            }
                            catch (ObjectDisposedException)
                            {
                                CloseSession(session);
                            }
                            catch (System.IO.IOException)
                            {
                                CloseSession(session);
                            }
                            catch (Exception ex)
                            {
                                Status(Priority.Warning, $"{session.IpAddress} {ex.Message}");
                                CloseSession(session);
                            }
                        }
                    }

					if (!queryAvailableData)
					{
						// Waits (at most 100 ms) for any client's next packet rather than sleeping, so that a request is
						// answered as soon as it comes: a console waits for one after each monitor run that ends. A socket
						// holding part of a packet's length is readable, so Select would not wait: it is only read each pass.
						List<Socket> sockets;
						// The list is copied under the lock and Select runs outside it, so the
						// accept loop can add sessions while this thread waits.
						lock (sessions)
						{
							sockets = sessions.FindAll(session => !session.IsLengthPartial).ConvertAll(session => session.Socket);
						}

						try
						{
							// Select rejects an empty list, hence the plain sleep; its timeout is
							// in microseconds, 100000 being 100 ms.
							if (sockets.Count == 0)
								Thread.Sleep(100);
							else
								Socket.Select(sockets, null, null, 100000);
						}
						catch (Exception)
						{
							// a socket closed meanwhile: the next pass closes its session
							Thread.Sleep(100);
						}
					}
				}

				// Cleared on a normal end here and on an error in finally, so the wait loop in
				// Stop always ends.
				isReaderThreadRunning = false;
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
            finally
            {
                isReaderThreadRunning = false;
            }
        }

        /// <summary>
        /// Callers must hold the lock on sessions. The session is removed before its socket closes
        /// so the reader cannot pick it up again, and the logged count already excludes it.
        /// </summary>
        private void CloseSession(Session session)
        {
            sessions.Remove(session);
            session.CloseSocket();
            sessionManager.SessionClosed(session);
            Status(Priority.Debug, $"{session.IpAddress} disconnected.  {sessions.Count} connection(s).");
        }

        private void CloseSessions()
        {
            lock (sessions)
            {
                var i = 0;
                // No increment is needed: each CloseSession removes the entry at index 0 until the
                // list is empty.
                while (i < sessions.Count)
                {
                    CloseSession(sessions[i]);
                }
            }
        }

        private void Connect()
        {
            try
            {
                // With a failure at time t, no bind is tried before t plus ten minutes.
                if (failureTime.Ticks + RECONNECT_TIMEOUT <= DateTime.Now.Ticks)
                {
                    // No receive timeout on the listener: Windows does not apply it to Accept, Linux would make Accept
                    // fail every second. Stop closes the socket, which ends a waiting Accept.
                    server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    server.SendTimeout = SOCKET_TIMEOUT;
					server.NoDelay = true;

					IPEndPoint endPoint;
					// An empty BindAddress listens on all IPv4 interfaces; a malformed one makes
					// Parse throw, which starts the backoff like a failed bind.
					if (string.IsNullOrEmpty(Config.BindAddress))
					{
						endPoint = new IPEndPoint(IPAddress.Any, Config.Port);
					}
					else
					{
						endPoint = new IPEndPoint(IPAddress.Parse(Config.BindAddress), Config.Port);
					}
					
                    server.Bind(endPoint);
                    // The backlog allows up to MAX_CONNECTIONS connections waiting for Accept.
                    server.Listen(MAX_CONNECTIONS);
                    isConnected = true;

					Status(Priority.Debug, $"Started on {Config.TcpServerString}");
				}
            }
            catch (Exception ex)
            {
                // Drops the half-built listener; failureTime now delays the next attempt by
                // RECONNECT_TIMEOUT.
                server?.Close();

				failureTime = DateTime.Now;
                Status(Priority.Error, $"Unable to start on {Config.Port}.  {ex}");
            }
        }

		/// <summary>
		/// Prefixes every message so server lines can be told apart in the shared log.
		/// </summary>
		private void Status(Priority pri, string msg)
		{
			Logger.Log(pri, $"IPC Server: {msg}");
		}
	}
}
