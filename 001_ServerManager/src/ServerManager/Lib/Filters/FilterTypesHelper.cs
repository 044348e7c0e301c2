namespace ServerManager.Lib.Filters
{
    /// <summary>The filter types a filter picker offers for each kind of log.</summary>
    public static class FilterTypesHelper
    {
        public static readonly FilterTypes[] ActiveDirectoryFilterTypes = { FilterTypes.ActiveDirectory };

        public static readonly FilterTypes[] EventLogFilterTypes =
        {
            FilterTypes.EventLogSimple,
            FilterTypes.EventLogComplex,
            FilterTypes.EventLogAccountManagementUserAccount,
            FilterTypes.EventLogAccountManagementSecurityGroup,
            FilterTypes.EventLogFailedLogon,
            FilterTypes.EventLogSuccessLogon,
        };

        public static readonly FilterTypes[] SyslogFilterTypes = { FilterTypes.Syslog };

        public static readonly FilterTypes[] TextLogFilterTypes = { FilterTypes.TextLog, FilterTypes.CSV };

        /// <summary>Every log filter: event log, syslog and text log.</summary>
        public static readonly FilterTypes[] LogFilterTypes =
        {
            FilterTypes.EventLogSimple,
            FilterTypes.EventLogComplex,
            FilterTypes.EventLogAccountManagementUserAccount,
            FilterTypes.EventLogAccountManagementSecurityGroup,
            FilterTypes.EventLogFailedLogon,
            FilterTypes.EventLogSuccessLogon,
            FilterTypes.Syslog,
            FilterTypes.TextLog,
            FilterTypes.CSV,
        };
    }
}
