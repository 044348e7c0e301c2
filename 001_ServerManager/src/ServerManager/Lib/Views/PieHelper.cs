/*
 * Fills pie chart and column chart controls from per-category entry counts. The overloads for
 * event log levels and syslog priorities add one slice per non-zero category, in a fixed order
 * with fixed colours and labels. The facility, host and log charts sort counts in descending
 * order. Each of them keeps at most five slices that are each above 5% of the total and folds the
 * rest into one "Others" slice. The host and log charts share this logic through a private
 * Populate that takes a colour palette. The column chart keeps the largest maxRows - 1 items and
 * folds the rest into "Others".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.PieChart;
using System.Drawing;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Drawing;

namespace ServerManager.Lib.Views
{
    public static class PieHelper
    {

        /// <summary>
        /// Adds one slice, in fixed order, for each event log level whose count is positive, so a
        /// zero level never gets an empty slice. If all levels are zero the chart gets empty
        /// arrays.
        /// </summary>
        public static void Populate(PieChartControl pieCtrl, EventLogLevelSummary lvls)
        {
            // The four arrays are cleared before they are rebuilt. Values, Colors, Texts and
            // ToolTips are kept parallel, so index i in each describes the same slice.
            pieCtrl.Values = new decimal[0];
            pieCtrl.Colors = new Color[0];
            pieCtrl.Texts = new string[0];
            pieCtrl.ToolTips = new string[0];

            List<float> displacements = new List<float>();
            List<Color> colors = new List<Color>();
            List<string> texts = new List<string>();
            List<string> tips = new List<string>();
            List<decimal> values = new List<decimal>();
            if (lvls.Info > 0)
            {
                values.Add(lvls.Info);
                // Alpha 128 makes the slice half transparent.
                colors.Add(Color.FromArgb(128, Color.Blue));
                texts.Add("Information");
                tips.Add(string.Format("{0} information entries", lvls.Info));
                
            }
            if (lvls.Warning > 0)
            {
                values.Add(lvls.Warning);
                colors.Add(Color.FromArgb(128, Color.Yellow));
                texts.Add("Warning");
                tips.Add(string.Format("{0} warning entries", lvls.Warning));
            }

            if (lvls.Error > 0)
            {
                values.Add(lvls.Error);
                colors.Add(Color.FromArgb(128, Color.Red));
                texts.Add("Error");
                tips.Add(string.Format("{0} error entries", lvls.Error));
            }

            if (lvls.AuditSuccess > 0)
            {
                values.Add(lvls.AuditSuccess);
                colors.Add(Color.FromArgb(128, Color.Green));
                texts.Add("Audit Success");
                tips.Add(string.Format("{0} audit success entries", lvls.AuditSuccess));
                
            }


            if (lvls.AuditFailure > 0)
            {
                values.Add(lvls.AuditFailure);
                // Audit failure uses opaque purple rather than the 128-alpha colour used for the
                // other levels.
                colors.Add(Color.Purple);
                texts.Add("Audit Failure");
                tips.Add(string.Format("{0} audit failure entries", lvls.AuditFailure));
            }

            // All four lists get exactly one entry per included level, so the arrays assigned here
            // have equal lengths.
            pieCtrl.Values = values.ToArray();
            pieCtrl.Colors = colors.ToArray();
            pieCtrl.Texts = texts.ToArray();
            pieCtrl.ToolTips = tips.ToArray();
            // Every overload ends with the same styling: thin slices, a gradual shadow, edges
            // darker than the surface, and the first slice starting at 180 degrees.
            pieCtrl.EdgeColorType = EdgeColorType.DarkerThanSurface;
            pieCtrl.EdgeLineWidth = 0.0f;

            pieCtrl.SliceRelativeHeight = 0.1f;
            pieCtrl.ShadowStyle = ShadowStyle.GradualShadow;

            pieCtrl.InitialAngle = 180.0f;
        }


        /// <summary>
        /// Same scheme as the event-level overload, applied to the eight syslog severities from
        /// Debug up to Emergency. The colours move from gray and blue toward red and purple as
        /// severity rises.
        /// </summary>
        public static void Populate(PieChartControl pieCtrl, SyslogPrioritySummary pri)
        {
            pieCtrl.Values = new decimal[0];
            pieCtrl.Colors = new Color[0];
            pieCtrl.Texts = new string[0];
            pieCtrl.ToolTips = new string[0];

            List<float> displacements = new List<float>();
            List<Color> colors = new List<Color>();
            List<string> texts = new List<string>();
            List<string> tips = new List<string>();
            List<decimal> values = new List<decimal>();
            if (pri.Debug > 0)
            {
                values.Add(pri.Debug);
                colors.Add(Color.FromArgb(128, Color.Gray));
                texts.Add("Debug");
                tips.Add(string.Format("{0} debug entries", pri.Debug));
                
            }
            if (pri.Info > 0)
            {
                values.Add(pri.Info);
                colors.Add(Color.FromArgb(128, Color.Blue));
                texts.Add("Information");
                tips.Add(string.Format("{0} information entries", pri.Info));
                
            }
            if (pri.Notice > 0)
            {
                values.Add(pri.Notice);
                colors.Add(Color.FromArgb(128, Color.Green));
                texts.Add("Notice");
                tips.Add(string.Format("{0} notice entries", pri.Notice));
                
            }


            if (pri.Warning > 0)
            {
                values.Add(pri.Warning);
                colors.Add(Color.FromArgb(128, Color.Yellow));
                texts.Add("Warning");
                tips.Add(string.Format("{0} warning entries", pri.Warning));
            }

            if (pri.Error > 0)
            {
                values.Add(pri.Error);
                colors.Add(Color.FromArgb(128, Color.Orange));
                texts.Add("Error");
                tips.Add(string.Format("{0} error entries", pri.Error));
            }

            if (pri.Crit > 0)
            {
                values.Add(pri.Crit);
                colors.Add(Color.FromArgb(128, Color.OrangeRed));
                texts.Add("Critical");
                tips.Add(string.Format("{0} critical entries", pri.Crit));
            }

            if (pri.Alert > 0)
            {
                values.Add(pri.Alert);
                colors.Add(Color.FromArgb(128, Color.Red));
                texts.Add("Alert");
                tips.Add(string.Format("{0} alert entries", pri.Alert));
            }


            if (pri.Emerg > 0)
            {
                values.Add(pri.Emerg);
                colors.Add(Color.FromArgb(128, Color.Purple));
                texts.Add("Emergency");
                tips.Add(string.Format("{0} emergency entries", pri.Emerg));
            }

            pieCtrl.Values = values.ToArray();
            pieCtrl.Colors = colors.ToArray();
            pieCtrl.Texts = texts.ToArray();
            pieCtrl.ToolTips = tips.ToArray();
            pieCtrl.EdgeColorType = EdgeColorType.DarkerThanSurface;
            pieCtrl.EdgeLineWidth = 0.0f;

            pieCtrl.SliceRelativeHeight = 0.1f;
            pieCtrl.ShadowStyle = ShadowStyle.GradualShadow;

            pieCtrl.InitialAngle = 180.0f;
        }

        /// <summary>
        /// Builds a top-five facility chart. Facilities are sorted by count in descending order,
        /// and zero counts are dropped. A facility gets its own slice only while fewer than five
        /// slices exist and it is above 5% of fac.Total; all other counts go into "Others".
        /// </summary>
        public static void Populate(PieChartControl pieCtrl, SyslogFacilitySummary fac)
        {
            // Maps every facility value to its count so the counts can be sorted and labelled by
            // the enum name.
            var allFacs = new Dictionary<Facility, int>() { {Facility.Kern, fac.Kern}
                                                   ,{Facility.User, fac.User}
                                                   ,{Facility.Mail, fac.Mail}
                                                   ,{Facility.Daemon, fac.Daemon}
                                                   ,{Facility.Auth, fac.Auth}
                                                   ,{Facility.Syslog, fac.Syslog}
                                                   ,{Facility.Lpr, fac.Lpr}
                                                   ,{Facility.News, fac.News}
                                                   ,{Facility.Uucp, fac.Uucp}
                                                   ,{Facility.Clock, fac.Clock}
                                                   ,{Facility.Auth10, fac.Auth10}
                                                   ,{Facility.Ftp, fac.Ftp}
                                                   ,{Facility.Ntp, fac.Ntp}
                                                   ,{Facility.Auth13, fac.Auth13}
                                                   ,{Facility.Auth14, fac.Auth14}
                                                   ,{Facility.Clock15, fac.Clock15}
                                                   ,{Facility.Local0, fac.Local0}
                                                   ,{Facility.Local1, fac.Local1}
                                                   ,{Facility.Local2, fac.Local2}
                                                   ,{Facility.Local3, fac.Local3}
                                                   ,{Facility.Local4, fac.Local4}
                                                   ,{Facility.Local5, fac.Local5}
                                                   ,{Facility.Local6, fac.Local6}
                                                   ,{Facility.Local7, fac.Local7} };

            // orderby is a stable sort, so facilities with equal counts keep the dictionary's
            // enumeration order.
            var orderedEnum = from i in allFacs orderby i.Value descending select i;
            var orderedFacilitys = orderedEnum.Where(i => i.Value > 0).ToList();

            // The 24-colour palette holds the same eight hues at alpha 64, then 192, then 128.
            var colorSequence = new List<Color>();
            colorSequence.Add(Color.FromArgb(64, Color.Purple));
            colorSequence.Add(Color.FromArgb(64, Color.Red));
            colorSequence.Add(Color.FromArgb(64, Color.OrangeRed));
            colorSequence.Add(Color.FromArgb(64, Color.Orange));
            colorSequence.Add(Color.FromArgb(64, Color.Yellow));
            colorSequence.Add(Color.FromArgb(64, Color.Blue));
            colorSequence.Add(Color.FromArgb(64, Color.Green));
            colorSequence.Add(Color.FromArgb(64, Color.Gray));

            colorSequence.Add(Color.FromArgb(192, Color.Purple));
            colorSequence.Add(Color.FromArgb(192, Color.Red));
            colorSequence.Add(Color.FromArgb(192, Color.OrangeRed));
            colorSequence.Add(Color.FromArgb(192, Color.Orange));
            colorSequence.Add(Color.FromArgb(192, Color.Yellow));
            colorSequence.Add(Color.FromArgb(192, Color.Blue));
            colorSequence.Add(Color.FromArgb(192, Color.Green));
            colorSequence.Add(Color.FromArgb(192, Color.Gray));

            colorSequence.Add(Color.FromArgb(128, Color.Purple));
            colorSequence.Add(Color.FromArgb(128, Color.Red));
            colorSequence.Add(Color.FromArgb(128, Color.OrangeRed));
            colorSequence.Add(Color.FromArgb(128, Color.Orange));
            colorSequence.Add(Color.FromArgb(128, Color.Yellow));
            colorSequence.Add(Color.FromArgb(128, Color.Blue));
            colorSequence.Add(Color.FromArgb(128, Color.Green));
            colorSequence.Add(Color.FromArgb(128, Color.Gray));

            pieCtrl.Values = new decimal[0];
            pieCtrl.Colors = new Color[0];
            pieCtrl.Texts = new string[0];
            pieCtrl.ToolTips = new string[0];

            List<Color> colors = new List<Color>();
            List<string> texts = new List<string>();
            List<string> tips = new List<string>();
            List<decimal> values = new List<decimal>();
            var topCount = 0;
            var otherCount = 0;
            var colorIndex = 0;

            for (int i = 0; i < orderedFacilitys.Count; i++)
            {
                var facility = orderedFacilitys[i];
                // Uses decimal division so small shares are not lost to integer truncation. If
                // fac.Total is zero while some count is positive, the division throws
                // DivideByZeroException.
                var percent = 100 * ((decimal)facility.Value / (decimal)fac.Total);
                // For example, with Total 200 and counts 90, 60, 20, 8 and 4, the first three
                // (45%, 30% and 10%) get slices, while 8 (4%) and 4 go to Others as 12.
                if (topCount < 5 && percent > 5)
                {
                    texts.Add(facility.Key.ToString());
                    values.Add(facility.Value);
                    // ToString on a KeyValuePair gives the "[Key, Value]" form, so the tooltip
                    // shows both the facility and its count.
                    tips.Add(facility.ToString());
                    // Wraps to the start of the palette when the index reaches its end.
                    if (colorIndex == colorSequence.Count)
                    {
                        colorIndex = 0;
                    }
                    colors.Add(colorSequence[colorIndex++]);
                    topCount++;
                }
                else
                {
                    otherCount += facility.Value;
                }
            }

            // The Others slice takes the next palette colour after the named slices, so it differs
            // from each of them.
            if (otherCount > 0)
            {
                texts.Add("Others");
                values.Add(otherCount);
                // The tooltip uses a line break, so the count shows on a second line.
                tips.Add("Others\r\nCount: " + otherCount);
                if (colorIndex == 12)
                {
                    colorIndex = 0;
                }
                colors.Add(colorSequence[colorIndex++]);
                topCount++;
            }

            pieCtrl.Texts = texts.ToArray();
            pieCtrl.Values = values.ToArray();
            pieCtrl.ToolTips = tips.ToArray();
            pieCtrl.Colors = colors.ToArray();
            pieCtrl.EdgeColorType = EdgeColorType.DarkerThanSurface;
            pieCtrl.EdgeLineWidth = 0.0f;

            pieCtrl.SliceRelativeHeight = 0.1f;
            pieCtrl.ShadowStyle = ShadowStyle.GradualShadow;

            pieCtrl.InitialAngle = 180.0f;
        }

        /// <summary>
        /// Charts per-host counts with a palette that starts at strong green and blue (alpha 192),
        /// then the same hues at 64 and 128. The slice selection is left to the shared Populate.
        /// </summary>
        public static void PopulateHosts(PieChartControl pieCtrl, int total, Dictionary<string, int> hostCount)
        {
            var hosthColorSequence = new List<Color>();
            hosthColorSequence.Add(Color.FromArgb(192, Color.Green));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Blue));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Yellow));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Orange));
            hosthColorSequence.Add(Color.FromArgb(192, Color.OrangeRed));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Red));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Purple));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Gray));

            hosthColorSequence.Add(Color.FromArgb(64, Color.Green));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Blue));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Yellow));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Orange));
            hosthColorSequence.Add(Color.FromArgb(64, Color.OrangeRed));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Red));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Purple));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Gray));

            hosthColorSequence.Add(Color.FromArgb(128, Color.Green));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Blue));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Yellow));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Orange));
            hosthColorSequence.Add(Color.FromArgb(128, Color.OrangeRed));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Red));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Purple));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Gray));

            Populate(pieCtrl, total, hostCount, hosthColorSequence);
        }

        /// <summary>
        /// Charts per-log counts with the same alpha 64, 192, 128 palette order as the facility
        /// chart. The slice selection is left to the shared Populate.
        /// </summary>
        public static void PopulateLogs(PieChartControl pieCtrl, int total, Dictionary<string, int> logCount)
        {
            var hosthColorSequence = new List<Color>();
            hosthColorSequence.Add(Color.FromArgb(64, Color.Purple));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Red));
            hosthColorSequence.Add(Color.FromArgb(64, Color.OrangeRed));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Orange));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Yellow));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Blue));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Green));
            hosthColorSequence.Add(Color.FromArgb(64, Color.Gray));

            hosthColorSequence.Add(Color.FromArgb(192, Color.Purple));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Red));
            hosthColorSequence.Add(Color.FromArgb(192, Color.OrangeRed));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Orange));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Yellow));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Blue));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Green));
            hosthColorSequence.Add(Color.FromArgb(192, Color.Gray));

            hosthColorSequence.Add(Color.FromArgb(128, Color.Purple));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Red));
            hosthColorSequence.Add(Color.FromArgb(128, Color.OrangeRed));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Orange));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Yellow));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Blue));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Green));
            hosthColorSequence.Add(Color.FromArgb(128, Color.Gray));

            Populate(pieCtrl, total, logCount, hosthColorSequence);
        }

        /// <summary>
        /// Shared top-five logic for string-keyed counts: zero counts are dropped, items are sorted
        /// in descending order, and at most five items above 5% of total get their own slices.
        /// Everything else sums into "Others". Slice colours are taken from availableColors in
        /// order.
        /// </summary>
        private static void Populate(PieChartControl pieCtrl, int total, Dictionary<string, int> itemCount, 
            List<Color> availableColors)
        {
            var orderedEnum = from i in itemCount orderby i.Value descending select i;
            var orderedItems = orderedEnum.Where(i => i.Value > 0).ToList();

            pieCtrl.Values = new decimal[0];
            pieCtrl.Colors = new Color[0];
            pieCtrl.Texts = new string[0];
            pieCtrl.ToolTips = new string[0];

            List<Color> colors = new List<Color>();
            List<string> texts = new List<string>();
            List<string> tips = new List<string>();
            List<decimal> values = new List<decimal>();
            var topCount = 0;
            var otherCount = 0;
            var colorIndex = 0;

            for (int i = 0; i < orderedItems.Count; i++)
            {
                var item = orderedItems[i];
                // If total is zero while an item count is positive, the decimal division throws
                // DivideByZeroException.
                var percent = 100 * ((decimal)item.Value / (decimal)total);
                if (topCount < 5 && percent > 5)
                {
                    texts.Add(item.Key.ToString());
                    values.Add(item.Value);
                    // The tooltip is the pair's "[Key, Value]" text.
                    tips.Add(item.ToString());
                    if (colorIndex == availableColors.Count)
                    {
                        colorIndex = 0;
                    }
                    colors.Add(availableColors[colorIndex++]);
                    topCount++;
                }
                else
                {
                    otherCount += item.Value;
                }
            }

            // No Others slice is added when every positive item got its own slice.
            if (otherCount > 0)
            {
                texts.Add("Others");
                values.Add(otherCount);
                tips.Add("Others\r\nCount: " + otherCount);
                if (colorIndex == 12)
                {
                    colorIndex = 0;
                }
                colors.Add(availableColors[colorIndex++]);
                topCount++;
            }

            pieCtrl.Texts = texts.ToArray();
            pieCtrl.Values = values.ToArray();
            pieCtrl.ToolTips = tips.ToArray();
            pieCtrl.Colors = colors.ToArray();
            pieCtrl.EdgeColorType = EdgeColorType.DarkerThanSurface;
            pieCtrl.EdgeLineWidth = 0.0f;

            pieCtrl.SliceRelativeHeight = 0.1f;
            pieCtrl.ShadowStyle = ShadowStyle.GradualShadow;

            pieCtrl.InitialAngle = 180.0f;
        }


        /// <summary>
        /// Fills a column chart with the largest items in descending order. With maxRows 5, the
        /// items at indexes 0 to 3 get their own columns, and the rest sum into one gray "Others"
        /// column, so at most maxRows columns appear.
        /// </summary>
        public static void PopulateColumnChart(ColumnChartCtrl ctrl, 
                    int total, Dictionary<string, int> itemCount,
                    int maxRows)
        {
            var orderedEnum = from i in itemCount orderby i.Value descending select i;
            // Items with a zero count are dropped and never add to Others.
            var orderedItems = orderedEnum.Where(i => i.Value > 0).ToList();


            var columns = new List<CBColumn>();
            var topCount = 0;
            var otherCount = 0;


            for (int i = 0; i < orderedItems.Count; i++)
            {
                var newColumn = new CBColumn();
                var item = orderedItems[i];
                // If total is zero while an item is positive, this decimal division throws
                // DivideByZeroException.
                var percent = 100 * ((decimal)item.Value / (decimal)total);
                if (i+1 < maxRows)
                {
                    newColumn.Label = item.Key.ToString();
                    newColumn.Value = item.Value;
                    // Each column gets its colour from ColorHelper.Random at the time it is built.
                    newColumn.Color = ColorHelper.Random;
                    topCount++;
                    columns.Add(newColumn);
                }
                else
                {
                    otherCount += item.Value;
                }
            }

            if (otherCount > 0)
            {
                var newColumn = new CBColumn("Others", otherCount, Color.Gray);
                topCount++;
                columns.Add(newColumn);
            }

            // The columns are passed to the control in descending order, with Others last.
            ctrl.AddColumns(columns);
        }


    }
}
