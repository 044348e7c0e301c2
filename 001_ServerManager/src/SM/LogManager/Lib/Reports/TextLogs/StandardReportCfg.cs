using System.IO;

namespace SM.LogManager.Lib.Reports.TextLogs
{
	/// <summary>
	/// A text log report of the entries one filter matches (filter id 0: none).
	/// </summary>
	public class StandardReportCfg : BaseTextLogReportCfg
	{
		readonly uint filterCfgId;

		public StandardReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			filterCfgId = br.ReadUInt32();
		}

		public uint FilterCfgId { get { return filterCfgId; } }

		public override ReportType Type { get { return ReportType.TEXT_LOGS_STANDARD; } }
	}
}
