namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    /// <summary>
    /// The kind of an ACE (Win32_ACE.AceType, a uint32), with the values Windows gives them.
    /// </summary>
    public enum AccessType : uint
    {
        Allowed = 0,
        Denied = 1,
        Audit = 2
    }
}
