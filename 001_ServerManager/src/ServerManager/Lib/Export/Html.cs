/*
 * Renders the summary-report section for one monitor template type as HTML. It picks a per-type
 * template file from dats.CommonHtmlTemplatesDat and writes that template's header, one filled-in
 * odd or even row per result, and its footer to the shared writer sw. Every row is built in the
 * same order: choose the odd or even entry section by the class-level isOdd flag, substitute tags
 * through ReplacementTag.ReplaceTags, add a status image for the monitor state and, for some
 * types, generated images. Several types first move Disabled, Unavailable and Error results into a
 * separate error table written ahead of the main table. This method never resets isOdd, so row
 * striping carries over between tables and between calls, except inside the per-directory
 * sub-directory blocks.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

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
    /// Writes the table for templateType; some types write an error table followed by the main
    /// table. cfg supplies the sort order, the per-type template options and, for some types, the
    /// state filter. summaryItems must hold results of the class matching templateType, because
    /// several branches cast Result directly to that class, and such a cast throws
    /// InvalidCastException on a mismatch.
    /// </summary>
    private void WriteSummaryReportItems(SummaryReportCfg cfg, TemplateTypes templateType, List<SummaryReportItem> summaryItems)
    {
      // Each case builds its own SummaryReportItemHtml from a template path. Its Header and Footer
      // are written once per table, while its OddEntrySection and EvenEntrySection values are row
      // patterns that are copied and filled for each item.
      switch (templateType)
      {
        #region DEFRAG
        case TemplateTypes.Defrag:
          // Each sort container pairs the owning SummaryReportItem, which provides HostCfg, with
          // the DefragResultItem whose values and state fill the row.
          SummaryReportItemHtml htmlDefrag=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DefragSummaryReportItem.FullPath);
          sw.WriteLine(htmlDefrag.Header);
          foreach (DefragSortContainer sortContainer in cfg.SortDefragSummaryReportItems(summaryItems))
          {
            // isOdd is read before it is toggled. With isOdd true on entry, three rows get the
            // odd, even and odd patterns, and the next table written starts on even.
            string row=isOdd?htmlDefrag.OddEntrySection.Value:htmlDefrag.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DefragResultItem, row, true);
            // Defrag, directory cleaner and file consolidation rows use the directory-monitor
            // status image. It is keyed on the individual result item's state, not on the summary
            // item's overall result.
            row=AddDirectoryMonitorStatusImage(row, sortContainer.DefragResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlDefrag.Footer);
          break;
        #endregion
        #region DIRECTORY CLEANER
        case TemplateTypes.DirectoryCleaner:
          // Same row pattern as the defrag case, using directory-cleaner sort containers and
          // template; no generated images are added.
          SummaryReportItemHtml htmlDirectoryCleaner=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectoryCleanerSummaryReportItem.FullPath);
          sw.WriteLine(htmlDirectoryCleaner.Header);
          foreach (DirectoryCleanerSortContainer sortContainer in cfg.SortDirectoryCleanerSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlDirectoryCleaner.OddEntrySection.Value : htmlDirectoryCleaner.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectoryCleanerResultItem, row, true);
            row=AddDirectoryMonitorStatusImage(row, sortContainer.DirectoryCleanerResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlDirectoryCleaner.Footer);
          break;
        #endregion
        #region FILE CONSOLIDATION
        case TemplateTypes.FileConsolidation:
          // Same row pattern again for file consolidation, with its own template and sort
          // containers and the directory-monitor status image.
          SummaryReportItemHtml htmlFileConsolidation=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileConsolidationSummaryReportItem.FullPath);
          sw.WriteLine(htmlFileConsolidation.Header);
          foreach (FileConsolidationSortContainer sortContainer in cfg.SortFileConsolidationSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlFileConsolidation.OddEntrySection.Value : htmlFileConsolidation.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileConsolidationResultItem, row, true);
            row=AddDirectoryMonitorStatusImage(row, sortContainer.FileConsolidationResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlFileConsolidation.Footer);
          break;
        #endregion
        #region DIRECTORY SIZE
        case TemplateTypes.DirectorySize:
          // The as-cast yields null both when no options are stored for this type and when the
          // stored options are of another class. Either way a default options object is used, so
          // the option flags read below are never null.
          DirectorySizeSummaryReportTemplateOptionsCfg directorySizeTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.DirectorySize) as DirectorySizeSummaryReportTemplateOptionsCfg;
          if(directorySizeTemplateOptionsCfg==null)
          {
            directorySizeTemplateOptionsCfg=new DirectorySizeSummaryReportTemplateOptionsCfg();
          }
          // Sorted once up front. On the consumption-rate path this list is later replaced with
          // the subset that excludes failed states.
          List< DirectorySizeSortContainer> sortedDirectorySizeItems=cfg.SortDirectorySizeSummaryReportItems(summaryItems);
          SummaryReportItemHtml htmlDirectorySize;
          // Per-directory sub-directory blocks are produced only when the monitor is executed for
          // this report and the options ask for sub-directories. Otherwise a single flat table is
          // written.
          if(cfg.ExecuteMonitor && directorySizeTemplateOptionsCfg.ShowSubDirectories)
          {
            // In this mode there is no overall table header. The template's Header and Footer wrap
            // each directory separately.
            htmlDirectorySize=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SubDirectorySizeSummaryReportItem.FullPath);
            foreach(DirectorySizeSortContainer sortContainer in sortedDirectorySizeItems)
            {
              SummaryReportItem summaryItem=sortContainer.SummaryReportItem;
              DirectorySizeResult result=(DirectorySizeResult)summaryItem.Result;
              DirectorySizeResultItem directorySizeResultItem=sortContainer.DirectorySizeItemResult;
              // The Header is run through ReplaceTags and given a status image, so each block's
              // heading carries that directory's own values and state.
              string row=ReplacementTag.ReplaceTags(summaryItem.HostCfg, directorySizeResultItem, htmlDirectorySize.Header, true);
              row=AddDirectoryMonitorStatusImage(row, directorySizeResultItem.MonitorState);
              sw.Write(row);
              // This local isOdd hides the class-level flag inside the loop. Striping therefore
              // restarts for every directory and leaves the flag used by the other tables
              // unchanged.
              bool isOdd=true;
              // The first row of each block always uses the even pattern.
              string rowTemplate=htmlDirectorySize.EvenEntrySection.Value;
              // That first row is written with a null sub-directory, ahead of the sub-directory
              // rows. WriteDirectorySizeSubDirectoryRow does the tag filling and writing for each
              // row.
              WriteDirectorySizeSubDirectoryRow(summaryItem, rowTemplate, directorySizeResultItem, null);
              foreach(MyDirectoryInfo subDirectoryInfo in directorySizeResultItem.SubDirectories)
              {
                // Sub-directory rows alternate starting with odd. For two sub-directories the
                // block reads even (the null row), odd, even.
                rowTemplate=isOdd?htmlDirectorySize.OddEntrySection.Value:htmlDirectorySize.EvenEntrySection.Value;
                WriteDirectorySizeSubDirectoryRow(summaryItem, rowTemplate, directorySizeResultItem, subDirectoryInfo);
                isOdd=!isOdd;
              }
              sw.WriteLine(htmlDirectorySize.Footer);
            }
          }
          else
          {
            // With consumption rates on, results in Disabled, Unavailable or Error state are split
            // into their own error table first. Only the remaining states reach the
            // consumption-rate table.
            if(directorySizeTemplateOptionsCfg.ShowConsumptionRate)
            {
              List<DirectorySizeSortContainer> includeContainers=new List<DirectorySizeSortContainer>();
              List<DirectorySizeSortContainer> excludeContainers=new List<DirectorySizeSortContainer>();
              foreach(DirectorySizeSortContainer container in sortedDirectorySizeItems)
              {
                switch(container.DirectorySizeItemResult.MonitorState)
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
              // The error table is written only when at least one result falls into those states.
              // A report with no failures shows just the main table.
              if(excludeContainers.Count > 0)
              {
                SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectoryMonitorErrorSummaryReportItem.FullPath);
                sw.WriteLine(excludeResultsReport.Header);
                foreach(DirectorySizeSortContainer sortContainer in excludeContainers)
                {
                  string row=isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
                  row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectorySizeItemResult, row, true);
                  // Error rows use the disk-monitor status image and are filled without the
                  // options object or a consumption-rate helper.
                  row=AddDiskMonitorStatusImage(row, sortContainer.DirectorySizeItemResult.MonitorState);
                  sw.Write(row);
                  isOdd=!isOdd;
                }
                sw.WriteLine(excludeResultsReport.Footer);
              }

              // Replacing the list means the main loop below sees only included states. Without
              // consumption rates, every sorted item, failed ones included, goes into the plain
              // table.
              sortedDirectorySizeItems=includeContainers;
              htmlDirectorySize=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectorySizeConsumptionRateSummaryReportItem.FullPath);
            }
            else
            {
              htmlDirectorySize=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectorySizeSummaryReportItem.FullPath);
            }
            sw.WriteLine(htmlDirectorySize.Header);
            foreach(DirectorySizeSortContainer sortContainer in sortedDirectorySizeItems)
            {
              ConsumptionRateHelper consumptionRateHelper=null;
              // A helper is built only when consumption rates are shown and a non-empty Key
              // identifies the result. Otherwise null is passed to ReplaceTags for that row.
              if (directorySizeTemplateOptionsCfg.ShowConsumptionRate && !String.IsNullOrEmpty(sortContainer.DirectorySizeItemResult.Key))
              {
                // UpdateTimes is given DateTime.Now before each helper is created, so the shared
                // DateCriteriaCfg is recalculated for every row right before the helper receives
                // it.
                directorySizeTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
                consumptionRateHelper=new ConsumptionRateHelper(sortContainer.SummaryReportItem.HostCfg, sortContainer.SummaryReportItem.TemplateCfg, sortContainer.DirectorySizeItemResult.Key, directorySizeTemplateOptionsCfg.DateCriteriaCfg);
              }
              string row=isOdd ? htmlDirectorySize.OddEntrySection.Value : htmlDirectorySize.EvenEntrySection.Value;
              row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectorySizeItemResult, directorySizeTemplateOptionsCfg, consumptionRateHelper, row, true);
              row=AddMonitorStatusImage(row, sortContainer.DirectorySizeItemResult.MonitorState);
              // Images always receive DateCriteriaCfg. When consumption rates are off, UpdateTimes
              // has not been called on it in this method.
              row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.DirectorySizeItemResult, directorySizeTemplateOptionsCfg.DateCriteriaCfg, row);
              sw.Write(row);
              isOdd=!isOdd;
            }
            sw.WriteLine(htmlDirectorySize.Footer);
          }
          break;
        #endregion
        #region DIRECTORY WATCHER
        case TemplateTypes.DirectoryWatcher:
          // Directory watcher rows use the generic status image rather than the directory-monitor
          // one and get no generated images.
          SummaryReportItemHtml htmlDirectoryWatcher=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DirectoryWatcherSummaryReportItem.FullPath);
          sw.WriteLine(htmlDirectoryWatcher.Header);
          foreach (DirectoryWatcherSortContainer sortContainer in cfg.SortDirectoryWatcherSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlDirectoryWatcher.OddEntrySection.Value : htmlDirectoryWatcher.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DirectoryWatcherResultItem, row, true);
            row=AddMonitorStatusImage(row, sortContainer.DirectoryWatcherResultItem.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlDirectoryWatcher.Footer);

          break;
        #endregion
        #region DISK SPACE
        case TemplateTypes.DiskSpace:
          // Same fallback as for directory size: a missing or mismatched options entry becomes a
          // new default object.
          DiskSpaceSummaryReportTemplateOptionsCfg diskSpaceTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.DiskSpace) as DiskSpaceSummaryReportTemplateOptionsCfg;
          if(diskSpaceTemplateOptionsCfg==null)
          {
            diskSpaceTemplateOptionsCfg=new DiskSpaceSummaryReportTemplateOptionsCfg();
          }
          List<DiskSpaceSortContainer> sortedDiskSpaceItems=cfg.SortDiskSpaceSummaryReportItems(summaryItems);
          SummaryReportItemHtml htmlDiskSpace;
          // Unlike the directory-size case, disk space always splits off failed states, whether or
          // not consumption rates are shown.
          List<DiskSpaceSortContainer> includeDiskSpaceContainers=new List<DiskSpaceSortContainer>();
          List<DiskSpaceSortContainer> excludeDiskSpaceContainers=new List<DiskSpaceSortContainer>();
          foreach(DiskSpaceSortContainer container in sortedDiskSpaceItems)
          {
            switch(container.DiskSpaceItemResult.MonitorState)
            {
              case MonitorStates.Disabled:
              case MonitorStates.Unavailable:
              case MonitorStates.Error:
                excludeDiskSpaceContainers.Add(container);
                break;
              default:
                includeDiskSpaceContainers.Add(container);
                break;
            }
          }
          // Failed disk results go into a disk-monitor error table. Because isOdd keeps toggling,
          // two error rows starting on odd make the first main-table row odd again.
          if(excludeDiskSpaceContainers.Count > 0)
          {
            SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DiskMonitorErrorSummaryReportItem.FullPath);
            sw.WriteLine(excludeResultsReport.Header);
            foreach(DiskSpaceSortContainer sortContainer in excludeDiskSpaceContainers)
            {
              string row=isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
              row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DiskSpaceItemResult, row, true);
              row=AddDiskMonitorStatusImage(row, sortContainer.DiskSpaceItemResult.MonitorState);
              sw.Write(row);
              isOdd=!isOdd;
            }
            sw.WriteLine(excludeResultsReport.Footer);
          }

          // From here on only non-failed results are listed. The template choice depends solely on
          // ShowConsumptionRate.
          sortedDiskSpaceItems=includeDiskSpaceContainers;
          if(diskSpaceTemplateOptionsCfg.ShowConsumptionRate)
          {
            htmlDiskSpace=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DiskSpaceConsumptionRateSummaryReportItem.FullPath);
          }
          else
          {
            htmlDiskSpace=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DiskSpaceSummaryReportItem.FullPath);
          }
          sw.WriteLine(htmlDiskSpace.Header);
          foreach(DiskSpaceSortContainer sortContainer in sortedDiskSpaceItems)
          {
            ConsumptionRateHelper consumptionRateHelper=null;
            // As for directory size, the helper exists only for rows with consumption rates on and
            // a non-empty Key, and the date window is refreshed from DateTime.Now per row.
            if(diskSpaceTemplateOptionsCfg.ShowConsumptionRate && !String.IsNullOrEmpty(sortContainer.DiskSpaceItemResult.Key))
            {
              diskSpaceTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
              consumptionRateHelper=new ConsumptionRateHelper(sortContainer.SummaryReportItem.HostCfg, sortContainer.SummaryReportItem.TemplateCfg, sortContainer.DiskSpaceItemResult.Key, diskSpaceTemplateOptionsCfg.DateCriteriaCfg);
            }
            string row=isOdd ? htmlDiskSpace.OddEntrySection.Value : htmlDiskSpace.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DiskSpaceItemResult, diskSpaceTemplateOptionsCfg, consumptionRateHelper, row, true);
            row=AddDiskMonitorStatusImage(row, sortContainer.DiskSpaceItemResult.MonitorState);
            // Disk space is the only case here that also passes the consumption-rate helper to
            // GenerateImages, and that helper may be null.
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.DiskSpaceItemResult, consumptionRateHelper, diskSpaceTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlDiskSpace.Footer);
          break;
        #endregion
        #region FILE COUNT
        case TemplateTypes.FileCount:
          // File count rows use the disk-monitor status image and are ordered by
          // SortFileCountSummaryReportItems.
          SummaryReportItemHtml htmlFileCount=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileCountSummaryReportItem.FullPath);
          sw.WriteLine(htmlFileCount.Header);
          foreach (FileCountSortContainer sortContainer in cfg.SortFileCountSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlFileCount.OddEntrySection.Value : htmlFileCount.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileCountItemResult, row, true);
            row=AddDiskMonitorStatusImage(row, sortContainer.FileCountItemResult.MonitorState);
            // No date range is applied here.
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.FileCountItemResult, null, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlFileCount.Footer);
          break;
        #endregion
        #region FILE SIZE
        case TemplateTypes.FileSize:
          // The options class is named with its full namespace because that namespace is not among
          // the using directives. A missing or mismatched entry again falls back to a new default.
          ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeSummaryReportTemplateOptionsCfg fileSizeTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.FileSize) as ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeSummaryReportTemplateOptionsCfg;
          if (fileSizeTemplateOptionsCfg == null)
          {
            fileSizeTemplateOptionsCfg = new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeSummaryReportTemplateOptionsCfg();
          }
          List<FileSizeSortContainer> sortedFileSizeItems = cfg.SortFileSizeSummaryReportItems(summaryItems);
          SummaryReportItemHtml htmlFileSize;
          // For file sizes the failed-state split is tied to ShowChart instead of a
          // consumption-rate flag.
          if (fileSizeTemplateOptionsCfg.ShowChart)
          {
            List<FileSizeSortContainer> includeContainers = new List<FileSizeSortContainer>();
            List<FileSizeSortContainer> excludeContainers = new List<FileSizeSortContainer>();
            foreach (FileSizeSortContainer container in sortedFileSizeItems)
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
            if (excludeContainers.Count > 0)
            {
              // Failed file-size results use a file-monitor error template with the generic status
              // image.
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

            sortedFileSizeItems = includeContainers;
            htmlFileSize = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileSizeChartSummaryReportItem.FullPath);
          }
          else
          {
            htmlFileSize = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.FileSizeSummaryReportItem.FullPath);
          }
          sw.WriteLine(htmlFileSize.Header);
          foreach (FileSizeSortContainer sortContainer in sortedFileSizeItems)
          {
            // UpdateTimes runs only for charted rows with a non-empty Key. Other rows pass
            // DateCriteriaCfg to GenerateImages without refreshing it here.
            if (fileSizeTemplateOptionsCfg.ShowChart && !String.IsNullOrEmpty(sortContainer.FileSizeItemResult.Key))
            {
              fileSizeTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
            }
            string row = isOdd ? htmlFileSize.OddEntrySection.Value : htmlFileSize.EvenEntrySection.Value;
            // Unlike disk space and directory size, file-size rows are filled without the options
            // object.
            row = ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.FileSizeItemResult, row, true);
            row = AddMonitorStatusImage(row, sortContainer.FileSizeItemResult.MonitorState);
            row = GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.FileSizeItemResult, fileSizeTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd = !isOdd;
          }
          sw.WriteLine(htmlFileSize.Footer);
          break;
        #endregion
        #region PING
        case TemplateTypes.Ping:
          // Same fallback to default options as the other option-driven cases.
          PingSummaryReportTemplateOptionsCfg pingTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.Ping) as PingSummaryReportTemplateOptionsCfg;
          if(pingTemplateOptionsCfg==null)
          {
            pingTemplateOptionsCfg=new PingSummaryReportTemplateOptionsCfg();
          }
          // FilterItems narrows the list before any other step. There is no ping-specific sort
          // here, so rows follow the order FilterItems returns.
          summaryItems=cfg.FilterItems(summaryItems);
          SummaryReportItemHtml htmlPing;
          if(pingTemplateOptionsCfg.ShowChart)
          {
            List<SummaryReportItem> includeContainers=new List<SummaryReportItem>();
            List<SummaryReportItem> excludeContainers=new List<SummaryReportItem>();
            foreach(SummaryReportItem item in summaryItems)
            {
              // QueryAddResult drops states the report is not set to show. This check runs only on
              // the chart path, so the plain table lists every item FilterItems kept.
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
              // Failed ping results use the generic summary template.
              SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
              if(excludeResultsReport.Header.Contains("{OBJECT}"))
              {
                // The header's {OBJECT} placeholder becomes "Host" only when present, and only on
                // this template instance, whose Header is written once just below.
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

            summaryItems=includeContainers;
            htmlPing=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.PingChartSummaryReportItem.FullPath);
          }
          else
          {
            // The plain ping table also uses the generic summary template with the same {OBJECT}
            // substitution.
            htmlPing=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if(htmlPing.Header.Contains("{OBJECT}"))
            {
              htmlPing.Header=htmlPing.Header.Replace("{OBJECT}", "Host");
            }
          }
          sw.WriteLine(htmlPing.Header);

          // UpdateTimes runs once for the whole table, not per row as in the disk cases. Every
          // charted ping row therefore shares one window anchored at this moment.
          if(pingTemplateOptionsCfg.ShowChart) pingTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
          foreach (SummaryReportItem item in summaryItems)
          {
            string row=isOdd?htmlPing.OddEntrySection.Value:htmlPing.EvenEntrySection.Value;
            // The cast to PingResult throws if an item of another result type reaches this branch.
            row=ReplacementTag.ReplaceTags(item.HostCfg, (PingResult)item.Result, pingTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (PingResult)item.Result, pingTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }

          sw.WriteLine(htmlPing.Footer);
          break;
        #endregion
        #region PERFORMANCE COUNTER
        case TemplateTypes.PerformanceCounter:
          // Mirrors the ping case: same filtering, chart-only failed-state split and single
          // UpdateTimes call, with performance-counter templates and result casts.
          PerformanceCounterSummaryReportTemplateOptionsCfg perfCounterTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.PerformanceCounter) as PerformanceCounterSummaryReportTemplateOptionsCfg;
          if(perfCounterTemplateOptionsCfg==null)
          {
            perfCounterTemplateOptionsCfg=new PerformanceCounterSummaryReportTemplateOptionsCfg();
          }
          summaryItems=cfg.FilterItems(summaryItems);
          SummaryReportItemHtml htmlPerfCounter;
          if(perfCounterTemplateOptionsCfg.ShowChart)
          {
            List<SummaryReportItem> includeContainers=new List<SummaryReportItem>();
            List<SummaryReportItem> excludeContainers=new List<SummaryReportItem>();
            foreach(SummaryReportItem item in summaryItems)
            {
              // As for ping, QueryAddResult applies only when ShowChart is set.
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

            summaryItems=includeContainers;
            // The chart template is used for the included results; without a chart, the generic
            // template with "Host" substituted serves every filtered item.
            htmlPerfCounter=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.PerformanceCounterChartSummaryReportItem.FullPath);
          }
          else
          {
            htmlPerfCounter=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if(htmlPerfCounter.Header.Contains("{OBJECT}"))
            {
              htmlPerfCounter.Header=htmlPerfCounter.Header.Replace("{OBJECT}", "Host");
            }
          }
          sw.WriteLine(htmlPerfCounter.Header);

          // One refresh of the date window serves all rows in the table.
          if(perfCounterTemplateOptionsCfg.ShowChart) perfCounterTemplateOptionsCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
          foreach (SummaryReportItem item in summaryItems)
          {
            string row=isOdd?htmlPerfCounter.OddEntrySection.Value:htmlPerfCounter.EvenEntrySection.Value;
            // Both this cast and the one on the GenerateImages call throw InvalidCastException for
            // a result that is not a PerformanceCounterResult.
            row=ReplacementTag.ReplaceTags(item.HostCfg, (PerformanceCounterResult)item.Result, perfCounterTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (PerformanceCounterResult)item.Result, perfCounterTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }

          sw.WriteLine(htmlPerfCounter.Footer);
          break;
        #endregion
        #region CPU
        case TemplateTypes.Cpu:
          CpuSummaryReportTemplateOptionsCfg cpuTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.Cpu) as CpuSummaryReportTemplateOptionsCfg;
          if(cpuTemplateOptionsCfg==null)
          {
            cpuTemplateOptionsCfg=new CpuSummaryReportTemplateOptionsCfg();
          }
          // CPU items are sorted as plain SummaryReportItems rather than sort containers, so each
          // summary item yields exactly one row.
          List<SummaryReportItem> sortedCpuItems=cfg.SortCpuSummaryReportItems(summaryItems);
          SummaryReportItemHtml htmlCpu;
          List<SummaryReportItem> includeCpuContainers=new List<SummaryReportItem>();
          List<SummaryReportItem> excludeCpuContainers=new List<SummaryReportItem>();
          foreach(SummaryReportItem item in sortedCpuItems)
          {
            // For CPU, QueryAddResult always applies, with or without history, so states the
            // report is not set to show are dropped from both tables.
            if(cfg.QueryAddResult(item.Result.MonitorState))
            {
              switch(item.Result.MonitorState)
              {
                case MonitorStates.Disabled:
                case MonitorStates.Unavailable:
                case MonitorStates.Error:
                  excludeCpuContainers.Add(item);
                  break;
                default:
                  includeCpuContainers.Add(item);
                  break;
              }
            }
          }
          if (excludeCpuContainers.Count > 0)
          {
            // Failed CPU results use the generic summary template with "Host" substituted for
            // {OBJECT}.
            SummaryReportItemHtml excludeResultsReport = new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if (excludeResultsReport.Header.Contains("{OBJECT}"))
            {
              excludeResultsReport.Header = excludeResultsReport.Header.Replace("{OBJECT}", "Host");
            }
            sw.WriteLine(excludeResultsReport.Header);
            foreach (SummaryReportItem item in excludeCpuContainers)
            {
              string row = isOdd ? excludeResultsReport.OddEntrySection.Value : excludeResultsReport.EvenEntrySection.Value;
              row = ReplacementTag.ReplaceTags(item.HostCfg, (CpuResult)item.Result, row, true);
              row = AddMonitorStatusImage(row, item.Result.MonitorState);
              sw.Write(row);
              isOdd = !isOdd;
            }
            sw.WriteLine(excludeResultsReport.Footer);
          }

          sortedCpuItems=includeCpuContainers;
          // ShowHistory only selects the history template. UpdateTimes is never called for CPU in
          // this method, so GenerateImages receives DateCriteriaCfg as it is.
          if(cpuTemplateOptionsCfg.ShowHistory)
          {
            htmlCpu=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.CpuHistorySummaryReportItem.FullPath);
          }
          else
          {
            htmlCpu=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.CpuSummaryReportItem.FullPath);
          }
          sw.WriteLine(htmlCpu.Header);
          foreach (SummaryReportItem item in sortedCpuItems)
          {
            string row=isOdd?htmlCpu.OddEntrySection.Value:htmlCpu.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(item.HostCfg, (CpuResult)item.Result, cpuTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (CpuResult)item.Result, cpuTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlCpu.Footer);
          break;
        #endregion
        #region MEMORY
        case TemplateTypes.Memory:
          // Memory mirrors the CPU case: sort, always filter through QueryAddResult, split off
          // failed states, then choose the history or plain template.
          MemorySummaryReportTemplateOptionsCfg memoryTemplateOptionsCfg=cfg.GetTemplateOptionsCfg(TemplateTypes.Memory) as MemorySummaryReportTemplateOptionsCfg;
          if(memoryTemplateOptionsCfg==null)
          {
            memoryTemplateOptionsCfg=new MemorySummaryReportTemplateOptionsCfg();
          }
          List<SummaryReportItem> sortedMemoryItems=cfg.SortMemorySummaryReportItems(summaryItems);
          SummaryReportItemHtml htmlMemory;
          List<SummaryReportItem> includeMemoryContainers=new List<SummaryReportItem>();
          List<SummaryReportItem> excludeMemoryContainers=new List<SummaryReportItem>();
          foreach(SummaryReportItem item in sortedMemoryItems)
          {
            if(cfg.QueryAddResult(item.Result.MonitorState))
            {
              switch(item.Result.MonitorState)
              {
                case MonitorStates.Disabled:
                case MonitorStates.Unavailable:
                case MonitorStates.Error:
                  excludeMemoryContainers.Add(item);
                  break;
                default:
                  includeMemoryContainers.Add(item);
                  break;
              }
            }
          }
          // The error table is skipped entirely when no memory result is Disabled, Unavailable or
          // Error.
          if(excludeMemoryContainers.Count>0)
          {
            SummaryReportItemHtml excludeResultsReport=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
            if(excludeResultsReport.Header.Contains("{OBJECT}"))
            {
              excludeResultsReport.Header=excludeResultsReport.Header.Replace("{OBJECT}", "Host");
            }
            sw.WriteLine(excludeResultsReport.Header);
            foreach(SummaryReportItem item in excludeMemoryContainers)
            {
              string row=isOdd?excludeResultsReport.OddEntrySection.Value:excludeResultsReport.EvenEntrySection.Value;
              row=ReplacementTag.ReplaceTags(item.HostCfg, (MemoryResult)item.Result, row, true);
              row=AddMonitorStatusImage(row, item.Result.MonitorState);
              sw.Write(row);
              isOdd=!isOdd;
            }
            sw.WriteLine(excludeResultsReport.Footer);
          }

          sortedMemoryItems=includeMemoryContainers;
          // As for CPU, ShowHistory changes only the template; the date criteria are passed to
          // GenerateImages without being refreshed here.
          if(memoryTemplateOptionsCfg.ShowHistory)
          {
            htmlMemory=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.MemoryHistorySummaryReportItem.FullPath);
          }
          else
          {
            htmlMemory=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.MemorySummaryReportItem.FullPath);
          }
          sw.WriteLine(htmlMemory.Header);
          foreach (SummaryReportItem item in sortedMemoryItems)
          {
            string row=isOdd?htmlMemory.OddEntrySection.Value:htmlMemory.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(item.HostCfg, (MemoryResult)item.Result, memoryTemplateOptionsCfg, row, true);
            row=AddMonitorStatusImage(row, item.Result.MonitorState);
            row=GenerateImages(item.Container, (MemoryResult)item.Result, memoryTemplateOptionsCfg.DateCriteriaCfg, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlMemory.Footer);
          break;
        #endregion
        #region WINDOWS SSL CERTIFICATE EXPIRATION
        case TemplateTypes.WindowsSslCertExpiration:
          // SSL certificate expiration rows get generated images without any date criteria and use
          // the generic status image.
          SummaryReportItemHtml htmlSslCert=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.WindowsSslCertificateExpirationSummaryReportItem.FullPath);
          sw.WriteLine(htmlSslCert.Header);
          foreach (WindowsSslCertExpirationSortContainer sortContainer in cfg.SortWindowsSslCertExpirationSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlSslCert.OddEntrySection.Value : htmlSslCert.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.WindowsSslCertExpirationItemResult, row, true);
            row=AddMonitorStatusImage(row, sortContainer.WindowsSslCertExpirationItemResult.MonitorState);
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.WindowsSslCertExpirationItemResult, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlSslCert.Footer);
          break;
        #endregion
        #region DIGITAL SIGNATURE EXPIRATION
        case TemplateTypes.DigitalSignatureExpiration:
          // Digital signature expiration rows follow the same pattern as SSL certificates: sort
          // containers, the generic status image and generated images without date criteria.
          SummaryReportItemHtml htmlDigitalSignature=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.DigitalSignatureExpirationSummaryReportItem.FullPath);
          sw.WriteLine(htmlDigitalSignature.Header);
          foreach (DigitalSignatureExpirationSortContainer sortContainer in cfg.SortDigitalSignatureExpirationSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlDigitalSignature.OddEntrySection.Value : htmlDigitalSignature.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.DigitalSignatureExpirationItemResult, row, true);
            row=AddMonitorStatusImage(row, sortContainer.DigitalSignatureExpirationItemResult.MonitorState);
            row=GenerateImages(sortContainer.SummaryReportItem.Container, sortContainer.DigitalSignatureExpirationItemResult, row);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlDigitalSignature.Footer);
          break;
        #endregion
        #region ACCOUNT LOCKOUT
        case TemplateTypes.AccountLockout:
          // Account lockout rows are filled and given a status image only; no images are
          // generated.
          SummaryReportItemHtml htmlAccountLockout=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.AccountLockoutSummaryReportItem.FullPath);
          sw.WriteLine(htmlAccountLockout.Header);
          foreach (AccountLockoutSortContainer sortContainer in cfg.SortAccountLockoutSummaryReportItems(summaryItems))
          {
            string row=isOdd ? htmlAccountLockout.OddEntrySection.Value : htmlAccountLockout.EvenEntrySection.Value;
            row=ReplacementTag.ReplaceTags(sortContainer.SummaryReportItem.HostCfg, sortContainer.AccountLockoutItemResult, row, true);
            row=AddMonitorStatusImage(row, sortContainer.AccountLockoutItemResult.MonitorState);
            sw.Write(row);
            isOdd=!isOdd;
          }
          sw.WriteLine(htmlAccountLockout.Footer);
          break;
        #endregion
        #region OTHER
        default:
        {
          // Any type without its own case falls back to the generic template. It applies no
          // sorting, filtering or failed-state split, and fills rows from the base Result.
          SummaryReportItemHtml htmlGeneric=new SummaryReportItemHtml(dats.CommonHtmlTemplatesDat.SummaryReportItem.FullPath);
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
