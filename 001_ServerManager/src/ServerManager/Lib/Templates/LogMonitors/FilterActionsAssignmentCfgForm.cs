/*
 * A dialog that edits one filter-to-actions assignment for an event log, syslog or text log
 * monitor. Each public constructor first runs the private one to build and fill the controls, then
 * stores a new config of the matching type in cfg. The Shown handler loads cfg into the controls.
 * The OK handler checks each input and writes it back into cfg, setting DialogResult to OK only if
 * no check throws. Action ids reach cfg straight away through the IActionsCfgImpl callbacks that
 * selectActionsCtrl calls, and callers read the result from Value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Templates.LogMonitors
{
    /// <summary>
    /// Implements IActionsCfgImpl so that selectActionsCtrl can read and change this form's action
    /// list through AddAction, RemoveAction and GetActionCfgItems.
    /// </summary>
    public class FilterActionsAssignmentCfgForm : Form, IActionsCfgImpl
    {
        /// <summary>
        /// Set by each public constructor to a new instance of the matching subtype; every handler
        /// reads or writes this same object.
        /// </summary>
        private BaseFilterActionAssignmentCfg cfg;

        /// <summary>
        /// Runs first through ": this(dats)", so the controls exist before a public constructor
        /// sets FilterTypes or shows pnlProximity. The period combos hold the enum names, so the
        /// Text set in the Shown handler and the Enum.Parse in btnOK_Click both match them.
        /// </summary>
        private FilterActionsAssignmentCfgForm(Dat.Dats dats)
        {
            InitializeComponent();

            cbxFilterFRPeriodUnits.Items.AddRange(Enum.GetNames(typeof(PeriodUnits)));
            cbxActionFRPeriodUnits.Items.AddRange(Enum.GetNames(typeof(PeriodUnits)));

            selectFilterCtrl.Initialize(dats);
            selectActionsCtrl.Initialize(dats, this);

            // SelectedIndex is cast to MonitorStates and back, which works only if the enum's
            // values run 0, 1, 2… in the order Enum.GetNames lists them.
            cbxMonitorState.Items.AddRange(Enum.GetNames(typeof(MonitorStates)));
        }

        public FilterActionsAssignmentCfgForm(Dat.Dats dats, EventLog.EventLogFilterActionAssignmentCfg cfg)
            : this(dats)
        {
            this.cfg = new EventLog.EventLogFilterActionAssignmentCfg(cfg);

            selectFilterCtrl.FilterTypes = FilterTypesHelper.EventLogFilterTypes;
        }

        public FilterActionsAssignmentCfgForm(Dat.Dats dats, Syslog.SyslogFilterActionAssignmentCfg cfg)
            : this(dats)
        {
            this.cfg = new Syslog.SyslogFilterActionAssignmentCfg(cfg);

            selectFilterCtrl.FilterTypes = FilterTypesHelper.SyslogFilterTypes;
        }

        public FilterActionsAssignmentCfgForm(Dat.Dats dats, TextLog.TextLogFilterActionAssignmentCfg cfg)
            : this(dats)
        {
            this.cfg = new TextLog.TextLogFilterActionAssignmentCfg(cfg);

            selectFilterCtrl.FilterTypes = FilterTypesHelper.TextLogFilterTypes;

            // Only text-log assignments show the previous/following entry options; the designer
            // hides this panel by default.
            pnlProximity.Visible = true;
        }

        /// <summary>
        /// Fields that btnOK_Click writes before a later check fails, and action ids changed
        /// through the callbacks, stay on this instance whether the dialog ends with OK or not.
        /// </summary>
        public BaseFilterActionAssignmentCfg Value
        {
            get
            {
                return cfg;
            }
        }

        #region Events

        /// <summary>
        /// Setting a radio or check box here raises its CheckedChanged handler, so the dependent
        /// panels get enabled. A wait cursor and Refresh are used because loading runs after the
        /// form is painted.
        /// </summary>
        private void AssignFiltersForm_Shown(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Refresh();

                selectFilterCtrl.Value = cfg.FilterCfg;

                if (!cfg.FrequencyEnabled)
                {
                    rdoFilterFRAll.Checked = true;
                }
                else
                {
                    rdoFilterFR.Checked = true;
                }

                cbxFilterFROperand.Text = cfg.FrequencyOperand;
                txtFilterFRFreq.Text = cfg.FrequencyValue.ToString();
                txtFilterFRPeriod.Text = cfg.FrequencyPeriod.ToString();
                cbxFilterFRPeriodUnits.Text = cfg.FrequencyPeriodUnits.ToString();

                chkSetState.Checked = cfg.SetMonitorState;
                // An index outside the combo's items throws, and the catch below reports it.
                cbxMonitorState.SelectedIndex = (int)cfg.MonitorState;

                selectActionsCtrl.Values = GetActionCfgItems();

                chkActionFR.Checked = cfg.SuppressionEnabled;
                txtActionFRFreq.Text = cfg.SuppressionValue.ToString();
                txtActionFRPeriod.Text = cfg.SuppressionPeriod.ToString();
                cbxActionFRPeriodUnits.Text = cfg.SuppressionPeriodUnits.ToString();

                // The proximity fields exist only on the text-log subtype; the local cfg hides the
                // field inside this block.
                if (cfg is TextLog.TextLogFilterActionAssignmentCfg)
                {
                    var cfg = (TextLog.TextLogFilterActionAssignmentCfg)this.cfg;

                    chkPreviousEntries.Checked = cfg.IncludePreviousEntries;
                    txtPreviousEntries.Text = cfg.PreviousEntryCount.ToString();
                    chkFollowingEntries.Checked = cfg.IncludeFollowingEntries;
                    txtFollowingEntries.Text = cfg.FollowingEntryCount.ToString();
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }

            // Placed outside the try so the cursor is restored even after a load error.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failure throws to the catch at the end.
        /// That catch shows the message and leaves DialogResult unset, so the dialog stays open. A
        /// bad number clears its box and focuses it; for example "-1" or "abc" makes
        /// Convert.ToUInt32 throw, which gives "Invalid entry frequency value."
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                var filterCfg = selectFilterCtrl.Value;
                if (filterCfg == null)
                {
                    throw (new Exception("Please select a filter."));
                }

                cfg.FilterId = filterCfg.Id;

                if (rdoFilterFRAll.Checked)
                {
                    cfg.FrequencyEnabled = false;
                }

                PeriodUnits units;
                // The frequency inputs are read only in this branch; if neither radio is checked,
                // FrequencyEnabled keeps its old value.
                if (rdoFilterFR.Checked)
                {
                    cfg.FrequencyEnabled = true;

                    cfg.FrequencyOperand = cbxFilterFROperand.Text;

                    try
                    {
                        cfg.FrequencyValue = Convert.ToUInt32(txtFilterFRFreq.Text);
                    }
                    catch (Exception)
                    {
                        txtFilterFRFreq.Text = string.Empty;
                        txtFilterFRFreq.Focus();
                        throw (new Exception("Invalid entry frequency value."));
                    }

                    try
                    {
                        cfg.FrequencyPeriod = Convert.ToUInt32(txtFilterFRPeriod.Text);
                    }
                    catch (Exception)
                    {
                        txtFilterFRPeriod.Text = string.Empty;
                        txtFilterFRPeriod.Focus();
                        throw (new Exception("Invalid entry frequency period value."));
                    }

                    // Enum.Parse throws on an empty selection, and the message is shown as it is.
                    units = (PeriodUnits)Enum.Parse(typeof(PeriodUnits), cbxFilterFRPeriodUnits.Text);
                    cfg.FrequencyPeriodUnits = units;
                }

                cfg.SetMonitorState = chkSetState.Checked;
                cfg.MonitorState = (MonitorStates)cbxMonitorState.SelectedIndex;

                // Checked on cfg rather than on the control, since the selector's changes reach
                // cfg only through AddAction and RemoveAction.
                if (cfg.ActionCfgs.Count == 0)
                {
                    throw (new Exception("Please select an action."));
                }

                cfg.SuppressionEnabled = chkActionFR.Checked;

                // Suppression numbers are parsed even when chkActionFR is off, so the disabled
                // boxes must still hold valid unsigned values.
                try
                {
                    cfg.SuppressionValue = Convert.ToUInt32(txtActionFRFreq.Text);
                }
                catch (Exception)
                {
                    txtActionFRFreq.Text = string.Empty;
                    txtActionFRFreq.Focus();
                    throw (new Exception("Invalid action suppression value."));
                }

                try
                {
                    cfg.SuppressionPeriod = Convert.ToUInt32(txtActionFRPeriod.Text);
                }
                catch (Exception)
                {
                    txtActionFRPeriod.Text = string.Empty;
                    txtActionFRPeriod.Focus();
                    throw (new Exception("Invalid action suppression period value."));
                }

                units = (PeriodUnits)Enum.Parse(typeof(PeriodUnits), cbxActionFRPeriodUnits.Text);
                cfg.SuppressionPeriodUnits = units;

                if (cfg is TextLog.TextLogFilterActionAssignmentCfg)
                {
                    var cfg = (TextLog.TextLogFilterActionAssignmentCfg)this.cfg;

                    cfg.IncludePreviousEntries = chkPreviousEntries.Checked;
                    if (cfg.IncludePreviousEntries)
                    {
                        try
                        {
                            // Parsed as UInt16, so counts range from 0 to 65535; "70000" is
                            // rejected.
                            cfg.PreviousEntryCount = Convert.ToUInt16(txtPreviousEntries.Text);
                        }
                        catch (Exception)
                        {
                            txtPreviousEntries.Text = string.Empty;
                            txtPreviousEntries.Focus();
                            throw (new Exception("Invalid previous entry count value."));
                        }
                    }

                    cfg.IncludeFollowingEntries = chkFollowingEntries.Checked;
                    if (cfg.IncludeFollowingEntries)
                    {
                        try
                        {
                            cfg.FollowingEntryCount = Convert.ToUInt16(txtFollowingEntries.Text);
                        }
                        catch (Exception)
                        {
                            txtFollowingEntries.Text = string.Empty;
                            txtFollowingEntries.Focus();
                            throw (new Exception("Invalid following entry count value."));
                        }
                    }
                }

                // Setting DialogResult on a modal form closes it; the caller then reads Value.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// The panel holds all the suppression inputs, so one Enabled toggle covers them.
        /// </summary>
        private void chkActionFR_CheckedChanged(object sender, EventArgs e)
        {
            pnlSuppression.Enabled = chkActionFR.Checked;
        }

        private void rdoFilterFR_CheckedChanged(object sender, EventArgs e)
        {
            pnlFilterFR.Enabled = rdoFilterFR.Checked;
        }

        private void chkPreviousEntries_CheckedChanged(object sender, EventArgs e)
        {
            txtPreviousEntries.Enabled = chkPreviousEntries.Checked;
            lblPreviousEntries.Enabled = chkPreviousEntries.Checked;
        }

        private void chkFollowingEntries_CheckedChanged(object sender, EventArgs e)
        {
            txtFollowingEntries.Enabled = chkFollowingEntries.Checked;
            lblFollowingEntries.Enabled = chkFollowingEntries.Checked;
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Forms.CBHelpNavigator.Show(Forms.HelpTopics.FILTER_ASSIGN);
        }

        #region IActionsCfgImpl members

        /// <summary>
        /// The sender is ignored; the id goes into cfg at once, before OK is pressed.
        /// </summary>
        public void AddAction(object sender, uint id)
        {
            cfg.ActionIdsCfg.AddId(id);
        }

        public void RemoveAction(object sender, uint id)
        {
            cfg.ActionIdsCfg.RemoveId(id);
        }

        public List<ActionCfgItem> GetActionCfgItems(object sender)
        {
            return GetActionCfgItems();
        }

        #endregion IActionsCfgImpl members

        #endregion Events

        #region Methods

        /// <summary>
        /// Wraps every configured action as a checked item and sorts by name; for example actions
        /// named "Zeta" and "Alpha" come back as Alpha, Zeta.
        /// </summary>
        private List<ActionCfgItem> GetActionCfgItems()
        {
            var items = new List<ActionCfgItem>();

            foreach (var actionCfg in cfg.ActionCfgs)
            {
                items.Add(new ActionCfgItem(actionCfg, CheckState.Checked));
            }

            return items.OrderBy(i => i.ActionCfg.Name).ToList();
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, then the base form's controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the CheckedChanged, Click, Shown and HelpRequested handlers. It starts pnlFilterFR
        /// and pnlSuppression disabled and hides pnlProximity. btnCancel closes the form through
        /// its DialogResult without running btnOK_Click, and AcceptButton makes Enter run
        /// btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterActionsAssignmentCfgForm));
            this.lblFilters = new Label();
            this.rdoFilterFRAll = new RadioButton();
            this.rdoFilterFR = new RadioButton();
            this.cbxFilterFRPeriodUnits = new ComboBox();
            this.lblFilterFR2 = new Label();
            this.cbxFilterFROperand = new ComboBox();
            this.lblActions = new Label();
            this.cbxActionFRPeriodUnits = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblActionFR = new Label();
            this.chkActionFR = new CheckBox();
            this.pnlSuppression = new Panel();
            this.txtActionFRPeriod = new Forms.CBTextBox();
            this.txtActionFRFreq = new Forms.CBTextBox();
            this.pnlFilterFR = new Panel();
            this.txtFilterFRPeriod = new Forms.CBTextBox();
            this.txtFilterFRFreq = new Forms.CBTextBox();
            this.pnlFR = new Panel();
            this.pnlProximity = new Panel();
            this.lblFollowingEntries = new Label();
            this.txtFollowingEntries = new Forms.CBTextBox();
            this.chkFollowingEntries = new CheckBox();
            this.lblPreviousEntries = new Label();
            this.txtPreviousEntries = new Forms.CBTextBox();
            this.chkPreviousEntries = new CheckBox();
            this.selectActionsCtrl = new SelectActionsCtrl();
            this.selectFilterCtrl = new SelectFilterCtrl();
            this.lin = new Forms.LineControl();
            this.chkSetState = new CheckBox();
            this.cbxMonitorState = new ComboBox();
            this.picFilter = new PictureBox();
            this.picAction = new PictureBox();
            this.pnlSuppression.SuspendLayout();
            this.pnlFilterFR.SuspendLayout();
            this.pnlFR.SuspendLayout();
            this.pnlProximity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAction)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFilters
            // 
            this.lblFilters.AutoSize = true;
            this.lblFilters.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblFilters.Location = new Point(32, 16);
            this.lblFilters.Name = "lblFilters";
            this.lblFilters.Size = new Size(32, 13);
            this.lblFilters.TabIndex = 0;
            this.lblFilters.Text = "Filter:";
            // 
            // rdoFilterFRAll
            // 
            this.rdoFilterFRAll.AutoSize = true;
            this.rdoFilterFRAll.Location = new Point(16, 63);
            this.rdoFilterFRAll.Name = "rdoFilterFRAll";
            this.rdoFilterFRAll.Size = new Size(260, 17);
            this.rdoFilterFRAll.TabIndex = 2;
            this.rdoFilterFRAll.TabStop = true;
            this.rdoFilterFRAll.Text = "Fire the action for &every entry that passes this filter";
            this.rdoFilterFRAll.UseVisualStyleBackColor = true;
            // 
            // rdoFilterFR
            // 
            this.rdoFilterFR.AutoSize = true;
            this.rdoFilterFR.Location = new Point(16, 87);
            this.rdoFilterFR.Name = "rdoFilterFR";
            this.rdoFilterFR.Size = new Size(237, 17);
            this.rdoFilterFR.TabIndex = 3;
            this.rdoFilterFR.TabStop = true;
            this.rdoFilterFR.Text = "Fire the action &after an entry passes this filter:";
            this.rdoFilterFR.UseVisualStyleBackColor = true;
            this.rdoFilterFR.CheckedChanged += new EventHandler(this.rdoFilterFR_CheckedChanged);
            // 
            // cbxFilterFRPeriodUnits
            // 
            this.cbxFilterFRPeriodUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFilterFRPeriodUnits.FormattingEnabled = true;
            this.cbxFilterFRPeriodUnits.Location = new Point(224, 0);
            this.cbxFilterFRPeriodUnits.Name = "cbxFilterFRPeriodUnits";
            this.cbxFilterFRPeriodUnits.Size = new Size(72, 21);
            this.cbxFilterFRPeriodUnits.TabIndex = 4;
            // 
            // lblFilterFR2
            // 
            this.lblFilterFR2.AutoSize = true;
            this.lblFilterFR2.Location = new Point(104, 4);
            this.lblFilterFR2.Name = "lblFilterFR2";
            this.lblFilterFR2.Size = new Size(60, 13);
            this.lblFilterFR2.TabIndex = 2;
            this.lblFilterFR2.Text = "times every";
            // 
            // cbxFilterFROperand
            // 
            this.cbxFilterFROperand.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFilterFROperand.FormattingEnabled = true;
            this.cbxFilterFROperand.Items.AddRange(new object[] {
            "<",
            ">"});
            this.cbxFilterFROperand.Location = new Point(0, 0);
            this.cbxFilterFROperand.Name = "cbxFilterFROperand";
            this.cbxFilterFROperand.Size = new Size(48, 21);
            this.cbxFilterFROperand.TabIndex = 0;
            // 
            // lblActions
            // 
            this.lblActions.AutoSize = true;
            this.lblActions.Location = new Point(32, 184);
            this.lblActions.Name = "lblActions";
            this.lblActions.Size = new Size(45, 13);
            this.lblActions.TabIndex = 7;
            this.lblActions.Text = "&Actions:";
            // 
            // cbxActionFRPeriodUnits
            // 
            this.cbxActionFRPeriodUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxActionFRPeriodUnits.FormattingEnabled = true;
            this.cbxActionFRPeriodUnits.Location = new Point(168, 0);
            this.cbxActionFRPeriodUnits.Name = "cbxActionFRPeriodUnits";
            this.cbxActionFRPeriodUnits.Size = new Size(72, 21);
            this.cbxActionFRPeriodUnits.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(137, 440);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(225, 440);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblActionFR
            // 
            this.lblActionFR.AutoSize = true;
            this.lblActionFR.Location = new Point(48, 4);
            this.lblActionFR.Name = "lblActionFR";
            this.lblActionFR.Size = new Size(60, 13);
            this.lblActionFR.TabIndex = 1;
            this.lblActionFR.Text = "times every";
            // 
            // chkActionFR
            // 
            this.chkActionFR.AutoSize = true;
            this.chkActionFR.Location = new Point(0, 0);
            this.chkActionFR.Name = "chkActionFR";
            this.chkActionFR.Size = new Size(62, 17);
            this.chkActionFR.TabIndex = 0;
            this.chkActionFR.Text = "&Limit to:";
            this.chkActionFR.UseVisualStyleBackColor = true;
            this.chkActionFR.CheckedChanged += new EventHandler(this.chkActionFR_CheckedChanged);
            // 
            // pnlSuppression
            // 
            this.pnlSuppression.Controls.Add(this.txtActionFRPeriod);
            this.pnlSuppression.Controls.Add(this.lblActionFR);
            this.pnlSuppression.Controls.Add(this.cbxActionFRPeriodUnits);
            this.pnlSuppression.Controls.Add(this.txtActionFRFreq);
            this.pnlSuppression.Enabled = false;
            this.pnlSuppression.Location = new Point(16, 24);
            this.pnlSuppression.Name = "pnlSuppression";
            this.pnlSuppression.Size = new Size(248, 24);
            this.pnlSuppression.TabIndex = 1;
            // 
            // txtActionFRPeriod
            // 
            this.txtActionFRPeriod.Location = new Point(120, 1);
            this.txtActionFRPeriod.Name = "txtActionFRPeriod";
            this.txtActionFRPeriod.Size = new Size(40, 20);
            this.txtActionFRPeriod.TabIndex = 2;
            // 
            // txtActionFRFreq
            // 
            this.txtActionFRFreq.Location = new Point(0, 1);
            this.txtActionFRFreq.Name = "txtActionFRFreq";
            this.txtActionFRFreq.Size = new Size(40, 20);
            this.txtActionFRFreq.TabIndex = 0;
            // 
            // pnlFilterFR
            // 
            this.pnlFilterFR.Controls.Add(this.cbxFilterFRPeriodUnits);
            this.pnlFilterFR.Controls.Add(this.txtFilterFRPeriod);
            this.pnlFilterFR.Controls.Add(this.lblFilterFR2);
            this.pnlFilterFR.Controls.Add(this.txtFilterFRFreq);
            this.pnlFilterFR.Controls.Add(this.cbxFilterFROperand);
            this.pnlFilterFR.Enabled = false;
            this.pnlFilterFR.Location = new Point(32, 112);
            this.pnlFilterFR.Name = "pnlFilterFR";
            this.pnlFilterFR.Size = new Size(304, 24);
            this.pnlFilterFR.TabIndex = 4;
            // 
            // txtFilterFRPeriod
            // 
            this.txtFilterFRPeriod.Location = new Point(176, 1);
            this.txtFilterFRPeriod.Name = "txtFilterFRPeriod";
            this.txtFilterFRPeriod.Size = new Size(40, 20);
            this.txtFilterFRPeriod.TabIndex = 3;
            // 
            // txtFilterFRFreq
            // 
            this.txtFilterFRFreq.Location = new Point(56, 1);
            this.txtFilterFRFreq.Name = "txtFilterFRFreq";
            this.txtFilterFRFreq.Size = new Size(40, 20);
            this.txtFilterFRFreq.TabIndex = 1;
            // 
            // pnlFR
            // 
            this.pnlFR.Controls.Add(this.pnlSuppression);
            this.pnlFR.Controls.Add(this.chkActionFR);
            this.pnlFR.Location = new Point(16, 312);
            this.pnlFR.Name = "pnlFR";
            this.pnlFR.Size = new Size(320, 56);
            this.pnlFR.TabIndex = 9;
            // 
            // pnlProximity
            // 
            this.pnlProximity.Controls.Add(this.lblFollowingEntries);
            this.pnlProximity.Controls.Add(this.txtFollowingEntries);
            this.pnlProximity.Controls.Add(this.chkFollowingEntries);
            this.pnlProximity.Controls.Add(this.lblPreviousEntries);
            this.pnlProximity.Controls.Add(this.txtPreviousEntries);
            this.pnlProximity.Controls.Add(this.chkPreviousEntries);
            this.pnlProximity.Location = new Point(16, 376);
            this.pnlProximity.Name = "pnlProximity";
            this.pnlProximity.Size = new Size(320, 48);
            this.pnlProximity.TabIndex = 10;
            this.pnlProximity.Visible = false;
            // 
            // lblFollowingEntries
            // 
            this.lblFollowingEntries.AutoSize = true;
            this.lblFollowingEntries.Enabled = false;
            this.lblFollowingEntries.Location = new Point(184, 27);
            this.lblFollowingEntries.Name = "lblFollowingEntries";
            this.lblFollowingEntries.Size = new Size(38, 13);
            this.lblFollowingEntries.TabIndex = 5;
            this.lblFollowingEntries.Text = "entries";
            // 
            // txtFollowingEntries
            // 
            this.txtFollowingEntries.Enabled = false;
            this.txtFollowingEntries.Location = new Point(136, 24);
            this.txtFollowingEntries.Name = "txtFollowingEntries";
            this.txtFollowingEntries.Size = new Size(40, 20);
            this.txtFollowingEntries.TabIndex = 4;
            // 
            // chkFollowingEntries
            // 
            this.chkFollowingEntries.AutoSize = true;
            this.chkFollowingEntries.Location = new Point(0, 25);
            this.chkFollowingEntries.Name = "chkFollowingEntries";
            this.chkFollowingEntries.Size = new Size(126, 17);
            this.chkFollowingEntries.TabIndex = 3;
            this.chkFollowingEntries.Text = "Include the &following:";
            this.chkFollowingEntries.UseVisualStyleBackColor = true;
            this.chkFollowingEntries.CheckedChanged += new EventHandler(this.chkFollowingEntries_CheckedChanged);
            // 
            // lblPreviousEntries
            // 
            this.lblPreviousEntries.AutoSize = true;
            this.lblPreviousEntries.Enabled = false;
            this.lblPreviousEntries.Location = new Point(184, 3);
            this.lblPreviousEntries.Name = "lblPreviousEntries";
            this.lblPreviousEntries.Size = new Size(38, 13);
            this.lblPreviousEntries.TabIndex = 2;
            this.lblPreviousEntries.Text = "entries";
            // 
            // txtPreviousEntries
            // 
            this.txtPreviousEntries.Enabled = false;
            this.txtPreviousEntries.Location = new Point(136, 0);
            this.txtPreviousEntries.Name = "txtPreviousEntries";
            this.txtPreviousEntries.Size = new Size(40, 20);
            this.txtPreviousEntries.TabIndex = 1;
            // 
            // chkPreviousEntries
            // 
            this.chkPreviousEntries.AutoSize = true;
            this.chkPreviousEntries.Location = new Point(0, 1);
            this.chkPreviousEntries.Name = "chkPreviousEntries";
            this.chkPreviousEntries.Size = new Size(125, 17);
            this.chkPreviousEntries.TabIndex = 0;
            this.chkPreviousEntries.Text = "Include the &previous:";
            this.chkPreviousEntries.UseVisualStyleBackColor = true;
            this.chkPreviousEntries.CheckedChanged += new EventHandler(this.chkPreviousEntries_CheckedChanged);
            // 
            // selectActionsCtrl
            // 
            this.selectActionsCtrl.Location = new Point(16, 208);
            this.selectActionsCtrl.Name = "selectActionsCtrl";
            this.selectActionsCtrl.Size = new Size(408, 96);
            this.selectActionsCtrl.TabIndex = 8;
            // 
            // selectFilterCtrl
            // 
            this.selectFilterCtrl.Location = new Point(16, 32);
            this.selectFilterCtrl.Name = "selectFilterCtrl";
            this.selectFilterCtrl.ShowUnassign = false;
            this.selectFilterCtrl.Size = new Size(408, 24);
            this.selectFilterCtrl.TabIndex = 1;
            this.selectFilterCtrl.TextBoxLeft = 0;
            // 
            // lin
            // 
            this.lin.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lin.Location = new Point(8, 432);
            this.lin.Name = "lin";
            this.lin.Size = new Size(424, 2);
            this.lin.TabIndex = 23;
            // 
            // chkSetState
            // 
            this.chkSetState.AutoSize = true;
            this.chkSetState.Location = new Point(16, 147);
            this.chkSetState.Name = "chkSetState";
            this.chkSetState.Size = new Size(120, 17);
            this.chkSetState.TabIndex = 5;
            this.chkSetState.Text = "Set monitor &state to:";
            this.chkSetState.UseVisualStyleBackColor = true;
            // 
            // cbxMonitorState
            // 
            this.cbxMonitorState.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxMonitorState.FormattingEnabled = true;
            this.cbxMonitorState.Location = new Point(144, 144);
            this.cbxMonitorState.Name = "cbxMonitorState";
            this.cbxMonitorState.Size = new Size(184, 21);
            this.cbxMonitorState.TabIndex = 6;
            // 
            // picFilter
            // 
            this.picFilter.Image = Properties.Resources.filter;
            this.picFilter.Location = new Point(16, 16);
            this.picFilter.Name = "picFilter";
            this.picFilter.Size = new Size(16, 16);
            this.picFilter.TabIndex = 24;
            this.picFilter.TabStop = false;
            // 
            // picAction
            // 
            this.picAction.Image = Properties.Resources.action;
            this.picAction.Location = new Point(16, 184);
            this.picAction.Name = "picAction";
            this.picAction.Size = new Size(16, 16);
            this.picAction.TabIndex = 25;
            this.picAction.TabStop = false;
            // 
            // FilterActionsAssignmentCfgForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(442, 470);
            this.Controls.Add(this.picAction);
            this.Controls.Add(this.picFilter);
            this.Controls.Add(this.cbxMonitorState);
            this.Controls.Add(this.chkSetState);
            this.Controls.Add(this.selectActionsCtrl);
            this.Controls.Add(this.selectFilterCtrl);
            this.Controls.Add(this.pnlProximity);
            this.Controls.Add(this.pnlFR);
            this.Controls.Add(this.pnlFilterFR);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lin);
            this.Controls.Add(this.lblActions);
            this.Controls.Add(this.rdoFilterFR);
            this.Controls.Add(this.rdoFilterFRAll);
            this.Controls.Add(this.lblFilters);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterActionsAssignmentCfgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Assign Filter and Action";
            this.Shown += new EventHandler(this.AssignFiltersForm_Shown);
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.pnlSuppression.ResumeLayout(false);
            this.pnlSuppression.PerformLayout();
            this.pnlFilterFR.ResumeLayout(false);
            this.pnlFilterFR.PerformLayout();
            this.pnlFR.ResumeLayout(false);
            this.pnlFR.PerformLayout();
            this.pnlProximity.ResumeLayout(false);
            this.pnlProximity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAction)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblFilters;
        private RadioButton rdoFilterFRAll;
        private RadioButton rdoFilterFR;
        private ComboBox cbxFilterFRPeriodUnits;
        private Forms.CBTextBox txtFilterFRPeriod;
        private Label lblFilterFR2;
        private Forms.CBTextBox txtFilterFRFreq;
        private ComboBox cbxFilterFROperand;
        private Label lblActions;
        private ComboBox cbxActionFRPeriodUnits;
        private Forms.CBTextBox txtActionFRFreq;
        private Forms.LineControl lin;
        private Button btnOK;
        private Button btnCancel;
        private Label lblActionFR;
        private CheckBox chkActionFR;
        private Forms.CBTextBox txtActionFRPeriod;
        /// <summary>
        /// The panels group related inputs, so the handlers enable or disable them as one unit.
        /// </summary>
        private Panel pnlSuppression;
        private Panel pnlFilterFR;
        private Panel pnlFR;
        private Panel pnlProximity;
        private Label lblFollowingEntries;
        private Forms.CBTextBox txtFollowingEntries;
        private CheckBox chkFollowingEntries;
        private Label lblPreviousEntries;
        private Forms.CBTextBox txtPreviousEntries;
        private CheckBox chkPreviousEntries;
        private SelectFilterCtrl selectFilterCtrl;
        private SelectActionsCtrl selectActionsCtrl;
        private CheckBox chkSetState;
        private ComboBox cbxMonitorState;
        private PictureBox picFilter;
        private PictureBox picAction;

        #endregion
    }
}
