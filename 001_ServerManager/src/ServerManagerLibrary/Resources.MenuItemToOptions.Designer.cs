namespace ServerManagerLibrary {
    public partial class Resources {
        
        public static string MENU_ITEM_START_SERVICE {
            get {
                return ResourceManager.GetString("MENU_ITEM_START_SERVICE", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_START_SERVICE_VERBOSE {
            get {
                return ResourceManager.GetString("MENU_ITEM_START_SERVICE_VERBOSE", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_START_TRAY_ICON {
            get {
                return ResourceManager.GetString("MENU_ITEM_START_TRAY_ICON", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_STOP_SERVICE {
            get {
                return ResourceManager.GetString("MENU_ITEM_STOP_SERVICE", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_STOP_TRAY_ICON {
            get {
                return ResourceManager.GetString("MENU_ITEM_STOP_TRAY_ICON", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_TEMPLATE_PROPERTIES {
            get {
                return ResourceManager.GetString("MENU_ITEM_TEMPLATE_PROPERTIES", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_TEST_EVENT_LOG_WRITE {
            get {
                return ResourceManager.GetString("MENU_ITEM_TEST_EVENT_LOG_WRITE", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_TEST_SNMP_TRAP_MESSAGE {
            get {
                return ResourceManager.GetString("MENU_ITEM_TEST_SNMP_TRAP_MESSAGE", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_TEST_SYSLOG_MESSAGE {
            get {
                return ResourceManager.GetString("MENU_ITEM_TEST_SYSLOG_MESSAGE", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_UNASSIGN {
            get {
                return ResourceManager.GetString("MENU_ITEM_UNASSIGN", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_UNASSIGN_ALL {
            get {
                return ResourceManager.GetString("MENU_ITEM_UNASSIGN_ALL", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_UP {
            get {
                return ResourceManager.GetString("MENU_ITEM_UP", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_VERBOSE_OUTPUT {
            get {
                return ResourceManager.GetString("MENU_ITEM_VERBOSE_OUTPUT", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_VIEW {
            get {
                return ResourceManager.GetString("MENU_ITEM_VIEW", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_VIEW_REPORT {
            get {
                return ResourceManager.GetString("MENU_ITEM_VIEW_REPORT", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_VIEW_SERVICE_LOG {
            get {
                return ResourceManager.GetString("MENU_ITEM_VIEW_SERVICE_LOG", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_VIEW_SUMMARY_REPORT {
            get {
                return ResourceManager.GetString("MENU_ITEM_VIEW_SUMMARY_REPORT", resourceCulture);
            }
        }
        
        public static string MENU_ITEM_WATCH {
            get {
                return ResourceManager.GetString("MENU_ITEM_WATCH", resourceCulture);
            }
        }
        
        public static string MESSAGE {
            get {
                return ResourceManager.GetString("MESSAGE", resourceCulture);
            }
        }
        
        public static string MESSAGE_ID {
            get {
                return ResourceManager.GetString("MESSAGE_ID", resourceCulture);
            }
        }
        
        public static string META_DATA {
            get {
                return ResourceManager.GetString("META_DATA", resourceCulture);
            }
        }
        
        public static string META_DATA_DATA_SIZE {
            get {
                return ResourceManager.GetString("META_DATA_DATA_SIZE", resourceCulture);
            }
        }
        
        public static string META_DATA_INDEX_SIZE {
            get {
                return ResourceManager.GetString("META_DATA_INDEX_SIZE", resourceCulture);
            }
        }
        
        public static string META_DATA_LAST_ENTRY_TIME {
            get {
                return ResourceManager.GetString("META_DATA_LAST_ENTRY_TIME", resourceCulture);
            }
        }
        
        public static string META_DATA_OLDEST_ENTRY_TIME {
            get {
                return ResourceManager.GetString("META_DATA_OLDEST_ENTRY_TIME", resourceCulture);
            }
        }
        
        public static string METADATA {
            get {
                return ResourceManager.GetString("METADATA", resourceCulture);
            }
        }
        
        public static string MICROSOFT_APPLICATION_LOGS {
            get {
                return ResourceManager.GetString("MICROSOFT_APPLICATION_LOGS", resourceCulture);
            }
        }
        
        public static string MICROSOFT_TEAMS_URL_LABEL {
            get {
                return ResourceManager.GetString("MICROSOFT_TEAMS_URL_LABEL", resourceCulture);
            }
        }
        
        public static string MILLISECONDS {
            get {
                return ResourceManager.GetString("MILLISECONDS", resourceCulture);
            }
        }
        
        public static string MINUTES {
            get {
                return ResourceManager.GetString("MINUTES", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_AUTO_UPDATE_TITLE {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_AUTO_UPDATE_TITLE", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_CLIENT_LOCALE_UPDATED {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_CLIENT_LOCALE_UPDATED", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_LANGUAGE_CLIENT {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_LANGUAGE_CLIENT", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_LANGUAGE_SERVER {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_LANGUAGE_SERVER", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_LOCALE_TITLE {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_LOCALE_TITLE", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_THEME_LABEL {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_THEME_LABEL", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_THEME_TITLE {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_THEME_TITLE", resourceCulture);
            }
        }
        
        public static string MISC_OPTIONS_TRAY_ICON_TITLE {
            get {
                return ResourceManager.GetString("MISC_OPTIONS_TRAY_ICON_TITLE", resourceCulture);
            }
        }
        
        public static string MISC_PROPERTIES_AUTO_UPDATE {
            get {
                return ResourceManager.GetString("MISC_PROPERTIES_AUTO_UPDATE", resourceCulture);
            }
        }
        
        public static string MISC_PROPERTIES_ENABLE_TRAY_ICON {
            get {
                return ResourceManager.GetString("MISC_PROPERTIES_ENABLE_TRAY_ICON", resourceCulture);
            }
        }
        
        public static string MISC_SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("MISC_SETTINGS_TITLE", resourceCulture);
            }
        }
        
        public static string MODIFIED {
            get {
                return ResourceManager.GetString("MODIFIED", resourceCulture);
            }
        }
        
        public static string MONITOR {
            get {
                return ResourceManager.GetString("MONITOR", resourceCulture);
            }
        }
        
        public static string MONITOR_ACTION_SUPPRESSION_REENABLE {
            get {
                return ResourceManager.GetString("MONITOR_ACTION_SUPPRESSION_REENABLE", resourceCulture);
            }
        }
        
        public static string MONITOR_AVERAGE_OVER_TRIGGER_PERIOD {
            get {
                return ResourceManager.GetString("MONITOR_AVERAGE_OVER_TRIGGER_PERIOD", resourceCulture);
            }
        }
        
        public static string MONITOR_DATA_PROPERTIES {
            get {
                return ResourceManager.GetString("MONITOR_DATA_PROPERTIES", resourceCulture);
            }
        }
        
        public static string MONITOR_DELTA_DECREASED {
            get {
                return ResourceManager.GetString("MONITOR_DELTA_DECREASED", resourceCulture);
            }
        }
        
        public static string MONITOR_DELTA_INCREASED {
            get {
                return ResourceManager.GetString("MONITOR_DELTA_INCREASED", resourceCulture);
            }
        }
        
        public static string MONITOR_DURATION_HISTORY_TAB_TITLE {
            get {
                return ResourceManager.GetString("MONITOR_DURATION_HISTORY_TAB_TITLE", resourceCulture);
            }
        }
        
        public static string MONITOR_HIERARCHY_ERROR_LABEL {
            get {
                return ResourceManager.GetString("MONITOR_HIERARCHY_ERROR_LABEL", resourceCulture);
            }
        }
        
        public static string MONITOR_HIERARCHY_GROUP_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("MONITOR_HIERARCHY_GROUP_DETAIL_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string MONITOR_HIERARCHY_GROUP_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("MONITOR_HIERARCHY_GROUP_DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string MONITOR_HIERARCHY_RECOVERY_LABEL {
            get {
                return ResourceManager.GetString("MONITOR_HIERARCHY_RECOVERY_LABEL", resourceCulture);
            }
        }
        
        public static string MONITOR_REAL_TIME_STARTED {
            get {
                return ResourceManager.GetString("MONITOR_REAL_TIME_STARTED", resourceCulture);
            }
        }
        
        public static string MONITOR_RECOVERED {
            get {
                return ResourceManager.GetString("MONITOR_RECOVERED", resourceCulture);
            }
        }
        
        public static string MONITOR_SHUTDOWN_PER_EXCLISION_RULES {
            get {
                return ResourceManager.GetString("MONITOR_SHUTDOWN_PER_EXCLISION_RULES", resourceCulture);
            }
        }
        
        public static string MONITOR_SUPPRESS_TRIGGERS_TITLE {
            get {
                return ResourceManager.GetString("MONITOR_SUPPRESS_TRIGGERS_TITLE", resourceCulture);
            }
        }
        
        public static string MONITOR_TRIGGERED {
            get {
                return ResourceManager.GetString("MONITOR_TRIGGERED", resourceCulture);
            }
        }
        
        public static string MONITORY_HIERARCHY {
            get {
                return ResourceManager.GetString("MONITORY_HIERARCHY", resourceCulture);
            }
        }
        
        public static string MYSQL_HASHMODE {
            get {
                return ResourceManager.GetString("MYSQL_HASHMODE", resourceCulture);
            }
        }
        
        public static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }
        
        public static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        public static string NEVER {
            get {
                return ResourceManager.GetString("NEVER", resourceCulture);
            }
        }
        
        public static string NEW_ACCOUNT {
            get {
                return ResourceManager.GetString("NEW_ACCOUNT", resourceCulture);
            }
        }
        
        public static string NEW_ACTION {
            get {
                return ResourceManager.GetString("NEW_ACTION", resourceCulture);
            }
        }
        
        public static string NEW_AUTO_CONFIG_EX {
            get {
                return ResourceManager.GetString("NEW_AUTO_CONFIG_EX", resourceCulture);
            }
        }
        
        public static string NEW_CONNECTION {
            get {
                return ResourceManager.GetString("NEW_CONNECTION", resourceCulture);
            }
        }
        
        public static string NEW_CRITERIA {
            get {
                return ResourceManager.GetString("NEW_CRITERIA", resourceCulture);
            }
        }
        
        public static string NEW_DATA_PROVIDER {
            get {
                return ResourceManager.GetString("NEW_DATA_PROVIDER", resourceCulture);
            }
        }
        
        public static string NEW_DIRECTORY_SERVICE_EX {
            get {
                return ResourceManager.GetString("NEW_DIRECTORY_SERVICE_EX", resourceCulture);
            }
        }
        
        public static string NEW_DIRECTORY_SERVICE_FILTER_EX {
            get {
                return ResourceManager.GetString("NEW_DIRECTORY_SERVICE_FILTER_EX", resourceCulture);
            }
        }
        
        public static string NEW_EVENT_LOG_CSHARP_FILTER {
            get {
                return ResourceManager.GetString("NEW_EVENT_LOG_CSHARP_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_EVENT_LOG_FILTER {
            get {
                return ResourceManager.GetString("NEW_EVENT_LOG_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_FILTER {
            get {
                return ResourceManager.GetString("NEW_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_FOLDER_TITLE {
            get {
                return ResourceManager.GetString("NEW_FOLDER_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_GRAPH_AUDIT_LOG_COMPLEX_FILTER {
            get {
                return ResourceManager.GetString("NEW_GRAPH_AUDIT_LOG_COMPLEX_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_GRAPH_AUDIT_LOG_CSHARP_FILTER {
            get {
                return ResourceManager.GetString("NEW_GRAPH_AUDIT_LOG_CSHARP_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_GRAPH_AUDIT_LOG_FILTER {
            get {
                return ResourceManager.GetString("NEW_GRAPH_AUDIT_LOG_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_GROUP {
            get {
                return ResourceManager.GetString("NEW_GROUP", resourceCulture);
            }
        }
        
        public static string NEW_KEY_VALUE {
            get {
                return ResourceManager.GetString("NEW_KEY_VALUE", resourceCulture);
            }
        }
        
        public static string NEW_LOGON {
            get {
                return ResourceManager.GetString("NEW_LOGON", resourceCulture);
            }
        }
        
        public static string NEW_NAME {
            get {
                return ResourceManager.GetString("NEW_NAME", resourceCulture);
            }
        }
        
        public static string NEW_OBJECT {
            get {
                return ResourceManager.GetString("NEW_OBJECT", resourceCulture);
            }
        }
        
        public static string NEW_OBJECT_TYPE_SUB_TITLE {
            get {
                return ResourceManager.GetString("NEW_OBJECT_TYPE_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_OBJECT_TYPE_TITLE {
            get {
                return ResourceManager.GetString("NEW_OBJECT_TYPE_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_PARENT {
            get {
                return ResourceManager.GetString("NEW_PARENT", resourceCulture);
            }
        }
        
        public static string NEW_REPORT {
            get {
                return ResourceManager.GetString("NEW_REPORT", resourceCulture);
            }
        }
        
        public static string NEW_SCHEDULE {
            get {
                return ResourceManager.GetString("NEW_SCHEDULE", resourceCulture);
            }
        }
        
        public static string NEW_SNMP_TRAP_CSHARP_FILTER {
            get {
                return ResourceManager.GetString("NEW_SNMP_TRAP_CSHARP_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_SNMP_TRAP_FILTER {
            get {
                return ResourceManager.GetString("NEW_SNMP_TRAP_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_SYSLOG_CSHARP_FILTER {
            get {
                return ResourceManager.GetString("NEW_SYSLOG_CSHARP_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_SYSLOG_FILTER {
            get {
                return ResourceManager.GetString("NEW_SYSLOG_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_TEMPLATE {
            get {
                return ResourceManager.GetString("NEW_TEMPLATE", resourceCulture);
            }
        }
        
        public static string NEW_TEXT_LOG_CSHARP_FILTER {
            get {
                return ResourceManager.GetString("NEW_TEXT_LOG_CSHARP_FILTER", resourceCulture);
            }
        }
        
        public static string NEW_TEXT_LOG_FILTER {
            get {
                return ResourceManager.GetString("NEW_TEXT_LOG_FILTER", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_ALERT_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_ALERT_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_ALERT_NAME {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_ALERT_NAME", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_APPLICATION_MONITORS {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_APPLICATION_MONITORS", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_APPLICATION_MONITORS_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_APPLICATION_MONITORS_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_AUTO_CONFIG_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_AUTO_CONFIG_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_DATA_PROVIDER_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_DATA_PROVIDER_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_DATA_PROVIDER_NAME {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_DATA_PROVIDER_NAME", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_DIRECTORY_MONITORS {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_DIRECTORY_MONITORS", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_DIRECTORY_MONITORS_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_DIRECTORY_MONITORS_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_DIRECTORY_SERVICE_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_DIRECTORY_SERVICE_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_DIRECTORY_SERVICE_NAME_EX {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_DIRECTORY_SERVICE_NAME_EX", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_EMAIL_MONITORS {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_EMAIL_MONITORS", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_EMAIL_MONITORS_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_EMAIL_MONITORS_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_FILTER_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_FILTER_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_HOST_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_HOST_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_HOST_NAME {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_HOST_NAME", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_KEY_VALUE_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_KEY_VALUE_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_LOG_MANAGEMENT {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_LOG_MANAGEMENT", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_LOG_MANAGEMENT_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_LOG_MANAGEMENT_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_FILES_GROUP {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_FILES_GROUP", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_FILES_GROUP_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_FILES_GROUP_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_LOG_GROUP {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_LOG_GROUP", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_LOG_GROUP_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_LOG_GROUP_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_SECURITY_GROUP {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_SECURITY_GROUP", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_SECURITY_GROUP_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_SECURITY_GROUP_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_SUMMARY_GROUP {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_SUMMARY_GROUP", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_REPORT_SUMMARY_GROUP_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_REPORT_SUMMARY_GROUP_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_SCHEDULE_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_SCHEDULE_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_SERVER_MONITORS {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_SERVER_MONITORS", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_SERVER_MONITORS_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_SERVER_MONITORS_DESC", resourceCulture);
            }
        }
        
        public static string NEWABLE_OBJECT_TEMPLATE_DESC {
            get {
                return ResourceManager.GetString("NEWABLE_OBJECT_TEMPLATE_DESC", resourceCulture);
            }
        }
        
        public static string NEXT {
            get {
                return ResourceManager.GetString("NEXT", resourceCulture);
            }
        }
        
        public static string NEXT_TIME {
            get {
                return ResourceManager.GetString("NEXT_TIME", resourceCulture);
            }
        }
        
        public static string NEXT_TIME_TITLE {
            get {
                return ResourceManager.GetString("NEXT_TIME_TITLE", resourceCulture);
            }
        }
        
        public static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        public static string NO_ENTRIES_FOUND {
            get {
                return ResourceManager.GetString("NO_ENTRIES_FOUND", resourceCulture);
            }
        }
        
        public static string NO_ENTRIES_FOUND_FILTERED {
            get {
                return ResourceManager.GetString("NO_ENTRIES_FOUND_FILTERED", resourceCulture);
            }
        }
        
        public static string NO_LICENSE {
            get {
                return ResourceManager.GetString("NO_LICENSE", resourceCulture);
            }
        }
        
        public static string NODE_ACTIONS_TOOLTIP {
            get {
                return ResourceManager.GetString("NODE_ACTIONS_TOOLTIP", resourceCulture);
            }
        }
        
        public static string NODE_AUDIT_ITEMS {
            get {
                return ResourceManager.GetString("NODE_AUDIT_ITEMS", resourceCulture);
            }
        }
        
        public static string NODE_AUTO_CONFIG_NAME_EX {
            get {
                return ResourceManager.GetString("NODE_AUTO_CONFIG_NAME_EX", resourceCulture);
            }
        }
        
        public static string NODE_COUNT {
            get {
                return ResourceManager.GetString("NODE_COUNT", resourceCulture);
            }
        }
        
        public static string NODE_DASHBOARD {
            get {
                return ResourceManager.GetString("NODE_DASHBOARD", resourceCulture);
            }
        }
        
        public static string NODE_DATA_PROVIDERS_NAME {
            get {
                return ResourceManager.GetString("NODE_DATA_PROVIDERS_NAME", resourceCulture);
            }
        }
        
        public static string NODE_DATA_PROVIDERS_TOOLTIP {
            get {
                return ResourceManager.GetString("NODE_DATA_PROVIDERS_TOOLTIP", resourceCulture);
            }
        }
        
        public static string NODE_DIRECTORY_SERVICES_NAME {
            get {
                return ResourceManager.GetString("NODE_DIRECTORY_SERVICES_NAME", resourceCulture);
            }
        }
        
        public static string NODE_PUSH_SERVER_NAME2 {
            get {
                return ResourceManager.GetString("NODE_PUSH_SERVER_NAME2", resourceCulture);
            }
        }
        
        public static string NODE_RUNNING_MONITORS {
            get {
                return ResourceManager.GetString("NODE_RUNNING_MONITORS", resourceCulture);
            }
        }
        
        public static string NODE_RUNNING_REPORTS {
            get {
                return ResourceManager.GetString("NODE_RUNNING_REPORTS", resourceCulture);
            }
        }
        
        public static string NODE_SERVICE_LOG_FILE {
            get {
                return ResourceManager.GetString("NODE_SERVICE_LOG_FILE", resourceCulture);
            }
        }
        
        public static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        public static string NONE_EX {
            get {
                return ResourceManager.GetString("NONE_EX", resourceCulture);
            }
        }
        
        public static string NONE_TYPE {
            get {
                return ResourceManager.GetString("NONE_TYPE", resourceCulture);
            }
        }
        
        public static string NOT_RUNNING_ERROR {
            get {
                return ResourceManager.GetString("NOT_RUNNING_ERROR", resourceCulture);
            }
        }
        
        public static string NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("NOT_SPECIFIED", resourceCulture);
            }
        }
        
        public static string NOTES {
            get {
                return ResourceManager.GetString("NOTES", resourceCulture);
            }
        }
        
        public static string NUMBER_OF_CORES {
            get {
                return ResourceManager.GetString("NUMBER_OF_CORES", resourceCulture);
            }
        }
        
        public static string NUMBER_OF_HOSTS {
            get {
                return ResourceManager.GetString("NUMBER_OF_HOSTS", resourceCulture);
            }
        }
        
        public static string OBJECT {
            get {
                return ResourceManager.GetString("OBJECT", resourceCulture);
            }
        }
        
        public static string OBJECT_ACCESS {
            get {
                return ResourceManager.GetString("OBJECT_ACCESS", resourceCulture);
            }
        }
        
        public static string OBJECT_ASSIGNED_TO_GROUP {
            get {
                return ResourceManager.GetString("OBJECT_ASSIGNED_TO_GROUP", resourceCulture);
            }
        }
        
        public static string OBJECT_CREATED {
            get {
                return ResourceManager.GetString("OBJECT_CREATED", resourceCulture);
            }
        }
        
        public static string OBJECT_DELETED {
            get {
                return ResourceManager.GetString("OBJECT_DELETED", resourceCulture);
            }
        }
        
        public static string OBJECT_ID {
            get {
                return ResourceManager.GetString("OBJECT_ID", resourceCulture);
            }
        }
        
        public static string OBJECT_NAME {
            get {
                return ResourceManager.GetString("OBJECT_NAME", resourceCulture);
            }
        }
        
        public static string OBJECT_UNASSIGNED_FROM_GROUP {
            get {
                return ResourceManager.GetString("OBJECT_UNASSIGNED_FROM_GROUP", resourceCulture);
            }
        }
        
        public static string OBJECT_UPDATED {
            get {
                return ResourceManager.GetString("OBJECT_UPDATED", resourceCulture);
            }
        }
        
        public static string OF {
            get {
                return ResourceManager.GetString("OF", resourceCulture);
            }
        }
        
        public static string OFFLINE {
            get {
                return ResourceManager.GetString("OFFLINE", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OLD_NAME {
            get {
                return ResourceManager.GetString("OLD_NAME", resourceCulture);
            }
        }
        
        public static string OLD_PARENT {
            get {
                return ResourceManager.GetString("OLD_PARENT", resourceCulture);
            }
        }
        
        public static string OLDER_THAN {
            get {
                return ResourceManager.GetString("OLDER_THAN", resourceCulture);
            }
        }
        
        public static string OLDEST_ENTRY {
            get {
                return ResourceManager.GetString("OLDEST_ENTRY", resourceCulture);
            }
        }
        
        public static string OPEN_ENCRYPTED_FILE_OUPUT_DIRECTORY {
            get {
                return ResourceManager.GetString("OPEN_ENCRYPTED_FILE_OUPUT_DIRECTORY", resourceCulture);
            }
        }
        
        public static string OPEN_ENCRYPTED_FILE_TITLE {
            get {
                return ResourceManager.GetString("OPEN_ENCRYPTED_FILE_TITLE", resourceCulture);
            }
        }
        
        public static string OPEN_PRIVATE_KEY_TITLE {
            get {
                return ResourceManager.GetString("OPEN_PRIVATE_KEY_TITLE", resourceCulture);
            }
        }
        
        public static string OPENING {
            get {
                return ResourceManager.GetString("OPENING", resourceCulture);
            }
        }
        
        public static string OPTIONS {
            get {
                return ResourceManager.GetString("OPTIONS", resourceCulture);
            }
        }
        
        public static string OPTIONS_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("OPTIONS_DETAIL_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string OPTIONS_MISC_PROPERTIES_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("OPTIONS_MISC_PROPERTIES_DETAIL_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string OPTIONS_SECURITY_PROPERTIES_DETAIL_SUB_TITLE {
            get {
                return ResourceManager.GetString("OPTIONS_SECURITY_PROPERTIES_DETAIL_SUB_TITLE", resourceCulture);
            }
        }
        
        public static string OPTIONS_UPDATED {
            get {
                return ResourceManager.GetString("OPTIONS_UPDATED", resourceCulture);
            }
        }
    }
}
