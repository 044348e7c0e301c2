using System.IO;

namespace SM.LogManager.Lib.Reports.Syslogs
{
	/// <summary>
	/// A syslog report of the entries one filter matches (filter id 0: none).
	/// </summary>
	public class StandardReportCfg : BaseSyslogReportCfg
	{
		readonly uint filterCfgId;

		public StandardReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			filterCfgId = br.ReadUInt32();
		}

		public uint FilterCfgId { get { return filterCfgId; } }

		public override ReportType Type { get { return ReportType.SYSLOGS_STANDARD; } }
	}
}
