using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// The HTML templates the actions and reports format their output with, one per kind of
    /// message or report, kept in "commonhtmltemplates.dat". Each is the default file (the name of
    /// the template plus ".html" in the template folder) unless the user picked another one.
    /// Written as the templates in the order of Names; new templates are appended to Names.
    /// </summary>
    public class CommonHtmlTemplatesDat : BaseDat
    {
        private const byte VERSION_1 = 1;

        /// <summary>
        /// The templates in the order they are stored.
        /// </summary>
        private static readonly string[] Names =
        {
            "ErrorAlert",
            "AutoConfiguratorComplete",
            "MonitorError",
            "MonitorComplete",
            "ServerMonitorFailure",
            "ServerMonitorRecovery",
            "ProcessCreateComplete",
            "DefragmentationStarted",
            "FreeDiskSpaceWarning",
            "FreeDiskSpaceCritical",
            "SmartAlert",
            "DirectorySizeWarning",
            "DirectorySizeCritical",
            "DirectoryCleaner",
            "DirectoryWatcher",
            "FileCountWarning",
            "FileCountCritical",
            "FileSizeWarning",
            "FileSizeCritical",
            "EventLogBackupComplete",
            "EventLogConsolidationComplete",
            "FileConsolidationComplete",
            "LogRepositoryRetentionPolicyComplete",
            "EventLogAlert",
            "EntryNotFoundAlert",
            "SyslogAlert",
            "TextLogAlert",
            "TextLogConsolidationComplete",
            "IdleFileAlert",
            "ReportError",
            "SummaryReport",
            "SummaryReportItem",
            "DiskMonitorErrorSummaryReportItem",
            "DirectoryMonitorErrorSummaryReportItem",
            "FileMonitorErrorSummaryReportItem",
            "DefragSummaryReportItem",
            "DiskSpaceSummaryReportItem",
            "DiskSpaceConsumptionRateSummaryReportItem",
            "DirectorySizeSummaryReportItem",
            "DirectorySizeConsumptionRateSummaryReportItem",
            "SubDirectorySizeSummaryReportItem",
            "DirectoryCleanerSummaryReportItem",
            "DirectoryWatcherSummaryReportItem",
            "FileCountSummaryReportItem",
            "FileSizeSummaryReportItem",
            "FileSizeChartSummaryReportItem",
            "EventLogConsolidationSummaryReportItem",
            "FileConsolidationSummaryReportItem",
            "PingChartSummaryReportItem",
            "CpuSummaryReportItem",
            "CpuHistorySummaryReportItem",
            "MemorySummaryReportItem",
            "MemoryHistorySummaryReportItem",
            "AccessPermissionsReport",
            "DuplicateFilesReport",
            "FileAccessReport",
            "FileExtensionReport",
            "FileExtensionDetailReport",
            "LargestFilesReport",
            "TempFilesDeleteReport",
            "TempFilesReport",
            "FailedLogonsReport",
            "SuccessLogonsReport",
            "LogonSessionsReport",
            "AccountLockoutReport",
            "AccountManagementReport",
            "NewAccountsReport",
            "ObjectAccessReport",
            "EventLogReport",
            "EventLogHideDuplicatesReport",
            "SyslogReport",
            "SyslogHideDuplicatesReport",
            "TextLogReport",
            "TextLogHideDuplicatesReport",
            "AccountLockoutAdWmiReport",
            "WindowsSslCertificateExpirationWarning",
            "WindowsSslCertificateExpirationCritical",
            "WindowsSslCertificateExpirationSummaryReportItem",
            "DigitalSignatureExpirationWarning",
            "DigitalSignatureExpirationCritical",
            "DigitalSignatureExpirationSummaryReportItem",
            "AccountLockoutAlert",
            "AccountUnlockedAlert",
            "AccountLockoutSummaryReportItem",
            "SnmpTrapAlert",
            "PerformanceCounterChartSummaryReportItem",
            "SecurityGroupManagementReport",
            "SmartTrigger"
        };

        private Dictionary<string, HtmlTemplateCfg> templates = CreateDefaults();

        public CommonHtmlTemplatesDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public CommonHtmlTemplatesDat(Dats dats) : base(dats, "commonhtmltemplates.dat") { }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.CommonHtmlTemplatesDat; }
        }

        private static string DefaultFileName(string name)
        {
            return name + ".html";
        }

        private static Dictionary<string, HtmlTemplateCfg> CreateDefaults()
        {
            Dictionary<string, HtmlTemplateCfg> defaults = new Dictionary<string, HtmlTemplateCfg>();
            foreach (string name in Names)
            {
                defaults.Add(name, new HtmlTemplateCfg(DefaultFileName(name)));
            }
            return defaults;
        }

        private HtmlTemplateCfg Get(string name)
        {
            lock (synchObject)
            {
                return templates[name];
            }
        }

        private void Set(string name, HtmlTemplateCfg value)
        {
            lock (synchObject)
            {
                if (!templates[name].Equals(value))
                {
                    templates[name] = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Every template back to its default file.
        /// </summary>
        public void Reset()
        {
            lock (synchObject)
            {
                templates = CreateDefaults();
                isDirty = true;
            }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                Dictionary<string, HtmlTemplateCfg> read = CreateDefaults();
                int count = br.ReadInt32();
                for (int i = 0; i < count && i < Names.Length; i++)
                {
                    read[Names[i]] = new HtmlTemplateCfg(DefaultFileName(Names[i]), br);
                }
                templates = read;
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(Names.Length);
                foreach (string name in Names)
                {
                    templates[name].SerializeOut(bw);
                }
            }
        }

        public HtmlTemplateCfg ErrorAlert
        {
            get { return Get("ErrorAlert"); }
            set { Set("ErrorAlert", value); }
        }

        public HtmlTemplateCfg DefaultErrorAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("ErrorAlert")); }
        }

        public HtmlTemplateCfg AutoConfiguratorComplete
        {
            get { return Get("AutoConfiguratorComplete"); }
            set { Set("AutoConfiguratorComplete", value); }
        }

        public HtmlTemplateCfg DefaultAutoConfiguratorComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AutoConfiguratorComplete")); }
        }

        public HtmlTemplateCfg MonitorError
        {
            get { return Get("MonitorError"); }
            set { Set("MonitorError", value); }
        }

        public HtmlTemplateCfg DefaultMonitorError
        {
            get { return new HtmlTemplateCfg(DefaultFileName("MonitorError")); }
        }

        public HtmlTemplateCfg MonitorComplete
        {
            get { return Get("MonitorComplete"); }
            set { Set("MonitorComplete", value); }
        }

        public HtmlTemplateCfg DefaultMonitorComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("MonitorComplete")); }
        }

        public HtmlTemplateCfg ServerMonitorFailure
        {
            get { return Get("ServerMonitorFailure"); }
            set { Set("ServerMonitorFailure", value); }
        }

        public HtmlTemplateCfg DefaultServerMonitorFailure
        {
            get { return new HtmlTemplateCfg(DefaultFileName("ServerMonitorFailure")); }
        }

        public HtmlTemplateCfg ServerMonitorRecovery
        {
            get { return Get("ServerMonitorRecovery"); }
            set { Set("ServerMonitorRecovery", value); }
        }

        public HtmlTemplateCfg DefaultServerMonitorRecovery
        {
            get { return new HtmlTemplateCfg(DefaultFileName("ServerMonitorRecovery")); }
        }

        public HtmlTemplateCfg ProcessCreateComplete
        {
            get { return Get("ProcessCreateComplete"); }
            set { Set("ProcessCreateComplete", value); }
        }

        public HtmlTemplateCfg DefaultProcessCreateComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("ProcessCreateComplete")); }
        }

        public HtmlTemplateCfg DefragmentationStarted
        {
            get { return Get("DefragmentationStarted"); }
            set { Set("DefragmentationStarted", value); }
        }

        public HtmlTemplateCfg DefaultDefragmentationStarted
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DefragmentationStarted")); }
        }

        public HtmlTemplateCfg FreeDiskSpaceWarning
        {
            get { return Get("FreeDiskSpaceWarning"); }
            set { Set("FreeDiskSpaceWarning", value); }
        }

        public HtmlTemplateCfg DefaultFreeDiskSpaceWarning
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FreeDiskSpaceWarning")); }
        }

        public HtmlTemplateCfg FreeDiskSpaceCritical
        {
            get { return Get("FreeDiskSpaceCritical"); }
            set { Set("FreeDiskSpaceCritical", value); }
        }

        public HtmlTemplateCfg DefaultFreeDiskSpaceCritical
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FreeDiskSpaceCritical")); }
        }

        public HtmlTemplateCfg SmartAlert
        {
            get { return Get("SmartAlert"); }
            set { Set("SmartAlert", value); }
        }

        public HtmlTemplateCfg DefaultSmartAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SmartAlert")); }
        }

        public HtmlTemplateCfg DirectorySizeWarning
        {
            get { return Get("DirectorySizeWarning"); }
            set { Set("DirectorySizeWarning", value); }
        }

        public HtmlTemplateCfg DefaultDirectorySizeWarning
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectorySizeWarning")); }
        }

        public HtmlTemplateCfg DirectorySizeCritical
        {
            get { return Get("DirectorySizeCritical"); }
            set { Set("DirectorySizeCritical", value); }
        }

        public HtmlTemplateCfg DefaultDirectorySizeCritical
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectorySizeCritical")); }
        }

        public HtmlTemplateCfg DirectoryCleaner
        {
            get { return Get("DirectoryCleaner"); }
            set { Set("DirectoryCleaner", value); }
        }

        public HtmlTemplateCfg DefaultDirectoryCleaner
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectoryCleaner")); }
        }

        public HtmlTemplateCfg DirectoryWatcher
        {
            get { return Get("DirectoryWatcher"); }
            set { Set("DirectoryWatcher", value); }
        }

        public HtmlTemplateCfg DefaultDirectoryWatcher
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectoryWatcher")); }
        }

        public HtmlTemplateCfg FileCountWarning
        {
            get { return Get("FileCountWarning"); }
            set { Set("FileCountWarning", value); }
        }

        public HtmlTemplateCfg DefaultFileCountWarning
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileCountWarning")); }
        }

        public HtmlTemplateCfg FileCountCritical
        {
            get { return Get("FileCountCritical"); }
            set { Set("FileCountCritical", value); }
        }

        public HtmlTemplateCfg DefaultFileCountCritical
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileCountCritical")); }
        }

        public HtmlTemplateCfg FileSizeWarning
        {
            get { return Get("FileSizeWarning"); }
            set { Set("FileSizeWarning", value); }
        }

        public HtmlTemplateCfg DefaultFileSizeWarning
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileSizeWarning")); }
        }

        public HtmlTemplateCfg FileSizeCritical
        {
            get { return Get("FileSizeCritical"); }
            set { Set("FileSizeCritical", value); }
        }

        public HtmlTemplateCfg DefaultFileSizeCritical
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileSizeCritical")); }
        }

        public HtmlTemplateCfg EventLogBackupComplete
        {
            get { return Get("EventLogBackupComplete"); }
            set { Set("EventLogBackupComplete", value); }
        }

        public HtmlTemplateCfg DefaultEventLogBackupComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EventLogBackupComplete")); }
        }

        public HtmlTemplateCfg EventLogConsolidationComplete
        {
            get { return Get("EventLogConsolidationComplete"); }
            set { Set("EventLogConsolidationComplete", value); }
        }

        public HtmlTemplateCfg DefaultEventLogConsolidationComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EventLogConsolidationComplete")); }
        }

        public HtmlTemplateCfg FileConsolidationComplete
        {
            get { return Get("FileConsolidationComplete"); }
            set { Set("FileConsolidationComplete", value); }
        }

        public HtmlTemplateCfg DefaultFileConsolidationComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileConsolidationComplete")); }
        }

        public HtmlTemplateCfg LogRepositoryRetentionPolicyComplete
        {
            get { return Get("LogRepositoryRetentionPolicyComplete"); }
            set { Set("LogRepositoryRetentionPolicyComplete", value); }
        }

        public HtmlTemplateCfg DefaultLogRepositoryRetentionPolicyComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("LogRepositoryRetentionPolicyComplete")); }
        }

        public HtmlTemplateCfg EventLogAlert
        {
            get { return Get("EventLogAlert"); }
            set { Set("EventLogAlert", value); }
        }

        public HtmlTemplateCfg DefaultEventLogAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EventLogAlert")); }
        }

        public HtmlTemplateCfg EntryNotFoundAlert
        {
            get { return Get("EntryNotFoundAlert"); }
            set { Set("EntryNotFoundAlert", value); }
        }

        public HtmlTemplateCfg DefaultEntryNotFoundAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EntryNotFoundAlert")); }
        }

        public HtmlTemplateCfg SyslogAlert
        {
            get { return Get("SyslogAlert"); }
            set { Set("SyslogAlert", value); }
        }

        public HtmlTemplateCfg DefaultSyslogAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SyslogAlert")); }
        }

        public HtmlTemplateCfg TextLogAlert
        {
            get { return Get("TextLogAlert"); }
            set { Set("TextLogAlert", value); }
        }

        public HtmlTemplateCfg DefaultTextLogAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("TextLogAlert")); }
        }

        public HtmlTemplateCfg TextLogConsolidationComplete
        {
            get { return Get("TextLogConsolidationComplete"); }
            set { Set("TextLogConsolidationComplete", value); }
        }

        public HtmlTemplateCfg DefaultTextLogConsolidationComplete
        {
            get { return new HtmlTemplateCfg(DefaultFileName("TextLogConsolidationComplete")); }
        }

        public HtmlTemplateCfg IdleFileAlert
        {
            get { return Get("IdleFileAlert"); }
            set { Set("IdleFileAlert", value); }
        }

        public HtmlTemplateCfg DefaultIdleFileAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("IdleFileAlert")); }
        }

        public HtmlTemplateCfg ReportError
        {
            get { return Get("ReportError"); }
            set { Set("ReportError", value); }
        }

        public HtmlTemplateCfg DefaultReportError
        {
            get { return new HtmlTemplateCfg(DefaultFileName("ReportError")); }
        }

        public HtmlTemplateCfg SummaryReport
        {
            get { return Get("SummaryReport"); }
            set { Set("SummaryReport", value); }
        }

        public HtmlTemplateCfg DefaultSummaryReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SummaryReport")); }
        }

        public HtmlTemplateCfg SummaryReportItem
        {
            get { return Get("SummaryReportItem"); }
            set { Set("SummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SummaryReportItem")); }
        }

        public HtmlTemplateCfg DiskMonitorErrorSummaryReportItem
        {
            get { return Get("DiskMonitorErrorSummaryReportItem"); }
            set { Set("DiskMonitorErrorSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDiskMonitorErrorSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DiskMonitorErrorSummaryReportItem")); }
        }

        public HtmlTemplateCfg DirectoryMonitorErrorSummaryReportItem
        {
            get { return Get("DirectoryMonitorErrorSummaryReportItem"); }
            set { Set("DirectoryMonitorErrorSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDirectoryMonitorErrorSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectoryMonitorErrorSummaryReportItem")); }
        }

        public HtmlTemplateCfg FileMonitorErrorSummaryReportItem
        {
            get { return Get("FileMonitorErrorSummaryReportItem"); }
            set { Set("FileMonitorErrorSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultFileMonitorErrorSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileMonitorErrorSummaryReportItem")); }
        }

        public HtmlTemplateCfg DefragSummaryReportItem
        {
            get { return Get("DefragSummaryReportItem"); }
            set { Set("DefragSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDefragSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DefragSummaryReportItem")); }
        }

        public HtmlTemplateCfg DiskSpaceSummaryReportItem
        {
            get { return Get("DiskSpaceSummaryReportItem"); }
            set { Set("DiskSpaceSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDiskSpaceSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DiskSpaceSummaryReportItem")); }
        }

        public HtmlTemplateCfg DiskSpaceConsumptionRateSummaryReportItem
        {
            get { return Get("DiskSpaceConsumptionRateSummaryReportItem"); }
            set { Set("DiskSpaceConsumptionRateSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDiskSpaceConsumptionRateSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DiskSpaceConsumptionRateSummaryReportItem")); }
        }

        public HtmlTemplateCfg DirectorySizeSummaryReportItem
        {
            get { return Get("DirectorySizeSummaryReportItem"); }
            set { Set("DirectorySizeSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDirectorySizeSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectorySizeSummaryReportItem")); }
        }

        public HtmlTemplateCfg DirectorySizeConsumptionRateSummaryReportItem
        {
            get { return Get("DirectorySizeConsumptionRateSummaryReportItem"); }
            set { Set("DirectorySizeConsumptionRateSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDirectorySizeConsumptionRateSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectorySizeConsumptionRateSummaryReportItem")); }
        }

        public HtmlTemplateCfg SubDirectorySizeSummaryReportItem
        {
            get { return Get("SubDirectorySizeSummaryReportItem"); }
            set { Set("SubDirectorySizeSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultSubDirectorySizeSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SubDirectorySizeSummaryReportItem")); }
        }

        public HtmlTemplateCfg DirectoryCleanerSummaryReportItem
        {
            get { return Get("DirectoryCleanerSummaryReportItem"); }
            set { Set("DirectoryCleanerSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDirectoryCleanerSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectoryCleanerSummaryReportItem")); }
        }

        public HtmlTemplateCfg DirectoryWatcherSummaryReportItem
        {
            get { return Get("DirectoryWatcherSummaryReportItem"); }
            set { Set("DirectoryWatcherSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDirectoryWatcherSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DirectoryWatcherSummaryReportItem")); }
        }

        public HtmlTemplateCfg FileCountSummaryReportItem
        {
            get { return Get("FileCountSummaryReportItem"); }
            set { Set("FileCountSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultFileCountSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileCountSummaryReportItem")); }
        }

        public HtmlTemplateCfg FileSizeSummaryReportItem
        {
            get { return Get("FileSizeSummaryReportItem"); }
            set { Set("FileSizeSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultFileSizeSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileSizeSummaryReportItem")); }
        }

        public HtmlTemplateCfg FileSizeChartSummaryReportItem
        {
            get { return Get("FileSizeChartSummaryReportItem"); }
            set { Set("FileSizeChartSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultFileSizeChartSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileSizeChartSummaryReportItem")); }
        }

        public HtmlTemplateCfg EventLogConsolidationSummaryReportItem
        {
            get { return Get("EventLogConsolidationSummaryReportItem"); }
            set { Set("EventLogConsolidationSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultEventLogConsolidationSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EventLogConsolidationSummaryReportItem")); }
        }

        public HtmlTemplateCfg FileConsolidationSummaryReportItem
        {
            get { return Get("FileConsolidationSummaryReportItem"); }
            set { Set("FileConsolidationSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultFileConsolidationSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileConsolidationSummaryReportItem")); }
        }

        public HtmlTemplateCfg PingChartSummaryReportItem
        {
            get { return Get("PingChartSummaryReportItem"); }
            set { Set("PingChartSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultPingChartSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("PingChartSummaryReportItem")); }
        }

        public HtmlTemplateCfg CpuSummaryReportItem
        {
            get { return Get("CpuSummaryReportItem"); }
            set { Set("CpuSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultCpuSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("CpuSummaryReportItem")); }
        }

        public HtmlTemplateCfg CpuHistorySummaryReportItem
        {
            get { return Get("CpuHistorySummaryReportItem"); }
            set { Set("CpuHistorySummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultCpuHistorySummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("CpuHistorySummaryReportItem")); }
        }

        public HtmlTemplateCfg MemorySummaryReportItem
        {
            get { return Get("MemorySummaryReportItem"); }
            set { Set("MemorySummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultMemorySummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("MemorySummaryReportItem")); }
        }

        public HtmlTemplateCfg MemoryHistorySummaryReportItem
        {
            get { return Get("MemoryHistorySummaryReportItem"); }
            set { Set("MemoryHistorySummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultMemoryHistorySummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("MemoryHistorySummaryReportItem")); }
        }

        public HtmlTemplateCfg AccessPermissionsReport
        {
            get { return Get("AccessPermissionsReport"); }
            set { Set("AccessPermissionsReport", value); }
        }

        public HtmlTemplateCfg DefaultAccessPermissionsReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccessPermissionsReport")); }
        }

        public HtmlTemplateCfg DuplicateFilesReport
        {
            get { return Get("DuplicateFilesReport"); }
            set { Set("DuplicateFilesReport", value); }
        }

        public HtmlTemplateCfg DefaultDuplicateFilesReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DuplicateFilesReport")); }
        }

        public HtmlTemplateCfg FileAccessReport
        {
            get { return Get("FileAccessReport"); }
            set { Set("FileAccessReport", value); }
        }

        public HtmlTemplateCfg DefaultFileAccessReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileAccessReport")); }
        }

        public HtmlTemplateCfg FileExtensionReport
        {
            get { return Get("FileExtensionReport"); }
            set { Set("FileExtensionReport", value); }
        }

        public HtmlTemplateCfg DefaultFileExtensionReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileExtensionReport")); }
        }

        public HtmlTemplateCfg FileExtensionDetailReport
        {
            get { return Get("FileExtensionDetailReport"); }
            set { Set("FileExtensionDetailReport", value); }
        }

        public HtmlTemplateCfg DefaultFileExtensionDetailReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FileExtensionDetailReport")); }
        }

        public HtmlTemplateCfg LargestFilesReport
        {
            get { return Get("LargestFilesReport"); }
            set { Set("LargestFilesReport", value); }
        }

        public HtmlTemplateCfg DefaultLargestFilesReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("LargestFilesReport")); }
        }

        public HtmlTemplateCfg TempFilesDeleteReport
        {
            get { return Get("TempFilesDeleteReport"); }
            set { Set("TempFilesDeleteReport", value); }
        }

        public HtmlTemplateCfg DefaultTempFilesDeleteReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("TempFilesDeleteReport")); }
        }

        public HtmlTemplateCfg TempFilesReport
        {
            get { return Get("TempFilesReport"); }
            set { Set("TempFilesReport", value); }
        }

        public HtmlTemplateCfg DefaultTempFilesReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("TempFilesReport")); }
        }

        public HtmlTemplateCfg FailedLogonsReport
        {
            get { return Get("FailedLogonsReport"); }
            set { Set("FailedLogonsReport", value); }
        }

        public HtmlTemplateCfg DefaultFailedLogonsReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("FailedLogonsReport")); }
        }

        public HtmlTemplateCfg SuccessLogonsReport
        {
            get { return Get("SuccessLogonsReport"); }
            set { Set("SuccessLogonsReport", value); }
        }

        public HtmlTemplateCfg DefaultSuccessLogonsReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SuccessLogonsReport")); }
        }

        public HtmlTemplateCfg LogonSessionsReport
        {
            get { return Get("LogonSessionsReport"); }
            set { Set("LogonSessionsReport", value); }
        }

        public HtmlTemplateCfg DefaultLogonSessionsReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("LogonSessionsReport")); }
        }

        public HtmlTemplateCfg AccountLockoutReport
        {
            get { return Get("AccountLockoutReport"); }
            set { Set("AccountLockoutReport", value); }
        }

        public HtmlTemplateCfg DefaultAccountLockoutReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccountLockoutReport")); }
        }

        public HtmlTemplateCfg AccountManagementReport
        {
            get { return Get("AccountManagementReport"); }
            set { Set("AccountManagementReport", value); }
        }

        public HtmlTemplateCfg DefaultAccountManagementReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccountManagementReport")); }
        }

        public HtmlTemplateCfg NewAccountsReport
        {
            get { return Get("NewAccountsReport"); }
            set { Set("NewAccountsReport", value); }
        }

        public HtmlTemplateCfg DefaultNewAccountsReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("NewAccountsReport")); }
        }

        public HtmlTemplateCfg ObjectAccessReport
        {
            get { return Get("ObjectAccessReport"); }
            set { Set("ObjectAccessReport", value); }
        }

        public HtmlTemplateCfg DefaultObjectAccessReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("ObjectAccessReport")); }
        }

        public HtmlTemplateCfg EventLogReport
        {
            get { return Get("EventLogReport"); }
            set { Set("EventLogReport", value); }
        }

        public HtmlTemplateCfg DefaultEventLogReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EventLogReport")); }
        }

        public HtmlTemplateCfg EventLogHideDuplicatesReport
        {
            get { return Get("EventLogHideDuplicatesReport"); }
            set { Set("EventLogHideDuplicatesReport", value); }
        }

        public HtmlTemplateCfg DefaultEventLogHideDuplicatesReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("EventLogHideDuplicatesReport")); }
        }

        public HtmlTemplateCfg SyslogReport
        {
            get { return Get("SyslogReport"); }
            set { Set("SyslogReport", value); }
        }

        public HtmlTemplateCfg DefaultSyslogReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SyslogReport")); }
        }

        public HtmlTemplateCfg SyslogHideDuplicatesReport
        {
            get { return Get("SyslogHideDuplicatesReport"); }
            set { Set("SyslogHideDuplicatesReport", value); }
        }

        public HtmlTemplateCfg DefaultSyslogHideDuplicatesReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SyslogHideDuplicatesReport")); }
        }

        public HtmlTemplateCfg TextLogReport
        {
            get { return Get("TextLogReport"); }
            set { Set("TextLogReport", value); }
        }

        public HtmlTemplateCfg DefaultTextLogReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("TextLogReport")); }
        }

        public HtmlTemplateCfg TextLogHideDuplicatesReport
        {
            get { return Get("TextLogHideDuplicatesReport"); }
            set { Set("TextLogHideDuplicatesReport", value); }
        }

        public HtmlTemplateCfg DefaultTextLogHideDuplicatesReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("TextLogHideDuplicatesReport")); }
        }

        public HtmlTemplateCfg AccountLockoutAdWmiReport
        {
            get { return Get("AccountLockoutAdWmiReport"); }
            set { Set("AccountLockoutAdWmiReport", value); }
        }

        public HtmlTemplateCfg DefaultAccountLockoutAdWmiReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccountLockoutAdWmiReport")); }
        }

        public HtmlTemplateCfg WindowsSslCertificateExpirationWarning
        {
            get { return Get("WindowsSslCertificateExpirationWarning"); }
            set { Set("WindowsSslCertificateExpirationWarning", value); }
        }

        public HtmlTemplateCfg DefaultWindowsSslCertificateExpirationWarning
        {
            get { return new HtmlTemplateCfg(DefaultFileName("WindowsSslCertificateExpirationWarning")); }
        }

        public HtmlTemplateCfg WindowsSslCertificateExpirationCritical
        {
            get { return Get("WindowsSslCertificateExpirationCritical"); }
            set { Set("WindowsSslCertificateExpirationCritical", value); }
        }

        public HtmlTemplateCfg DefaultWindowsSslCertificateExpirationCritical
        {
            get { return new HtmlTemplateCfg(DefaultFileName("WindowsSslCertificateExpirationCritical")); }
        }

        public HtmlTemplateCfg WindowsSslCertificateExpirationSummaryReportItem
        {
            get { return Get("WindowsSslCertificateExpirationSummaryReportItem"); }
            set { Set("WindowsSslCertificateExpirationSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultWindowsSslCertificateExpirationSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("WindowsSslCertificateExpirationSummaryReportItem")); }
        }

        public HtmlTemplateCfg DigitalSignatureExpirationWarning
        {
            get { return Get("DigitalSignatureExpirationWarning"); }
            set { Set("DigitalSignatureExpirationWarning", value); }
        }

        public HtmlTemplateCfg DefaultDigitalSignatureExpirationWarning
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DigitalSignatureExpirationWarning")); }
        }

        public HtmlTemplateCfg DigitalSignatureExpirationCritical
        {
            get { return Get("DigitalSignatureExpirationCritical"); }
            set { Set("DigitalSignatureExpirationCritical", value); }
        }

        public HtmlTemplateCfg DefaultDigitalSignatureExpirationCritical
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DigitalSignatureExpirationCritical")); }
        }

        public HtmlTemplateCfg DigitalSignatureExpirationSummaryReportItem
        {
            get { return Get("DigitalSignatureExpirationSummaryReportItem"); }
            set { Set("DigitalSignatureExpirationSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultDigitalSignatureExpirationSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("DigitalSignatureExpirationSummaryReportItem")); }
        }

        public HtmlTemplateCfg AccountLockoutAlert
        {
            get { return Get("AccountLockoutAlert"); }
            set { Set("AccountLockoutAlert", value); }
        }

        public HtmlTemplateCfg DefaultAccountLockoutAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccountLockoutAlert")); }
        }

        public HtmlTemplateCfg AccountUnlockedAlert
        {
            get { return Get("AccountUnlockedAlert"); }
            set { Set("AccountUnlockedAlert", value); }
        }

        public HtmlTemplateCfg DefaultAccountUnlockedAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccountUnlockedAlert")); }
        }

        public HtmlTemplateCfg AccountLockoutSummaryReportItem
        {
            get { return Get("AccountLockoutSummaryReportItem"); }
            set { Set("AccountLockoutSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultAccountLockoutSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("AccountLockoutSummaryReportItem")); }
        }

        public HtmlTemplateCfg SnmpTrapAlert
        {
            get { return Get("SnmpTrapAlert"); }
            set { Set("SnmpTrapAlert", value); }
        }

        public HtmlTemplateCfg DefaultSnmpTrapAlert
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SnmpTrapAlert")); }
        }

        public HtmlTemplateCfg PerformanceCounterChartSummaryReportItem
        {
            get { return Get("PerformanceCounterChartSummaryReportItem"); }
            set { Set("PerformanceCounterChartSummaryReportItem", value); }
        }

        public HtmlTemplateCfg DefaultPerformanceCounterChartSummaryReportItem
        {
            get { return new HtmlTemplateCfg(DefaultFileName("PerformanceCounterChartSummaryReportItem")); }
        }

        public HtmlTemplateCfg SecurityGroupManagementReport
        {
            get { return Get("SecurityGroupManagementReport"); }
            set { Set("SecurityGroupManagementReport", value); }
        }

        public HtmlTemplateCfg DefaultSecurityGroupManagementReport
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SecurityGroupManagementReport")); }
        }

        public HtmlTemplateCfg SmartTrigger
        {
            get { return Get("SmartTrigger"); }
            set { Set("SmartTrigger", value); }
        }

        public HtmlTemplateCfg DefaultSmartTrigger
        {
            get { return new HtmlTemplateCfg(DefaultFileName("SmartTrigger")); }
        }
    }
}
