using System.IO;

namespace SM.LogManager.Lib.Logs.Syslogs
{
	/// <summary>
	/// The syslog settings of one host (syslogs.dat); the host is read by the caller.
	/// </summary>
	public class LogCfg : BaseLogCfg
	{
		readonly string host;

		public LogCfg(byte version, string host, BinaryReader br) : base(version, br)
		{
			this.host = host;
		}

		public string Host { get { return host; } }

		/// <summary>
		/// The group the host was saved under (empty: none).
		/// </summary>
		public string SavedGroup { get { return group; } }

		public override string ToString() { return host; }
	}
}
