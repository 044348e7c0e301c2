/*
 * Shows one directory-size monitor in three tabs: a general detail view, a file explorer and a
 * historical chart. The explorer and chart tabs load only when first selected. The explorer calls
 * back through GetRootTreeNodes to get its root node, and this control keeps that node so later
 * pointer syncs and state updates reach the tree. Toolbar commands are routed by the active tab,
 * and state updates go to the detail view and, once it is built, to the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    public partial class DirectorySizeDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
    {
        #region Fields

        /// <summary>
        /// Null until the explorer asks for its root nodes. Each use checks for null because state
        /// updates and pointer syncs can arrive before the Explorer tab has been opened.
        /// </summary>
        BaseDirectoryHostTreeNode rootNode;

        /// <summary>
        /// Set only after the chart combo box has received at least one directory, so an empty
        /// result is fetched again the next time the tab is selected.
        /// </summary>
        bool consumptionRateLoaded;
        /// <summary>
        /// Set once the explorer has been initialized, so later visits to the Explorer tab reuse
        /// the existing tree instead of rebuilding it.
        /// </summary>
        bool explorerLoaded;

        #endregion

        #region Constructor

        public DirectorySizeDocumentViewCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Do not wrap whole method with SetWaitCursor SetDefaultCursor since this clears out focus for anything that hosts us.
        /// </summary>
        /// <param name="container"></param>
        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            generalCtrl.Initialize(container, state);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject(container);
            if (rootNode != null)
            {
                rootNode.SynchronizePointerObject();
            }
            explorerCtrl.SynchronizePointerObject(container);
        }

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            generalCtrl.OnMonitorStateUpdated(data);

            if (rootNode != null)
            {
                rootNode.OnStateUpdated(data);
                // The list view shows the selected node's contents, so it is refreshed only when
                // the root itself is selected.
                if (rootNode.IsSelected)
                {
                    explorerCtrl.RefreshListView();
                }
            }
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (tabCtrl.SelectedTab == tpExplorer)
            {
                // Explorer commands are handled only while the explorer has focus. Otherwise false
                // is returned so the caller can handle the command itself.
                if (CBControl.IsFocused(explorerCtrl))
                {
                    return explorerCtrl.ToolBarCommandClick(sender, e);
                }
            }
            else if (tabCtrl.SelectedTab == tpChart)
            {
                // Refresh on the chart tab re-runs the selection handler, which re-initializes the
                // chart for the directory currently chosen.
                if (e.Command.FullName == "View.Refresh")
                {
                    this.cbxConsumptionRateItem_SelectedIndexChanged(sender, e);
                    return true;
                }
            }
            return false;
        }


        #endregion

        #region EventHandlers

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabCtrl.SelectedTab == tpExplorer)
                {
                    if (!explorerLoaded)
                    {
                        // The wait cursor is reset by SetDefaultCursor after the try block,
                        // whether loading succeeded or threw.
                        SetWaitCursor();
                        // Passing this control as the controller lets the explorer call
                        // GetRootTreeNodes, which is where rootNode gets set.
                        explorerCtrl.Initialize(container, this);
                        explorerLoaded = true;
                    }
                }
                else if (tabCtrl.SelectedTab == tpChart)
                {
                    if (!consumptionRateLoaded)
                    {
                        SetWaitCursor();
                        // Fetches the current state over IPC and casts it to a directory-size
                        // result. Each result item becomes one combo box entry, and the entry's
                        // displayed text is what later goes to the chart as its key.
                        DirectorySizeResult dirResult = (DirectorySizeResult)((StateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg)).Result;

                        cbxConsumptionRateItem.Items.AddRange(dirResult.Items.ToArray());
                        if (cbxConsumptionRateItem.Items.Count > 0)
                        {
                            consumptionRateLoaded = true;
                        }
                        // With exactly one directory there is nothing to choose, so it is selected
                        // at once. This raises SelectedIndexChanged, which draws the chart.
                        if (cbxConsumptionRateItem.Items.Count == 1)
                        {
                            cbxConsumptionRateItem.SelectedIndex = 0;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void cbxConsumptionRateItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string key = cbxConsumptionRateItem.Text;
                // Empty text means there is no directory to chart, so the chart is hidden rather
                // than initialized.
                if (!String.IsNullOrEmpty(key))
                {
                    consumptionRateCtrl.Visible = true;
                    consumptionRateCtrl.Initialize(container, key);
                }
                else
                {
                    consumptionRateCtrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Resets the cursor that the tab handler set when this handler runs as part of the
            // first chart load.
            SetDefaultCursor();
        }

        #endregion

        #region Explorer IExplorerController Members

        public List<BaseTreeNode> GetRootTreeNodes()
        {
            List<BaseTreeNode> list = new List<BaseTreeNode>();

            StateDat state = (StateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);

            // Builds a fresh root node from the current monitor state on each call and keeps it
            // for later updates. Only this one node is returned.
            rootNode = new DirectorySizeHostTreeNode(container, state);
            list.Add(rootNode);
            return list;
        }

        #endregion
    }
}
