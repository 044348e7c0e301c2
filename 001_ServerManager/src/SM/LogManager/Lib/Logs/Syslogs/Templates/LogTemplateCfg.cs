using System.IO;

namespace SM.LogManager.Lib.Logs.Syslogs.Templates
{
	/// <summary>
	/// A named syslog template (syslogtemplates.dat); the name is read by the caller.
	/// </summary>
	public class LogTemplateCfg : BaseLogCfg
	{
		readonly string name;

		public LogTemplateCfg(byte version, string name, BinaryReader br) : base(version, br)
		{
			this.name = name;
		}

		public string Name { get { return name; } }

		/// <summary>
		/// The group the template was saved under (empty: none).
		/// </summary>
		public string Group { get { return group; } }

		public override string ToString() { return name; }
	}
}
