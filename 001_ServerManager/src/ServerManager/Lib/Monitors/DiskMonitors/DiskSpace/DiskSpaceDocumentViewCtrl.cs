/*
 * Shows a disk-space monitor in three tabs: general details, an explorer tree, and a historical
 * consumption-rate chart per disk. The explorer and chart tabs load only when first selected, each
 * guarded by its own flag, and fetch the monitor's state data through the IPC client. After the
 * explorer has asked for its roots through GetRootTreeNodes, the root node built there receives
 * pointer syncs and state updates alongside the general control. Toolbar commands go to the
 * explorer when it has focus, while View.Refresh on the chart tab reruns the disk selection
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    public partial class DiskSpaceDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
    {
        public DiskSpaceDocumentViewCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            this.generalCtrl.Initialize(container, this.state);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            this.generalCtrl.SynchronizePointerObject(this.container);
            // rootNode stays null until the explorer tab has been opened and has requested its
            // roots, so the check is needed.
            if (this.rootNode != null)
                this.rootNode.SynchronizePointerObject();
            this.explorerCtrl.SynchronizePointerObject(this.container);
        }

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            this.generalCtrl.OnMonitorStateUpdated(data);
            if (this.rootNode != null)
            {
                this.rootNode.OnStateUpdated(data);
                // The list view is refreshed only when the root node itself is selected, so the
                // visible rows pick up the new state.
                if (this.rootNode.IsSelected)
                    this.explorerCtrl.RefreshListView();
            }
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (this.tabCtrl.SelectedTab == this.tpExplorer)
            {
                // Explorer commands are forwarded only while the explorer has focus. Returning
                // false tells the caller the command was not handled here.
                if (Forms.CBControl.IsFocused(this.explorerCtrl))
                    return this.explorerCtrl.ToolBarCommandClick(sender, e);
            }
            else if (this.tabCtrl.SelectedTab == this.tpChart)
            {
                if (e.Command.FullName == "View.Refresh")
                {
                    // Refresh reuses the selection handler, which initializes the chart again for
                    // the disk currently shown in the combo box.
                    this.cbxConsumptionRateItem_SelectedIndexChanged(sender, e);

                    return true;
                }
            }
            return false;
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.tabCtrl.SelectedTab == this.tpExplorer)
                {
                    // The explorer is initialized only once, with this control passed as the
                    // IExplorerController whose GetRootTreeNodes supplies its roots.
                    if (!this.explorerLoaded)
                    {
                        this.SetWaitCursor();
                        this.explorerCtrl.Initialize(this.container, this);
                        this.explorerLoaded = true;
                    }
                }
                else if (this.tabCtrl.SelectedTab == this.tpChart)
                {
                    if (!this.consumptionRateLoaded)
                    {
                        this.SetWaitCursor();

                        StateDat stateDat = (StateDat)this.dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg);
                        DiskSpaceResult result = (DiskSpaceResult)stateDat.Result;
                        // The disk items become combo box entries. The chart later uses the text
                        // shown for the chosen entry as its keyword.
                        this.cbxConsumptionRateItem.Items.AddRange(result.Items.ToArray());

                        // The flag is set only when there is at least one item, so an empty result
                        // is fetched again the next time this tab is selected.
                        if (this.cbxConsumptionRateItem.Items.Count > 0)
                            this.consumptionRateLoaded = true;

                        // A single disk is selected automatically, which fires the selection
                        // handler and shows its chart. With several disks, the user picks one.
                        if (this.cbxConsumptionRateItem.Items.Count == 1)
                            this.cbxConsumptionRateItem.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
            // Runs after success and after a shown error alike, so the wait cursor set above is
            // cleared in both cases.
            this.SetDefaultCursor();
        }
        private void cbxConsumptionRateItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string keyword = this.cbxConsumptionRateItem.Text;
                // Empty text means nothing is selected, so the chart is hidden instead of
                // initialized.
                if (!string.IsNullOrEmpty(keyword))
                {
                    this.consumptionRateCtrl.Visible = true;
                    this.consumptionRateCtrl.Initialize(this.container, keyword);
                }
                else
                {
                    this.consumptionRateCtrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
            this.SetDefaultCursor();
        }

        #region IExplorerController members
        public List<BaseTreeNode> GetRootTreeNodes()
        {
            List<BaseTreeNode> rootNodes = new List<BaseTreeNode>();

            StateDat stateDat = (StateDat)this.dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg);
            // The new node is kept in rootNode so later syncs and state updates reach it. Each
            // call replaces the previous root.
            this.rootNode = new DiskSpaceHostTreeNode(this.container, stateDat);

            rootNodes.Add(this.rootNode);

            return rootNodes;
        }
        #endregion
    }
}
