namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// The monitor types. A template stores its type as a UInt16 ahead of its settings, so a member keeps its value.
    /// </summary>
    public enum TemplateTypes : ushort
    {
        None = 0,

        // Disk
        DiskSpace = 100,
        DirectorySize = 101,
        DirectoryWatcher = 102,
        DirectoryCleaner = 103,
        FileCount = 104,
        FileSize = 105,
        Smart = 106,
        TempFiles = 107,
        Defrag = 108,

        // Server and network
        Cpu = 200,
        Memory = 201,
        Process = 202,
        ProcessResources = 203,
        WindowsService = 204,
        Registry = 205,
        PerformanceCounter = 206,
        Ping = 207,
        Tcp = 208,
        Ftp = 209,
        Smtp = 210,
        Pop3 = 211,
        Imap = 212,
        Email = 213,
        Dns = 214,
        DomainExpiration = 215,
        SslCertExpiration = 216,
        WindowsSslCertExpiration = 217,
        DigitalSignatureExpiration = 218,
        ActiveDirectory = 219,
        AccountLockout = 220,
        SqlServer = 221,
        MySql = 222,
        Oracle = 223,
        Odbc = 224,
        SnmpTrap = 225,
        Http = 226,
        Dnsbl = 227,
        Ntp = 228,
        SnmpGet = 229,
        Throughput = 230,
        CreateProcess = 231,

        // Logs
        EventLogMonitor = 300,
        EventLogConsolidation = 301,
        EventLogBackup = 302,
        TextLogMonitor = 303,
        TextLogConsolidation = 304,
        IdleFile = 305,
        FileSizeMonitor = 306,
        FileConsolidation = 307,
        SyslogMonitor = 308,
        SyslogConsolidation = 309,
        SyslogBackup = 310,
        LogRepositoryRetentionPolicy = 311,

        /// <summary>Every type, where a control or a query takes no one type.</summary>
        All = 65535
    }
}
