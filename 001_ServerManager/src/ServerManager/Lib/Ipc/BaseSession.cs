/*
 * Reads and writes length-framed packets on a connected socket and hands each complete inbound
 * packet, header included, to a subclass through NotifyListener. The inbound frame is a one-byte
 * version, then a four-byte little-endian payload length, then the payload. CheckInputStream moves
 * through three stages (version, length, payload) using only bytes the socket already holds, so it
 * never waits for more data and can be polled again and again. A payload that arrives in pieces
 * builds up in inPacket across calls, and the stage stays at payload after delivery until Reset is
 * called. Sends from several threads are serialized by a lock on sendMonitor, whose pending flag
 * and start time let IsSendBlocked spot a stalled send, and a failed send stores its exception for
 * the next CheckInputStream to rethrow.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;

namespace ServerManager.Lib.Ipc
{
	/// <summary>
	/// A socket session carrying framed NLP packets.
	/// </summary>
	public abstract class BaseSession
	{
		#region constants...

		/// <summary>
		/// Receive stages held in recvState; a header is read in this order, so the stage only
		/// moves forward until Reset sets it back to CONN_VERSION_RECV.
		/// </summary>
		const int CONN_VERSION_RECV = 0;
		const int CONN_LENGTH_RECV = 1;
		const int CONN_PAYLOAD_RECV = 2;

		#endregion constants...

		#region state...

		/// <summary>
		/// Shared by the sending threads and by callers of IsSendBlocked; Send holds a lock on this
		/// instance for as long as the pending flag is set.
		/// </summary>
		class SendMonitor
		{
			public bool IsSendPending;
			public DateTime LastSendTime;
		}

		protected SocketStates state;

		/// <summary>
		/// The current packet's five header bytes: index 0 is the version and 1 to 4 the payload
		/// length; they are copied to the front of every delivered packet.
		/// </summary>
		byte[] header;
		/// <summary>
		/// Collects a payload that arrives over several calls; it is null while no partial packet
		/// is pending.
		/// </summary>
		MemoryStream inPacket;
		DateTime startuptime;

		/// <summary>
		/// Counts bytes written to inPacket, header included, so a payload is complete when this
		/// reaches 5 + payloadlen.
		/// </summary>
		int inPacketPos;
		int payloadlen;
		int recvState;
		int version;

		protected Socket s;
		protected string ipAddress;
		protected string hostName;

		int connectionId;
		SendMonitor sendMonitor = new SendMonitor();
		/// <summary>
		/// Set by a failed send and rethrown by the next CheckInputStream, so the reader sees the
		/// send's own error instead of a generic one.
		/// </summary>
		Exception socketClosedException;

		int totalBytesSent = 0;
		int totalBytesRecv = 0;
		#endregion state...

		/// <summary>
		/// Hands a complete packet to the listener.
		/// </summary>
		protected abstract void NotifyListener( MemoryStream packet );

		/// <summary>
		/// Ctor.
		/// </summary>
		protected BaseSession(Socket s)
		{
			this.s = s;
			ipAddress = DnsHelper.GetAddress( s.RemoteEndPoint );

			// resolve the hostname...

			try
			{
				// A reverse lookup can fail for an address with no name; the address string is
				// then used as the host name.
				hostName = Dns.GetHostEntry( ipAddress ).HostName;
			}
			catch( Exception )
			{
				// no big deal...
				hostName = ipAddress;
			}

			// Taken from a shared counter, so each session gets a distinct id in its log lines
			// until the counter wraps.
			connectionId = Ipc.ConnectionId.NextId;
			recvState = CONN_VERSION_RECV;
			header = new byte[ 1 + 4 ];				// VERSION + Length
			state = SocketStates.Open;
			startuptime = DateTime.Now;
		}

		public string IpAddress
		{
			get { return ipAddress; }
		}

		public string HostName
		{
			get { return hostName; }
		}

		public SocketStates State
		{
			get { return state; }
		}

		public Socket Socket
		{
			get { return s; }
		}

		/// <summary>
		/// The last CheckInputStream left 1 to 3 bytes of a packet's length unread: the socket stays readable, so a wait
		/// for input on it returns at once.
		/// </summary>
		public bool IsLengthPartial { get; private set; }

		public int TotalBytesRecv
		{
			get { return totalBytesRecv; }
		}

		public int TotalBytesSent
		{
			get { return totalBytesSent; }
		}
		/// <summary>
		///		Try reading the input stream.  A return code of true means a packet
		///		was delivered, and you should call again if you want.  When false,
		///		the socket had not data and you should not call again.
		/// </summary>
		/// <returns>Packet delivered.</returns>
		public virtual bool CheckInputStream()
		{
			bool bRetVal = false;

			// Socket is currently being or already closed...

			if( state == SocketStates.Closed )
			{
				// if an exception was thrown during a read, let that exception
				// be thrown here.  If that's not the case, then just toss an
				// exception.

				if( socketClosedException != null )
				{
					throw socketClosedException;
				}
				else
				{
					throw new IOException( "The socket was closed." );
				}
			}		

			// Readable with nothing to read: the other end closed the connection (a wait for input would not wait).

			if( s.Poll( 0, SelectMode.SelectRead ) && s.Available == 0 )
			{
				throw new IOException( "The socket was closed." );
			}

			// Anything?  Loop on the message receiver until we don't have
			// a packet...

			if( recvState == CONN_VERSION_RECV && s.Available >= 1 )
			{
				// Only one byte is read here, so the length stage can wait separately until all
				// four length bytes are buffered.
				s.Receive( header, 0, 1, SocketFlags.None );
				version = header[0];
				recvState = CONN_LENGTH_RECV;
			}

			if( recvState == CONN_LENGTH_RECV )
			{
				// Only version 1 framing is known; any other first byte throws and leaves the
				// stage at CONN_LENGTH_RECV, so later calls throw again.
				switch( version )
				{
					case 1:
					{
						if( s.Available >= 4 )
						{
							s.Receive( header, 1, 4, SocketFlags.None );
							// Little-endian: the bytes 10 00 00 00 give 16, and a top byte of 0x80
							// or more gives a negative value, which is rejected below.
							payloadlen = header[1] | (header[2] << 8) | (header[3] << 16) | (header[4] << 24);

							// The upper bound keeps 5 + payloadlen from overflowing an int when
							// the buffer is sized and when completion is tested.
							if( payloadlen < 0 || payloadlen > Int32.MaxValue - header.Length )
							{
								throw new Exception( "Invalid NLP length" );
							}

							recvState = CONN_PAYLOAD_RECV;
						}

						// True when only 1 to 3 length bytes have arrived: too few to read, yet
						// they keep the socket readable, so a caller waiting on it must not count
						// that as new data.
						IsLengthPartial = recvState == CONN_LENGTH_RECV && s.Available > 0;

						// Blow out of Switch...

						break;
					}

					default:
						throw new Exception( "Invalid NLP version" );
				}
			}

			if( recvState == CONN_PAYLOAD_RECV )
			{
				int availableBytes = s.Available;

				// A zero-length payload is a header-only packet, and its five header bytes are
				// delivered at once without reading the socket.
				if( inPacket == null && payloadlen == 0 )
				{
					// call the event

					MemoryStream ms = new MemoryStream( 5 );
					ms.Write( header, 0, 5 );

					totalBytesRecv += (int)ms.Length;

					if( Logger.LogIpcPackets == true )
					{
						LogPacketRecv( ms );
					}

					ms.Seek( 0, SeekOrigin.Begin );
					NotifyListener( ms );

					bRetVal = true;
				}
				else if( inPacket == null && payloadlen <= availableBytes )
				{
					// Get the packet...

					byte[] payload = new byte[ payloadlen ];
					// The whole payload is already buffered, so it is read in one call and
					// delivered with the header in front.
					s.Receive( payload, 0, payload.Length, SocketFlags.None );
				
					// call the event...

					MemoryStream ms = new MemoryStream( 5 + payloadlen );
					ms.Write( header, 0, 5 );
					ms.Write( payload, 0, payloadlen );

					totalBytesRecv += (int)ms.Length;

					if( Logger.LogIpcPackets == true )
					{
						LogPacketRecv( ms );
					}

					ms.Seek( 0, SeekOrigin.Begin );
					NotifyListener( ms );

					bRetVal = true;
				}
				else if( availableBytes > 0 || (availableBytes == 0 && payloadlen == 0) )
				{
					if( inPacket == null )
					{
						// First piece of a payload: the buffer starts with the header, so the
						// listener gets the same layout as when the payload is read in one go.
						inPacket    = new MemoryStream();
						inPacket.Write( header, 0, 5 );
						inPacketPos = 5;
					}

					// Reads no more than the rest of this packet, so the next packet's bytes stay
					// in the socket. Example: payloadlen 100 with 40 bytes stored (inPacketPos 45)
					// needs 60, and with 80 available only 60 are read.
					int packetNeed = payloadlen - (inPacketPos - 5);
					byte [] chunk = new byte[(availableBytes > packetNeed) ? packetNeed : availableBytes];
					s.Receive( chunk, 0, chunk.Length, SocketFlags.None );
					inPacket.Write( chunk, 0, chunk.Length );
					inPacketPos += chunk.Length;

					// Once complete, inPacket is delivered but not cleared here; Reset clears it
					// before the next packet.
					if( inPacketPos == 5 + payloadlen )
					{
						totalBytesRecv += (int)inPacket.Length;

						if( Logger.LogIpcPackets == true )
						{
							LogPacketRecv( inPacket );
						}

						inPacket.Seek( 0, SeekOrigin.Begin );
						NotifyListener( inPacket );
					}

					// True even when the packet is still incomplete, because bytes were used and
					// another call may finish the packet.
					bRetVal = true;
				}
			}

			return bRetVal;
		}

		/// <summary>
		/// Close the socket.
		/// </summary>
		public void CloseSocket()
		{
			// No big deal if it fails, we just want it closed...

			try
			{	
				s.Close();
			}
			catch( Exception )
			{
			}

			state = SocketStates.Closed;
		}
		/// <summary>
		///		Determine if the interface layer has a pending send for greater
		///		than or equal to the specified <see cref="System.TimeSpan">TimeSpan</see>.
		/// </summary>
		public bool IsSendBlocked( DateTime now, TimeSpan timeOut )
		{
			// True only while a send is in progress and it began strictly more than timeOut ago;
			// an idle session never counts as blocked.
			return sendMonitor.IsSendPending && now.Ticks - sendMonitor.LastSendTime.Ticks > timeOut.Ticks;
		}

		public void Send( byte[] nlpHdr, byte[] plpHdr, MemoryStream ms )
		{
			// If wanted, log the packent sent...

			if( Logger.LogIpcPackets == true )
			{
				LogPacketSent( nlpHdr, plpHdr, ms );
			}

			// The lock keeps the NLP header, PLP header and payload of one packet together on the
			// wire when several threads send.
			lock( sendMonitor )
			{
				// Mark the send as pending...

				sendMonitor.LastSendTime = DateTime.Now;
				sendMonitor.IsSendPending = true;

				// Send it...

				try
				{
					s.Send( nlpHdr, SocketFlags.None );
					totalBytesSent += nlpHdr.Length;

					if( plpHdr != null )
					{
						s.Send( plpHdr, SocketFlags.None );
						totalBytesSent += plpHdr.Length;
					}

					if( ms != null )
					{
						// GetBuffer avoids a copy; bytes go from the start of the buffer up to
						// Length, whatever the stream's Position.
						s.Send( ms.GetBuffer(), (int)ms.Length, SocketFlags.None );
						totalBytesSent += (int)ms.Length;
					}
				}
				catch( ObjectDisposedException )
				{
					// no big deal, it's just already being closed
					// by something else.

					CloseSocket();
				}
				catch( Exception e )
				{
					// Bad thing.  Close and fire.
			
					socketClosedException = e;

					// Only a send that finds the session open closes it and logs; a later failure
					// on a closed session just records its exception.
					if( state == SocketStates.Open )
					{
						CloseSocket();
						Status( Priority.Error, string.Format( "Errored sending packet.  {0}", e.Message ) );
					}
				}

				// Mark the send as no longer pending...
	
				sendMonitor.IsSendPending = false;
			}
		}

		public void Send( byte[] nlpHdr, byte[] plpHdr, byte[] payload )
		{
			// If wanted, log the packent sent...

			if( Logger.LogIpcPackets == true )
			{
				LogPacketSent( nlpHdr, plpHdr, payload );
			}

			lock( sendMonitor )
			{
				// Mark the send as pending...

				sendMonitor.LastSendTime = DateTime.Now;
				sendMonitor.IsSendPending = true;

				// Send it...

				try
				{
					s.Send( nlpHdr, SocketFlags.None );
					totalBytesSent += nlpHdr.Length;

					if( plpHdr != null )
					{
						s.Send( plpHdr, SocketFlags.None );
						totalBytesSent += plpHdr.Length;
					}

					if( payload != null )
					{
						s.Send( payload, payload.Length, SocketFlags.None );
						totalBytesSent += payload.Length;
					}
				}
				catch( ObjectDisposedException )
				{
					// no big deal, it's just already being closed
					// by something else.

					CloseSocket();
				}
				catch( Exception e )
				{
					// Bad thing.  Close and fire.

					socketClosedException = e;

					CloseSocket();
					Status( Priority.Error, string.Format( "Errored sending packet.  {0}", e.Message ) );
				}

				// Mark the send as no longer pending...
	
				sendMonitor.IsSendPending = false;
			}
		}

		/// <summary>
		/// CheckInputStream never leaves the payload stage or clears inPacket by itself, so this
		/// must run after each delivered packet before a new version byte is read.
		/// </summary>
		protected void Reset()
		{
			payloadlen = 0;
			inPacket = null;
			inPacketPos = 0;
			recvState = CONN_VERSION_RECV;
		}

		void LogPacketSent( byte[] nlpHdr, byte[] plpHdr, MemoryStream ms )
		{
			if( ms != null )
			{
				LogPacket(
					string.Format
					(
						"(OUT) PDU: {0:s} {1:s} {2:s}",
						ByteHelper.ToHexString(nlpHdr),
						ByteHelper.ToHexString(plpHdr),
						ByteHelper.ToHexString(ms.ToArray())
					)
				);
			}
			else
			{
				LogPacket(
					string.Format
					(
						"(OUT) PDU: {0:s}",
						ByteHelper.ToHexString(nlpHdr)
					)
				);
			}
		}

		void LogPacketSent( byte[] nlpHdr, byte[] plpHdr, byte[] payload )
		{
			if( payload != null )
			{
				LogPacket(
					string.Format
					(
						"(OUT) PDU: {0:s} {1:s} {2:s}",
						ByteHelper.ToHexString(nlpHdr),
						ByteHelper.ToHexString(plpHdr),
						ByteHelper.ToHexString(payload)
					)
				);
			}
			else
			{
				LogPacket(
					string.Format
					(
						"(OUT) PDU: {0:s}",
						ByteHelper.ToHexString(nlpHdr)
					)
				);
			}
		}

		void LogPacketRecv( MemoryStream ms )
		{
			LogPacket(
				string.Format(
					"(IN)  PDU: {0:s}",
					ByteHelper.ToHexString(ms.ToArray())
				)
			);
		}

		public void Status( Logging.Priority pri, string msg )
		{
			Logger.Log( pri, string.Format( "IPC Session: (IP: {0:s} ID: {1:d}) {2:s}", ipAddress, connectionId, msg ) );
		}

		public void Status( Logging.Priority pri, string msg, bool notifyClient )
		{
			Logger.Log( pri, string.Format( "IPC Session: (IP: {0:s} ID: {1:d}) {2:s}", ipAddress, connectionId, msg ), notifyClient  );
		}

		void LogPacket( string msg )
		{
			Logger.Log( Priority.Debug, string.Format( "IPC Session: (IP: {0:s} ID: {1:d}) {2:s}", ipAddress, connectionId, msg ), false );
		}
	}
	/// <summary>
	///		Provides connection identifiers.
	/// </summary>
	public static class ConnectionId
	{
		/// <summary>
		///		The next connection id.
		/// </summary>
		public static int NextId
		{
			get
			{
				lock( synchObject )
				{
					// Wraps from Int32.MaxValue to Int32.MinValue instead of overflowing. The
					// first id handed out is 1, and the lock keeps concurrent callers from getting
					// the same value.
					if( nextId == Int32.MaxValue )
					{
						nextId = Int32.MinValue;
					}
					else
					{
						nextId += 1;
					}

					return nextId;
				}
			}
		}

		static int nextId = 0;
		static object synchObject = new object();
	}
}
