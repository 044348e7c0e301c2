using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Schedules
{
    /// <summary>
    /// Edits a schedule exclusion: either whole days of the week (one exclusion per day ticked) or
    /// one period from a day and time to a day and time. OK puts the result in DayTimeXItemCfgs.
    /// </summary>
    public class DayTimeXItemCfgForm : Form
    {
        private readonly RadioButton rdoDays = new RadioButton { Text = "Exclude whole &days:", AutoSize = true };
        private readonly RadioButton rdoPeriod = new RadioButton { Text = "Exclude a &period:", AutoSize = true };
        private readonly CheckBox[] chkDays = new CheckBox[7];
        private readonly ComboBox cbxBeginDay = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DateTimePicker dtpBegin = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
        private readonly ComboBox cbxEndDay = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DateTimePicker dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
        private readonly List<DayTimeXItemCfg> items = new List<DayTimeXItemCfg>();

        public DayTimeXItemCfgForm()
            : this(null)
        {
        }

        public DayTimeXItemCfgForm(DayTimeXItemCfg cfg)
        {
            Text = cfg == null ? "Add Exclusion" : "Edit Exclusion";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 210);

            rdoDays.Location = new Point(12, 12);
            Controls.Add(rdoDays);
            for (int i = 0; i < 7; i++)
            {
                DayOfWeek day = (DayOfWeek)i;
                chkDays[i] = new CheckBox { Text = day.ToString().Substring(0, 3), AutoSize = true, Location = new Point(28 + i * 54, 36) };
                Controls.Add(chkDays[i]);
                cbxBeginDay.Items.Add(day);
                cbxEndDay.Items.Add(day);
            }
            rdoPeriod.Location = new Point(12, 72);
            Controls.Add(rdoPeriod);
            Controls.Add(new Label { Text = "&From:", Location = new Point(28, 102), AutoSize = true });
            cbxBeginDay.SetBounds(80, 98, 120, 21);
            dtpBegin.SetBounds(210, 98, 100, 21);
            Controls.Add(new Label { Text = "&To:", Location = new Point(28, 132), AutoSize = true });
            cbxEndDay.SetBounds(80, 128, 120, 21);
            dtpEnd.SetBounds(210, 128, 100, 21);
            Controls.AddRange(new Control[] { cbxBeginDay, dtpBegin, cbxEndDay, dtpEnd });

            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(252, 176) };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(333, 176), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { btnOK, btnCancel });

            rdoDays.CheckedChanged += (s, e) => EnableControls();

            DateTime today = DateTime.Today;
            if (cfg != null && cfg.IsDayExclusion)
            {
                rdoDays.Checked = true;
                chkDays[(int)cfg.BeginDay].Checked = true;
                cbxBeginDay.SelectedItem = DayOfWeek.Monday;
                cbxEndDay.SelectedItem = DayOfWeek.Monday;
                dtpBegin.Value = dtpEnd.Value = today;
            }
            else if (cfg != null)
            {
                rdoPeriod.Checked = true;
                cbxBeginDay.SelectedItem = cfg.BeginDay;
                dtpBegin.Value = today.AddHours(cfg.BeginHour).AddMinutes(cfg.BeginMinute);
                cbxEndDay.SelectedItem = cfg.EndDay;
                dtpEnd.Value = today.AddHours(cfg.EndHour).AddMinutes(cfg.EndMinute);
            }
            else
            {
                rdoDays.Checked = true;
                cbxBeginDay.SelectedItem = DayOfWeek.Monday;
                cbxEndDay.SelectedItem = DayOfWeek.Monday;
                dtpBegin.Value = today;
                dtpEnd.Value = today.AddHours(1);
            }
            EnableControls();
        }

        /// <summary>The exclusions made, once the dialog returned OK.</summary>
        public List<DayTimeXItemCfg> DayTimeXItemCfgs
        {
            get { return items; }
        }

        private void EnableControls()
        {
            foreach (CheckBox chk in chkDays)
                chk.Enabled = rdoDays.Checked;
            cbxBeginDay.Enabled = dtpBegin.Enabled = cbxEndDay.Enabled = dtpEnd.Enabled = !rdoDays.Checked;
        }

        /// <summary>A date of the given weekday (any week will do: only weekday, hour and minute are kept) at the picker's time.</summary>
        private static DateTime At(DayOfWeek day, DateTime time)
        {
            DateTime sunday = new DateTime(2000, 1, 2);
            return sunday.AddDays((int)day).AddHours(time.Hour).AddMinutes(time.Minute);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                items.Clear();
                if (rdoDays.Checked)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (chkDays[i].Checked)
                            items.Add(new DayTimeXItemCfg((DayOfWeek)i));
                    }
                    if (items.Count == 0)
                        throw new Exception("Please tick at least one day.");
                }
                else
                {
                    DateTime begin = At((DayOfWeek)cbxBeginDay.SelectedItem, dtpBegin.Value);
                    DateTime end = At((DayOfWeek)cbxEndDay.SelectedItem, dtpEnd.Value);
                    if (begin == end)
                        throw new Exception("The period must not begin and end at the same time.");
                    items.Add(new DayTimeXItemCfg(begin, end));
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
