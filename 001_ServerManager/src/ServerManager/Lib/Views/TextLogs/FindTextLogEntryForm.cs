using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views.TextLogs
{
	/// <summary>
	/// Finds text log lines by message and time. Find tool window that builds a Filter from its controls and passes it to the attached
	/// ITextLogCtrl. Closing only hides it, so one instance and its settings are reused.
	/// </summary>
	public class FindTextLogEntryForm : global::ServerManager.Lib.Forms.CBToolWindowForm
	{
		private const int LABEL_WIDTH = 80;
		private const int ROW_HEIGHT = 26;

		private bool searchUp;
		private Filter filter = new Filter();
		private ITextLogCtrl textLogCtrl;

		private CBTextBox txtMessage;

		private CheckBox chkMatchCase;
		private CheckBox chkUseRegEx;
		private CheckBox chkSearchUp;
		private ComboBox cbxTime;
		private CheckBox chkAfter;
		private CheckBox chkBefore;
		private DateTimePicker dtAfter;
		private DateTimePicker dtBefore;
		private Button btnFind;
		private Button btnMark;
		private Button btnClearMarks;

		public FindTextLogEntryForm()
		{
			int y = 8;
			this.SuspendLayout();
			this.txtMessage = this.AddRow("&Message:", ref y);


			this.chkMatchCase = this.AddCheck("Match &case", 8, y);
			this.chkUseRegEx = this.AddCheck("Use regular e&xpressions", 130, y);
			y += ROW_HEIGHT;
			this.chkSearchUp = this.AddCheck("Search &up", 8, y);
			y += ROW_HEIGHT;

			Label lblTime = new Label { Text = "Time:", Location = new Point(8, y + 3), Width = LABEL_WIDTH };
			this.cbxTime = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8 + LABEL_WIDTH, y), Width = 200 };
			this.cbxTime.Items.AddRange(new object[]
			{
				BaseFilter.TIME_IGNORE, BaseFilter.TIME_TODAY, BaseFilter.TIME_YESTERDAY, BaseFilter.TIME_THIS_WEEK,
				BaseFilter.TIME_LAST_WEEK, BaseFilter.TIME_LAST_7DAYS, BaseFilter.TIME_LAST_YEAR, BaseFilter.TIME_CUSTOM
			});
			this.cbxTime.SelectedIndexChanged += this.cbxTime_SelectedIndexChanged;
			this.Controls.Add(lblTime);
			this.Controls.Add(this.cbxTime);
			y += ROW_HEIGHT;

			string format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
				System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			this.chkAfter = this.AddCheck("After", 8, y);
			this.dtAfter = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = format, Location = new Point(8 + LABEL_WIDTH, y), Width = 200 };
			this.Controls.Add(this.dtAfter);
			y += ROW_HEIGHT;
			this.chkBefore = this.AddCheck("Before", 8, y);
			this.dtBefore = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = format, Location = new Point(8 + LABEL_WIDTH, y), Width = 200 };
			this.Controls.Add(this.dtBefore);
			y += ROW_HEIGHT + 4;

			this.btnFind = this.AddButton("Find Next", 8, y, this.btnFind_Click);
			this.btnMark = this.AddButton("Mark All", 100, y, this.btnMark_Click);
			this.btnClearMarks = this.AddButton("Clear Marks", 192, y, this.btnClearMarks_Click);
			y += ROW_HEIGHT + 8;

			this.AcceptButton = this.btnFind;
			this.ClientSize = new Size(8 + LABEL_WIDTH + 290, y);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.Text = "Find";
			this.Closing += this.FindForm_Closing;
			this.HelpRequested += this.Form_HelpRequested;
			this.ResumeLayout(false);

			this.cbxTime.Text = BaseFilter.TIME_IGNORE;
		}

		public ITextLogCtrl TextLogCtrl
		{
			get { return this.textLogCtrl; }
			set { this.textLogCtrl = value; }
		}

		public void FindNext()
		{
			if (this.textLogCtrl == null)
			{
				return;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.UpdateFilter();
				this.textLogCtrl.Find(this, this.searchUp, this.filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			this.Cursor = Cursors.Default;
		}

		private void FindAll()
		{
			if (this.textLogCtrl == null)
			{
				return;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				this.UpdateFilter();
				this.textLogCtrl.FindAll(this, this.searchUp, this.filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Copies the controls into the filter. A custom time needs at least one bound, and the
		/// after time may not lie past the before time.
		/// </summary>
		private void UpdateFilter()
		{
			this.filter.Message = this.txtMessage.Text;

			this.searchUp = this.chkSearchUp.Checked;
			this.filter.MatchCase = this.chkMatchCase.Checked;
			this.filter.UseRegEx = this.chkUseRegEx.Checked;

			if (this.cbxTime.Text == BaseFilter.TIME_CUSTOM && !this.chkAfter.Checked && !this.chkBefore.Checked)
			{
				throw new Exception("Please specify the time range.");
			}

			if (this.cbxTime.Text == BaseFilter.TIME_CUSTOM && this.chkAfter.Checked && this.chkBefore.Checked && this.dtAfter.Value > this.dtBefore.Value)
			{
				throw new Exception("The after time is greater than the before time.");
			}

			// The flags and bounds are set first; a named range then sets its own in Time.
			this.filter.UseAfter = this.chkAfter.Enabled && this.chkAfter.Checked;
			this.filter.UseBefore = this.chkBefore.Enabled && this.chkBefore.Checked;
			this.filter.After = this.dtAfter.Value;
			this.filter.Before = this.dtBefore.Value;
			this.filter.Time = this.cbxTime.Text;
			this.filter.Update();
		}

		private CBTextBox AddRow(string label, ref int y)
		{
			Label lbl = new Label { Text = label, Location = new Point(8, y + 3), Width = LABEL_WIDTH };
			CBTextBox txt = new CBTextBox();
			txt.Location = new Point(8 + LABEL_WIDTH, y);
			txt.Width = 282;
			this.Controls.Add(lbl);
			this.Controls.Add(txt);
			y += ROW_HEIGHT;
			return txt;
		}

		private CheckBox AddCheck(string text, int x, int y)
		{
			CheckBox chk = new CheckBox { Text = text, Location = new Point(x, y), AutoSize = true };
			this.Controls.Add(chk);
			return chk;
		}

		private Button AddButton(string text, int x, int y, EventHandler click)
		{
			Button btn = new Button { Text = text, Location = new Point(x, y), Width = 86 };
			btn.Click += click;
			this.Controls.Add(btn);
			return btn;
		}

		private void cbxTime_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool custom = this.cbxTime.Text == BaseFilter.TIME_CUSTOM;
			this.chkAfter.Enabled = custom;
			this.chkBefore.Enabled = custom;
			this.dtAfter.Enabled = custom;
			this.dtBefore.Enabled = custom;
		}

		private void FindForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			this.FindNext();
		}

		private void btnMark_Click(object sender, EventArgs e)
		{
			this.FindAll();
		}

		private void btnClearMarks_Click(object sender, EventArgs e)
		{
			if (this.textLogCtrl != null)
			{
				this.textLogCtrl.ClearMarks();
			}
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(113);
		}
	}
}
