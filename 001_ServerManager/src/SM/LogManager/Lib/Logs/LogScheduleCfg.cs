using System.IO;
using SM.Schedule;

namespace SM.LogManager.Lib.Logs
{
	/// <summary>
	/// The schedule of a log's collection or monitoring: the schedule (string and exclusions, in
	/// the layout of the given version), then whether it is switched on.
	/// </summary>
	public class LogScheduleCfg : ScheduleCfg
	{
		readonly bool enabled;

		public LogScheduleCfg(byte version, BinaryReader br) : base(version, br)
		{
			enabled = br.ReadBoolean();
		}

		public bool Enabled { get { return enabled; } }
	}
}
