/*
 * Holds 168 int constants, one per help topic, numbered 1 to 168 with no gaps and no repeats. They
 * are listed in ordinal order of their names, so the numbering follows the alphabet rather than
 * any grouping of topics. Being const, each value is copied into the code that uses it when that
 * code is compiled, so the constants work in switch case labels and attribute arguments. No
 * constant is 0.
 */
namespace ServerManager.Lib.Forms
{
    public static class HelpTopics
    {
        /// <summary>
        /// Numbering starts at 1, so an int field or parameter left at its default of 0 matches
        /// none of these topics.
        /// </summary>
        public const int ABOUT = 1;
        public const int ABOUT_SERVER_MANAGER = 2;
        public const int ACCESS_DENIED = 3;

        /// <summary>
        /// The blank line above only affects layout: ACCOUNT_LOCKOUT_AD_WMI_REPORTS continues the
        /// sequence at 4, right after ACCESS_DENIED at 3.
        /// </summary>
        public const int ACCOUNT_LOCKOUT_AD_WMI_REPORTS = 4;
        public const int ACCOUNT_LOCKOUT_EVENT_LOG_REPORTS = 5;
        public const int ACCOUNT_LOCKOUT_REPORTS = 6;
        public const int ACCOUNT_MANAGEMENT_REPORTS = 7;
        public const int ACTIONS_ALERTS_AND_NOTIFICATIONS = 8;
        /// <summary>
        /// Names sort ordinally, so an underscore ranks after every letter:
        /// ACTIONS_ALERTS_AND_NOTIFICATIONS (8) comes before ACTION_ADD (9). The same rule puts
        /// TEMPLATES (139) ahead of TEMPLATE_ACCOUNT_LOCKOUT (140).
        /// </summary>
        public const int ACTION_ADD = 9;
        public const int ACTION_ASSIGN = 10;
        public const int ACTION_DATABASE = 11;
        public const int ACTION_PROPERTIES = 12;
        /// <summary>
        /// The ADD, ASSIGN and PROPERTIES names recur for auto configurators, filters, reports,
        /// schedules and templates, but their numbers are not evenly spaced: AUTO_CONFIGURATOR_ADD
        /// is 19 while FILTER_ADD is 68, and TEMPLATE_PROPERTIES (147) sits five places after
        /// TEMPLATE_ASSIGN (142).
        /// </summary>
        public const int ACTION_VARIABLE_TAGS = 13;
        public const int ACTIVE_DIRECTORY_SETTINGS = 14;
        public const int APPLICATION_PROGRAM_INTERFACE = 15;
        public const int ASSIGN_LOGON_AS_CREDENTIALS = 16;
        public const int ASSIGN_SERVICE_LOGON_AS_CREDENTIALS = 17;
        public const int AUTO_CONFIGURATORS = 18;
        public const int AUTO_CONFIGURATOR_ADD = 19;
        public const int AUTO_CONFIGURATOR_ASSIGN = 20;
        public const int AUTO_CONFIGURATOR_PROPERTIES = 21;
        /// <summary>
        /// The nine BATCH_ topics take 22 through 30 without a gap.
        /// </summary>
        public const int BATCH_ASSIGN_COMPUTERS_DEVICES_AND_HOSTS_TO_A_GROUP = 22;
        public const int BATCH_ASSIGN_LOGON_AS_CREDENTIALS = 23;
        public const int BATCH_ASSIGN_TEMPLATES_TO_A_GROUP = 24;
        public const int BATCH_DELETE_COMPUTERS_DEVICES_AND_HOSTS = 25;
        public const int BATCH_FUNCTIONS = 26;
        public const int BATCH_UPDATE_AUTO_CONFIGURATORS = 27;
        public const int BATCH_UPDATE_COMPUTERS_DEVICES_AND_HOSTS = 28;
        public const int BATCH_UPDATE_REPORTS = 29;
        public const int BATCH_UPDATE_TEMPLATES = 30;
        public const int BROWSE_ACTIVE_DIRECTORY = 31;
        public const int BROWSE_NETWORK = 32;
        public const int CLIENT_SERVER_ARCHITECTURE = 33;
        public const int COMPUTERS_DEVICES_AND_HOSTS = 34;
        public const int COMPUTER_DEVICE_AND_HOST_ADD = 35;
        public const int COMPUTER_DEVICE_AND_HOST_ASSIGN = 36;
        public const int COMPUTER_DEVICE_AND_HOST_COPY_ASSIGNMENTS = 37;
        public const int COMPUTER_DEVICE_AND_HOST_PROPERTIES = 38;
        public const int CONFIGURE_ACTIONS = 39;
        /// <summary>
        /// The three CONFIGURE_SM_TO_USE_ topics take 40 to 42 in the order MYSQL, SQL_SERVER,
        /// THE_FILE_SYSTEM, set by their letters M, S and T.
        /// </summary>
        public const int CONFIGURE_SM_TO_USE_MYSQL = 40;
        public const int CONFIGURE_SM_TO_USE_SQL_SERVER = 41;
        public const int CONFIGURE_SM_TO_USE_THE_FILE_SYSTEM = 42;
        public const int CONSERVE_DISK_SPACE = 43;
        public const int CONTACT_US = 44;
        public const int CONVERT_DATA = 45;
        public const int DATABASE_SETTINGS = 46;
        public const int DAY_AND_TIME_EXCLUSIONS = 47;
        public const int DAY_AND_TIME_EXCLUSION_ADD = 48;
        public const int DAY_AND_TIME_EXCLUSION_DELETE = 49;
        public const int DAY_AND_TIME_EXCLUSION_PROPERTIES = 50;
        public const int DESKTOP_ACTIONS_ALERTS_AND_NOTIFICATIONS = 51;
        public const int DUPLICATE_FILES_REPORTS = 52;
        public const int EMAIL_LOGS = 53;
        public const int EMAIL_SETTINGS = 54;
        public const int ENABLE_AND_DISABLE_OBJECTS = 55;
        public const int ENCRYPT_AND_SIGN_FILES = 56;
        public const int EVENT_LOG_REPORTS = 57;
        public const int EVENT_LOG_TO_SYSLOG = 58;
        public const int EVENT_LOG_VIEWER = 59;
        public const int EVT_AND_EVTX_FILES = 60;
        public const int EXPORT_LOGS = 61;
        public const int FAILED_LOGONS_REPORTS = 62;
        public const int FILENAME_MASKS = 63;
        public const int FILE_AND_DIRECTORY_ACCESS_PERMISSIONS_REPORTS = 64;
        public const int FILE_EXTENSION_REPORTS = 65;
        public const int FILE_OUTPUT_OPTIONS = 66;
        public const int FILTERS = 67;
        public const int FILTER_ADD = 68;
        public const int FILTER_ASSIGN = 69;
        public const int FILTER_PROPERTIES = 70;
        public const int GETTING_STARTED = 71;
        public const int GOTO_LINE = 72;
        public const int GROUPS = 73;
        public const int GROUP_ADD = 74;
        public const int GROUP_ASSIGN = 75;
        public const int HTML_AND_EMAIL_TEMPLATES = 76;
        public const int IMPORT_AND_EXPORT_FILTERS = 77;
        public const int IMPORT_A_DISK_LIST = 78;
        public const int IMPORT_A_HOST_LIST = 79;
        public const int LARGEST_FILES_REPORTS = 80;
        public const int LEAST_ACCESSED_FILES_REPORTS = 81;
        public const int LICENSING_AND_REGISTRATION = 82;
        public const int LOGON_SESSIONS_REPORTS = 83;
        public const int LOG_MANAGEMENT = 84;
        public const int LOG_REPOSITORY_RETENTION_POLICY = 85;
        public const int LOG_VIEWERS = 86;
        public const int MANAGEMENT_CONSOLE = 87;
        public const int MANAGEMENT_SERVER_SETTINGS = 88;
        public const int MAP_COMPUTER_DEVICE_OR_HOST = 89;
        public const int MIGRATE_TO_A_NEW_SERVER = 90;
        public const int MONITOR_A_ROLLING_TEXT_LOG_FILE_IIS = 91;
        public const int MONITOR_CSV_FILES = 92;
        public const int MONITOR_HIERARCHY = 93;
        /// <summary>
        /// Inserting a new topic in name order would shift every later value up by one. Any code
        /// compiled against the old values would keep the old numbers until it is rebuilt.
        /// </summary>
        public const int NEW_ACCOUNTS_REPORTS = 94;
        public const int OBJECT_ACCESS_REPORTS = 95;
        public const int OBJECT_EXPLORER = 96;
        public const int OPTIONS = 97;
        public const int PCI_DSS_COMPLIANCE = 98;
        public const int QUOTA_VIOLATION = 99;
        public const int RECENTLY_ACCESSED_FILES_REPORTS = 100;
        public const int REGISTRY_EXPLORER = 101;
        public const int REPORTS = 102;
        public const int REPORT_ADD = 103;
        public const int REPORT_ASSIGN = 104;
        public const int REPORT_PROPERTIES = 105;
        public const int RUN_THE_SERVICE_IN_VERBOSE_MODE = 106;
        public const int SCHEDULES = 107;
        public const int SCHEDULE_ADD = 108;
        public const int SCHEDULE_ASSIGN = 109;
        public const int SCHEDULE_PROPERTIES = 110;
        public const int SCREENCASTS = 111;
        /// <summary>
        /// The SEARCH_FOR_, SECURITY_ and SELECT_ names fill 112 through 124 in that order; the
        /// five SELECT_MULTIPLE_ topics take 120 through 124.
        /// </summary>
        public const int SEARCH_FOR_COMPUTERS_DEVICES_AND_HOSTS = 112;
        public const int SEARCH_FOR_LOGS = 113;
        public const int SECURITY_EVENT_LOG_REPORTS = 114;
        public const int SECURITY_GROUP_MANAGEMENT_REPORTS = 115;
        public const int SELECT_ACTIVE_DIRECTORY_ORGANIZATIONAL_UNIT = 116;
        public const int SELECT_DIRECTORIES = 117;
        public const int SELECT_DISKS = 118;
        public const int SELECT_FILES = 119;
        public const int SELECT_MULTIPLE_AUTO_CONFIGURATORS = 120;
        public const int SELECT_MULTIPLE_COMPUTERS_DEVICES_AND_HOSTS = 121;
        public const int SELECT_MULTIPLE_LOGS = 122;
        public const int SELECT_MULTIPLE_REPORTS = 123;
        public const int SELECT_MULTIPLE_TEMPLATES = 124;
        public const int SERVER_MANAGER_PROPERTIES = 125;
        public const int SERVICE_CONNECTIONS = 126;
        public const int SNMP_SERVER = 127;
        public const int SNMP_SERVER_SETTINGS = 128;
        public const int SNMP_TRAP_VIEWER = 129;
        public const int SUCCESS_LOGONS_REPORTS = 130;
        public const int SUMMARY_REPORTS = 131;
        public const int SYSLOG_CONSOLIDATION_TEMPLATE = 132;
        public const int SYSLOG_MONITOR_TEMPLATE = 133;
        public const int SYSLOG_REPORTS = 134;
        public const int SYSLOG_SERVER = 135;
        public const int SYSLOG_SERVER_SETTINGS = 136;
        public const int SYSLOG_VIEWER = 137;
        public const int SYSTEM_REQUIREMENTS = 138;
        public const int TEMPLATES = 139;
        /// <summary>
        /// Template topics run from 139 to 148. TEMPLATE_TYPES comes last at 148 because T sorts
        /// after P in TEMPLATE_PROPERTIES.
        /// </summary>
        public const int TEMPLATE_ACCOUNT_LOCKOUT = 140;
        public const int TEMPLATE_ADD = 141;
        public const int TEMPLATE_ASSIGN = 142;
        public const int TEMPLATE_DEFRAG = 143;
        public const int TEMPLATE_DIGITAL_SIGNATURE_EXPIRATION = 144;
        public const int TEMPLATE_DIRECTORY_CLEANER = 145;
        public const int TEMPLATE_FILE_CONSOLIDATION = 146;
        public const int TEMPLATE_PROPERTIES = 147;
        public const int TEMPLATE_TYPES = 148;
        public const int TEMPORARY_FILES_REPORTS = 149;
        public const int TERMINOLOGY = 150;
        public const int TEXT_LOG_REPORTS = 151;
        public const int TEXT_LOG_VIEWER = 152;
        public const int THE_RPC_SERVER_IS_UNAVAILABLE = 153;
        public const int THIRD_PARTY_SOFTWARE = 154;
        public const int TRAY_ICON = 155;
        public const int TROUBLESHOOTING = 156;
        public const int TUTORIALS = 157;
        /// <summary>
        /// The three UPGRADE_FROM_ topics take 158 to 160.
        /// </summary>
        public const int UPGRADE_FROM_DISK_MONITOR = 158;
        public const int UPGRADE_FROM_INTERNET_SERVER_MONITOR = 159;
        public const int UPGRADE_FROM_LOG_MANAGER = 160;
        public const int USE_GMAIL_AS_A_BACKUP_EMAIL_SERVER = 161;
        public const int VIEWS = 162;
        public const int WEB_PROXY_SERVER_SETTINGS = 163;
        public const int WEB_SERVER_PUBLISHING_SETTINGS = 164;
        public const int WINDOWS_FIREWALL = 165;
        public const int WINDOWS_SERVICE = 166;
        public const int WINDOWS_SERVICE_LOG_FILE = 167;
        /// <summary>
        /// WMI_SETTINGS holds the highest value, 168, which equals the number of constants, so a
        /// topic appended at the end would take 169 and leave every earlier number unchanged.
        /// </summary>
        public const int WMI_SETTINGS = 168;
    }
}
