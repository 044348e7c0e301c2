/*
 * Exposes localized display text as static read-only string properties of Resources, each tied to
 * a resource key spelled exactly like the property. Every getter passes its key and the static
 * resourceCulture to ResourceManager.GetString, so nothing is cached and each read does a fresh
 * lookup. If resourceCulture is reassigned, every later read from any caller uses the new culture,
 * because the manager and the culture are static state shared by all these properties. The
 * properties keep no state of their own: the result depends only on the key, ResourceManager and
 * resourceCulture at the moment of the read.
 */
namespace ServerManagerLibrary
{
    public partial class Resources
    {
        /// <summary>
        /// The key is a string literal rather than nameof(SHARE_MONITOR_SELECT_SHARES_ASSIGN), so
        /// renaming this property with a refactoring tool leaves the key unchanged. The key, not
        /// the property name, has to match the entry name in the resource data for the lookup to
        /// find the text.
        /// </summary>
        public static string SHARE_MONITOR_SELECT_SHARES_ASSIGN => ResourceManager.GetString("SHARE_MONITOR_SELECT_SHARES_ASSIGN", resourceCulture);

        public static string SHARE_MONITOR_SELECT_SHARES_DISCOVER => ResourceManager.GetString("SHARE_MONITOR_SELECT_SHARES_DISCOVER", resourceCulture);

        /// <summary>
        /// The expression-bodied getter runs the lookup on every access, not once. A caller that
        /// reads SHARE_NETWORK_PATH_NOT_FOUND inside a loop pays for a resource lookup on each pass
        /// and can keep the result in a local instead.
        /// </summary>
        public static string SHARE_NETWORK_PATH_NOT_FOUND => ResourceManager.GetString("SHARE_NETWORK_PATH_NOT_FOUND", resourceCulture);

        public static string SHARE_NOT_FOUND_ERROR => ResourceManager.GetString("SHARE_NOT_FOUND_ERROR", resourceCulture);

        public static string SHARE_PATH_NULL => ResourceManager.GetString("SHARE_PATH_NULL", resourceCulture);

        public static string SHARE_TESTING => ResourceManager.GetString("SHARE_TESTING", resourceCulture);

        /// <summary>
        /// These keys differ from their neighbours by a single letter (SHARES_ against SHARE_). The
        /// key is passed exactly as written, so a line copied from a nearby property must get its
        /// literal updated as well, or it quietly returns another entry's text.
        /// </summary>
        public static string SHARES_ENUMERATE_ACCESS_DENIED_ERROR => ResourceManager.GetString("SHARES_ENUMERATE_ACCESS_DENIED_ERROR", resourceCulture);

        public static string SHARES_ERROR_NONE => ResourceManager.GetString("SHARES_ERROR_NONE", resourceCulture);

        /// <summary>
        /// Each property has only a getter, so callers cannot replace these texts at run time.
        /// Changing the displayed wording means changing the resource entry, not this code.
        /// </summary>
        public static string SHUTTING_DOWN => ResourceManager.GetString("SHUTTING_DOWN", resourceCulture);

        public static string SIGNALED_TO_TERMINATE => ResourceManager.GetString("SIGNALED_TO_TERMINATE", resourceCulture);

        public static string SINCE => ResourceManager.GetString("SINCE", resourceCulture);

        public static string SIZE => ResourceManager.GetString("SIZE", resourceCulture);

        /// <summary>
        /// The three SMART_ properties are independent lookups and nothing here ties them together.
        /// A caller that builds table headers from them gets each header in whatever culture is in
        /// effect at the moment of that individual read.
        /// </summary>
        public static string SMART_RAW_VALUE => ResourceManager.GetString("SMART_RAW_VALUE", resourceCulture);

        public static string SMART_VALUES_TITLE => ResourceManager.GetString("SMART_VALUES_TITLE", resourceCulture);

        public static string SMART_WORST => ResourceManager.GetString("SMART_WORST", resourceCulture);

        /// <summary>
        /// Like every property here, these getters only fetch display strings by key. No value
        /// entered by a user is read or stored in this class.
        /// </summary>
        public static string SNMP_AUTH_PHRASE => ResourceManager.GetString("SNMP_AUTH_PHRASE", resourceCulture);

        public static string SNMP_AUTH_PROVIDER => ResourceManager.GetString("SNMP_AUTH_PROVIDER", resourceCulture);

        public static string SNMP_AUTH_PSWD => ResourceManager.GetString("SNMP_AUTH_PSWD", resourceCulture);

        public static string SNMP_BROWSER_SUB_TITLE => ResourceManager.GetString("SNMP_BROWSER_SUB_TITLE", resourceCulture);

        public static string SNMP_BROWSER_TITLE => ResourceManager.GetString("SNMP_BROWSER_TITLE", resourceCulture);

        public static string SNMP_COMMUNITIES_TITLE => ResourceManager.GetString("SNMP_COMMUNITIES_TITLE", resourceCulture);

        public static string SNMP_COMMUNITY_NAME => ResourceManager.GetString("SNMP_COMMUNITY_NAME", resourceCulture);

        public static string SNMP_COMMUNITY_NAMES_TITLE => ResourceManager.GetString("SNMP_COMMUNITY_NAMES_TITLE", resourceCulture);

        public static string SNMP_COMMUNITY_PROPERTIES_TITLE => ResourceManager.GetString("SNMP_COMMUNITY_PROPERTIES_TITLE", resourceCulture);

        public static string SNMP_DEVICE => ResourceManager.GetString("SNMP_DEVICE", resourceCulture);

        public static string SNMP_DEVICES => ResourceManager.GetString("SNMP_DEVICES", resourceCulture);

        public static string SNMP_DISCOVER => ResourceManager.GetString("SNMP_DISCOVER", resourceCulture);

        public static string SNMP_DISCOVER_SUCCESS => ResourceManager.GetString("SNMP_DISCOVER_SUCCESS", resourceCulture);

        /// <summary>
        /// ResourceManager and resourceCulture are static, so all threads that read these
        /// properties share one culture setting. If one thread reassigns resourceCulture, other
        /// threads see the new language on their next read.
        /// </summary>
        public static string SNMP_DISCOVER_V3_ERROR => ResourceManager.GetString("SNMP_DISCOVER_V3_ERROR", resourceCulture);

        public static string SNMP_DISCOVERING => ResourceManager.GetString("SNMP_DISCOVERING", resourceCulture);

        public static string SNMP_DISPLAY_NAME => ResourceManager.GetString("SNMP_DISPLAY_NAME", resourceCulture);

        public static string SNMP_ERROR_INVALID_COMMUNITY_NAME => ResourceManager.GetString("SNMP_ERROR_INVALID_COMMUNITY_NAME", resourceCulture);

        public static string SNMP_ERROR_IP => ResourceManager.GetString("SNMP_ERROR_IP", resourceCulture);

        public static string SNMP_GET => ResourceManager.GetString("SNMP_GET", resourceCulture);

        public static string SNMP_NO_VALUE => ResourceManager.GetString("SNMP_NO_VALUE", resourceCulture);

        public static string SNMP_OID => ResourceManager.GetString("SNMP_OID", resourceCulture);

        public static string SNMP_OID_ALIAS_PROPERTIES_TITLE => ResourceManager.GetString("SNMP_OID_ALIAS_PROPERTIES_TITLE", resourceCulture);

        public static string SNMP_OID_ALIAS_TITLE => ResourceManager.GetString("SNMP_OID_ALIAS_TITLE", resourceCulture);

        public static string SNMP_PRIVACY => ResourceManager.GetString("SNMP_PRIVACY", resourceCulture);

        public static string SNMP_PRIVACY_PHRASE => ResourceManager.GetString("SNMP_PRIVACY_PHRASE", resourceCulture);

        public static string SNMP_PRIVACY_PROVIDER => ResourceManager.GetString("SNMP_PRIVACY_PROVIDER", resourceCulture);

        public static string SNMP_PRIVACY_PSWD => ResourceManager.GetString("SNMP_PRIVACY_PSWD", resourceCulture);

        /// <summary>
        /// A new entry follows the same one-line pattern: a public static string property whose
        /// getter passes its own name as the key. The property and the resource entry have to be
        /// added together, because nothing here checks that the key exists.
        /// </summary>
        public static string SNMP_REGISTER_COMPLETE => ResourceManager.GetString("SNMP_REGISTER_COMPLETE", resourceCulture);

        public static string SNMP_REGISTER_ENGINEID_ERROR => ResourceManager.GetString("SNMP_REGISTER_ENGINEID_ERROR", resourceCulture);

        public static string SNMP_REGISTER_USER_ERROR => ResourceManager.GetString("SNMP_REGISTER_USER_ERROR", resourceCulture);

        public static string SNMP_REGISTERING_USERS => ResourceManager.GetString("SNMP_REGISTERING_USERS", resourceCulture);

        public static string SNMP_SECURITY_TITLE => ResourceManager.GetString("SNMP_SECURITY_TITLE", resourceCulture);

        public static string SNMP_SET => ResourceManager.GetString("SNMP_SET", resourceCulture);

        public static string SNMP_THRESHOLD => ResourceManager.GetString("SNMP_THRESHOLD", resourceCulture);

        public static string SNMP_TRAP => ResourceManager.GetString("SNMP_TRAP", resourceCulture);

        /// <summary>
        /// The getter returns whatever the resource data holds for this key in the active culture.
        /// It applies no formatting, trimming or substitution, so any placeholders in the text are
        /// left for the caller to fill.
        /// </summary>
        public static string SNMP_TRAP_CONSOLIDATION_TEMPLATE => ResourceManager.GetString("SNMP_TRAP_CONSOLIDATION_TEMPLATE", resourceCulture);

        public static string SNMP_TRAP_CONSOLIDATION_TITLE => ResourceManager.GetString("SNMP_TRAP_CONSOLIDATION_TITLE", resourceCulture);

        public static string SNMP_TRAP_CONSOLIDATION_VIEWER => ResourceManager.GetString("SNMP_TRAP_CONSOLIDATION_VIEWER", resourceCulture);

        public static string SNMP_TRAP_MONITOR_ALL => ResourceManager.GetString("SNMP_TRAP_MONITOR_ALL", resourceCulture);

        public static string SNMP_TRAP_MONITOR_TEMPLATE => ResourceManager.GetString("SNMP_TRAP_MONITOR_TEMPLATE", resourceCulture);

        public static string SNMP_TRAP_MONITOR_TITLE => ResourceManager.GetString("SNMP_TRAP_MONITOR_TITLE", resourceCulture);

        public static string SNMP_TRAP_NAME => ResourceManager.GetString("SNMP_TRAP_NAME", resourceCulture);

        public static string SNMP_TRAP_OID => ResourceManager.GetString("SNMP_TRAP_OID", resourceCulture);

        public static string SNMP_TRAP_PROPERTIES_SUBTITLE => ResourceManager.GetString("SNMP_TRAP_PROPERTIES_SUBTITLE", resourceCulture);

        public static string SNMP_TRAP_SAVE_ALL => ResourceManager.GetString("SNMP_TRAP_SAVE_ALL", resourceCulture);

        public static string SNMP_TRAP_SERVER => ResourceManager.GetString("SNMP_TRAP_SERVER", resourceCulture);

        /// <summary>
        /// Key and property keep the same letters, CUMMULATIVE included. Changing the spelling of
        /// only one of them breaks the link, so the literal and the resource entry name have to
        /// change together.
        /// </summary>
        public static string SNMP_TRAP_SERVER_ACTIVE_CLIENT_COUNT => ResourceManager.GetString("SNMP_TRAP_SERVER_ACTIVE_CLIENT_COUNT", resourceCulture);

        public static string SNMP_TRAP_SERVER_CUMMULATIVE_CLIENT_COUNT => ResourceManager.GetString("SNMP_TRAP_SERVER_CUMMULATIVE_CLIENT_COUNT", resourceCulture);

        public static string SNMP_TRAP_SERVER_LAST_TRAP_TIME => ResourceManager.GetString("SNMP_TRAP_SERVER_LAST_TRAP_TIME", resourceCulture);

        public static string SNMP_TRAP_SERVER_PROPERTIES => ResourceManager.GetString("SNMP_TRAP_SERVER_PROPERTIES", resourceCulture);

        public static string SNMP_TRAP_SERVER_PROPERTIES_DETAIL => ResourceManager.GetString("SNMP_TRAP_SERVER_PROPERTIES_DETAIL", resourceCulture);

        public static string SNMP_TRAP_SERVER_REAL_TIME_VIEWER => ResourceManager.GetString("SNMP_TRAP_SERVER_REAL_TIME_VIEWER", resourceCulture);

        /// <summary>
        /// Error-message entries are plain lookups like the rest. Nothing here throws or logs, so
        /// the caller decides how to present the returned text.
        /// </summary>
        public static string SNMP_TRAP_SERVER_RECV_ERROR => ResourceManager.GetString("SNMP_TRAP_SERVER_RECV_ERROR", resourceCulture);

        public static string SNMP_TRAP_SERVER_START_ERROR => ResourceManager.GetString("SNMP_TRAP_SERVER_START_ERROR", resourceCulture);

        public static string SNMP_TRAP_SERVER_SUBSCRIBED => ResourceManager.GetString("SNMP_TRAP_SERVER_SUBSCRIBED", resourceCulture);

        public static string SNMP_TRAP_SERVER_TITLE => ResourceManager.GetString("SNMP_TRAP_SERVER_TITLE", resourceCulture);

        public static string SNMP_TRAP_SERVER_TRAPS_RECEIVED_COUNT => ResourceManager.GetString("SNMP_TRAP_SERVER_TRAPS_RECEIVED_COUNT", resourceCulture);

        public static string SNMP_TRAP_SERVER_UNSUBSCRIBED => ResourceManager.GetString("SNMP_TRAP_SERVER_UNSUBSCRIBED", resourceCulture);

        public static string SNMP_TRAP_SERVER_UPDATED => ResourceManager.GetString("SNMP_TRAP_SERVER_UPDATED", resourceCulture);

        public static string SNMP_TRAP_TRIGGER => ResourceManager.GetString("SNMP_TRAP_TRIGGER", resourceCulture);

        public static string SNMP_TRAP_VIEWER => ResourceManager.GetString("SNMP_TRAP_VIEWER", resourceCulture);

        public static string SNMP_TRIGGER_MESSAGE => ResourceManager.GetString("SNMP_TRIGGER_MESSAGE", resourceCulture);

        public static string SNMP_USER_REGISTRY => ResourceManager.GetString("SNMP_USER_REGISTRY", resourceCulture);

        public static string SNMP_VARIABLE_NAME => ResourceManager.GetString("SNMP_VARIABLE_NAME", resourceCulture);

        public static string SNMP_VARIABLE_OID => ResourceManager.GetString("SNMP_VARIABLE_OID", resourceCulture);

        /// <summary>
        /// SORT_ASCENDING and SORT_DESCENDING are separate keys. A control that toggles direction
        /// reads a different property for each state rather than deriving one text from the other.
        /// </summary>
        public static string SOCKETS => ResourceManager.GetString("SOCKETS", resourceCulture);

        public static string SORT_ASCENDING => ResourceManager.GetString("SORT_ASCENDING", resourceCulture);

        public static string SORT_BY_COUNT => ResourceManager.GetString("SORT_BY_COUNT", resourceCulture);

        public static string SORT_BY_LABEL => ResourceManager.GetString("SORT_BY_LABEL", resourceCulture);

        public static string SORT_DESCENDING => ResourceManager.GetString("SORT_DESCENDING", resourceCulture);

        public static string SORT_DIRECTION_LABEL => ResourceManager.GetString("SORT_DIRECTION_LABEL", resourceCulture);

        public static string SORT_ORDER => ResourceManager.GetString("SORT_ORDER", resourceCulture);

        public static string SOUND => ResourceManager.GetString("SOUND", resourceCulture);

        public static string SOURCE => ResourceManager.GetString("SOURCE", resourceCulture);

        public static string SOURCE_FACILITY => ResourceManager.GetString("SOURCE_FACILITY", resourceCulture);

        public static string SOURCE_PATH => ResourceManager.GetString("SOURCE_PATH", resourceCulture);

        public static string SPEED_DOWNLOAD => ResourceManager.GetString("SPEED_DOWNLOAD", resourceCulture);

        public static string SPEED_UPLOAD => ResourceManager.GetString("SPEED_UPLOAD", resourceCulture);

        /// <summary>
        /// The getters take no arguments, so a label cannot change with the authentication option
        /// the user picks. A caller that needs text for each option chooses among these properties
        /// itself.
        /// </summary>
        public static string SQL_SERVER_AUTH_SQL_SERVER => ResourceManager.GetString("SQL_SERVER_AUTH_SQL_SERVER", resourceCulture);

        public static string SQL_SERVER_AUTH_WINDOWS => ResourceManager.GetString("SQL_SERVER_AUTH_WINDOWS", resourceCulture);

        public static string SQL_SERVER_ENCRYPT_CONNECTION => ResourceManager.GetString("SQL_SERVER_ENCRYPT_CONNECTION", resourceCulture);

        public static string SQL_SERVER_HASHMODE => ResourceManager.GetString("SQL_SERVER_HASHMODE", resourceCulture);

        public static string SQL_SERVER_INTEGRATED_SECURITY => ResourceManager.GetString("SQL_SERVER_INTEGRATED_SECURITY", resourceCulture);

        /// <summary>
        /// The SSH_SHELL_ entries are labels fetched one key at a time. A view that shows buffer,
        /// height and width labels makes three separate lookups, one for each property read.
        /// </summary>
        public static string SSH_SHELL_BUFFER => ResourceManager.GetString("SSH_SHELL_BUFFER", resourceCulture);

        public static string SSH_SHELL_HEIGHT => ResourceManager.GetString("SSH_SHELL_HEIGHT", resourceCulture);

        public static string SSH_SHELL_SUBSCRIBING => ResourceManager.GetString("SSH_SHELL_SUBSCRIBING", resourceCulture);

        public static string SSH_SHELL_TITLE => ResourceManager.GetString("SSH_SHELL_TITLE", resourceCulture);

        public static string SSH_SHELL_UNSUBSCRIBED => ResourceManager.GetString("SSH_SHELL_UNSUBSCRIBED", resourceCulture);

        public static string SSH_SHELL_WIDTH => ResourceManager.GetString("SSH_SHELL_WIDTH", resourceCulture);

        public static string SSH_TERMINAL_NAME => ResourceManager.GetString("SSH_TERMINAL_NAME", resourceCulture);

        /// <summary>
        /// Short single-word keys such as STACKTRACE, STARTED and STATE sit next to longer prefixed
        /// ones. The key names form one flat set, and C# needs property names to be unique within
        /// Resources, so a new short key must not match any existing property name.
        /// </summary>
        public static string STACKTRACE => ResourceManager.GetString("STACKTRACE", resourceCulture);

        public static string STARTED => ResourceManager.GetString("STARTED", resourceCulture);

        public static string STARTING => ResourceManager.GetString("STARTING", resourceCulture);

        public static string STARTUP_WINDOWS => ResourceManager.GetString("STARTUP_WINDOWS", resourceCulture);

        /// <summary>
        /// Each wizard page text is a separate lookup. A page that shows a title and content
        /// together reads two properties, and both reads use the culture that is current at that
        /// instant.
        /// </summary>
        public static string STARTUP_WIZARD_COMPLETE_CONTENT => ResourceManager.GetString("STARTUP_WIZARD_COMPLETE_CONTENT", resourceCulture);

        public static string STARTUP_WIZARD_COMPLETE_TITLE => ResourceManager.GetString("STARTUP_WIZARD_COMPLETE_TITLE", resourceCulture);

        public static string STARTUP_WIZARD_DOC_SUB_TITLE => ResourceManager.GetString("STARTUP_WIZARD_DOC_SUB_TITLE", resourceCulture);

        public static string STARTUP_WIZARD_DOWNLOAD_CONTENT => ResourceManager.GetString("STARTUP_WIZARD_DOWNLOAD_CONTENT", resourceCulture);

        public static string STARTUP_WIZARD_DOWNLOAD_TITLE => ResourceManager.GetString("STARTUP_WIZARD_DOWNLOAD_TITLE", resourceCulture);

        public static string STARTUP_WIZARD_EVT_DOWNLOAD_ENABLED => ResourceManager.GetString("STARTUP_WIZARD_EVT_DOWNLOAD_ENABLED", resourceCulture);

        public static string STARTUP_WIZARD_TITLE => ResourceManager.GetString("STARTUP_WIZARD_TITLE", resourceCulture);

        public static string STARTUP_WIZARD_WELCOME_CONTENT => ResourceManager.GetString("STARTUP_WIZARD_WELCOME_CONTENT", resourceCulture);

        public static string STARTUP_WIZARD_WELCOME_INTEGRATES_WITH_EX => ResourceManager.GetString("STARTUP_WIZARD_WELCOME_INTEGRATES_WITH_EX", resourceCulture);

        public static string STARTUP_WIZARD_WELCOME_TITLE => ResourceManager.GetString("STARTUP_WIZARD_WELCOME_TITLE", resourceCulture);

        public static string STATE => ResourceManager.GetString("STATE", resourceCulture);

        public static string STATE_INITIALIZED => ResourceManager.GetString("STATE_INITIALIZED", resourceCulture);

        public static string STATUS => ResourceManager.GetString("STATUS", resourceCulture);

        /// <summary>
        /// STATUS_CREATING_FTP_CLIENT and STATUS_CREATING_SFTP_CLIENT differ by one letter in both
        /// the key and the property name. Selecting the wrong one still compiles and returns valid
        /// text for the other protocol.
        /// </summary>
        public static string STATUS_CREATING_FTP_CLIENT => ResourceManager.GetString("STATUS_CREATING_FTP_CLIENT", resourceCulture);

        public static string STATUS_CREATING_SFTP_CLIENT => ResourceManager.GetString("STATUS_CREATING_SFTP_CLIENT", resourceCulture);

        public static string STATUS_HISTORY => ResourceManager.GetString("STATUS_HISTORY", resourceCulture);

        public static string STATUS_IMAGE_TITLE => ResourceManager.GetString("STATUS_IMAGE_TITLE", resourceCulture);

        /// <summary>
        /// The key repeats the property name letter for letter, EXECTUTED included. Correcting the
        /// spelling on only one side makes this getter look up a key that the resource data may not
        /// contain.
        /// </summary>
        public static string STATUS_LAST_EXECTUTED_AT => ResourceManager.GetString("STATUS_LAST_EXECTUTED_AT", resourceCulture);

        public static string STATUS_LAST_TRIGGERED_AT => ResourceManager.GetString("STATUS_LAST_TRIGGERED_AT", resourceCulture);

        public static string STATUS_NEXT_EXECUTION_AT => ResourceManager.GetString("STATUS_NEXT_EXECUTION_AT", resourceCulture);

        public static string STATUS_PROCESSING_FILE => ResourceManager.GetString("STATUS_PROCESSING_FILE", resourceCulture);

        public static string STATUS_STARTED_AT_TITLE => ResourceManager.GetString("STATUS_STARTED_AT_TITLE", resourceCulture);

        public static string STOPPED => ResourceManager.GetString("STOPPED", resourceCulture);

        /// <summary>
        /// SUB_TYPE and SUBJECT are unrelated entries even though the names are close. The lookup
        /// compares the whole key text, so the shared prefix has no effect.
        /// </summary>
        public static string SUB_TYPE => ResourceManager.GetString("SUB_TYPE", resourceCulture);

        public static string SUBJECT => ResourceManager.GetString("SUBJECT", resourceCulture);

        public static string SUBSCRIPTION_ID => ResourceManager.GetString("SUBSCRIPTION_ID", resourceCulture);

        public static string SUCCESS => ResourceManager.GetString("SUCCESS", resourceCulture);

        public static string SUCCESS_EXCLAMATION => ResourceManager.GetString("SUCCESS_EXCLAMATION", resourceCulture);

        public static string SUCCESS_LOGONS => ResourceManager.GetString("SUCCESS_LOGONS", resourceCulture);

        public static string SUMMARY => ResourceManager.GetString("SUMMARY", resourceCulture);

        /// <summary>
        /// The HIDE_ERROR and HIDE_INFO entries are only the label texts. Hiding results is not
        /// decided here, and reading these properties changes no state.
        /// </summary>
        public static string SUMMARY_REPORT_HIDE_ERROR_RESULTS => ResourceManager.GetString("SUMMARY_REPORT_HIDE_ERROR_RESULTS", resourceCulture);

        public static string SUMMARY_REPORT_HIDE_INFO_RESULTS => ResourceManager.GetString("SUMMARY_REPORT_HIDE_INFO_RESULTS", resourceCulture);

        public static string SUMMARY_REPORTS => ResourceManager.GetString("SUMMARY_REPORTS", resourceCulture);

        /// <summary>
        /// The SYSLOG prefix groups these entries by name only. The class handles every key the
        /// same way, whatever its prefix.
        /// </summary>
        public static string SYSLOG => ResourceManager.GetString("SYSLOG", resourceCulture);

        public static string SYSLOG_ACTION_NAME_FROM_VALUES => ResourceManager.GetString("SYSLOG_ACTION_NAME_FROM_VALUES", resourceCulture);

        public static string SYSLOG_CLIENT_ERROR => ResourceManager.GetString("SYSLOG_CLIENT_ERROR", resourceCulture);

        public static string SYSLOG_CONSOLIDATION => ResourceManager.GetString("SYSLOG_CONSOLIDATION", resourceCulture);

        public static string SYSLOG_CONSOLIDATION_VIEWER => ResourceManager.GetString("SYSLOG_CONSOLIDATION_VIEWER", resourceCulture);

        public static string SYSLOG_DEVICES => ResourceManager.GetString("SYSLOG_DEVICES", resourceCulture);

        public static string SYSLOG_ERROR_PLUS => ResourceManager.GetString("SYSLOG_ERROR_PLUS", resourceCulture);

        public static string SYSLOG_FILTER_CRITERIA_TITLE => ResourceManager.GetString("SYSLOG_FILTER_CRITERIA_TITLE", resourceCulture);

        public static string SYSLOG_MONITOR => ResourceManager.GetString("SYSLOG_MONITOR", resourceCulture);

        public static string SYSLOG_NOTICE_PLUS => ResourceManager.GetString("SYSLOG_NOTICE_PLUS", resourceCulture);

        /// <summary>
        /// These eight SYSLOG_PRI_ properties, ALERT through WARNING, appear in name order rather
        /// than severity order. Code that maps a numeric severity to a label must pick the property
        /// explicitly, since nothing here orders or indexes them.
        /// </summary>
        public static string SYSLOG_PRI_ALERT => ResourceManager.GetString("SYSLOG_PRI_ALERT", resourceCulture);

        public static string SYSLOG_PRI_CRITICAL => ResourceManager.GetString("SYSLOG_PRI_CRITICAL", resourceCulture);

        public static string SYSLOG_PRI_DEBUG => ResourceManager.GetString("SYSLOG_PRI_DEBUG", resourceCulture);

        public static string SYSLOG_PRI_EMERGENCY => ResourceManager.GetString("SYSLOG_PRI_EMERGENCY", resourceCulture);

        public static string SYSLOG_PRI_ERROR => ResourceManager.GetString("SYSLOG_PRI_ERROR", resourceCulture);

        public static string SYSLOG_PRI_INFO => ResourceManager.GetString("SYSLOG_PRI_INFO", resourceCulture);

        public static string SYSLOG_PRI_NOTICE => ResourceManager.GetString("SYSLOG_PRI_NOTICE", resourceCulture);

        public static string SYSLOG_PRI_WARNING => ResourceManager.GetString("SYSLOG_PRI_WARNING", resourceCulture);

        /// <summary>
        /// Batch and queue size entries are labels only. No size value is held, checked or limited
        /// in this class.
        /// </summary>
        public static string SYSLOG_PROPERTIES_BATCH_SIZE => ResourceManager.GetString("SYSLOG_PROPERTIES_BATCH_SIZE", resourceCulture);

        /// <summary>
        /// The key keeps the letters CONSOLIDATOIN exactly as the property does. A lookup only
        /// succeeds when the resource entry name has the same spelling.
        /// </summary>
        public static string SYSLOG_PROPERTIES_LOG_CONSOLIDATOIN_TEMPLATE => ResourceManager.GetString("SYSLOG_PROPERTIES_LOG_CONSOLIDATOIN_TEMPLATE", resourceCulture);

        public static string SYSLOG_PROPERTIES_MESSAGE_DELIMITERS_TITLE => ResourceManager.GetString("SYSLOG_PROPERTIES_MESSAGE_DELIMITERS_TITLE", resourceCulture);

        public static string SYSLOG_PROPERTIES_OTHER_OPTIONS_TITLE => ResourceManager.GetString("SYSLOG_PROPERTIES_OTHER_OPTIONS_TITLE", resourceCulture);

        public static string SYSLOG_PROPERTIES_QUEUE_SIZE => ResourceManager.GetString("SYSLOG_PROPERTIES_QUEUE_SIZE", resourceCulture);

        /// <summary>
        /// The numbers 3164 and 5424 are part of the key text. The getter does nothing with them
        /// beyond passing the key to GetString.
        /// </summary>
        public static string SYSLOG_PROPERTIES_RFC_3164 => ResourceManager.GetString("SYSLOG_PROPERTIES_RFC_3164", resourceCulture);

        public static string SYSLOG_PROPERTIES_RFC_5424 => ResourceManager.GetString("SYSLOG_PROPERTIES_RFC_5424", resourceCulture);

        public static string SYSLOG_PROPERTIES_SAVE_ALL => ResourceManager.GetString("SYSLOG_PROPERTIES_SAVE_ALL", resourceCulture);

        public static string SYSLOG_PROPERTIES_SUBTITLE => ResourceManager.GetString("SYSLOG_PROPERTIES_SUBTITLE", resourceCulture);

        public static string SYSLOG_PROPERTIES_UDP_SERVER_TITLE => ResourceManager.GetString("SYSLOG_PROPERTIES_UDP_SERVER_TITLE", resourceCulture);

        public static string SYSLOG_RELAY => ResourceManager.GetString("SYSLOG_RELAY", resourceCulture);

        /// <summary>
        /// The SYSLOG_SERVER_ count and time entries are label captions. The counters and
        /// timestamps they describe are neither read nor stored here.
        /// </summary>
        public static string SYSLOG_SERVER_BYTES_RECEIVED_COUNT => ResourceManager.GetString("SYSLOG_SERVER_BYTES_RECEIVED_COUNT", resourceCulture);

        public static string SYSLOG_SERVER_CACHE_CLEARED => ResourceManager.GetString("SYSLOG_SERVER_CACHE_CLEARED", resourceCulture);

        public static string SYSLOG_SERVER_CLIENT_CACHE => ResourceManager.GetString("SYSLOG_SERVER_CLIENT_CACHE", resourceCulture);

        public static string SYSLOG_SERVER_ERROR => ResourceManager.GetString("SYSLOG_SERVER_ERROR", resourceCulture);

        public static string SYSLOG_SERVER_LABEL => ResourceManager.GetString("SYSLOG_SERVER_LABEL", resourceCulture);

        public static string SYSLOG_SERVER_LAST_MESSAGE_TIME => ResourceManager.GetString("SYSLOG_SERVER_LAST_MESSAGE_TIME", resourceCulture);

        public static string SYSLOG_SERVER_MESSAGE_ERROR => ResourceManager.GetString("SYSLOG_SERVER_MESSAGE_ERROR", resourceCulture);

        public static string SYSLOG_SERVER_MESSAGE_RECEIVED_COUNT => ResourceManager.GetString("SYSLOG_SERVER_MESSAGE_RECEIVED_COUNT", resourceCulture);

        /// <summary>
        /// The key keeps the letters MESSGAES exactly as the property does. Renaming either side
        /// alone separates the property from its resource entry.
        /// </summary>
        public static string SYSLOG_SERVER_MESSGAES_DROPPED => ResourceManager.GetString("SYSLOG_SERVER_MESSGAES_DROPPED", resourceCulture);

        /// <summary>
        /// A new key can be appended here or inserted in name order with the same result. The
        /// lookup goes by key text, and the order in which properties are declared has no effect on
        /// what they return.
        /// </summary>
        public static string SYSLOG_SERVER_PACKET_RECEIVED_COUNT => ResourceManager.GetString("SYSLOG_SERVER_PACKET_RECEIVED_COUNT", resourceCulture);
    }
}
