using System.IO;

using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Asks for one store; the service answers by sending the store, which the client loads.
	/// </summary>
	public class GetDatCommand : Command
	{
		readonly DatFileTypes type;

		public GetDatCommand(DatFileTypes type) : base(DatConstants.GET_DAT)
		{
			this.type = type;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write((byte)type);
		}
	}

	/// <summary>
	/// Sends a whole store to the service: its header (version, type) and its data, as the
	/// service's SetDat reads them.
	/// </summary>
	public class SetDatCommand : Command
	{
		readonly BaseDat dat;

		public SetDatCommand(BaseDat dat) : base(DatConstants.SET_DAT)
		{
			this.dat = dat;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			dat.SerializeToPacket(bw);
		}
	}

	/// <summary>
	/// Asks for the state of one auto config, report or monitor: the store type, then the ids the
	/// service looks the item up by. The reply fills State.
	/// </summary>
	public abstract class BaseGetStateDatCommand : Command
	{
		readonly DatFileTypes type;
		readonly uint[] ids;
		public BaseStateDat State;

		protected BaseGetStateDatCommand(DatFileTypes type, params uint[] ids) : base(DatConstants.GET_STATE_DAT)
		{
			this.type = type;
			this.ids = ids;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write((byte)type);
			foreach (uint id in ids)
			{
				bw.Write(id);
			}
		}
	}

	public class GetAutoConfigStateDatCommand : BaseGetStateDatCommand
	{
		public GetAutoConfigStateDatCommand(AutoConfigCfg cfg) : base(DatFileTypes.AutoConfigsStateDat, cfg.Id)
		{
		}
	}

	public class GetReportStateDatCommand : BaseGetStateDatCommand
	{
		public GetReportStateDatCommand(ReportCfg cfg) : base(DatFileTypes.ReportStateDat, cfg.Id)
		{
		}
	}

	public class GetMonitorStateDatCommand : BaseGetStateDatCommand
	{
		public GetMonitorStateDatCommand(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(DatFileTypes.TemplatesDat, hostCfg.Id, templateCfg.Id)
		{
		}
	}
}
