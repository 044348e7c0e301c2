/*
 * Checks a host's reachability by building an ICMP echo request by hand, sending it over a raw
 * IPv4 socket and timing the matching echo reply. Execute fills in the header and a
 * counting-pattern payload, checksums them with CalculateChecksum and resolves the host to an IPv4
 * address. It then reads packets until one has the echo-reply type, its own id and sequence 0,
 * while CheckTimeout bounds the wait. The reply's checksum and payload are then verified, and the
 * round-trip time is stored in a PingResult. IcmpHeader and Ipheader read the received bytes at
 * fixed offsets that assume a 20-byte IP header.
 */
using System;
using System.Net;
using System.Net.Sockets;
using ServerManager.Lib;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Ping;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ping
{
    // 
    // References:
    // http://www.faqs.org/rfcs/
    // rfc792.html - INTERNET CONTROL MESSAGE PROTOCOL
    // rfc791.html - INTERNET PROTOCOL
    //
    public class PingMonitor : BaseServerMonitor
    {
        /// <summary>
        /// Type 8 is sent, and the receive loop accepts only replies of type 0.
        /// </summary>
        private const byte ICMP_ECHO_TYPE = 8;
        private const byte ICMP_ECHO_REPLY_TYPE = 0;
        private const byte ICMP_ECHO_CODE = 0;
        
        private const int MAX_PACKET_LENGTH = 4096;
        /// <summary>
        /// 4096 minus the 20-byte IP header and the 8-byte ICMP header leaves 4068 payload bytes,
        /// so a full reply still fits the 4096-byte receive buffer.
        /// </summary>
        private const int MAX_BUFFER_LENGTH = MAX_PACKET_LENGTH - 20 - 8;
        /// <summary>
        /// ICMP has no ports; a random port in this range only fills the IPEndPoint that SendTo
        /// needs.
        /// </summary>
        private const int MIN_PORT = 1025;
        private const int MAX_PORT = 65535;
    
        /// <summary>
        /// Static, so each Execute on any instance takes the next id; as an unchecked UInt16 it
        /// wraps from 65535 to 0.
        /// </summary>
        private static UInt16 transactionId = 1;
        
		private PingTemplateCfg cfg;

		#region Constructor
        public PingMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer) : base (hostCfg, templateCfg, startDateTime, observer) { }
		#endregion // Constructor

		/// <summary>
		/// Executes the ping routine.
		/// </summary>
		protected override MonitorResult Execute()
		{
			PingResult result = new PingResult();
			Socket socket = null;
			try
			{
                cfg = (PingTemplateCfg)templateCfg.BaseCfg;

                // Setup the Icmp header.
				int length = cfg.BufferLength < MAX_BUFFER_LENGTH ? cfg.BufferLength : MAX_BUFFER_LENGTH;
                // Each payload byte holds its own index cast to byte, so the pattern repeats every
                // 256 bytes: a 300-byte buffer ends with 0..43.
                byte[] buffer = new byte[length];
                int index;
                for (index = 0; index < buffer.Length; index++)
                    buffer[index] = (byte)index;

                // Bytes 0-7 are the ICMP header (type, code, checksum, id, sequence), and the
                // payload follows.
                byte[] packet = new byte[8 + buffer.Length];

                packet[0] = ICMP_ECHO_TYPE;
                packet[1] = ICMP_ECHO_CODE;
                UInt16 id = transactionId++;
                // Multi-byte fields are written high byte first, in network order.
                packet[4] = (byte)(id >> 8);
                packet[5] = (byte)(id);
                // Use sequence number 0. The first ICMP echo reply that comes in should have seq = 0.
                // Any other replies are considered unrelated and discarded.
                UInt16 seq = 0;
                packet[6] = (byte)(seq >> 8);
                packet[7] = (byte)(seq);

                index = 0;
                for (int n = 0; n < buffer.Length; n++)
                    packet[8 + index++] = buffer[n];

                // The checksum is computed while bytes 2 and 3 are still zero from the new array,
                // and only then written in.
                UInt16 checksum = CalculateChecksum(packet, packet.Length);
                packet[2] = (byte)(checksum >> 8);
                packet[3] = (byte)(checksum);

				// Send and receive the packet.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
                // Both timeouts are in milliseconds; a ReceiveFrom that waits longer throws a
                // SocketException, which this method does not catch.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, (int)cfg.Timeout);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, (int)cfg.Timeout);

                IPEndPoint EPhost = null;

                Random		R   = new Random((int)(DateTime.Now.Ticks));
                UInt16      Port= (UInt16)(R.Next(MIN_PORT,MAX_PORT)); 
                // An IP literal is used directly. A name is resolved and its first IPv4 address
                // taken, because the socket is InterNetwork only.
                if (DnsHelper.IsIp(hostCfg.Host))
                    EPhost = new IPEndPoint(IPAddress.Parse(hostCfg.Host), Port);//<== no need for DNS lookup here since we're using raw sockets
                else
                {
                    IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(hostCfg.Host);
                    foreach (IPAddress curAddress in hostEntry.AddressList)
                    {
                        if (curAddress.AddressFamily == AddressFamily.InterNetwork)
                        {
                            EPhost = new IPEndPoint (curAddress, Port);
                            break;
                        }
                    }
                    if (EPhost == null)
                        throw new Exception ("Missing IPv4 end point.");
                }
                // Timing starts just before the send, so the round trip includes the send.
                DateTime startDT = DateTime.Now;
       
                if (socket.SendTo(packet, EPhost) == -1)
                    throw new Exception ("Socket.SendTo returned -1.");
                byte[] reply = new byte[MAX_PACKET_LENGTH];
                EndPoint ep = EPhost;
                int nBytesReceived = -1;
                do
                {
                    // A raw ICMP socket receives every ICMP packet for this machine, including
                    // replies to other pings, so packets that don't match are skipped and the next
                    // one is read. Each skip calls CheckTimeout, which ends the loop by throwing
                    // once the configured timeout has passed.
                    nBytesReceived = socket.ReceiveFrom(reply, ref ep);
                    // Handle timeout
                    if (nBytesReceived == -1)
                        CheckTimeout(startDT);
			                	
                    //Check the rest of the packet
                    else if (nBytesReceived < (Ipheader.LENGTH+IcmpHeader.LENGTH))
                        CheckTimeout(startDT);
                    else
                    {
                        // Analyse the bytes received...
                        Ipheader ipHeader = new Ipheader(reply);
                        // Reads the ICMP header at offset 20; the length check above ensures at
                        // least 28 bytes.
                        IcmpHeader icmpHeader = new IcmpHeader(reply);
                        if (icmpHeader.type != ICMP_ECHO_REPLY_TYPE)
                            CheckTimeout(startDT);
                        else if (icmpHeader.id != id)
                            CheckTimeout(startDT);
                        else if (icmpHeader.sequence != seq)
                            CheckTimeout(startDT);
                        else
                            break;
                    }
			    } while (true);

                DateTime endDT = DateTime.Now;
                // E.g. a 32-byte payload arrives as 60 bytes, and 60 - 20 gives a 40-byte ICMP
                // message.
                int nIcmpPacketLength = nBytesReceived - Ipheader.LENGTH;
                // The checksum covers only the ICMP message, which starts after the IP header.
                if (!ValidateChecksum(reply, Ipheader.LENGTH, nIcmpPacketLength))
                    throw new Exception ("Checksum failed.");

                // Make sure the bytes received contain the same bytes that were sent.
                byte[] receivedBuffer = new byte[nIcmpPacketLength-IcmpHeader.LENGTH];
                index = 0;
                // Copies from offset 28 to the end; with 60 bytes received, those are the 32
                // payload bytes.
                for (int i = Ipheader.LENGTH+IcmpHeader.LENGTH; i < nBytesReceived; i++)
                    receivedBuffer[index++] = reply[i];
                if (!ByteHelper.IsEquivelent(buffer, receivedBuffer))
                    throw new Exception ("Received an invalid payload.");

                // The cast truncates to whole milliseconds, e.g. 12.8 ms becomes 12.
                TimeSpan period = new TimeSpan(endDT.Ticks-startDT.Ticks);
                result.RoundTripTime = (UInt32)period.TotalMilliseconds;

                // A reply later than the timeout is treated as degraded; the exception's text
                // comes from result.Message.
                if (result.RoundTripTime > cfg.Timeout)
                    throw new MonitorException (result.Message);

                result.MonitorState = MonitorStates.OK;
                result.EndTime = DateTime.Now;
			}
			catch(MonitorException me)
			{
				// Only MonitorException becomes a Critical result here; TimeoutException,
				// SocketException and other exceptions leave Execute to its caller.
				result.Exception = new MonitorException (String.Format ("Degraded network performance detected while pinging {0}. {1}", hostCfg.LongDisplay, me.Message));
				result.MonitorState = MonitorStates.Critical;
                Status (Priority.Alert, result.Exception.Message);
			}
			finally
			{
				// The raw socket is closed on every path, including thrown exceptions.
				if (socket != null)
					socket.Close();
			}
			return result;
		}
        /// <summary>
        /// Integer milliseconds must exceed cfg.Timeout: with a 1000 ms timeout, 1000.9 ms elapsed
        /// counts as 1000 and passes, while 1001 ms throws.
        /// </summary>
        private void CheckTimeout(DateTime startDT)
        {
			long ticks = DateTime.Now.Ticks-startDT.Ticks;
            if ((ticks/TimeSpan.TicksPerMillisecond) > cfg.Timeout)
                throw new System.TimeoutException(String.Format("Timeout expired.  TimeSpan: {0}", new TimeSpan(ticks).ToDetailString()));
        }
        /// <summary>
        /// Adds the data as big-endian 16-bit words, padding an odd last byte with a zero low byte.
        /// It then folds the carries into the low 16 bits and complements the result. E.g. words
        /// 0x0800 and 0x0001 sum to 0x0801, which gives 0xF7FE.
        /// </summary>
        private UInt16 CalculateChecksum(Byte[] buf, int len)
        {
            UInt16 word16;
            UInt32 sum = 0;
            int i;

            // make 16 bit words out of every two adjacent 8 bit words in the packet
            // and add them up
            for (i = 0; i < len; i = i + 2)
            {
                word16 = (UInt16)(buf[i] << 8);
                word16 = (UInt16)(word16 & 0xff00);
                if (i + 1 < len)
                    word16 = (UInt16)(word16 + (buf[i + 1] & 0xff));
                sum = sum + (UInt32)word16;
            }

            // take only 16 bits out of the 32 bit sum and add up the carries
            while (sum >> 16 > 0)
                sum = (sum & 0xFFFF) + (sum >> 16);

            // one's complement the result
            sum = ~sum;
            return (UInt16)sum;
        }
        /// <summary>
        /// Runs the same sum over the received ICMP message, checksum field included, without the
        /// final complement. An intact message sums to 0xFFFF, the value 65535 that MAX_PORT also
        /// holds.
        /// </summary>
        private bool ValidateChecksum(Byte[] buf, int offset, int len)
        {
            UInt16 word16;
            UInt32 sum = 0;
            int i;

            // make 16 bit words out of every two adjacent 8 bit words in the packet
            // and add them up
            for (i = offset; i < offset + len; i = i + 2)
            {
                word16 = (UInt16)(buf[i] << 8);
                word16 = (UInt16)(word16 & 0xff00);
                if (i + 1 < offset + len)
                    word16 = (UInt16)(word16 + (buf[i + 1] & 0xff));
                sum = sum + (UInt32)word16;
            }

            // take only 16 bits out of the 32 bit sum and add up the carries
            while (sum >> 16 > 0)
                sum = (sum & 0xFFFF) + (sum >> 16);

            return ((UInt16)sum == MAX_PORT);
        }
	}
    /// <summary>
    /// Reads type, code, checksum, id and sequence as big-endian values from bytes 20-27 of a
    /// received packet, so buf must hold at least 28 bytes.
    /// </summary>
    public class IcmpHeader
    {
        public const int LENGTH = 8; // The ICMP header is in net style form.
        public byte type;
        public byte code;
        public UInt16 checkSum;
        public UInt16 id;
        public UInt16 sequence;
        public IcmpHeader (byte[] buf)
        {
            int index = Ipheader.LENGTH;
			type = buf[index++];
			code = buf[index++];
			checkSum = (UInt16)(buf[index++]<<8);
			checkSum |= (UInt16)buf[index++];
			id = (UInt16)(buf[index++]<<8);
			id |= (UInt16)buf[index++];
			sequence = (UInt16)(buf[index++]<<8);
			sequence |= (UInt16)buf[index++];
        }
    }

    /// <summary>
    /// Holds fields read from the first 20 bytes of a received packet, a layout with no IP options.
    /// </summary>
    public class Ipheader
    {
        public const int LENGTH = 20; // The IP header is in net style form.
        public byte byVerLen;
        public byte byTos;
        public UInt16 nTotalLength;
        public UInt16 nId;
        public UInt16 nOffset;
        public byte byTtl;
        public byte byProtocol;
        public UInt16 nChecksum;
        public UInt32 nSrcAddr;
        public UInt32 nDestAddr;
        public Ipheader (byte[] buf)
        {
            int index = 0;

			// Byte 0 packs the IP version and header length together.
			byVerLen = buf[index++];
			byTos = buf[index++];
			nTotalLength = (UInt16)(buf[index++]<<8);
			nTotalLength |= (UInt16)buf[index++];
			nId = (UInt16)(buf[index++]<<8);
			nId |= (UInt16)buf[index++];
			nOffset = (UInt16)(buf[index++]<<8);
			nOffset |= (UInt16)buf[index++];
			byTtl = buf[index++];
			nChecksum = (UInt16)(buf[index++]<<8);
			nChecksum |= (UInt16)buf[index++];
			nSrcAddr = (UInt16)(buf[index++]<<24);
			nSrcAddr |= (UInt16)(buf[index++]<<16);
			nSrcAddr |= (UInt16)(buf[index++]<<8);
			nSrcAddr |= (UInt16)buf[index++];
			nDestAddr = (UInt16)(buf[index++]<<24);
			nDestAddr |= (UInt16)(buf[index++]<<16);
			nDestAddr |= (UInt16)(buf[index++]<<8);
			nDestAddr |= (UInt16)buf[index++];
        }
    }
}
