/*
 * Shows a borderless popup with a one-day calendar, placed at the mouse cursor so it stays inside
 * the screen's working area horizontally. Picking a day stores its ticks in DateTimeTicks and sets
 * DialogResult to OK, and Escape sets it to Cancel; in a modal showing, either ends the dialog.
 * Callers can set MinDate and MaxDate first, then read DateTimeTicks after an OK result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ServerManager.Lib.Views
{
	/// <summary>
	/// Summary description for DateTimePickerForm.
	/// </summary>
	public class DateTimePickerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MonthCalendar monthCalender;
		/// <summary>
		/// Stays 0 until a date is selected.
		/// </summary>
		public long DateTimeTicks=0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DateTimePickerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Point calenderPoint=this.PointToScreen(Cursor.Position);           
			Rectangle workingArea=Screen.FromPoint(calenderPoint).WorkingArea;
			// Shifts left when the form would pass the working area's right edge: cursor X 1800,
			// width 199, right edge 1920 gives 1999, so Left becomes 1721.
			this.Left = calenderPoint.X + this.Width < workingArea.Right?
				calenderPoint.X :  workingArea.Right-this.Width;
			this.Top = calenderPoint.Y ; 
		}
 

		private void monthCalender_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			// MaxSelectionCount is 1, so Start is the chosen day.
			DateTimeTicks = monthCalender.SelectionRange.Start.Ticks;
			this.DialogResult=DialogResult.OK;
		}

		#region Properties


		public DateTime  MaxDate
		{
			get
				{return this.monthCalender.MaxDate;}
			set
				{this.monthCalender.MaxDate = value;}
		}

		public DateTime  MinDate
		{
			set
				{this.monthCalender.MinDate=value;}
		}

		

		#endregion

		#region Other Code

		private void monthCalender_Resize(object sender, System.EventArgs e)
		{
			try
			{
				// Keeps the form sized to the docked calendar; any exception here is ignored.
				this.Width = this.monthCalender.Width;
				this.Height = this.monthCalender.Height;
			}
			catch (Exception)
			{
			}
		}

		private void monthCalender_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode==Keys.Escape) this.DialogResult=System.Windows.Forms.DialogResult.Cancel;
		}

	
		private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ServerManager.Lib.Forms.CBHelpNavigator.Show(86);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		private void InitializeComponent()
		{
			this.monthCalender = new System.Windows.Forms.MonthCalendar();
			this.SuspendLayout();
			// 
			// monthCalender
			// 
			this.monthCalender.Dock = System.Windows.Forms.DockStyle.Fill;
			this.monthCalender.Location = new System.Drawing.Point(0, 0);
			this.monthCalender.MaxSelectionCount = 1;
			this.monthCalender.Name = "monthCalender";
			this.monthCalender.TabIndex = 0;
			this.monthCalender.TitleBackColor = System.Drawing.Color.DarkRed;
			this.monthCalender.TitleForeColor = System.Drawing.Color.White;
			this.monthCalender.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalender_DateSelected);
			this.monthCalender.Resize += new System.EventHandler(this.monthCalender_Resize);
			this.monthCalender.KeyDown += new System.Windows.Forms.KeyEventHandler(this.monthCalender_KeyDown);
			// 
			// DateTimePickerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(199, 163);
			this.Controls.Add(this.monthCalender);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DateTimePickerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Select Day To View";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
			this.ResumeLayout(false);

		}
	}
}
