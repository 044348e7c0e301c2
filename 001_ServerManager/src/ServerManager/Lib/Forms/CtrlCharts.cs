/*
 * Scrolling line chart. On each tick a WinForms timer reads every Line's current Value, pushes it
 * onto the front of that line's Data list (capped at MaximumElements), and repaints.
 * OnPaintBackground draws the cached y-axis label bitmap, then the grid, the polylines with the
 * newest sample at the right edge, the current-value text, and finally the cached legend bitmap.
 * Layout values yLabelWidth, chartWidth, columnWidth and heightRatio are recomputed when Maximum,
 * Minimum, Units, ShowYLabel or the size change. The matching bitmaps are disposed at that point
 * so the next paint rebuilds them. In Relative mode, ticks stretch the range to the sampled values
 * unless Units is "%".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	public class LineChartCtrl : UserControl
	{
		private IContainer components;
		private Timer tmr;
		
		private const int GRID_HEIGHT = 12;
		/// <summary>
		/// Pixel spacing between horizontal grid lines. It is also the tick count after which
		/// gridOffset wraps back to 0.
		/// </summary>
		private int gridHeight = GRID_HEIGHT;
		
		private Bitmap chartBmp;
		private Bitmap legendBmp;
		private Bitmap yLabelBmp;
		private bool showLegend = true;
		private bool showYLabel = true;
		private bool relative = true;
		/// <summary>
		/// Horizontal pixels between consecutive samples, set to chartWidth / (maxElements - 1).
		/// </summary>
		private float columnWidth;
		/// <summary>
		/// Pixels per value unit, set to (client height - 1) / (max - min).
		/// </summary>
		private decimal heightRatio;
		private int chartWidth;
		private int gridOffset;
		private decimal max = 100;
		private decimal min;
		private int yLabelWidth;
		private Pen gridPen = new Pen(Color.FromArgb(0, 128, 64), 1);
		private Pen legendPen = new Pen(Color.White, 1);
		private SolidBrush legendBrush = new SolidBrush(Color.White);
		private Pen yLabelPen = new Pen(Color.Yellow, 1);
		private SolidBrush yLabelBrush = new SolidBrush(Color.Yellow);
		private string units = "%";
		private string format = "#";
		private int maxElements = 100;
		private SolidBrush backBrush;
		private SolidBrush legendBackBrush;
		private Line[] lines = new Line[] {};
		/// <summary>
		/// In relative mode this flag makes the first sampled value set the range from scratch;
		/// later ticks only stretch the existing min and max.
		/// </summary>
		private bool isFirstTimerTick = true;

		public LineChartCtrl()
		{
			components = new Container();
			// The timer belongs to components, so components.Dispose in Dispose(bool) also
			// disposes it.
			tmr = new System.Windows.Forms.Timer(components);
			tmr.Interval = 1000;
			tmr.Tick += new EventHandler(tmr_Tick);
			BackColor = Color.Black;
			
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			Resize += new EventHandler(ChartCtrl_Resize);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (lines != null)
					foreach (Line line in lines)
						line.Dispose();

				Dispose(gridPen);
				Dispose(legendPen);
				Dispose(yLabelPen);
				Dispose(backBrush);
				Dispose(legendBackBrush);
				Dispose(legendBrush);
				Dispose(yLabelBrush);
				DestroyChartBitmap();
				DestroyLegendBitmap();
				DestroyYLabelBitmap();
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Null-tolerant helper; it is told apart from Dispose(bool) by its parameter type.
		/// </summary>
		private void Dispose(IDisposable obj)
		{
			if (obj != null)
				obj.Dispose();
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(Color), "Color.Black")]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				// The constructor assigns BackColor, and that is what first creates backBrush and
				// legendBackBrush. The legend brush is the background color at alpha 128, so the
				// chart shows faintly through the legend box.
				base.BackColor = value;
				Dispose(backBrush);
				backBrush = new SolidBrush(BackColor);
				Dispose(legendBackBrush);
				legendBackBrush = new SolidBrush(Color.FromArgb(128, BackColor));
			}
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool RealTime
		{
			// Samples are taken only while the timer runs, so a false value freezes the chart.
			get { return tmr.Enabled; }
			set { tmr.Enabled = value; }
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(1000)]
		public int Interval
		{
			get { return tmr.Interval; }
			set { tmr.Interval = value; }
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(Color), "0, 128, 64")]
		public Color GridColor
		{
			get { return gridPen.Color; }
			set
			{
				Dispose(gridPen);
				gridPen = new Pen(value, 1);
				Invalidate();
			}
		}
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(100)]
		public int MaximumElements
		{
			get { return maxElements; }
			set
			{
				if (maxElements != value)
				{
					maxElements = value;
					// The number of gaps between samples changed, so the horizontal step is
					// recomputed.
					UpdateElementWidth();
					Invalidate();
				}
			}
		}
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(31)]
		public int GridHeight
		{
			get { return gridHeight; }
			set
			{
				if (gridHeight != value)
				{
					gridHeight = value;
					Invalidate();
				}
			}
		}
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("#")]
		public string Format
		{
			get { return format; }
			set { format = value; }
		}
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(Color), "Color.White")]
		public Color LegendColor
		{
			get { return legendPen.Color; }
			set
			{
				Dispose(legendPen);
				legendPen = new Pen(value, 1);
				Dispose(legendBrush);
				legendBrush = new SolidBrush(value);
				DestroyLegendBitmap();
				this.Invalidate();
			}
		}
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public bool ShowLegend
		{
			get { return showLegend; }
			set
			{
				if (showLegend != value)
				{
					showLegend = value;
					DestroyLegendBitmap();
					Invalidate();
				}
			}
		}
		[DefaultValue(false)]
		[AmbientValue(false)]
		[Browsable(false)]
		public new bool TabStop
		{
			get { return base.TabStop; }
			// Any assigned value is ignored; the control never takes a tab stop.
			set { base.TabStop = false; }
		}
		[DefaultValue(0)]
		[AmbientValue(0)]
		[Browsable(false)]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(Color), "Color.Yellow")]
		public Color YLabelColor
		{
			get { return yLabelPen.Color; }
			set
			{
				Dispose(yLabelPen);
				yLabelPen = new Pen(value, 1);
				Dispose(yLabelBrush);
				yLabelBrush = new SolidBrush(value);
				DestroyYLabelBitmap();
				this.Invalidate();
			}
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(decimal), "100")]
		public decimal Maximum
		{
			get { return max; }
			set
			{
				if (max != value)
				{
					max = value;
					// The y label width depends on the text of the max value, so the width, the
					// vertical scale and both cached bitmaps are redone.
					UpdateYLabelWidth();
					UpdateHeightRatio();
					DestroyYLabelBitmap();
					DestroyChartBitmap();
					Invalidate();
				}
			}
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(decimal), "0")]
		public decimal Minimum
		{
			get { return min; }
			set
			{
				if (min != value)
				{
					min = value;
					UpdateYLabelWidth();
					UpdateHeightRatio();
					DestroyYLabelBitmap();
					DestroyChartBitmap();
					Invalidate();
				}
			}
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public bool ShowYLabel
		{
			get { return showYLabel; }
			set
			{
				showYLabel = value;
				UpdateYLabelWidth();
				DestroyYLabelBitmap();
				DestroyChartBitmap();
				Invalidate();
			}
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("%")]
		public string Units
		{
			get { return units; }
			set
			{
				if (units != value)
				{
					units = value;
					UpdateYLabelWidth();
					DestroyYLabelBitmap();
					DestroyChartBitmap();
					Invalidate();
				}
			}
		}
		[Browsable (true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public bool Relative
		{
			get { return relative; }
			set
			{
				if (relative != value)
				{
					relative = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Labels must be unique by string equality, or an Exception is thrown. The array is copied
		/// into one a slot longer, with the new line appended at the end. The legend bitmap is
		/// dropped because its size depends on the labels.
		/// </summary>
		public Line AddLine(string label, Color color)
		{
			for (int t1 = 0; t1 < lines.Length; t1++)
				if (lines[t1].Label == label)
					throw new Exception("Line already exists");
			
			Line[] newLines = new Line[lines.Length + 1];
			
			int t;
			for (t = 0; t < lines.Length; t++)
				newLines[t] = lines[t];
			
			Line line = new Line(label, color, this);
			newLines[t] = line;
			lines = newLines;
			DestroyLegendBitmap();
			Invalidate();
			
			return line;
		}
		public Line GetLine(string label)
		{
			for (int t = 0; t < lines.Length; t++)
				if (lines[t].Label == label)
					return lines[t];
			
			throw new Exception("Line not found");
		}
		public Line GetLine(int index)
		{
			// Only the upper bound is checked. A negative index reaches the array access and
			// throws IndexOutOfRangeException instead.
			if (index <= lines.Length - 1)
				return lines[index];
			throw new Exception("Line not found");
		}
		/// <summary>
		/// Finds the line by reference and rebuilds the array without it, keeping the order of the
		/// others. The removed line is disposed, so its Pen and Brush become null.
		/// </summary>
		public void RemoveLine(Line line)
		{
			int t1 = -1;
			for (int t = 0; t < lines.Length; t++)
				if (lines[t] == line)
					t1 = t;
			if (t1 == -1)
				throw new Exception("Line not found");
			
			Line[] newLines = new Line[lines.Length - 1];
			
			int t2 = 0;
			for (int t = 0; t < lines.Length; t++)
			{
				if (t != t1)
					newLines[t2++] = lines[t];
			}
			
			lines = newLines;
			line.Dispose();
			DestroyLegendBitmap();
			Invalidate();
		}
		public void Clear()
		{
			lines = new Line[] {};
		}

		/// <summary>
		/// The order matters: UpdateYLabelWidth sets chartWidth and columnWidth, and
		/// UpdateHeightRatio uses the new height. The bitmaps are dropped because they were sized
		/// for the old client area. Any exception is caught and ignored.
		/// </summary>
		private void ChartCtrl_Resize(object sender, EventArgs e)
		{
			try
			{
				UpdateYLabelWidth();
				UpdateHeightRatio();
				DestroyYLabelBitmap();
				DestroyChartBitmap();
				Invalidate();
			}
			catch (Exception)
			{
			}
		}
		private void tmr_Tick(object sender, EventArgs e)
		{
			try
			{
				gridOffset++;
				
				if (gridOffset == gridHeight)
					gridOffset = 0;
				
				for (int t = 0; t < lines.Length; t++)
				{
					decimal v = lines[t].Value;
					
					// Example: a first tick with v = 50 sets min 40 and max 60. A later v = 70
					// gives max(60, 84) = 84 and min(40, 56) = 40. A negative v swaps the factors:
					// v = -10 gives min -12 and max -8. The flag is cleared after the first line,
					// so with several lines only the first line's value starts from scratch.
					if (relative)
					{
						decimal minValue;
						if (isFirstTimerTick)
						{
							// When v is 0 the else branches give min 0 and max 0.
							// UpdateHeightRatio then keeps the previous ratio because the range is
							// zero.
							if (v > 0)
								minValue = v * 0.8M;
							else
								minValue = v * 1.2M;
						}
						else
						{
							if (v > 0)
								minValue = Math.Min(min, v * 0.8M);
							else
								minValue = Math.Min(min, v * 1.2M);
						}
						
						decimal maxValue;
						if (isFirstTimerTick)
						{
							if (v > 0)
								maxValue = v * 1.2M;
							else
								maxValue = v * 0.8M;
						}
						else
						{
							if (v > 0)
								maxValue = Math.Max(max, v * 1.2M);
							else
								maxValue = Math.Max(max, v * 0.8M);
						}
						
						UpdateMinMax(minValue, maxValue);
						
						isFirstTimerTick = false;
					}
					
					// The newest sample goes to index 0. Once the count passes maxElements, the
					// entry at index maxElements is removed, bringing the count back to
					// maxElements.
					lines[t].Data.Insert(0, v);
					if (lines[t].Data.Count > maxElements)
						lines[t].Data.RemoveAt(maxElements);
				}
				// Skips repainting while the control has no area, such as when minimized.
				if ((this.ClientSize.Width > 0) && (this.ClientSize.Height > 0))
					this.Invalidate();
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// All chart drawing happens in the background pass. Exceptions are caught and ignored, so
		/// a failed paint simply leaves whatever was drawn so far.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			try
			{
				if ((this.ClientSize.Width == 0) || (this.ClientSize.Height == 0))
					return;

				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				// A width of 0 while labels are shown means it has not been measured yet, for
				// example before the first resize.
				if (showYLabel)
					if (yLabelWidth == 0)
						UpdateYLabelWidth();

				if ((showYLabel) && (yLabelWidth > 0))
				{
					if (yLabelBmp == null)
						CreateYLabelBitmap();
					e.Graphics.DrawImage(yLabelBmp, 0, 0);
				}

				if (showLegend)
					if (legendBmp == null)
						CreateLegendBitmap();

				DrawBackground(e.Graphics);
				DrawPoints(e.Graphics);
				DrawCurrentValue(e.Graphics);

				if (showLegend)
					if (lines.Length > 0)
					{
						// The legend sits 5 px above the bottom edge and 5 px right of the label
						// column.
						int legendOffsetY = this.ClientSize.Height - legendBmp.Height - 5;
						if (showYLabel)
							e.Graphics.DrawImage(legendBmp, yLabelWidth + 5, legendOffsetY);
						else
							e.Graphics.DrawImage(legendBmp, 5, legendOffsetY);
					}
			}
			catch (Exception)
			{
			}
		}
		
		private void CreateChartBitmap()
		{
			if ((this.ClientSize.Width == 0) || (this.ClientSize.Height == 0))
				return;
			
			DestroyChartBitmap();
			DrawChart();
		}
		/// <summary>
		/// Draws the same background, points and value text as OnPaintBackground, but into
		/// chartBmp. The bitmap is created at chartWidth by client height if absent.
		/// </summary>
		private void DrawChart()
		{
			if (chartBmp == null)
				chartBmp = new Bitmap(chartWidth, this.ClientSize.Height);
			using (Graphics g = Graphics.FromImage(chartBmp))
			{
				DrawBackground(g);
				DrawPoints(g);
				DrawCurrentValue(g);
			}
		}
		private void DrawBackground(Graphics g)
		{
			int x = yLabelWidth;
			g.FillRectangle(backBrush, x, 0, chartWidth, this.ClientSize.Height);
			
			Point s = new Point();
			Point e = new Point();
			
			// Draws horizontal lines upward from the bottom every gridHeight pixels until they
			// pass the top. Example: height 100 and gridHeight 12 give y = 88, 76, …, 4, which is
			// 8 lines.
			for (int t = 1; ; t++)
			{
				s.X = x;
				e.X = x + chartWidth - 1;
				e.Y = s.Y = this.ClientSize.Height - t * gridHeight;
				if (s.Y < 0)
					break;
				else g.DrawLine(gridPen, s, e);
			}
		}
		/// <summary>
		/// Data[0] goes at x = w - 1, and each older sample steps left by columnWidth. The x
		/// position is accumulated as a float and then truncated, so the step does not drift. With
		/// maxElements samples the oldest lands at w - 1 - chartWidth = yLabelWidth - 1. For y, min
		/// maps to the bottom row and max to row 0. Example: height 101, range 0..100, ratio 1,
		/// value 25 gives y = 75.
		/// </summary>
		private void DrawPoints(Graphics g)
		{
			int w = this.ClientSize.Width;
			
			for (int t = 0; t < lines.Length; t++)
			{
				// This return leaves the whole method, not just this line, when a line has fewer
				// than two samples. DrawLines needs at least two points.
				if (lines[t].Data.Count < 2)
					return;
				
				Point[] points = new Point[lines[t].Data.Count];
				float ofs = w - 1;
				int pX = w - 1;
				for (int t2 = 0; t2 < points.Length; t2++)
				{
					int pY = (int)((this.ClientSize.Height - 1) - (lines[t].Data[t2] - min) * heightRatio);
					points[t2] = new Point(pX, pY);
					ofs -= columnWidth;
					pX = (int)ofs;
				}
				
				g.DrawLines(lines[t].Pen, points);
			}
		}
		/// <summary>
		/// One line is shown as "Current Value: x" in the y-label color. Several lines are shown as
		/// "label: x" in each line's own color, stacked downward. Every text is right-aligned 5 px
		/// from the right edge. Units follow the number after a space, except "%", which follows
		/// directly.
		/// </summary>
		private void DrawCurrentValue(Graphics g)
		{
			int w = this.ClientSize.Width;
			int y = 0;
			if (lines.Length == 1)
			{
				Line line = lines[0];
				if (line.Data.Count < 1)
					return;
				String value = "Current Value: " + ToString(line.Value);
				if (!String.IsNullOrEmpty(units))
				{
					string space = String.Empty;
					if ((!String.IsNullOrEmpty(units)) && (units != "%"))
						space = " ";
					value += space + units;
				}
				SizeF size = g.MeasureString(value, this.Font);
				int x = this.ClientSize.Width - (int)size.Width - 1 - 4;

				g.DrawString(value, this.Font, yLabelBrush, x, y);
			}
			else
			{
				for (int t = 0; t < lines.Length; t++)
				{
					Line line = lines[t];
					// As in DrawPoints, a line with no samples ends the loop for all lines after
					// it too.
					if (line.Data.Count < 1)
						return;
					String value = String.Format("{0}: {1}", line.Label, ToString(line.Value));
					if (!String.IsNullOrEmpty(units))
					{
						string space = String.Empty;
						if ((!String.IsNullOrEmpty(units)) && (units != "%"))
							space = " ";
						value += space + units;
					}
					SizeF size = g.MeasureString(value, this.Font);
					int x = this.ClientSize.Width - (int)size.Width - 1 - 4;

					g.DrawString(value, this.Font, line.Brush, x, y);

					y += (int)size.Height + 1 + 4;
				}
			}
		}
		
		/// <summary>
		/// The max and min labels are right-aligned to each other: the wider one starts at x = 0
		/// and the narrower is shifted by the width difference. Max goes at the top and min at the
		/// bottom; the max label's height is used for both. A vertical line at the right edge marks
		/// the axis.
		/// </summary>
		private void CreateYLabelBitmap()
		{
			if ((this.ClientSize.Width == 0) || (this.ClientSize.Height == 0))
				return;
			
			Dispose(yLabelBmp);
			yLabelBmp = new Bitmap(yLabelWidth, this.ClientSize.Height);
			
			using (Graphics g = Graphics.FromImage(yLabelBmp))
			{
				g.FillRectangle(backBrush, 0, 0, yLabelWidth, this.ClientSize.Height);

				string space = String.Empty;
				if ((!String.IsNullOrEmpty(units)) && (units != "%"))
					space = " ";
				
				string maxString = ToString(max) + space + units;
				string minString = ToString(min) + space + units;
				
				SizeF maxLabelSize = g.MeasureString(maxString, this.Font);
				SizeF minLabelSize = g.MeasureString(minString, this.Font);
				
				if (maxLabelSize.Width > minLabelSize.Width)
				{
					g.DrawString(maxString, this.Font, yLabelBrush, 0, 0);
					g.DrawString(minString, this.Font, yLabelBrush, maxLabelSize.Width - minLabelSize.Width, this.ClientSize.Height - maxLabelSize.Height);
				}
				else
				{
					g.DrawString(maxString, this.Font, yLabelBrush, minLabelSize.Width - maxLabelSize.Width, 0);
					g.DrawString(minString, this.Font, yLabelBrush, 0, this.ClientSize.Height - maxLabelSize.Height);
				}
				
				g.DrawLine(yLabelPen, yLabelWidth - 1, 0, yLabelWidth - 1, this.ClientSize.Height);
			}
		}
		/// <summary>
		/// The first pass measures the labels to size the bitmap. Each row is the label height + 1
		/// + 2 px, plus 4 px overall. The width is the widest label + 1, plus 8, plus boxSize,
		/// where boxSize is the tallest label height + 1. Example: labels measuring 40×13 and 55×13
		/// give boxSize 14, height 16 + 16 + 4 = 36, and width 56 + 8 + 14 = 78. The second pass
		/// draws a color square and the label for each row.
		/// </summary>
		private void CreateLegendBitmap()
		{
			if ((this.ClientSize.Width == 0) || (this.ClientSize.Height == 0))
				return;

			int left = 0;
			int height = 0;
			int boxSize = 0;
			
			using (Graphics g = this.CreateGraphics())
			{
				for (int t = 0; t < lines.Length; t++)
				{
					SizeF size = g.MeasureString(lines[t].Label, this.Font);
					Size s = new Size((int)size.Width + 1, (int)size.Height + 1);
					height += s.Height + 2;
					left = Math.Max(left, s.Width);
					boxSize = Math.Max(boxSize, s.Height);
				}
				height += 4;
				left += 8 + boxSize;
			}

			Dispose(legendBmp);
			legendBmp = new Bitmap(left, height);
			
			using (Graphics g = Graphics.FromImage(legendBmp))
			{
				g.CompositingQuality = CompositingQuality.GammaCorrected;
				g.FillRectangle(legendBackBrush, 0, 0, legendBmp.Width, legendBmp.Height);
				g.DrawRectangle(legendPen, 0, 0, legendBmp.Width - 1, legendBmp.Height - 1);
				
				left = 2;
				int top = 2;

				for (int t = 0; t < lines.Length; t++)
				{
					g.FillRectangle(lines[t].Brush, left + 1, top + 1, boxSize, boxSize);
					g.DrawString(lines[t].Label, this.Font, legendBrush, left + 1 + boxSize + 1, top + 1);
					top += 2 + boxSize;
				}
			}
		}
		private void DestroyChartBitmap()
		{
			if (chartBmp != null)
			{
				chartBmp.Dispose();
				chartBmp = null;
			}
		}
		private void DestroyLegendBitmap()
		{
			if (legendBmp != null)
			{
				legendBmp.Dispose();
				legendBmp = null;
			}
		}
		private void DestroyYLabelBitmap()
		{
			if (yLabelBmp != null)
			{
				yLabelBmp.Dispose();
				yLabelBmp = null;
			}
		}
		
		/// <summary>
		/// Zero and an empty format use plain ToString. With the default "#" custom format, zero
		/// would otherwise format as an empty string.
		/// </summary>
		private string ToString(decimal v)
		{
			if ((v == 0) || (String.IsNullOrEmpty(format)))
				return v.ToString();
			return v.ToString(format);
		}
		/// <summary>
		/// maxElements points have maxElements - 1 gaps. For example, chartWidth 396 with 100
		/// elements gives 4 px. When maxElements is 1, the previous columnWidth is kept rather than
		/// dividing by zero.
		/// </summary>
		private void UpdateElementWidth()
		{
			float columns = maxElements - 1;
			if (columns != 0)
				columnWidth = chartWidth/columns;
		}
		/// <summary>
		/// Example: height 201 and range 0..100 give 2 px per unit. A zero range leaves the
		/// previous ratio in place.
		/// </summary>
		private void UpdateHeightRatio()
		{
			decimal t = max - min;
			if (t != 0)
				heightRatio = (this.ClientSize.Height - 1)/t;
		}
		/// <summary>
		/// The label column is as wide as the wider of the max and min labels plus 2 px, or 0 when
		/// labels are hidden. The chart takes the rest of the width, and columnWidth follows from
		/// that.
		/// </summary>
		private void UpdateYLabelWidth()
		{
			if (showYLabel)
			{
				string space = String.Empty;
				if ((!String.IsNullOrEmpty(units)) && (units != "%"))
					space = " ";

				string maxString = ToString(max) + space + units;
				string minString = ToString(min) + space + units;
				
				using (Graphics g = this.CreateGraphics())
				{
					yLabelWidth =
						Math.Max((int)g.MeasureString(maxString, this.Font).Width,
						         (int)g.MeasureString(minString, this.Font).Width) + 2;
				}
			}
			else
				yLabelWidth = 0;
			
			chartWidth = this.ClientSize.Width - yLabelWidth;
			UpdateElementWidth();
		}
		/// <summary>
		/// With "%" units the range stays fixed. Otherwise layout is rebuilt only if either bound
		/// changed. No repaint is requested here; the timer tick invalidates afterwards.
		/// </summary>
		private void UpdateMinMax(decimal newMinValue, decimal newMaxValue)
		{
			if (units == "%")
				return;

			bool change = false;
			if (newMinValue != min)
				change = true;
			if (newMaxValue != max)
				change = true;
			if (change)
			{
				min = newMinValue;
				max = newMaxValue;
				UpdateYLabelWidth();
				UpdateHeightRatio();
				DestroyYLabelBitmap();
				DestroyChartBitmap();
			}
		}
	}

	/// <summary>
	/// One chart series. It holds the caller-set current Value and the sampled history in Data,
	/// newest first. A width-2 pen and a matching brush are shared by the curve, the legend box and
	/// the value text.
	/// </summary>
	public class Line : IDisposable
	{
		private List<decimal> data = new List<decimal>();
		private decimal currentValue;

		private Pen pen;
		private Brush brush;
		private string label;
		private LineChartCtrl chartCtrl;
		
		public Line(string label, Color color, LineChartCtrl chartCtrl)
		{
			this.label = label;
			// Assigning through the Color setter creates both the pen and the brush, so they are
			// non-null until Dispose.
			this.Color = color;
			this.chartCtrl = chartCtrl;
		}
		public void Dispose()
		{
			if (pen != null)
			{
				pen.Dispose();
				pen = null;
			}
			if (brush != null)
			{
				brush.Dispose();
				brush = null;
			}
		}
		
		public List<decimal> Data
		{
			get { return data; }
		}
		public Color Color
		{
			get { return pen.Color; }
			set
			{
				if (pen != null)
					pen.Dispose();
				pen = new Pen(value, 2);
				if (brush != null)
					brush.Dispose();
				brush = new SolidBrush(value);
			}
		}
		public Pen Pen
		{
			get { return pen; }
		}
		public Brush Brush
		{
			get { return brush; }
		}
		public string Label
		{
			get { return label; }
			set { label = value; }
		}
		/// <summary>
		/// Callers set this at any time. It is read by each timer tick and by the current-value
		/// display.
		/// </summary>
		public decimal Value
		{
			get { return currentValue; }
			set { currentValue = value; }
		}
	}
}
