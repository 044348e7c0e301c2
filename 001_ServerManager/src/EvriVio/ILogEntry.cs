using System;
using System.Linq;

namespace EvriVio
{
    /// <summary>
    /// Syslog facility codes 0 to 23.
    /// </summary>
    public enum Facility : byte
    {
        Kern = 0,
        User = 1,
        Mail = 2,
        Daemon = 3,
        Auth = 4,
        Syslog = 5,
        Lpr = 6,
        News = 7,
        Uucp = 8,
        Clock = 9,
        Auth10 = 10,
        Ftp = 11,
        Ntp = 12,
        Auth13 = 13,
        Auth14 = 14,
        Clock15 = 15,
        Local0 = 16,
        Local1 = 17,
        Local2 = 18,
        Local3 = 19,
        Local4 = 20,
        Local5 = 21,
        Local6 = 22,
        Local7 = 23
    }

    /// <summary>
    /// Syslog severities; lower numbers are more severe.
    /// </summary>
    public enum Priority : byte
    {
        Emergency = 0,
        Alert = 1,
        Critical = 2, // Errors that are blocking the application from doing useful work!
        Error = 3, // This includes assertion failures and critical errors that affect only a subsystem
        Warning = 4, // Undesired consequence happened, try again or workaround (user error)
        Notice = 5, // Little bit serious then information, but not so serious as Warning
        Info = 6, // Informational
        Debug = 7 // Everything else
    }

    /// <summary>
    /// Structure used to hold a syslog log.
    /// </summary>
    public interface ISyslogEntry
    {
        string Log { get; }
        Priority Priority { get; }
        Facility Facility { get; }
        string Application { get; }
        string ProcessId { get; }
        string MessageId { get; }
        string Data { get; }
        string Message { get; }
        DateTime DateTime { get; }
    }

    /// <summary>
    /// Structure used to hold an event log entry.
    /// </summary>
    public interface IEventLogEntry
    {
        string Log { get; }
        EventLogEntryType Level { get; }
        string Source { get; }
        string Category { get; }
        uint EventIdentifier { get; }
        /// <summary>
        /// A derived ID, not the raw event ID held in EventIdentifier.
        /// </summary>
        int EventId { get; } /* pseudo Event ID of a combination of EntryType + Source + EventID */
        string User { get; }
        byte[] Data { get; }
        ushort CategoryId { get; }
        string[] InsertionStrings { get; }
        uint RecordNumber { get; }
        string Message { get; }
        DateTime DateTime { get; }
    }

    /// <summary>
    /// Single-bit values, matching the Windows event log entry types.
    /// </summary>
    public enum EventLogEntryType
    {
        Error = 0x0001,
        Warning = 0x0002,
        Information = 0x0004,
        SuccessAudit = 0x0008,
        FailureAudit = 0x0010
    }

    /// <summary>
    /// Structure used to hold a text log.
    /// </summary>
    public interface ITextLogEntry
    {
        string Log { get; }
        string Message { get; }
        DateTime DateTime { get; }
    }

    public interface IGraphAuditLogEntry
    {
        string Log { get; }
        DateTime DateTime { get; }
        string Status { get; }
        string CorrelationId { get; }
        string MetaData { get; }
        string Message { get; }
        string Service { get; }
        string Category { get; }
        string Activity { get; }
        string User { get; }
        string IP { get; }
        string Application { get; }
        string Location { get; }
        string RiskType { get; }
        string RiskState { get; }
        string DetectionTimingType { get; }
        string RiskDetail { get; }
        string TokenIssuerType { get; }
    }

    /// <summary>
    /// This defines the valid data types in a trap.
    /// </summary>
    [Serializable]
    public enum SnmpDataTypes : byte
    {
        ObjectIdentifier = 0,
        String = 1,
        IPAddress = 2,
        Int32 = 3,
        UInt32 = 4,
        UInt64 = 5,
        TimeSpan = 6,
    }

    public interface ISnmpTrapEntry
    {
        string TrapOid { get; }
        string Oid { get; }
        SnmpDataTypes DataType { get; }
        string Value { get; }
        DateTime DateTime { get; }
    }
}

namespace ServerManagerLibrary
{
    /// <summary>
    /// Bit flags: InheritanceFlags covers the four inherit bits and AuditFlags the two access bits.
    /// </summary>
    [Flags]
    public enum AccessFlags : uint
    {
        None = 0,
        ObjectInherit = 0x00000001,
        ContainerInherit = 0x00000002,
        NoPropagateInherit = 0x00000004,
        InheritOnly = 0x00000008,
        InheritanceFlags = 0x0000000F,
        Inherited = 0x00000010,
        SuccessfulAccess = 0x00000040,
        FailedAccess = 0x00000080,
        AuditFlags = 0x000000C0
    }
}
