using System.Data;
using System.IO;
using ServerManager.Lib.Monitors.ServerMonitors.Registry;

namespace ServerManager.Lib.Monitors.ServerMonitors.SnmpGet
{
	/// <summary>
	/// An SNMP get result: the value read, kept as text. It is stored as the registry result is
	/// (whose type is already SnmpGet), so both share the SNMP get history layout.
	/// </summary>
	public class SnmpGetResult : RegistryResult
	{
		public SnmpGetResult(DataRow dr) : base(dr) { }

		public SnmpGetResult(BinaryReader br) : base(br) { }

		public SnmpGetResult(BaseResult result) : base(result) { }

		public SnmpGetResult() : base() { }

		public override MonitorResult CreateCopy()
		{
			return new SnmpGetResult(this);
		}
	}
}
