/*
 * Edits the scan settings and the failure-rate settings of a list of server-monitor templates
 * together. Assigning Values casts each template's BaseCfg to BaseServerMonitorTemplateCfg, passes
 * the templates to generalScanCtrl and fills the failure-rate checkbox, two text boxes and a units
 * combo box from the error-rate settings. Each edit handler checks its input and then writes the
 * value into every configuration's ErrorRateCfg before raising ValueChanged. The initialized flag
 * mutes all handlers while the controls are being filled. Exceptions are shown with CBMessageBox.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using ServerManager.Lib.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Templates.ServerMonitors
{
    public class GeneralCtrl : CBCtrl
    {
        /// <summary>
        /// False before the first Values assignment and while PopulateControls runs; handlers
        /// return early while it is false.
        /// </summary>
        private bool initialized;
        private List<TemplateCfg> templateCfgs;
        /// <summary>
        /// The BaseCfg of each entry of templateCfgs, cast with as, position for position.
        /// </summary>
        private List<BaseServerMonitorTemplateCfg> cfgs;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkFailureRateEnabled;
        private ServerManager.Lib.Forms.CBTextBox txtFailureRateThresholdValue;
        private System.Windows.Forms.Label lblFailureRate;
        private System.Windows.Forms.Label lblFailureRate2;
        private System.Windows.Forms.ComboBox cbxFailureRateUnits;
        private ServerManager.Lib.Forms.CBTextBox txtFailureRatePeriodValue;
        private System.Windows.Forms.Panel pnlErrorRate;
        private GeneralScanCtrl generalScanCtrl;

        public event EventHandler ValueChanged;

        // Methods
        public GeneralCtrl()
        {
            this.InitializeComponent();
            // The units list holds the enum names in the order Enum.GetNames returns them, which
            // the index cast in cbxFailureRateUnits_SelectedIndexChanged depends on.
            ComboBox.ObjectCollection items = this.cbxFailureRateUnits.Items;
            object[] objectCollection = Enum.GetNames(typeof(ErrorRateUnits));
            items.AddRange(objectCollection);
        }

        public void Initialize(Dats dats)
        {
            this.generalScanCtrl.Initialize(dats);
        }

        private void chkFailureRateEnabled_CheckStateChanged(object sender, EventArgs e)
        {
            // Runs before the initialized check, so the panel follows the checkbox even while
            // PopulateControls sets it. Both Checked and Indeterminate enable it; only Unchecked
            // disables it.
            this.pnlErrorRate.Enabled = this.chkFailureRateEnabled.CheckState != CheckState.Unchecked;

            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (BaseServerMonitorTemplateCfg cfg in cfgs)
                {
                    // Indeterminate matches no case, so no configuration changes, although
                    // ValueChanged is still raised.
                    switch (chkFailureRateEnabled.CheckState)
                    {
                        case CheckState.Unchecked:
                            cfg.ErrorRateCfg.ErrorRateEnabled = false;
                            break;

                        case CheckState.Checked:
                            cfg.ErrorRateCfg.ErrorRateEnabled = true;
                            break;
                    }
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxFailureRateUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                // An index of -1 means no item is selected; nothing is written and no event is
                // raised.
                if (cbxFailureRateUnits.SelectedIndex > -1)
                {
                    foreach (BaseServerMonitorTemplateCfg cfg in cfgs)
                    {
                        // The cast turns a position into the enum value with that integer, e.g.
                        // index 1 becomes (ErrorRateUnits)1. It matches the listed name only if
                        // the enum's values run 0, 1, 2 in declaration order.
                        cfg.ErrorRateCfg.ErrorRateUnits = (ErrorRateUnits)cbxFailureRateUnits.SelectedIndex;
                    }

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            // The scan child receives the whole template list; the other settings are read from
            // cfgs.
            this.generalScanCtrl.Values = templateCfgs;

            CBControl.SetCheckBox(cfgs.Select(i => i.ErrorRateCfg.ErrorRateEnabled).ToList(), this.chkFailureRateEnabled);
            CBControl.SetTextBox(cfgs.Select(i => i.ErrorRateCfg.ErrorRateThresholdValue.ToString()).ToList(), this.txtFailureRateThresholdValue);
            CBControl.SetTextBox(cfgs.Select(i => i.ErrorRateCfg.ErrorRatePeriodValue.ToString()).ToList(), this.txtFailureRatePeriodValue);
            // Units are passed as enum names, the same strings the constructor added as combo
            // items.
            CBControl.SetComboBox(cfgs.Select(i => i.ErrorRateCfg.ErrorRateUnits.ToString()).ToList(), this.cbxFailureRateUnits);
        }

        private void txtFailureRatePeriodValue_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                ushort value;

                // Text that is not a whole number from 0 to 65535, such as "abc", "-3" or "70000",
                // fails to parse and is ignored without a message.
                if (ushort.TryParse(this.txtFailureRatePeriodValue.Text, out value))
                {
                    // A period of 0 is ignored; "5" passes and is written to every configuration.
                    if (value < 1)
                    {
                        return;
                    }

                    foreach (BaseServerMonitorTemplateCfg cfg in cfgs)
                    {
                        cfg.ErrorRateCfg.ErrorRatePeriodValue = value;
                    }

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtFailureRateThresholdValue_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                ushort value;

                // Parsing follows the same rules as the period box.
                if (ushort.TryParse(this.txtFailureRateThresholdValue.Text, out value))
                {
                    // The threshold must be at least 2: "1" and "0" are ignored, and "2" is
                    // written.
                    if (value < 2)
                    {
                        return;
                    }

                    foreach (BaseServerMonitorTemplateCfg cfg in cfgs)
                    {
                        cfg.ErrorRateCfg.ErrorRateThresholdValue = value;
                    }

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkFailureRateEnabled = new System.Windows.Forms.CheckBox();
            this.lblFailureRate = new System.Windows.Forms.Label();
            this.lblFailureRate2 = new System.Windows.Forms.Label();
            this.cbxFailureRateUnits = new System.Windows.Forms.ComboBox();
            this.pnlErrorRate = new System.Windows.Forms.Panel();
            this.txtFailureRatePeriodValue = new ServerManager.Lib.Forms.CBTextBox();
            this.txtFailureRateThresholdValue = new ServerManager.Lib.Forms.CBTextBox();
            this.generalScanCtrl = new ServerManager.Lib.Templates.GeneralScanCtrl();
            this.pnlErrorRate.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkFailureRateEnabled
            // 
            this.chkFailureRateEnabled.AutoSize = true;
            this.chkFailureRateEnabled.Location = new System.Drawing.Point(0, 337);
            this.chkFailureRateEnabled.Name = "chkFailureRateEnabled";
            this.chkFailureRateEnabled.Size = new System.Drawing.Size(111, 17);
            this.chkFailureRateEnabled.TabIndex = 1;
            this.chkFailureRateEnabled.Text = "&Enable failure rate";
            this.chkFailureRateEnabled.UseVisualStyleBackColor = true;
            this.chkFailureRateEnabled.CheckStateChanged += new System.EventHandler(this.chkFailureRateEnabled_CheckStateChanged);
            // 
            // lblFailureRate
            // 
            this.lblFailureRate.AutoSize = true;
            this.lblFailureRate.BackColor = System.Drawing.Color.Transparent;
            this.lblFailureRate.Location = new System.Drawing.Point(0, 3);
            this.lblFailureRate.Name = "lblFailureRate";
            this.lblFailureRate.Size = new System.Drawing.Size(85, 13);
            this.lblFailureRate.TabIndex = 0;
            this.lblFailureRate.Text = "Fire &actions after";
            // 
            // lblFailureRate2
            // 
            this.lblFailureRate2.AutoSize = true;
            this.lblFailureRate2.BackColor = System.Drawing.Color.Transparent;
            this.lblFailureRate2.Location = new System.Drawing.Point(152, 3);
            this.lblFailureRate2.Name = "lblFailureRate2";
            this.lblFailureRate2.Size = new System.Drawing.Size(100, 13);
            this.lblFailureRate2.TabIndex = 2;
            this.lblFailureRate2.Text = "fa&ilures occur within";
            // 
            // cbxFailureRateUnits
            // 
            this.cbxFailureRateUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFailureRateUnits.FormattingEnabled = true;
            this.cbxFailureRateUnits.Location = new System.Drawing.Point(312, 0);
            this.cbxFailureRateUnits.Name = "cbxFailureRateUnits";
            this.cbxFailureRateUnits.Size = new System.Drawing.Size(72, 21);
            this.cbxFailureRateUnits.TabIndex = 4;
            this.cbxFailureRateUnits.SelectedIndexChanged += new System.EventHandler(this.cbxFailureRateUnits_SelectedIndexChanged);
            // 
            // pnlErrorRate
            // 
            this.pnlErrorRate.Controls.Add(this.cbxFailureRateUnits);
            this.pnlErrorRate.Controls.Add(this.txtFailureRatePeriodValue);
            this.pnlErrorRate.Controls.Add(this.lblFailureRate2);
            this.pnlErrorRate.Controls.Add(this.txtFailureRateThresholdValue);
            this.pnlErrorRate.Controls.Add(this.lblFailureRate);
            this.pnlErrorRate.Enabled = false;
            this.pnlErrorRate.Location = new System.Drawing.Point(16, 360);
            this.pnlErrorRate.Name = "pnlErrorRate";
            this.pnlErrorRate.Size = new System.Drawing.Size(384, 24);
            this.pnlErrorRate.TabIndex = 2;
            // 
            // txtFailureRatePeriodValue
            // 
            this.txtFailureRatePeriodValue.Location = new System.Drawing.Point(256, 0);
            this.txtFailureRatePeriodValue.Name = "txtFailureRatePeriodValue";
            this.txtFailureRatePeriodValue.Size = new System.Drawing.Size(48, 20);
            this.txtFailureRatePeriodValue.TabIndex = 3;
            this.txtFailureRatePeriodValue.TextChanged += new System.EventHandler(this.txtFailureRatePeriodValue_TextChanged);
            // 
            // txtFailureRateThresholdValue
            // 
            this.txtFailureRateThresholdValue.Location = new System.Drawing.Point(96, 0);
            this.txtFailureRateThresholdValue.Name = "txtFailureRateThresholdValue";
            this.txtFailureRateThresholdValue.Size = new System.Drawing.Size(48, 20);
            this.txtFailureRateThresholdValue.TabIndex = 1;
            this.txtFailureRateThresholdValue.TextChanged += new System.EventHandler(this.txtFailureRateThresholdValue_TextChanged);
            // 
            // generalScanCtrl
            // 
            this.generalScanCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.generalScanCtrl.Location = new System.Drawing.Point(0, 0);
            this.generalScanCtrl.Name = "generalScanCtrl";
            this.generalScanCtrl.Size = new System.Drawing.Size(408, 328);
            this.generalScanCtrl.TabIndex = 0;
            this.generalScanCtrl.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // GeneralCtrl
            // 
            this.Controls.Add(this.generalScanCtrl);
            this.Controls.Add(this.pnlErrorRate);
            this.Controls.Add(this.chkFailureRateEnabled);
            this.Name = "GeneralCtrl";
            this.Size = new System.Drawing.Size(408, 384);
            this.pnlErrorRate.ResumeLayout(false);
            this.pnlErrorRate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // Properties
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfg> Values
        {
            set
            {
                this.templateCfgs = value;

                // A null list is replaced by an empty one, so the projection and PopulateControls
                // iterate over nothing.
                if (this.templateCfgs == null)
                {
                    this.templateCfgs = new List<TemplateCfg>();
                }

                // The as cast yields null for any BaseCfg that is not a
                // BaseServerMonitorTemplateCfg, keeping cfgs the same length as templateCfgs.
                IEnumerable<BaseServerMonitorTemplateCfg> cfgsEnumerable = from i in templateCfgs select i.BaseCfg as BaseServerMonitorTemplateCfg;

                this.cfgs = cfgsEnumerable.ToList();
                // Cleared before filling the controls, so the TextChanged, SelectedIndexChanged
                // and CheckStateChanged events raised while populating write nothing back and
                // raise no ValueChanged.
                this.initialized = false;

                PopulateControls();

                this.initialized = true;
            }
        }
    }
}
