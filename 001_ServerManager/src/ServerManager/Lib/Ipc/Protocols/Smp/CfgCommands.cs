using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Deletes hosts: their count, then their ids.
	/// </summary>
	public class DeleteHostsCommand : Command
	{
		readonly List<HostCfg> hostCfgs;

		public DeleteHostsCommand(HostCfg hostCfg) : this(new List<HostCfg> { hostCfg })
		{
		}

		public DeleteHostsCommand(List<HostCfg> hostCfgs) : base(HostsConstants.DELETE_HOSTS)
		{
			this.hostCfgs = hostCfgs;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(hostCfgs.Count);
			foreach (HostCfg cfg in hostCfgs)
			{
				bw.Write(cfg.Id);
			}
		}
	}

	/// <summary>
	/// Saves one host; the reply gives its id, which a new host gets from the service.
	/// </summary>
	public class SetHostCommand : Command
	{
		public HostCfg HostCfg;

		public SetHostCommand(HostCfg hostCfg) : base(HostsConstants.SET_HOST)
		{
			HostCfg = hostCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			HostCfg.SerializeOut(bw);
		}
	}

	public class SetHostsCommand : Command
	{
		readonly List<HostCfg> hostCfgs;

		public SetHostsCommand(List<HostCfg> hostCfgs) : base(HostsConstants.SET_HOSTS)
		{
			this.hostCfgs = hostCfgs;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(hostCfgs.Count);
			foreach (HostCfg cfg in hostCfgs)
			{
				cfg.SerializeOut(bw);
			}
		}
	}

	public class SetTemplateCommand : Command
	{
		public TemplateCfg TemplateCfg;

		public SetTemplateCommand(TemplateCfg templateCfg) : base(TemplatesConstants.SET_TEMPLATE)
		{
			TemplateCfg = templateCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			TemplateCfg.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Saves several templates, each with its host and host group assignments.
	/// </summary>
	public class SetTemplatesCommand : Command
	{
		readonly List<TemplateCfg> templateCfgs;

		public SetTemplatesCommand(List<TemplateCfg> templateCfgs) : base(TemplatesConstants.SET_TEMPLATES)
		{
			this.templateCfgs = templateCfgs;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(templateCfgs.Count);
			foreach (TemplateCfg cfg in templateCfgs)
			{
				cfg.SerializeToPacket(bw);
			}
		}
	}

	public class SetReportCommand : Command
	{
		public ReportCfg ReportCfg;

		public SetReportCommand(ReportCfg reportCfg) : base(ReportsConstants.SET_REPORT)
		{
			ReportCfg = reportCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			ReportCfg.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Saves several reports, each with its host and host group assignments.
	/// </summary>
	public class SetReportsCommand : Command
	{
		readonly List<ReportCfg> reportCfgs;

		public SetReportsCommand(List<ReportCfg> reportCfgs) : base(ReportsConstants.SET_REPORTS)
		{
			this.reportCfgs = reportCfgs;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(reportCfgs.Count);
			foreach (ReportCfg cfg in reportCfgs)
			{
				cfg.SerializeToPacket(bw);
			}
		}
	}

	/// <summary>
	/// Runs an auto config that may not be saved yet: the whole config is sent, and its log
	/// messages go to the observer.
	/// </summary>
	public class ExecuteAutoConfigVCommand : Command
	{
		readonly AutoConfigCfg cfg;

		public ExecuteAutoConfigVCommand(AutoConfigCfg cfg, IFunctionObserver observer)
			: base(AutoConfigsConstants.EXECUTE_AUTO_CONFIG_V)
		{
			this.cfg = cfg;
			FunctionObserver = observer;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			cfg.SerializeOut(bw);
		}
	}

	public class ValidateActionCommand : Command
	{
		readonly ActionCfg cfg;

		public ValidateActionCommand(ActionCfg cfg) : base(ActionsConstants.VALIDATE_ACTION)
		{
			this.cfg = cfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			cfg.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Runs an action as a test; the reply gives the action's output in Response.
	/// </summary>
	public class TestActionCommand : Command
	{
		readonly ActionCfg cfg;
		public string Response;

		public TestActionCommand(ActionCfg cfg) : base(ActionsConstants.TEST_ACTION)
		{
			this.cfg = cfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			cfg.SerializeOut(bw);
		}
	}
}
