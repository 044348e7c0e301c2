using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;

namespace ServerManager.Service.Syslog
{
    /// <summary>
    /// Receives syslog messages over UDP: one message a datagram (RFC 3164 / RFC 5426).
    /// </summary>
    public class UdpSyslogServer : BaseSyslogServer
    {
        private const int MAX_DATAGRAM = 65535;

        private Socket socket;

        public UdpSyslogServer(Dats dats) : base(dats)
        {
            SyslogServerHelper.IUdpSyslogServer = this;
            Bind();
        }

        protected override string Protocol => "UDP";
        protected override bool Enabled => dats.SyslogServerDat.UdpEnabled;
        protected override ushort Port => dats.SyslogServerDat.UdpPort;
        protected override string BindAddress => dats.SyslogServerDat.UdpBindAddress;

        protected override void Open(IPEndPoint endPoint)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(endPoint);
        }

        protected override void Listen()
        {
            byte[] buffer = new byte[MAX_DATAGRAM];

            while (!signalStop)
            {
                EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                int length = socket.ReceiveFrom(buffer, ref remote);

                stats.PacketReceiveCount++;
                stats.BytesReceiveCount += (uint)length;

                MessageReceived(((IPEndPoint)remote).Address, Encoding.UTF8.GetString(buffer, 0, length));
            }
        }

        protected override void Close()
        {
            Socket s = socket;
            socket = null;

            try
            {
                s?.Close();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnClientCacheChanged(int count)
        {
            stats.ActiveClientCount = count;
        }
    }
}
