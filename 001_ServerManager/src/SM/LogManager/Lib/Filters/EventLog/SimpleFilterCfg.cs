using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Logs.EventLogs.Filters;

namespace SM.LogManager.Lib.Filters.EventLog
{
	/// <summary>
	/// An event log filter of simple include/exclude criteria: a 32-bit count, then each
	/// criterion in the layout of the filter's version.
	/// </summary>
	public class SimpleFilterCfg : BaseFilterCfg
	{
		readonly List<SimpleFilterCriteriaCfg> criteria = new List<SimpleFilterCriteriaCfg>();

		public SimpleFilterCfg(uint id, BinaryReader br) : base(id, br)
		{
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				criteria.Add(new SimpleFilterCriteriaCfg(version, br));
		}

		public List<SimpleFilterCriteriaCfg> Criteria { get { return criteria; } }

		public override FilterType Type { get { return FilterType.EVENT_LOG_SIMPLE; } }
	}
}
