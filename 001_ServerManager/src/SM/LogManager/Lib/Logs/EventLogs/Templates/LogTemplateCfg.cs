using System.IO;

namespace SM.LogManager.Lib.Logs.EventLogs.Templates
{
	/// <summary>
	/// One event log of an event log template: the log's name (e.g. Application), then the event
	/// log settings.
	/// </summary>
	public class LogTemplateCfg : BaseLogCfg
	{
		readonly string log;

		public LogTemplateCfg(byte version, BinaryReader br) : this(version, br.ReadString(), br)
		{
		}

		LogTemplateCfg(byte version, string log, BinaryReader br) : base(version, br)
		{
			this.log = log;
		}

		public string Log { get { return log; } }

		public override string ToString() { return log; }
	}
}
