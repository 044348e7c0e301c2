/*
 * Carries a syslog server's status and counters and writes or reads them as a compact binary
 * record in which later fields exist only when earlier flags allow. SerializeIn must read exactly
 * what SerializeOut writes, in the same order.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	public class SyslogServerStatsModel : BaseModel
	{
		public bool IsEnabled;
		public bool IsRunning;
		public uint PacketReceiveCount;
		public uint MessageReceiveCount;
		public uint BytesReceiveCount;
		public uint MessageDropCount;

		public int ActiveClientCount;

		public int PendingMessageCount;

		public uint CummulativeConnectionCount;

		public DateTime? LastPacketDT;

		public DateTime? FirstPacketDT;

		public string LastErrorMessage;

		public DateTime? LastDroppedMessageDT;

		public SyslogServerStatsModel() : base()
		{
		}

		public SyslogServerStatsModel(BinaryReader br) : base(br)
		{
		}

		public override void SerializeIn(BinaryReader br)
		{
			IsEnabled = br.ReadBoolean();

			// For a disabled server the record ends after its first flag, and a stopped server
			// skips the counters and last packet time. Fields that are not read keep their
			// previous values.
			if (IsEnabled)
			{
				IsRunning = br.ReadBoolean();

				if (IsRunning)
				{
					ActiveClientCount = br.ReadInt32();
					PacketReceiveCount = br.ReadUInt32();
					MessageReceiveCount = br.ReadUInt32();
					BytesReceiveCount = br.ReadUInt32();
					PendingMessageCount = br.ReadInt32();
					MessageDropCount = br.ReadUInt32();

					LastPacketDT = br.ReadNullableDateTime();
				}

				if (br.ReadBoolean())
				{
					LastErrorMessage = br.ReadString();
				}
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(IsEnabled);

			if (!IsEnabled)
				return;

			bw.Write(IsRunning);

			if (IsRunning)
			{
				bw.Write(ActiveClientCount);
				bw.Write(PacketReceiveCount);
				bw.Write(MessageReceiveCount);
				bw.Write(BytesReceiveCount);
				bw.Write(PendingMessageCount);
				bw.Write(MessageDropCount);

				bw.Write(LastPacketDT);
			}

			// An empty message is written as just a false flag and is not set on reading.
			if (string.IsNullOrEmpty(LastErrorMessage))
				bw.Write(false);
			else
			{
				bw.Write(true);
				bw.Write(LastErrorMessage);
			}
		}
	}
}
