using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Asks for the history of a monitor, auto config or report: the ids, then whether to hide the
	/// informational results and the most rows to return. The reply fills Results.
	/// </summary>
	public class GetHistoryCommand : IdsCommand
	{
		readonly bool hideInfoResults;
		readonly int maxRows;
		public List<BaseResult> Results;

		public GetHistoryCommand(AutoConfigCfg cfg, bool hideInfoResults, int maxRows)
			: this(HistoryConstants.GET_AUTO_CONFIG_HISTORY, hideInfoResults, maxRows, cfg.Id)
		{
		}

		public GetHistoryCommand(ReportCfg cfg, bool hideInfoResults, int maxRows)
			: this(HistoryConstants.GET_REPORT_HISTORY, hideInfoResults, maxRows, cfg.Id)
		{
		}

		public GetHistoryCommand(HostCfg hostCfg, TemplateCfg templateCfg, bool hideInfoResults, int maxRows)
			: this(HistoryConstants.GET_HISTORY, hideInfoResults, maxRows, hostCfg.Id, templateCfg.Id)
		{
		}

		GetHistoryCommand(ushort command, bool hideInfoResults, int maxRows, params uint[] ids) : base(command, ids)
		{
			this.hideInfoResults = hideInfoResults;
			this.maxRows = maxRows;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			bw.Write(hideInfoResults);
			bw.Write(maxRows);
		}
	}

	/// <summary>
	/// Asks for the history of a monitor within the range of dates the criteria give.
	/// </summary>
	public class GetHistoryRangeCommand : IdsCommand
	{
		readonly DateCriteriaCfg dcCfg;
		public List<BaseResult> Results;

		public GetHistoryRangeCommand(HostCfg hostCfg, TemplateCfg templateCfg, DateCriteriaCfg dcCfg)
			: base(HistoryConstants.GET_HISTORY_RANGE, hostCfg.Id, templateCfg.Id)
		{
			this.dcCfg = dcCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			dcCfg.SerializeOut(bw);
		}
	}

	public class GetHistoryLocationCommand : IdsCommand
	{
		public string Location;

		public GetHistoryLocationCommand(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(HistoryConstants.GET_HISTORY_LOCATION, hostCfg.Id, templateCfg.Id)
		{
		}
	}

	public class ClearHistoryCommand : IdsCommand
	{
		public ClearHistoryCommand(AutoConfigCfg cfg) : base(HistoryConstants.CLEAR_AUTO_CONFIG_HISTORY, cfg.Id)
		{
		}

		public ClearHistoryCommand(ReportCfg cfg) : base(HistoryConstants.CLEAR_REPORT_HISTORY, cfg.Id)
		{
		}

		public ClearHistoryCommand(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(HistoryConstants.CLEAR_HISTORY, hostCfg.Id, templateCfg.Id)
		{
		}
	}

	/// <summary>
	/// Asks for the history of one disk of a disk monitor: host id, template id and disk name,
	/// then either the hide flag and row limit (GET_DISK_HISTORY) or the date criteria
	/// (GET_DISK_HISTORY_RANGE).
	/// </summary>
	public class GetDiskMonitorHistoryCommand : IdsCommand
	{
		readonly string key;
		readonly bool hideInfoResults;
		readonly int maxRows;
		readonly DateCriteriaCfg dcCfg;
		public List<BaseCollectionMonitorResultItem> Results;

		public GetDiskMonitorHistoryCommand(HostCfg hostCfg, TemplateCfg templateCfg, string key, bool hideInfoResults, int maxRows)
			: base(HistoryConstants.GET_DISK_HISTORY, hostCfg.Id, templateCfg.Id)
		{
			this.key = key;
			this.hideInfoResults = hideInfoResults;
			this.maxRows = maxRows;
		}

		public GetDiskMonitorHistoryCommand(HostCfg hostCfg, TemplateCfg templateCfg, string key, DateCriteriaCfg dcCfg)
			: base(HistoryConstants.GET_DISK_HISTORY_RANGE, hostCfg.Id, templateCfg.Id)
		{
			this.key = key;
			this.dcCfg = dcCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			bw.Write(key);
			if (dcCfg != null)
			{
				dcCfg.SerializeOut(bw);
			}
			else
			{
				bw.Write(hideInfoResults);
				bw.Write(maxRows);
			}
		}
	}
}
