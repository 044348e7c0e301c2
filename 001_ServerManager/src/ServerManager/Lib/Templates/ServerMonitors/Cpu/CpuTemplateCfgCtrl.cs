/*
 * Edits the CPU monitor settings of one or more templates at once: the load threshold, whether to
 * average across CPUs, and whether to add process detail to the trigger message. The Values and
 * Value setters store the templates in the base cfgs list, collect those whose BaseCfg is a
 * CpuTemplateCfg into typeCfgs, and fill the controls while the base initialized flag is false.
 * Once initialized is true, each control's change handler writes the new setting to every entry in
 * typeCfgs and raises the base value-changed event. The host selector's test event runs a CPU
 * monitor against the chosen host for a single template and reports the outcome.
 */
namespace ServerManager.Lib.Templates.ServerMonitors.Cpu
{
    using ServerManager.Lib;
    using ServerManager.Lib.Actions;
    using ServerManager.Lib.Dat;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.Logging;
    using ServerManager.Lib.Monitors;
    using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
    using ServerManager.Lib.Properties;
    using ServerManager.Lib.Snmp;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class CpuTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl, IStatus
    {
        private IContainer components;
        private CBTextBox numPercent;
        private Label lblParam2;
        private Label lblParam1;
        private CheckBox chkAverageCpus;
        private SelectHostCtrl2 selectHostCtrl;
        /// <summary>
        /// Typed view of the CPU settings within base.cfgs. The change handlers write to it, and
        /// the Values and Value setters rebuild it.
        /// </summary>
        private List<CpuTemplateCfg> typeCfgs = new List<CpuTemplateCfg>();
        private CheckBox chkShowProcessDetail;

        public CpuTemplateCfgCtrl()
        {
            this.InitializeComponent();
            this.selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(this.AssignClicked);
            this.selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(this.SelectedHostChanged);
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            // The host selector receives the same Dats that the base control was initialized with.
            this.selectHostCtrl.Initialize(dats);
        }

        private void numPercent_TextChanged(object sender, EventArgs e)
        {
            if (this.initialized)
            {
                try
                {
                    byte percent;
                    // Only text that parses as a byte, 0 to 255, is applied. Anything else, such
                    // as an empty box or 300, leaves every template unchanged and raises no change
                    // event.
                    if (byte.TryParse(this.numPercent.Text, out percent))
                    {
                        foreach (CpuTemplateCfg cfg in this.typeCfgs)
                        {
                            cfg.MaximumLoadPercentage = percent;
                        }
                        base.OnValueChanged(this, e);
                    }
                }
                catch (Exception exception)
                {
                    CBMessageBox.Show(exception);
                }
            }
        }

        private void chkAverageCpus_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.initialized)
            {
                try
                {
                    foreach (CpuTemplateCfg cfg in this.typeCfgs)
                    {
                        // Only Checked and Unchecked set UseAverage; any other check state leaves
                        // each template's value as it was, though the change event is still
                        // raised.
                        switch (this.chkAverageCpus.CheckState)
                        {
                            case CheckState.Unchecked:
                                cfg.UseAverage = false;
                                break;

                            case CheckState.Checked:
                                cfg.UseAverage = true;
                                break;
                        }
                    }
                    base.OnValueChanged(this, e);
                }
                catch (Exception exception)
                {
                    CBMessageBox.Show(exception);
                }
            }
        }

        private void chkShowProcessDetail_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.initialized)
            {
                try
                {
                    foreach (CpuTemplateCfg cfg in this.typeCfgs)
                    {
                        // As with the averaging box, only Checked or Unchecked writes
                        // ShowProcessDetail, and the change event fires regardless.
                        switch (this.chkShowProcessDetail.CheckState)
                        {
                            case CheckState.Unchecked:
                                cfg.ShowProcessDetail = false;
                                break;

                            case CheckState.Checked:
                                cfg.ShowProcessDetail = true;
                                break;
                        }
                    }
                    base.OnValueChanged(this, e);
                }
                catch (Exception exception)
                {
                    CBMessageBox.Show(exception);
                }
            }
        }

        private void PopulateControls()
        {
            // Each CBControl call receives the value from every CPU template in typeCfgs, not just
            // the first.
            CBControl.SetTextBox((from i in this.typeCfgs select i.MaximumLoadPercentage.ToString()).ToList<string>(), this.numPercent);
            CBControl.SetCheckBox((from i in this.typeCfgs select i.UseAverage).ToList<bool>(), this.chkAverageCpus);
            CBControl.SetCheckBox((from i in this.typeCfgs select i.ShowProcessDetail).ToList<bool>(), this.chkShowProcessDetail);
            this.selectHostCtrl.SetValue(base.cfgs);
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // Testing is refused when more than one CPU template is selected. The monitor is
                // built from base.cfgs[0], so an empty list causes an index error, which is caught
                // and shown like any other exception. An OK state passes the result to
                // OnTestComplete; any other state is shown as an alert status with the monitor's
                // message.
                if (this.typeCfgs.Count > 1)
                {
                    throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);
                }
                this.SetWaitCursor();
                TemplateCfg monitorCfg = base.cfgs[0];
                MonitorResult result = new CpuMonitor(hostCfg, monitorCfg, DateTime.Now, null).Execute(false, false, false);
                if (result.MonitorState == MonitorStates.OK)
                {
                    base.OnTestComplete(result, monitorCfg, hostCfg);
                }
                else
                {
                    base.Status(Priority.Alert, result.Message);
                }
            }
            catch (Exception exception)
            {
                CBMessageBox.Show(exception);
            }
            // Placed after the try/catch so the default cursor comes back whether the test
            // succeeded, failed or threw.
            this.SetDefaultCursor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the threshold box, its labels, the two check boxes and the host
        /// selector, and wires each editor to its change handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.numPercent = new CBTextBox();
            this.lblParam2 = new Label();
            this.lblParam1 = new Label();
            this.chkAverageCpus = new CheckBox();
            this.selectHostCtrl = new SelectHostCtrl2();
            this.chkShowProcessDetail = new CheckBox();
            base.SuspendLayout();
            this.numPercent.Location = new Point(0xd8, 0x40);
            this.numPercent.Name = "numPercent";
            this.numPercent.Size = new Size(0x20, 20);
            this.numPercent.TabIndex = 2;
            this.numPercent.TextChanged += new EventHandler(this.numPercent_TextChanged);
            this.lblParam2.AutoSize = true;
            this.lblParam2.Location = new Point(0x100, 0x43);
            this.lblParam2.Name = "lblParam2";
            this.lblParam2.Size = new Size(15, 13);
            this.lblParam2.TabIndex = 3;
            this.lblParam2.Text = "%";
            this.lblParam1.AutoSize = true;
            this.lblParam1.Location = new Point(8, 0x43);
            this.lblParam1.Name = "lblParam1";
            this.lblParam1.Size = new Size(0xca, 13);
            this.lblParam1.TabIndex = 1;
            this.lblParam1.Text = "&Fire actions when the CPU load exceeds:";
            this.chkAverageCpus.CheckAlign = ContentAlignment.TopLeft;
            this.chkAverageCpus.Location = new Point(0x10, 0x55);
            this.chkAverageCpus.Name = "chkAverageCpus";
            this.chkAverageCpus.Size = new Size(0x1a8, 30);
            this.chkAverageCpus.TabIndex = 4;
            this.chkAverageCpus.Text = "On multi-processor computers fire actions based on the &average of all CPU loads, otherwise fire acitons once any one of the CPUs excceds the threshold.";
            this.chkAverageCpus.UseVisualStyleBackColor = true;
            this.chkAverageCpus.CheckStateChanged += new EventHandler(this.chkAverageCpus_CheckStateChanged);
            this.selectHostCtrl.Location = new Point(8, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new Size(0x1c0, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "Windows &server/workstation:";
            this.selectHostCtrl.TestClicked += new SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            this.chkShowProcessDetail.AutoSize = true;
            this.chkShowProcessDetail.Location = new Point(0x10, 120);
            this.chkShowProcessDetail.Name = "chkShowProcessDetail";
            this.chkShowProcessDetail.Size = new Size(0x1c0, 0x11);
            this.chkShowProcessDetail.TabIndex = 5;
            this.chkShowProcessDetail.Text = "Include process &detail in trigger message (may require an additional 20 seconds per scan).";
            this.chkShowProcessDetail.UseVisualStyleBackColor = true;
            this.chkShowProcessDetail.CheckStateChanged += new EventHandler(this.chkShowProcessDetail_CheckStateChanged);
            base.Controls.Add(this.chkShowProcessDetail);
            base.Controls.Add(this.selectHostCtrl);
            base.Controls.Add(this.numPercent);
            base.Controls.Add(this.lblParam2);
            base.Controls.Add(this.lblParam1);
            base.Controls.Add(this.chkAverageCpus);
            base.Name = "CpuTemplateCfgCtrl";
            base.Size = new Size(640, 480);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            get
            {
                return base.cfgs;
            }
            set
            {
                // A null list is replaced by an empty one so the query below can run.
                if (value == null)
                {
                    base.cfgs = new List<TemplateCfg>();
                }
                else
                {
                    base.cfgs = value;
                }
                IEnumerable<CpuTemplateCfg> enumerable = (from i in base.cfgs
                    where i.BaseCfg is CpuTemplateCfg
                    select i.BaseCfg as CpuTemplateCfg);
                this.typeCfgs = enumerable.ToList<CpuTemplateCfg>();
                // Clearing initialized while the controls are filled makes the text and
                // check-state handlers ignore the events this raises, instead of writing the same
                // values back and reporting a change.
                base.initialized = false;
                this.PopulateControls();
                base.initialized = true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            get
            {
                // Returns the first template, or null when none is loaded.
                if ((base.cfgs != null) && (base.cfgs.Count > 0))
                {
                    return base.cfgs[0];
                }
                return null;
            }
            set
            {
                // Replaces the selection with just this template, or with none when value is null,
                // then rebuilds typeCfgs and refreshes the controls the same way as Values.
                base.cfgs = new List<TemplateCfg>();
                if (value != null)
                {
                    base.cfgs.Add(value);
                }
                IEnumerable<CpuTemplateCfg> enumerable = (from i in base.cfgs
                    where i.BaseCfg is CpuTemplateCfg
                    select i.BaseCfg as CpuTemplateCfg);
                this.typeCfgs = enumerable.ToList<CpuTemplateCfg>();
                base.initialized = false;
                this.PopulateControls();
                base.initialized = true;
            }
        }
    }
}
