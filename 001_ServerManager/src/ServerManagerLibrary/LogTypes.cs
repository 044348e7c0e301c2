/*
 * Serializable byte enum of log sources numbered implicitly from None at 0 to Monitor at 10, with
 * All set apart at 255, the largest byte value.
 */
using System;

namespace ServerManagerLibrary
{
    [Serializable]
    public enum LogTypes : byte
    {
        None,
        EventLog,
        Syslog,
        TextLog,
        DirectoryService,
        GraphAuditLog,
        SnmpTrap,
        CSV,
        W3C,
        Audit,
        Monitor,
        All = 255
    }
}
