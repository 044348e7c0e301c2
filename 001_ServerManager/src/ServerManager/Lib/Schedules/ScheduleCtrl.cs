using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules
{
	/// <summary>
	/// Edits a schedule: its name, and either a fixed schedule (FixedScheduleCtrl) or a range
	/// schedule (ScheduleRangeCtrl), chosen by the two type buttons. The schedule given as Value
	/// is edited in place; ValueChanged is raised on every user change, not when Value is set.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class ScheduleCtrl : UserControl
	{
		public event EventHandler ValueChanged;

		private readonly Label lblName = new Label();
		private readonly CBTextBox txtName = new CBTextBox();
		private readonly RadioButton rbFixed = new RadioButton();
		private readonly RadioButton rbRange = new RadioButton();
		private readonly FixedScheduleCtrl fixedCtrl = new FixedScheduleCtrl();
		private readonly ScheduleRangeCtrl rangeCtrl = new ScheduleRangeCtrl();
		private ScheduleCfg cfg;
		private bool populating;

		public ScheduleCtrl()
		{
			this.SuspendLayout();
			this.lblName.AutoSize = true;
			this.lblName.Location = new Point(0, 4);
			this.lblName.Text = "&Name:";
			this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtName.Location = new Point(64, 0);
			this.txtName.Size = new Size(536, 20);
			this.txtName.TabIndex = 0;
			this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
			this.rbFixed.AutoSize = true;
			this.rbFixed.Location = new Point(64, 32);
			this.rbFixed.TabIndex = 1;
			this.rbFixed.Text = "&Fixed";
			this.rbFixed.CheckedChanged += new EventHandler(this.rbType_CheckedChanged);
			this.rbRange.AutoSize = true;
			this.rbRange.Location = new Point(160, 32);
			this.rbRange.TabIndex = 2;
			this.rbRange.Text = "&Range";
			this.rbRange.CheckedChanged += new EventHandler(this.rbType_CheckedChanged);
			this.fixedCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.fixedCtrl.Location = new Point(0, 64);
			this.fixedCtrl.Size = new Size(600, 264);
			this.fixedCtrl.TabIndex = 3;
			this.fixedCtrl.ValueChanged += delegate { OnValueChanged(); };
			this.rangeCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.rangeCtrl.Location = new Point(0, 64);
			this.rangeCtrl.Size = new Size(600, 264);
			this.rangeCtrl.TabIndex = 4;
			this.rangeCtrl.Visible = false;
			this.rangeCtrl.ValueChanged += delegate { OnValueChanged(); };
			this.Controls.AddRange(new Control[] { lblName, txtName, rbFixed, rbRange, fixedCtrl, rangeCtrl });
			this.Name = "ScheduleCtrl";
			this.Size = new Size(600, 328);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleCfg Value
		{
			get { return cfg; }
			set
			{
				cfg = value;
				PopulateControls();
			}
		}

		/// <summary>Throws with a message for the user when the schedule cannot be saved.</summary>
		public void ValidateConfiguration()
		{
			if (cfg == null)
				throw new Exception("Please configure a schedule.");
			cfg.ValidateConfiguration();
		}

		private void PopulateControls()
		{
			if (cfg == null)
				return;
			populating = true;
			try
			{
				txtName.Text = cfg.Name;
				rbFixed.Checked = cfg.Type == ScheduleTypes.Fixed;
				rbRange.Checked = cfg.Type == ScheduleTypes.Range;
				ShowType();
			}
			finally
			{
				populating = false;
			}
		}

		private void ShowType()
		{
			fixedCtrl.Visible = cfg.Type == ScheduleTypes.Fixed;
			rangeCtrl.Visible = cfg.Type == ScheduleTypes.Range;
			if (cfg.Type == ScheduleTypes.Fixed)
				fixedCtrl.Value = cfg.FixedCfg;
			else
				rangeCtrl.Value = cfg.RangeCfg;
		}

		private void OnValueChanged()
		{
			if (populating || cfg == null)
				return;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			if (populating || cfg == null)
				return;
			cfg.Name = txtName.Text;
			OnValueChanged();
		}

		/// <summary>Switching the type starts the schedule of that type afresh (ScheduleCfg.Type).</summary>
		private void rbType_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			if (populating || cfg == null || !rb.Checked)
				return;
			cfg.Type = rb == rbFixed ? ScheduleTypes.Fixed : ScheduleTypes.Range;
			populating = true;
			try
			{
				ShowType();
			}
			finally
			{
				populating = false;
			}
			OnValueChanged();
		}
	}
}
