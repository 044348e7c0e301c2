/*
 * Fills a pie chart control with disk-space slices. The two-argument overload draws used and free
 * space; the three-argument overload splits used space into a directory's size and the rest. In
 * each overload the values, displacements, colours, texts and tooltips are index-aligned arrays of
 * the same length, followed by identical styling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.PieChart;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    /// <summary>
    /// Only the static Populate methods are used; the private constructor blocks instances.
    /// </summary>
    public class DiskSpacePieChart
    {
        private DiskSpacePieChart()
        {
        }

        /// <summary>
        /// Index 0 is used space and index 1 is free space in every array.
        /// </summary>
        public static void Populate(UInt64 usedSpace, UInt64 freeSpace, PieChartControl pieCtrl)
        {
            List<decimal> values = new List<decimal>();
            values.Add(usedSpace);
            values.Add(freeSpace);
            pieCtrl.Values = values.ToArray();

            List<float> relative_displacements = new List<float>();
            relative_displacements.Add(0.05F);
            relative_displacements.Add(0.05F);
            pieCtrl.SliceRelativeDisplacements = relative_displacements.ToArray();

            List<Color> colors = new List<Color>();
            // An alpha of 100 out of 255 makes the slices semi-transparent.
            colors.Add(Color.FromArgb(100, Color.Blue));
            colors.Add(Color.FromArgb(100, Color.Green));
            pieCtrl.Colors = colors.ToArray();

            List<string> texts = new List<string>();
            texts.Add("Used");
            texts.Add("Free");
            pieCtrl.Texts = texts.ToArray();

            List<string> tooltips = new List<string>();
            // Tooltips show the byte counts formatted as sizes, while the labels stay fixed.
            tooltips.Add(Lib.Formatting.BinarySize.Format(usedSpace));
            tooltips.Add(Lib.Formatting.BinarySize.Format(freeSpace));
            pieCtrl.ToolTips = tooltips.ToArray();
            pieCtrl.EdgeColorType = EdgeColorType.DarkerThanSurface;
            pieCtrl.EdgeLineWidth = 0;
            pieCtrl.SliceRelativeHeight = 0.1F;
            pieCtrl.ShadowStyle = ShadowStyle.GradualShadow;
            pieCtrl.InitialAngle = 180;
        }

        /// <summary>
        /// The middle slice is the remainder of used space. For example, used 80 GB with a 30 GB
        /// directory gives slices of 30 GB, 50 GB and the free space.
        /// </summary>
        public static void Populate(UInt64 usedSpace, UInt64 freeSpace, UInt64 directorySize, PieChartControl pieCtrl)
        {
            List<decimal> values = new List<decimal>();
            values.Add(directorySize);
            values.Add(usedSpace - directorySize);
            values.Add(freeSpace);
            pieCtrl.Values = values.ToArray();

            List<float> relative_displacements = new List<float>();
            relative_displacements.Add(0.05F);
            relative_displacements.Add(0.05F);
            relative_displacements.Add(0.05F);
            pieCtrl.SliceRelativeDisplacements = relative_displacements.ToArray();

            List<Color> colors = new List<Color>();
            colors.Add(Color.FromArgb(100, Color.Purple));
            colors.Add(Color.FromArgb(100, Color.Blue));
            colors.Add(Color.FromArgb(100, Color.Green));
            pieCtrl.Colors = colors.ToArray();

            List<string> texts = new List<string>();
            texts.Add("Size");
            texts.Add("Used");
            texts.Add("Free");
            pieCtrl.Texts = texts.ToArray();

            List<string> tooltips = new List<string>();
            tooltips.Add(Lib.Formatting.BinarySize.Format(directorySize));
            // This tooltip shows the full usedSpace figure, not the remainder drawn in the slice.
            tooltips.Add(Lib.Formatting.BinarySize.Format(usedSpace));
            tooltips.Add(Lib.Formatting.BinarySize.Format(freeSpace));
            pieCtrl.ToolTips = tooltips.ToArray();
            pieCtrl.EdgeColorType = EdgeColorType.DarkerThanSurface;
            pieCtrl.EdgeLineWidth = 0;
            pieCtrl.SliceRelativeHeight = 0.1F;
            pieCtrl.ShadowStyle = ShadowStyle.GradualShadow;
            pieCtrl.InitialAngle = 180;
        }
    }
}
