/*
 * A WinForms control for choosing a date/time filter. It has a combo box of preset ranges, an
 * hours box shown for "Last X hours", and a panel with optional After/Before pickers shown for
 * "Custom". Each child control's change handler re-raises ValueChanged, but only while the
 * initialized flag is set. Every property setter clears that flag while it writes to a child, so a
 * programmatic change does not raise the event. CalculateDateCriteriaCfg takes a snapshot of the
 * selection and turns it into concrete times relative to the current clock.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;

#endregion


namespace ServerManager.Lib.DateTimeRange
{
	public class DateTimeRangeCtrl : CBCtrl
	{
		private System.ComponentModel.IContainer components;

		public event EventHandler ValueChanged;
		private DateTimePicker dtAfter;
		private ComboBox cbxDateTime;
		private DateTimePicker dtBefore;
		private CheckBox chkBefore;
		private CheckBox chkAfter;
		private Label lblDateTime;
		private Panel pnlCustom;
	    private CBTextBox numLastXHours;

		/// <summary>
		/// Starts false and becomes true only when the first property setter finishes, so
		/// ValueChanged is not raised until some setter has run.
		/// </summary>
		private bool initialized = false;

	    private const int DEFAULT_LAST_X_HOURS = 12;

	    public DateTimeRangeCtrl() : base()
		{
			InitializeComponent();
			// The Value getter and setter convert between these strings and the enum, so the combo
			// text must exactly match an entry in DateTimeRangeItems.Items.
			this.cbxDateTime.Items.AddRange(DateTimeRangeItems.Items);

			// Replaces the fixed US format set in InitializeComponent with the current culture's
			// short date and long time patterns.
			DateTimeFormatInfo dateTimeInfo = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			string dateTimeFormat = dateTimeInfo.ShortDatePattern + " " + dateTimeInfo.LongTimePattern;
			dtAfter.CustomFormat = dateTimeFormat;
			dtBefore.CustomFormat = dateTimeFormat;

			DateTime now = DateTime.Now;
			// Example: at 14:30:15.250 on a Wednesday, this subtracts 7 days plus the time of day,
			// giving the previous Wednesday at 00:00:00.000.
			TimeSpan ts = new TimeSpan(7, now.Hour, now.Minute, now.Second, now.Millisecond);
			now = now.Subtract(ts);	// Start at the beginning of the day a week ago
			dtAfter.Value = now;

			// Adding 8 days to that start gives tomorrow at 00:00, so the default custom window
			// covers the past week through the end of today.
			ts = new TimeSpan(8, 0, 0, 0, 0);	// Add a day and a week
			now = now.Add(ts);
			dtBefore.Value = now;
		}

		[DefaultValue(DateTimeRanges.IGNORE)]
		public DateTimeRanges Value
		{
			get
			{
				// Text that is not one of the item strings, such as an empty string before any
				// selection, maps to IGNORE.
				return DateTimeRangeItems.GetDateTimeRange(this.cbxDateTime.Text);
			}
			set
			{
				this.initialized = false;
				this.cbxDateTime.Text = DateTimeRangeItems.GetDateTimeRangeItem(value);
				this.initialized = true;
			}
		}

		[DefaultValue(DEFAULT_LAST_X_HOURS)]
		public UInt16 LastXHours
		{
			get
			{
				// Empty, non-numeric, negative or over-65535 text makes the conversion throw,
				// which falls back to 12; a parsed 0 is raised to 1.
				try
				{
					UInt16 u = Convert.ToUInt16(this.numLastXHours.Text);
					if (u < 1)
					{
						u = 1;
					}
					return u;
				}
				catch (Exception)
				{
					return DEFAULT_LAST_X_HOURS;
				}
			}
			set
			{
				this.initialized = false;
				this.numLastXHours.Text = value.ToString();
				this.initialized = true;
			}
		}

		[Browsable(false), DefaultValue(false)]
		public bool UseAfter
		{
			get
			{
				return this.chkAfter.Checked;
			}
			set
			{
				this.initialized = false;
				this.chkAfter.Checked = value;
				this.initialized = true;
			}
		}

		[Browsable(false)]
		public DateTime After
		{
			get
			{
				return this.dtAfter.Value;
			}
			set
			{
				this.initialized = false;
				// A value outside the picker's MinDate/MaxDate throws; the exception is swallowed,
				// so the picker keeps its previous value.
				try 
				{
					this.dtAfter.Value = value;
				}
				catch (Exception )
				{}
				this.initialized = true;
			}
		}

		[Browsable(false), DefaultValue(false)]
		public bool UseBefore
		{
			get
			{
				return this.chkBefore.Checked;
			}
			set
			{
				this.initialized = false;
				this.chkBefore.Checked = value;
				this.initialized = true;
			}
		}

		[Browsable(false)]
		public DateTime Before
		{
			get
			{
				return this.dtBefore.Value;
			}
			set
			{
				this.initialized = false;
				try 
				{
					this.dtBefore.Value = value;
				}
				catch (Exception) 
				{ }
				this.initialized = true;
			}
		}

		public DateCriteriaCfg CalculateDateCriteriaCfg()
		{
			// Only the range choice and the hour count are copied; UpdateTimes then derives the
			// actual times from DateTime.Now.
			DateCriteriaCfg cfg = new DateCriteriaCfg { Value = this.Value, LastXHours = this.LastXHours };
			cfg.UpdateTimes(DateTime.Now);
			return cfg;
		}


		private void cbxDateTime_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The hours box and the custom panel sit at the same location, (64,24), so this switch
			// shows at most one of them.
			switch (this.Value)
			{
				case DateTimeRanges.LAST_X_HOURS:
					this.pnlCustom.Visible = false;
					this.numLastXHours.Visible = true;
					break;
				case DateTimeRanges.CUSTOM:
					this.numLastXHours.Visible = false;
					this.pnlCustom.Visible = true;
					break;
				default:
					this.numLastXHours.Visible = false;
					this.pnlCustom.Visible = false;
					break;
			}

			if (this.initialized && this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		private void numLastXHours_TextChanged(object sender, EventArgs e)
		{
			if (this.initialized && this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		private void chkAfter_CheckedChanged(object sender, EventArgs e)
		{
			// The picker is editable only while its checkbox is ticked; the designer creates both
			// pickers disabled.
			this.dtAfter.Enabled = this.chkAfter.Checked;

			if (this.initialized && this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		private void chkBefore_CheckedChanged(object sender, EventArgs e)
		{
			this.dtBefore.Enabled = this.chkBefore.Checked;

			if (this.initialized && this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		private void dtAfter_ValueChanged(object sender, EventArgs e)
		{
			if (this.initialized && this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}

		private void dtBefore_ValueChanged(object sender, EventArgs e)
		{
			if (this.initialized && this.ValueChanged != null)
			{
				this.ValueChanged(this, new EventArgs());
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.dtAfter = new System.Windows.Forms.DateTimePicker();
		    this.cbxDateTime = new System.Windows.Forms.ComboBox();
		    this.dtBefore = new System.Windows.Forms.DateTimePicker();
		    this.chkBefore = new System.Windows.Forms.CheckBox();
		    this.chkAfter = new System.Windows.Forms.CheckBox();
		    this.lblDateTime = new System.Windows.Forms.Label();
		    this.pnlCustom = new System.Windows.Forms.Panel();
		    this.numLastXHours = new ServerManager.Lib.Forms.CBTextBox();
		    this.pnlCustom.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // dtAfter
		    // 
		    this.dtAfter.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
		    this.dtAfter.Enabled = false;
		    this.dtAfter.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
		    this.dtAfter.Location = new System.Drawing.Point(64, 1);
		    this.dtAfter.Name = "dtAfter";
		    this.dtAfter.Size = new System.Drawing.Size(152, 20);
		    this.dtAfter.TabIndex = 1;
		    this.dtAfter.ValueChanged += new System.EventHandler(this.dtAfter_ValueChanged);
		    // 
		    // cbxDateTime
		    // 
		    this.cbxDateTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.cbxDateTime.Location = new System.Drawing.Point(64, 0);
		    this.cbxDateTime.Name = "cbxDateTime";
		    this.cbxDateTime.Size = new System.Drawing.Size(216, 21);
		    this.cbxDateTime.TabIndex = 1;
		    this.cbxDateTime.SelectedIndexChanged += new System.EventHandler(this.cbxDateTime_SelectedIndexChanged);
		    // 
		    // dtBefore
		    // 
		    this.dtBefore.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
		    this.dtBefore.Enabled = false;
		    this.dtBefore.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
		    this.dtBefore.Location = new System.Drawing.Point(64, 25);
		    this.dtBefore.Name = "dtBefore";
		    this.dtBefore.Size = new System.Drawing.Size(152, 20);
		    this.dtBefore.TabIndex = 3;
		    this.dtBefore.ValueChanged += new System.EventHandler(this.dtBefore_ValueChanged);
		    // 
		    // chkBefore
		    // 
		    this.chkBefore.AutoSize = true;
		    this.chkBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
		    this.chkBefore.Location = new System.Drawing.Point(0, 27);
		    this.chkBefore.Name = "chkBefore";
		    this.chkBefore.Size = new System.Drawing.Size(63, 18);
		    this.chkBefore.TabIndex = 2;
		    this.chkBefore.Text = "&Before";
		    this.chkBefore.CheckedChanged += new System.EventHandler(this.chkBefore_CheckedChanged);
		    // 
		    // chkAfter
		    // 
		    this.chkAfter.AutoSize = true;
		    this.chkAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
		    this.chkAfter.Location = new System.Drawing.Point(0, 3);
		    this.chkAfter.Name = "chkAfter";
		    this.chkAfter.Size = new System.Drawing.Size(54, 18);
		    this.chkAfter.TabIndex = 0;
		    this.chkAfter.Text = "&After";
		    this.chkAfter.CheckedChanged += new System.EventHandler(this.chkAfter_CheckedChanged);
		    // 
		    // lblDateTime
		    // 
		    this.lblDateTime.AutoSize = true;
		    this.lblDateTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
		    this.lblDateTime.Location = new System.Drawing.Point(0, 4);
		    this.lblDateTime.Name = "lblDateTime";
		    this.lblDateTime.Size = new System.Drawing.Size(61, 13);
		    this.lblDateTime.TabIndex = 0;
		    this.lblDateTime.Text = "&Date/Time:";
		    // 
		    // pnlCustom
		    // 
		    this.pnlCustom.Controls.Add(this.dtAfter);
		    this.pnlCustom.Controls.Add(this.dtBefore);
		    this.pnlCustom.Controls.Add(this.chkBefore);
		    this.pnlCustom.Controls.Add(this.chkAfter);
		    this.pnlCustom.Location = new System.Drawing.Point(64, 24);
		    this.pnlCustom.Name = "pnlCustom";
		    this.pnlCustom.Size = new System.Drawing.Size(216, 48);
		    this.pnlCustom.TabIndex = 3;
		    this.pnlCustom.Visible = false;
		    // 
		    // numLastXHours
		    // 
		    this.numLastXHours.Location = new System.Drawing.Point(64, 24);
		    this.numLastXHours.Name = "numLastXHours";
		    this.numLastXHours.Size = new System.Drawing.Size(40, 20);
		    this.numLastXHours.TabIndex = 2;
		    this.numLastXHours.TextChanged += new System.EventHandler(this.numLastXHours_TextChanged);
		    // 
		    // DateTimeRangeCtrl
		    // 
		    this.Controls.Add(this.cbxDateTime);
		    this.Controls.Add(this.lblDateTime);
		    this.Controls.Add(this.pnlCustom);
		    this.Controls.Add(this.numLastXHours);
		    this.MaximumSize = new System.Drawing.Size(280, 72);
		    this.MinimumSize = new System.Drawing.Size(280, 72);
		    this.Name = "DateTimeRangeCtrl";
		    this.Size = new System.Drawing.Size(280, 72);
		    this.pnlCustom.ResumeLayout(false);
		    this.pnlCustom.PerformLayout();
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	}
}
