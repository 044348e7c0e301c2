/*
 * Exposes entries of a resource table as static read-only string properties, one per key, grouped
 * by key prefix into error messages, event log labels, event field captions, log file operations
 * and executable run states. Every getter makes the same single call: it passes its own key
 * literal and the shared resourceCulture value to ResourceManager.GetString and returns the result
 * unchanged. Both of those are static members of the class, since static getters can only read
 * static state, and every property here depends on them. Nothing is cached or stored, so each read
 * is a fresh lookup that uses the culture value held at the moment of the read.
 */
namespace ServerManagerLibrary
{

    public partial class Resources
    {

        /// <summary>
        /// The key literal is spelled exactly like the property name, ERROR_LOCALHOST_RENAME here.
        /// The compiler does not check the literal against the resource data, so a mistyped key
        /// still compiles and only shows up when the getter runs and the lookup finds no entry
        /// under that name. When adding a property, copy this pattern and keep the name and the
        /// literal identical, so that a search for either one finds both.
        /// </summary>
        public static string ERROR_LOCALHOST_RENAME {
            get {
                // The culture is read on every call, not once when the class loads. Reading
                // Resources.ERROR_LOCALHOST_RENAME twice performs two lookups, and if
                // resourceCulture changed between them, the second read returns the text for the
                // new culture. Strings a caller already holds keep their old text.
                return ResourceManager.GetString("ERROR_LOCALHOST_RENAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// These are properties, not constants, so their values are only known at run time. That
        /// means they cannot appear in attribute arguments, const initializers or switch case
        /// labels, all of which need compile-time constants; callers must compare against them with
        /// ordinary expressions instead.
        /// </summary>
        public static string ERROR_LOG_NOT_CONSOLIDATED {
            get {
                return ResourceManager.GetString("ERROR_LOG_NOT_CONSOLIDATED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getters write no state; they only read ResourceManager and resourceCulture.
        /// Concurrent reads from several threads therefore share nothing in this code beyond those
        /// two members.
        /// </summary>
        public static string ERROR_MAX_NUMBER {
            get {
                return ResourceManager.GetString("ERROR_MAX_NUMBER", resourceCulture);
            }
        }
        
        public static string ERROR_NAME_IN_USE {
            get {
                return ResourceManager.GetString("ERROR_NAME_IN_USE", resourceCulture);
            }
        }
        
        public static string ERROR_NO_AD_USERS_SPECIFIED {
            get {
                return ResourceManager.GetString("ERROR_NO_AD_USERS_SPECIFIED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read costs a dictionary-style lookup by key and culture. Code that uses the same
        /// message many times, for instance once per row in a loop, can read the property once into
        /// a local variable and reuse it, with the same result as long as the culture does not
        /// change in between.
        /// </summary>
        public static string ERROR_NO_RESULTS {
            get {
                return ResourceManager.GetString("ERROR_NO_RESULTS", resourceCulture);
            }
        }
        
        public static string ERROR_NO_TEST_HOST {
            get {
                return ResourceManager.GetString("ERROR_NO_TEST_HOST", resourceCulture);
            }
        }
        
        public static string ERROR_OBJECT_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_OBJECT_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_ONE_CONNECTION_REQUIRED {
            get {
                return ResourceManager.GetString("ERROR_ONE_CONNECTION_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are flat strings with no hierarchy. ERROR_PATH_NOT_FOUND and ERROR_OBJECT_NOT_FOUND
        /// share a suffix but are unrelated entries, so editing the text of one leaves the other as
        /// it was.
        /// </summary>
        public static string ERROR_PATH_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_PATH_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_PROCESS_KILL {
            get {
                return ResourceManager.GetString("ERROR_PROCESS_KILL", resourceCulture);
            }
        }
        
        /// <summary>
        /// ERROR_PROCESS_STOP_TIMEOUT and ERROR_SERVICE_STOP_TIMEOUT further down are separate
        /// keys. A caller gets one or the other depending on which property it reads, and nothing
        /// here falls back from one to the other when an entry is absent.
        /// </summary>
        public static string ERROR_PROCESS_STOP_TIMEOUT {
            get {
                return ResourceManager.GetString("ERROR_PROCESS_STOP_TIMEOUT", resourceCulture);
            }
        }
        
        public static string ERROR_PUSH_IDLE {
            get {
                return ResourceManager.GetString("ERROR_PUSH_IDLE", resourceCulture);
            }
        }
        
        public static string ERROR_RATE_ENABLED {
            get {
                return ResourceManager.GetString("ERROR_RATE_ENABLED", resourceCulture);
            }
        }
        
        public static string ERROR_RATE_FIRE_ACTIONS_AFTER {
            get {
                return ResourceManager.GetString("ERROR_RATE_FIRE_ACTIONS_AFTER", resourceCulture);
            }
        }
        
        public static string ERROR_RATE_FIRE_WITHIN {
            get {
                return ResourceManager.GetString("ERROR_RATE_FIRE_WITHIN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing 1 belongs to the key. The property name and the literal must both carry it,
        /// because the lookup matches the whole string.
        /// </summary>
        public static string ERROR_REPORT_DETAIL_SUB_TITLE1 {
            get {
                return ResourceManager.GetString("ERROR_REPORT_DETAIL_SUB_TITLE1", resourceCulture);
            }
        }
        
        public static string ERROR_REPORT_TITLE {
            get {
                return ResourceManager.GetString("ERROR_REPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// ERROR_SERVICE_STOP and ERROR_SERVICE_STOP_TIMEOUT just below differ only by a suffix,
        /// yet the lookup treats them as two independent entries. Changing the wording of one does
        /// not change the other.
        /// </summary>
        public static string ERROR_SERVICE_STOP {
            get {
                return ResourceManager.GetString("ERROR_SERVICE_STOP", resourceCulture);
            }
        }
        
        public static string ERROR_SERVICE_STOP_TIMEOUT {
            get {
                return ResourceManager.GetString("ERROR_SERVICE_STOP_TIMEOUT", resourceCulture);
            }
        }
        
        public static string ERROR_SIGN_FILE {
            get {
                return ResourceManager.GetString("ERROR_SIGN_FILE", resourceCulture);
            }
        }
        
        public static string ERROR_UAC {
            get {
                return ResourceManager.GetString("ERROR_UAC", resourceCulture);
            }
        }
        
        public static string ERROR_UNABLE_RESOLVE_SID {
            get {
                return ResourceManager.GetString("ERROR_UNABLE_RESOLVE_SID", resourceCulture);
            }
        }
        
        public static string ERROR_UNABLE_TO_ADD_EXTENDED_COLUMNS {
            get {
                return ResourceManager.GetString("ERROR_UNABLE_TO_ADD_EXTENDED_COLUMNS", resourceCulture);
            }
        }
        
        public static string ERROR_UNABLE_TO_CREATE_DIRECTORY {
            get {
                return ResourceManager.GetString("ERROR_UNABLE_TO_CREATE_DIRECTORY", resourceCulture);
            }
        }
        
        /// <summary>
        /// ERROR_UNDEFINED and ERROR_UNKNOWN_FAILURE are distinct keys. Nothing in these getters
        /// maps one onto the other, so each caller receives exactly the entry it names.
        /// </summary>
        public static string ERROR_UNDEFINED {
            get {
                return ResourceManager.GetString("ERROR_UNDEFINED", resourceCulture);
            }
        }
        
        public static string ERROR_UNKNOWN_FAILURE {
            get {
                return ResourceManager.GetString("ERROR_UNKNOWN_FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        /// ERRORS is placed after every ERROR_ key. An ordinal sort would put it before them,
        /// because S precedes the underscore in character code, so the listing follows a sort in
        /// which the underscore comes before letters. Placement has no effect on lookup; it only
        /// helps readers find entries, and new keys are easiest to find if they follow the same
        /// ordering.
        /// </summary>
        public static string ERRORS {
            get {
                return ResourceManager.GetString("ERRORS", resourceCulture);
            }
        }
        
        public static string EVALUATION_DOC_EXPIRED_TITLE {
            get {
                return ResourceManager.GetString("EVALUATION_DOC_EXPIRED_TITLE", resourceCulture);
            }
        }
        
        public static string EVALUATION_DOC_TAB_TITLE {
            get {
                return ResourceManager.GetString("EVALUATION_DOC_TAB_TITLE", resourceCulture);
            }
        }
        
        public static string EVALUATION_DOC_TITLE {
            get {
                return ResourceManager.GetString("EVALUATION_DOC_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// A bare word key such as EVENT is looked up exactly like a prefixed one. Prefixes only
        /// group related entries for readers and play no part in the lookup.
        /// </summary>
        public static string EVENT {
            get {
                return ResourceManager.GetString("EVENT", resourceCulture);
            }
        }
        
        public static string EVENT_ID {
            get {
                return ResourceManager.GetString("EVENT_ID", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVENT_ID and EVENT_IDS_TITLE differ by a few letters, but they name two separate
        /// entries. Reading EVENT_ID never returns the title text, and the reverse holds too.
        /// </summary>
        public static string EVENT_IDS_TITLE {
            get {
                return ResourceManager.GetString("EVENT_IDS_TITLE", resourceCulture);
            }
        }
        
        public static string EVENT_LOG {
            get {
                return ResourceManager.GetString("EVENT_LOG", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here on, keys with the EVENT_LOG_ prefix are a separate family from the EVENTLOG_
        /// keys further down. A missing underscore is enough to make a different key.
        /// </summary>
        public static string EVENT_LOG_BACKUP_MONITOR_CLEAR_SUCCESS {
            get {
                return ResourceManager.GetString("EVENT_LOG_BACKUP_MONITOR_CLEAR_SUCCESS", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_CONSOLIDATION {
            get {
                return ResourceManager.GetString("EVENT_LOG_CONSOLIDATION", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_CONSOLIDATION_VIEWER {
            get {
                return ResourceManager.GetString("EVENT_LOG_CONSOLIDATION_VIEWER", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_DOWNLOAD_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_DOWNLOAD_ERROR", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_DOWNLOAD_HOST_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("EVENT_LOG_DOWNLOAD_HOST_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_DOWNLOAD_LOG_REPOSITORY_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_DOWNLOAD_LOG_REPOSITORY_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five EVENT_LOG_LEVEL_ keys, ERROR, FAILURE_AUDIT, INFORMATION, SUCCESS_AUDIT and
        /// WARNING, form one set. Any code that turns a level into text has to choose among these
        /// five getters, and a level with no matching key here has no string to show.
        /// </summary>
        public static string EVENT_LOG_LEVEL_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_LEVEL_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVENT_LOG_LEVEL_FAILURE_AUDIT and EVT_AUDIT_FAILURE further down put their words in
        /// opposite order and are separate entries. Editing the text of one leaves the other
        /// unchanged, so check which property a caller reads before changing wording.
        /// </summary>
        public static string EVENT_LOG_LEVEL_FAILURE_AUDIT {
            get {
                return ResourceManager.GetString("EVENT_LOG_LEVEL_FAILURE_AUDIT", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_LEVEL_INFORMATION {
            get {
                return ResourceManager.GetString("EVENT_LOG_LEVEL_INFORMATION", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_LEVEL_SUCCESS_AUDIT {
            get {
                return ResourceManager.GetString("EVENT_LOG_LEVEL_SUCCESS_AUDIT", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_LEVEL_WARNING {
            get {
                return ResourceManager.GetString("EVENT_LOG_LEVEL_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EVENT_LOG_MONITOR_ keys run from here to EVENT_LOG_MONITOR_SAVED_TIME.
        /// EVENT_LOG_MONITOR_BACKUP_ERROR is a different entry from EVT_BACKUP_ERROR, even though
        /// the names overlap.
        /// </summary>
        public static string EVENT_LOG_MONITOR_BACKUP {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_BACKUP", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_BACKUP_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_BACKUP_ERROR", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_CLEAR_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_CLEAR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVENT_LOG_MONITOR_CLEARING comes after EVENT_LOG_MONITOR_CLEAR_ERROR because of the same
        /// underscore-before-letters ordering noted at ERRORS. Here too, the order has no bearing
        /// on which text is returned.
        /// </summary>
        public static string EVENT_LOG_MONITOR_CLEARING {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_CLEARING", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_CLOCK_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_CLOCK_ERROR", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_COMMIT {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_COMMIT", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_DOWNLOADED {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_DOWNLOADED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long keys work the same way as short ones: EVENT_LOG_MONITOR_ENTRIES_ALREADY_DOWNLOADED
        /// is matched as one whole string, with no partial or prefix matching. A key that is
        /// shortened or extended by even one character finds nothing.
        /// </summary>
        public static string EVENT_LOG_MONITOR_ENTRIES_ALREADY_DOWNLOADED {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_ENTRIES_ALREADY_DOWNLOADED", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_LAST_ENTRY_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_LAST_ENTRY_ERROR", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_RECEIVED_ENTRIES {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_RECEIVED_ENTRIES", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_RECEIVED_TIME {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_RECEIVED_TIME", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_RT_RESUBSCRIBE {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_RT_RESUBSCRIBE", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_MONITOR_SAVED_TIME {
            get {
                return ResourceManager.GetString("EVENT_LOG_MONITOR_SAVED_TIME", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_PROPERTIES_SUBTITLE {
            get {
                return ResourceManager.GetString("EVENT_LOG_PROPERTIES_SUBTITLE", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_SUMMARY_LEVEL_EVENT_ID {
            get {
                return ResourceManager.GetString("EVENT_LOG_SUMMARY_LEVEL_EVENT_ID", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_TOP_EVENTS_SUMMARY {
            get {
                return ResourceManager.GetString("EVENT_LOG_TOP_EVENTS_SUMMARY", resourceCulture);
            }
        }
        
        public static string EVENT_LOG_VIEWER_SUBSCRIBING {
            get {
                return ResourceManager.GetString("EVENT_LOG_VIEWER_SUBSCRIBING", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVENT_LOGS comes after EVENT_LOG_VIEWER_SUBSCRIBING, and after it the three EVENT_LOGS_
        /// keys. EVENT_LOG and EVENT_LOGS are two separate entries, so singular and plural wording
        /// is kept apart.
        /// </summary>
        public static string EVENT_LOGS {
            get {
                return ResourceManager.GetString("EVENT_LOGS", resourceCulture);
            }
        }
        
        public static string EVENT_LOGS_DISCOVERY_ERROR {
            get {
                return ResourceManager.GetString("EVENT_LOGS_DISCOVERY_ERROR", resourceCulture);
            }
        }
        
        public static string EVENT_LOGS_ERROR_NONE {
            get {
                return ResourceManager.GetString("EVENT_LOGS_ERROR_NONE", resourceCulture);
            }
        }
        
        public static string EVENT_LOGS_TESTING {
            get {
                return ResourceManager.GetString("EVENT_LOGS_TESTING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EVENTLOG_ family starts here. EVENTLOG_CONSOLIDATION and EVENT_LOG_CONSOLIDATION are
        /// two separate entries that may hold different text, so a wording change meant for both
        /// has to be made in both.
        /// </summary>
        public static string EVENTLOG_BACKUP {
            get {
                return ResourceManager.GetString("EVENTLOG_BACKUP", resourceCulture);
            }
        }
        
        public static string EVENTLOG_BACKUP_AGENT {
            get {
                return ResourceManager.GetString("EVENTLOG_BACKUP_AGENT", resourceCulture);
            }
        }
        
        public static string EVENTLOG_BACKUP_AIR_GAPPED_SINGLE {
            get {
                return ResourceManager.GetString("EVENTLOG_BACKUP_AIR_GAPPED_SINGLE", resourceCulture);
            }
        }
        
        public static string EVENTLOG_CONSOLIDATION {
            get {
                return ResourceManager.GetString("EVENTLOG_CONSOLIDATION", resourceCulture);
            }
        }
        
        public static string EVENTLOG_CONSOLIDATION_AGENT {
            get {
                return ResourceManager.GetString("EVENTLOG_CONSOLIDATION_AGENT", resourceCulture);
            }
        }
        
        public static string EVENTLOG_FILTER_CRITERIA_TITLE {
            get {
                return ResourceManager.GetString("EVENTLOG_FILTER_CRITERIA_TITLE", resourceCulture);
            }
        }
        
        public static string EVENTLOG_MONITOR {
            get {
                return ResourceManager.GetString("EVENTLOG_MONITOR", resourceCulture);
            }
        }
        
        public static string EVENTLOG_VIEWER {
            get {
                return ResourceManager.GetString("EVENTLOG_VIEWER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EVT_ keys from here to EVT_WORKSTATION_NAME are field captions, each read on its
        /// own. Related captions such as the SUBJECT_, CALLER_ and NEW_ACCOUNT_ variants of account
        /// name and domain are separate keys, so each caller shows exactly the caption it asks for.
        /// </summary>
        public static string EVT_ACCESSES {
            get {
                return ResourceManager.GetString("EVT_ACCESSES", resourceCulture);
            }
        }
        
        public static string EVT_ACCOUNT_DOMAIN {
            get {
                return ResourceManager.GetString("EVT_ACCOUNT_DOMAIN", resourceCulture);
            }
        }
        
        public static string EVT_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("EVT_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string EVT_AUDIT_FAILURE {
            get {
                return ResourceManager.GetString("EVT_AUDIT_FAILURE", resourceCulture);
            }
        }
        
        public static string EVT_AUDIT_SUCCESS {
            get {
                return ResourceManager.GetString("EVT_AUDIT_SUCCESS", resourceCulture);
            }
        }
        
        public static string EVT_AUTHENTICATION_PACKAGE {
            get {
                return ResourceManager.GetString("EVT_AUTHENTICATION_PACKAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVT_BACKUP_ERROR and EVT_CLEAR_ERROR are independent of the EVENT_LOG_MONITOR_ and EVTX_
        /// keys with similar names. A caller in one area does not pick up text edited for another.
        /// </summary>
        public static string EVT_BACKUP_ERROR {
            get {
                return ResourceManager.GetString("EVT_BACKUP_ERROR", resourceCulture);
            }
        }
        
        public static string EVT_CALLER_ACCOUNT_DOMAIN {
            get {
                return ResourceManager.GetString("EVT_CALLER_ACCOUNT_DOMAIN", resourceCulture);
            }
        }
        
        public static string EVT_CALLER_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("EVT_CALLER_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string EVT_CALLER_COMPUTER_NAME {
            get {
                return ResourceManager.GetString("EVT_CALLER_COMPUTER_NAME", resourceCulture);
            }
        }
        
        public static string EVT_CALLER_HOST {
            get {
                return ResourceManager.GetString("EVT_CALLER_HOST", resourceCulture);
            }
        }
        
        public static string EVT_CALLER_PROCESS_ID {
            get {
                return ResourceManager.GetString("EVT_CALLER_PROCESS_ID", resourceCulture);
            }
        }
        
        public static string EVT_CALLER_PROCESS_NAME {
            get {
                return ResourceManager.GetString("EVT_CALLER_PROCESS_NAME", resourceCulture);
            }
        }
        
        public static string EVT_CERTIFICATE_ISSUER_NAME {
            get {
                return ResourceManager.GetString("EVT_CERTIFICATE_ISSUER_NAME", resourceCulture);
            }
        }
        
        public static string EVT_CERTIFICATE_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("EVT_CERTIFICATE_SERIAL_NUMBER", resourceCulture);
            }
        }
        
        public static string EVT_CERTIFICATE_THUMBPRINT {
            get {
                return ResourceManager.GetString("EVT_CERTIFICATE_THUMBPRINT", resourceCulture);
            }
        }
        
        public static string EVT_CLEAR_ERROR {
            get {
                return ResourceManager.GetString("EVT_CLEAR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVT_CLIENT_ADDRESS, EVT_CLIENT_IP, EVT_CLIENT_PORT and EVT_CLIENT_WORKSTATION are four
        /// distinct keys, and so are their EVT_SOURCE_ counterparts further down. Nothing here
        /// merges an address caption with an IP caption; each lookup returns only its own entry.
        /// </summary>
        public static string EVT_CLIENT_ADDRESS {
            get {
                return ResourceManager.GetString("EVT_CLIENT_ADDRESS", resourceCulture);
            }
        }
        
        public static string EVT_CLIENT_IP {
            get {
                return ResourceManager.GetString("EVT_CLIENT_IP", resourceCulture);
            }
        }
        
        public static string EVT_CLIENT_PORT {
            get {
                return ResourceManager.GetString("EVT_CLIENT_PORT", resourceCulture);
            }
        }
        
        public static string EVT_CLIENT_WORKSTATION {
            get {
                return ResourceManager.GetString("EVT_CLIENT_WORKSTATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup does not check whether the text holds placeholders, so if a caller formats
        /// the string it gets, the number of arguments has to agree with the text stored under this
        /// key for every culture.
        /// </summary>
        public static string EVT_DOWNLOAD_DUPLICATE_ENTRY_ERROR {
            get {
                return ResourceManager.GetString("EVT_DOWNLOAD_DUPLICATE_ENTRY_ERROR", resourceCulture);
            }
        }
        
        public static string EVT_ERROR_CODE {
            get {
                return ResourceManager.GetString("EVT_ERROR_CODE", resourceCulture);
            }
        }
        
        public static string EVT_EVENT_LOG_NOT_FOUND {
            get {
                return ResourceManager.GetString("EVT_EVENT_LOG_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string EVT_EXCLUDE_USERS_FILTER {
            get {
                return ResourceManager.GetString("EVT_EXCLUDE_USERS_FILTER", resourceCulture);
            }
        }
        
        public static string EVT_FAILURE {
            get {
                return ResourceManager.GetString("EVT_FAILURE", resourceCulture);
            }
        }
        
        public static string EVT_FAILURE_CODE {
            get {
                return ResourceManager.GetString("EVT_FAILURE_CODE", resourceCulture);
            }
        }
        
        public static string EVT_FAILURE_REASON {
            get {
                return ResourceManager.GetString("EVT_FAILURE_REASON", resourceCulture);
            }
        }
        
        public static string EVT_GROUP_DOMAIN {
            get {
                return ResourceManager.GetString("EVT_GROUP_DOMAIN", resourceCulture);
            }
        }
        
        public static string EVT_GROUP_NAME {
            get {
                return ResourceManager.GetString("EVT_GROUP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EVT_IMPORT_ keys from here to EVT_IMPORT_WRITTING are read one by one. Their
        /// alphabetical order says nothing about the order in which callers use them.
        /// </summary>
        public static string EVT_IMPORT_CONTAINS {
            get {
                return ResourceManager.GetString("EVT_IMPORT_CONTAINS", resourceCulture);
            }
        }
        
        public static string EVT_IMPORT_ERROR {
            get {
                return ResourceManager.GetString("EVT_IMPORT_ERROR", resourceCulture);
            }
        }
        
        public static string EVT_IMPORT_IMPORTING {
            get {
                return ResourceManager.GetString("EVT_IMPORT_IMPORTING", resourceCulture);
            }
        }
        
        public static string EVT_IMPORT_REMOVING {
            get {
                return ResourceManager.GetString("EVT_IMPORT_REMOVING", resourceCulture);
            }
        }
        
        public static string EVT_IMPORT_SORTING {
            get {
                return ResourceManager.GetString("EVT_IMPORT_SORTING", resourceCulture);
            }
        }
        
        public static string EVT_IMPORT_SUCCESS {
            get {
                return ResourceManager.GetString("EVT_IMPORT_SUCCESS", resourceCulture);
            }
        }
        
        public static string EVT_IMPORT_TITLE {
            get {
                return ResourceManager.GetString("EVT_IMPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and the key literal share the spelling EVT_IMPORT_WRITTING. Changing
        /// only one of them would leave the literal no longer matching the stored entry, or the
        /// name no longer matching the literal, so both must change together along with the
        /// resource data.
        /// </summary>
        public static string EVT_IMPORT_WRITTING {
            get {
                return ResourceManager.GetString("EVT_IMPORT_WRITTING", resourceCulture);
            }
        }
        
        public static string EVT_INCLUDE_USERS_FILTER {
            get {
                return ResourceManager.GetString("EVT_INCLUDE_USERS_FILTER", resourceCulture);
            }
        }
        
        public static string EVT_KEY_LENGTH {
            get {
                return ResourceManager.GetString("EVT_KEY_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EVT_LOGON_ keys, ACCOUNT, GUID, ID, PROCESS and TYPE, are separate from
        /// EVT_SUBJECT_LOGON_ID below. Two captions for logon identifiers can therefore read
        /// differently.
        /// </summary>
        public static string EVT_LOGON_ACCOUNT {
            get {
                return ResourceManager.GetString("EVT_LOGON_ACCOUNT", resourceCulture);
            }
        }
        
        public static string EVT_LOGON_GUID {
            get {
                return ResourceManager.GetString("EVT_LOGON_GUID", resourceCulture);
            }
        }
        
        public static string EVT_LOGON_ID {
            get {
                return ResourceManager.GetString("EVT_LOGON_ID", resourceCulture);
            }
        }
        
        public static string EVT_LOGON_PROCESS {
            get {
                return ResourceManager.GetString("EVT_LOGON_PROCESS", resourceCulture);
            }
        }
        
        public static string EVT_LOGON_TYPE {
            get {
                return ResourceManager.GetString("EVT_LOGON_TYPE", resourceCulture);
            }
        }
        
        public static string EVT_MEMBER_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("EVT_MEMBER_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string EVT_NEW_ACCOUNT_DOMAIN {
            get {
                return ResourceManager.GetString("EVT_NEW_ACCOUNT_DOMAIN", resourceCulture);
            }
        }
        
        public static string EVT_NEW_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("EVT_NEW_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string EVT_OBJECT {
            get {
                return ResourceManager.GetString("EVT_OBJECT", resourceCulture);
            }
        }
        
        public static string EVT_PACKAGE_NAME {
            get {
                return ResourceManager.GetString("EVT_PACKAGE_NAME", resourceCulture);
            }
        }
        
        public static string EVT_PRE_AUTHENTICATION_TYPE {
            get {
                return ResourceManager.GetString("EVT_PRE_AUTHENTICATION_TYPE", resourceCulture);
            }
        }
        
        public static string EVT_PROCESS {
            get {
                return ResourceManager.GetString("EVT_PROCESS", resourceCulture);
            }
        }
        
        public static string EVT_PROCESS_ID {
            get {
                return ResourceManager.GetString("EVT_PROCESS_ID", resourceCulture);
            }
        }
        
        public static string EVT_PROCESS_NAME {
            get {
                return ResourceManager.GetString("EVT_PROCESS_NAME", resourceCulture);
            }
        }
        
        public static string EVT_RESULT_CODE {
            get {
                return ResourceManager.GetString("EVT_RESULT_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVT_SECURITY_ID, EVT_SUBJECT_SECURITY_ID and EVT_USER_ID are three independent entries.
        /// A caller choosing between them gets only the text stored under the key it names.
        /// </summary>
        public static string EVT_SECURITY_ID {
            get {
                return ResourceManager.GetString("EVT_SECURITY_ID", resourceCulture);
            }
        }
        
        public static string EVT_SERVICE_ID {
            get {
                return ResourceManager.GetString("EVT_SERVICE_ID", resourceCulture);
            }
        }
        
        public static string EVT_SERVICE_NAME {
            get {
                return ResourceManager.GetString("EVT_SERVICE_NAME", resourceCulture);
            }
        }
        
        public static string EVT_SOURCE_NETWORK_ADDRESS {
            get {
                return ResourceManager.GetString("EVT_SOURCE_NETWORK_ADDRESS", resourceCulture);
            }
        }
        
        public static string EVT_SOURCE_PORT {
            get {
                return ResourceManager.GetString("EVT_SOURCE_PORT", resourceCulture);
            }
        }
        
        public static string EVT_SOURCE_WORKSTATION {
            get {
                return ResourceManager.GetString("EVT_SOURCE_WORKSTATION", resourceCulture);
            }
        }
        
        public static string EVT_STATUS {
            get {
                return ResourceManager.GetString("EVT_STATUS", resourceCulture);
            }
        }
        
        public static string EVT_SUB_STATUS {
            get {
                return ResourceManager.GetString("EVT_SUB_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four EVT_SUBJECT_ keys sort after EVT_SUB_STATUS, because the underscore in SUB_
        /// comes before letters in this ordering. Placement does not affect lookup.
        /// </summary>
        public static string EVT_SUBJECT_ACCOUNT_DOMAIN {
            get {
                return ResourceManager.GetString("EVT_SUBJECT_ACCOUNT_DOMAIN", resourceCulture);
            }
        }
        
        public static string EVT_SUBJECT_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("EVT_SUBJECT_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        public static string EVT_SUBJECT_LOGON_ID {
            get {
                return ResourceManager.GetString("EVT_SUBJECT_LOGON_ID", resourceCulture);
            }
        }
        
        public static string EVT_SUBJECT_SECURITY_ID {
            get {
                return ResourceManager.GetString("EVT_SUBJECT_SECURITY_ID", resourceCulture);
            }
        }
        
        public static string EVT_SUPPLIED_REALM_NAME {
            get {
                return ResourceManager.GetString("EVT_SUPPLIED_REALM_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVT_TICKET_ENCRYPTION_TYPE and EVT_TICKET_OPTIONS are looked up with the same culture as
        /// every other caption. A culture change affects them on their next read, just like the
        /// rest.
        /// </summary>
        public static string EVT_TICKET_ENCRYPTION_TYPE {
            get {
                return ResourceManager.GetString("EVT_TICKET_ENCRYPTION_TYPE", resourceCulture);
            }
        }
        
        public static string EVT_TICKET_OPTIONS {
            get {
                return ResourceManager.GetString("EVT_TICKET_OPTIONS", resourceCulture);
            }
        }
        
        public static string EVT_TRANSITED_SERVICES {
            get {
                return ResourceManager.GetString("EVT_TRANSITED_SERVICES", resourceCulture);
            }
        }
        
        public static string EVT_USER_ID {
            get {
                return ResourceManager.GetString("EVT_USER_ID", resourceCulture);
            }
        }
        
        public static string EVT_WORKSTATION_NAME {
            get {
                return ResourceManager.GetString("EVT_WORKSTATION_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EVTX_ keys from here to EVTX_UPDATED are a family separate from EVT_.
        /// EVTX_CLEAR_SUCCESS and EVENT_LOG_BACKUP_MONITOR_CLEAR_SUCCESS are two different entries.
        /// </summary>
        public static string EVTX_BACKUP_AND_CLEAR_SUCCESS {
            get {
                return ResourceManager.GetString("EVTX_BACKUP_AND_CLEAR_SUCCESS", resourceCulture);
            }
        }
        
        public static string EVTX_BACKUP_SUCCESS {
            get {
                return ResourceManager.GetString("EVTX_BACKUP_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVTX_CLEAR_CONFIRM and EVTX_CLEAR_PREVIOUS are separate keys from EVTX_CLEAR_SUCCESS
        /// below. Each is fetched on demand, and nothing here connects the text of one to the
        /// others.
        /// </summary>
        public static string EVTX_CLEAR_CONFIRM {
            get {
                return ResourceManager.GetString("EVTX_CLEAR_CONFIRM", resourceCulture);
            }
        }
        
        public static string EVTX_CLEAR_PREVIOUS {
            get {
                return ResourceManager.GetString("EVTX_CLEAR_PREVIOUS", resourceCulture);
            }
        }
        
        public static string EVTX_CLEAR_SUCCESS {
            get {
                return ResourceManager.GetString("EVTX_CLEAR_SUCCESS", resourceCulture);
            }
        }
        
        public static string EVTX_IMPORT_SET_HOST_LABEL {
            get {
                return ResourceManager.GetString("EVTX_IMPORT_SET_HOST_LABEL", resourceCulture);
            }
        }
        
        public static string EVTX_LOG_TYPE {
            get {
                return ResourceManager.GetString("EVTX_LOG_TYPE", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_ARCHIVE {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_ARCHIVE", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_DOC_SUBTITLE {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_DOC_SUBTITLE", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_DOC_TITLE {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_DOC_TITLE", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_MANUAL {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_MANUAL", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVTX_PROPERTIES_MAXIMUM_LOG_SIZE_LABEL and the longer
        /// EVTX_PROPERTIES_MAXIMUM_LOG_SIZE_RULES_LABEL below are unrelated entries. The longer key
        /// is not a child of the shorter one, because the lookup has no notion of nesting.
        /// </summary>
        public static string EVTX_PROPERTIES_MAXIMUM_LOG_SIZE_LABEL {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_MAXIMUM_LOG_SIZE_LABEL", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_MAXIMUM_LOG_SIZE_RULES_LABEL {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_MAXIMUM_LOG_SIZE_RULES_LABEL", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_OVERWRITE {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_OVERWRITE", resourceCulture);
            }
        }
        
        public static string EVTX_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("EVTX_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        public static string EVTX_UPDATED {
            get {
                return ResourceManager.GetString("EVTX_UPDATED", resourceCulture);
            }
        }
        
        /// <summary>
        /// EXCLUDING is another bare word key. Like EVENT, it relies only on its exact spelling to
        /// be found.
        /// </summary>
        public static string EXCLUDING {
            get {
                return ResourceManager.GetString("EXCLUDING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EXECUTABLE_ keys from here to EXECUTABLE_SAVE_HISTORY_ERROR are separate from the
        /// EXECUTABLE_STATE_ family that follows. EXECUTABLE_COMPLETE and
        /// EXECUTABLE_STATE_COMPLETED are two different entries.
        /// </summary>
        public static string EXECUTABLE_CANCELED {
            get {
                return ResourceManager.GetString("EXECUTABLE_CANCELED", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_COMPLETE {
            get {
                return ResourceManager.GetString("EXECUTABLE_COMPLETE", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_QUEUED {
            get {
                return ResourceManager.GetString("EXECUTABLE_QUEUED", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_REENABLED {
            get {
                return ResourceManager.GetString("EXECUTABLE_REENABLED", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_RESTART {
            get {
                return ResourceManager.GetString("EXECUTABLE_RESTART", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_SAVE_HISTORY_ERROR {
            get {
                return ResourceManager.GetString("EXECUTABLE_SAVE_HISTORY_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The six EXECUTABLE_STATE_ keys, COMPLETED, ERRORED, IDLE, RESET, STARTED and TRIGGERED,
        /// form one set. Code that turns a state into text has to choose among these getters, and a
        /// state with no key here has no string.
        /// </summary>
        public static string EXECUTABLE_STATE_COMPLETED {
            get {
                return ResourceManager.GetString("EXECUTABLE_STATE_COMPLETED", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_STATE_ERRORED {
            get {
                return ResourceManager.GetString("EXECUTABLE_STATE_ERRORED", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_STATE_IDLE {
            get {
                return ResourceManager.GetString("EXECUTABLE_STATE_IDLE", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_STATE_RESET {
            get {
                return ResourceManager.GetString("EXECUTABLE_STATE_RESET", resourceCulture);
            }
        }
        
        public static string EXECUTABLE_STATE_STARTED {
            get {
                return ResourceManager.GetString("EXECUTABLE_STATE_STARTED", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last key in the listing. A key added after EXECUTABLE_STATE_TRIGGERED
        /// follows the same getter pattern, with the property name and literal kept identical and a
        /// matching entry in the resource data for the lookup to find.
        /// </summary>
        public static string EXECUTABLE_STATE_TRIGGERED {
            get {
                return ResourceManager.GetString("EXECUTABLE_STATE_TRIGGERED", resourceCulture);
            }
        }
    }
}
