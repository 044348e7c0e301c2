/*
 * Provides a Windows Forms control that edits one or more DateCriteriaCfg objects at once. A combo
 * box picks the range kind: LAST_X_HOURS shows an hours text box, CUSTOM shows a panel of
 * After/Before check boxes, date pickers and text boxes, and any other kind shows nothing extra.
 * Values or Value loads the objects and fills the controls while the initialized flag is false, so
 * the change handlers do not write back. After loading, each handler writes the change to every
 * object in the list and raises ValueChanged. Each picker and its text box mirror each other, and
 * the flag is lowered briefly to stop them updating each other in a loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.History
{
    /// <summary>
    /// Control for editing date criteria configurations.
    /// </summary>
    public class DateCriteriaCfgCtrl : Forms.CBCtrl
    {
        /// <summary>
        /// False during construction and while controls are filled from code; handlers check it and
        /// skip writing to cfgs. It stays false until Values or Value is first assigned.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Every object in this list gets each edit, so one control can change several criteria at
        /// once.
        /// </summary>
        private List<DateCriteriaCfg> cfgs;
        private const int DEFAULT_LAST_X_HOURS = 12;
        /// <summary>
        /// Built from the current culture's short date and long time patterns, and used for the
        /// text shown in the After and Before text boxes.
        /// </summary>
        private string dateTimeFormat;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DateTimePicker dtAfter;
        private System.Windows.Forms.ComboBox cbxDateTime;
        private System.Windows.Forms.DateTimePicker dtBefore;
        private System.Windows.Forms.CheckBox chkBefore;
        private System.Windows.Forms.CheckBox chkAfter;
        private System.Windows.Forms.Panel pnlCustom;
        private ServerManager.Lib.Forms.CBTextBox numLastXHours;
        private ServerManager.Lib.Forms.CBTextBox txtAfter;
        private ServerManager.Lib.Forms.CBTextBox txtBefore;

        public event EventHandler ValueChanged;

        public DateCriteriaCfgCtrl()
        {
            System.Globalization.DateTimeFormatInfo dtfi = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
            this.dateTimeFormat = dtfi.ShortDatePattern + " " + dtfi.LongTimePattern;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The item order must match the DateTimeRanges values, because the selection handler
            // casts SelectedIndex to that enum.
            this.cbxDateTime.Items.AddRange(DateTimeRange.DateTimeRangeItems.Items);

            // Initialize the custom range from the start of the day seven days ago to the end of today
            DateTime time = DateTime.Now;
            // Subtracts seven days plus today's time of day, which gives midnight seven days ago:
            // 14:30 on the 10th becomes 00:00 on the 3rd.
            TimeSpan diff = new TimeSpan(7, time.Hour, time.Minute, time.Second, time.Millisecond);
            time = time.Subtract(diff);

            this.dtAfter.Value = time;

            // Eight days after that midnight is midnight at the end of today. The flag is still
            // false here, so the picker handlers make no changes.
            diff = new TimeSpan(8, 0, 0, 0, 0);
            time = time.Add(diff);

            this.dtBefore.Value = time;
        }

        /// <summary>
        /// A null list becomes an empty one. The caller's objects themselves are edited, not
        /// copies.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public List<DateCriteriaCfg> Values
        {
            set
            {
                this.cfgs = value;

                if (this.cfgs == null)
                {
                    this.cfgs = new List<DateCriteriaCfg>();
                }

                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }


        [Browsable(false), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public DateCriteriaCfg Value
        {
            // Wraps a single criteria object in a new list; null leaves the list empty.
            set
            {
                this.cfgs = new List<DateCriteriaCfg>();

                if (value != null)
                {
                    cfgs.Add(value);
                }

                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        private void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Panel visibility is updated even while the controls are being filled, so the right
        /// inputs show for the loaded range.
        /// </summary>
        private void cbxDateTime_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.cbxDateTime.SelectedItem == null)
                {
                    this.pnlCustom.Visible = false;
                    this.numLastXHours.Visible = false;
                    return;
                }

                // The selected index becomes the range value through a byte cast, so it relies on
                // the item order set in the constructor.
                DateTimeRange.DateTimeRanges range = (DateTimeRange.DateTimeRanges)(byte)this.cbxDateTime.SelectedIndex;

                switch (range)
                {
                    case DateTimeRange.DateTimeRanges.LAST_X_HOURS:
                        this.pnlCustom.Visible = false;
                        this.numLastXHours.Visible = true;
                        break;

                    case DateTimeRange.DateTimeRanges.CUSTOM:
                        this.numLastXHours.Visible = false;
                        this.pnlCustom.Visible = true;
                        break;

                    default:
                        this.numLastXHours.Visible = false;
                        this.pnlCustom.Visible = false;
                        break; // nothing is visible
                }

                if (!this.initialized)
                {
                    return;
                }

                foreach (DateCriteriaCfg cfg in cfgs)
                {
                    // For CUSTOM, the dates now shown in the pickers are copied into every object,
                    // so the saved range matches what the user sees.
                    cfg.Value = range;

                    if (range == DateTimeRange.DateTimeRanges.CUSTOM)
                    {
                        cfg.Before = this.dtBefore.Value;
                        cfg.After = this.dtAfter.Value;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Only text that parses as a ushort (0 to 65535) is written. Any other text is ignored and
        /// raises no event.
        /// </summary>
        private void numLastXHours_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            try
            {
                ushort i;
                if (ushort.TryParse(this.numLastXHours.Text, out i))
                {
                    foreach (DateCriteriaCfg cfg in cfgs)
                    {
                        cfg.LastXHours = i;
                    }

                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        private void chkAfter_CheckStateChanged(object sender, System.EventArgs e)
        {
            // The picker and text box are enabled for Checked and Indeterminate. Only Checked sets
            // UseAfter to true; any other state sets it to false on every object.
            this.dtAfter.Enabled = this.txtAfter.Enabled = this.chkAfter.CheckState != CheckState.Unchecked;

            if (!this.initialized)
            {
                return;
            }

            try
            {
                switch (this.chkAfter.CheckState)
                {
                    case CheckState.Checked:
                        foreach (DateCriteriaCfg cfg in cfgs)
                        {
                            cfg.UseAfter = true;
                        }
                        break;

                    default:
                        foreach (DateCriteriaCfg cfg in cfgs)
                        {
                            cfg.UseAfter = false;
                        }
                        break;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        private void chkBefore_CheckStateChanged(object sender, System.EventArgs e)
        {
            // Same rule as the After check box, applied to UseBefore.
            this.dtBefore.Enabled = this.txtBefore.Enabled = this.chkBefore.CheckState != CheckState.Unchecked;

            if (!this.initialized)
            {
                return;
            }

            try
            {
                switch (this.chkBefore.CheckState)
                {
                    case CheckState.Checked:
                        foreach (DateCriteriaCfg cfg in cfgs)
                        {
                            cfg.UseBefore = true;
                        }
                        break;

                    default:
                        foreach (DateCriteriaCfg cfg in cfgs)
                        {
                            cfg.UseBefore = false;
                        }
                        break;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        private void dtAfter_ValueChanged(object sender, System.EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            // The flag is lowered while the text is rewritten, so txtAfter_TextChanged does not
            // parse it back and set the picker again.
            this.initialized = false;
            this.txtAfter.Text = this.dtAfter.Value.ToString(dateTimeFormat);
            this.initialized = true;

            try
            {
                foreach (DateCriteriaCfg cfg in cfgs)
                {
                    cfg.After = this.dtAfter.Value;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        private void dtBefore_ValueChanged(object sender, System.EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            this.initialized = false;
            this.txtBefore.Text = this.dtBefore.Value.ToString(dateTimeFormat);
            this.initialized = true;

            try
            {
                foreach (DateCriteriaCfg cfg in cfgs)
                {
                    cfg.Before = this.dtBefore.Value;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Returns the same format string for whatever format type is requested; it is passed to
        /// DateTime.TryParse by the text handlers.
        /// </summary>
        public class MyFormatProvider : IFormatProvider
        {
            public object GetFormat(Type formatType)
            {
                return "MM/dd/yyyy hh:mm:ss tt";
            }
        }

        /// <summary>
        /// A successful parse sets the picker. The picker's handler then writes the date to every
        /// object and rewrites this text in dateTimeFormat. Text that fails to parse is ignored.
        /// </summary>
        private void txtAfter_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            try
            {
                MyFormatProvider fp = new MyFormatProvider();

                DateTime time;
                if (DateTime.TryParse(this.txtAfter.Text, fp, System.Globalization.DateTimeStyles.None, out time))
                {
                    this.dtAfter.Value = time;
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Same as the After text handler, but for the Before picker.
        /// </summary>
        private void txtBefore_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            try
            {
                MyFormatProvider fp = new MyFormatProvider();

                DateTime time;
                if (DateTime.TryParse(this.txtBefore.Text, fp, System.Globalization.DateTimeStyles.None, out time))
                {
                    this.dtBefore.Value = time;
                }
            }
            catch (Exception ex)
            {
                Forms.CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Called only with the flag lowered, so changes made here, including the combo selection
        /// event, do not write back to cfgs.
        /// </summary>
        private void PopulateControls()
        {
            Forms.CBControl.SetComboBox(cfgs.Select(i => (int)i.Value).ToList(), this.cbxDateTime);
            Forms.CBControl.SetTextBox(cfgs.Select(i => i.LastXHours.ToString()).ToList(), this.numLastXHours);
            Forms.CBControl.SetCheckBox(cfgs.Select(i => i.UseBefore).ToList(), this.chkBefore);
            Forms.CBControl.SetCheckBox(cfgs.Select(i => i.UseAfter).ToList(), this.chkAfter);
            Forms.CBControl.SetTextBox(cfgs.Select(i => i.After.ToString(this.dateTimeFormat)).ToList(), this.txtAfter);
            // The picker shows the first object's date, or the current time when there are no
            // objects or that date is the default zero-tick value.
            this.dtAfter.Value = cfgs.Count > 0 && cfgs[0].After.Ticks > 0 ? cfgs[0].After : System.DateTime.Now;
            Forms.CBControl.SetTextBox(cfgs.Select(i => i.Before.ToString(this.dateTimeFormat)).ToList(), this.txtBefore);
            this.dtBefore.Value = cfgs.Count > 0 && cfgs[0].Before.Ticks > 0 ? cfgs[0].Before : System.DateTime.Now;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base control disposes.
            if (disposing && components != null)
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
            this.dtAfter = new System.Windows.Forms.DateTimePicker();
            this.cbxDateTime = new System.Windows.Forms.ComboBox();
            this.dtBefore = new System.Windows.Forms.DateTimePicker();
            this.chkBefore = new System.Windows.Forms.CheckBox();
            this.chkAfter = new System.Windows.Forms.CheckBox();
            this.pnlCustom = new System.Windows.Forms.Panel();
            this.txtBefore = new ServerManager.Lib.Forms.CBTextBox();
            this.txtAfter = new ServerManager.Lib.Forms.CBTextBox();
            this.numLastXHours = new ServerManager.Lib.Forms.CBTextBox();
            this.pnlCustom.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtAfter
            // 
            this.dtAfter.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
            this.dtAfter.Enabled = false;
            this.dtAfter.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtAfter.Location = new System.Drawing.Point(216, 1);
            this.dtAfter.Name = "dtAfter";
            this.dtAfter.Size = new System.Drawing.Size(16, 20);
            this.dtAfter.TabIndex = 2;
            this.dtAfter.ValueChanged += new System.EventHandler(this.dtAfter_ValueChanged);
            // 
            // cbxDateTime
            // 
            this.cbxDateTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDateTime.Location = new System.Drawing.Point(0, 0);
            this.cbxDateTime.Name = "cbxDateTime";
            this.cbxDateTime.Size = new System.Drawing.Size(232, 21);
            this.cbxDateTime.TabIndex = 0;
            this.cbxDateTime.SelectedIndexChanged += new System.EventHandler(this.cbxDateTime_SelectedIndexChanged);
            // 
            // dtBefore
            // 
            this.dtBefore.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
            this.dtBefore.Enabled = false;
            this.dtBefore.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtBefore.Location = new System.Drawing.Point(216, 25);
            this.dtBefore.Name = "dtBefore";
            this.dtBefore.Size = new System.Drawing.Size(16, 20);
            this.dtBefore.TabIndex = 5;
            this.dtBefore.ValueChanged += new System.EventHandler(this.dtBefore_ValueChanged);
            // 
            // chkBefore
            // 
            this.chkBefore.AutoSize = true;
            this.chkBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkBefore.Location = new System.Drawing.Point(0, 27);
            this.chkBefore.Name = "chkBefore";
            this.chkBefore.Size = new System.Drawing.Size(63, 18);
            this.chkBefore.TabIndex = 3;
            this.chkBefore.Text = "&Before";
            this.chkBefore.CheckStateChanged += new System.EventHandler(this.chkBefore_CheckStateChanged);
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
            this.chkAfter.CheckStateChanged += new System.EventHandler(this.chkAfter_CheckStateChanged);
            // 
            // pnlCustom
            // 
            this.pnlCustom.Controls.Add(this.txtBefore);
            this.pnlCustom.Controls.Add(this.txtAfter);
            this.pnlCustom.Controls.Add(this.dtAfter);
            this.pnlCustom.Controls.Add(this.dtBefore);
            this.pnlCustom.Controls.Add(this.chkBefore);
            this.pnlCustom.Controls.Add(this.chkAfter);
            this.pnlCustom.Location = new System.Drawing.Point(0, 24);
            this.pnlCustom.Name = "pnlCustom";
            this.pnlCustom.Size = new System.Drawing.Size(232, 48);
            this.pnlCustom.TabIndex = 1;
            this.pnlCustom.Visible = false;
            // 
            // txtBefore
            // 
            this.txtBefore.BackColor = System.Drawing.SystemColors.Window;
            this.txtBefore.Enabled = false;
            this.txtBefore.Location = new System.Drawing.Point(64, 24);
            this.txtBefore.Name = "txtBefore";
            this.txtBefore.Size = new System.Drawing.Size(152, 20);
            this.txtBefore.TabIndex = 4;
            this.txtBefore.TextChanged += new System.EventHandler(this.txtBefore_TextChanged);
            // 
            // txtAfter
            // 
            this.txtAfter.BackColor = System.Drawing.SystemColors.Window;
            this.txtAfter.Enabled = false;
            this.txtAfter.Location = new System.Drawing.Point(64, 0);
            this.txtAfter.Name = "txtAfter";
            this.txtAfter.Size = new System.Drawing.Size(152, 20);
            this.txtAfter.TabIndex = 1;
            this.txtAfter.TextChanged += new System.EventHandler(this.txtAfter_TextChanged);
            // 
            // numLastXHours
            // 
            this.numLastXHours.Location = new System.Drawing.Point(0, 24);
            this.numLastXHours.Name = "numLastXHours";
            this.numLastXHours.Size = new System.Drawing.Size(40, 20);
            this.numLastXHours.TabIndex = 2;
            this.numLastXHours.Visible = false;
            this.numLastXHours.TextChanged += new System.EventHandler(this.numLastXHours_TextChanged);
            // 
            // DateCriteriaCfgCtrl
            // 
            this.Controls.Add(this.pnlCustom);
            this.Controls.Add(this.cbxDateTime);
            this.Controls.Add(this.numLastXHours);
            this.Name = "DateCriteriaCfgCtrl";
            this.Size = new System.Drawing.Size(232, 72);
            this.pnlCustom.ResumeLayout(false);
            this.pnlCustom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
