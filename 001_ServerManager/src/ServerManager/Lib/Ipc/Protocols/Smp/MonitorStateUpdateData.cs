using System;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A change of one monitor's state, pushed to the clients subscribed to monitor states. It
	/// carries the host's overall state beside the template's own state.
	/// </summary>
	public class MonitorStateUpdateData
	{
		private const byte VERSION_1 = 1;

		public HostState HostState;
		public uint TemplateId;
		public MonitorStates MonitorState;
		public string Message;

		public MonitorStateUpdateData(HostState hostState, uint templateId, MonitorStates monitorState, string message)
		{
			HostState = hostState;
			TemplateId = templateId;
			MonitorState = monitorState;
			Message = message;
		}

		public MonitorStateUpdateData(BinaryReader br)
		{
			byte version = br.ReadByte();
			if (version == 0 || version > VERSION_1)
			{
				throw new Exception("MonitorStateUpdateData: Invalid version");
			}

			HostState = new HostState();
			HostState.HostId = br.ReadUInt32();
			HostState.MonitorState = (MonitorStates)br.ReadByte();
			HostState.Message = br.ReadString();
			TemplateId = br.ReadUInt32();
			MonitorState = (MonitorStates)br.ReadByte();
			Message = br.ReadString();
		}

		public void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write(HostState.HostId);
			bw.Write((byte)HostState.MonitorState);
			bw.Write(HostState.Message ?? string.Empty);
			bw.Write(TemplateId);
			bw.Write((byte)MonitorState);
			bw.Write(Message ?? string.Empty);
		}
	}
}
