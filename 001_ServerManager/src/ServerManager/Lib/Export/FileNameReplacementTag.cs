/*
 * Builds file names from templates by swapping brace tags for values. The ActionData overload runs
 * host tags first for monitor data. It then tests the action data against each known type in a
 * fixed order and fills only the tags still present, so the earliest branch that fills a tag
 * decides its value; ReplacePath serves the monitor branch. The repository overload hands text
 * logs to the FileInfo overload. Every ReplaceTags overload starts or ends with
 * ReplaceDateTimeTags. Only the ActionData and repository overloads return null for a null buf;
 * the others expect a string.
 */
using System;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Dat;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Monitors.LogMonitors.EventLog;
using ServerManager.Lib.Monitors.LogMonitors.Syslog;
using ServerManager.Lib.Monitors.LogMonitors.TextLog;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Export
{
	/// <summary>
	/// Lists the placeholder tags for generated file names and replaces them from an action's data,
	/// a repository log, a file or a directory. Values put in by the tag replacement pass through
	/// CBFile.ReplaceReservedCharacters.
	/// </summary>
	public class FileNameReplacementTag : IReplacementTag
	{
		/// <summary>
		/// Tags are matched as exact, case-sensitive text by string.Contains and string.Replace, so
		/// a template holding {name} is left as written.
		/// </summary>
		public const string NAME = "{NAME}";
		public const string TEMPLATE = "{TEMPLATE}";
		public const string LOG = "{LOG}";
		public const string PATH = "{PATH}";
		public const string DATE = "{DATE}";
		public const string TIME = "{TIME}";
		public const string FILTER = "{FILTER}";
		/// <summary>
		/// Custom DateTime formats: yyyyMMdd gives eight digits of year, month and day, and HHmmss
		/// gives a 24-hour time, so 14:05:09 becomes 140509.
		/// </summary>
		public const string DATE_FORMAT = "yyyyMMdd";
		public const string TIME_FORMAT = "HHmmss";
        /// <summary>
        /// A new array is built on every get, so a caller can change the returned array without
        /// affecting others. {FULLNAME} and {FILENAME}, which the FileInfo and DirectoryInfo
        /// overloads also replace, are not in this list.
        /// </summary>
        public string[] Items
        {
            get
            {
                return new string[] {
					HostReplacementTag.HOST,
					HostReplacementTag.IPv4,
					HostReplacementTag.IPv6,
					NAME,
					TEMPLATE,
					LOG,
					FILTER,
					PATH,
					DATE,
                    TIME,
				};
            }
        }

        /// <summary>
        /// A null ad matches none of the casts, so only DATE and TIME are replaced. Each branch
        /// replaces a tag only while it is still in buf. When ad matches several types, the first
        /// branch to fill a tag wins and later branches skip it.
        /// </summary>
        public static string ReplaceTags(ActionData ad, string buf)
        {
            if (buf == null) return null;
            MonitorActionData mad = ad as MonitorActionData;
            if (mad != null)
            {
                // For monitor data, host tags are filled from the container's host configuration
                // before NAME, TEMPLATE and PATH.
                buf = HostReplacementTag.ReplaceTags(ad.Dats, buf, mad.Container.HostCfg.Host, true);
                if (buf.Contains(FileNameReplacementTag.NAME))
                {
                    buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(mad.Container.ToString()));
                }
                if (buf.Contains(FileNameReplacementTag.TEMPLATE))
                {
                    buf = buf.Replace(FileNameReplacementTag.TEMPLATE, CBFile.ReplaceReservedCharacters(mad.Container.TemplateCfg.Name));
                }
                // The path comes from the first result item of the specific monitor type, found by
                // ReplacePath.
                if (buf.Contains(FileNameReplacementTag.PATH))
				{
					buf = ReplacePath(buf, ad);
				}
            }
            // Report, auto-config and summary report data fill NAME from their own configuration
            // objects; auto-config data also fills PATH from its configured path.
            ReportActionData rad = ad as ReportActionData;
            if (rad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(rad.ReportCfg.Name));
            }
			AutoConfigActionData aacad = ad as AutoConfigActionData;
			if (aacad != null)
			{
                if (buf.Contains(FileNameReplacementTag.NAME))
                {
                    buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(aacad.AutoConfigCfg.Name));
                }
                if (buf.Contains(FileNameReplacementTag.PATH))
				{
                    buf = buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(aacad.AutoConfigCfg.Path));
				}
			}
            SummaryReportActionData srad = ad as SummaryReportActionData;
            if (srad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(srad.SummaryReportCfg.ReportCfg.Name));
            }
            EventLogReportActionData erad = ad as EventLogReportActionData;
            if (erad != null)
            {
                // For log reports, the literal {HOST} tag takes the report's combined HostsString
                // and LOG takes LogsString. The same pattern repeats for syslog and text log
                // reports below.
                if (buf.Contains("{HOST}"))
                    buf = buf.Replace("{HOST}", CBFile.ReplaceReservedCharacters(erad.HostsString));
                if (buf.Contains(FileNameReplacementTag.LOG))
                    buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(erad.LogsString));
            }
            SyslogReportActionData srdad = ad as SyslogReportActionData;
            if (srdad != null)
            {
				if (buf.Contains("{HOST}"))
					buf = buf.Replace("{HOST}", CBFile.ReplaceReservedCharacters(srdad.HostsString));
                if (buf.Contains(FileNameReplacementTag.LOG))
                    buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(srdad.LogsString));
            }
            TextLogReportActionData trad = ad as TextLogReportActionData;
            if (trad != null)
            {
                if (buf.Contains("{HOST}"))
                    buf = buf.Replace("{HOST}", CBFile.ReplaceReservedCharacters(trad.HostsString));
                if (buf.Contains(FileNameReplacementTag.LOG))
                    buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(trad.LogsString));
            }
            EventLogActionData elad = ad as EventLogActionData;
            if (elad != null)
            {
                // FilterCfg and LogCfg may be null. A null one leaves FILTER or LOG in buf for a
                // later branch or, if none fills it, as written.
                if (elad.FilterCfg != null)
                {
                    if (buf.Contains(FileNameReplacementTag.FILTER))
                        buf = buf.Replace(FileNameReplacementTag.FILTER, CBFile.ReplaceReservedCharacters(elad.FilterCfg.Name));
                }
                if (elad.LogCfg != null)
                {
                    if (buf.Contains(FileNameReplacementTag.LOG))
                        buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(elad.LogCfg.Name));
                }
            }
            SyslogActionData slad = ad as SyslogActionData;
            if (slad != null)
            {
                if (slad.FilterCfg != null)
                {
                    if (buf.Contains(FileNameReplacementTag.FILTER))
                        buf = buf.Replace(FileNameReplacementTag.FILTER, CBFile.ReplaceReservedCharacters(slad.FilterCfg.Name));
                }
                // Syslog actions carry no per-log name here, so LOG is always the fixed text
                // Syslog.
                if (buf.Contains(FileNameReplacementTag.LOG))
                    buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters("Syslog"));
            }
            TextLogActionData tlad = ad as TextLogActionData;
            if (tlad != null)
            {
                if (tlad.FilterCfg != null)
                {
                    if (buf.Contains(FileNameReplacementTag.FILTER))
                        buf = buf.Replace(FileNameReplacementTag.FILTER, CBFile.ReplaceReservedCharacters(tlad.FilterCfg.Name));
                }
                // The null check is on FileNames, while the value put in is FileNamesString.
                if (tlad.FileNames != null)
                {
                    if (buf.Contains(FileNameReplacementTag.LOG))
                        buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(tlad.FileNamesString));
                }
            }
            // Each remaining disk report names the file after the ReportCfg nested in its own
            // report configuration.
            AccessPermissionsReportActionData aperad = ad as AccessPermissionsReportActionData;
            if (aperad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(aperad.AccessPermissionsReportCfg.ReportCfg.Name));
            }
            DuplicateFilesReportActionData dfrad = ad as DuplicateFilesReportActionData;
            if (dfrad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(dfrad.DuplicateFilesReportCfg.ReportCfg.Name));
            }
            FileExtensionReportActionData ferad = ad as FileExtensionReportActionData;
            if (ferad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(ferad.FileExtensionReportCfg.ReportCfg.Name));
            }
            LargestFilesReportActionData lfrad = ad as LargestFilesReportActionData;
            if (lfrad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(lfrad.LargestFilesReportCfg.ReportCfg.Name));
            }
            RecentlyAccessedFilesReportActionData rafrad = ad as RecentlyAccessedFilesReportActionData;
            if (rafrad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(rafrad.RecentlyAccessedFilesReportCfg.ReportCfg.Name));
            }
            LeastAccessedFilesReportActionData lafrad = ad as LeastAccessedFilesReportActionData;
            if (lafrad != null && buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(lafrad.LeastAccessedFilesReportCfg.ReportCfg.Name));
            }
            // Date and time go last, after every type-specific value is in place.
            buf = ReplaceDateTimeTags(buf);
			return buf;
		}

        /// <summary>
        /// Replaces tags for a log read from the repository. Returns null when buf is null. Event
        /// log and syslog values pass through ReplaceReservedCharacters. Text logs fall
        /// through to the FileInfo overload, which fills in LOG, NAME and PATH from the log's file
        /// path.
        /// </summary>
        public static string ReplaceTags(Dats dats, IRepositoryLog repLog, string buf)
        {
            // repLog must not be null, because its Host is read before any type test.
            if (buf == null) return null;
            buf = HostReplacementTag.ReplaceTags(dats, buf, repLog.Host, true);
			IRepositoryEventLog ereplog = repLog as IRepositoryEventLog;
			if (ereplog != null)
			{
                if (buf.Contains(FileNameReplacementTag.LOG))
                {
					buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(ereplog.Log));
				}
                if (buf.Contains(NAME))
                {
					buf = buf.Replace(NAME, CBFile.ReplaceReservedCharacters(ereplog.FullName));
				}
			}
			IRepositorySyslog srepLog = repLog as IRepositorySyslog;
			if (srepLog != null)
			{
                if (buf.Contains(FileNameReplacementTag.LOG))
                {
					buf = buf.Replace(FileNameReplacementTag.LOG, "Syslog");
                }
				if (buf.Contains(NAME))
				{
					buf = buf.Replace(NAME, CBFile.ReplaceReservedCharacters(srepLog.FullName));
				}
            }
			IRepositoryTextLog trepLog = repLog as IRepositoryTextLog;
			if (trepLog != null)
			{
				// The text log's Log is treated as a file path. Tags already filled by the event
				// log or syslog branches are gone, so this call touches only what remains. It also
				// replaces DATE and TIME itself, so the call below then finds none left.
				buf = ReplaceTags(new FileInfo(trepLog.Log), buf);
			}
            buf = ReplaceDateTimeTags(buf);
			return buf;
		}

		public static string ReplaceDateTimeTags(string buf)
		{
            // The clock is read once, so DATE and TIME describe the same instant even if the
            // second changes between the two replacements. This is local time; 23:59:59 gives TIME
            // 235959. buf must not be null, since Contains is called on it directly.
            DateTime dt = DateTime.Now;
            if (buf.Contains(FileNameReplacementTag.DATE))
            {
                buf = buf.Replace(FileNameReplacementTag.DATE, dt.ToString(FileNameReplacementTag.DATE_FORMAT));
            }
            if (buf.Contains(FileNameReplacementTag.TIME))
            {
                buf = buf.Replace(FileNameReplacementTag.TIME, dt.ToString(FileNameReplacementTag.TIME_FORMAT));
            }
			return buf;
		}

		/// <summary>
		/// There is no null check on buf or fi. LOG and {FULLNAME} both take the full path, NAME
		/// and {FILENAME} take the name with its extension, and PATH takes the containing
		/// directory. For example, C:\logs\app.txt gives C:\logs\app.txt, app.txt and C:\logs, each
		/// then passed through ReplaceReservedCharacters.
		/// </summary>
		public static string ReplaceTags(FileInfo fi, string buf)
		{
            buf = ReplaceDateTimeTags(buf);
            if (buf.Contains(FileNameReplacementTag.LOG))
            {
                buf = buf.Replace(FileNameReplacementTag.LOG, CBFile.ReplaceReservedCharacters(fi.FullName));
            }
            if (buf.Contains("{FULLNAME}"))
            {
                buf = buf.Replace("{FULLNAME}", CBFile.ReplaceReservedCharacters(fi.FullName));
            }
            if (buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(fi.Name));
            }
            if (buf.Contains("{FILENAME}"))
            {
                buf = buf.Replace("{FILENAME}", CBFile.ReplaceReservedCharacters(fi.Name));
            }
            if (buf.Contains(FileNameReplacementTag.PATH))
            {
                buf = buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(fi.DirectoryName));
            }
			return buf;
		}

		/// <summary>
		/// Works like the FileInfo overload, but there is no LOG tag. NAME, {FILENAME} and PATH all
		/// take the directory's own last segment, so C:\data\archive gives archive for each of them
		/// and C:\data\archive for {FULLNAME}.
		/// </summary>
		public static string ReplaceTags(DirectoryInfo di, string buf)
		{
            buf = ReplaceDateTimeTags(buf);
            if (buf.Contains("{FULLNAME}"))
            {
                buf = buf.Replace("{FULLNAME}", CBFile.ReplaceReservedCharacters(di.FullName));
            }
            if (buf.Contains(FileNameReplacementTag.NAME))
            {
                buf = buf.Replace(FileNameReplacementTag.NAME, CBFile.ReplaceReservedCharacters(di.Name));
            }
            if (buf.Contains("{FILENAME}"))
            {
                buf = buf.Replace("{FILENAME}", CBFile.ReplaceReservedCharacters(di.Name));
            }
            if (buf.Contains(FileNameReplacementTag.PATH))
            {
                buf = buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(di.Name));
            }
			return buf;
		}

        /// <summary>
        /// The monitor types are tried in a fixed order. For the matching type only the first entry
        /// of Result.Items is used, because the loop returns on its first pass. With no items the
        /// loop body never runs and the checks move on to the next type. If no type yields an item,
        /// buf comes back with {PATH} still in it.
        /// </summary>
        private static string ReplacePath(string buf, ActionData ad)
        {
            DefragActionData dad = ad as DefragActionData;
            if (dad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in dad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            DiskSpaceActionData disad = ad as DiskSpaceActionData;
            if (disad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in disad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            SmartActionData sad = ad as SmartActionData;
            if (sad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in sad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            DirectorySizeActionData diad = ad as DirectorySizeActionData;
            if (diad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in diad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            FileCountActionData fcad = ad as FileCountActionData;
            if (fcad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in fcad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            DirectoryCleanerActionData dcad = ad as DirectoryCleanerActionData;
            if (dcad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in dcad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            DirectoryWatcherActionData dwad = ad as DirectoryWatcherActionData;
            if (dwad != null)
            {
                foreach (BaseCollectionMonitorResultItem item in dwad.Result.Items)
                {
                    return buf.Replace(FileNameReplacementTag.PATH, CBFile.ReplaceReservedCharacters(item.Key));
                }
            }
            return buf;
        }
    }
}
