/*
 * A WinForms user control edits a FixedScheduleCfg in place. The frequency combo decides which
 * input panel is visible, and each input's change handler writes its value into the shared cfg,
 * recomputes the next-run label and raises ValueChanged. The initialized flag gates every handler:
 * the Value setter and a frequency switch clear it while they fill controls from cfg, so those
 * programmatic updates are not written back or reported. Until Value is assigned, initialized
 * stays false and handlers only adjust panel visibility. The seven day checkboxes are turned into
 * day exclusions in cfg.DayTimeXCfg, and the same list is handed to dtx.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules {
	/// <summary>
	/// Builds a value of the FixedScheduleCfg class.
	/// </summary>
	public class FixedScheduleCtrl : CBCtrl {
		#region Private Instance Fields

		private System.Windows.Forms.CheckBox chkSat;
		private System.Windows.Forms.CheckBox chkFri;
		private System.Windows.Forms.CheckBox chkThu;
		private System.Windows.Forms.CheckBox chkWed;
		private System.Windows.Forms.CheckBox chkTue;
		private System.Windows.Forms.CheckBox chkMon;
		private System.Windows.Forms.CheckBox chkSun;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cbxType;
		private System.Windows.Forms.Panel pnlMonthly;
		private ServerManager.Lib.Forms.CBTimePicker dtMonthly;
		private System.Windows.Forms.ComboBox cbxDayOfMonth;
		private System.Windows.Forms.Label lblMonthly1;
		private System.Windows.Forms.Panel pnlDaily;
		private ServerManager.Lib.Forms.CBTimePicker dtDaily;
		private System.Windows.Forms.Panel pnlWeekly;
		private ServerManager.Lib.Forms.CBTimePicker dtWeekly;
		private System.Windows.Forms.Label lblWeeklyAt;
		private System.Windows.Forms.ComboBox cbxDayOfWeek;
		private System.Windows.Forms.Panel pnlHourly;
		private System.Windows.Forms.Label lblHourly2;
		private ServerManager.Lib.Forms.CBTextBox txtEveryXHours;
		private System.Windows.Forms.Label lblHourly3;
		private ServerManager.Lib.Forms.CBTextBox txtMinutesAfterTheHour;
		private System.Windows.Forms.Label lblNextTime;
		private System.Windows.Forms.Panel pnlMinutes;
		private System.Windows.Forms.ComboBox cbxMin;
		private System.Windows.Forms.Label lblMin2;
		private System.Windows.Forms.Panel pnlSeconds;
		private System.Windows.Forms.Label lblSeconds2;
		private ServerManager.Lib.Forms.CBTextBox txtSeconds;
		/// <summary>
		/// False while controls are being filled from cfg; every value handler returns early when
		/// it is false, so setting a control's Text or Value from code does not write back into cfg
		/// or fire ValueChanged.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// The schedule being edited; handlers mutate this object directly, so the Value getter
		/// returns the same instance the caller assigned, now carrying the edits.
		/// </summary>
		private FixedScheduleCfg cfg;

		#endregion

		/// <summary>
		/// Represents the method that will handle the ValueChanged event.
		/// </summary>
		public delegate void ValueChangedHandler();

		/// <summary>
		/// The ValueChanged event occurs when the schedule has been changed.
		/// </summary>
		public event ValueChangedHandler ValueChanged;
		/// <summary>
		/// Exclusion-rule editor, shown only for the Seconds, Minutes and Hourly frequencies; it is
		/// given cfg.DayTimeXCfg, the list the day checkboxes also rebuild.
		/// </summary>
		private DayTimeXCfgCtrl dtx;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlExclusionRules;
		private System.Windows.Forms.FlowLayoutPanel pnlDaysOfWeek;
		private System.Windows.Forms.Label lblExecuteEvery;

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public FixedScheduleCtrl() {
			InitializeComponent();

			//Populate FrequencyTypes
			foreach (FrequencyTypes type in Enum.GetValues(typeof(FrequencyTypes))) {
				cbxType.Items.Add(type);
			}
			// Selecting index 0 fires cbxType_SelectedIndexChanged; because initialized is still
			// false it only sets panel visibility and returns before touching the still-null cfg.
			cbxType.SelectedIndex = 0;

			//Populate TimeOfDay and TimeOfWeek dateTimePicker controls.
			DateTime now = DateTime.Now;
			// Midnight of today, used as the pickers' starting time until a cfg is assigned.
			DateTime midnight = new DateTime(now.Year, now.Month, now.Day);
			dtDaily.Value = midnight;
			dtWeekly.Value = midnight;
			dtMonthly.Value = midnight;

			//Populate DaysOfWeek and Day of Month list
			cbxDayOfMonth.Items.AddRange(DayOfMonth.Values);
			cbxDayOfMonth.SelectedIndex = 0;

			// Steps back to the Sunday of the current week, e.g. on a Wednesday (DayOfWeek 3) it
			// adds 0 - 3 = -3 days, so the labels come from real dates in the current culture.
			DateTime sunday = midnight.AddDays((int)DayOfWeek.Sunday - (int)midnight.DayOfWeek);
			chkSun.Text = sunday.ToString("ddd");
			// Days are added Sunday to Saturday, so each combo index equals the DayOfWeek value;
			// cbxDayOfWeek_SelectedIndexChanged casts SelectedIndex on that basis.
			cbxDayOfWeek.Items.Add(sunday.ToString("dddd"));

			DateTime monday = sunday.AddDays(1);
			chkMon.Text = monday.ToString("ddd");
			cbxDayOfWeek.Items.Add(monday.ToString("dddd"));

			DateTime tuesday = monday.AddDays(1);
			chkTue.Text = tuesday.ToString("ddd");
			cbxDayOfWeek.Items.Add(tuesday.ToString("dddd"));

			DateTime wednesday = tuesday.AddDays(1);
			chkWed.Text = wednesday.ToString("ddd");
			cbxDayOfWeek.Items.Add(wednesday.ToString("dddd"));

			DateTime sursday = wednesday.AddDays(1);
			chkThu.Text = sursday.ToString("ddd");
			cbxDayOfWeek.Items.Add(sursday.ToString("dddd"));

			DateTime friday = sursday.AddDays(1);
			chkFri.Text = friday.ToString("ddd");
			cbxDayOfWeek.Items.Add(friday.ToString("dddd"));

			DateTime saturday = friday.AddDays(1);
			chkSat.Text = saturday.ToString("ddd");
			cbxDayOfWeek.Items.Add(saturday.ToString("dddd"));
		}

		#endregion

		#region Public Instance Properties

		/// <summary>
		/// Gets or sets the current value of the schedule.
		/// </summary>
		[
System.ComponentModel.Browsable(false),
System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
]
		public FixedScheduleCfg Value {
			get {
				return cfg;
			}
			set {
				// A null assignment is ignored, leaving the previous schedule and controls
				// unchanged.
				if (value == null) {
					return;
				}
				cfg = value;
				// Cleared before selecting the frequency and populating controls, so the change
				// events those steps raise are not written back into cfg.
				this.initialized = false;
				this.UpdateNextTime();
				cbxType.SelectedItem = cfg.FrequencyType;
				// Called directly because assigning the item already selected raises no
				// SelectedIndexChanged, and the panels must still match the new frequency.
				cbxType_SelectedIndexChanged(null, null);

				this.PopulateControls();
				this.initialized = true;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the Seconds option.
		/// </summary>
		[
DefaultValue(true)
]
		public bool ShowSeconds {
			get {
				return cbxType.Items.Contains(FrequencyTypes.Seconds);
			}
			set {
				if (value == false) {
					cbxType.Items.Remove(FrequencyTypes.Seconds);
				} else {
					if (!cbxType.Items.Contains(FrequencyTypes.Seconds)) {
						// Seconds is put back at the top of the list, while the other Show
						// properties append their option at the end, so re-showing options can
						// change their order.
						cbxType.Items.Insert(0, FrequencyTypes.Seconds);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the Daily option.
		/// </summary>
		[
DefaultValue(true)
]
		public bool ShowDaily {
			get {
				return cbxType.Items.Contains(FrequencyTypes.Daily);
			}
			set {
				if (value == false) {
					cbxType.Items.Remove(FrequencyTypes.Daily);
				} else {
					if (!cbxType.Items.Contains(FrequencyTypes.Daily)) {
						cbxType.Items.Add(FrequencyTypes.Daily);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the Hourly option.
		/// </summary>
		[
DefaultValue(true)
]
		public bool ShowHourly {
			get {
				return cbxType.Items.Contains(FrequencyTypes.Hourly);
			}
			set {
				if (value == false) {
					cbxType.Items.Remove(FrequencyTypes.Hourly);
				} else {
					if (!cbxType.Items.Contains(FrequencyTypes.Hourly)) {
						cbxType.Items.Add(FrequencyTypes.Hourly);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the Minutes option.
		/// </summary>
		[
DefaultValue(true)
]
		public bool ShowMinutes {
			get {
				return cbxType.Items.Contains(FrequencyTypes.Minutes);
			}
			set {
				if (value == false) {
					cbxType.Items.Remove(FrequencyTypes.Minutes);
				} else {
					if (!cbxType.Items.Contains(FrequencyTypes.Minutes)) {
						cbxType.Items.Add(FrequencyTypes.Minutes);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the Weekly option.
		/// </summary>
		[
DefaultValue(true)
]
		public bool ShowWeekly {
			get {
				return cbxType.Items.Contains(FrequencyTypes.Weekly);
			}
			set {
				if (value == false) {
					cbxType.Items.Remove(FrequencyTypes.Weekly);
				} else {
					if (!cbxType.Items.Contains(FrequencyTypes.Weekly)) {
						cbxType.Items.Add(FrequencyTypes.Weekly);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the Monthly option.
		/// </summary>
		[
DefaultValue(true)
]
		public bool ShowMonthly {
			get {
				return cbxType.Items.Contains(FrequencyTypes.Monthly);
			}
			set {
				if (value == false) {
					cbxType.Items.Remove(FrequencyTypes.Monthly);
				} else {
					if (!cbxType.Items.Contains(FrequencyTypes.Monthly)) {
						cbxType.Items.Add(FrequencyTypes.Monthly);
					}
				}
			}
		}

		#endregion

		#region Control Event Handlers

		/// <summary>
		/// Each case shows exactly one frequency panel; dtx is visible only for Seconds, Minutes
		/// and Hourly, and the day checkboxes only for Daily.
		/// </summary>
		private void cbxType_SelectedIndexChanged(object sender, System.EventArgs e) {
			//Hide/show controls based on the option the user selected
			switch((FrequencyTypes)cbxType.SelectedItem){
				case FrequencyTypes.Seconds:
					this.pnlMinutes.Visible = false;
					this.pnlHourly.Visible = false;
					this.pnlDaily.Visible = false;
					this.pnlDaysOfWeek.Visible = false;
					this.pnlWeekly.Visible = false;
					this.pnlMonthly.Visible = false;
					this.pnlSeconds.Visible = true;
					dtx.Visible = true;
				break;
				case FrequencyTypes.Minutes:
					this.pnlSeconds.Visible = false;
					this.pnlHourly.Visible = false;
					this.pnlDaily.Visible = false;
					this.pnlDaysOfWeek.Visible = false;
					this.pnlWeekly.Visible = false;
					this.pnlMonthly.Visible = false;
					this.pnlMinutes.Visible = true;
					dtx.Visible = true;
					break;
				case FrequencyTypes.Hourly:
					this.pnlSeconds.Visible = false;
					this.pnlMinutes.Visible = false;
					this.pnlDaily.Visible = false;
					this.pnlDaysOfWeek.Visible = false;
					this.pnlWeekly.Visible = false;
					this.pnlMonthly.Visible = false;
					this.pnlHourly.Visible = true;
					dtx.Visible = true;
					break;
				case FrequencyTypes.Daily:
					this.pnlSeconds.Visible = false;
					this.pnlMinutes.Visible = false;
					this.pnlHourly.Visible = false;
					this.pnlWeekly.Visible = false;
					this.pnlMonthly.Visible = false;
					dtx.Visible = false;
					this.pnlDaily.Visible = true;
					this.pnlDaysOfWeek.Visible = true;
					break;
				case FrequencyTypes.Weekly:
					this.pnlSeconds.Visible = false;
					this.pnlHourly.Visible = false;
					this.pnlDaily.Visible = false;
					this.pnlDaysOfWeek.Visible = false;
					this.pnlMinutes.Visible = false;
					this.pnlMonthly.Visible = false;
					dtx.Visible = false;
					this.pnlWeekly.Visible = true;
					break;
				case FrequencyTypes.Monthly:
					this.pnlSeconds.Visible = false;
					this.pnlMinutes.Visible = false;
					this.pnlHourly.Visible = false;
					this.pnlDaily.Visible = false;
					this.pnlDaysOfWeek.Visible = false;
					this.pnlWeekly.Visible = false;
					dtx.Visible = false;
					this.pnlMonthly.Visible = true;
					break;
			}

			//Don't do anything if we're still initializing.
			if (!this.initialized) {
				return;
			}

			try{
				//Store the new schedule type.
				this.cfg.FrequencyType = (FrequencyTypes)this.cbxType.SelectedItem;

				//Reset the schedule component.
				this.initialized = false;
				// Re-filled with initialized false so that repopulating inputs for the new type
				// does not trigger their handlers.
				this.PopulateControls();
				this.initialized = true;

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void txtSeconds_TextChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Get value.  Exits sub if not in range.
				int i;
				// When the check fails, cfg keeps its previous value and no event is raised, so
				// the box can show text that differs from the stored schedule; values in 1 to 30
				// always fit the byte cast.
				if(CBControl.Int32Parse(this.txtSeconds.Text, 1, 30, out i)){
					//Store Value
					this.cfg.EveryXSeconds = (byte)i;

					//Raise the value changed event
					this.UpdateNextTime();
					if (this.ValueChanged != null) {
						this.ValueChanged();
					}
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void cbxMin_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Get value.  Exits sub if not in range.
				int i;
				// The combo's fixed items, 1, 5, 10, 15, 20 and 30, all lie inside the accepted 1
				// to 30 range.
				if(CBControl.Int32Parse(this.cbxMin.Text, 1, 30, out i)){
					//Store Value
					this.cfg.EveryXMinutes = (byte)i;

					//Raise the value changed event
					this.UpdateNextTime();
					if (this.ValueChanged != null) {
						this.ValueChanged();
					}
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void txtEveryXHours_TextChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}
			try{
				//Get value.  Exits sub if not in range.
				int i;
				// The 1 to 168 range stays below the byte limit of 255, so the cast below cannot
				// wrap.
				if(CBControl.Int32Parse(this.txtEveryXHours.Text, 1, 168, out i)){
					//Store Value
					this.cfg.EveryXHours = (byte)i;

					//Raise the value changed event
					this.UpdateNextTime();
					if (this.ValueChanged != null) {
						this.ValueChanged();
					}
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void txtMinutesAfterTheHour_TextChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}
			try{
				//Get value.  Exits sub if not in range.
				int i;
				// Minutes after the hour accept 0 to 59; unlike the interval fields, zero is
				// allowed here.
				if(CBControl.Int32Parse(this.txtMinutesAfterTheHour.Text, 0, 59, out i)){
					//Store Value
					this.cfg.MinutesAfterTheHour = (byte)i;

					//Raise the value changed event
					this.UpdateNextTime();
					if (this.ValueChanged != null) {
						this.ValueChanged();
					}
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		/// <summary>
		/// The daily, weekly and monthly pickers all write the same cfg.TimeOfDay, so the last one
		/// edited wins, and PopulateControls sets all three from it.
		/// </summary>
		private void dtDaily_ValueChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Store Value
				this.cfg.TimeOfDay = new TimeOfDay(this.dtDaily.Value);

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void cbxDayOfWeek_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Store Value
				this.cfg.DayOfWeek = (DayOfWeek)this.cbxDayOfWeek.SelectedIndex;

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void dtWeekly_ValueChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Store Value
				this.cfg.TimeOfDay = new TimeOfDay(this.dtWeekly.Value);

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void cbxDayOfMonth_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Store Value
				this.cfg.DayOfMonth = (byte)DayOfMonth.StringToInt(this.cbxDayOfMonth.Text);

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		private void dtMonthly_ValueChanged(object sender, System.EventArgs e) {
			if (!this.initialized) {
				return;
			}

			try{
				//Store Value
				this.cfg.TimeOfDay = new TimeOfDay(this.dtMonthly.Value);

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}
		}

		/// <summary>
		/// Rebuilds the exclusion list from scratch: it calls Clear and then adds one day exclusion
		/// for each unchecked box, e.g. Sun and Sat unchecked give two exclusions.
		/// </summary>
		private void DayOfWeek_CheckedChanged(object sender, System.EventArgs e) {
			//Don't do anything if we're still initializing.
			if (!this.initialized) {
				return;
			}

			try{
				//Store Value
				this.cfg.DayTimeXCfg.Clear();

				if (!chkSun.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Sunday);
				}
				if (!chkMon.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Monday);
				}
				if (!chkTue.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Tuesday);
				}
				if (!chkWed.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Wednesday);
				}
				if (!chkThu.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Thursday);
				}
				if (!chkFri.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Friday);
				}
				if (!chkSat.Checked) {
					this.cfg.DayTimeXCfg.AddDayExclusion(DayOfWeek.Saturday);
				}

				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
				// After a failure, the sender is forced back to checked; if that changes its
				// state, this handler runs again with the box checked.
				CheckBox chk = sender as CheckBox;
				if(chk != null){
					chk.Checked = true;
				}
			}
		}

		#endregion

		#region Private Instance Methods

		/// <summary>
		/// Copies every field of cfg into its control; callers clear initialized first, since each
		/// assignment here can fire a change handler.
		/// </summary>
		private void PopulateControls() {
			DateTime now = DateTime.Now;

			//Seconds
			this.txtSeconds.Text = this.cfg.EveryXSeconds.ToString();

			//Minutes
			if (cbxMin.Items.Contains(this.cfg.EveryXMinutes.ToString())) {
				this.cbxMin.Text = this.cfg.EveryXMinutes.ToString();
			}
			else {
				// A stored minute count not offered by the combo, e.g. 7, is displayed as 5, while
				// cfg keeps 7 because the handler is gated during population.
				this.cbxMin.Text = 5.ToString();
			}

			//Hourly
			txtEveryXHours.Text = this.cfg.EveryXHours.ToString();
			txtMinutesAfterTheHour.Text = this.cfg.MinutesAfterTheHour.ToString();
			// Runs from PopulateControls for every frequency, not only Hourly, so the day
			// checkboxes always reflect the exclusion list.
			SetDaysOfWeek();

			//Daily
			dtDaily.Value = new DateTime(now.Year, now.Month, now.Day, cfg.TimeOfDay.Hour, cfg.TimeOfDay.Minute, 0);

			//Weekly
			cbxDayOfWeek.Text = FixedScheduleCfg.GetDayOfWeek(this.cfg.DayOfWeek);
			dtWeekly.Value = new DateTime(now.Year, now.Month, now.Day, cfg.TimeOfDay.Hour, cfg.TimeOfDay.Minute, 0);

			//Monthly
			this.cbxDayOfMonth.Text = DayOfMonth.IntToString(this.cfg.DayOfMonth);
			dtMonthly.Value = new DateTime(now.Year, now.Month, now.Day, cfg.TimeOfDay.Hour, cfg.TimeOfDay.Minute, 0);

			// Hands dtx the same exclusion list the day checkboxes rebuild.
			dtx.SetValue(this.cfg.DayTimeXCfg);
		}

		private void SetDaysOfWeek() {
			// Indexed by DayOfWeek value 0 to 6 and starting all true; an exclusion whose BeginDay
			// is Saturday sets index 6 false, which unchecks chkSat.
			bool[] daysOfWeek = new bool[] { true, true, true, true, true, true, true };
			foreach (DayTimeXItemCfg dayTimeXItemCfg in this.cfg.DayTimeXCfg.Items) {
				// Items that are not day exclusions leave the checkboxes unaffected.
				if (dayTimeXItemCfg.IsDayExclusion) {
					daysOfWeek[(int)dayTimeXItemCfg.BeginDay] = false;
				}
			}

			this.chkSun.Checked = daysOfWeek[(int)DayOfWeek.Sunday];
			this.chkMon.Checked = daysOfWeek[(int)DayOfWeek.Monday];
			this.chkTue.Checked = daysOfWeek[(int)DayOfWeek.Tuesday];
			this.chkWed.Checked = daysOfWeek[(int)DayOfWeek.Wednesday];
			this.chkThu.Checked = daysOfWeek[(int)DayOfWeek.Thursday];
			this.chkFri.Checked = daysOfWeek[(int)DayOfWeek.Friday];
			this.chkSat.Checked = daysOfWeek[(int)DayOfWeek.Saturday];
		}

		/// <summary>
		/// Recomputes the next execution time from the current clock after every accepted change.
		/// </summary>
		private void UpdateNextTime() {
			try {
				DateTime next = cfg.CalculateNextTime(DateTime.Now, default(DateTime), true, false, true);
				lblNextTime.Text = string.Format("Next Execution At:  {0}", next);
			} catch (Exception err) {
				// A calculation error is shown in the label instead of propagating, so the
				// handlers' own catch blocks and message boxes are not reached for it.
				lblNextTime.Text = err.Message;
			}
		}

		#endregion

		#region Windows Generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Designer layout: all six frequency panels share the location (88, 56) and start hidden,
		/// so only the one the frequency handler makes visible appears, with the exclusion area
		/// placed beneath them.
		/// </summary>
		private void InitializeComponent() {
            this.chkSat = new System.Windows.Forms.CheckBox();
            this.chkFri = new System.Windows.Forms.CheckBox();
            this.chkThu = new System.Windows.Forms.CheckBox();
            this.chkWed = new System.Windows.Forms.CheckBox();
            this.chkTue = new System.Windows.Forms.CheckBox();
            this.chkMon = new System.Windows.Forms.CheckBox();
            this.chkSun = new System.Windows.Forms.CheckBox();
            this.lblType = new System.Windows.Forms.Label();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.pnlMonthly = new System.Windows.Forms.Panel();
            this.dtMonthly = new ServerManager.Lib.Forms.CBTimePicker();
            this.cbxDayOfMonth = new System.Windows.Forms.ComboBox();
            this.lblMonthly1 = new System.Windows.Forms.Label();
            this.pnlDaily = new System.Windows.Forms.Panel();
            this.dtDaily = new ServerManager.Lib.Forms.CBTimePicker();
            this.pnlWeekly = new System.Windows.Forms.Panel();
            this.dtWeekly = new ServerManager.Lib.Forms.CBTimePicker();
            this.lblWeeklyAt = new System.Windows.Forms.Label();
            this.cbxDayOfWeek = new System.Windows.Forms.ComboBox();
            this.pnlHourly = new System.Windows.Forms.Panel();
            this.lblHourly2 = new System.Windows.Forms.Label();
            this.txtEveryXHours = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHourly3 = new System.Windows.Forms.Label();
            this.txtMinutesAfterTheHour = new ServerManager.Lib.Forms.CBTextBox();
            this.lblNextTime = new System.Windows.Forms.Label();
            this.pnlMinutes = new System.Windows.Forms.Panel();
            this.cbxMin = new System.Windows.Forms.ComboBox();
            this.lblMin2 = new System.Windows.Forms.Label();
            this.pnlSeconds = new System.Windows.Forms.Panel();
            this.lblSeconds2 = new System.Windows.Forms.Label();
            this.txtSeconds = new ServerManager.Lib.Forms.CBTextBox();
            this.pnlExclusionRules = new System.Windows.Forms.Panel();
            this.dtx = new DayTimeXCfgCtrl();
            this.pnlDaysOfWeek = new System.Windows.Forms.FlowLayoutPanel();
            this.lblExecuteEvery = new System.Windows.Forms.Label();
            this.pnlMonthly.SuspendLayout();
            this.pnlDaily.SuspendLayout();
            this.pnlWeekly.SuspendLayout();
            this.pnlHourly.SuspendLayout();
            this.pnlMinutes.SuspendLayout();
            this.pnlSeconds.SuspendLayout();
            this.pnlExclusionRules.SuspendLayout();
            this.pnlDaysOfWeek.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSat
            // 
            this.chkSat.AutoSize = true;
            this.chkSat.Location = new System.Drawing.Point(307, 3);
            this.chkSat.Name = "chkSat";
            this.chkSat.Size = new System.Drawing.Size(42, 17);
            this.chkSat.TabIndex = 6;
            this.chkSat.Text = "Sat";
            this.chkSat.UseVisualStyleBackColor = true;
            this.chkSat.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // chkFri
            // 
            this.chkFri.AutoSize = true;
            this.chkFri.Location = new System.Drawing.Point(264, 3);
            this.chkFri.Name = "chkFri";
            this.chkFri.Size = new System.Drawing.Size(37, 17);
            this.chkFri.TabIndex = 5;
            this.chkFri.Text = "Fri";
            this.chkFri.UseVisualStyleBackColor = true;
            this.chkFri.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // chkThu
            // 
            this.chkThu.AutoSize = true;
            this.chkThu.Location = new System.Drawing.Point(213, 3);
            this.chkThu.Name = "chkThu";
            this.chkThu.Size = new System.Drawing.Size(45, 17);
            this.chkThu.TabIndex = 4;
            this.chkThu.Text = "Thu";
            this.chkThu.UseVisualStyleBackColor = true;
            this.chkThu.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // chkWed
            // 
            this.chkWed.AutoSize = true;
            this.chkWed.Location = new System.Drawing.Point(158, 3);
            this.chkWed.Name = "chkWed";
            this.chkWed.Size = new System.Drawing.Size(49, 17);
            this.chkWed.TabIndex = 3;
            this.chkWed.Text = "Wed";
            this.chkWed.UseVisualStyleBackColor = true;
            this.chkWed.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // chkTue
            // 
            this.chkTue.AutoSize = true;
            this.chkTue.Location = new System.Drawing.Point(107, 3);
            this.chkTue.Name = "chkTue";
            this.chkTue.Size = new System.Drawing.Size(45, 17);
            this.chkTue.TabIndex = 2;
            this.chkTue.Text = "Tue";
            this.chkTue.UseVisualStyleBackColor = true;
            this.chkTue.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // chkMon
            // 
            this.chkMon.AutoSize = true;
            this.chkMon.Location = new System.Drawing.Point(54, 3);
            this.chkMon.Name = "chkMon";
            this.chkMon.Size = new System.Drawing.Size(47, 17);
            this.chkMon.TabIndex = 1;
            this.chkMon.Text = "Mon";
            this.chkMon.UseVisualStyleBackColor = true;
            this.chkMon.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // chkSun
            // 
            this.chkSun.AutoSize = true;
            this.chkSun.Location = new System.Drawing.Point(3, 3);
            this.chkSun.Name = "chkSun";
            this.chkSun.Size = new System.Drawing.Size(45, 17);
            this.chkSun.TabIndex = 0;
            this.chkSun.Text = "Sun";
            this.chkSun.UseVisualStyleBackColor = true;
            this.chkSun.CheckedChanged += new System.EventHandler(this.DayOfWeek_CheckedChanged);
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(18, 33);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(60, 13);
            this.lblType.TabIndex = 1;
            this.lblType.Text = "&Frequency:";
            // 
            // cbxType
            // 
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new System.Drawing.Point(88, 29);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(120, 21);
            this.cbxType.TabIndex = 2;
            this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
            // 
            // pnlMonthly
            // 
            this.pnlMonthly.Controls.Add(this.dtMonthly);
            this.pnlMonthly.Controls.Add(this.cbxDayOfMonth);
            this.pnlMonthly.Controls.Add(this.lblMonthly1);
            this.pnlMonthly.Location = new System.Drawing.Point(88, 56);
            this.pnlMonthly.Name = "pnlMonthly";
            this.pnlMonthly.Size = new System.Drawing.Size(408, 24);
            this.pnlMonthly.TabIndex = 10;
            this.pnlMonthly.Visible = false;
            // 
            // dtMonthly
            // 
            this.dtMonthly.CustomFormat = "h:mm tt";
            this.dtMonthly.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtMonthly.Location = new System.Drawing.Point(160, 0);
            this.dtMonthly.Name = "dtMonthly";
            this.dtMonthly.ShowUpDown = true;
            this.dtMonthly.Size = new System.Drawing.Size(72, 20);
            this.dtMonthly.TabIndex = 3;
            this.dtMonthly.Value = new System.DateTime(2012, 1, 1, 8, 0, 0, 0);
            this.dtMonthly.ValueChanged += new System.EventHandler(this.dtMonthly_ValueChanged);
            // 
            // cbxDayOfMonth
            // 
            this.cbxDayOfMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDayOfMonth.Location = new System.Drawing.Point(0, 0);
            this.cbxDayOfMonth.Name = "cbxDayOfMonth";
            this.cbxDayOfMonth.Size = new System.Drawing.Size(64, 21);
            this.cbxDayOfMonth.TabIndex = 1;
            this.cbxDayOfMonth.SelectedIndexChanged += new System.EventHandler(this.cbxDayOfMonth_SelectedIndexChanged);
            // 
            // lblMonthly1
            // 
            this.lblMonthly1.AutoSize = true;
            this.lblMonthly1.Location = new System.Drawing.Point(72, 3);
            this.lblMonthly1.Name = "lblMonthly1";
            this.lblMonthly1.Size = new System.Drawing.Size(83, 13);
            this.lblMonthly1.TabIndex = 2;
            this.lblMonthly1.Text = "day of month at:";
            // 
            // pnlDaily
            // 
            this.pnlDaily.Controls.Add(this.dtDaily);
            this.pnlDaily.Location = new System.Drawing.Point(88, 56);
            this.pnlDaily.Name = "pnlDaily";
            this.pnlDaily.Size = new System.Drawing.Size(408, 24);
            this.pnlDaily.TabIndex = 8;
            this.pnlDaily.Visible = false;
            // 
            // dtDaily
            // 
            this.dtDaily.CustomFormat = "h:mm tt";
            this.dtDaily.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtDaily.Location = new System.Drawing.Point(0, 0);
            this.dtDaily.Name = "dtDaily";
            this.dtDaily.ShowUpDown = true;
            this.dtDaily.Size = new System.Drawing.Size(72, 20);
            this.dtDaily.TabIndex = 1;
            this.dtDaily.Value = new System.DateTime(2012, 1, 1, 8, 0, 0, 0);
            this.dtDaily.ValueChanged += new System.EventHandler(this.dtDaily_ValueChanged);
            // 
            // pnlWeekly
            // 
            this.pnlWeekly.Controls.Add(this.dtWeekly);
            this.pnlWeekly.Controls.Add(this.lblWeeklyAt);
            this.pnlWeekly.Controls.Add(this.cbxDayOfWeek);
            this.pnlWeekly.Location = new System.Drawing.Point(88, 56);
            this.pnlWeekly.Name = "pnlWeekly";
            this.pnlWeekly.Size = new System.Drawing.Size(408, 24);
            this.pnlWeekly.TabIndex = 9;
            this.pnlWeekly.Visible = false;
            // 
            // dtWeekly
            // 
            this.dtWeekly.CustomFormat = "h:mm tt";
            this.dtWeekly.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtWeekly.Location = new System.Drawing.Point(136, 0);
            this.dtWeekly.Name = "dtWeekly";
            this.dtWeekly.ShowUpDown = true;
            this.dtWeekly.Size = new System.Drawing.Size(72, 20);
            this.dtWeekly.TabIndex = 2;
            this.dtWeekly.Value = new System.DateTime(2012, 1, 1, 8, 0, 0, 0);
            this.dtWeekly.ValueChanged += new System.EventHandler(this.dtWeekly_ValueChanged);
            // 
            // lblWeeklyAt
            // 
            this.lblWeeklyAt.AutoSize = true;
            this.lblWeeklyAt.Location = new System.Drawing.Point(112, 3);
            this.lblWeeklyAt.Name = "lblWeeklyAt";
            this.lblWeeklyAt.Size = new System.Drawing.Size(19, 13);
            this.lblWeeklyAt.TabIndex = 1;
            this.lblWeeklyAt.Text = "at:";
            // 
            // cbxDayOfWeek
            // 
            this.cbxDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDayOfWeek.Location = new System.Drawing.Point(0, 0);
            this.cbxDayOfWeek.Name = "cbxDayOfWeek";
            this.cbxDayOfWeek.Size = new System.Drawing.Size(104, 21);
            this.cbxDayOfWeek.TabIndex = 0;
            this.cbxDayOfWeek.SelectedIndexChanged += new System.EventHandler(this.cbxDayOfWeek_SelectedIndexChanged);
            // 
            // pnlHourly
            // 
            this.pnlHourly.Controls.Add(this.lblHourly2);
            this.pnlHourly.Controls.Add(this.txtEveryXHours);
            this.pnlHourly.Controls.Add(this.lblHourly3);
            this.pnlHourly.Controls.Add(this.txtMinutesAfterTheHour);
            this.pnlHourly.Location = new System.Drawing.Point(88, 56);
            this.pnlHourly.Name = "pnlHourly";
            this.pnlHourly.Size = new System.Drawing.Size(408, 24);
            this.pnlHourly.TabIndex = 6;
            this.pnlHourly.Visible = false;
            // 
            // lblHourly2
            // 
            this.lblHourly2.AutoSize = true;
            this.lblHourly2.Location = new System.Drawing.Point(48, 3);
            this.lblHourly2.Name = "lblHourly2";
            this.lblHourly2.Size = new System.Drawing.Size(39, 13);
            this.lblHourly2.TabIndex = 2;
            this.lblHourly2.Text = "hour(s)";
            // 
            // txtEveryXHours
            // 
            this.txtEveryXHours.Location = new System.Drawing.Point(0, 0);
            this.txtEveryXHours.Name = "txtEveryXHours";
            this.txtEveryXHours.Size = new System.Drawing.Size(40, 20);
            this.txtEveryXHours.TabIndex = 1;
            this.txtEveryXHours.TextChanged += new System.EventHandler(this.txtEveryXHours_TextChanged);
            // 
            // lblHourly3
            // 
            this.lblHourly3.AutoSize = true;
            this.lblHourly3.Location = new System.Drawing.Point(136, 3);
            this.lblHourly3.Name = "lblHourly3";
            this.lblHourly3.Size = new System.Drawing.Size(109, 13);
            this.lblHourly3.TabIndex = 4;
            this.lblHourly3.Text = "minutes after the hour";
            // 
            // txtMinutesAfterTheHour
            // 
            this.txtMinutesAfterTheHour.Location = new System.Drawing.Point(88, 0);
            this.txtMinutesAfterTheHour.Name = "txtMinutesAfterTheHour";
            this.txtMinutesAfterTheHour.Size = new System.Drawing.Size(40, 20);
            this.txtMinutesAfterTheHour.TabIndex = 3;
            this.txtMinutesAfterTheHour.TextChanged += new System.EventHandler(this.txtMinutesAfterTheHour_TextChanged);
            // 
            // lblNextTime
            // 
            this.lblNextTime.AutoSize = true;
            this.lblNextTime.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblNextTime.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblNextTime.Location = new System.Drawing.Point(88, 0);
            this.lblNextTime.Name = "lblNextTime";
            this.lblNextTime.Padding = new System.Windows.Forms.Padding(3);
            this.lblNextTime.Size = new System.Drawing.Size(88, 19);
            this.lblNextTime.TabIndex = 0;
            this.lblNextTime.Text = "Next Execution:";
            this.lblNextTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlMinutes
            // 
            this.pnlMinutes.Controls.Add(this.cbxMin);
            this.pnlMinutes.Controls.Add(this.lblMin2);
            this.pnlMinutes.Location = new System.Drawing.Point(88, 56);
            this.pnlMinutes.Name = "pnlMinutes";
            this.pnlMinutes.Size = new System.Drawing.Size(408, 24);
            this.pnlMinutes.TabIndex = 5;
            this.pnlMinutes.Visible = false;
            // 
            // cbxMin
            // 
            this.cbxMin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMin.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "15",
            "20",
            "30"});
            this.cbxMin.Location = new System.Drawing.Point(0, 0);
            this.cbxMin.Name = "cbxMin";
            this.cbxMin.Size = new System.Drawing.Size(48, 21);
            this.cbxMin.TabIndex = 1;
            this.cbxMin.SelectedIndexChanged += new System.EventHandler(this.cbxMin_SelectedIndexChanged);
            // 
            // lblMin2
            // 
            this.lblMin2.AutoSize = true;
            this.lblMin2.Location = new System.Drawing.Point(56, 3);
            this.lblMin2.Name = "lblMin2";
            this.lblMin2.Size = new System.Drawing.Size(43, 13);
            this.lblMin2.TabIndex = 2;
            this.lblMin2.Text = "minutes";
            // 
            // pnlSeconds
            // 
            this.pnlSeconds.Controls.Add(this.lblSeconds2);
            this.pnlSeconds.Controls.Add(this.txtSeconds);
            this.pnlSeconds.Location = new System.Drawing.Point(88, 56);
            this.pnlSeconds.Name = "pnlSeconds";
            this.pnlSeconds.Size = new System.Drawing.Size(408, 24);
            this.pnlSeconds.TabIndex = 4;
            this.pnlSeconds.Visible = false;
            // 
            // lblSeconds2
            // 
            this.lblSeconds2.AutoSize = true;
            this.lblSeconds2.Location = new System.Drawing.Point(64, 3);
            this.lblSeconds2.Name = "lblSeconds2";
            this.lblSeconds2.Size = new System.Drawing.Size(53, 13);
            this.lblSeconds2.TabIndex = 2;
            this.lblSeconds2.Text = "second(s)";
            // 
            // txtSeconds
            // 
            this.txtSeconds.Location = new System.Drawing.Point(0, 0);
            this.txtSeconds.Name = "txtSeconds";
            this.txtSeconds.Size = new System.Drawing.Size(56, 20);
            this.txtSeconds.TabIndex = 1;
            this.txtSeconds.TextChanged += new System.EventHandler(this.txtSeconds_TextChanged);
            // 
            // pnlExclusionRules
            // 
            this.pnlExclusionRules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExclusionRules.Controls.Add(this.dtx);
            this.pnlExclusionRules.Controls.Add(this.pnlDaysOfWeek);
            this.pnlExclusionRules.Location = new System.Drawing.Point(88, 80);
            this.pnlExclusionRules.Name = "pnlExclusionRules";
            this.pnlExclusionRules.Size = new System.Drawing.Size(408, 160);
            this.pnlExclusionRules.TabIndex = 20;
            // 
            // dtx
            // 
            this.dtx.AutoSize = true;
            this.dtx.BackColor = System.Drawing.Color.Transparent;
            this.dtx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtx.Location = new System.Drawing.Point(0, 23);
            this.dtx.MaximumSize = new System.Drawing.Size(400, 300);
            this.dtx.MinimumSize = new System.Drawing.Size(0, 96);
            this.dtx.Name = "dtx";
            this.dtx.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.dtx.Size = new System.Drawing.Size(400, 137);
            this.dtx.TabIndex = 1;
            this.dtx.Visible = false;
            this.dtx.ValueChanged += new System.EventHandler(this.dtx_ValueChanged);
            // 
            // pnlDaysOfWeek
            // 
            this.pnlDaysOfWeek.AutoSize = true;
            this.pnlDaysOfWeek.Controls.Add(this.chkSun);
            this.pnlDaysOfWeek.Controls.Add(this.chkMon);
            this.pnlDaysOfWeek.Controls.Add(this.chkTue);
            this.pnlDaysOfWeek.Controls.Add(this.chkWed);
            this.pnlDaysOfWeek.Controls.Add(this.chkThu);
            this.pnlDaysOfWeek.Controls.Add(this.chkFri);
            this.pnlDaysOfWeek.Controls.Add(this.chkSat);
            this.pnlDaysOfWeek.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDaysOfWeek.Location = new System.Drawing.Point(0, 0);
            this.pnlDaysOfWeek.Name = "pnlDaysOfWeek";
            this.pnlDaysOfWeek.Size = new System.Drawing.Size(408, 23);
            this.pnlDaysOfWeek.TabIndex = 0;
            this.pnlDaysOfWeek.Visible = false;
            // 
            // lblExecuteEvery
            // 
            this.lblExecuteEvery.AutoSize = true;
            this.lblExecuteEvery.Location = new System.Drawing.Point(0, 59);
            this.lblExecuteEvery.Name = "lblExecuteEvery";
            this.lblExecuteEvery.Size = new System.Drawing.Size(78, 13);
            this.lblExecuteEvery.TabIndex = 3;
            this.lblExecuteEvery.Text = "&Execute every:";
            // 
            // FixedScheduleCtrl
            // 
            this.Controls.Add(this.pnlWeekly);
            this.Controls.Add(this.lblExecuteEvery);
            this.Controls.Add(this.pnlExclusionRules);
            this.Controls.Add(this.lblNextTime);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.cbxType);
            this.Controls.Add(this.pnlHourly);
            this.Controls.Add(this.pnlMinutes);
            this.Controls.Add(this.pnlSeconds);
            this.Controls.Add(this.pnlMonthly);
            this.Controls.Add(this.pnlDaily);
            this.Name = "FixedScheduleCtrl";
            this.Size = new System.Drawing.Size(496, 240);
            this.EnabledChanged += new System.EventHandler(this.FixedScheduleCtrl_EnabledChanged);
            this.pnlMonthly.ResumeLayout(false);
            this.pnlMonthly.PerformLayout();
            this.pnlDaily.ResumeLayout(false);
            this.pnlWeekly.ResumeLayout(false);
            this.pnlWeekly.PerformLayout();
            this.pnlHourly.ResumeLayout(false);
            this.pnlHourly.PerformLayout();
            this.pnlMinutes.ResumeLayout(false);
            this.pnlMinutes.PerformLayout();
            this.pnlSeconds.ResumeLayout(false);
            this.pnlSeconds.PerformLayout();
            this.pnlExclusionRules.ResumeLayout(false);
            this.pnlExclusionRules.PerformLayout();
            this.pnlDaysOfWeek.ResumeLayout(false);
            this.pnlDaysOfWeek.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Switches the next-run label between active and inactive caption colours so that it looks
        /// disabled along with the control.
        /// </summary>
        private void FixedScheduleCtrl_EnabledChanged(object sender, EventArgs e) {
            lblNextTime.BackColor = this.Enabled ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
            lblNextTime.ForeColor = this.Enabled ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
        }

        /// <summary>
        /// Writes nothing into cfg itself; it only recomputes the next run time and raises
        /// ValueChanged when the exclusion editor reports a change.
        /// </summary>
        private void dtx_ValueChanged(object sender, EventArgs e) {
            //Don't do anything if we're still initializing.
            if (!this.initialized) {
                return;
            }

            try{
				//Raise the value changed event
				this.UpdateNextTime();
				if (this.ValueChanged != null) {
					this.ValueChanged();
				}
			}catch(Exception err){
				CBMessageBox.Show(err);
			}    
        }
    }
}	
