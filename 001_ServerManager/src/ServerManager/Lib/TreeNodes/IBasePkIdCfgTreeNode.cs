using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.TreeNodes {
	/// <summary>
	/// A tree node that shows one stored configuration; RefreshChildren matches nodes to configurations by it.
	/// </summary>
	public interface IBasePkIdCfgTreeNode {
		BasePkIdCfg BasePkIdCfg { get; }
	}
}
