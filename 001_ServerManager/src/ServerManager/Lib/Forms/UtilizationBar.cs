/*
 * Renders horizontal usage bars as bitmaps: one overload turns a percentage and warning and
 * critical limits into green, yellow and red segments, the other shows a child size as a share of
 * its parent in one colour. Both describe the bar as CBColumn segments whose X1 and X2 are
 * fractions of the bar from 0 to 1, plus CBThreshold markers at fractions, and hand them to Draw.
 * Draw fills a Window-coloured bitmap the size of the client rectangle, paints each segment with a
 * fading gradient and ellipse end caps, then paints the markers as coloured ellipses. A zero-width
 * or zero-height rectangle returns null.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace ServerManager.Lib.Forms
{
    public static class UtilizationBar
    {
        /// <summary>
        /// A bar segment from fraction X1 to X2 of the inner width, drawn in Color.
        /// </summary>
        public class CBColumn
        {
            public float X1;
            public float X2;
            public System.Drawing.Color Color;

            public CBColumn(float x1, float x2, System.Drawing.Color color)
            {
                X1 = x1;
                X2 = x2;
                Color = color;
            }
        }

        /// <summary>
        /// A marker ellipse at fraction X of the inner width, showing a limit the value has not
        /// reached.
        /// </summary>
        public class CBThreshold
        {
            public float X;
            public System.Drawing.Color Color;

            public CBThreshold(float x, System.Drawing.Color color)
            {
                X = x;
                Color = color;
            }
        }
        /// <summary>
        /// DEPTH is the width of the cap and marker ellipses and PADDING the margin around the bar;
        /// the 270-degree angle makes every gradient run vertically.
        /// </summary>
        private const int DEPTH = 4;
        private const int PADDING = 1;
        private const int HALFDEPTH = DEPTH / 2;
        private const int DOUBLE_PADDING = PADDING * 2;
        private const float GRADIENT_ANGLE = 270F;

        public static Bitmap GetBitmap(Graphics g, Rectangle clientRectangle, int value, int warningPercent, int criticalPercent)
        {
            if (clientRectangle.Width == 0 || clientRectangle.Height == 0)
                return null;

            // Only the limits are clamped to 0..100; value is not clamped.
            if (warningPercent > 100)
                warningPercent = 100;
            if (warningPercent < 0)
                warningPercent = 0;

            if (criticalPercent > 100)
                criticalPercent = 100;
            if (criticalPercent < 0)
                criticalPercent = 0;

            List<CBColumn> columns = new List<CBColumn>();
            List<CBThreshold> thresholds = new List<CBThreshold>();

            float fillColumn = value / 100F;
            float warningThreshold = warningPercent / 100F;
            float criticalThreshold = criticalPercent / 100F;

            // Cases are tried in order. At or over a non-zero critical limit: green up to warning
            // (or straight to critical when warning is 0), yellow to critical, red to the value,
            // grey beyond; e.g. value 90, warning 70, critical 85 gives 0-0.70 green, 0.70-0.85
            // yellow, 0.85-0.90 red, 0.90-1 grey.
            if (value >= criticalPercent && criticalPercent > 0)
            {
                if (warningPercent > 0)
                {
                    columns.Add(new CBColumn(0F, warningThreshold, Color.LimeGreen));
                    columns.Add(new CBColumn(warningThreshold, criticalThreshold, Color.Yellow));
                }
                else
                    columns.Add(new CBColumn(0F, criticalThreshold, Color.LimeGreen));

                columns.Add(new CBColumn(criticalThreshold, fillColumn, Color.Red));
                columns.Add(new CBColumn(fillColumn, 1F, Color.Gainsboro));
            }
            else if (value >= warningPercent && warningPercent > 0)
            {
                // At or over a non-zero warning limit: green to warning, yellow to the value, grey
                // beyond, plus a red marker at any non-zero critical limit.
                columns.Add(new CBColumn(0F, warningThreshold, Color.LimeGreen));
                columns.Add(new CBColumn(warningThreshold, fillColumn, Color.Yellow));
                columns.Add(new CBColumn(fillColumn, 1F, Color.Gainsboro));
                if (criticalPercent > 0)
                    thresholds.Add(new CBThreshold(criticalThreshold, Color.Red));
            }
            else if (value == 0)
            {
                // A zero value draws an all-grey bar with markers for the non-zero limits.
                columns.Add(new CBColumn(0F, 1F, Color.Gainsboro));
                if (warningThreshold > 0F)
                    thresholds.Add(new CBThreshold(warningThreshold, Color.Yellow));
                if (criticalThreshold > 0F)
                    thresholds.Add(new CBThreshold(criticalThreshold, Color.Red));
            }
            else
            {
                // Below both limits, and for negative values: green to the value, grey beyond,
                // with markers at each non-zero limit.
                columns.Add(new CBColumn(0F, fillColumn, Color.LimeGreen));
                columns.Add(new CBColumn(fillColumn, 1F, Color.Gainsboro));
                if (warningThreshold > 0F)
                    thresholds.Add(new CBThreshold(warningThreshold, Color.Yellow));
                if (criticalThreshold > 0F)
                    thresholds.Add(new CBThreshold(criticalThreshold, Color.Red));
            }

            return Draw(g, clientRectangle, columns, thresholds);
        }

        public static Bitmap GetBitmap(Graphics g, Rectangle clientRectangle, ulong parentSize, ulong directorySize, Color color)
        {
            if (clientRectangle.Width == 0 || clientRectangle.Height == 0)
                return null;

            // A child larger than its parent yields null instead of a bar.
            if (parentSize < directorySize)
                return null;

            List<CBColumn> columns = new List<CBColumn>();

            float pFillColumn = 0f;
            // Dividing as decimal keeps precision for large ulong sizes before narrowing to float;
            // a zero parent leaves the fill at 0.
            if (parentSize > 0)
                pFillColumn = (float)((decimal)directorySize / (decimal)parentSize);

            // Shares of 0.5% or less draw an empty grey bar; e.g. 4 of 1000 is 0.004 and draws
            // grey.
            if (pFillColumn <= 0.005f)
                columns.Add(new CBColumn(0F, 1F, Color.Gainsboro));
            else
            {
                columns.Add(new CBColumn(0F, pFillColumn, color));
                columns.Add(new CBColumn(pFillColumn, 1F, Color.Gainsboro));
            }

            return Draw(g, clientRectangle, columns, null);
        }

        private static Bitmap Draw(Graphics g, Rectangle clientRectangle, List<CBColumn> columns, List<CBThreshold> thresholds)
        {
            // The bitmap takes its resolution from g and is returned to the caller, who owns it.
            Bitmap finalBmp = new Bitmap(clientRectangle.Width, clientRectangle.Height, g);

            using (Graphics gFinal = System.Drawing.Graphics.FromImage(finalBmp))
            {
                gFinal.FillRectangle(SystemBrushes.Window, clientRectangle);

                // Inner size after a one-pixel margin on each side.
                int height = clientRectangle.Height - DOUBLE_PADDING;
                int width = clientRectangle.Width - DOUBLE_PADDING;

                //  Add Columns
                for (int i = 0; i < columns.Count; i++)
                {
                    CBColumn column = columns[i];

                    // The first segment starts 2 pixels further in and the last ends 2 pixels
                    // earlier; e.g. inner width 100, segment 0 to 0.5 as the first gives x = 1 + 0
                    // + 2 = 3, x2 = 1 + 50 = 51, w = 48.
                    int offsetLeft = i == 0 ? DOUBLE_PADDING : 0;
                    int offsetRight = i == columns.Count - 1 ? DOUBLE_PADDING : 0;

                    float x = (float)(PADDING + (width * column.X1) + offsetLeft);
                    float x2 = (float)(PADDING + (width * column.X2) - offsetRight);
                    float w = x2 - x;

                    // Empty segments are skipped, e.g. the red segment from 0.85 to 0.85 when
                    // value equals the critical limit.
                    if (w <= 0)
                        continue;

                    RectangleF rect = new RectangleF(x, PADDING, w, height);

                    // Each segment fades from its colour to a copy of it with alpha 30.
                    using (LinearGradientBrush fillBrush = new LinearGradientBrush(rect, column.Color, Color.FromArgb(30, column.Color), GRADIENT_ANGLE))
                    {
                        // A segment reaching past the inner width is trimmed by 2 pixels after the
                        // brush was built on the untrimmed rectangle.
                        if (rect.Right > width)
                            rect.Width = rect.Width - DOUBLE_PADDING;

                        gFinal.FillRectangle(fillBrush, rect);

                        //  There is a left and right ellipsoid for depth
                        using (LinearGradientBrush gradBrush = new LinearGradientBrush(new RectangleF(DOUBLE_PADDING, 1, DEPTH, height), column.Color, Color.FromArgb(30, column.Color), GRADIENT_ANGLE))
                        {
                            // Caps sit 2 pixels left of the segment's start and 2 pixels left of
                            // its end, the end cap pulled back to width - 3 when it would cross
                            // the right edge.
                            gFinal.FillEllipse(gradBrush, x - DOUBLE_PADDING, PADDING, DEPTH, height);
                            float ellipseX = x2 - DOUBLE_PADDING;
                            if (ellipseX + DEPTH > width)
                                ellipseX = width - DOUBLE_PADDING - PADDING;
                            gFinal.FillEllipse(gradBrush, ellipseX, 1, DEPTH, height);
                        }
                    }
                }

                //  Add Thresholds
                if (thresholds != null)
                {
                    // One rectangle serves every marker brush; the gradient is vertical, so a
                    // marker's place along the bar does not change its shading.
                    RectangleF thresholdRect = new RectangleF(DOUBLE_PADDING, 1, DEPTH, height);
                    for (int i = 0; i < thresholds.Count; i++)
                    {
                        CBThreshold threshold = thresholds[i];

                        using (LinearGradientBrush gradBrush = new LinearGradientBrush(thresholdRect, threshold.Color, Color.FromArgb(30, threshold.Color), GRADIENT_ANGLE))
                        {
                            // Marker x is the fraction of the inner width plus padding, pulled
                            // back to width - 3 when the ellipse would cross the edge; e.g. width
                            // 100 and X 0.98 gives 99, clamped to 97.
                            float thresholdX = PADDING + (width * threshold.X);
                            if (thresholdX + DEPTH > width)
                                thresholdX = width - DOUBLE_PADDING - PADDING;
                            gFinal.FillEllipse(gradBrush, thresholdX, 1, DEPTH, height);
                        }
                    }
                }
            }

            return finalBmp;
        }
    }
}
