/*
 * Shows one auto-configuration entry as a tree node whose icon and tooltip follow the entry's
 * enabled flags and its run state. The state comes from a saved value fetched through IpcClient in
 * SetImage, or from live updates passed to OnStateUpdated. SynchronizePointerObject swaps in the
 * current cfg from AutoConfigsDat by Id. While a live update says Running, isRunning stops the
 * saved-state lookup from overwriting the running image. Commands arrive through CommandClick by
 * full name, and the popup menu built in ShowPopupMenu depends on lastknownState, the enabled
 * flags and the clipboard.
 */
using ActiproSoftware.UIStudio.Bar;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.TreeNodes
{
    /// <summary>
    /// A node counts as representing an object when its cfg equals that object, and it reports
    /// itself as both a named node and a primary-key config node.
    /// </summary>
    public class AutoConfigTreeNode : BaseGroupAssignmentTreeNode, INameTreeNode, IBasePkIdCfgTreeNode
    {
        /// <summary>
        /// Replaced as a whole in SynchronizePointerObject; every other member reads through this
        /// field, so they all see the reloaded config.
        /// </summary>
        private AutoConfigCfg cfg;
        /// <summary>
        /// Set only in OnStateUpdated; while true, RefreshState and SynchronizePointerObject skip
        /// SetImage.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Written by SetImage and OnStateUpdated and read by ShowClearAlertCommand to decide
        /// whether Clear Alert is offered.
        /// </summary>
        private AutoConfigStates lastknownState = AutoConfigStates.Initialized;

        /// <summary>
        /// cfg must not be null, because cfg.Dats is read before the body runs; SetImage here calls
        /// IpcClient when the config is enabled.
        /// </summary>
        public AutoConfigTreeNode(IMainForm mainForm, AutoConfigCfg cfg)
            : base(cfg.Dats, mainForm)
        {
            this.cfg = cfg;

            SetImage();
            Text = cfg.Name;
        }

        public override BaseGroupAssignmentCfg BaseGroupAssignmentCfg
        {
            get { return cfg; }
        }

        public AutoConfigCfg Cfg
        {
            get { return cfg; }
        }

        public override bool IsRepresentativeOf(object obj)
        {
            return cfg.Equals(obj);
        }

        public AutoConfigGroupCfg AutoConfigGroupCfg
        {
            // Throws InvalidCastException if the parent is another node type and
            // NullReferenceException if the node has no parent.
            get { return (AutoConfigGroupCfg)((AutoConfigGroupTreeNode) Parent).Cfg; }
        }

        #region IBasePkIdCfgTreeNode

        public BasePkIdCfg BasePkIdCfg
        {
            get { return cfg; }
        }

        #endregion

        #region INameTreeNode

        public void AfterLabelEdit(NodeLabelEditEventArgs e)
        {
            // Writes the label into cfg and saves the whole AutoConfigsDat at once.
            cfg.Name = e.Label;
            dats.AutoConfigsDat.Save();
        }

        #endregion

        public override void CloseReferences()
        {
            mainForm.CloseDocumentView(cfg.PropertiesDocumentViewKey);
        }

        public override bool ViewProperties()
        {
            cfg.ViewProperties();
            return true;
        }

        public override void SynchronizePointerObject()
        {
            // If the Id is no longer in the dat, the node keeps its old cfg and nothing is
            // refreshed.
            AutoConfigCfg _cfg = dats.AutoConfigsDat.GetItem(cfg.Id);
            if (_cfg == null)
                return;

            cfg = _cfg;

            if (Text != cfg.Name)
                Text = cfg.Name;

            // A running node keeps the image from the last live update.
            if (!isRunning)
                SetImage();

            if (mainForm != null)
            {
                // Only a properties view that is already open gets its title updated.
                AutoConfigCfgDocumentViewCtrl documentView = mainForm.GetDocumentView(cfg.PropertiesDocumentViewKey, false) as AutoConfigCfgDocumentViewCtrl;
                if (documentView != null)
                    documentView.SetTitle(cfg);
            }
        }

        public void OnStateUpdated(AutoConfigStateUpdateData data)
        {
            // Updates for other configs are ignored.
            if (data.Id != cfg.Id)
                return;

            lastknownState = data.AutoConfigState;
            isRunning = (AutoConfigStates.Running == data.AutoConfigState);
            // A non-running update for a disabled config shows image 55 and the enabled-state
            // string instead of the reported state. A Running update always shows image 58 and the
            // message, even for a disabled config.
            if (!isRunning)
            {
                if (!cfg.EnableDisableCfg.Enabled || cfg.EnableDisableCfg.Disabled)
                {
                    SetImageAndToolTip(55, cfg.EnableDisableCfg.EnabledStateString);
                    return;
                }
            }

            SetImageAndToolTip(GetImageIndex(data.AutoConfigState), data.Message);
        }

        public override void RefreshState()
        {
            if (isRunning)
                return;

            SetImage();
        }

        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            // Commands the base class handles are never seen here.
            if (base.CommandClick(e))
                return true;

            switch (e.Command.FullName)
            {
                case "Tools.Execute":
                    ExecuteAutoConfig();
                    return true;
                case "Tools.ExecuteV":
                    ExecuteAutoConfigV();
                    return true;
                case "Edit.Enable":
                    Enable();
                    return true;
                case "Edit.Disable":
                    Disable();
                    return true;
                case "Edit.Copy":
                    Copy();
                    return true;
                case "Edit.Paste":
                    Paste();
                    return true;
                case "Edit.Delete":
                    Delete();
                    return true;
                default:
                    return false;
            }
        }

        public override void ShowPopupMenu()
        {
            List<BarCommandLink> cmds = new List<BarCommandLink>();
            cmds.Add(mainForm.GetBarButtonLink("Edit.Properties"));
            if (ShowClearAlertCommand())
                cmds.Add(mainForm.GetBarButtonLink("Edit.ClearAlert"));
            cmds.Add(mainForm.GetBarButtonLink("Tools.Execute"));
            cmds.Add(mainForm.GetBarButtonLink("Tools.ExecuteV"));
            cmds.Add(mainForm.GetBeginBarButtonLink("File.NewAutoConfigurator"));
            // Offers Disable only when Enabled is true and Disabled is false; every other
            // combination offers Enable.
            if (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
                cmds.Add(mainForm.GetBeginBarButtonLink("Edit.Disable"));
            else
                cmds.Add(mainForm.GetBeginBarButtonLink("Edit.Enable"));
            cmds.Add(mainForm.GetBeginBarButtonLink("Edit.Copy"));
            if (ShowPasteCommand())
                cmds.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            cmds.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            cmds.Add(mainForm.GetBarButtonLink("Edit.Delete"));

            mainForm.ShowPopup(cmds);
        }

        private bool ShowClearAlertCommand()
        {
            switch (lastknownState)
            {
                case AutoConfigStates.Error:
                    return true;
                default: break;
            }
            
            return false;
        }

        private bool ShowPasteCommand()
        {
            // With nothing on the clipboard, an empty DataObject makes GetData return null, so
            // Paste is hidden.
            if ((Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(AutoConfigCfg)) is AutoConfigCfg)
                return true;

            return false;
        }

        private void Copy()
        {
            Clipboard.SetData(typeof(AutoConfigCfg).ToString(), cfg);
        }

        public void Paste()
        {
            // The paste goes into this node's parent group.
            dats.Paste(AutoConfigGroupCfg);
        }

        private void Delete()
        {
            // groupCfg stays null when the parent is not an AutoConfigGroupTreeNode.
            BaseGroupCfg groupCfg = null;
            AutoConfigGroupTreeNode acgTN = Parent as AutoConfigGroupTreeNode;
            if (acgTN != null)
                groupCfg = acgTN.Cfg;

            new DeleteObjectHelper(dats).DeleteAutoConfig(groupCfg, cfg);
        }

        private void Enable()
        {
            // Edits a new AutoConfigCfg built from cfg and stores it in the dat; this node's cfg
            // is unchanged until SynchronizePointerObject reloads it.
            AutoConfigCfg _cfg = new AutoConfigCfg(dats, cfg, false);
            _cfg.EnableDisableCfg.Enabled = true;
            _cfg.EnableDisableCfg.Disabled = false;
            dats.AutoConfigsDat.SetItem(_cfg, true);
        }

        private void Disable()
        {
            AutoConfigCfg _cfg = new AutoConfigCfg(dats, cfg, false);
            // Only Disabled is set here; storing the change is left to EnableDisableCfgForm.
            _cfg.EnableDisableCfg.Disabled = true;
            List<AutoConfigCfg> list = new List<AutoConfigCfg>();
            list.Add(_cfg);
            new EnableDisableCfgForm(dats, list).ShowDialog(TreeView);
        }

        /// <summary>
        /// Link and Move hand the source node to the parent, so dropping on an entry acts like
        /// dropping on its group.
        /// </summary>
        public override void Link(BaseTreeNode srcTN)
        {
            ((BaseTreeNode) Parent).Link(srcTN);
        }

        public override void Move(BaseTreeNode srcTN)
        {
            ((BaseTreeNode) Parent).Move(srcTN);
        }

        private int GetImageIndex(AutoConfigStates state)
        {
            switch (state)
            {
                case AutoConfigStates.Disabled:
                    return 55;
                case AutoConfigStates.Initialized:
                    return 56;
                case AutoConfigStates.Idle:
                    return 57;
                case AutoConfigStates.Running:
                    return 58;
                case AutoConfigStates.Clear:
                    return 59;
                case AutoConfigStates.Error:
                    return 60;
            }

            // Any state not listed gets the same image as Idle.
            return 57;
        }

        private AutoConfigStates GetSavedState(ref string toolTip)
        {
            AutoConfigStateDat autoConfigState = cfg.Dats.IpcClient.GetAutoConfigStateDat(cfg);
            // Relies on enum order: only states ordered after Idle set the tooltip, so Idle or
            // Initialized leave it null.
            if (autoConfigState.AutoConfigState > AutoConfigStates.Idle)
                toolTip = autoConfigState.Message;

            return autoConfigState.AutoConfigState;
        }

        private void SetImage()
        {
            // The starting value is overwritten in both branches.
            int imageIndex = ImageIndex;
            string toolTip = null;
            if (!cfg.EnableDisableCfg.Enabled || cfg.EnableDisableCfg.Disabled)
            {
                // lastknownState becomes Disabled without asking IpcClient.
                lastknownState = AutoConfigStates.Disabled;
                imageIndex = 55;
                toolTip = cfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                lastknownState = GetSavedState(ref toolTip);
                imageIndex = GetImageIndex(lastknownState);
            }

            SetImageAndToolTip(imageIndex, toolTip);
        }

        private void ExecuteAutoConfig()
        {
            // Sends the execution request through IpcClient, then shows a message with cfg
            // formatted into the resource string.
            dats.IpcClient.Execute(cfg);
            CBMessageBox.ShowInformation(string.Format(Resources.STR_EXECUTED_AUTO_CONFIG, cfg));
        }

        private void ExecuteAutoConfigV()
        {
            // Runs the config through a background worker shown in a modal status dialog.
            new AutoConfigBackgroundStatusForm(new AutoConfigBackgroundWorker(cfg)).ShowDialog();
        }
    }
}
