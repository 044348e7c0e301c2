// Stand-in for AquaControls, which no package registry serves here: the round dial gauge the
// throughput view shows, drawn with GDI+ (a dial face in DialColor, a scale from MinValue to
// MaxValue, a needle at Value, a mark at RecommendedValue and DialText under the hub).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AquaControls
{
    public class AquaGauge : UserControl
    {
        private const float START_ANGLE = 135f;
        private const float SWEEP_ANGLE = 270f;

        private float minValue;
        private float maxValue = 100f;
        private float value;
        private float recommendedValue;
        private float thresholdPercent;
        private float glossiness = 70f;
        private Color dialColor = Color.Lavender;
        private string dialText;

        public AquaGauge()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
        }

        [DefaultValue(0f)]
        public float MinValue { get { return minValue; } set { minValue = value; Invalidate(); } }

        [DefaultValue(100f)]
        public float MaxValue { get { return maxValue; } set { maxValue = value; Invalidate(); } }

        /// <summary>
        /// The value the needle shows, kept within MinValue and MaxValue.
        /// </summary>
        public float Value
        {
            get { return value; }
            set { this.value = Math.Max(minValue, Math.Min(maxValue, value)); Invalidate(); }
        }

        public float RecommendedValue { get { return recommendedValue; } set { recommendedValue = value; Invalidate(); } }

        /// <summary>
        /// Width, in percent of the scale, of the band drawn around RecommendedValue (0 draws none).
        /// </summary>
        public float ThresholdPercent { get { return thresholdPercent; } set { thresholdPercent = value; Invalidate(); } }

        /// <summary>
        /// Strength of the highlight on the dial face, 0 to 100.
        /// </summary>
        public float Glossiness { get { return glossiness; } set { glossiness = Math.Max(0f, Math.Min(100f, value)); Invalidate(); } }

        public Color DialColor { get { return dialColor; } set { dialColor = value; Invalidate(); } }

        public string DialText { get { return dialText; } set { dialText = value; Invalidate(); } }

        private float AngleOf(float v)
        {
            float span = maxValue - minValue;
            float share = span <= 0 ? 0 : (v - minValue) / span;
            return START_ANGLE + SWEEP_ANGLE * Math.Max(0f, Math.Min(1f, share));
        }

        private static PointF OnCircle(PointF c, float r, float angle)
        {
            double rad = angle * Math.PI / 180.0;
            return new PointF(c.X + (float)(r * Math.Cos(rad)), c.Y + (float)(r * Math.Sin(rad)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            float d = Math.Min(ClientSize.Width, ClientSize.Height) - 2;
            if (d <= 4) return;
            RectangleF face = new RectangleF((ClientSize.Width - d) / 2f, (ClientSize.Height - d) / 2f, d, d);
            PointF c = new PointF(face.X + d / 2f, face.Y + d / 2f);
            float r = d / 2f;

            using (Brush b = new SolidBrush(dialColor)) g.FillEllipse(b, face);
            int alpha = (int)(glossiness * 1.2f);
            using (Brush gloss = new LinearGradientBrush(face, Color.FromArgb(alpha, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical))
                g.FillEllipse(gloss, face.X + d * 0.1f, face.Y + d * 0.05f, d * 0.8f, d * 0.5f);
            using (Pen rim = new Pen(Color.DimGray, 2f)) g.DrawEllipse(rim, face);

            if (thresholdPercent > 0)
            {
                float half = (maxValue - minValue) * thresholdPercent / 200f;
                float a1 = AngleOf(recommendedValue - half), a2 = AngleOf(recommendedValue + half);
                using (Pen band = new Pen(Color.FromArgb(160, Color.LimeGreen), Math.Max(2f, d * 0.06f)))
                    g.DrawArc(band, face.X + d * 0.12f, face.Y + d * 0.12f, d * 0.76f, d * 0.76f, a1, Math.Max(1f, a2 - a1));
            }

            using (Pen tick = new Pen(Color.Black, 1f))
            {
                for (int i = 0; i <= 10; i++)
                {
                    float a = START_ANGLE + SWEEP_ANGLE * i / 10f;
                    g.DrawLine(tick, OnCircle(c, r * 0.8f, a), OnCircle(c, r * 0.92f, a));
                }
            }

            if (!string.IsNullOrEmpty(dialText))
            {
                using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center })
                    g.DrawString(dialText, Font, Brushes.Black, new PointF(c.X, c.Y + r * 0.35f), sf);
            }

            using (Pen needle = new Pen(Color.Black, Math.Max(1.5f, d * 0.03f)))
            {
                needle.EndCap = LineCap.Triangle;
                g.DrawLine(needle, c, OnCircle(c, r * 0.75f, AngleOf(value)));
            }
            float hub = Math.Max(3f, d * 0.08f);
            g.FillEllipse(Brushes.Black, c.X - hub / 2f, c.Y - hub / 2f, hub, hub);
        }
    }
}
