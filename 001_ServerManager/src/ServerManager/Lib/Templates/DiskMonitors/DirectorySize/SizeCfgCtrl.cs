/*
 * Edits size thresholds for a list of SizeCfg objects at once: a maximum size and a size change,
 * each with an enable check box, a numeric text box and a units list. Values or Value replaces the
 * list and fills the controls while initialized is false; after that, each handler copies its
 * control's setting to every config and raises ValueChanged. SetValues lets the owner push a
 * maximum threshold from code, repopulating and raising ValueChanged once. Choosing Percent while
 * a threshold is above 99 resets the text to 80, which in turn runs that text box's handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Templates.DiskMonitors.DirectorySize
{
	public class SizeCfgCtrl : CBCtrl
	{
		/// <summary>
		/// False while PopulateControls runs, so the handlers update enabled states but neither
		/// write to the configs nor raise ValueChanged.
		/// </summary>
		private bool initialized = false;

		private System.ComponentModel.IContainer components;
    private ComboBox cbxMaxUnits;
    private ComboBox cbxDeltaUnits;
    private CheckBox chkDeltaEnabled;
    private CheckBox chkMaxEnabled;
    private CBTextBox txtDeltaThreshold;
    private CBTextBox txtMaxThreshold;

    public event EventHandler ValueChanged;

    /// <summary>
    /// Never null: it starts empty, a null Values gives an empty list, and Value wraps its argument
    /// in a fresh list.
    /// </summary>
    private List<SizeCfg> cfgs = new List<SizeCfg>();

    public SizeCfgCtrl()
    {
      InitializeComponent();

      // Items are the enum names, ordered by value as Enum.GetNames returns them; the handlers
      // cast SelectedIndex back to the enum, which only matches while the enum values run 0, 1, 2
      // and so on.
      cbxMaxUnits.Items.AddRange(Enum.GetNames(typeof(SizeThresholdUnits)));
      cbxDeltaUnits.Items.AddRange(Enum.GetNames(typeof(SizeThresholdUnits)));
    }

    #region Public Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<SizeCfg> Values
		{
			// Returns the list itself, not a copy, so the caller sees every change the handlers
			// make.
			get { return cfgs; }
			set
      {
        if (value == null)
        {
          cfgs = new List<SizeCfg>();
        }
        else
        {
          cfgs = value;
        }

				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SizeCfg Value
    {
      // The first config stands for the single-value case; an empty list gives null.
      get
      {
        if ((cfgs != null) && (cfgs.Count > 0))
          return cfgs[0];
        else
          return null;
      }
      set
      {
        // Replaces the whole list; a null value leaves it empty, so the controls are filled from
        // no configs.
        cfgs = new List<SizeCfg>();

        if (value != null)
        {
          cfgs.Add(value);
        }

        initialized = false;
        PopulateControls();
        initialized = true;
      }
    }
    #endregion Public Properties

    /// <summary>
    /// Sets the maximum threshold of every config to the value in the given unit.
    /// </summary>
    public void SetValues(SizeThresholdUnits units, ulong value)
    {
      // With an empty list nothing is set, but the controls are still refreshed and ValueChanged
      // is still raised.
      foreach (var cfg in cfgs)
      {
        cfg.MaxUnits = units;
        cfg.MaxThreshold = value;
      }

      // Controls are refreshed with the handlers muted, then one ValueChanged reports the whole
      // change.
      initialized = false;
      PopulateControls();
      initialized = true;
      OnValueChanged();
    }

    #region Event Handlers

    private void chkMaxEnabled_CheckStateChanged(object sender, EventArgs e)
		{
      // Indeterminate counts as enabled for the inputs but matches neither case below, so the
      // configs keep their own MaxEnabled values.
      bool enabled = (chkMaxEnabled.CheckState != CheckState.Unchecked);

      // Set before the initialized check so that filling the check box also enables or disables
      // the inputs to match.
      txtMaxThreshold.Enabled = enabled;
      cbxMaxUnits.Enabled = enabled;

      if (!initialized)
        return;

			try
			{
				switch (chkMaxEnabled.CheckState)
				{
					case CheckState.Unchecked:
            foreach (var cfg in cfgs)
            {
              cfg.MaxEnabled = false;
            }
						break;
					case CheckState.Checked:
            foreach (var cfg in cfgs)
            {
              cfg.MaxEnabled = true;
            }
            break;
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtMaxThreshold_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			try
			{
				decimal threshold;
				// Text that does not parse, such as an empty box or 12a, leaves every config
				// unchanged and raises nothing.
				if (decimal.TryParse(txtMaxThreshold.Text, out threshold))
				{
          foreach (var cfg in cfgs)
          {
            cfg.MaxThreshold = threshold;
          }

          OnValueChanged();
        }
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
      }
    }

    private void cbxMaxUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!initialized)
        return;

      try
      {
        // An index of -1 means nothing is selected, and then nothing is written.
        if (cbxMaxUnits.SelectedIndex > -1)
        {
          SizeThresholdUnits maxUnits = (SizeThresholdUnits)cbxMaxUnits.SelectedIndex;

          foreach (var cfg in cfgs)
          {
            cfg.MaxUnits = maxUnits;

            // For example, a threshold of 500 switched to Percent sets the text to 80; since
            // initialized is true, txtMaxThreshold_TextChanged writes 80 to every config and
            // raises ValueChanged before this handler raises it again.
            if ((maxUnits == SizeThresholdUnits.Percent) && (cfg.MaxThreshold > 99))
            {
              txtMaxThreshold.Text = "80";
            }
          }

          OnValueChanged();
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    private void chkDeltaEnabled_CheckStateChanged(object sender, EventArgs e)
		{
      bool enabled = (chkDeltaEnabled.CheckState != CheckState.Unchecked);

      txtDeltaThreshold.Enabled = enabled;
      cbxDeltaUnits.Enabled = enabled;

      if (!initialized)
        return;

			try
			{
				switch (chkDeltaEnabled.CheckState)
				{
					case CheckState.Unchecked:
            foreach (var cfg in cfgs)
            {
              cfg.DeltaEnabled = false;
            }
						break;
					case CheckState.Checked:
            foreach (var cfg in cfgs)
            {
              cfg.DeltaEnabled = true;
            }
						break;
				}

				OnValueChanged();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void txtDeltaThreshold_TextChanged(object sender, EventArgs e)
		{
			if (!initialized)
				return;

			try
			{
				decimal threshold;
				if (decimal.TryParse(txtDeltaThreshold.Text, out threshold))
				{
          foreach (var cfg in cfgs)
          {
            cfg.DeltaThreshold = threshold;
          }

          OnValueChanged();
        }
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
      }
    }

    private void cbxDeltaUnits_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!initialized)
        return;

      try
      {
        // Maps the list position to the enum value in the same way as the maximum units list.
        SizeThresholdUnits deltaUnits = (SizeThresholdUnits)cbxDeltaUnits.SelectedIndex;

        foreach (var cfg in cfgs)
        {
          cfg.DeltaUnits = deltaUnits;

          // Applies the same Percent reset as for the maximum threshold, this time through
          // txtDeltaThreshold_TextChanged.
          if ((deltaUnits == SizeThresholdUnits.Percent) && (cfg.DeltaThreshold > 99))
          {
            txtDeltaThreshold.Text = "80";
          }
        }

        OnValueChanged();
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }
    #endregion Event Handlers

    private void OnValueChanged()
    {
      // The event is raised only when a handler is attached.
      if (ValueChanged != null)
        ValueChanged(this, new EventArgs());
    }

    private void PopulateControls()
    {
      // Each setter receives one setting from every config in list order; thresholds go in as text
      // and units as enum names that match the list items.
      CBControl.SetCheckBox(cfgs.Select(i => i.MaxEnabled).ToList(), chkMaxEnabled);
      CBControl.SetTextBox(cfgs.Select(i => i.MaxThreshold.ToString()).ToList(), txtMaxThreshold);
      CBControl.SetComboBox(cfgs.Select(i => i.MaxUnits.ToString()).ToList(), cbxMaxUnits);

      CBControl.SetCheckBox(cfgs.Select(i => i.DeltaEnabled).ToList(), chkDeltaEnabled);
      CBControl.SetTextBox(cfgs.Select(i => i.DeltaThreshold.ToString()).ToList(), txtDeltaThreshold);
      CBControl.SetComboBox(cfgs.Select(i => i.DeltaUnits.ToString()).ToList(), cbxDeltaUnits);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
      this.cbxMaxUnits = new System.Windows.Forms.ComboBox();
      this.cbxDeltaUnits = new System.Windows.Forms.ComboBox();
      this.chkDeltaEnabled = new System.Windows.Forms.CheckBox();
      this.chkMaxEnabled = new System.Windows.Forms.CheckBox();
      this.txtDeltaThreshold = new ServerManager.Lib.Forms.CBTextBox();
      this.txtMaxThreshold = new ServerManager.Lib.Forms.CBTextBox();
      this.SuspendLayout();
      // 
      // cbxMaxUnits
      // 
      this.cbxMaxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxMaxUnits.Enabled = false;
      this.cbxMaxUnits.FormattingEnabled = true;
      this.cbxMaxUnits.Location = new System.Drawing.Point(104, 20);
      this.cbxMaxUnits.Name = "cbxMaxUnits";
      this.cbxMaxUnits.Size = new System.Drawing.Size(88, 21);
      this.cbxMaxUnits.TabIndex = 2;
      this.cbxMaxUnits.SelectedIndexChanged += new System.EventHandler(this.cbxMaxUnits_SelectedIndexChanged);
      // 
      // cbxDeltaUnits
      // 
      this.cbxDeltaUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxDeltaUnits.Enabled = false;
      this.cbxDeltaUnits.FormattingEnabled = true;
      this.cbxDeltaUnits.Location = new System.Drawing.Point(104, 63);
      this.cbxDeltaUnits.Name = "cbxDeltaUnits";
      this.cbxDeltaUnits.Size = new System.Drawing.Size(88, 21);
      this.cbxDeltaUnits.TabIndex = 5;
      this.cbxDeltaUnits.SelectedIndexChanged += new System.EventHandler(this.cbxDeltaUnits_SelectedIndexChanged);
      // 
      // chkDeltaEnabled
      // 
      this.chkDeltaEnabled.AutoSize = true;
      this.chkDeltaEnabled.Location = new System.Drawing.Point(0, 43);
      this.chkDeltaEnabled.Name = "chkDeltaEnabled";
      this.chkDeltaEnabled.Size = new System.Drawing.Size(150, 17);
      this.chkDeltaEnabled.TabIndex = 3;
      this.chkDeltaEnabled.Text = "Directory size &changes by:";
      this.chkDeltaEnabled.UseVisualStyleBackColor = true;
      this.chkDeltaEnabled.CheckStateChanged += new System.EventHandler(this.chkDeltaEnabled_CheckStateChanged);
      // 
      // chkMaxEnabled
      // 
      this.chkMaxEnabled.AutoSize = true;
      this.chkMaxEnabled.Location = new System.Drawing.Point(0, 0);
      this.chkMaxEnabled.Name = "chkMaxEnabled";
      this.chkMaxEnabled.Size = new System.Drawing.Size(135, 17);
      this.chkMaxEnabled.TabIndex = 0;
      this.chkMaxEnabled.Text = "Directory size &exceeds:";
      this.chkMaxEnabled.UseVisualStyleBackColor = true;
      this.chkMaxEnabled.CheckStateChanged += new System.EventHandler(this.chkMaxEnabled_CheckStateChanged);
      // 
      // txtDeltaThreshold
      // 
      this.txtDeltaThreshold.Enabled = false;
      this.txtDeltaThreshold.Location = new System.Drawing.Point(24, 64);
      this.txtDeltaThreshold.Name = "txtDeltaThreshold";
      this.txtDeltaThreshold.Size = new System.Drawing.Size(72, 20);
      this.txtDeltaThreshold.TabIndex = 4;
      this.txtDeltaThreshold.TextChanged += new System.EventHandler(this.txtDeltaThreshold_TextChanged);
      // 
      // txtMaxThreshold
      // 
      this.txtMaxThreshold.Enabled = false;
      this.txtMaxThreshold.Location = new System.Drawing.Point(24, 20);
      this.txtMaxThreshold.Name = "txtMaxThreshold";
      this.txtMaxThreshold.Size = new System.Drawing.Size(72, 20);
      this.txtMaxThreshold.TabIndex = 1;
      this.txtMaxThreshold.TextChanged += new System.EventHandler(this.txtMaxThreshold_TextChanged);
      // 
      // SizeCfgCtrl
      // 
      this.Controls.Add(this.txtMaxThreshold);
      this.Controls.Add(this.txtDeltaThreshold);
      this.Controls.Add(this.cbxMaxUnits);
      this.Controls.Add(this.cbxDeltaUnits);
      this.Controls.Add(this.chkDeltaEnabled);
      this.Controls.Add(this.chkMaxEnabled);
      this.Name = "SizeCfgCtrl";
      this.Size = new System.Drawing.Size(192, 88);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  } // SizeCfgCtrl class
} // namespace
