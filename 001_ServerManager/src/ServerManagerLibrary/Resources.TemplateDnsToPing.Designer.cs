namespace ServerManagerLibrary {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNS_TEST_VALUE {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_TEST_VALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNS_TEST_VALUES {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_TEST_VALUES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNS_TRIGGER {
            get {
                return ResourceManager.GetString("TEMPLATE_DNS_TRIGGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNSBL_BLACKLIST_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_DNSBL_BLACKLIST_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNSBL_LIST_LABEL {
            get {
                return ResourceManager.GetString("TEMPLATE_DNSBL_LIST_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNSBL_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DNSBL_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNSBL_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DNSBL_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNSBL_RESPONSE_TIME_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_DNSBL_RESPONSE_TIME_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DNSBL_RESULTS {
            get {
                return ResourceManager.GetString("TEMPLATE_DNSBL_RESULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_ERROR_SEARCH_KEYS {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_ERROR_SEARCH_KEYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_ERROR_WHO_IS_SERVER {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_ERROR_WHO_IS_SERVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_MONITOR_TRIGGER_LABEL {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_MONITOR_TRIGGER_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_SEARCH_KEYS {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_SEARCH_KEYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_UNABLE_TO_PARSE_EXP_DATE {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_UNABLE_TO_PARSE_EXP_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_DOMAIN_EXP_WHO_IS_SERVER {
            get {
                return ResourceManager.GetString("TEMPLATE_DOMAIN_EXP_WHO_IS_SERVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EMAIL_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_EMAIL_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EMAIL_MONITOR_CLIENT_PROTOCAL {
            get {
                return ResourceManager.GetString("TEMPLATE_EMAIL_MONITOR_CLIENT_PROTOCAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EMAIL_MONITOR_CLIENT_SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_EMAIL_MONITOR_CLIENT_SETTINGS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EMAIL_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_EMAIL_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EMAIL_MONITOR_THRESHOLD {
            get {
                return ResourceManager.GetString("TEMPLATE_EMAIL_MONITOR_THRESHOLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EMAIL_RECEIVE_SUCCESS {
            get {
                return ResourceManager.GetString("TEMPLATE_EMAIL_RECEIVE_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_ERROR_DNSBL_NO_ITEMS {
            get {
                return ResourceManager.GetString("TEMPLATE_ERROR_DNSBL_NO_ITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EVENT_LOG_BACKUP_UPLOAD_COMPLETE {
            get {
                return ResourceManager.GetString("TEMPLATE_EVENT_LOG_BACKUP_UPLOAD_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EVENT_LOG_MONITOR_CFG_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("TEMPLATE_EVENT_LOG_MONITOR_CFG_ACCESS_DENIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EVENT_OG_BACKUP_UPLOADING {
            get {
                return ResourceManager.GetString("TEMPLATE_EVENT_OG_BACKUP_UPLOADING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EVT_ENABLE_IGNORE_LOGS_NOT_FOUND {
            get {
                return ResourceManager.GetString("TEMPLATE_EVT_ENABLE_IGNORE_LOGS_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EVT_SELECT_HOST {
            get {
                return ResourceManager.GetString("TEMPLATE_EVT_SELECT_HOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_EXCLUSION_PERIOD_DETECTED {
            get {
                return ResourceManager.GetString("TEMPLATE_EXCLUSION_PERIOD_DETECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_BACKED_UP_FILE {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_BACKED_UP_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_CBS_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_CBS_BACKUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_MOVE {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_MOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_SINGLE_ZIP {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_SINGLE_ZIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_TARGET_DIRECTORY {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_TARGET_DIRECTORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_TARGET_FILENAME {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_TARGET_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_CONSOLIDATION_WRITE_VERBOSE_LOG {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_CONSOLIDATION_WRITE_VERBOSE_LOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_ACCESSED {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_ACCESSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_CONTENTS {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_CONTENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_CREATED {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_CREATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_HIDDEN {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_HIDDEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_MODIFIED {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_MODIFIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_MONITOR_DESC_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_MONITOR_DESC_EX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_PERMISSIONS {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_PERMISSIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_READONLY {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_READONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_INTEGRITY_SIZE {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_INTEGRITY_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_MONITOR_DESC_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_MONITOR_DESC_EX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_MONITOR_IDLE_RULES_ENABLE {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_MONITOR_IDLE_RULES_ENABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_SELECT_HOST {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_SELECT_HOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_SELECT_SEARCH_CRITERIA {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_SELECT_SEARCH_CRITERIA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_SIZE_ENABLE_THESHOLD {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_SIZE_ENABLE_THESHOLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILE_SIZE_ENABLE_THESHOLD_CHANGE {
            get {
                return ResourceManager.GetString("TEMPLATE_FILE_SIZE_ENABLE_THESHOLD_CHANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FILTER_TRIGGERED_MESSAGE {
            get {
                return ResourceManager.GetString("TEMPLATE_FILTER_TRIGGERED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FLE_INTEGRITY_MONITOR_BASELINE_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_FLE_INTEGRITY_MONITOR_BASELINE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_FLE_INTEGRITY_MONITOR_CURRENT_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_FLE_INTEGRITY_MONITOR_CURRENT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOG_AUDIT {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOG_AUDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOG_CLIENT_ID {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOG_CLIENT_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOG_CLIENT_SECRET {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOG_CLIENT_SECRET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOG_IDENTITY_RISK {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOG_IDENTITY_RISK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOG_SIGNINS {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOG_SIGNINS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOG_TENANT_ID {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOG_TENANT_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GRAPH_AUDIT_LOGS {
            get {
                return ResourceManager.GetString("TEMPLATE_GRAPH_AUDIT_LOGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GROUP {
            get {
                return ResourceManager.GetString("TEMPLATE_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_GROUPS {
            get {
                return ResourceManager.GetString("TEMPLATE_GROUPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_HTTP_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_HTTP_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_HTTP_MONITOR_AUTO_REDIRECT {
            get {
                return ResourceManager.GetString("TEMPLATE_HTTP_MONITOR_AUTO_REDIRECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_HTTP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_HTTP_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_HTTP_MONITOR_THREHOLDS_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_HTTP_MONITOR_THREHOLDS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_IMAP_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_IMAP_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_IMAP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_IMAP_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_IO_ENABLE_IGNORE_DIRECTORY_NOT_FOUND {
            get {
                return ResourceManager.GetString("TEMPLATE_IO_ENABLE_IGNORE_DIRECTORY_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LDAP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_LDAP_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LDAP_MONITOR_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_LDAP_MONITOR_EX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LESS_THAN_ERROR_LOCKED {
            get {
                return ResourceManager.GetString("TEMPLATE_LESS_THAN_ERROR_LOCKED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_BACKUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_BACKUP_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_BACKUP_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_CONSOLIDATION {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_CONSOLIDATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_CONSOLIDATION_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_CONSOLIDATION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_CONSOLIDATION_SECUIRTY {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_CONSOLIDATION_SECUIRTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_ADDED_FILTER_ACTION {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_ADDED_FILTER_ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_ERROR_ADD_FILTER_ACTION {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_ERROR_ADD_FILTER_ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_FILTER_ACTION_REMOVED {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_FILTER_ACTION_REMOVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_FILTER_ACTION_UPDATED {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_FILTER_ACTION_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_FILTER_REMOVED {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_FILTER_REMOVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_PROXIMITY_ENTRY_COMPLETE_DETECTED {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_PROXIMITY_ENTRY_COMPLETE_DETECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_PROXIMITY_START_ENTRY_DETECTED {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_PROXIMITY_START_ENTRY_DETECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_MONITOR_RT_EVENT_LOG_MSAPP_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_MONITOR_RT_EVENT_LOG_MSAPP_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_ARCHIVE {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_ARCHIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_ARCHIVED_COUNT {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_ARCHIVED_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_DELETING_ARCHIVED_ENTRIES {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_DELETING_ARCHIVED_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_ENABLE_ARCHIVE {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_ENABLE_ARCHIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_ENTIRES_OLDER_THAN {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_ENTIRES_OLDER_THAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_FILTER {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_POLICY {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_POLICY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_PRIMARY_TRUNCATE_COUNT {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_PRIMARY_TRUNCATE_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_REMOVE {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_REMOVED_ARCHIVE_COUNT {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_REMOVED_ARCHIVE_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_REMOVED_COUNT {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_REMOVED_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_REMOVING_ARCHIVED_ENTRIES_OLDER_THAN {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_REMOVING_ARCHIVED_ENTRIES_OLDER_THAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOG_RETENTION_REMOVING_ENTRIES_OLDER_THAN {
            get {
                return ResourceManager.GetString("TEMPLATE_LOG_RETENTION_REMOVING_ENTRIES_OLDER_THAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOGON_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_LOGON_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_LOGON_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_LOGON_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_MEMORY_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_MEMORY_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_MEMORY_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_MEMORY_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_AD_INACTIVE_USER_ACCOUNTS {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_AD_INACTIVE_USER_ACCOUNTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_DEFAULT_ACCOUNT_LOCKOUT_MONITOR_DOMAIN {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_DEFAULT_ACCOUNT_LOCKOUT_MONITOR_DOMAIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_DEFAULT_ACCOUNT_LOCKOUT_MONITOR_LOCAL {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_DEFAULT_ACCOUNT_LOCKOUT_MONITOR_LOCAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_ACCOUNT_LOCKOUT {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_ACCOUNT_LOCKOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_AUDIT_FILE_SYSTEM {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_AUDIT_FILE_SYSTEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_FAILED_LOGONS {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_FAILED_LOGONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_FAILED_LOGONS_WITH_GROUP_FILTERS {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_FAILED_LOGONS_WITH_GROUP_FILTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_NEW_USER_ACCOUNT {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_NEW_USER_ACCOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_SUCCESS_LOGONS {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_SUCCESS_LOGONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_SUCCESS_LOGONS_WITH_GROUP_FILTERS {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_SUCCESS_LOGONS_WITH_GROUP_FILTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NAME_RT_USB_EVENTS {
            get {
                return ResourceManager.GetString("TEMPLATE_NAME_RT_USB_EVENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NOT_LICENSES {
            get {
                return ResourceManager.GetString("TEMPLATE_NOT_LICENSES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NTP_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_NTP_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NTP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_NTP_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NTP_MONITOR_SERVER_LIST_LABEL {
            get {
                return ResourceManager.GetString("TEMPLATE_NTP_MONITOR_SERVER_LIST_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_NTP_MONITOR_SUCCESS {
            get {
                return ResourceManager.GetString("TEMPLATE_NTP_MONITOR_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERCENT_THRESHOLD_ENABLE_METADATA {
            get {
                return ResourceManager.GetString("TEMPLATE_PERCENT_THRESHOLD_ENABLE_METADATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERCENT_THRESHOLD_ENABLE_PROCESS_METADATA {
            get {
                return ResourceManager.GetString("TEMPLATE_PERCENT_THRESHOLD_ENABLE_PROCESS_METADATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERCENT_THRESHOLD_OPTION_LOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_PERCENT_THRESHOLD_OPTION_LOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERFORMANCE_COUNTER {
            get {
                return ResourceManager.GetString("TEMPLATE_PERFORMANCE_COUNTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERFORMANCE_COUNTER_CATEGORY_VALIDATION_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_PERFORMANCE_COUNTER_CATEGORY_VALIDATION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERFORMANCE_COUNTER_COUNTER_VALIDATION_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_PERFORMANCE_COUNTER_COUNTER_VALIDATION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERFORMANCE_COUNTER_INSTANCE_VALIDATION_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_PERFORMANCE_COUNTER_INSTANCE_VALIDATION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERFORMANCE_COUNTER_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_PERFORMANCE_COUNTER_MONITOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PERFORMANCE_COUNTER_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_PERFORMANCE_COUNTER_MONITOR_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PING_BUFFER {
            get {
                return ResourceManager.GetString("TEMPLATE_PING_BUFFER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TEMPLATE_PING_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_PING_MONITOR", resourceCulture);
            }
        }
    }
}
