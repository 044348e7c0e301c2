/*
 * Share kinds; Special is the high bit, meant to be set on top of a base kind.
 */
using System;

namespace ServerManager.Lib.IO
{
    [Flags]
    public enum ShareType
    {
        Disk = 0x00000000,

        Printer = 0x00000001,

        Device = 0x00000002,

        IPC = 0x00000003,

        Special = unchecked((int)0x80000000)
    }
}
