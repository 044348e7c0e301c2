/*
 * Builds the concrete ResultModel subclass for a result type: empty, empty with a key, copied from
 * a serialized record, or read from a binary stream. Each overload dispatches on a ResultTypes
 * value through its own switch. Every type in the parameterless switch maps to the same class in
 * the reader switch, and every keyed case matches both, so a new type needs an entry in each
 * switch that should accept it. The keyed overload falls back to the parameterless one for types
 * without a keyed constructor, and the SResultModel overloads use only the record's Type to choose
 * the class. No state is shared between calls; each call returns a new object.
 */
namespace ServerManagerLibrary
{
    /// <summary>
    /// Factory to create result records based on the specific type of
    /// result
    /// </summary>
    public static class ResultFactory
    {
        /// <summary>
        /// Create a ResultModel from a serialized version.  Keys are not assigned.
        /// </summary>
        /// <param name="target">Serialized result</param>
        /// <returns>ResultModel</returns>
        public static ResultModel Create(SResultModel target)
        {
            // The target's Type alone picks the class, giving an empty instance of the right
            // subclass whose contents are filled next. If Type has no case in the parameterless
            // switch, NotImplementedException is thrown before anything is copied.
            ResultModel rm = Create(target.Type);
            // Copy fills the new object from the embedded ResultModel, so the caller gets a
            // separate instance of the specific subclass rather than target.ResultModel itself,
            // and the key is still left unassigned as the summary states.
            rm.Copy(target.ResultModel);
            return rm;
        }

        /// <summary>
        /// Only target.Type is used here; the rest of target is ignored and the body comes from br.
        /// Unlike the overload above, this one accepts CpuMonitorLegacy, MemoryMonitorLegacy and
        /// ADUserIntegrityMonitorItem, because only the reader switch has cases for them.
        /// </summary>
        public static ResultModel Create(SResultModel target, System.IO.BinaryReader br)
        {
            // The chosen constructor reads from br at its current position, so the stream must
            // already sit at the start of this record's data, after anything that held the type.
            return Create(target.Type, br);
        }

        // keys are not assigned
        public static ResultModel Create(ResultTypes type)
        {
            // Types that share a generic class are grouped so their cases fall through to one
            // return; C# rejects duplicate case labels, so a type can appear in only one group.
            switch (type)
            {
                // These four types all become a plain ResultModel with no subclass-specific data.
                case ResultTypes.Base:
                case ResultTypes.AutoConfig:
                case ResultTypes.Report:
                case ResultTypes.Monitor:
                    return new ResultModel();

                // These parent types all produce a BaseCollectionResultModel, so the created
                // object's class does not tell, for example, an EventLogBackup result from a
                // KeyCollection one.
                case ResultTypes.WindowsSSLCertificateMonitor:
                case ResultTypes.EventLogConsolidation:
                case ResultTypes.EventLogBackup:
                case ResultTypes.EventLogMonitor:
                case ResultTypes.KeyCollection:
                case ResultTypes.GraphAuditLogMonitor:
                case ResultTypes.GraphAuditLogConsolidation:
                    return new BaseCollectionResultModel();

                // SnmpTrapMonitor is the only type in this switch built as the list-based
                // collection.
                case ResultTypes.SnmpTrapMonitor:
                    return new BaseListCollectionResultModel();

                // Item types that share BaseKeyResultModel; here they get no key, whereas the
                // keyed overload passes the key to the constructor.
                case ResultTypes.EventLogBackupItem:
                case ResultTypes.KeyItem:
                case ResultTypes.LogonMonitor:
                    return new BaseKeyResultModel();

                // File-based items share BaseFileResultModel; as above, no key is given on this
                // path.
                case ResultTypes.TextLogBackupItem:
                case ResultTypes.FileNameItem:
                    return new BaseFileResultModel();

                // From here on each type maps to its own dedicated class, mostly named after the
                // type.
                case ResultTypes.EventLogRetentionItem: return new EventLogRetentionResultModel();
                case ResultTypes.GraphAuditLogRetentionItem: return new GraphAuditLogRetentionResultModel();
                case ResultTypes.SyslogRetentionItem: return new SyslogRetentionResultModel();
                case ResultTypes.TextLogRetentionItem: return new TextLogRetentionResultModel();
                case ResultTypes.SyslogMonitor: return new SyslogMonitorResultModel();
                case ResultTypes.SyslogConsolidation: return new SyslogConsolidationResultModel();
                case ResultTypes.EventLogConsolidationItem: return new EventLogConsolidationItemResultModel();
                case ResultTypes.EventLogMonitorItem:
                    return new EventLogMonitorItemResultModel();
                case ResultTypes.TextLogMonitor: return new TextLogMonitorResultModel();
                case ResultTypes.TextLogConsolidationItem: return new TextLogConsolidationItemResultModel();
                case ResultTypes.TextLogMonitorItem:
                    return new TextLogMonitorItemResultModel();
                case ResultTypes.TextLogBackup: return new TextLogBackupResultModel();
                case ResultTypes.GraphAuditLogConsolidationItem: return new GraphAuditLogConsolidationItemResultModel();
                case ResultTypes.GraphAuditLogMonitorItem:
                    return new GraphAuditLogMonitorItemResultModel();
                case ResultTypes.AccountLockoutMonitor: return new AccountLockoutMonitorResultModel();
                case ResultTypes.AccountLockoutMonitorItem: return new AccountLockoutMonitorItemResultModel();
                // CpuMonitor2 builds CpuMonitorResultModel; CpuMonitorLegacy has no case in this
                // switch.
                case ResultTypes.CpuMonitor2: return new CpuMonitorResultModel();
                case ResultTypes.MemoryMonitor:
                    return new MemoryMonitorResultModel();
                case ResultTypes.DiskSpaceMonitor:
                    return new DiskSpaceMonitorResultModel();
                case ResultTypes.DiskSpaceItem:
                    return new DiskSpaceMonitorItemResultModel();
                case ResultTypes.DigitalSignatureMonitor: return new DigitalSignatureMonitorResultModel();
                case ResultTypes.DigitalSignatureMonitorItem:
                    return new DigitalSignatureMonitorItemResultModel();
                case ResultTypes.DirectoryCleaner:
                    return new DirectoryCleanerResultModel();
                case ResultTypes.DirectoryCleanerItem:
                    return new DirectoryCleanerItemResultModel();
                case ResultTypes.DirectorySizeMonitor: return new DirectorySizeMonitorResultModel();
                case ResultTypes.DirectorySizeItem:
                    return new DirectorySizeMonitorItemResultModel();
                case ResultTypes.DirectoryWatcherMonitor: return new DirectoryWatcherMonitorResultModel();
                case ResultTypes.DirectoryWatcherItem:
                    return new DirectoryWatcherMonitorItemResultModel();
                case ResultTypes.FileConsolidation: return new FileConsolidationResultModel();
                case ResultTypes.FileConsolidationItem:
                    return new FileConsolidationItemResultModel();
                case ResultTypes.FileIntegrityMonitor:
                    return new FileIntegrityMonitorResultModel();
                case ResultTypes.FileIntegrityMonitorItem:
                    return new FileIntegrityMonitorItemResultModel();
                case ResultTypes.FileMonitor:
                    return new FileMonitorResultModel();
                case ResultTypes.FileItem:
                    return new FileMonitorItemResultModel();
                case ResultTypes.DeleteTempFiles:
                    return new DeleteTempFilesResultModel();
                case ResultTypes.PingMonitor:
                    return new PingMonitorResultModel();
                case ResultTypes.WindowsSSLCertficateMonitorItem:
                    return new WindowsSSLCertificateMonitorItemResultModel();
                case ResultTypes.SSLCertificateMonitor:
                    return new SSLCertificateMonitorResultModel();
                case ResultTypes.LogonDownloadMonitor:
                    return new LogonDownloadMonitorResultModel();
                case ResultTypes.SnmpGetMonitor:
                    return new SnmpGetMonitorResultModel();
                case ResultTypes.SnmpTrapItem:
                    return new SnmpTrapMonitorItemResultModel();
                case ResultTypes.SnmpTrapConsolidation:
                    return new SnmpTrapConsolidationResultModel();
                case ResultTypes.Win32ProcessMonitor:
                    return new Win32ProcessMonitorResultModel();
                case ResultTypes.DatabaseMonitor:
                    return new DatabaseMonitorResultModel();
                case ResultTypes.TRMonitor:
                    return new TRMonitorResultModel();
                case ResultTypes.PerformanceCounterMonitor:
                    return new PerformanceCounterMonitorResultModel();
                // TcpPortItem builds TcpPortMonitorResultModel, the same class in all three
                // switches.
                case ResultTypes.TcpPortItem:
                    return new TcpPortMonitorResultModel();
            }
            // Reached for every type without a case above, including CpuMonitorLegacy,
            // MemoryMonitorLegacy and ADUserIntegrityMonitorItem, which only the reader overload
            // can build; callers passing those types here get NotImplementedException.
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Creates an empty result whose key is set at construction when the type's class supports
        /// it. For example, Create(ResultTypes.KeyItem, "k1") returns new BaseKeyResultModel("k1"),
        /// while Create(ResultTypes.MemoryMonitor, "k1") falls through to the parameterless
        /// overload and the key is dropped.
        /// </summary>
        public static ResultModel Create(ResultTypes type, string key)
        {
            // Only types whose classes are built with a key are listed, and each maps to the same
            // class as in the other two switches, so a keyed object and an unkeyed one of the same
            // type differ only in the key.
            switch (type)
            {
                // EventLogBackupItem, KeyItem and LogonMonitor share BaseKeyResultModel, matching
                // their grouping in the parameterless switch.
                case ResultTypes.EventLogBackupItem:
                case ResultTypes.KeyItem:
                case ResultTypes.LogonMonitor:
                    return new BaseKeyResultModel(key);
                case ResultTypes.TextLogBackupItem:
                case ResultTypes.FileNameItem:
                    return new BaseFileResultModel(key);
                case ResultTypes.EventLogRetentionItem: return new EventLogRetentionResultModel(key);
                case ResultTypes.GraphAuditLogRetentionItem: return new GraphAuditLogRetentionResultModel(key);
                case ResultTypes.SyslogRetentionItem: return new SyslogRetentionResultModel(key);
                case ResultTypes.TextLogRetentionItem: return new TextLogRetentionResultModel(key);
                case ResultTypes.EventLogConsolidationItem: return new EventLogConsolidationItemResultModel(key);
                case ResultTypes.EventLogMonitorItem:
                    return new EventLogMonitorItemResultModel(key);
                case ResultTypes.TextLogConsolidationItem: return new TextLogConsolidationItemResultModel(key);
                case ResultTypes.TextLogMonitorItem:
                    return new TextLogMonitorItemResultModel(key);
                case ResultTypes.GraphAuditLogConsolidationItem: return new GraphAuditLogConsolidationItemResultModel(key);
                case ResultTypes.GraphAuditLogMonitorItem:
                    return new GraphAuditLogMonitorItemResultModel(key);
                case ResultTypes.AccountLockoutMonitorItem: return new AccountLockoutMonitorItemResultModel(key);
                case ResultTypes.DiskSpaceItem: return new DiskSpaceMonitorItemResultModel(key);
                case ResultTypes.DigitalSignatureMonitorItem:
                    return new DigitalSignatureMonitorItemResultModel(key);
                case ResultTypes.DirectoryCleanerItem: return new DirectoryCleanerItemResultModel(key);
                case ResultTypes.DirectorySizeItem:
                    return new DirectorySizeMonitorItemResultModel(key);
                case ResultTypes.DirectoryWatcherItem: return new DirectoryWatcherMonitorItemResultModel(key);
                case ResultTypes.FileConsolidationItem: return new FileConsolidationItemResultModel(key);
                case ResultTypes.FileIntegrityMonitorItem: return new FileIntegrityMonitorItemResultModel(key);
                case ResultTypes.FileItem:
                    return new FileMonitorItemResultModel(key);
                case ResultTypes.WindowsSSLCertficateMonitorItem: return new WindowsSSLCertificateMonitorItemResultModel(key);
                // LogonDownloadMonitor is the only non-item type in this switch that accepts a
                // key.
                case ResultTypes.LogonDownloadMonitor:
                    return new LogonDownloadMonitorResultModel(key);
                case ResultTypes.SnmpTrapItem:
                    return new SnmpTrapMonitorItemResultModel(key);
                case ResultTypes.TcpPortItem:
                    return new TcpPortMonitorResultModel(key);
            }
            // Any type not listed gets an unkeyed instance and the key argument is silently
            // discarded; an unsupported type still throws NotImplementedException from there.
            return Create(type);
        }

        /// <summary>
        /// Reads one result body from br into the class chosen by type. For example,
        /// Create(ResultTypes.Base, br) returns new ResultModel(br), and
        /// Create(ResultTypes.SnmpTrapMonitor, br) returns new BaseListCollectionResultModel(br).
        /// </summary>
        public static ResultModel Create(ResultTypes type, System.IO.BinaryReader br)
        {
            // Apart from the two legacy cases and ADUserIntegrityMonitorItem, this switch has the
            // same cases, grouping and classes as the parameterless one.
            switch (type)
            {
                case ResultTypes.Base:
                case ResultTypes.AutoConfig:
                case ResultTypes.Report:
                case ResultTypes.Monitor:
                    return new ResultModel(br);

                case ResultTypes.WindowsSSLCertificateMonitor:
                case ResultTypes.EventLogConsolidation:
                case ResultTypes.EventLogBackup:
                case ResultTypes.EventLogMonitor:
                case ResultTypes.KeyCollection:
                case ResultTypes.GraphAuditLogMonitor:
                case ResultTypes.GraphAuditLogConsolidation:
                    return new BaseCollectionResultModel(br);

                case ResultTypes.SnmpTrapMonitor:
                    return new BaseListCollectionResultModel(br);

                case ResultTypes.EventLogBackupItem:
                case ResultTypes.KeyItem:
                case ResultTypes.LogonMonitor:
                    return new BaseKeyResultModel(br);

                case ResultTypes.TextLogBackupItem:
                case ResultTypes.FileNameItem:
                    return new BaseFileResultModel(br);

                case ResultTypes.EventLogRetentionItem: return new EventLogRetentionResultModel(br);
                case ResultTypes.GraphAuditLogRetentionItem: return new GraphAuditLogRetentionResultModel(br);
                case ResultTypes.SyslogRetentionItem: return new SyslogRetentionResultModel(br);
                case ResultTypes.TextLogRetentionItem: return new TextLogRetentionResultModel(br);
                case ResultTypes.SyslogMonitor: return new SyslogMonitorResultModel(br);
                case ResultTypes.SyslogConsolidation: return new SyslogConsolidationResultModel(br);
                case ResultTypes.EventLogConsolidationItem: return new EventLogConsolidationItemResultModel(br);
                case ResultTypes.EventLogMonitorItem:
                    return new EventLogMonitorItemResultModel(br);
                case ResultTypes.TextLogMonitor: return new TextLogMonitorResultModel(br);
                case ResultTypes.TextLogConsolidationItem: return new TextLogConsolidationItemResultModel(br);
                case ResultTypes.TextLogMonitorItem:
                    return new TextLogMonitorItemResultModel(br);
                case ResultTypes.TextLogBackup: return new TextLogBackupResultModel(br);
                case ResultTypes.GraphAuditLogConsolidationItem: return new GraphAuditLogConsolidationItemResultModel(br);
                case ResultTypes.GraphAuditLogMonitorItem:
                    return new GraphAuditLogMonitorItemResultModel(br);
                case ResultTypes.AccountLockoutMonitor: return new AccountLockoutMonitorResultModel(br);
                case ResultTypes.AccountLockoutMonitorItem: return new AccountLockoutMonitorItemResultModel(br);
                // The legacy CPU format holds a single record; it is read and wrapped so the
                // caller receives a BaseCollectionResultModel rather than a CpuMonitorResultModel.
                case ResultTypes.CpuMonitorLegacy:
                    // The single record is read first, consuming its bytes from br; the later
                    // steps only rearrange objects in memory and read nothing more.
                    CpuMonitorSingleResultModel cpumsrmLegacy = new CpuMonitorSingleResultModel(br);
                    BaseCollectionResultModel bcrmLegacy = new BaseCollectionResultModel();
                    // The single record is converted into the current CPU result class so it can
                    // be stored as an entry of the collection.
                    CpuMonitorResultModel cmrmLegacy = new CpuMonitorResultModel(cpumsrmLegacy);
                    // Set stores the converted result in the collection; SetState is called only
                    // after this, once the collection holds its entry.
                    bcrmLegacy.Set(cmrmLegacy);
                    bcrmLegacy.SetState();
                    // The collection's StartTime and EndTime are taken from the single record, so
                    // the wrapper covers the same period as the stored data.
                    bcrmLegacy.StartTime = cpumsrmLegacy.StartTime;
                    bcrmLegacy.EndTime = cpumsrmLegacy.EndTime;
                    return bcrmLegacy;
                // CpuMonitor2 is read directly as a CpuMonitorResultModel, with no collection
                // wrapper around it.
                case ResultTypes.CpuMonitor2:
                    return new CpuMonitorResultModel(br);
                // Same conversion as CpuMonitorLegacy: one MemoryMonitorSingleResultModel is read
                // from br, converted to MemoryMonitorResultModel, stored in a new collection, and
                // the collection's times are copied from the single record.
                case ResultTypes.MemoryMonitorLegacy:
                    MemoryMonitorSingleResultModel mmsrmLegacy = new MemoryMonitorSingleResultModel(br);
                    BaseCollectionResultModel bcrmLegacy2 = new BaseCollectionResultModel();
                    MemoryMonitorResultModel mmrmLegacy = new MemoryMonitorResultModel(mmsrmLegacy);
                    bcrmLegacy2.Set(mmrmLegacy);
                    bcrmLegacy2.SetState();
                    bcrmLegacy2.StartTime = mmsrmLegacy.StartTime;
                    bcrmLegacy2.EndTime = mmsrmLegacy.EndTime;
                    return bcrmLegacy2;
                // MemoryMonitor is read directly, so callers may get either a
                // MemoryMonitorResultModel or a BaseCollectionResultModel depending on which
                // memory type was stored.
                case ResultTypes.MemoryMonitor:
                    return new MemoryMonitorResultModel(br);
                case ResultTypes.DiskSpaceMonitor:
                    return new DiskSpaceMonitorResultModel(br);
                case ResultTypes.DiskSpaceItem:
                    return new DiskSpaceMonitorItemResultModel(br);
                case ResultTypes.DigitalSignatureMonitor: return new DigitalSignatureMonitorResultModel(br);
                case ResultTypes.DigitalSignatureMonitorItem:
                    return new DigitalSignatureMonitorItemResultModel(br);
                case ResultTypes.DirectoryCleaner:
                    return new DirectoryCleanerResultModel(br);
                case ResultTypes.DirectoryCleanerItem:
                    return new DirectoryCleanerItemResultModel(br);
                case ResultTypes.DirectorySizeMonitor: return new DirectorySizeMonitorResultModel(br);
                case ResultTypes.DirectorySizeItem:
                    return new DirectorySizeMonitorItemResultModel(br);
                case ResultTypes.DirectoryWatcherMonitor: return new DirectoryWatcherMonitorResultModel(br);
                case ResultTypes.DirectoryWatcherItem:
                    return new DirectoryWatcherMonitorItemResultModel(br);
                case ResultTypes.FileConsolidation: return new FileConsolidationResultModel(br);
                case ResultTypes.FileConsolidationItem:
                    return new FileConsolidationItemResultModel(br);
                case ResultTypes.FileIntegrityMonitor:
                    return new FileIntegrityMonitorResultModel(br);
                case ResultTypes.FileIntegrityMonitorItem:
                    return new FileIntegrityMonitorItemResultModel(br);
                case ResultTypes.FileMonitor:
                    return new FileMonitorResultModel(br);
                case ResultTypes.FileItem:
                    return new FileMonitorItemResultModel(br);
                case ResultTypes.DeleteTempFiles:
                    return new DeleteTempFilesResultModel(br);
                case ResultTypes.PingMonitor:
                    return new PingMonitorResultModel(br);
                case ResultTypes.WindowsSSLCertficateMonitorItem:
                    return new WindowsSSLCertificateMonitorItemResultModel(br);
                case ResultTypes.SSLCertificateMonitor:
                    return new SSLCertificateMonitorResultModel(br);
                case ResultTypes.LogonDownloadMonitor:
                    return new LogonDownloadMonitorResultModel(br);
                case ResultTypes.SnmpGetMonitor:
                    return new SnmpGetMonitorResultModel(br);
                case ResultTypes.SnmpTrapItem:
                    return new SnmpTrapMonitorItemResultModel(br);
                case ResultTypes.SnmpTrapConsolidation:
                    return new SnmpTrapConsolidationResultModel(br);
                case ResultTypes.Win32ProcessMonitor:
                    return new Win32ProcessMonitorResultModel(br);
                case ResultTypes.DatabaseMonitor:
                    return new DatabaseMonitorResultModel(br);
                case ResultTypes.TRMonitor:
                    return new TRMonitorResultModel(br);
                case ResultTypes.PerformanceCounterMonitor:
                    return new PerformanceCounterMonitorResultModel(br);
                // ADUserIntegrityMonitorItem has a case only in this reader switch, so such
                // results can be read from a stream but not created empty or with a key.
                case ResultTypes.ADUserIntegrityMonitorItem:
                    return new ADUserIntegrityMonitorItemResultModel(br);
                case ResultTypes.TcpPortItem:
                    return new TcpPortMonitorResultModel(br);
            }
            // Any type without a case, for example one added to ResultTypes but not to this
            // switch, throws here; nothing further is read from br for that record.
            throw new System.NotImplementedException();
        }
    }
}
