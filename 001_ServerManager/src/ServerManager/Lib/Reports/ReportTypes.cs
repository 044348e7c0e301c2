namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// The kinds of report. ReportCfg stores the value as a ushort, so the numbers must not change:
    /// the first members keep the order of the older report type list, later types follow, and
    /// Summary stays at 240.
    /// </summary>
    public enum ReportTypes : ushort
    {
        None,
        EventLog,
        Syslog,
        AccountLockout,
        AccountLockout2,
        AccountManagement,
        SecurityGroupManagement,
        NewAccounts,
        FailedLogons,
        SuccessLogons,
        LogonSessions,
        ObjectAccess,
        TextLog,
        DuplicateFiles,
        AccessPermissions,
        FileExtension,
        LargestFiles,
        RecentlyAccessedFiles,
        LeastAccessedFiles,
        ErrorSummary,
        Summary = 240
    }
}
