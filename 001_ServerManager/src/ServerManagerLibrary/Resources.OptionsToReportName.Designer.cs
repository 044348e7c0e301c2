namespace ServerManagerLibrary {
    public partial class Resources {
        
        public static string OPTIONS_WEB_PROXY_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("OPTIONS_WEB_PROXY_DETAIL_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string OTHER_SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("OTHER_SETTINGS_TITLE", resourceCulture);
            }
        }
        
        public static string OUTPUT {
            get {
                return ResourceManager.GetString("OUTPUT", resourceCulture);
            }
        }
        
        public static string OUTPUT_PATH {
            get {
                return ResourceManager.GetString("OUTPUT_PATH", resourceCulture);
            }
        }
        
        public static string PAGE {
            get {
                return ResourceManager.GetString("PAGE", resourceCulture);
            }
        }
        
        public static string PARENTHESIS_ALL {
            get {
                return ResourceManager.GetString("PARENTHESIS_ALL", resourceCulture);
            }
        }
        
        public static string PARSE_ERROR {
            get {
                return ResourceManager.GetString("PARSE_ERROR", resourceCulture);
            }
        }
        
        public static string PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD", resourceCulture);
            }
        }
        
        public static string PATH {
            get {
                return ResourceManager.GetString("PATH", resourceCulture);
            }
        }
        
        public static string PATH_LOCAL {
            get {
                return ResourceManager.GetString("PATH_LOCAL", resourceCulture);
            }
        }
        
        public static string PATH_REMOTE {
            get {
                return ResourceManager.GetString("PATH_REMOTE", resourceCulture);
            }
        }
        
        public static string PATHS {
            get {
                return ResourceManager.GetString("PATHS", resourceCulture);
            }
        }
        
        public static string PAUSE {
            get {
                return ResourceManager.GetString("PAUSE", resourceCulture);
            }
        }
        
        public static string PENDING {
            get {
                return ResourceManager.GetString("PENDING", resourceCulture);
            }
        }
        
        public static string PERCENT {
            get {
                return ResourceManager.GetString("PERCENT", resourceCulture);
            }
        }
        
        public static string PERCENT_CHAR {
            get {
                return ResourceManager.GetString("PERCENT_CHAR", resourceCulture);
            }
        }
        
        public static string PERMISSIONS {
            get {
                return ResourceManager.GetString("PERMISSIONS", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_COLUMN_ACCESS_TYPE {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_COLUMN_ACCESS_TYPE", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_COLUMN_FLAGS {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_COLUMN_FLAGS", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_COLUMN_PERMISSIONS {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_COLUMN_PERMISSIONS", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_DETAIL_SUB_DIRS_AND_FILES {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_DETAIL_SUB_DIRS_AND_FILES", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_GROUP_1 {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_GROUP_1", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_GROUP_3 {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_GROUP_3", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_HIDE_BUILTIN {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_HIDE_BUILTIN", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_INCLUDE_FILES {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_INCLUDE_FILES", resourceCulture);
            }
        }
        
        public static string PERMISSIONS_FILES_OWNER {
            get {
                return ResourceManager.GetString("PERMISSIONS_FILES_OWNER", resourceCulture);
            }
        }
        
        public static string PHONE_NUMBER {
            get {
                return ResourceManager.GetString("PHONE_NUMBER", resourceCulture);
            }
        }
        
        public static string PING_MONITOR_ERROR_CHECKSUM {
            get {
                return ResourceManager.GetString("PING_MONITOR_ERROR_CHECKSUM", resourceCulture);
            }
        }
        
        public static string PING_MONITOR_ERROR_NO_ENDPOINT {
            get {
                return ResourceManager.GetString("PING_MONITOR_ERROR_NO_ENDPOINT", resourceCulture);
            }
        }
        
        public static string PING_MONITOR_ERROR_PAYLOAD {
            get {
                return ResourceManager.GetString("PING_MONITOR_ERROR_PAYLOAD", resourceCulture);
            }
        }
        
        public static string PING_MONITOR_ERROR_SEND {
            get {
                return ResourceManager.GetString("PING_MONITOR_ERROR_SEND", resourceCulture);
            }
        }
        
        public static string PING_MONITOR_TRIGGER {
            get {
                return ResourceManager.GetString("PING_MONITOR_TRIGGER", resourceCulture);
            }
        }
        
        public static string PING_MONITOR_TRIGGER_TIMEOUT {
            get {
                return ResourceManager.GetString("PING_MONITOR_TRIGGER_TIMEOUT", resourceCulture);
            }
        }
        
        public static string PLAY {
            get {
                return ResourceManager.GetString("PLAY", resourceCulture);
            }
        }
        
        public static string PORT {
            get {
                return ResourceManager.GetString("PORT", resourceCulture);
            }
        }
        
        public static string PREVIOUS {
            get {
                return ResourceManager.GetString("PREVIOUS", resourceCulture);
            }
        }
        
        public static string PRIORITY {
            get {
                return ResourceManager.GetString("PRIORITY", resourceCulture);
            }
        }
        
        public static string PRIORITY_SUMMARY_TITLE {
            get {
                return ResourceManager.GetString("PRIORITY_SUMMARY_TITLE", resourceCulture);
            }
        }
        
        public static string PROCESS {
            get {
                return ResourceManager.GetString("PROCESS", resourceCulture);
            }
        }
        
        public static string PROCESS_ID {
            get {
                return ResourceManager.GetString("PROCESS_ID", resourceCulture);
            }
        }
        
        public static string PROCESS_START_ERROR {
            get {
                return ResourceManager.GetString("PROCESS_START_ERROR", resourceCulture);
            }
        }
        
        public static string PROCESSING {
            get {
                return ResourceManager.GetString("PROCESSING", resourceCulture);
            }
        }
        
        public static string PRODUCT_NAME {
            get {
                return ResourceManager.GetString("PRODUCT_NAME", resourceCulture);
            }
        }
        
        public static string PROMPT_ASSIGN_HOST_TO_TEMPLATE {
            get {
                return ResourceManager.GetString("PROMPT_ASSIGN_HOST_TO_TEMPLATE", resourceCulture);
            }
        }
        
        public static string PROMPT_HOST_UNASSIGN_ALL {
            get {
                return ResourceManager.GetString("PROMPT_HOST_UNASSIGN_ALL", resourceCulture);
            }
        }
        
        public static string PROMPT_REPORT_UNASSIGN_ALL {
            get {
                return ResourceManager.GetString("PROMPT_REPORT_UNASSIGN_ALL", resourceCulture);
            }
        }
        
        public static string PROMPT_START_SERVICE {
            get {
                return ResourceManager.GetString("PROMPT_START_SERVICE", resourceCulture);
            }
        }
        
        public static string PROMPT_TEMPLATE_UNASSIGN_ALL {
            get {
                return ResourceManager.GetString("PROMPT_TEMPLATE_UNASSIGN_ALL", resourceCulture);
            }
        }
        
        public static string PROPERTIES {
            get {
                return ResourceManager.GetString("PROPERTIES", resourceCulture);
            }
        }
        
        public static string PROPERTIES_DATA_PROVIDER {
            get {
                return ResourceManager.GetString("PROPERTIES_DATA_PROVIDER", resourceCulture);
            }
        }
        
        public static string PROPERTIES_HOST {
            get {
                return ResourceManager.GetString("PROPERTIES_HOST", resourceCulture);
            }
        }
        
        public static string PROPERTIES_REPORT {
            get {
                return ResourceManager.GetString("PROPERTIES_REPORT", resourceCulture);
            }
        }
        
        public static string PROXIMITY_FILTER {
            get {
                return ResourceManager.GetString("PROXIMITY_FILTER", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_HOST_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_HOST_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_RECEIVED_HOST_INVENTORY {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_RECEIVED_HOST_INVENTORY", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_SAVE_EVTX_FILE_ERROR {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_SAVE_EVTX_FILE_ERROR", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_SAVE_LOGS_ERROR {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_SAVE_LOGS_ERROR", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_SAVING_EVTX_ENTRIES {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_SAVING_EVTX_ENTRIES", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_SAVING_EVTX_LOG {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_SAVING_EVTX_LOG", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_SERVER_VERSION {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_SERVER_VERSION", resourceCulture);
            }
        }
        
        public static string PUSH_CLIENT_VERSION_SERVER_LOW {
            get {
                return ResourceManager.GetString("PUSH_CLIENT_VERSION_SERVER_LOW", resourceCulture);
            }
        }
        
        public static string PUSH_IDLE_RECOVERED {
            get {
                return ResourceManager.GetString("PUSH_IDLE_RECOVERED", resourceCulture);
            }
        }
        
        public static string PUSH_LOG_TEMPLATE_EXECUTION_ERROR {
            get {
                return ResourceManager.GetString("PUSH_LOG_TEMPLATE_EXECUTION_ERROR", resourceCulture);
            }
        }
        
        public static string QUERY_SAVE {
            get {
                return ResourceManager.GetString("QUERY_SAVE", resourceCulture);
            }
        }
        
        public static string QUERYING {
            get {
                return ResourceManager.GetString("QUERYING", resourceCulture);
            }
        }
        
        public static string QUEUING {
            get {
                return ResourceManager.GetString("QUEUING", resourceCulture);
            }
        }
        
        public static string RANGE {
            get {
                return ResourceManager.GetString("RANGE", resourceCulture);
            }
        }
        
        public static string READ_COMPLETE {
            get {
                return ResourceManager.GetString("READ_COMPLETE", resourceCulture);
            }
        }
        
        public static string READ_METHOD_TYPE_BOF {
            get {
                return ResourceManager.GetString("READ_METHOD_TYPE_BOF", resourceCulture);
            }
        }
        
        public static string READ_METHOD_TYPE_EOF {
            get {
                return ResourceManager.GetString("READ_METHOD_TYPE_EOF", resourceCulture);
            }
        }
        
        public static string READ_METHOD_TYPE_READALL {
            get {
                return ResourceManager.GetString("READ_METHOD_TYPE_READALL", resourceCulture);
            }
        }
        
        public static string READING {
            get {
                return ResourceManager.GetString("READING", resourceCulture);
            }
        }
        
        public static string REAL_TIME {
            get {
                return ResourceManager.GetString("REAL_TIME", resourceCulture);
            }
        }
        
        public static string REASON {
            get {
                return ResourceManager.GetString("REASON", resourceCulture);
            }
        }
        
        public static string RECORD_ID {
            get {
                return ResourceManager.GetString("RECORD_ID", resourceCulture);
            }
        }
        
        public static string RECOVERED {
            get {
                return ResourceManager.GetString("RECOVERED", resourceCulture);
            }
        }
        
        public static string REENABLE_AT {
            get {
                return ResourceManager.GetString("REENABLE_AT", resourceCulture);
            }
        }
        
        public static string REENABLE_LABEL {
            get {
                return ResourceManager.GetString("REENABLE_LABEL", resourceCulture);
            }
        }
        
        public static string REGISTERED_LICENSE_SUCCESS {
            get {
                return ResourceManager.GetString("REGISTERED_LICENSE_SUCCESS", resourceCulture);
            }
        }
        
        public static string REGISTERED_LICENSE_UPDATE_SUCCESS {
            get {
                return ResourceManager.GetString("REGISTERED_LICENSE_UPDATE_SUCCESS", resourceCulture);
            }
        }
        
        public static string REGISTERED_NODE_COUNT_SUCCESS {
            get {
                return ResourceManager.GetString("REGISTERED_NODE_COUNT_SUCCESS", resourceCulture);
            }
        }
        
        public static string REGISTERED_RETURN_SUCCESS {
            get {
                return ResourceManager.GetString("REGISTERED_RETURN_SUCCESS", resourceCulture);
            }
        }
        
        public static string REGISTRY_BROWSER_SUB_TITLE {
            get {
                return ResourceManager.GetString("REGISTRY_BROWSER_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string REGISTRY_VALUE_LABEL {
            get {
                return ResourceManager.GetString("REGISTRY_VALUE_LABEL", resourceCulture);
            }
        }
        
        public static string REGSITRY_BROWSER_TITLE {
            get {
                return ResourceManager.GetString("REGSITRY_BROWSER_TITLE", resourceCulture);
            }
        }
        
        public static string REGULAR_EXPRESSIONS {
            get {
                return ResourceManager.GetString("REGULAR_EXPRESSIONS", resourceCulture);
            }
        }
        
        public static string REGULAR_EXPRESSIONS_LABEL {
            get {
                return ResourceManager.GetString("REGULAR_EXPRESSIONS_LABEL", resourceCulture);
            }
        }
        
        public static string REMOTE_EXECUTE_ERROR {
            get {
                return ResourceManager.GetString("REMOTE_EXECUTE_ERROR", resourceCulture);
            }
        }
        
        public static string REMOVED {
            get {
                return ResourceManager.GetString("REMOVED", resourceCulture);
            }
        }
        
        public static string REPORT {
            get {
                return ResourceManager.GetString("REPORT", resourceCulture);
            }
        }
        
        public static string REPORT_ACCESS_PERMISSIONS_ACCESS {
            get {
                return ResourceManager.GetString("REPORT_ACCESS_PERMISSIONS_ACCESS", resourceCulture);
            }
        }
        
        public static string REPORT_ACCESS_PERMISSIONS_FLAGS {
            get {
                return ResourceManager.GetString("REPORT_ACCESS_PERMISSIONS_FLAGS", resourceCulture);
            }
        }
        
        public static string REPORT_ACCESS_PERMISSIONS_PERMISSIONS {
            get {
                return ResourceManager.GetString("REPORT_ACCESS_PERMISSIONS_PERMISSIONS", resourceCulture);
            }
        }
        
        public static string REPORT_ACCOUNT_LOCKOUT_ACTIVE_DIRECTORY_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_ACCOUNT_LOCKOUT_ACTIVE_DIRECTORY_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_ACCOUNT_LOCKOUT_LOCAL_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_ACCOUNT_LOCKOUT_LOCAL_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_AUDIT_DIRECTORY_SERVICE_CHANGES {
            get {
                return ResourceManager.GetString("REPORT_AUDIT_DIRECTORY_SERVICE_CHANGES", resourceCulture);
            }
        }
        
        public static string REPORT_COMPLETED {
            get {
                return ResourceManager.GetString("REPORT_COMPLETED", resourceCulture);
            }
        }
        
        public static string REPORT_CONTENT_TITLE {
            get {
                return ResourceManager.GetString("REPORT_CONTENT_TITLE", resourceCulture);
            }
        }
        
        public static string REPORT_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("REPORT_DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string REPORT_DROP_EMPTY_LABEL {
            get {
                return ResourceManager.GetString("REPORT_DROP_EMPTY_LABEL", resourceCulture);
            }
        }
        
        public static string REPORT_DROPPED_EMPTY {
            get {
                return ResourceManager.GetString("REPORT_DROPPED_EMPTY", resourceCulture);
            }
        }
        
        public static string REPORT_DUPLICATE_FILES_MATCH_CONTENTS_HASH {
            get {
                return ResourceManager.GetString("REPORT_DUPLICATE_FILES_MATCH_CONTENTS_HASH", resourceCulture);
            }
        }
        
        public static string REPORT_DUPLICATE_FILES_MATCH_LAST_MODIFIED {
            get {
                return ResourceManager.GetString("REPORT_DUPLICATE_FILES_MATCH_LAST_MODIFIED", resourceCulture);
            }
        }
        
        public static string REPORT_DUPLICATE_FILES_MATCH_NAME {
            get {
                return ResourceManager.GetString("REPORT_DUPLICATE_FILES_MATCH_NAME", resourceCulture);
            }
        }
        
        public static string REPORT_DUPLICATE_FILES_MATCH_SIZE {
            get {
                return ResourceManager.GetString("REPORT_DUPLICATE_FILES_MATCH_SIZE", resourceCulture);
            }
        }
        
        public static string REPORT_ERROR_AD {
            get {
                return ResourceManager.GetString("REPORT_ERROR_AD", resourceCulture);
            }
        }
        
        public static string REPORT_EVENT_LOG_DOWNLOAD_QUEUED {
            get {
                return ResourceManager.GetString("REPORT_EVENT_LOG_DOWNLOAD_QUEUED", resourceCulture);
            }
        }
        
        public static string REPORT_EVENT_LOG_EXPLICIT_LABEL {
            get {
                return ResourceManager.GetString("REPORT_EVENT_LOG_EXPLICIT_LABEL", resourceCulture);
            }
        }
        
        public static string REPORT_EVT_OPTIONS_FILTER_OPERAND {
            get {
                return ResourceManager.GetString("REPORT_EVT_OPTIONS_FILTER_OPERAND", resourceCulture);
            }
        }
        
        public static string REPORT_EVT_OPTIONS_FREQUENCY_RULES {
            get {
                return ResourceManager.GetString("REPORT_EVT_OPTIONS_FREQUENCY_RULES", resourceCulture);
            }
        }
        
        public static string REPORT_EVT_OPTIONS_FREQUENCY_RULES_2 {
            get {
                return ResourceManager.GetString("REPORT_EVT_OPTIONS_FREQUENCY_RULES_2", resourceCulture);
            }
        }
        
        public static string REPORT_EVT_OPTIONS_FREQUENCY_RULES_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_EVT_OPTIONS_FREQUENCY_RULES_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_EVT_OPTIONS_HIDE_DUPLICATES_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_EVT_OPTIONS_HIDE_DUPLICATES_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_EVT_OPTIONS_TIMES_EVERY {
            get {
                return ResourceManager.GetString("REPORT_EVT_OPTIONS_TIMES_EVERY", resourceCulture);
            }
        }
        
        public static string REPORT_EVTX_ACCOUNT_LOCKOUT_CURRENT {
            get {
                return ResourceManager.GetString("REPORT_EVTX_ACCOUNT_LOCKOUT_CURRENT", resourceCulture);
            }
        }
        
        public static string REPORT_EVTX_ACCOUNT_LOCKOUT_HISTORY {
            get {
                return ResourceManager.GetString("REPORT_EVTX_ACCOUNT_LOCKOUT_HISTORY", resourceCulture);
            }
        }
        
        public static string REPORT_EXECUTE_TEMPLATES {
            get {
                return ResourceManager.GetString("REPORT_EXECUTE_TEMPLATES", resourceCulture);
            }
        }
        
        public static string REPORT_GENERIC_ACCOUNT_MANAGEMENT_LOGON {
            get {
                return ResourceManager.GetString("REPORT_GENERIC_ACCOUNT_MANAGEMENT_LOGON", resourceCulture);
            }
        }
        
        public static string REPORT_GENERIC_FAILED_LOGON {
            get {
                return ResourceManager.GetString("REPORT_GENERIC_FAILED_LOGON", resourceCulture);
            }
        }
        
        public static string REPORT_GENERIC_NEW_USER_LOGON {
            get {
                return ResourceManager.GetString("REPORT_GENERIC_NEW_USER_LOGON", resourceCulture);
            }
        }
        
        public static string REPORT_GENERIC_OBJECT_ACCESS_MANAGEMENT {
            get {
                return ResourceManager.GetString("REPORT_GENERIC_OBJECT_ACCESS_MANAGEMENT", resourceCulture);
            }
        }
        
        public static string REPORT_GENERIC_SECURITY_GROUP_MANAGEMENT {
            get {
                return ResourceManager.GetString("REPORT_GENERIC_SECURITY_GROUP_MANAGEMENT", resourceCulture);
            }
        }
        
        public static string REPORT_GENERIC_SUCCESS_LOGON {
            get {
                return ResourceManager.GetString("REPORT_GENERIC_SUCCESS_LOGON", resourceCulture);
            }
        }
        
        public static string REPORT_GROUP {
            get {
                return ResourceManager.GetString("REPORT_GROUP", resourceCulture);
            }
        }
        
        public static string REPORT_GROUP_EVENT_LOGS_PRINT {
            get {
                return ResourceManager.GetString("REPORT_GROUP_EVENT_LOGS_PRINT", resourceCulture);
            }
        }
        
        public static string REPORT_GROUP_EVENT_LOGS_USB {
            get {
                return ResourceManager.GetString("REPORT_GROUP_EVENT_LOGS_USB", resourceCulture);
            }
        }
        
        public static string REPORT_GROUPS {
            get {
                return ResourceManager.GetString("REPORT_GROUPS", resourceCulture);
            }
        }
        
        public static string REPORT_LOG_EXPLICIT_LABEL {
            get {
                return ResourceManager.GetString("REPORT_LOG_EXPLICIT_LABEL", resourceCulture);
            }
        }
        
        public static string REPORT_LOG_REPOSITORY_QUERY {
            get {
                return ResourceManager.GetString("REPORT_LOG_REPOSITORY_QUERY", resourceCulture);
            }
        }
        
        public static string REPORT_LOG_REPOSITORY_QUERY_COMPLETE {
            get {
                return ResourceManager.GetString("REPORT_LOG_REPOSITORY_QUERY_COMPLETE", resourceCulture);
            }
        }
        
        public static string REPORT_LOGON_FAILED_SUMMERIZE_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_LOGON_FAILED_SUMMERIZE_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_LOGON_SESSION_DURATION_FILTER {
            get {
                return ResourceManager.GetString("REPORT_LOGON_SESSION_DURATION_FILTER", resourceCulture);
            }
        }
        
        public static string REPORT_LOGON_SESSION_DURATION_FILTER_TITLE {
            get {
                return ResourceManager.GetString("REPORT_LOGON_SESSION_DURATION_FILTER_TITLE", resourceCulture);
            }
        }
        
        public static string REPORT_LOGON_SUCCESS_SUMMERIZE_ENABLED {
            get {
                return ResourceManager.GetString("REPORT_LOGON_SUCCESS_SUMMERIZE_ENABLED", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI {
            get {
                return ResourceManager.GetString("REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_APP_SYS_ERRORS {
            get {
                return ResourceManager.GetString("REPORT_NAME_APP_SYS_ERRORS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_APP_SYS_REBOOT {
            get {
                return ResourceManager.GetString("REPORT_NAME_APP_SYS_REBOOT", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_APP_SYS_WARNNING_PLUS {
            get {
                return ResourceManager.GetString("REPORT_NAME_APP_SYS_WARNNING_PLUS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_DUPLICATE_FILES {
            get {
                return ResourceManager.GetString("REPORT_NAME_DUPLICATE_FILES", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_DUPLICATE_FILES_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_DUPLICATE_FILES_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVENT_LOG {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVENT_LOG", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVENT_LOG_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVENT_LOG_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_ACCOUNT_LOCKOUT {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_ACCOUNT_LOCKOUT", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_ACCOUNT_LOCKOUT_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_ACCOUNT_LOCKOUT_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_ACCOUNT_MANAGEMENT {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_ACCOUNT_MANAGEMENT", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_ACCOUNT_MANAGEMENT_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_ACCOUNT_MANAGEMENT_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_FAILED_LOGONS {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_FAILED_LOGONS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_FAILED_LOGONS_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_FAILED_LOGONS_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_LOGON_SESSIONS {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_LOGON_SESSIONS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_LOGON_SESSIONS_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_LOGON_SESSIONS_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_NEW_ACCOUNTS {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_NEW_ACCOUNTS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_NEW_ACCOUNTS_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_NEW_ACCOUNTS_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_OBJECT_ACCESS {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_OBJECT_ACCESS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_OBJECT_ACCESS_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_OBJECT_ACCESS_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_SUCCESS_LOGONS {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_SUCCESS_LOGONS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_EVT_SUCCESS_LOGONS_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_EVT_SUCCESS_LOGONS_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_GRAPH_AUDIT_LOG {
            get {
                return ResourceManager.GetString("REPORT_NAME_GRAPH_AUDIT_LOG", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_GRAPH_AUDIT_LOG_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_GRAPH_AUDIT_LOG_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_HASHCHECK {
            get {
                return ResourceManager.GetString("REPORT_NAME_HASHCHECK", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_HOST_INVENTORY {
            get {
                return ResourceManager.GetString("REPORT_NAME_HOST_INVENTORY", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_HOST_INVENTORY_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_HOST_INVENTORY_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_PERMISSION_FILES {
            get {
                return ResourceManager.GetString("REPORT_NAME_PERMISSION_FILES", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_PERMISSION_FILES_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_PERMISSION_FILES_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_PRINT_EVENTS {
            get {
                return ResourceManager.GetString("REPORT_NAME_PRINT_EVENTS", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_PRINT_EVENTS_307 {
            get {
                return ResourceManager.GetString("REPORT_NAME_PRINT_EVENTS_307", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SIEM {
            get {
                return ResourceManager.GetString("REPORT_NAME_SIEM", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SIEM_DESC {
            get {
                return ResourceManager.GetString("REPORT_NAME_SIEM_DESC", resourceCulture);
            }
        }
        
        public static string REPORT_NAME_SNMP_TRAPS {
            get {
                return ResourceManager.GetString("REPORT_NAME_SNMP_TRAPS", resourceCulture);
            }
        }
    }
}
