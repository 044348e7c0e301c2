using System;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    /// <summary>
    /// Root node of a disk monitor's explorer: the host of one host/template pair, with the
    /// monitor's collection state. Its icon is the host image of the monitor state; subclasses
    /// build one child per disk or folder of the last result.
    /// </summary>
    public abstract class BaseHostTreeNode : BaseTreeNode
    {
        protected HostTemplateContainer container;
        protected BaseCollectionMonitorStateDat state;

        protected BaseHostTreeNode(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
            : base(container.Dats)
        {
            this.container = container;
            this.state = state;
            Text = container.HostCfg.LongDisplay;
            SetImage();
        }

        public HostTemplateContainer Container
        {
            get { return container; }
        }

        public BaseCollectionMonitorStateDat State
        {
            get { return state; }
        }

        public TemplateCfg TemplateCfg
        {
            get { return container.TemplateCfg; }
        }

        public void SetImage()
        {
            string tooltip = null;
            int imageIndex;
            if (!container.TemplateCfg.EnableDisableCfg.Enabled || container.TemplateCfg.EnableDisableCfg.Disabled)
            {
                imageIndex = ImageIndexHelper.GetHostImageIndex(MonitorStates.Disabled);
                tooltip = container.TemplateCfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                MonitorStates monitorState = state == null ? MonitorStates.Initialized : state.MonitorState;
                if (state != null && monitorState >= MonitorStates.Warning)
                {
                    tooltip = state.TriggerMessage;
                }
                imageIndex = ImageIndexHelper.GetHostImageIndex(monitorState);
            }
            SetImageAndToolTip(imageIndex, tooltip);
        }

        /// <summary>
        /// Reads the state again from the service and hands it to the item nodes.
        /// </summary>
        public override void RefreshState()
        {
            state = (BaseCollectionMonitorStateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
            SetImage();
            foreach (System.Windows.Forms.TreeNode node in Nodes)
            {
                IDiskMonitorItemTreeNode itemNode = node as IDiskMonitorItemTreeNode;
                if (itemNode != null)
                {
                    itemNode.RefreshState(state);
                }
            }
        }

        /// <summary>
        /// A state update of this monitor (same template) reloads the state.
        /// </summary>
        public void OnStateUpdated(MonitorStateUpdateData data)
        {
            if (data.TemplateId != container.TemplateCfg.Id) return;
            RefreshState();
        }

        public override void SynchronizePointerObject()
        {
            container.SynchronizePointerObject();
            Text = container.HostCfg.LongDisplay;
            foreach (System.Windows.Forms.TreeNode node in Nodes)
            {
                IDiskMonitorItemTreeNode itemNode = node as IDiskMonitorItemTreeNode;
                if (itemNode != null)
                {
                    itemNode.SynchronizePointerObject(container);
                }
            }
            SetImage();
        }

        /// <summary>
        /// The host's credentials did not give access: the host's logon settings are shown, and
        /// the children are read again when they are accepted.
        /// </summary>
        protected void HandleAccessViolation(Exception ex)
        {
            HostsCfgForm dlg = new HostsCfgForm(dats, container.HostCfg, 1);
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
            {
                MainFormHelper.IMainForm.SetWaitCursor();
                try
                {
                    this.RefreshChildren();
                }
                finally
                {
                    MainFormHelper.IMainForm.SetDefaultCursor();
                }
            }
        }
    }

    /// <summary>
    /// A disk or folder node under a disk monitor's host node.
    /// </summary>
    public interface IDiskMonitorItemTreeNode
    {
        void RefreshState(BaseCollectionMonitorStateDat state);
        void SynchronizePointerObject(HostTemplateContainer container);
        MonitorResult ResultItem { get; }
    }
}
