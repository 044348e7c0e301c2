using System.IO;
using ServerManager.Lib.Logs;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// An event log report of the entries one filter matches: the filter id (0: none), whether
	/// duplicates are hidden and how they are collapsed.
	/// </summary>
	public class StandardReportCfg : BaseEventLogReportCfg
	{
		readonly uint filterCfgId;
		readonly bool hideDuplicates;
		readonly CollapseOrderTypes collapseOrder;

		public StandardReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			filterCfgId = br.ReadUInt32();
			hideDuplicates = br.ReadBoolean();
			collapseOrder = (CollapseOrderTypes)br.ReadByte();
		}

		public uint FilterCfgId { get { return filterCfgId; } }
		public bool HideDuplicates { get { return hideDuplicates; } }
		public CollapseOrderTypes CollapseOrder { get { return collapseOrder; } }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_STANDARD; } }
	}
}
