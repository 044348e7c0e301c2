/*
 * Banner control that draws into a cached bitmap and copies it to the screen in OnPaint. The
 * bitmap is rebuilt on every resize and on every appearance property set. It holds a three-colour
 * vertical gradient, twelve translucent sine curves near the bottom, and the text centred
 * horizontally below a top offset. The curves take fresh random amplitudes and frequencies each
 * time, so every rebuild draws different waves.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace ServerManager.Lib.Forms
{
	#region public class GradiantCtrl

	
	public class GradiantCtrl : CBCtrl
	{
        #region Private members

        private Bitmap bitmap;
        private int offsetFromBottom = 0;
        private string text;
        private Color color1 = Color.Red;
        private Color color2 = Color.Green;
        private Color color3 = Color.Blue;
        private int lineThickness = 1;
        private int alpha = 255;
        private int gradiantOffsetPercent = 25;
        private Padding padding = new Padding(5);
        private int marginTopOffsetPercent = 25;
        #endregion

        #region Constructor

        public GradiantCtrl()
		{
            Resize += new EventHandler(GradiantCtrl_Resize);

            // The control is double-buffered, user-painted and repainted on resize, and all of its
            // drawing comes from the bitmap.
            SetStyle(
                ControlStyles.AllPaintingInWmPaint | 
                ControlStyles.DoubleBuffer | 
                ControlStyles.UserPaint | 
                ControlStyles.ResizeRedraw,
                true);

            TabStop = false;

            // If creating the font throws, the inherited font stays.
            try
            {
                Font fnt = new Font("Arial", 12, FontStyle.Bold);
                if (fnt != null)
                    Font = fnt;
            }
            catch (Exception)
            {
            }

			ForeColor = Color.White;
            CreateBitmap();
        }

        void GradiantCtrl_Resize(object sender, EventArgs e)
        {
            CreateBitmap();
        }

        #endregion

        #region Paint event handler

        protected override void OnPaint(PaintEventArgs e)
		{
            // Nothing is drawn until CreateBitmap has succeeded once, for example while the size
            // is still zero.
            if (bitmap != null)
                e.Graphics.DrawImage(bitmap, 0, 0, ClientRectangle, GraphicsUnit.Pixel);
        }

        #endregion

        #region Properties

		[DefaultValue(typeof(Color), "Color.Red")]
		public Color Color1
		{
			get { return color1; }
			set { color1 = value; CreateBitmap(); Invalidate(); }
		}
		
        [DefaultValue(typeof(Color), "Color.Green")]
        public Color Color2
		{
			get { return color2; }
			set { color2 = value; CreateBitmap(); Invalidate(); }
		}
		
        [DefaultValue(typeof(Color), "Color.Blue")]
        public Color Color3
		{
			get { return color3; }
			set { color3 = value; CreateBitmap(); Invalidate(); }
		}
		
        [DefaultValue(1)]
        public int LineThickness
		{
			get { return lineThickness; }
			set { lineThickness = value; CreateBitmap(); Invalidate(); }
		}
		
        [DefaultValue(0)]
        public int OffsetFromBottom
		{
			get { return offsetFromBottom; }
			set { offsetFromBottom = value; CreateBitmap(); Invalidate(); }
		}

		/// <summary>
		/// Applies to the three gradient colours only. The waves use a fixed alpha of 64, and the
		/// text uses ForeColor as is.
		/// </summary>
		[DefaultValue(255)]
		public int Alpha
		{
			get { return alpha; }
			set { alpha = value; CreateBitmap(); Invalidate(); }
		}

		/// <summary>
		/// Position of Color2 as a percentage of the height: 25 places it a quarter of the way
		/// down.
		/// </summary>
		[DefaultValue(25)]
		public int GradiantOffsetPercent
		{
			get { return gradiantOffsetPercent; }
			set { gradiantOffsetPercent = value; CreateBitmap(); Invalidate(); }
		}

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
		{
			get { return text; }
			set { text = value; CreateBitmap(); Invalidate(); }
		}
		
        [AmbientValue(typeof(Font), "Arial, 14, style=Bold")]
		[DefaultValue(typeof(Font), "Arial, 14, style=Bold")]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; CreateBitmap(); Invalidate(); }
		}

		[AmbientValue(typeof(Color), "White")]
		[DefaultValue(typeof(Color), "White")]
        public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; CreateBitmap(); Invalidate(); }
		}

		/// <summary>
		/// Hides the base Margin. This value only sets the text padding used by CreateBitmap, not
		/// layout spacing.
		/// </summary>
		[AmbientValue(typeof(Padding), "5, 5, 5, 5")]
		[DefaultValue(typeof(Padding), "5, 5, 5, 5")]
		public Padding Margin
		{
			get { return padding; }
			set { padding = value; CreateBitmap(); Invalidate(); }
		}

		[AmbientValue(typeof(int), "25")]
		[DefaultValue(typeof(int), "25")]
		public int MarginTopOffsetPercent
		{
			get { return marginTopOffsetPercent; }
			set { marginTopOffsetPercent = value; CreateBitmap(); Invalidate(); }
		}

		/// <summary>
		/// The constructor starts with TabStop false, and TabStop and TabIndex are hidden from the
		/// property grid.
		/// </summary>
		[AmbientValue(false)]
		[DefaultValue(false)]
        [Browsable(false)]
        public new bool TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}

		[AmbientValue(0)]
		[DefaultValue(0)]
        [Browsable(false)]
        public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}
		
		#endregion

		#region Private members

		private void CreateBitmap()
		{
            // A zero-sized control keeps its previous bitmap, since a Bitmap cannot have zero
            // width or height.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return;

			if(bitmap != null)
				bitmap.Dispose();

			Graphics gShow = null;
			Graphics gHidden = null;

			// Reading Handle creates the window handle if it does not exist yet. The screen
			// Graphics only supplies the bitmap's resolution.
			gShow = Graphics.FromHwnd(Handle);
            bitmap = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, gShow);
			gShow.Dispose();
            
            gHidden = Graphics.FromImage(bitmap);
			gHidden.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw the background
            LinearGradientBrush linGrBrush = new LinearGradientBrush(
				ClientRectangle, color1, color2, LinearGradientMode.Vertical);

			Color[] colors = new Color[] 
				{
					Color.FromArgb(alpha, color1),
					Color.FromArgb(alpha, color2),
					Color.FromArgb(alpha, color3)
				};
		
			// Colour stops sit at the top, at gradiantOffsetPercent of the height and at the
			// bottom, so 25 gives 0, 0.25 and 1.
			float[] offsets = new float[]
				{
					0.0F,
					gradiantOffsetPercent / 100.0F,
					1.0F
				};

			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Positions = offsets;
			colorBlend.Colors = colors;
            linGrBrush.InterpolationColors = colorBlend;

			gHidden.FillRectangle(linGrBrush, ClientRectangle);

            // Draw the waves
            Pen pen = new Pen(new SolidBrush(Color.FromArgb(64, color2)), lineThickness);

            Random rnd = new Random();
            Random rnd2 = new Random();

            // Waves sit one tenth of the height plus OffsetFromBottom above the bottom edge. For
            // height 64 the offset is 6 and the baseline is at y 58 when OffsetFromBottom is 0.
            // The amplitude runs from 1 to 5, since Next excludes its upper bound. Heights under
            // 10 draw no waves.
            int offset = ClientRectangle.Height / 10;
            if (offset > 0)
            {
                int yOrigin = ClientRectangle.Height - (offset + offsetFromBottom);

                PointF[] points = new PointF[ClientRectangle.Width];
                // Each of the six rounds draws two curves. A frequency factor from 1 to 9 gives
                // that many half sine periods across the width, and the second curve inverts the
                // phase by negating x.
                for (int count = 0; count < 6; ++count)
                {
                    int wave = rnd.Next(1, offset);
                    double multiplier = (double)(rnd2.Next(1, 10) * Math.PI) / points.Length;
                    for (int x = 0; x < points.Length; x++)
                        points[x] = new PointF(x, yOrigin + (wave * (float)Math.Sin(x * multiplier)));
                    gHidden.DrawCurve(pen, points);

                    wave = rnd.Next(1, offset);
                    multiplier = (double)(rnd2.Next(1, 10) * Math.PI) / points.Length;
                    for (int x = 0; x < points.Length; x++)
                        points[x] = new PointF(x, yOrigin + (wave * (float)Math.Sin(-x * multiplier)));
                    gHidden.DrawCurve(pen, points);
                }
            }

			// Draw the text
			Brush fntBrush = new SolidBrush(ForeColor);
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;

            Rectangle textBounds = new Rectangle(
                padding.Left, padding.Top,
				ClientRectangle.Width - padding.Left - padding.Right,
				ClientRectangle.Height - padding.Top - padding.Bottom);
			// Text is measured within the padded width. Its top is MarginTopOffsetPercent of the
			// height but never above padding.Top, so height 64 at 25 percent gives 16.
			SizeF sz = gHidden.MeasureString(text, Font, textBounds.Width, fmt);
			int yOffset = (int)((marginTopOffsetPercent / (decimal)100) * ClientRectangle.Height);		// Margin from top
			yOffset = Math.Max(yOffset, padding.Top);
            Rectangle r = new Rectangle(textBounds.Left, yOffset, textBounds.Width, 1 + (int)sz.Height);
			gHidden.DrawString(text, Font, fntBrush, r, fmt); 

			gHidden.Dispose();
		}

        #endregion
	}

	#endregion
}
