namespace ServerManagerLibrary {
    public partial class Resources {
        
        public static string DATE_RANGE_THIS_YEAR {
            get {
                return ResourceManager.GetString("DATE_RANGE_THIS_YEAR", resourceCulture);
            }
        }
        
        public static string DATE_RANGE_TODAY {
            get {
                return ResourceManager.GetString("DATE_RANGE_TODAY", resourceCulture);
            }
        }
        
        public static string DATE_RANGE_YESTERDAY {
            get {
                return ResourceManager.GetString("DATE_RANGE_YESTERDAY", resourceCulture);
            }
        }
        
        public static string DATE_TIME {
            get {
                return ResourceManager.GetString("DATE_TIME", resourceCulture);
            }
        }
        
        public static string DATE_TIME_RANGE_AFTER {
            get {
                return ResourceManager.GetString("DATE_TIME_RANGE_AFTER", resourceCulture);
            }
        }
        
        public static string DATE_TIME_RANGE_BEFORE {
            get {
                return ResourceManager.GetString("DATE_TIME_RANGE_BEFORE", resourceCulture);
            }
        }
        
        public static string DATE_TIME_RANGE_LABEL {
            get {
                return ResourceManager.GetString("DATE_TIME_RANGE_LABEL", resourceCulture);
            }
        }
        
        public static string DATETIME_RANGE_LASTXHOURS {
            get {
                return ResourceManager.GetString("DATETIME_RANGE_LASTXHOURS", resourceCulture);
            }
        }
        
        public static string DAY_OF_MONTH_LABEL {
            get {
                return ResourceManager.GetString("DAY_OF_MONTH_LABEL", resourceCulture);
            }
        }
        
        public static string DAY_OF_WEEK_LABEL {
            get {
                return ResourceManager.GetString("DAY_OF_WEEK_LABEL", resourceCulture);
            }
        }
        
        public static string DAY_TIME_EXCLUSIONS_LABEL {
            get {
                return ResourceManager.GetString("DAY_TIME_EXCLUSIONS_LABEL", resourceCulture);
            }
        }
        
        public static string DAYS {
            get {
                return ResourceManager.GetString("DAYS", resourceCulture);
            }
        }
        
        public static string DAYS_PER_PAGE_TITLE {
            get {
                return ResourceManager.GetString("DAYS_PER_PAGE_TITLE", resourceCulture);
            }
        }
        
        public static string DB_ALTERED_TABLE_ADDED_COLUMN {
            get {
                return ResourceManager.GetString("DB_ALTERED_TABLE_ADDED_COLUMN", resourceCulture);
            }
        }
        
        public static string DB_ENCODING {
            get {
                return ResourceManager.GetString("DB_ENCODING", resourceCulture);
            }
        }
        
        public static string DEFAULT {
            get {
                return ResourceManager.GetString("DEFAULT", resourceCulture);
            }
        }
        
        public static string DEFAULT_ACTION_EVENT_LOG_NAME {
            get {
                return ResourceManager.GetString("DEFAULT_ACTION_EVENT_LOG_NAME", resourceCulture);
            }
        }
        
        public static string DEFAULT_EMAIL_SUBJECT {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_SUBJECT", resourceCulture);
            }
        }
        
        public static string DELETE_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_CONFIRM", resourceCulture);
            }
        }
        
        public static string DELETE_ERROR {
            get {
                return ResourceManager.GetString("DELETE_ERROR", resourceCulture);
            }
        }
        
        public static string DELETE_ERROR_REFERENCED_BY {
            get {
                return ResourceManager.GetString("DELETE_ERROR_REFERENCED_BY", resourceCulture);
            }
        }
        
        public static string DELETE_HOST_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_HOST_CONFIRM", resourceCulture);
            }
        }
        
        public static string DELETE_HOST_LOG_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_HOST_LOG_CONFIRM", resourceCulture);
            }
        }
        
        public static string DELETE_LOG_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_LOG_CONFIRM", resourceCulture);
            }
        }
        
        public static string DELETE_SUCCESS {
            get {
                return ResourceManager.GetString("DELETE_SUCCESS", resourceCulture);
            }
        }
        
        public static string DELETE_TEMPLATE_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_TEMPLATE_CONFIRM", resourceCulture);
            }
        }
        
        public static string DELETED {
            get {
                return ResourceManager.GetString("DELETED", resourceCulture);
            }
        }
        
        public static string DELETED_X_ENTRIES {
            get {
                return ResourceManager.GetString("DELETED_X_ENTRIES", resourceCulture);
            }
        }
        
        public static string DELIMITER_TYPE_ENDS_WITH {
            get {
                return ResourceManager.GetString("DELIMITER_TYPE_ENDS_WITH", resourceCulture);
            }
        }
        
        public static string DELIMITER_TYPE_ENDS_WITH_NO_CRLF {
            get {
                return ResourceManager.GetString("DELIMITER_TYPE_ENDS_WITH_NO_CRLF", resourceCulture);
            }
        }
        
        public static string DELIMITER_TYPE_STARTS_WITH {
            get {
                return ResourceManager.GetString("DELIMITER_TYPE_STARTS_WITH", resourceCulture);
            }
        }
        
        public static string DELIMITER_TYPE_STARTS_WITH_DATE_TIME {
            get {
                return ResourceManager.GetString("DELIMITER_TYPE_STARTS_WITH_DATE_TIME", resourceCulture);
            }
        }
        
        public static string DESCRIPTION {
            get {
                return ResourceManager.GetString("DESCRIPTION", resourceCulture);
            }
        }
        
        public static string DESTINATION {
            get {
                return ResourceManager.GetString("DESTINATION", resourceCulture);
            }
        }
        
        public static string DETAIL {
            get {
                return ResourceManager.GetString("DETAIL", resourceCulture);
            }
        }
        
        public static string DETECTION_TYPE {
            get {
                return ResourceManager.GetString("DETECTION_TYPE", resourceCulture);
            }
        }
        
        public static string DEVICE_ID {
            get {
                return ResourceManager.GetString("DEVICE_ID", resourceCulture);
            }
        }
        
        public static string DIGITALLY_SIGN {
            get {
                return ResourceManager.GetString("DIGITALLY_SIGN", resourceCulture);
            }
        }
        
        public static string DIRECTORIES {
            get {
                return ResourceManager.GetString("DIRECTORIES", resourceCulture);
            }
        }
        
        public static string DIRECTORIES_FILES {
            get {
                return ResourceManager.GetString("DIRECTORIES_FILES", resourceCulture);
            }
        }
        
        public static string DIRECTORY {
            get {
                return ResourceManager.GetString("DIRECTORY", resourceCulture);
            }
        }
        
        public static string DIRECTORY_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("DIRECTORY_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        public static string DIRECTORY_COUNT {
            get {
                return ResourceManager.GetString("DIRECTORY_COUNT", resourceCulture);
            }
        }
        
        public static string DIRECTORY_MASK_INVALID {
            get {
                return ResourceManager.GetString("DIRECTORY_MASK_INVALID", resourceCulture);
            }
        }
        
        public static string DIRECTORY_OR_FILE_INVALID_NAME {
            get {
                return ResourceManager.GetString("DIRECTORY_OR_FILE_INVALID_NAME", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE_DETAIL_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE_DETAIL_TITLE_EX {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE_DETAIL_TITLE_EX", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE_ENUMERATE_ERROR {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE_ENUMERATE_ERROR", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE_OPEN_ERROR", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE_PATH_LABEL {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE_PATH_LABEL", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICE_SELECT_OU_TITLE {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICE_SELECT_OU_TITLE", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_ACCOUNT_LOCKOUT_POLICY_NOT_FOUND {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_ACCOUNT_LOCKOUT_POLICY_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_DISCOVER_ERROR {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_DISCOVER_ERROR", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_DISCOVER_SUCCESS {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_DISCOVER_SUCCESS", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_DISCOVERING {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_DISCOVERING", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_NOT_FOUND {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_OPENING {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_OPENING", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_QUERY_ERROR {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_QUERY_ERROR", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_QUERYING {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_QUERYING", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SERVICES_TESTING {
            get {
                return ResourceManager.GetString("DIRECTORY_SERVICES_TESTING", resourceCulture);
            }
        }
        
        public static string DIRECTORY_SIZE {
            get {
                return ResourceManager.GetString("DIRECTORY_SIZE", resourceCulture);
            }
        }
        
        public static string DISABLED {
            get {
                return ResourceManager.GetString("DISABLED", resourceCulture);
            }
        }
        
        public static string DISABLED_AT {
            get {
                return ResourceManager.GetString("DISABLED_AT", resourceCulture);
            }
        }
        
        public static string DISABLED_BY {
            get {
                return ResourceManager.GetString("DISABLED_BY", resourceCulture);
            }
        }
        
        public static string DISCONNECTED {
            get {
                return ResourceManager.GetString("DISCONNECTED", resourceCulture);
            }
        }
        
        public static string DISCOVERED {
            get {
                return ResourceManager.GetString("DISCOVERED", resourceCulture);
            }
        }
        
        public static string DISK {
            get {
                return ResourceManager.GetString("DISK", resourceCulture);
            }
        }
        
        public static string DISK_MONITOR_SELECT_DISKS_ASSIGN {
            get {
                return ResourceManager.GetString("DISK_MONITOR_SELECT_DISKS_ASSIGN", resourceCulture);
            }
        }
        
        public static string DISK_MONITOR_SELECT_DISKS_DISCOVER {
            get {
                return ResourceManager.GetString("DISK_MONITOR_SELECT_DISKS_DISCOVER", resourceCulture);
            }
        }
        
        public static string DISK_SPACE_MONITOR_IGNORE {
            get {
                return ResourceManager.GetString("DISK_SPACE_MONITOR_IGNORE", resourceCulture);
            }
        }
        
        public static string DISK_SPACE_MONITOR_TRIGGER {
            get {
                return ResourceManager.GetString("DISK_SPACE_MONITOR_TRIGGER", resourceCulture);
            }
        }
        
        public static string DISK_SPACE_PIE_CHART_Y_AXIS_TITLE {
            get {
                return ResourceManager.GetString("DISK_SPACE_PIE_CHART_Y_AXIS_TITLE", resourceCulture);
            }
        }
        
        public static string DISKS {
            get {
                return ResourceManager.GetString("DISKS", resourceCulture);
            }
        }
        
        public static string DISPLAYING {
            get {
                return ResourceManager.GetString("DISPLAYING", resourceCulture);
            }
        }
        
        public static string DNS_CACHE_CLEARED {
            get {
                return ResourceManager.GetString("DNS_CACHE_CLEARED", resourceCulture);
            }
        }
        
        public static string DNS_LOOKUP {
            get {
                return ResourceManager.GetString("DNS_LOOKUP", resourceCulture);
            }
        }
        
        public static string DNSBL_MONITOR_SUCCESS {
            get {
                return ResourceManager.GetString("DNSBL_MONITOR_SUCCESS", resourceCulture);
            }
        }
        
        public static string DOC_SUB_TITLE_RUNNING_MONITORS {
            get {
                return ResourceManager.GetString("DOC_SUB_TITLE_RUNNING_MONITORS", resourceCulture);
            }
        }
        
        public static string DOC_SUB_TITLE_RUNNING_REPORTS {
            get {
                return ResourceManager.GetString("DOC_SUB_TITLE_RUNNING_REPORTS", resourceCulture);
            }
        }
        
        public static string DOCUMENTS {
            get {
                return ResourceManager.GetString("DOCUMENTS", resourceCulture);
            }
        }
        
        public static string DOMAIN {
            get {
                return ResourceManager.GetString("DOMAIN", resourceCulture);
            }
        }
        
        public static string DOWNLOAD_COMPLETE {
            get {
                return ResourceManager.GetString("DOWNLOAD_COMPLETE", resourceCulture);
            }
        }
        
        public static string DOWNLOAD_LATEST_ENTRIES {
            get {
                return ResourceManager.GetString("DOWNLOAD_LATEST_ENTRIES", resourceCulture);
            }
        }
        
        public static string DOWNLOAD_LATEST_PROGRESS_TITLE {
            get {
                return ResourceManager.GetString("DOWNLOAD_LATEST_PROGRESS_TITLE", resourceCulture);
            }
        }
        
        public static string DOWNLOADED {
            get {
                return ResourceManager.GetString("DOWNLOADED", resourceCulture);
            }
        }
        
        public static string DOWNLOADING {
            get {
                return ResourceManager.GetString("DOWNLOADING", resourceCulture);
            }
        }
        
        public static string DRIVE_FREE_SPACE_ERROR {
            get {
                return ResourceManager.GetString("DRIVE_FREE_SPACE_ERROR", resourceCulture);
            }
        }
        
        public static string DRIVE_FREE_SPACE_ZERO_ERROR {
            get {
                return ResourceManager.GetString("DRIVE_FREE_SPACE_ZERO_ERROR", resourceCulture);
            }
        }
        
        public static string DRIVE_LOCAL_NAME {
            get {
                return ResourceManager.GetString("DRIVE_LOCAL_NAME", resourceCulture);
            }
        }
        
        public static string DRIVE_NETWORK_NAME {
            get {
                return ResourceManager.GetString("DRIVE_NETWORK_NAME", resourceCulture);
            }
        }
        
        public static string DUE_DATE {
            get {
                return ResourceManager.GetString("DUE_DATE", resourceCulture);
            }
        }
        
        public static string DUPLICATE {
            get {
                return ResourceManager.GetString("DUPLICATE", resourceCulture);
            }
        }
        
        public static string DUPLICATES {
            get {
                return ResourceManager.GetString("DUPLICATES", resourceCulture);
            }
        }
        
        public static string DURATION {
            get {
                return ResourceManager.GetString("DURATION", resourceCulture);
            }
        }
        
        public static string EDIT_TOOLTIP {
            get {
                return ResourceManager.GetString("EDIT_TOOLTIP", resourceCulture);
            }
        }
        
        public static string EFFECTIVE_DATE {
            get {
                return ResourceManager.GetString("EFFECTIVE_DATE", resourceCulture);
            }
        }
        
        public static string ELASTIC_BULK_INSERT_ERROR {
            get {
                return ResourceManager.GetString("ELASTIC_BULK_INSERT_ERROR", resourceCulture);
            }
        }
        
        public static string ELASTIC_CERTIFICATE_NOT_FOUND {
            get {
                return ResourceManager.GetString("ELASTIC_CERTIFICATE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ELASTIC_DELETE_ERROR {
            get {
                return ResourceManager.GetString("ELASTIC_DELETE_ERROR", resourceCulture);
            }
        }
        
        public static string ELASTIC_ENCRYPTION_SSL_CERTIFICATE {
            get {
                return ResourceManager.GetString("ELASTIC_ENCRYPTION_SSL_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string ELASTIC_ENCRYPTION_SUCCESS {
            get {
                return ResourceManager.GetString("ELASTIC_ENCRYPTION_SUCCESS", resourceCulture);
            }
        }
        
        public static string ELASTIC_INDEX_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("ELASTIC_INDEX_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        public static string ELASTIC_INDEX_CREATING {
            get {
                return ResourceManager.GetString("ELASTIC_INDEX_CREATING", resourceCulture);
            }
        }
        
        public static string ELASTIC_INDEX_EXISTS {
            get {
                return ResourceManager.GetString("ELASTIC_INDEX_EXISTS", resourceCulture);
            }
        }
        
        public static string ELASTIC_SEARCH {
            get {
                return ResourceManager.GetString("ELASTIC_SEARCH", resourceCulture);
            }
        }
        
        public static string EMAIL {
            get {
                return ResourceManager.GetString("EMAIL", resourceCulture);
            }
        }
        
        public static string EMAIL_ATTACH_MONITORED_FILES_ERROR {
            get {
                return ResourceManager.GetString("EMAIL_ATTACH_MONITORED_FILES_ERROR", resourceCulture);
            }
        }
        
        public static string EMAIL_DIAGNOSTICS_SUCCESS {
            get {
                return ResourceManager.GetString("EMAIL_DIAGNOSTICS_SUCCESS", resourceCulture);
            }
        }
        
        public static string EMAIL_ERROR_ATTEMPTING_TO_USE_BACKUP {
            get {
                return ResourceManager.GetString("EMAIL_ERROR_ATTEMPTING_TO_USE_BACKUP", resourceCulture);
            }
        }
        
        public static string EMAIL_LIMITER_TRIGGERED {
            get {
                return ResourceManager.GetString("EMAIL_LIMITER_TRIGGERED", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_ACCOUNT_LOCKED_OUT {
            get {
                return ResourceManager.GetString("EMAIL_NAME_ACCOUNT_LOCKED_OUT", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_FAILED_LOGON {
            get {
                return ResourceManager.GetString("EMAIL_NAME_FAILED_LOGON", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_FAILED_LOGON_REGEX {
            get {
                return ResourceManager.GetString("EMAIL_NAME_FAILED_LOGON_REGEX", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_LOG_MONITOR {
            get {
                return ResourceManager.GetString("EMAIL_NAME_LOG_MONITOR", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_SUCCESS_LOGON {
            get {
                return ResourceManager.GetString("EMAIL_NAME_SUCCESS_LOGON", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_SUCCESS_LOGON_REGEX {
            get {
                return ResourceManager.GetString("EMAIL_NAME_SUCCESS_LOGON_REGEX", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_TARGET_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("EMAIL_NAME_TARGET_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_TEXT_MESSAGE_DATA_ROWS {
            get {
                return ResourceManager.GetString("EMAIL_NAME_TEXT_MESSAGE_DATA_ROWS", resourceCulture);
            }
        }
        
        public static string EMAIL_NAME_TEXT_MESSAGE_DATA_TABLE {
            get {
                return ResourceManager.GetString("EMAIL_NAME_TEXT_MESSAGE_DATA_TABLE", resourceCulture);
            }
        }
        
        public static string EMAIL_OPTIONS_UPDATED {
            get {
                return ResourceManager.GetString("EMAIL_OPTIONS_UPDATED", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_ADMIN_EMAIL {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_ADMIN_EMAIL", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_BACKUP_TAB {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_BACKUP_TAB", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_DETAIL {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_DETAIL", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_FROM_NAME {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_FROM_NAME", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_PRIMARY_TAB {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_PRIMARY_TAB", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_SECURITY {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_SECURITY", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_SEND_TEST {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_SEND_TEST", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_THROTTLE {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_THROTTLE", resourceCulture);
            }
        }
        
        public static string EMAIL_PROPERTIES_THROTTLE_EVERY {
            get {
                return ResourceManager.GetString("EMAIL_PROPERTIES_THROTTLE_EVERY", resourceCulture);
            }
        }
        
        public static string EMAIL_SECURITY_TYPE_DEFAULT {
            get {
                return ResourceManager.GetString("EMAIL_SECURITY_TYPE_DEFAULT", resourceCulture);
            }
        }
        
        public static string EMAIL_SECURITY_TYPE_SSL {
            get {
                return ResourceManager.GetString("EMAIL_SECURITY_TYPE_SSL", resourceCulture);
            }
        }
        
        public static string EMAIL_SECURITY_TYPE_TLS {
            get {
                return ResourceManager.GetString("EMAIL_SECURITY_TYPE_TLS", resourceCulture);
            }
        }
        
        public static string EMAIL_SUBJECT_ACCOUNT_LOCKED_OUT {
            get {
                return ResourceManager.GetString("EMAIL_SUBJECT_ACCOUNT_LOCKED_OUT", resourceCulture);
            }
        }
        
        public static string EMAIL_SUBJECT_FAILED_LOGON {
            get {
                return ResourceManager.GetString("EMAIL_SUBJECT_FAILED_LOGON", resourceCulture);
            }
        }
        
        public static string EMAIL_SUBJECT_SUCCESS_LOGON {
            get {
                return ResourceManager.GetString("EMAIL_SUBJECT_SUCCESS_LOGON", resourceCulture);
            }
        }
        
        public static string EMAIL_SUCCESS {
            get {
                return ResourceManager.GetString("EMAIL_SUCCESS", resourceCulture);
            }
        }
        
        public static string EMAIL_TEST_MESSAGE_EX {
            get {
                return ResourceManager.GetString("EMAIL_TEST_MESSAGE_EX", resourceCulture);
            }
        }
        
        public static string EMAIL_TEST_SUBJECT {
            get {
                return ResourceManager.GetString("EMAIL_TEST_SUBJECT", resourceCulture);
            }
        }
        
        public static string EMAIL_TEXT_BODY {
            get {
                return ResourceManager.GetString("EMAIL_TEXT_BODY", resourceCulture);
            }
        }
        
        public static string EMAIL_TEXT_BODY_DATA_ROWS {
            get {
                return ResourceManager.GetString("EMAIL_TEXT_BODY_DATA_ROWS", resourceCulture);
            }
        }
        
        public static string EMAILING {
            get {
                return ResourceManager.GetString("EMAILING", resourceCulture);
            }
        }
        
        public static string EMPTY_REPORT_DETAIL {
            get {
                return ResourceManager.GetString("EMPTY_REPORT_DETAIL", resourceCulture);
            }
        }
        
        public static string ENABLE_TLS {
            get {
                return ResourceManager.GetString("ENABLE_TLS", resourceCulture);
            }
        }
        
        public static string ENABLE_VERSBOSE_LOGGING {
            get {
                return ResourceManager.GetString("ENABLE_VERSBOSE_LOGGING", resourceCulture);
            }
        }
        
        public static string ENABLED {
            get {
                return ResourceManager.GetString("ENABLED", resourceCulture);
            }
        }
        
        public static string ENABLED_BY {
            get {
                return ResourceManager.GetString("ENABLED_BY", resourceCulture);
            }
        }
        
        public static string ENCRYPT_PASSWORD_PROTECT {
            get {
                return ResourceManager.GetString("ENCRYPT_PASSWORD_PROTECT", resourceCulture);
            }
        }
        
        public static string ENDPOINT {
            get {
                return ResourceManager.GetString("ENDPOINT", resourceCulture);
            }
        }
        
        public static string ENGINE_ID {
            get {
                return ResourceManager.GetString("ENGINE_ID", resourceCulture);
            }
        }
        
        public static string ENTRIES {
            get {
                return ResourceManager.GetString("ENTRIES", resourceCulture);
            }
        }
        
        public static string ENTRIES_PER_PAGE_TITLE {
            get {
                return ResourceManager.GetString("ENTRIES_PER_PAGE_TITLE", resourceCulture);
            }
        }
        
        public static string ENTRY {
            get {
                return ResourceManager.GetString("ENTRY", resourceCulture);
            }
        }
        
        public static string ENTRY_COUNT {
            get {
                return ResourceManager.GetString("ENTRY_COUNT", resourceCulture);
            }
        }
        
        public static string ENTRY_NUMBER {
            get {
                return ResourceManager.GetString("ENTRY_NUMBER", resourceCulture);
            }
        }
        
        public static string ENTRY_PATTERN_HELP {
            get {
                return ResourceManager.GetString("ENTRY_PATTERN_HELP", resourceCulture);
            }
        }
        
        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        public static string ERROR_ABANDONED_MUTEX {
            get {
                return ResourceManager.GetString("ERROR_ABANDONED_MUTEX", resourceCulture);
            }
        }
        
        public static string ERROR_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("ERROR_ACCESS_DENIED", resourceCulture);
            }
        }
        
        public static string ERROR_ADMIN_EMAIL_NOT_SET {
            get {
                return ResourceManager.GetString("ERROR_ADMIN_EMAIL_NOT_SET", resourceCulture);
            }
        }
        
        public static string ERROR_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("ERROR_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        public static string ERROR_CODE {
            get {
                return ResourceManager.GetString("ERROR_CODE", resourceCulture);
            }
        }
        
        public static string ERROR_CONSOLE_LOGIN_VERSION {
            get {
                return ResourceManager.GetString("ERROR_CONSOLE_LOGIN_VERSION", resourceCulture);
            }
        }
        
        public static string ERROR_DIRECTORY_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_DIRECTORY_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_EMAIL_FROM_ERROR {
            get {
                return ResourceManager.GetString("ERROR_EMAIL_FROM_ERROR", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_EXTENSION_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("ERROR_FILE_EXTENSION_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_LENGTH_NEGATIVE {
            get {
                return ResourceManager.GetString("ERROR_FILE_LENGTH_NEGATIVE", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_OPEN {
            get {
                return ResourceManager.GetString("ERROR_FILE_OPEN", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_OR_PATH_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_FILE_OR_PATH_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_READ {
            get {
                return ResourceManager.GetString("ERROR_FILE_READ", resourceCulture);
            }
        }
        
        public static string ERROR_FILE_STREAM_SEEK_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("ERROR_FILE_STREAM_SEEK_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        public static string ERROR_HASH_CHECK_ONE {
            get {
                return ResourceManager.GetString("ERROR_HASH_CHECK_ONE", resourceCulture);
            }
        }
        
        public static string ERROR_HASH_CHECK_THREE {
            get {
                return ResourceManager.GetString("ERROR_HASH_CHECK_THREE", resourceCulture);
            }
        }
        
        public static string ERROR_HASH_CHECK_TWO {
            get {
                return ResourceManager.GetString("ERROR_HASH_CHECK_TWO", resourceCulture);
            }
        }
        
        public static string ERROR_HOST_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("ERROR_HOST_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        public static string ERROR_INSUFFICIENT_PRIVILEGE {
            get {
                return ResourceManager.GetString("ERROR_INSUFFICIENT_PRIVILEGE", resourceCulture);
            }
        }
        
        public static string ERROR_INVALID_PARAMETER {
            get {
                return ResourceManager.GetString("ERROR_INVALID_PARAMETER", resourceCulture);
            }
        }
        
        public static string ERROR_KEY_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_KEY_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_LOCALHOST_DELETE {
            get {
                return ResourceManager.GetString("ERROR_LOCALHOST_DELETE", resourceCulture);
            }
        }
    }
}
