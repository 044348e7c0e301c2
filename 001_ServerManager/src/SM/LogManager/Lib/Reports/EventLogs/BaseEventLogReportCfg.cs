using System.Collections.Generic;
using System.IO;
using SM.Schedule;
using DateCriteriaCfg = ServerManager.Lib.History.DateCriteriaCfg;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// What every event log report holds after the common report settings: the date range, the
	/// excluded days and times, the computers and groups it covers (each may be prefixed by a
	/// data provider id and a backslash), the event logs it reads (e.g. Security) and the actions
	/// fired when it completes.
	/// </summary>
	public abstract class BaseEventLogReportCfg : BaseReportCfg
	{
		readonly DateCriteriaCfg dateCriteriaCfg;
		readonly DayTimeXCfg dayTimeXCfg;
		readonly List<string> computers;
		readonly List<string> groups;
		readonly List<string> logs;
		readonly List<uint> actionIds;

		protected BaseEventLogReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			dateCriteriaCfg = new DateCriteriaCfg(br);
			dayTimeXCfg = new DayTimeXCfg(br);
			computers = ReadStrings(br);
			groups = ReadStrings(br);
			logs = ReadStrings(br);
			actionIds = ReadIds(br);
		}

		public DateCriteriaCfg DateCriteriaCfg { get { return dateCriteriaCfg; } }
		public DayTimeXCfg DayTimeXCfg { get { return dayTimeXCfg; } }
		public List<string> Computers { get { return computers; } }
		public List<string> Groups { get { return groups; } }
		public List<string> Logs { get { return logs; } }
		public List<uint> ActionIds { get { return actionIds; } }
	}
}
