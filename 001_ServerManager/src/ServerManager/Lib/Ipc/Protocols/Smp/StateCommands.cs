using System.Collections.Generic;

using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public class GetGlobalStateCommand : Command
	{
		public GlobalStates GlobalState;
		public string Message;

		public GetGlobalStateCommand() : base(DataChangeAlertsConstants.GET_GLOBAL_STATE)
		{
		}
	}

	public class GetHostStateCommand : IdsCommand
	{
		public MonitorStates MonitorState;
		public string Message;

		public GetHostStateCommand(HostCfg hostCfg) : base(DataChangeAlertsConstants.GET_HOST_STATES, hostCfg.Id)
		{
		}
	}

	/// <summary>
	/// Asks for the states of the hosts in a host group (the root group has id 0), of the hosts
	/// assigned to a template group or of those assigned to a template.
	/// </summary>
	public class GetHostStatesCommand : IdsCommand
	{
		public List<HostState> HostStates;

		public GetHostStatesCommand() : base(DataChangeAlertsConstants.GET_HOST_GROUP_STATES, 0)
		{
		}

		public GetHostStatesCommand(HostGroupCfg groupCfg)
			: base(DataChangeAlertsConstants.GET_HOST_GROUP_STATES, groupCfg.Id)
		{
		}

		public GetHostStatesCommand(TemplateGroupCfg groupCfg)
			: base(DataChangeAlertsConstants.GET_TEMPLATE_GROUP_STATES, groupCfg.Id)
		{
		}

		public GetHostStatesCommand(TemplateCfg templateCfg)
			: base(DataChangeAlertsConstants.GET_TEMPLATE_STATES, templateCfg.Id)
		{
		}
	}

	public class GetMonitorStatesCommand : IdsCommand
	{
		public List<MonitorStateAndMessage> MonitorStates;

		public GetMonitorStatesCommand(HostCfg hostCfg) : base(DataChangeAlertsConstants.GET_MONITOR_STATES, hostCfg.Id)
		{
		}
	}
}
