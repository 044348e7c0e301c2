// Stand-in for Lextm.SharpSnmpLib.Messaging, which no package registry serves here: SNMP v1, v2c
// and v3 (USM) messages, their encoding, request/response over UDP and a UDP listener, written
// from the callers' needs (RFC 1157, RFC 3416, RFC 3412, RFC 3414).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib.Security;

namespace Lextm.SharpSnmpLib.Messaging
{
    public interface ISnmpPdu : ISnmpData
    {
        Integer32 RequestId { get; }
        Integer32 ErrorStatus { get; }
        Integer32 ErrorIndex { get; }
        IList<Variable> Variables { get; }
    }

    /// <summary>The PDUs that share the request-id / error-status / error-index / bindings layout.</summary>
    public sealed class SnmpPdu : ISnmpPdu
    {
        private readonly SnmpType type;

        public SnmpPdu(SnmpType type, int requestId, int errorStatus, int errorIndex, IList<Variable> variables)
        {
            this.type = type;
            RequestId = new Integer32(requestId);
            ErrorStatus = new Integer32(errorStatus);
            ErrorIndex = new Integer32(errorIndex);
            Variables = variables;
        }

        public SnmpType TypeCode { get { return type; } }
        public Integer32 RequestId { get; private set; }
        public Integer32 ErrorStatus { get; private set; }
        public Integer32 ErrorIndex { get; private set; }
        public IList<Variable> Variables { get; private set; }

        public byte[] ToBytes()
        {
            return Ber.Encode(type, Ber.Join(new ISnmpData[] { RequestId, ErrorStatus, ErrorIndex, Variable.ToSequence(Variables) }));
        }
    }

    /// <summary>The SNMPv1 trap PDU.</summary>
    public sealed class TrapV1Pdu : ISnmpPdu
    {
        public TrapV1Pdu(ObjectIdentifier enterprise, IP agent, Integer32 generic, Integer32 specific, TimeTicks timestamp, IList<Variable> variables)
        {
            Enterprise = enterprise;
            AgentAddress = agent;
            Generic = generic;
            Specific = specific;
            TimeStamp = timestamp;
            Variables = variables;
        }

        public SnmpType TypeCode { get { return SnmpType.TrapV1Pdu; } }
        public ObjectIdentifier Enterprise { get; private set; }
        public IP AgentAddress { get; private set; }
        public Integer32 Generic { get; private set; }
        public Integer32 Specific { get; private set; }
        public TimeTicks TimeStamp { get; private set; }
        public Integer32 RequestId { get { return new Integer32(0); } }
        public Integer32 ErrorStatus { get { return new Integer32(0); } }
        public Integer32 ErrorIndex { get { return new Integer32(0); } }
        public IList<Variable> Variables { get; private set; }

        public byte[] ToBytes()
        {
            return Ber.Encode(SnmpType.TrapV1Pdu, Ber.Join(new ISnmpData[] { Enterprise, AgentAddress, Generic, Specific, TimeStamp, Variable.ToSequence(Variables) }));
        }
    }

    /// <summary>A PDU with its v3 context (empty for v1 and v2c).</summary>
    public sealed class Scope
    {
        public Scope(ISnmpPdu pdu) : this(OctetString.Empty, OctetString.Empty, pdu) { }

        public Scope(OctetString contextEngineId, OctetString contextName, ISnmpPdu pdu)
        {
            ContextEngineId = contextEngineId;
            ContextName = contextName;
            Pdu = pdu;
        }

        public OctetString ContextEngineId { get; private set; }
        public OctetString ContextName { get; private set; }
        public ISnmpPdu Pdu { get; private set; }
    }

    public interface ISnmpMessage
    {
        VersionCode Version { get; }
        Scope Scope { get; }
        byte[] ToBytes();
    }

    /// <summary>An SNMP message of any version; the classes below name its kinds.</summary>
    public class SnmpMessage : ISnmpMessage
    {
        // v1 and v2c
        public OctetString Community { get; protected set; }

        // v3: header and user-based security parameters
        public int MessageId { get; protected set; }
        public int MaxSize { get; protected set; }
        public Levels Level { get; protected set; }
        public OctetString EngineId { get; protected set; }
        public int EngineBoots { get; protected set; }
        public int EngineTime { get; protected set; }
        public OctetString UserName { get; protected set; }
        internal IPrivacyProvider Privacy { get; set; }

        public VersionCode Version { get; protected set; }
        public Scope Scope { get; protected set; }

        internal SnmpMessage()
        {
        }

        /// <summary>A v1 or v2c message.</summary>
        protected void Init(VersionCode version, OctetString community, ISnmpPdu pdu)
        {
            if (version == VersionCode.V3)
                throw new ArgumentException("This constructor is for v1 and v2c", "version");
            Version = version;
            Community = community;
            Scope = new Scope(pdu);
        }

        /// <summary>A v3 request to the engine that the discovery report names.</summary>
        protected void Init(int messageId, OctetString userName, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report, ISnmpPdu pdu)
        {
            SnmpMessage r = report as SnmpMessage;
            if (r == null || r.EngineId == null)
                throw new ArgumentException("A v3 request needs the discovery report", "report");
            Version = VersionCode.V3;
            MessageId = messageId;
            MaxSize = maxMessageSize;
            UserName = userName;
            Privacy = privacy;
            Level = Levels.Reportable | (privacy.AuthenticationProvider.Authenticates ? Levels.Authentication : Levels.None) | (privacy.Encrypts ? Levels.Privacy : Levels.None);
            EngineId = r.EngineId;
            EngineBoots = r.EngineBoots;
            EngineTime = r.EngineTime;
            Scope = new Scope(r.EngineId, OctetString.Empty, pdu);
        }

        public byte[] ToBytes()
        {
            if (Version != VersionCode.V3)
                return new Sequence(new ISnmpData[] { new Integer32((int)Version), Community, Scope.Pdu }).ToBytes();

            bool auth = (Level & Levels.Authentication) != 0;
            bool priv = (Level & Levels.Privacy) != 0;
            Sequence scoped = new Sequence(new ISnmpData[] { Scope.ContextEngineId, Scope.ContextName, Scope.Pdu });
            byte[] privParams = new byte[0];
            ISnmpData scopedData = scoped;
            if (priv)
                scopedData = new OctetString(Privacy.Encrypt(scoped.ToBytes(), EngineId.GetRaw(), EngineBoots, EngineTime, out privParams));
            Sequence usm = new Sequence(new ISnmpData[] { EngineId, new Integer32(EngineBoots), new Integer32(EngineTime), UserName,
                new OctetString(auth ? new byte[12] : new byte[0]), new OctetString(privParams) });
            Sequence header = new Sequence(new ISnmpData[] { new Integer32(MessageId), new Integer32(MaxSize), new OctetString(new[] { (byte)Level }), new Integer32(3) });
            byte[] bytes = new Sequence(new ISnmpData[] { new Integer32(3), header, new OctetString(usm.ToBytes()), scopedData }).ToBytes();
            if (auth)
            {
                int at = MessageFactory.AuthParamsOffset(bytes);
                byte[] hash = Privacy.AuthenticationProvider.ComputeHash(bytes, EngineId.GetRaw());
                Buffer.BlockCopy(hash, 0, bytes, at, 12);
            }
            return bytes;
        }

        internal static SnmpMessage Create(SnmpType type)
        {
            switch (type)
            {
                case SnmpType.GetRequestPdu: return new GetRequestMessage();
                case SnmpType.GetNextRequestPdu: return new GetNextRequestMessage();
                case SnmpType.ResponsePdu: return new ResponseMessage();
                case SnmpType.TrapV1Pdu: return new TrapV1Message();
                case SnmpType.TrapV2Pdu: return new TrapV2Message();
                case SnmpType.ReportPdu: return new ReportMessage();
                default: return new SnmpMessage();
            }
        }

        internal void Fill(VersionCode version, OctetString community, Scope scope)
        {
            Version = version;
            Community = community;
            Scope = scope;
        }

        internal void FillV3(int messageId, int maxSize, Levels level, OctetString engineId, int boots, int time, OctetString userName, IPrivacyProvider privacy)
        {
            MessageId = messageId;
            MaxSize = maxSize;
            Level = level;
            EngineId = engineId;
            EngineBoots = boots;
            EngineTime = time;
            UserName = userName;
            Privacy = privacy;
        }
    }

    public sealed class GetRequestMessage : SnmpMessage
    {
        internal GetRequestMessage()
        {
        }

        public GetRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
        {
            Init(version, community, new SnmpPdu(SnmpType.GetRequestPdu, requestId, 0, 0, variables));
        }

        public GetRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
        {
            Init(messageId, userName, privacy, maxMessageSize, report, new SnmpPdu(SnmpType.GetRequestPdu, requestId, 0, 0, variables));
        }
    }

    public sealed class GetNextRequestMessage : SnmpMessage
    {
        internal GetNextRequestMessage()
        {
        }

        public GetNextRequestMessage(int requestId, VersionCode version, OctetString community, IList<Variable> variables)
        {
            Init(version, community, new SnmpPdu(SnmpType.GetNextRequestPdu, requestId, 0, 0, variables));
        }

        public GetNextRequestMessage(VersionCode version, int messageId, int requestId, OctetString userName, IList<Variable> variables, IPrivacyProvider privacy, int maxMessageSize, ISnmpMessage report)
        {
            Init(messageId, userName, privacy, maxMessageSize, report, new SnmpPdu(SnmpType.GetNextRequestPdu, requestId, 0, 0, variables));
        }
    }

    public sealed class ResponseMessage : SnmpMessage
    {
        internal ResponseMessage()
        {
        }
    }

    /// <summary>The answer to a discovery: it carries the agent's engine id, boots and time.</summary>
    public sealed class ReportMessage : SnmpMessage
    {
        internal ReportMessage()
        {
        }
    }

    public sealed class TrapV1Message : SnmpMessage
    {
        internal TrapV1Message()
        {
        }

        public ObjectIdentifier Enterprise { get { return ((TrapV1Pdu)Scope.Pdu).Enterprise; } }
    }

    /// <summary>
    /// A v2c or v3 trap. Enterprise is the trap's snmpTrapOID.0; the bindings of Scope.Pdu are the
    /// ones after the leading sysUpTime.0 and snmpTrapOID.0.
    /// </summary>
    public sealed class TrapV2Message : SnmpMessage
    {
        internal static readonly ObjectIdentifier SysUpTime = new ObjectIdentifier("1.3.6.1.2.1.1.3.0");
        internal static readonly ObjectIdentifier TrapOid = new ObjectIdentifier("1.3.6.1.6.3.1.1.4.1.0");

        internal TrapV2Message()
        {
        }

        /// <summary>
        /// A v2c trap to send: sysUpTime.0 (time, in hundredths of a second) and snmpTrapOID.0
        /// (enterprise) go on the wire before the variables.
        /// </summary>
        public TrapV2Message(int requestId, VersionCode version, OctetString community, ObjectIdentifier enterprise, uint time, IList<Variable> variables)
        {
            List<Variable> all = new List<Variable> { new Variable(SysUpTime, new TimeTicks(time)), new Variable(TrapOid, enterprise) };
            all.AddRange(variables);
            Init(version, community, new SnmpPdu(SnmpType.TrapV2Pdu, requestId, 0, 0, all));
            Enterprise = enterprise;
        }

        public ObjectIdentifier Enterprise { get; private set; }

        /// <summary>Takes sysUpTime.0 and snmpTrapOID.0 out of the bindings.</summary>
        internal void SplitStandardBindings()
        {
            ISnmpPdu pdu = Scope.Pdu;
            List<Variable> rest = new List<Variable>(pdu.Variables);
            if (rest.Count > 0 && rest[0].Id.Equals(SysUpTime))
                rest.RemoveAt(0);
            if (rest.Count > 0 && rest[0].Id.Equals(TrapOid) && rest[0].Data is ObjectIdentifier)
            {
                Enterprise = (ObjectIdentifier)rest[0].Data;
                rest.RemoveAt(0);
            }
            else
            {
                throw new SnmpException("The trap carries no snmpTrapOID.0");
            }
            Scope = new Scope(Scope.ContextEngineId, Scope.ContextName, new SnmpPdu(pdu.TypeCode, pdu.RequestId.ToInt32(), 0, 0, rest));
        }
    }

    /// <summary>Reads messages off the wire.</summary>
    public static class MessageFactory
    {
        /// <summary>Decodes one datagram. privacyOf finds a v3 user's keys (null: v3 is refused).</summary>
        public static ISnmpMessage ParseMessage(byte[] buffer, Func<OctetString, IPrivacyProvider> privacyOf)
        {
            Sequence top = DataFactory.CreateSnmpData(buffer) as Sequence;
            if (top == null || top.Length < 3 || !(top[0] is Integer32))
                throw new SnmpException("Not an SNMP message");
            VersionCode version = (VersionCode)((Integer32)top[0]).ToInt32();
            if (version == VersionCode.V1 || version == VersionCode.V2)
            {
                PduData pdu = top[2] as PduData;
                if (pdu == null || !(top[1] is OctetString))
                    throw new SnmpException("Bad community message");
                SnmpMessage m = SnmpMessage.Create(pdu.TypeCode);
                m.Fill(version, (OctetString)top[1], new Scope(ToPdu(pdu)));
                return Finish(m);
            }
            if (version != VersionCode.V3 || top.Length != 4)
                throw new SnmpException("Unsupported SNMP version " + (int)version);

            Sequence header = (Sequence)top[1];
            Levels level = (Levels)((OctetString)header[2]).GetRaw()[0];
            Sequence usm = (Sequence)DataFactory.CreateSnmpData(((OctetString)top[2]).GetRaw());
            OctetString engineId = (OctetString)usm[0];
            OctetString user = (OctetString)usm[3];
            byte[] authParams = ((OctetString)usm[4]).GetRaw();
            IPrivacyProvider privacy = DefaultPrivacyProvider.DefaultPair;
            if ((level & (Levels.Authentication | Levels.Privacy)) != 0)
            {
                privacy = privacyOf == null ? null : privacyOf(user);
                if (privacy == null)
                    throw new SnmpException("Unknown SNMPv3 user " + user);
            }
            if ((level & Levels.Authentication) != 0)
            {
                byte[] copy = (byte[])buffer.Clone();
                int at = AuthParamsOffset(copy, authParams);
                Array.Clear(copy, at, 12);
                if (!privacy.AuthenticationProvider.ComputeHash(copy, engineId.GetRaw()).SequenceEqual(authParams))
                    throw new SnmpException("SNMPv3 authentication failed");
            }
            Sequence scoped = top[3] as Sequence;
            if ((level & Levels.Privacy) != 0)
            {
                byte[] clear = privacy.Decrypt(((OctetString)top[3]).GetRaw(), engineId.GetRaw(),
                    ((Integer32)usm[1]).ToInt32(), ((Integer32)usm[2]).ToInt32(), ((OctetString)usm[5]).GetRaw());
                scoped = (Sequence)Ber.Read(new MemoryStream(clear));
            }
            PduData scopedPdu = (PduData)scoped[2];
            SnmpMessage v3 = SnmpMessage.Create(scopedPdu.TypeCode);
            v3.Fill(VersionCode.V3, null, new Scope((OctetString)scoped[0], (OctetString)scoped[1], ToPdu(scopedPdu)));
            v3.FillV3(((Integer32)header[0]).ToInt32(), ((Integer32)header[1]).ToInt32(), level, engineId,
                ((Integer32)usm[1]).ToInt32(), ((Integer32)usm[2]).ToInt32(), user, privacy);
            return Finish(v3);
        }

        private static ISnmpMessage Finish(SnmpMessage m)
        {
            TrapV2Message trap = m as TrapV2Message;
            if (trap != null)
                trap.SplitStandardBindings();
            return m;
        }

        private static ISnmpPdu ToPdu(PduData pdu)
        {
            List<ISnmpData> f = pdu.Items;
            if (pdu.TypeCode == SnmpType.TrapV1Pdu)
            {
                if (f.Count != 6)
                    throw new SnmpException("Bad trap PDU");
                return new TrapV1Pdu((ObjectIdentifier)f[0], (IP)f[1], (Integer32)f[2], (Integer32)f[3], (TimeTicks)f[4], Variable.FromSequence(f[5]));
            }
            if (f.Count != 4)
                throw new SnmpException("Bad PDU");
            return new SnmpPdu(pdu.TypeCode, ((Integer32)f[0]).ToInt32(), ((Integer32)f[1]).ToInt32(), ((Integer32)f[2]).ToInt32(), Variable.FromSequence(f[3]));
        }

        /// <summary>Where the 12 bytes of authentication parameters sit in an encoded v3 message.</summary>
        internal static int AuthParamsOffset(byte[] message, byte[] authParams = null)
        {
            byte[] marker = new byte[] { 0x04, 0x0C }.Concat(authParams ?? new byte[12]).ToArray();
            for (int i = 0; i + marker.Length <= message.Length; i++)
            {
                int j = 0;
                while (j < marker.Length && message[i + j] == marker[j])
                    j++;
                if (j == marker.Length)
                    return i + 2;
            }
            throw new SnmpException("No authentication parameters in the message");
        }
    }

    /// <summary>The v3 discovery request, answered by a report with the agent's engine data.</summary>
    public sealed class Discovery
    {
        private readonly SnmpMessage request;

        public Discovery(int messageId, int requestId, int maxMessageSize, SnmpType type)
        {
            DiscoveryMessage m = new DiscoveryMessage();
            m.Set(messageId, maxMessageSize, new SnmpPdu(type, requestId, 0, 0, new List<Variable>()));
            request = m;
        }

        public ReportMessage GetResponse(int timeout, IPEndPoint receiver)
        {
            ReportMessage report = request.GetResponse(timeout, receiver) as ReportMessage;
            if (report == null || report.EngineId == null || report.EngineId.GetRaw().Length == 0)
                throw new SnmpException("The agent answered the discovery without a report");
            return report;
        }

        private sealed class DiscoveryMessage : SnmpMessage
        {
            internal void Set(int messageId, int maxSize, ISnmpPdu pdu)
            {
                Version = VersionCode.V3;
                FillV3(messageId, maxSize, Levels.Reportable, OctetString.Empty, 0, 0, OctetString.Empty, DefaultPrivacyProvider.DefaultPair);
                Scope = new Scope(OctetString.Empty, OctetString.Empty, pdu);
            }
        }
    }

    public static class SnmpMessageExtension
    {
        public static ISnmpPdu Pdu(this ISnmpMessage message)
        {
            return message.Scope.Pdu;
        }

        /// <summary>
        /// Sends the request to the agent and waits up to timeout milliseconds for its answer, which
        /// is matched by message id (v3) or request id. A v3 report other than a discovery's
        /// answer (unknown user, wrong keys ...) is raised as an exception.
        /// </summary>
        public static ISnmpMessage GetResponse(this ISnmpMessage request, int timeout, IPEndPoint receiver)
        {
            SnmpMessage sent = request as SnmpMessage;
            bool discovery = sent != null && sent.Version == VersionCode.V3 && sent.UserName != null && sent.UserName.GetRaw().Length == 0;
            byte[] bytes = request.ToBytes();
            using (Socket socket = new Socket(receiver.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.ReceiveTimeout = timeout > 0 ? timeout : 0;
                socket.Connect(receiver);
                socket.Send(bytes);
                DateTime until = DateTime.UtcNow.AddMilliseconds(timeout > 0 ? timeout : int.MaxValue);
                byte[] buffer = new byte[65536];
                while (true)
                {
                    int count;
                    try
                    {
                        count = socket.Receive(buffer);
                    }
                    catch (SocketException ex)
                    {
                        if (ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.WouldBlock)
                            throw new TimeoutException(string.Format("No answer from {0} within {1} ms", receiver, timeout));
                        throw;
                    }
                    ISnmpMessage reply;
                    try
                    {
                        reply = MessageFactory.ParseMessage(buffer.Take(count).ToArray(), user => sent == null ? null : sent.Privacy);
                    }
                    catch (SnmpException)
                    {
                        if (DateTime.UtcNow > until)
                            throw new TimeoutException(string.Format("No answer from {0} within {1} ms", receiver, timeout));
                        continue;
                    }
                    SnmpMessage r = reply as SnmpMessage;
                    bool matches = request.Version == VersionCode.V3
                        ? r.MessageId == sent.MessageId
                        : reply.Pdu().RequestId.ToInt32() == request.Pdu().RequestId.ToInt32();
                    if (!matches)
                        continue;
                    if (reply is ReportMessage && !discovery)
                    {
                        Variable v = reply.Pdu().Variables.FirstOrDefault();
                        throw new SnmpException("The agent refused the request: " + (v == null ? "report" : Messenger.ReportName(v.Id)));
                    }
                    return reply;
                }
            }
        }
    }

    public static class Messenger
    {
        private static int messageId = new Random().Next(1, 100000);
        private static int requestId = new Random().Next(1, 100000);

        /// <summary>The largest UDP payload.</summary>
        public const int MaxMessageSize = 65507;

        public static int NextMessageId { get { return Interlocked.Increment(ref messageId); } }
        public static int NextRequestId { get { return Interlocked.Increment(ref requestId); } }

        /// <summary>GET over v1 or v2c. An error status in the answer is raised as an exception.</summary>
        public static IList<Variable> Get(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            ISnmpMessage reply = new GetRequestMessage(NextRequestId, version, community, variables).GetResponse(timeout, endpoint);
            ISnmpPdu pdu = reply.Pdu();
            if (pdu.ErrorStatus.ToInt32() != 0)
                throw new SnmpException(string.Format("Error in response: {0} (index {1})", pdu.ErrorStatus.ToErrorCode(), pdu.ErrorIndex));
            return pdu.Variables;
        }

        /// <summary>Sends a v2c trap over UDP; a trap gets no answer.</summary>
        public static void SendTrapV2(int requestId, VersionCode version, IPEndPoint receiver, OctetString community, ObjectIdentifier enterprise, uint timestamp, IList<Variable> variables)
        {
            byte[] bytes = new TrapV2Message(requestId, version, community, enterprise, timestamp, variables).ToBytes();
            using (UdpClient udp = new UdpClient(receiver.AddressFamily))
            {
                udp.Send(bytes, bytes.Length, receiver);
            }
        }

        public static Discovery GetNextDiscovery(SnmpType type)
        {
            return new Discovery(NextMessageId, NextRequestId, MaxMessageSize, type);
        }

        internal static string ReportName(ObjectIdentifier id)
        {
            string[] names = { null, "unsupportedSecLevels", "notInTimeWindows", "unknownUserNames", "unknownEngineIDs", "wrongDigests", "decryptionErrors" };
            uint[] n = id.ToNumerical();
            string prefix = "1.3.6.1.6.3.15.1.1.";
            if (id.ToString().StartsWith(prefix) && n.Length > 9 && n[9] < names.Length && n[9] > 0)
                return "usmStats" + char.ToUpper(names[n[9]][0]) + names[n[9]].Substring(1);
            return id.ToString();
        }
    }

    /// <summary>A UDP listener on one or more end points, handing each message it decodes on.</summary>
    public sealed class Listener : IDisposable
    {
        private readonly List<IPEndPoint> bindings = new List<IPEndPoint>();
        private readonly List<Socket> sockets = new List<Socket>();

        public Listener()
        {
            Users = new UserRegistry();
        }

        public UserRegistry Users { get; private set; }

        public bool Active { get; private set; }

        public void AddBinding(IPEndPoint endpoint)
        {
            lock (bindings)
                bindings.Add(endpoint);
        }

        /// <summary>Raised on a listener thread for each message read; bad datagrams are dropped.</summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public void Start()
        {
            lock (sockets)
            {
                if (Active)
                    return;
                try
                {
                    foreach (IPEndPoint ep in bindings)
                    {
                        Socket s = new Socket(ep.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                        sockets.Add(s);
                        s.Bind(ep);
                        Thread t = new Thread(() => Receive(s)) { IsBackground = true, Name = "SNMP listener " + ep };
                        t.Start();
                    }
                }
                catch
                {
                    CloseSockets();
                    throw;
                }
                Active = true;
            }
        }

        public void Stop()
        {
            lock (sockets)
            {
                CloseSockets();
                Active = false;
            }
        }

        private void CloseSockets()
        {
            foreach (Socket s in sockets)
                s.Close();
            sockets.Clear();
        }

        private void Receive(Socket socket)
        {
            byte[] buffer = new byte[65536];
            while (true)
            {
                EndPoint remote = new IPEndPoint(socket.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                int count;
                try
                {
                    count = socket.ReceiveFrom(buffer, ref remote);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    lock (sockets)
                    {
                        if (!sockets.Contains(socket))
                            return;
                    }
                    continue;
                }
                ISnmpMessage message;
                try
                {
                    message = MessageFactory.ParseMessage(buffer.Take(count).ToArray(), Users.Find);
                }
                catch (Exception)
                {
                    continue;
                }
                EventHandler<MessageReceivedEventArgs> handler = MessageReceived;
                if (handler != null)
                    handler(this, new MessageReceivedEventArgs((IPEndPoint)remote, message, socket));
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(IPEndPoint sender, ISnmpMessage message, Socket binding)
        {
            Sender = sender;
            Message = message;
            Binding = binding;
        }

        public IPEndPoint Sender { get; private set; }
        public ISnmpMessage Message { get; private set; }
        public Socket Binding { get; private set; }
    }
}
