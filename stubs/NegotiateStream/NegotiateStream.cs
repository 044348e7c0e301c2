// Stand-in for the Windows sign-in that System.Net.Security.NegotiateStream does (NTLM/Kerberos through SSPI). Mono
// does not have it (its AuthenticateAsClient/AuthenticateAsServer throw NotImplementedException). This file is
// compiled into ServerManager.Lib (the IPC client) and ServerManagerService (the IPC server), where it takes the
// place of the framework's class (warning CS0436); the callers stay as they are.
//
// The server learns who signed in the way this machine can prove it: a TCP connection from this same machine has an
// entry in /proc/net/tcp that names the user id owning the client's socket. RemoteIdentity is Mono's WindowsIdentity
// of that user, so WindowsPrincipal.IsInRole(Administrator) answers as Mono maps it (members of the group root).
// Refused, as a failed Windows sign-in is (AuthenticationException): a client on another machine (no entry, so
// nothing proves who it is) and a client that names explicit credentials (no password can be checked here).
// On the wire: the server sends one byte after accepting, 1 = signed in, 0 = refused; the client reads it.
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Principal;

namespace System.Net.Security
{
    internal class NegotiateStream
    {
        private readonly Stream innerStream;
        private IIdentity remoteIdentity;

        public NegotiateStream(Stream innerStream)
        {
            this.innerStream = innerStream;
        }

        public IIdentity RemoteIdentity
        {
            get { return remoteIdentity; }
        }

        public void AuthenticateAsClient(NetworkCredential credential, string targetName, ProtectionLevel requiredProtectionLevel, TokenImpersonationLevel allowedImpersonationLevel)
        {
            if (credential == null || !string.IsNullOrEmpty(credential.UserName))
                throw new AuthenticationException("Only the user who runs this program can sign in here: explicit credentials cannot be checked without Windows.");

            int verdict = innerStream.ReadByte();
            if (verdict != 1)
                throw new AuthenticationException("The server refused the sign-in.");
        }

        public void AuthenticateAsServer(NetworkCredential credential, ProtectionLevel requiredProtectionLevel, TokenImpersonationLevel requiredImpersonationLevel)
        {
            int uid = -1;
            Socket socket = GetSocket(innerStream);
            if (socket != null)
                uid = FindPeerUid((IPEndPoint)socket.LocalEndPoint, (IPEndPoint)socket.RemoteEndPoint);

            if (uid < 0)
            {
                innerStream.WriteByte(0);
                throw new AuthenticationException("The client's user cannot be proved: it does not connect from this machine.");
            }

            remoteIdentity = new WindowsIdentity(new IntPtr(uid));
            innerStream.WriteByte(1);
        }

        private static Socket GetSocket(Stream stream)
        {
            NetworkStream ns = stream as NetworkStream;
            if (ns == null)
                return null;
            PropertyInfo pi = typeof(NetworkStream).GetProperty("Socket", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (Socket)pi.GetValue(ns, null);
        }

        /// <summary>
        /// The user id of the established socket whose local end is the server's remote end and whose remote end is
        /// the server's local end; -1 when there is none (the peer is not on this machine).
        /// </summary>
        private static int FindPeerUid(IPEndPoint server, IPEndPoint peer)
        {
            if (!File.Exists("/proc/net/tcp"))
                return -1;

            foreach (string line in File.ReadAllLines("/proc/net/tcp"))
            {
                string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 8 || f[3] != "01") // 01 = ESTABLISHED
                    continue;
                if (IsEndPoint(f[1], peer) && IsEndPoint(f[2], server))
                    return int.Parse(f[7], CultureInfo.InvariantCulture);
            }
            return -1;
        }

        // "0100007F:1A6E": the IPv4 address as the kernel holds it (network order, printed as a host-order number), then the port.
        private static bool IsEndPoint(string text, IPEndPoint ep)
        {
            string[] parts = text.Split(':');
            if (parts.Length != 2 || parts[0].Length != 8)
                return false;
            long address = long.Parse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int port = int.Parse(parts[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return port == ep.Port && new IPAddress(address).Equals(ep.Address);
        }
    }
}
