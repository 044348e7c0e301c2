using System.IO;

namespace SM.LogManager.Lib.Logs.TextLogs
{
	/// <summary>
	/// One text log file of a host: its full path, then the text log settings.
	/// </summary>
	public class LogCfg : BaseTextLogCfg
	{
		readonly string fullName;

		public LogCfg(byte version, BinaryReader br) : this(version, br.ReadString(), br)
		{
		}

		LogCfg(byte version, string fullName, BinaryReader br) : base(version, br, LogTypes.TEXT_LOGS)
		{
			this.fullName = fullName;
		}

		public string FullName { get { return fullName; } }

		public override string ToString() { return fullName; }
	}
}
