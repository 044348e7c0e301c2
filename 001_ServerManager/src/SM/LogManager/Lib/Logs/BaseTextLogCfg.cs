using System;
using System.IO;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using SM.Cfg;
using SM.LogManager.Lib.Consolidation;
using SM.Schedule;

namespace SM.LogManager.Lib.Logs
{
	/// <summary>
	/// How a text log file (or the files of a directory mask) was read and watched, in this
	/// order: the display name; polling on/off and its schedule; the real-time schedule; how the
	/// file is read and how entries are delimited; the filter/action pairs; the consolidation and
	/// error settings; then the idle file and size checks, each after a flag telling whether it is
	/// present. Every part with a version starts with its version byte.
	/// </summary>
	public abstract class BaseTextLogCfg : BaseCfg
	{
		protected readonly byte version;
		readonly string friendlyName;
		readonly bool pollFile;
		readonly ScheduleCfg pollSchedule;
		readonly LogScheduleCfg realTimeScheduleCfg;
		readonly ReadMethods readMethod;
		readonly bool delimitLines;
		readonly DelimiterTypes delimiterType;
		readonly string delimiter;
		readonly string endDelimiter;
		readonly bool useRegEx;
		readonly FAAssignmentCfg faAssignmentCfg;
		readonly ConsolidationCfg consolidationCfg;
		readonly ErrorCfg errorCfg;
		readonly IdleFileCfg idleFileCfg;
		readonly SizeCfg sizeCfg;

		protected BaseTextLogCfg(byte version, BinaryReader br, LogTypes logType)
		{
			if (version == 0)
				throw new Exception("Text log settings: Invalid version");
			this.version = version;
			friendlyName = br.ReadString();
			pollFile = br.ReadBoolean();
			pollSchedule = new ScheduleCfg(br.ReadByte(), br);
			realTimeScheduleCfg = new LogScheduleCfg(br.ReadByte(), br);
			readMethod = (ReadMethods)br.ReadByte();
			delimitLines = br.ReadBoolean();
			delimiterType = (DelimiterTypes)br.ReadByte();
			delimiter = br.ReadString();
			endDelimiter = br.ReadString();
			useRegEx = br.ReadBoolean();
			faAssignmentCfg = new FAAssignmentCfg(br.ReadByte(), br, this, logType);
			consolidationCfg = new ConsolidationCfg(br.ReadByte(), br, this);
			errorCfg = new ErrorCfg(br);
			if (br.ReadBoolean())
				idleFileCfg = new IdleFileCfg(br.ReadByte(), br);
			if (br.ReadBoolean())
				sizeCfg = new SizeCfg(br.ReadByte(), br);
		}

		public string FriendlyName { get { return friendlyName; } }
		public bool PollFile { get { return pollFile; } }
		public ScheduleCfg PollSchedule { get { return pollSchedule; } }
		public LogScheduleCfg RealTimeScheduleCfg { get { return realTimeScheduleCfg; } }
		public ReadMethods ReadMethod { get { return readMethod; } }
		public bool DelimitLines { get { return delimitLines; } }
		public DelimiterTypes DelimiterType { get { return delimiterType; } }
		public string Delimiter { get { return delimiter; } }
		public string EndDelimiter { get { return endDelimiter; } }
		public bool UseRegEx { get { return useRegEx; } }
		public FAAssignmentCfg FAAssignmentCfg { get { return faAssignmentCfg; } }
		public ConsolidationCfg ConsolidationCfg { get { return consolidationCfg; } }
		public DataManagementCfg DataManagementCfg { get { return consolidationCfg.DataManagementCfg; } }
		public ErrorCfg ErrorCfg { get { return errorCfg; } }

		/// <summary>
		/// Null when the log had no idle file check.
		/// </summary>
		public IdleFileCfg IdleFileCfg { get { return idleFileCfg; } }

		/// <summary>
		/// Null when the log had no size check.
		/// </summary>
		public SizeCfg SizeCfg { get { return sizeCfg; } }
	}
}
