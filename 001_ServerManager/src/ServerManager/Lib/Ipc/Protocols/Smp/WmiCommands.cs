using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Smart;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A request about one host: its id, then (if given) one text, e.g. a disk or process name.
	/// </summary>
	public abstract class HostQueryCommand : Command
	{
		readonly uint hostId;
		readonly string text;

		readonly bool hasText;

		protected HostQueryCommand(ushort command, HostCfg hostCfg) : base(command)
		{
			hostId = hostCfg.Id;
		}

		protected HostQueryCommand(ushort command, HostCfg hostCfg, string text) : this(command, hostCfg)
		{
			this.text = text ?? string.Empty;
			hasText = true;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(hostId);
			if (hasText)
			{
				bw.Write(text);
			}
		}
	}

	public class GetSmartStatusCommand : HostQueryCommand
	{
		public SmartDetail SmartDetail;

		public GetSmartStatusCommand(HostCfg hostCfg, string netName) : base(WmiConstants.GET_SMART_DATA, hostCfg, netName)
		{
		}
	}

	public class GetServiceListCommand : HostQueryCommand
	{
		public List<string[]> Items;

		public GetServiceListCommand(HostCfg hostCfg) : base(WmiConstants.GET_SERVICE_LIST, hostCfg)
		{
		}
	}

	public class GetProcessListCommand : HostQueryCommand
	{
		public List<string> Items;

		public GetProcessListCommand(HostCfg hostCfg) : base(WmiConstants.GET_PROCESS_LIST, hostCfg)
		{
		}
	}

	public class GetCpuLoadCommand : HostQueryCommand
	{
		public object[] Items;

		public GetCpuLoadCommand(HostCfg hostCfg) : base(WmiConstants.GET_CPU_LOAD, hostCfg)
		{
		}
	}

	public class GetMemoryLoadCommand : HostQueryCommand
	{
		public ulong[] Items;

		public GetMemoryLoadCommand(HostCfg hostCfg) : base(WmiConstants.GET_MEMORY_LOAD, hostCfg)
		{
		}
	}

	public class GetProcessResourcesCommand : HostQueryCommand
	{
		public object[] Items;

		public GetProcessResourcesCommand(HostCfg hostCfg, string fileName)
			: base(WmiConstants.GET_PROCESS_RESOURCES, hostCfg, fileName)
		{
		}
	}

	public class GetDiskSpaceCommand : HostQueryCommand
	{
		public MyDriveInfo[] Dis;

		public GetDiskSpaceCommand(HostCfg hostCfg, string netName) : base(WmiConstants.GET_DISK_SPACE, hostCfg, netName)
		{
		}
	}

	public class GetSnmpValueCommand : HostQueryCommand
	{
		public object Value;

		public GetSnmpValueCommand(HostCfg hostCfg, string oid) : base(SnmpConstants.GET_SNMP_VALUE, hostCfg, oid)
		{
		}
	}
}
