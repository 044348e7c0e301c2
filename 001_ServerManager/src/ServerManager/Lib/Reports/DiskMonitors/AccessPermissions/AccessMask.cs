using System;
using System.Collections.Generic;

namespace ServerManager.Lib.Reports.DiskMonitors.AccessPermissions
{
    /// <summary>
    /// The access rights of a file system access mask, with the values Windows gives them (as in
    /// an ACE's AccessMask and the "Access Mask" of object access events). Stored as a uint.
    /// </summary>
    [Flags]
    public enum AccessMask : uint
    {
        Read = 0x1,
        Write = 0x2,
        Append = 0x4,
        ReadEA = 0x8,
        WriteEA = 0x10,
        Execute = 0x20,
        DeleteChild = 0x40,
        ReadAttributes = 0x80,
        WriteAttributes = 0x100,
        Delete = 0x10000,
        ReadControl = 0x20000,
        WriteDAC = 0x40000,
        WriteOwner = 0x80000,
        Synchronize = 0x100000,
        SystemSecurity = 0x1000000,
        MaximumAllowed = 0x2000000,
        GenericAll = 0x10000000,
        GenericExecute = 0x20000000,
        GenericWrite = 0x40000000,
        GenericRead = 0x80000000
    }

    public static class AccessMaskExtensions
    {
        /// <summary>The single rights set in the mask, in the order of their values.</summary>
        public static AccessMask[] GetFlags(this AccessMask mask)
        {
            List<AccessMask> flags = new List<AccessMask>();
            foreach (AccessMask flag in Enum.GetValues(typeof(AccessMask)))
            {
                if ((mask & flag) == flag)
                {
                    flags.Add(flag);
                }
            }
            return flags.ToArray();
        }
    }
}
