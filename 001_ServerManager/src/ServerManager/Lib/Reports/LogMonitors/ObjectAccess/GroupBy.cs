namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    /// <summary>
    /// How the object access report groups its rows; ObjectAccessReportCfg stores it as a byte.
    /// </summary>
    public enum GroupBy : byte
    {
        None,
        UserName,
        Object,
        Process,
        AccessMask
    }
}
