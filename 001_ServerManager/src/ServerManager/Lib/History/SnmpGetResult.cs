using System.Data;
using System.IO;
using ServerManager.Lib.Monitors.ServerMonitors.Registry;

namespace ServerManager.Lib.Monitors.ServerMonitors.SnmpGet
{
	/// <summary>
	/// An SNMP get result: the value read, kept as text. It is stored as the registry result is,
	/// so both share one history layout; only its type tells them apart.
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

		public override ResultTypes Type
		{
			get { return ResultTypes.SnmpGet; }
		}
	}
}
