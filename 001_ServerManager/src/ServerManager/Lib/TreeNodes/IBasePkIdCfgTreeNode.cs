namespace ServerManager.Lib.TreeNodes {
    using ServerManager.Lib.Cfgs;

    /// <summary>
    /// A tree node that stands for one stored configuration item; RefreshChildren matches the
    /// node to the item through BasePkIdCfg.
    /// </summary>
    public interface IBasePkIdCfgTreeNode {
        BasePkIdCfg BasePkIdCfg { get; }
    }
}
