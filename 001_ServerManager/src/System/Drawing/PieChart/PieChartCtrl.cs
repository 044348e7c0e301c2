/*
 * Declares how pie slice edges are colored and how shadows are drawn. Members are numbered from 0,
 * so NoEdge and NoShadow are the default values of their enums.
 */
using System.Windows.Forms;


//--------------------------------------------------------------


namespace System.Drawing.PieChart
    {
    /// <summary></summary>
    public enum EdgeColorType
        {
        NoEdge,
        SystemColor,
        SurfaceColor,
        DarkerThanSurface,
        DarkerDarkerThanSurface,
        LighterThanSurface,
        LighterLighterThanSurface,
        Contrast,
        EnhancedContrast,
        FullContrast
        }


    /// <summary></summary>
    public enum ShadowStyle
        {
        NoShadow,
        UniformShadow,
        GradualShadow
        }
    }
