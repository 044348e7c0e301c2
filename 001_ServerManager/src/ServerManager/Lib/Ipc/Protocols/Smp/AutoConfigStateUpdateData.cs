using System;
using System.IO;
using ServerManager.Lib.AutoConfigs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A change of a auto configurator's state, pushed to the clients subscribed to auto configurator states.
	/// </summary>
	public class AutoConfigStateUpdateData
	{
		private const byte VERSION_1 = 1;

		public uint Id;
		public AutoConfigStates AutoConfigState;
		public string Message;

		public AutoConfigStateUpdateData(uint id, AutoConfigStates state, string message)
		{
			Id = id;
			AutoConfigState = state;
			Message = message;
		}

		public AutoConfigStateUpdateData(BinaryReader br)
		{
			byte version = br.ReadByte();
			if (version == 0 || version > VERSION_1)
			{
				throw new Exception("AutoConfigStateUpdateData: Invalid version");
			}

			Id = br.ReadUInt32();
			AutoConfigState = (AutoConfigStates)br.ReadByte();
			Message = br.ReadString();
		}

		public void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write(Id);
			bw.Write((byte)AutoConfigState);
			bw.Write(Message ?? string.Empty);
		}
	}
}
