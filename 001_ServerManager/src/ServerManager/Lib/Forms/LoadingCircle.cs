using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
	/// <summary>
	/// Busy indicator: a ring of spokes around the centre. While Active, the highlighted spoke
	/// moves one step round every RotationSpeed milliseconds, the spokes behind it fading to Color.
	/// </summary>
	public class LoadingCircle : Control
	{
		public enum StylePresets
		{
			MacOSX,
			Firefox,
			IE7,
			Custom
		}

		private readonly Timer timer = new Timer();
		private bool active;
		private Color color = Color.DarkGray;
		private Color activeColor = Color.DarkGray;
		private int innerCircleRadius = 8;
		private int outerCircleRadius = 10;
		private int numberSpoke = 10;
		private int spokeThickness = 4;
		private int position;
		private StylePresets stylePreset = StylePresets.Custom;

		public LoadingCircle()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			timer.Interval = 100;
			timer.Tick += delegate
			{
				position = (position + 1) % numberSpoke;
				Invalidate();
			};
		}

		[DefaultValue(false)]
		public bool Active
		{
			get { return active; }
			set
			{
				active = value;
				timer.Enabled = value;
				Invalidate();
			}
		}

		/// <summary>The colour the spokes fade to.</summary>
		public Color Color
		{
			get { return color; }
			set { color = value; Invalidate(); }
		}

		/// <summary>The colour of the leading spoke while Active.</summary>
		public Color ActiveColor
		{
			get { return activeColor; }
			set { activeColor = value; Invalidate(); }
		}

		public int InnerCircleRadius
		{
			get { return innerCircleRadius; }
			set { innerCircleRadius = Math.Max(0, value); Invalidate(); }
		}

		public int OuterCircleRadius
		{
			get { return outerCircleRadius; }
			set { outerCircleRadius = Math.Max(0, value); Invalidate(); }
		}

		public int NumberSpoke
		{
			get { return numberSpoke; }
			set
			{
				numberSpoke = Math.Max(1, value);
				position %= numberSpoke;
				Invalidate();
			}
		}

		public int SpokeThickness
		{
			get { return spokeThickness; }
			set { spokeThickness = Math.Max(1, value); Invalidate(); }
		}

		/// <summary>Milliseconds between two steps of the rotation.</summary>
		public int RotationSpeed
		{
			get { return timer.Interval; }
			set { if (value > 0) timer.Interval = value; }
		}

		/// <summary>
		/// Setting a preset other than Custom sets the spoke count, thickness and radii.
		/// </summary>
		public StylePresets StylePreset
		{
			get { return stylePreset; }
			set
			{
				stylePreset = value;
				switch (value)
				{
					case StylePresets.MacOSX:
						SetShape(12, 2, 5, 11);
						break;
					case StylePresets.Firefox:
						SetShape(9, 4, 6, 7);
						break;
					case StylePresets.IE7:
						SetShape(24, 4, 7, 9);
						break;
				}
			}
		}

		private void SetShape(int spokes, int thickness, int inner, int outer)
		{
			NumberSpoke = spokes;
			SpokeThickness = thickness;
			InnerCircleRadius = inner;
			OuterCircleRadius = outer;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			PointF centre = new PointF(Width / 2f, Height / 2f);
			for (int i = 0; i < numberSpoke; i++)
			{
				// Spoke i is drawn 'age' steps behind the leading one; older spokes are paler.
				int age = (position - i + numberSpoke) % numberSpoke;
				Color c = active ? Fade(activeColor, color, age) : color;
				double angle = 2 * Math.PI * i / numberSpoke;
				float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
				using (Pen pen = new Pen(c, spokeThickness))
				{
					pen.StartCap = LineCap.Round;
					pen.EndCap = LineCap.Round;
					e.Graphics.DrawLine(pen,
						centre.X + innerCircleRadius * cos, centre.Y + innerCircleRadius * sin,
						centre.X + outerCircleRadius * cos, centre.Y + outerCircleRadius * sin);
				}
			}
		}

		private Color Fade(Color from, Color to, int age)
		{
			int alpha = Math.Max(40, 255 - age * 215 / Math.Max(1, numberSpoke - 1));
			Color c = age == 0 ? from : to;
			return Color.FromArgb(alpha, c);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			int d = (outerCircleRadius + spokeThickness) * 2;
			return new Size(d, d);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
