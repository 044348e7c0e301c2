#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using sw=System.IO.StreamWriter;
using sr=System.IO.StreamReader;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.History;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates.ServerMonitors.Ping;

#endregion

namespace ServerManager.Lib.Export
{
  public partial class Html: BaseExport
  {
    #region Private Methods
    /// <summary>
    /// Writes one HTML table, or several, for every summary item of a single template type. The
    /// odd/even row flag is never reset between the tables of one call, so striping carries on from
    /// a failed-results table into the main table. For example, three error rows leave the first
    /// main row on the opposite style from a fresh start.
    /// </summary>
    private void WriteSummaryReportItems(SummaryReportCfg cfg, TemplateTypes templateType, List<SummaryReportItem> summaryItems)
    {
      switch (templateType)
      {
        #region DEFRAG
        // Defrag, directory cleaner and file consolidation results are sorted by cfg and use the
        // directory-monitor status icons. None of them gets an error table or charts.
        case TemplateTypes.Defrag:
          SummaryReportItemHtml html=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DefragSummaryReportItem.FullPath);
          sw.WriteLine(html.Header);
          foreach (DefragSortContainer sortContainer in cfg.SortDefragSummaryReportItems(summaryItems))
          {
            // Odd and even rows come from separate template sections, so the stripe styling lives
            // in the template and not in code.
            string row=isOdd?html.OddEntrySection.Value:html.EvenEntrySection.Value;
            // The trailing true is passed to every ReplaceTags call in this method, so the tag
            // replacement here behaves the same way as in every other table.
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DefragResultItem, row, true);
            row=AddDirectoryMonitorStatusImage(row, sortContainer.DefragResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html.Footer);
          break;
        #endregion
        #region DIRECTORY CLEANER
        case TemplateTypes.DirectoryCleaner:
          SummaryReportItemHtml html2=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectoryCleanerSummaryReportItem.FullPath);
          sw.WriteLine(html2.Header);
          foreach (DirectoryCleanerSortContainer sortContainer in cfg.SortDirectoryCleanerSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html2.OddEntrySection.Value : html2.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectoryCleanerResultItem, row, true);
            row=AddDirectoryMonitorStatusImage(row, sortContainer.DirectoryCleanerResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html2.Footer);
          break;
        #endregion
        #region FILE CONSOLIDATION
        case TemplateTypes.FileConsolidation:
          SummaryReportItemHtml html3=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileConsolidationSummaryReportItem.FullPath);
          sw.WriteLine(html3.Header);
          foreach (FileConsolidationSortContainer sortContainer in cfg.SortFileConsolidationSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html3.OddEntrySection.Value : html3.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileConsolidationResultItem, row, true);
            row=AddDirectoryMonitorStatusImage(row, sortContainer.FileConsolidationResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html3.Footer);
          break;
        #endregion
        #region DIRECTORY SIZE
        // Directory size has two layouts. One is a per-directory block of subdirectory rows. The
        // other is a flat table, which can have consumption-rate columns and a table of failed
        // results.
        case TemplateTypes.DirectorySize:
          DirectorySizeSummaryReportTemplateOptionsCfg directorySizeTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.DirectorySize) as DirectorySizeSummaryReportTemplateOptionsCfg;
          // A missing or mistyped options entry falls back to default options, so the flags read
          // below always exist.
          if(directorySizeTemplateOptionsCfg==null)
          {
            directorySizeTemplateOptionsCfg=new DirectorySizeSummaryReportTemplateOptionsCfg();
          }
          List< DirectorySizeSortContainer> sortedSummaryItems2=cfg.SortDirectorySizeSummaryReportItems(summaryItems);
          SummaryReportItemHtml html4;
          // The subdirectory layout needs live results from this run, so it is used only when cfg
          // executes the monitor. Otherwise the flat table is written even when ShowSubDirectories
          // is set.
          if(cfg.ExecuteMonitor && directorySizeTemplateOptionsCfg.ShowSubDirectories)
          {
            html4=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SubDirectorySizeSummaryReportItem.FullPath);
            foreach(DirectorySizeSortContainer sortContainer in sortedSummaryItems2)
            {
              SummaryReportItem summaryItem=sortContainer.SummaryReportItem;
              DirectorySizeResult result=(DirectorySizeResult)summaryItem.Result;
              DirectorySizeResultItem directorySizeResultItem=sortContainer.DirectorySizeItemResult;
              // In this layout the header is filled per directory with that directory's own values
              // and status icon, so each directory starts its own table.
              string row=ReplacementTag.ReplaceTags(summaryItem.HostCfg, directorySizeResultItem, html4.Header, true);
              row=AddDirectoryMonitorStatusImage(row, directorySizeResultItem.MonitorState);
              sw.Write(row);
              // This local flag restarts striping for each directory block, independent of the
              // flag the other tables share.
              bool isOdd=true;
              string rowTemplate=html4.EvenEntrySection.Value;
              // The monitored directory itself is written first, always with the even template. A
              // null subdirectory marks this parent row.
              WriteDirectorySizeSubDirectoryRow(summaryItem, rowTemplate, directorySizeResultItem, null);
              // The first subdirectory row therefore uses the odd template, which keeps the
              // alternation going after the even parent row.
              foreach(MyDirectoryInfo subDirectoryInfo in directorySizeResultItem.SubDirectories)
              {
                rowTemplate=isOdd?html4.OddEntrySection.Value:html4.EvenEntrySection.Value;
                WriteDirectorySizeSubDirectoryRow(summaryItem, rowTemplate, directorySizeResultItem, subDirectoryInfo);
                isOdd=!isOdd;
              }
              sw.WriteLine(html4.Footer);
            }
          }
          else
          {
            // Consumption rates are worked out from history, so results with no usable measurement
            // are split off first and reported separately.
            if(directorySizeTemplateOptionsCfg.ShowConsumptionRate)
            {
              List<DirectorySizeSortContainer> includeContainers=new List<DirectorySizeSortContainer>();
              List<DirectorySizeSortContainer> excludeContainers=new List<DirectorySizeSortContainer>();
              foreach(DirectorySizeSortContainer container in sortedSummaryItems2)
              {
                switch(container.DirectorySizeItemResult.MonitorState)
                {
                  // Disabled, Unavailable and Error results carry no reading to build a rate from.
                  // Every other state, including warnings, stays in the rate table.
                  case MonitorStates.Disabled:
                  case MonitorStates.Unavailable:
                  case MonitorStates.Error:
                    excludeContainers.Add(container);
                    break;
                  default:
                    includeContainers.Add(container);
                    break;
                }
              }
              // The error table is written only when something failed, so a clean run shows just
              // the main table.
              if(excludeContainers.Count > 0)
              {
                SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectoryMonitorErrorSummaryReportItem.FullPath);
                sw.WriteLine(excludeResultsReport.Header);
                foreach(DirectorySizeSortContainer sortContainer in excludeContainers)
                {
                  string row=isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
                  row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectorySizeItemResult, row, true);
                  // This error table uses the disk-monitor status icons, while the directory-size
                  // rows below use the generic icons.
                  row=AddDiskMonitorStatusImage(row, sortContainer.DirectorySizeItemResult.MonitorState);
                  sw.Write(row);
                  isOdd=!isOdd;
                }
                sw.WriteLine(excludeResultsReport.Footer);
              }

              // The list is replaced with the working results so that failed items do not appear a
              // second time in the rate table.
              sortedSummaryItems2=includeContainers;
              html4=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectorySizeConsumptionRateSummaryReportItem.FullPath);
            }
            else
            {
              html4=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectorySizeSummaryReportItem.FullPath);
            }
            sw.WriteLine(html4.Header);
            foreach(DirectorySizeSortContainer sortContainer in sortedSummaryItems2)
            {
              ConsumptionRateHelper consumptionRateHelper=null;
              // A rate helper is built only for results that have a history key. With an empty or
              // null key the helper stays null, and ReplaceTags gets null for the rate values.
              if (directorySizeTemplateOptionsCfg.ShowConsumptionRate && !String.IsNullOrEmpty(sortContainer.DirectorySizeItemResult.Key))
              {
                // The date window is re-anchored to the current time for every row, so each
                // helper's history range ends at the moment that row is written.
                directorySizeTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
                consumptionRateHelper=new ConsumptionRateHelper(sortContainer.SummaryReportItem.HostCfg, sortContainer.SummaryReportItem.TemplateCfg, sortContainer.DirectorySizeItemResult.Key, directorySizeTemplateOptionsCfg.DateCriteriaCfg);
              }
              string row=isOdd ? html4.OddEntrySection.Value : html4.EvenEntrySection.Value;
              row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectorySizeItemResult, directorySizeTemplateOptionsCfg, consumptionRateHelper, row, true);
              row=AddMonitorStatusImage(row, sortContainer.DirectorySizeItemResult.MonitorState);
              // Charts use the same date criteria as the rate columns, so both cover the same
              // period.
              row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.DirectorySizeItemResult, directorySizeTemplateOptionsCfg.DateCriteriaCfg, row);
              sw.Write(row);
              isOdd=!isOdd;
            }
            sw.WriteLine(html4.Footer);
          }
          break;
        #endregion
        #region DIRECTORY WATCHER
        // Directory watcher rows use the generic status icons and have no charts or error table.
        case TemplateTypes.DirectoryWatcher:
          SummaryReportItemHtml html5=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectoryWatcherSummaryReportItem.FullPath);
          sw.WriteLine(html5.Header);
          foreach (DirectoryWatcherSortContainer sortContainer in cfg.SortDirectoryWatcherSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html5.OddEntrySection.Value : html5.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectoryWatcherResultItem, row, true);
            row=AddMonitorStatusImage(row, sortContainer.DirectoryWatcherResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html5.Footer);

          break;
        #endregion
        #region DISK SPACE
        // Unlike directory size, disk space always splits off failed results, whether or not
        // consumption rates are shown.
        case TemplateTypes.DiskSpace:
          DiskSpaceSummaryReportTemplateOptionsCfg diskSpaceTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.DiskSpace) as DiskSpaceSummaryReportTemplateOptionsCfg;
          // Default options are used when none of the right type is configured.
          if(diskSpaceTemplateOptionsCfg==null)
          {
            diskSpaceTemplateOptionsCfg=new DiskSpaceSummaryReportTemplateOptionsCfg();
          }
          List<DiskSpaceSortContainer> sortedSummaryItems=cfg.SortDiskSpaceSummaryReportItems(summaryItems);
          SummaryReportItemHtml html6;
          List<DiskSpaceSortContainer> includeContainers2=new List<DiskSpaceSortContainer>();
          List<DiskSpaceSortContainer> excludeContainers2=new List<DiskSpaceSortContainer>();
          foreach(DiskSpaceSortContainer container in sortedSummaryItems)
          {
            switch(container.DiskSpaceItemResult.MonitorState)
            {
              case MonitorStates.Disabled:
              case MonitorStates.Unavailable:
              case MonitorStates.Error:
                excludeContainers2.Add(container);
                break;
              default:
                includeContainers2.Add(container);
                break;
            }
          }
          // Failed drives get their own table ahead of the main one, whichever main template is
          // chosen.
          if(excludeContainers2.Count > 0)
          {
            SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DiskMonitorErrorSummaryReportItem.FullPath);
            sw.WriteLine(excludeResultsReport.Header);
            foreach(DiskSpaceSortContainer sortContainer in excludeContainers2)
            {
              string row=isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
              row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DiskSpaceItemResult, row, true);
              row=AddDiskMonitorStatusImage(row, sortContainer.DiskSpaceItemResult.MonitorState);
              sw.Write(row);
              isOdd=!isOdd;
            }
            sw.WriteLine(excludeResultsReport.Footer);
          }

          // From here on only working results remain, so the main table never lists a failed
          // drive.
          sortedSummaryItems=includeContainers2;
          // The rate template is chosen only by the option. Rows without a history key still use
          // it, with a null helper.
          if(diskSpaceTemplateOptionsCfg.ShowConsumptionRate)
          {
            html6=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DiskSpaceConsumptionRateSummaryReportItem.FullPath);
          }
          else
          {
            html6=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DiskSpaceSummaryReportItem.FullPath);
          }
          sw.WriteLine(html6.Header);
          foreach(DiskSpaceSortContainer sortContainer in sortedSummaryItems)
          {
            ConsumptionRateHelper consumptionRateHelper=null;
            // A history key is required because the rate is looked up by that key for the row's
            // host and template.
            if(diskSpaceTemplateOptionsCfg.ShowConsumptionRate && !String.IsNullOrEmpty(sortContainer.DiskSpaceItemResult.Key))
            {
              // The window is moved to the current time before each helper is built, so the same
              // options object serves every row.
              diskSpaceTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
              consumptionRateHelper=new ConsumptionRateHelper(sortContainer.SummaryReportItem.HostCfg, sortContainer.SummaryReportItem.TemplateCfg, sortContainer.DiskSpaceItemResult.Key, diskSpaceTemplateOptionsCfg.DateCriteriaCfg);
            }
            string row=isOdd ? html6.OddEntrySection.Value : html6.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DiskSpaceItemResult, diskSpaceTemplateOptionsCfg, consumptionRateHelper, row, true);
            row=AddDiskMonitorStatusImage(row, sortContainer.DiskSpaceItemResult.MonitorState);
            // The helper is passed to image generation as well, so the chart and the rate columns
            // are built from the same history query. It is null when rates are off.
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.DiskSpaceItemResult, consumptionRateHelper, diskSpaceTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html6.Footer);
          break;
        #endregion
        #region FILE COUNT
        // File count rows get disk-monitor icons and images, but no error table or options.
        case TemplateTypes.FileCount:
          SummaryReportItemHtml html7=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileCountSummaryReportItem.FullPath);
          sw.WriteLine(html7.Header);
          foreach (FileCountSortContainer sortContainer in cfg.SortFileCountSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html7.OddEntrySection.Value : html7.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileCountItemResult, row, true);
            row=AddDiskMonitorStatusImage(row, sortContainer.FileCountItemResult.MonitorState);
            // No date range is applied here.
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.FileCountItemResult, null, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html7.Footer);
          break;
        #endregion
        #region FILE SIZE
        // For file size, failed results are split off only in chart mode. The plain table lists
        // every sorted result together.
        case TemplateTypes.FileSize:
          ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeSummaryReportTemplateOptionsCfg fileSizeTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.FileSize) as ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeSummaryReportTemplateOptionsCfg;
          // Default options are used when none of the right type is configured.
          if (fileSizeTemplateOptionsCfg == null)
          {
            fileSizeTemplateOptionsCfg = new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeSummaryReportTemplateOptionsCfg();
          }
          List<FileSizeSortContainer> sortedSummaryItems3 = cfg.SortFileSizeSummaryReportItems(summaryItems);
          SummaryReportItemHtml html8;
          if (fileSizeTemplateOptionsCfg.ShowChart)
          {
            List<FileSizeSortContainer> includeContainers = new List<FileSizeSortContainer>();
            List<FileSizeSortContainer> excludeContainers = new List<FileSizeSortContainer>();
            foreach (FileSizeSortContainer container in sortedSummaryItems3)
            {
              switch (container.FileSizeItemResult.MonitorState)
              {
                case MonitorStates.Disabled:
                case MonitorStates.Unavailable:
                case MonitorStates.Error:
                  excludeContainers.Add(container);
                  break;
                default:
                  includeContainers.Add(container);
                  break;
              }
            }
            // The file-monitor error template is used only when at least one result failed.
            if (excludeContainers.Count > 0)
            {
              SummaryReportItemHtml excludeResultsReport = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileMonitorErrorSummaryReportItem.FullPath);
              sw.WriteLine(excludeResultsReport.Header);
              foreach (FileSizeSortContainer sortContainer in excludeContainers)
              {
                string row = isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
                row = ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileSizeItemResult, row, true);
                row = AddMonitorStatusImage(row, sortContainer.FileSizeItemResult.MonitorState);
                sw.Write(row);
                isOdd = !isOdd;
              }
              sw.WriteLine(excludeResultsReport.Footer);
            }

            // Only working results are charted, so a failed file never gets an empty chart.
            sortedSummaryItems3 = includeContainers;
            html8 = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileSizeChartSummaryReportItem.FullPath);
          }
          else
          {
            html8 = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileSizeSummaryReportItem.FullPath);
          }
          sw.WriteLine(html8.Header);
          foreach (FileSizeSortContainer sortContainer in sortedSummaryItems3)
          {
            // The window is re-anchored only for rows with a history key. Rows without one still
            // pass the date criteria to image generation, with whatever times it held last.
            if (fileSizeTemplateOptionsCfg.ShowChart && !String.IsNullOrEmpty(sortContainer.FileSizeItemResult.Key))
            {
              fileSizeTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
            }
            string row = isOdd ? html8.OddEntrySection.Value : html8.EvenEntrySection.Value;
            // The options are not passed to ReplaceTags here, unlike disk space and directory
            // size.
            row = ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileSizeItemResult, row, true);
            row = AddMonitorStatusImage(row, sortContainer.FileSizeItemResult.MonitorState);
            row = GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.FileSizeItemResult, fileSizeTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd = !isOdd;
          }
          sw.WriteLine(html8.Footer);
          break;
        #endregion
        #region PING
        // Ping results are filtered by cfg before anything else. The per-state check below applies
        // only in chart mode, so the plain table shows every filtered item.
        case TemplateTypes.Ping:
          PingSummaryReportTemplateOptionsCfg pingTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.Ping) as PingSummaryReportTemplateOptionsCfg;
          if(pingTemplateOptionsCfg==null)
          {
            pingTemplateOptionsCfg=new PingSummaryReportTemplateOptionsCfg();
          }
          // The filtered list replaces the parameter, and later steps see only these items.
          summaryItems=cfg.FilterItems(summaryItems);
          SummaryReportItemHtml html9;
          if(pingTemplateOptionsCfg.ShowChart)
          {
            List<SummaryReportItem> includeContainers=new List<SummaryReportItem>();
            List<SummaryReportItem> excludeContainers=new List<SummaryReportItem>();
            foreach(SummaryReportItem item in summaryItems)
            {
              // Items whose state cfg does not accept are left out of both tables, not moved to
              // the error table.
              if(cfg.QueryAddResult(item.Result.MonitorState))
              {
                switch(item.Result.MonitorState)
                {
                  case MonitorStates.Disabled:
                  case MonitorStates.Unavailable:
                  case MonitorStates.Error:
                    excludeContainers.Add(item);
                    break;
                  default:
                    includeContainers.Add(item);
                    break;
                }
              }
            }
            //Writes the report
            if(excludeContainers.Count>0)
            {
              // The shared generic template has an object column label. Setting it to Host fits
              // the ping rows, which are listed per host.
              SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
              // The replacement happens only when the placeholder is present, so a template
              // without it is written unchanged.
              if(excludeResultsReport.Header.Contains("{OBJECT}"))
              {
                excludeResultsReport.Header=excludeResultsReport.Header.Replace("{OBJECT}", "Host");
              }
              sw.WriteLine(excludeResultsReport.Header);
              foreach(SummaryReportItem item in excludeContainers)
              {
                string row=isOdd?excludeResultsReport.OddEntrySection.Value:excludeResultsReport.EvenEntrySection.Value;
                row=ReplacementTag.ReplaceTags(item.HostCfg, item.Result, row, true);
                row=AddMonitorStatusImage(row, item.Result.MonitorState);
                sw.Write(row);
                isOdd=!isOdd;
              }
              sw.WriteLine(excludeResultsReport.Footer);
            }

            // The chart table then receives only working ping results.
            summaryItems=includeContainers;
            html9=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.PingChartSummaryReportItem.FullPath);
          }
          else
          {
            html9=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if(html9.Header.Contains("{OBJECT}"))
            {
              html9.Header=html9.Header.Replace("{OBJECT}", "Host");
            }
          }
          sw.WriteLine(html9.Header);

          // The window is set once before the loop, so every ping row and chart covers the same
          // period. Rows written later are not re-anchored to a later time.
          if(pingTemplateOptionsCfg.ShowChart) pingTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
          foreach (SummaryReportItem item in summaryItems)
          {
            string row=isOdd?html9.OddEntrySection.Value:html9.EvenEntrySection.Value;
            // The result is cast to PingResult without a check. This relies on items of this
            // template type always holding ping results.
            row=ReplacementTag.ReplaceTags(item.HostCfg, (PingResult)item.Result, pingTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (PingResult)item.Result, pingTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }

          sw.WriteLine(html9.Footer);
          break;
        #endregion
        #region PERFORMANCE COUNTER
        // Performance counters follow the same steps as ping: filter, then a split in chart mode
        // only, then one shared date window.
        case TemplateTypes.PerformanceCounter:
          PerformanceCounterSummaryReportTemplateOptionsCfg perfCounterTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.PerformanceCounter) as PerformanceCounterSummaryReportTemplateOptionsCfg;
          if(perfCounterTemplateOptionsCfg==null)
          {
            perfCounterTemplateOptionsCfg=new PerformanceCounterSummaryReportTemplateOptionsCfg();
          }
          // The filtered list replaces the parameter, and later steps see only these items.
          summaryItems=cfg.FilterItems(summaryItems);
          SummaryReportItemHtml html10;
          if(perfCounterTemplateOptionsCfg.ShowChart)
          {
            List<SummaryReportItem> includeContainers=new List<SummaryReportItem>();
            List<SummaryReportItem> excludeContainers=new List<SummaryReportItem>();
            foreach(SummaryReportItem item in summaryItems)
            {
              // Items whose state cfg does not accept are dropped from both tables.
              if(cfg.QueryAddResult(item.Result.MonitorState))
              {
                switch(item.Result.MonitorState)
                {
                  case MonitorStates.Disabled:
                  case MonitorStates.Unavailable:
                  case MonitorStates.Error:
                    excludeContainers.Add(item);
                    break;
                  default:
                    includeContainers.Add(item);
                    break;
                }
              }
            }
            //Writes the report
            if(excludeContainers.Count>0)
            {
              // The generic template labels its object column Host, as for ping.
              SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
              if(excludeResultsReport.Header.Contains("{OBJECT}"))
              {
                excludeResultsReport.Header=excludeResultsReport.Header.Replace("{OBJECT}", "Host");
              }
              sw.WriteLine(excludeResultsReport.Header);
              foreach(SummaryReportItem item in excludeContainers)
              {
                string row=isOdd?excludeResultsReport.OddEntrySection.Value:excludeResultsReport.EvenEntrySection.Value;
                row=ReplacementTag.ReplaceTags(item.HostCfg, item.Result, row, true);
                row=AddMonitorStatusImage(row, item.Result.MonitorState);
                sw.Write(row);
                isOdd=!isOdd;
              }
              sw.WriteLine(excludeResultsReport.Footer);
            }

            // Only working counters go into the chart table.
            summaryItems=includeContainers;
            html10=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.PerformanceCounterChartSummaryReportItem.FullPath);
          }
          else
          {
            html10=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if(html10.Header.Contains("{OBJECT}"))
            {
              html10.Header=html10.Header.Replace("{OBJECT}", "Host");
            }
          }
          sw.WriteLine(html10.Header);

          // A single date window is set for all rows, so their charts line up in time.
          if(perfCounterTemplateOptionsCfg.ShowChart) perfCounterTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
          foreach (SummaryReportItem item in summaryItems)
          {
            string row=isOdd?html10.OddEntrySection.Value:html10.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(item.HostCfg, (PerformanceCounterResult)item.Result, perfCounterTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (PerformanceCounterResult)item.Result, perfCounterTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }

          sw.WriteLine(html10.Footer);
          break;
        #endregion
        #region CPU
        // CPU always applies the state check and the split, whether or not history is shown. Items
        // whose state cfg does not accept appear in neither table.
        case TemplateTypes.Cpu:
          CpuSummaryReportTemplateOptionsCfg cpuTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.Cpu) as CpuSummaryReportTemplateOptionsCfg;
          // Default options are used when none of the right type is configured.
          if(cpuTemplateOptionsCfg==null)
          {
            cpuTemplateOptionsCfg=new CpuSummaryReportTemplateOptionsCfg();
          }
          List<SummaryReportItem> sortedSummaryItems4=cfg.SortCpuSummaryReportItems(summaryItems);
          SummaryReportItemHtml html11;
          List<SummaryReportItem> includeContainers3=new List<SummaryReportItem>();
          List<SummaryReportItem> excludeContainers3=new List<SummaryReportItem>();
          foreach(SummaryReportItem item in sortedSummaryItems4)
          {
            if(cfg.QueryAddResult(item.Result.MonitorState))
            {
              switch(item.Result.MonitorState)
              {
                case MonitorStates.Disabled:
                case MonitorStates.Unavailable:
                case MonitorStates.Error:
                  excludeContainers3.Add(item);
                  break;
                default:
                  includeContainers3.Add(item);
                  break;
              }
            }
          }
          if (excludeContainers3.Count > 0)
          {
            SummaryReportItemHtml excludeResultsReport = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if (excludeResultsReport.Header.Contains("{OBJECT}"))
            {
              excludeResultsReport.Header = excludeResultsReport.Header.Replace("{OBJECT}", "Host");
            }
            sw.WriteLine(excludeResultsReport.Header);
            foreach (SummaryReportItem item in excludeContainers3)
            {
              string row = isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
              // The cast fixes which ReplaceTags overload runs. This relies on items of this type
              // holding CPU results.
              row = ReplacementTag.ReplaceTags(item.HostCfg, (CpuResult)item.Result, row, true);
              row = AddMonitorStatusImage(row, item.Result.MonitorState);
              sw.Write(row);
              isOdd = !isOdd;
            }
            sw.WriteLine(excludeResultsReport.Footer);
          }

          sortedSummaryItems4=includeContainers3;
          // The history template only changes the layout. The same date criteria are passed to
          // image generation either way, and the window is not re-anchored here.
          if(cpuTemplateOptionsCfg.ShowHistory)
          {
            html11=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.CpuHistorySummaryReportItem.FullPath);
          }
          else
          {
            html11=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.CpuSummaryReportItem.FullPath);
          }
          sw.WriteLine(html11.Header);
          foreach (SummaryReportItem item in sortedSummaryItems4)
          {
            string row=isOdd?html11.OddEntrySection.Value:html11.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(item.HostCfg, (CpuResult)item.Result, cpuTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (CpuResult)item.Result, cpuTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html11.Footer);
          break;
        #endregion
        #region MEMORY
        // Memory follows the same steps as CPU: a state check and split always, then a history or
        // plain template.
        case TemplateTypes.Memory:
          MemorySummaryReportTemplateOptionsCfg memoryTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.Memory) as MemorySummaryReportTemplateOptionsCfg;
          // Default options are used when none of the right type is configured.
          if(memoryTemplateOptionsCfg==null)
          {
            memoryTemplateOptionsCfg=new MemorySummaryReportTemplateOptionsCfg();
          }
          List<SummaryReportItem> sortedSummaryItems5=cfg.SortMemorySummaryReportItems(summaryItems);
          SummaryReportItemHtml html12;
          List<SummaryReportItem> includeContainers4=new List<SummaryReportItem>();
          List<SummaryReportItem> excludeContainers4=new List<SummaryReportItem>();
          foreach(SummaryReportItem item in sortedSummaryItems5)
          {
            if(cfg.QueryAddResult(item.Result.MonitorState))
            {
              switch(item.Result.MonitorState)
              {
                case MonitorStates.Disabled:
                case MonitorStates.Unavailable:
                case MonitorStates.Error:
                  excludeContainers4.Add(item);
                  break;
                default:
                  includeContainers4.Add(item);
                  break;
              }
            }
          }
          if(excludeContainers4.Count>0)
          {
            SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if(excludeResultsReport.Header.Contains("{OBJECT}"))
            {
              excludeResultsReport.Header=excludeResultsReport.Header.Replace("{OBJECT}", "Host");
            }
            sw.WriteLine(excludeResultsReport.Header);
            foreach(SummaryReportItem item in excludeContainers4)
            {
              string row=isOdd?excludeResultsReport.OddEntrySection.Value:excludeResultsReport.EvenEntrySection.Value;
              row=ReplacementTag.ReplaceTags(item.HostCfg, (MemoryResult)item.Result, row, true);
              row=AddMonitorStatusImage(row, item.Result.MonitorState);
              sw.Write(row);
              isOdd=!isOdd;
            }
            sw.WriteLine(excludeResultsReport.Footer);
          }

          // Failed memory results have already been written, so only working ones remain for the
          // main table.
          sortedSummaryItems5=includeContainers4;
          if(memoryTemplateOptionsCfg.ShowHistory)
          {
            html12=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.MemoryHistorySummaryReportItem.FullPath);
          }
          else
          {
            html12=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.MemorySummaryReportItem.FullPath);
          }
          sw.WriteLine(html12.Header);
          foreach (SummaryReportItem item in sortedSummaryItems5)
          {
            string row=isOdd?html12.OddEntrySection.Value:html12.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(item.HostCfg, (MemoryResult)item.Result, memoryTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (MemoryResult)item.Result, memoryTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html12.Footer);
          break;
        #endregion
        #region WINDOWS SSL CERTIFICATE EXPIRATION
        // Certificate rows use the image overload that takes no date criteria, so no time window
        // applies to them.
        case TemplateTypes.WindowsSslCertExpiration:
          SummaryReportItemHtml html13=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.WindowsSslCertificateExpirationSummaryReportItem.FullPath);
          sw.WriteLine(html13.Header);
          foreach (WindowsSslCertExpirationSortContainer sortContainer in cfg.SortWindowsSslCertExpirationSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html13.OddEntrySection.Value : html13.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.WindowsSslCertExpirationItemResult, row, true);
            row=AddMonitorStatusImage(row, sortContainer.WindowsSslCertExpirationItemResult.MonitorState);
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.WindowsSslCertExpirationItemResult, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html13.Footer);
          break;
        #endregion
        #region DIGITAL SIGNATURE EXPIRATION
        // Signature expiry rows are handled like certificate rows: sorted by cfg, images with no
        // date window.
        case TemplateTypes.DigitalSignatureExpiration:
          SummaryReportItemHtml html14=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DigitalSignatureExpirationSummaryReportItem.FullPath);
          sw.WriteLine(html14.Header);
          foreach (DigitalSignatureExpirationSortContainer sortContainer in cfg.SortDigitalSignatureExpirationSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html14.OddEntrySection.Value : html14.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DigitalSignatureExpirationItemResult, row, true);
            row=AddMonitorStatusImage(row, sortContainer.DigitalSignatureExpirationItemResult.MonitorState);
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.DigitalSignatureExpirationItemResult, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html14.Footer);
          break;
        #endregion
        #region ACCOUNT LOCKOUT
        // Account lockout rows get only a status icon, with no images.
        case TemplateTypes.AccountLockout:
          SummaryReportItemHtml html15=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.AccountLockoutSummaryReportItem.FullPath);
          sw.WriteLine(html15.Header);
          foreach (AccountLockoutSortContainer sortContainer in cfg.SortAccountLockoutSummaryReportItems(summaryItems))
          {
            string row=isOdd ? html15.OddEntrySection.Value : html15.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.AccountLockoutItemResult, row, true);
            row=AddMonitorStatusImage(row, sortContainer.AccountLockoutItemResult.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(html15.Footer);
          break;
        #endregion
        #region OTHER
        // Any other template type uses the generic table. Items are written in the order given,
        // with no sorting, filtering or error split.
        default:
        {
          SummaryReportItemHtml htmlGeneric=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
          // The generic header's object column is labelled Host here too.
          if(htmlGeneric.Header.Contains("{OBJECT}"))
          {
            htmlGeneric.Header=htmlGeneric.Header.Replace("{OBJECT}", "Host");
          }
          sw.WriteLine(htmlGeneric.Header);
          foreach (SummaryReportItem item in summaryItems)
          {
            string row=isOdd?htmlGeneric.OddEntrySection.Value:htmlGeneric.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(item.HostCfg, item.Result, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlGeneric.Footer);
          break;
        }
        #endregion
      }
    }
    #endregion
  }
}
