using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;

namespace ServerManager.Service.Syslog
{
    /// <summary>
    /// Receives syslog messages over TCP (RFC 6587, non-transparent framing): each connection
    /// carries messages ended by one of the delimiters the settings allow (CRLF, CR, LF, NUL).
    /// Connections idle longer than TcpIdleTimeout seconds are closed by RemoveIdleConnections.
    /// </summary>
    public class TcpSyslogServer : BaseSyslogServer
    {
        private const int MAX_CONNECTIONS = 100;

        private Socket listener;
        private List<Connection> connections = new List<Connection>();

        public TcpSyslogServer(Dats dats) : base(dats)
        {
            SyslogServerHelper.ITcpSyslogServer = this;
            Bind();
        }

        protected override string Protocol => "TCP";
        protected override bool Enabled => dats.SyslogServerDat.TcpEnabled;
        protected override ushort Port => dats.SyslogServerDat.TcpPort;
        protected override string BindAddress => dats.SyslogServerDat.TcpBindAddress;

        protected override void Open(IPEndPoint endPoint)
        {
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(endPoint);
            listener.Listen(MAX_CONNECTIONS);
        }

        protected override void Listen()
        {
            while (!signalStop)
            {
                Socket client = listener.Accept();
                Connection connection = new Connection(this, client, dats.SyslogServerDat.TcpMessageDelimiter);

                lock (connections)
                {
                    connections.Add(connection);
                    stats.ActiveClientCount = connections.Count;
                    stats.CummulativeConnectionCount++;
                }

                connection.Start();
            }
        }

        protected override void Close()
        {
            Socket s = listener;
            listener = null;

            try
            {
                s?.Close();
            }
            catch (Exception)
            {
            }

            lock (connections)
            {
                foreach (Connection connection in connections.ToArray())
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Closes the connections that have sent nothing for TcpIdleTimeout seconds.
        /// </summary>
        public void RemoveIdleConnections()
        {
            long idleTicks = dats.SyslogServerDat.TcpIdleTimeout * TimeSpan.TicksPerSecond;
            long now = DateTime.Now.Ticks;

            lock (connections)
            {
                foreach (Connection connection in connections.ToArray())
                {
                    if (now - connection.LastReceived > idleTicks)
                    {
                        Status(Priority.Debug, string.Format("{0} idle, closing the connection.", connection.Address));
                        connection.Close();
                    }
                }
            }
        }

        private void Closed(Connection connection)
        {
            lock (connections)
            {
                connections.Remove(connection);
                stats.ActiveClientCount = connections.Count;
            }
        }

        private class Connection
        {
            private TcpSyslogServer server;
            private Socket socket;
            private TcpSyslogMessageDelimiters delimiters;
            private MemoryStream message = new MemoryStream();
            private byte previous;

            public long LastReceived = DateTime.Now.Ticks;
            public readonly IPAddress Address;

            public Connection(TcpSyslogServer server, Socket socket, TcpSyslogMessageDelimiters delimiters)
            {
                this.server = server;
                this.socket = socket;
                this.delimiters = delimiters;
                Address = ((IPEndPoint)socket.RemoteEndPoint).Address;
            }

            public void Start()
            {
                Thread thread = new Thread(Run);
                thread.IsBackground = true;
                thread.Name = "TcpSyslogConnection";
                thread.Start();
            }

            public void Close()
            {
                try
                {
                    socket.Close();
                }
                catch (Exception)
                {
                }
            }

            private void Run()
            {
                byte[] buffer = new byte[8192];

                try
                {
                    int length;

                    while ((length = socket.Receive(buffer)) > 0)
                    {
                        LastReceived = DateTime.Now.Ticks;
                        server.stats.PacketReceiveCount++;
                        server.stats.BytesReceiveCount += (uint)length;

                        for (int i = 0; i < length; i++)
                        {
                            Add(buffer[i]);
                        }
                    }

                    // A last message without its delimiter ends with the connection.
                    Deliver();
                }
                catch (Exception)
                {
                    // closed by the peer, by RemoveIdleConnections or by SignalStop
                }
                finally
                {
                    Close();
                    server.Closed(this);
                }
            }

            private void Add(byte b)
            {
                bool isDelimiter =
                    (b == 0 && (delimiters & TcpSyslogMessageDelimiters.Null) != 0) ||
                    (b == '\r' && (delimiters & TcpSyslogMessageDelimiters.CR) != 0) ||
                    (b == '\n' && (delimiters & TcpSyslogMessageDelimiters.LF) != 0) ||
                    (b == '\n' && previous == '\r' && (delimiters & TcpSyslogMessageDelimiters.CRLF) != 0);

                previous = b;

                if (isDelimiter)
                {
                    Deliver();
                }
                else
                {
                    message.WriteByte(b);
                }
            }

            private void Deliver()
            {
                int length = (int)message.Length;

                // CRLF alone leaves the CR at the end of the message.
                if (length > 0 && message.GetBuffer()[length - 1] == '\r' && (delimiters & TcpSyslogMessageDelimiters.CRLF) != 0)
                {
                    length--;
                }

                // Several delimiters in a row (CR LF with both allowed) end no further message.
                if (length > 0)
                {
                    server.MessageReceived(Address, Encoding.UTF8.GetString(message.GetBuffer(), 0, length));
                }

                message.SetLength(0);
            }
        }
    }
}
