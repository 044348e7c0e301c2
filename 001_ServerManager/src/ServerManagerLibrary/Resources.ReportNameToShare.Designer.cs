namespace ServerManagerLibrary {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string REPORT_NAME_SNMP_TRAPS_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_SNMP_TRAPS_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SORTED_FILES {
            get {
                return ResourceManager.GetString("REPORT_NAME_SORTED_FILES", resourceCulture);
            }
        }

        public static string REPORT_NAME_SORTED_FILES_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_SORTED_FILES_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SUMMARY {
            get {
                return ResourceManager.GetString("REPORT_NAME_SUMMARY", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SUMMARY_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_SUMMARY_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SUMMARY_GROUP_BY_HOST {
            get {
                return ResourceManager.GetString("REPORT_NAME_SUMMARY_GROUP_BY_HOST", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SUMMARY_GROUP_BY_TEMPLATE {
            get {
                return ResourceManager.GetString("REPORT_NAME_SUMMARY_GROUP_BY_TEMPLATE", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SUMMARY_GROUP_BY_TEMPLATE_TYPE {
            get {
                return ResourceManager.GetString("REPORT_NAME_SUMMARY_GROUP_BY_TEMPLATE_TYPE", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SUMMARY_LOG_CONSOLIDATION {
            get {
                return ResourceManager.GetString("REPORT_NAME_SUMMARY_LOG_CONSOLIDATION", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SYSLOG {
            get {
                return ResourceManager.GetString("REPORT_NAME_SYSLOG", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SYSLOG_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_SYSLOG_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_TEXTLOG {
            get {
                return ResourceManager.GetString("REPORT_NAME_TEXTLOG", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_TEXTLOG_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_TEXTLOG_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_USB_EVENTS {
            get {
                return ResourceManager.GetString("REPORT_NAME_USB_EVENTS", resourceCulture);
            }
        }
        
        public static string REPORT_OBJECT_ACCESS_SUMMERIZE_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_OBJECT_ACCESS_SUMMERIZE_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_OPTIONS_TIMES_EVERY {
            get {
                return ResourceManager.GetString("REPORT_OPTIONS_TIMES_EVERY", resourceCulture);
            }
        }
        
        public static string REPORT_SORTED_FILES_MAX_COUNT {
            get {
                return ResourceManager.GetString("REPORT_SORTED_FILES_MAX_COUNT", resourceCulture);
            }
        }
        
        public static string REPORT_SUMMARY_TEMPLATE_COLUMNS_LABEL {
            get {
                return ResourceManager.GetString("REPORT_SUMMARY_TEMPLATE_COLUMNS_LABEL", resourceCulture);
            }
        }
        
        public static string REPORT_TAB_EXPLICITLY_ASSIGNED_LOGS {
            get {
                return ResourceManager.GetString("REPORT_TAB_EXPLICITLY_ASSIGNED_LOGS", resourceCulture);
            }
        }
        
        public static string REPORTS {
            get {
                return ResourceManager.GetString("REPORTS", resourceCulture);
            }
        }
        
        public static string REPORTS_GETTING_CONTENT {
            get {
                return ResourceManager.GetString("REPORTS_GETTING_CONTENT", resourceCulture);
            }
        }
        
        public static string REPORTS_GROUP_ACCOUNT_LOCKOUT {
            get {
                return ResourceManager.GetString("REPORTS_GROUP_ACCOUNT_LOCKOUT", resourceCulture);
            }
        }
        
        public static string REPORTS_GROUP_LOGON {
            get {
                return ResourceManager.GetString("REPORTS_GROUP_LOGON", resourceCulture);
            }
        }
        
        public static string REPORTS_GROUP_MANAGEMENT {
            get {
                return ResourceManager.GetString("REPORTS_GROUP_MANAGEMENT", resourceCulture);
            }
        }
        
        public static string REPORTS_GROUP_SAMPLE {
            get {
                return ResourceManager.GetString("REPORTS_GROUP_SAMPLE", resourceCulture);
            }
        }
        
        public static string REPORTS_GROUP_SECURITY_REPORTS {
            get {
                return ResourceManager.GetString("REPORTS_GROUP_SECURITY_REPORTS", resourceCulture);
            }
        }
        
        public static string REPOSITORY_STATS_EVENT_LOG_COUNT {
            get {
                return ResourceManager.GetString("REPOSITORY_STATS_EVENT_LOG_COUNT", resourceCulture);
            }
        }
        
        public static string REPOSITORY_STATS_LOG_COUNT {
            get {
                return ResourceManager.GetString("REPOSITORY_STATS_LOG_COUNT", resourceCulture);
            }
        }
        
        public static string REPOSITORY_STATS_SYSLOG_COUNT {
            get {
                return ResourceManager.GetString("REPOSITORY_STATS_SYSLOG_COUNT", resourceCulture);
            }
        }
        
        public static string REPOSITORY_STATS_TEXT_LOG_COUNT {
            get {
                return ResourceManager.GetString("REPOSITORY_STATS_TEXT_LOG_COUNT", resourceCulture);
            }
        }
        
        public static string RESEED_CONFIRM {
            get {
                return ResourceManager.GetString("RESEED_CONFIRM", resourceCulture);
            }
        }
        
        public static string RESEEDING {
            get {
                return ResourceManager.GetString("RESEEDING", resourceCulture);
            }
        }
        
        public static string RESPONSE {
            get {
                return ResourceManager.GetString("RESPONSE", resourceCulture);
            }
        }
        
        public static string RESTART_SERVICE_SUCCESS {
            get {
                return ResourceManager.GetString("RESTART_SERVICE_SUCCESS", resourceCulture);
            }
        }
        
        public static string RESTARTING {
            get {
                return ResourceManager.GetString("RESTARTING", resourceCulture);
            }
        }
        
        public static string RESTARTING_SERVICE {
            get {
                return ResourceManager.GetString("RESTARTING_SERVICE", resourceCulture);
            }
        }
        
        public static string RESTARTING_SERVICE_LOGON_AS {
            get {
                return ResourceManager.GetString("RESTARTING_SERVICE_LOGON_AS", resourceCulture);
            }
        }
        
        public static string RESTORE {
            get {
                return ResourceManager.GetString("RESTORE", resourceCulture);
            }
        }
        
        public static string RESTORE_CONFIGURATIONS_PROMPT {
            get {
                return ResourceManager.GetString("RESTORE_CONFIGURATIONS_PROMPT", resourceCulture);
            }
        }
        
        public static string RESTORE_CONFIGURATIONS_SUCCESS {
            get {
                return ResourceManager.GetString("RESTORE_CONFIGURATIONS_SUCCESS", resourceCulture);
            }
        }
        
        public static string RESULT {
            get {
                return ResourceManager.GetString("RESULT", resourceCulture);
            }
        }
        
        public static string RESULTS {
            get {
                return ResourceManager.GetString("RESULTS", resourceCulture);
            }
        }
        
        public static string RETENTION_ARCHIVE_COMMMIT_SUCCESS {
            get {
                return ResourceManager.GetString("RETENTION_ARCHIVE_COMMMIT_SUCCESS", resourceCulture);
            }
        }
        
        public static string RETENTION_ARCHIVE_ENTRIES_OLDER_THAN_X_DAYS {
            get {
                return ResourceManager.GetString("RETENTION_ARCHIVE_ENTRIES_OLDER_THAN_X_DAYS", resourceCulture);
            }
        }
        
        public static string RETENTION_ARCHIVE_ENTRIES_OLDER_THAN_X_DAYS_FILTER {
            get {
                return ResourceManager.GetString("RETENTION_ARCHIVE_ENTRIES_OLDER_THAN_X_DAYS_FILTER", resourceCulture);
            }
        }
        
        public static string RETENTION_REMOVE_ARCHIVED_ENTRIES_OLDER_THAN_X_DAYS {
            get {
                return ResourceManager.GetString("RETENTION_REMOVE_ARCHIVED_ENTRIES_OLDER_THAN_X_DAYS", resourceCulture);
            }
        }
        
        public static string RETENTION_REMOVE_ARCHIVED_ENTRIES_OLDER_THAN_X_DAYS_FILTER {
            get {
                return ResourceManager.GetString("RETENTION_REMOVE_ARCHIVED_ENTRIES_OLDER_THAN_X_DAYS_FILTER", resourceCulture);
            }
        }
        
        public static string RETENTION_REMOVE_ENTRIES_OLDER_THAN_X_DAYS {
            get {
                return ResourceManager.GetString("RETENTION_REMOVE_ENTRIES_OLDER_THAN_X_DAYS", resourceCulture);
            }
        }
        
        public static string RETENTION_REMOVE_ENTRIES_OLDER_THAN_X_DAYS_FILTER {
            get {
                return ResourceManager.GetString("RETENTION_REMOVE_ENTRIES_OLDER_THAN_X_DAYS_FILTER", resourceCulture);
            }
        }
        
        public static string RISK_DETAIL {
            get {
                return ResourceManager.GetString("RISK_DETAIL", resourceCulture);
            }
        }
        
        public static string RISK_STATE {
            get {
                return ResourceManager.GetString("RISK_STATE", resourceCulture);
            }
        }
        
        public static string RISK_TYPE {
            get {
                return ResourceManager.GetString("RISK_TYPE", resourceCulture);
            }
        }
        
        public static string ROLE_TYPE_ARCHIVE_LOG_REPOSITORY {
            get {
                return ResourceManager.GetString("ROLE_TYPE_ARCHIVE_LOG_REPOSITORY", resourceCulture);
            }
        }
        
        public static string ROLE_TYPE_AUDIT {
            get {
                return ResourceManager.GetString("ROLE_TYPE_AUDIT", resourceCulture);
            }
        }
        
        public static string ROLE_TYPE_AUX_LOG_REPOSITORY {
            get {
                return ResourceManager.GetString("ROLE_TYPE_AUX_LOG_REPOSITORY", resourceCulture);
            }
        }
        
        public static string ROLE_TYPE_HISTORY {
            get {
                return ResourceManager.GetString("ROLE_TYPE_HISTORY", resourceCulture);
            }
        }
        
        public static string ROLE_TYPE_LOG_REPOSITORY {
            get {
                return ResourceManager.GetString("ROLE_TYPE_LOG_REPOSITORY", resourceCulture);
            }
        }
        
        public static string ROLE_TYPE_NONE {
            get {
                return ResourceManager.GetString("ROLE_TYPE_NONE", resourceCulture);
            }
        }
        
        public static string ROUND_TRIP_TIME {
            get {
                return ResourceManager.GetString("ROUND_TRIP_TIME", resourceCulture);
            }
        }
        
        public static string ROWS {
            get {
                return ResourceManager.GetString("ROWS", resourceCulture);
            }
        }
        
        public static string RT_ENTRIES_DROPPED {
            get {
                return ResourceManager.GetString("RT_ENTRIES_DROPPED", resourceCulture);
            }
        }
        
        public static string RT_LOG_VIEWER {
            get {
                return ResourceManager.GetString("RT_LOG_VIEWER", resourceCulture);
            }
        }
        
        public static string RT_QUEUE_FULL {
            get {
                return ResourceManager.GetString("RT_QUEUE_FULL", resourceCulture);
            }
        }
        
        public static string RT_SUBSCRIPTION_DROPPED {
            get {
                return ResourceManager.GetString("RT_SUBSCRIPTION_DROPPED", resourceCulture);
            }
        }
        
        public static string RT_VIEWER_FILTER_UPDATED {
            get {
                return ResourceManager.GetString("RT_VIEWER_FILTER_UPDATED", resourceCulture);
            }
        }
        
        public static string RULE {
            get {
                return ResourceManager.GetString("RULE", resourceCulture);
            }
        }
        
        public static string RUNNING {
            get {
                return ResourceManager.GetString("RUNNING", resourceCulture);
            }
        }
        
        public static string SAVE_AS_OPTIONS_APPEND {
            get {
                return ResourceManager.GetString("SAVE_AS_OPTIONS_APPEND", resourceCulture);
            }
        }
        
        public static string SAVE_AS_OPTIONS_BACKUP {
            get {
                return ResourceManager.GetString("SAVE_AS_OPTIONS_BACKUP", resourceCulture);
            }
        }
        
        public static string SAVE_AS_OPTIONS_OPEN {
            get {
                return ResourceManager.GetString("SAVE_AS_OPTIONS_OPEN", resourceCulture);
            }
        }
        
        public static string SAVE_AS_OPTIONS_OVERWRITE {
            get {
                return ResourceManager.GetString("SAVE_AS_OPTIONS_OVERWRITE", resourceCulture);
            }
        }
        
        public static string SAVE_AS_TITLE {
            get {
                return ResourceManager.GetString("SAVE_AS_TITLE", resourceCulture);
            }
        }
        
        public static string SAVED {
            get {
                return ResourceManager.GetString("SAVED", resourceCulture);
            }
        }
        
        public static string SAVING {
            get {
                return ResourceManager.GetString("SAVING", resourceCulture);
            }
        }
        
        public static string SCANNING {
            get {
                return ResourceManager.GetString("SCANNING", resourceCulture);
            }
        }
        
        public static string SCHEDULE {
            get {
                return ResourceManager.GetString("SCHEDULE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_DAILY {
            get {
                return ResourceManager.GetString("SCHEDULE_DAILY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_DAILY_EXCLUDE_DAYS {
            get {
                return ResourceManager.GetString("SCHEDULE_DAILY_EXCLUDE_DAYS", resourceCulture);
            }
        }
        
        public static string SCHEDULE_DETAIL_SUB_TITLE_FIXED {
            get {
                return ResourceManager.GetString("SCHEDULE_DETAIL_SUB_TITLE_FIXED", resourceCulture);
            }
        }
        
        public static string SCHEDULE_DETAIL_SUB_TITLE_RANGE {
            get {
                return ResourceManager.GetString("SCHEDULE_DETAIL_SUB_TITLE_RANGE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_DETAIL_SUB_TITLE_REALTIME {
            get {
                return ResourceManager.GetString("SCHEDULE_DETAIL_SUB_TITLE_REALTIME", resourceCulture);
            }
        }
        
        public static string SCHEDULE_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("SCHEDULE_DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_ERROR {
            get {
                return ResourceManager.GetString("SCHEDULE_ERROR", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXCLUDE_DAY_AND_TIME_RANGE {
            get {
                return ResourceManager.GetString("SCHEDULE_EXCLUDE_DAY_AND_TIME_RANGE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXCLUDE_DAYS_OF_WEEK {
            get {
                return ResourceManager.GetString("SCHEDULE_EXCLUDE_DAYS_OF_WEEK", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXCLUDE_TIME_OF_DAY {
            get {
                return ResourceManager.GetString("SCHEDULE_EXCLUDE_TIME_OF_DAY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXCLUSION_ERROR {
            get {
                return ResourceManager.GetString("SCHEDULE_EXCLUSION_ERROR", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXCLUSION_TITLE {
            get {
                return ResourceManager.GetString("SCHEDULE_EXCLUSION_TITLE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXECUTE_AT {
            get {
                return ResourceManager.GetString("SCHEDULE_EXECUTE_AT", resourceCulture);
            }
        }
        
        public static string SCHEDULE_EXECUTE_EVERY {
            get {
                return ResourceManager.GetString("SCHEDULE_EXECUTE_EVERY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_FIXED {
            get {
                return ResourceManager.GetString("SCHEDULE_FIXED", resourceCulture);
            }
        }
        
        public static string SCHEDULE_FREQUENCY {
            get {
                return ResourceManager.GetString("SCHEDULE_FREQUENCY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_HOURLY {
            get {
                return ResourceManager.GetString("SCHEDULE_HOURLY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_MINUTES {
            get {
                return ResourceManager.GetString("SCHEDULE_MINUTES", resourceCulture);
            }
        }
        
        public static string SCHEDULE_MONTHLY {
            get {
                return ResourceManager.GetString("SCHEDULE_MONTHLY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_QUARTERLY {
            get {
                return ResourceManager.GetString("SCHEDULE_QUARTERLY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RANGE_FREQUENCY_EXCLUDING {
            get {
                return ResourceManager.GetString("SCHEDULE_RANGE_FREQUENCY_EXCLUDING", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RANGE_FREQUENCY_HOURLY {
            get {
                return ResourceManager.GetString("SCHEDULE_RANGE_FREQUENCY_HOURLY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RANGE_FREQUENCY_MINUTES {
            get {
                return ResourceManager.GetString("SCHEDULE_RANGE_FREQUENCY_MINUTES", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RANGES {
            get {
                return ResourceManager.GetString("SCHEDULE_RANGES", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RESCHEDULE_DAILY_EXCLUSION_ERROR {
            get {
                return ResourceManager.GetString("SCHEDULE_RESCHEDULE_DAILY_EXCLUSION_ERROR", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RESCHEDULE_ERROR {
            get {
                return ResourceManager.GetString("SCHEDULE_RESCHEDULE_ERROR", resourceCulture);
            }
        }
        
        public static string SCHEDULE_RESCHEDULE_WEEKLY_EXCLUSION_ERROR {
            get {
                return ResourceManager.GetString("SCHEDULE_RESCHEDULE_WEEKLY_EXCLUSION_ERROR", resourceCulture);
            }
        }
        
        public static string SCHEDULE_SECONDS {
            get {
                return ResourceManager.GetString("SCHEDULE_SECONDS", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TIME_EXCLUSION {
            get {
                return ResourceManager.GetString("SCHEDULE_TIME_EXCLUSION", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TIME_EXCLUSION_EXPIRED {
            get {
                return ResourceManager.GetString("SCHEDULE_TIME_EXCLUSION_EXPIRED", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TIME_EXCLUSION_TRIGGERED {
            get {
                return ResourceManager.GetString("SCHEDULE_TIME_EXCLUSION_TRIGGERED", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TYPE_FIXED {
            get {
                return ResourceManager.GetString("SCHEDULE_TYPE_FIXED", resourceCulture);
            }
        }
        
        public static string SCHEDULE_TYPE_RANGE {
            get {
                return ResourceManager.GetString("SCHEDULE_TYPE_RANGE", resourceCulture);
            }
        }
        
        public static string SCHEDULE_WEEKLY {
            get {
                return ResourceManager.GetString("SCHEDULE_WEEKLY", resourceCulture);
            }
        }
        
        public static string SCHEDULE_YEARLY {
            get {
                return ResourceManager.GetString("SCHEDULE_YEARLY", resourceCulture);
            }
        }
        
        public static string SCHEDULES {
            get {
                return ResourceManager.GetString("SCHEDULES", resourceCulture);
            }
        }
        
        public static string SCHEDULING {
            get {
                return ResourceManager.GetString("SCHEDULING", resourceCulture);
            }
        }
        
        public static string SEARCH_TEXT_TITLE {
            get {
                return ResourceManager.GetString("SEARCH_TEXT_TITLE", resourceCulture);
            }
        }
        
        public static string SECONDS {
            get {
                return ResourceManager.GetString("SECONDS", resourceCulture);
            }
        }
        
        public static string SECURITY_SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("SECURITY_SETTINGS_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_FILE {
            get {
                return ResourceManager.GetString("SELECT_FILE", resourceCulture);
            }
        }
        
        public static string SELECT_FILENAME_EVTX_TITLE {
            get {
                return ResourceManager.GetString("SELECT_FILENAME_EVTX_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_FILENAME_FORMAT_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("SELECT_FILENAME_FORMAT_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string SELECT_FILENAME_TITLE {
            get {
                return ResourceManager.GetString("SELECT_FILENAME_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_FILENAME_TITLE_EXE_SCRIPT {
            get {
                return ResourceManager.GetString("SELECT_FILENAME_TITLE_EXE_SCRIPT", resourceCulture);
            }
        }
        
        public static string SELECT_FILENAME_TITLE_ZIP {
            get {
                return ResourceManager.GetString("SELECT_FILENAME_TITLE_ZIP", resourceCulture);
            }
        }
        
        public static string SELECT_FOLDER_TITLE {
            get {
                return ResourceManager.GetString("SELECT_FOLDER_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_HOST_SERVER {
            get {
                return ResourceManager.GetString("SELECT_HOST_SERVER", resourceCulture);
            }
        }
        
        public static string SELECT_HOST_WINDOWS {
            get {
                return ResourceManager.GetString("SELECT_HOST_WINDOWS", resourceCulture);
            }
        }
        
        public static string SELECT_HOSTS_TITLE {
            get {
                return ResourceManager.GetString("SELECT_HOSTS_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_KEY_VALUE {
            get {
                return ResourceManager.GetString("SELECT_KEY_VALUE", resourceCulture);
            }
        }
        
        public static string SELECT_LOG_REPOSITORY_DIRECTORY {
            get {
                return ResourceManager.GetString("SELECT_LOG_REPOSITORY_DIRECTORY", resourceCulture);
            }
        }
        
        public static string SELECT_LOG_VIEWER_OPTIONS_TITLE {
            get {
                return ResourceManager.GetString("SELECT_LOG_VIEWER_OPTIONS_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_NO_ITEM_SELECTED {
            get {
                return ResourceManager.GetString("SELECT_NO_ITEM_SELECTED", resourceCulture);
            }
        }
        
        public static string SELECT_NO_ITEMS_SELECTED {
            get {
                return ResourceManager.GetString("SELECT_NO_ITEMS_SELECTED", resourceCulture);
            }
        }
        
        public static string SELECT_NO_TARGET_ITEMS_SELECTED {
            get {
                return ResourceManager.GetString("SELECT_NO_TARGET_ITEMS_SELECTED", resourceCulture);
            }
        }
        
        public static string SELECT_OBJECTS_LABEL {
            get {
                return ResourceManager.GetString("SELECT_OBJECTS_LABEL", resourceCulture);
            }
        }
        
        public static string SELECT_POWERSHELL_SCRIPT {
            get {
                return ResourceManager.GetString("SELECT_POWERSHELL_SCRIPT", resourceCulture);
            }
        }
        
        public static string SELECT_REGISTRY_VALUE_TITLE {
            get {
                return ResourceManager.GetString("SELECT_REGISTRY_VALUE_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_REPORTS_TITLE {
            get {
                return ResourceManager.GetString("SELECT_REPORTS_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_TEMPLATES_TITLE {
            get {
                return ResourceManager.GetString("SELECT_TEMPLATES_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_TYPE {
            get {
                return ResourceManager.GetString("SELECT_TYPE", resourceCulture);
            }
        }
        
        public static string SELECT_VARIABLE_TITLE {
            get {
                return ResourceManager.GetString("SELECT_VARIABLE_TITLE", resourceCulture);
            }
        }
        
        public static string SELECTED_HOSTS {
            get {
                return ResourceManager.GetString("SELECTED_HOSTS", resourceCulture);
            }
        }
        
        public static string SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("SERIAL_NUMBER", resourceCulture);
            }
        }
        
        public static string SERVER {
            get {
                return ResourceManager.GetString("SERVER", resourceCulture);
            }
        }
        
        public static string SERVER_INFO {
            get {
                return ResourceManager.GetString("SERVER_INFO", resourceCulture);
            }
        }
        
        public static string SERVER_PROPERTIES_AUTHENTICATE {
            get {
                return ResourceManager.GetString("SERVER_PROPERTIES_AUTHENTICATE", resourceCulture);
            }
        }
        
        public static string SERVER_PROPERTIES_IDLE_TIMEOUT {
            get {
                return ResourceManager.GetString("SERVER_PROPERTIES_IDLE_TIMEOUT", resourceCulture);
            }
        }
        
        public static string SERVER_VERSION {
            get {
                return ResourceManager.GetString("SERVER_VERSION", resourceCulture);
            }
        }
        
        public static string SERVICE {
            get {
                return ResourceManager.GetString("SERVICE", resourceCulture);
            }
        }
        
        public static string SERVICE_CONNECTION_LOST {
            get {
                return ResourceManager.GetString("SERVICE_CONNECTION_LOST", resourceCulture);
            }
        }
        
        public static string SERVICE_LOCK_DATABASE_ERROR {
            get {
                return ResourceManager.GetString("SERVICE_LOCK_DATABASE_ERROR", resourceCulture);
            }
        }
        
        public static string SERVICE_LOGON_AS {
            get {
                return ResourceManager.GetString("SERVICE_LOGON_AS", resourceCulture);
            }
        }
        
        public static string SERVICE_LOGON_AS_SYSTEM {
            get {
                return ResourceManager.GetString("SERVICE_LOGON_AS_SYSTEM", resourceCulture);
            }
        }
        
        public static string SERVICE_LOGON_AS_TITLE {
            get {
                return ResourceManager.GetString("SERVICE_LOGON_AS_TITLE", resourceCulture);
            }
        }
        
        public static string SERVICE_NOT_FOUND {
            get {
                return ResourceManager.GetString("SERVICE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string SERVICE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("SERVICE_OPEN_ERROR", resourceCulture);
            }
        }
        
        public static string SERVICE_OPEN_SCM_ERROR {
            get {
                return ResourceManager.GetString("SERVICE_OPEN_SCM_ERROR", resourceCulture);
            }
        }
        
        public static string SERVICE_OUTPUT_TITLE {
            get {
                return ResourceManager.GetString("SERVICE_OUTPUT_TITLE", resourceCulture);
            }
        }
        
        public static string SERVICE_PROPERTIES_SUBTITLE {
            get {
                return ResourceManager.GetString("SERVICE_PROPERTIES_SUBTITLE", resourceCulture);
            }
        }
        
        public static string SERVICE_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("SERVICE_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        public static string SERVICE_RESTART_SUCCESS {
            get {
                return ResourceManager.GetString("SERVICE_RESTART_SUCCESS", resourceCulture);
            }
        }
        
        public static string SERVICE_SHUTTING_DOWN {
            get {
                return ResourceManager.GetString("SERVICE_SHUTTING_DOWN", resourceCulture);
            }
        }
        
        public static string SERVICE_START_ERROR {
            get {
                return ResourceManager.GetString("SERVICE_START_ERROR", resourceCulture);
            }
        }
        
        public static string SERVICE_START_SUCCESS {
            get {
                return ResourceManager.GetString("SERVICE_START_SUCCESS", resourceCulture);
            }
        }
        
        public static string SERVICE_STOP_ERROR {
            get {
                return ResourceManager.GetString("SERVICE_STOP_ERROR", resourceCulture);
            }
        }
        
        public static string SERVICE_STOP_SUCCESS {
            get {
                return ResourceManager.GetString("SERVICE_STOP_SUCCESS", resourceCulture);
            }
        }
        
        public static string SERVICE_UPDATE_ERROR {
            get {
                return ResourceManager.GetString("SERVICE_UPDATE_ERROR", resourceCulture);
            }
        }
        
        public static string SESSIONS {
            get {
                return ResourceManager.GetString("SESSIONS", resourceCulture);
            }
        }
        
        public static string SET_COMMENT {
            get {
                return ResourceManager.GetString("SET_COMMENT", resourceCulture);
            }
        }
        
        public static string SET_NEXT_TIME_TO_EXECUTE {
            get {
                return ResourceManager.GetString("SET_NEXT_TIME_TO_EXECUTE", resourceCulture);
            }
        }
        
        public static string SET_NEXT_TIME_TO_EXECUTE_IGNORE {
            get {
                return ResourceManager.GetString("SET_NEXT_TIME_TO_EXECUTE_IGNORE", resourceCulture);
            }
        }
        
        public static string SFTP_DOWNLOAD_ERROR {
            get {
                return ResourceManager.GetString("SFTP_DOWNLOAD_ERROR", resourceCulture);
            }
        }
        
        public static string SFTP_ERROR_INVALID_KEY {
            get {
                return ResourceManager.GetString("SFTP_ERROR_INVALID_KEY", resourceCulture);
            }
        }
        
        public static string SFTP_KEY_FILENAME_LABEL {
            get {
                return ResourceManager.GetString("SFTP_KEY_FILENAME_LABEL", resourceCulture);
            }
        }
        
        public static string SFTP_TESTING {
            get {
                return ResourceManager.GetString("SFTP_TESTING", resourceCulture);
            }
        }
        
        public static string SHARE {
            get {
                return ResourceManager.GetString("SHARE", resourceCulture);
            }
        }
        
        public static string SHARE_BLOCK_SIZE_ERROR {
            get {
                return ResourceManager.GetString("SHARE_BLOCK_SIZE_ERROR", resourceCulture);
            }
        }
        
        public static string SHARE_DRIVE_LETTER_NOT_FOUND {
            get {
                return ResourceManager.GetString("SHARE_DRIVE_LETTER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string SHARE_LOGICAL_DISK_ERROR {
            get {
                return ResourceManager.GetString("SHARE_LOGICAL_DISK_ERROR", resourceCulture);
            }
        }
    }
}
