using System.IO;

namespace SM.LogManager.Lib.Logs.EventLogs
{
	/// <summary>
	/// One event log of a host: its name (e.g. Application), then the event log settings.
	/// </summary>
	public class LogCfg : BaseLogCfg
	{
		readonly string name;

		public LogCfg(byte version, BinaryReader br) : this(version, br.ReadString(), br)
		{
		}

		LogCfg(byte version, string name, BinaryReader br) : base(version, br)
		{
			this.name = name;
		}

		public string Name { get { return name; } }

		public override string ToString() { return name; }
	}
}
