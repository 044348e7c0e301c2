using System;
using System.IO;
using SM.Cfg;
using SM.LogManager.Lib.Consolidation;

namespace SM.LogManager.Lib.Logs.Syslogs
{
	/// <summary>
	/// What a syslog source and a syslog template hold alike, in this order: the group it was
	/// saved under, the monitoring schedule and its filter/action pairs, the consolidation
	/// settings (with their retention settings), the error actions and the data backup. Each part
	/// starts with its own version byte.
	/// </summary>
	public abstract class BaseLogCfg : BaseCfg
	{
		protected readonly byte version;
		protected readonly string group;
		protected readonly LogScheduleCfg scheduleCfg;
		protected readonly FAAssignmentCfg faAssignmentCfg;
		protected readonly ConsolidationCfg consolidationCfg;
		protected readonly ErrorCfg errorCfg;
		protected readonly DataBackupCfg dataBackupCfg;

		protected BaseLogCfg(byte version, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("Syslog LogCfg: Invalid version");
			this.version = version;
			group = br.ReadString();
			scheduleCfg = new LogScheduleCfg(br.ReadByte(), br);
			faAssignmentCfg = new FAAssignmentCfg(br.ReadByte(), br, this, LogTypes.SYSLOGS);
			consolidationCfg = new ConsolidationCfg(br.ReadByte(), br, this);
			errorCfg = new ErrorCfg(br);
			dataBackupCfg = new DataBackupCfg(br.ReadByte(), br);
		}

		public LogScheduleCfg ScheduleCfg { get { return scheduleCfg; } }
		public FAAssignmentCfg FAAssignmentCfg { get { return faAssignmentCfg; } }
		public ConsolidationCfg ConsolidationCfg { get { return consolidationCfg; } }
		public DataManagementCfg DataManagementCfg { get { return consolidationCfg.DataManagementCfg; } }
		public ErrorCfg ErrorCfg { get { return errorCfg; } }
		public DataBackupCfg DataBackupCfg { get { return dataBackupCfg; } }
	}
}
