/*
 * Represents one host and template pairing, held in a HostTemplateContainer, as a tree node whose
 * icon and tooltip track that monitor's state. State arrives through OnStateReceived,
 * OnStateUpdated and OnIsRunningUpdated, which record lastknownState and repaint. SetImage asks
 * the IPC client for the saved state when a refresh is requested or nothing is known yet.
 * isRunning stops the refresh paths from overwriting the running image. The template's enable
 * flags choose between the disabled icon and the state icon. Under a monitor group node, Delete
 * and Unassign remove only the group's link to the container.
 */
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerManager.Lib.TreeNodes
{
    public class MonitorTreeNode : TemplateTreeNode
    {
        #region Fields
        /// <summary>
        /// The constructors and SynchronizePointerObject keep the base cfg equal to this
        /// container's TemplateCfg.
        /// </summary>
        protected HostTemplateContainer container;
        protected bool isRunning;
        /// <summary>
        /// This holds the last state record fetched by GetSavedMonitorState.
        /// </summary>
        protected BaseMonitorStateDat state;
        /// <summary>
        /// Starting at Initialized makes the first SetImage(false) fetch the saved state from the
        /// IPC client.
        /// </summary>
        protected MonitorStates lastknownState = MonitorStates.Initialized;
        #endregion // Fields

        #region Constructors


        /// <summary>
        /// The image call passes false, but lastknownState is still Initialized, so SetImage
        /// queries the IPC client anyway.
        /// </summary>
        public MonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
            : base(container.Dats, mainForm)
        {
            this.container = container;
            cfg = container.TemplateCfg;

            // Set the text
            Text = cfg.Name;

            // Set the image
            this.SetImage(false);
        }
        /// <summary>
        /// This constructor labels the node with container.ToString() instead of the template name,
        /// the same choice SynchronizePointerObject makes under a MonitorGroupTreeNode.
        /// </summary>
        public MonitorTreeNode(IMainForm mainForm, HostTemplateContainer container, MonitorGroupTreeNode parent)
            : base(container.Dats, mainForm)
        {
            this.container = container;
            cfg = container.TemplateCfg;

            // Set the text
            Text = container.ToString();

            // Set the image
            this.SetImage(false);
        }
        #endregion // Constructors
        #region Properties
        public HostCfg HostCfg
        {
            get
            {
                return container.HostCfg;
            }
        }
        public TemplateCfg TemplateCfg
        {
            get
            {
                return container.TemplateCfg;
            }
        }
        public HostTemplateContainer Container
        {
            get
            {
                return container;
            }
        }
        /// <summary>
        /// There are three kinds of match. The first is the same container object. The second is
        /// another container whose template and host are both Equals to this one's. The third is a
        /// bare TemplateCfg equal to this node's template, so one template matches the node for
        /// each host it is paired with.
        /// </summary>
        public override bool IsRepresentativeOf(object obj)
        {
            // Check the host template container
            if (container == obj) return true;
            
            HostTemplateContainer otherContainer = obj as HostTemplateContainer;
            if (otherContainer != null)
            {
                // Test the template
                if (!container.TemplateCfg.Equals(otherContainer.TemplateCfg)) return false;
                // Test the host
                if (!container.HostCfg.Equals(otherContainer.HostCfg)) return false;
                return true;
            }

            // Check the template
            TemplateCfg templateCfg = obj as TemplateCfg;
            if (templateCfg != null)
            {
                // Test the template
                if (!container.TemplateCfg.Equals(templateCfg)) return false;
                return true;
            }
            return false;
        }
        public ulong HashCode
        {
            get
            {
                return container.HashCode;
            }
        }
        #endregion // Properties

        #region BaseTreeNode Overrides
        public override void CloseReferences()
        {
            // Close any open properties dockable
            mainForm.CloseDocumentView(this.container.DocumentViewKey);
        }
        #endregion // BaseTreeNode Overrides
        /// <summary>
        /// The state is stored before the enable check, so lastknownState stays current while the
        /// disabled icon is shown. The template counts as disabled when Enabled is false or
        /// Disabled is true.
        /// </summary>
        public void OnStateReceived(MonitorStateAndMessage e)
        {
            lastknownState = e.MonitorState;
            if (!container.TemplateCfg.EnableDisableCfg.Enabled || container.TemplateCfg.EnableDisableCfg.Disabled)
            {
                SetImageAndToolTip((int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED, container.TemplateCfg.EnableDisableCfg.EnabledStateString);
                return;
            }
            SetImageAndToolTip(ImageIndexHelper.GetImageIndex(container.TemplateCfg, this.lastknownState), e.Message);
        }
        /// <summary>
        /// The flow matches OnStateReceived, but the icon comes from the update-data overload of
        /// GetImageIndex.
        /// </summary>
        public virtual void OnStateUpdated(MonitorStateUpdateData e)
        {
            lastknownState = e.MonitorState;
            if (!container.TemplateCfg.EnableDisableCfg.Enabled || container.TemplateCfg.EnableDisableCfg.Disabled)
            {
                SetImageAndToolTip((int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED, container.TemplateCfg.EnableDisableCfg.EnabledStateString);
                return;
            }
            SetImageAndToolTip(ImageIndexHelper.GetImageIndex(container.TemplateCfg, e), e.Message);
        }
        /// <summary>
        /// While running, the enable check is skipped and the icon gets the thread offset, with an
        /// Executing... tooltip. When running stops, SetImage() refreshes from the saved state the
        /// IPC client reports.
        /// </summary>
        public void OnIsRunningUpdated(MonitorStates monitorState, bool isRunning)
        {
            lastknownState = monitorState;
            this.isRunning = isRunning;
            if (!isRunning && (!container.TemplateCfg.EnableDisableCfg.Enabled || container.TemplateCfg.EnableDisableCfg.Disabled))
            {
                SetImageAndToolTip((int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED, container.TemplateCfg.EnableDisableCfg.EnabledStateString);
                return;
            }
            if (isRunning)
            {
                SetImageAndToolTip(ImageIndexHelper.GetImageIndex(container.TemplateCfg, lastknownState, isRunning), "Executing...");
            }
            else
            {
                SetImage();
            }
        }
        /// <summary>
        /// This method signals a refresh of the current state image if it is not currently running.  If
        /// it is running this method is ignored since the monitor update message will update the UI shortly.
        /// </summary>
        public override void RefreshState()
        {
            if (isRunning) return; // Do not refresh if a thread updates it
            SetImage(true);
        }
        #region BaseTreeNode Member
        /// <summary>
        /// The container syncs first, so cfg and the label read its new template. The icon is left
        /// alone while running, and refresh false reuses lastknownState unless it is still
        /// Initialized. An open properties view is handed the container so it can resync.
        /// </summary>
        public override void SynchronizePointerObject()
        {
            // Synchronize the container
            container.SynchronizePointerObject();
            cfg = container.TemplateCfg;

            // Set the text
            if (Parent is MonitorGroupTreeNode)
            {
                if (Text != container.ToString()) Text = container.ToString();
            }
            else
            {
                if (Text != container.TemplateCfg.Name) Text = container.TemplateCfg.Name;
            }

            // Set the image
            if (!isRunning) SetImage(false);
            BaseDocumentViewCtrl propertiesCtrl = mainForm.GetDocumentView(container.TemplateCfg.PropertiesDocumentViewKey, false);
            if (propertiesCtrl != null) propertiesCtrl.SynchronizePointerObject(container);
        }
        #region Methods
        protected void SetImage()
        {
            SetImage(true);
        }
        protected void SetImage(bool refresh)
        {
            int iImage;
            string msg;
            // Forcing lastknownState to Disabled here also hides Clear Alert in the popup menu,
            // since that entry needs Error, Warning or Critical.
            if (!isRunning && (!container.TemplateCfg.EnableDisableCfg.Enabled || container.TemplateCfg.EnableDisableCfg.Disabled))
            {
                this.lastknownState = MonitorStates.Disabled;
                iImage = (int)ServerManager.Lib.TreeNodes.ImageIndexHelper.TreeViewIcons.MONITOR_DISABLED;
                msg = container.TemplateCfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                // A saved state is fetched from the IPC client only when a refresh is asked for or
                // the state is still Initialized; otherwise the cached state and the current tooltip are
                // reused.
                if (refresh || this.lastknownState == MonitorStates.Initialized)
                {
                    string tooltip = string.Empty;
                    this.lastknownState = this.GetSavedMonitorState(ref tooltip);
                    iImage = ImageIndexHelper.GetImageIndex(container.TemplateCfg, this.lastknownState);
                    msg = tooltip;
                }
                else
                {
                    iImage = ImageIndexHelper.GetImageIndex(container.TemplateCfg, this.lastknownState);
                    msg = ToolTipText;
                }
            }
            SetImageAndToolTip(iImage, msg);
        }
        #endregion // Methods
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            // The base class handles commands first. View.Refresh goes through RefreshState, so it
            // does nothing while the monitor is running.
            if (base.CommandClick(e)) return true;
            switch (e.Command.FullName)
            {
                case "View.MonitorDetail": ViewProperties(); return true;
                case "View.Refresh": this.RefreshState(); return true;
                case "Edit.ClearAlert": ClearAlert(); return true;
                case "Tools.Execute": ExecuteMonitor(); return true;
                case "Tools.ExecuteV": ExecuteMonitorV(); return true;
                default: return false;
            }
        }
        protected virtual List<BarCommandLink> GetPopupCommands()
        {
            List<BarCommandLink> list = new List<BarCommandLink>();
            list.Add(mainForm.GetBarButtonLink("View.MonitorDetail"));
            if (ShowClearAlertCommand()) list.Add(mainForm.GetBarButtonLink("Edit.ClearAlert"));
            list.Add(mainForm.GetBarButtonLink("Edit.TemplateProperties"));
            list.Add(mainForm.GetBarButtonLink("Tools.Execute"));
            list.Add(mainForm.GetBarButtonLink("Tools.ExecuteV"));
            // Enable or Disable is offered using the same flag test that selects the disabled
            // icon.
            if (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
            {
                list.Add(mainForm.GetBeginBarButtonLink("Edit.Disable"));
                
            }
            else
            {
                list.Add(mainForm.GetBeginBarButtonLink("Edit.Enable"));
            }
            if (!(Branch is MonitorGroupTreeNode)) list.Add(mainForm.GetBeginBarButtonLink("Edit.Copy"));
            list.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            list.Add(mainForm.GetBarButtonLink("Edit.Unassign"));
            list.Add(mainForm.GetBarButtonLink("Edit.Delete"));

            return list;
        }
        public override bool SupportsLabelEdit()
        {
            // Under a monitor group the label shows container.ToString() rather than the template
            // name, and label editing is refused there.
            if (Parent is MonitorGroupTreeNode) return false;
            return base.SupportsLabelEdit();
        }
        public override void ShowPopupMenu()
        {
            mainForm.ShowPopup(GetPopupCommands());
        }
        /// <summary>
        /// Clear Alert is offered only in the Error, Warning and Critical states.
        /// </summary>
        protected bool ShowClearAlertCommand()
        {
            switch (lastknownState)
            {
                case MonitorStates.Error:
                case MonitorStates.Warning:
                case MonitorStates.Critical:
                    return true;
            }
            return false;
        }
        private void ClearAlert()
        {
            this.dats.IpcClient.ClearAlert(container.HostCfg.Id, container.TemplateCfg.Id);
        }
        protected override void Copy()
        {
            // A new container with the same host and template goes on the clipboard, under the
            // type's full name.
            Clipboard.SetData(
                typeof(HostTemplateContainer).ToString(), new HostTemplateContainer(container.HostCfg, container.TemplateCfg));
        }
        private void ExecuteMonitor()
        {
            // The information box appears once Execute returns.
            this.dats.IpcClient.Execute(container);
            CBMessageBox.ShowInformation(string.Format(Resources.STR_EXECUTED_MONITOR, container));
        }
        private void ExecuteMonitorV()
        {
            // The monitor runs through a background worker inside a modal observer dialog owned by
            // the main window.
            MonitorBackgroundWorker worker = new MonitorBackgroundWorker(container.HostCfg, container.TemplateCfg);
            FunctionObserverForm dlg = new FunctionObserverForm(worker);
            dlg.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
        }
        protected MonitorStates GetSavedMonitorState(ref string tooltip)
        {
            this.state = this.dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
            // The trigger message replaces the tooltip only when the state's numeric value is
            // above 2. Otherwise the caller's value stays, and SetImage passes an empty one. The
            // fetched record is also kept in state.
            if ((int)state.MonitorState > 2) { tooltip = this.state.TriggerMessage; }
            return this.state.MonitorState;
        }
        protected void HandleAccessViolation(Exception ex)
        {
            // The dialog opens for this node's host. Only an OK result refreshes the children, and
            // the finally block restores the default cursor even if the refresh throws.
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
        public override bool ViewProperties()
        {
            TemplateFactory.ViewMonitorDetail(container);
            return true;
        }
        #endregion // BaseTreeNode Member
        protected override void Delete()
        {
            // Under a monitor group, deletion removes only the group's link to this container.
            // Anywhere else the base delete runs.
            MonitorGroupTreeNode groupTN = Parent as MonitorGroupTreeNode;
            if (groupTN != null)
            {
                DeleteObjectHelper helper = new DeleteObjectHelper(cfg.Dats);
                helper.DeleteLink(groupTN.MonitorGroupCfg, container);
                return;
            }
            base.Delete();
        }
        protected override void Unassign()
        {
            // This follows the same rule as Delete, so under a group both commands remove the same
            // link.
            MonitorGroupTreeNode groupTN = Parent as MonitorGroupTreeNode;
            if (groupTN != null)
            {
                DeleteObjectHelper helper = new DeleteObjectHelper(cfg.Dats);
                helper.DeleteLink(groupTN.MonitorGroupCfg, container);
                return;
            }
            else
            {
                base.Unassign();
            }

        }
    }
}
