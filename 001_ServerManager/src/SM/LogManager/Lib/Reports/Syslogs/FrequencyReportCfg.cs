using System.Collections.Generic;
using System.IO;

namespace SM.LogManager.Lib.Reports.Syslogs
{
	/// <summary>
	/// A syslog report of the filters that matched often enough: each filter id with its frequency
	/// rule.
	/// </summary>
	public class FrequencyReportCfg : BaseSyslogReportCfg
	{
		readonly Dictionary<uint, FrequencyRuleCfg> filterIds;

		public FrequencyReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			filterIds = ReadFrequencyRules(br);
		}

		public Dictionary<uint, FrequencyRuleCfg> FilterIds { get { return filterIds; } }

		public override ReportType Type { get { return ReportType.SYSLOGS_FREQUENCY; } }
	}
}
