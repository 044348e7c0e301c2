/*
 * Collects string constants, each an upper-case token wrapped in curly braces, with no state or
 * logic. Every token begins with { and ends with }, with no braces inside. No token can therefore
 * appear inside a different one, so replacing "{STATUS}" in a text leaves "{STATUS_MESSAGE}"
 * intact. Because these are C# constants, their values are copied into the code that uses them. A
 * changed value only takes effect in assemblies that are rebuilt.
 */
namespace ServerManager.Lib.Legacy.DM.Actions
{
    public class Tag
    {
        /// <summary>
        /// Tokens for general context: name, date, time, path, message and the local host.
        /// </summary>
        public const string NAME = "{NAME}";
        public const string DATE = "{DATE}";
        public const string TIME = "{TIME}";
        public const string PATH = "{PATH}";
        public const string MESSAGE = "{MESSAGE}";
        public const string SHORT_MESSAGE = "{SHORT_MESSAGE}";
        public const string LOCALHOST = "{LOCALHOST}";
        public const string DISK = "{DISK}";
        public const string NET_NAME = "{NET_NAME}";
        public const string ALERT_LEVEL = "{ALERT_LEVEL}";
        /// <summary>
        /// Disk space tokens: total size and used and free space, as amounts and as percentages.
        /// </summary>
        public const string SIZE = "{SIZE}";
        public const string USED_SPACE = "{USED_SPACE}";
        public const string USED_SPACE_PERCENT = "{USED_SPACE_PERCENT}";
        public const string FREE_SPACE = "{FREE_SPACE}";
        public const string FREE_SPACE_PERCENT = "{FREE_SPACE_PERCENT}";
        public const string LAST_KNOWN_USED_SPACE = "{LAST_KNOWN_USED_SPACE}";
        /// <summary>
        /// Directory size tokens, including the size last seen.
        /// </summary>
        public const string DIRECTORY_SIZE = "{DIRECTORY_SIZE}";
        public const string DIRECTORY_SIZE_PERCENT = "{DIRECTORY_SIZE_PERCENT}";
        public const string LAST_KNOWN_DIRECTORY_SIZE = "{LAST_KNOWN_DIRECTORY_SIZE}";
        public const string FILE_COUNT = "{FILE_COUNT}";
        public const string SUB_DIRECTORY_COUNT = "{SUB_DIRECTORY_COUNT}";
        public const string DELTA_SIZE = "{DELTA_SIZE}";
        public const string DELTA_PERCENT = "{DELTA_PERCENT}";
        public const string THRESHOLD = "{THRESHOLD}";
        public const string STATUS = "{STATUS}";
        public const string STATUS_MESSAGE = "{STATUS_MESSAGE}";
        /// <summary>
        /// The tokens ending in _IMG form their own group, separate from the text tokens with the
        /// same prefix.
        /// </summary>
        public const string STATUS_IMG = "{STATUS_IMG}";
        public const string SMART = "{SMART}";
        public const string DIRECTORY_WATCHER = "{DIRECTORY_WATCHER}";
        public const string DIRECTORY_WATCHER_MESSAGE = "{DIRECTORY_WATCHER_MESSAGE}";
        public const string DIRECTORY_WATCHER_DATETIME = "{DIRECTORY_WATCHER_DATETIME}";
        public const string DIRECTORY_WATCHER_ACTION_DATETIME = "{DIRECTORY_WATCHER_ACTION_DATETIME}";
        /// <summary>
        /// Bar, pie and history image tokens, one set for disks and one for directories.
        /// </summary>
        public const string DISK_BAR_IMG = "{DISK_BAR_IMG}";
        public const string DISK_PIE_IMG = "{DISK_PIE_IMG}";
        public const string DISK_HISTORY_IMG = "{DISK_HISTORY_IMG}";
        public const string DIRECTORY_BAR_IMG = "{DIRECTORY_BAR_IMG}";
        public const string DIRECTORY_PIE_IMG = "{DIRECTORY_PIE_IMG}";
        public const string DIRECTORY_HISTORY_IMG = "{DIRECTORY_HISTORY_IMG}";
        public const string GROUP = "{GROUP}";
        public const string GROUP_IMG = "{GROUP_IMG}";
        /// <summary>
        /// The tokens ending in A_HREF form a group of their own.
        /// </summary>
        public const string INDEX_A_HREF = "{INDEX_A_HREF}";
        public const string DISKS_INDEX_A_HREF = "{DISKS_INDEX_A_HREF}";
        /// <summary>
        /// The value spells DIRECTORIES, unlike the constant name. Text must contain
        /// "{DIRECTORIES_INDEX_A_HREF}" to match this constant.
        /// </summary>
        public const string DIRS_INDEX_A_HREF = "{DIRECTORIES_INDEX_A_HREF}";
        public const string GROUP_A_HREF = "{GROUP_A_HREF}";
        public const string MONITOR_A_HREF = "{MONITOR_A_HREF}";
        public const string EXTENSION = "{EXTENSION}";
        public const string ACCESS_FLAGS = "{ACCESS_FLAGS}";
        public const string ACCESS_TYPES = "{ACCESS_TYPES}";
        public const string PERMISSIONS = "{PERMISSIONS}";
        public const string USER = "{USER}";
        public const string PATH_FILTER = "{PATH_FILTER}";
        public const string USER_FILTER = "{USER_FILTER}";
        public const string DIRECTORY_COUNT = "{DIRECTORY_COUNT}";
        public const string FILENAME = "{FILENAME}";
        public const string CHANGE_TYPE = "{CHANGE_TYPE}";
        public const string NEW_NAME = "{NEW_NAME}";
        public const string DATE_RANGE = "{DATE_RANGE}";
        /// <summary>
        /// Consumption rate tokens: a plain rate, one per period from hourly to yearly, and days
        /// remaining.
        /// </summary>
        public const string CONSUMPTION_RATE = "{CONSUMPTION_RATE}";
        public const string CONSUMPTION_RATE_HOURLY = "{CONSUMPTION_RATE_HOURLY}";
        public const string CONSUMPTION_RATE_DAILY = "{CONSUMPTION_RATE_DAILY}";
        public const string CONSUMPTION_RATE_WEEKLY = "{CONSUMPTION_RATE_WEEKLY}";
        public const string CONSUMPTION_RATE_MONTHLY = "{CONSUMPTION_RATE_MONTHLY}";
        public const string CONSUMPTION_RATE_QUARTERLY = "{CONSUMPTION_RATE_QUARTERLY}";
        public const string CONSUMPTION_RATE_YEARLY = "{CONSUMPTION_RATE_YEARLY}";
        public const string CONSUMPTION_RATE_DAYS_REMAINING = "{CONSUMPTION_RATE_DAYS_REMAINING}";
        /// <summary>
        /// Directory cleaner tokens: file counts and sizes for deleted files, and for before and
        /// after the cleaning.
        /// </summary>
        public const string DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED = "{DIRECTORY_CLEANER_NUMBER_OF_FILES_DELETED}";
        public const string DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED = "{DIRECTORY_CLEANER_SIZE_OF_FILES_DELETED}";
        public const string DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE = "{DIRECTORY_CLEANER_NUMBER_OF_FILES_BEFORE}";
        public const string DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE = "{DIRECTORY_CLEANER_SIZE_OF_FILES_BEFORE}";
        public const string DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER = "{DIRECTORY_CLEANER_NUMBER_OF_FILES_AFTER}";
        public const string DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER = "{DIRECTORY_CLEANER_SIZE_OF_FILES_AFTER}";
    }
}
