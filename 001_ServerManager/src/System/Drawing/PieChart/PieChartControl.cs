// Stand-in for the PieChartControl of the outside pie chart library whose enums sit beside this file (that
// library is not served by any package registry here). Written from what this suite's code calls: it draws the
// slices of Values as a tilted pie with a rim of SliceRelativeHeight, displaced slices, edges and shadow, and
// shows a slice's tooltip under the mouse.
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace System.Drawing.PieChart
{
    public class PieChartControl : Control
    {
        private decimal[] values = new decimal[0];
        private float[] displacements = new float[0];
        private Color[] colors = new Color[0];
        private string[] texts = new string[0];
        private string[] toolTips = new string[0];
        private readonly ToolTip toolTip = new ToolTip();
        private int toolTipIndex = -1;
        private float initialAngle;
        private float sliceRelativeHeight;
        private float edgeLineWidth = 1F;
        private EdgeColorType edgeColorType = EdgeColorType.SystemColor;
        private ShadowStyle shadowStyle = ShadowStyle.NoShadow;

        public PieChartControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public decimal[] Values { get { return this.values; } set { this.values = value ?? new decimal[0]; this.Invalidate(); } }
        public float[] SliceRelativeDisplacements { get { return this.displacements; } set { this.displacements = value ?? new float[0]; this.Invalidate(); } }
        public Color[] Colors { get { return this.colors; } set { this.colors = value ?? new Color[0]; this.Invalidate(); } }
        public string[] Texts { get { return this.texts; } set { this.texts = value ?? new string[0]; this.Invalidate(); } }
        public string[] ToolTips { get { return this.toolTips; } set { this.toolTips = value ?? new string[0]; } }
        public float InitialAngle { get { return this.initialAngle; } set { this.initialAngle = value; this.Invalidate(); } }
        /// <summary>Height of the pie's rim as a part of the pie's width (0 draws a flat pie).</summary>
        public float SliceRelativeHeight { get { return this.sliceRelativeHeight; } set { this.sliceRelativeHeight = Math.Max(0F, Math.Min(0.5F, value)); this.Invalidate(); } }
        public float EdgeLineWidth { get { return this.edgeLineWidth; } set { this.edgeLineWidth = Math.Max(0F, value); this.Invalidate(); } }
        public EdgeColorType EdgeColorType { get { return this.edgeColorType; } set { this.edgeColorType = value; this.Invalidate(); } }
        public ShadowStyle ShadowStyle { get { return this.shadowStyle; } set { this.shadowStyle = value; this.Invalidate(); } }

        private struct Slice { public int Index; public float Start, Sweep; public RectangleF Top; }

        /// <summary>Each positive value's slice: start angle, sweep and (displaced) top ellipse.</summary>
        private List<Slice> Layout(out RectangleF pie, out float rim)
        {
            List<Slice> slices = new List<Slice>();
            decimal total = 0;
            foreach (decimal v in this.values) if (v > 0) total += v;
            float maxDisp = 0;
            foreach (float d in this.displacements) maxDisp = Math.Max(maxDisp, d);
            float w = this.ClientSize.Width - 2, h = this.ClientSize.Height - 2;
            // The pie tilts so its height is half its width; the rim and the displacement take their share.
            float width = Math.Min(w / (1 + 2 * maxDisp), h / (0.5F + this.sliceRelativeHeight + maxDisp));
            width = Math.Max(1, width);
            rim = width * this.sliceRelativeHeight;
            pie = new RectangleF((this.ClientSize.Width - width) / 2, (this.ClientSize.Height - width * 0.5F - rim) / 2, width, width * 0.5F);
            if (total <= 0) return slices;
            float angle = this.initialAngle;
            for (int i = 0; i < this.values.Length; i++)
            {
                if (this.values[i] <= 0) continue;
                float sweep = (float)(this.values[i] / total * 360M);
                float disp = i < this.displacements.Length ? this.displacements[i] : 0;
                double mid = (angle + sweep / 2) * Math.PI / 180;
                RectangleF top = pie;
                top.Offset((float)Math.Cos(mid) * disp * pie.Width, (float)Math.Sin(mid) * disp * pie.Height);
                slices.Add(new Slice { Index = i, Start = angle, Sweep = sweep, Top = top });
                angle += sweep;
            }
            return slices;
        }

        private Color SliceColor(int i) { return i < this.colors.Length ? this.colors[i] : Color.FromArgb(255, (i * 70) % 255, (i * 130) % 255, (i * 190) % 255); }

        private Color EdgeColor(Color surface)
        {
            switch (this.edgeColorType)
            {
                case EdgeColorType.SystemColor: return SystemColors.WindowText;
                case EdgeColorType.SurfaceColor: return surface;
                case EdgeColorType.DarkerThanSurface: return ControlPaint.Dark(surface);
                case EdgeColorType.DarkerDarkerThanSurface: return ControlPaint.DarkDark(surface);
                case EdgeColorType.LighterThanSurface: return ControlPaint.Light(surface);
                case EdgeColorType.LighterLighterThanSurface: return ControlPaint.LightLight(surface);
                case EdgeColorType.Contrast: return surface.GetBrightness() > 0.5 ? ControlPaint.Dark(surface) : ControlPaint.Light(surface);
                case EdgeColorType.EnhancedContrast: return surface.GetBrightness() > 0.5 ? ControlPaint.DarkDark(surface) : ControlPaint.LightLight(surface);
                case EdgeColorType.FullContrast: return surface.GetBrightness() > 0.5 ? Color.Black : Color.White;
                default: return Color.Transparent;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            RectangleF pie;
            float rim;
            List<Slice> slices = this.Layout(out pie, out rim);
            if (this.shadowStyle != ShadowStyle.NoShadow && slices.Count > 0)
            {
                RectangleF s = pie;
                s.Offset(rim * 0.3F + 2, rim + 3);
                using (SolidBrush b = new SolidBrush(Color.FromArgb(this.shadowStyle == ShadowStyle.GradualShadow ? 40 : 70, Color.Black))) g.FillEllipse(b, s);
            }
            // The rim: each slice's top ellipse repeated downwards in a darker shade, from the bottom up.
            for (int step = (int)Math.Ceiling(rim); step > 0; step--)
            {
                foreach (Slice sl in slices)
                {
                    RectangleF r = sl.Top;
                    r.Offset(0, step);
                    Color c = this.SliceColor(sl.Index);
                    Color dark = this.shadowStyle == ShadowStyle.GradualShadow && rim > 0
                        ? ControlPaint.Dark(c, 0.2F + 0.3F * step / rim) : ControlPaint.Dark(c);
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(c.A, dark))) g.FillPie(b, r.X, r.Y, r.Width, r.Height, sl.Start, sl.Sweep);
                }
            }
            foreach (Slice sl in slices)
            {
                Color c = this.SliceColor(sl.Index);
                using (SolidBrush b = new SolidBrush(c)) g.FillPie(b, sl.Top.X, sl.Top.Y, sl.Top.Width, sl.Top.Height, sl.Start, sl.Sweep);
                if (this.edgeColorType != EdgeColorType.NoEdge && this.edgeLineWidth > 0)
                    using (Pen p = new Pen(this.EdgeColor(c), this.edgeLineWidth)) g.DrawPie(p, sl.Top.X, sl.Top.Y, sl.Top.Width, sl.Top.Height, sl.Start, sl.Sweep);
            }
            // Slice texts at the middle of each slice.
            foreach (Slice sl in slices)
            {
                if (sl.Index >= this.texts.Length || string.IsNullOrEmpty(this.texts[sl.Index])) continue;
                double mid = (sl.Start + sl.Sweep / 2) * Math.PI / 180;
                PointF center = new PointF(sl.Top.X + sl.Top.Width / 2, sl.Top.Y + sl.Top.Height / 2);
                PointF at = new PointF(center.X + (float)Math.Cos(mid) * sl.Top.Width / 4, center.Y + (float)Math.Sin(mid) * sl.Top.Height / 4);
                SizeF size = g.MeasureString(this.texts[sl.Index], this.Font);
                using (SolidBrush b = new SolidBrush(this.ForeColor)) g.DrawString(this.texts[sl.Index], this.Font, b, at.X - size.Width / 2, at.Y - size.Height / 2);
            }
        }

        /// <summary>The slice under a point of the control's top surface, or -1.</summary>
        public int FindSlice(Point p)
        {
            RectangleF pie;
            float rim;
            foreach (Slice sl in this.Layout(out pie, out rim))
            {
                float cx = sl.Top.X + sl.Top.Width / 2, cy = sl.Top.Y + sl.Top.Height / 2;
                float dx = (p.X - cx) / (sl.Top.Width / 2), dy = (p.Y - cy) / (sl.Top.Height / 2);
                if (dx * dx + dy * dy > 1) continue;
                double a = Math.Atan2(dy * sl.Top.Height, dx * sl.Top.Width) * 180 / Math.PI;
                double rel = ((a - sl.Start) % 360 + 720) % 360;
                if (rel <= sl.Sweep) return sl.Index;
            }
            return -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int i = this.FindSlice(e.Location);
            if (i == this.toolTipIndex) return;
            this.toolTipIndex = i;
            if (i >= 0 && i < this.toolTips.Length && !string.IsNullOrEmpty(this.toolTips[i])) this.toolTip.SetToolTip(this, this.toolTips[i]);
            else this.toolTip.SetToolTip(this, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) this.toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
