/*
 * Edits one or more SSL-certificate-expiration monitor template configurations in a tabbed
 * WinForms panel with General, Monitor, Actions and Advanced tabs. Setting Value or Values stores
 * the configurations and picks out the certificate-expiration ones into typeCfgs. It then fills
 * every child control while the change handlers are muted. After that, each edit in a control is
 * written to every configuration being edited and reported through OnValueChanged. Initialize must
 * run before any configuration is set, because filling the controls queries the chosen host
 * through the shared Dats for its X509 certificates, which the user can then exclude or use in a
 * one-off test run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Properties;

using BinaryComponents.SuperList;

namespace ServerManager.Lib.Templates.WindowsSslCertExpiration
{
    //******************************************************************************
    //** TemplateCfgCtrl
    //******************************************************************************
    /// <summary>
    /// Template configuration panel
    /// </summary>
    //******************************************************************************
    public class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {

        //===========================================================================
        // Fields
        //===========================================================================

        private bool                                                initialized = false;
        private System.ComponentModel.IContainer                    components;
        /// <summary>
        /// Holds the subset of cfgs whose BaseCfg is a WindowsSslCertExpirationTemplateCfg, in the
        /// same order. It is rebuilt on every Value/Values set, and all edit handlers write to each
        /// entry, so editing three templates at once changes all three.
        /// </summary>
        private List<WindowsSslCertExpirationTemplateCfg>           typeCfgs = new List<WindowsSslCertExpirationTemplateCfg>();

        #region Constructors

        public TemplateCfgCtrl()
        {
            InitializeComponent();
            // These subscriptions come on top of those made in InitializeComponent. ValueChanged
            // therefore has two handlers here: SelectedHostChanged and
            // selectHostCtrl_ValueChanged.
            this.selectHostCtrl.AssignClicked  += new ServerManager.Lib.Hosts.SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
            this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);
        }

        #endregion

        #region interface

        //=========================================================================
        /// <summary>Must be called before showing the control.</summary>
        //=========================================================================
        override public void Initialize(Dats dats)
        {
            // Every child gets the same Dats. This must happen before Values is set, because
            // PopulateControls reaches PopulateCerts, which calls dats.IpcClient.
            base.Initialize(dats);
            generalCtrl.Initialize(dats);
            selectHostCtrl.Initialize(dats);
            warningActionsCtrl.Initialize(dats);
            criticalActionsCtrl.Initialize(dats);
            recoveryActionIdsCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
            this.advancedCtrl.Initialize(dats);
        }

        //=========================================================================
        /// <summary>Sets groups of configurations to the control</summary>
        //=========================================================================
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values { set {
            base.Values = value;
            // For example, three configurations of which two are this type give a typeCfgs of two;
            // the other one still reaches generalCtrl through cfgs.
            typeCfgs    = cfgs.Where(i => i.BaseCfg is WindowsSslCertExpirationTemplateCfg).Select(i => i.BaseCfg as WindowsSslCertExpirationTemplateCfg).ToList();
            // Clearing the flag mutes the CheckStateChanged/TextChanged handlers while
            // PopulateControls writes into the controls, so filling them does not write values
            // back into the configurations or raise a change.
            initialized = false;
            PopulateControls();
            initialized = true;
        }}

        //=========================================================================
        /// <summary>Sets a configuration to the control</summary>
        //=========================================================================
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value { set {
            base.Value  = value;
            // Same filtering and muted repopulation as the Values setter, applied after the base
            // has stored the single configuration.
            typeCfgs    = cfgs.Where(i => i.BaseCfg is WindowsSslCertExpirationTemplateCfg).Select(i => i.BaseCfg as WindowsSslCertExpirationTemplateCfg).ToList();
            initialized = false;
            PopulateControls();
            initialized = true;
        }}

        //=========================================================================
        /// <summary>Validates the configurations. If there is a validation
        ///   error a TemplateValidationException is thrown.</summary>
        //=========================================================================
        public override void ValidateConfiguration()
        {
            // Validation stops at the first failure. General checks run on every configuration
            // before any schedule check, and the caller gets a TemplateValidationException naming
            // the failing configuration.
            foreach (TemplateCfg cfg in cfgs)
            {
                try { cfg.ValidateGeneral(); }
                catch (Exception ex)
                {
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw new TemplateValidationException(cfg, ex.Message);
                }
            }

            foreach (WindowsSslCertExpirationTemplateCfg cfg in typeCfgs)
            {
                try { cfg.ValidateSchedule(); }
                catch (Exception ex)
                {
                    // A schedule failure also switches to the General tab before the exception is
                    // wrapped.
                    this.tabCtrl.SelectedTab = this.tpGeneral;
                    throw new TemplateValidationException(cfg.TemplateCfg, ex.Message);
                }
            }
        }

        #endregion

        //===========================================================================
        // Methods: Events
        //===========================================================================

        #region

        //=========================================================================
        private void OnValueChanged(object sender, System.EventArgs e)
        {
            // Adapts the EventHandler signature so that InitializeComponent can wire each child's
            // ValueChanged straight to the base change notification.
            this.OnValueChanged();
        }

         //=========================================================================
        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!initialized) { return; }
            try
            {
                foreach (WindowsSslCertExpirationTemplateCfg cfg in typeCfgs)
                {
                    // Only Checked and Unchecked write a value. Any other state, such as a mixed
                    // state across several configurations, leaves each configuration as it was,
                    // yet a change is still raised.
                    switch (this.chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.OnlyFireWhenSiblingsAreOK = false;
                            break;
                        case CheckState.Checked:
                            cfg.OnlyFireWhenSiblingsAreOK = true;
                            break;
                    }
                }
                this.OnValueChanged();
            }
            catch ( System.Exception ex )
            {
                CBMessageBox.Show(ex);
            }
        }

        //=========================================================================
        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // A test needs a single template. With two or more being edited the message box
                // shows the resource text, and the monitor is not run.
                if (this.typeCfgs.Count > 1) { throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE); }
                this.SetWaitCursor();

                // Execute the monitor
                TemplateCfg templateCfg = cfgs[0];

                // Runs the monitor once, synchronously on the UI thread, against the host picked
                // in selectHostCtrl with the current time. The wait cursor covers the call.
                MonitorResult result = new WindowsSslCertExpirationMonitor(hostCfg,
                                                     templateCfg,
                                                     DateTime.Now, null).Execute(false, false , false);

                // Display on successful test
                if (result.MonitorState == MonitorStates.OK) { OnTestComplete(result, templateCfg, hostCfg); }

                // Display a help message if the check failed
                else { Status(Priority.Alert, result.Message); }
            }
            catch (Exception ex) { CBMessageBox.Show(ex); }
            // Sits outside the try, so the cursor is reset both after a normal run and after an
            // error has been shown.
            this.SetDefaultCursor();
        }

        //=========================================================================
        private void txtDays_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized) { return; }
            try
            {
                UInt16 days;
                // Only whole numbers from 0 to 65535 are accepted. For "30", each configuration
                // gets Days = 30. Text such as "", "-1" or "70000" fails the parse, so nothing
                // changes and no change is raised.
                if (UInt16.TryParse(txtDays.Text, out days))
                {
                    foreach (WindowsSslCertExpirationTemplateCfg cfg in typeCfgs)
                    {
                        cfg.Days = days;
                    }
                    OnValueChanged();
                }
            }
            catch ( Exception ex ) { CBMessageBox.Show(ex); }
        }

        //=========================================================================
        private void chkValidateChain_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!initialized) { return; }
            try
            {
                foreach (WindowsSslCertExpirationTemplateCfg cfg in typeCfgs)
                {
                    // Same rule as the sibling-check box: an indeterminate state leaves each
                    // ValidateChain value unchanged.
                    switch (this.chkValidateChain.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.ValidateChain = false;
                            break;
                        case CheckState.Checked:
                            cfg.ValidateChain = true;
                            break;
                    }
                }
                this.OnValueChanged();
            }
            catch ( System.Exception ex )
            {
                CBMessageBox.Show(ex);
            }
        }


        //=========================================================================
        private void txtExclusions_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter acts like clicking Exclude. The null sender and args are never read
            // by btnAddExclusion_Click.
            if (e.KeyChar == '\r') { btnAddExclusion_Click(null, null); }
        }

        //=========================================================================
        private void btnAddExclusion_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A snapshot, because PopulateControls below refills the list and clears its selection.
                foreach (RowIdentifier row in this.lstCerts.SelectedItems.ToArray())
                {
                    // The first cell of a discovered-certificate row carries the certificate
                    // itself. That certificate is added as an exclusion to every configuration
                    // being edited.
                    WindowsSslCertExpirationListViewCtrl.MyListItem item = (WindowsSslCertExpirationListViewCtrl.MyListItem)row.Items[0];
                    foreach (WindowsSslCertExpirationTemplateCfg cfg in typeCfgs)
                    {
                        cfg.AddExclusion(item.Cert);
                    }
                    // The whole panel is refreshed once per selected row. This includes
                    // PopulateCerts, which queries the host again.
                    PopulateControls();
                    OnValueChanged();
                }
            }
            catch ( Exception ex ) { CBMessageBox.Show(ex); }
        }

        //=========================================================================
        private void btnRemoveExclusion_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The list edits the configurations itself. The change reaches the parent through
                // lstExcludedCerts_ValueChanged when the list raises ValueChanged.
                this.lstExcludedCerts.RemoveSelectedExclusions();
            }
            catch ( System.Exception ex )
            {
                CBMessageBox.Show(ex);
            }
        }

        //=========================================================================
        private void btnClearExclusions_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.lstExcludedCerts.ClearExclusions();
            }
            catch ( System.Exception ex )
            {
                CBMessageBox.Show(ex);
            }
        }

        //=========================================================================
        private void selectHostCtrl_ValueChanged(object sender, HostCfg hostCfg)
        {
            try
            {
                this.SetWaitCursor();
                // Reloads the discovered certificates whenever a different host is chosen. Errors
                // are shown rather than thrown, and the cursor is reset either way.
                PopulateCerts();
            }
            catch ( Exception ex ) { CBMessageBox.Show(ex); }
            this.SetDefaultCursor();
        }

        //=========================================================================
        private void lstCerts_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
        {
            // Exclude is usable only while a discovered row has focus. Remove, below, follows the
            // excluded list the same way.
            this.btnAddExclusion.Enabled = (eventArgs.NewFocus != null);
        }

        //=========================================================================
        private void lstExcludedCerts_RowFocusChanged(object sender, BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgs eventArgs)
        {
            this.btnRemoveExclusion.Enabled = (eventArgs.NewFocus != null);
        }

        //=========================================================================
        private void lstExcludedCerts_ValueChanged(object sender, System.EventArgs e)
        {
            // The discovered list is repainted so that its rows reflect the new set of exclusions.
            this.lstCerts.Invalidate();
            // Clear stays usable only while at least one exclusion remains.
            this.btnClearExclusions.Enabled = (this.lstExcludedCerts.Items.Count > 0);
            OnValueChanged();
        }

        #endregion

        //===========================================================================
        // Methods: Private
        //===========================================================================

        #region Private Methods

        //=========================================================================
        private void PopulateCerts()
        {
            // Stays null when no host is chosen or the query fails, so the list is then filled
            // with no certificates.
            System.Security.Cryptography.X509Certificates.X509Certificate2[] certs = null;
            try
            {
                HostCfg hostCfg;
                // A host selector that cannot yet yield a value is treated like no host.
                try { hostCfg = this.selectHostCtrl.Value; }
                catch ( Exception ) { return; }

                // The early returns still run the finally block, so the discovered list is reset
                // even when there is no host.
                if (hostCfg == null) { return; }
                certs = this.dats.IpcClient.GetWindowsSslCerts(hostCfg);
            }
            catch ( Exception ex ) { CBMessageBox.Show(ex); }
            finally { this.lstCerts.SetValues(typeCfgs[0], certs); }
        }

        //=========================================================================
        private void PopulateControls()
        {
            // The General tab edits all configurations, while every other control gets only the
            // certificate-expiration subset.
            this.generalCtrl.Values = cfgs;

            // Threshold
            CBControl.SetTextBox(typeCfgs.Select(i => i.Days.ToString()).ToList(), this.txtDays);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.ValidateChain).ToList(), this.chkValidateChain);

            // Exclusions
            PopulateExcludedCerts();

            // Actions
            IEnumerable<ActionsCfg> actions;

            // The actions controls each receive a list of the same length and order as typeCfgs.
            actions                           = typeCfgs.Select(i => i.WarningActionsCfg);
            this.warningActionsCtrl.Values    = actions.ToList();

            actions                           = typeCfgs.Select(i => i.CriticalActionsCfg);
            this.criticalActionsCtrl.Values   = actions.ToList();

            var ids                           = typeCfgs.Select(i => i.RecoveryActionIdsCfg);
            this.recoveryActionIdsCtrl.Values = ids.ToList();

            actions                           = typeCfgs.Select(i => i.ErrorActionsCfg);
            this.errorActionsCtrl.Values      = actions.ToList();
            CBControl.SetCheckBox( typeCfgs.Select(i => i.OnlyFireWhenSiblingsAreOK).ToList(), this.chkOnlyFireWhenSiblingsAreOK);
            this.advancedCtrl.Values          = this.Values;

            // The host is set before PopulateCerts, which reads selectHostCtrl.Value to know which
            // host to query.
            this.selectHostCtrl.SetValue(cfgs);

            PopulateCerts();
        }

        //=========================================================================
        private void PopulateExcludedCerts()
        {
            // Refills the excluded list from all configurations. Clear is then enabled only when
            // the list is not empty.
            this.lstExcludedCerts.SetValues(typeCfgs);
            this.btnClearExclusions.Enabled = (this.lstExcludedCerts.Items.Count > 0);
        }

        #endregion

        //===========================================================================
        // Methods: Generated code
        //===========================================================================

        #region Generated Code

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before the base disposes the child
            // controls.
            if (disposing && (this.components != null)) { this.components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four tabs and their controls. Each child editor's ValueChanged is wired to
        /// OnValueChanged, and the Monitor-tab lists, buttons and inputs are wired to the handlers
        /// above.
        /// </summary>
        void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Templates.GeneralScanCtrl();
            this.tpFunction = new System.Windows.Forms.TabPage();
            this.chkValidateChain = new System.Windows.Forms.CheckBox();
            this.lstExcludedCerts = new ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationExclusionListViewCtrl();
            this.lblExcludedCerts = new System.Windows.Forms.Label();
            this.lblDiscoveredCerts = new System.Windows.Forms.Label();
            this.lstCerts = new ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationListViewCtrl();
            this.btnClearExclusions = new System.Windows.Forms.Button();
            this.btnRemoveExclusion = new System.Windows.Forms.Button();
            this.btnAddExclusion = new System.Windows.Forms.Button();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDays = new ServerManager.Lib.Forms.CBTextBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.tpActions = new System.Windows.Forms.TabPage();
            this.chkOnlyFireWhenSiblingsAreOK = new System.Windows.Forms.CheckBox();
            this.criticalActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.warningActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorActionsCtrl = new ServerManager.Lib.Actions.ActionsCfgCtrl();
            this.recoveryActionIdsCtrl = new RecoveryActionIdsCtrl();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.advancedCtrl = new ServerManager.Lib.Templates.AdvancedCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpFunction.SuspendLayout();
            this.tpActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpFunction);
            this.tabCtrl.Controls.Add(this.tpActions);
            this.tabCtrl.Controls.Add(this.tpAdvanced);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 0);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(632, 454);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.generalCtrl.Location = new System.Drawing.Point(16, 16);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(600, 368);
            this.generalCtrl.TabIndex = 1;
            this.generalCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpFunction
            // 
            this.tpFunction.Controls.Add(this.chkValidateChain);
            this.tpFunction.Controls.Add(this.lstExcludedCerts);
            this.tpFunction.Controls.Add(this.lblExcludedCerts);
            this.tpFunction.Controls.Add(this.lblDiscoveredCerts);
            this.tpFunction.Controls.Add(this.lstCerts);
            this.tpFunction.Controls.Add(this.btnClearExclusions);
            this.tpFunction.Controls.Add(this.btnRemoveExclusion);
            this.tpFunction.Controls.Add(this.btnAddExclusion);
            this.tpFunction.Controls.Add(this.selectHostCtrl);
            this.tpFunction.Controls.Add(this.label2);
            this.tpFunction.Controls.Add(this.txtDays);
            this.tpFunction.Controls.Add(this.lblDays);
            this.tpFunction.Location = new System.Drawing.Point(4, 22);
            this.tpFunction.Name = "tpFunction";
            this.tpFunction.Padding = new System.Windows.Forms.Padding(3);
            this.tpFunction.Size = new System.Drawing.Size(632, 454);
            this.tpFunction.TabIndex = 5;
            this.tpFunction.Text = "Monitor";
            this.tpFunction.UseVisualStyleBackColor = true;
            // 
            // chkValidateChain
            // 
            this.chkValidateChain.AutoSize = true;
            this.chkValidateChain.Location = new System.Drawing.Point(24, 104);
            this.chkValidateChain.Name = "chkValidateChain";
            this.chkValidateChain.Size = new System.Drawing.Size(147, 17);
            this.chkValidateChain.TabIndex = 4;
            this.chkValidateChain.Text = "Validate certificate chains";
            this.chkValidateChain.UseVisualStyleBackColor = true;
            this.chkValidateChain.CheckStateChanged += new System.EventHandler(this.chkValidateChain_CheckStateChanged);
            // 
            // lstExcludedCerts
            // 
            this.lstExcludedCerts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstExcludedCerts.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstExcludedCerts.Location = new System.Drawing.Point(16, 304);
            this.lstExcludedCerts.Name = "lstExcludedCerts";
            this.lstExcludedCerts.SeparatorColor = System.Drawing.Color.Silver;
            this.lstExcludedCerts.ShowCustomizeSection = false;
            this.lstExcludedCerts.Size = new System.Drawing.Size(600, 104);
            this.lstExcludedCerts.TabIndex = 8;
            this.lstExcludedCerts.ValueChanged += new System.EventHandler(this.lstExcludedCerts_ValueChanged);
            this.lstExcludedCerts.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lstExcludedCerts_RowFocusChanged);
            // 
            // lblExcludedCerts
            // 
            this.lblExcludedCerts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExcludedCerts.AutoSize = true;
            this.lblExcludedCerts.BackColor = System.Drawing.Color.Transparent;
            this.lblExcludedCerts.Location = new System.Drawing.Point(16, 288);
            this.lblExcludedCerts.Name = "lblExcludedCerts";
            this.lblExcludedCerts.Size = new System.Drawing.Size(109, 13);
            this.lblExcludedCerts.TabIndex = 7;
            this.lblExcludedCerts.Text = "Excluded Certificates:";
            // 
            // lblDiscoveredCerts
            // 
            this.lblDiscoveredCerts.AutoSize = true;
            this.lblDiscoveredCerts.BackColor = System.Drawing.Color.Transparent;
            this.lblDiscoveredCerts.Location = new System.Drawing.Point(16, 136);
            this.lblDiscoveredCerts.Name = "lblDiscoveredCerts";
            this.lblDiscoveredCerts.Size = new System.Drawing.Size(119, 13);
            this.lblDiscoveredCerts.TabIndex = 5;
            this.lblDiscoveredCerts.Text = "Discovered Certificates:";
            // 
            // lstCerts
            // 
            this.lstCerts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstCerts.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstCerts.Location = new System.Drawing.Point(16, 152);
            this.lstCerts.Name = "lstCerts";
            this.lstCerts.SeparatorColor = System.Drawing.Color.Silver;
            this.lstCerts.ShowCustomizeSection = false;
            this.lstCerts.Size = new System.Drawing.Size(600, 112);
            this.lstCerts.TabIndex = 6;
            this.lstCerts.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lstCerts_RowFocusChanged);
            // 
            // btnClearExclusions
            // 
            this.btnClearExclusions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearExclusions.Enabled = false;
            this.btnClearExclusions.Image = ServerManager.Lib.Properties.Resources.clear;
            this.btnClearExclusions.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearExclusions.Location = new System.Drawing.Point(104, 416);
            this.btnClearExclusions.Name = "btnClearExclusions";
            this.btnClearExclusions.Size = new System.Drawing.Size(80, 24);
            this.btnClearExclusions.TabIndex = 11;
            this.btnClearExclusions.Text = "Clear";
            this.btnClearExclusions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClearExclusions.Click += new System.EventHandler(this.btnClearExclusions_Click);
            // 
            // btnRemoveExclusion
            // 
            this.btnRemoveExclusion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemoveExclusion.Enabled = false;
            this.btnRemoveExclusion.Image = ServerManager.Lib.Properties.Resources.delete;
            this.btnRemoveExclusion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemoveExclusion.Location = new System.Drawing.Point(16, 416);
            this.btnRemoveExclusion.Name = "btnRemoveExclusion";
            this.btnRemoveExclusion.Size = new System.Drawing.Size(80, 24);
            this.btnRemoveExclusion.TabIndex = 10;
            this.btnRemoveExclusion.Text = "Remove";
            this.btnRemoveExclusion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRemoveExclusion.Click += new System.EventHandler(this.btnRemoveExclusion_Click);
            // 
            // btnAddExclusion
            // 
            this.btnAddExclusion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddExclusion.Enabled = false;
            this.btnAddExclusion.Image = ServerManager.Lib.Properties.Resources.add;
            this.btnAddExclusion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddExclusion.Location = new System.Drawing.Point(536, 272);
            this.btnAddExclusion.Name = "btnAddExclusion";
            this.btnAddExclusion.Size = new System.Drawing.Size(80, 24);
            this.btnAddExclusion.TabIndex = 9;
            this.btnAddExclusion.Text = "Exclude";
            this.btnAddExclusion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAddExclusion.Click += new System.EventHandler(this.btnAddExclusion_Click);
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(16, 16);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "Windows server/workstation:";
            this.selectHostCtrl.ValueChanged += new ServerManager.Lib.Hosts.SelectHostCtrl2.ValueChangedDelegate(this.selectHostCtrl_ValueChanged);
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(432, 83);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "days";
            // 
            // txtDays
            // 
            this.txtDays.Location = new System.Drawing.Point(376, 80);
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(48, 20);
            this.txtDays.TabIndex = 2;
            this.txtDays.TextChanged += new System.EventHandler(this.txtDays_TextChanged);
            // 
            // lblDays
            // 
            this.lblDays.AutoSize = true;
            this.lblDays.Location = new System.Drawing.Point(16, 83);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(353, 13);
            this.lblDays.TabIndex = 1;
            this.lblDays.Text = "Fire actions when any of the discovered SSL certificates will expire within:";
            // 
            // tpActions
            // 
            this.tpActions.Controls.Add(this.chkOnlyFireWhenSiblingsAreOK);
            this.tpActions.Controls.Add(this.criticalActionsCtrl);
            this.tpActions.Controls.Add(this.warningActionsCtrl);
            this.tpActions.Controls.Add(this.label4);
            this.tpActions.Controls.Add(this.pictureBox2);
            this.tpActions.Controls.Add(this.label3);
            this.tpActions.Controls.Add(this.pictureBox1);
            this.tpActions.Controls.Add(this.picError);
            this.tpActions.Controls.Add(this.label1);
            this.tpActions.Controls.Add(this.errorActionsCtrl);
            this.tpActions.Controls.Add(this.recoveryActionIdsCtrl);
            this.tpActions.Location = new System.Drawing.Point(4, 22);
            this.tpActions.Name = "tpActions";
            this.tpActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpActions.Size = new System.Drawing.Size(632, 454);
            this.tpActions.TabIndex = 7;
            this.tpActions.Text = "Actions";
            this.tpActions.UseVisualStyleBackColor = true;
            // 
            // chkOnlyFireWhenSiblingsAreOK
            // 
            this.chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            this.chkOnlyFireWhenSiblingsAreOK.Location = new System.Drawing.Point(296, 384);
            this.chkOnlyFireWhenSiblingsAreOK.Name = "chkOnlyFireWhenSiblingsAreOK";
            this.chkOnlyFireWhenSiblingsAreOK.Size = new System.Drawing.Size(264, 17);
            this.chkOnlyFireWhenSiblingsAreOK.TabIndex = 13;
            this.chkOnlyFireWhenSiblingsAreOK.Text = "&Only fire error actions when sibling monitors are OK";
            this.chkOnlyFireWhenSiblingsAreOK.UseVisualStyleBackColor = true;
            this.chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += new System.EventHandler(this.chkOnlyFireWhenSiblingsAreOK_CheckStateChanged);
            // 
            // criticalActionsCtrl
            // 
            this.criticalActionsCtrl.Location = new System.Drawing.Point(16, 232);
            this.criticalActionsCtrl.Name = "criticalActionsCtrl";
            this.criticalActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.criticalActionsCtrl.TabIndex = 6;
            this.criticalActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // warningActionsCtrl
            // 
            this.warningActionsCtrl.Location = new System.Drawing.Point(16, 40);
            this.warningActionsCtrl.Name = "warningActionsCtrl";
            this.warningActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.warningActionsCtrl.TabIndex = 3;
            this.warningActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(40, 211);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Critical actions:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ServerManager.Lib.Properties.Resources.critical_alpha;
            this.pictureBox2.Location = new System.Drawing.Point(16, 208);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 34;
            this.pictureBox2.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(40, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Warning actions:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ServerManager.Lib.Properties.Resources.warning_alpha;
            this.pictureBox1.Location = new System.Drawing.Point(16, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 31;
            this.pictureBox1.TabStop = false;
            // 
            // picError
            // 
            this.picError.Image = ServerManager.Lib.Properties.Resources.error_alpha;
            this.picError.Location = new System.Drawing.Point(296, 200);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(16, 16);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picError.TabIndex = 30;
            this.picError.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(320, 200);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 32);
            this.label1.TabIndex = 11;
            this.label1.Text = "Fire a error alert when the service is unable to scan the computer or save the re" +
                "sults:";
            // 
            // errorActionsCtrl
            // 
            this.errorActionsCtrl.Location = new System.Drawing.Point(296, 232);
            this.errorActionsCtrl.Name = "errorActionsCtrl";
            this.errorActionsCtrl.Size = new System.Drawing.Size(264, 152);
            this.errorActionsCtrl.TabIndex = 12;
            this.errorActionsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // recoveryActionIdsCtrl
            // 
            this.recoveryActionIdsCtrl.Location = new System.Drawing.Point(296, 16);
            this.recoveryActionIdsCtrl.Name = "recoveryActionIdsCtrl";
            this.recoveryActionIdsCtrl.Size = new System.Drawing.Size(256, 120);
            this.recoveryActionIdsCtrl.TabIndex = 4;
            this.recoveryActionIdsCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.advancedCtrl);
            this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdvanced.Size = new System.Drawing.Size(632, 454);
            this.tpAdvanced.TabIndex = 9;
            this.tpAdvanced.Text = "Advanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // advancedCtrl
            // 
            this.advancedCtrl.Location = new System.Drawing.Point(16, 16);
            this.advancedCtrl.Name = "advancedCtrl";
            this.advancedCtrl.Size = new System.Drawing.Size(592, 208);
            this.advancedCtrl.TabIndex = 0;
            this.advancedCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // TemplateCfgCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "TemplateCfgCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpFunction.ResumeLayout(false);
            this.tpFunction.PerformLayout();
            this.tpActions.ResumeLayout(false);
            this.tpActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created child controls. They are assigned in InitializeComponent, and the
        /// handlers above read them directly.
        /// </summary>
        TabControl tabCtrl;
        TabPage tpGeneral;
        TabPage tpFunction;
        GeneralScanCtrl generalCtrl;
        TabPage tpActions;
        Label label3;
        PictureBox pictureBox1;
        PictureBox picError;
        Label label1;
        ServerManager.Lib.Actions.ActionsCfgCtrl errorActionsCtrl;
        RecoveryActionIdsCtrl recoveryActionIdsCtrl;
        Label label4;
        PictureBox pictureBox2;
        CheckBox chkOnlyFireWhenSiblingsAreOK;
        private ServerManager.Lib.Actions.ActionsCfgCtrl criticalActionsCtrl;
        private ServerManager.Lib.Actions.ActionsCfgCtrl warningActionsCtrl;
        TabPage tpAdvanced;
        AdvancedCtrl advancedCtrl;
        ServerManager.Lib.Hosts.SelectHostCtrl2 selectHostCtrl;
        private Label label2;
        private CBTextBox txtDays;
        private Label lblDays;
        private Button btnClearExclusions;
        private Button btnRemoveExclusion;
        private Button btnAddExclusion;
        private WindowsSslCertExpirationExclusionListViewCtrl lstExcludedCerts;
        private Label lblExcludedCerts;
        private Label lblDiscoveredCerts;
        private WindowsSslCertExpirationListViewCtrl lstCerts;
        private CheckBox chkValidateChain;

        # endregion
    }
}
