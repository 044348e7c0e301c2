/*
 * Collects search criteria for syslog entries and hands them to the ISyslogCtrl assigned through
 * SyslogCtrl. Find Next and Mark All both run UpdateFilter, which copies the controls into one
 * reused Filter, then pass that filter and the search direction to the controller's Find or
 * FindAll. Any exception, including validation errors, is shown in a message box. The More/Less
 * button reveals the facility, priority and time panel, and those criteria apply only while it is
 * shown. Closing hides the window rather than disposing it, so the settings persist between uses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Views.Syslogs
{
	public class FindSyslogEntryForm : global::ServerManager.Lib.Forms.CBToolWindowForm
	{
		private bool searchUp;
		/// <summary>
		/// Reused for every search; UpdateFilter rewrites its fields before each call to the
		/// controller.
		/// </summary>
		private Filter filter = new Filter();
		private ISyslogCtrl syslogCtrl;
		private System.Windows.Forms.Label lblMessage;
		private CBTextBox txtMessage;
		private System.Windows.Forms.Button btnMark;
		private System.Windows.Forms.Button btnMore;
		private System.Windows.Forms.ImageList img;
		private System.Windows.Forms.CheckBox chkMatchCase;
		private System.Windows.Forms.Button btnClearMarks;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.CheckBox chkSearchUp;
		private System.Windows.Forms.CheckBox chkUseRegEx;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblDateTime;
		private System.Windows.Forms.CheckBox chkAfter;
		private System.Windows.Forms.CheckBox chkBefore;
		private System.Windows.Forms.DateTimePicker dtBefore;
		private System.Windows.Forms.ComboBox cbxTime;
		private System.Windows.Forms.DateTimePicker dtAfter;
		private System.Windows.Forms.Panel pnlMore;
		private System.Windows.Forms.Label lblPriorities;
		private System.Windows.Forms.Label lblFacilities;
		private System.Windows.Forms.ListView lstPriorities;
		private System.Windows.Forms.ListView lstFacilities;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Keeps the enum value alongside the item so UpdateFilter can read it back from the
		/// checked items; every item starts checked.
		/// </summary>
		private class FacilityListViewItem : ListViewItem
		{
			public Facility Facility;

			public FacilityListViewItem(Facility f)
			{
				Facility = f;
				this.Text = Facility.ToString();
				this.Checked = true;
			}
		}

		private class PriorityListViewItem : ListViewItem
		{
			public Priority Priority;

			public PriorityListViewItem(Priority p)
			{
				this.Priority = p;
				this.Text = Priority.ToString();
				this.Checked = true;
			}
		}

		public FindSyslogEntryForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Adds one checked item per enum value, so all facilities and priorities start
			// selected.
			foreach(Facility f in System.Enum.GetValues(typeof(Facility)))
			{
				this.lstFacilities.Items.Add(new FacilityListViewItem(f));
			}
			foreach(Priority p in System.Enum.GetValues(typeof(Priority)))
			{
				this.lstPriorities.Items.Add(new PriorityListViewItem(p));
			}
			InitializeDateTimeFormat();
		}

		/// <summary>
		/// Replaces the designer's fixed US pattern with the current culture's short date plus long
		/// time pattern.
		/// </summary>
		void InitializeDateTimeFormat()
		{
			System.Globalization.DateTimeFormatInfo f = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			string s = f.ShortDatePattern + " " + f.LongTimePattern;
			this.dtAfter.CustomFormat = s;
			this.dtBefore.CustomFormat = s;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindSyslogEntryForm));
			this.btnFind = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
			this.btnMark = new System.Windows.Forms.Button();
			this.chkMatchCase = new System.Windows.Forms.CheckBox();
			this.btnMore = new System.Windows.Forms.Button();
			this.img = new System.Windows.Forms.ImageList(this.components);
			this.btnClearMarks = new System.Windows.Forms.Button();
			this.chkSearchUp = new System.Windows.Forms.CheckBox();
			this.chkUseRegEx = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblDateTime = new System.Windows.Forms.Label();
			this.chkAfter = new System.Windows.Forms.CheckBox();
			this.chkBefore = new System.Windows.Forms.CheckBox();
			this.dtBefore = new System.Windows.Forms.DateTimePicker();
			this.cbxTime = new System.Windows.Forms.ComboBox();
			this.dtAfter = new System.Windows.Forms.DateTimePicker();
			this.pnlMore = new System.Windows.Forms.Panel();
			this.lstPriorities = new System.Windows.Forms.ListView();
			this.lstFacilities = new System.Windows.Forms.ListView();
			this.lblPriorities = new System.Windows.Forms.Label();
			this.lblFacilities = new System.Windows.Forms.Label();
			this.pnlMore.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnFind
			// 
			this.btnFind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnFind.Location = new System.Drawing.Point(288, 8);
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(88, 24);
			this.btnFind.TabIndex = 5;
			this.btnFind.Text = "Find Next";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(53, 13);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "&Message:";
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new System.Drawing.Point(8, 24);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessage.Size = new System.Drawing.Size(264, 48);
			this.txtMessage.TabIndex = 1;
			// 
			// btnMark
			// 
			this.btnMark.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMark.Location = new System.Drawing.Point(288, 40);
			this.btnMark.Name = "btnMark";
			this.btnMark.Size = new System.Drawing.Size(88, 24);
			this.btnMark.TabIndex = 6;
			this.btnMark.Text = "Mark All";
			this.btnMark.Click += new System.EventHandler(this.btnMark_Click);
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.AutoSize = true;
			this.chkMatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkMatchCase.Location = new System.Drawing.Point(8, 80);
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size(88, 18);
			this.chkMatchCase.TabIndex = 2;
			this.chkMatchCase.Text = "&Match case";
			// 
			// btnMore
			// 
			this.btnMore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMore.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnMore.ImageIndex = 0;
			this.btnMore.ImageList = this.img;
			this.btnMore.Location = new System.Drawing.Point(288, 104);
			this.btnMore.Name = "btnMore";
			this.btnMore.Size = new System.Drawing.Size(88, 24);
			this.btnMore.TabIndex = 8;
			this.btnMore.Text = "More";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			// 
			// img
			// 
			this.img.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("img.ImageStream"));
			this.img.TransparentColor = System.Drawing.Color.Magenta;
			this.img.Images.SetKeyName(0, "");
			this.img.Images.SetKeyName(1, "");
			// 
			// btnClearMarks
			// 
			this.btnClearMarks.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClearMarks.Location = new System.Drawing.Point(288, 72);
			this.btnClearMarks.Name = "btnClearMarks";
			this.btnClearMarks.Size = new System.Drawing.Size(88, 24);
			this.btnClearMarks.TabIndex = 7;
			this.btnClearMarks.Text = "Clear Marks";
			this.btnClearMarks.Click += new System.EventHandler(this.btnClearMarks_Click);
			// 
			// chkSearchUp
			// 
			this.chkSearchUp.AutoSize = true;
			this.chkSearchUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSearchUp.Location = new System.Drawing.Point(8, 104);
			this.chkSearchUp.Name = "chkSearchUp";
			this.chkSearchUp.Size = new System.Drawing.Size(81, 18);
			this.chkSearchUp.TabIndex = 4;
			this.chkSearchUp.Text = "Search &up";
			// 
			// chkUseRegEx
			// 
			this.chkUseRegEx.AutoSize = true;
			this.chkUseRegEx.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkUseRegEx.Location = new System.Drawing.Point(104, 80);
			this.chkUseRegEx.Name = "chkUseRegEx";
			this.chkUseRegEx.Size = new System.Drawing.Size(144, 18);
			this.chkUseRegEx.TabIndex = 3;
			this.chkUseRegEx.Text = "Use regular e&xpressions";
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			// 
			// lblDateTime
			// 
			this.lblDateTime.AutoSize = true;
			this.lblDateTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDateTime.Location = new System.Drawing.Point(8, 235);
			this.lblDateTime.Name = "lblDateTime";
			this.lblDateTime.Size = new System.Drawing.Size(61, 13);
			this.lblDateTime.TabIndex = 4;
			this.lblDateTime.Text = "&Date/Time:";
			// 
			// chkAfter
			// 
			this.chkAfter.AutoSize = true;
			this.chkAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkAfter.Location = new System.Drawing.Point(72, 259);
			this.chkAfter.Name = "chkAfter";
			this.chkAfter.Size = new System.Drawing.Size(54, 18);
			this.chkAfter.TabIndex = 6;
			this.chkAfter.Text = "&After";
			// 
			// chkBefore
			// 
			this.chkBefore.AutoSize = true;
			this.chkBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkBefore.Location = new System.Drawing.Point(72, 283);
			this.chkBefore.Name = "chkBefore";
			this.chkBefore.Size = new System.Drawing.Size(63, 18);
			this.chkBefore.TabIndex = 8;
			this.chkBefore.Text = "&Before";
			// 
			// dtBefore
			// 
			this.dtBefore.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
			this.dtBefore.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtBefore.Location = new System.Drawing.Point(136, 280);
			this.dtBefore.Name = "dtBefore";
			this.dtBefore.Size = new System.Drawing.Size(152, 20);
			this.dtBefore.TabIndex = 9;
			// 
			// cbxTime
			// 
			this.cbxTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxTime.Items.AddRange(new object[] {
            "Ignore time",
            "Today",
            "Yesterday",
            "This week",
            "Last week",
            "Within the last week",
            "Within the last year",
            "Specify time"});
			this.cbxTime.Location = new System.Drawing.Point(72, 232);
			this.cbxTime.Name = "cbxTime";
			this.cbxTime.Size = new System.Drawing.Size(216, 21);
			this.cbxTime.TabIndex = 5;
			this.cbxTime.SelectedIndexChanged += new System.EventHandler(this.cbxTime_SelectedIndexChanged);
			// 
			// dtAfter
			// 
			this.dtAfter.CustomFormat = "MM/dd/yyyy hh:mm:ss tt";
			this.dtAfter.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtAfter.Location = new System.Drawing.Point(136, 256);
			this.dtAfter.Name = "dtAfter";
			this.dtAfter.Size = new System.Drawing.Size(152, 20);
			this.dtAfter.TabIndex = 7;
			// 
			// pnlMore
			// 
			this.pnlMore.Controls.Add(this.lstPriorities);
			this.pnlMore.Controls.Add(this.lstFacilities);
			this.pnlMore.Controls.Add(this.lblPriorities);
			this.pnlMore.Controls.Add(this.lblFacilities);
			this.pnlMore.Controls.Add(this.dtAfter);
			this.pnlMore.Controls.Add(this.cbxTime);
			this.pnlMore.Controls.Add(this.dtBefore);
			this.pnlMore.Controls.Add(this.chkBefore);
			this.pnlMore.Controls.Add(this.chkAfter);
			this.pnlMore.Controls.Add(this.lblDateTime);
			this.pnlMore.Location = new System.Drawing.Point(8, 136);
			this.pnlMore.Name = "pnlMore";
			this.pnlMore.Size = new System.Drawing.Size(368, 304);
			this.pnlMore.TabIndex = 9;
			this.pnlMore.Visible = false;
			// 
			// lstPriorities
			// 
			this.lstPriorities.CheckBoxes = true;
			this.lstPriorities.Location = new System.Drawing.Point(8, 168);
			this.lstPriorities.Name = "lstPriorities";
			this.lstPriorities.Size = new System.Drawing.Size(360, 56);
			this.lstPriorities.TabIndex = 3;
			this.lstPriorities.UseCompatibleStateImageBehavior = false;
			this.lstPriorities.View = System.Windows.Forms.View.List;
			// 
			// lstFacilities
			// 
			this.lstFacilities.CheckBoxes = true;
			this.lstFacilities.Location = new System.Drawing.Point(8, 16);
			this.lstFacilities.Name = "lstFacilities";
			this.lstFacilities.Size = new System.Drawing.Size(360, 128);
			this.lstFacilities.TabIndex = 1;
			this.lstFacilities.UseCompatibleStateImageBehavior = false;
			this.lstFacilities.View = System.Windows.Forms.View.List;
			// 
			// lblPriorities
			// 
			this.lblPriorities.AutoSize = true;
			this.lblPriorities.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblPriorities.Location = new System.Drawing.Point(8, 152);
			this.lblPriorities.Name = "lblPriorities";
			this.lblPriorities.Size = new System.Drawing.Size(49, 13);
			this.lblPriorities.TabIndex = 2;
			this.lblPriorities.Text = "&Priorities:";
			// 
			// lblFacilities
			// 
			this.lblFacilities.AutoSize = true;
			this.lblFacilities.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblFacilities.Location = new System.Drawing.Point(8, 0);
			this.lblFacilities.Name = "lblFacilities";
			this.lblFacilities.Size = new System.Drawing.Size(50, 13);
			this.lblFacilities.TabIndex = 0;
			this.lblFacilities.Text = "&Facilities:";
			// 
			// FindSyslogEntryForm
			// 
			this.AcceptButton = this.btnFind;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(386, 136);
			this.Controls.Add(this.pnlMore);
			this.Controls.Add(this.chkUseRegEx);
			this.Controls.Add(this.chkSearchUp);
			this.Controls.Add(this.btnClearMarks);
			this.Controls.Add(this.btnMore);
			this.Controls.Add(this.btnMark);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnFind);
			this.Controls.Add(this.chkMatchCase);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindSyslogEntryForm";
			this.ShowInTaskbar = false;
			this.Text = "Find";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FindForm_Closing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FindForm_FormClosed);
			this.Load += new System.EventHandler(this.FindForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.pnlMore.ResumeLayout(false);
			this.pnlMore.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Seeds the pickers with a default range: after is midnight seven days ago, and before is
		/// eight days later, which is midnight tomorrow. For example, at Wednesday 15:30, after
		/// becomes the previous Wednesday at 00:00 and before becomes Thursday at 00:00.
		/// </summary>
		private void FindForm_Load(object sender, EventArgs e)
		{
			// On a DropDownList this selects the matching item, which fires
			// cbxTime_SelectedIndexChanged and disables the after/before controls.
			cbxTime.Text = "Ignore time";

			DateTime dt = DateTime.Now;
			TimeSpan ts = new TimeSpan(7, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
			dt = dt.Subtract(ts);
			dtAfter.Value = dt;

			ts = new TimeSpan(8, 0, 0, 0, 0);
			dt = dt.Add(ts);
			dtBefore.Value = dt;
		}

		private void FindForm_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling and hiding keeps this instance alive so it can be shown again with its
			// settings intact.
			e.Cancel = true;
			this.Hide();
		}

		private void FindForm_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		private void btnClearMarks_Click(object sender, EventArgs e)
		{
			if (syslogCtrl != null)
			{
				syslogCtrl.ClearMarks();
			}
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			FindNext();
		}

		private void btnMark_Click(object sender, EventArgs e)
		{
			FindAll();
		}

		/// <summary>
		/// The button text doubles as the expanded/collapsed state, and UpdateFilter tests the same
		/// "More" string, so the two must stay in sync.
		/// </summary>
		private void btnMore_Click(object sender, EventArgs e)
		{
			if (btnMore.Text == "More")
			{
				this.Height = 473;
				btnMore.Text = "Less";
				btnMore.ImageIndex = 1;
				pnlMore.Visible = true;
			}
			else
			{
				this.Height = 136 + 24;
				btnMore.Text = "More";
				btnMore.ImageIndex = 0;
				pnlMore.Visible = false;
			}
		}

		/// <summary>
		/// The after/before controls are only editable when the "Specify time" preset is chosen.
		/// </summary>
		private void cbxTime_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxTime.Text == "Specify time")
			{
				chkAfter.Enabled = true;
				chkBefore.Enabled = true;
				dtAfter.Enabled = true;
				dtBefore.Enabled = true;
			}
			else
			{
				chkAfter.Enabled = false;
				chkBefore.Enabled = false;
				dtAfter.Enabled = false;
				dtBefore.Enabled = false;
			}
		}

		public ISyslogCtrl SyslogCtrl
		{
			get
			{
				return syslogCtrl;
			}
			set
			{
				syslogCtrl = value;
			}
		}

		/// <summary>
		/// Does nothing without a controller. An exception from UpdateFilter skips the search, and
		/// the cursor is reset after the catch in either case.
		/// </summary>
		public void FindNext()
		{
			if (syslogCtrl == null)
			{
				return;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				UpdateFilter();
				syslogCtrl.Find(this, searchUp, filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		private void FindAll()
		{
			if (syslogCtrl == null)
			{
				return;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				UpdateFilter();
				syslogCtrl.FindAll(this, searchUp, filter);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Rebuilds the filter from the controls. While the panel is collapsed, the facility and
		/// priority sets are cleared and the after/before flags stay false; the time preset and
		/// dates are left unchanged.
		/// </summary>
		private void UpdateFilter()
		{
			filter.Message = this.txtMessage.Text;
			searchUp = this.chkSearchUp.Checked;
			filter.MatchCase = this.chkMatchCase.Checked;
			filter.UseRegEx = this.chkUseRegEx.Checked;
			filter.UseAfter = false;
			filter.UseBefore = false;
			// Text "More" means the extra panel is hidden.
			if (btnMore.Text == "More")
			{
				filter.Facilities.Clear();
				filter.Priorities.Clear();
			}
			else
			{
				filter.Facilities.Clear();
				foreach(FacilityListViewItem item in lstFacilities.Items)
				{
					if (item.Checked)
					{
						filter.Facilities.Add(item.Facility);
					}
					else
					{
						filter.Facilities.Remove(item.Facility);
					}
				}

				filter.Priorities.Clear();
				foreach(PriorityListViewItem item in lstPriorities.Items)
				{
					if (item.Checked)
					{
						filter.Priorities.Add(item.Priority);
					}
					else
					{
						filter.Priorities.Remove(item.Priority);
					}
				}

				// The "Specify time" preset needs at least one bound checked, otherwise the search
				// is rejected.
				if (cbxTime.Text == "Specify time" && !chkAfter.Checked && !chkBefore.Checked)
				{
					throw new Exception("Please specify the time range.");
				}

				// The check only applies when both bounds are in use; a single bound is accepted
				// at any value.
				if (cbxTime.Text == "Specify time" && chkAfter.Checked && chkBefore.Checked && dtAfter.Value > dtBefore.Value)
				{
					throw new Exception("The after time is greater than the before time.");
				}

				// Both dates are copied even when unchecked, and the Use flags decide whether they
				// count. The preset text goes through as-is, and Update runs only after every
				// field is set.
				filter.UseAfter = chkAfter.Checked;
				filter.UseBefore = chkBefore.Checked;
				filter.After = dtAfter.Value;
				filter.Before = dtBefore.Value;
				filter.Time = cbxTime.Text;
			}
			filter.Update();
		}

		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			CBHelpNavigator.Show(113);
		}
	}
}
