using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Cfgs;

namespace ServerManager.Lib.Schedules
{
	/// <summary>
	/// Edits the enable/disable settings of one or more configurations: Enabled, Disabled (from
	/// now until enabled again) and whether a disabled item re-enables itself. Where the
	/// configurations differ, the box shows the indeterminate state and is left unchanged until
	/// the user clicks it; a click sets all of them.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class EnableDisableCfgCtrl : UserControl
	{
		public event EventHandler ValueChanged;

		private readonly CheckBox chkEnabled = new CheckBox();
		private readonly CheckBox chkDisabled = new CheckBox();
		private readonly CheckBox chkAutoReEnable = new CheckBox();
		private readonly NumericUpDown nudReEnable = new NumericUpDown();
		private readonly ComboBox cbxReEnableUnits = new ComboBox();
		private readonly Label lblState = new Label();

		// The units the re-enable period is shown in, with their length in ticks.
		private static readonly string[] unitNames = { "Minutes", "Hours", "Days", "Weeks" };
		private static readonly long[] unitTicks = { TimeSpan.TicksPerMinute, TimeSpan.TicksPerHour, TimeSpan.TicksPerDay, 7 * TimeSpan.TicksPerDay };
		private List<EnableDisableCfg> cfgs = new List<EnableDisableCfg>();
		private bool populating;

		public EnableDisableCfgCtrl()
		{
			this.SuspendLayout();
			Setup(chkEnabled, "&Enabled", 0, 0);
			Setup(chkDisabled, "&Disabled", 24, 1);
			Setup(chkAutoReEnable, "&Re-enable automatically", 48, 2);
			// After how long a disabled item re-enables itself.
			this.nudReEnable.Location = new Point(180, 46);
			this.nudReEnable.Size = new Size(56, 20);
			this.nudReEnable.Minimum = 1;
			this.nudReEnable.Maximum = ushort.MaxValue;
			this.nudReEnable.TabIndex = 3;
			this.cbxReEnableUnits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxReEnableUnits.Location = new Point(240, 46);
			this.cbxReEnableUnits.Size = new Size(90, 21);
			this.cbxReEnableUnits.TabIndex = 4;
			this.cbxReEnableUnits.Items.AddRange(unitNames);
			this.Controls.Add(this.nudReEnable);
			this.Controls.Add(this.cbxReEnableUnits);
			this.nudReEnable.ValueChanged += delegate { ApplyInterval(); };
			this.cbxReEnableUnits.SelectedIndexChanged += delegate { ApplyInterval(); };
			this.lblState.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblState.Location = new Point(0, 72);
			this.lblState.Size = new Size(336, 20);
			this.Controls.Add(this.lblState);
			this.chkEnabled.Click += delegate { Apply(chkEnabled, (c, v) => c.Enabled = v); };
			this.chkDisabled.Click += delegate { Apply(chkDisabled, (c, v) => c.Disabled = v); };
			this.chkAutoReEnable.Click += delegate { Apply(chkAutoReEnable, (c, v) => c.AutoReEnable = v); };
			this.Name = "EnableDisableCfgCtrl";
			this.Size = new Size(336, 96);
			this.ResumeLayout(false);
		}

		private void Setup(CheckBox chk, string text, int top, int tabIndex)
		{
			chk.AutoCheck = false;
			chk.AutoSize = true;
			chk.Location = new Point(0, top);
			chk.TabIndex = tabIndex;
			chk.Text = text;
			this.Controls.Add(chk);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<EnableDisableCfg> Values
		{
			get { return cfgs; }
			set
			{
				cfgs = value ?? new List<EnableDisableCfg>();
				PopulateControls();
			}
		}

		/// <summary>Checked or Unchecked when all the configurations agree, else Indeterminate.</summary>
		[Browsable(false)]
		public CheckState EnabledCheckState
		{
			get { return chkEnabled.CheckState; }
		}

		private static CheckState StateOf(IEnumerable<bool> values)
		{
			List<bool> distinct = values.Distinct().ToList();
			if (distinct.Count != 1)
				return distinct.Count == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
			return distinct[0] ? CheckState.Checked : CheckState.Unchecked;
		}

		private void PopulateControls()
		{
			populating = true;
			try
			{
				chkEnabled.CheckState = StateOf(cfgs.Select(i => i.Enabled));
				chkDisabled.CheckState = StateOf(cfgs.Select(i => i.Disabled));
				chkAutoReEnable.CheckState = StateOf(cfgs.Select(i => i.AutoReEnable));
				chkDisabled.Enabled = chkAutoReEnable.Enabled = chkEnabled.CheckState != CheckState.Unchecked;
				// The period shows, in the largest unit that divides it, when all agree on it.
				List<long> intervals = cfgs.Select(i => i.AutoReEnableInterval).Distinct().ToList();
				int unit = -1;
				if (intervals.Count == 1 && intervals[0] > 0)
				{
					unit = Array.FindLastIndex(unitTicks, t => intervals[0] % t == 0);
					nudReEnable.Value = Math.Min(nudReEnable.Maximum, Math.Max(nudReEnable.Minimum, intervals[0] / unitTicks[Math.Max(unit, 0)]));
				}
				cbxReEnableUnits.SelectedIndex = unit;
				nudReEnable.Enabled = cbxReEnableUnits.Enabled = chkAutoReEnable.Enabled && chkAutoReEnable.CheckState != CheckState.Unchecked;
				lblState.Text = cfgs.Count == 1 ? cfgs[0].EnabledStateString : string.Empty;
			}
			finally
			{
				populating = false;
			}
		}

		/// <summary>
		/// Sets the re-enable period of every configuration from the count and the unit.
		/// </summary>
		private void ApplyInterval()
		{
			if (populating || cbxReEnableUnits.SelectedIndex < 0)
				return;
			long interval = (long)nudReEnable.Value * unitTicks[cbxReEnableUnits.SelectedIndex];
			foreach (EnableDisableCfg cfg in cfgs)
				cfg.AutoReEnableInterval = interval;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// A click turns an unchecked or indeterminate box on and a checked box off, for every
		/// configuration.
		/// </summary>
		private void Apply(CheckBox chk, Action<EnableDisableCfg, bool> set)
		{
			if (populating)
				return;
			bool value = chk.CheckState != CheckState.Checked;
			foreach (EnableDisableCfg cfg in cfgs)
				set(cfg, value);
			PopulateControls();
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
	}
}
