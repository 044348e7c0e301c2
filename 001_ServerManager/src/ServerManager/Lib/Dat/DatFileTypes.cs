/*
 * Byte tags for the program's data files, in three bands: configuration files 0 to 33, state files
 * 128 to 166 whose names all end in StateDat, and other files from 200. Each number is written
 * explicitly so that a stored tag keeps its meaning, and any new member needs an unused number
 * within 0 to 255.
 */
namespace ServerManager.Lib.Dat
{
  /// <summary>
  /// Casting an unlisted byte such as 205 to this enum gives an unnamed value instead of an error,
  /// so it matches no named case in a switch.
  /// </summary>
  public enum DatFileTypes : byte
  {
    /// <summary>
    /// Configuration band: 34 members, 0 to 33, with no gaps.
    /// </summary>
    ActionGroupsDat = 0,
    ActionsDat = 1,
    AutoConfigGroupsDat = 2,
    AutoConfigsDat = 3,
    CommonHtmlTemplatesDat = 4,
    DataProvidersDat = 5,
    DirectoryServicesDat = 6,
    EmailDat = 7,
    FilterGroupsDat = 8,
    FiltersDat = 9,
    HostGroupReportGroupLinksDat = 10,
    HostGroupReportLinksDat = 11,
    HostGroupsDat = 12,
    HostGroupTemplateGroupLinksDat = 13,
    HostGroupTemplateLinksDat = 14,
    HostReportGroupLinksDat = 15,
    HostReportLinksDat = 16,
    HostsDat = 17,
    HostTemplateGroupLinksDat = 18,
    HostTemplateLinksDat = 19,
    ReportGroupsDat = 20,
    ReportsDat = 21,
    ScheduleGroupsDat = 22,
    SchedulesDat = 23,
    TemplateGroupsDat = 24,
    TemplatesDat = 25,
    WebProxyDat = 26,
    WmiDat = 27,
    WebServerOutputDat = 28,
    SyslogServerDat = 29,
    MonitorGroupsDat = 30,
    MonitorHierarchyLinksDat = 31,
    SnmpServerDat = 32,
    HostTemplateExclusionLinksDat = 33,

    /// <summary>
    /// State band: starts at 128 (0x80) and runs through 166 with no gaps, 39 members.
    /// </summary>
    AutoConfigsStateDat = 128,
    BaseMonitorStateDat = 129,
    CpuStateDat = 130,
    DefragStateDat = 131,
    DirectoryCleanerStateDat = 132,
    DirectorySizeStateDat = 133,
    DirectoryWatcherStateDat = 134,
    DiskSpaceStateDat = 135,
    FileCountStateDat = 136,
    MemoryStateDat = 137,
    NtpStateDat = 138,
    PingStateDat = 139,
    ReportStateDat = 140,
    ServerMonitorStateDat = 141,
    SmartStateDat = 142,
    TempFilesStateDat = 143,
    ThroughputStateDat = 144,
    SnmpGetStateDat = 145,
    FileConsolidationStateDat = 146,
    EventLogConsolidationStateDat = 147,
    EventLogBackupStateDat = 148,
    EventLogMonitorStateDat = 149,
    SyslogConsolidationStateDat = 150,
    SyslogBackupStateDat = 151,
    SyslogMonitorStateDat = 152,
    LogRepositoryRetentionPolicyStateDat = 153,
    DnsblStateDat = 154,
    ProcessResourcesStateDat = 155,
    FileSizeStateDat = 156,
    TextLogConsolidationStateDat = 157,
    TextLogBackupStateDat = 158,
    TextLogMonitorStateDat = 159,
    IdleFileStateDat = 160,
    RegistryStateDat = 161,
    WindowsSslCertExpirationStateDat = 162,
    DigitalSignatureExpirationStateDat = 163,
    AccountLockoutStateDat = 164,
    SnmpTrapStateDat = 165,
    PerformanceCounterStateDat = 166,

    /// <summary>
    /// Remaining band: 200 to 204 in a row, then 208; 205 to 207 are unused.
    /// </summary>
    AccessPermissionsOptionsDat = 200,
    IpcServerGroupsDat = 201,
    IpcServersDat = 202,
    UserPreferencesDat = 203,
    MaintenanceDat = 204,
    FilterExportDat = 208
  }
}
