using System;
using System.IO;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A change of a report's state, pushed to the clients subscribed to report states.
	/// </summary>
	public class ReportStateUpdateData
	{
		private const byte VERSION_1 = 1;

		public uint Id;
		public ReportStates ReportState;
		public string Message;

		public ReportStateUpdateData(uint id, ReportStates state, string message)
		{
			Id = id;
			ReportState = state;
			Message = message;
		}

		public ReportStateUpdateData(BinaryReader br)
		{
			byte version = br.ReadByte();
			if (version == 0 || version > VERSION_1)
			{
				throw new Exception("ReportStateUpdateData: Invalid version");
			}

			Id = br.ReadUInt32();
			ReportState = (ReportStates)br.ReadByte();
			Message = br.ReadString();
		}

		public void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write(Id);
			bw.Write((byte)ReportState);
			bw.Write(Message ?? string.Empty);
		}
	}
}
