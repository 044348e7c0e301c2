using System.Collections.Generic;
using System.IO;
using SM.Schedule;
using DateCriteriaCfg = ServerManager.Lib.History.DateCriteriaCfg;

namespace SM.LogManager.Lib.Reports.TextLogs
{
	/// <summary>
	/// What every text log report holds after the common report settings: the date range, the
	/// excluded days and times, the hosts and groups it covers (each may be prefixed by a data
	/// provider id and a backslash) and the actions fired when it completes.
	/// </summary>
	public abstract class BaseTextLogReportCfg : BaseReportCfg
	{
		readonly DateCriteriaCfg dateCriteriaCfg;
		readonly DayTimeXCfg dayTimeXCfg;
		readonly List<string> hosts;
		readonly List<string> groups;
		readonly List<uint> actionIds;

		protected BaseTextLogReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			dateCriteriaCfg = new DateCriteriaCfg(br);
			dayTimeXCfg = new DayTimeXCfg(br);
			hosts = ReadStrings(br);
			groups = ReadStrings(br);
			actionIds = ReadIds(br);
		}

		public DateCriteriaCfg DateCriteriaCfg { get { return dateCriteriaCfg; } }
		public DayTimeXCfg DayTimeXCfg { get { return dayTimeXCfg; } }
		public List<string> Hosts { get { return hosts; } }
		public List<string> Groups { get { return groups; } }
		public List<uint> ActionIds { get { return actionIds; } }
	}
}
