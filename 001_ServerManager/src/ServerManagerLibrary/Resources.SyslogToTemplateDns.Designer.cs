namespace ServerManagerLibrary {
    public partial class Resources {
        
        public static string SYSLOG_SERVER_PARSE_MESSAGE_ERROR {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_PARSE_MESSAGE_ERROR", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_PENDING_MESSAGE_COUNT {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_PENDING_MESSAGE_COUNT", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_PROPERTIES {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_PROPERTIES", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_PROPERTIES_DETAIL {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_PROPERTIES_DETAIL", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_REAL_TIME_VIEWER {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_REAL_TIME_VIEWER", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_START_ERROR {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_START_ERROR", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_SUBSCRIBED {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_SUBSCRIBED", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_TCP {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_TCP", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_TITLE {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_TITLE", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_UDP {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_UDP", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_UNSUBSCRIBED {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_UNSUBSCRIBED", resourceCulture);
            }
        }
        
        public static string SYSLOG_SERVER_UPDATED {
            get {
                return ResourceManager.GetString("SYSLOG_SERVER_UPDATED", resourceCulture);
            }
        }
        
        public static string SYSLOG_VIEWER {
            get {
                return ResourceManager.GetString("SYSLOG_VIEWER", resourceCulture);
            }
        }
        
        public static string SYSLOG_WARNING_PLUS {
            get {
                return ResourceManager.GetString("SYSLOG_WARNING_PLUS", resourceCulture);
            }
        }
        
        public static string SYSLOGS {
            get {
                return ResourceManager.GetString("SYSLOGS", resourceCulture);
            }
        }
        
        public static string TAB_ASSIGNMENTS {
            get {
                return ResourceManager.GetString("TAB_ASSIGNMENTS", resourceCulture);
            }
        }
        
        public static string TAB_BLACKLIST_DETAIL {
            get {
                return ResourceManager.GetString("TAB_BLACKLIST_DETAIL", resourceCulture);
            }
        }
        
        public static string TAB_CERTIFICATE_DETAIL {
            get {
                return ResourceManager.GetString("TAB_CERTIFICATE_DETAIL", resourceCulture);
            }
        }
        
        public static string TAB_DIRECTORIES {
            get {
                return ResourceManager.GetString("TAB_DIRECTORIES", resourceCulture);
            }
        }
        
        public static string TAB_DISKS {
            get {
                return ResourceManager.GetString("TAB_DISKS", resourceCulture);
            }
        }
        
        public static string TAB_FILE_SYSTEM {
            get {
                return ResourceManager.GetString("TAB_FILE_SYSTEM", resourceCulture);
            }
        }
        
        public static string TAB_FILES {
            get {
                return ResourceManager.GetString("TAB_FILES", resourceCulture);
            }
        }
        
        public static string TAB_FTP {
            get {
                return ResourceManager.GetString("TAB_FTP", resourceCulture);
            }
        }
        
        public static string TAB_GENERAL {
            get {
                return ResourceManager.GetString("TAB_GENERAL", resourceCulture);
            }
        }
        
        public static string TAB_HISTORICAL_CHART {
            get {
                return ResourceManager.GetString("TAB_HISTORICAL_CHART", resourceCulture);
            }
        }
        
        public static string TAB_HISTORY {
            get {
                return ResourceManager.GetString("TAB_HISTORY", resourceCulture);
            }
        }
        
        public static string TAB_HOST_CONTACT {
            get {
                return ResourceManager.GetString("TAB_HOST_CONTACT", resourceCulture);
            }
        }
        
        public static string TAB_HOST_TEMPLATES_EXCLUSIONS {
            get {
                return ResourceManager.GetString("TAB_HOST_TEMPLATES_EXCLUSIONS", resourceCulture);
            }
        }
        
        public static string TAB_HOST_WMI_QUOTA {
            get {
                return ResourceManager.GetString("TAB_HOST_WMI_QUOTA", resourceCulture);
            }
        }
        
        public static string TAB_INVENTORY {
            get {
                return ResourceManager.GetString("TAB_INVENTORY", resourceCulture);
            }
        }
        
        public static string TAB_OPTIONS_DATE_TIME_RANGE {
            get {
                return ResourceManager.GetString("TAB_OPTIONS_DATE_TIME_RANGE", resourceCulture);
            }
        }
        
        public static string TAB_SFTP {
            get {
                return ResourceManager.GetString("TAB_SFTP", resourceCulture);
            }
        }
        
        public static string TAB_SMART_DETAIL {
            get {
                return ResourceManager.GetString("TAB_SMART_DETAIL", resourceCulture);
            }
        }
        
        public static string TAB_SNMP {
            get {
                return ResourceManager.GetString("TAB_SNMP", resourceCulture);
            }
        }
        
        public static string TAB_TEMPLATE_ASSIGNEMENTS {
            get {
                return ResourceManager.GetString("TAB_TEMPLATE_ASSIGNEMENTS", resourceCulture);
            }
        }
        
        public static string TAB_USER_FILTER {
            get {
                return ResourceManager.GetString("TAB_USER_FILTER", resourceCulture);
            }
        }
        
        public static string TAB_WINDOWS_LOGON_AS {
            get {
                return ResourceManager.GetString("TAB_WINDOWS_LOGON_AS", resourceCulture);
            }
        }
        
        public static string TABLE {
            get {
                return ResourceManager.GetString("TABLE", resourceCulture);
            }
        }
        
        public static string TABLE_COLUMN_DECIMAL {
            get {
                return ResourceManager.GetString("TABLE_COLUMN_DECIMAL", resourceCulture);
            }
        }
        
        public static string TABLE_COLUMN_STRING {
            get {
                return ResourceManager.GetString("TABLE_COLUMN_STRING", resourceCulture);
            }
        }
        
        public static string TABLES {
            get {
                return ResourceManager.GetString("TABLES", resourceCulture);
            }
        }
        
        public static string TARGET {
            get {
                return ResourceManager.GetString("TARGET", resourceCulture);
            }
        }
        
        public static string TARGET_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("TARGET_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string TARGET_PATH {
            get {
                return ResourceManager.GetString("TARGET_PATH", resourceCulture);
            }
        }
        
        public static string TCP_SERVER_ACCEPT_ERROR {
            get {
                return ResourceManager.GetString("TCP_SERVER_ACCEPT_ERROR", resourceCulture);
            }
        }
        
        public static string TCP_SERVER_ACCEPTED {
            get {
                return ResourceManager.GetString("TCP_SERVER_ACCEPTED", resourceCulture);
            }
        }
        
        public static string TCP_SERVER_CLOSE_DUPLICATE_SESSIONS_LABEL {
            get {
                return ResourceManager.GetString("TCP_SERVER_CLOSE_DUPLICATE_SESSIONS_LABEL", resourceCulture);
            }
        }
        
        public static string TCP_SERVER_CLOSING_DUPLICATE_SESSIONS {
            get {
                return ResourceManager.GetString("TCP_SERVER_CLOSING_DUPLICATE_SESSIONS", resourceCulture);
            }
        }
        
        public static string TCP_SERVER_IDLE_CONNECTION {
            get {
                return ResourceManager.GetString("TCP_SERVER_IDLE_CONNECTION", resourceCulture);
            }
        }
        
        public static string TCP_SERVER_SOCKET_CLOSED {
            get {
                return ResourceManager.GetString("TCP_SERVER_SOCKET_CLOSED", resourceCulture);
            }
        }
        
        public static string TEMP_PATH {
            get {
                return ResourceManager.GetString("TEMP_PATH", resourceCulture);
            }
        }
        
        public static string TEMP_PATH_UPDATED {
            get {
                return ResourceManager.GetString("TEMP_PATH_UPDATED", resourceCulture);
            }
        }
        
        public static string TEMPLATE {
            get {
                return ResourceManager.GetString("TEMPLATE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ACCOUNT_LOCKOUT_ENABLE_DOMAIN {
            get {
                return ResourceManager.GetString("TEMPLATE_ACCOUNT_LOCKOUT_ENABLE_DOMAIN", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ACCOUNT_LOCKOUT_ENABLE_LOCAL {
            get {
                return ResourceManager.GetString("TEMPLATE_ACCOUNT_LOCKOUT_ENABLE_LOCAL", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ACCOUNT_LOCKOUT_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_ACCOUNT_LOCKOUT_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_ACCOUNT_LOCKOUT_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_ACCOUNT_LOCKOUT_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_AD_USER_INTEGRITY_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_AD_USER_INTEGRITY_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_AD_USER_INTEGRITY_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_AD_USER_INTEGRITY_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_AD_VALUE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_AD_VALUE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_AD_VALUE_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_AD_VALUE_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_AGENT_MANUAL_EXECUTION_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_AGENT_MANUAL_EXECUTION_ERROR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_BACKUP_EVT_ENABLE_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_BACKUP_EVT_ENABLE_BACKUP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_BACKUP_EVT_ENABLE_CLEAR {
            get {
                return ResourceManager.GetString("TEMPLATE_BACKUP_EVT_ENABLE_CLEAR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_BACKUP_TXT_ENABLE_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_BACKUP_TXT_ENABLE_BACKUP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_BATCH_PROPERTIES_TYPE_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_BATCH_PROPERTIES_TYPE_ERROR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CERTIFICATE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_CERTIFICATE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CERTIFICATE_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_CERTIFICATE_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CHANGED_TO_AGENT {
            get {
                return ResourceManager.GetString("TEMPLATE_CHANGED_TO_AGENT", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CONSOLIDATION_BATCH {
            get {
                return ResourceManager.GetString("TEMPLATE_CONSOLIDATION_BATCH", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CONSOLIDATION_ENABLE_CLEAR {
            get {
                return ResourceManager.GetString("TEMPLATE_CONSOLIDATION_ENABLE_CLEAR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CONSOLIDATION_FILTER {
            get {
                return ResourceManager.GetString("TEMPLATE_CONSOLIDATION_FILTER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CONSOLIDATION_INITIAL_DAYS {
            get {
                return ResourceManager.GetString("TEMPLATE_CONSOLIDATION_INITIAL_DAYS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_COUNT {
            get {
                return ResourceManager.GetString("TEMPLATE_COUNT", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CPU_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_CPU_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CPU_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_CPU_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CSV_COLUMNS_LINE_NUMBER {
            get {
                return ResourceManager.GetString("TEMPLATE_CSV_COLUMNS_LINE_NUMBER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CSV_COLUMNS_LOAD_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_CSV_COLUMNS_LOAD_TITLE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CSV_CONSOLIDATION {
            get {
                return ResourceManager.GetString("TEMPLATE_CSV_CONSOLIDATION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CSV_DEFINE_COLUMNS_HELP {
            get {
                return ResourceManager.GetString("TEMPLATE_CSV_DEFINE_COLUMNS_HELP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_CSV_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_CSV_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR_COMMAND {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR_COMMAND", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR_COMMAND_TO {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR_COMMAND_TO", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR_CONNECTION_TO {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR_CONNECTION_TO", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR_NO_COMMAND_SPECIFIED {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR_NO_COMMAND_SPECIFIED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DATABASE_MONITOR_NUMBER_OF_ROWS_RECEIVED {
            get {
                return ResourceManager.GetString("TEMPLATE_DATABASE_MONITOR_NUMBER_OF_ROWS_RECEIVED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DEDICATED_THREAD_NOT_LONGER_REQ {
            get {
                return ResourceManager.GetString("TEMPLATE_DEDICATED_THREAD_NOT_LONGER_REQ", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DEFRAG_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DEFRAG_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DEFRAG_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DEFRAG_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DELETE_TEMP_FILES {
            get {
                return ResourceManager.GetString("TEMPLATE_DELETE_TEMP_FILES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DELETE_TEMP_FILES_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DELETE_TEMP_FILES_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DELETE_TEMP_FILES_SYSTEM {
            get {
                return ResourceManager.GetString("TEMPLATE_DELETE_TEMP_FILES_SYSTEM", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DELETE_TEMP_FILES_USER {
            get {
                return ResourceManager.GetString("TEMPLATE_DELETE_TEMP_FILES_USER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DELETE_TEMP_THRESHOLD {
            get {
                return ResourceManager.GetString("TEMPLATE_DELETE_TEMP_THRESHOLD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIGITAL_SIGNATURE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DIGITAL_SIGNATURE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIGITAL_SIGNATURE_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DIGITAL_SIGNATURE_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIGITAL_SIGNATURE_TRIGGER {
            get {
                return ResourceManager.GetString("TEMPLATE_DIGITAL_SIGNATURE_TRIGGER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_CLEANER {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_CLEANER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_CLEANER_DELETE_TARGET_LABEL {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_CLEANER_DELETE_TARGET_LABEL", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_CLEANER_DELETE_TARGET_LABEL_HELP {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_CLEANER_DELETE_TARGET_LABEL_HELP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_CLEANER_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_CLEANER_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_EXCLUDE_FILES {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_EXCLUDE_FILES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_EXCLUDE_SUB_DIRECTORIES {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_EXCLUDE_SUB_DIRECTORIES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_EXCLUDING_SUB_DIRECTORY {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_EXCLUDING_SUB_DIRECTORY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_FILTER_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_FILTER_TITLE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_INCLUDE_FILES {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_INCLUDE_FILES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_NO_SEARCH_CRITIERA_SPECIFIED {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_NO_SEARCH_CRITIERA_SPECIFIED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_RECURSE {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_RECURSE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_SELECT_DIRECTORIES {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_SELECT_DIRECTORIES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_MONITOR_SUB_DIRECTORIES {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_MONITOR_SUB_DIRECTORIES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_ENABLE_THESHOLD {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_ENABLE_THESHOLD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_ENABLE_THESHOLD_CHANGE {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_ENABLE_THESHOLD_CHANGE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_FILE_COUNT_LABEL {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_FILE_COUNT_LABEL", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_LARGEST_FILES {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_LARGEST_FILES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_MONITOR_DESC_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_MONITOR_DESC_EX", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_REAL_TIME_SFTP_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_REAL_TIME_SFTP_ERROR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_SIZE_THESHOLD_CHANGE {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_SIZE_THESHOLD_CHANGE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_WATCHER_FILENAME {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_WATCHER_FILENAME", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_WATCHER_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_WATCHER_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_WATCHER_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_WATCHER_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_WATCHER_OLD_FILENAME {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_WATCHER_OLD_FILENAME", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_WATCHER_OLD_PATH {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_WATCHER_OLD_PATH", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DIRECTORY_WATCHER_PATH {
            get {
                return ResourceManager.GetString("TEMPLATE_DIRECTORY_WATCHER_PATH", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISABLED {
            get {
                return ResourceManager.GetString("TEMPLATE_DISABLED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_ENABLE_IGNORE_NOT_FOUND {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_ENABLE_IGNORE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_EXCLUSIONS {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_EXCLUSIONS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_DAYS_UNTIL_FULL {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_DAYS_UNTIL_FULL", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_DESC_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_DESC_EX", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_DEVICE_NOT_READY {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_DEVICE_NOT_READY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_DEVICE_READ_ONLY {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_DEVICE_READ_ONLY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_FULL_20_PLUS {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_FULL_20_PLUS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_FULL_DATE {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_FULL_DATE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_MONITOR_SIZE_CHANGED_BY {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_MONITOR_SIZE_CHANGED_BY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SELECT_HOST {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SELECT_HOST", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SELECT_METHOD {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SELECT_METHOD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SPACE_ENABLE_THESHOLD {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SPACE_ENABLE_THESHOLD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SPACE_ENABLE_THESHOLD_CHANGE {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SPACE_ENABLE_THESHOLD_CHANGE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SPACE_SELECT_DISK {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SPACE_SELECT_DISK", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SPACE_SHARES_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SPACE_SHARES_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DISK_SPACE_SHARES_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DISK_SPACE_SHARES_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_ACTUAL_VALUES {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_ACTUAL_VALUES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_BLACKLIST {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_BLACKLIST", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_NO_ANSWER {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_NO_ANSWER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_NO_RESPONSE {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_NO_RESPONSE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_QUESTION_CLASS {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_QUESTION_CLASS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_QUESTION_TYPE {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_QUESTION_TYPE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_REQUESTING {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_REQUESTING", resourceCulture);
            }
        }
        
        public static string TEMPLATE_DNS_TEST_HOST {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_TEST_HOST", resourceCulture);
            }
        }
    }
}
