using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Runs several monitors now: their count (ushort), then each host id and template id. With an
	/// observer the service runs them verbosely (EXECUTE_MONITORS_V).
	/// </summary>
	public class ExecuteMonitorsCommand : Command
	{
		readonly List<HostTemplateContainer> containers;

		public ExecuteMonitorsCommand(List<HostTemplateContainer> containers) : base(MonitorsConstants.EXECUTE_MONITORS)
		{
			this.containers = containers;
		}

		public ExecuteMonitorsCommand(List<HostTemplateContainer> containers, IFunctionObserver observer)
			: base(MonitorsConstants.EXECUTE_MONITORS_V)
		{
			this.containers = containers;
			FunctionObserver = observer;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write((ushort)containers.Count);
			foreach (HostTemplateContainer container in containers)
			{
				bw.Write(container.HostCfg.Id);
				bw.Write(container.TemplateCfg.Id);
			}
		}
	}

	public class ExecuteHostMonitorsCommand : IdsCommand
	{
		public ExecuteHostMonitorsCommand(HostCfg hostCfg)
			: base(MonitorsConstants.EXECUTE_HOST_MONITORS, hostCfg.Id)
		{
		}

		public ExecuteHostMonitorsCommand(HostCfg hostCfg, IFunctionObserver observer)
			: base(MonitorsConstants.EXECUTE_HOST_MONITORS_V, hostCfg.Id)
		{
			FunctionObserver = observer;
		}
	}

	public class ExecuteHostGroupMonitorsCommand : IdsCommand
	{
		public ExecuteHostGroupMonitorsCommand(HostGroupCfg hostGroupCfg)
			: base(MonitorsConstants.EXECUTE_HOST_GROUP_MONITORS, hostGroupCfg.Id)
		{
		}

		public ExecuteHostGroupMonitorsCommand(HostGroupCfg hostGroupCfg, IFunctionObserver observer)
			: base(MonitorsConstants.EXECUTE_HOST_GROUP_MONITORS_V, hostGroupCfg.Id)
		{
			FunctionObserver = observer;
		}
	}

	public class ExecuteTemplateMonitorsCommand : IdsCommand
	{
		public ExecuteTemplateMonitorsCommand(TemplateCfg templateCfg)
			: base(MonitorsConstants.EXECUTE_TEMPLATE_MONITORS, templateCfg.Id)
		{
		}

		public ExecuteTemplateMonitorsCommand(TemplateCfg templateCfg, IFunctionObserver observer)
			: base(MonitorsConstants.EXECUTE_TEMPLATE_MONITORS_V, templateCfg.Id)
		{
			FunctionObserver = observer;
		}
	}

	public class ExecuteTemplateGroupMonitorsCommand : IdsCommand
	{
		public ExecuteTemplateGroupMonitorsCommand(TemplateGroupCfg templateGroupCfg)
			: base(MonitorsConstants.EXECUTE_TEMPLATE_GROUP_MONITORS, templateGroupCfg.Id)
		{
		}

		public ExecuteTemplateGroupMonitorsCommand(TemplateGroupCfg templateGroupCfg, IFunctionObserver observer)
			: base(MonitorsConstants.EXECUTE_TEMPLATE_GROUP_MONITORS_V, templateGroupCfg.Id)
		{
			FunctionObserver = observer;
		}
	}

	/// <summary>
	/// Clears the alert of one text log file of a monitor: host id, template id, the file mask and
	/// the file name.
	/// </summary>
	public class ClearTextLogAlertCommand : IdsCommand
	{
		readonly string mask;
		readonly string fileName;

		public ClearTextLogAlertCommand(HostCfg hostCfg, TemplateCfg templateCfg, string mask, string fileName)
			: base(DataChangeAlertsConstants.CLEAR_TEXT_LOGS, hostCfg.Id, templateCfg.Id)
		{
			this.mask = mask;
			this.fileName = fileName;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			bw.Write(mask);
			bw.Write(fileName);
		}
	}

	public class SignalMonitorToStopCommand : IdsCommand
	{
		public SignalMonitorToStopCommand(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(MonitorsConstants.SIGNAL_MONITOR_STOP, hostCfg.Id, templateCfg.Id)
		{
		}
	}

	public class SignalReportToStopCommand : IdsCommand
	{
		public SignalReportToStopCommand(ReportCfg reportCfg)
			: base(ReportsConstants.SIGNAL_REPORT_STOP2, reportCfg.Id)
		{
		}
	}

	public class GetRunningMonitorListCommand : Command
	{
		public List<RunningMonitor> Items;

		public GetRunningMonitorListCommand() : base(ConfigConstants.GET_RUNNING_MONITOR_LIST)
		{
		}
	}

	public class GetRunningReportListCommand : Command
	{
		public List<RunningReport> Items;

		public GetRunningReportListCommand() : base(ConfigConstants.GET_RUNNING_REPORT_LIST)
		{
		}
	}
}
