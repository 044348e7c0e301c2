/*
 * Wraps a line chart with a title label and an editable update-speed box, passing most
 * designer-visible properties straight through to the inner chart. The chart keeps its interval in
 * milliseconds. TimerInterval and the text box work in seconds and multiply by 1000, while
 * Interval exposes the raw milliseconds. When the user types an accepted seconds value, the chart
 * interval changes and TimerChanged is raised. A shared flag stops code that writes to the text
 * box from raising it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Monitors.ServerMonitors
{
	public class PerformanceChartCtrl : ServerManager.Lib.Forms.CBCtrl
	{
		/// <summary>
		/// Raised with the new seconds value only after the user types an accepted interval;
		/// setting TimerInterval in code does not raise it.
		/// </summary>
		public event TimerChangedHandler TimerChanged;
		public delegate void TimerChangedHandler(object sender, int seconds);

		/// <summary>
		/// True only while the TimerInterval setter writes the text box, so the TextChanged handler
		/// skips the change it causes.
		/// </summary>
		private bool ignoreTextNextTextChangedEvent;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		public PerformanceChartCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue("Performance")]
		public string Title
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				this.lblTitle.Text = value;
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(false)]
		public bool RealTime
		{
			get
			{
				return perfChart.RealTime;
			}
			set
			{
				perfChart.RealTime = value;
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(typeof(decimal), "100")]
		public decimal Maximum
		{
			get
			{
				return perfChart.Maximum;
			}
			set
			{
				perfChart.Maximum = value;
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(typeof(decimal), "0")]
		public decimal Minimum
		{
			get
			{
				return perfChart.Minimum;
			}
			set
			{
				perfChart.Minimum = value;
			}
		}
		
		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue("%")]
		public string Units
		{
			get
			{
				return perfChart.Units;
			}
			set
			{
				perfChart.Units = value;
			}
		}
		
		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(1)]
		public int TimerInterval
		{
			get
			{
				// Integer division truncates, so an interval of 1500 ms reads back as 1.
				return perfChart.Interval / 1000;
			}
			set
			{
				// Turning the guard on before writing the text makes txtInterval_TextChanged
				// return early instead of setting the interval and raising TimerChanged; unlike
				// the text box path, no 1 to 1000 range check applies here.
				ignoreTextNextTextChangedEvent = true;
				
				this.txtInterval.Text = value.ToString();
				
				ignoreTextNextTextChangedEvent = false;
				perfChart.Interval = value * 1000;
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(true)]
		public bool ShowTimerInterval
		{
			get
			{
				return pnlTimerInterval.Visible;
			}
			set
			{
				this.pnlTimerInterval.Visible = value;
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(true)]
		public bool Relative
		{
			get
			{
				return perfChart.Relative;
			}
			set
			{
				perfChart.Relative = value;
			}
		}

		/// <summary>
		/// Moves focus into the interval box whenever the control is entered.
		/// </summary>
		private void PerformanceChartCtrl_Enter(object sender, EventArgs e)
		{
			this.txtInterval.Focus();
		}

		private void txtInterval_TextChanged(object sender, EventArgs e)
		{
			// Any exception from the chart or from a TimerChanged subscriber is caught and
			// discarded, so an edit never throws into the UI.
			try
			{
				if (ignoreTextNextTextChangedEvent)
				{
					return;
				}

				int seconds;

				if (Int32.TryParse(txtInterval.Text, out seconds))
				{
					// Non-numeric or out-of-range text such as "0" or "1001" leaves the previous
					// interval; "5" sets 5000 ms and raises TimerChanged with 5.
					if ((seconds > 0) && (seconds <= 1000))
					{
						perfChart.Interval = seconds * 1000;

						if (TimerChanged != null)
						{
							TimerChanged(this, seconds);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public void AddLine(string label, System.Drawing.Color color)
		{
			perfChart.AddLine(label, color);
		}

		public void AddValue(int value)
		{
			// Always targets line index 0, so a line must have been added with AddLine first.
			perfChart.GetLine(0).Value = value;
		}

		public void AddValue(int line, decimal value)
		{
			perfChart.GetLine(line).Value = value;
		}

		public void RemoveLine()
		{
			// Removes only the first line, and does nothing when GetLine(0) returns null.
			Forms.Line line = perfChart.GetLine(0);

			if (line != null)
			{
				perfChart.RemoveLine(line);
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue("")]
		public string Format
		{
			get
			{
				return perfChart.Format;
			}
			set
			{
				perfChart.Format = value;
			}
		}

		[Browsable(true),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(1000)]
		public int Interval
		{
			// Raw chart interval in milliseconds, which TimerInterval reports divided by 1000;
			// setting it here does not update the text box.
			get
			{
				return perfChart.Interval;
			}
			set
			{
				perfChart.Interval = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer-created components only on explicit disposal, then defers to the
			// base class.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.perfChart = new ServerManager.Lib.Forms.LineChartCtrl();
			this.lblTimerInterval = new System.Windows.Forms.Label();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.pnlTimerInterval = new System.Windows.Forms.Panel();
			this.txtInterval = new ServerManager.Lib.Forms.CBTextBox();
			this.pnlTitle.SuspendLayout();
			this.pnlTimerInterval.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new System.Windows.Forms.Padding(4);
			this.lblTitle.Size = new System.Drawing.Size(419, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Performance";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// perfChart
			// 
			this.perfChart.BackColor = System.Drawing.Color.Black;
			this.perfChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.perfChart.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.perfChart.GridHeight = 12;
			this.perfChart.LegendColor = System.Drawing.Color.White;
			this.perfChart.Location = new System.Drawing.Point(0, 24);
			this.perfChart.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.perfChart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.perfChart.Name = "perfChart";
			this.perfChart.Size = new System.Drawing.Size(419, 224);
			this.perfChart.TabIndex = 1;
			this.perfChart.TabStop = true;
			this.perfChart.YLabelColor = System.Drawing.Color.Yellow;
			// 
			// lblTimerInterval
			// 
			this.lblTimerInterval.AutoSize = true;
			this.lblTimerInterval.Location = new System.Drawing.Point(8, 11);
			this.lblTimerInterval.Name = "lblTimerInterval";
			this.lblTimerInterval.Size = new System.Drawing.Size(77, 13);
			this.lblTimerInterval.TabIndex = 0;
			this.lblTimerInterval.Text = "&Update speed:";
			// 
			// lblSeconds
			// 
			this.lblSeconds.AutoSize = true;
			this.lblSeconds.Location = new System.Drawing.Point(152, 11);
			this.lblSeconds.Name = "lblSeconds";
			this.lblSeconds.Size = new System.Drawing.Size(151, 13);
			this.lblSeconds.TabIndex = 2;
			this.lblSeconds.Text = "seconds (value range: 1-1000)";
			// 
			// pnlTitle
			// 
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(419, 24);
			this.pnlTitle.TabIndex = 5;
			// 
			// pnlTimerInterval
			// 
			this.pnlTimerInterval.Controls.Add(this.txtInterval);
			this.pnlTimerInterval.Controls.Add(this.lblSeconds);
			this.pnlTimerInterval.Controls.Add(this.lblTimerInterval);
			this.pnlTimerInterval.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlTimerInterval.Location = new System.Drawing.Point(0, 248);
			this.pnlTimerInterval.Name = "pnlTimerInterval";
			this.pnlTimerInterval.Size = new System.Drawing.Size(419, 35);
			this.pnlTimerInterval.TabIndex = 2;
			// 
			// txtInterval
			// 
			this.txtInterval.Location = new System.Drawing.Point(88, 8);
			this.txtInterval.Name = "txtInterval";
			this.txtInterval.Size = new System.Drawing.Size(56, 20);
			this.txtInterval.TabIndex = 3;
			this.txtInterval.Text = "1";
			this.txtInterval.TextChanged += new System.EventHandler(this.txtInterval_TextChanged);
			// 
			// PerformanceChartCtrl
			// 
			this.Controls.Add(this.perfChart);
			this.Controls.Add(this.pnlTimerInterval);
			this.Controls.Add(this.pnlTitle);
			this.Name = "PerformanceChartCtrl";
			this.Size = new System.Drawing.Size(419, 283);
			this.Enter += new System.EventHandler(this.PerformanceChartCtrl_Enter);
			this.pnlTitle.ResumeLayout(false);
			this.pnlTimerInterval.ResumeLayout(false);
			this.pnlTimerInterval.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Label lblTitle;
		private Forms.LineChartCtrl perfChart;
		private System.Windows.Forms.Label lblTimerInterval;
		private System.Windows.Forms.Label lblSeconds;
		private System.Windows.Forms.Panel pnlTitle;
		private System.Windows.Forms.Panel pnlTimerInterval;
		private ServerManager.Lib.Forms.CBTextBox txtInterval;
	}
}
