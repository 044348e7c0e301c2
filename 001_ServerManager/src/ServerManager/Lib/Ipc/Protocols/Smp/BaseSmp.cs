using System;
using System.IO;
using System.Text;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The top layer of the IPC stack (Server Manager Protocol). A packet starts with the version
	/// byte, the 2-byte command and the 2-byte command id; the command's data follows.
	/// </summary>
	public abstract partial class BaseSmp
	{
		public const int HEADER_LEN = 5;

		protected BinaryReader br;
		protected ushort command;
		protected ushort commandId;

		public abstract void Recv(MemoryStream packet);

		public abstract void Destroy();

		public abstract void SendQuit();

		/// <summary>
		/// Called on every run of the session; the base protocol has no timed work.
		/// </summary>
		public virtual void Run(DateTime now)
		{
		}

		/// <summary>
		/// A stream holding the header of a packet, positioned after it for the data to follow.
		/// </summary>
		public MemoryStream GetMemoryStream(ushort command, ushort commandId)
		{
			MemoryStream ms = new MemoryStream();
			WriteHeader(ms, command, commandId);
			return ms;
		}

		/// <summary>
		/// A writer over a new packet whose header is already written.
		/// </summary>
		public BinaryWriter GetBinaryWriter(ushort command, ushort commandId)
		{
			return new BinaryWriter(GetMemoryStream(command, commandId), Encoding.UTF8);
		}

		/// <summary>
		/// A packet the service sends on its own (no request, command id 0).
		/// </summary>
		public BinaryWriter GetBinaryWriter(ushort command)
		{
			return GetBinaryWriter(command, 0);
		}

		public static void WriteHeader(Stream s, ushort command, ushort commandId)
		{
			s.WriteByte(SmpConstants.Version);
			s.WriteByte((byte)command);
			s.WriteByte((byte)(command >> 8));
			s.WriteByte((byte)commandId);
			s.WriteByte((byte)(commandId >> 8));
		}
	}
}
