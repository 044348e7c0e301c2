/*
 * Sits between the NLP framing and the SMP message layer. Inbound, it checks the PLP header,
 * decrypts the body when the crypt option is set and hands the result to smp; outbound, it may
 * encrypt a serialized message and passes the PLP header and body to nlp. The header is two bytes,
 * version then options, followed by a four-byte little-endian body length only when OPTION_CRYPT
 * is set. A decryption failure is reported to the peer with a CRYPT_ERROR header, and receiving
 * that bit raises an exception. nlp and smp are set by subclasses and used without null checks.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using ServerManager.Lib.Formatting;
using ServerManager.Lib.Ipc.Protocols.Nlp;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Threading;

namespace ServerManager.Lib.Ipc.Protocols.Plp
{
	public abstract class BasePlp
	{
		public const byte VERSION_1 = 0x01;

		public const int VERSION_LENGTH	= 1;
		public const int OPTION_LENGTH = 1;
		public const int HEADER_LEN	= VERSION_LENGTH + OPTION_LENGTH;
		public const int LENGTH_LEN = 4;

		public const int VERSION_POS = 0;
		public const int OPTION_POS	= VERSION_POS + VERSION_LENGTH;	// 1
		public const int LENGTH_POS	= OPTION_POS + OPTION_LENGTH;	// 2

		public static byte[] IV =		{ 0x1C, 0xA4, 0xFA, 0x0E, 0x9F, 0xE7, 0x4A, 0x30,
										  0xB2, 0xF2, 0x82, 0x4C, 0xFF, 0x04, 0x4F, 0x2A };

		/// <summary>
		/// Option bits within the one option byte: OPTION_CRYPT marks an encrypted body with a
		/// length prefix, and CRYPT_ERROR tells the peer its data could not be decrypted.
		/// </summary>
		public const int OPTION_CRYPT = 0x80;
		public const int CRYPT_ERROR = 0x01;

		protected byte version = VERSION_1;

		protected BinaryReader br;

		protected bool encrypt;								// client uses, should we encrypt
		protected ICryptoTransform encryptor;				// client uses...
		protected ICryptoTransform decryptor;				// Server always sets...
		protected BaseNlp nlp;								// Server always sets...
		protected BaseSmp smp;
		
		public void Destroy()
		{
			smp.Destroy();
		}
		
		public void CloseConnection()
		{
			nlp.CloseConnection();
		}
		/// <summary>
		/// Accepts a MBLP packet.
		/// </summary>
		public void Recv( MemoryStream ms )
		{
			// Need at least a VERSION && an OPTION...

			if( ms.Length - ms.Position < VERSION_LENGTH + OPTION_LENGTH )
			{
				throw new Exception( "(PLP) Invalid packet" );
			}

			// Read the version...

			version = (byte)ms.ReadByte();

			if( version != VERSION_1 )
			{
				throw new Exception( "(PLP) Unsupported version" );
			}

			int options = ms.ReadByte();

			// Check for errors...

			if( (options & CRYPT_ERROR) == CRYPT_ERROR )
			{
				// The error bit is tested before the crypt bit, so an error report is raised even
				// when the crypt bit is also set.
				throw new Exception( Properties.Resources.STR_IPC_CRYPT_ERROR );
			}

            // Check if there is encrypted data
			if( ( options & OPTION_CRYPT ) == OPTION_CRYPT )
			{
				if( decryptor == null )
				{
					throw new Exception( "Unable to decrypt IPC packets." );

				}

				// we know the stream contains < 4 GB, so the length 
				// of the data that follows must fit into an int.
				// only a positive length is decrypted.

				BinaryReader brMs = new BinaryReader( ms, Encoding.UTF8 );
				// BinaryReader reads little-endian, which matches the length GetHeader writes. For
				// a length of zero or less, smp gets the original stream placed just past the
				// length field.
				int cryptLen = brMs.ReadInt32();
				if( cryptLen > 0 )
				{
					// get the stream and create the crypto stream...
				
					byte [] data = brMs.ReadBytes( cryptLen );

					// create a new stuff...

					ms = new MemoryStream();
					CryptoStream cs = new CryptoStream( ms, decryptor, CryptoStreamMode.Write );
					cs.Write( data, 0, data.Length );
					try
					{
						// Close writes the final block, so padding errors show up here, and the
						// peer is told through FireError before the exception goes on.
						cs.Close();
					}
					catch( CryptographicException )
					{
						//fire the error...
						FireError();

						//rethrow
						throw;
					}
					// The closed CryptoStream also closed the stream it wrote into, so ToArray
					// copies the decrypted bytes into a fresh stream at position 0.
					ms = new MemoryStream( ms.ToArray() );
				}
			}

			// don't crypt the SMP packet if it is not encrypted...

			smp.Recv( ms );
		}
		/// <summary>
		/// Keep running...
		/// </summary>
		public void Run( DateTime now )
		{
			smp.Run( now );
		}
		/// <summary>
		/// Sends a MBLP packet...
		/// </summary>
		public void Send( MemoryStream ms )
		{
			// Crypt the packet...

			if( encrypt == true && encryptor != null )
			{
				MemoryStream cryptstream = new MemoryStream();

				// packets are sent from several threads; the transform keeps its state through a packet
				lock( encryptor )
				using( CryptoStream cs = new CryptoStream( cryptstream, encryptor, CryptoStreamMode.Write ) )
				{
					// ms.ToArray copies the whole stream whatever its Position; disposing the
					// CryptoStream writes the final block before cryptstream is read.
					cs.Write( ms.ToArray(), 0, (int)ms.Length );
				}

				byte[] cryptbytes = cryptstream.ToArray();
				cryptstream.Close();

				// The PLP length field carries the ciphertext length, which Recv reads back before
				// decrypting.
				nlp.Send( GetHeader( cryptbytes ), cryptbytes );
			}
			else
			{
				nlp.Send( GetHeader( ms ), ms );
			}

		}
		/// <summary>
		/// Sends a quit message to the remote party...
		/// </summary>
		public void SendQuit()
		{
			smp.SendQuit();
		}

		void FireError()
		{
			// A two-byte header with the CRYPT_ERROR bit and no body; m is typed byte[], so the
			// byte[] Send overload is used.
			byte[] plpHdr = new byte[2];

			plpHdr[0] = version;
			plpHdr[1] = CRYPT_ERROR;

			byte[] m = null;
			nlp.Send( plpHdr, m );
		}

		protected byte[] GetHeader( MemoryStream ms )
		{
			switch( version )
			{
				case VERSION_1:
				{
					byte[] plpHdr;

					if( encrypt == true && decryptor != null )
					{
						// we need crypt

						plpHdr = new byte[HEADER_LEN+LENGTH_LEN];
						plpHdr[VERSION_POS] = version;
						plpHdr[OPTION_POS] = OPTION_CRYPT;

						// Little-endian body length: 300 bytes gives 2C 01 00 00.
						int x = ms != null ? (int)ms.Length : 0;
						plpHdr[2] = (byte)x;
						plpHdr[3] = (byte)(x >> 8);
						plpHdr[4] = (byte)(x >> 16);
						plpHdr[5] = (byte)(x >> 24);
					}
					else 
					{
						// dont need crypt
						plpHdr = new byte[HEADER_LEN];
						// Unencrypted header: the option byte stays 0.
						plpHdr[VERSION_POS] = version;
					}

					return plpHdr;
				}

				default:
				{
					throw new Exception( string.Format( "Unsupported PLP version sent.  Version: {0}", version ) );
				}
			}
		}

		protected byte[] GetHeader( byte[] ms )
		{
			switch( version )
			{
				case VERSION_1:
				{
					byte[] plpHdr;

					if( encrypt == true && encryptor != null )
					{
						// we need crypt
						plpHdr = new byte[HEADER_LEN + LENGTH_LEN];
						plpHdr[VERSION_POS] = version;
						plpHdr[OPTION_POS] = OPTION_CRYPT;

						int x = ms != null ? ms.Length : 0;
						plpHdr[2] = (byte)x;
						plpHdr[3] = (byte)(x >> 8);
						plpHdr[4] = (byte)(x >> 16);
						plpHdr[5] = (byte)(x >> 24);
					}
					else 
					{
						// dont need crypt
						plpHdr = new byte[HEADER_LEN];
						plpHdr[VERSION_POS] = version;
					}

					return plpHdr;
				}

				default:
				{
					throw new Exception( string.Format( "Unsupported PLP version sent.  Version: {0}", version ) );
				}
			}
		}
	}
}
