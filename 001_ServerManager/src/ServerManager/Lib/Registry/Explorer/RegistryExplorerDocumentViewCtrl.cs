/*
 * A document view that hosts one ExplorerCtrl beneath a hidden toolbar. Initialize must be called
 * with the host configuration. It titles the view after the host and copies the "Registry Merge
 * Menu" commands into the toolbar. It then merges that toolbar into the main menu bar and
 * initializes the explorer. Main-bar commands are offered to the base view first and then to the
 * explorer. Closing the view saves the explorer's settings before the base close runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Registry.Explorer
{
    public class RegistryExplorerDocumentViewCtrl : BaseDocumentViewCtrl, IBarControlContainer
    {
        private System.ComponentModel.IContainer components = null;
        private ExplorerCtrl explorerCtrl;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolBar;

        public RegistryExplorerDocumentViewCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public void Initialize(HostCfg hostCfg)
        {
            // Set Title.
            this.Title = String.Format(@"{0}\Registry Explorer", hostCfg);

            // Merge with MenuBar.
            BarManager barManager = MainFormHelper.IMainForm.BarManager;
            // Copies of the popup's command links are added, so the popup keeps its own links.
            this.toolBar.CommandLinks.AddRange(barManager.PopupMenus["Registry Merge Menu"].CommandLinks.CloneToArray());
            // Merges left on the main menu bar are reverted before this view's toolbar is merged
            // in.
            BarManager.RevertAllMerges(barManager.MenuBar);
            BarManager.Merge(this.toolBar, barManager.MenuBar, true);

            // Initialize child controls.
            this.explorerCtrl.Initialize(hostCfg);
        }

        /// <summary>
        /// Called when the viewport is closing.
        /// </summary>
        /// <param name="e"></param>
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            // Save user settings.
            explorerCtrl.SaveSettings();

            // Settings are saved before the base close runs.
            base.Close(e);
        }

        /// <summary>
        /// Method that handles BarManager's CommandClick events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool MainBarManager_CommandClick(Object sender, BarCommandLinkEventArgs e)
        {
            // Commands the base view handles never reach the explorer.
            if (base.MainBarManager_CommandClick(sender, e))
                return true;

            return explorerCtrl.ToolBarCommandClick(sender, e);
        }

        /// <summary>
        /// BarControl for control's ToolBar.
        /// </summary>
        public IBarControl BarControl
        {
            // The toolbar stays hidden; it is only a source of commands for merging into the menu
            // bar.
            get { return toolBar; }
        }

        private void RegistryExplorerDocumentViewCtrl_Enter(object sender, EventArgs e)
        {
            // Turns on the main form's copy and delete shortcuts whenever this view gains focus.
            MainFormHelper.IMainForm.EnableCopyKeyboardShortCut(true);
            MainFormHelper.IMainForm.EnableDeleteKeyboardShortCut(true);
        }

        protected override bool OnF1Pressed()
        {
            // Opens the same help topic as the explorer's HelpRequested handler. Returning true
            // marks the key as handled.
            CBHelpNavigator.Show(HelpTopics.REGISTRY_EXPLORER);
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting the explorer to child index 0 after the toolbar puts it last in docking order,
        /// so it fills the space left below the top-docked toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.explorerCtrl = new ExplorerCtrl();
            this.toolBar = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.SuspendLayout();
            // 
            // explorerCtrl
            // 
            this.explorerCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerCtrl.Location = new System.Drawing.Point(0, 87);
            this.explorerCtrl.Name = "explorerCtrl";
            this.explorerCtrl.Size = new System.Drawing.Size(640, 393);
            this.explorerCtrl.TabIndex = 1;
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBar.Location = new System.Drawing.Point(0, 64);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(640, 23);
            this.toolBar.TabIndex = 2;
            this.toolBar.Text = "toolBar";
            this.toolBar.Visible = false;
            // 
            // RegistryExplorerDocumentViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.explorerCtrl);
            this.Controls.Add(this.toolBar);
            this.Detail = "Use the controls below to view, modify, create, delete and search remote registry keys and values.";
            this.HelpTopic = 101;
            this.Image = Resources.registry_32;
            this.Name = "RegistryExplorerDocumentViewCtrl";
            this.Title = "Registry Explorer";
            this.TitleCtrlAlignTexts = true;
            this.Enter += new System.EventHandler(this.RegistryExplorerDocumentViewCtrl_Enter);
            this.Controls.SetChildIndex(this.toolBar, 0);
            this.Controls.SetChildIndex(this.explorerCtrl, 0);
            this.ResumeLayout(false);
        }
    }
}
