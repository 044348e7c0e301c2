namespace ServerManagerLibrary {
    
    
    public partial class Resources {
        
        public static string AGENT_SERVER_UPDATED {
            get {
                return ResourceManager.GetString("AGENT_SERVER_UPDATED", resourceCulture);
            }
        }
        
        public static string AGENT_SESSION_COUNT {
            get {
                return ResourceManager.GetString("AGENT_SESSION_COUNT", resourceCulture);
            }
        }
        
        public static string AGENT_SESSION_STARTED {
            get {
                return ResourceManager.GetString("AGENT_SESSION_STARTED", resourceCulture);
            }
        }
        
        public static string AGENT_SETTINGS {
            get {
                return ResourceManager.GetString("AGENT_SETTINGS", resourceCulture);
            }
        }
        
        public static string AGENT_TEMPLATE_ENABLED {
            get {
                return ResourceManager.GetString("AGENT_TEMPLATE_ENABLED", resourceCulture);
            }
        }
        
        public static string AGENT_TEMPLATE_QUEUED {
            get {
                return ResourceManager.GetString("AGENT_TEMPLATE_QUEUED", resourceCulture);
            }
        }
        
        public static string ALIAS {
            get {
                return ResourceManager.GetString("ALIAS", resourceCulture);
            }
        }
        
        public static string ALL {
            get {
                return ResourceManager.GetString("ALL", resourceCulture);
            }
        }
        
        public static string ALL_HOSTS {
            get {
                return ResourceManager.GetString("ALL_HOSTS", resourceCulture);
            }
        }
        
        public static string ALL_RIGHTS_RESERVED {
            get {
                return ResourceManager.GetString("ALL_RIGHTS_RESERVED", resourceCulture);
            }
        }
        
        public static string ALREADY_RUNNING {
            get {
                return ResourceManager.GetString("ALREADY_RUNNING", resourceCulture);
            }
        }
        
        public static string ANY {
            get {
                return ResourceManager.GetString("ANY", resourceCulture);
            }
        }
        
        public static string API_KEY_LABEL {
            get {
                return ResourceManager.GetString("API_KEY_LABEL", resourceCulture);
            }
        }
        
        public static string API_KEY_TITLE {
            get {
                return ResourceManager.GetString("API_KEY_TITLE", resourceCulture);
            }
        }
        
        public static string APP_SETTINGS_ACCESS_ROLES {
            get {
                return ResourceManager.GetString("APP_SETTINGS_ACCESS_ROLES", resourceCulture);
            }
        }
        
        public static string APP_SETTINGS_ACCESS_USERS {
            get {
                return ResourceManager.GetString("APP_SETTINGS_ACCESS_USERS", resourceCulture);
            }
        }
        
        public static string APP_SETTINGS_ADMIN_ACCESS {
            get {
                return ResourceManager.GetString("APP_SETTINGS_ADMIN_ACCESS", resourceCulture);
            }
        }
        
        public static string APP_SETTINGS_READ_ACCESS {
            get {
                return ResourceManager.GetString("APP_SETTINGS_READ_ACCESS", resourceCulture);
            }
        }
        
        public static string APP_SETTINGS_UPDATES_REQUIRE_RESTART {
            get {
                return ResourceManager.GetString("APP_SETTINGS_UPDATES_REQUIRE_RESTART", resourceCulture);
            }
        }
        
        public static string APPLICATION {
            get {
                return ResourceManager.GetString("APPLICATION", resourceCulture);
            }
        }
        
        public static string APPLICATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("APPLICATION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string APPLICATIONS {
            get {
                return ResourceManager.GetString("APPLICATIONS", resourceCulture);
            }
        }
        
        public static string ARCHITECTURE {
            get {
                return ResourceManager.GetString("ARCHITECTURE", resourceCulture);
            }
        }
        
        public static string ARCHIVE_COUNT {
            get {
                return ResourceManager.GetString("ARCHIVE_COUNT", resourceCulture);
            }
        }
        
        public static string ARCHIVE_DAILY_AVERAGE {
            get {
                return ResourceManager.GetString("ARCHIVE_DAILY_AVERAGE", resourceCulture);
            }
        }
        
        public static string ARCHIVE_DATE_RANGE {
            get {
                return ResourceManager.GetString("ARCHIVE_DATE_RANGE", resourceCulture);
            }
        }
        
        public static string ARCHIVE_DAYS {
            get {
                return ResourceManager.GetString("ARCHIVE_DAYS", resourceCulture);
            }
        }
        
        public static string ARGUMENTS {
            get {
                return ResourceManager.GetString("ARGUMENTS", resourceCulture);
            }
        }
        
        public static string ASSIGNED_TO {
            get {
                return ResourceManager.GetString("ASSIGNED_TO", resourceCulture);
            }
        }
        
        public static string ASSIGNED_TO_HOST_GROUP {
            get {
                return ResourceManager.GetString("ASSIGNED_TO_HOST_GROUP", resourceCulture);
            }
        }
        
        public static string ASSIGNMENT_SOURCE_LABEL {
            get {
                return ResourceManager.GetString("ASSIGNMENT_SOURCE_LABEL", resourceCulture);
            }
        }
        
        public static string ASSIGNMENT_TARGET_LABEL {
            get {
                return ResourceManager.GetString("ASSIGNMENT_TARGET_LABEL", resourceCulture);
            }
        }
        
        public static string ASSIGNMENT_TITLE {
            get {
                return ResourceManager.GetString("ASSIGNMENT_TITLE", resourceCulture);
            }
        }
        
        public static string ATTRIBUTE {
            get {
                return ResourceManager.GetString("ATTRIBUTE", resourceCulture);
            }
        }
        
        public static string AUDIT_ASSIGN_TO {
            get {
                return ResourceManager.GetString("AUDIT_ASSIGN_TO", resourceCulture);
            }
        }
        
        public static string AUDIT_DUE_DAYS {
            get {
                return ResourceManager.GetString("AUDIT_DUE_DAYS", resourceCulture);
            }
        }
        
        public static string AUDIT_FILE_SYSTEM {
            get {
                return ResourceManager.GetString("AUDIT_FILE_SYSTEM", resourceCulture);
            }
        }
        
        public static string AUDIT_ITEM_PROPERTIES_DOC_DETAIL {
            get {
                return ResourceManager.GetString("AUDIT_ITEM_PROPERTIES_DOC_DETAIL", resourceCulture);
            }
        }
        
        public static string AUDIT_ITEM_PROPERTIES_DOC_SUB_DETAIL {
            get {
                return ResourceManager.GetString("AUDIT_ITEM_PROPERTIES_DOC_SUB_DETAIL", resourceCulture);
            }
        }
        
        public static string AUDIT_ITEMS_DOC_DETAIL {
            get {
                return ResourceManager.GetString("AUDIT_ITEMS_DOC_DETAIL", resourceCulture);
            }
        }
        
        public static string AUDIT_ITEMS_DOC_SUB_DETAIL {
            get {
                return ResourceManager.GetString("AUDIT_ITEMS_DOC_SUB_DETAIL", resourceCulture);
            }
        }
        
        public static string AUDIT_ITEMS_PROPERTIES_DOC_DETAIL {
            get {
                return ResourceManager.GetString("AUDIT_ITEMS_PROPERTIES_DOC_DETAIL", resourceCulture);
            }
        }
        
        public static string AUDIT_ITEMS_PROPERTIES_DOC_SUB_DETAIL {
            get {
                return ResourceManager.GetString("AUDIT_ITEMS_PROPERTIES_DOC_SUB_DETAIL", resourceCulture);
            }
        }
        
        public static string AUDIT_LABEL {
            get {
                return ResourceManager.GetString("AUDIT_LABEL", resourceCulture);
            }
        }
        
        public static string AUDIT_NEW_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("AUDIT_NEW_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static string AUDIT_SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("AUDIT_SETTINGS_TITLE", resourceCulture);
            }
        }
        
        public static string AUTH_TYPE_ANONYMOUS {
            get {
                return ResourceManager.GetString("AUTH_TYPE_ANONYMOUS", resourceCulture);
            }
        }
        
        public static string AUTH_TYPE_BASIC {
            get {
                return ResourceManager.GetString("AUTH_TYPE_BASIC", resourceCulture);
            }
        }
        
        public static string AUTHENTICATED {
            get {
                return ResourceManager.GetString("AUTHENTICATED", resourceCulture);
            }
        }
        
        public static string AUTHENTICATION {
            get {
                return ResourceManager.GetString("AUTHENTICATION", resourceCulture);
            }
        }
        
        public static string AUTHENTICATION_METHOD_LABEL {
            get {
                return ResourceManager.GetString("AUTHENTICATION_METHOD_LABEL", resourceCulture);
            }
        }
        
        public static string AUTHENTICATION_TOKEN_LABEL {
            get {
                return ResourceManager.GetString("AUTHENTICATION_TOKEN_LABEL", resourceCulture);
            }
        }
        
        public static string AUTO_ADVANCE {
            get {
                return ResourceManager.GetString("AUTO_ADVANCE", resourceCulture);
            }
        }
        
        public static string AUTO_ADVANCE_KEYBOARD {
            get {
                return ResourceManager.GetString("AUTO_ADVANCE_KEYBOARD", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_APPEND_DOMAIN {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_APPEND_DOMAIN", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_ASSIGNED_HOST_GROUP {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_ASSIGNED_HOST_GROUP", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_ASSIGNED_REPORT {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_ASSIGNED_REPORT", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_ASSIGNED_REPORT_GROUP {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_ASSIGNED_REPORT_GROUP", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_ASSIGNED_TEMPLATE {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_ASSIGNED_TEMPLATE", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_ASSIGNED_TEMPLATE_GROUP {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_ASSIGNED_TEMPLATE_GROUP", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_EX {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_EX", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_FILTER {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_FILTER", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_GROUP_UNASSIGNED {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_GROUP_UNASSIGNED", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_HOSTS_ADDED {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_HOSTS_ADDED", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_HOSTS_REMOVED {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_HOSTS_REMOVED", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_HOSTS_UPDATED {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_HOSTS_UPDATED", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_IGNORE_HOSTS {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_IGNORE_HOSTS", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_RECURSE {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_RECURSE", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_REMOVE_HOSTS {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_REMOVE_HOSTS", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_REMOVED_HOST {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_REMOVED_HOST", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_REMOVED_HOST_FILTER {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_REMOVED_HOST_FILTER", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_SKIPPING_EXCLUSION_EX {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_SKIPPING_EXCLUSION_EX", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_SKIPPING_FILTER_EX {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_SKIPPING_FILTER_EX", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_SKIPPING_NOT_MANAGED_EX {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_SKIPPING_NOT_MANAGED_EX", resourceCulture);
            }
        }
        
        public static string AUTO_CONFIG_SYNC_HOST_GROUPS {
            get {
                return ResourceManager.GetString("AUTO_CONFIG_SYNC_HOST_GROUPS", resourceCulture);
            }
        }
        
        public static string AUTO_UPDATE {
            get {
                return ResourceManager.GetString("AUTO_UPDATE", resourceCulture);
            }
        }
        
        public static string AUTO_UPDATE_DISABLED {
            get {
                return ResourceManager.GetString("AUTO_UPDATE_DISABLED", resourceCulture);
            }
        }
        
        public static string AUTO_UPDATE_MAINTENANCE_EXPIRED {
            get {
                return ResourceManager.GetString("AUTO_UPDATE_MAINTENANCE_EXPIRED", resourceCulture);
            }
        }
        
        public static string AUTO_UPDATE_NOT_LICENSED {
            get {
                return ResourceManager.GetString("AUTO_UPDATE_NOT_LICENSED", resourceCulture);
            }
        }
        
        public static string AUTO_UPDATE_SCHEDULED {
            get {
                return ResourceManager.GetString("AUTO_UPDATE_SCHEDULED", resourceCulture);
            }
        }
        
        public static string AVERAGE {
            get {
                return ResourceManager.GetString("AVERAGE", resourceCulture);
            }
        }
        
        public static string AZURE_CLIENT_CONNECTION_NAME_LABEL {
            get {
                return ResourceManager.GetString("AZURE_CLIENT_CONNECTION_NAME_LABEL", resourceCulture);
            }
        }
        
        public static string AZURE_CLIENT_KEY_LABEL {
            get {
                return ResourceManager.GetString("AZURE_CLIENT_KEY_LABEL", resourceCulture);
            }
        }
        
        public static string AZURE_CLIENT_POLICY_NAME_LABEL {
            get {
                return ResourceManager.GetString("AZURE_CLIENT_POLICY_NAME_LABEL", resourceCulture);
            }
        }
        
        public static string AZURE_CLIENT_RELAY_NAMESPACE_LABEL {
            get {
                return ResourceManager.GetString("AZURE_CLIENT_RELAY_NAMESPACE_LABEL", resourceCulture);
            }
        }
        
        public static string AZURE_RELAY_NAMESPACE {
            get {
                return ResourceManager.GetString("AZURE_RELAY_NAMESPACE", resourceCulture);
            }
        }
        
        public static string BACKUP_SUCCESS_MESSAGE {
            get {
                return ResourceManager.GetString("BACKUP_SUCCESS_MESSAGE", resourceCulture);
            }
        }
        
        public static string BATCH_EXECUTABLE_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("BATCH_EXECUTABLE_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        public static string BATCH_HOST_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("BATCH_HOST_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        public static string BATCH_TEMPLATE_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("BATCH_TEMPLATE_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        public static string BIND_ADDRESS {
            get {
                return ResourceManager.GetString("BIND_ADDRESS", resourceCulture);
            }
        }
        
        public static string BROWSE_AD_APPEND_DOMAIN {
            get {
                return ResourceManager.GetString("BROWSE_AD_APPEND_DOMAIN", resourceCulture);
            }
        }
        
        public static string BROWSE_DIRECTORY_SERVICES_TITLE {
            get {
                return ResourceManager.GetString("BROWSE_DIRECTORY_SERVICES_TITLE", resourceCulture);
            }
        }
        
        public static string BROWSE_NETWORK_TITLE {
            get {
                return ResourceManager.GetString("BROWSE_NETWORK_TITLE", resourceCulture);
            }
        }
        
        public static string BUTTON_APPLY {
            get {
                return ResourceManager.GetString("BUTTON_APPLY", resourceCulture);
            }
        }
        
        public static string BUTTON_BACK {
            get {
                return ResourceManager.GetString("BUTTON_BACK", resourceCulture);
            }
        }
        
        public static string BUTTON_CANCEL {
            get {
                return ResourceManager.GetString("BUTTON_CANCEL", resourceCulture);
            }
        }
        
        public static string BUTTON_CLEAR_DNS_CACHE {
            get {
                return ResourceManager.GetString("BUTTON_CLEAR_DNS_CACHE", resourceCulture);
            }
        }
        
        public static string BUTTON_CLOSE {
            get {
                return ResourceManager.GetString("BUTTON_CLOSE", resourceCulture);
            }
        }
        
        public static string BUTTON_CONTINUE_EVALUATION {
            get {
                return ResourceManager.GetString("BUTTON_CONTINUE_EVALUATION", resourceCulture);
            }
        }
        
        public static string BUTTON_DEFAULT {
            get {
                return ResourceManager.GetString("BUTTON_DEFAULT", resourceCulture);
            }
        }
        
        public static string BUTTON_DELETE {
            get {
                return ResourceManager.GetString("BUTTON_DELETE", resourceCulture);
            }
        }
        
        public static string BUTTON_DESELECT_ALL {
            get {
                return ResourceManager.GetString("BUTTON_DESELECT_ALL", resourceCulture);
            }
        }
        
        public static string BUTTON_DIV2 {
            get {
                return ResourceManager.GetString("BUTTON_DIV2", resourceCulture);
            }
        }
        
        public static string BUTTON_EVTX_BACKUP_AND_CLEAR {
            get {
                return ResourceManager.GetString("BUTTON_EVTX_BACKUP_AND_CLEAR", resourceCulture);
            }
        }
        
        public static string BUTTON_EVTX_CLEAR {
            get {
                return ResourceManager.GetString("BUTTON_EVTX_CLEAR", resourceCulture);
            }
        }
        
        public static string BUTTON_EXPORT {
            get {
                return ResourceManager.GetString("BUTTON_EXPORT", resourceCulture);
            }
        }
        
        public static string BUTTON_IMPORT {
            get {
                return ResourceManager.GetString("BUTTON_IMPORT", resourceCulture);
            }
        }
        
        public static string BUTTON_LINK {
            get {
                return ResourceManager.GetString("BUTTON_LINK", resourceCulture);
            }
        }
        
        public static string BUTTON_LOAD_COLUMNS {
            get {
                return ResourceManager.GetString("BUTTON_LOAD_COLUMNS", resourceCulture);
            }
        }
        
        public static string BUTTON_LOAD_CURRENT_VALUE {
            get {
                return ResourceManager.GetString("BUTTON_LOAD_CURRENT_VALUE", resourceCulture);
            }
        }
        
        public static string BUTTON_LOGIN {
            get {
                return ResourceManager.GetString("BUTTON_LOGIN", resourceCulture);
            }
        }
        
        public static string BUTTON_MOVE {
            get {
                return ResourceManager.GetString("BUTTON_MOVE", resourceCulture);
            }
        }
        
        public static string BUTTON_NEW_FOLDER {
            get {
                return ResourceManager.GetString("BUTTON_NEW_FOLDER", resourceCulture);
            }
        }
        
        public static string BUTTON_NEXT {
            get {
                return ResourceManager.GetString("BUTTON_NEXT", resourceCulture);
            }
        }
        
        public static string BUTTON_NO_THANKS {
            get {
                return ResourceManager.GetString("BUTTON_NO_THANKS", resourceCulture);
            }
        }
        
        public static string BUTTON_OK {
            get {
                return ResourceManager.GetString("BUTTON_OK", resourceCulture);
            }
        }
        
        public static string BUTTON_PURCHASE {
            get {
                return ResourceManager.GetString("BUTTON_PURCHASE", resourceCulture);
            }
        }
        
        public static string BUTTON_REFRESH {
            get {
                return ResourceManager.GetString("BUTTON_REFRESH", resourceCulture);
            }
        }
        
        public static string BUTTON_REGISTER {
            get {
                return ResourceManager.GetString("BUTTON_REGISTER", resourceCulture);
            }
        }
        
        public static string BUTTON_RESET {
            get {
                return ResourceManager.GetString("BUTTON_RESET", resourceCulture);
            }
        }
        
        public static string BUTTON_RESOLVE_VALUE {
            get {
                return ResourceManager.GetString("BUTTON_RESOLVE_VALUE", resourceCulture);
            }
        }
        
        public static string BUTTON_SAVE {
            get {
                return ResourceManager.GetString("BUTTON_SAVE", resourceCulture);
            }
        }
        
        public static string BUTTON_SELECT_ALL {
            get {
                return ResourceManager.GetString("BUTTON_SELECT_ALL", resourceCulture);
            }
        }
        
        public static string BUTTON_SEND {
            get {
                return ResourceManager.GetString("BUTTON_SEND", resourceCulture);
            }
        }
        
        public static string BUTTON_SET_MAXIMUM_NODE_COUNT {
            get {
                return ResourceManager.GetString("BUTTON_SET_MAXIMUM_NODE_COUNT", resourceCulture);
            }
        }
        
        public static string BUTTON_SNMP_GET {
            get {
                return ResourceManager.GetString("BUTTON_SNMP_GET", resourceCulture);
            }
        }
        
        public static string BUTTON_SNMP_GET_NEXT {
            get {
                return ResourceManager.GetString("BUTTON_SNMP_GET_NEXT", resourceCulture);
            }
        }
        
        public static string BUTTON_SNMP_WALK {
            get {
                return ResourceManager.GetString("BUTTON_SNMP_WALK", resourceCulture);
            }
        }
        
        public static string BUTTON_TIMES2 {
            get {
                return ResourceManager.GetString("BUTTON_TIMES2", resourceCulture);
            }
        }
        
        public static string BUTTON_UNREGISTER {
            get {
                return ResourceManager.GetString("BUTTON_UNREGISTER", resourceCulture);
            }
        }
        
        public static string BUTTON_UPDATE_AND_RESTART {
            get {
                return ResourceManager.GetString("BUTTON_UPDATE_AND_RESTART", resourceCulture);
            }
        }
        
        public static string BUTTON_UPGRADE_NOW {
            get {
                return ResourceManager.GetString("BUTTON_UPGRADE_NOW", resourceCulture);
            }
        }
        
        public static string BUTTON_VIEW_SUMMARY {
            get {
                return ResourceManager.GetString("BUTTON_VIEW_SUMMARY", resourceCulture);
            }
        }
        
        public static string BUTTON_WEB_PROXY_SETTINGS {
            get {
                return ResourceManager.GetString("BUTTON_WEB_PROXY_SETTINGS", resourceCulture);
            }
        }
        
        public static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        public static string CANCEL_DOWNLOAD {
            get {
                return ResourceManager.GetString("CANCEL_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string CANCEL_TOOLTIP {
            get {
                return ResourceManager.GetString("CANCEL_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CANCELED {
            get {
                return ResourceManager.GetString("CANCELED", resourceCulture);
            }
        }
        
        public static string CANCELING {
            get {
                return ResourceManager.GetString("CANCELING", resourceCulture);
            }
        }
        
        public static string CAPACITY {
            get {
                return ResourceManager.GetString("CAPACITY", resourceCulture);
            }
        }
        
        public static string CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORY", resourceCulture);
            }
        }
        
        public static string CERTIFICATE {
            get {
                return ResourceManager.GetString("CERTIFICATE", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_HASH {
            get {
                return ResourceManager.GetString("CERTIFICATE_HASH", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_CHAIN_ERROR {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_CHAIN_ERROR", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_CHAIN_ERRORS {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_CHAIN_ERRORS", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_CONTAINS_CHAIN_ERRORS {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_CONTAINS_CHAIN_ERRORS", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_EXPIRED_ON {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_EXPIRED_ON", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_EXPIRES_IN {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_EXPIRES_IN", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_EXPIRES_ON {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_EXPIRES_ON", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_IGNORING {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_IGNORING", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_NOT_VALID_UNTIL {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_NOT_VALID_UNTIL", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_TCP_CERTIFICATE_NAME_MISMATCH {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_TCP_CERTIFICATE_NAME_MISMATCH", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_TCP_CERTIFICATE_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_TCP_CERTIFICATE_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_TCP_EXECUTING {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_TCP_EXECUTING", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_TCP_NO_CERTIFICATE {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_TCP_NO_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string CERTIFICATE_MONITOR_WINDOWS_EXECUTING {
            get {
                return ResourceManager.GetString("CERTIFICATE_MONITOR_WINDOWS_EXECUTING", resourceCulture);
            }
        }
        
        public static string CERTIFICATES {
            get {
                return ResourceManager.GetString("CERTIFICATES", resourceCulture);
            }
        }
        
        public static string CHANGE_TYPE {
            get {
                return ResourceManager.GetString("CHANGE_TYPE", resourceCulture);
            }
        }
        
        public static string CHANGE_TYPE_CHANGED {
            get {
                return ResourceManager.GetString("CHANGE_TYPE_CHANGED", resourceCulture);
            }
        }
        
        public static string CHANGE_TYPE_CREATED {
            get {
                return ResourceManager.GetString("CHANGE_TYPE_CREATED", resourceCulture);
            }
        }
        
        public static string CHANGE_TYPE_DELETED {
            get {
                return ResourceManager.GetString("CHANGE_TYPE_DELETED", resourceCulture);
            }
        }
        
        public static string CHANGE_TYPE_RENAMED {
            get {
                return ResourceManager.GetString("CHANGE_TYPE_RENAMED", resourceCulture);
            }
        }
        
        public static string CLEAR {
            get {
                return ResourceManager.GetString("CLEAR", resourceCulture);
            }
        }
        
        public static string CLEAR_ALERT_AUTO_SUCCESS {
            get {
                return ResourceManager.GetString("CLEAR_ALERT_AUTO_SUCCESS", resourceCulture);
            }
        }
        
        public static string CLEAR_ALERT_ERROR {
            get {
                return ResourceManager.GetString("CLEAR_ALERT_ERROR", resourceCulture);
            }
        }
        
        public static string CLEAR_ALERT_USER_SUCCESS {
            get {
                return ResourceManager.GetString("CLEAR_ALERT_USER_SUCCESS", resourceCulture);
            }
        }
        
        public static string CLEAR_CONFIGURATIONS_PROMPT {
            get {
                return ResourceManager.GetString("CLEAR_CONFIGURATIONS_PROMPT", resourceCulture);
            }
        }
        
        public static string CLEAR_CONFIGURATIONS_SUCCESS {
            get {
                return ResourceManager.GetString("CLEAR_CONFIGURATIONS_SUCCESS", resourceCulture);
            }
        }
        
        public static string CLEAR_STATE_ERROR_LOCK {
            get {
                return ResourceManager.GetString("CLEAR_STATE_ERROR_LOCK", resourceCulture);
            }
        }
        
        public static string CLEARED {
            get {
                return ResourceManager.GetString("CLEARED", resourceCulture);
            }
        }
        
        public static string CLI_COMMAND_LINE_PARAM_NOT_FOUND_ERROR {
            get {
                return ResourceManager.GetString("CLI_COMMAND_LINE_PARAM_NOT_FOUND_ERROR", resourceCulture);
            }
        }
        
        public static string CLI_COMMAND_LINE_PARAM_VALUE_NOT_FOUND_ERROR {
            get {
                return ResourceManager.GetString("CLI_COMMAND_LINE_PARAM_VALUE_NOT_FOUND_ERROR", resourceCulture);
            }
        }
        
        public static string CLI_CONNECTION_PARAMETERS {
            get {
                return ResourceManager.GetString("CLI_CONNECTION_PARAMETERS", resourceCulture);
            }
        }
        
        public static string CLI_DEFAULT_VALUE {
            get {
                return ResourceManager.GetString("CLI_DEFAULT_VALUE", resourceCulture);
            }
        }
        
        public static string CLI_ERROR_UNITS {
            get {
                return ResourceManager.GetString("CLI_ERROR_UNITS", resourceCulture);
            }
        }
        
        public static string CLI_INVALID_SYNTAX {
            get {
                return ResourceManager.GetString("CLI_INVALID_SYNTAX", resourceCulture);
            }
        }
        
        public static string CLI_MISSING_COMMAND_ERROR {
            get {
                return ResourceManager.GetString("CLI_MISSING_COMMAND_ERROR", resourceCulture);
            }
        }
        
        public static string CLI_OPTIONAL {
            get {
                return ResourceManager.GetString("CLI_OPTIONAL", resourceCulture);
            }
        }
        
        public static string CLI_PARAMETER {
            get {
                return ResourceManager.GetString("CLI_PARAMETER", resourceCulture);
            }
        }
        
        public static string CLI_PARAMETERS {
            get {
                return ResourceManager.GetString("CLI_PARAMETERS", resourceCulture);
            }
        }
        
        public static string CLI_POSSIBLE_VALUES {
            get {
                return ResourceManager.GetString("CLI_POSSIBLE_VALUES", resourceCulture);
            }
        }
    }
}
