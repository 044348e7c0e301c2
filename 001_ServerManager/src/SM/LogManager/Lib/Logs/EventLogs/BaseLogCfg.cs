using System;
using System.IO;
using SM.Cfg;
using SM.LogManager.Lib.Consolidation;

namespace SM.LogManager.Lib.Logs.EventLogs
{
	/// <summary>
	/// The settings of one event log (of a host or of a template), after its name: whether it is
	/// the Microsoft application log, polling on/off, the real-time schedule, the consolidation
	/// settings (with their schedule, filter/action pairs and retention), the error actions and
	/// the backup. Every part with a version starts with its version byte.
	/// </summary>
	public abstract class BaseLogCfg : BaseCfg
	{
		protected readonly byte version;
		readonly bool isMSAppLog;
		readonly bool pollEnabled;
		readonly LogScheduleCfg realTimeScheduleCfg;
		readonly EventLogConsolidationCfg consolidationCfg;
		readonly ErrorCfg errorCfg;
		readonly EvtBackUpCfg evtBackUpCfg;

		protected BaseLogCfg(byte version, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("Event log settings: Invalid version");
			this.version = version;
			isMSAppLog = br.ReadBoolean();
			pollEnabled = br.ReadBoolean();
			realTimeScheduleCfg = new LogScheduleCfg(br.ReadByte(), br);
			consolidationCfg = new EventLogConsolidationCfg(br.ReadByte(), br, this);
			errorCfg = new ErrorCfg(br);
			evtBackUpCfg = new EvtBackUpCfg(br.ReadByte(), br);
		}

		public bool IsMSAppLog { get { return isMSAppLog; } }
		public bool PollEnabled { get { return pollEnabled; } }
		public LogScheduleCfg RealTimeScheduleCfg { get { return realTimeScheduleCfg; } }
		public EventLogConsolidationCfg ConsolidationCfg { get { return consolidationCfg; } }
		public DataManagementCfg DataManagementCfg { get { return consolidationCfg.DataManagementCfg; } }
		public ErrorCfg ErrorCfg { get { return errorCfg; } }
		public EvtBackUpCfg EvtBackUpCfg { get { return evtBackUpCfg; } }
	}
}
