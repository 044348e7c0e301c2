/*
 * Shared enum types, event delegate signatures and tick constants used across the library. Most
 * enums leave their values implicit, so each member's number is its position counted from zero.
 * Inserting or reordering members therefore changes which name any stored or transmitted number
 * refers to. Other enums pin explicit values, such as the S.M.A.R.T. attribute identifiers, the
 * DNS class codes and the network-resource constants. Several enums reuse member names with
 * different numbers, for example TemplateSubTypes and TemplateTypes, or ThrottlePeriodTypes and
 * TimeSpanUnitTypes, so converting between them has to go by name, not by casting.
 */
using System;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Byte values run from None = 0 in declaration order with no gaps, e.g. Task = 1,
    /// SqlServerTask = 3, PingMonitor = 36, PowerShell = 60; All is fixed at 255, the byte maximum,
    /// so 194 more members can be appended before colliding with it.
    /// </summary>
    [Serializable]
    public enum TemplateSubTypes : byte
    {
        None,
        Task,
        NtpFunction,
        SqlServerTask,
        //Consolidation
        EventLogConsolidation,
        SyslogConsolidation,       
        TextLogConsolidation,
        CsvConsolidation,
        W3CConsolidation,
        GraphAuditLogConsolidation,
        SnmpTrapConsolidation,
        //Monitor
        EventLogMonitor,
        SyslogMonitor,
        TextLogMonitor,
        CsvMonitor,
        WC3Monitor,
        GraphAuditLogMonitor,
        SnmpTrapMonitor,
        LogEntryRetention,
        //Backup
        EventLogBackup,
        TextLogBackup,
        //System
        CpuMonitor,
        MemoryMonitor,
        AccountLockoutMonitor,
        ProcessMonitor,
        ServiceMonitor,
        RegistryMonitor,
        //FileSystem
        DiskSpaceMonitor,
        DiskSpaceSharesMonitor,
        DirectorySizeMonitor,
        SmartMonitor,
        DefragFunction,
        DirectoryWatcherMonitor,
        DirectoryCleaner,
        FileMonitor,
        //Retention
        DeleteTempFiles,
        //Network
        PingMonitor,
        SSLCertificateMonitor,
        WindowsSSLCertificateMonitor,
        DigitalSignatureMonitor,
        DNSBLMonitor,
        //Protocol
        FileConsolidation,
        LogonMonitor,
        SnmpGetMonitor,
        FileIntegrityMonitor,
        ImapMonitor,
        Pop3Monitor,
        SmtpMonitor,
        EmailMonitor,
        TcpPortMonitor,
        DnsMonitor,
        LdapMonitor,
        DatabaseMonitor,
        DomainExpirationMonitor,
        TRMonitor,
        PerformanceCounterMonitor,
        HttpMonitor,
        ADUserValueMonitor,
        ADUserIntegrityMonitor,
        SshMonitor,
        //Misc
        PowerShell,
        All = 255
    }


    /// <summary>
    /// Backed by ushort with explicit numbers in ranges: the first four are 0–3, NtpFunction is
    /// 100, log types 1000–1005, system monitors 1011–1016 plus AccountLockoutMonitor at 2008,
    /// file-system types 3000–3003 and 990–999, network and misc types 4000–4024, and All is 65535,
    /// the ushort maximum.
    /// </summary>
    [Serializable]
    public enum TemplateTypes : ushort
    {
        /// <summary>
        /// Only None = 0 and Task = 1 share a number with TemplateSubTypes; e.g.
        /// TemplateSubTypes.SqlServerTask is 3, which cast to this enum gives SqlServerTaskAgent,
        /// not SqlServerTask = 2.
        /// </summary>
        None,
        Task,
        SqlServerTask,
        SqlServerTaskAgent,

        NtpFunction = 100,

        //Consolidation
        LogConsolidation = 1000,
        LogEntryRetention = 1001,
        LogMonitor = 1002,
        LogBackup = 1003,
        LogConsolidationAgent = 1004,
        LogMonitorAgent = 1005,

        //System
        CpuMonitor = 1011,
        MemoryMonitor = 1012,
        LogonMonitor = 1013,
        ServiceMonitor = 1014,
        ProcessMonitor = 1015,
        RegistryMonitor = 1016,        
        AccountLockoutMonitor = 2008,

        //FileSystem
        DiskSpaceMonitor = 3000,
        SmartMonitor = 3001,
        DefragFunction = 3002,
        DiskSpaceSharesMonitor = 3003,
        /// <summary>
        /// These count down from FileConsolidation = 999 to DirectorySizeMonitorAgent = 990, so
        /// they sit numerically below LogConsolidation = 1000 although they are listed after it.
        /// </summary>
        FileConsolidation = 999,
        FileIntegrityMonitor = 998,
        DirectorySizeMonitor = 997,
        DirectoryWatcherMonitor = 996,
        DirectoryCleaner = 995,
        FileMonitor = 994,
        DeleteTempFiles = 993,
        FileIntegrityMonitorAgent = 992,
        FileMonitorAgent = 991,
        DirectorySizeMonitorAgent = 990,

        //Network
        PingMonitor = 4000,
        SSLCertificateMonitor = 4001,
        WindowsSSLCertificateMonitor = 4002,
        DigitalSignatureMonitor = 4003,
        DNSBLMonitor = 4004,
        SnmpGetMonitor = 4005,
        SnmpTrapMonitor = 4006,
        SnmpTrapConsolidation = 4007,
        ImapMonitor = 4008,
        Pop3Monitor = 4009,
        SmtpMonitor = 4010,
        EmailMonitor = 4011,
        TcpPortMonitor = 4012,
        DnsMonitor = 4013,
        LdapMonitor = 4014,
        DatabaseMonitor = 4015,
        DomainExpirationMonitor = 4016,
        TRMonitor = 4017,
        PerformanceCounterMonitor = 4018,
        HttpMonitor = 4019,
        ADUserValueMonitor = 4020,
        ADUserIntegrityMonitor = 4021,
        SshMonitor = 4022,

        //Misc
        PowerShell = 4023,
        PowerShellAgent = 4024,

        All = 65535
    }
    
    
    /// <summary>
    /// Explicit values are not in key-size order: AES256 = 2 precedes AES128 = 3 and AES192 = 4, so
    /// comparing numbers does not rank key length.
    /// </summary>
    [Serializable]  
    public enum PrivacyMethodTypes : byte
    {
        NONE = 0,
        DES = 1,
        AES256 = 2,
        AES128 = 3,
        AES192 = 4
    }
    
    /// <summary>
    /// Int values follow the DNS class codes, with Any = 0xFF (255) matching every class in a
    /// query.
    /// </summary>
    public enum QuestionClass : int
    {
        IN = 0x0001,
        CS = 0x0002,
        CH = 0x0003,
        HS = 0x0004,
        Any = 0x00FF,
    }

    /// <summary>
    /// Byte command codes 0–13; INIT, READ_PAGE, READ_LAST_PAGE and FIND each have a matching
    /// _COMPLETE code, e.g. READ_PAGE = 7 and READ_PAGE_COMPLETE = 8, while START_TAIL, STOP_TAIL
    /// and GOTO have none.
    /// </summary>
    public enum ReaTimeTextLogCmds : byte
    {
        IDLE,
        INIT,
        INIT_STATUS,
        INIT_COMPLETE,
        START_TAIL,
        ENTRIES_RECEIVED,
        STOP_TAIL,

        READ_PAGE,
        READ_PAGE_COMPLETE,
        READ_LAST_PAGE,
        READ_LAST_PAGE_COMPLETE,

        GOTO,
        FIND,
        FIND_COMPLETE,
    }

    public enum ReadMethodTypes : byte
    {
        Bof,
        Eof,
        All
    }

    /// <summary>
    /// Handlers receive the report's numeric id with the NodeModel of the affected child; the
    /// deleted-item delegate below has the same shape.
    /// </summary>
    public delegate void ReportChildItemCreatedEventDelegate(uint reportId, NodeModel childModel);

    public delegate void ReportChildItemDeletedEventDelegate(uint reportId, NodeModel childModel);

    /// <summary>
    /// None through Siem take 0–20 in order; Summary and All are pinned at 240 and 255, so appended
    /// members continue from 21 without collision while they stay below 240.
    /// </summary>
    public enum ReportTypes : byte
    {
        None,
        EventLog,
        Syslog,
        ADAccountLockout,
        EvtAccountLockout,       
        AccountManagement,
        SecurityGroupManagement,
        NewAccounts,
        FailedLogons,
        SuccessLogons,
        LogonSessions,
        ObjectAccess,
        TextLog,
        GraphAuditLog,
        HostInventory,
        SnmpTraps,
        HashCheck,
        DuplicateFiles,
        SortedFiles,
        PermissionFiles,
        Siem,
        Summary=240,
        All=255,
    }

    /// <summary>
    /// Values run Disabled = 0 to Idle = 7; OK = 2, Warning = 4, Critical = 5 and Error = 6 rise
    /// with severity, but Idle sits above Error, so comparing states by number alone does not rank
    /// severity.
    /// </summary>
    public enum ResultState : byte
    {
        Disabled,
        Initialized,
        OK,
        Cancelled,
        Warning,
        Critical,
        Error,
        Idle
    }

    /// <summary>
    /// Int values are positional from Base = 0, underscore-prefixed members included, so each
    /// member keeps its number only while nothing is inserted or removed ahead of it; e.g. Monitor
    /// is 3 because Base, AutoConfig and Report precede it.
    /// </summary>
    public enum ResultTypes : int
    {
        Base,
        AutoConfig,
        Report,
        Monitor,
        _Defrag,
        _DefragItem,
        DirectoryCleaner,
        DirectoryCleanerItem,
        DirectorySizeMonitor,
        DirectorySizeItem,
        DirectoryWatcherMonitor,
        DirectoryWatcherItem,
        DiskSpaceMonitor,
        DiskSpaceItem,
        _FileCount,
        _FileCountItem,
        FileMonitor,
        FileItem,
        _Smart,
        _SmartItem,

        CpuMonitorLegacy,
        MemoryMonitorLegacy,

        PingMonitor,
        TRMonitor,
        SnmpGetMonitor,
        SnmpTrapMonitor,
        ProcessResources,
        Registry,
        WindowsSSLCertificateMonitor,
        WindowsSSLCertficateMonitorItem,
        DigitalSignatureMonitor,
        DigitalSignatureMonitorItem,
        AccountLockoutMonitor,
        AccountLockoutMonitorItem,
        PerformanceCounterMonitor,
        DeleteTempFiles,
        FileConsolidation,
        FileConsolidationItem,
        EventLogConsolidation,
        EventLogConsolidationItem,
        EventLogBackup,
        EventLogBackupItem,
        EventLogMonitor,
        EventLogMonitorItem,
        SyslogBackup,
        SyslogConsolidation,
        SyslogMonitor,
        TextLogMonitor,
        TextLogMonitorItem,
        TextLogConsolidationItem,
        IdleFile,
        IdleFileItem,
        KeyCollection,
        KeyItem,

        _CpuMonitorItem,
        GraphAuditLogMonitor,
        GraphAuditLogMonitorItem,
        GraphAuditLogConsolidation,
        GraphAuditLogConsolidationItem,

        TextLogBackup,
        TextLogBackupItem,

        SSLCertificateMonitor,
        LogRetention,
        EventLogRetentionItem,
        TextLogRetentionItem,
        GraphAuditLogRetentionItem,
        SyslogRetentionItem,
        LogonMonitor,
        SnmpTrapItem,
        SnmpTrapConsolidation,
        FileIntegrityMonitor,
        FileIntegrityMonitorItem,

        Win32ProcessMonitor,
        DatabaseMonitor,

        ADUserIntegrityMonitorItem,
        _CpuMonitor,
        MemoryMonitor,
        LogonDownloadMonitor,
        FileNameItem,
        CpuMonitor2,
        TcpPortItem
    }

    public enum RuleTypes : byte
    {
        Default,
        Frequency,
        Proximity,
        ColumnFrequency
    }

    public delegate void SaveAsCompleteEventDelegate(SaveAsModel model);

    public enum SaveOptions : byte
    {
        Overwrite,
        Backup,
        Append
    }

    [Serializable]
    public enum ScheduleTypes : byte
    {
        Fixed,
        Range,
        RealTime
    }

    public enum SelectPosition
    {
        Top,
        Bottom
    }
   
    /// <summary>
    /// The level arrives as a raw byte rather than an enum, so handlers get whatever numeric level
    /// the raiser passes.
    /// </summary>
    public delegate void ServerLogAppendedEventDelegate(byte level, string message);

    public enum ShrinkActionTypes : byte
    {
        Default,
        Size,
        Empty
    }

    public enum ShrinkFileTypes : byte
    {
        Data,
        Log
    }

    public enum ShrinkTypes : byte
    {
        Database,
        File
    }
 
    /// <summary>
    /// Bytes through GB take 0–3 in ascending size, but Percent is 4 and TB is 5, so a unit's
    /// number cannot serve as a power of 1024 beyond GB, and Percent is a ratio, not a size.
    /// </summary>
    [Serializable]
    public enum SizeThresholdUnitTypes : byte
    {
        Bytes,
        KB,
        MB,
        GB,
        Percent,
        TB
    }
    //https://en.wikipedia.org/wiki/S.M.A.R.T.
    public enum SmartAttributeTypes : byte
    {
        /// <summary>
        /// Each value is the standard S.M.A.R.T. attribute identifier rather than a position, so
        /// the list has gaps (13 jumps to 22, 22 to 170) and None = 0 marks no attribute.
        /// </summary>
        None = 0,
        ReadErrorRate = 1,
        ThroughputPerformance = 2,
        SpinUpTime = 3,
        StartStopCount = 4,
        ReallocatedSectorsCount = 5,
        ReadChannelMargin = 6,
        SeekErrorRate = 7,
        SeekTimePerformance = 8,
        PowerOnHoursCount = 9,
        SpinRetryCount = 10,
        CalibrationRetryCount = 11,
        PowerCycleCount = 12,
        SoftReadErrorRate = 13,
        CurrentHeliumLevel = 22,
        AvailableReservedSpace = 170,
        SSDProgramFailCount = 171,
        SSDEraseFailCount = 172,
        SSDWearLevelingCount = 173,
        UnexpectedPowerLossCount = 174,
        PowerLossProtectionFailure = 175,
        EraseFailCount = 176,
        WearRangeDelta = 177,
        UsedReservedBlockCount = 178,
        UsedReservedBlockCountTotal = 179,
        UnusedReservedBlockCountTotal = 180,
        ProgramFailCountTotal = 181,
        /// <summary>
        /// The suffix is 182 written in hexadecimal and keeps this name distinct from
        /// EraseFailCount = 176.
        /// </summary>
        EraseFailCount_0xB6 = 182,
        SATADownShiftErrorCount = 183,
        EndToEndError = 184,
        HeadStability = 185,
        InducedOpVibrationDetection = 186,
        ReportedUncorrectableErrors = 187,
        CommandTimeout = 188,
        HighFlyWrites = 189,
        AirflowTemperature = 190,
        GSenseErrorRate = 191,
        PowerOffRetractCount = 192,
        LoadCycleCount = 193,
        TemperatureCelsius = 194,
        HardwareECCRecovered = 195,
        ReallocationEventCount = 196,
        CurrentPendingSectorCount = 197,
        UncorrectableSectorCount = 198,
        UltraDMACRCErrorCount = 199,
        MultiZoneErrorRate = 200,
        TACounterDetected = 201,
        DataAddressMarkErrors = 202,
        RunOutCancel = 203,
        SoftECCCorrection = 204,
        ThermalAsperityRate = 205,
        FlyingHeight = 206,
        SpinHighCurrent = 207,
        SpinBuzz = 208,
        OfflineSeekPerformance = 209,
        VibrationDuringWriteMaxtor = 210,
        VibrationDuringWrite = 211,
        ShockDuringWrite = 212,
        DiskShift = 220,
        /// <summary>
        /// GsenseErrorRate (221) and GSenseErrorRate (191) differ only in letter case; C# treats
        /// them as separate members, but a case-insensitive name lookup cannot tell them apart.
        /// </summary>
        GsenseErrorRate = 221,
        LoadedHours = 222,
        Load_UnloadRetryCount = 223,
        LoadFriction = 224,
        Load_UnloadCycleCount = 225,
        LoadInTime = 226,
        TorqueAmplificationCount = 227,
        PowerOffRetractCycle = 228,
        GMRHeadAmplitude = 230,
        Temperature = 231,
        EnduranceRemaining = 232,
        PowerOnHours = 233,
        AverageEraseCountAndMaximumEraseCount = 234,
        GoodBlockCountAndSystemFreeBlockCount = 235,
        HeadFlyingHours = 240,
        TotalLBAsWritten = 241,
        TotalLBAsRead = 242,
        TotalLBAsWrittenExpanded = 243,
        TotalLBAsReadExpanded = 244,
        NANDWrites = 249,
        ReadErrorRetryRate = 250,
        MinimumSparesRemaining = 251,
        FreeFallProtection = 254,
    }

    public enum SmsTypes : byte
    {
        Clickatell,
        ISMSNetAU,
        CDYNE,
        Twilio,
    }

    public delegate void SnmpTrapReceivedEventDelegate(uint id, string trapOid, SnmpTrapEntry[] entries);

    public delegate void SnmpTrapServerUpdatedEventDelegate(SnmpTrapServerModel model);
    
    [Serializable]
    public enum SnmpVersionTypes : byte
    {
        V1,
        V2,
        V2U,
        V3
    }

    public delegate void SoundActionEventDelegate(byte[] fileContents);

    public delegate void SshResponseEventDelegate(uint id, string line);

    /// <summary>
    /// One MonitorStatusModel travels with the whole keyIds array, so a single call reports the
    /// same status for several keys.
    /// </summary>
    public delegate void StateUpdatedEventDelegate(uint[] keyIds, MonitorStatusModel status);

    [Serializable]
    public enum SummaryReportGroupByTypes : byte
    {
        Host,
        Template,
        TemplateType
    }
    
    public delegate void SyslogEntriesReceivedEventDelegate(uint id, SyslogEntry[] entries);

    public delegate void SyslogServerUpdatedEventDelegate(SyslogServerModel model);

    public enum TREncryptionMode : int
    {
        None,
        Implicit,
        Explicit,
        Auto
    }
    
    /// <summary>
    /// Flag bits combine with bitwise OR: ALL = 15 is CRLF | CR | LF | Null (1 + 2 + 4 + 8), and CR
    /// | LF gives 6, a different value from CRLF = 1.
    /// </summary>
    [Flags]
    public enum TcpSyslogMessageDelimiters : byte
    {
        CRLF=1,
        CR=2,
        LF=4,
        Null=8,
        ALL=15
    }

    public enum TempDirectoryTypes : int
    {
        System,
        User,
        InternetExplorer
    }

    public delegate void TemplateChildItemUpdatedDelegate(uint templateId, NodeModel childModel);

    /// <summary>
    /// Triggers combine as bits, e.g. TextLogEntry | Size = 5; None = 0 is the empty set, and no
    /// member names all four bits together, which would be 15.
    /// </summary>
    [Flags]
    public enum TextLogMonitorTriggerTypes : byte
    {
        None=0,
        TextLogEntry=1,
        Idle=2,
        Size=4,
        DeltaSize=8
    }

    /// <summary>
    /// Int values run from Default = 0 to Black = 20 in declaration order.
    /// </summary>
    public enum ThemeTypes : int
    {
        Default,
        Red,
        Pink,
        Purple, 
        DeepPurple, 
        Indigo, 
        Blue, 
        LightBlue, 
        Cyan, 
        Teal, 
        Green, 
        LightGreen, 
        Lime, 
        Yellow, 
        Amber, 
        Orange, 
        DeepOrange, 
        Brown, 
        Grey, 
        BlueGrey, 
        Black
    }

    /// <summary>
    /// Seconds is 0 here but 1 in TimeSpanUnitTypes, which puts Milliseconds first, so casting
    /// between the two shifts by one unit, e.g. Minutes (1) becomes Seconds.
    /// </summary>
    public enum ThrottlePeriodTypes : byte
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }

    public enum TimeSpanUnitTypes : byte
    {
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days
    }

    public enum ToolItemDockSide : int
    {
        Left,
        Top,
        Right,
        Bottom,
    }

    public enum ToolItemState : int
    {
        Docked,
        Document,
        AutoHide,
    }

    /// <summary>
    /// Units rise in magnitude from bps = 0 to Tbps = 4, one step per member.
    /// </summary>
    public enum TransferRateUnitTypes : byte
    {
        bps,
        kbps,
        Mbps,
        Gbps,
        Tbps
    }

    public delegate void TreeUpdated();

    /// <summary>
    /// ok, warning and critical take 0–2, which do not match the numbers of OK, Warning and
    /// Critical in ResultState (2, 4, 5).
    /// </summary>
    [Serializable]
    public enum TriggerLevelTypes : byte
    {
        ok,
        warning,
        critical
    }

    public enum TruncateOptionTypes : byte
    {
        Remove,
        Archive
    }

    /// <summary>
    /// TICKS_PER_SECOND is 10,000,000 because a DateTime or TimeSpan tick is 100 nanoseconds; the
    /// others are products of it, e.g. a minute is 600,000,000 ticks, a day 864,000,000,000 and a
    /// week 6,048,000,000,000, all well inside Int64. As consts they are compiled into each caller,
    /// so changing one needs dependents rebuilt.
    /// </summary>
    public static class TicksHelper
    {
        public const Int64 TICKS_PER_SECOND = 10000000;
        public const Int64 TICKS_PER_30_SECONDS = TICKS_PER_SECOND * 30;
        public const Int64 TICKS_PER_MINUTE     = TICKS_PER_SECOND * 60;     
        public const Int64 TICKS_PER_HOUR       = TICKS_PER_MINUTE * 60;
        public const Int64 TICKS_PER_DAY        = TICKS_PER_HOUR   * 24;
        public const Int64 TICKS_PER_WEEK       = TICKS_PER_DAY    *  7;        
    }

    /// <summary>
    /// Percent is the only member, so its value and the enum's default are both 0.
    /// </summary>
    public enum UnitPercentTypes : byte
    {
        Percent
    }

    /// <summary>
    /// Int values follow the Win32 WNet resource scope, type and usage constants used when
    /// enumerating network resources.
    /// </summary>
    public enum WNetRscScope : int
    {
        Connected = 1,
        GlobalNet = 2,
        Remembered = 3,
        Recent = 4,
        Context = 5
    }

    public enum WNetRscType : int
    {
        Any = 0,
        Disk = 1,
        Print = 2,
        Reserved = 8,
        /// <summary>
        /// -1 is the int with every bit set, the signed form of an all-ones unsigned constant.
        /// </summary>
        Unknown = -1
    }

    /// <summary>
    /// All = 0x13 is Connectable | Container | Attached (1 + 2 + 16 = 19); without a [Flags]
    /// attribute such combinations still work bitwise, but ToString prints an unnamed mix such as 3
    /// as a bare number.
    /// </summary>
    public enum WNetRscUsage : int
    {
        Any = 0,
        Connectable = 1,
        Container = 2,
        NoLocalDevice = 4,
        Sibling = 8,
        Attached = 0x10,
        All = 0x13,
        /// <summary>
        /// -2147483648 is int.MinValue, the signed reading of the high bit 0x80000000.
        /// </summary>
        Reserved = -2147483648
    }
}
