namespace ServerManagerLibrary {
    public partial class Resources {
        
        public static string TEMPLATE_PING_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_PING_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PING_Y_AXIS_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_PING_Y_AXIS_TITLE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_POP3_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_POP3_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_POP3_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_POP3_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_POWERSHELL {
            get {
                return ResourceManager.GetString("TEMPLATE_POWERSHELL", resourceCulture);
            }
        }
        
        public static string TEMPLATE_POWERSHELL_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_POWERSHELL_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_POWERSHELL_HIDE_INFORMATION {
            get {
                return ResourceManager.GetString("TEMPLATE_POWERSHELL_HIDE_INFORMATION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_POWERSHELL_HIDE_TRIGGERS {
            get {
                return ResourceManager.GetString("TEMPLATE_POWERSHELL_HIDE_TRIGGERS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PROCESS_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_PROCESS_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PROCESS_MONITOR_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_PROCESS_MONITOR_EX", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PROCESS_RESTARTED {
            get {
                return ResourceManager.GetString("TEMPLATE_PROCESS_RESTARTED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PROCESS_STARTED {
            get {
                return ResourceManager.GetString("TEMPLATE_PROCESS_STARTED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PROCESS_STOPPED {
            get {
                return ResourceManager.GetString("TEMPLATE_PROCESS_STOPPED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("TEMPLATE_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_REGISTRY_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_REGISTRY_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_REGISTRY_MONITOR_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_REGISTRY_MONITOR_EX", resourceCulture);
            }
        }
        
        public static string TEMPLATE_REMOVED {
            get {
                return ResourceManager.GetString("TEMPLATE_REMOVED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_RESOURCE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_RESOURCE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SCHEDULE_CHANGE_DETECTED {
            get {
                return ResourceManager.GetString("TEMPLATE_SCHEDULE_CHANGE_DETECTED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SELECT_LOG_RETENTION_POLICY {
            get {
                return ResourceManager.GetString("TEMPLATE_SELECT_LOG_RETENTION_POLICY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_MONITOR_ACTION_NONE {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_MONITOR_ACTION_NONE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_MONITOR_ACTION_RESTART {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_MONITOR_ACTION_RESTART", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_MONITOR_ACTION_START {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_MONITOR_ACTION_START", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_MONITOR_ACTION_STOP {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_MONITOR_ACTION_STOP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_MONITOR_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_MONITOR_EX", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_RESTARTED {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_RESTARTED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_STARTED {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_STARTED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SERVICE_STOPPED {
            get {
                return ResourceManager.GetString("TEMPLATE_SERVICE_STOPPED", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SET_STATE {
            get {
                return ResourceManager.GetString("TEMPLATE_SET_STATE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SHARE_SELECT_METHOD {
            get {
                return ResourceManager.GetString("TEMPLATE_SHARE_SELECT_METHOD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SMART_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_SMART_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SMART_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SMART_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SMTP_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_SMTP_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SMTP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SMTP_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_GET_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_GET_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_GET_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_GET_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_MONITORS {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_MONITORS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_MONITORS_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_MONITORS_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_TRAP_CONSOLIDATION {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_TRAP_CONSOLIDATION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_TRAP_CONSOLIDATION_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_TRAP_CONSOLIDATION_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_TRAP_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_TRAP_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SNMP_TRAP_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SNMP_TRAP_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_1 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_1", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_2 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_2", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_3 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_COMPRESS_3", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_COPY_ONLY {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_COPY_ONLY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_DATABASE_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_DATABASE_BACKUP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_MEDIA_SET_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_MEDIA_SET_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_MEDIA_SET_NAME {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_MEDIA_SET_NAME", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_MEDIA_SET_NAME_NEW {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_MEDIA_SET_NAME_NEW", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP_1 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP_1", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP_2 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP_2", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP_CHECK {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_OVERWRITE_MEDIA_BACKUP_CHECK", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY_CHECKSUM {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY_CHECKSUM", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY_IGNORE_ERRORS {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY_IGNORE_ERRORS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY_VERIFY {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_RELIABILITY_VERIFY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_SET {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_SET", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_SET_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_SET_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_SET_EXPIRE {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_SET_EXPIRE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_BACKUP_SET_NAME {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_BACKUP_SET_NAME", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_1 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_1", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_2 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_2", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_2_A {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_2_A", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_3 {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_ACTION_3", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_FILE_TYPE {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_FILE_TYPE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_FILE_TYPE_DATA {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_FILE_TYPE_DATA", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_FILE_TYPE_LOG {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_FILE_TYPE_LOG", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_MAX_FREE {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_MAX_FREE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SQL_SERVER_TASK_SHRINK_METHOD {
            get {
                return ResourceManager.GetString("TEMPLATE_SQL_SERVER_TASK_SHRINK_METHOD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSH_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_SSH_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSH_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_SSH_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_EXPIRES_ON {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_EXPIRES_ON", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_MONITOR_DESC_EX {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_MONITOR_DESC_EX", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_SECURITY {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_SECURITY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_STORE_LOCATION {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_STORE_LOCATION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_TRIGGER {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_TRIGGER", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATE_VALIDATE_CHAIN {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATE_VALIDATE_CHAIN", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SSL_CERTIFICATES {
            get {
                return ResourceManager.GetString("TEMPLATE_SSL_CERTIFICATES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_STARTING_SUBSCRIPTION_THREAD {
            get {
                return ResourceManager.GetString("TEMPLATE_STARTING_SUBSCRIPTION_THREAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_STARTING_THREAD {
            get {
                return ResourceManager.GetString("TEMPLATE_STARTING_THREAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_SUMMARY_REPORT {
            get {
                return ResourceManager.GetString("TEMPLATE_SUMMARY_REPORT", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TAB_AGENT_TEMPLATE {
            get {
                return ResourceManager.GetString("TEMPLATE_TAB_AGENT_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TAB_TEXT_LOG_READ_OPTIONS {
            get {
                return ResourceManager.GetString("TEMPLATE_TAB_TEXT_LOG_READ_OPTIONS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TASK_FUNCTION {
            get {
                return ResourceManager.GetString("TEMPLATE_TASK_FUNCTION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TASK_FUNCTION_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_TASK_FUNCTION_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TCP_PORT_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_TCP_PORT_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TCP_PORT_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_TCP_PORT_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TCP_PORT_PORT_RANGE {
            get {
                return ResourceManager.GetString("TEMPLATE_TCP_PORT_PORT_RANGE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TCP_PORT_READ_RESPONSE {
            get {
                return ResourceManager.GetString("TEMPLATE_TCP_PORT_READ_RESPONSE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TCP_PORT_RULES {
            get {
                return ResourceManager.GetString("TEMPLATE_TCP_PORT_RULES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEST_HOST {
            get {
                return ResourceManager.GetString("TEMPLATE_TEST_HOST", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEST_HOST_DEVICE_ENDPOINT {
            get {
                return ResourceManager.GetString("TEMPLATE_TEST_HOST_DEVICE_ENDPOINT", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEST_HOST_WINDOWS {
            get {
                return ResourceManager.GetString("TEMPLATE_TEST_HOST_WINDOWS", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEXT_LOG_BACKUP {
            get {
                return ResourceManager.GetString("TEMPLATE_TEXT_LOG_BACKUP", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEXT_LOG_BACKUP_CONSOLIDATING {
            get {
                return ResourceManager.GetString("TEMPLATE_TEXT_LOG_BACKUP_CONSOLIDATING", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEXT_LOG_MONITOR_DELIMITER_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_TEXT_LOG_MONITOR_DELIMITER_ERROR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEXT_LOG_MONITOR_MAX_LINE_LENGTH {
            get {
                return ResourceManager.GetString("TEMPLATE_TEXT_LOG_MONITOR_MAX_LINE_LENGTH", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEXT_LOG_MONITOR_TAIL_LOGICAL_NAME_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_TEXT_LOG_MONITOR_TAIL_LOGICAL_NAME_ERROR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TEXT_LOG_USER_PREVIOUS_DAY {
            get {
                return ResourceManager.GetString("TEMPLATE_TEXT_LOG_USER_PREVIOUS_DAY", resourceCulture);
            }
        }
        
        public static string TEMPLATE_THREAD_SCAN_NO_LONGER_REQ {
            get {
                return ResourceManager.GetString("TEMPLATE_THREAD_SCAN_NO_LONGER_REQ", resourceCulture);
            }
        }
        
        public static string TEMPLATE_THREAD_SUBSCRIPTION_NO_LONGER_REQ {
            get {
                return ResourceManager.GetString("TEMPLATE_THREAD_SUBSCRIPTION_NO_LONGER_REQ", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_DATA_ENCRYPTION {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_DATA_ENCRYPTION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_DELETE {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_DELETE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_DESC {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_DESC", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_DOWNLOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_DOWNLOAD_FILENAME {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_DOWNLOAD_FILENAME", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_DOWNLOAD_PROPERTIES {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_DOWNLOAD_PROPERTIES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_ENCRYPTION_MODE {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_ENCRYPTION_MODE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_AUTO {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_AUTO", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_EXPLICIT {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_EXPLICIT", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_IMPLICIT {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_ENCRYPTION_MODE_IMPLICIT", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_PLAINTEXT_ENCRYPTION {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_PLAINTEXT_ENCRYPTION", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_SELECT_FILE_TO_DOWNLOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_SELECT_FILE_TO_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_SELECT_FILE_TO_UPLOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_SELECT_FILE_TO_UPLOAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_SELECT_PATH_TO_DOWNLOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_SELECT_PATH_TO_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_SELECT_PATH_TO_UPLOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_SELECT_PATH_TO_UPLOAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_THRESHOLD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_THRESHOLD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_TRANSFER_RATE {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_TRANSFER_RATE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_UPLOAD {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_UPLOAD", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_UPLOAD_DESTINATION_PATH {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_UPLOAD_DESTINATION_PATH", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_UPLOAD_ERROR {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_UPLOAD_ERROR", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_UPLOAD_FILENAME {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_UPLOAD_FILENAME", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TR_MONITOR_UPLOAD_PROPERTIES {
            get {
                return ResourceManager.GetString("TEMPLATE_TR_MONITOR_UPLOAD_PROPERTIES", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TRIGGER_CRITICAL {
            get {
                return ResourceManager.GetString("TEMPLATE_TRIGGER_CRITICAL", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TRIGGER_WARNING {
            get {
                return ResourceManager.GetString("TEMPLATE_TRIGGER_WARNING", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TXT_ENABLE_FILE_IDLE {
            get {
                return ResourceManager.GetString("TEMPLATE_TXT_ENABLE_FILE_IDLE", resourceCulture);
            }
        }
        
        public static string TEMPLATE_TXT_ENABLE_FILE_SIZE_CHANGE {
            get {
                return ResourceManager.GetString("TEMPLATE_TXT_ENABLE_FILE_SIZE_CHANGE", resourceCulture);
            }
        }
    }
}
