/*
 * Shows a monitor document with a General tab and a Consolidated Log tab. The General tab's detail
 * control is initialized from the container and state, and it receives every state update and
 * pointer sync passed to this view. The list of logs is loaded lazily the first time the
 * Consolidated Log tab is shown, using the items of the template's collection monitor state.
 * Choosing a log, or a View.Refresh command, then initializes the log control for the selected
 * name.
 */
namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation
{
    using ActiproSoftware.UIStudio.Bar;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.Ipc.Protocols.Smp;
    using ServerManager.Lib.LogRepository;
    using ServerManager.Lib.Templates;
    using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class EventLogConsolidationDocumentViewCtrl : BaseMonitorDocumentViewCtrl
    {
        /// <summary>
        /// Set once the log combo has received at least one item; while it is false, each switch to
        /// the Consolidated Log tab loads the list again.
        /// </summary>
        private bool consolidatedLogLoaded;
        private IContainer components;
        private ComboBox cbxConsolidatedLog;
        private EventLogConsolidatedLogCtrl eventLogConsolidatedLogCtrl;
        private MonitorDetailCtrl generalCtrl;
        private Label lblLog;
        private TabControl tabCtrl;
        private TabPage tpConsoliatedLog;
        private TabPage tpGeneral;

        public EventLogConsolidationDocumentViewCtrl()
        {
            this.InitializeComponent();
        }

        private void cbxConsolidatedLog_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.PopulateControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabCtrl = new TabControl();
            this.tpGeneral = new TabPage();
            this.generalCtrl = new MonitorDetailCtrl();
            this.tpConsoliatedLog = new TabPage();
            this.lblLog = new Label();
            this.cbxConsolidatedLog = new ComboBox();
            this.eventLogConsolidatedLogCtrl = new EventLogConsolidatedLogCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpConsoliatedLog.SuspendLayout();
            base.SuspendLayout();
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpConsoliatedLog);
            this.tabCtrl.Dock = DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0x40);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(0x283, 0x1ba);
            this.tabCtrl.TabIndex = 1;
            this.tabCtrl.SelectedIndexChanged += new EventHandler(this.tabCtrl_SelectedIndexChanged);
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 0x16);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(0x27b, 0x1a0);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            this.generalCtrl.Dock = DockStyle.Fill;
            this.generalCtrl.Location = new System.Drawing.Point(3, 3);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(0x275, 410);
            this.generalCtrl.TabIndex = 1;
            this.tpConsoliatedLog.Controls.Add(this.lblLog);
            this.tpConsoliatedLog.Controls.Add(this.cbxConsolidatedLog);
            this.tpConsoliatedLog.Controls.Add(this.eventLogConsolidatedLogCtrl);
            this.tpConsoliatedLog.Location = new System.Drawing.Point(4, 0x16);
            this.tpConsoliatedLog.Name = "tpConsoliatedLog";
            this.tpConsoliatedLog.Padding = new Padding(3);
            this.tpConsoliatedLog.Size = new System.Drawing.Size(0x27b, 0x1a0);
            this.tpConsoliatedLog.TabIndex = 1;
            this.tpConsoliatedLog.Text = "Consolidated Log";
            this.tpConsoliatedLog.UseVisualStyleBackColor = true;
            this.lblLog.AutoSize = true;
            this.lblLog.Location = new System.Drawing.Point(0x10, 0x1b);
            this.lblLog.Name = "lblLog";
            this.lblLog.Size = new System.Drawing.Size(0x1c, 13);
            this.lblLog.TabIndex = 1;
            this.lblLog.Text = "&Log:";
            this.cbxConsolidatedLog.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxConsolidatedLog.FormattingEnabled = true;
            this.cbxConsolidatedLog.Location = new System.Drawing.Point(0x38, 0x18);
            this.cbxConsolidatedLog.Name = "cbxConsolidatedLog";
            this.cbxConsolidatedLog.Size = new System.Drawing.Size(0x130, 0x15);
            this.cbxConsolidatedLog.TabIndex = 2;
            this.cbxConsolidatedLog.SelectedIndexChanged += new EventHandler(this.cbxConsolidatedLog_SelectedIndexChanged);
            this.eventLogConsolidatedLogCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.eventLogConsolidatedLogCtrl.Location = new System.Drawing.Point(3, 0x38);
            this.eventLogConsolidatedLogCtrl.Name = "eventLogConsolidatedLogCtrl";
            this.eventLogConsolidatedLogCtrl.Size = new System.Drawing.Size(0x275, 360);
            this.eventLogConsolidatedLogCtrl.TabIndex = 0;
            this.eventLogConsolidatedLogCtrl.Visible = false;
            base.Controls.Add(this.tabCtrl);
            base.Name = "EventLogConsolidationDocumentViewCtrl";
            base.Size = new System.Drawing.Size(0x283, 0x1fa);
            base.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpConsoliatedLog.ResumeLayout(false);
            this.tpConsoliatedLog.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Handles only View.Refresh and returns false for every other command, so that command is
        /// reported as not handled here.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (e.Command.FullName != "View.Refresh")
            {
                return false;
            }
            this.PopulateControls();
            return true;
        }

        private void PopulateControls()
        {
            try
            {
                string text = this.cbxConsolidatedLog.Text;
                // An empty combo text, as before any log is chosen, hides the log control instead
                // of initializing it with no name.
                if (!string.IsNullOrEmpty(text))
                {
                    this.eventLogConsolidatedLogCtrl.Visible = true;
                    this.eventLogConsolidatedLogCtrl.Initialize(base.container, text);
                }
                else
                {
                    this.eventLogConsolidatedLogCtrl.Visible = false;
                }
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
            // Reached on success and after an error alike, because the catch shows the exception
            // and does not rethrow.
            SetDefaultCursor();
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if ((this.tabCtrl.SelectedTab == this.tpConsoliatedLog) && !this.consolidatedLogLoaded)
                {
                    base.SetWaitCursor();
                    BaseCollectionMonitorResult result = (BaseCollectionMonitorResult)((BaseCollectionMonitorStateDat) TemplateFactory.GetState(base.container.HostCfg, base.container.TemplateCfg)).Result;
                    // Items are appended, so if an earlier load found none, a later visit adds to
                    // the still-empty list.
                    this.cbxConsolidatedLog.Items.AddRange(result.Items.ToArray());
                    if (this.cbxConsolidatedLog.Items.Count > 0)
                    {
                        this.consolidatedLogLoaded = true;
                    }
                    // With exactly one log, setting the index fires
                    // cbxConsolidatedLog_SelectedIndexChanged, which shows that log without a user
                    // pick; with two or more logs the user must choose one.
                    if (this.cbxConsolidatedLog.Items.Count == 1)
                    {
                        this.cbxConsolidatedLog.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
            SetDefaultCursor();
        }

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            // base.state is read only after base.Initialize has run with the same container.
            this.generalCtrl.Initialize(container, base.state);
        }

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            this.generalCtrl.OnMonitorStateUpdated(data);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            this.generalCtrl.SynchronizePointerObject(base.container);
        }
    }
}
