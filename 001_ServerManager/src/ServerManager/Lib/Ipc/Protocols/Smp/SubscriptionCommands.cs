using System.IO;

using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// A request whose body is a list of ids (host, template, auto config, report or group); the
	/// service reads each id with br.ReadUInt32 in the order given.
	/// </summary>
	public abstract class IdsCommand : Command
	{
		readonly uint[] ids;

		protected IdsCommand(ushort command, params uint[] ids) : base(command)
		{
			this.ids = ids;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			foreach (uint id in ids)
			{
				bw.Write(id);
			}
		}
	}

	public class SubscribeToMonitorCommand : IdsCommand
	{
		public SubscribeToMonitorCommand(uint hostId, uint templateId)
			: base(MonitorsConstants.SUBSCRIBE_MONITOR, hostId, templateId)
		{
		}
	}

	public class UnSubscribeFromMonitorCommand : IdsCommand
	{
		public UnSubscribeFromMonitorCommand(uint hostId, uint templateId)
			: base(MonitorsConstants.UNSUBSCRIBE_MONITOR, hostId, templateId)
		{
		}
	}

	public class SubscribeToAutoConfigCommand : IdsCommand
	{
		public SubscribeToAutoConfigCommand(uint autoConfigId)
			: base(AutoConfigsConstants.SUBSCRIBE_AUTO_CONFIG, autoConfigId)
		{
		}
	}

	public class UnSubscribeFromAutoConfigCommand : IdsCommand
	{
		public UnSubscribeFromAutoConfigCommand(uint autoConfigId)
			: base(AutoConfigsConstants.UNSUBSCRIBE_AUTO_CONFIG, autoConfigId)
		{
		}
	}

	public class SubscribeToReportCommand : IdsCommand
	{
		public SubscribeToReportCommand(uint reportId)
			: base(ReportsConstants.SUBSCRIBE_REPORT, reportId)
		{
		}
	}

	public class UnSubscribeFromReportCommand : IdsCommand
	{
		public UnSubscribeFromReportCommand(uint reportId)
			: base(ReportsConstants.UNSUBSCRIBE_REPORT, reportId)
		{
		}
	}

	public class SubscribeToSummaryReportCommand : IdsCommand
	{
		public SubscribeToSummaryReportCommand(uint reportId)
			: base(SummaryReportConstants.SUBSCRIBE, reportId)
		{
		}
	}

	public class UnSubscribeFromSummaryReportCommand : IdsCommand
	{
		public UnSubscribeFromSummaryReportCommand(uint reportId)
			: base(SummaryReportConstants.UNSUBSCRIBE, reportId)
		{
		}
	}

	public class ClearAlertCommand : IdsCommand
	{
		public ClearAlertCommand(uint hostId, uint templateId)
			: base(DataChangeAlertsConstants.CLEAR_MONITORS, hostId, templateId)
		{
		}
	}

	public class ClearMonitorItemAlertCommand : IdsCommand
	{
		readonly string key;

		public ClearMonitorItemAlertCommand(uint hostId, uint templateId, string key)
			: base(DataChangeAlertsConstants.CLEAR_MONITOR_ITEMS, hostId, templateId)
		{
			this.key = key;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			base.WriteBody(bw);
			bw.Write(key);
		}
	}

	public class ClearHostGroupAlertsCommand : IdsCommand
	{
		public ClearHostGroupAlertsCommand(uint hostGroupId)
			: base(DataChangeAlertsConstants.CLEAR_HOST_GROUPS, hostGroupId)
		{
		}
	}

	public class ClearAutoConfigAlertCommand : IdsCommand
	{
		public ClearAutoConfigAlertCommand(uint autoConfigId)
			: base(DataChangeAlertsConstants.CLEAR_AUTO_CONFIGS, autoConfigId)
		{
		}
	}

	public class ClearReportAlertCommand : IdsCommand
	{
		public ClearReportAlertCommand(uint reportId)
			: base(DataChangeAlertsConstants.CLEAR_REPORTS, reportId)
		{
		}
	}

	/// <summary>
	/// Runs one monitor now. With an observer the service runs it verbosely (EXECUTE_MONITOR_V)
	/// and sends the run's log messages to the observer.
	/// </summary>
	public class ExecuteMonitorCommand : IdsCommand
	{
		public ExecuteMonitorCommand(uint hostId, uint templateId)
			: base(MonitorsConstants.EXECUTE_MONITOR, hostId, templateId)
		{
		}

		public ExecuteMonitorCommand(uint hostId, uint templateId, IFunctionObserver observer)
			: base(MonitorsConstants.EXECUTE_MONITOR_V, hostId, templateId)
		{
			FunctionObserver = observer;
		}
	}

	public class ExecuteAutoConfigCommand : IdsCommand
	{
		public ExecuteAutoConfigCommand(uint autoConfigId)
			: base(AutoConfigsConstants.EXECUTE_AUTO_CONFIG, autoConfigId)
		{
		}
	}

	public class ExecuteReportCommand : IdsCommand
	{
		public ExecuteReportCommand(uint reportId)
			: base(ReportsConstants.EXECUTE_REPORT, reportId)
		{
		}
	}
}
