using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.AccountLockout;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile;
using ServerManager.Lib.Monitors.SnmpTraps;
using ServerManager.Lib.Monitors.TempFiles;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Reports.LogMonitors.ObjectAccess;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Export
{
    /// <summary>
    /// The state and entry points of the HTML export: the template is split into sections once
    /// (LoadSections), then the action data picks its Export overload (ActionData.Export(Html)),
    /// which fills the page header and footer with its tags and writes one odd/even entry row per
    /// item. Images the rows link to are copied next to the page at the end.
    /// </summary>
    public partial class Html : BaseExport
    {
        /// <summary>Rows written at most when EnforceMaxEntryCount is set (HTML e-mails).</summary>
        public const int MAX_ENTRY_COUNT = 1000;

        private const string GROUP_BY_HOST_TAG = "{GROUP_BY_HOST}";
        private const string GROUP_BY_LOG_TAG = "{GROUP_BY_LOG}";
        private const string GROUP_BY_USER_TAG = "{GROUP_BY_USER}";

        private const string DIRECTORY_DISABLED_GIF = "directory_disabled.gif";
        private const string DIRECTORY_INITIALIZED_GIF = "directory_initialized.gif";
        private const string DIRECTORY_OK_GIF = "directory_ok.gif";
        private const string DIRECTORY_CLEAR_GIF = "directory_clear.gif";
        private const string DIRECTORY_WARNING_GIF = "directory_warning.gif";
        private const string DIRECTORY_CRITICAL_GIF = "directory_critical.gif";
        private const string DIRECTORY_ERROR_GIF = "directory_error.gif";

        private const string DISK_DISABLED_GIF = "disk_disabled.gif";
        private const string DISK_INITIALIZED_GIF = "disk_initialized.gif";
        private const string DISK_OK_GIF = "disk_ok.gif";
        private const string DISK_CLEAR_GIF = "disk_clear.gif";
        private const string DISK_WARNING_GIF = "disk_warning.gif";
        private const string DISK_CRITICAL_GIF = "disk_critical.gif";
        private const string DISK_ERROR_GIF = "disk_error.gif";

        private const string LOG_DISABLED_GIF = "log_disabled.gif";
        private const string LOG_INITIALIZED_GIF = "log_initialized.gif";
        private const string LOG_OK_GIF = "log_ok.gif";
        private const string LOG_CLEAR_GIF = "log_clear.gif";
        private const string LOG_WARNING_GIF = "log_warning.gif";
        private const string LOG_CRITICAL_GIF = "log_critical.gif";
        private const string LOG_ERROR_GIF = "log_error.gif";

        private Dats dats;
        private StreamWriter sw;

        private HtmlSection pageSection;
        private HtmlSection itemSection;
        private HtmlSection oddEntrySection;
        private HtmlSection evenEntrySection;

        // false is the first row colour.
        private bool isOdd;
        private HashSet<string> filesToCopy;
        // Numbers the directory bars that share one image folder.
        private int imageIndex;

        private int currentEntryCount;
        private bool maxEntryCountLogged;

        /// <summary>
        /// When set, at most MAX_ENTRY_COUNT log entries are written and a notice tells the
        /// observer once that the page was cut.
        /// </summary>
        public bool EnforceMaxEntryCount;

        public Html(Dats dats, string fileName, IStatus observer)
            : base(fileName, observer)
        {
            this.dats = dats;
        }

        /// <summary>
        /// The text with &amp;, &lt;, &gt; and quotes written as HTML entities; null stays null.
        /// </summary>
        public static string Escape(string text)
        {
            return text == null ? null : System.Net.WebUtility.HtmlEncode(text);
        }

        #region Entry points

        /// <summary>
        /// overrideData names the template: a file path, or an HtmlTemplateCfg (the monitors'
        /// completion templates). Without one the action data's default template is used.
        /// </summary>
        public override void Export(bool unicode, SaveOptions saveOptions, ActionData actionData, object overrideData)
        {
            string templatePath = GetTemplatePath(overrideData, dats.CommonHtmlTemplatesDat.ErrorAlert);
            using (sw = OpenTemplate(templatePath, unicode, saveOptions))
            {
                actionData.Export(this);
            }
            CopyReferencedFiles();
        }

        public override void Export(IRepositoryEventLog repLog, object overrideData)
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
            repLog.Open();
            try
            {
                for (CBEventLogEntry e = repLog.GetNext(); e != null; e = repLog.GetNext())
                    entries.Add(e);
            }
            finally
            {
                repLog.Close();
            }

            using (sw = OpenTemplate(GetTemplatePath(overrideData, dats.CommonHtmlTemplatesDat.EventLogReport), false, SaveOptions.OVERWRITE))
            {
                pageSection.HeaderValue = ReplacementTag.ReplaceTags(repLog, pageSection.HeaderValue);
                Export(entries.ToArray());
                WriteRepositoryFooter(repLog);
            }
            CopyReferencedFiles();
        }

        public override void Export(IRepositorySyslog repLog, object overrideData)
        {
            List<SyslogEntry> entries = new List<SyslogEntry>();
            repLog.Open();
            try
            {
                for (SyslogEntry e = repLog.GetNext(); e != null; e = repLog.GetNext())
                    entries.Add(e);
            }
            finally
            {
                repLog.Close();
            }

            using (sw = OpenTemplate(GetTemplatePath(overrideData, dats.CommonHtmlTemplatesDat.SyslogReport), false, SaveOptions.OVERWRITE))
            {
                pageSection.HeaderValue = ReplacementTag.ReplaceTags(repLog, pageSection.HeaderValue);
                Export(entries.ToArray());
                WriteRepositoryFooter(repLog);
            }
            CopyReferencedFiles();
        }

        public override void Export(IRepositoryTextLog repLog, object overrideData)
        {
            List<TextLogEntry> entries = new List<TextLogEntry>();
            repLog.Open();
            try
            {
                for (TextLogEntry e = repLog.GetNext(); e != null; e = repLog.GetNext())
                    entries.Add(e);
            }
            finally
            {
                repLog.Close();
            }

            using (sw = OpenTemplate(GetTemplatePath(overrideData, dats.CommonHtmlTemplatesDat.TextLogReport), false, SaveOptions.OVERWRITE))
            {
                pageSection.HeaderValue = ReplacementTag.ReplaceTags(repLog, pageSection.HeaderValue);
                Export(entries.ToArray());
                WriteRepositoryFooter(repLog);
            }
            CopyReferencedFiles();
        }

        /// <summary>
        /// The temporary files report: one row per temporary directory, totals in the header.
        /// </summary>
        public void Export(SaveOptions saveOptions, bool unicode, string name, string host, List<MyDirectoryInfo> items)
        {
            ulong totalSize = 0, fileCount = 0, dirCount = 0;
            foreach (MyDirectoryInfo di in items)
            {
                totalSize += di.Size;
                fileCount += di.FileCount;
                dirCount += di.SubDirectoryCount;
            }

            using (sw = OpenTemplate(dats.CommonHtmlTemplatesDat.TempFilesReport.FullPath, unicode, saveOptions))
            {
                pageSection.HeaderValue = ReplacementTag.ReplaceTags(dats, name, host, (ulong)items.Count, totalSize, fileCount, dirCount, pageSection.HeaderValue);
                WriteHeader();
                WriteItems(items, (di, s) => ReplacementTag.ReplaceTags(di, s));
                if (pageSection.FooterValue != null)
                    sw.Write(ReplacementTag.ReplaceTags(dats, name, host, (ulong)items.Count, totalSize, fileCount, dirCount, pageSection.FooterValue));
            }
            CopyReferencedFiles();
        }

        #endregion

        #region Action data

        public void Export(ActionData ad)
        {
            pageSection.HeaderValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.HeaderValue, true);
            WriteHeader();
            WriteFooter(ad);
        }

        public void Export(MonitorActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteFooter(ad);
        }

        public void Export(ReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteFooter(ad);
        }

        public void Export(AutoConfigActionData ad)
        {
            pageSection.HeaderValue = AddAutoConfigStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad.Result.AutoConfigState);
            WriteHeader();
            WriteFooter(ad);
        }

        public void Export(SummaryReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            WriteSummaryReportEntries(ad);
            WriteFooter(ad);
        }

        /// <summary>
        /// A log monitor alert: the page header with the alert's tags, then the entries the filter
        /// matched, grouped as the template says.
        /// </summary>
        public void Export(Monitors.LogMonitors.EventLog.EventLogActionData ad)
        {
            pageSection.HeaderValue = AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad.MonitorState);
            Export(ad.Entries);
            WriteFooter(ad);
        }

        public void Export(Monitors.LogMonitors.Syslog.SyslogActionData ad)
        {
            pageSection.HeaderValue = AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad.MonitorState);
            Export(ad.Entries);
            WriteFooter(ad);
        }

        public void Export(Monitors.LogMonitors.TextLog.TextLogActionData ad)
        {
            pageSection.HeaderValue = AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad.MonitorState);
            Export(ad.Entries);
            WriteFooter(ad);
        }

        /// <summary>
        /// Fewer entries than expected matched within the period: the page only.
        /// </summary>
        public void Export(EntryNotFoundActionData ad)
        {
            pageSection.HeaderValue = AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad.MonitorState);
            WriteHeader();
            WriteFooter(ad);
        }

        public void Export(DiskSpaceActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<DiskSpaceResultItem>(), (i, s) => AddDiskMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(DefragActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteItems(ad.Result.Items.OfType<DefragResultItem>(), (i, s) => AddDiskMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(DirectoryCleanerActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<DirectoryCleanerResultItem>(), (i, s) => AddDirectoryMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(DirectorySizeActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<DirectorySizeResultItem>(), (i, s) => AddDirectoryMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(FileCountActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<FileCountResultItem>(), (i, s) => AddDirectoryMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(FileSizeActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<FileSizeResultItem>(), (i, s) => AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(IdleFileActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<IdleFileResultItem>(), (i, s) => AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(FileConsolidationActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteItems(ad.Result.Items.OfType<FileConsolidationResultItem>(), (i, s) => AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(TextLogConsolidationActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteItems(ad.Result.Items.OfType<TextLogConsolidationResultItem>(), (i, s) => AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(EventLogBackupActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<EventLogBackupResultItem>(), (i, s) => AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(EventLogConsolidationActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<EventLogConsolidationResultItem>(), (i, s) => AddLogMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(WindowsSslCertExpirationActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<WindowsSslCertExpirationResultItem>(), (i, s) => AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(DigitalSignatureExpirationActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<DigitalSignatureExpirationResultItem>(), (i, s) => AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(AccountLockoutActionData ad)
        {
            WriteMonitorHeader(ad);
            WriteItems(ad.Result.Items.OfType<AccountLockoutResultItem>(), (i, s) => AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Container.HostCfg, i, s, true), i.MonitorState));
            WriteFooter(ad);
        }

        public void Export(SnmpTrapActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteItems(ad.Variables, (v, s) => ReplacementTag.ReplaceTags(ad, v, s, true));
            WriteFooter(ad);
        }

        public void Export(TempFilesActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad.Result, ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true)), ad);
            WriteHeader();
            WriteFooter(ad);
        }

        public void Export(BaseDirectoriesReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceCommonTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            WriteFooter(ad);
        }

        /// <summary>
        /// The extension report is shown at three levels: the extensions of the scanned paths
        /// (each scanned directory's extension rows, as the text and CSV list them), the extensions
        /// of one folder, and the files of one extension.
        /// </summary>
        public void Export(FileExtensionReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            if (ad.DetailListItems != null)
                WriteItems(ad.DetailListItems, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            else if (ad.ListItems != null)
                WriteItems(ad.ListItems, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            else if (ad.Items != null)
                WriteItems(ad.Items.Where(i => i.Extensions != null).SelectMany(i => i.Extensions.Values), (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            WriteFooter(ad);
        }

        public void Export(LeastAccessedFilesReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            WriteItems(ad.Items, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            WriteFooter(ad);
        }

        public void Export(Reports.DiskMonitors.AccessPermissions.AccessPermissionsReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            WriteItems(ad.Items, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            WriteFooter(ad);
        }

        public void Export(Reports.DiskMonitors.LargestFiles.LargestFilesReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            WriteItems(ad.Items, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            WriteFooter(ad);
        }

        public void Export(RecentlyAccessedFilesReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true));
            WriteHeader();
            WriteItems(ad.Items, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            WriteFooter(ad);
        }

        public void Export(ObjectAccessReportActionData ad)
        {
            pageSection.HeaderValue = AddReportStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
            WriteItems(ad.Entries, (i, s) => ReplacementTag.ReplaceTags(i, s, true));
            WriteFooter(ad);
        }

        #endregion

        #region Summary report

        /// <summary>
        /// The items in the report's grouping (as the text message groups them), each group split
        /// into one table per template type.
        /// </summary>
        private void WriteSummaryReportEntries(SummaryReportActionData ad)
        {
            SummaryReportCfg cfg = ad.SummaryReportCfg;
            if (ad.Items == null)
                return;

            switch (cfg.GroupBy)
            {
                case GroupBys.Host:
                    foreach (HostCfg host in ad.Items.Select(i => i.HostCfg).Distinct())
                    {
                        WriteGroupName(string.Format("Host: {0}", host.LongDisplay));
                        WriteSummaryReportTables(cfg, ad.Items.Where(i => i.HostCfg == host));
                    }
                    break;
                case GroupBys.Template:
                    foreach (TemplateCfg template in ad.Items.Select(i => i.TemplateCfg).Distinct())
                    {
                        WriteGroupName(string.Format("Template: {0}", template.Name));
                        WriteSummaryReportTables(cfg, ad.Items.Where(i => i.TemplateCfg == template));
                    }
                    break;
                default:
                    WriteSummaryReportTables(cfg, ad.Items);
                    break;
            }
        }

        private void WriteSummaryReportTables(SummaryReportCfg cfg, IEnumerable<SummaryReportItem> items)
        {
            foreach (IGrouping<TemplateTypes, SummaryReportItem> byType in items.GroupBy(i => i.TemplateCfg.BaseCfg.Type))
            {
                WriteSummaryReportItems(cfg, byType.Key, byType.ToList());
            }
        }

        private void WriteGroupName(string name)
        {
            sw.WriteLine(string.Format("<div class=\"groupName\">{0}</div>", Escape(name)));
        }

        #endregion

        #region Helpers

        private static string GetTemplatePath(object overrideData, HtmlTemplateCfg defaultTemplate)
        {
            string path = overrideData as string;
            if (path != null)
                return path;
            HtmlTemplateCfg cfg = overrideData as HtmlTemplateCfg;
            return (cfg ?? defaultTemplate).FullPath;
        }

        /// <summary>
        /// Checks the template before the output is opened, so a missing template leaves no empty
        /// page behind.
        /// </summary>
        private StreamWriter OpenTemplate(string templatePath, bool unicode, SaveOptions saveOptions)
        {
            if (!File.Exists(templatePath))
                throw new Exception(string.Format("HTML template not found.  File: {0}", templatePath));

            string template = CBFile.FileToString(templatePath);
            StreamWriter writer = GetStreamWriter(unicode, saveOptions);
            LoadSections(template);
            return writer;
        }

        private StreamWriter GetStreamWriter(bool unicode)
        {
            return GetStreamWriter(unicode, SaveOptions.OVERWRITE);
        }

        private void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        private void WriteHeader()
        {
            sw.WriteLine(pageSection.HeaderValue);
        }

        private void WriteMonitorHeader(MonitorActionData ad)
        {
            pageSection.HeaderValue = AddMonitorStatusImage(ReplacementTag.ReplaceTags(ad, pageSection.HeaderValue, true), ad);
            WriteHeader();
        }

        private void WriteFooter(ActionData ad)
        {
            if (pageSection.FooterValue != null)
            {
                pageSection.FooterValue = ReplacementTag.ReplaceCommonTags(ad, pageSection.FooterValue, true);
                sw.Write(pageSection.FooterValue);
            }
        }

        private void WriteRepositoryFooter(IRepositoryLog repLog)
        {
            if (pageSection.FooterValue != null)
            {
                pageSection.FooterValue = ReplacementTag.ReplaceTags(repLog, pageSection.FooterValue);
                sw.Write(pageSection.FooterValue);
            }
        }

        /// <summary>
        /// One row a item from the template's ITEM section (or the page's own entry sections),
        /// odd and even rows alternating. The ITEM section's header and footer frame the rows.
        /// </summary>
        private void WriteItems<T>(IEnumerable<T> items, Func<T, string, string> fill)
        {
            if (items == null)
                return;

            if (itemSection != null && itemSection.HeaderValue != null)
                sw.Write(itemSection.HeaderValue);

            foreach (T item in items)
            {
                string s = GetNextSection();
                if (s != null)
                    sw.WriteLine(fill(item, s));
                isOdd = !isOdd;
            }

            if (itemSection != null && itemSection.FooterValue != null)
                sw.Write(itemSection.FooterValue);
        }

        #endregion
    }
}
