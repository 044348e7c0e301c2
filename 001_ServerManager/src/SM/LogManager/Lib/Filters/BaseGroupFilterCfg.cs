using System.IO;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logs.Filters;

namespace SM.LogManager.Lib.Filters
{
	/// <summary>
	/// A filter made of a group of criteria (nested and/or groups), stored as the filters of this
	/// product store theirs.
	/// </summary>
	public abstract class BaseGroupFilterCfg : BaseFilterCfg
	{
		readonly BaseCriteriaGroup group;

		protected BaseGroupFilterCfg(uint id, BinaryReader br) : base(id, br)
		{
			group = new CriteriaGroup(null, br);
		}

		public BaseCriteriaGroup Group { get { return group; } }
	}
}
