/*
 * Draws monitor history onto ZedGraph controls. Each public Populate method turns timestamped
 * results into point lists, sets axis ranges, adds curves and repaints the control. The overloads
 * that take a DateCriteriaCfg and an IStatus first fetch records through GetDiskMonitorResults or
 * GetMonitorResults, which read local history or call the IPC client and keep only OK, Warning and
 * Critical records. If anything in fetching or drawing throws, those overloads draw empty axes
 * instead. Lists longer than 100 records are thinned by the GetSampleResultSet family to at most
 * 101 points, denser toward the end of the list, while averages use every record. Charts drawn
 * from data call Initalize first and Invalidate last, with the axis helpers, AddCurve and
 * AddLegend in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ZedGraph;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;
using ServerManager.Lib.Monitors.ServerMonitors.Throughput;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates.ServerMonitors.SnmpGet;
using ServerManager.Lib.Templates.ServerMonitors.Throughput;
using ServerManager.Lib.Monitors.ServerMonitors.SnmpGet;
using ServerManager.Lib.Monitors.ServerMonitors;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Formatting;
using DataPoint = ServerManager.Lib.Monitors.ServerMonitors.DataPoint;

namespace ServerManager.Lib.History
{
    /// <summary>
    /// Every method here is static. The only state carried between calls is the GraphPane of the
    /// control passed in, and Initalize clears its curves at the start of each redraw.
    /// </summary>
    public class ZedGraphHelper
    {
        #region Constants

        /// <summary>
        /// Chart titles and axis captions. Titles are usually joined to a path, net name or host
        /// display string in the form "Title - subject".
        /// </summary>
        private const string DISK_SPACE_HISTORY_TITLE = "Disk Utilization";
        private const string DISK_SPACE_Y_AXIS_TITLE = "Disk Space (GB)";
        private const string DISK_SPACE_MB_Y_AXIS_TITLE = "Disk Space (MB)";

        private const string DIRECTORY_SIZE_HISTORY_TITLE = "Directory Size History";

        private const string DIRECTORY_CLEANER_HISTORY_TITLE = "Directory Cleaner History";

        private const string FILE_COUNT_HISTORY_TITLE = "File Count History";
        private const string FILE_COUNT_Y_AXIS_TITLE = "File Count";

        private const string FILE_CONSOLIDATION_HISTORY_TITLE = "File Consolidation History";
        private const string FILE_CONSOLIDATION_Y_AXIS_TITLE = "Size (MB)";
        
        private const string PING_HISTORY_TITLE = "Ping Response History";
        
        private const string THROUGHPUT_HISTORY_TITLE = "Throughput History";
        private const string THROUGHPUT_Y_AXIS_TITLE = "Mbit/s";

        private const string CPU_HISTORY_TITLE = "CPU Load History";
        private const string MEMORY_HISTORY_TITLE = "Memory Load History";
        
        private const string FILE_SIZE_HISTORY_TITLE = "File Size History";
        private const string FILE_SIZE_Y_AXIS_TITLE = "Size (MB)";

        private const string X_AXIS_TITLE = "Time";
        /// <summary>
        /// Custom DateTime format used for the X-axis tick labels and for the range text that
        /// ApplyDateTimeXAxis writes into the X-axis title.
        /// </summary>
        private const string TIME_FORMAT = "MMM dd h:mm tt";
        private const string PERCENT = "Percent";
        private const string MS = "Milliseconds";

        /// <summary>
        /// Font family that Initalize and AddLegend apply to every title, scale and legend font
        /// they touch.
        /// </summary>
        private const string FONT_FAMILY = "Arial";

        #endregion


        /// <summary>
        /// Pairs a thinned result list with an average over the full input. With 100 or fewer
        /// records, Results refers to the very list passed in; otherwise it refers to a new list
        /// holding the sampled records.
        /// </summary>
        public class SampleResultSet
        {
            /// <summary>
            /// Mean of the measured value over every input record, not only the sampled ones. The
            /// CPU variant caps it at 100.
            /// </summary>
            public double Average;
            public List<BaseResult> Results;
        }

        //--------------------------------------------------------------------------------------------------
        public static void PopulateDirectoryCleanerChart(HostTemplateContainer container, string path, List<BaseCollectionMonitorResultItem> resultItems,
                                                         ZedGraphControl zed)
        {
            // Plots directory size before and after each cleaner run in MB on the left axis, and
            // file counts before and after on the right axis. Thinning happens first, so both the
            // points and the axis ranges come only from the sampled runs.
            resultItems = GetSampleResultSet(resultItems);
            DirectoryCleanerTemplateCfg cfg = (DirectoryCleanerTemplateCfg)container.TemplateCfg.BaseCfg;

            PointPairList ppBeforeSize = new PointPairList();
            PointPairList ppAfterSize = new PointPairList();
            PointPairList ppBeforeCount = new PointPairList();
            PointPairList ppAfterCount = new PointPairList();

            // minSize and minCount start at -1 as an unset marker so that the first run seeds
            // them; a 0 start would pin the minimum at zero. The maxima start at 0, which is a
            // floor for sizes and counts.
            double maxSize = 0,
                   maxCount = 0,
                   minSize = -1,
                   minCount = -1;

            for (int i = 0; i < resultItems.Count; i++)
            {
                DirectoryCleanerResultItem item = (DirectoryCleanerResultItem)resultItems[i];

                double t = new XDate(item.StartTime);

                double before_size = BinarySize.ConvertToUnits(item.SizeBefore, "MB");
                ppBeforeSize.Add(t, before_size);
                ppBeforeCount.Add(t, item.FileCountBefore);

                double after_size = BinarySize.ConvertToUnits(item.SizeAfter, "MB");
                ppAfterSize.Add(t, after_size);
                ppAfterCount.Add(t, item.FileCountAfter);


                // The size range takes its high end from before-sizes and its low end from
                // after-sizes. Example: runs of 120→80 MB and 100→60 MB give min 60 and max 120,
                // which ApplyNumericYAxis widens to 59.4 and about 121.2.
                maxSize = Math.Max(maxSize, before_size);
                maxCount = Math.Max(maxCount, item.FileCountBefore);
                if (minSize == -1)
                {
                    minSize = after_size;
                }

                minSize = Math.Min(minSize, after_size);

                if (minCount == -1)
                {
                    minCount = item.FileCountAfter;
                }

                minCount = Math.Min(minCount, item.FileCountAfter);
            }



            GraphPane gp = zed.GraphPane;
            Initalize(gp, string.Format("{0} - {1}", DIRECTORY_CLEANER_HISTORY_TITLE, path));

            // Axis bounds come from the first and last sampled items, so an empty list throws
            // here.
            ApplyDateTimeXAxis(gp, resultItems);
            ApplyNumericYAxis(gp, minSize, maxSize, DISK_SPACE_MB_Y_AXIS_TITLE);
            ApplyNumericY2Axis(gp, minCount, maxCount, FILE_COUNT_Y_AXIS_TITLE);

            // Count curves go on Y2 (isY2Axis true) and sizes on the main axis. Solid lines show
            // before values and dashed lines show after values, with one colour per quantity.
            AddCurve(gp, "File Count Before", ppBeforeCount, Color.Lime, true);
            AddCurve(gp, "File Count After", ppAfterCount, Color.Lime, true, DashStyle.Dash);

            AddCurve(gp, "Directory Size Before", ppBeforeSize, Color.Red, false);
            AddCurve(gp, "Directory Size After", ppAfterSize, Color.Red, false, DashStyle.Dash);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateDirectorySizeChart(HostTemplateContainer container, string path, ulong size, DateCriteriaCfg dcCfg, ZedGraphControl zed, IStatus observer)
        {
            // Any exception from fetching or drawing lands in the catch block, which draws an
            // empty date axis instead of passing the error on. This includes a null history, or an
            // empty one that reaches ApplyDateTimeXAxis.
            try
            {
                List<BaseCollectionMonitorResultItem> resultItems = GetDiskMonitorResults(container, path, dcCfg, observer);
                PopulateDirectorySizeChart(container, path, resultItems, zed);
            }
            catch (Exception)
            {
                // Fallback chart: Initalize removes any curves left by a partial draw, and the Y
                // scale is fixed from 0 to the size the caller passed.
                GraphPane gp = zed.GraphPane;
                Initalize(gp, string.Format("{0} - {1}", DIRECTORY_SIZE_HISTORY_TITLE, path));

                gp.XAxis.Title.Text = X_AXIS_TITLE;
                gp.YAxis.Title.Text = DISK_SPACE_Y_AXIS_TITLE;
                gp.YAxis.Scale.Min = 0;
                gp.YAxis.Scale.Max = size;
                gp.XAxis.Type = AxisType.Date;

                Invalidate(zed);
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateDirectorySizeChart(HostTemplateContainer container, string path, List<BaseCollectionMonitorResultItem> resultItems,
                                                      ZedGraphControl zed)
        {
            // The largest Size over every record is taken before thinning, so a peak that sampling
            // drops still sets the total that percentage thresholds are converted against.
            ulong maxSize = 0;

            foreach (BaseCollectionMonitorResultItem item in resultItems)
            {
                maxSize = Math.Max(((DirectorySizeResultItem)item).Size, maxSize);
            }

            resultItems = GetSampleResultSet(resultItems);

            PopulateDirectorySizeChart(container, path, maxSize, resultItems, zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static void PopulateDirectorySizeChart(HostTemplateContainer container, string path, ulong size, List<BaseCollectionMonitorResultItem> resultItems,
                                                      ZedGraphControl zed)
        {
            // Draws the directory size chart from items that are already thinned. size is the byte
            // total used to turn thresholds into GB and to cap the axis when the used and free
            // curves are shown.
            DirectorySizeTemplateCfg cfg = (DirectorySizeTemplateCfg)container.TemplateCfg.BaseCfg;
            double sizeInGBs = BinarySize.ConvertToUnits(size, "GB");

            PointPairList ppUsedSpace = new PointPairList();
            PointPairList ppFreeSpace = new PointPairList();
            PointPairList ppDirSize = new PointPairList();
            PointPairList ppWarnThreshold = new PointPairList();
            PointPairList ppCritThreshold = new PointPairList();

            // Thresholds do not change over time, so the same GB value is added at every timestamp
            // to draw a flat line. Example: a 10% warning threshold on a 500 GB total gives 50 GB.
            double warnThreshold = ConvertDirectoryMonitorThresholdToGBValue(cfg.WarningSizeCfg, sizeInGBs);
            double criticalThreshold = ConvertDirectoryMonitorThresholdToGBValue(cfg.CriticalSizeCfg, sizeInGBs);

            double max = 0,
                   min = 0;

            for (int i = 0; i < resultItems.Count; i++)
            {
                DirectorySizeResultItem item = (DirectorySizeResultItem)resultItems[i];

                double t = new XDate(item.StartTime);
                double used = BinarySize.ConvertToUnits(item.UsedSpace, "GB");

                ppUsedSpace.Add(t, used);
                // The "Free Space" series holds the total size at every point, a flat line at
                // sizeInGBs.
                ppFreeSpace.Add(t, sizeInGBs);

                double ds = BinarySize.ConvertToUnits(item.DirectorySize, "GB");
                ppDirSize.Add(t, ds);

                ppWarnThreshold.Add(t, warnThreshold);
                ppCritThreshold.Add(t, criticalThreshold);

                // min starts at 0 and is treated as unset: the first nonzero directory size seeds
                // it, and Math.Min then tracks the smallest. Example: sizes 4, 3 and 6 GB give min
                // 3 and max 6.
                if (min == 0)
                {
                    min = ds;
                }

                min = Math.Min(min, ds);
                max = Math.Max(max, ds);
            }

            // Enabled thresholds widen the Y range, so their lines stay inside the visible scale
            // even when the directory size never came near them.
            if (cfg.WarningSizeCfg.MaxEnabled)
            {
                min = Math.Min(min, warnThreshold);
                max = Math.Max(max, warnThreshold);
            }

            if (cfg.CriticalSizeCfg.MaxEnabled)
            {
                min = Math.Min(min, criticalThreshold);
                max = Math.Max(max, criticalThreshold);
            }

            GraphPane gp = zed.GraphPane;
            Initalize(gp, string.Format("{0} - {1}", DIRECTORY_SIZE_HISTORY_TITLE, path));

            ApplyDateTimeXAxis(gp, resultItems);
            ApplyNumericYAxis(gp, min, max, DISK_SPACE_Y_AXIS_TITLE);

            if (cfg.CriticalSizeCfg.MaxEnabled)
            {
                AddCurve(gp, "Critical Threshold", ppCritThreshold, Color.Red, false);
            }

            if (cfg.WarningSizeCfg.MaxEnabled)
            {
                AddCurve(gp, "Warning Threshold", ppWarnThreshold, Color.Orange, false);
            }

            // This curve is added directly rather than through AddCurve so that it can carry a
            // white-to-purple gradient fill under the line.
            LineItem lineSize = gp.AddCurve("Directory Size", ppDirSize, Color.Purple, SymbolType.Diamond);
            lineSize.Line.Width = 2;
            lineSize.Line.IsAntiAlias = true;
            lineSize.Line.Fill = new Fill(Color.White, Color.Purple, 45);

            // Same cast of the same BaseCfg as cfg above.
            DirectorySizeTemplateCfg dirCfg = (DirectorySizeTemplateCfg)container.TemplateCfg.BaseCfg;

            // Used and free space curves are shown only when an enabled threshold is a percentage
            // of the total. In that case the Y maximum is reset to the total in GB, replacing the
            // padded maximum set by ApplyNumericYAxis.
            if ((dirCfg.CriticalSizeCfg.MaxEnabled && dirCfg.CriticalSizeCfg.MaxUnits == SizeThresholdUnits.Percent) ||
                (dirCfg.WarningSizeCfg.MaxEnabled && dirCfg.WarningSizeCfg.MaxUnits == SizeThresholdUnits.Percent))
            {
                LineItem lineUsed = gp.AddCurve("Used Space", ppUsedSpace, Color.SlateBlue, SymbolType.Diamond);
                lineUsed.Line.Width = 2;
                lineUsed.Line.IsAntiAlias = true;
                lineUsed.Line.Fill = new Fill(Color.White, Color.SlateBlue, 45);

                LineItem lineFree = gp.AddCurve("Free Space", ppFreeSpace, Color.DarkGreen, SymbolType.Diamond);
                lineFree.Line.Width = 2;
                lineFree.Line.IsAntiAlias = true;
                lineFree.Line.Fill = new Fill(Color.White, Color.DarkGreen, 45);

                gp.YAxis.Scale.Max = sizeInGBs;
            }

            // With no enabled threshold the legend stays hidden, as Initalize left it.
            if (( dirCfg.WarningSizeCfg.MaxEnabled || dirCfg.CriticalSizeCfg.MaxEnabled ))
            {
                AddLegend(gp);
            }

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static double ConvertDirectoryMonitorThresholdToGBValue(SizeCfg sizeCfg, double totalSizeInGBs)
        {
            // With a zero total, both percentage and absolute thresholds come back as 0.
            if (totalSizeInGBs == 0)
            {
                return 0;
            }

            // A percentage is scaled against the total, for example 25% of 200 GB is 50 GB.
            // decimal.Divide keeps the fraction exact before it is turned into a double.
            if (sizeCfg.MaxUnits == SizeThresholdUnits.Percent)
            {
                return Convert.ToDouble(decimal.Divide(sizeCfg.MaxThreshold, 100)) * totalSizeInGBs;
            }

            // Any other unit is converted to bytes through BinarySize, using the unit enum's name
            // as the unit string, and then to GB. The total is not used in this case.
            ulong bytes = BinarySize.ConvertToBytes(sizeCfg.MaxThreshold, sizeCfg.MaxUnits.ToString());
            return BinarySize.ConvertToUnits(bytes, "GB");
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateFileCountGraph(HostTemplateContainer container, string path, ulong count, DateCriteriaCfg dcCfg, 
                                                  ZedGraphControl zed, IStatus observer)
        {
            // Same fetch-or-fallback shape as the directory size chart. The fallback scales Y from
            // 0 to the count the caller passed.
            try
            {
                List<BaseCollectionMonitorResultItem> resultItems = GetDiskMonitorResults(container, path, dcCfg, observer);
                PopulateFileCountGraph(container, path,resultItems, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                Initalize(gp, string.Format("{0} - {1}", FILE_COUNT_HISTORY_TITLE, path));

                gp.XAxis.Title.Text = X_AXIS_TITLE;
                gp.YAxis.Title.Text = FILE_COUNT_Y_AXIS_TITLE;
                gp.YAxis.Scale.Min = 0;
                gp.YAxis.Scale.Max = count;
                gp.XAxis.Type = AxisType.Date;

                Invalidate(zed);
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateFileCountGraph(HostTemplateContainer container, string path, List<BaseCollectionMonitorResultItem> resultItems,
                                                  ZedGraphControl zed)
        {
            // Highest file count over all records before thinning. It is handed to the private
            // overload as its size argument.
            ulong max = 0;

            foreach (BaseCollectionMonitorResultItem item in resultItems)
            {
                max = Math.Max(((FileCountResultItem)item).FileCount, max);
            }

            resultItems = GetSampleResultSet(resultItems);

            PopulateFileCountGraph(container, path, max, resultItems, zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static void PopulateFileCountGraph(HostTemplateContainer container, string path, ulong size, List<BaseCollectionMonitorResultItem> resultItems,
                                                   ZedGraphControl zed)
        {

            FileCountTemplateCfg cfg = (FileCountTemplateCfg)container.TemplateCfg.BaseCfg;

            PointPairList ppCount = new PointPairList();
            PointPairList ppWarnThreshold = new PointPairList();
            PointPairList ppCritThreshold = new PointPairList();

            // Threshold counts are added as flat lines at every sampled timestamp. Whether each
            // one is drawn is decided later by its Enabled flag.
            double warnThreshold = cfg.WarningCountCfg.Count;
            double critThreshold = cfg.CriticalCountCfg.Count;

            ulong max = 0,
                  min = 0;

            for (int i = 0; i < resultItems.Count; i++)
            {
                FileCountResultItem item = (FileCountResultItem)resultItems[i];

                double t = new XDate(item.StartTime);

                ppCount.Add(t, item.FileCount);
                ppWarnThreshold.Add(t, warnThreshold);
                ppCritThreshold.Add(t, critThreshold);

                // Zero means unset here too, so the first nonzero count seeds the minimum.
                // Example: counts 12, 9 and 15 give min 9 and max 15.
                if (min == 0)
                {
                    min = item.FileCount;
                }

                min = Math.Min(min, item.FileCount);

                max = Math.Max(max, item.FileCount);
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", FILE_COUNT_HISTORY_TITLE, path));

            ApplyDateTimeXAxis(gp, resultItems);

            // Enabled thresholds are drawn and folded into max before the Y axis is set, which is
            // why ApplyNumericYAxis comes after the curves in this method.
            if (cfg.CriticalCountCfg.Enabled)
            {
                AddCurve(gp, "Critical Threshold", ppCritThreshold, Color.Red, false);
                max = Math.Max(max, cfg.CriticalCountCfg.Count);
            }

            if (cfg.WarningCountCfg.Enabled)
            {
                AddCurve(gp, "Warning Threshold", ppWarnThreshold, Color.Orange, false);
                max = Math.Max(max, cfg.WarningCountCfg.Count);
            }

            // The file count curve goes on the main Y axis, using the axis caption as its legend
            // label.
            AddCurve(gp, FILE_COUNT_Y_AXIS_TITLE, ppCount, Color.Lime, false);
            ApplyNumericYAxis(gp, min, max, FILE_COUNT_Y_AXIS_TITLE);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateFileSizeGraph(HostTemplateContainer container, FileSizeResultItem item, DateCriteriaCfg dcCfg,
                                                 ZedGraphControl zed, IStatus observer)
        {
            // History is fetched by the result item's Key, while the chart is filtered and titled
            // by its FileName. The fallback scales Y from 0 to item.Size.
            try
            {
                List<BaseCollectionMonitorResultItem> resultItems = GetDiskMonitorResults(container, item.Key, dcCfg, observer);
                PopulateFileSizeChart(container, item.FileName, resultItems, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                Initalize(gp, string.Format("{0} - {1}", FILE_SIZE_HISTORY_TITLE, item.FileName));

                gp.XAxis.Title.Text = X_AXIS_TITLE;
                gp.YAxis.Title.Text = FILE_SIZE_Y_AXIS_TITLE;
                gp.YAxis.Scale.Min = 0;
                gp.YAxis.Scale.Max = item.Size;
                gp.XAxis.Type = AxisType.Date;

                Invalidate(zed);
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateFileSizeChart(HostTemplateContainer container, string fullName, List<BaseCollectionMonitorResultItem> resultItems,
                                                 ZedGraphControl zed)
        {
            // Get results for this file
            IEnumerable<BaseCollectionMonitorResultItem> fileResultItems = resultItems.Where(i => ((FileSizeResultItem)i).FileName == fullName);

            // Only this file's items count here. The largest size among them, taken before
            // thinning, is the total that percentage thresholds are measured against.
            ulong maxSize = 0;

            foreach (BaseCollectionMonitorResultItem item in fileResultItems)
            {
                maxSize = Math.Max(((FileSizeResultItem)item).Size, maxSize);
            }

            // The filtered sequence is turned into a list before thinning, so the 100-record
            // cutoff and the indexing apply to this file's records alone.
            resultItems = GetSampleResultSet(fileResultItems.ToList());

            FileSizeTemplateCfg cfg = (FileSizeTemplateCfg)container.TemplateCfg.BaseCfg;

            double sizeInMBs = BinarySize.ConvertToUnits(maxSize, "MB");

            PointPairList ppSize = new PointPairList();
            PointPairList ppWarnThreshold = new PointPairList();
            PointPairList ppCritThreshold = new PointPairList();

            // The mask configuration matched to this file name supplies the critical threshold.
            // The cast throws InvalidCastException if GetMaskFromFileName returns some other type.
            MaskCfg mask = (MaskCfg)cfg.GetMaskFromFileName(container.HostCfg, fullName);

            double criticalThreshold = ConvertFileMonitorThresholdToMBValue(mask.CriticalSizeCfg, sizeInMBs);

            // min is never raised above 0 in this method, so file size charts always start their Y
            // axis at zero.
            double max = 0,
                   min = 0;

            for (int i = 0; i < resultItems.Count; i++)
            {
                FileSizeResultItem item = (FileSizeResultItem)resultItems[i];

                double t = new XDate(item.StartTime);
                double fileSize = BinarySize.ConvertToUnits(item.Size, "MB");

                ppSize.Add(t, fileSize);
                ppCritThreshold.Add(t, criticalThreshold);

                max = Math.Max(max, fileSize);
            }

            // An enabled critical threshold raises max so that its line stays on the scale.
            if (mask.CriticalSizeCfg.MaxEnabled)
            {
                max = Math.Max(max, criticalThreshold);
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", FILE_SIZE_HISTORY_TITLE, fullName));

            ApplyDateTimeXAxis(gp, resultItems);
            ApplyNumericYAxis(gp, min, max, FILE_SIZE_Y_AXIS_TITLE);

            if (mask.CriticalSizeCfg.MaxEnabled)
            {
                AddCurve(gp, "Critical Threshold", ppCritThreshold, Color.Red, false);
            }

            LineItem lineSize = gp.AddCurve("Size", ppSize, Color.Purple, SymbolType.Diamond);
            lineSize.Line.Width = 2;
            lineSize.Line.IsAntiAlias = true;
            lineSize.Line.Fill = new Fill(Color.White, Color.Purple, 45);

            // The legend is shown only when there is a threshold curve to tell apart from the size
            // curve.
            if (mask.CriticalSizeCfg.MaxEnabled )
            {
                AddLegend(gp);
            }

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static double ConvertFileMonitorThresholdToMBValue(SizeCfg sizeCfg, double totalSizeInMBs)
        {
            // Mirrors the directory converter but works in MB. Example: 50% of a 300 MB largest
            // size gives 150 MB. Absolute thresholds are converted without regard to the total.
            if (totalSizeInMBs == 0)
            {
                return 0;
            }

            if (sizeCfg.MaxUnits == SizeThresholdUnits.Percent)
            {
                return Convert.ToDouble(decimal.Divide(sizeCfg.MaxThreshold, 100)) * totalSizeInMBs;
            }

            ulong bytes = BinarySize.ConvertToBytes(sizeCfg.MaxThreshold, sizeCfg.MaxUnits.ToString());
            return BinarySize.ConvertToUnits(bytes, "MB");
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateFileConsolidationChart(HostTemplateContainer container, string path, List<BaseCollectionMonitorResultItem> resultItems,
                                                          ZedGraphControl zed)
        {
            // The directory size and the sizes of copied and deleted files share the left MB axis;
            // copy and delete counts use the right axis. All ranges come from the sampled items.
            resultItems = GetSampleResultSet(resultItems);

            PointPairList ppCopyCount = new PointPairList();
            PointPairList ppDeleteCount = new PointPairList();
            PointPairList ppCopySize = new PointPairList();
            PointPairList ppDeleteSize = new PointPairList();
            PointPairList ppDirSize = new PointPairList();

            // As in the cleaner chart, -1 marks the minima as unset until the first item seeds
            // them.
            double maxSize = 0,
                   maxCount = 0,
                   minSize = -1,
                   minCount = -1;

            for (int i = 0; i < resultItems.Count; i++)
            {
                FileConsolidationResultItem item = (FileConsolidationResultItem)resultItems[i];

                double t = new XDate(item.StartTime);

                ppCopyCount.Add(t, item.NumberOfFilesCopied);
                double copied = BinarySize.ConvertToUnits(item.SizeOfFilesCopied, "MB");
                ppCopySize.Add(t, copied);

                ppDeleteCount.Add(t, item.NumberOfFilesDeleted);
                double deleted = BinarySize.ConvertToUnits(item.SizeOfFilesDeleted, "MB");
                ppDeleteSize.Add(t, deleted);

                double size = BinarySize.ConvertToUnits(item.Size, "MB");
                ppDirSize.Add(t, size);

                // The size range folds in all three size series so that every curve fits. Example:
                // directory 500 MB, copied 20 MB and deleted 0 MB give minSize 0 and maxSize 500.
                maxSize = Math.Max(maxSize, size);
                maxSize = Math.Max(maxSize, copied);
                maxSize = Math.Max(maxSize, deleted);

                if (minSize == -1)
                {
                    minSize = size;
                }

                minSize = Math.Min(minSize, size);
                minSize = Math.Min(minSize, copied);
                minSize = Math.Min(minSize, deleted);

                maxCount = Math.Max(maxCount, item.NumberOfFilesCopied);
                maxCount = Math.Max(maxCount, item.NumberOfFilesDeleted);

                // The first item seeds minCount with the smaller of its two counts; both counts
                // are then folded in for every item.
                if (minCount == -1)
                {
                    minCount = Math.Min(item.NumberOfFilesCopied, item.NumberOfFilesDeleted);
                }

                minCount = Math.Min(minCount, item.NumberOfFilesCopied);
                minCount = Math.Min(minCount, item.NumberOfFilesDeleted);
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", FILE_CONSOLIDATION_HISTORY_TITLE, path));

            ApplyDateTimeXAxis(gp, resultItems);
            ApplyNumericYAxis(gp, minSize, maxSize, FILE_CONSOLIDATION_Y_AXIS_TITLE);
            ApplyNumericY2Axis(gp, minCount, maxCount, FILE_COUNT_Y_AXIS_TITLE);

            AddCurve(gp, "Directory Size", ppDirSize, Color.Red, false);

            AddCurve(gp, "Size of Files Copied", ppCopySize, Color.Lime, false);
            AddCurve(gp, "Size of Files Deleted", ppDeleteSize, Color.Orange, false);

            AddCurve(gp, "Number of Files Copied", ppCopyCount, Color.Lime, true, DashStyle.Dash);
            AddCurve(gp, "Number of Files Deleted", ppDeleteCount, Color.Orange, true, DashStyle.Dash);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        #region Disk Monitor Chart Methods

        //--------------------------------------------------------------------------------------------------
        public static void PopulateDiskSpaceChart(HostTemplateContainer container, string netName, ulong size, DateCriteriaCfg dcCfg,
                                                  ZedGraphControl zed, IStatus observer)
        {
            // History is keyed by net name. The fallback converts the caller's byte size to GB for
            // the Y maximum and, unlike the other fallbacks, turns the legend on with no curves in
            // it.
            try
            {
                List<BaseCollectionMonitorResultItem> resultItems = GetDiskMonitorResults(container, netName, dcCfg, observer);
                PopulateDiskSpaceChart(container, netName, resultItems, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                Initalize(gp, string.Format("{0} - {1}\\{2}", DISK_SPACE_HISTORY_TITLE, container.HostCfg.ShortDisplay, netName));

                gp.XAxis.Title.Text = X_AXIS_TITLE;
                gp.YAxis.Title.Text = DISK_SPACE_Y_AXIS_TITLE;
                gp.YAxis.Scale.Min = 0;
                gp.YAxis.Scale.Max = BinarySize.ConvertToUnits(size, "GB");
                gp.XAxis.Type = AxisType.Date;

                AddLegend(gp);

                Invalidate(zed);
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateDiskSpaceChart(HostTemplateContainer container, string netName, List<BaseCollectionMonitorResultItem> resultItems,
                                                  ZedGraphControl zed)
        {
            // The largest total Size over every record, taken before thinning, becomes the
            // capacity used for the axis and for threshold conversion.
            ulong size = 0;

            foreach (BaseCollectionMonitorResultItem item in resultItems)
            {
                size = Math.Max(((DiskSpaceResultItem)item).Size, size);
            }

            resultItems = GetSampleResultSet(resultItems);

            PopulateDiskSpaceChart(container, netName, size, resultItems, zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateDiskSpaceChart(HostTemplateContainer container, string netName, ulong size, List<BaseCollectionMonitorResultItem> results, 
                                                 ZedGraphControl zed)
        {

            // Net-name settings are looked up on the disk space template by name. size is the
            // total disk size in bytes, and this overload does no sampling of its own, so results
            // should already be thinned.
            NetNameCfg netNameCfg = ((DiskSpaceTemplateCfg)container.TemplateCfg.BaseCfg).GetNetName(netName);

            if (netNameCfg == null)
            {
                // use the default cfg if no matching net name cfg is found (the user deleted one or truncated was passed)                
                netNameCfg = new NetNameCfg(container.Dats, netName);
            }

            double sizeInGBs = BinarySize.ConvertToUnits(size, "GB");

            PointPairList ppUsedSpace = new PointPairList();
            PointPairList ppFreeSpace = new PointPairList();
            PointPairList ppWarnThreshold = new PointPairList();
            PointPairList ppCritThreshold = new PointPairList();

            // The converter returns the used-space level at which each threshold is reached, so
            // the threshold lines sit on the same scale as the Used Space curve.
            double warnThreshold = ConvertDiskMonitorThresholdToGBValue(netNameCfg.WarningSizeCfg, sizeInGBs);
            double criticalThreshold = ConvertDiskMonitorThresholdToGBValue(netNameCfg.CriticalSizeCfg, sizeInGBs);

            for (int i = 0; i < results.Count; i++)
            {
                DiskSpaceResultItem item = (DiskSpaceResultItem)results[i];

                double t = new XDate(item.StartTime);
                double used = BinarySize.ConvertToUnits(item.UsedSpace, "GB");

                ppUsedSpace.Add(t, used);
                // Free Space holds the constant total size at every point, a flat line at the
                // disk's capacity.
                ppFreeSpace.Add(t, sizeInGBs);
                ppWarnThreshold.Add(t, warnThreshold);
                ppCritThreshold.Add(t, criticalThreshold);
            }

            GraphPane gp = zed.GraphPane;
            Initalize(gp, string.Format("{0} - {1}\\{2}", DISK_SPACE_HISTORY_TITLE, container.HostCfg.ShortDisplay, netName));

            ApplyDateTimeXAxis(gp, results);
            // The Y axis runs from 0 to the total size plus 1% padding, whatever the used values
            // are.
            ApplyNumericYAxis(gp, 0, sizeInGBs, DISK_SPACE_Y_AXIS_TITLE);

            if (netNameCfg.CriticalSizeCfg.MaxEnabled)
            {
                // Threshold lines use alpha 200 of 255, so they are drawn slightly transparent.
                AddCurve(gp, "Critical Threshold", ppCritThreshold, Color.FromArgb(200, Color.Red), false);
            }

            if (netNameCfg.WarningSizeCfg.MaxEnabled)
            {
                AddCurve(gp, "Warning Threshold", ppWarnThreshold, Color.FromArgb(200, Color.Orange), false);
            }

            LineItem lineUsed = gp.AddCurve("Used Space", ppUsedSpace, Color.SlateBlue, SymbolType.Diamond);
            lineUsed.Line.Width = 2;
            lineUsed.Line.IsAntiAlias = true;
            lineUsed.Line.Fill = new Fill(Color.White, Color.SlateBlue, 45);

            LineItem lineFree = gp.AddCurve("Free Space", ppFreeSpace, Color.DarkGreen, SymbolType.Diamond);
            lineFree.Line.Width = 2;
            lineFree.Line.IsAntiAlias = true;
            lineFree.Line.Fill = new Fill(Color.White, Color.DarkGreen, 45);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static double ConvertDiskMonitorThresholdToGBValue(SizeCfg sizeCfg, double totalSizeInGBs)
        {
            // Example for a percentage: a 10% threshold on 500 GB returns (100 - 10) / 100 × 500 =
            // 450 GB used. Example for an absolute value: 20 GB on the same disk returns 500 - 20
            // = 480 GB.
            if (totalSizeInGBs == 0)
            {
                return 0;
            }

            if (sizeCfg.MaxUnits == SizeThresholdUnits.Percent)
            {
                return Convert.ToDouble(decimal.Divide(100 - sizeCfg.MaxThreshold, 100)) * totalSizeInGBs;
            }

            ulong bytes = BinarySize.ConvertToBytes(sizeCfg.MaxThreshold, sizeCfg.MaxUnits.ToString());
            return totalSizeInGBs - BinarySize.ConvertToUnits(bytes, "GB");  // used size in GBs
        }
        //--------------------------------------------------------------------------------------------------
        #endregion
        #region Server Monitor Chart Methods

        //--------------------------------------------------------------------------------------------------
        public static void PopulatePingChart(HostTemplateContainer container, DateCriteriaCfg dcCfg, 
                                             ZedGraphControl zed, IStatus observer)
        {
            // The fallback styles the pane by hand instead of calling Initalize. It gives a 0–1000
            // ms scale, green grids and a hidden legend.
            try
            {
                List<BaseResult> results = GetMonitorResults(container, dcCfg, observer);
                PopulatePingChart(container, results, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                gp.Fill = new Fill(SystemColors.Control);
                gp.Chart.Fill = new Fill(Color.Black);
                gp.Title.Text = string.Format("{0} - {1}", PING_HISTORY_TITLE, container.HostCfg.LongDisplay);
                gp.XAxis.Title.Text = X_AXIS_TITLE;
                gp.YAxis.Title.Text = MS;
                gp.LineType = LineType.Normal;
                gp.YAxis.Scale.Min = 0;
                gp.YAxis.Scale.Max = 1000;
                gp.XAxis.Type = AxisType.Date;
                gp.XAxis.MajorGrid.IsVisible = true;
                gp.YAxis.MajorGrid.IsVisible = true;

                gp.XAxis.MajorGrid.Color = Color.Green;
                gp.YAxis.MajorGrid.Color = Color.Green;

                gp.Legend.IsVisible = false;

                // These three calls repeat what the Invalidate helper does.
                zed.AxisChange();
                zed.Visible = true;
                zed.Invalidate();
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulatePingChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            // The average comes from every record, while the curve and the X range use the thinned
            // list.
            SampleResultSet rSet = GetPingSampleResultSet(results);
            
            PointPairList ppActual = new PointPairList();

            // min starts at 0 as unset; the first nonzero round trip seeds it. Example: 30, 12 and
            // 45 ms give min 12 and max 45.
            uint max = 0,
                 min = 0;

            for (int i = 0; i < rSet.Results.Count; i++)
            {
                PingResult item = (PingResult)rSet.Results[i];

                double t = new XDate(item.StartTime);

                ppActual.Add(t, item.RoundTripTime);

                if (min == 0)
                {
                    min = item.RoundTripTime;
                }

                min = Math.Min(min, item.RoundTripTime);

                max = Math.Max(max, item.RoundTripTime);
            }

            if (max == 0)
            {
                max = 100; // so the high and low values on the graph aren't distorted
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", PING_HISTORY_TITLE, container.HostCfg.LongDisplay));

            ApplyDateTimeXAxis(gp, rSet.Results);
            ApplyNumericYAxis(gp, min, max, "Response Time (ms)");

            AddCurve(gp, "Response Time", ppActual, Color.Lime, false);

            // The average is drawn as a flat line across the sampled timestamps.
            PointPairList ppAvg = new PointPairList();

            for (int i = 0; i < rSet.Results.Count; i++)
            {
                double t = new XDate(rSet.Results[i].StartTime);
                ppAvg.Add(t, rSet.Average);
            }

            // The label shows the average cut to an integer plus one: 12.3 ms reads "13 ms", and
            // 12.0 ms also reads "13 ms".
            AddCurve(gp, string.Format("Average: {0} ms", (1 + (int)rSet.Average)), ppAvg, Color.Blue, false);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateCpuChart(HostTemplateContainer container, DateCriteriaCfg dcCfg,
                                            ZedGraphControl zed, IStatus observer)
        {
            // The fallback keeps Initalize's styling and shows a fixed 0–100 percent axis with no
            // curves.
            try
            {
                List<BaseResult> results = GetMonitorResults(container, dcCfg, observer);
                PopulateCpuChart(container, results, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                Initalize(gp, string.Format("{0} - {1}", CPU_HISTORY_TITLE, container.HostCfg.LongDisplay));

                gp.XAxis.Type = AxisType.Date;
                ApplyPercentYAxis(gp);

                gp.Legend.IsVisible = false;

                zed.AxisChange();
                zed.Visible = true;
                zed.Invalidate();
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateCpuChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            // Per-processor loads are regrouped into one Series per item position, each named by
            // the DeviceId of that position.
            SampleResultSet sampleSet = GetCpuSampleResultSet(results);
            List<Series> seriesList = new List<Series>();

            foreach (CpuResult result in sampleSet.Results)
            {
                for (int i = 0; i < result.Items.Count; i++)
                {
                    // The series list is built from the first sampled result that has any items,
                    // so that result's device layout fixes how many series exist.
                    if (seriesList.Count == 0)
                    {
                        foreach (CpuItemResult item in result.Items)
                        {
                            seriesList.Add(new Series(item.DeviceId));
                        }
                    }

                    // Items beyond that count in later results are ignored. A result with fewer
                    // items adds points only to the leading series.
                    if (seriesList.Count > i)
                    {
                        seriesList[i].DataPoints.Add(new DataPoint(result.StartTime, result.Items[i].LoadPercentage));
                    }
                }
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", CPU_HISTORY_TITLE, container.HostCfg.LongDisplay));

            ApplyDateTimeXAxis(gp, sampleSet.Results);
            ApplyPercentYAxis(gp);

            int calcColor = 0;

            // Series colours cycle through these eight; after the last one the index wraps back to
            // 0.
            Color[] colors = new Color[]{ Color.Red, 
                                               Color.RoyalBlue, 
                                               Color.Green, 
                                               Color.Yellow, 
                                               Color.Orange, 
                                               Color.Purple, 
                                               Color.Cyan, 
                                               Color.Fuchsia};

            foreach (Series series in seriesList)
            {
                PointPairList ppList = new PointPairList();

                for (int i = 0; i < series.DataPoints.Count; i++)
                {
                    DataPoint dp = series.DataPoints[i];
                    double t = new XDate(dp.DateTime);
                    ppList.Add(t, dp.Value);
                }

                AddCurve(gp, series.Title, ppList, colors[calcColor], false);
                // Example: with two CPUs the series are red and royal blue, and the average line
                // takes green, the next colour in the cycle. With eight CPUs the index wraps and
                // the average line is red.
                calcColor = calcColor + 1 < colors.Length ? calcColor + 1 : 0;
            }

            PointPairList ppAvg = new PointPairList();

            // Average points reuse the timestamps of the first series. If no sampled result had
            // items, seriesList[0] throws; the date-criteria overload catches this and draws its
            // fallback.
            for (int i = 0; i < seriesList[0].DataPoints.Count; i++)
            {
                double t = new XDate(seriesList[0].DataPoints[i].DateTime);
                ppAvg.Add(t, sampleSet.Average);
            }

            // The average is on a 0–100 scale and is divided by 100 for the P2 format, so 37.5 is
            // shown as 37.50 percent.
            AddCurve(gp, string.Format("Average: {0:P2}", sampleSet.Average / 100), ppAvg, colors[calcColor], false);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateMemoryChart(HostTemplateContainer container, DateCriteriaCfg dcCfg, 
                                               ZedGraphControl zed, IStatus observer)
        {
            // Same fallback as the CPU chart: an empty 0–100 percent axis.
            try
            {
                List<BaseResult> results = GetMonitorResults(container, dcCfg, observer);
                PopulateMemoryChart(container, results, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                Initalize(gp, string.Format("{0} - {1}", MEMORY_HISTORY_TITLE, container.HostCfg.LongDisplay));

                gp.XAxis.Type = AxisType.Date;
                ApplyPercentYAxis(gp);

                gp.Legend.IsVisible = false;

                zed.AxisChange();
                zed.Visible = true;
                zed.Invalidate();
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateMemoryChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            // Only the average is taken from the sample set. The load curve below uses every
            // unsampled result, while the average line uses the sampled timestamps.
            SampleResultSet rSet = GetMemorySampleResultSet(results);
            
            PointPairList ppDataPoints = new PointPairList();

            for (int i = 0; i < results.Count; i++)
            {
                MemoryResult item = (MemoryResult)results[i];

                double t = new XDate(item.StartTime);

                ppDataPoints.Add(t, item.Load);
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", MEMORY_HISTORY_TITLE, container.HostCfg.LongDisplay));

            // Sampling always keeps the first and last record, so the average line spans the same
            // period as this full-resolution X range.
            ApplyDateTimeXAxis(gp, results);
            ApplyPercentYAxis(gp);

            AddCurve(gp, PERCENT, ppDataPoints, Color.Lime, false);

            PointPairList ppAvg = new PointPairList();

            for (int i = 0; i < rSet.Results.Count; i++)
            {
                double t = new XDate(rSet.Results[i].StartTime);
                ppAvg.Add(t, rSet.Average);
            }

            AddCurve(gp, string.Format("Average: {0:P2}", rSet.Average / 100), ppAvg, Color.Blue, false);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateThroughputChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            // Download and upload rates in Mbit/s are plotted against flat lines for the
            // configured minimum rates.
            ThroughputTemplateCfg cfg = (ThroughputTemplateCfg)container.TemplateCfg.BaseCfg;

            results = GetSampleResultSet(results);

            PointPairList ppDownload = new PointPairList();
            PointPairList ppUpload = new PointPairList();
            PointPairList ppDownThreshold = new PointPairList();
            PointPairList ppUpThreshold = new PointPairList();

            // Minimum rates are set in bits per second and divided by 1,000,000 to match the
            // Mbit/s curves; 5,000,000 becomes 5.
            double downThreshold = (double)(double)decimal.Divide(cfg.MinimumDownloadBitsPerSecond, 1000000);
            double upThreshold = (double)(double)decimal.Divide(cfg.MinimumUploadBitsPerSecond, 1000000);

            PointPairList ppAvg = new PointPairList();

            double max = 0,
                   min = 0;

            for (int i = 0; i < results.Count; i++)
            {
                ThroughputResult item = (ThroughputResult)results[i];

                double t = new XDate(item.StartTime);

                double down = (double)(double)item.DownloadMbitPerSecond;
                double up = (double)(double)item.UploadMbitPerSecond;

                ppDownload.Add(t, down);
                ppUpload.Add(t, up);
                ppDownThreshold.Add(t, downThreshold);
                ppUpThreshold.Add(t, upThreshold);

                // min is seeded from the download rate, or from the upload rate when download is
                // 0, and then both rates are folded in.
                if (min == 0)
                {
                    min = down;
                }

                if (min == 0)
                {
                    min = up;
                }

                min = Math.Min(min, down);
                min = Math.Min(min, up);

                max = Math.Max(max, down);
                max = Math.Max(max, up);
            }

            // Both thresholds always join the range, so their lines stay visible even when they
            // sit far from the measured rates.
            min = Math.Min(min, downThreshold);
            min = Math.Min(min, upThreshold);
            max = Math.Max(max, downThreshold);
            max = Math.Max(max, upThreshold);

            // When all rates and thresholds are zero, max becomes 10; without this the padded axis
            // would run from 0 to 0.
            if (max == 0)
            {
                max = 10;
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", THROUGHPUT_HISTORY_TITLE, container.HostCfg.LongDisplay));

            ApplyDateTimeXAxis(gp, results);
            ApplyNumericYAxis(gp, min, max, THROUGHPUT_Y_AXIS_TITLE);

            AddCurve(gp, "Download Throughput", ppDownload, Color.FromArgb(0, 255, 0), false);
            AddCurve(gp, "Upload Throughput", ppUpload, Color.FromArgb(0, 128, 255), false);

            // Threshold lines are thinner (width 1) and dashed, in the same colour as their
            // matching throughput curve.
            LineItem downThresholdLine = gp.AddCurve("Download Threshold", ppDownThreshold, Color.FromArgb(0, 255, 0), SymbolType.Diamond);
            downThresholdLine.Line.Width = 1;
            downThresholdLine.Line.Style = DashStyle.Dash;

            LineItem upThresholdLine = gp.AddCurve("Upload Threshold", ppUpThreshold, Color.FromArgb(0, 128, 255), SymbolType.Diamond);
            upThresholdLine.Line.Width = 1;
            upThresholdLine.Line.Style = DashStyle.Dash;

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulateSnmpGetChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            SnmpGetTemplateCfg cfg = (SnmpGetTemplateCfg)container.TemplateCfg.BaseCfg;
            DataTypes dataType = cfg.DataType;

            // String and TimeSpan values cannot be plotted and throw here; every other data type
            // is charted as numbers.
            switch (dataType)
            {
                case DataTypes.String:
                case DataTypes.TimeSpan:
                    throw new Exception(string.Format("Unable to chart {0} data types.", dataType.ToString()));

                default:
                    results = GetSampleResultSet(results);

                    PointPairList ppActual = new PointPairList();

                    double max = 0,
                           min = 0;

                    for (int i = 0; i < results.Count; i++)
                    {
                        SnmpGetResult item = (SnmpGetResult)results[i];

                        double t = new XDate(item.StartTime);

                        // Each value string is parsed with double.Parse under the current culture;
                        // text that is not a number throws FormatException.
                        double downSpeed = double.Parse(item.Value);
                        ppActual.Add(t, downSpeed);

                        // Zero means unset, as in the other charts: the first nonzero value seeds
                        // the minimum.
                        if (min == 0)
                        {
                            min = downSpeed;
                        }

                        min = Math.Min(min, downSpeed);

                        max = Math.Max(max, downSpeed);
                    }

                    if (max == 0)
                    {
                        max = 100;
                    }

                    GraphPane gp = zed.GraphPane;

                    // The title uses the template configuration's string form. Passing a null Y
                    // title to ApplyNumericYAxis leaves whatever axis title the pane already had.
                    // No legend is added, so the curve name stays hidden.
                    Initalize(gp, string.Format("{0} - {1}", container.TemplateCfg, container.HostCfg.LongDisplay));

                    ApplyDateTimeXAxis(gp, results);
                    ApplyNumericYAxis(gp, min, max, null);

                    AddCurve(gp, container.TemplateCfg.Name, ppActual, Color.Lime, false);

                    Invalidate(zed);
                    break;
            }
        }
        //--------------------------------------------------------------------------------------------------
        #endregion
        #region ProcessResource Monitor Chart Methods
        //--------------------------------------------------------------------------------------------------
        public static void PopulateProcessResourcesChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed11,
                                                         ZedGraphControl zed12, ZedGraphControl zed21, ZedGraphControl zed22)
        {
            // Thins once and passes the same list to four charts on four separate controls: CPU
            // load, memory, thread count and handle count.
            results = GetSampleResultSet(results);

            PopulateProcessResourcesCpuLoadChart(container, results, zed11);
            PopulateProcessResourcesMemoryChart(container, results, zed12);
            PopulateProcessResourcesThreadCountChart(container, results, zed21);
            PopulateProcessResourcesHandleCountChart(container, results, zed22);
        }
        //--------------------------------------------------------------------------------------------------
        private static void PopulateProcessResourcesCpuLoadChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            // CPU load is drawn on the fixed 0–100 percent axis, so no range is computed.
            PointPairList ppCpu = new PointPairList();

            for (int i = 0; i < results.Count; i++)
            {
                ProcessResourcesResult item = (ProcessResourcesResult)results[i];
                double t = new XDate(item.StartTime);
                ppCpu.Add(t, item.CpuLoad);
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, CPU_HISTORY_TITLE);
            ApplyDateTimeXAxis(gp, results);
            ApplyPercentYAxis(gp, "CPU (%)");

            AddCurve(gp, PERCENT, ppCpu, Color.Red, false);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static void PopulateProcessResourcesMemoryChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            PointPairList ppMem = new PointPairList();
            double maxSize = 0,
                   minSize = 0;

            for (int i = 0; i < results.Count; i++)
            {
                ProcessResourcesResult item = (ProcessResourcesResult)results[i];

                double t = new XDate(item.StartTime);

                // Memory is shown in MB. Zero acts as the unset marker for the minimum, as in the
                // other charts.
                double mem = BinarySize.ConvertToUnits(item.Memory, "MB");
                ppMem.Add(t, mem);

                if (minSize == 0)
                {
                    minSize = mem;
                }
                minSize = Math.Min(minSize, mem);

                maxSize = Math.Max(maxSize, mem);
            }

            // When every sample is zero, the axis gets a 0–1000 MB range before the 1% padding.
            if (maxSize == 0)
            {
                maxSize = 1000;
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, MEMORY_HISTORY_TITLE);
            ApplyDateTimeXAxis(gp, results);
            ApplyNumericYAxis(gp, minSize, maxSize, "Memory (MB)");

            AddCurve(gp, "MBs", ppMem, Color.Lime, false);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static void PopulateProcessResourcesThreadCountChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            PointPairList pp = new PointPairList();
            uint maxSize = 0,
                 minSize = 0;

            for (int i = 0; i < results.Count; i++)
            {
                ProcessResourcesResult item = (ProcessResourcesResult)results[i];

                double t = new XDate(item.StartTime);

                pp.Add(t, item.ThreadCount);

                // The first nonzero thread count seeds the minimum. Example: 40, 35 and 52 threads
                // give min 35 and max 52.
                if (minSize == 0)
                {
                    minSize = item.ThreadCount;
                }

                minSize = Math.Min(minSize, item.ThreadCount);

                maxSize = Math.Max(maxSize, item.ThreadCount);
            }

            // An all-zero series gets a 0–100 thread range.
            if (maxSize == 0)
            {
                maxSize = 100;
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, "Thread Count History");
            ApplyDateTimeXAxis(gp, results);
            ApplyNumericYAxis(gp, minSize, maxSize, "Threads");

            AddCurve(gp, "Threads", pp, Color.RoyalBlue, false);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        private static void PopulateProcessResourcesHandleCountChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            PointPairList pp = new PointPairList();
            uint maxSize = 0,
                 minSize = 0;

            for (int i = 0; i < results.Count; i++)
            {
                ProcessResourcesResult item = (ProcessResourcesResult)results[i];

                double t = new XDate(item.StartTime);

                pp.Add(t, item.HandleCount);

                // The first nonzero handle count seeds the minimum, as in the thread chart.
                if (minSize == 0)
                {
                    minSize = item.HandleCount;
                }
                minSize = Math.Min(minSize, item.HandleCount);

                maxSize = Math.Max(maxSize, item.HandleCount);
            }

            // An all-zero series gets a 0–1000 handle range.
            if (maxSize == 0)
            {
                maxSize = 1000;
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, "Handle Count History");
            ApplyDateTimeXAxis(gp, results);
            ApplyNumericYAxis(gp, minSize, maxSize, "Handles");

            AddCurve(gp, "Handles", pp, Color.Yellow, false);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        #endregion
        #region Performance Counter Monitor Chart Methods

        //--------------------------------------------------------------------------------------------------
        public static void PopulatePerformanceCounterChart(HostTemplateContainer container, DateCriteriaCfg dcCfg,
                                                           ZedGraphControl zed, IStatus observer)
        {
            // The fallback matches the ping fallback's hand styling: a 0–1000 scale captioned in
            // milliseconds, with the title built from the template configuration.
            try
            {
                List<BaseResult> results = GetMonitorResults(container, dcCfg, observer);
                PopulatePerformanceCounterChart(container, results, zed);
            }
            catch (Exception)
            {
                GraphPane gp = zed.GraphPane;

                gp.Fill = new Fill(SystemColors.Control);
                gp.Chart.Fill = new Fill(Color.Black);
                gp.Title.Text = string.Format("{0} - {1}", container.TemplateCfg, container.HostCfg.LongDisplay);
                gp.XAxis.Title.Text = X_AXIS_TITLE;
                gp.YAxis.Title.Text = MS;
                gp.LineType = LineType.Normal;
                gp.YAxis.Scale.Min = 0;
                gp.YAxis.Scale.Max = 1000;
                gp.XAxis.Type = AxisType.Date;
                gp.XAxis.MajorGrid.IsVisible = true;
                gp.YAxis.MajorGrid.IsVisible = true;

                gp.XAxis.MajorGrid.Color = Color.Green;
                gp.YAxis.MajorGrid.Color = Color.Green;

                gp.Legend.IsVisible = false;

                zed.AxisChange();
                zed.Visible = true;
                zed.Invalidate();
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static void PopulatePerformanceCounterChart(HostTemplateContainer container, List<BaseResult> results, ZedGraphControl zed)
        {
            // The template configuration supplies the category, counter and instance used in the
            // Y-axis caption.
            PerformanceCounterTemplateCfg cfg = (PerformanceCounterTemplateCfg)container.TemplateCfg.BaseCfg;

            // The average comes from every record; the sampled list is used only for the average
            // line's timestamps.
            SampleResultSet rSet = GetPerformanceCounterSampleResultSet(results);

            PointPairList ppResult = new PointPairList();

            float max = 0,
                  min = 0;

            for (int i = 0; i < results.Count; i++)
            {
                PerformanceCounterResult item = (PerformanceCounterResult)results[i];

                double t = new XDate(item.StartTime);

                ppResult.Add(t, item.Value);

                // min starts at 0 and Math.Min never raises it, so it ends at 0 or at the most
                // negative value. ApplyNumericYAxis then turns any min that is not positive into a
                // 0 floor.
                min = Math.Min(min, item.Value);

                max = Math.Max(max, item.Value);
            }

            GraphPane gp = zed.GraphPane;

            Initalize(gp, string.Format("{0} - {1}", container.TemplateCfg, container.HostCfg.LongDisplay));

            ApplyDateTimeXAxis(gp, results);
            ApplyNumericYAxis(gp, min, max, string.Format("{0} - {1} - {2}", cfg.Category, cfg.Counter, cfg.Instance ));

            AddCurve(gp, container.TemplateCfg.Name, ppResult, Color.Lime, false);

            PointPairList ppAvg = new PointPairList();

            for (int i = 0; i < rSet.Results.Count; i++)
            {
                double t = new XDate(rSet.Results[i].StartTime);
                ppAvg.Add(t, rSet.Average);
            }

            // The average is printed with double.ToString, at full default precision.
            AddCurve(gp, string.Format("Average: {0}", rSet.Average.ToString()), ppAvg, Color.Blue, false);

            AddLegend(gp);

            Invalidate(zed);
        }
        //--------------------------------------------------------------------------------------------------
        #endregion
        //--------------------------------------------------------------------------------------------------
        private static void DisplayError(System.Windows.Forms.Label lbl)
        {
            // Shows a fixed message on the given label; a null label is ignored.
            if (lbl != null)
            {
                lbl.Text = "No history to display";
                lbl.Visible = true;
            }
        }
        //--------------------------------------------------------------------------------------------------
        private static SampleResultSet GetCpuSampleResultSet(List<BaseResult> records)
        {
            // Averages CPU load over all records and thins them with the same algorithm as
            // GetSampleResultSet.
            SampleResultSet sampleSet = new SampleResultSet();

            ulong total = 0;
            int count = 0;
            foreach (CpuResult record in records)
            {
                // Records with per-processor items add each item's load and count each item once.
                // Example: two records with items of 40 and 60 give 200 over 4, an average of 50.
                // Records with no items add their AverageLoad and set count to the record count.
                if (record.Items.Count > 0)
                {
                    foreach (CpuItemResult item in record.Items)
                    {
                        total += item.LoadPercentage;
                        count++;
                    }
                }
                else
                {
                    total += record.AverageLoad;
                    count = records.Count;
                }
            }

            sampleSet.Average = (double)total / count;

            // Capped at 100 so that the average stays within the 0–100 percent axis.
            if (sampleSet.Average > 100)
            {
                sampleSet.Average = 100;
            }

            // The thinning below matches GetSampleResultSet; see the comments there.
            if (records.Count <= 100)
            {
                sampleSet.Results = records;
            }
            else
            {
                sampleSet.Results = new List<BaseResult>();

                double breakA = 0;
                decimal partsOf100 = (10 * decimal.Divide(records.Count, 100));

                for (int i = 1; i <= records.Count; i++)
                {
                    double breakB = Math.Pow(Convert.ToDouble(decimal.Divide(i, partsOf100)), 2);

                    if (i == 1 || breakB - breakA >= 1)
                    {
                        sampleSet.Results.Add(records[i - 1]);
                        breakA = Math.Floor(breakB);
                    }
                }
            }

            return sampleSet;
        }
        //--------------------------------------------------------------------------------------------------
        private static SampleResultSet GetMemorySampleResultSet(List<BaseResult> records)
        {
            SampleResultSet sampleSet = new SampleResultSet();

            ulong total = 0;
            int count = 0;
            // count ends equal to records.Count, so the average is total load divided by the
            // number of records.
            foreach (MemoryResult record in records)
            {
                total += record.Load;
                count = records.Count;
            }

            sampleSet.Average = (double)total / count;

            if (records.Count <= 100)
            {
                sampleSet.Results = records;
            }
            else
            {
                sampleSet.Results = new List<BaseResult>();

                double breakA = 0;
                decimal partsOf100 = (10 * decimal.Divide(records.Count, 100));

                for (int i = 1; i <= records.Count; i++)
                {
                    double breakB = Math.Pow(Convert.ToDouble(decimal.Divide(i, partsOf100)), 2);

                    if (i == 1 || breakB - breakA >= 1)
                    {
                        sampleSet.Results.Add(records[i - 1]);
                        breakA = Math.Floor(breakB);
                    }
                }
            }

            return sampleSet;
        }
        //--------------------------------------------------------------------------------------------------
        private static SampleResultSet GetPingSampleResultSet(List<BaseResult> records)
        {
            SampleResultSet sampleSet = new SampleResultSet();

            ulong total = 0;
            int count = 0;
            // The average round trip uses every record. Example: 10, 20 and 30 ms average to 20
            // ms.
            foreach (PingResult record in records)
            {
                total += record.RoundTripTime;
                count = records.Count;
            }

            sampleSet.Average = (double)total / count;

            if (records.Count <= 100)
            {
                sampleSet.Results = records;
            }
            else
            {
                sampleSet.Results = new List<BaseResult>();

                double breakA = 0;
                decimal partsOf100 = (10 * decimal.Divide(records.Count, 100));

                for (int i = 1; i <= records.Count; i++)
                {
                    double breakB = Math.Pow(Convert.ToDouble(decimal.Divide(i, partsOf100)), 2);

                    if (i == 1 || breakB - breakA >= 1)
                    {
                        sampleSet.Results.Add(records[i - 1]);
                        breakA = Math.Floor(breakB);
                    }
                }
            }

            return sampleSet;
        }
        //--------------------------------------------------------------------------------------------------
        private static SampleResultSet GetPerformanceCounterSampleResultSet(List<BaseResult> records)
        {
            SampleResultSet sampleSet = new SampleResultSet();
       
            // The total is a double because the counter values are floating-point, so fractions
            // are kept.
            double total = 0;
            int count = 0;
            foreach (PerformanceCounterResult record in records)
            {
                total += record.Value;
                count = records.Count;
            }

            sampleSet.Average = (double)total / count;

            if (records.Count <= 100)
            {
                sampleSet.Results = records;
            }
            else
            {
                sampleSet.Results = new List<BaseResult>();

                double breakA = 0;
                decimal partsOf100 = (10 * decimal.Divide(records.Count, 100));

                for (int i = 1; i <= records.Count; i++)
                {
                    double breakB = Math.Pow(Convert.ToDouble(decimal.Divide(i, partsOf100)), 2);

                    if (i == 1 || breakB - breakA >= 1)
                    {
                        sampleSet.Results.Add(records[i - 1]);
                        breakA = Math.Floor(breakB);
                    }
                }
            }

            return sampleSet;
        }
        //--------------------------------------------------------------------------------------------------
        private static List<BaseResult> GetSampleResultSet(List<BaseResult> records)
        {
            // Thins results for plotting. The first record, the last record and at most 99 others
            // in between are kept, with kept records getting denser toward the end of the list.
            List<BaseResult> retVal = new List<BaseResult>();

            // Lists of 100 or fewer records come back as the same list object, so changes to the
            // result also change the input.
            if (records.Count <= 100)
            {
                retVal = records;
            }
            else
            {
                double breakA = 0;
                // partsOf100 is N/10, so breakB = (10·i/N)², which climbs from near 0 up to
                // exactly 100 at i = N.
                decimal partsOf100 = (10 * decimal.Divide(records.Count, 100));

                for (int i = 1; i <= records.Count; i++)
                {
                    // A record is kept once breakB has risen at least one whole unit above breakA,
                    // the floor recorded at the previous keep.
                    double breakB = Math.Pow(Convert.ToDouble(decimal.Divide(i, partsOf100)), 2);

                    // breakA only steps up by whole units and stays below 100 before the last
                    // index, where breakB equals 100, so the last record is always kept. At most
                    // 101 records survive. Because breakB grows quadratically, N = 200 keeps i =
                    // 1, 20, 29, 35 and so on, and then every record near the end.
                    if (i == 1 || breakB - breakA >= 1)
                    {
                        retVal.Add(records[i - 1]);
                        // breakA is set to the floor of breakB rather than breakB itself, so the
                        // next keep happens when breakB reaches the next integer above it.
                        breakA = Math.Floor(breakB);
                    }
                }
            }

            return retVal;
        }
        //--------------------------------------------------------------------------------------------------
        private static List<BaseCollectionMonitorResultItem> GetSampleResultSet(List<BaseCollectionMonitorResultItem> records)
        {
            // Same thinning as the BaseResult overload, applied to collection monitor items.
            List<BaseCollectionMonitorResultItem> retVal = new List<BaseCollectionMonitorResultItem>();

            if (records.Count <= 100)
            {
                retVal = records;
            }
            else
            {
                double breakA = 0;
                decimal partsOf100 = (10 * decimal.Divide(records.Count, 100));

                for (int i = 1; i <= records.Count; i++)
                {
                    double breakB = Math.Pow(Convert.ToDouble(decimal.Divide(i, partsOf100)), 2);

                    if (i == 1 || breakB - breakA >= 1)
                    {
                        retVal.Add(records[i - 1]);
                        breakA = Math.Floor(breakB);
                    }
                }
            }

            return retVal;
        }
        //--------------------------------------------------------------------------------------------------
        public static List<BaseCollectionMonitorResultItem> GetDiskMonitorResults(HostTemplateContainer container, string key,
                                                                                  DateCriteriaCfg dcCfg, IStatus observer)
        {
            List<BaseCollectionMonitorResultItem> records;

            // Without an IPC client, history is read locally through HistoryFactory and queried by
            // key; with one, the same key query goes through the client. A null dcCfg asks for the
            // full history; otherwise only the range it describes is returned.
            if (container.Dats.IpcClient == null)
            {
                ICollectionMonitorHistory history = (ICollectionMonitorHistory)HistoryFactory.Create(container, observer);

                if (dcCfg == null)
                {
                    records = history.GetHistory(key);
                }
                else
                {
                    records = history.GetRange(key, dcCfg);
                }
            }
            else
            {
                if (dcCfg == null)
                {
                    records = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, key);
                }
                else
                {
                    records = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, key, dcCfg);
                }
            }

            // Informational records are removed before any chart sees them; a null list passes
            // through as null.
            return RemoveInformationalRecords(records);
        }
        //--------------------------------------------------------------------------------------------------
        public static List<BaseResult> GetMonitorResults(HostTemplateContainer container, DateCriteriaCfg dcCfg, IStatus observer)
        {
            List<BaseResult> records;

            // Same local-or-IPC choice and date-criteria handling as GetDiskMonitorResults, for
            // monitors without per-key collections.
            if (container.Dats.IpcClient == null)
            {
                IHistory history = HistoryFactory.Create(container, observer);

                if (dcCfg == null)
                {
                    records = history.GetHistory();
                }
                else
                {
                    records = history.GetHistory(dcCfg);
                }
            }
            else
            {
                if (dcCfg == null)
                {
                    records = container.Dats.IpcClient.GetHistory(container.HostCfg, container.TemplateCfg);
                }
                else
                {
                    records = container.Dats.IpcClient.GetHistory(container.HostCfg, container.TemplateCfg, dcCfg);
                }
            }

            return RemoveInformationalRecords(records);
        }
        //--------------------------------------------------------------------------------------------------
        public static List<BaseResult> RemoveInformationalRecords(List<BaseResult> records)
        {
            // A null input is returned as null rather than as an empty list.
            if (records == null)
            {
                return null;
            }
            else
            {
                // A new list keeps only OK, Warning and Critical results, in their original order;
                // any other MonitorState is dropped. An empty input gives an empty list.
                List<BaseResult> retVal = new List<BaseResult>();

                foreach (BaseResult result in records)
                {
                    switch (result.MonitorState)
                    {
                        case MonitorStates.OK:
                        case MonitorStates.Warning:
                        case MonitorStates.Critical:
                            {
                                retVal.Add(result);
                                break;
                            }
                    }
                }

                return retVal;
            }
        }
        //--------------------------------------------------------------------------------------------------
        public static List<BaseCollectionMonitorResultItem> RemoveInformationalRecords(List<BaseCollectionMonitorResultItem> records)
        {
            if (records == null)
            {
                return null;
            }
            else
            {
                // Same filtering as the BaseResult overload, for collection monitor items.
                List<BaseCollectionMonitorResultItem> retVal = new List<BaseCollectionMonitorResultItem>();

                foreach (BaseCollectionMonitorResultItem result in records)
                {
                    switch (result.MonitorState)
                    {
                        case MonitorStates.OK:
                        case MonitorStates.Warning:
                        case MonitorStates.Critical:
                            {
                                retVal.Add(result);
                                break;
                            }
                    }
                }

                return retVal;
            }
        }
        //--------------------------------------------------------------------------------------------------
        private static void Invalidate(ZedGraphControl zed)
        {
            // AxisChange recomputes the pane's axis layout for the curves and scales now set, so
            // it has to run after they are in place. The control is then shown and repainted.
            zed.AxisChange();
            zed.Visible = true;
            zed.Invalidate();
        }
        //--------------------------------------------------------------------------------------------------
        private static void Initalize(GraphPane gp, string title)
        {
            // Resets the pane before each chart. IsFontsScaled set to false keeps font sizes fixed
            // whatever the control's size, and CurveList.Clear removes curves from any earlier
            // draw on the same control.
            gp.IsFontsScaled = false;

            gp.Border.Width = 0;
            gp.Fill = new Fill(SystemColors.Control);
            gp.Chart.Fill = new Fill(Color.Black);
            gp.CurveList.Clear();
            gp.Legend.IsVisible = false;
            gp.LineType = LineType.Normal;

            gp.Title.Text = title;
            gp.Title.FontSpec.Size = 12;
            gp.Title.FontSpec.Family = FONT_FAMILY;
            // The title text is stored but hidden, and so is the X-axis title that
            // ApplyDateTimeXAxis fills with the date range.
            gp.Title.IsVisible = false;

            gp.XAxis.Title.FontSpec.Size = 10;
            gp.XAxis.Title.FontSpec.Family = FONT_FAMILY;
            gp.XAxis.Title.IsVisible = false;

            gp.XAxis.Scale.FontSpec.Size = 10;
            gp.XAxis.Scale.FontSpec.Family = FONT_FAMILY;

            gp.X2Axis.Title.FontSpec.Size = 10;
            gp.X2Axis.Title.FontSpec.Family = FONT_FAMILY;
            gp.X2Axis.Scale.FontSpec.Size = 10;
            gp.X2Axis.Scale.FontSpec.Family = FONT_FAMILY;

            gp.YAxis.Title.FontSpec.Size = 10;
            gp.YAxis.Title.FontSpec.Family = FONT_FAMILY;
            gp.YAxis.Scale.FontSpec.Size = 10;
            gp.YAxis.Scale.FontSpec.Family = FONT_FAMILY;

            gp.Y2Axis.Title.FontSpec.Size = 10;
            gp.Y2Axis.Title.FontSpec.Family = FONT_FAMILY;
            gp.Y2Axis.Scale.FontSpec.Size = 10;
            gp.Y2Axis.Scale.FontSpec.Family = FONT_FAMILY;
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyDateTimeXAxis(GraphPane gp, List<BaseResult> results)
        {
            // Treats the first item as the oldest and the last as the latest, so the list should
            // be ordered oldest first. An empty list throws ArgumentOutOfRangeException.
            DateTime oldestDT = results[0].StartTime;
            DateTime latestDT = results[results.Count - 1].StartTime;

            ApplyDateTimeXAxis(gp, oldestDT, latestDT);
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyDateTimeXAxis(GraphPane gp, List<BaseCollectionMonitorResultItem> results)
        {
            DateTime oldestDT = results[0].StartTime;
            DateTime latestDT = results[results.Count - 1].StartTime;

            ApplyDateTimeXAxis(gp, oldestDT, latestDT);
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyDateTimeXAxis(GraphPane gp, DateTime oldestDT, DateTime latestDT)
        {
            // The axis title records the range as text, and the scale is pinned to exactly these
            // two instants, converted to ZedGraph's XDate values.
            gp.XAxis.Title.Text = string.Format("{0} - {1}", oldestDT.ToString(TIME_FORMAT), latestDT.ToString(TIME_FORMAT));
            gp.XAxis.Type = AxisType.Date;
            gp.XAxis.Scale.Format = TIME_FORMAT;
            gp.XAxis.Scale.Min = new XDate(oldestDT);
            gp.XAxis.Scale.Max = new XDate(latestDT);
            gp.XAxis.MajorGrid.IsVisible = true;

            gp.XAxis.MajorGrid.Color = Color.Green;
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyPercentYAxis(GraphPane gp)
        {
            // Default overload using the "Percent" caption.
            ApplyPercentYAxis(gp, PERCENT);
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyPercentYAxis(GraphPane gp, string label)
        {
            // Percent axes are fixed at 0–100 with no padding, unlike ApplyNumericYAxis.
            gp.YAxis.Title.Text = label;
            gp.YAxis.Scale.Min = 0;
            gp.YAxis.Scale.Max = 100;
            gp.YAxis.MajorGrid.IsVisible = true;

            gp.YAxis.MajorGrid.Color = Color.Green;
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyPercentYAxis(GraphPane gp, double max)
        {
            gp.YAxis.Title.Text = PERCENT;
            gp.YAxis.Scale.Min = 0;
            // Pads the upper bound by 1%; a max of 80 gives about 80.8.
            gp.YAxis.Scale.Max = max * 1.01F;
            gp.YAxis.MajorGrid.IsVisible = true;

            gp.YAxis.MajorGrid.Color = Color.Green;
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyNumericYAxis(GraphPane gp, double min, double max, string title)
        {
            // A null or empty title leaves the existing axis title in place.
            if (!string.IsNullOrEmpty(title))
            {
                gp.YAxis.Title.Text = title;
            }

            // Positive minima are lowered 1% and maxima raised 1%, which keeps the extreme points
            // inside the frame; zero or negative minima give a 0 floor. Example: min 50 and max
            // 200 give about 49.5 to 202.
            gp.YAxis.Scale.Min = min > 0 ? min * 0.99 : 0;
            gp.YAxis.Scale.Max = max * 1.01F;
            gp.YAxis.MajorGrid.IsVisible = true;

            gp.YAxis.MajorGrid.Color = Color.Green;
        }
        //--------------------------------------------------------------------------------------------------
        private static void ApplyNumericY2Axis(GraphPane gp, double min, double max, string title)
        {
            // Same rules as ApplyNumericYAxis, applied to the right-hand axis, which this method
            // also makes visible. Curves use this axis only when added with isY2Axis set to true.
            if (!string.IsNullOrEmpty(title))
            {
                gp.Y2Axis.Title.Text = title;
            }

            gp.Y2Axis.Scale.Min = min > 0 ? min * 0.99 : 0;
            gp.Y2Axis.Scale.Max = max * 1.01F;
            gp.Y2Axis.MajorGrid.IsVisible = true;

            gp.Y2Axis.MajorGrid.Color = Color.Green;
            gp.Y2Axis.IsVisible = true;
        }
        //--------------------------------------------------------------------------------------------------
        private static void AddCurve(GraphPane gp, string name, PointPairList ppList, Color color, bool isY2Axis)
        {
            // Defaults to a solid line.
            AddCurve(gp, name, ppList, color, isY2Axis, DashStyle.Solid);
        }
        //--------------------------------------------------------------------------------------------------
        private static void AddCurve(GraphPane gp, string name, PointPairList ppList, Color color, bool isY2Axis, DashStyle dashStyle)
        {
            // Every curve added here gets a 2-pixel antialiased line with diamond symbols.
            // isY2Axis ties the curve to the right-hand axis scale instead of the left.
            LineItem lineSize = gp.AddCurve(name, ppList, color, SymbolType.Diamond);
            lineSize.Line.Width = 2;
            lineSize.Line.IsAntiAlias = true;
            lineSize.Line.Style = dashStyle;
            lineSize.IsY2Axis = isY2Axis;
        }
        //--------------------------------------------------------------------------------------------------
        private static void AddLegend(GraphPane gp)
        {
            // Shows the legend as a vertical list (IsHStack false) in the top-right corner inside
            // the chart.
            gp.Legend.FontSpec.Family = FONT_FAMILY;
            gp.Legend.FontSpec.Size = 10;
            gp.Legend.IsHStack = false;
            gp.Legend.IsVisible = true;
            gp.Legend.Position = LegendPos.InsideTopRight;
        }
        //--------------------------------------------------------------------------------------------------
    }
}
