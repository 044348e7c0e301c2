// Stand-in for ActiproSoftware's Drawing and WinUICore types (gradients, color schemes, the renderers the bars and
// docking use), which no package registry serves here. The renderers become WinForms ToolStrip renderers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ActiproSoftware.Drawing
{
    public enum WindowsColorSchemeType { Default, WindowsClassic, HomeStead, Metallic, NormalColor }
    public enum BackgroundFillRotationType { None, RotateFlipZ, RotateFlipZ90, Rotate90, Rotate180, Rotate270 }

    /// <summary>A color at a position (0..1) along a gradient.</summary>
    public class LinearGradientColorPosition
    {
        public LinearGradientColorPosition() { }
        public LinearGradientColorPosition(Color color, float position) { this.Color = color; this.Position = position; }
        public Color Color { get; set; }
        public float Position { get; set; }
    }

    /// <summary>A background fill running from a start color through intermediate colors to an end color.</summary>
    public class MultiColorLinearGradient
    {
        public MultiColorLinearGradient() { this.IntermediateColors = new LinearGradientColorPosition[0]; }
        public MultiColorLinearGradient(Color start, Color end) : this() { this.StartColor = start; this.EndColor = end; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public float Angle { get; set; }
        public BackgroundFillRotationType RotationType { get; set; }
        public LinearGradientColorPosition[] IntermediateColors { get; set; }

        /// <summary>Fills the rectangle with the gradient.</summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0) return;
            using (LinearGradientBrush b = new LinearGradientBrush(bounds, this.StartColor, this.EndColor, this.Angle))
            {
                LinearGradientColorPosition[] mid = this.IntermediateColors ?? new LinearGradientColorPosition[0];
                if (mid.Length > 0)
                {
                    ColorBlend blend = new ColorBlend(mid.Length + 2);
                    blend.Colors[0] = this.StartColor;
                    blend.Positions[0] = 0f;
                    for (int i = 0; i < mid.Length; i++)
                    {
                        blend.Colors[i + 1] = mid[i].Color;
                        blend.Positions[i + 1] = Math.Max(0f, Math.Min(1f, mid[i].Position));
                    }
                    blend.Colors[mid.Length + 1] = this.EndColor;
                    blend.Positions[mid.Length + 1] = 1f;
                    b.InterpolationColors = blend;
                }
                g.FillRectangle(b, bounds);
            }
        }
    }

    /// <summary>The colors the renderers draw with.</summary>
    public class WindowsColorScheme
    {
        public WindowsColorScheme() : this(WindowsColorSchemeType.Default) { }
        public WindowsColorScheme(WindowsColorSchemeType type) { this.ColorSchemeType = type; }
        public WindowsColorSchemeType ColorSchemeType { get; private set; }
        public static WindowsColorScheme WindowsDefault { get { return new WindowsColorScheme(WindowsColorSchemeType.Default); } }
        public static WindowsColorScheme WindowsClassic { get { return new WindowsColorScheme(WindowsColorSchemeType.WindowsClassic); } }
    }
}

namespace ActiproSoftware.WinUICore
{
    [Flags] public enum InvalidationTypes { None = 0, Layout = 1, Paint = 2, All = 3 }
    public enum InvalidationLevels { None, Minimal, All }

    /// <summary>The color scheme shared by every renderer of the application.</summary>
    public static class UIRendererManager
    {
        private static ActiproSoftware.Drawing.WindowsColorScheme colorScheme = new ActiproSoftware.Drawing.WindowsColorScheme();
        public static event EventHandler ColorSchemeChanged;
        public static ActiproSoftware.Drawing.WindowsColorScheme ColorScheme
        {
            get { return colorScheme; }
            set
            {
                colorScheme = value ?? new ActiproSoftware.Drawing.WindowsColorScheme();
                if (ColorSchemeChanged != null) ColorSchemeChanged(null, EventArgs.Empty);
                foreach (Form f in Application.OpenForms) f.Invalidate(true);
            }
        }
    }
}

namespace ActiproSoftware.UIStudio.Bar
{
    using ActiproSoftware.Drawing;

    /// <summary>How a bar manager draws its bars: made into a ToolStrip renderer for the WinForms strips.</summary>
    public abstract class BarRenderer
    {
        public MultiColorLinearGradient MenuDefaultImageColumnBackgroundFill { get; set; }
        public MultiColorLinearGradient ToolBarDefaultBackgroundFill { get; set; }
        public MultiColorLinearGradient ToolBarDefaultCommandLinkSelectedBackgroundFill { get; set; }
        public MultiColorLinearGradient ToolBarDefaultOptionsButtonBackgroundFill { get; set; }
        internal abstract ToolStripRenderer CreateToolStripRenderer();
    }

    public class VisualStudio2002BarRenderer : BarRenderer
    {
        public VisualStudio2002BarRenderer() { }
        public VisualStudio2002BarRenderer(WindowsColorSchemeType type) { }
        internal override ToolStripRenderer CreateToolStripRenderer() { return new ToolStripSystemRenderer(); }
    }

    public class Office2003BarRenderer : BarRenderer
    {
        public Office2003BarRenderer() : this(WindowsColorSchemeType.Default) { }
        public Office2003BarRenderer(WindowsColorSchemeType type) { this.ColorSchemeType = type; }
        public WindowsColorSchemeType ColorSchemeType { get; private set; }
        internal override ToolStripRenderer CreateToolStripRenderer() { return new ToolStripProfessionalRenderer(new FillColorTable(this)); }

        /// <summary>Takes the strip colors from the renderer's fills where they are set.</summary>
        private class FillColorTable : ProfessionalColorTable
        {
            private readonly BarRenderer r;
            public FillColorTable(BarRenderer r) { this.r = r; }
            private static Color Pick(MultiColorLinearGradient g, bool end, Color fallback)
            {
                return g == null ? fallback : (end ? g.EndColor : g.StartColor);
            }
            public override Color ToolStripGradientBegin { get { return Pick(r.ToolBarDefaultBackgroundFill, false, base.ToolStripGradientBegin); } }
            public override Color ToolStripGradientEnd { get { return Pick(r.ToolBarDefaultBackgroundFill, true, base.ToolStripGradientEnd); } }
            public override Color ImageMarginGradientBegin { get { return Pick(r.MenuDefaultImageColumnBackgroundFill, false, base.ImageMarginGradientBegin); } }
            public override Color ImageMarginGradientEnd { get { return Pick(r.MenuDefaultImageColumnBackgroundFill, true, base.ImageMarginGradientEnd); } }
            public override Color ButtonSelectedGradientBegin { get { return Pick(r.ToolBarDefaultCommandLinkSelectedBackgroundFill, false, base.ButtonSelectedGradientBegin); } }
            public override Color ButtonSelectedGradientEnd { get { return Pick(r.ToolBarDefaultCommandLinkSelectedBackgroundFill, true, base.ButtonSelectedGradientEnd); } }
            public override Color OverflowButtonGradientBegin { get { return Pick(r.ToolBarDefaultOptionsButtonBackgroundFill, false, base.OverflowButtonGradientBegin); } }
            public override Color OverflowButtonGradientEnd { get { return Pick(r.ToolBarDefaultOptionsButtonBackgroundFill, true, base.OverflowButtonGradientEnd); } }
        }
    }
}
