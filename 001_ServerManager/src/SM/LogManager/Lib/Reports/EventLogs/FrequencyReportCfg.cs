using System.Collections.Generic;
using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// An event log report of the filters that matched often enough: each filter id with its
	/// frequency rule.
	/// </summary>
	public class FrequencyReportCfg : BaseEventLogReportCfg
	{
		readonly Dictionary<uint, FrequencyRuleCfg> filterIds;

		public FrequencyReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			filterIds = ReadFrequencyRules(br);
		}

		public Dictionary<uint, FrequencyRuleCfg> FilterIds { get { return filterIds; } }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_FREQUENCY; } }
	}
}
