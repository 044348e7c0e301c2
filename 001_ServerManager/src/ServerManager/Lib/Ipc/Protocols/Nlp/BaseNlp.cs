/*
 * Frames outbound messages with a one-byte version and a four-byte little-endian length, unwraps
 * inbound frames and passes their contents to the BasePlp given to Init, and watches the
 * connection's liveness. Run is called with the current time. It closes a connection that sent
 * nothing within HELLO_TIMEOUT of Init, or nothing for IDLE_TIMEOUT since its last packet, and
 * otherwise sends header-only heartbeats every HEARTBEAT_INTERVAL before letting the PLP layer
 * run. Init must come before Recv and Run, since both use basePlp and connectTime. Sending,
 * closing and the address are left to subclasses.
 */
using System;
using System.IO;

using ServerManager.Lib.Ipc.Protocols.Plp;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Nlp
{
	public abstract class BaseNlp
	{
		public const byte VERSION_1 = 0x01;

		public const int VERSION_LENGTH	= 1;
		public const int LENGTH_LENGTH	= 4;

		public const int HEADER_LEN	= VERSION_LENGTH + LENGTH_LENGTH;

		public const int VERSION_POS = 0;
		public const int LENGTH_POS	= VERSION_POS + VERSION_LENGTH;	// 1

		/// <summary>
		/// These values are compared with DateTime.Ticks (100 ns each), so 30,000,000 ticks is 3
		/// seconds; that makes HELLO_TIMEOUT 30 s, IDLE_TIMEOUT 120 s and HEARTBEAT_INTERVAL 10 s.
		/// </summary>
		public const int RUN_INTERVAL = 30 * 1000000;

		public const long HELLO_TIMEOUT	    = 10 * RUN_INTERVAL;
		const long IDLE_TIMEOUT = 4 * HELLO_TIMEOUT;

		const long HEARTBEAT_INTERVAL = HELLO_TIMEOUT / 3;

		/// <summary>
		/// Replaced by each received packet's version, so outbound headers follow the last version
		/// seen.
		/// </summary>
		byte version = VERSION_1;

		DateTime	connectTime;
		DateTime	lastPacketReceivedAt;
		DateTime	lastHeartbeatSentAt;

		BasePlp basePlp;

		public byte Version
		{
			get { return version; }
		}
		public abstract string IpAddress { get; }
		/// <summary>
		/// Close the connection...
		/// </summary>
		public abstract void CloseConnection();

		/// <summary>
		/// Get the NLP header.
		/// </summary>
		protected byte[] GetHeader( byte[] plpHdr, Stream ms )
		{
			switch( version )
			{
				case VERSION_1:
				{
					byte[] nlpHdr = new byte[HEADER_LEN];

					nlpHdr[0]= version;

					// We know the Stream so the size must fit in
					// an int...

					int msgLen = 0;

					if( plpHdr != null )
					{
						msgLen += plpHdr.Length;
					}

					if( ms != null )
					{
						msgLen += (int)ms.Length;
					}

					// Little-endian total of PLP header plus payload: a 2-byte PLP header and a
					// 10-byte stream give 12, so the header is 01 0C 00 00 00.
					nlpHdr[1] = (byte)msgLen;
					nlpHdr[2] = (byte)(msgLen >> 8);
					nlpHdr[3] = (byte)(msgLen >> 16);
					nlpHdr[4] = (byte)(msgLen >> 24);

					return nlpHdr;
				}

				default:
				{
					throw new Exception( string.Format( "Unsupported NLP version sent.  Version: {0}", version ) );
				}
			}
		}

		/// <summary>
		/// Get the NLP header.
		/// </summary>
		protected byte[] GetHeader( byte[] plpHdr, byte[] payload )
		{
			switch( version )
			{
				case VERSION_1:
				{
					byte[] nlpHdr = new byte[HEADER_LEN];

					nlpHdr[0]= version;

					// We know the Stream so the size must fit in
					// an int...

					int msgLen = 0;

					if( plpHdr != null )
					{
						msgLen += plpHdr.Length;
					}

					if( payload != null )
					{
						msgLen += payload.Length;
					}

					nlpHdr[1] = (byte)msgLen;
					nlpHdr[2] = (byte)(msgLen >> 8);
					nlpHdr[3] = (byte)(msgLen >> 16);
					nlpHdr[4] = (byte)(msgLen >> 24);

					return nlpHdr;
				}

				default:
				{
					throw new Exception( string.Format( "Unsupported NLP version sent.  Version: {0}", version ) );
				}
			}
		}

		/// <summary>
		/// Destroy this instance.
		/// </summary>
		public void Destroy()
		{
			basePlp.Destroy();
		}

		/// <summary>
		/// Initialize the instance.
		/// </summary>
		public virtual void Init( BasePlp basePlp )
		{
			this.basePlp = basePlp;
			connectTime = DateTime.Now;
		}

		/// <summary>
		/// Receive a message...
		/// </summary>
		public void Recv( MemoryStream packet )
		{
			// Zero length packets are illegal...

			if( packet.Length < 1 )
			{
				throw new Exception( "Zero length NLP packet received." );
			}

			// Read the version...

			version = (byte)packet.ReadByte();
			switch( version )
			{
				case VERSION_1:
				{
					// We know when receiving a NLP packet that it's smaller than
					// 4 GB so the size must fit in an int...

					if( packet.Length < BaseNlp.HEADER_LEN )
					{
						throw new Exception( "Invalid NLP packet received." );
					}

					// Every valid frame, heartbeats included, resets the idle clock that Run
					// checks.
					lastPacketReceivedAt = DateTime.Now;

					// Skip over the header...

					packet.Seek( BaseNlp.HEADER_LEN, SeekOrigin.Begin );

					// Does the payload follow?

					if( packet.Position < packet.Length )
					{
						// Temporarily, PLP packets are 100% contained within the NLP packet...

						basePlp.Recv( packet );
					}

					break;
				}

				default:
				{
					throw new Exception( string.Format( "Unsupported NLP version received.  Version: {0}", version ) );
				}
			}
		}

		/// <summary>
		/// Keep running...
		/// </summary>
		public void Run( DateTime now )
		{
			// If we've not received a packet yet...

			if( lastPacketReceivedAt.Ticks == 0 )
			{
				// If it's been HELLO_TIMEOUT

				if( connectTime.Ticks + HELLO_TIMEOUT <= now.Ticks )
				{
					// Dump the connection...

					Status( Priority.Notice, "Hello timeout." );
					CloseConnection();
				}

				// Blow out of function...

				return;
			}

			// Check to see if the connection has idled...
			// Could be a hostile, leaking connection
			// (i.e. open a valid socket, send valid HELLO,
			// no further data or heartbeat as this would mask
			// the very few failure events.

			if( lastPacketReceivedAt.Ticks + IDLE_TIMEOUT <= now.Ticks )
			{
				Status( Priority.Notice, string.Format( "Idle connection.  Last packet recieved at: {0}  Now: {1}", lastPacketReceivedAt, now ) );
				CloseConnection();
				return;
			}

			// Do we need to send a hearbeat?

			if( lastHeartbeatSentAt.Ticks + HEARTBEAT_INTERVAL <= now.Ticks )
			{
				// The field starts at zero, so the first Run after a packet arrives sends a
				// heartbeat at once, and later ones follow every 10 s.
				lastHeartbeatSentAt = now;
				SendHeartbeat();
			}

			basePlp.Run( now );
		}

		public void SendHeartbeat()
		{
			// clpHdr = 0 length, clpPayload = 0 length...

			byte[]	nlpHdr = null;
			byte[]	plpHdr = null;

			// Both arguments are typed byte[], so the byte[] overload is chosen with no PLP header
			// and no payload, which GetHeader turns into a length of 0.
			Send( nlpHdr, plpHdr );
		}

		public void SendQuit()
		{
			basePlp.SendQuit();
		}

		public abstract void Send( byte[] plpHdr, MemoryStream ms );
		public abstract void Send( byte[] plpHdr, byte[] payload );

		void Status( Priority pri, string msg )
		{
			Logger.Log( pri, string.Format( "IPC Session (IP: {0:s} NLP) {1:s}", IpAddress, msg ) );
		}
	}
}
