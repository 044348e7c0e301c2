/*
 * Fills template text for actions, alerts and reports by swapping brace-delimited tags such as
 * {STATE} or {MESSAGE} for values taken from monitor results, action data, log entries and report
 * items. Each static ReplaceTags or ReplaceCommonTags overload takes one kind of source object and
 * returns the rewritten string. Most overloads first hand the buffer to a more general overload,
 * such as the common tags, the host tags, or the MonitorResult or ReportActionData base, and then
 * add their own tags. Every step rescans the whole buffer, so a tag replaced early is gone for
 * later steps, and call order decides which source wins when two steps fill the same tag. The
 * escapeForHtml flag chooses between HTML-escaped, sometimes colored output and plain text, and
 * many overloads pass a null buffer straight back as null. Items lists the tags offered to
 * callers, while ReplaceISMTags and ReplaceLegacyTags rewrite older tag spellings into current
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Lextm.SharpSnmpLib;
using ServerManager.Lib.Monitors;
using System.IO;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Monitors.LogMonitors.Syslog;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Monitors.LogMonitors.TextLog;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;
using ServerManager.Lib.Monitors.SnmpTraps;
using ServerManager.Lib.Export;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.IO;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates.ServerMonitors.Ping;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Monitors.AccountLockout;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Logs.EventLogs.Entries.NewAccount;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Reports.LogMonitors.NewAccounts;
using ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;
using ServerManager.Lib.Logs.EventLogs.Entries.LogonSession;
using ServerManager.Lib.Reports.LogMonitors.ObjectAccess;
using ServerManager.Lib.Logs.EventLogs.Entries.Logon;

namespace ServerManager.Lib.Actions
{
    /// <summary>
    /// Every substitution method is static and works only on its arguments, so no state is shared
    /// between calls; Items is the only instance member.
    /// </summary>
    public class ReplacementTag : IReplacementTag
	{
		/// <summary>
		/// Each tag carries its own braces, and no tag name contains a brace, so no tag can occur
		/// inside another. For example, {SIZE} is not found within {DIRECTORY_SIZE} or {FILE_SIZE},
		/// and {MESSAGE} is not found within {SHORT_MESSAGE}. That is why related tags can be
		/// replaced in any order without partial matches.
		/// </summary>
		public const string SM_NAME = "{SM_NAME}";
		public const string TEMPLATE = "{TEMPLATE}";
		public const string NAME = "{NAME}";
		public const string DATE = "{DATE}";
		public const string TIME = "{TIME}";
		public const string PATH = "{PATH}";
		public const string MESSAGE = "{MESSAGE}";
		public const string TRIGGER_MESSAGE = "{TRIGGER_MESSAGE}";
		public const string SHORT_MESSAGE = "{SHORT_MESSAGE}";
		public const string ITEM_MESSAGE = "{ITEM_MESSAGE}";
		public const string LOCALHOST = "{LOCALHOST}";
		public const string OBJECT_TYPE = "{OBJECT_TYPE}";
		public const string DISK = "{DISK}";
		public const string NET_NAME = "{NET_NAME}";
		public const string LOG = "{LOG}";
		public const string USER = "{USER}";
		public const string MASK = "{MASK}";
		public const string SIZE = "{SIZE}";
		public const string USED_SPACE = "{USED_SPACE}";
		public const string USED_SPACE_PERCENT = "{USED_SPACE_PERCENT}";
		public const string FREE_SPACE = "{FREE_SPACE}";
		public const string FREE_SPACE_PERCENT = "{FREE_SPACE_PERCENT}";
		public const string LAST_KNOWN_USED_SPACE = "{LAST_KNOWN_USED_SPACE}";
		public const string DIRECTORY_SIZE = "{DIRECTORY_SIZE}";
		public const string DIRECTORY_SIZE_PERCENT = "{DIRECTORY_SIZE_PERCENT}";
		public const string LAST_KNOWN_DIRECTORY_SIZE = "{LAST_KNOWN_DIRECTORY_SIZE}";
		public const string FILE_COUNT = "{FILE_COUNT}";
		public const string SUB_DIRECTORY_COUNT = "{SUB_DIRECTORY_COUNT}";
		public const string LAST_KNOWN_FILE_COUNT = "{LAST_KNOWN_FILE_COUNT}";
		public const string DELTA_SIZE = "{DELTA_SIZE}";
		public const string DELTA_PERCENT = "{DELTA_PERCENT}";
		public const string THRESHOLD = "{THRESHOLD}";
		public const string STATE = "{STATE}";
		public const string STATE_IMG = "{STATE_IMG}";
		public const string SMART = "{SMART}";
		public const string DIRECTORY_WATCHER = "{DIRECTORY_WATCHER}";
		public const string DIRECTORY_WATCHER_MESSAGE = "{DIRECTORY_WATCHER_MESSAGE}";
		public const string DIRECTORY_WATCHER_DATETIME = "{DIRECTORY_WATCHER_DATETIME}";
		public const string DIRECTORY_WATCHER_ACTION_DATETIME = "{DIRECTORY_WATCHER_ACTION_DATETIME}";
		public const string HISTORY_IMG = "{HISTORY_IMG}";
		public const string DISK_BAR_IMG = "{DISK_BAR_IMG}";
		public const string DISK_PIE_IMG = "{DISK_PIE_IMG}";
		public const string DISK_HISTORY_IMG = "{DISK_HISTORY_IMG}";
		public const string DIRECTORY_BAR_IMG = "{DIRECTORY_BAR_IMG}";
		public const string DIRECTORY_PIE_IMG = "{DIRECTORY_PIE_IMG}";
		public const string DIRECTORY_HISTORY_IMG = "{DIRECTORY_HISTORY_IMG}";
		public const string GROUP = "{GROUP}";
		/// <summary>
		/// STS and ERR are filled only by the AutoConfigActionData overload, from ad.Result.sts and
		/// ad.Result.err.
		/// </summary>
		public const string STS = "{STS}";
		public const string ERR = "{ERR}";
		public const string EXTENSION = "{EXTENSION}";
		public const string ACCESS_FLAGS = "{ACCESS_FLAGS}";
		public const string ACCESS_TYPES = "{ACCESS_TYPES}";
		public const string PERMISSIONS = "{PERMISSIONS}";
		public const string PATH_FILTER = "{PATH_FILTER}";
		public const string USER_FILTER = "{USER_FILTER}";
		public const string DIRECTORY_COUNT = "{DIRECTORY_COUNT}";
		public const string ROUND_TRIP_TIME = "{ROUND_TRIP_TIME}";
		public const string FILENAME = "{FILENAME}";
		public const string CHANGE_TYPE = "{CHANGE_TYPE}";
		public const string NEW_NAME = "{NEW_NAME}";
		public const string DATE_RANGE = "{DATE_RANGE}";
		public const string CONSUMPTION_RATE_DAYS_REMAINING = "{CONSUMPTION_RATE_DAYS_REMAINING}";
		public const string CONSUMPTION_RATE_ESTIMATED_FULL_DATE = "{CONSUMPTION_RATE_ESTIMATED_FULL_DATE}";
		public const string CONSUMPTION_RATE_HOURLY = "{CONSUMPTION_RATE_HOURLY}";
		public const string CONSUMPTION_RATE_DAILY = "{CONSUMPTION_RATE_DAILY}";
		public const string CONSUMPTION_RATE_WEEKLY = "{CONSUMPTION_RATE_WEEKLY}";
		public const string CONSUMPTION_RATE_MONTHLY = "{CONSUMPTION_RATE_MONTHLY}";
		public const string CONSUMPTION_RATE_QUARTERLY = "{CONSUMPTION_RATE_QUARTERLY}";
		public const string CONSUMPTION_RATE_YEARLY = "{CONSUMPTION_RATE_YEARLY}";
		public const string DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED = "{DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED}";
		public const string DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED = "{DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED}";
		public const string DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE = "{DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE}";
		public const string DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE = "{DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE}";
		public const string DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER = "{DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER}";
		public const string DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER = "{DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER}";
		public const string FILE_COUNT_COPIED = "{FILE_COUNT_COPIED}";
		public const string FILE_SIZE_COPIED = "{FILE_SIZE_COPIED}";
		public const string FILE_COUNT_DELETED = "{FILE_COUNT_DELETED}";
		public const string FILE_SIZE_DELETED = "{FILE_SIZE_DELETED}";
		public const string FILE_COUNT_BAR_IMG = "{FILE_COUNT_BAR_IMG}";
		public const string FILE_COUNT_HISTORY_IMG = "{FILE_COUNT_HISTORY_IMG}";
		public const string FILE_SIZE = "{FILE_SIZE}";
		public const string LAST_KNOWN_FILE_SIZE = "{LAST_KNOWN_FILE_SIZE}";
		public const string FILE_SIZE_BAR_IMG = "{FILE_SIZE_BAR_IMG}";
		public const string FILE_SIZE_HISTORY_IMG = "{FILE_SIZE_HISTORY_IMG}";
		public const string CPU_NAME = "{CPU_NAME}";
		public const string CPU_ARCHITECTURE = "{CPU_ARCHITECTURE}";
		public const string CPU_CLOCK_SPEED = "{CPU_CLOCK_SPEED}";
		public const string CPU_CORES = "{CPU_CORES}";
		public const string CPU_AVERAGE = "{CPU_AVERAGE}";
		public const string CPU_MAXIMUM = "{CPU_MAXIMUM}";
		public const string CPU_USED = "{CPU_USED}";
		public const string CPU_FREE = "{CPU_FREE}";
		public const string MEMORY_USED = "{MEMORY_USED}";
		public const string MEMORY_FREE = "{MEMORY_FREE}";
		public const string ITEM_TITLE = "{ITEM_TITLE}";
		public const string START_TIME = "{START_TIME}";
		public const string END_TIME = "{END_TIME}";
		public const string DURATION = "{DURATION}";
		public const string RESULT_STATE = "{RESULT_STATE}";
		public const string RESULT_MESSAGE = "{RESULT_MESSAGE}";
		public const string DOWNLOADED_COUNT = "{DOWNLOADED_COUNT}";
		public const string DUPLICATE_COUNT = "{DUPLICATE_COUNT}";
		public const string FILTERED_COUNT = "{FILTERED_COUNT}";
		public const string SAVED_COUNT = "{SAVED_COUNT}";
		public const string FROM = "{FROM}";
		public const string ENTRY = "{ENTRY}";
		public const string OLDEST_ENTRY = "{OLDEST_ENTRY}";
		public const string LATEST_ENTRY = "{LATEST_ENTRY}";
		public const string FILTER = "{FILTER}";
		public const string LEVEL = "{LEVEL}";
		public const string SOURCE = "{SOURCE}";
		public const string CATEGORY = "{CATEGORY}";
		public const string EVENT = "{EVENT}";
		public const string DATA = "{DATA}";
		public const string DATA_ASCII = "{DATA_ASCII}";
		public const string DATA_UNICODE = "{DATA_UNICODE}";
		public const string PRIORITY = "{PRIORITY}";
		public const string FACILITY = "{FACILITY}";
		public const string NOTES = "{NOTES}";
		public const string FLAG = "{FLAG}";
		public const string COUNT = "{COUNT}";
		public const string EXPECTED_COUNT = "{EXPECTED_COUNT}";
		/// <summary>
		/// LOCKED renders differently by source. The AccountLockoutResultItem overload writes
		/// IsLocked as True or False, while the AccountLockoutEntry overload writes X or nothing.
		/// </summary>
		public const string LOCKED = "{LOCKED}";
		public const string CALLER_HOST = "{CALLER_HOST}";
		public const string UNLOCKED_BY = "{UNLOCKED_BY}";
		public const string UNLOCK_DATE_TIME = "{UNLOCK_DATE_TIME}";
		public const string LOCK_COUNT = "{LOCK_COUNT}";
		public const string UNLOCK_COUNT = "{UNLOCK_COUNT}";
		public const string LOCKED_DATE = "{LOCKED_DATE}";
		public const string DESCRIPTION = "{DESCRIPTION}";
		public const string DOMAIN = "{DOMAIN}";
		public const string CALLER_USER = "{CALLER_USER}";
		public const string CALLER_DOMAIN = "{CALLER_DOMAIN}";
		public const string LOGON_TYPE = "{LOGON_TYPE}";
		public const string CALLER_IP = "{CALLER_IP}";
		public const string PROCESS_NAME = "{PROCESS_NAME}";
		public const string LOGON_DATE_TIME = "{LOGON_DATE_TIME}";
		public const string LOGOFF_DATE_TIME = "{LOGOFF_DATE_TIME}";
		public const string TIME_SPAN = "{TIME_SPAN}";
		public const string ISSUED_TO = "{ISSUED_TO}";
		public const string ISSUED_BY = "{ISSUED_BY}";
		public const string EXPIRATION_DATE = "{EXPIRATION_DATE}";
		public const string FRIENDLY_NAME = "{FRIENDLY_NAME}";
		public const string THUMBPRINT = "{THUMBPRINT}";
		public const string OBJECT_NAME = "{OBJECT_NAME}";
		public const string OID = "{OID}";
		public const string OID_NAME = "{OID_NAME}";
		public const string VALUE = "{VALUE}";
		public const string DATA_TYPE = "{DATA_TYPE}";
		public const string GROUP_DOMAIN = "{GROUP_DOMAIN}";
		public const string GROUP_NAME = "{GROUP_NAME}";
		public const string MEMBER_NAME = "{MEMBER_NAME}";
		public const string FULLNAME = "{FULLNAME}";
		public const string BAR_IMG = "{BAR_IMG}";

		/// <summary>
		/// BR separates list entries when output is HTML; plain text uses a comma and a space
		/// instead, as in the file-name and path joins near the end of the class.
		/// </summary>
		public const string BR = "<br />";

		#region Public Methods

		/// <summary>
		/// Tag names offered to callers. The list starts with the two ITEM iteration markers and
		/// the literal {HOST}, {IPv4} and {IPv6} tags, which have no constants here. Not every
		/// constant is listed: the image tags, STS, ERR, GROUP_DOMAIN, GROUP_NAME, MEMBER_NAME and
		/// BAR_IMG are absent.
		/// </summary>
		public string[] Items
		{
			// A new array is built on each read, so a caller that changes the returned array
			// affects neither this class nor other callers.
			get
			{
				// If this list is edited then the ReportInput also needs to be updated
				return new string[]{
				// Iteration:
				"<ITEM>",
				"</ITEM>",
				// Host:
				"{HOST}",
				"{IPv4}",
				"{IPv6}",
				// Common:
				SM_NAME,
				TEMPLATE,
				NAME, 
				DATE, 
				TIME, 
				PATH,
				MESSAGE, 
				TRIGGER_MESSAGE,
				SHORT_MESSAGE,
				ITEM_MESSAGE,
				LOCALHOST,
				OBJECT_TYPE,
				DISK,
				NET_NAME,
				LOG,
				USER,
				MASK,
				CPU_NAME,
				CPU_ARCHITECTURE ,
				CPU_CLOCK_SPEED ,
				CPU_CORES,
				CPU_AVERAGE,
				CPU_MAXIMUM ,
				CPU_USED,
				CPU_FREE,
				MEMORY_USED,
				MEMORY_FREE,
				SIZE,
				USED_SPACE,
				USED_SPACE_PERCENT,
				FREE_SPACE,
				FREE_SPACE_PERCENT,
				LAST_KNOWN_USED_SPACE,
				DIRECTORY_SIZE,
				DIRECTORY_SIZE_PERCENT,
				LAST_KNOWN_DIRECTORY_SIZE,
				FILE_COUNT,
				SUB_DIRECTORY_COUNT,
				LAST_KNOWN_FILE_COUNT,
				DELTA_SIZE,
				DELTA_PERCENT,
				THRESHOLD,
				STATE,
				SMART,
				DIRECTORY_WATCHER,
				DIRECTORY_WATCHER_MESSAGE,
				DIRECTORY_WATCHER_DATETIME,
				DIRECTORY_WATCHER_ACTION_DATETIME,
				GROUP,
				EXTENSION,
				ACCESS_FLAGS,
				ACCESS_TYPES,
				PERMISSIONS,
				PATH_FILTER,
				USER_FILTER,
				DIRECTORY_COUNT,
				ROUND_TRIP_TIME,
				FILENAME,
				CHANGE_TYPE,
				NEW_NAME,
				DATE_RANGE,
				CONSUMPTION_RATE_DAYS_REMAINING,
				CONSUMPTION_RATE_ESTIMATED_FULL_DATE,
				CONSUMPTION_RATE_HOURLY,
				CONSUMPTION_RATE_DAILY,
				CONSUMPTION_RATE_WEEKLY,
				CONSUMPTION_RATE_MONTHLY,
				CONSUMPTION_RATE_QUARTERLY,
				CONSUMPTION_RATE_YEARLY,
				DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED,
				DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED,
				DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE,
				DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE,
				DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER,
				DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER,
				FILE_COUNT_COPIED,
				FILE_SIZE_COPIED,
				FILE_COUNT_DELETED,
				FILE_SIZE_DELETED,
				FILE_SIZE,
				LAST_KNOWN_FILE_SIZE,
				ITEM_TITLE,
				START_TIME,
				END_TIME,
				DURATION,
				RESULT_STATE,
				RESULT_MESSAGE,
				DOWNLOADED_COUNT,
				DUPLICATE_COUNT,
				FILTERED_COUNT,
				SAVED_COUNT,
				FROM,
				ENTRY,
				OLDEST_ENTRY,
				LATEST_ENTRY,
				FILTER,
				LEVEL,
				SOURCE,
				CATEGORY,
				EVENT,
				DATA,
				DATA_ASCII,
				DATA_UNICODE,
				PRIORITY,
				FACILITY,
				NOTES,
				FLAG,
				COUNT,
				EXPECTED_COUNT,
				LOCKED,
				CALLER_HOST,
				UNLOCKED_BY,
				UNLOCK_DATE_TIME,
				LOCK_COUNT,
				UNLOCK_COUNT,
				LOCKED_DATE,
				DESCRIPTION,
				DOMAIN,
				CALLER_USER,
				CALLER_DOMAIN,
				LOGON_TYPE,
				CALLER_IP,
				PROCESS_NAME,
				LOGON_DATE_TIME,
				LOGOFF_DATE_TIME,
				TIME_SPAN,
				ISSUED_TO,
				ISSUED_BY,
				EXPIRATION_DATE,
				FRIENDLY_NAME,
				THUMBPRINT,
				OBJECT_NAME,
				OID,
				OID_NAME,
				VALUE,
				DATA_TYPE,
				FULLNAME
				};
			}
		}

		/// <summary>
		/// Fills only the three tags that need no source object: DATE, TIME and LOCALHOST. Many
		/// other overloads run this first, directly or through the container and action-data
		/// overloads below.
		/// </summary>
		public static string ReplaceCommonTags(string buf)
		{
			// A null buffer passes straight through as null, and the overloads that delegate here
			// rely on this to return null themselves.
			if(buf == null)
				return null;

			// The clock is read once, so DATE and TIME describe the same instant. Both use the
			// current culture's short date and long time patterns; at 14:05:09, for example, TIME
			// may read 14:05:09 or 2:05:09 PM depending on culture.
			DateTime dt = DateTime.Now;

			if(buf.Contains(DATE))
				buf = buf.Replace(DATE, dt.ToShortDateString());
			if(buf.Contains(TIME))
				buf = buf.Replace(TIME, dt.ToLongTimeString());
			// LOCALHOST is the name of the machine running this code, not the monitored host;
			// monitored hosts are filled through HostReplacementTag in other overloads.
			if(buf.Contains(LOCALHOST))
				buf = buf.Replace(LOCALHOST, Environment.MachineName);

			return buf;
		}

		/// <summary>
		/// Adds the tags a HostTemplateContainer knows about on top of the source-free ones.
		/// container and its HostCfg are always dereferenced, and TemplateCfg is dereferenced only
		/// when TEMPLATE or OBJECT_TYPE appears, so these must be non-null in those cases.
		/// </summary>
		public static string ReplaceCommonTags(string buf, HostTemplateContainer container)
		{
			if(buf == null)
				return null;

			buf = ReplaceCommonTags(buf);
			// Host tags go through HostReplacementTag, using the container's dats and the host's
			// short display name as the host text.
			buf = HostReplacementTag.ReplaceTags(container.Dats, buf, container.HostCfg.ShortDisplay);

			// NAME takes the container's ToString text, while OBJECT_TYPE takes the name of the
			// template's base definition, two levels below TemplateCfg.
			if(buf.Contains(NAME))
				buf = buf.Replace(NAME, container.ToString());
			if(buf.Contains(TEMPLATE))
				buf = buf.Replace(TEMPLATE, container.TemplateCfg.Name);
			if(buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, container.TemplateCfg.BaseCfg.Definition.Name);

			return buf;
		}

        /// <summary>
        /// Most action-data overloads start here. It fills DATE, TIME and LOCALHOST, then the two
        /// message tags from the action data. escapeForHtml passes only the messages through
        /// Html.Escape.
        /// </summary>
        public static string ReplaceCommonTags(ActionData actionData, string buf, bool escapeForHtml)
        {
            if (buf == null)
                return null;

            buf = ReplaceCommonTags(buf);

            // In the plain-text branch, a null ShortMessage or Message makes String.Replace treat
            // the replacement as empty, so the tag simply disappears from the output.
            if (buf.Contains(SHORT_MESSAGE))
                if (escapeForHtml)
                    buf = buf.Replace(SHORT_MESSAGE, Html.Escape(actionData.ShortMessage));
                else
                    buf = buf.Replace(SHORT_MESSAGE, actionData.ShortMessage);

            if (buf.Contains(MESSAGE))
                if (escapeForHtml)
                    buf = buf.Replace(MESSAGE, Html.Escape(actionData.Message));
                else
                    buf = buf.Replace(MESSAGE, actionData.Message);

            return buf;
        }

		/// <summary>
		/// Standard fill for monitor actions; most of the monitor-action overloads below reach it
		/// through a cast to MonitorActionData. The chain runs in this order: the common action
		/// tags and messages, then the container tags (host, NAME, TEMPLATE, OBJECT_TYPE), then
		/// STATE from the action data's MonitorState.
		/// </summary>
		public static string ReplaceTags(MonitorActionData ad, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);
			// The container overload runs ReplaceCommonTags(buf) again. DATE, TIME and LOCALHOST
			// are already gone by then, so this second pass only affects such tag text if it came
			// in with the inserted messages.
			buf = ReplaceCommonTags(buf, ad.Container);

			if(buf.Contains(STATE))
				buf = buf.Replace(STATE, ad.MonitorState.ToString());

			return buf;
		}

		/// <summary>
		/// Variant for command-line arguments. DATE and TIME first become compact digit-only stamps
		/// in yyyyMMdd and HHmmss form (14:05:09 gives 140509). The usual culture-formatted
		/// replacement that follows then finds nothing left for those two tags, so they add no
		/// separators that a culture pattern would insert.
		/// </summary>
		public static string ReplaceCommandLineArgumentTags(MonitorActionData ad, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			DateTime dt = DateTime.Now;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, dt.ToString("yyyyMMdd"));
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, dt.ToString("HHmmss"));

			return ReplaceTags(ad, buf, escapeForHtml);
		}

		/// <summary>
		/// Base for every per-result overload that takes a HostCfg. It fills the host tags, NAME as
		/// the host's short display, STATE, and the message and timing tags from the result. It
		/// does not itself replace DATE, TIME or LOCALHOST. hostCfg and item must be non-null.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, MonitorResult item, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			buf = HostReplacementTag.ReplaceTags(hostCfg.Dats, buf, hostCfg.ShortDisplay);

			if(buf.Contains(NAME))
				buf = buf.Replace(NAME, hostCfg.ShortDisplay);
			if(buf.Contains(STATE))
				buf = buf.Replace(STATE, item.MonitorState.ToString());

			if(buf.Contains(MESSAGE))
				if(escapeForHtml)
					buf = buf.Replace(MESSAGE, Html.Escape(item.Message));
				else
					buf = buf.Replace(MESSAGE, item.Message);

			// The trigger message is shown only when the state is above OK; otherwise
			// String.Replace with a null value removes the tag, leaving nothing in its place.
			if(buf.Contains(TRIGGER_MESSAGE))
				if(item.MonitorState > MonitorStates.OK)
					if(escapeForHtml)
						buf = buf.Replace(TRIGGER_MESSAGE, Html.Escape(item.TriggerMessage));
					else
						buf = buf.Replace(TRIGGER_MESSAGE, item.TriggerMessage);
				else
					buf = buf.Replace(TRIGGER_MESSAGE, null);

			// This overload uses the result's Message for SHORT_MESSAGE as well, so both message
			// tags show the same text.
			if(buf.Contains(SHORT_MESSAGE))
				if(escapeForHtml)
					buf = buf.Replace(SHORT_MESSAGE, Html.Escape(item.Message));
				else
					buf = buf.Replace(SHORT_MESSAGE, item.Message);

			if(buf.Contains(ITEM_MESSAGE))
				if(escapeForHtml)
					buf = buf.Replace(ITEM_MESSAGE, Html.Escape(item.ItemMessage));
				else
					buf = buf.Replace(ITEM_MESSAGE, item.ItemMessage);

			// Start, end and duration arrive as preformatted strings from the result, so their
			// format is decided there rather than here.
			if(buf.Contains(START_TIME))
				buf = buf.Replace(START_TIME, item.StartTimeString);
			if(buf.Contains(END_TIME))
				buf = buf.Replace(END_TIME, item.EndTimeString);
			if(buf.Contains(DURATION))
				buf = buf.Replace(DURATION, item.DurationString);

			return buf;
		}

		/// <summary>
		/// Fill for auto-configuration actions. It skips the container and host steps that monitor
		/// actions use. NAME and PATH come from AutoConfigCfg, and OBJECT_TYPE is the fixed text
		/// Auto Configurator.
		/// </summary>
		public static string ReplaceTags(AutoConfigActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null) return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.AutoConfigCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, "Auto Configurator");
			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, ad.AutoConfigCfg.Path);
			if (buf.Contains(STATE))
				buf = buf.Replace(STATE, ad.Result.AutoConfigState.ToString());
			// DURATION is rendered by the ToDetailString extension on the result's Duration.
			if (buf.Contains(DURATION))
				buf = buf.Replace(DURATION, ad.Result.Duration.ToDetailString());
			// sts and err are converted with ToString. Only these two values are escaped when
			// escapeForHtml is set; NAME, PATH and STATE are inserted as they are.
			if (buf.Contains(STS))
				if (escapeForHtml)
					buf = buf.Replace(STS, Html.Escape(ad.Result.sts.ToString()));
				else
					buf = buf.Replace(STS, ad.Result.sts.ToString());
			if (buf.Contains(ERR))
				if (escapeForHtml)
					buf = buf.Replace(ERR, Html.Escape(ad.Result.err.ToString()));
				else
					buf = buf.Replace(ERR, ad.Result.err.ToString());

			return buf;
		}

		/// <summary>
		/// DISK becomes the whole result's CommaSeperatedKeys text, whereas the per-item defrag
		/// overload below writes a single item's Key.
		/// </summary>
		public static string ReplaceTags(DefragActionData ad, string buf, bool escapeForHtml)
		{
            if (buf == null)
                return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);


            if (buf.Contains(DISK))
                buf = buf.Replace(DISK, ad.Result.CommaSeperatedKeys);

            return buf;
		}

		public static string ReplaceTags(HostCfg hostCfg, DefragResultItem item, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if(buf.Contains(DISK))
				buf = buf.Replace(DISK, item.Key);

			return buf;
		}

        /// <summary>
        /// FILE_COUNT and SIZE are short aliases: they receive the same strings as
        /// DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED and DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED.
        /// The before and after tags come from the item's own before and after counts and sizes.
        /// </summary>
        public static string ReplaceTags(HostCfg hostCfg, DirectoryCleanerResultItem item, string buf, bool escapeForHtml)
        {
            if (buf == null)
                return null;

            buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

            if (buf.Contains(PATH))
                buf = buf.Replace(PATH, item.Key);
            if (buf.Contains(FILE_COUNT))
                buf = buf.Replace(FILE_COUNT, item.NumberOfFilesDeletedString);
			if(buf.Contains(DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED))
				buf = buf.Replace(DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED, item.NumberOfFilesDeletedString);
            if (buf.Contains(SIZE))
                buf = buf.Replace(SIZE, item.SizeOfFilesDeletedString);
			if(buf.Contains(DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED))
				buf = buf.Replace(DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED, item.SizeOfFilesDeletedString);
			if(buf.Contains(DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE))
				buf = buf.Replace(DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE, item.SizeBeforeString);
			if(buf.Contains(DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER))
				buf = buf.Replace(DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER, item.SizeAfterString);
			if(buf.Contains(DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE))
				buf = buf.Replace(DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE, item.FileCountBeforeString);
			if(buf.Contains(DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER))
				buf = buf.Replace(DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER, item.FileCountAfterString);

            return buf;
        }

        /// <summary>
        /// Fills the directory-size tags. Each value is a preformatted string property of the item,
        /// except FILE_COUNT and SUB_DIRECTORY_COUNT, which use the counts' default ToString, and
        /// PATH, which is the Key.
        /// </summary>
        public static string ReplaceTags(HostCfg hostCfg, DirectorySizeResultItem item, string buf, bool escapeForHtml)
        {
            if (buf == null)
                return null;

            buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

            if (buf.Contains(SIZE))
                buf = buf.Replace(SIZE, item.SizeString);
            if (buf.Contains(USED_SPACE))
                buf = buf.Replace(USED_SPACE, item.UsedSpaceString);
            if (buf.Contains(USED_SPACE_PERCENT))
                buf = buf.Replace(USED_SPACE_PERCENT, item.PercentUsedString);
            if (buf.Contains(FREE_SPACE))
                buf = buf.Replace(FREE_SPACE, item.FreeSpaceString);
            if (buf.Contains(FREE_SPACE_PERCENT))
                buf = buf.Replace(FREE_SPACE_PERCENT, item.PercentFreeString);
            if (buf.Contains(PATH))
                buf = buf.Replace(PATH, item.Key);
            if (buf.Contains(DIRECTORY_SIZE))
                buf = buf.Replace(DIRECTORY_SIZE, item.DirectorySizeString);
            if (buf.Contains(DIRECTORY_SIZE_PERCENT))
                buf = buf.Replace(DIRECTORY_SIZE_PERCENT, item.DirectorySizePercentString);
            if (buf.Contains(FILE_COUNT))
                buf = buf.Replace(FILE_COUNT, item.FileCount.ToString());
            if (buf.Contains(SUB_DIRECTORY_COUNT))
                buf = buf.Replace(SUB_DIRECTORY_COUNT, item.SubDirectoryCount.ToString());
            // LAST_KNOWN_USED_SPACE receives the last known directory size here, and DELTA_SIZE
            // and DELTA_PERCENT come from the directory-size deltas. LAST_KNOWN_DIRECTORY_SIZE is
            // not filled by this overload.
            if (buf.Contains(LAST_KNOWN_USED_SPACE))
                buf = buf.Replace(LAST_KNOWN_USED_SPACE, item.LastKnownDirectorySizeString);
            if (buf.Contains(DELTA_SIZE))
                buf = buf.Replace(DELTA_SIZE, item.DeltaDirectorySizeString);
            if (buf.Contains(DELTA_PERCENT))
                buf = buf.Replace(DELTA_PERCENT, item.DeltaDirectorySizePercentString);
            if (buf.Contains(THRESHOLD))
                buf = buf.Replace(THRESHOLD, item.Threshold);

            return buf;
        }

		/// <summary>
		/// Summary-report variant. After the per-item fill, it adds the report's date range and the
		/// consumption rates. crh may be null, and then every rate tag becomes empty. buf must not
		/// be null, because the first call's result is used without a check.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, DirectorySizeResultItem item, DirectorySizeSummaryReportTemplateOptionsCfg optionsCfg, ConsumptionRateHelper crh, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags(hostCfg, item, buf, escapeForHtml);

			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, optionsCfg.DateCriteriaCfg.ToString());
			if (buf.Contains(CONSUMPTION_RATE_HOURLY))
                buf = buf.Replace(CONSUMPTION_RATE_HOURLY, crh != null ? crh.HourlyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_DAILY))
                buf = buf.Replace(CONSUMPTION_RATE_DAILY, crh != null ? crh.DailyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_WEEKLY))
                buf = buf.Replace(CONSUMPTION_RATE_WEEKLY, crh != null ? crh.WeeklyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_MONTHLY))
                buf = buf.Replace(CONSUMPTION_RATE_MONTHLY, crh != null ? crh.MonthlyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_QUARTERLY))
                buf = buf.Replace(CONSUMPTION_RATE_QUARTERLY, crh != null ? crh.QuarterlyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_YEARLY))
                buf = buf.Replace(CONSUMPTION_RATE_YEARLY, crh != null ? crh.YearlyCR : String.Empty);

			return buf;
		}

		/// <summary>
		/// Directory-watcher actions skip the action-data common fill and use only the container
		/// fill. STATE and the message tags are therefore handled here, from the single item result
		/// when there is one.
		/// </summary>
		public static string ReplaceTags(DirectoryWatcherActionData ad, string buf, bool escapeForHtml, bool useItemResultMessage)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(buf, ad.Container);

			DirectoryWatcherResultItem item = ad.Result.ItemResult;

			if (item != null)
			{
				if (buf.Contains(STATE))
					buf = buf.Replace(STATE, item.MonitorState.ToString());

				// useItemResultMessage picks the source for both message tags: the watched item's
				// Message or the action's Message. Either way, SHORT_MESSAGE and MESSAGE get the
				// same text.
				if (useItemResultMessage)
				{
					if (buf.Contains(SHORT_MESSAGE))
					{
						if (escapeForHtml)
							buf = buf.Replace(SHORT_MESSAGE, Html.Escape(item.Message));
						else
							buf = buf.Replace(SHORT_MESSAGE, item.Message);
					}
					if (buf.Contains(MESSAGE))
					{
						if (escapeForHtml)
							buf = buf.Replace(MESSAGE, Html.Escape(item.Message));
						else
							buf = buf.Replace(MESSAGE, item.Message);
					}
				}
				else
				{
					if (buf.Contains(SHORT_MESSAGE))
					{
						if (escapeForHtml)
							buf = buf.Replace(SHORT_MESSAGE, Html.Escape(ad.Message));
						else
							buf = buf.Replace(SHORT_MESSAGE, ad.Message);
					}
					if (buf.Contains(MESSAGE))
					{
						if (escapeForHtml)
							buf = buf.Replace(MESSAGE, Html.Escape(ad.Message));
						else
							buf = buf.Replace(MESSAGE, ad.Message);
					}
				}

				if (buf.Contains(PATH))
					buf = buf.Replace(PATH, item.Key);
				if (buf.Contains(STATE))
					buf = buf.Replace(STATE, item.MonitorState.ToString());
				if (buf.Contains(FILENAME))
					buf = buf.Replace(FILENAME, item.Data.FullPath);
				if (buf.Contains(CHANGE_TYPE))
					buf = buf.Replace(CHANGE_TYPE, item.Data.ChangeType.ToString());
				// NEW_NAME is the item's Name only for a rename; for any other change type the
				// null replacement removes the tag.
				if (buf.Contains(NEW_NAME))
					buf = buf.Replace(NEW_NAME, item.Data.ChangeType == WatcherChangeTypes.Renamed ? item.Data.Name : null);
			}
			else
			{
				// Without an item result, STATE and the messages fall back to the action data, and
				// PATH, FILENAME, CHANGE_TYPE and NEW_NAME stay in the text unreplaced.
				if (buf.Contains(STATE))
					buf = buf.Replace(STATE, ad.MonitorState.ToString());
				if (buf.Contains(SHORT_MESSAGE))
				{
					if (escapeForHtml)
						buf = buf.Replace(SHORT_MESSAGE, Html.Escape(ad.ShortMessage));
					else
						buf = buf.Replace(SHORT_MESSAGE, ad.ShortMessage);
				}
				if (buf.Contains(MESSAGE))
				{
					if (escapeForHtml)
						buf = buf.Replace(MESSAGE, Html.Escape(ad.Message));
					else
						buf = buf.Replace(MESSAGE, ad.Message);
				}
			}

			return buf;
		}

		/// <summary>
		/// Per-item watcher fill: only PATH, from the Key, is added to the base result tags.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, DirectoryWatcherResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.Key);

			return buf;
		}

		/// <summary>
		/// DISK uses the item's Caption, while NET_NAME and PATH both use its Key. The size, space
		/// and percentage tags are preformatted strings of the item.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, DiskSpaceResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(DISK))
				buf = buf.Replace(DISK, item.Caption);
			if (buf.Contains(NET_NAME))
				buf = buf.Replace(NET_NAME, item.Key);
			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.Key);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, item.SizeString);
			if (buf.Contains(USED_SPACE))
				buf = buf.Replace(USED_SPACE, item.UsedSpaceString);
			if (buf.Contains(USED_SPACE_PERCENT))
				buf = buf.Replace(USED_SPACE_PERCENT, item.PercentUsedString);
			if (buf.Contains(FREE_SPACE))
				buf = buf.Replace(FREE_SPACE, item.FreeSpaceString);
			if (buf.Contains(FREE_SPACE_PERCENT))
				buf = buf.Replace(FREE_SPACE_PERCENT, item.PercentFreeString);
			if (buf.Contains(LAST_KNOWN_USED_SPACE))
				buf = buf.Replace(LAST_KNOWN_USED_SPACE, item.LastKnownUsedSpaceString);
			if (buf.Contains(DELTA_SIZE))
				buf = buf.Replace(DELTA_SIZE, item.DeltaSizeString);
			if (buf.Contains(DELTA_PERCENT))
				buf = buf.Replace(DELTA_PERCENT, item.DeltaPercentString);
			if (buf.Contains(THRESHOLD))
				buf = buf.Replace(THRESHOLD, item.Threshold);

			return buf;
		}

		/// <summary>
		/// Disk-space summary variant. Compared with the directory-size one, it also offers days
		/// remaining and an estimated full date. A null crh empties every consumption-rate tag, and
		/// buf must be non-null.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, DiskSpaceResultItem item, DiskSpaceSummaryReportTemplateOptionsCfg optionsCfg, ConsumptionRateHelper crh, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags(hostCfg, item, buf, escapeForHtml);

			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, optionsCfg.DateCriteriaCfg.ToString());
			if (buf.Contains(CONSUMPTION_RATE_DAYS_REMAINING))
				buf = buf.Replace(CONSUMPTION_RATE_DAYS_REMAINING, crh != null ? crh.NumberOfDaysRemaining : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_ESTIMATED_FULL_DATE))
				buf = buf.Replace(CONSUMPTION_RATE_ESTIMATED_FULL_DATE, crh != null ? crh.EstimatedFullDate : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_HOURLY))
				buf = buf.Replace(CONSUMPTION_RATE_HOURLY, crh != null ? crh.HourlyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_DAILY))
				buf = buf.Replace(CONSUMPTION_RATE_DAILY, crh != null ? crh.DailyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_WEEKLY))
				buf = buf.Replace(CONSUMPTION_RATE_WEEKLY, crh != null ? crh.WeeklyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_MONTHLY))
				buf = buf.Replace(CONSUMPTION_RATE_MONTHLY, crh != null ? crh.MonthlyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_QUARTERLY))
				buf = buf.Replace(CONSUMPTION_RATE_QUARTERLY, crh != null ? crh.QuarterlyCR : String.Empty);
			if (buf.Contains(CONSUMPTION_RATE_YEARLY))
				buf = buf.Replace(CONSUMPTION_RATE_YEARLY, crh != null ? crh.YearlyCR : String.Empty);

			return buf;
		}

		/// <summary>
		/// File-count fill; every value is a preformatted string of the item except PATH, which is
		/// the item's Key.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, FileCountResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.Key);
			if (buf.Contains(DIRECTORY_SIZE))
				buf = buf.Replace(DIRECTORY_SIZE, item.DirectorySizeString);
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, item.FileCountString);
			if (buf.Contains(SUB_DIRECTORY_COUNT))
				buf = buf.Replace(SUB_DIRECTORY_COUNT, item.SubDirectoryCountString);
			if (buf.Contains(LAST_KNOWN_FILE_COUNT))
				buf = buf.Replace(LAST_KNOWN_FILE_COUNT, item.LastKnownFileCountString);
			if (buf.Contains(THRESHOLD))
				buf = buf.Replace(THRESHOLD, item.Threshold);

			return buf;
		}

		/// <summary>
		/// For file-size results, MASK is the item's Key. The file tags are then derived from
		/// item.FileName through System.IO.FileInfo, which works on the path string and throws for
		/// a null or empty name.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, FileSizeResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, item.Key);

			// The base overload has already turned NAME into the host's short display name, so
			// this step fills only LOG, FULLNAME, FILENAME and PATH from the file. For example,
			// C:\Logs\app.log gives FILENAME app.log and PATH C:\Logs.
			buf = ReplaceTags(new FileInfo(item.FileName), buf);

			if (buf.Contains(FILE_SIZE))
				buf = buf.Replace(FILE_SIZE, item.SizeString);
			if (buf.Contains(DELTA_SIZE))
				buf = buf.Replace(DELTA_SIZE, item.DeltaFileSizeString);
			if (buf.Contains(DELTA_PERCENT))
				buf = buf.Replace(DELTA_PERCENT, item.DeltaFileSizePercentString);
			if (buf.Contains(LAST_KNOWN_FILE_SIZE))
				buf = buf.Replace(LAST_KNOWN_FILE_SIZE, item.LastKnownSizeString);
			if (buf.Contains(THRESHOLD))
				buf = buf.Replace(THRESHOLD, item.Threshold);

			return buf;
		}

		/// <summary>
		/// DISK and NET_NAME both take the Key, and SMART repeats the result's Message without
		/// escaping.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, SmartResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(DISK))
				buf = buf.Replace(DISK, item.Key);
			if (buf.Contains(NET_NAME))
				buf = buf.Replace(NET_NAME, item.Key);
			if (buf.Contains(SMART))
				buf = buf.Replace(SMART, item.Message);

			return buf;
		}

		/// <summary>
		/// ROUND_TRIP_TIME comes from the ToDetailString extension on the measured round-trip
		/// TimeSpan.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, PingResult item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(ROUND_TRIP_TIME))
				buf = buf.Replace(ROUND_TRIP_TIME, item.RoundTripTimeSpan.ToDetailString());

			return buf;
		}

		/// <summary>
		/// VALUE is the item's Value with its default ToString, inserted without escaping.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, PerformanceCounterResult item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(VALUE))
				buf = buf.Replace(VALUE, item.Value.ToString());

			return buf;
		}

		/// <summary>
		/// The summary-report variant adds only DATE_RANGE from the options' date criteria. buf
		/// must be non-null, since the first call's result is used unchecked.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, PingResult item, PingSummaryReportTemplateOptionsCfg optionsCfg, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags(hostCfg, item, buf, escapeForHtml);

			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, optionsCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Same DATE_RANGE addition as the ping summary, for performance counters; buf must be
		/// non-null.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, PerformanceCounterResult item, PerformanceCounterSummaryReportTemplateOptionsCfg optionsCfg, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags(hostCfg, item, buf, escapeForHtml);

			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, optionsCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Only the CPU name is escaped when escapeForHtml is set. Loads get a percent sign
		/// appended, so an AverageLoad of 37 gives 37%. CPU_USED repeats the average used for
		/// CPU_AVERAGE, and CPU_FREE uses FreeAverageLoad.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, CpuResult result, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)result, buf, escapeForHtml);

			if (buf.Contains(CPU_NAME))
                if (escapeForHtml)
				    buf = buf.Replace(CPU_NAME, Html.Escape(result.Detail.Name));
                else
                    buf = buf.Replace(CPU_NAME, result.Detail.Name);
			if (buf.Contains(CPU_ARCHITECTURE))
				buf = buf.Replace(CPU_ARCHITECTURE, result.Detail.Architecture);
			if (buf.Contains(CPU_CLOCK_SPEED))
				buf = buf.Replace(CPU_CLOCK_SPEED, result.Detail.MaxClockSpeed.ToString());
			if (buf.Contains(CPU_CORES))
				buf = buf.Replace(CPU_CORES, result.Detail.NumberOfCores.ToString());
			if (buf.Contains(CPU_AVERAGE))
				buf = buf.Replace(CPU_AVERAGE, result.AverageLoad + "%");
			if (buf.Contains(CPU_MAXIMUM))
				buf = buf.Replace(CPU_MAXIMUM, result.MaxLoad + "%");
			if (buf.Contains(CPU_USED))
				buf = buf.Replace(CPU_USED, result.AverageLoad + "%");
			if (buf.Contains(CPU_FREE))
				buf = buf.Replace(CPU_FREE, result.FreeAverageLoad + "%");

			return buf;
		}

		/// <summary>
		/// CPU summary variant: DATE_RANGE from the options' date criteria is the only addition;
		/// buf must be non-null.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, CpuResult item, CpuSummaryReportTemplateOptionsCfg optionsCfg, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags(hostCfg, item, buf, escapeForHtml);

			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, optionsCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// MEMORY_FREE is derived as 100 minus Load, so a Load of 62 gives MEMORY_USED 62% and
		/// MEMORY_FREE 38%.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, MemoryResult result, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)result, buf, escapeForHtml);

			if (buf.Contains(MEMORY_USED))
				buf = buf.Replace(MEMORY_USED, result.Load + "%");
			if (buf.Contains(MEMORY_FREE))
				buf = buf.Replace(MEMORY_FREE, (100 - result.Load) + "%");

			return buf;
		}

		/// <summary>
		/// Memory summary variant; only DATE_RANGE is added, and buf must be non-null.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, MemoryResult item, MemorySummaryReportTemplateOptionsCfg optionsCfg, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags(hostCfg, item, buf, escapeForHtml);

			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, optionsCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Base for report actions. {HOST} has no constant and is replaced here directly, using the
		/// HTML host list when escapeForHtml is set. Unlike monitor actions, no container or
		/// HostReplacementTag step runs.
		/// </summary>
		public static string ReplaceTags(ReportActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.ReportCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.ReportCfg.BaseCfg.Definition.Name);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", escapeForHtml ? ad.HtmlHostsString : ad.HostsString);

			return buf;
		}

		/// <summary>
		/// Same pattern as the report-action overload, but names are read through SummaryReportCfg.
		/// NAME is the wrapped ReportCfg's name, and OBJECT_TYPE is the summary definition's name.
		/// </summary>
		public static string ReplaceTags(SummaryReportActionData ad, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if(buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.SummaryReportCfg.ReportCfg.Name);
			if(buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.SummaryReportCfg.Definition.Name);
			if(buf.Contains("{HOST}"))
				if(escapeForHtml)
					buf = buf.Replace("{HOST}", ad.HtmlHostsString);
				else
					buf = buf.Replace("{HOST}", ad.HostsString);

			return buf;
		}

		/// <summary>
		/// TEMPLATE is filled first from the item's template. Then the overload picked by the
		/// compile-time type of item.Result fills the host and result tags.
		/// </summary>
		public static string ReplaceTags(SummaryReportItem item, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			if(buf.Contains(TEMPLATE))
				buf = buf.Replace(TEMPLATE, item.TemplateCfg.Name);

			return ReplaceTags(item.HostCfg, item.Result, buf, escapeForHtml);
		}

		/// <summary>
		/// Variant keyed by template instead of host. NAME is the template's name, and no host or
		/// date tags are filled. buf must be non-null, since it is not checked.
		/// </summary>
		public static string ReplaceTags(TemplateCfg templateCfg, MonitorResult item, string buf, bool escapeForHtml)
		{
			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, templateCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, templateCfg.BaseCfg.Definition.Name);
			if (buf.Contains(STATE))
				buf = buf.Replace(STATE, item.MonitorState.ToString());
			if (buf.Contains(MESSAGE))
				if (escapeForHtml)
					buf = buf.Replace(MESSAGE, Html.Escape(item.Message));
				else
					buf = buf.Replace(MESSAGE, item.Message);
			if(buf.Contains(START_TIME))
				buf = buf.Replace(START_TIME, item.StartTimeString);
			if(buf.Contains(END_TIME))
				buf = buf.Replace(END_TIME, item.EndTimeString);
			if(buf.Contains(DURATION))
				buf = buf.Replace(DURATION, item.DurationString);

			return buf;
		}

		//Note: This is a child template in a top level report.
		public static string ReplaceTags(Dats dats, DirectorySizeResultItem item, MyDirectoryInfo myDirInfo, string buf)
		{
			// STATE and MESSAGE come from the result item, and the message is inserted unescaped.
			// Every other tag goes to the private overload, which receives the item's drive and
			// root directory; myDirInfo may be null to mean the root itself.
			if (buf.Contains(STATE))
				buf = buf.Replace(STATE, item.MonitorState.ToString());
			if (buf.Contains(MESSAGE))
				buf = buf.Replace(MESSAGE, item.Message);

			return ReplaceTags(dats, item.MyDriveInfo, item.CBDirectoryInfo, myDirInfo, buf);
		}

		/// <summary>
		/// Fills drive and directory tags for one directory below a root. When myDirInfo is null,
		/// the root's own figures supply the size and count tags.
		/// </summary>
		private static string ReplaceTags(Dats dats, MyDriveInfo myDriveInfo, MyDirectoryInfo myRootDirInfo, MyDirectoryInfo myDirInfo, string buf)
		{
			MyDirectoryInfo workingMyDirInfo = myDirInfo != null ? myDirInfo : myRootDirInfo;

			// Host tags are filled from the drive's share server rather than from a HostCfg.
			buf = HostReplacementTag.ReplaceTags(dats, buf, myDriveInfo.Share.Server);

			if (buf.Contains(NET_NAME))
				buf = buf.Replace(NET_NAME, myDriveInfo.Share.NetName);
			// PATH is made relative to the root. A null myDirInfo gives the root's full
			// AccessPath, and the root itself gives .\. Otherwise the root prefix is cut off, plus
			// one more character for the separator when the root has no trailing backslash.
			if (buf.Contains(PATH))
			{
				string absolutePath;

				if(myDirInfo == null)
				{
					//It is the root!
					absolutePath = myRootDirInfo.AccessPath;
				}
				else if(myRootDirInfo == myDirInfo)
				{
					// It is the root!
					absolutePath = ".\\";
				}
				else if(myRootDirInfo.AccessPath.EndsWith("\\"))
				{
					// Root ending in a backslash: for root C:\ and directory C:\Temp, three
					// characters are removed, leaving Temp. The directory's AccessPath must be at
					// least as long as the removed count, or String.Remove throws
					// ArgumentOutOfRangeException.
					absolutePath = myDirInfo.AccessPath.Remove(0, myRootDirInfo.AccessPath.Length);
				}
				else
				{
					// Root without a trailing backslash: for root C:\Data and directory
					// C:\Data\Logs, 7 + 1 = 8 characters are removed, leaving Logs.
					absolutePath = myDirInfo.AccessPath.Remove(0, (myRootDirInfo.AccessPath.Length + 1)); 
				}

				buf = buf.Replace(PATH, absolutePath);
			}
			if (buf.Contains(DIRECTORY_SIZE))
				buf = buf.Replace(DIRECTORY_SIZE, ServerManager.Lib.Formatting.BinarySize.Format(workingMyDirInfo.Size));
			if (buf.Contains(DIRECTORY_SIZE_PERCENT))
			{
				// The percentage is taken against the drive's Capacity by GetPercentOf and written
				// as a whole number with a percent sign, for example 25%.
				int percentOfRoot = workingMyDirInfo.GetPercentOf(myDriveInfo.Capacity);
				buf = buf.Replace(DIRECTORY_SIZE_PERCENT, string.Format("{0}%", percentOfRoot.ToString()));
			}
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, workingMyDirInfo.FileCount.ToString());
			if (buf.Contains(SUB_DIRECTORY_COUNT))
				buf = buf.Replace(SUB_DIRECTORY_COUNT, workingMyDirInfo.SubDirectoryCount.ToString());
			// From here on the tags describe the drive, not the directory. SIZE is the drive
			// capacity, and the free and used figures are drive values formatted by BinarySize or
			// written as percentages.
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, ServerManager.Lib.Formatting.BinarySize.Format(myDriveInfo.Capacity));
			if (buf.Contains(FREE_SPACE))
				buf = buf.Replace(FREE_SPACE, ServerManager.Lib.Formatting.BinarySize.Format(myDriveInfo.Free));
			if (buf.Contains(FREE_SPACE_PERCENT))
				buf = buf.Replace(FREE_SPACE_PERCENT, String.Format("{0}%", myDriveInfo.PercentFree));
			if (buf.Contains(USED_SPACE))
				buf = buf.Replace(USED_SPACE, ServerManager.Lib.Formatting.BinarySize.Format(myDriveInfo.Used));
			if (buf.Contains(USED_SPACE_PERCENT))
				buf = buf.Replace(USED_SPACE_PERCENT, String.Format("{0}%", myDriveInfo.PercentUsed));

			return buf;
		}

		/// <summary>
		/// {HOST} always receives the plain host list here, while PATH switches to the HTML path
		/// list when escapeForHtml is set. The path and user filters are inserted as given.
		/// </summary>
		public static string ReplaceTags(AccessPermissionsReportActionData ad, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if(buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.AccessPermissionsReportCfg.ReportCfg.Name);
			if(buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.AccessPermissionsReportCfg.Definition.Name);
			if(buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if(buf.Contains(PATH))
				if(escapeForHtml)
					buf = buf.Replace(PATH, ad.PathsHtmlString);
				else
					buf = buf.Replace(PATH, ad.PathsString);
			if(buf.Contains(PATH_FILTER))
				buf = buf.Replace(PATH_FILTER, ad.PathFilter);
			if (buf.Contains(USER_FILTER))
				buf = buf.Replace(USER_FILTER, ad.UserFilter);

			return buf;
		}

		/// <summary>
		/// The item's path, user, flags, types and mask go in as given; escapeForHtml does not
		/// change this overload's output.
		/// </summary>
		public static string ReplaceTags(AccessPermissionsReportItem item, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.Path);
			if (buf.Contains(USER))
				buf = buf.Replace(USER, item.User);
			if (buf.Contains(ACCESS_FLAGS))
				buf = buf.Replace(ACCESS_FLAGS, item.AceFlags);
			if(buf.Contains(ACCESS_TYPES))
				buf = buf.Replace(ACCESS_TYPES, item.AceType);
			if(buf.Contains(PERMISSIONS))
				buf = buf.Replace(PERMISSIONS, item.AccessMask);

			return buf;
		}

		/// <summary>
		/// Duplicate-files report action: the same pattern as the access-permissions one, with
		/// {HOST} plain and PATH switching to the HTML path list.
		/// </summary>
		public static string ReplaceTags(DuplicateFilesReportActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.DuplicateFilesReportCfg.ReportCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.DuplicateFilesReportCfg.Definition.Name);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(PATH))
				if(escapeForHtml)
					buf = buf.Replace(PATH, ad.PathsHtmlString);
				else
					buf = buf.Replace(PATH, ad.PathsString);

			return buf;
		}

		/// <summary>
		/// NAME and FILENAME both get the file name. Placeholder values blank a column: a Count of
		/// 1 or less leaves FILE_COUNT empty, a Size of UInt64.MaxValue leaves SIZE empty, and a
		/// ModifiedDate with zero ticks, the default DateTime, leaves DATE and TIME empty.
		/// </summary>
		public static string ReplaceTags(DuplicateFilesReportItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, item.FileName);
			if(buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, item.FileName);
			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.Path);
			if (buf.Contains(FULLNAME))
				buf = buf.Replace(FULLNAME, item.FullPath);
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, item.Count > 1 ? item.Count.ToString() : String.Empty);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, item.Size < UInt64.MaxValue ? ServerManager.Lib.Formatting.BinarySize.Format(item.Size) : String.Empty);
			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.ModifiedDate.Ticks > 0 ? item.ModifiedDate.ToShortDateString() : String.Empty);
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.ModifiedDate.Ticks > 0 ? item.ModifiedDate.ToLongTimeString() : String.Empty);

			return buf;
		}

		/// <summary>
		/// File-extension report action; besides the shared report-style tags, EXTENSION is taken
		/// from ad.Extension.
		/// </summary>
		public static string ReplaceTags(FileExtensionReportActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.FileExtensionReportCfg.ReportCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.FileExtensionReportCfg.Definition.Name);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(PATH))
				if(escapeForHtml)
					buf = buf.Replace(PATH, ad.PathsHtmlString);
				else
					buf = buf.Replace(PATH, ad.PathsString);
			if (buf.Contains(EXTENSION))
				buf = buf.Replace(EXTENSION, ad.Extension);

			return buf;
		}

		public static string ReplaceTags(FileExtensionReportItem item, string buf, bool escapeForHtml)
		{
			// There is no item template for this report pertaining to the FileExtensionReportItem.

			return buf;
		}

		/// <summary>
		/// buf must be non-null here. FILE_COUNT uses the count's default ToString, and SIZE uses
		/// the item's preformatted size.
		/// </summary>
		public static string ReplaceTags(FileExtensionListItem item, string buf, bool escapeForHtml)
		{
			if (buf.Contains(EXTENSION))
				buf = buf.Replace(EXTENSION, item.Extension);
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, item.FileCount.ToString());
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, item.SizeString);

			return buf;
		}

		/// <summary>
		/// PATH is the directory entry's FullPath and FILENAME the file entry's fileName, read
		/// through the item's di and fi members; buf must be non-null.
		/// </summary>
		public static string ReplaceTags(FileExtensionDetailListItem item, string buf, bool escapeForHtml)
		{
			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.di.FullPath);
			if (buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, item.fi.fileName);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, item.fi.SizeString);

			return buf;
		}

		/// <summary>
		/// Largest-files report action: the same shape as the other disk report actions, with PATH
		/// switching to the HTML path list when escaping.
		/// </summary>
		public static string ReplaceTags(LargestFilesReportActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.LargestFilesReportCfg.ReportCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.LargestFilesReportCfg.Definition.Name);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(PATH))
				if(escapeForHtml)
					buf = buf.Replace(PATH, ad.PathsHtmlString);
				else
					buf = buf.Replace(PATH, ad.PathsString);

			return buf;
		}

		/// <summary>
		/// DATE, TIME and SIZE are filled before the FileInfo step, so they keep this item's
		/// values, and the later step can only reach the tags still left. A ModifiedDate with zero
		/// ticks leaves DATE and TIME empty.
		/// </summary>
		public static string ReplaceTags(LargestFilesReportItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.ModifiedDate.Ticks > 0 ? item.ModifiedDate.ToShortDateString() : String.Empty);
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.ModifiedDate.Ticks > 0 ? item.ModifiedDate.ToLongTimeString() : String.Empty);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, ServerManager.Lib.Formatting.BinarySize.Format(item.Size));

			buf = ReplaceTags(item.FileInfo, buf);

			return buf;
		}

		/// <summary>
		/// Recently-accessed-files report action, built the same way as the largest-files one.
		/// </summary>
		public static string ReplaceTags(RecentlyAccessedFilesReportActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.RecentlyAccessedFilesReportCfg.ReportCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.RecentlyAccessedFilesReportCfg.Definition.Name);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(PATH))
				if(escapeForHtml)
					buf = buf.Replace(PATH, ad.PathsHtmlString);
				else
					buf = buf.Replace(PATH, ad.PathsString);

			return buf;
		}

		/// <summary>
		/// Same order as the largest-files item, but DATE and TIME come from AccessedDate, which is
		/// blanked when its ticks are zero.
		/// </summary>
		public static string ReplaceTags(RecentlyAccessedFilesReportItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.AccessedDate.Ticks > 0 ? item.AccessedDate.ToShortDateString() : String.Empty);
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.AccessedDate.Ticks > 0 ? item.AccessedDate.ToLongTimeString() : String.Empty);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, ServerManager.Lib.Formatting.BinarySize.Format(item.Size));

			buf = ReplaceTags(item.FileInfo, buf);

			return buf;
		}

		/// <summary>
		/// Least-accessed-files report action, built the same way as the other disk report actions.
		/// </summary>
		public static string ReplaceTags(LeastAccessedFilesReportActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, ad.LeastAccessedFilesReportCfg.ReportCfg.Name);
			if (buf.Contains(OBJECT_TYPE))
				buf = buf.Replace(OBJECT_TYPE, ad.LeastAccessedFilesReportCfg.Definition.Name);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(PATH))
				if(escapeForHtml)
					buf = buf.Replace(PATH, ad.PathsHtmlString);
				else
					buf = buf.Replace(PATH, ad.PathsString);

			return buf;
		}

		/// <summary>
		/// Same as the recently-accessed item: AccessedDate supplies DATE and TIME, SIZE is filled,
		/// and then the FileInfo step fills the rest.
		/// </summary>
		public static string ReplaceTags(LeastAccessedFilesReportItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.AccessedDate.Ticks > 0 ? item.AccessedDate.ToShortDateString() : String.Empty);
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.AccessedDate.Ticks > 0 ? item.AccessedDate.ToLongTimeString() : String.Empty);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, ServerManager.Lib.Formatting.BinarySize.Format(item.Size));

			buf = ReplaceTags(item.FileInfo, buf);

			return buf;
		}

		/// <summary>
		/// Directory-level fill: PATH is the AccessPath, SIZE is formatted by BinarySize, and the
		/// counts use their default ToString. buf must be non-null.
		/// </summary>
		public static string ReplaceTags(MyDirectoryInfo item, string buf)
		{
			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.AccessPath);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, ServerManager.Lib.Formatting.BinarySize.Format(item.Size));
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, item.FileCount.ToString());
			if (buf.Contains(SUB_DIRECTORY_COUNT))
				buf = buf.Replace(SUB_DIRECTORY_COUNT, item.SubDirectoryCount.ToString());

			return buf;
		}

		/// <summary>
		/// Fill for callers that hold plain strings rather than result objects. DATE and TIME share
		/// one clock reading in the current culture, and host tags go through HostReplacementTag
		/// with the given host. A null name, path or extension removes its tag, since Replace
		/// treats null as empty.
		/// </summary>
		public static string ReplaceTags(Dats dats, string name, string host, string path, string extension, string buf)
		{
			if (buf == null)
				return null;

			DateTime dt = DateTime.Now;

			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, name);
			if(buf.Contains(DATE))
				buf = buf.Replace(DATE, dt.ToShortDateString());
			if(buf.Contains(TIME))
				buf = buf.Replace(TIME, dt.ToLongTimeString());

			buf = HostReplacementTag.ReplaceTags(dats, buf, host);

			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, path);
			if (buf.Contains(EXTENSION))
				buf = buf.Replace(EXTENSION, extension);

			if (buf.Contains(LOCALHOST))
				buf = buf.Replace(LOCALHOST, Environment.MachineName);

			return buf;
		}

		public static string ReplaceTags(Dats dats, string name, string host, ulong tempDirCount, ulong totalSize, ulong fileCount, ulong dirCount, string buf)
		{
			// The host is passed as both host and path, and the extension as empty, so PATH shows
			// the host text and EXTENSION is removed. The null check that follows still covers a
			// null buf, because the inner overload returns null for it.
			buf = ReplaceTags(dats, name, host, host, string.Empty, buf);

			if (buf == null)
				return null;

			// DIRECTORY_COUNT takes tempDirCount, SUB_DIRECTORY_COUNT takes dirCount, and SIZE is
			// totalSize formatted by BinarySize.
			if (buf.Contains(DIRECTORY_COUNT))
				buf = buf.Replace(DIRECTORY_COUNT, tempDirCount.ToString());
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, ServerManager.Lib.Formatting.BinarySize.Format(totalSize));
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, fileCount.ToString());
			if (buf.Contains(SUB_DIRECTORY_COUNT))
				buf = buf.Replace(SUB_DIRECTORY_COUNT, dirCount.ToString());

			return buf;
		}

		/// <summary>
		/// For temp-file results, SIZE, FILE_COUNT and SUB_DIRECTORY_COUNT report what was deleted,
		/// and DIRECTORY_COUNT gives the number of temporary directories. buf must be non-null.
		/// </summary>
		public static string ReplaceTags(ServerManager.Lib.Monitors.TempFiles.TempFilesResult result, string buf)
		{
			if (buf.Contains(DIRECTORY_COUNT))
				buf = buf.Replace(DIRECTORY_COUNT, result.NumberOfTemporaryDirectoriesString);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, result.SizeOfFilesDeletedString);
			if (buf.Contains(FILE_COUNT))
				buf = buf.Replace(FILE_COUNT, result.NumberOfFilesDeletedString);
			if (buf.Contains(SUB_DIRECTORY_COUNT))
				buf = buf.Replace(SUB_DIRECTORY_COUNT, result.NumberOfSubDirectoriesDeletedString);

			return buf;
		}

		/// <summary>
		/// File consolidation action: the tags of the target result are filled as well, in HTML and
		/// in plain text.
		/// </summary>
		public static string ReplaceTags(FileConsolidationActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null) return null;

			// The monitor fill runs first, so NAME, STATE and the message tags come from the
			// action. The target result then fills only the tags still present, such as PATH and
			// the copy and delete figures.
			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			buf = ReplaceTags(ad.Container.HostCfg, ad.Result.Target, buf, escapeForHtml);

			return buf;
		}

		/// <summary>
		/// DIRECTORY_SIZE here is the item's overall SizeString; the copied and deleted tags come
		/// from separate count and size strings.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, FileConsolidationResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, item.Key);

			if (buf.Contains(FILE_COUNT_COPIED))
				buf = buf.Replace(FILE_COUNT_COPIED, item.NumberOfFilesCopiedString);
			if (buf.Contains(FILE_SIZE_COPIED))
				buf = buf.Replace(FILE_SIZE_COPIED, item.SizeOfFilesCopiedString);
			if (buf.Contains(FILE_COUNT_DELETED))
				buf = buf.Replace(FILE_COUNT_DELETED, item.NumberOfFilesDeletedString);
			if (buf.Contains(FILE_SIZE_DELETED))
				buf = buf.Replace(FILE_SIZE_DELETED, item.SizeOfFilesDeletedString);
			if (buf.Contains(DIRECTORY_SIZE))
				buf = buf.Replace(DIRECTORY_SIZE, item.SizeString);

			return buf;
		}

		/// <summary>
		/// Works like the file-size overload: MASK is the Key, the file tags come from
		/// item.FileName through FileInfo, and TIME_SPAN is the item's idle-time string.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, IdleFileResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, item.Key);

			buf = ReplaceTags(new FileInfo(item.FileName), buf);

			if (buf.Contains(TIME_SPAN))
				buf = buf.Replace(TIME_SPAN, item.IdleTimeSpanString);

			return buf;
		}

		/// <summary>
		/// Certificate fields (thumbprint, issuer, subject, expiration date, friendly name) are
		/// inserted as given, without HTML escaping.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, WindowsSslCertExpirationResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(THUMBPRINT))
				buf = buf.Replace(THUMBPRINT, item.Thumbprint);
			if (buf.Contains(ISSUED_BY))
				buf = buf.Replace(ISSUED_BY, item.IssuedBy);
			if (buf.Contains(ISSUED_TO))
				buf = buf.Replace(ISSUED_TO, item.IssuedTo);
			if (buf.Contains(EXPIRATION_DATE))
				buf = buf.Replace(EXPIRATION_DATE, item.ExpirationDateString);
			if (buf.Contains(FRIENDLY_NAME))
				buf = buf.Replace(FRIENDLY_NAME, item.FriendlyName);

			return buf;
		}

		/// <summary>
		/// Same certificate fields as the SSL overload, plus MASK from the Key and FILENAME from
		/// the item's FileName string.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, ServerManager.Lib.Monitors.DigitalSignatureExpiration.DigitalSignatureExpirationResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, item.Key);
			if(buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, item.FileName);
			if (buf.Contains(THUMBPRINT))
				buf = buf.Replace(THUMBPRINT, item.Thumbprint);
			if (buf.Contains(ISSUED_BY))
				buf = buf.Replace(ISSUED_BY, item.IssuedBy);
			if (buf.Contains(ISSUED_TO))
				buf = buf.Replace(ISSUED_TO, item.IssuedTo);
			if (buf.Contains(EXPIRATION_DATE))
				buf = buf.Replace(EXPIRATION_DATE, item.ExpirationDateString);
			if (buf.Contains(FRIENDLY_NAME))
				buf = buf.Replace(FRIENDLY_NAME, item.FriendlyName);

			return buf;
		}
	
		/// <summary>
		/// USER is the Key, and LOCKED is IsLocked.ToString, which gives True or False.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, AccountLockoutResultItem item, string buf, bool escapeForHtml)
		{
			if(buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if(buf.Contains(USER))
				buf = buf.Replace(USER, item.Key);
			if(buf.Contains(LOCKED))
				buf = buf.Replace(LOCKED, item.IsLocked.ToString());

			return buf;
		}

		/// <summary>
		/// Fills the source-free tags first, then host tags from the data provider's dats and the
		/// log's host, then LOG and FILENAME; FILENAME is the log's FullName.
		/// </summary>
		public static string ReplaceTags(IRepositoryLog repLog, string buf)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(buf);
			buf = HostReplacementTag.ReplaceTags(repLog.DataProviderCfg.Dats, buf, repLog.Host);

			if (buf.Contains(LOG))
				buf = buf.Replace(ReplacementTag.LOG, repLog.Log);
			if (buf.Contains(FILENAME))
				buf = buf.Replace(ReplacementTag.FILENAME, repLog.FullName);

			return buf;
		}

		/// <summary>
		/// For event log backups, LOG is the backed-up log's Key on top of the base result tags.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, EventLogBackupResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, item.Key);

			return buf;
		}

        /// <summary>
        /// LOG is the Key. The counts arrive as preformatted strings, and FROM is the item's
        /// DownloadFromDTString.
        /// </summary>
        public static string ReplaceTags(HostCfg hostCfg, EventLogConsolidationResultItem item, string buf, bool escapeForHtml)
        {
            if (buf == null)
                return null;

            buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

            if (buf.Contains(LOG))
                buf = buf.Replace(LOG, item.Key);
            if (buf.Contains(DOWNLOADED_COUNT))
                buf = buf.Replace(DOWNLOADED_COUNT, item.NumberOfEntriesDownloadedString);
            if (buf.Contains(DUPLICATE_COUNT))
                buf = buf.Replace(DUPLICATE_COUNT, item.NumberOfDuplicateEntriesDownloadedString);
            if (buf.Contains(FILTERED_COUNT))
                buf = buf.Replace(FILTERED_COUNT, item.NumberOfEntriesFilteredString);
            if (buf.Contains(SAVED_COUNT))
                buf = buf.Replace(SAVED_COUNT, item.NumberOfEntriesWrittenString);
            if (buf.Contains(FROM))
                buf = buf.Replace(FROM, item.DownloadFromDTString);

            return buf;
        }

		/// <summary>
		/// After the monitor fill, LOG is the configured log's name and FILTER the filter's name.
		/// </summary>
		public static string ReplaceTags(EventLogActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, ad.LogCfg.Name);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.FilterCfg.Name);

			return buf;
		}

		/// <summary>
		/// Same as the event log action, except that LOG comes from ad.LogName.
		/// </summary>
		public static string ReplaceTags(EventLogEntryNotFoundActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, ad.LogName);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.FilterCfg.Name);

			return buf;
		}
				
		/// <summary>
		/// The entry tags are filled first, so the entry's DATE, TIME, LOG, USER and MESSAGE win.
		/// The action fill afterwards reaches only what is left, such as NAME, STATE and FILTER.
		/// Swapping the two calls would put the current time and the action message in place of the
		/// entry's.
		/// </summary>
		public static string ReplaceTags(EventLogActionData ad, CBEventLogEntry entry, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(ad.Dats, entry, buf, escapeForHtml);
			buf = ReplaceTags(ad, buf, escapeForHtml);

			return buf;
		}

		/// <summary>
		/// Renders one event log entry. Host tags use the entry's own host, and DATE and TIME use
		/// the entry's timestamp rather than the clock.
		/// </summary>
		public static string ReplaceTags(Dats dats, CBEventLogEntry entry, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = HostReplacementTag.ReplaceTags(dats, buf, entry.Host);

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, entry.DateTime.ToLongTimeString());
			if (buf.Contains(LOG))
			{
				string text;

				// In HTML, the Security, Application and System logs are shown as colored div
				// blocks, and any other log name is escaped plain text. Plain output always uses
				// the raw log name.
				if(escapeForHtml)
				{
					if(entry.Log == "Security")
						text = "<div style=\"color: DarkRed\">Security</div>";
					else if(entry.Log == "Application")
						text = "<div style=\"color: DarkGreen\">Application</div>";
					else if(entry.Log == "System")
						text = "<div style=\"color: DarkBlue\">System</div>";
					else
						text = Html.Escape(entry.Log);
				}
				else
					text = entry.Log;

				buf = buf.Replace(LOG, text);
			}
			if (buf.Contains(LEVEL))
			{
				string text;

				if(escapeForHtml)
				{
					// HTML levels are colored div blocks, and an unlisted level falls back to the
					// Information block. Plain output uses the enum name, such as FailureAudit,
					// without the space the HTML label has.
					switch(entry.Level)
					{
						case EventLogEntryType.Information:
							text = "<div style=\"color: Blue\">Information</div>";
							break;
						case EventLogEntryType.Warning:
							text = "<div style=\"color: Orange\">Warning</div>";
							break;
						case EventLogEntryType.Error:
							text = "<div style=\"color: Red\">Error</div>";
							break;
						case EventLogEntryType.SuccessAudit:
							text = "<div style=\"color: Green\">Success Audit</div>";
							break;
						case EventLogEntryType.FailureAudit:
							text = "<div style=\"color: Red\">Failure Audit</div>";
							break;
						default:
							text = "<div style=\"color: Blue\">Information</div>";
							break;
					}
				}
				else
					text = entry.Level.ToString();

				buf = buf.Replace(LEVEL, text);
			}
			// SOURCE and CATEGORY are escaped through HtmlEncodeIf, while EVENT and FLAG go in as
			// ToString text without escaping.
			if (buf.Contains(SOURCE))
				buf = buf.Replace(SOURCE, HtmlEncodeIf(entry.Source.ToString(), escapeForHtml));
			if (buf.Contains(CATEGORY))
				buf = buf.Replace(CATEGORY, HtmlEncodeIf(entry.Category.ToString(), escapeForHtml));
			if (buf.Contains(ReplacementTag.EVENT))
				buf = buf.Replace(EVENT, entry.EventId.ToString());
			if (buf.Contains(USER))
			{
				// On the Security log, four event ids read the account through a dedicated entry
				// class instead of entry.User; 4767 takes AccountName, and the other three take
				// TargetAccountID. Any other id, and every other log, uses entry.User.
				if (entry.Log == "Security")
				{
					switch (entry.EventId)
					{
						case 644:
							buf = buf.Replace(USER, HtmlEncodeIf(new SecurityEntry644(entry).TargetAccountID, escapeForHtml));
							break;
						case 671:
							buf = buf.Replace(USER, HtmlEncodeIf(new SecurityEntry671(entry).TargetAccountID, escapeForHtml));
							break;
						case 4740:
							buf = buf.Replace(USER, HtmlEncodeIf(new SecurityEntry4740(entry).TargetAccountID, escapeForHtml));
							break;
						case 4767:
							buf = buf.Replace(USER, HtmlEncodeIf(new SecurityEntry4767(entry).AccountName, escapeForHtml));
							break;
						default:
							buf = buf.Replace(USER, HtmlEncodeIf(entry.User, escapeForHtml));
							break;
					}

				}
				else
					buf = buf.Replace(USER, HtmlEncodeIf(entry.User, escapeForHtml));
			}
			if (buf.Contains(MESSAGE))
				buf = buf.Replace(MESSAGE, escapeForHtml ? Html.Escape(entry.Message) : entry.Message);
			if (buf.Contains(DATA))
				buf = buf.Replace(DATA, HtmlEncodeIf(entry.DataToString(), escapeForHtml));
			if (buf.Contains(DATA_ASCII))
				buf = buf.Replace(DATA_ASCII, HtmlEncodeIf(entry.DataToAsciiString(), escapeForHtml));
			if (buf.Contains(DATA_UNICODE))
				buf = buf.Replace(DATA_UNICODE, HtmlEncodeIf(entry.DataToUnicodeString(), escapeForHtml));
			if (buf.Contains(NOTES))
				buf = buf.Replace(NOTES, escapeForHtml ? Html.Escape(entry.Notes) : entry.Notes);
			if (buf.Contains(FLAG))
				buf = buf.Replace(FLAG, entry.Flag.ToString());
			// COUNT prefers Count, then DuplicateCount, and otherwise shows 1. Count 0 with
			// DuplicateCount 3 gives 3, and both zero gives 1.
			if (buf.Contains(COUNT))
			{
				if(entry.Count > 0)
					buf = buf.Replace(COUNT, entry.Count.ToString());
                else if (entry.DuplicateCount > 0)
                    buf = buf.Replace(COUNT, entry.DuplicateCount.ToString());
                else
					buf = buf.Replace(COUNT, "1");
			}

			return buf;
		}

		/// <summary>
		/// For syslog actions, LOG is always the fixed text Syslog; FILTER is the filter's name.
		/// </summary>
		public static string ReplaceTags(SyslogActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Syslog");
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.FilterCfg.Name);

			return buf;
		}

		/// <summary>
		/// Syslog variant of the entry-not-found fill, with the same fixed LOG text.
		/// </summary>
		public static string ReplaceTags(SyslogEntryNotFoundActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Syslog");
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.FilterCfg.Name);

			return buf;
		}

		/// <summary>
		/// Same order as the event log pair: entry tags first, so the entry's date, time and
		/// message win over the action's.
		/// </summary>
		public static string ReplaceTags(SyslogActionData ad, SyslogEntry entry, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(ad.Dats, entry, buf, escapeForHtml);
			buf = ReplaceTags(ad, buf, escapeForHtml);

			return buf;
		}

		/// <summary>
		/// Syslog entries have no source, category or user tags; priority, facility, message,
		/// notes, flag and count are filled instead, and host tags use the entry's host.
		/// </summary>
		public static string ReplaceTags(Dats dats, SyslogEntry entry, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = HostReplacementTag.ReplaceTags(dats, buf, entry.Host);

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, entry.DateTime.ToLongTimeString());
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Syslog");
			if (buf.Contains(PRIORITY))
			{
				string text;

				if(escapeForHtml)
				{
					// HTML priorities are colored blocks. Notice shares Warning's orange, Error,
					// Critical, Alert and Emergency share red, and unlisted values fall back to
					// the Information block.
					switch(entry.Priority)
					{
						case Priority.Debug:
							text = "<div style=\"color: Gray\">Debug</div>";
							break;
						case Priority.Info:
							text = "<div style=\"color: Blue\">Information</div>";
							break;
						case Priority.Notice:
							text = "<div style=\"color: Orange\">Notice</div>";
							break;
						case Priority.Warning:
							text = "<div style=\"color: Orange\">Warning</div>";
							break;
						case Priority.Error:
							text = "<div style=\"color: Red\">Error</div>";
							break;
						case Priority.Critical:
							text = "<div style=\"color: Red\">Critical</div>";
							break;
						case Priority.Alert:
							text = "<div style=\"color: Red\">Alert</div>";
							break;
						case Priority.Emergency:
							text = "<div style=\"color: Red\">Emergency</div>";
							break;
						default:
							text = "<div style=\"color: Blue\">Information</div>";
							break;
					}
				}
				else
					text = entry.Priority.ToString();

				buf = buf.Replace(PRIORITY, text);
			}
			if (buf.Contains(FACILITY))
				buf = buf.Replace(FACILITY, entry.Facility.ToString());
			if (buf.Contains(MESSAGE))
				buf = buf.Replace(MESSAGE, escapeForHtml ? Html.Escape(entry.Message) : entry.Message);
			if (buf.Contains(NOTES))
				buf = buf.Replace(NOTES, escapeForHtml ? Html.Escape(entry.Notes) : entry.Notes);
			if (buf.Contains(FLAG))
				buf = buf.Replace(FLAG, entry.Flag.ToString());
			// Same COUNT rule as event log entries: Count, then DuplicateCount, else 1.
			if (buf.Contains(COUNT))
			{
				if (entry.Count > 0)
					buf = buf.Replace(COUNT, entry.Count.ToString());
				else if (entry.DuplicateCount > 0)
					buf = buf.Replace(COUNT, entry.DuplicateCount.ToString());
				else
					buf = buf.Replace(COUNT, "1");
			}

			return buf;
		}

		/// <summary>
		/// MASK is the Key, LOG is the item's FileName, and FILENAME is its Name. SIZE is the
		/// item's last known length string.
		/// </summary>
		public static string ReplaceTags(HostCfg hostCfg, TextLogConsolidationResultItem item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(hostCfg, (MonitorResult)item, buf, escapeForHtml);

			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, item.Key);
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, item.FileName);
			if (buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, item.Name);
			if (buf.Contains(DOWNLOADED_COUNT))
				buf = buf.Replace(DOWNLOADED_COUNT, item.NumberOfEntriesDownloadedString);
			if (buf.Contains(FILTERED_COUNT))
				buf = buf.Replace(FILTERED_COUNT, item.NumberOfEntriesFilteredString);
			if (buf.Contains(SAVED_COUNT))
				buf = buf.Replace(SAVED_COUNT, item.NumberOfEntriesWrittenString);
			if (buf.Contains(FROM))
				buf = buf.Replace(FROM, item.FromString);
			if (buf.Contains(SIZE))
				buf = buf.Replace(SIZE, item.LastKnownLengthString);

			return buf;
		}

		/// <summary>
		/// After the monitor fill and the mask and filter names, the matched file list fills the
		/// file tags through the private list overload. NAME has already been taken by the
		/// container name at that point.
		/// </summary>
		public static string ReplaceTags(TextLogActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, ad.MaskCfg.Name);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.FilterCfg.Name);

			buf = ReplaceTags(ad.FileNames, buf, escapeForHtml);

			return buf;
		}

		public static string ReplaceTags(TextLogEntryNotFoundActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			// LOG shows only the name part when FileName is set, so C:\Logs\app.log gives app.log;
			// otherwise it shows the configured LogName. MASK always gets LogName, and FILENAME
			// gets FileName as it is; a null FileName removes the tag.
			if (buf.Contains(LOG))
				if (!String.IsNullOrEmpty(ad.FileName))
				{
					FileInfo fi = new FileInfo(ad.FileName);
					buf = buf.Replace(LOG, fi.Name);
				}
				else
					buf = buf.Replace(LOG, ad.LogName);
			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, ad.LogName);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.FilterCfg.Name);
			if (buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, ad.FileName);

			return buf;
		}

		/// <summary>
		/// Entry tags first, action tags second, as for the event log and syslog pairs.
		/// </summary>
		public static string ReplaceTags(TextLogActionData ad, TextLogEntry entry, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags(ad.Dats, entry, buf, escapeForHtml);
			buf = ReplaceTags(ad, buf, escapeForHtml);

			return buf;
		}

		/// <summary>
		/// Text log entries carry their host as HostEx. LOG and FILENAME both receive entry.Log,
		/// FULLNAME gets entry.FullName, and the date and time come from the entry.
		/// </summary>
		public static string ReplaceTags(Dats dats, TextLogEntry entry, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = HostReplacementTag.ReplaceTags(dats, buf, entry.HostEx);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, entry.Log);
			if (buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, entry.Log);
			if (buf.Contains(FULLNAME))
				buf = buf.Replace(FULLNAME, entry.FullName);
			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, entry.DateTime.ToLongTimeString());
			if (buf.Contains(MESSAGE))
				buf = buf.Replace(MESSAGE, escapeForHtml ? Html.Escape(entry.Message) : entry.Message);
			if (buf.Contains(NOTES))
				buf = buf.Replace(NOTES, escapeForHtml ? Html.Escape(entry.Notes) : entry.Notes);
			if (buf.Contains(FLAG))
				buf = buf.Replace(FLAG, entry.Flag.ToString());

			return buf;
		}

		/// <summary>
		/// The null check comes after the base call, which already returns null for a null buf. LOG
		/// lists all the action's logs as one string.
		/// </summary>
		public static string ReplaceTags(TextLogConsolidationActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf == null)
				return null;

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, ad.LogsString);

			return buf;
		}

		/// <summary>
		/// Unlike the text-log variant, LOG here is the full FileName when set, not just its name
		/// part, and FILENAME falls back to LogName the same way. DATE_RANGE is the watched
		/// TimeSpan through ToDetailString, and EXPECTED_COUNT and COUNT are the expected and
		/// actual counts.
		/// </summary>
		public static string ReplaceTags(EntryNotFoundActionData actionData, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)actionData, buf, escapeForHtml);

			if (buf.Contains(LOG))
			{
				if (!String.IsNullOrEmpty(actionData.FileName))
					buf = buf.Replace(LOG, actionData.FileName);
				else
					buf = buf.Replace(LOG, actionData.LogName);
			}

			if (buf.Contains(MASK))
				buf = buf.Replace(MASK, actionData.LogName);

			if (buf.Contains(FILENAME))
			{
				if (!String.IsNullOrEmpty(actionData.FileName))
					buf = buf.Replace(FILENAME, actionData.FileName);
				else
					buf = buf.Replace(FILENAME, actionData.LogName);
			}
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, actionData.FilterCfg.Name);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, actionData.TimeSpan.ToDetailString());
			if (buf.Contains(EXPECTED_COUNT))
				buf = buf.Replace(EXPECTED_COUNT, actionData.ExpectedCount.ToString());
			if (buf.Contains(COUNT))
				buf = buf.Replace(COUNT, actionData.ActualCount.ToString());

			return buf;
		}

		/// <summary>
		/// Viewer actions take host, log and filter as plain strings. DATE_RANGE joins two
		/// DateTimes built from the stored tick counts with a spaced hyphen, each in the current
		/// culture's default format. Tick values outside DateTime's range make the constructor
		/// throw.
		/// </summary>
		public static string ReplaceTags(EventLogViewerActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.Host);
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, ad.Log);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.Filter);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, String.Format("{0} - {1}", new DateTime(ad.FromTicks), new DateTime(ad.ToTicks)));

			return buf;
		}

		/// <summary>
		/// Syslog viewer: same as the event log viewer, but LOG is the fixed text Syslog.
		/// </summary>
		public static string ReplaceTags(SyslogViewerActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.Host);
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Syslog");
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.Filter);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, String.Format("{0} - {1}", new DateTime(ad.FromTicks), new DateTime(ad.ToTicks)));

			return buf;
		}

		/// <summary>
		/// Text log viewer: LOG and FILENAME both receive ad.Log; the rest matches the other
		/// viewers.
		/// </summary>
		public static string ReplaceTags(TextLogViewerActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceCommonTags(ad, buf, escapeForHtml);

			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.Host);
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, ad.Log);
			if (buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, ad.Log);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.Filter);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, String.Format("{0} - {1}", new DateTime(ad.FromTicks), new DateTime(ad.ToTicks)));

			return buf;
		}

		/// <summary>
		/// Security-log report: after the report-action fill, LOG is the fixed text Security and
		/// DATE_RANGE is the report's date criteria. buf must be non-null, since the base call's
		/// result is used unchecked.
		/// </summary>
		public static string ReplaceTags(FailedLogonsReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.FailedLogonsReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Same pattern as the failed-logons report, reading the date criteria from the
		/// success-logons configuration.
		/// </summary>
		public static string ReplaceTags(SuccessLogonsReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.SuccessLogonsReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Same Security-log pattern, for the account-lockout report configuration.
		/// </summary>
		public static string ReplaceTags(AccountLockoutReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.AccountLockoutReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// DATE and TIME are the lock time, from preformatted strings, and LOCKED is X while still
		/// locked out and empty otherwise. Text fields are escaped through HtmlEncodeIf; the counts
		/// and unlock time are not.
		/// </summary>
		public static string ReplaceTags(AccountLockoutEntry item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.LockedDateString);
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.LockedTimeString);
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", HtmlEncodeIf(item.Entry.DisplayHost, escapeForHtml));
			if (buf.Contains(LOCKED))
				buf = buf.Replace(LOCKED, item.LockedOut ? "X" : string.Empty);
			if (buf.Contains(USER))
				buf = buf.Replace(USER, HtmlEncodeIf(item.Account, escapeForHtml));
			if (buf.Contains(CALLER_HOST))
				buf = buf.Replace(CALLER_HOST, HtmlEncodeIf(item.CallerComputerName, escapeForHtml));
			if (buf.Contains(UNLOCKED_BY))
				buf = buf.Replace(UNLOCKED_BY, HtmlEncodeIf(item.LastUnlockedBy, escapeForHtml));
			if (buf.Contains(UNLOCK_DATE_TIME))
				buf = buf.Replace(UNLOCK_DATE_TIME, item.LastTimeUnlockedString);
			if (buf.Contains(LOCK_COUNT))
				buf = buf.Replace(LOCK_COUNT, item.TimesLocked.ToString());
			if (buf.Contains(UNLOCK_COUNT))
				buf = buf.Replace(UNLOCK_COUNT, item.TimesUnlocked.ToString());
			return buf;
		}

		/// <summary>
		/// Same Security-log pattern, for the account-management report configuration.
		/// </summary>
		public static string ReplaceTags(AccountManagementReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.AccountManagementReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Date and time come from the underlying event entry. User, domain, caller and description
		/// fields are escaped through HtmlEncodeIf, and CALLER_HOST is the caller's workstation.
		/// </summary>
		public static string ReplaceTags(AccountManagementEntry item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.Entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.Entry.DateTime.ToLongTimeString());
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", HtmlEncodeIf(item.Entry.DisplayHost, escapeForHtml));
			if (buf.Contains(EVENT))
				buf = buf.Replace(EVENT, item.Entry.EventId.ToString());
			if (buf.Contains(DESCRIPTION))
				buf = buf.Replace(DESCRIPTION, HtmlEncodeIf(item.Description, escapeForHtml));
			if (buf.Contains(USER))
				buf = buf.Replace(USER, HtmlEncodeIf(item.UserName, escapeForHtml));
			if (buf.Contains(DOMAIN))
				buf = buf.Replace(DOMAIN, HtmlEncodeIf(item.Domain, escapeForHtml));
			if (buf.Contains(CALLER_USER))
				buf = buf.Replace(CALLER_USER, HtmlEncodeIf(item.CallerUserName, escapeForHtml));
			if (buf.Contains(CALLER_DOMAIN))
				buf = buf.Replace(CALLER_DOMAIN, HtmlEncodeIf(item.CallerDomain, escapeForHtml));
			if (buf.Contains(CALLER_HOST))
				buf = buf.Replace(CALLER_HOST, HtmlEncodeIf(item.CallerWorkstation, escapeForHtml));

			return buf;
		}

		/// <summary>
		/// Same Security-log pattern, for the security-group-management report configuration.
		/// </summary>
		public static string ReplaceTags(SecurityGroupManagementReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.SecurityGroupManagementReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Group domain and group name are separate tags, and MEMBER_NAME is the member's user
		/// name; all text fields are escaped through HtmlEncodeIf.
		/// </summary>
		public static string ReplaceTags(SecurityGroupManagementEntry item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.Entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.Entry.DateTime.ToLongTimeString());
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", HtmlEncodeIf(item.Entry.DisplayHost, escapeForHtml));
			if (buf.Contains(EVENT))
				buf = buf.Replace(EVENT, item.Entry.EventId.ToString());
			if (buf.Contains(DESCRIPTION))
				buf = buf.Replace(DESCRIPTION, HtmlEncodeIf(item.Description, escapeForHtml));
			if (buf.Contains(GROUP_DOMAIN))
				buf = buf.Replace(GROUP_DOMAIN, HtmlEncodeIf(item.GroupDomain, escapeForHtml));
			if (buf.Contains(GROUP_NAME))
				buf = buf.Replace(GROUP_NAME, HtmlEncodeIf(item.GroupName, escapeForHtml));
			if (buf.Contains(MEMBER_NAME))
				buf = buf.Replace(MEMBER_NAME, HtmlEncodeIf(item.MemberUserName, escapeForHtml));
			if (buf.Contains(CALLER_USER))
				buf = buf.Replace(CALLER_USER, HtmlEncodeIf(item.CallerUserName, escapeForHtml));
			if (buf.Contains(CALLER_DOMAIN))
				buf = buf.Replace(CALLER_DOMAIN, HtmlEncodeIf(item.CallerDomain, escapeForHtml));
			return buf;
		}

		/// <summary>
		/// Same Security-log pattern, for the new-accounts report configuration.
		/// </summary>
		public static string ReplaceTags(NewAccountsReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.NewAccountsReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// USER and DOMAIN take the new account's name and domain, and the caller tags take the
		/// caller account's name and domain.
		/// </summary>
		public static string ReplaceTags(NewAccountEntry item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.Entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.Entry.DateTime.ToLongTimeString());
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", HtmlEncodeIf(item.Entry.DisplayHost, escapeForHtml));
			if (buf.Contains(USER))
				buf = buf.Replace(USER, HtmlEncodeIf(item.NewAccountName, escapeForHtml));
			if (buf.Contains(DOMAIN))
				buf = buf.Replace(DOMAIN, HtmlEncodeIf(item.NewAccountDomain, escapeForHtml));
			if (buf.Contains(CALLER_USER))
				buf = buf.Replace(CALLER_USER, HtmlEncodeIf(item.CallerAccountName, escapeForHtml));
			if (buf.Contains(CALLER_DOMAIN))
				buf = buf.Replace(CALLER_DOMAIN, HtmlEncodeIf(item.CallerAccountDomain, escapeForHtml));

			return buf;
		}

		/// <summary>
		/// Same Security-log pattern, for the logon-sessions report configuration.
		/// </summary>
		public static string ReplaceTags(LogonSessionsReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.LogonSessionsReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// LOGON_TYPE is turned into a short description by LogonTypeDescription and inserted
		/// without escaping. Logon, logoff and duration arrive as preformatted strings, and no DATE
		/// or TIME tags are filled for sessions.
		/// </summary>
		public static string ReplaceTags(LogonSessionEntry item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", HtmlEncodeIf(item.Entry.DisplayHost, escapeForHtml));
			if (buf.Contains(USER))
				buf = buf.Replace(USER, HtmlEncodeIf(item.UserName, escapeForHtml));
			if (buf.Contains(DOMAIN))
				buf = buf.Replace(DOMAIN, HtmlEncodeIf(item.Domain, escapeForHtml));
			if (buf.Contains(LOGON_TYPE))
				buf = buf.Replace(LOGON_TYPE, LogonTypeDescription.GetShortDescription(item.LogonType));
			if (buf.Contains(CALLER_HOST))
				buf = buf.Replace(CALLER_HOST, HtmlEncodeIf(item.ClientWorkstation, escapeForHtml));
			if (buf.Contains(CALLER_IP))
				buf = buf.Replace(CALLER_IP, HtmlEncodeIf(item.ClientIP, escapeForHtml));
			if (buf.Contains(PROCESS_NAME))
				buf = buf.Replace(PROCESS_NAME, HtmlEncodeIf(item.ProcessName, escapeForHtml));
			if (buf.Contains(LOGON_DATE_TIME))
				buf = buf.Replace(LOGON_DATE_TIME, item.LogonDTString);
			if (buf.Contains(LOGOFF_DATE_TIME))
				buf = buf.Replace(LOGOFF_DATE_TIME, item.LogoffDTString);
			if (buf.Contains(ReplacementTag.DURATION))
				buf = buf.Replace(DURATION, item.DurationString);

			return buf;
		}

		/// <summary>
		/// LOG is the report's list of logs, and FILTER is the report configuration's filter name.
		/// </summary>
		public static string ReplaceTags(EventLogReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, ad.LogsString);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.EventLogReportCfg.FilterName);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.EventLogReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// Same Security-log pattern, for the object-access report configuration.
		/// </summary>
		public static string ReplaceTags(ObjectAccessReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Security");
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.ObjectAccessReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// OBJECT_NAME, PROCESS_NAME and ACCESS_FLAGS (the entry's Accesses text) are escaped
		/// through HtmlEncodeIf along with the user fields.
		/// </summary>
		public static string ReplaceTags(ObjectAccessEntry item, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			if (buf.Contains(DATE))
				buf = buf.Replace(DATE, item.Entry.DateTime.ToShortDateString());
			if (buf.Contains(TIME))
				buf = buf.Replace(TIME, item.Entry.DateTime.ToLongTimeString());
			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", HtmlEncodeIf(item.Entry.DisplayHost, escapeForHtml));
			if (buf.Contains(USER))
				buf = buf.Replace(USER, HtmlEncodeIf(item.UserName, escapeForHtml));
			if (buf.Contains(DOMAIN))
				buf = buf.Replace(DOMAIN, HtmlEncodeIf(item.Domain, escapeForHtml));
			if (buf.Contains(OBJECT_NAME))
				buf = buf.Replace(OBJECT_NAME, HtmlEncodeIf(item.ObjectName, escapeForHtml));
			if (buf.Contains(PROCESS_NAME))
				buf = buf.Replace(PROCESS_NAME, HtmlEncodeIf(item.Process, escapeForHtml));
			if (buf.Contains(ACCESS_FLAGS))
				buf = buf.Replace(ACCESS_FLAGS, HtmlEncodeIf(item.Accesses, escapeForHtml));

			return buf;
		}

		/// <summary>
		/// Syslog report: LOG is the fixed text Syslog, and FILTER and DATE_RANGE come from the
		/// syslog report configuration.
		/// </summary>
		public static string ReplaceTags(SyslogReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains("{HOST}"))
				buf = buf.Replace("{HOST}", ad.HostsString);
			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, "Syslog");
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.SyslogReportCfg.FilterName);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.SyslogReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// LOG switches to the HTML list of logs when escapeForHtml is set.
		/// </summary>
		public static string ReplaceTags(TextLogReportActionData ad, string buf, bool escapeForHtml)
		{
			buf = ReplaceTags((ReportActionData)ad, buf, escapeForHtml);

			if (buf.Contains(LOG))
				buf = buf.Replace(LOG, escapeForHtml ? ad.HtmlLogsString : ad.LogsString);
			if (buf.Contains(FILTER))
				buf = buf.Replace(FILTER, ad.TextLogReportCfg.FilterName);
			if (buf.Contains(DATE_RANGE))
				buf = buf.Replace(DATE_RANGE, ad.TextLogReportCfg.DateCriteriaCfg.ToString());

			return buf;
		}

		/// <summary>
		/// OID is the trap's identifier text, and OID_NAME is the name the trap template gives for
		/// that identifier, escaped when requested.
		/// </summary>
		public static string ReplaceTags(SnmpTrapActionData ad, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(OID))
				buf = buf.Replace(OID, ad.Oid.ToString());
			if (buf.Contains(OID_NAME))
				buf = buf.Replace(OID_NAME, HtmlEncodeIf(ad.SnmpTrapTemplateCfg.GetNameFromOid(ad.Oid), escapeForHtml));

			return buf;
		}

		/// <summary>
		/// Per-variable fill for a trap: OID and OID_NAME come from the variable's Id instead of
		/// the trap's. VALUE is the variable data's text, and DATA_TYPE is the name of its SNMP
		/// type code.
		/// </summary>
		public static string ReplaceTags(SnmpTrapActionData ad, Variable v, string buf, bool escapeForHtml)
		{
			if (buf == null)
				return null;

			buf = ReplaceTags((MonitorActionData)ad, buf, escapeForHtml);

			if (buf.Contains(OID))
				buf = buf.Replace(OID, v.Id.ToString());
			if (buf.Contains(OID_NAME))
				buf = buf.Replace(OID_NAME, HtmlEncodeIf(ad.SnmpTrapTemplateCfg.GetNameFromOid(v.Id), escapeForHtml));
			if (buf.Contains(VALUE))
				buf = buf.Replace(VALUE, HtmlEncodeIf(v.Data.ToString(), escapeForHtml));
			if (buf.Contains(DATA_TYPE))
				buf = buf.Replace(DATA_TYPE, v.Data.TypeCode.ToString());

			return buf;
		}

		/// <summary>
		/// Rewrites tags into other tags, not values: FULLNAME becomes NAME, and {TYPE} becomes
		/// OBJECT_TYPE. It must run before a ReplaceTags call for those tags to receive values, and
		/// afterwards FULLNAME can no longer be filled as a full path. buf must be non-null.
		/// </summary>
		public static string ReplaceISMTags(string buf)
		{
			if (buf.Contains(FULLNAME))
				buf = buf.Replace(FULLNAME, NAME);
			if (buf.Contains("{TYPE}"))
				buf = buf.Replace("{TYPE}", OBJECT_TYPE);

			return buf;
		}

		/// <summary>
		/// Rewrites old tag spellings to current ones, {ALERT_LEVEL} to STATE and {ENTRIES} to
		/// ENTRY, so it too must run before value substitution. For example, Level {ALERT_LEVEL}
		/// becomes Level {STATE}, which a later call can fill.
		/// </summary>
		public static string ReplaceLegacyTags(string buf)
		{
			if (buf.Contains("{ALERT_LEVEL}"))
				buf = buf.Replace("{ALERT_LEVEL}", STATE);
			if (buf.Contains("{ENTRIES}"))
				buf = buf.Replace("{ENTRIES}", ENTRY);

			return buf;
		}

		#endregion //Public Methods

		#region Private Methods

		/// <summary>
		/// Fills the file tags from a System.IO.FileInfo. LOG and FULLNAME get the full path, NAME
		/// and FILENAME get the name with its extension, and PATH gets the containing directory.
		/// buf must be non-null.
		/// </summary>
		private static string ReplaceTags(FileInfo fi, string buf)
		{
			if (buf.Contains(ReplacementTag.LOG))
				buf = buf.Replace(ReplacementTag.LOG, fi.FullName);
			if (buf.Contains(ReplacementTag.FULLNAME))
				buf = buf.Replace(ReplacementTag.FULLNAME, fi.FullName);
			if (buf.Contains(ReplacementTag.NAME))
				buf = buf.Replace(ReplacementTag.NAME, fi.Name);
			if (buf.Contains(ReplacementTag.FILENAME))
				buf = buf.Replace(ReplacementTag.FILENAME, fi.Name);
			if (buf.Contains(ReplacementTag.PATH))
				buf = buf.Replace(ReplacementTag.PATH, fi.DirectoryName);

			return buf;
		}

		/// <summary>
		/// Same tag mapping as the System.IO overload, for the Delimon.Win32.IO FileInfo type.
		/// </summary>
		private static string ReplaceTags(Delimon.Win32.IO.FileInfo fi, string buf)
		{
			if (buf.Contains(ReplacementTag.LOG))
				buf = buf.Replace(ReplacementTag.LOG, fi.FullName);
			if (buf.Contains(ReplacementTag.FULLNAME))
				buf = buf.Replace(ReplacementTag.FULLNAME, fi.FullName);
			if (buf.Contains(ReplacementTag.NAME))
				buf = buf.Replace(ReplacementTag.NAME, fi.Name);
			if (buf.Contains(ReplacementTag.FILENAME))
				buf = buf.Replace(ReplacementTag.FILENAME, fi.Name);
			if (buf.Contains(ReplacementTag.PATH))
				buf = buf.Replace(PATH, fi.DirectoryName);

			return buf;
		}

		/// <summary>
		/// Fills the file tags for a list of paths. LOG and FULLNAME join the paths as given,
		/// separated by BR in HTML and by a comma and a space otherwise, so C:\a\x.log and
		/// C:\b\y.log give C:\a\x.log, C:\b\y.log. An empty list yields an empty string for these
		/// two tags.
		/// </summary>
		private static string ReplaceTags(List<string> fullPaths, string buf, bool escapeForHtml)
		{
			if (buf.Contains(LOG))
			{
				if(escapeForHtml)
					buf = buf.Replace(LOG, String.Join(BR, fullPaths.ToArray()));
				else
					buf = buf.Replace(LOG, String.Join(", ", fullPaths.ToArray()));
			}
			if (buf.Contains(FULLNAME))
			{
				if(escapeForHtml)
					buf = buf.Replace(FULLNAME, String.Join(BR, fullPaths.ToArray()));
				else
					buf = buf.Replace(FULLNAME, String.Join(", ", fullPaths.ToArray()));
			}
			// NAME and FILENAME use only the name part of each path, while PATH passes each whole
			// entry through DirectoryInfo. With an empty list, both helpers return null, which
			// removes those tags.
			if (buf.Contains(NAME))
				buf = buf.Replace(NAME, EscapeFileNames(fullPaths, escapeForHtml));
			if (buf.Contains(FILENAME))
				buf = buf.Replace(FILENAME, EscapeFileNames(fullPaths, escapeForHtml));
			if (buf.Contains(PATH))
				buf = buf.Replace(PATH, EscapePaths(fullPaths, escapeForHtml));

			return buf;
		}

		/// <summary>
		/// Chooses Html.Escape or the raw text according to the flag, so each call site needs a
		/// single expression for both output forms.
		/// </summary>
		private static string HtmlEncodeIf(string text, bool escapeForHtml)
		{
			return escapeForHtml ? Html.Escape(text) : text;
		}

		/// <summary>
		/// Builds the name list. A separator is added before every entry except the first, which is
		/// detected by fileNames still being null. The flag chooses only the separator, so the
		/// names themselves are not escaped; x.log and y.log give x.log, then BR, then y.log in
		/// HTML.
		/// </summary>
		private static string EscapeFileNames(List<string> fullPaths, bool escapeForHtml)
		{
			string fileNames = null;

			foreach (string fullname in fullPaths)
			{
				if (fileNames != null)
				{
					if(escapeForHtml)
						fileNames += BR;
					else
						fileNames += ", ";
				}

				// FileInfo here only parses the path string to get Name; an empty entry makes its
				// constructor throw ArgumentException.
				FileInfo fi = new FileInfo(fullname);
				fileNames += fi.Name;
			}

			return fileNames;
		}

		/// <summary>
		/// Joins the same way as EscapeFileNames, but each entry goes through
		/// DirectoryInfo.FullName, which normalizes it to a full path and resolves a relative entry
		/// against the current directory. The entry itself, not its parent directory, is what
		/// appears.
		/// </summary>
		private static string EscapePaths(List<string> paths, bool escapeForHtml)
		{
			string str = null;
			foreach (string path in paths)
			{
				if (str != null)
				{
					if(escapeForHtml)
						str += BR;
					else
						str += ", ";
				}

				DirectoryInfo di = new DirectoryInfo(path);
				str += di.FullName;
			}
			return str;
		}

		#endregion //Private Methods
	}
}
