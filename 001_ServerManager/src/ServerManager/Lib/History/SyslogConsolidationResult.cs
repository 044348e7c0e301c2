using System;
using System.Data;
using System.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation
{
	/// <summary>
	/// The result of one syslog consolidation run: its state and message, stored in the generic history layout.
	/// </summary>
	public class SyslogConsolidationResult : MonitorResult
	{
		public SyslogConsolidationResult() : base() { }

		public SyslogConsolidationResult(DateTime startTime) : base(startTime) { }

		public SyslogConsolidationResult(DataRow dr) : base(dr) { }

		public SyslogConsolidationResult(BinaryReader br) : base(br) { }

		public SyslogConsolidationResult(BaseResult result) : base(result) { }

		public override ResultTypes Type
		{
			get { return ResultTypes.SyslogConsolidation; }
		}

		public override MonitorResult CreateCopy()
		{
			return new SyslogConsolidationResult(this);
		}
	}
}
