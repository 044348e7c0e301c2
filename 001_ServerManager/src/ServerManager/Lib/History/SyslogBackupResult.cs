using System;
using System.Data;
using System.IO;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup
{
	/// <summary>
	/// The result of one syslog backup run: its state and message, stored in the generic history layout.
	/// </summary>
	public class SyslogBackupResult : MonitorResult
	{
		public SyslogBackupResult() : base() { }

		public SyslogBackupResult(DateTime startTime) : base(startTime) { }

		public SyslogBackupResult(DataRow dr) : base(dr) { }

		public SyslogBackupResult(BinaryReader br) : base(br) { }

		public SyslogBackupResult(BaseResult result) : base(result) { }

		public override ResultTypes Type
		{
			get { return ResultTypes.SyslogBackup; }
		}

		public override MonitorResult CreateCopy()
		{
			return new SyslogBackupResult(this);
		}
	}
}
