using System.IO;

namespace SM.LogManager.Lib.Filters.Syslog
{
	/// <summary>
	/// A syslog filter of nested criteria groups.
	/// </summary>
	public class ComplexFilterCfg : BaseGroupFilterCfg
	{
		public ComplexFilterCfg(uint id, BinaryReader br) : base(id, br) { }

		public override FilterType Type { get { return FilterType.SYSLOG; } }
	}
}
