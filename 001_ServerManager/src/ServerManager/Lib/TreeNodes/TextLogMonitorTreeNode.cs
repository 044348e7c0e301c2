/*
 * A text log monitor root that works like BaseFileMonitorTreeNode but creates
 * TextLogMonitorItemTreeNode mask children, which in turn create text log file nodes.
 */
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.TreeNodes
{
	public class TextLogMonitorTreeNode: BaseFileMonitorTreeNode
	{
		public TextLogMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
		: base(mainForm, container)
		{}

		public override BaseCollectionMonitorItemTreeNode CreateItemTreeNode(IMaskCfg maskCfg)
		{
			return new TextLogMonitorItemTreeNode(mainForm , this.container, (BaseCollectionMonitorStateDat)this.state, maskCfg);
		}
	}

}
