using System.IO;

namespace SM.LogManager.Lib.Filters.EventLog
{
	/// <summary>
	/// An event log filter of nested criteria groups.
	/// </summary>
	public class ComplexFilterCfg : BaseGroupFilterCfg
	{
		public ComplexFilterCfg(uint id, BinaryReader br) : base(id, br) { }

		public override FilterType Type { get { return FilterType.EVENT_LOG_COMPLEX; } }
	}
}
