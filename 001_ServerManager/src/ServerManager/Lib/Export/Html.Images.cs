/*
 * Builds the status icons and chart images that the HTML export's templates refer to, and puts
 * their relative paths into the template text. The Add…StatusImage methods map a monitor, report
 * or auto-config state to a GIF name. They replace {STATE_IMG} with that name and pass it to
 * AddFileToCopy. Each GenerateImages overload creates a subdirectory beside the output file named
 * by this.fileName. For each image tag found in buf, it draws a bar, pie or history chart
 * off-screen with a WinForms control, saves it there as JPEG, and swaps the tag for a relative
 * path. Export and WriteEntry write a duplicate-files report through the shared writer sw,
 * switching between odd and even entry templates through the isOdd field.
 */
using System;
using System.IO;
using System.Drawing;
using ZedGraph;

using CBFile = ServerManager.Lib.IO.CBFile;
using MyDriveInfo = ServerManager.Lib.IO.MyDriveInfo;
using MyDirectoryInfo = ServerManager.Lib.IO.MyDirectoryInfo;
using ReplacementTag = ServerManager.Lib.Actions.ReplacementTag;
using MonitorStates = ServerManager.Lib.Monitors.MonitorStates;
using ReportStates = ServerManager.Lib.Reports.ReportStates;
using PieChartControl = System.Drawing.PieChart.PieChartControl;
using Panel = System.Windows.Forms.Panel;
using DiskSpacePieChart = ServerManager.Lib.Monitors.DiskMonitors.DiskSpace.DiskSpacePieChart;
using ZedGraphHelper = ServerManager.Lib.History.ZedGraphHelper;
using UtilizationBar = ServerManager.Lib.Forms.UtilizationBar;
using BitmapExtensions = System.Drawing.BitmapExtensions;
using DiskMonitorsDiskSpace = ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using DiskMonitorsDirectorySize = ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using DiskMonitorsFileCount = ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using LogMonitorsTextLogFileSize = ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerMonitorsPing = ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerMonitorsPerformanceCounter = ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using DuplicateFilesReportItem = ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles.DuplicateFilesReportItem;
using DuplicateFilesReportActionData = ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles.DuplicateFilesReportActionData;
using SummaryReportItem = ServerManager.Lib.Reports.Summary.SummaryReportItem;
using BarGaugeHelper = ServerManager.Lib.Monitors.BarGaugeHelper;
using MonitorActionData = ServerManager.Lib.Monitors.MonitorActionData;
using ReportActionData = ServerManager.Lib.Reports.ReportActionData;
using HostTemplateContainer = ServerManager.Lib.Monitors.HostTemplateContainer;
using DateCriteriaCfg = ServerManager.Lib.History.DateCriteriaCfg;
using ConsumptionRateHelper = ServerManager.Lib.History.ConsumptionRateHelper;
using IStatus = ServerManager.Lib.Logging.IStatus;

namespace ServerManager.Lib.Export
{
    public partial class Html : BaseExport
    {
        /// <summary>
        /// Writes one directory-size row. The state icon goes in first, then the replacement tags,
        /// then the generated images, and the finished text is written to sw. Tags come from the
        /// subdirectory's info when one is given, otherwise from the item's own CBDirectoryInfo.
        /// </summary>
        void WriteDirectorySizeSubDirectoryRow(SummaryReportItem summaryReportItem, string buf, DiskMonitorsDirectorySize.DirectorySizeResultItem item, MyDirectoryInfo mySubDirInfo)
        {
            buf = AddDirectoryMonitorStatusImage(buf, item.MonitorState);
            // A null mySubDirInfo means the row describes the monitored directory itself rather
            // than one of its subdirectories.
            if (mySubDirInfo == null)
            {
                buf = ReplacementTag.ReplaceTags(this.dats, item, item.CBDirectoryInfo, buf);
            }
            else
            {
                buf = ReplacementTag.ReplaceTags(this.dats, item, mySubDirInfo, buf);
            }
            // mySubDirInfo is passed through as well, because the directory-bar overload uses it
            // to choose its ratio. With null it draws directory size over drive capacity;
            // otherwise it draws subdirectory size over directory size.
            buf = this.GenerateImages(summaryReportItem.Container, item.MyDriveInfo, item.CBDirectoryInfo, mySubDirInfo, buf);
            sw.WriteLine(buf);
        }

        /// <summary>
        /// Writes a whole duplicate-files report in three parts: the header, one entry per item in
        /// ad.Items, then the footer if the page section has one.
        /// </summary>
        public void Export(DuplicateFilesReportActionData ad)
        {
            // The substituted text is stored back into pageSection.HeaderValue, so any later read
            // of HeaderValue sees the replaced text, not the raw template.
            this.pageSection.HeaderValue = ReplacementTag.ReplaceTags(ad, this.pageSection.HeaderValue, true);
            // Uses the overload that takes no action data, so the header icon is report.gif
            // whatever state ad is in.
            this.pageSection.HeaderValue = AddReportStatusImage(this.pageSection.HeaderValue);
            sw.WriteLine(this.pageSection.HeaderValue);

            foreach (DuplicateFilesReportItem item in ad.Items)
            {
                this.WriteEntry(item);
            }

            // The footer is optional. It goes through ReplaceCommonTags instead of ReplaceTags,
            // and it is written with Write, so no newline is added after it.
            if (this.pageSection.FooterValue != null)
            {
                this.pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, this.pageSection.FooterValue, true);
                sw.Write(this.pageSection.FooterValue);
            }
        }

        /// <summary>
        /// Writes the entry.
        /// </summary>
        /// <param name="item">The item.</param>
        void WriteEntry(DuplicateFilesReportItem item)
        {
            string buf = null;
            // Picks the template by the current stripe. If the matching section is null, buf stays
            // null and this item writes nothing. For example, with only an odd section and isOdd
            // true at the first item, items one and three are written and item two is skipped.
            if (this.isOdd && this.oddEntrySection != null)
            {
                buf = this.oddEntrySection.Value;
            }
            else if (!this.isOdd && this.evenEntrySection != null)
            {
                buf = this.evenEntrySection.Value;
            }

            if (buf != null)
            {
                buf = ReplacementTag.ReplaceTags(item, buf, true);
                sw.WriteLine(buf);
            }
            // The flip happens even when nothing was written, so the odd/even choice follows the
            // item's position, not the number of rows actually output.
            this.isOdd = !this.isOdd;
        }

        #region AddImage
        /// <summary>
        /// Only AutoConfigStates.Error gets the error icon; every other state gets auto_config.gif.
        /// When buf has no {STATE_IMG}, it is returned unchanged and no file is registered.
        /// </summary>
        private string AddAutoConfigStatusImage(string buf, AutoConfigs.AutoConfigStates state)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = this.GetAutoConfigStateImage(state);
                buf = buf.Replace("{STATE_IMG}", imgName);
                // Registers the bare image name with AddFileToCopy, the same name that was put
                // into the markup.
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        /// <summary>
        /// Icon name comes from GetMonitorStateImage, so a state it does not list ends up as
        /// monitor_ok.gif.
        /// </summary>
        private string AddMonitorStatusImage(string buf, MonitorStates state)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = this.GetMonitorStateImage(state);
                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        /// <summary>
        /// A null actionData is treated as OK and gives monitor_ok.gif. Otherwise the icon follows
        /// actionData.MonitorState through GetMonitorStateImage.
        /// </summary>
        private string AddMonitorStatusImage(string buf, MonitorActionData actionData)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = null;
                if (actionData == null)
                {
                    imgName = "monitor_ok.gif";
                }
                else
                {
                    imgName = GetMonitorStateImage(actionData.MonitorState);
                }
                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        private string GetAutoConfigStateImage(AutoConfigs.AutoConfigStates state)
        {
            if (state == AutoConfigs.AutoConfigStates.Error)
            {
                return "auto_config_error.gif";
            }
            else
            {
                return "auto_config.gif";
            }
        }

        /// <summary>
        /// Maps each of the seven named MonitorStates to its own GIF. Any other value falls out of
        /// the switch and returns monitor_ok.gif, the same file as OK.
        /// </summary>
        private string GetMonitorStateImage(MonitorStates state)
        {
            switch (state)
            {
                case MonitorStates.Disabled: return "monitor_disabled.gif";
                case MonitorStates.Initialized: return "monitor_initialized.gif";
                case MonitorStates.OK: return "monitor_ok.gif";
                case MonitorStates.Clear: return "monitor_clear.gif";
                case MonitorStates.Warning: return "monitor_warning.gif";
                case MonitorStates.Critical: return "monitor_critical.gif";
                case MonitorStates.Error: return "monitor_error.gif";
            }
            return "monitor_ok.gif";
        }

        /// <summary>
        /// Adds the directory monitor status image.
        /// </summary>
        /// <param name="buf">The buf.</param>
        /// <param name="monitorState">State of the monitor.</param>
        private string AddDirectoryMonitorStatusImage(string buf, MonitorStates monitorState)
        {
            // Directory flavour of the state icon. It covers the same seven states but takes the
            // names from the DIRECTORY_* constants declared elsewhere in this partial class.
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = null;
                switch (monitorState)
                {
                    case MonitorStates.Disabled: imgName = DIRECTORY_DISABLED_GIF; break;
                    case MonitorStates.Initialized: imgName = DIRECTORY_INITIALIZED_GIF; break;
                    case MonitorStates.OK: imgName = DIRECTORY_OK_GIF; break;
                    case MonitorStates.Clear: imgName = DIRECTORY_CLEAR_GIF; break;
                    case MonitorStates.Warning: imgName = DIRECTORY_WARNING_GIF; break;
                    case MonitorStates.Critical: imgName = DIRECTORY_CRITICAL_GIF; break;
                    case MonitorStates.Error: imgName = DIRECTORY_ERROR_GIF; break;
                }

                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        /// <summary>
        /// Disk flavour of the state icon, same seven-state mapping using the DISK_* constants.
        /// </summary>
        private string AddDiskMonitorStatusImage(string buf, MonitorStates monitorState)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = null;
                switch (monitorState)
                {
                    case MonitorStates.Disabled: imgName = DISK_DISABLED_GIF; break;
                    case MonitorStates.Initialized: imgName = DISK_INITIALIZED_GIF; break;
                    case MonitorStates.OK: imgName = DISK_OK_GIF; break;
                    case MonitorStates.Clear: imgName = DISK_CLEAR_GIF; break;
                    case MonitorStates.Warning: imgName = DISK_WARNING_GIF; break;
                    case MonitorStates.Critical: imgName = DISK_CRITICAL_GIF; break;
                    case MonitorStates.Error: imgName = DISK_ERROR_GIF; break;
                }

                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        /// <summary>
        /// Log flavour of the state icon, same seven-state mapping using the LOG_* constants.
        /// </summary>
        private string AddLogMonitorStatusImage(string buf, MonitorStates monitorState)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = null;
                switch (monitorState)
                {
                    case MonitorStates.Disabled: imgName = LOG_DISABLED_GIF; break;
                    case MonitorStates.Initialized: imgName = LOG_INITIALIZED_GIF; break;
                    case MonitorStates.OK: imgName = LOG_OK_GIF; break;
                    case MonitorStates.Clear: imgName = LOG_CLEAR_GIF; break;
                    case MonitorStates.Warning: imgName = LOG_WARNING_GIF; break;
                    case MonitorStates.Critical: imgName = LOG_CRITICAL_GIF; break;
                    case MonitorStates.Error: imgName = LOG_ERROR_GIF; break;
                }

                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        /// <summary>
        /// A null actionData gives report.gif. That is also the Idle icon, so a page cannot tell a
        /// missing action data from an idle report.
        /// </summary>
        private string AddReportStatusImage(string buf, ReportActionData actionData)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = null;
                if (actionData == null)
			    {
                    imgName = "report.gif";
			    }
                else
                {
                    switch (actionData.ReportState)
                    {
                        case ReportStates.Disabled: imgName = "report_disabled.gif"; break;
                        case ReportStates.Initialized: imgName = "report_initialized.gif"; break;
                        case ReportStates.Idle: imgName = "report.gif"; break;
                        case ReportStates.Running: imgName = "report_running.gif"; break;
                        case ReportStates.Error: imgName = "report_error.gif"; break;
                    }
                }

                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }

        /// <summary>
        /// Used where no report state is at hand: whenever the tag is present it is always replaced
        /// with report.gif.
        /// </summary>
        private string AddReportStatusImage(string buf)
        {
            if (buf.Contains("{STATE_IMG}"))
            {
                string imgName = "report.gif";
                buf = buf.Replace("{STATE_IMG}", imgName);
                this.AddFileToCopy(imgName);
            }
            return buf;
        }
        #endregion AddImage

        #region GenerateImages - Disk
        /// <summary>
        /// Disk-space images for one result item. The cast to DiskSpaceTemplateCfg throws
        /// InvalidCastException if the container's BaseCfg is of another template type. Each item
        /// gets its own folder, whose name joins the host id, template id and sanitized key. For
        /// host id h1 and template id t2, the folder is h1_t2_ followed by the sanitized key.
        /// </summary>
        private string GenerateImages(ServerManager.Lib.Monitors.HostTemplateContainer container, DiskMonitorsDiskSpace.DiskSpaceResultItem item, ConsumptionRateHelper crh, ServerManager.Lib.History.DateCriteriaCfg dateCriteriaCfg, string buf)
        {
            ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg cfg = (ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg)container.TemplateCfg.BaseCfg;

            // Images go under the directory that holds the HTML file, so the relative paths
            // written into the page resolve from that file.
            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = string.Format("{0}_{1}_{2}", container.HostCfg.Id, container.TemplateCfg.Id, CBFile.ReplaceReservedCharacters(item.Key));
            // The disk path uses a backslash, Windows style, while the text put into buf uses a
            // forward slash, because it is a URL relative to the page.
            string dirName = string.Format(@"{0}\{1}", di.FullName, subDirName);
            // The folder is created before any tag check, so it exists even when buf asks for no
            // images.
            CreateDirectory(dirName);

			// The names bar.jpg, pie.jpg and history.jpg are fixed within the per-item folder.
			// Calling again for the same host, template and key overwrites the earlier files.
			if (buf.Contains("{DISK_BAR_IMG}"))
			{
    			SaveBar(cfg, item, string.Format(@"{0}\bar.jpg", dirName));
                buf = buf.Replace("{DISK_BAR_IMG}", string.Format("{0}/bar.jpg", subDirName));
			}

			if (buf.Contains("{DISK_PIE_IMG}"))
			{
    			SavePie(item.UsedSpace, item.FreeSpace, string.Format(@"{0}\pie.jpg", dirName));
                buf = buf.Replace("{DISK_PIE_IMG}", string.Format("{0}/pie.jpg", subDirName));
			}
			if (buf.Contains("{DISK_HISTORY_IMG}"))
			{
				// Passes crh and the date criteria through, and also this.observer, which
				// SaveHistory hands to the chart helper when it has to build the chart without crh
				// records.
				SaveHistory(container, item, crh, dateCriteriaCfg, string.Format(@"{0}\history.jpg", dirName), this.observer);
                buf = buf.Replace("{DISK_HISTORY_IMG}", string.Format("{0}/history.jpg", subDirName));
			}
            return buf;
        }

		/// <summary>
		/// Pulls the disk-space template config out of the action data's container and forwards to
		/// the public static SaveBar.
		/// </summary>
		private static void SaveBar(DiskMonitorsDiskSpace.DiskSpaceActionData actionData, DiskMonitorsDiskSpace.DiskSpaceResultItem itemResult, string fileName)
		{
			Html.SaveBar((ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg)actionData.Container.TemplateCfg.BaseCfg, itemResult, fileName);
		}

        /// <summary>
        /// Saves the bar.
        /// </summary>
        /// <param name="cfg">The CFG.</param>
        /// <param name="item">The item.</param>
        /// <param name="fileName">Name of the file.</param>
		public static void SaveBar(ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg cfg, DiskMonitorsDiskSpace.DiskSpaceResultItem item, string fileName)
		{
            // The 200 by 20 panel is never shown. It only supplies a window handle for
            // Graphics.FromHwnd and a client rectangle that fixes the bar's size. Reading p.Handle
            // makes WinForms create that handle.
            using (Panel p = new Panel())
            {
                p.Width = 200;
                p.Height = 20;
                p.BackColor = Color.White;

                Graphics g = Graphics.FromHwnd(p.Handle);
                ServerManager.Lib.Templates.DiskMonitors.DiskSpace.NetNameCfg nnCfg = cfg.GetNetName(item.Key);
                // The thresholds come from the net-name config for this key. When GetNetName finds
                // none, no bar file is saved.
                if (nnCfg != null)
                {
                    // Warning and critical limits are turned into percentages of item.Size with
                    // GetMaxThresholdPercent, so they share a scale with item.PercentUsed on the
                    // bar.
                    int warningSpaceThreshold = nnCfg.WarningSizeCfg.GetMaxThresholdPercent(item.Size);
                    int criticalSpaceThreshold = nnCfg.CriticalSizeCfg.GetMaxThresholdPercent(item.Size);

                    using (Bitmap bitmap = ServerManager.Lib.Forms.UtilizationBar.GetBitmap(g, p.ClientRectangle,
                        item.PercentUsed, warningSpaceThreshold, criticalSpaceThreshold))
                    {
		                // GetBitmap can hand back null, and then nothing is saved; the using block
		                // copes with a null reference.
		                if (bitmap != null)
		                {
			                BitmapExtensions.SaveJPG100(bitmap, fileName);
		                }
                    }
                }
            }
		}

        /// <summary>
        /// Saves the pie.
        /// </summary>
        /// <param name="usedSpace">The used space.</param>
        /// <param name="freeSpace">The free space.</param>
        /// <param name="fileName">Name of the file.</param>
		static void SavePie(ulong usedSpace, ulong freeSpace, string fileName)
		{
			// Draws a 150 by 75 used/free pie. DrawToBitmap renders the control into a bitmap of
			// the same size without showing it, and SaveJPG100 writes the result.
			using (PieChartControl pcc = new PieChartControl())
			{
				pcc.Width = 150;
				pcc.Height = 75;
				pcc.BackColor = Color.White;
				DiskSpacePieChart.Populate(usedSpace, freeSpace, pcc);
				using (Bitmap bitmap = new Bitmap(pcc.Width, pcc.Height))
				{
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					pcc.DrawToBitmap(bitmap, rect);
					BitmapExtensions.SaveJPG100(bitmap, fileName);
				}
			}
		}

        /// <summary>
        /// Saves the history.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="itemActionData">The item action data.</param>
        /// <param name="crh">The crh.</param>
        /// <param name="dateCriteriaCfg">The date criteria CFG.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="observer">The observer.</param>
		static void SaveHistory(ServerManager.Lib.Monitors.HostTemplateContainer container, DiskMonitorsDiskSpace.DiskSpaceResultItem itemActionData, ConsumptionRateHelper crh, ServerManager.Lib.History.DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer)
		{
			// Draws a 400 by 300 history chart and saves it as JPEG. ZedGraphControl.SaveAsJpeg
			// writes whatever the helper put into the control.
			using (ZedGraphControl zgc = new ZedGraphControl())
			{
				zgc.Width = 400;
				zgc.Height = 300;

				// The checks run in order (crh, then Records, then Count) so that short-circuit
				// evaluation never reads through a null. With no usable records, the overload
				// taking the item size, date criteria and observer builds the chart instead.
				if (crh == null ||
					crh.Records == null ||
					crh.Records.Count == 0)
				{
                    ZedGraphHelper.PopulateDiskSpaceChart(container, itemActionData.Key, itemActionData.Size, dateCriteriaCfg, zgc, observer);
				}
				else
				{
					// When records are present, only they and the key drive the chart;
					// dateCriteriaCfg and observer are not passed on this path.
					ZedGraphHelper.PopulateDiskSpaceChart(container, itemActionData.Key, crh.Records, zgc);
				}

				zgc.SaveAsJpeg(fileName);
			}
		}
        #endregion GenerateImages - Disk

        #region GenerateImages - DirectorySize
        /// <summary>
        /// Directory-size images for one result item. The folder naming and the fixed file names
        /// are the same as in the disk-space overload. The calls below are instance overloads,
        /// chosen by the DirectorySize types of their arguments.
        /// </summary>
        private string GenerateImages(HostTemplateContainer container, DiskMonitorsDirectorySize.DirectorySizeResultItem item, DateCriteriaCfg dateCriteriaCfg, string buf)
        {
            ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg cfg = (ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg)container.TemplateCfg.BaseCfg;

            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = string.Format("{0}_{1}_{2}", container.HostCfg.Id, container.TemplateCfg.Id, CBFile.ReplaceReservedCharacters(item.Key));
            string dirName = string.Format(@"{0}\{1}", di.FullName, subDirName);
            CreateDirectory(dirName);

            if (buf.Contains("{DIRECTORY_BAR_IMG}"))
            {
                // This overload goes through BarGaugeHelper.GenerateDirectorySizeBitmap with the
                // template config, so any threshold colouring comes from there.
                this.SaveBar(cfg, item, string.Format(@"{0}\bar.jpg", dirName));
                buf = buf.Replace("{DIRECTORY_BAR_IMG}", string.Format("{0}/bar.jpg", subDirName));
            }

            if (buf.Contains("{DIRECTORY_PIE_IMG}"))
            {
                // Uses the three-value pie, which also takes the directory size, unlike the
                // two-value disk pie.
                this.SavePie(item.UsedSpace, item.FreeSpace, item.DirectorySize, string.Format(@"{0}\pie.jpg", dirName));
                buf = buf.Replace("{DIRECTORY_PIE_IMG}", string.Format("{0}/pie.jpg", subDirName));
            }

            if (buf.Contains("{DIRECTORY_HISTORY_IMG}"))
            {
                this.SaveHistory(container, item, dateCriteriaCfg, string.Format(@"{0}\history.jpg", dirName), this.observer);
                buf = buf.Replace("{DIRECTORY_HISTORY_IMG}", string.Format("{0}/history.jpg", subDirName));
            }
            return buf;
        }
        #endregion GenerateImages - DirectorySize

        #region GenerateImages - Directory Image - used for CBDirInfo Consumption rate cBars
        /// <summary>
        /// Bars for directory and subdirectory rows. The folder is keyed on myDirInfo.AccessPath,
        /// so all subdirectory rows of one directory share a folder. Only {DIRECTORY_BAR_IMG} is
        /// handled here.
        /// </summary>
        private string GenerateImages(HostTemplateContainer container,
		    MyDriveInfo myDriveInfo,
		    MyDirectoryInfo myDirInfo,
		    MyDirectoryInfo mySubDirInfo,
		    string buf)
        {
            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = string.Format("{0}_{1}_{2}", container.HostCfg.Id, container.TemplateCfg.Id, CBFile.ReplaceReservedCharacters(myDirInfo.AccessPath));
            string dirName = string.Format(@"{0}\{1}", di.FullName, subDirName);
            CreateDirectory(dirName);

            if (buf.Contains("{DIRECTORY_BAR_IMG}"))
            {
		        // imageIndex is a field that grows across calls, so rows sharing a folder get
		        // distinct files. If it is 4, this row writes dir_bar_4.jpg and the next row
		        // dir_bar_5.jpg. It only advances when the tag is present.
		        string barFileName = string.Format("dir_bar_{0}.jpg", imageIndex++);
		        // Chooses the ratio. A 2 GB subdirectory inside a 10 GB directory draws as 2 over
		        // 10. With no subdirectory, a 10 GB directory on a 500 GB drive draws as 10 over
		        // 500.
		        UInt64 numerator = mySubDirInfo == null ? myDirInfo.Size : mySubDirInfo.Size;
		        UInt64 denominator = mySubDirInfo == null ? myDriveInfo.Capacity : myDirInfo.Size;
                this.SaveBar(numerator, denominator, string.Format(@"{0}\{1}", dirName, barFileName));
                buf = buf.Replace("{DIRECTORY_BAR_IMG}", string.Format("{0}/{1}", subDirName, barFileName));
            }

            return buf;
        }

        /// <summary>
        /// Saves the bar.
        /// </summary>
        private void SaveBar(DiskMonitorsDirectorySize.DirectorySizeActionData actionData, DiskMonitorsDirectorySize.DirectorySizeResultItem itemResult, string fileName)
        {
            // Ignores actionData and draws the item's DirectorySize against its Size through the
            // numeric overload.
            this.SaveBar(itemResult.DirectorySize, itemResult.Size, fileName);
        }

        /// <summary>
        /// Saves the bar.
        /// </summary>
        /// <param name="cfg">The CFG.</param>
        /// <param name="itemResult">The item result.</param>
        /// <param name="fileName">Name of the file.</param>
        private void SaveBar(ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg cfg, DiskMonitorsDirectorySize.DirectorySizeResultItem itemResult, string fileName)
        {
            // Same off-screen 200 by 20 panel technique as the disk bar, but the drawing is
            // delegated to BarGaugeHelper with the directory-size config and result.
            using (Panel p = new Panel())
            {
                p.Width = 200;
                p.Height = 20;
                p.BackColor = Color.White;
                Graphics g = Graphics.FromHwnd(p.Handle);

                using (Bitmap bitmap = BarGaugeHelper.GenerateDirectorySizeBitmap(g, p.ClientRectangle, cfg, itemResult))
                {
                    if (bitmap != null)
                    {
                        BitmapExtensions.SaveJPG100(bitmap, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the bar.
        /// </summary>
        /// <param name="numerator">The numerator.</param>
        /// <param name="denominator">The denominator.</param>
        /// <param name="fileName">Name of the file.</param>
        private void SaveBar(UInt64 numerator, UInt64 denominator, string fileName)
        {
            // Plain ratio bar without thresholds. UtilizationBar.GetBitmap receives the
            // denominator before the numerator, plus a fixed purple colour. A null bitmap is not
            // saved.
            using (Panel p = new Panel())
            {
                p.Width = 200;
                p.Height = 20;
                p.BackColor = Color.White;
                Graphics g = Graphics.FromHwnd(p.Handle);

                using (Bitmap bitmap = UtilizationBar.GetBitmap(g, p.ClientRectangle, denominator, numerator, Color.Purple))
                {
                    if (bitmap != null)
                    {
                        BitmapExtensions.SaveJPG100(bitmap, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the pie.
        /// </summary>
        /// <param name="usedSpace">The used space.</param>
        /// <param name="freeSpace">The free space.</param>
        /// <param name="directorySize">Size of the directory.</param>
        /// <param name="fileName">Name of the file.</param>
        private void SavePie(UInt64 usedSpace, UInt64 freeSpace, UInt64 directorySize, string fileName)
        {
            // Same off-screen pie rendering as the disk pie, at 150 by 75, but populated with the
            // directory size as a third value.
            using (PieChartControl pcc = new PieChartControl())
            {
                pcc.Width = 150;
                pcc.Height = 75;
                pcc.BackColor = Color.White;
                DiskSpacePieChart.Populate(usedSpace, freeSpace, directorySize, pcc);
                using (Bitmap bitmap = new Bitmap(pcc.Width, pcc.Height))
                {
                    Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    pcc.DrawToBitmap(bitmap, rect);
                    BitmapExtensions.SaveJPG100(bitmap, fileName);
                }
            }
        }

        /// <summary>
        /// Saves the history.
        /// </summary>
        /// <param name="container">The template container.</param>
        /// <param name="item">The item.</param>
        /// <param name="dateCriteriaCfg">The date criteria CFG.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="observer">The observer.</param>
		void SaveHistory(HostTemplateContainer container, DiskMonitorsDirectorySize.DirectorySizeResultItem item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer)
		{
			// Always builds the chart with PopulateDirectorySizeChart from the item's key and
			// size, the date criteria and the observer. There is no records path here, unlike the
			// disk-space history.
			using (ZedGraphControl zgc = new ZedGraphControl())
			{
				zgc.Width = 400;
				zgc.Height = 300;

                ZedGraphHelper.PopulateDirectorySizeChart(container, item.Key, item.Size, dateCriteriaCfg, zgc, observer);

				zgc.SaveAsJpeg(fileName);
			}
		}
        #endregion GenerateImages - Directory Image - used for CBDirInfo Consumption rate cBars

        #region GenerateImages - FileCount
        // FileCount
        private string GenerateImages(ServerManager.Lib.Monitors.HostTemplateContainer container, DiskMonitorsFileCount.FileCountResultItem itemResult, DateCriteriaCfg dateCriteriaCfg, string buf)
        {
            // File-count images. Unlike the disk overloads, the folder is the container's
            // HtmlOutputSubDirectoryName, shared by all items of the container. Items are told
            // apart by a file-name prefix made from the sanitized key.
            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = container.HtmlOutputSubDirectoryName;
            string subDirPath = string.Format(@"{0}\{1}", di.FullName, subDirName);
            CreateDirectory(subDirPath);

            // Set image prefix to key of item
            string imgPrefix = CBFile.ReplaceReservedCharacters(itemResult.Key);
            ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg cfg = (ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg)container.TemplateCfg.BaseCfg;

            if (buf.Contains("{FILE_COUNT_BAR_IMG}"))
            {
                // If the sanitized key is logs, the files are logs_bar.jpg and logs_hst.jpg inside
                // the shared folder.
                string imgNameOnly = string.Concat(imgPrefix, "_bar.jpg");
                this.SaveBar(cfg, itemResult, string.Format(@"{0}\{1}", subDirPath, imgNameOnly));
                buf = buf.Replace("{FILE_COUNT_BAR_IMG}", string.Format("{0}/{1}", subDirName, imgNameOnly));
            }

            if (buf.Contains("{FILE_COUNT_HISTORY_IMG}"))
            {
                string imgNameOnly = string.Concat(imgPrefix, "_hst.jpg");
                this.SaveHistory(container, itemResult, dateCriteriaCfg, string.Format(@"{0}\{1}", subDirPath, imgNameOnly), this.observer);
                buf = buf.Replace("{FILE_COUNT_HISTORY_IMG}", string.Format("{0}/{1}", subDirName, imgNameOnly));
            }

            return buf;
        }

        /// <summary>
        /// Draws the file-count bar through BarGaugeHelper.GenerateFileCountBitmap on a 200 by 20
        /// off-screen panel. A null bitmap is not saved.
        /// </summary>
        void SaveBar(ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg cfg, DiskMonitorsFileCount.FileCountResultItem itemResult, string fileName)
        {
            using (Panel p = new Panel())
            {
                p.Width = 200;
                p.Height = 20;
                p.BackColor = Color.White;
                Graphics g = Graphics.FromHwnd(p.Handle);

                using (Bitmap bitmap = BarGaugeHelper.GenerateFileCountBitmap(g, p.ClientRectangle, cfg, itemResult))
                {
                    if (bitmap != null)
                    {
                        BitmapExtensions.SaveJPG100(bitmap, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// The history chart comes from PopulateFileCountGraph, given the key, the current
        /// FileCount, the date criteria and the observer, at 400 by 300.
        /// </summary>
        void SaveHistory(HostTemplateContainer container, DiskMonitorsFileCount.FileCountResultItem item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer)
        {
            using (ZedGraphControl zgc = new ZedGraphControl())
            {
                zgc.Width = 400;
                zgc.Height = 300;

                ZedGraphHelper.PopulateFileCountGraph(container, item.Key, item.FileCount, dateCriteriaCfg, zgc, observer);
                zgc.SaveAsJpeg(fileName);
            }
        }
        #endregion GenerateImages - FileCount

        #region GenerateImages - FileSize
        /// <summary>
        /// File-size images for a text-log item, laid out like the file-count overload: a shared
        /// container folder, with key_bar.jpg and key_hst.jpg names from the sanitized key.
        /// </summary>
        private string GenerateImages(
            HostTemplateContainer container,
            LogMonitorsTextLogFileSize.FileSizeResultItem itemResult, DateCriteriaCfg dateCriteriaCfg, string buf)
        {
            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = container.HtmlOutputSubDirectoryName;
            string subDirPath = string.Format(@"{0}\{1}", di.FullName, subDirName);
            CreateDirectory(subDirPath);

            // Set image prefix to key of item
            string imgPrefix = CBFile.ReplaceReservedCharacters(itemResult.Key);
            // The cast to FileSizeTemplateCfg throws InvalidCastException if the container holds
            // another template type. It runs even when neither tag is present.
            ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg cfg = (ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg)container.TemplateCfg.BaseCfg;

            if (buf.Contains("{FILE_SIZE_BAR_IMG}"))
            {
                string imgName = string.Format("{0}_bar.jpg", imgPrefix);
                this.SaveBar(cfg, itemResult, string.Format(@"{0}\{1}", subDirPath, imgName));
                buf = buf.Replace("{FILE_SIZE_BAR_IMG}", string.Format("{0}/{1}", subDirName, imgName));
            }

            if (buf.Contains("{FILE_SIZE_HISTORY_IMG}"))
            {
                string imgName = string.Format("{0}_hst.jpg", imgPrefix);
                this.SaveHistory(container, itemResult, dateCriteriaCfg, string.Format(@"{0}\{1}", subDirPath, imgName), this.observer);
                buf = buf.Replace("{FILE_SIZE_HISTORY_IMG}", string.Format("{0}/{1}", subDirName, imgName));
            }

            return buf;
        }

        /// <summary>
        /// Draws the file-size bar through BarGaugeHelper.GenerateFileSizeBitmap on the same
        /// off-screen 200 by 20 panel. A null bitmap is not saved.
        /// </summary>
        void SaveBar(ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg cfg, LogMonitorsTextLogFileSize.FileSizeResultItem itemResult, string fileName)
        {
            using (Panel p = new Panel())
            {
                p.Width = 200;
                p.Height = 20;
                p.BackColor = Color.White;
                Graphics g = Graphics.FromHwnd(p.Handle);

                using (Bitmap bitmap = BarGaugeHelper.GenerateFileSizeBitmap(g, p.ClientRectangle, cfg, itemResult))
                {
                    if (bitmap != null)
                    {
                        BitmapExtensions.SaveJPG100(bitmap, fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the file-count history, the whole result item is handed to PopulateFileSizeGraph
        /// rather than just its key and value.
        /// </summary>
        void SaveHistory(HostTemplateContainer container, LogMonitorsTextLogFileSize.FileSizeResultItem item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer)
        {
            using (ZedGraphControl zgc = new ZedGraphControl())
            {
                zgc.Width = 400;
                zgc.Height = 300;

                ZedGraphHelper.PopulateFileSizeGraph(container, item, dateCriteriaCfg, zgc, observer);
                zgc.SaveAsJpeg(fileName);
            }
        }
        #endregion GenerateImages - FileSize

        #region GenerateImages - Ping
        /// <summary>
        /// Ping history for a container. The file name is the fixed history.jpg in the container's
        /// shared folder, so there is one chart per container, rewritten on each call.
        /// </summary>
        private string GenerateImages(HostTemplateContainer container, ServerMonitorsPing.PingResult item, DateCriteriaCfg dateCriteriaCfg, string buf)
        {
            ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg cfg = (ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg)container.TemplateCfg.BaseCfg;

            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = container.HtmlOutputSubDirectoryName;
            string subDirPath = string.Format(@"{0}\{1}", di.FullName, subDirName);
            CreateDirectory(subDirPath);

            if (buf.Contains("{HISTORY_IMG}"))
            {
                this.SaveHistory(container, item, dateCriteriaCfg, string.Format(@"{0}\history.jpg", subDirPath), this.observer);
                buf = buf.Replace("{HISTORY_IMG}", string.Format("{0}/history.jpg", subDirName));
            }

            return buf;
        }

        void SaveHistory(HostTemplateContainer container, ServerMonitorsPing.PingResult item, DateCriteriaCfg dateCriteriaCfg, string fileName, IStatus observer)
        {
            using (ZedGraphControl zgc = new ZedGraphControl())
            {
                zgc.Width = 400;
                zgc.Height = 300;

                // The chart is built from the container, the date criteria and the observer.
                ZedGraphHelper.PopulatePingChart(container, dateCriteriaCfg, zgc, observer);
                zgc.SaveAsJpeg(fileName);
            }
        }
        #endregion GenerateImages - Ping

        #region GenerateImages - PerformanceCounter
        /// <summary>
        /// Performance-counter history, following the ping layout: a single history.jpg in the
        /// container's folder. The SaveHistory overload is chosen by the PerformanceCounterResult
        /// argument.
        /// </summary>
        private string GenerateImages(HostTemplateContainer container, ServerMonitorsPerformanceCounter.PerformanceCounterResult item, DateCriteriaCfg dateCriteriaCfg, string buf)
        {
            ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter.PerformanceCounterTemplateCfg cfg = (ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter.PerformanceCounterTemplateCfg)container.TemplateCfg.BaseCfg;

            FileInfo fi = new FileInfo(this.fileName);
            DirectoryInfo di = fi.Directory;

            string subDirName = container.HtmlOutputSubDirectoryName;
            string subDirPath = string.Format(@"{0}\{1}", di.FullName, subDirName);
            CreateDirectory(subDirPath);

            if (buf.Contains("{HISTORY_IMG}"))
            {
                this.SaveHistory(container, item, dateCriteriaCfg, string.Format(@"{0}\history.jpg", subDirPath), this.observer);
                buf = buf.Replace("{HISTORY_IMG}", string.Format("{0}/history.jpg", subDirName));
            }

            return buf;
        }
        #endregion GenerateImages - PerformanceCounter
    }
}
