/*
 * Edits the run schedule, the failure-schedule switch and the failure schedule shared by one or
 * more SchedulesCfg objects. Values loads the configurations and fills the three child controls.
 * Each change the user then makes is written into every configuration, and ValueChanged is raised.
 * When the configurations disagree, a selector shows no value and the checkbox can be
 * indeterminate, so the control does not pretend they share a setting. Initialize must run before
 * Values, because filling the selectors reads SchedulesDat.
 */
using ServerManager.Lib.Forms;
using ServerManager.Lib.Schedules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Templates
{
  public class SchedulesCtrl : CBCtrl
  {
    /// <summary>
    /// Stays false until Values has filled the controls. The change handlers check it, so the
    /// changes they see while the controls are being filled are not written back into the
    /// configurations.
    /// </summary>
    private bool initialized;
    private List<SchedulesCfg> cfgs;
    private Dat.Dats dats;
    private IContainer components;
    private CheckBox chkFailureFrequencyEnabled;
    private SelectScheduleCtrl selectScheduleCtrl;
    private SelectScheduleCtrl selectFailureScheduleCtrl;
    private Label lblFrequency;
    private bool showSeconds = true;
    private bool showTriggerSchedule = true;

    public event EventHandler ValueChanged;

    public SchedulesCtrl()
    {
      this.InitializeComponent();
    }

    public void Initialize(Dat.Dats dats)
    {
      this.dats = dats;
      this.selectScheduleCtrl.Initialize(dats);
      this.selectFailureScheduleCtrl.Initialize(dats);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<SchedulesCfg> Values
    {
      set
      {
        if (value == null)
          this.cfgs = new List<SchedulesCfg>();
        else
          this.cfgs = value;
        this.initialized = false;
        this.PopulateControls();
        this.initialized = true;
      }
    }

    [DefaultValue(true)]
    public bool ShowSeconds
    {
      get
      {
        return this.showSeconds;
      }
      set
      {
        this.showSeconds = value;
        this.selectScheduleCtrl.ShowSeconds = this.showSeconds;
        this.selectFailureScheduleCtrl.ShowSeconds = this.showSeconds;
      }
    }

    [DefaultValue(true)]
    public bool ShowTriggerSchedule
    {
      get
      {
        return this.showTriggerSchedule;
      }
      set
      {
        this.showTriggerSchedule = value;
        // Hiding the trigger schedule hides both the checkbox and the failure selector, but the
        // stored failure settings are left as they were.
        this.chkFailureFrequencyEnabled.Visible = this.showTriggerSchedule;
        this.selectFailureScheduleCtrl.Visible = this.showTriggerSchedule;
        this.Invalidate();
      }
    }

    private void selectScheduleCtrl_ValueChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
        return;
      try
      {
        foreach (SchedulesCfg cfg in this.cfgs)
        {
          // Clearing the selection stores 0 as the schedule id in every configuration.
          if (this.selectScheduleCtrl.Value != null)
            cfg.ScheduleId = this.selectScheduleCtrl.Value.Id;
          else
            cfg.ScheduleId = 0U;
        }
        if (this.ValueChanged == null)
          return;
        this.ValueChanged(this, e);
      }
      catch (Exception ex)
      {
        // Any exception while updating is shown to the user instead of being allowed to escape the
        // event handler.
        CBMessageBox.Show(ex);
      }
    }

    private void chkFailureFrequencyEnabled_CheckStateChanged(object sender, EventArgs e)
    {
      // This runs before the initialized check, so the failure selector's enabled state follows
      // the checkbox even while Values is loading. An indeterminate box leaves the selector
      // enabled.
      this.selectFailureScheduleCtrl.Enabled = this.chkFailureFrequencyEnabled.CheckState != CheckState.Unchecked;
      if (!this.initialized)
        return;
      try
      {
        foreach (SchedulesCfg cfg in this.cfgs)
        {
          // An indeterminate state leaves each configuration's own flag unchanged, so mixed
          // settings survive until the user picks Checked or Unchecked.
          switch (this.chkFailureFrequencyEnabled.CheckState)
          {
            case CheckState.Unchecked:
              cfg.FailureFrequencyEnabled = false;
              continue;
            case CheckState.Checked:
              cfg.FailureFrequencyEnabled = true;
              continue;
            default:
              continue;
          }
        }
        if (this.ValueChanged == null)
          return;
        this.ValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void selectFailureScheduleCtrl_ValueChanged(object sender, EventArgs e)
    {
      if (!this.initialized)
        return;
      try
      {
        foreach (SchedulesCfg cfg in this.cfgs)
        {
          if (this.selectFailureScheduleCtrl.Value != null)
            cfg.FailureScheduleId = this.selectFailureScheduleCtrl.Value.Id;
          else
            cfg.FailureScheduleId = 0U;
        }
        if (this.ValueChanged == null)
          return;
        this.ValueChanged(this, e);
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void PopulateControls()
    {
      // A schedule is shown only when all configurations share one id; for example {5,5} shows
      // schedule 5, while {5,7} or an empty list shows nothing.
      IEnumerable<uint> scheduleIds = Enumerable.Select<SchedulesCfg, uint>(this.cfgs, i => i.ScheduleId).Distinct<uint>();
      if (Enumerable.Count<uint>(scheduleIds) == 1)
        this.selectScheduleCtrl.Value = this.dats.SchedulesDat.GetItem(Enumerable.First<uint>(scheduleIds));
      else
        this.selectScheduleCtrl.Value = null;
      CBControl.SetCheckBox(Enumerable.ToList<bool>(Enumerable.Select<SchedulesCfg, bool>(this.cfgs, i => i.FailureFrequencyEnabled)), this.chkFailureFrequencyEnabled);
      // The failure schedule uses the same rule: one shared id is shown, and any mix shows
      // nothing.
      IEnumerable<uint> failureScheduleIds = Enumerable.Select<SchedulesCfg, uint>(this.cfgs, i => i.FailureScheduleId).Distinct<uint>();
      if (Enumerable.Count<uint>(failureScheduleIds) == 1)
        this.selectFailureScheduleCtrl.Value = this.dats.SchedulesDat.GetItem(Enumerable.First<uint>(failureScheduleIds));
      else
        this.selectFailureScheduleCtrl.Value = null;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.chkFailureFrequencyEnabled = new CheckBox();
      this.lblFrequency = new Label();
      this.selectScheduleCtrl = new SelectScheduleCtrl();
      this.selectFailureScheduleCtrl = new SelectScheduleCtrl();
      this.SuspendLayout();
      this.chkFailureFrequencyEnabled.AutoSize = true;
      this.chkFailureFrequencyEnabled.Location = new System.Drawing.Point(16, 48);
      this.chkFailureFrequencyEnabled.Name = "chkFailureFrequencyEnabled";
      this.chkFailureFrequencyEnabled.Size = new System.Drawing.Size(334, 17);
      this.chkFailureFrequencyEnabled.TabIndex = 2;
      this.chkFailureFrequencyEnabled.Text = "&Apply the following frequency when a monitor is triggered or errors";
      this.chkFailureFrequencyEnabled.UseVisualStyleBackColor = true;
      this.chkFailureFrequencyEnabled.CheckStateChanged += new EventHandler(this.chkFailureFrequencyEnabled_CheckStateChanged);
      this.lblFrequency.AutoSize = true;
      this.lblFrequency.Location = new System.Drawing.Point(0, 0);
      this.lblFrequency.Name = "lblFrequency";
      this.lblFrequency.Size = new System.Drawing.Size(107, 13);
      this.lblFrequency.TabIndex = 0;
      this.lblFrequency.Text = "Execution &frequency:";
      this.selectScheduleCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
      this.selectScheduleCtrl.Location = new System.Drawing.Point(16, 16);
      this.selectScheduleCtrl.Name = "selectScheduleCtrl";
      this.selectScheduleCtrl.Size = new System.Drawing.Size(338, 24);
      this.selectScheduleCtrl.TabIndex = 1;
      this.selectScheduleCtrl.ValueChanged += new EventHandler(this.selectScheduleCtrl_ValueChanged);
      this.selectFailureScheduleCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
      this.selectFailureScheduleCtrl.Enabled = false;
      this.selectFailureScheduleCtrl.Location = new System.Drawing.Point(16, 72);
      this.selectFailureScheduleCtrl.Name = "selectFailureScheduleCtrl";
      this.selectFailureScheduleCtrl.Size = new System.Drawing.Size(338, 24);
      this.selectFailureScheduleCtrl.TabIndex = 3;
      this.selectFailureScheduleCtrl.ValueChanged += new EventHandler(this.selectFailureScheduleCtrl_ValueChanged);
      this.Controls.Add((System.Windows.Forms.Control) this.lblFrequency);
      this.Controls.Add((System.Windows.Forms.Control) this.chkFailureFrequencyEnabled);
      this.Controls.Add((System.Windows.Forms.Control) this.selectScheduleCtrl);
      this.Controls.Add((System.Windows.Forms.Control) this.selectFailureScheduleCtrl);
      this.Name = nameof (SchedulesCtrl);
      this.Size = new System.Drawing.Size(354, 96);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
