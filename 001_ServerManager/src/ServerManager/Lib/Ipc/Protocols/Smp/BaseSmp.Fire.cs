using System.Collections.Generic;
using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// What the subscription lists (DatSubscriptions, MonitorStateSubscriptions ...) hand to a
	/// subscribed session. The service's session sends each on to its client; a session that
	/// never subscribes (the client's own) has nothing to do with them.
	/// </summary>
	public abstract partial class BaseSmp
	{
		public virtual void Fire(BaseDat dat)
		{
		}

		public virtual void Fire(MonitorStateUpdateData data)
		{
		}

		public virtual void Fire(BaseMonitorStateDat updatedState)
		{
		}

		public virtual void Fire(BaseMonitorStateDat updatedState, BaseResult result)
		{
		}

		public virtual void Fire(HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, string message)
		{
		}

		public virtual void Fire(HostCfg hostCfg, TemplateCfg templateCfg, MonitorStates monitorState, bool isRunning)
		{
		}

		public virtual void Fire(AutoConfigStateUpdateData data)
		{
		}

		public virtual void Fire(AutoConfigStateDat updatedState)
		{
		}

		public virtual void Fire(AutoConfigCfg cfg, AutoConfigStates autoConfigState, string message)
		{
		}

		public virtual void Fire(ReportStateUpdateData data)
		{
		}

		public virtual void Fire(ReportStateDat updatedState)
		{
		}

		public virtual void Fire(ReportCfg cfg, ReportStates reportState, string message)
		{
		}

		public virtual void Fire(ReportCfg reportCfg, List<SummaryReportItem> srItems, bool serializeRuntimeVariables)
		{
		}

		public virtual void Fire(BaseDesktopActionData data)
		{
		}

		/// <summary>
		/// The ids of the hosts the session's client may be (desktop actions go to those hosts).
		/// </summary>
		public virtual List<uint> PossilbleHostCfgId
		{
			get { return new List<uint>(); }
		}
	}
}
