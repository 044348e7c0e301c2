namespace ServerManagerLibrary {
    public partial class Resources {

        public static string GRAPH_LOG_DOWNLOAD_ERROR {
            get {
                return ResourceManager.GetString("GRAPH_LOG_DOWNLOAD_ERROR", resourceCulture);
            }
        }

        public static string GROUP {
            get {
                return ResourceManager.GetString("GROUP", resourceCulture);
            }
        }

        public static string GROUP_ASSIGN_HOST_GROUP_REPORT_GROUP {
            get {
                return ResourceManager.GetString("GROUP_ASSIGN_HOST_GROUP_REPORT_GROUP", resourceCulture);
            }
        }

        public static string GROUP_ASSIGN_HOST_GROUP_TEMPLATE_GROUP {
            get {
                return ResourceManager.GetString("GROUP_ASSIGN_HOST_GROUP_TEMPLATE_GROUP", resourceCulture);
            }
        }

        public static string GROUP_BY_LABEL {
            get {
                return ResourceManager.GetString("GROUP_BY_LABEL", resourceCulture);
            }
        }

        public static string GROUP_MOVED {
            get {
                return ResourceManager.GetString("GROUP_MOVED", resourceCulture);
            }
        }

        public static string GROUP_NEW_TITLE {
            get {
                return ResourceManager.GetString("GROUP_NEW_TITLE", resourceCulture);
            }
        }

        public static string GROUP_RENAMED {
            get {
                return ResourceManager.GetString("GROUP_RENAMED", resourceCulture);
            }
        }

        public static string GROUP_TEMPLATES_ACCOUNT_LOCKOUT {
            get {
                return ResourceManager.GetString("GROUP_TEMPLATES_ACCOUNT_LOCKOUT", resourceCulture);
            }
        }

        public static string GROUP_TEMPLATES_LOG_CONSOLIDATION_PRINT {
            get {
                return ResourceManager.GetString("GROUP_TEMPLATES_LOG_CONSOLIDATION_PRINT", resourceCulture);
            }
        }

        public static string GROUP_TEMPLATES_LOG_CONSOLIDATION_USB {
            get {
                return ResourceManager.GetString("GROUP_TEMPLATES_LOG_CONSOLIDATION_USB", resourceCulture);
            }
        }

        public static string GROUP_TEMPLATES_RT {
            get {
                return ResourceManager.GetString("GROUP_TEMPLATES_RT", resourceCulture);
            }
        }

        public static string GROUP_TEMPLATES_SAMPLE {
            get {
                return ResourceManager.GetString("GROUP_TEMPLATES_SAMPLE", resourceCulture);
            }
        }

        public static string GROUP_TEMPLATES_WINDOWS {
            get {
                return ResourceManager.GetString("GROUP_TEMPLATES_WINDOWS", resourceCulture);
            }
        }

        public static string GROUP_UNASSIGN_HOST_GROUP_REPORT_GROUP {
            get {
                return ResourceManager.GetString("GROUP_UNASSIGN_HOST_GROUP_REPORT_GROUP", resourceCulture);
            }
        }

        public static string GROUP_USASSIGN_HOST_GROUP_TEMPLATE_GROUP {
            get {
                return ResourceManager.GetString("GROUP_USASSIGN_HOST_GROUP_TEMPLATE_GROUP", resourceCulture);
            }
        }

        public static string HASH {
            get {
                return ResourceManager.GetString("HASH", resourceCulture);
            }
        }

        public static string HIDE_INFO_ROWS {
            get {
                return ResourceManager.GetString("HIDE_INFO_ROWS", resourceCulture);
            }
        }

        public static string HISTORY_APPEND_ERROR {
            get {
                return ResourceManager.GetString("HISTORY_APPEND_ERROR", resourceCulture);
            }
        }

        public static string HISTORY_CLEARED {
            get {
                return ResourceManager.GetString("HISTORY_CLEARED", resourceCulture);
            }
        }

        public static string HISTORY_DELETED {
            get {
                return ResourceManager.GetString("HISTORY_DELETED", resourceCulture);
            }
        }

        public static string HISTORY_READING {
            get {
                return ResourceManager.GetString("HISTORY_READING", resourceCulture);
            }
        }

        public static string HISTORY_REMOVED_ENTRIES_OLDER_THAN {
            get {
                return ResourceManager.GetString("HISTORY_REMOVED_ENTRIES_OLDER_THAN", resourceCulture);
            }
        }

        public static string HISTORY_SUBSCRIBED {
            get {
                return ResourceManager.GetString("HISTORY_SUBSCRIBED", resourceCulture);
            }
        }

        public static string HISTORY_TRUNCATE_ERROR {
            get {
                return ResourceManager.GetString("HISTORY_TRUNCATE_ERROR", resourceCulture);
            }
        }

        public static string HISTORY_TRUNCATE_RESULTS {
            get {
                return ResourceManager.GetString("HISTORY_TRUNCATE_RESULTS", resourceCulture);
            }
        }

        public static string HISTORY_UNSUBSCRIBED {
            get {
                return ResourceManager.GetString("HISTORY_UNSUBSCRIBED", resourceCulture);
            }
        }

        public static string HOST {
            get {
                return ResourceManager.GetString("HOST", resourceCulture);
            }
        }

        public static string HOST_AGENT_INSTALL_ENABLED {
            get {
                return ResourceManager.GetString("HOST_AGENT_INSTALL_ENABLED", resourceCulture);
            }
        }

        public static string HOST_DESCRIPTION {
            get {
                return ResourceManager.GetString("HOST_DESCRIPTION", resourceCulture);
            }
        }

        public static string HOST_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("HOST_DETAIL_SUB_TITLE", resourceCulture);
            }
        }

        public static string HOST_DISABLED {
            get {
                return ResourceManager.GetString("HOST_DISABLED", resourceCulture);
            }
        }

        public static string HOST_EXCLUDE_TEMPLATES {
            get {
                return ResourceManager.GetString("HOST_EXCLUDE_TEMPLATES", resourceCulture);
            }
        }

        public static string HOST_GROUP {
            get {
                return ResourceManager.GetString("HOST_GROUP", resourceCulture);
            }
        }

        public static string HOST_GROUPS {
            get {
                return ResourceManager.GetString("HOST_GROUPS", resourceCulture);
            }
        }

        public static string HOST_ID_METHOD_DNS {
            get {
                return ResourceManager.GetString("HOST_ID_METHOD_DNS", resourceCulture);
            }
        }

        public static string HOST_ID_METHOD_DNSFQDN {
            get {
                return ResourceManager.GetString("HOST_ID_METHOD_DNSFQDN", resourceCulture);
            }
        }

        public static string HOST_ID_METHOD_IP {
            get {
                return ResourceManager.GetString("HOST_ID_METHOD_IP", resourceCulture);
            }
        }

        public static string HOST_ID_METHOD_LOCAL_DN {
            get {
                return ResourceManager.GetString("HOST_ID_METHOD_LOCAL_DN", resourceCulture);
            }
        }

        public static string HOST_ID_METHOD_LOCAL_FQDN {
            get {
                return ResourceManager.GetString("HOST_ID_METHOD_LOCAL_FQDN", resourceCulture);
            }
        }

        public static string HOST_ID_METHOD_LOCAL_IP {
            get {
                return ResourceManager.GetString("HOST_ID_METHOD_LOCAL_IP", resourceCulture);
            }
        }

        public static string HOST_IDENTIFICATION_METHOD {
            get {
                return ResourceManager.GetString("HOST_IDENTIFICATION_METHOD", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_CLIENT_PRODUCT {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_CLIENT_PRODUCT", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_LAST_CONNECTED {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_LAST_CONNECTED", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_LAST_INVENTORY {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_LAST_INVENTORY", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_META_DATA_TITLE {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_META_DATA_TITLE", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_OS_BUILD {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_OS_BUILD", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_OS_VERSION {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_OS_VERSION", resourceCulture);
            }
        }

        public static string HOST_INVENTORY_REFRESH_REQUESTED {
            get {
                return ResourceManager.GetString("HOST_INVENTORY_REFRESH_REQUESTED", resourceCulture);
            }
        }

        public static string HOST_NEW_LABEL {
            get {
                return ResourceManager.GetString("HOST_NEW_LABEL", resourceCulture);
            }
        }

        public static string HOST_NEW_TITLE {
            get {
                return ResourceManager.GetString("HOST_NEW_TITLE", resourceCulture);
            }
        }

        public static string HOST_PROPERTIES_CONTACT_EMAIL_ADDRESSES {
            get {
                return ResourceManager.GetString("HOST_PROPERTIES_CONTACT_EMAIL_ADDRESSES", resourceCulture);
            }
        }

        public static string HOST_PROPERTIES_EMAIL_CONTACT {
            get {
                return ResourceManager.GetString("HOST_PROPERTIES_EMAIL_CONTACT", resourceCulture);
            }
        }

        public static string HOST_REMOVED {
            get {
                return ResourceManager.GetString("HOST_REMOVED", resourceCulture);
            }
        }

        public static string HOST_SUMMARY_TITLE {
            get {
                return ResourceManager.GetString("HOST_SUMMARY_TITLE", resourceCulture);
            }
        }

        public static string HOST_TAB_LOG_SUMMARY {
            get {
                return ResourceManager.GetString("HOST_TAB_LOG_SUMMARY", resourceCulture);
            }
        }

        public static string HOST_TEMPLATE_UNASSIGNED {
            get {
                return ResourceManager.GetString("HOST_TEMPLATE_UNASSIGNED", resourceCulture);
            }
        }

        public static string HOSTS {
            get {
                return ResourceManager.GetString("HOSTS", resourceCulture);
            }
        }

        public static string HOSTS_ASSIGNED_HOST_REPORT {
            get {
                return ResourceManager.GetString("HOSTS_ASSIGNED_HOST_REPORT", resourceCulture);
            }
        }

        public static string HOSTS_ASSIGNED_HOST_REPORT_GROUP {
            get {
                return ResourceManager.GetString("HOSTS_ASSIGNED_HOST_REPORT_GROUP", resourceCulture);
            }
        }

        public static string HOSTS_ASSIGNED_HOST_TEMPLATE_GROUP {
            get {
                return ResourceManager.GetString("HOSTS_ASSIGNED_HOST_TEMPLATE_GROUP", resourceCulture);
            }
        }

        public static string HOSTS_ASSIGNED_REPORT {
            get {
                return ResourceManager.GetString("HOSTS_ASSIGNED_REPORT", resourceCulture);
            }
        }

        public static string HOSTS_ASSIGNED_TEMPLATE {
            get {
                return ResourceManager.GetString("HOSTS_ASSIGNED_TEMPLATE", resourceCulture);
            }
        }

        public static string HOSTS_UNASSIGNED_HOST_REPORT {
            get {
                return ResourceManager.GetString("HOSTS_UNASSIGNED_HOST_REPORT", resourceCulture);
            }
        }

        public static string HOSTS_UNASSIGNED_HOST_REPORT_GROUP {
            get {
                return ResourceManager.GetString("HOSTS_UNASSIGNED_HOST_REPORT_GROUP", resourceCulture);
            }
        }

        public static string HOSTS_UNASSIGNED_HOST_TEMPLATE_GROUP {
            get {
                return ResourceManager.GetString("HOSTS_UNASSIGNED_HOST_TEMPLATE_GROUP", resourceCulture);
            }
        }

        public static string HOSTS_UNASSIGNED_REPORT {
            get {
                return ResourceManager.GetString("HOSTS_UNASSIGNED_REPORT", resourceCulture);
            }
        }

        public static string HOSTS_UNASSIGNED_TEMPLATE {
            get {
                return ResourceManager.GetString("HOSTS_UNASSIGNED_TEMPLATE", resourceCulture);
            }
        }

        public static string HOURS {
            get {
                return ResourceManager.GetString("HOURS", resourceCulture);
            }
        }

        public static string HTML_TEMPLATES {
            get {
                return ResourceManager.GetString("HTML_TEMPLATES", resourceCulture);
            }
        }

        public static string HTML_TEMPLATES_DATA_TABLES {
            get {
                return ResourceManager.GetString("HTML_TEMPLATES_DATA_TABLES", resourceCulture);
            }
        }

        public static string HYPERV_SUPPORT {
            get {
                return ResourceManager.GetString("HYPERV_SUPPORT", resourceCulture);
            }
        }

        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }

        public static string IDLE {
            get {
                return ResourceManager.GetString("IDLE", resourceCulture);
            }
        }

        public static string IDLE_RULES_ENABLE {
            get {
                return ResourceManager.GetString("IDLE_RULES_ENABLE", resourceCulture);
            }
        }

        public static string IDLE_TIME_SPAN {
            get {
                return ResourceManager.GetString("IDLE_TIME_SPAN", resourceCulture);
            }
        }

        public static string IGNORE {
            get {
                return ResourceManager.GetString("IGNORE", resourceCulture);
            }
        }

        public static string IMPERSONATING {
            get {
                return ResourceManager.GetString("IMPERSONATING", resourceCulture);
            }
        }

        public static string IMPERSONATION_ERROR {
            get {
                return ResourceManager.GetString("IMPERSONATION_ERROR", resourceCulture);
            }
        }

        public static string IMPORT_EVT_SUB_TITLE {
            get {
                return ResourceManager.GetString("IMPORT_EVT_SUB_TITLE", resourceCulture);
            }
        }

        public static string IMPORT_EVT_TITLE {
            get {
                return ResourceManager.GetString("IMPORT_EVT_TITLE", resourceCulture);
            }
        }

        public static string INDEX {
            get {
                return ResourceManager.GetString("INDEX", resourceCulture);
            }
        }

        public static string INDEX_SIZE {
            get {
                return ResourceManager.GetString("INDEX_SIZE", resourceCulture);
            }
        }

        public static string INFINITE {
            get {
                return ResourceManager.GetString("INFINITE", resourceCulture);
            }
        }

        public static string INITIALIZATION_COMPLETE {
            get {
                return ResourceManager.GetString("INITIALIZATION_COMPLETE", resourceCulture);
            }
        }

        public static string INITIALIZED {
            get {
                return ResourceManager.GetString("INITIALIZED", resourceCulture);
            }
        }

        public static string INITIALIZING {
            get {
                return ResourceManager.GetString("INITIALIZING", resourceCulture);
            }
        }

        public static string INITIATED_BY {
            get {
                return ResourceManager.GetString("INITIATED_BY", resourceCulture);
            }
        }

        public static string INNER_MESSAGE {
            get {
                return ResourceManager.GetString("INNER_MESSAGE", resourceCulture);
            }
        }

        public static string INSTANCE {
            get {
                return ResourceManager.GetString("INSTANCE", resourceCulture);
            }
        }

        public static string INTERVAL {
            get {
                return ResourceManager.GetString("INTERVAL", resourceCulture);
            }
        }

        public static string INVALID_ARGUMENT {
            get {
                return ResourceManager.GetString("INVALID_ARGUMENT", resourceCulture);
            }
        }

        public static string INVENTORY_COMPLETED {
            get {
                return ResourceManager.GetString("INVENTORY_COMPLETED", resourceCulture);
            }
        }

        public static string INVENTORY_QUEUED {
            get {
                return ResourceManager.GetString("INVENTORY_QUEUED", resourceCulture);
            }
        }

        public static string INVENTORY_RUNNING_COUNT {
            get {
                return ResourceManager.GetString("INVENTORY_RUNNING_COUNT", resourceCulture);
            }
        }

        public static string IP {
            get {
                return ResourceManager.GetString("IP", resourceCulture);
            }
        }

        public static string IP_ADDRESS_TITLE {
            get {
                return ResourceManager.GetString("IP_ADDRESS_TITLE", resourceCulture);
            }
        }

        public static string IP_LOCAL {
            get {
                return ResourceManager.GetString("IP_LOCAL", resourceCulture);
            }
        }

        public static string IP_REMOTE {
            get {
                return ResourceManager.GetString("IP_REMOTE", resourceCulture);
            }
        }

        public static string IPC_SERVER_CONFIG_NOT_FOUND {
            get {
                return ResourceManager.GetString("IPC_SERVER_CONFIG_NOT_FOUND", resourceCulture);
            }
        }

        public static string ISMSNETAU_ORIGINATOR {
            get {
                return ResourceManager.GetString("ISMSNETAU_ORIGINATOR", resourceCulture);
            }
        }

        public static string ISSUED_BY {
            get {
                return ResourceManager.GetString("ISSUED_BY", resourceCulture);
            }
        }

        public static string ISSUED_TO {
            get {
                return ResourceManager.GetString("ISSUED_TO", resourceCulture);
            }
        }

        public static string ISSUER {
            get {
                return ResourceManager.GetString("ISSUER", resourceCulture);
            }
        }

        public static string KEY {
            get {
                return ResourceManager.GetString("KEY", resourceCulture);
            }
        }

        public static string KEY_ALGORITHM {
            get {
                return ResourceManager.GetString("KEY_ALGORITHM", resourceCulture);
            }
        }

        public static string KEY_ALGORITHM_PARAMETERS {
            get {
                return ResourceManager.GetString("KEY_ALGORITHM_PARAMETERS", resourceCulture);
            }
        }

        public static string KEY_VALUE {
            get {
                return ResourceManager.GetString("KEY_VALUE", resourceCulture);
            }
        }

        public static string KEY_VALUES {
            get {
                return ResourceManager.GetString("KEY_VALUES", resourceCulture);
            }
        }

        public static string LABEL_IS_DOCKER {
            get {
                return ResourceManager.GetString("LABEL_IS_DOCKER", resourceCulture);
            }
        }

        public static string LABEL_IS_MANAGED_BY_AUTOCONFIG_EX {
            get {
                return ResourceManager.GetString("LABEL_IS_MANAGED_BY_AUTOCONFIG_EX", resourceCulture);
            }
        }

        public static string LAST {
            get {
                return ResourceManager.GetString("LAST", resourceCulture);
            }
        }

        public static string LAST_MODIFIED {
            get {
                return ResourceManager.GetString("LAST_MODIFIED", resourceCulture);
            }
        }

        public static string LAST_TIME {
            get {
                return ResourceManager.GetString("LAST_TIME", resourceCulture);
            }
        }

        public static string LAST_TIME_UNLOCKED {
            get {
                return ResourceManager.GetString("LAST_TIME_UNLOCKED", resourceCulture);
            }
        }

        public static string LATEST_ENTRY {
            get {
                return ResourceManager.GetString("LATEST_ENTRY", resourceCulture);
            }
        }

        public static string LEGACY_DETECTED {
            get {
                return ResourceManager.GetString("LEGACY_DETECTED", resourceCulture);
            }
        }

        public static string LEGACY_DOC_IMPORT_CONFIGS {
            get {
                return ResourceManager.GetString("LEGACY_DOC_IMPORT_CONFIGS", resourceCulture);
            }
        }

        public static string LEGACY_DOC_IMPORT_LICENSE {
            get {
                return ResourceManager.GetString("LEGACY_DOC_IMPORT_LICENSE", resourceCulture);
            }
        }

        public static string LEGACY_DOC_SUB_TITLE {
            get {
                return ResourceManager.GetString("LEGACY_DOC_SUB_TITLE", resourceCulture);
            }
        }

        public static string LEGACY_DOC_TITLE {
            get {
                return ResourceManager.GetString("LEGACY_DOC_TITLE", resourceCulture);
            }
        }

        public static string LEGACY_DOC_UNINSTALL_SM {
            get {
                return ResourceManager.GetString("LEGACY_DOC_UNINSTALL_SM", resourceCulture);
            }
        }

        public static string LEGACY_DONT_ASK_AGAIN {
            get {
                return ResourceManager.GetString("LEGACY_DONT_ASK_AGAIN", resourceCulture);
            }
        }

        public static string LEGACY_IMPORT {
            get {
                return ResourceManager.GetString("LEGACY_IMPORT", resourceCulture);
            }
        }

        public static string LEGACY_UNINSTALLING {
            get {
                return ResourceManager.GetString("LEGACY_UNINSTALLING", resourceCulture);
            }
        }

        public static string LEGACY_UNINSTALLING_LAUNCH_SUCCESS {
            get {
                return ResourceManager.GetString("LEGACY_UNINSTALLING_LAUNCH_SUCCESS", resourceCulture);
            }
        }

        public static string LEVEL {
            get {
                return ResourceManager.GetString("LEVEL", resourceCulture);
            }
        }

        public static string LEVEL_CRITICAL {
            get {
                return ResourceManager.GetString("LEVEL_CRITICAL", resourceCulture);
            }
        }

        public static string LEVEL_DEBUG {
            get {
                return ResourceManager.GetString("LEVEL_DEBUG", resourceCulture);
            }
        }

        public static string LEVEL_ERROR {
            get {
                return ResourceManager.GetString("LEVEL_ERROR", resourceCulture);
            }
        }

        public static string LEVEL_IMAGE {
            get {
                return ResourceManager.GetString("LEVEL_IMAGE", resourceCulture);
            }
        }

        public static string LEVEL_INFORMATION {
            get {
                return ResourceManager.GetString("LEVEL_INFORMATION", resourceCulture);
            }
        }

        public static string LEVEL_NOTICE {
            get {
                return ResourceManager.GetString("LEVEL_NOTICE", resourceCulture);
            }
        }

        public static string LEVEL_SUMMARY_TITLE {
            get {
                return ResourceManager.GetString("LEVEL_SUMMARY_TITLE", resourceCulture);
            }
        }

        public static string LEVELS_LABEL {
            get {
                return ResourceManager.GetString("LEVELS_LABEL", resourceCulture);
            }
        }

        public static string LICENSE {
            get {
                return ResourceManager.GetString("LICENSE", resourceCulture);
            }
        }

        public static string LICENSE_CONFIGURED_COUNT {
            get {
                return ResourceManager.GetString("LICENSE_CONFIGURED_COUNT", resourceCulture);
            }
        }

        public static string LICENSE_ERROR_TOO_MANY_HOSTS {
            get {
                return ResourceManager.GetString("LICENSE_ERROR_TOO_MANY_HOSTS", resourceCulture);
            }
        }

        public static string LICENSE_FILE {
            get {
                return ResourceManager.GetString("LICENSE_FILE", resourceCulture);
            }
        }

        public static string LICENSE_INVALID_EMAIL_SUBJECT {
            get {
                return ResourceManager.GetString("LICENSE_INVALID_EMAIL_SUBJECT", resourceCulture);
            }
        }

        public static string LICENSE_INVALID_SHORT_MESSAGE {
            get {
                return ResourceManager.GetString("LICENSE_INVALID_SHORT_MESSAGE", resourceCulture);
            }
        }

        public static string LICENSE_INVALID_TITLE {
            get {
                return ResourceManager.GetString("LICENSE_INVALID_TITLE", resourceCulture);
            }
        }

        public static string LICENSE_KEY {
            get {
                return ResourceManager.GetString("LICENSE_KEY", resourceCulture);
            }
        }

        public static string LICENSE_KEY_LABEL {
            get {
                return ResourceManager.GetString("LICENSE_KEY_LABEL", resourceCulture);
            }
        }

        public static string LICENSE_MAX_NODE_COUNT {
            get {
                return ResourceManager.GetString("LICENSE_MAX_NODE_COUNT", resourceCulture);
            }
        }

        public static string LICENSE_NOCE_COUNT_LABEL {
            get {
                return ResourceManager.GetString("LICENSE_NOCE_COUNT_LABEL", resourceCulture);
            }
        }

        public static string LICENSE_NUMBER_OF_REGISTERED_NODES_TITLE {
            get {
                return ResourceManager.GetString("LICENSE_NUMBER_OF_REGISTERED_NODES_TITLE", resourceCulture);
            }
        }

        public static string LICENSE_ORDER_DATE {
            get {
                return ResourceManager.GetString("LICENSE_ORDER_DATE", resourceCulture);
            }
        }

        public static string LICENSE_ORDER_NUMBER {
            get {
                return ResourceManager.GetString("LICENSE_ORDER_NUMBER", resourceCulture);
            }
        }

        public static string LICENSE_OVER_INSTALL_MESSAGE {
            get {
                return ResourceManager.GetString("LICENSE_OVER_INSTALL_MESSAGE", resourceCulture);
            }
        }

        public static string LICENSE_OVER_INSTALL_SHORT_MESSAGE {
            get {
                return ResourceManager.GetString("LICENSE_OVER_INSTALL_SHORT_MESSAGE", resourceCulture);
            }
        }

        public static string LICENSE_OVER_INSTALL_TITLE {
            get {
                return ResourceManager.GetString("LICENSE_OVER_INSTALL_TITLE", resourceCulture);
            }
        }

        public static string LICENSE_PRODUCT {
            get {
                return ResourceManager.GetString("LICENSE_PRODUCT", resourceCulture);
            }
        }

        public static string LICENSE_REGISTERED_COUNT {
            get {
                return ResourceManager.GetString("LICENSE_REGISTERED_COUNT", resourceCulture);
            }
        }

        public static string LICENSE_REGISTRATION_LIST_LABEL {
            get {
                return ResourceManager.GetString("LICENSE_REGISTRATION_LIST_LABEL", resourceCulture);
            }
        }

        public static string LICENSES_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("LICENSES_DETAIL_SUB_TITLE", resourceCulture);
            }
        }

        public static string LICENSING_INVALID_EMAIL_ERROR {
            get {
                return ResourceManager.GetString("LICENSING_INVALID_EMAIL_ERROR", resourceCulture);
            }
        }

        public static string LICENSING_OVER_INSTALL_EMAIL_ERROR {
            get {
                return ResourceManager.GetString("LICENSING_OVER_INSTALL_EMAIL_ERROR", resourceCulture);
            }
        }

        public static string LICENSING_REFRESH_ERROR {
            get {
                return ResourceManager.GetString("LICENSING_REFRESH_ERROR", resourceCulture);
            }
        }

        public static string LICENSING_TEMPLATE_NOT_LICENSED {
            get {
                return ResourceManager.GetString("LICENSING_TEMPLATE_NOT_LICENSED", resourceCulture);
            }
        }

        public static string LINE {
            get {
                return ResourceManager.GetString("LINE", resourceCulture);
            }
        }

        public static string LINES {
            get {
                return ResourceManager.GetString("LINES", resourceCulture);
            }
        }

        public static string LIST {
            get {
                return ResourceManager.GetString("LIST", resourceCulture);
            }
        }

        public static string LIST_ADD_STRING {
            get {
                return ResourceManager.GetString("LIST_ADD_STRING", resourceCulture);
            }
        }

        public static string LIST_REMOVE_ALL_ITEMS {
            get {
                return ResourceManager.GetString("LIST_REMOVE_ALL_ITEMS", resourceCulture);
            }
        }

        public static string LIST_REMOVE_SELECTED_ITEMS {
            get {
                return ResourceManager.GetString("LIST_REMOVE_SELECTED_ITEMS", resourceCulture);
            }
        }

        public static string LISTENING {
            get {
                return ResourceManager.GetString("LISTENING", resourceCulture);
            }
        }

        public static string LOAD {
            get {
                return ResourceManager.GetString("LOAD", resourceCulture);
            }
        }

        public static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }

        public static string LOADING_PROCESS_DETAIL {
            get {
                return ResourceManager.GetString("LOADING_PROCESS_DETAIL", resourceCulture);
            }
        }

        public static string LOADING_PROCESS_DETAIL_ERROR {
            get {
                return ResourceManager.GetString("LOADING_PROCESS_DETAIL_ERROR", resourceCulture);
            }
        }

        public static string LOCALE {
            get {
                return ResourceManager.GetString("LOCALE", resourceCulture);
            }
        }

        public static string LOCATION {
            get {
                return ResourceManager.GetString("LOCATION", resourceCulture);
            }
        }

        public static string LOCKED {
            get {
                return ResourceManager.GetString("LOCKED", resourceCulture);
            }
        }

        public static string LOCKED_ACCOUNTS {
            get {
                return ResourceManager.GetString("LOCKED_ACCOUNTS", resourceCulture);
            }
        }

        public static string LOCKOUT_LAST_UNLOCKED_BY {
            get {
                return ResourceManager.GetString("LOCKOUT_LAST_UNLOCKED_BY", resourceCulture);
            }
        }

        public static string LOCKOUT_TIME {
            get {
                return ResourceManager.GetString("LOCKOUT_TIME", resourceCulture);
            }
        }

        public static string LOG {
            get {
                return ResourceManager.GetString("LOG", resourceCulture);
            }
        }

        public static string LOG_BACKUP_MONITOR_DOWNLOAD {
            get {
                return ResourceManager.GetString("LOG_BACKUP_MONITOR_DOWNLOAD", resourceCulture);
            }
        }

        public static string LOG_BACKUP_MONITOR_DOWNLOAD_ERROR {
            get {
                return ResourceManager.GetString("LOG_BACKUP_MONITOR_DOWNLOAD_ERROR", resourceCulture);
            }
        }

        public static string LOG_BACKUP_MONITOR_SIQN_ERROR {
            get {
                return ResourceManager.GetString("LOG_BACKUP_MONITOR_SIQN_ERROR", resourceCulture);
            }
        }

        public static string LOG_BACKUP_MONITOR_SUCCESS {
            get {
                return ResourceManager.GetString("LOG_BACKUP_MONITOR_SUCCESS", resourceCulture);
            }
        }

        public static string LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND {
            get {
                return ResourceManager.GetString("LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND", resourceCulture);
            }
        }

        public static string LOG_DOWNLOAD_QUEUED {
            get {
                return ResourceManager.GetString("LOG_DOWNLOAD_QUEUED", resourceCulture);
            }
        }

        public static string LOG_ENTRY_FILTERS_TITLE {
            get {
                return ResourceManager.GetString("LOG_ENTRY_FILTERS_TITLE", resourceCulture);
            }
        }

        public static string LOG_ENTRY_NOT_FOUND {
            get {
                return ResourceManager.GetString("LOG_ENTRY_NOT_FOUND", resourceCulture);
            }
        }

        public static string LOG_MONITOR_ENTRIES_RECEIVED {
            get {
                return ResourceManager.GetString("LOG_MONITOR_ENTRIES_RECEIVED", resourceCulture);
            }
        }

        public static string LOG_MONITOR_ENTRY_RECEIVED {
            get {
                return ResourceManager.GetString("LOG_MONITOR_ENTRY_RECEIVED", resourceCulture);
            }
        }

        public static string LOG_MONITOR_LESS_THAN_ERROR {
            get {
                return ResourceManager.GetString("LOG_MONITOR_LESS_THAN_ERROR", resourceCulture);
            }
        }

        public static string LOG_MONITOR_LESS_THAN_TRIGGERED {
            get {
                return ResourceManager.GetString("LOG_MONITOR_LESS_THAN_TRIGGERED", resourceCulture);
            }
        }
    }
}
