/*
 * Hosts the document view for a signature-expiration monitor as two tabs: General shows the
 * monitor detail control and Detail shows the per-file list. The list is filled the first time the
 * Detail tab is opened, and a refresh command only reloads it while that tab is showing.
 * Initialization, pointer sync and state updates are passed on to the base class first and then to
 * the child controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors.DigitalSignatureExpiration
{
    public class DigitalSignatureExpirationDocumentViewCtrl : Lib.Monitors.BaseMonitorDocumentViewCtrl
    {
        /// <summary>
        /// Set after the Detail list's first successful load; if that load throws, it stays false
        /// and the next visit to the tab tries again.
        /// </summary>
        private bool detailLoaded = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpDetail;
        private MonitorDetailCtrl generalCtrl;
        private DigitalSignatureExpirationListViewCtrl lst;

        #region Constructor

        public DigitalSignatureExpirationDocumentViewCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            // Called after base.Initialize, so the child control gets the inherited container and
            // state as the base left them.
            generalCtrl.Initialize(container, state);
            lst.Initialize(container);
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

		public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)

        {
           // The list handles the command first; only commands it does not take are checked here.
           if (lst.CommandClick(e)) return true;
           string fullName = e.Command.FullName;
            if (fullName == "View.Refresh")
            {
                RefreshState();
                return true;
            }
            return false;
        }

        #endregion

        #region Event Handlers

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Loads the list only on the first switch to Detail, which avoids a fetch for
                // users who never open that tab.
                if (tabCtrl.SelectedTab == tpDetail &&  !detailLoaded)
                {
                    SetWaitCursor();
                    lst.RefreshState();
                    detailLoaded = true;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Outside the try, so the cursor is restored even when the load fails and the error
            // box is shown.
            SetDefaultCursor();
        }

        #endregion

        #region Methods

        private void RefreshState()
        {
            // Refresh does nothing while General is showing; the list is then loaded on the next
            // switch to Detail, or not at all if it was already loaded.
            if (tabCtrl.SelectedTab == tpDetail)
            {
                lst.RefreshState();
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: tabCtrl fills the control and holds the General page with generalCtrl
        /// and the Detail page with lst, and its SelectedIndexChanged event drives the first load
        /// of the list.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new MonitorDetailCtrl();
            this.tpDetail = new System.Windows.Forms.TabPage();
            this.lst = new DigitalSignatureExpirationListViewCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpDetail);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 64);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(800, 536);
            this.tabCtrl.TabIndex = 0;
            this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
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
            // tpDetail
            // 
            this.tpDetail.Controls.Add(this.lst);
            this.tpDetail.Location = new System.Drawing.Point(4, 22);
            this.tpDetail.Name = "tpDetail";
            this.tpDetail.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetail.Size = new System.Drawing.Size(792, 510);
            this.tpDetail.TabIndex = 1;
            this.tpDetail.Text = "Detail";
            this.tpDetail.UseVisualStyleBackColor = true;
            // 
            // lst
            // 
            this.lst.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.Location = new System.Drawing.Point(3, 3);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Silver;
            this.lst.Size = new System.Drawing.Size(786, 504);
            this.lst.TabIndex = 7;
            // 
            // DigitalSignatureExpirationDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "DigitalSignatureExpirationDocumentViewCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpDetail.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
