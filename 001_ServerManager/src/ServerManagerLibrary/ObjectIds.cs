/*
 * Fixed identifier strings, one for each object area named by its constant, from actions and hosts
 * to the syslog and SNMP trap servers. They are gathered in one static class so every caller uses
 * identical values.
 */
namespace ServerManagerLibrary
{
    /// <summary>
    /// All 26 values are distinct 32-character upper-case hexadecimal strings. Keep any new value
    /// unique, since two constants sharing a value could not be told apart by it. As const strings
    /// they are copied into each caller at compile time, so edits require rebuilding dependent
    /// assemblies.
    /// </summary>
    public static class ObjectIds
    {
        public const string ACTIONS = "5EA4F3EEFB7C47CFB807AB65FBF65149";
        public const string AUTO_CONFIGS = "BF281C1CBCA742C88F1140E57EE5063C";
        public const string DATA_PROVIDERS = "C76BED8F7B7A4011AC6029E12B32A9B9";
        public const string DIRECTORY_SERVICES = "1C1CC243E8314AF8BE8EA2040E00A043";
        public const string EMAIL_OPTIONS = "28958E4471EC469FBCF55932F279FAD4";
        public const string EVENT_LOG_WATCHER = "86C375BA7A46469FB129383D275F3818";
        public const string FILE_SYSTEM = "FCF630019EFB4B1185504DDB776C3260";
        public const string FILTERS = "830F946ACE34415780100A5DE63D2F4D";
        public const string GROUPS = "3A8C2CA2F4DE49F2B0EBDB9557C939CA";
        public const string HOSTS = "76304636DD074C60853B33D19BB8ADF1";
        public const string LICENSES = "6C8320BB9179463CBACD51764101CF61";
        public const string LOG_REPOSITORY = "7A738BDEB9B54565AD2607F7F38BC1D6";
        public const string MANAGER = "C6DD1ED3C8044A17BE21C301E8CBBD27";
        public const string MONITORS = "CD56E278DCDF43A692AD9E20C383F192";
        public const string AGENT_SERVER = "856D98CA752243AAB8DB2311F6293E71";
        public const string REPORTS = "198EABA6872A4E95A8D1E15064919BB4";
        public const string SCHEDULES = "E7372729096D4D80A2BDAB93E1C830EE";
        public const string SERVER_LOG = "7B7E4E00DF214DA59E357AC32F119DC0";
        public const string SNMP_TRAP_SERVER = "403F99B5E06F478788F245095B343549";
        public const string SYSLOG_SERVER = "3EDE9FBA047A48BC9F57DCF854E23F15";
        public const string TEMPLATES = "1F42B579F1ED4B59B91A56D975086957";
        public const string TRAY_ICON = "44EE155966284D9B98B549122EF4A66C";
        public const string MONITOR_HIERARCHY = "0A6315DAEE064393AD13A122E255F4CE";
        public const string SSH_SHELL = "0100DF8D756040919484856D413A365A";
        public const string AUDITS = "0785A26D0C794AB5A8A2A42F0E719428";
        public const string KEYVALUES = "6B454FA02A464463B0E4DEC84B711547";
    }
}
