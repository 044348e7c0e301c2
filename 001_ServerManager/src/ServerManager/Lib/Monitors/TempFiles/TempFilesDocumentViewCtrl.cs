/*
 * Windows Forms document view for a temp-files monitor with a General tab and an Explorer tab.
 * Initialization, pointer sync and state updates are passed to the base class first and then to
 * the MonitorDetailCtrl on the General tab. The Explorer tab is filled lazily the first time it is
 * selected. It runs TempFilesImpl behind a modal BackgroundStatusForm and gives the result to
 * TempFilesCtrl only when the dialog returns Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Export;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Monitors.TempFiles
{
    /// <summary>
    /// Document view for the temporary files monitor.
    /// </summary>
    public class TempFilesDocumentViewCtrl : BaseMonitorDocumentViewCtrl
    {
        /// <summary>
        /// Set once PopulateExplorer returns without throwing, even if the dialog was not answered
        /// Yes; after an exception it stays false, so reselecting the tab tries again.
        /// </summary>
        private bool explorerLoaded = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TempFilesDocumentViewCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(HostTemplateContainer container)
        {
            // The base call comes first so that container and state are set before the detail
            // control reads them.
            base.Initialize(container);
            generalCtrl.Initialize(container, state);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject(container);
        }

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            generalCtrl.OnMonitorStateUpdated(data);
        }

        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                int index = tabControl.SelectedIndex;
                switch (index)
                {
                    // Index 1 is tpExplorer, the second page added in InitializeComponent.
                    case 1:
                        if (!explorerLoaded)
                        {
                            SetDefaultCursor();
                            PopulateExplorer();
                            explorerLoaded = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Runs whether or not loading failed, so the cursor is reset after an error too.
            SetDefaultCursor();
        }

        private void PopulateExplorer()
        {
            TempFilesImpl impl = new TempFilesImpl(container.HostCfg);
            BackgroundStatusForm status = new BackgroundStatusForm(impl);
            // The explorer control is initialized only on Yes; for any other result the tab stays
            // empty.
            if (DialogResult.Yes == status.ShowDialog(this))
            {
                tempFilesCtrl.Initialize(container.HostCfg, impl);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editSelectAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "SelectAll", "Select All", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TempFilesDocumentViewCtrl));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editDeSelectAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "De-SelectAll", "De-Select All", -1);
            ActiproSoftware.UIStudio.Bar.PopupMenu popupMenu = new ActiproSoftware.UIStudio.Bar.PopupMenu("Popup Menu");
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editSelectAllBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink3 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeSelectAllBarButtonCommand);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new MonitorDetailCtrl();
            this.tpExplorer = new System.Windows.Forms.TabPage();
            this.tempFilesCtrl = new ServerManager.Lib.Monitors.TempFiles.TempFilesCtrl();
            this.barManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpExplorer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Controls.Add(this.tpExplorer);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 64);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(800, 536);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(792, 510);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalCtrl.Location = new System.Drawing.Point(3, 3);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(786, 504);
            this.generalCtrl.TabIndex = 0;
            // 
            // tpExplorer
            // 
            this.tpExplorer.Controls.Add(this.tempFilesCtrl);
            this.tpExplorer.Location = new System.Drawing.Point(4, 22);
            this.tpExplorer.Name = "tpExplorer";
            this.tpExplorer.Padding = new System.Windows.Forms.Padding(3);
            this.tpExplorer.Size = new System.Drawing.Size(792, 574);
            this.tpExplorer.TabIndex = 1;
            this.tpExplorer.Text = "Explorer";
            this.tpExplorer.UseVisualStyleBackColor = true;
            // 
            // tempFilesCtrl
            // 
            this.tempFilesCtrl.AutoSize = true;
            this.tempFilesCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tempFilesCtrl.Location = new System.Drawing.Point(3, 3);
            this.tempFilesCtrl.Name = "tempFilesCtrl";
            this.tempFilesCtrl.Size = new System.Drawing.Size(786, 568);
            this.tempFilesCtrl.TabIndex = 15;
            // 
            // editSelectAllBarButtonCommand
            // 
            editSelectAllBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editSelectAllBarButtonCommand.Image")));
            editSelectAllBarButtonCommand.Text = "Select All";
            // 
            // editDeSelectAllBarButtonCommand
            // 
            editDeSelectAllBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editDeSelectAllBarButtonCommand.Image")));
            editDeSelectAllBarButtonCommand.Text = "De-Select All";
            // 
            // barManager
            // 
            this.barManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            editSelectAllBarButtonCommand,
            editDeSelectAllBarButtonCommand});
            popupMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink1,
            barButtonLink3});
            this.barManager.PopupMenus.Add(popupMenu);
            // 
            // TempFilesDocumentViewCtrl
            // 
            this.Controls.Add(this.tabControl);
            this.Name = "TempFilesDocumentViewCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpExplorer.ResumeLayout(false);
            this.tpExplorer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private TabControl tabControl;
        private TabPage tpGeneral;
        private TabPage tpExplorer;
        private MonitorDetailCtrl generalCtrl;
        private TempFilesCtrl tempFilesCtrl;
        private ActiproSoftware.UIStudio.Bar.BarManager barManager;
    }
}
