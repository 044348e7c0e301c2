/*
 * Abstract base for tree nodes whose config can be assigned to groups; each subclass exposes that
 * config through BaseGroupAssignmentCfg.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
namespace ServerManager.Lib.TreeNodes
{
    public abstract class BaseGroupAssignmentTreeNode : BaseTreeNode
    {
        protected BaseGroupAssignmentTreeNode()
        {
        }

        protected BaseGroupAssignmentTreeNode(Dats dats, IMainForm mainForm)
            : base(dats, mainForm)
        {
        }

        public abstract BaseGroupAssignmentCfg BaseGroupAssignmentCfg { get; }
    }
}
