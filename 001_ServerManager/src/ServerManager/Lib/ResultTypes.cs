/*
 * Int result kinds numbered 0 to 53 with no gaps: Base 0, AutoConfig 1, Report 2, Monitor 3, then
 * the monitor kinds.
 */
using System;

namespace ServerManager.Lib
{
  public enum ResultTypes
  {
    Base = 0,

    AutoConfig = 1,
    Report = 2,
    
    Monitor = 3,
    Defrag = 4,
    /// <summary>
    /// Each member ending in Item equals its parent plus one and falls on an odd number, for
    /// example Defrag 4 and DefragItem 5, or IdleFile 52 and IdleFileItem 53.
    /// </summary>
    DefragItem = 5,
    DirectoryCleaner = 6,
    DirectoryCleanerItem = 7,
    DirectorySize = 8,
    DirectorySizeItem = 9,
    DirectoryWatcher = 10,
    DirectoryWatcherItem = 11,
    DiskSpace = 12,
    DiskSpaceItem = 13,
    FileCount = 14,
    FileCountItem = 15,
    FileSize = 16,
    FileSizeItem = 17,
    Smart = 18,
    SmartItem = 19,
    /// <summary>
    /// From Cpu 20 to Registry 27, each kind takes a single number with no Item member, and the
    /// parent and Item pairs resume at 28.
    /// </summary>
    Cpu = 20,
    Memory = 21,
    Ping = 22,
    Throughput = 23,
    SnmpGet = 24,
    SnmpTrap = 25,
    ProcessResources = 26,
    Registry = 27,
    WindowsSslCertExpiration = 28,
    WindowsSslCertExpirationItem = 29,
    DigitalSignatureExpiration = 30,
    DigitalSignatureExpirationItem = 31,
    AccountLockout = 32,
    AccountLockoutItem = 33,
    PerformanceCounter = 34,
    TempFiles = 35,
    FileConsolidation = 36,
    FileConsolidationItem = 37,
    EventLogConsolidation = 38,
    EventLogConsolidationItem = 39,
    EventLogBackup = 40,
    EventLogBackupItem = 41,
    EventLogMonitor = 42,
    EventLogMonitorItem = 43,
    LogRepositoryRetentionPolicy = 44,
    SyslogBackup = 45,
    SyslogConsolidation = 46,
    SyslogMonitor = 47,
    TextLogMonitor = 48,
    TextLogMonitorItem = 49,
    TextLogConsolidation = 50,
    TextLogConsolidationItem = 51,
    IdleFile = 52,
    IdleFileItem = 53
  }
}
