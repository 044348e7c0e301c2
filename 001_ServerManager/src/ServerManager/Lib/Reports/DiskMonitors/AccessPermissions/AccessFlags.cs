using System;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    /// <summary>
    /// The inheritance and audit flags of an ACE (Win32_ACE.AceFlags, a uint32), with the values
    /// Windows gives them.
    /// </summary>
    [Flags]
    public enum AccessFlags : uint
    {
        None = 0x0,
        ObjectInherit = 0x1,
        ContainerInherit = 0x2,
        NoPropagateInherit = 0x4,
        InheritOnly = 0x8,
        Inherited = 0x10,
        SuccessfulAccess = 0x40,
        FailedAccess = 0x80
    }
}
