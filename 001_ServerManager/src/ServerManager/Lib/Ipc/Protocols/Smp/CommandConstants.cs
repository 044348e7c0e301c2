// The command codes of the SMP requests the client sends, grouped by subject. A reply carries the
// code of its request (and the request's command id) unless it says otherwise; codes that the
// client's command classes name by number (e.g. 53250) are the same here.
namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	public static class CfgConstants
	{
		public const ushort GET_CONFIG_XML = 1008;
		public const ushort SET_CONFIG_XML = 1009;
	}

	public static class DatConstants
	{
		public const ushort GET_DATS = 256;
		public const ushort GET_DAT = 257;
		public const ushort SET_DAT = 258;
		public const ushort GET_STATE_DAT = 259;
		public const ushort RESET_HTML_TEMPLATES = 260;
	}

	public static class HostsConstants
	{
		public const ushort DELETE_HOSTS = 512;
		public const ushort SET_HOST = 513;
		public const ushort SET_HOSTS = 514;
	}

	public static class TemplatesConstants
	{
		public const ushort SET_TEMPLATE = 528;
		public const ushort SET_TEMPLATES = 529;
	}

	public static class ReportsConstants
	{
		public const ushort SET_REPORT = 544;
		public const ushort SET_REPORTS = 545;
		public const ushort EXECUTE_REPORT = 546;
		public const ushort EXECUTE_WEB_SERVER_OUTPUT = 547;
		public const ushort SUBSCRIBE_REPORT_STATE = 548;
		public const ushort UNSUBSCRIBE_REPORT_STATE = 549;
		public const ushort SUBSCRIBE_REPORT = 550;
		public const ushort UNSUBSCRIBE_REPORT = 551;
		public const ushort LIST_RUNNING_REPORTS = 552;
		public const ushort SIGNAL_REPORT_STOP2 = 553;
	}

	public static class ActionsConstants
	{
		public const ushort VALIDATE_ACTION = 576;
		public const ushort TEST_ACTION = 577;
	}

	public static class TextResourcesFilesConstants
	{
		public const ushort GET_SOUND_FILES = 3600;
		public const ushort ADD_SOUND_FILE = 3601;
		public const ushort DELETE_SOUND_FILE = 3602;
		public const ushort GET_HTML_TEMPLATE_FILE = 3603;
		public const ushort GET_HTML_TEMPLATE_FILES = 3604;
		public const ushort ADD_HTML_TEMPLATE_FILE = 3605;
		public const ushort DELETE_HTML_TEMPLATE_FILE = 3606;
	}

	public static class DataProvidersConstants
	{
		public const ushort INITIALIZE_DATA_PROVIDER = 864;
		public const ushort TEST_DATA_PROVIDER = 865;
		public const ushort CONVERT_TABLES = 866;
	}

	public static class MonitorsConstants
	{
		public const ushort EXECUTE_MONITOR = 1024;
		public const ushort EXECUTE_MONITORS = 1025;
		public const ushort EXECUTE_MONITOR_V = 1026;
		public const ushort EXECUTE_MONITORS_V = 1027;
		public const ushort EXECUTE_HOST_MONITORS = 1028;
		public const ushort EXECUTE_HOST_GROUP_MONITORS = 1029;
		public const ushort EXECUTE_TEMPLATE_MONITORS = 1030;
		public const ushort EXECUTE_TEMPLATE_GROUP_MONITORS = 1031;
		public const ushort EXECUTE_HOST_MONITORS_V = 1032;
		public const ushort EXECUTE_HOST_GROUP_MONITORS_V = 1033;
		public const ushort EXECUTE_TEMPLATE_MONITORS_V = 1034;
		public const ushort EXECUTE_TEMPLATE_GROUP_MONITORS_V = 1035;
		public const ushort SUBSCRIBE_MONITOR_STATE = 1036;
		public const ushort UNSUBSCRIBE_MONITOR_STATE = 1037;
		public const ushort SUBSCRIBE_MONITOR = 1038;
		public const ushort UNSUBSCRIBE_MONITOR = 1039;
		public const ushort LIST_RUNNING_MONITORS = 1040;
		public const ushort SIGNAL_MONITOR_STOP = 1041;
	}

	public static class AutoConfigsConstants
	{
		public const ushort EXECUTE_AUTO_CONFIG = 1280;
		public const ushort EXECUTE_AUTO_CONFIG_V = 1281;
		public const ushort SUBSCRIBE_AUTO_CONFIG_STATE = 1282;
		public const ushort UNSUBSCRIBE_AUTO_CONFIG_STATE = 1283;
		public const ushort SUBSCRIBE_AUTO_CONFIG = 1284;
		public const ushort UNSUBSCRIBE_AUTO_CONFIG = 1285;
	}

	public static class DataChangeAlertsConstants
	{
		public const ushort GET_GLOBAL_STATE = 1536;
		public const ushort GET_HOST_GROUP_STATES = 1537;
		public const ushort GET_HOST_STATES = 1538;
		public const ushort GET_TEMPLATE_GROUP_STATES = 1539;
		public const ushort GET_TEMPLATE_STATES = 1540;
		public const ushort GET_MONITOR_STATES = 1541;
		public const ushort CLEAR_MONITORS = 1542;
		public const ushort CLEAR_MONITOR_ITEMS = 1543;
		public const ushort CLEAR_HOST_GROUPS = 1544;
		public const ushort CLEAR_AUTO_CONFIGS = 1545;
		public const ushort CLEAR_REPORTS = 1546;
		public const ushort CLEAR_TEXT_LOGS = 1547;
	}

	public static class PulseStatsConstants
	{
		public const ushort SUBSCRIBE = 1808;
		public const ushort UNSUBSCRIBE = 1809;
		public const ushort SYSLOG_SUBSCRIBE = 1810;
		public const ushort SYSLOG_UNSUBSCRIBE = 1811;
	}

	public static class AlertDlgConstants
	{
		public const ushort SUBSCRIBE = 1842;
		public const ushort SUBSCRIBE_2 = 1844;
		public const ushort UNSUBSCRIBE = 1843;
	}

	public static class SummaryReportConstants
	{
		public const ushort SUBSCRIBE = 1824;
		public const ushort UNSUBSCRIBE = 1825;
		public const ushort GET_REPORT = 1826;
		public const ushort GET_REPORT_VERBOSE = 1827;
		public const ushort GET_TEMP_REPORT = 1828;
		public const ushort GET_TEMP_REPORT_VERBOSE = 1829;
		public const ushort GET_ERROR_REPORT = 1830;
		public const ushort REFRESH_ERROR_REPORT = 1831;
	}

	public static class WindowsEventLogsConstants
	{
		public const ushort SUBSCRIBE = 1904;
		public const ushort UNSUBSCRIBE = 1906;
	}

	public static class SyslogsConstants
	{
		public const ushort SUBSCRIBE = 1920;
		public const ushort UNSUBSCRIBE = 1922;
		public const ushort GET_SYSLOG_LIST = 3090;
		public const ushort FLUSH_SYSLOG_CACHE = 1923;
	}

	public static class SnmpTrapsConstants
	{
		public const ushort SUBSCRIBE = 1936;
		public const ushort UNSUBSCRIBE = 1938;
	}

	public static class HistoryConstants
	{
		public const ushort GET_AUTO_CONFIG_HISTORY = 1664;
		public const ushort GET_REPORT_HISTORY = 1665;
		public const ushort GET_HISTORY = 1666;
		public const ushort GET_HISTORY_RANGE = 1667;
		public const ushort GET_DISK_HISTORY = 1668;
		public const ushort GET_DISK_HISTORY_RANGE = 1669;
		public const ushort CLEAR_HISTORY = 1670;
		public const ushort CLEAR_AUTO_CONFIG_HISTORY = 1671;
		public const ushort CLEAR_REPORT_HISTORY = 1672;
		public const ushort GET_HISTORY_LOCATION = 1673;
		public const ushort GET_AUTO_CONFIG_LOCATION = 1674;
		public const ushort GET_REPORT_LOCATION = 1675;
	}

	public static class WmiConstants
	{
		public const ushort GET_SMART_DATA = 2304;
		public const ushort GET_PROCESS_LIST = 2305;
		public const ushort GET_SERVICE_LIST = 2306;
		public const ushort GET_CPU_LOAD = 2307;
		public const ushort GET_MEMORY_LOAD = 2308;
		public const ushort GET_EVENT_LOG_PROPERTIES = 2309;
		public const ushort GET_EVENT_LOG_LIST = 2312;
		public const ushort GET_PROCESS_RESOURCES = 2310;
		public const ushort GET_DISK_SPACE = 2311;
		public const ushort GET_WINDOWS_SSL_CERTIFICATES = 2316;
		public const ushort GET_REGISTRY_KEYS = 2313;
		public const ushort GET_REGISTRY_KEY_ATTRIBUTES = 2314;
		public const ushort GET_REGISTRY_VALUE = 2315;
		public const ushort GET_REGISTRY_VALUES = 2317;
		public const ushort CREATE_REGISTRY_KEY = 2318;
		public const ushort DELETE_REGISTRY_KEY = 2319;
		public const ushort SET_REGISTRY_VALUE = 2320;
		public const ushort DELETE_REGISTRY_VALUES = 2321;
		public const ushort GET_REGISTRY_TREE = 2322;
		public const ushort SEARCH_REGISTRY = 2330;
		public const ushort GET_PERFORMANCE_MONITOR_CATEGORIES = 2336;
		public const ushort GET_PERFORMANCE_MONITOR_INSTANCES = 2337;
		public const ushort GET_PERFORMANCE_MONITOR_COUNTERS = 2338;
		public const ushort GET_PERFORMANCE_MONITOR_COUNTER_VALUE = 2339;
	}

	public static class SnmpConstants
	{
		public const ushort GET_SNMP_VALUE = 2048;
		public const ushort FLUSH_SNMP_CACHE = 2049;
	}

	public static class ConfigConstants
	{
		public const ushort GET_DATA_PROVIDER_STATS = 2561;
		public const ushort GET_RUNNING_MONITOR_LIST = 2562;
		public const ushort GET_RUNNING_REPORT_LIST = 2563;
	}

	public static class TestingConstants
	{
		public const ushort TEST_SNMP_CLIENT_CFG = 2817;
		public const ushort TEST_EMAIL_SERVER_CFG = 2816;
		public const ushort TEST_WINDOWS_CREDENTIALS = 2818;
		public const ushort TEST_SSH_COMMAND_REMOTE = 2820;
		public const ushort TEST_TEXT_LOG_ENTRY_PATTERN = 2819;
	}

	public static class EventLogEntriesConstants
	{
		public const ushort GET_EVENT_LOG_INDEX = 3088;
		public const ushort GET_COMPUTER_EVENT_LOG_LIST = 3089;
	}

	public static class TextLogEntriesConstants
	{
		public const ushort GET_TEXT_LOG_INDEX = 3091;
		public const ushort GET_COMPUTER_TEXT_LOG_LIST = 3092;
	}

	public static class ConsolidatedEventLogConstants
	{
		public const ushort DELETE_EVENT_LOG = 3072;
		public const ushort GET_EVENT_LOG = 3104;
		public const ushort GET_EVENT_LOG_TOP = 3105;
		public const ushort SET_FLAG = 3106;
		public const ushort SET_NOTES = 3107;
		public const ushort GET_REPORT = 3108;
	}

	public static class ConsolidatedTextLogConstants
	{
		public const ushort DELETE_TEXT_LOG = 3074;
		public const ushort GET_EVENT_LOG = 3136;
		public const ushort GET_EVENT_LOG_TOP = 3137;
		public const ushort SET_FLAG = 3138;
		public const ushort SET_NOTES = 3139;
		public const ushort GET_REPORT = 3140;
	}

	public static class ConsolidatedSyslogConstants
	{
		public const ushort DELETE_SYSLOG = 3073;
		public const ushort GET_EVENT_LOG = 3120;
		public const ushort GET_EVENT_LOG_TOP = 3121;
		public const ushort SET_FLAG = 3122;
		public const ushort SET_NOTES = 3123;
		public const ushort GET_SYSLOG_REPORT = 3124;
	}

	public static class ConsolidatedEventLogsSummaryConstants
	{
		public const ushort GET_HOST_ENTRIES_COUNT = 3233;
		public const ushort GET_EVENT_LOG_ENTRIES_COUNT = 3234;
		public const ushort GET_EVENT_LOG_SUMMARY = 3232;
		public const ushort GET_EVENT_LOG_LEVEL_SUMMARY = 3235;
		public const ushort GET_EVENT_LOG_EVENT_SUMMARY = 3236;
	}

	public static class ConsolidatedSyslogsSummaryConstants
	{
		public const ushort GET_SYSLOG_SUMMARY = 3248;
		public const ushort GET_SYSLOG_ENTRIES_COUNT = 3249;
		public const ushort GET_SYSLOG_FACILITY_SUMMARY = 3250;
		public const ushort GET_SYSLOG_PRIORITY_SUMMARY = 3251;
	}

	public static class ConsolidatedTextLogsSummaryConstants
	{
		public const ushort GET_TEXT_LOG_SUMMARY = 3264;
		public const ushort GET_TEXT_LOG_ENTRIES_COUNT = 3265;
	}

	public static class WindowsSecurityConstants
	{
		public const ushort GET_SEC_EVENT_LOG_USERS = 3280;
		public const ushort GET_FAILED_LOGONS = 3281;
		public const ushort GET_SUCCESS_LOGONS = 3282;
		public const ushort GET_ACCOUNT_LOCKOUT_ENTRIES = 3283;
		public const ushort GET_ACCOUNT_MANAGEMENT_ENTRIES = 3284;
		public const ushort GET_SECURITY_GROUP_MANAGEMENT_ENTRIES = 3285;
		public const ushort GET_NEW_ACCOUNT_ENTRIES = 3286;
		public const ushort GET_LOGON_SESSION_ENTRIES = 3287;
		public const ushort GET_OBJECT_ACCESS_ENTRIES = 3288;
		public const ushort GET_ACCOUTN_LOCKOUT_AD_WMI_REPORT = 3289;
	}

	public static class FilesConstants
	{
		public const ushort GET_FILE_SIZE = 3584;
	}

	public static class LicensingConstants
	{
		public const ushort GET_LICENSES = 53248;
		public const ushort RETURN_LICENSE = 53249;
		public const ushort REGISTER_LICENSE = 53250;
		public const ushort SET_NUM_NODES = 53256;
		public const ushort IMPORT_DM = 53251;
		public const ushort IMPORT_ISM = 53252;
		public const ushort IMPORT_LM = 53253;
	}

	public static class LoggingConstants
	{
		public const ushort SUBSCRIBE = 1792;
		public const ushort UNSUBSCRIBE = 1793;
		public const ushort GET_LOG_FILE = 1794;
	}
}
