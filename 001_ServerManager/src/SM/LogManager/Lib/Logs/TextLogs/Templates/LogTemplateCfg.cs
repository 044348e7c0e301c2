using System.IO;

namespace SM.LogManager.Lib.Logs.TextLogs.Templates
{
	/// <summary>
	/// One text log file of a text log template: its full path, then the text log settings.
	/// </summary>
	public class LogTemplateCfg : BaseTextLogCfg
	{
		readonly string fullName;

		public LogTemplateCfg(byte version, BinaryReader br) : this(version, br.ReadString(), br)
		{
		}

		LogTemplateCfg(byte version, string fullName, BinaryReader br) : base(version, br, LogTypes.TEXT_LOGS)
		{
			this.fullName = fullName;
		}

		public string FullName { get { return fullName; } }

		public override string ToString() { return fullName; }
	}
}
