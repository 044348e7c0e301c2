/*
 * Holds the items of a summary report for an action and turns them into a plain-text message, CSV
 * lines, an HTML export and text with its tags replaced. Message groups Items by host, template or
 * template type, following SummaryReportCfg.GroupBy, and writes one ASCII table per group.
 * Template-based groups go through WriteSummaryReportItems, which picks a layout by template type.
 * For directory-size results it can write one table per directory, with rows from
 * WriteDirectorySizeSubDirectoryRow. Items and SummaryReportCfg start as null and must be set
 * before Message, Export or the host strings are read.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Collections.Generic;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Formatting;
using System.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Reports.Summary
{
    public class SummaryReportActionData : ActionData
    {
        /// <summary>
        /// The report rows to render; each row pairs a host, a template and that pair's monitor
        /// result.
        /// </summary>
        public List<SummaryReportItem> Items = null;

        /// <summary>
        /// Supplies the report name, the grouping, the sort helpers and the per-template-type
        /// options that drive rendering.
        /// </summary>
        public SummaryReportCfg SummaryReportCfg = null;

        #region constructors
        public SummaryReportActionData(Dats dats) : base(dats)
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Builds the text in one pass: a fixed header, then one section per distinct group value,
        /// in the order each value first appears in Items. Each group scans Items again with Where,
        /// so the cost grows as the number of groups times the number of items.
        /// </summary>
        override public string Message
        {
            get
            {
                StringBuilder strBldr = new StringBuilder();
                strBldr.AppendLine("EvriVio Server Manager - Summary Report");
                strBldr.AppendLine("Time:   " + DateTime.Now.ToString());
                // Reading the report name requires SummaryReportCfg and its ReportCfg to be set.
                strBldr.AppendLine("Report: " + this.SummaryReportCfg.ReportCfg.Name);

                if (this.SummaryReportCfg.GroupBy == GroupBys.Host)
                {
                    // Each distinct host gets a heading with the host's monitor state and a
                    // four-column table. Each item's ToTxt fills the table in host mode, which
                    // writes the template side of the row.
                    foreach (HostCfg host in Items.Select(i => i.HostCfg).Distinct())
                    {
                        IEnumerable<SummaryReportItem> hostItems = Items.Where(i => i.HostCfg == host);
                        
                        strBldr.AppendLine();
                        strBldr.AppendLine(string.Format("Host: {0}  State: {1}", host.LongDisplay, host.MonitorState));
                        strBldr.AppendLine("----------------------------------------");

                        AsciiTable tbl = new AsciiTable();
                        tbl.AddColumn("State", Formatting.Alignment.LEFT);
                        tbl.AddColumn("Template", Formatting.Alignment.LEFT);
                        tbl.AddColumn("Message", Formatting.Alignment.LEFT);
                        tbl.AddColumn("Time", Formatting.Alignment.LEFT);
                        foreach (SummaryReportItem srItem in hostItems)
                        {
                            srItem.ToTxt(tbl, this.SummaryReportCfg.GroupBy);
                        }
                        strBldr.AppendLine(tbl.Generate());
                    }
                }
                else if (this.SummaryReportCfg.GroupBy == GroupBys.Template)
                {
                    // Template grouping leaves the table layout to WriteSummaryReportItems and
                    // passes the template in, so it need not be taken from the first item.
                    foreach (TemplateCfg template in Items.Select(i => i.TemplateCfg).Distinct())
                    {
                        IEnumerable<SummaryReportItem> templateItems = Items.Where(i => i.TemplateCfg == template);
                        strBldr.AppendLine();
                        strBldr.AppendLine("Template: " + template.Name);
                        strBldr.AppendLine("----------------------------------------");
                        WriteSummaryReportItems(strBldr, template, templateItems.ToList<SummaryReportItem>());
                    }
                }
                else if (this.SummaryReportCfg.GroupBy == GroupBys.TemplateType)
                {
                    // Template-type grouping passes null for the template. WriteSummaryReportItems
                    // then takes the first item's template, which works because every item in the
                    // group shares the same type.
                    foreach (TemplateTypes templateType in Items.Select(i => i.TemplateCfg.BaseCfg.Type).Distinct())
                    {
                        IEnumerable<SummaryReportItem> templateItems = Items.Where(i => i.TemplateCfg.BaseCfg.Type == templateType);
                        strBldr.AppendLine();
                        strBldr.AppendLine("Template Type: " + templateType.ToString());
                        strBldr.AppendLine("----------------------------------------");
                        WriteSummaryReportItems(strBldr, null, templateItems.ToList<SummaryReportItem>());
                    }
                }
                return strBldr.ToString();                
            }
        }

        #region methods

        /// <summary>
        /// Writes one group's rows into strBldr, with a layout chosen by the template type. When
        /// templateCfg is null it is taken from srItems[0]; in that case a null or empty list
        /// writes nothing.
        /// </summary>
        private void WriteSummaryReportItems(StringBuilder strBldr, TemplateCfg templateCfg, List<SummaryReportItem> srItems)
        {
            if (templateCfg == null)
            {
                if (srItems == null || srItems.Count == 0) return;
                templateCfg = srItems[0].TemplateCfg;
            }
            switch (templateCfg.BaseCfg.Type)
            {
                case TemplateTypes.DiskSpace:
                    {
                        // Disk-space rows are ordered by the config's sort helper. Each row is
                        // written by its per-disk result, not by the summary item.
                        AsciiTable tbl = templateCfg.BaseCfg.CreateSummaryHeader();
                        foreach (DiskSpaceSortContainer sc in this.SummaryReportCfg.SortDiskSpaceSummaryReportItems(srItems.ToList<SummaryReportItem>()))
						{
							sc.DiskSpaceItemResult.ToTxt(sc.SummaryReportItem.HostCfg, tbl, this.SummaryReportCfg.GroupBy);
						}
                        strBldr.AppendLine(tbl.Generate());
                        break;
                    }
                case TemplateTypes.DirectorySize:
                    {
                        List<DirectorySizeSortContainer> scList = this.SummaryReportCfg.SortDirectorySizeSummaryReportItems(srItems.ToList<SummaryReportItem>());
                        // Options that are missing or of another type fall back to a default
                        // options object, so the ShowSubDirectories check below never reads null.
                        DirectorySizeSummaryReportTemplateOptionsCfg ttoCfg = this.SummaryReportCfg.GetTemplateOptionsCfg(TemplateTypes.DirectorySize) as DirectorySizeSummaryReportTemplateOptionsCfg;
                        if (ttoCfg == null) ttoCfg = new DirectorySizeSummaryReportTemplateOptionsCfg();
                        // The detailed per-directory layout is used only when the report executes
                        // the monitor and sub-directories are requested. Otherwise a single
                        // summary table holds every directory row, as for the other types.
                        if (this.SummaryReportCfg.ExecuteMonitor && ttoCfg.ShowSubDirectories)
                        {
                            foreach (DirectorySizeSortContainer sc in scList)
                            {
                                strBldr.AppendLine();
                                strBldr.AppendLine(string.Format("  Status:    {0}", sc.DirectorySizeItemResult.MonitorState));
                                strBldr.AppendLine(string.Format("  Host:      {0}", sc.SummaryReportItem.HostCfg.ShortDisplay));
                                strBldr.AppendLine(string.Format("  Directory: {0}", sc.DirectorySizeItemResult.Key));
                                strBldr.AppendLine(string.Format("  Message:   {0}", sc.DirectorySizeItemResult.Message));
                                AsciiTable tbl = new AsciiTable();
                                tbl.ShowHeader = true;
                                tbl.ShowBoarders = true;
                                tbl.AddColumn("Directory", ServerManager.Lib.Formatting.Alignment.LEFT);
                                tbl.AddColumn("Size", ServerManager.Lib.Formatting.Alignment.RIGHT);
                                tbl.AddColumn("% of Disk/Parent Directory", ServerManager.Lib.Formatting.Alignment.RIGHT);
                                tbl.AddColumn("Files", ServerManager.Lib.Formatting.Alignment.RIGHT);
                                tbl.AddColumn("Sub-Directories", ServerManager.Lib.Formatting.Alignment.RIGHT);
                                // The first row is the monitored directory itself, shown as ".\"
                                // with its share of the drive. The rows after it are its
                                // sub-directories, each shown as a share of the monitored
                                // directory.
                                WriteDirectorySizeSubDirectoryRow(tbl, sc.DirectorySizeItemResult, sc.DirectorySizeItemResult.CBDirectoryInfo);
                                foreach (ServerManager.Lib.IO.MyDirectoryInfo subDirInfo in sc.DirectorySizeItemResult.SubDirectories)
                                {
                                    WriteDirectorySizeSubDirectoryRow(tbl, sc.DirectorySizeItemResult, subDirInfo);
                                }
                                strBldr.AppendLine(tbl.Generate());
                            }
                        }
                        else
                        {
                            AsciiTable tbl = templateCfg.BaseCfg.CreateSummaryHeader();
                            foreach (DirectorySizeSortContainer sc in scList)
                            {
                                sc.DirectorySizeItemResult.ToTxt(sc.SummaryReportItem.HostCfg, tbl, this.SummaryReportCfg.GroupBy);
                            }
                            strBldr.AppendLine(tbl.Generate());
                        }
                        break;
                    }
                case TemplateTypes.FileConsolidation:
                    {
                        AsciiTable tbl = templateCfg.BaseCfg.CreateSummaryHeader();
                        // File-consolidation rows are ordered by the config's sort helper and
                        // written by each consolidation result item.
                        foreach (FileConsolidationSortContainer sc in this.SummaryReportCfg.SortFileConsolidationSummaryReportItems(srItems.ToList<SummaryReportItem>()))
                        {
                            sc.FileConsolidationResultItem.ToTxt(sc.SummaryReportItem.HostCfg, tbl, this.SummaryReportCfg.GroupBy);
                        }
                        strBldr.AppendLine(tbl.Generate());
                        break;
                    }
                // Any other template type writes each summary item into the template's own header
                // table, unsorted, in list order.
                default:
                    {
                        AsciiTable tbl = templateCfg.BaseCfg.CreateSummaryHeader();
                        foreach (SummaryReportItem srItem in srItems)
                        {
                            srItem.ToTxt(tbl, this.SummaryReportCfg.GroupBy);
                        }
                        strBldr.AppendLine(tbl.Generate());
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds one row for a directory: display path, size, percentage, file count and
        /// sub-directory count. The monitored directory is recognised by reference equality with
        /// CBDirectoryInfo, not by comparing paths.
        /// </summary>
        private void WriteDirectorySizeSubDirectoryRow(AsciiTable tbl, ServerManager.Lib.Monitors.DiskMonitors.DirectorySize.DirectorySizeResultItem itemResult, ServerManager.Lib.IO.MyDirectoryInfo myDirInfo)
        {
            int percent;
            string displayDirectory;
            if (itemResult.CBDirectoryInfo == myDirInfo)
            {
                displayDirectory = ".\\";
                // The root's percentage is measured against the whole drive's capacity.
                percent = itemResult.CBDirectoryInfo.GetPercentOf(itemResult.MyDriveInfo.Capacity);
            }
            else
            {
                // Strips the monitored path so sub-directories show relative paths. Example: Key
                // "C:\Data" (7 characters) with AccessPath "C:\Data\Logs" removes 8 characters,
                // the extra one being the separator, and leaves "Logs". Key "C:\Data\" (8
                // characters) removes 8 and gives the same result. AccessPath must be at least
                // that long, or Remove throws ArgumentOutOfRangeException.
                if (itemResult.Key.EndsWith("\\"))
                {
                    displayDirectory = myDirInfo.AccessPath.Remove(0, itemResult.Key.Length);
                }
                else
                {
                    displayDirectory = myDirInfo.AccessPath.Remove(0, itemResult.Key.Length + 1);
                }
                // A sub-directory's percentage is measured against the monitored directory's size,
                // not the drive's.
                percent = myDirInfo.GetPercentOf(itemResult.CBDirectoryInfo.Size);
            }
            string[] row = {displayDirectory, myDirInfo.SizeString, string.Format("{0}%", percent), myDirInfo.FileCount.ToString(), myDirInfo.SubDirectoryCount.ToString()};
            tbl.AddRow(row);
        }

        #endregion

        /// <summary>
        /// Appends each item as one CSV line. The header is written only when the target stream is
        /// still empty, so a stream that already holds data gets no second header row.
        /// </summary>
        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("Date,Time,Status,Host,Template,Message");
                }
                foreach (SummaryReportItem srItem in Items)
                {
                    // Date and time come from the result's start time, in the current culture's
                    // short formats. MonitorState is written as it is, while the text fields go
                    // through CsvHelper.Escape. Reading Result may load the result on demand for
                    // items created without one.
                    sw.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}",
                        CsvHelper.Escape(srItem.Result.StartTime.ToShortDateString()),
                        CsvHelper.Escape(srItem.Result.StartTime.ToShortTimeString()),
                        srItem.Result.MonitorState,
                        CsvHelper.Escape(srItem.HostCfg.ShortDisplay),
                        CsvHelper.Escape(srItem.TemplateCfg.Name),
                        CsvHelper.Escape(srItem.Result.Message)));
                }
            }
        }

        public override string ReplaceTags(string buf)
        {
            // Tag expansion is delegated to TextMessageParser, which reads its values from this
            // action data.
            ServerManager.Lib.Actions.TextMessageParser tmp = new ServerManager.Lib.Actions.TextMessageParser(buf);
            return tmp.ReplaceTags(this);
        }

        public override void Export(ServerManager.Lib.Export.Html html)
        {
            // HTML export is handed to the Html exporter, with this object as its source.
            html.Export(this);
        }

        /// <summary>
        /// Returns a comma-delimited ordered list of distinct host strings.
        /// </summary>
        public string HostsString
        {
            get
            {
                // Sorts by each host's string form before Distinct, so the names come out in
                // sorted order with duplicates removed. An empty Items list yields an empty
                // string.
                IEnumerable<string> result = Items.OrderBy(i => i.HostCfg.ToString()).Select(i => i.HostCfg.ToString()).Distinct();
                return string.Join(", ", result.ToArray<string>());
            }
        }

        /// <summary>
        /// Returns a break-delimited ordered list of distinct host strings.
        /// </summary>
        public string HtmlHostsString
        {
            get
            {
                // Same list as HostsString, joined with HTML line breaks instead of commas.
                IEnumerable<string> result = Items.OrderBy(i => i.HostCfg.ToString()).Select(i => i.HostCfg.ToString()).Distinct();
                return string.Join("<br />", result.ToArray<string>());
            }
        }
        #endregion
    }
}
