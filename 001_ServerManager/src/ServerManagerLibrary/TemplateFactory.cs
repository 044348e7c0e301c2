/*
 * Central static registry for template kinds. It builds the picker lists of TemplateTypes and
 * TemplateSubTypes, and creates the concrete BaseTemplateTypeModel for a template in three ways:
 * new, from another template's model, or read from a BinaryReader. It also derives the finer
 * sub-type from a kind and its model, assembles the editor tabs for a batch of selected templates,
 * and applies default schedule, error-rate and action-rule settings. Every method switches on an
 * enum value, so a new template kind needs a case in each switch that should know it. The class
 * declares no fields, and each call builds its lists, models and view models afresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Static holder with no fields. The schedule helpers near the end depend on
    /// MainViewModel.Instance being set up, but the picker lists, factories and tab builder work
    /// only from their arguments and the constructors they call.
    /// </summary>
    public static class TemplateFactory
    {
        #region Properties

        /// <summary>
        /// Items for a template-type picker, one per selectable kind plus a leading placeholder.
        /// The getter rebuilds the list on every read, including fresh model instances for the
        /// kinds that supply their own entry. Callers that bind to it repeatedly therefore get a
        /// new array of new objects each time; keep the result if reference equality between reads
        /// matters.
        /// </summary>
        public static PolymorphicType<TemplateTypes>[] AvailableTypes
        {
            get
            {
                // Entries are appended in no meaningful order, because the sort at the end decides
                // what the user sees. A new kind can be added anywhere in this block.
                List<PolymorphicType<TemplateTypes>> types = new List<PolymorphicType<TemplateTypes>>();
                // Most kinds pair their TemplateTypes value with a localized label taken from
                // Resources here. The pair becomes the item's value and its Name, and the sort
                // below orders items by that Name.
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.LogConsolidation, Resources.TEMPLATE_LOG_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.LogEntryRetention, Resources.TEMPLATE_LOG_RETENTION));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.LogBackup, Resources.TEMPLATE_LOG_BACKUP));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.LogMonitor, Resources.TEMPLATE_LOG_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.AccountLockoutMonitor, Resources.TEMPLATE_ACCOUNT_LOCKOUT_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.LogonMonitor, Resources.TEMPLATE_LOGON_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.CpuMonitor, Resources.TEMPLATE_CPU_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.MemoryMonitor, Resources.TEMPLATE_MEMORY_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DiskSpaceMonitor, Resources.TEMPLATE_DISK_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DiskSpaceSharesMonitor, Resources.TEMPLATE_DISK_SPACE_SHARES_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.SmartMonitor, Resources.TEMPLATE_SMART_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DefragFunction, Resources.TEMPLATE_DEFRAG_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DirectorySizeMonitor, Resources.TEMPLATE_DIRECTORY_SIZE_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DirectoryWatcherMonitor, Resources.TEMPLATE_DIRECTORY_WATCHER_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DirectoryCleaner, Resources.TEMPLATE_DIRECTORY_CLEANER));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.FileConsolidation, Resources.TEMPLATE_FILE_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.FileIntegrityMonitor, Resources.TEMPLATE_FILE_INTEGRITY_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.FileMonitor, Resources.TEMPLATE_FILE_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DeleteTempFiles, Resources.TEMPLATE_DELETE_TEMP_FILES));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DatabaseMonitor, Resources.TEMPLATE_DATABASE_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DnsMonitor, Resources.TEMPLATE_DNS_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DNSBLMonitor, Resources.TEMPLATE_DNSBL_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DomainExpirationMonitor, Resources.TEMPLATE_DOMAIN_EXP_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.LdapMonitor, Resources.TEMPLATE_LDAP_MONITOR_EX));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.PingMonitor, Resources.TEMPLATE_PING_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.NtpFunction, Resources.TEMPLATE_NTP_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.TcpPortMonitor, Resources.TEMPLATE_TCP_PORT_MONITOR));
                // For these kinds the enum value and label come from the PolymorphicType property
                // of a new model instance rather than from a Resources string written here. The
                // text shown is whatever that model class defines, and the instance is not kept
                // after the property is read.
                types.Add(new TRMonitorModel().PolymorphicType);
                types.Add(new PerformanceCounterMonitorModel().PolymorphicType);
                types.Add(new HttpMonitorModel().PolymorphicType);
                types.Add(new RegistryMonitorModel().PolymorphicType);
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.DigitalSignatureMonitor, Resources.TEMPLATE_DIGITAL_SIGNATURE_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.SSLCertificateMonitor, Resources.TEMPLATE_SSL_CERTIFICATE_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.WindowsSSLCertificateMonitor, Resources.TEMPLATE_WINDOWS_SSL_CERTIFICATE_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.SnmpGetMonitor, Resources.TEMPLATE_SNMP_GET_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.SnmpTrapMonitor, Resources.TEMPLATE_SNMP_TRAP_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.SnmpTrapConsolidation, Resources.TEMPLATE_SNMP_TRAP_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.ProcessMonitor, Resources.TEMPLATE_PROCESS_MONITOR_EX));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.ServiceMonitor, Resources.TEMPLATE_SERVICE_MONITOR_EX));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.ImapMonitor, Resources.TEMPLATE_IMAP_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.Pop3Monitor, Resources.TEMPLATE_POP3_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.SmtpMonitor, Resources.TEMPLATE_SMTP_MONITOR));
                types.Add(new PolymorphicType<TemplateTypes>(TemplateTypes.EmailMonitor, Resources.TEMPLATE_EMAIL_MONITOR));
                // The Active Directory user, SSH, PowerShell, task and SQL Server task kinds also
                // take their entry from their model class. The value used for the Active Directory
                // user value kind is decided inside that class, not here.
                types.Add(new ADUserMonitorModel().PolymorphicType);
                types.Add(new ADUserIntegrityMonitorModel().PolymorphicType);
                types.Add(new SshMonitorModel().PolymorphicType);
                types.Add(new PowerShellMonitorModel().PolymorphicType);
                types.Add(new TaskFunctionModel().PolymorphicType);
                types.Add(new SqlServerTaskModel().PolymorphicType);
                // Sorts alphabetically by Name. Enumerable.OrderBy is stable, so two entries with
                // equal Names keep the order in which they were added. The ToList().ToArray() pair
                // only materialises the sorted sequence as an array.
                PolymorphicType<TemplateTypes>[] typesArr = types.OrderBy(i => i.Name).ToList().ToArray();
                // The sorted array is turned back into a list only so the placeholder can be
                // inserted at the front.
                List<PolymorphicType<TemplateTypes>> typesList = typesArr.ToList();
                // The None placeholder is inserted after sorting, so it always sits at index 0
                // whatever its label, and a picker can read None as "nothing chosen". Example: the
                // 49 entries added above become a 50-item array with None first, followed by the
                // 49 kinds in Name order.
                typesList.Insert(0, new PolymorphicType<TemplateTypes>(TemplateTypes.None, Resources.SELECT_TYPE));
                return typesList.ToArray();
            }
        }

        /// <summary>
        /// Items for a sub-type filter. Unlike AvailableTypes, the log-based kinds appear once per
        /// log format (event log, syslog, text, CSV, W3C, Graph audit log), matching how GetSubType
        /// splits LogConsolidation, LogMonitor and LogBackup by LogType. Every other kind appears
        /// once under the sub-type of the same name. Like the other property, this list is rebuilt
        /// on every read.
        /// </summary>
        public static PolymorphicType<TemplateSubTypes>[] AvailableFilterTypes
        {
            get
            {
                List<PolymorphicType<TemplateSubTypes>> types = new List<PolymorphicType<TemplateSubTypes>>();
                // The All entry goes through the same sort as the others, so it is not pinned to
                // the top. Its position depends on how its Name compares with the other labels.
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.All, Resources.PARENTHESIS_ALL));
                // Consolidation entries start here, one per log format. Each of these values is
                // also a possible result of GetSubType for a LogConsolidation template.
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.EventLogConsolidation, Resources.EVENTLOG_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SyslogConsolidation, Resources.SYSLOG_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.TextLogConsolidation, Resources.TEXTLOG_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.CsvConsolidation, Resources.TEMPLATE_CSV_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.W3CConsolidation, Resources.TEMPLATE_W3C_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.GraphAuditLogConsolidation, Resources.GRAPH_AUDIT_LOG_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.LogEntryRetention, Resources.TEMPLATE_LOG_RETENTION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.EventLogMonitor, Resources.EVENTLOG_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SyslogMonitor, Resources.SYSLOG_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.TextLogMonitor, Resources.TEXTLOG_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.CsvMonitor, Resources.TEMPLATE_CSV_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.WC3Monitor, Resources.TEMPLATE_W3C_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.GraphAuditLogMonitor, Resources.GRAPH_AUDIT_LOG_MONITOR));
                // Backup offers only the event-log and text-log formats, the same two that
                // GetSubType and GetTabItemViewModels handle for LogBackup.
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.EventLogBackup, Resources.EVENTLOG_BACKUP));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.TextLogBackup, Resources.TEXTLOG_BACKUP));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.AccountLockoutMonitor, Resources.TEMPLATE_ACCOUNT_LOCKOUT_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.LogonMonitor, Resources.TEMPLATE_LOGON_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.CpuMonitor, Resources.TEMPLATE_CPU_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.MemoryMonitor, Resources.TEMPLATE_MEMORY_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DiskSpaceMonitor, Resources.TEMPLATE_DISK_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DiskSpaceSharesMonitor, Resources.TEMPLATE_DISK_SPACE_SHARES_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SmartMonitor, Resources.TEMPLATE_SMART_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DefragFunction, Resources.TEMPLATE_DEFRAG_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DirectoryCleaner, Resources.TEMPLATE_DIRECTORY_CLEANER));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DirectorySizeMonitor, Resources.TEMPLATE_DIRECTORY_SIZE_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DirectoryWatcherMonitor, Resources.TEMPLATE_DIRECTORY_WATCHER_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.FileConsolidation, Resources.TEMPLATE_FILE_CONSOLIDATION));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.FileIntegrityMonitor, Resources.TEMPLATE_FILE_INTEGRITY_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.FileMonitor, Resources.TEMPLATE_FILE_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DeleteTempFiles, Resources.TEMPLATE_DELETE_TEMP_FILES));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DatabaseMonitor, Resources.TEMPLATE_DATABASE_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DnsMonitor, Resources.TEMPLATE_DNS_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DNSBLMonitor, Resources.TEMPLATE_DNSBL_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DomainExpirationMonitor, Resources.TEMPLATE_DOMAIN_EXP_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.LdapMonitor, Resources.TEMPLATE_LDAP_MONITOR_EX));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.NtpFunction, Resources.TEMPLATE_NTP_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.PingMonitor, Resources.TEMPLATE_PING_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.TcpPortMonitor, Resources.TEMPLATE_TCP_PORT_MONITOR));
                // As in AvailableTypes, these kinds contribute the PolymorphicSubType of a fresh
                // model instance, so their filter label is defined by the model class rather than
                // by a resource named here.
                types.Add(new TRMonitorModel().PolymorphicSubType);
                types.Add(new PerformanceCounterMonitorModel().PolymorphicSubType);
                types.Add(new HttpMonitorModel().PolymorphicSubType);
                types.Add(new RegistryMonitorModel().PolymorphicSubType);
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.ImapMonitor, Resources.TEMPLATE_IMAP_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.Pop3Monitor, Resources.TEMPLATE_POP3_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SmtpMonitor, Resources.TEMPLATE_SMTP_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.EmailMonitor, Resources.TEMPLATE_EMAIL_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.ProcessMonitor, Resources.TEMPLATE_PROCESS_MONITOR_EX));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.ServiceMonitor, Resources.TEMPLATE_SERVICE_MONITOR_EX));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SSLCertificateMonitor, Resources.TEMPLATE_SSL_CERTIFICATE_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.WindowsSSLCertificateMonitor, Resources.TEMPLATE_WINDOWS_SSL_CERTIFICATE_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.DigitalSignatureMonitor, Resources.TEMPLATE_DIGITAL_SIGNATURE_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SnmpGetMonitor, Resources.TEMPLATE_SNMP_GET_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SnmpTrapMonitor, Resources.TEMPLATE_SNMP_TRAP_MONITOR));
                types.Add(new PolymorphicType<TemplateSubTypes>(TemplateSubTypes.SnmpTrapConsolidation, Resources.TEMPLATE_SNMP_TRAP_CONSOLIDATION));
                types.Add(new ADUserMonitorModel().PolymorphicSubType);
                types.Add(new ADUserIntegrityMonitorModel().PolymorphicSubType);
                types.Add(new SshMonitorModel().PolymorphicSubType);
                types.Add(new PowerShellMonitorModel().PolymorphicSubType);
                types.Add(new TaskFunctionModel().PolymorphicSubType);
                types.Add(new SqlServerTaskModel().PolymorphicSubType);
                // Sorted by Name like AvailableTypes, but with no placeholder added. The array has
                // one item per Add above, 61 in all, with All placed wherever its label sorts.
                return types.OrderBy(i => i.Name).ToList().ToArray();
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// Builds a type model for target from an existing template's type model. The switch reads
        /// source.Type, not target.Type, and casts source.TypeModel to the class that matches it;
        /// if that TypeModel is of another class the cast throws InvalidCastException. The agent
        /// variants and None have no case here and give null, so callers must handle a null result.
        /// </summary>
        public static BaseTemplateTypeModel Create(TemplateModel target, TemplateModel source)
        {
            // The dispatch key is the source's kind. target is only passed on to the chosen
            // constructor together with the cast source model.
            switch (source.Type)
            {
                case TemplateTypes.LogMonitor:
                    // Each case names the same class twice, once in the cast and once in the
                    // constructor. A case whose cast and constructor named different classes would
                    // still compile, but would throw at run time.
                    return new LogMonitorModel(target, (LogMonitorModel)source.TypeModel);
                case TemplateTypes.LogConsolidation:
                    return new LogConsolidationModel(target, (LogConsolidationModel)source.TypeModel);
                case TemplateTypes.LogEntryRetention:
                    return new LogRetentionModel(target, (LogRetentionModel)source.TypeModel);
                case TemplateTypes.LogBackup:
                    return new LogBackupModel(target, (LogBackupModel)source.TypeModel);
                case TemplateTypes.AccountLockoutMonitor:
                    return new AccountLockoutMonitorModel(target, (AccountLockoutMonitorModel)source.TypeModel);
                case TemplateTypes.LogonMonitor:
                    return new LogonMonitorModel(target, (LogonMonitorModel)source.TypeModel);
                case TemplateTypes.CpuMonitor:
                    return new CpuMonitorModel(target, (CpuMonitorModel)source.TypeModel);
                case TemplateTypes.MemoryMonitor:
                    return new MemoryMonitorModel(target, (MemoryMonitorModel)source.TypeModel);
                case TemplateTypes.DiskSpaceMonitor:
                    return new DiskSpaceMonitorModel(target, (DiskSpaceMonitorModel)source.TypeModel);
                case TemplateTypes.DiskSpaceSharesMonitor:
                    return new DiskSpaceSharesMonitorModel(target, (DiskSpaceSharesMonitorModel)source.TypeModel);
                case TemplateTypes.SmartMonitor:
                    return new SmartMonitorModel(target, (SmartMonitorModel)source.TypeModel);
                case TemplateTypes.DefragFunction:
                    return new DefragMonitorModel(target, (DefragMonitorModel)source.TypeModel);
                case TemplateTypes.DirectoryCleaner:
                    return new DirectoryCleanerModel(target, (DirectoryCleanerModel)source.TypeModel);
                case TemplateTypes.DirectorySizeMonitor:
                    return new DirectorySizeMonitorModel(target, (DirectorySizeMonitorModel)source.TypeModel);
                case TemplateTypes.DirectoryWatcherMonitor:
                    return new DirectoryWatcherMonitorModel(target, (DirectoryWatcherMonitorModel)source.TypeModel);
                case TemplateTypes.FileConsolidation:
                    return new FileConsolidationModel(target, (FileConsolidationModel)source.TypeModel);
                case TemplateTypes.FileIntegrityMonitor:
                    return new FileIntegrityMonitorModel(target, (FileIntegrityMonitorModel)source.TypeModel);
                case TemplateTypes.FileMonitor:
                    return new FileMonitorModel(target, (FileMonitorModel)source.TypeModel);
                case TemplateTypes.DeleteTempFiles:
                    return new DeleteTempFilesModel(target, (DeleteTempFilesModel)source.TypeModel);
                case TemplateTypes.PingMonitor:
                    return new PingMonitorModel(target, (PingMonitorModel)source.TypeModel);
                case TemplateTypes.SSLCertificateMonitor:
                    return new SSLCertificateMonitorModel(target, (SSLCertificateMonitorModel)source.TypeModel);
                case TemplateTypes.WindowsSSLCertificateMonitor:
                    return new WindowsSSLCertificateMonitorModel(target, (WindowsSSLCertificateMonitorModel)source.TypeModel);
                case TemplateTypes.DigitalSignatureMonitor:
                    return new DigitalSignatureMonitorModel(target, (DigitalSignatureMonitorModel)source.TypeModel);
                case TemplateTypes.DNSBLMonitor:
                    return new DNSBLMonitorModel(target, (DNSBLMonitorModel)source.TypeModel);
                case TemplateTypes.SnmpGetMonitor:
                    return new SnmpGetMonitorModel(target, (SnmpGetMonitorModel)source.TypeModel);
                case TemplateTypes.SnmpTrapMonitor:
                    return new SnmpTrapMonitorModel(target, (SnmpTrapMonitorModel)source.TypeModel);
                case TemplateTypes.SnmpTrapConsolidation:
                    return new SnmpTrapConsolidationModel(target, (SnmpTrapConsolidationModel)source.TypeModel);
                case TemplateTypes.ProcessMonitor:
                    return new ProcessMonitorModel(target, (ProcessMonitorModel)source.TypeModel);
                case TemplateTypes.ServiceMonitor:
                    return new ServiceMonitorModel(target, (ServiceMonitorModel)source.TypeModel);
                case TemplateTypes.ImapMonitor:
                    return new ImapMonitorModel(target, (ImapMonitorModel)source.TypeModel);
                case TemplateTypes.Pop3Monitor:
                    return new Pop3MonitorModel(target, (Pop3MonitorModel)source.TypeModel);
                case TemplateTypes.SmtpMonitor:
                    return new SmtpMonitorModel(target, (SmtpMonitorModel)source.TypeModel);
                case TemplateTypes.EmailMonitor:
                    return new EmailMonitorModel(target, (EmailMonitorModel)source.TypeModel);
                case TemplateTypes.NtpFunction:
                    return new NtpFunctionModel(target, (NtpFunctionModel)source.TypeModel);
                case TemplateTypes.TcpPortMonitor:
                    return new TcpPortMonitorModel(target, (TcpPortMonitorModel)source.TypeModel);
                case TemplateTypes.DnsMonitor:
                    return new DnsMonitorModel(target, (DnsMonitorModel)source.TypeModel);
                case TemplateTypes.LdapMonitor:
                    return new LdapMonitorModel(target, (LdapMonitorModel)source.TypeModel);
                case TemplateTypes.DatabaseMonitor:
                    return new DatabaseMonitorModel(target, (DatabaseMonitorModel)source.TypeModel);
                case TemplateTypes.DomainExpirationMonitor:
                    return new DomainExpirationMonitorModel(target, (DomainExpirationMonitorModel)source.TypeModel);
                case TemplateTypes.TRMonitor:
                    // The TR, performance counter, HTTP and registry kinds follow the same pattern
                    // as the rest. Their picker entries come from their model classes, but
                    // creating them needs nothing beyond these cases.
                    return new TRMonitorModel(target, (TRMonitorModel)source.TypeModel);
                case TemplateTypes.PerformanceCounterMonitor:
                    return new PerformanceCounterMonitorModel(target, (PerformanceCounterMonitorModel)source.TypeModel);
                case TemplateTypes.HttpMonitor:
                    return new HttpMonitorModel(target, (HttpMonitorModel)source.TypeModel);
                case TemplateTypes.RegistryMonitor:
                    return new RegistryMonitorModel(target, (RegistryMonitorModel)source.TypeModel);
                case TemplateTypes.ADUserValueMonitor:
                    // The ADUserValueMonitor value is handled by the class named
                    // ADUserMonitorModel, both here and in the two overloads below.
                    return new ADUserMonitorModel(target, (ADUserMonitorModel)source.TypeModel);
                case TemplateTypes.ADUserIntegrityMonitor:
                    return new ADUserIntegrityMonitorModel(target, (ADUserIntegrityMonitorModel)source.TypeModel);
                case TemplateTypes.SshMonitor:
                    return new SshMonitorModel(target, (SshMonitorModel)source.TypeModel);
                case TemplateTypes.PowerShell:
                    return new PowerShellMonitorModel(target, (PowerShellMonitorModel)source.TypeModel);
                case TemplateTypes.Task:
                    return new TaskFunctionModel(target, (TaskFunctionModel)source.TypeModel);
                case TemplateTypes.SqlServerTask:
                    return new SqlServerTaskModel(target, (SqlServerTaskModel)source.TypeModel);
                default:
                    // Reached for None and for every value without a case. That includes
                    // DirectorySizeMonitorAgent, FileIntegrityMonitorAgent, FileMonitorAgent,
                    // PowerShellAgent and SqlServerTaskAgent, which the two other Create overloads
                    // do handle.
                    return null;
            }
        }

        /// <summary>
        /// Builds a new type model for target from its Type alone, passing target to the
        /// constructor. This overload and the BinaryReader one cover the same set of values,
        /// including the five agent variants. They differ only on values without a case: this
        /// overload returns null, the other throws.
        /// </summary>
        public static BaseTemplateTypeModel Create(TemplateModel target)
        {
            // target.Type must already be set, because it selects the class. Calling this before
            // the kind is chosen, while Type is still None, gives null.
            switch (target.Type)
            {
                case TemplateTypes.LogMonitor:
                    return new LogMonitorModel(target);
                case TemplateTypes.LogConsolidation:
                    return new LogConsolidationModel(target);
                case TemplateTypes.LogEntryRetention:
                    return new LogRetentionModel(target);
                case TemplateTypes.LogBackup:
                    return new LogBackupModel(target);
                case TemplateTypes.AccountLockoutMonitor:
                    return new AccountLockoutMonitorModel(target);
                case TemplateTypes.LogonMonitor:
                    return new LogonMonitorModel(target);
                case TemplateTypes.CpuMonitor:
                    return new CpuMonitorModel(target);
                case TemplateTypes.MemoryMonitor:
                    return new MemoryMonitorModel(target);
                case TemplateTypes.DiskSpaceMonitor:
                    return new DiskSpaceMonitorModel(target);
                case TemplateTypes.DiskSpaceSharesMonitor:
                    return new DiskSpaceSharesMonitorModel(target);
                case TemplateTypes.SmartMonitor:
                    return new SmartMonitorModel(target);
                case TemplateTypes.DefragFunction:
                    return new DefragMonitorModel(target);
                case TemplateTypes.DirectoryCleaner:
                    return new DirectoryCleanerModel(target);
                case TemplateTypes.DirectorySizeMonitor:
                    return new DirectorySizeMonitorModel(target);
                case TemplateTypes.DirectorySizeMonitorAgent:
                    // The agent variants have model classes here but no entry in AvailableTypes or
                    // AvailableFilterTypes, so they cannot be chosen from those lists.
                    return new DirectorySizeMonitorAgentModel(target);
                case TemplateTypes.DirectoryWatcherMonitor:
                    return new DirectoryWatcherMonitorModel(target);
                case TemplateTypes.FileConsolidation:
                    return new FileConsolidationModel(target);
                case TemplateTypes.FileIntegrityMonitor:
                    return new FileIntegrityMonitorModel(target);
                case TemplateTypes.FileIntegrityMonitorAgent:
                    return new FileIntegrityMonitorAgentModel(target);
                case TemplateTypes.FileMonitor:
                    return new FileMonitorModel(target);
                case TemplateTypes.FileMonitorAgent:
                    return new FileMonitorAgentModel(target);
                case TemplateTypes.DeleteTempFiles:
                    return new DeleteTempFilesModel(target);
                case TemplateTypes.PingMonitor:
                    return new PingMonitorModel(target);
                case TemplateTypes.SSLCertificateMonitor:
                    return new SSLCertificateMonitorModel(target);
                case TemplateTypes.WindowsSSLCertificateMonitor:
                    return new WindowsSSLCertificateMonitorModel(target);
                case TemplateTypes.DigitalSignatureMonitor:
                    return new DigitalSignatureMonitorModel(target);
                case TemplateTypes.DNSBLMonitor:
                    return new DNSBLMonitorModel(target);
                case TemplateTypes.SnmpGetMonitor:
                    return new SnmpGetMonitorModel(target);
                case TemplateTypes.SnmpTrapMonitor:
                    return new SnmpTrapMonitorModel(target);
                case TemplateTypes.SnmpTrapConsolidation:
                    return new SnmpTrapConsolidationModel(target);
                case TemplateTypes.ProcessMonitor:
                    return new ProcessMonitorModel(target);
                case TemplateTypes.ServiceMonitor:
                    return new ServiceMonitorModel(target);
                case TemplateTypes.ImapMonitor:
                    return new ImapMonitorModel(target);
                case TemplateTypes.Pop3Monitor:
                    return new Pop3MonitorModel(target);
                case TemplateTypes.SmtpMonitor:
                    return new SmtpMonitorModel(target);
                case TemplateTypes.EmailMonitor:
                    return new EmailMonitorModel(target);
                case TemplateTypes.NtpFunction:
                    return new NtpFunctionModel(target);
                case TemplateTypes.TcpPortMonitor:
                    return new TcpPortMonitorModel(target);
                case TemplateTypes.DnsMonitor:
                    return new DnsMonitorModel(target);
                case TemplateTypes.LdapMonitor:
                    return new LdapMonitorModel(target);
                case TemplateTypes.DatabaseMonitor:
                    return new DatabaseMonitorModel(target);
                case TemplateTypes.DomainExpirationMonitor:
                    return new DomainExpirationMonitorModel(target);
                case TemplateTypes.TRMonitor:
                    return new TRMonitorModel(target);
                case TemplateTypes.PerformanceCounterMonitor:
                    return new PerformanceCounterMonitorModel(target);
                case TemplateTypes.HttpMonitor:
                    return new HttpMonitorModel(target);
                case TemplateTypes.RegistryMonitor:
                    return new RegistryMonitorModel(target);
                case TemplateTypes.ADUserValueMonitor:
                    return new ADUserMonitorModel(target);
                case TemplateTypes.ADUserIntegrityMonitor:
                    return new ADUserIntegrityMonitorModel(target);
                case TemplateTypes.SshMonitor:
                    return new SshMonitorModel(target);
                case TemplateTypes.PowerShell:
                    return new PowerShellMonitorModel(target);
                case TemplateTypes.PowerShellAgent:
                    // PowerShellAgent and, below, SqlServerTaskAgent map to their own agent model
                    // classes, separate from the PowerShell and SqlServerTask models.
                    return new PowerShellMonitorAgentModel(target);
                case TemplateTypes.Task:
                    return new TaskFunctionModel(target);
                case TemplateTypes.SqlServerTask:
                    return new SqlServerTaskModel(target);
                case TemplateTypes.SqlServerTaskAgent:
                    return new SqlServerTaskAgentModel(target);
                default:
                    // Null for None or any value not listed. The result must be checked before it
                    // is stored or used.
                    return null;
            }
        }

        /// <summary>
        /// Reads a type model whose kind is already known. target.Type must be set before the call
        /// because the switch reads it, and br must be positioned at the start of that model's
        /// data, since each constructor reads its own fields from the current position. On return
        /// br sits just past what that constructor consumed, so any later reads must follow the
        /// order in which the data was written.
        /// </summary>
        public static BaseTemplateTypeModel Create(TemplateModel target, BinaryReader br)
        {
            switch (target.Type)
            {
                case TemplateTypes.LogMonitor:
                    // Each constructor takes the whole reader. How many bytes it consumes, and in
                    // what layout, is defined by that class, not by this switch.
                    return new LogMonitorModel(target, br);
                case TemplateTypes.LogConsolidation:
                    return new LogConsolidationModel(target, br);
                case TemplateTypes.LogEntryRetention:
                    return new LogRetentionModel(target, br);
                case TemplateTypes.LogBackup:
                    return new LogBackupModel(target, br);
                case TemplateTypes.AccountLockoutMonitor:
                    return new AccountLockoutMonitorModel(target, br);
                case TemplateTypes.LogonMonitor:
                    return new LogonMonitorModel(target, br);
                case TemplateTypes.CpuMonitor:
                    return new CpuMonitorModel(target, br);
                case TemplateTypes.MemoryMonitor:
                    return new MemoryMonitorModel(target, br);
                case TemplateTypes.DiskSpaceMonitor:
                    return new DiskSpaceMonitorModel(target, br);
                case TemplateTypes.DiskSpaceSharesMonitor:
                    return new DiskSpaceSharesMonitorModel(target, br);
                case TemplateTypes.SmartMonitor:
                    return new SmartMonitorModel(target, br);
                case TemplateTypes.DefragFunction:
                    return new DefragMonitorModel(target, br);
                case TemplateTypes.DirectoryCleaner:
                    return new DirectoryCleanerModel(target, br);
                case TemplateTypes.DirectorySizeMonitor:
                    return new DirectorySizeMonitorModel(target, br);
                case TemplateTypes.DirectorySizeMonitorAgent:
                    // The agent variants can be read back from a stream even though Create(target,
                    // source) has no case for them.
                    return new DirectorySizeMonitorAgentModel(target, br);
                case TemplateTypes.DirectoryWatcherMonitor:
                    return new DirectoryWatcherMonitorModel(target, br);
                case TemplateTypes.FileConsolidation:
                    return new FileConsolidationModel(target, br);
                case TemplateTypes.FileIntegrityMonitor:
                    return new FileIntegrityMonitorModel(target, br);
                case TemplateTypes.FileIntegrityMonitorAgent:
                    return new FileIntegrityMonitorAgentModel(target, br);
                case TemplateTypes.FileMonitor:
                    return new FileMonitorModel(target, br);
                case TemplateTypes.FileMonitorAgent:
                    return new FileMonitorAgentModel(target, br);
                case TemplateTypes.DeleteTempFiles:
                    return new DeleteTempFilesModel(target, br);
                case TemplateTypes.PingMonitor:
                    return new PingMonitorModel(target, br);
                case TemplateTypes.SSLCertificateMonitor:
                    return new SSLCertificateMonitorModel(target, br);
                case TemplateTypes.WindowsSSLCertificateMonitor:
                    return new WindowsSSLCertificateMonitorModel(target, br);
                case TemplateTypes.DigitalSignatureMonitor:
                    return new DigitalSignatureMonitorModel(target, br);
                case TemplateTypes.DNSBLMonitor:
                    return new DNSBLMonitorModel(target, br);
                case TemplateTypes.SnmpGetMonitor:
                    return new SnmpGetMonitorModel(target, br);
                case TemplateTypes.SnmpTrapMonitor:
                    return new SnmpTrapMonitorModel(target, br);
                case TemplateTypes.SnmpTrapConsolidation:
                    return new SnmpTrapConsolidationModel(target, br);
                case TemplateTypes.ProcessMonitor:
                    return new ProcessMonitorModel(target, br);
                case TemplateTypes.ServiceMonitor:
                    return new ServiceMonitorModel(target, br);
                case TemplateTypes.ImapMonitor:
                    return new ImapMonitorModel(target, br);
                case TemplateTypes.Pop3Monitor:
                    return new Pop3MonitorModel(target, br);
                case TemplateTypes.SmtpMonitor:
                    return new SmtpMonitorModel(target, br);
                case TemplateTypes.EmailMonitor:
                    return new EmailMonitorModel(target, br);
                case TemplateTypes.NtpFunction:
                    return new NtpFunctionModel(target, br);
                case TemplateTypes.TcpPortMonitor:
                    return new TcpPortMonitorModel(target, br);
                case TemplateTypes.DnsMonitor:
                    return new DnsMonitorModel(target, br);
                case TemplateTypes.LdapMonitor:
                    return new LdapMonitorModel(target, br);
                case TemplateTypes.DatabaseMonitor:
                    return new DatabaseMonitorModel(target, br);
                case TemplateTypes.DomainExpirationMonitor:
                    return new DomainExpirationMonitorModel(target, br);
                case TemplateTypes.TRMonitor:
                    return new TRMonitorModel(target, br);
                case TemplateTypes.PerformanceCounterMonitor:
                    return new PerformanceCounterMonitorModel(target, br);
                case TemplateTypes.HttpMonitor:
                    return new HttpMonitorModel(target, br);
                case TemplateTypes.RegistryMonitor:
                    return new RegistryMonitorModel(target, br);
                case TemplateTypes.ADUserValueMonitor:
                    return new ADUserMonitorModel(target, br);
                case TemplateTypes.ADUserIntegrityMonitor:
                    return new ADUserIntegrityMonitorModel(target, br);
                case TemplateTypes.SshMonitor:
                    return new SshMonitorModel(target, br);
                case TemplateTypes.PowerShell:
                    return new PowerShellMonitorModel(target, br);
                case TemplateTypes.PowerShellAgent:
                    return new PowerShellMonitorAgentModel(target, br);
                case TemplateTypes.Task:
                    return new TaskFunctionModel(target, br);
                case TemplateTypes.SqlServerTask:
                    return new SqlServerTaskModel(target, br);
                case TemplateTypes.SqlServerTaskAgent:
                    return new SqlServerTaskAgentModel(target, br);
                default:
                    // Unlike the other two Create overloads, an unknown value throws
                    // NotImplementedException instead of returning null. Loading therefore stops
                    // at this point rather than producing a template without a type model.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the summary document view model for one template, typed as the DocumentViewModel
        /// base so callers do not depend on the concrete class.
        /// </summary>
        public static DocumentViewModel CreateSummaryDocVM(TemplateModel model)
        {
            return new TemplateSummaryDocViewModel(model);
        }

        /// <summary>
        /// Maps a template kind to the finer sub-type used by AvailableFilterTypes and by the
        /// default schedule, error-rate and action-rule helpers below. Only LogBackup,
        /// LogConsolidation and LogMonitor read typeModel, which must then be of the matching class
        /// or the cast throws. For every other kind typeModel is ignored and may be null.
        /// </summary>
        public static TemplateSubTypes GetSubType(TemplateTypes type, BaseTemplateTypeModel typeModel)
        {
            switch (type)
            {
                case TemplateTypes.LogBackup:
                    // The outer type model carries LogType, which picks the format-specific
                    // sub-type.
                    LogBackupModel backupModel = (LogBackupModel)typeModel;
                    // LogBackup supports only event and text logs. Any other LogType value, Syslog
                    // or CSV for example, gives None.
                    switch (backupModel.LogType)
                    {
                        case LogTypes.EventLog:
                            return TemplateSubTypes.EventLogBackup;
                        case LogTypes.TextLog:
                            return TemplateSubTypes.TextLogBackup;
                        default:
                            return TemplateSubTypes.None;
                    }
                case TemplateTypes.LogConsolidation:
                    // Consolidation and monitoring each split into six log formats. Example: a
                    // LogConsolidation whose model has LogType CSV gives CsvConsolidation, which
                    // GetDefaultScheduleModel maps to the Fixed, Minutes, 1 schedule name.
                    LogConsolidationModel consolidationModel = (LogConsolidationModel)typeModel;
                    switch (consolidationModel.LogType)
                    {
                        case LogTypes.EventLog:
                            return TemplateSubTypes.EventLogConsolidation;
                        case LogTypes.Syslog:
                            return TemplateSubTypes.SyslogConsolidation;
                        case LogTypes.TextLog:
                            return TemplateSubTypes.TextLogConsolidation;
                        case LogTypes.CSV:
                            return TemplateSubTypes.CsvConsolidation;
                        case LogTypes.W3C:
                            return TemplateSubTypes.W3CConsolidation;
                        case LogTypes.GraphAuditLog:
                            return TemplateSubTypes.GraphAuditLogConsolidation;
                        default:
                            return TemplateSubTypes.None;
                    }
                case TemplateTypes.LogMonitor:
                    // Same six-way split for monitoring, ending in the matching monitor sub-types.
                    LogMonitorModel monitorModel = (LogMonitorModel)typeModel;
                    switch (monitorModel.LogType)
                    {
                        case LogTypes.EventLog:
                            return TemplateSubTypes.EventLogMonitor;
                        case LogTypes.Syslog:
                            return TemplateSubTypes.SyslogMonitor;
                        case LogTypes.TextLog:
                            return TemplateSubTypes.TextLogMonitor;
                        case LogTypes.CSV:
                            return TemplateSubTypes.CsvMonitor;
                        case LogTypes.W3C:
                            // W3C monitoring maps to the sub-type spelled WC3Monitor, while
                            // consolidation uses W3CConsolidation. Code that matches on these
                            // values has to use each spelling as it stands.
                            return TemplateSubTypes.WC3Monitor;
                        case LogTypes.GraphAuditLog:
                            return TemplateSubTypes.GraphAuditLogMonitor;
                        default:
                            return TemplateSubTypes.None;
                    }
                case TemplateTypes.LogEntryRetention:
                    // From here on each kind maps to the sub-type of the same name, without
                    // reading typeModel.
                    return TemplateSubTypes.LogEntryRetention;
                case TemplateTypes.AccountLockoutMonitor:
                    return TemplateSubTypes.AccountLockoutMonitor;
                case TemplateTypes.CpuMonitor:
                    return TemplateSubTypes.CpuMonitor;
                case TemplateTypes.MemoryMonitor:
                    return TemplateSubTypes.MemoryMonitor;
                case TemplateTypes.DiskSpaceMonitor:
                    return TemplateSubTypes.DiskSpaceMonitor;
                case TemplateTypes.DiskSpaceSharesMonitor:
                    return TemplateSubTypes.DiskSpaceSharesMonitor;
                case TemplateTypes.SmartMonitor:
                    return TemplateSubTypes.SmartMonitor;
                case TemplateTypes.DefragFunction:
                    return TemplateSubTypes.DefragFunction;
                case TemplateTypes.DirectoryCleaner:
                    return TemplateSubTypes.DirectoryCleaner;
                case TemplateTypes.DirectorySizeMonitor:
                    return TemplateSubTypes.DirectorySizeMonitor;
                case TemplateTypes.DirectoryWatcherMonitor:
                    return TemplateSubTypes.DirectoryWatcherMonitor;
                case TemplateTypes.FileConsolidation:
                    return TemplateSubTypes.FileConsolidation;
                case TemplateTypes.FileIntegrityMonitor:
                    return TemplateSubTypes.FileIntegrityMonitor;
                case TemplateTypes.FileMonitor:
                    return TemplateSubTypes.FileMonitor;
                case TemplateTypes.DeleteTempFiles:
                    return TemplateSubTypes.DeleteTempFiles;
                case TemplateTypes.PingMonitor:
                    return TemplateSubTypes.PingMonitor;
                case TemplateTypes.SSLCertificateMonitor:
                    return TemplateSubTypes.SSLCertificateMonitor;
                case TemplateTypes.WindowsSSLCertificateMonitor:
                    return TemplateSubTypes.WindowsSSLCertificateMonitor;
                case TemplateTypes.DigitalSignatureMonitor:
                    return TemplateSubTypes.DigitalSignatureMonitor;
                case TemplateTypes.DNSBLMonitor:
                    return TemplateSubTypes.DNSBLMonitor;
                case TemplateTypes.LogonMonitor:
                    return TemplateSubTypes.LogonMonitor;
                case TemplateTypes.SnmpGetMonitor:
                    return TemplateSubTypes.SnmpGetMonitor;
                case TemplateTypes.SnmpTrapMonitor:
                    return TemplateSubTypes.SnmpTrapMonitor;
                case TemplateTypes.SnmpTrapConsolidation:
                    return TemplateSubTypes.SnmpTrapConsolidation;
                case TemplateTypes.ProcessMonitor:
                    return TemplateSubTypes.ProcessMonitor;
                case TemplateTypes.ServiceMonitor:
                    return TemplateSubTypes.ServiceMonitor;
                case TemplateTypes.ImapMonitor:
                    return TemplateSubTypes.ImapMonitor;
                case TemplateTypes.Pop3Monitor:
                    return TemplateSubTypes.Pop3Monitor;
                case TemplateTypes.SmtpMonitor:
                    return TemplateSubTypes.SmtpMonitor;
                case TemplateTypes.EmailMonitor:
                    return TemplateSubTypes.EmailMonitor;
                case TemplateTypes.NtpFunction:
                    return TemplateSubTypes.NtpFunction;
                case TemplateTypes.TcpPortMonitor:
                    return TemplateSubTypes.TcpPortMonitor;
                case TemplateTypes.DnsMonitor:
                    return TemplateSubTypes.DnsMonitor;
                case TemplateTypes.LdapMonitor:
                    return TemplateSubTypes.LdapMonitor;
                case TemplateTypes.DatabaseMonitor:
                    return TemplateSubTypes.DatabaseMonitor;
                case TemplateTypes.DomainExpirationMonitor:
                    return TemplateSubTypes.DomainExpirationMonitor;
                case TemplateTypes.TRMonitor:
                    return TemplateSubTypes.TRMonitor;
                case TemplateTypes.PerformanceCounterMonitor:
                    return TemplateSubTypes.PerformanceCounterMonitor;
                case TemplateTypes.HttpMonitor:
                    return TemplateSubTypes.HttpMonitor;
                case TemplateTypes.RegistryMonitor:
                    return TemplateSubTypes.RegistryMonitor;
                case TemplateTypes.ADUserValueMonitor:
                    return TemplateSubTypes.ADUserValueMonitor;
                case TemplateTypes.ADUserIntegrityMonitor:
                    return TemplateSubTypes.ADUserIntegrityMonitor;
                case TemplateTypes.SshMonitor:
                    return TemplateSubTypes.SshMonitor;
                case TemplateTypes.PowerShell:
                    return TemplateSubTypes.PowerShell;
                case TemplateTypes.Task:
                    return TemplateSubTypes.Task;
                case TemplateTypes.SqlServerTask:
                    return TemplateSubTypes.SqlServerTask;
                // None and the five agent variants have no case and give None.
                // GetDefaultScheduleModel then returns null for them.
                default:
                    return TemplateSubTypes.None;
            }
        }

        #endregion

        #region EditDoc

        /// <summary>
        /// Builds the tabs of the properties editor for one or more templates edited together. The
        /// collection always starts with a general tab and ends with an actions tab, both built
        /// over every selected template; the kind-specific tabs in between come from the switch.
        /// The result is null when the selection is null or empty, mixes kinds, is of kind None, or
        /// is a log kind whose first LogType has no branch, so the caller must be ready to show no
        /// editor.
        /// </summary>
        public static ObservableCollection<TabItemViewModel> GetTabItemViewModels(TemplatePropertiesDocViewModel vm, List<TemplateModel> models)
        {
            // A null list and an empty list are treated the same: no editor.
            if (models == null || models.Count == 0)
                return null;

            // Nullable so the first template can seed it. Example: kinds [CpuMonitor, CpuMonitor,
            // MemoryMonitor] set it to CpuMonitor, pass the second template and return null at the
            // third. Batch editing needs one shared kind, because every case below casts each
            // template's TypeModel to that kind's class.
            TemplateTypes? modelTypes = null;
            foreach (TemplateModel model in models)
            {
                if (modelTypes == null)
                    modelTypes = model.Type;
                else if (modelTypes != model.Type)
                    return null;
            }
            // Templates whose kind has not been chosen get no editor.
            if (modelTypes == TemplateTypes.None)
                return null;

            // The general and actions tabs take BaseExecutableModel lists, so each TemplateModel
            // is cast once here and the same list feeds both tabs.
            List<BaseExecutableModel> baseModels = models.ConvertAll(i => (BaseExecutableModel)i);

            // The general tab is added first. Later Add calls append in order, which sets the tab
            // order in the returned collection.
            ObservableCollection<TabItemViewModel> vms = new ObservableCollection<TabItemViewModel>()
            {
                new GeneralTabViewModel(baseModels)
            };

            // After the loop above, models[0].Type equals every template's Type. Kinds with no
            // case, such as the agent variants, get only the general and actions tabs.
            switch (models[0].Type)
            {
                case TemplateTypes.Task:
                    {
                        // The kind check above guarantees equal Type values but not TypeModel
                        // classes, so a TypeModel of another class would throw
                        // InvalidCastException here. Select keeps the order of models, so index i
                        // refers to the same template in both lists.
                        List<TaskFunctionModel> lockModels = models.Select(i => (TaskFunctionModel)i.TypeModel).ToList();

                        // Kind tabs receive the editor view model, the templates and their type
                        // models as lists in the same order.
                        vms.Add(new TaskFunctionTabViewModel(vm, models, lockModels));

                        // AgentTemplateSettingsTabViewModel is added only for some kinds, and
                        // always as the last tab of its branch, just before the actions tab.
                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.AccountLockoutMonitor:
                    {
                        List<AccountLockoutMonitorModel> lockModels = models.Select(i => (AccountLockoutMonitorModel)i.TypeModel).ToList();
                        // The user-filter tab is built from the UserFiltersModel of each account
                        // lockout model, in the same order as models.
                        List<UserFiltersModel> userFiltersModels = lockModels.Select(i => i.UserFiltersModel).ToList();

                        vms.Add(new AccountLockoutMonitorTabViewModel(vm, models, lockModels));

                        // Account lockout uses the filter-options tab, while both Active Directory
                        // user kinds below use the filter-assignment tab.
                        vms.Add(new UserFilterOptionsTabViewModel(userFiltersModels));
                    }
                    break;
                case TemplateTypes.ADUserIntegrityMonitor:
                    {
                        // The integrity and value kinds of Active Directory user monitoring follow
                        // the same two-tab layout with different settings tab classes.
                        List<ADUserIntegrityMonitorModel> adUserModels = models.Select(i => (ADUserIntegrityMonitorModel)i.TypeModel).ToList();
                        List<UserFiltersModel> userFiltersModels = adUserModels.Select(i => i.UserFiltersModel).ToList();

                        vms.Add(new ADUserIntegrityMonitorTabViewModel(vm, models, adUserModels));

                        vms.Add(new UserFilterAssignmentTabViewModel(userFiltersModels));
                    }
                    break;
                case TemplateTypes.ADUserValueMonitor:
                    {
                        List<ADUserMonitorModel> adUserModels = models.Select(i => (ADUserMonitorModel)i.TypeModel).ToList();
                        List<UserFiltersModel> userFiltersModels = adUserModels.Select(i => i.UserFiltersModel).ToList();

                        vms.Add(new ADUserMonitorTabViewModel(vm, models, adUserModels));

                        vms.Add(new UserFilterAssignmentTabViewModel(userFiltersModels));
                    }
                    break;      
                case TemplateTypes.CpuMonitor:
                    {
                        List<CpuMonitorModel> cpuModels = models.Select(i => (CpuMonitorModel)i.TypeModel).ToList();

                        vms.Add(new CpuMonitorTabViewModel(vm, models, cpuModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                // The database, DNSBL, DNS, domain expiration, mail, LDAP and similar network
                // kinds below get one settings tab each. They add no agent settings tab.
                case TemplateTypes.DatabaseMonitor:
                    {
                        List<DatabaseMonitorModel> monModels = models.Select(i => (DatabaseMonitorModel)i.TypeModel).ToList();

                        vms.Add(new DatabaseMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                // The defrag editor is built from vm alone; no per-template list is passed to it,
                // and it is the only kind-specific tab for this kind.
                case TemplateTypes.DefragFunction:
                    {
                        vms.Add(new BatchDefragFunctionViewModel(vm));
                    }
                    break;
                case TemplateTypes.DeleteTempFiles:
                    {
                        // Temp-file deletion passes only its type models to the settings tab,
                        // without vm or the templates, then adds the agent settings tab.
                        List<DeleteTempFilesModel> deleteFilesModels = models.Select(i => (DeleteTempFilesModel)i.TypeModel).ToList();

                        vms.Add(new DeleteTempFilesTabViewModel(deleteFilesModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;

                case TemplateTypes.DigitalSignatureMonitor:
                    {
                        // Each digital-signature model exposes a FilesModel of type
                        // IFileSystemBaseModel<NameItemModel>. The batch view model works on those
                        // file lists, while the settings tab after it gets the full type models.
                        List<DigitalSignatureMonitorModel> dSignModels = models.Select(i => (DigitalSignatureMonitorModel)i.TypeModel).ToList();
                        List<IFileSystemBaseModel<NameItemModel>> nameModels = dSignModels.ConvertAll(i => i.FilesModel);

                        vms.Add(new BatchDigitalSignatureMonitorViewModel(vm, nameModels));

                        vms.Add(new DigitalSignatureMonitorTabViewModel(vm, models, dSignModels));
                    }
                    break;
                case TemplateTypes.DirectoryCleaner:
                    {
                        // The type models are cast to
                        // IFileSystemBaseModel<DirectoryCleanerItemModel>, because the batch view
                        // model works on that interface. The other directory and file kinds below
                        // follow the same pattern with their own item types.
                        List<IFileSystemBaseModel<DirectoryCleanerItemModel>> dirModels = models.Select(i => (DirectoryCleanerModel)i.TypeModel).ToList().ConvertAll(i => (IFileSystemBaseModel<DirectoryCleanerItemModel>)i);

                        // A single batch view model is created, added as a tab and handed to the
                        // directory-selection and settings tabs. Those two tabs work through this
                        // one instance rather than building their own from the templates.
                        BatchDirectoryCleanerViewModel batchVM = new BatchDirectoryCleanerViewModel(vm, dirModels);

                        vms.Add(batchVM);

                        vms.Add(new DirectoryCleanerSelectDirectoriesViewModel(vm, batchVM));

                        vms.Add(new DirectoryCleanerTabViewModel(vm, batchVM));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.DirectorySizeMonitor:
                    {
                        // Directory size monitoring uses the same batch layout as the cleaner:
                        // batch tab, directory selection, settings, then agent settings.
                        List<IFileSystemBaseModel<DirectorySizeMonitorItemModel>> dirModels = models.Select(i => (DirectorySizeMonitorModel)i.TypeModel).ToList().ConvertAll(i => (IFileSystemBaseModel<DirectorySizeMonitorItemModel>)i);

                        BatchDirectorySizeMonitorViewModel batchVM = new BatchDirectorySizeMonitorViewModel(vm, dirModels);

                        vms.Add(batchVM);

                        vms.Add(new DirectorySizeMonitorSelectDirectoriesViewModel(vm, batchVM));

                        vms.Add(new DirectorySizeMonitorTabViewModel(vm, batchVM));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.DirectoryWatcherMonitor:
                    {
                        // The directory watcher uses the batch layout without an agent settings
                        // tab.
                        List<IFileSystemBaseModel<DirectoryWatcherMonitorItemModel>> dirModels = models.Select(i => (DirectoryWatcherMonitorModel)i.TypeModel).ToList().ConvertAll(i => (IFileSystemBaseModel<DirectoryWatcherMonitorItemModel>)i);

                        BatchDirectoryWatcherMonitorViewModel batchVM = new BatchDirectoryWatcherMonitorViewModel(vm, dirModels);

                        vms.Add(batchVM);

                        vms.Add(new DirectoryWatcherSelectDirectoriesViewModel(vm, batchVM));

                        vms.Add(new DirectoryWatcherMonitorTabViewModel(vm, batchVM));
                    }
                    break;
                case TemplateTypes.DiskSpaceMonitor:
                    {
                        List<DiskSpaceMonitorModel> dirModels = models.Select(i => (DiskSpaceMonitorModel)i.TypeModel).ToList();

                        // The disk-space batch view model is created from vm only and shared with
                        // the settings tab that follows it.
                        BatchDiskSpaceMonitorViewModel batchVM = new BatchDiskSpaceMonitorViewModel(vm);

                        vms.Add(batchVM);

                        vms.Add(new DiskSpaceMonitorTabViewModel(vm, batchVM));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.DiskSpaceSharesMonitor:
                    {
                        List<DiskSpaceSharesMonitorModel> dirModels = models.Select(i => (DiskSpaceSharesMonitorModel)i.TypeModel).ToList();

                        // Disk space on shares uses the same two-tab batch layout without agent
                        // settings.
                        BatchDiskSpaceSharesMonitorViewModel batchVM = new BatchDiskSpaceSharesMonitorViewModel(vm);

                        vms.Add(batchVM);

                        vms.Add(new DiskSpaceSharesMonitorTabViewModel(vm, batchVM));
                    }
                    break;
                case TemplateTypes.DNSBLMonitor:
                    {
                        List<DNSBLMonitorModel> monModels = models.Select(i => (DNSBLMonitorModel)i.TypeModel).ToList();

                        vms.Add(new DNSBLMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.DnsMonitor:
                    {
                        List<DnsMonitorModel> monModels = models.Select(i => (DnsMonitorModel)i.TypeModel).ToList();

                        vms.Add(new DnsMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.DomainExpirationMonitor:
                    {
                        List<DomainExpirationMonitorModel> monModels = models.Select(i => (DomainExpirationMonitorModel)i.TypeModel).ToList();

                        vms.Add(new DomainExpirationMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.EmailMonitor:
                    {
                        List<EmailMonitorModel> monModels = models.Select(i => (EmailMonitorModel)i.TypeModel).ToList();

                        vms.Add(new EmailMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.FileConsolidation:
                    {
                        // File consolidation uses the directory-style batch layout with its own
                        // item type and no agent settings tab.
                        List<IFileSystemBaseModel<FileConsolidationItemModel>> fileModels = models.Select(i => (FileConsolidationModel)i.TypeModel).ToList().ConvertAll(i => (IFileSystemBaseModel<FileConsolidationItemModel>)i);

                        BatchFileConsolidationViewModel batchVM = new BatchFileConsolidationViewModel(vm, fileModels);

                        vms.Add(batchVM);

                        vms.Add(new FileConsolidationSelectDirectoriesViewModel(vm, batchVM));

                        vms.Add(new FileConsolidationTabViewModel(vm, batchVM));
                    }
                    break;
                case TemplateTypes.FileIntegrityMonitor:
                    {
                        // File integrity and file monitoring below both add agent settings after
                        // their batch, selection and settings tabs.
                        List<IFileSystemBaseModel<FileIntegrityMonitorItemModel>> fileModels = models.Select(i => (FileIntegrityMonitorModel)i.TypeModel).ToList().ConvertAll(i => (IFileSystemBaseModel<FileIntegrityMonitorItemModel>)i);

                        BatchFileIntegrityMonitorViewModel batchVM = new BatchFileIntegrityMonitorViewModel(vm, fileModels);

                        vms.Add(batchVM);

                        vms.Add(new FileIntegrityMonitorSelectDirectoriesViewModel(vm, batchVM));

                        vms.Add(new FileIntegrityMonitorTabViewModel(vm, batchVM));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.FileMonitor:
                    {
                        List<IFileSystemBaseModel<FileMonitorItemModel>> fileModels = models.Select(i => (FileMonitorModel)i.TypeModel).ToList().ConvertAll(i => (IFileSystemBaseModel<FileMonitorItemModel>)i);

                        BatchFileMonitorViewModel batchVM = new BatchFileMonitorViewModel(vm, fileModels);

                        vms.Add(batchVM);

                        vms.Add(new FileMonitorSelectDirectoriesViewModel(vm, batchVM));

                        vms.Add(new FileMonitorTabViewModel(vm, batchVM));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.HttpMonitor:
                    {
                        List<HttpMonitorModel> monModels = models.Select(i => (HttpMonitorModel)i.TypeModel).ToList();

                        vms.Add(new HttpMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.ImapMonitor:
                    {
                        List<ImapMonitorModel> monModels = models.Select(i => (ImapMonitorModel)i.TypeModel).ToList();

                        vms.Add(new ImapMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.LdapMonitor:
                    {
                        List<LdapMonitorModel> monModels = models.Select(i => (LdapMonitorModel)i.TypeModel).ToList();

                        vms.Add(new LdapMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.LogBackup:
                    {
                        // Branches on the LogType of the first template only. Every selected
                        // backup must share that LogType, because each one's inner TypeModel is
                        // then cast to that format's class.
                        List<LogBackupModel> logModels = models.Select(i => (LogBackupModel)i.TypeModel).ToList();

                        switch (logModels[0].LogType)
                        {
                            case LogTypes.EventLog:
                                {
                                    // LogBackupModel holds a second-level TypeModel with the
                                    // format-specific model, which is unwrapped here to
                                    // EventLogBackupModel for each template.
                                    List<EventLogBackupModel> eventModels = new List<EventLogBackupModel>();
                                    foreach (LogBackupModel model in logModels)
                                        eventModels.Add((EventLogBackupModel)model.TypeModel);

                                    // The batch view model takes the
                                    // EventLogBaseModel<EventLogBackupItemModel> base type, hence
                                    // the cast of each item.
                                    List<EventLogBaseModel<EventLogBackupItemModel>> backModels = eventModels.ConvertAll(i => (EventLogBaseModel<EventLogBackupItemModel>)i);

                                    BatchEventLogBackupViewModel batchVM = new BatchEventLogBackupViewModel(vm, backModels);

                                    vms.Add(batchVM);

                                    vms.Add(new EventLogBackupTabViewModel(vm, batchVM));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            case LogTypes.TextLog:
                                {
                                    // Text-log backups unwrap to TextLogBackupModel and use the
                                    // file-system interface instead of the event-log base type.
                                    // This branch adds no agent settings tab.
                                    List<TextLogBackupModel> backupModels = new List<TextLogBackupModel>();
                                    foreach (LogBackupModel model in logModels)
                                        backupModels.Add((TextLogBackupModel)model.TypeModel);

                                    List<IFileSystemBaseModel<TextLogBackupItemModel>> backModels = backupModels.ConvertAll(i => (IFileSystemBaseModel<TextLogBackupItemModel>)i);

                                    BatchTextLogBackupViewModel batchVM = new BatchTextLogBackupViewModel(vm, backModels);

                                    vms.Add(batchVM);

                                    vms.Add(new TextLogBackupTabViewModel(vm, batchVM));
                                }
                                break;
                            default:
                                // A LogBackup with any other LogType has no editor, consistent
                                // with GetSubType giving None for it.
                                return null;
                        }
                    }
                    break;
                case TemplateTypes.LogConsolidation:
                    {
                        // As with backups, the first template's LogType picks the branch, and
                        // every selected consolidation template is unwrapped to that format's
                        // class.
                        List<LogConsolidationModel> logModels = models.Select(i => (LogConsolidationModel)i.TypeModel).ToList();

                        switch (logModels[0].LogType)
                        {
                            case LogTypes.EventLog:
                                {
                                    List<EventLogConsolidationModel> eventModels = new List<EventLogConsolidationModel>();
                                    foreach (LogConsolidationModel model in logModels)
                                        eventModels.Add((EventLogConsolidationModel)model.TypeModel);

                                    // Event-log consolidation shares one batch view model across
                                    // its settings, regex and monitor tabs, then adds agent
                                    // settings.
                                    List<EventLogBaseModel<EventLogConsolidationItemModel>> consModels = eventModels.ConvertAll(i => (EventLogBaseModel<EventLogConsolidationItemModel>)i);

                                    BatchEventLogConsolidationViewModel batchVM = new BatchEventLogConsolidationViewModel(vm, consModels);

                                    vms.Add(batchVM);

                                    vms.Add(new EventLogConsolidationTabViewModel(vm, batchVM));

                                    vms.Add(new EventLogConsolidationRegExTabViewModel(vm, batchVM));

                                    vms.Add(new EventLogConsolidationMonitorTabViewModel(vm, batchVM));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            case LogTypes.GraphAuditLog:
                                {
                                    // Graph audit log consolidation unwraps to
                                    // GraphAuditLogConsolidationModel and passes the
                                    // GraphAuditLogBaseModel view of each to the batch view model.
                                    List<GraphAuditLogConsolidationModel> eventModels = new List<GraphAuditLogConsolidationModel>();
                                    foreach (LogConsolidationModel model in logModels)
                                        eventModels.Add((GraphAuditLogConsolidationModel)model.TypeModel);

                                    List<GraphAuditLogBaseModel<GraphAuditLogConsolidationItemModel>> graphAuditModels = eventModels.ConvertAll(i => (GraphAuditLogBaseModel<GraphAuditLogConsolidationItemModel>)i);

                                    BatchGraphAuditLogConsolidationViewModel batchVM = new BatchGraphAuditLogConsolidationViewModel(vm, graphAuditModels);

                                    vms.Add(batchVM);

                                    // Graph audit consolidation gets regex, rules and monitor tabs
                                    // that share the batch view model, and no agent settings tab.
                                    vms.Add(new GraphAuditLogConsolidationRegExTabViewModel(vm, batchVM));

                                    vms.Add(new GraphAuditLogConsolidationRulesTabViewModel(vm, batchVM));

                                    vms.Add(new GraphAuditLogConsolidationMonitorTabViewModel(vm, batchVM));
                                }
                                break;
                            case LogTypes.Syslog:
                                {
                                    // Syslog consolidation has no batch view model. Its two tabs
                                    // take vm, the templates and the syslog models directly,
                                    // settings first, then regex.
                                    List<SyslogConsolidationModel> sysModels = new List<SyslogConsolidationModel>();
                                    foreach (LogConsolidationModel model in logModels)
                                        sysModels.Add((SyslogConsolidationModel)model.TypeModel);

                                    vms.Add(new SyslogConsolidationTabViewModel(vm, models, sysModels));

                                    vms.Add(new SyslogConsolidationRegExTabViewModel(vm, models, sysModels));
                                }
                                break;
                            case LogTypes.TextLog:
                                {
                                    List<TextLogConsolidationModel> textModels = new List<TextLogConsolidationModel>();
                                    foreach (LogConsolidationModel model in logModels)
                                        textModels.Add((TextLogConsolidationModel)model.TypeModel);

                                    List<IFileSystemBaseModel<TextLogConsolidationItemModel>> consModels = textModels.ConvertAll(i => (IFileSystemBaseModel<TextLogConsolidationItemModel>)i);

                                    // The same batch class serves the TextLog, CSV and W3C
                                    // branches, and each passes the first template's LogType to
                                    // it.
                                    BatchTextLogConsolidationViewModel batchVM = new BatchTextLogConsolidationViewModel(vm, consModels, logModels[0].LogType);

                                    vms.Add(batchVM);

                                    // The text-log tabs are read options, rules, regex and
                                    // monitor, all sharing the batch view model, followed by agent
                                    // settings.
                                    vms.Add(new TextLogConsolidationReadOptionsTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogConsolidationRulesTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogConsolidationRegExTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogConsolidationMonitorTabViewModel(vm, batchVM));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            // CSV and W3C share one branch that matches TextLog, except that a
                            // columns tab takes the place of the regex tab.
                            case LogTypes.CSV:
                            case LogTypes.W3C:
                                {
                                    List<TextLogConsolidationModel> textModels = new List<TextLogConsolidationModel>();
                                    foreach (LogConsolidationModel model in logModels)
                                        textModels.Add((TextLogConsolidationModel)model.TypeModel);

                                    List<IFileSystemBaseModel<TextLogConsolidationItemModel>> consModels = textModels.ConvertAll(i => (IFileSystemBaseModel<TextLogConsolidationItemModel>)i);

                                    BatchTextLogConsolidationViewModel batchVM = new BatchTextLogConsolidationViewModel(vm, consModels, logModels[0].LogType);

                                    vms.Add(batchVM);

                                    vms.Add(new TextLogConsolidationReadOptionsTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogConsolidationRulesTabViewModel(vm, batchVM));

                                    vms.Add(new SVConsolidationColumnsTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogConsolidationMonitorTabViewModel(vm, batchVM));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            default:
                                // Any other LogType gives no editor, even though the general tab
                                // has already been created.
                                return null;
                        }
                    }
                    break;
                case TemplateTypes.LogEntryRetention:
                    {
                        // Log entry retention has a single settings tab built from the retention
                        // models.
                        List<LogRetentionModel> retModels = models.Select(i => (LogRetentionModel)i.TypeModel).ToList();

                        vms.Add(new LogRetentionTabViewModel(vm, models, retModels));
                    }
                    break;
                case TemplateTypes.LogMonitor:
                    {
                        // The first template's LogType picks the branch again, with the same
                        // requirement that every selected monitor share it.
                        List<LogMonitorModel> logModels = models.Select(i => (LogMonitorModel)i.TypeModel).ToList();

                        switch (logModels[0].LogType)
                        {
                            case LogTypes.EventLog:
                                {
                                    List<EventLogMonitorModel> eventModels = new List<EventLogMonitorModel>();
                                    foreach (LogMonitorModel model in logModels)
                                        eventModels.Add((EventLogMonitorModel)model.TypeModel);

                                    List<EventLogBaseModel<EventLogMonitorItemModel>> monModels = eventModels.ConvertAll(i => (EventLogBaseModel<EventLogMonitorItemModel>)i);

                                    // Event-log monitoring puts the regex tab before the settings
                                    // tab, both sharing this batch view model.
                                    BatchEventLogMonitorViewModel batchVM = new BatchEventLogMonitorViewModel(vm, monModels);

                                    vms.Add(batchVM);

                                    vms.Add(new EventLogMonitorRegExTabViewModel(vm, batchVM));

                                    vms.Add(new EventLogMonitorTabViewModel(vm, batchVM));

                                    // The user filters come from the outer LogMonitorModel, not
                                    // the unwrapped event-log model. The tab is given the name
                                    // LOG_MONITOR_USER_FILTERS_TAB_NAME.
                                    List<UserFiltersModel> userFiltersModels = logModels.Select(i => i.UserFiltersModel).ToList();
                                    vms.Add(new UserFilterOptionsTabViewModel(Resources.LOG_MONITOR_USER_FILTERS_TAB_NAME, userFiltersModels));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            case LogTypes.GraphAuditLog:
                                {
                                    List<GraphAuditLogMonitorModel> eventModels = new List<GraphAuditLogMonitorModel>();
                                    foreach (LogMonitorModel model in logModels)
                                        eventModels.Add((GraphAuditLogMonitorModel)model.TypeModel);

                                    List<GraphAuditLogBaseModel<GraphAuditLogMonitorItemModel>> monModels = eventModels.ConvertAll(i => (GraphAuditLogBaseModel<GraphAuditLogMonitorItemModel>)i);

                                    // Graph audit log monitoring mirrors the event-log branch:
                                    // shared batch view model, regex and settings tabs, and named
                                    // user filters, but no agent settings tab.
                                    BatchGraphAuditLogMonitorViewModel batchVM = new BatchGraphAuditLogMonitorViewModel(vm, monModels);

                                    vms.Add(batchVM);

                                    vms.Add(new GraphAuditLogMonitorRegExTabViewModel(vm, batchVM));

                                    vms.Add(new GraphAuditLogMonitorTabViewModel(vm, batchVM));

                                    List<UserFiltersModel> userFiltersModels = logModels.Select(i => i.UserFiltersModel).ToList();
                                    vms.Add(new UserFilterOptionsTabViewModel(Resources.LOG_MONITOR_USER_FILTERS_TAB_NAME, userFiltersModels));
                                }
                                break;
                            case LogTypes.Syslog:
                                {
                                    // Syslog monitoring has no batch view model. Its regex and
                                    // settings tabs take the syslog models directly, followed by
                                    // named user filters.
                                    List<SyslogMonitorModel> sysModels = new List<SyslogMonitorModel>();
                                    foreach (LogMonitorModel model in logModels)
                                        sysModels.Add((SyslogMonitorModel)model.TypeModel);

                                    vms.Add(new SyslogMonitorRegExTabViewModel(vm, models, sysModels));

                                    vms.Add(new SyslogMonitorTabViewModel(vm, models, sysModels));

                                    List<UserFiltersModel> userFiltersModels = logModels.Select(i => i.UserFiltersModel).ToList();
                                    vms.Add(new UserFilterOptionsTabViewModel(Resources.LOG_MONITOR_USER_FILTERS_TAB_NAME, userFiltersModels));
                                }
                                break;
                            case LogTypes.TextLog:
                                {
                                    List<TextLogMonitorModel> textModels = new List<TextLogMonitorModel>();
                                    foreach (LogMonitorModel model in logModels)
                                        textModels.Add((TextLogMonitorModel)model.TypeModel);

                                    List<IFileSystemBaseModel<TextLogMonitorItemModel>> monModels = textModels.ConvertAll(i => (IFileSystemBaseModel<TextLogMonitorItemModel>)i);

                                    // Text-log monitoring reuses one batch class for the TextLog,
                                    // CSV and W3C branches, passing the first template's LogType.
                                    BatchTextLogMonitorViewModel batchVM = new BatchTextLogMonitorViewModel(vm, monModels, logModels[0].LogType);

                                    vms.Add(batchVM);

                                    vms.Add(new TextLogMonitorReadOptionsTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogMonitorRegExTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogMonitorTabViewModel(vm, batchVM));

                                    List<UserFiltersModel> userFiltersModels = logModels.Select(i => i.UserFiltersModel).ToList();
                                    // This branch builds the filter-options tab with the
                                    // constructor that takes no tab name, unlike the other
                                    // LogMonitor branches, which pass
                                    // LOG_MONITOR_USER_FILTERS_TAB_NAME.
                                    vms.Add(new UserFilterOptionsTabViewModel(userFiltersModels));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            // CSV and W3C monitoring match the text-log branch, with a columns tab
                            // in place of the regex tab and a named user-filter tab.
                            case LogTypes.CSV:
                            case LogTypes.W3C:
                                {
                                    List<TextLogMonitorModel> textModels = new List<TextLogMonitorModel>();
                                    foreach (LogMonitorModel model in logModels)
                                        textModels.Add((TextLogMonitorModel)model.TypeModel);

                                    List<IFileSystemBaseModel<TextLogMonitorItemModel>> monModels = textModels.ConvertAll(i => (IFileSystemBaseModel<TextLogMonitorItemModel>)i);

                                    BatchTextLogMonitorViewModel batchVM = new BatchTextLogMonitorViewModel(vm, monModels, logModels[0].LogType);

                                    vms.Add(batchVM);

                                    vms.Add(new TextLogMonitorReadOptionsTabViewModel(vm, batchVM));

                                    vms.Add(new SVMonitorColumnsTabViewModel(vm, batchVM));

                                    vms.Add(new TextLogMonitorTabViewModel(vm, batchVM));

                                    List<UserFiltersModel> userFiltersModels = logModels.Select(i => i.UserFiltersModel).ToList();
                                    vms.Add(new UserFilterOptionsTabViewModel(Resources.LOG_MONITOR_USER_FILTERS_TAB_NAME, userFiltersModels));

                                    vms.Add(new AgentTemplateSettingsTabViewModel(models));
                                }
                                break;
                            default:
                                return null;
                        }
                    }
                    break;
                case TemplateTypes.LogonMonitor:
                    {
                        List<LogonMonitorModel> logModels = models.Select(i => (LogonMonitorModel)i.TypeModel).ToList();
                        List<UserFiltersModel> userFiltersModels = logModels.Select(i => i.UserFiltersModel).ToList();
                        // Each logon monitor model is also cast to ISecurityEventLogFilterModel.
                        // The security filter tab gets that view and the user filters as two lists
                        // in models order.
                        List<ISecurityEventLogFilterModel> filterModels = logModels.Select(i => (ISecurityEventLogFilterModel)i).ToList();

                        vms.Add(new LogonMonitorTabViewModel(vm, models, logModels));

                        vms.Add(new SecurityEventLogFiltersTabViewModel(filterModels, userFiltersModels));
                    }
                    break;
                case TemplateTypes.MemoryMonitor:
                    {
                        // Memory, performance counter, PowerShell, process, registry and service
                        // monitors each add one settings tab followed by agent settings.
                        List<MemoryMonitorModel> memModels = models.Select(i => (MemoryMonitorModel)i.TypeModel).ToList();

                        vms.Add(new MemoryMonitorTabViewModel(vm, models, memModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.NtpFunction:
                    {
                        List<NtpFunctionModel> monModels = models.Select(i => (NtpFunctionModel)i.TypeModel).ToList();

                        vms.Add(new NtpFunctionTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.PerformanceCounterMonitor:
                    {
                        List<PerformanceCounterMonitorModel> monModels = models.Select(i => (PerformanceCounterMonitorModel)i.TypeModel).ToList();

                        vms.Add(new PerformanceCounterMonitorTabViewModel(vm, models, monModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.PingMonitor:
                    {
                        List<PingMonitorModel> monModels = models.Select(i => (PingMonitorModel)i.TypeModel).ToList();

                        vms.Add(new PingMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.Pop3Monitor:
                    {
                        List<Pop3MonitorModel> monModels = models.Select(i => (Pop3MonitorModel)i.TypeModel).ToList();

                        vms.Add(new Pop3MonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.PowerShell:
                    {
                        List<PowerShellMonitorModel> monModels = models.Select(i => (PowerShellMonitorModel)i.TypeModel).ToList();

                        vms.Add(new PowerShellMonitorTabViewModel(vm, models, monModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.ProcessMonitor:
                    {
                        List<ProcessMonitorModel> procModels = models.Select(i => (ProcessMonitorModel)i.TypeModel).ToList();

                        vms.Add(new ProcessMonitorTabViewModel(vm, models, procModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.RegistryMonitor:
                    {
                        List<RegistryMonitorModel> monModels = models.Select(i => (RegistryMonitorModel)i.TypeModel).ToList();

                        vms.Add(new RegistryMonitorTabViewModel(vm, models, monModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.ServiceMonitor:
                    {
                        List<ServiceMonitorModel> svcModels = models.Select(i => (ServiceMonitorModel)i.TypeModel).ToList();

                        vms.Add(new ServiceMonitorTabViewModel(vm, models, svcModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.SmartMonitor:
                    {
                        // The SMART editor, like defrag, is built from vm alone.
                        vms.Add(new BatchSmartMonitorViewModel(vm));
                    }
                    break;
                case TemplateTypes.SmtpMonitor:
                    {
                        List<SmtpMonitorModel> monModels = models.Select(i => (SmtpMonitorModel)i.TypeModel).ToList();

                        // The SMTP, SNMP get and trap, SSL, TR, Windows SSL and SSH kinds each get
                        // a single settings tab over vm, the templates and their type models.
                        vms.Add(new SmtpMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.SnmpGetMonitor:
                    {
                        List<SnmpGetMonitorModel> monModels = models.Select(i => (SnmpGetMonitorModel)i.TypeModel).ToList();

                        vms.Add(new SnmpGetMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.SnmpTrapConsolidation:
                    {
                        List<SnmpTrapConsolidationModel> monModels = models.Select(i => (SnmpTrapConsolidationModel)i.TypeModel).ToList();

                        vms.Add(new SnmpTrapConsolidationTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.SnmpTrapMonitor:
                    {
                        List<SnmpTrapMonitorModel> monModels = models.Select(i => (SnmpTrapMonitorModel)i.TypeModel).ToList();

                        vms.Add(new SnmpTrapMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.SSLCertificateMonitor:
                    {
                        List<SSLCertificateMonitorModel> monModels = models.Select(i => (SSLCertificateMonitorModel)i.TypeModel).ToList();

                        vms.Add(new SSLCertificateMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.TcpPortMonitor:
                    {
                        List<TcpPortMonitorModel> monModels = models.Select(i => (TcpPortMonitorModel)i.TypeModel).ToList();

                        // TCP port monitoring is the one network kind in this group that also adds
                        // agent settings.
                        vms.Add(new TcpPortMonitorTabViewModel(vm, models, monModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
                case TemplateTypes.TRMonitor:
                    {
                        List<TRMonitorModel> monModels = models.Select(i => (TRMonitorModel)i.TypeModel).ToList();

                        vms.Add(new TRMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.WindowsSSLCertificateMonitor:
                    {
                        List<WindowsSSLCertificateMonitorModel> monModels = models.Select(i => (WindowsSSLCertificateMonitorModel)i.TypeModel).ToList();

                        vms.Add(new WindowsSSLCertificateMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.SshMonitor:
                    {
                        List<SshMonitorModel> monModels = models.Select(i => (SshMonitorModel)i.TypeModel).ToList();

                        vms.Add(new SshMonitorTabViewModel(vm, models, monModels));
                    }
                    break;
                case TemplateTypes.SqlServerTask:
                    {
                        List<SqlServerTaskModel> monModels = models.Select(i => (SqlServerTaskModel)i.TypeModel).ToList();

                        // SQL Server tasks get a settings tab and then agent settings.
                        vms.Add(new SqlServerTaskTabViewModel(vm, models, monModels));

                        vms.Add(new AgentTemplateSettingsTabViewModel(models));
                    }
                    break;
            }

            // The actions tab is appended last for every selection that reaches here, with
            // DisplayOnlyFireWhenSiblingsAreOK set to true.
            vms.Add(new ActionsTabViewModel(baseModels) { DisplayOnlyFireWhenSiblingsAreOK = true });

            return vms;
        }

        /// <summary>
        /// Picks the starting schedule for a new template by sub-type. ScheduleModel.DefaultNameFor
        /// builds a name from a schedule type, frequency unit and number, and GetObjectModel looks
        /// that name up among the schedules held by MainViewModel.Instance.ScheduleVMs, so that
        /// singleton must exist first. Sub-types sharing a default are grouped under one return, so
        /// moving a case to another group changes that sub-type's default.
        /// </summary>
        public static ScheduleModel GetDefaultScheduleModel(TemplateSubTypes type)
        {
            switch (type)
            {
                case TemplateSubTypes.PingMonitor:
                    // Ping has the shortest default in this method, the name built from Fixed,
                    // Seconds, 5.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Seconds, 5));
                case TemplateSubTypes.TextLogConsolidation:
                case TemplateSubTypes.CsvConsolidation:
                case TemplateSubTypes.W3CConsolidation:
                case TemplateSubTypes.TextLogMonitor:
                case TemplateSubTypes.CsvMonitor:
                case TemplateSubTypes.WC3Monitor:
                case TemplateSubTypes.GraphAuditLogMonitor:
                case TemplateSubTypes.CpuMonitor:
                case TemplateSubTypes.MemoryMonitor:
                case TemplateSubTypes.ProcessMonitor:
                case TemplateSubTypes.ServiceMonitor:
                case TemplateSubTypes.TcpPortMonitor:
                    // Text, CSV and W3C sources, Graph audit monitoring and the CPU, memory,
                    // process, service and TCP port monitors share the Fixed, Minutes, 1 name.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Minutes, 1));
                case TemplateSubTypes.AccountLockoutMonitor:
                case TemplateSubTypes.RegistryMonitor:
                case TemplateSubTypes.SnmpGetMonitor:
                case TemplateSubTypes.ImapMonitor:
                case TemplateSubTypes.Pop3Monitor:
                case TemplateSubTypes.SmtpMonitor:
                case TemplateSubTypes.EmailMonitor:
                case TemplateSubTypes.LdapMonitor:
                case TemplateSubTypes.DatabaseMonitor:
                case TemplateSubTypes.PerformanceCounterMonitor:
                case TemplateSubTypes.HttpMonitor:
                    // Account lockout, registry, SNMP get, the mail kinds, LDAP, database,
                    // performance counter and HTTP share the Fixed, Minutes, 5 name.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Minutes, 5));
                case TemplateSubTypes.EventLogConsolidation:
                case TemplateSubTypes.GraphAuditLogConsolidation:
                case TemplateSubTypes.DiskSpaceMonitor:
                case TemplateSubTypes.DiskSpaceSharesMonitor:
                case TemplateSubTypes.DNSBLMonitor:
                case TemplateSubTypes.DnsMonitor:
                case TemplateSubTypes.TRMonitor:
                    // These kinds use a Range schedule with Hourly units and the value 1, not a
                    // Fixed one.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Range, FrequencyTypes.Hourly, 1));
                case TemplateSubTypes.DefragFunction:
                case TemplateSubTypes.DeleteTempFiles:
                    // Defrag and temp-file deletion use Range, Daily with 1, while the group below
                    // uses Range, Daily with 0. The two groups look up different schedule names
                    // even though both are daily ranges.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Range, FrequencyTypes.Daily, 1));
                case TemplateSubTypes.LogEntryRetention:
                case TemplateSubTypes.EventLogBackup:
                case TemplateSubTypes.TextLogBackup:
                case TemplateSubTypes.DirectoryCleaner:
                case TemplateSubTypes.FileConsolidation:
                    // Retention, both backup formats, directory cleaning and file consolidation
                    // share the Range, Daily, 0 name.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Range, FrequencyTypes.Daily, 0));
                case TemplateSubTypes.NtpFunction:
                case TemplateSubTypes.SqlServerTask:
                case TemplateSubTypes.DirectorySizeMonitor:
                case TemplateSubTypes.SmartMonitor:
                case TemplateSubTypes.FileMonitor:
                case TemplateSubTypes.SSLCertificateMonitor:
                case TemplateSubTypes.WindowsSSLCertificateMonitor:
                case TemplateSubTypes.DigitalSignatureMonitor:
                case TemplateSubTypes.FileIntegrityMonitor:
                case TemplateSubTypes.DomainExpirationMonitor:
                case TemplateSubTypes.ADUserValueMonitor:
                case TemplateSubTypes.ADUserIntegrityMonitor:
                    // The file, certificate, signature, domain, Active Directory user, NTP, SQL
                    // Server task, directory size and SMART kinds share the Fixed, Daily, 2 name.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Daily, 2));
                case TemplateSubTypes.SyslogConsolidation:
                case TemplateSubTypes.SnmpTrapConsolidation:
                case TemplateSubTypes.EventLogMonitor:
                case TemplateSubTypes.SyslogMonitor:
                case TemplateSubTypes.SnmpTrapMonitor:
                case TemplateSubTypes.DirectoryWatcherMonitor:
                case TemplateSubTypes.LogonMonitor:
                    // These kinds are looked up by the REAL_TIME resource string directly rather
                    // than by a name from DefaultNameFor.
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(Resources.REAL_TIME);
                default:
                    // Sub-types without a case, such as SshMonitor, PowerShell, Task, All and
                    // None, get null, and callers must handle it.
                    return null;
            }
        }
        /// <summary>
        /// Default error schedule, looked up by name in the same way. Only Ping and DNSBL have one;
        /// every other sub-type gets null. Ping's is Fixed, Seconds, 1 against its normal Fixed,
        /// Seconds, 5, and DNSBL's is Fixed, Minutes, 15 against its normal Range, Hourly, 1.
        /// </summary>
        public static ScheduleModel GetDefaultErrorScheduleModel(TemplateSubTypes type)
        {
            switch (type)
            {
                case TemplateSubTypes.PingMonitor:
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Seconds, 1));
                case TemplateSubTypes.DNSBLMonitor:
                    return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Minutes, 15));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only Ping receives defaults. For any other sub-type the model is left as passed and is
        /// not even dereferenced, so a null model is accepted there; for Ping it must not be null.
        /// </summary>
        public static void ApplyDefaultErrorRate(TemplateSubTypes type, ErrorRateModel model)
        {
            if (type == TemplateSubTypes.PingMonitor)
            {
                // Ping's error rate is enabled with a period of 20 and a threshold of 3, both
                // measured in seconds through Units.
                model.Enabled = true;
                model.PeriodValue = 20;
                model.ThresholdValue = 3;
                model.Units = ThrottlePeriodTypes.Seconds;

            }
        }
        /// <summary>
        /// Only Ping changes the action rules; for other sub-types the model is untouched and may
        /// be null.
        /// </summary>
        public static void ApplyDefaultActionRules(TemplateSubTypes type, ActionRulesModel model)
        {
            if (type == TemplateSubTypes.PingMonitor)
            {
                // Ping suppresses duplicate triggers and turns on auto-clear with a clear
                // frequency of 1 minute.
                model.SuppressDuplicateTriggers = true;
                model.AutoClear = true;
                model.Units = ClearFrequencyUnits.Minutes;
                model.FrequencyValue = 1;
            }
        }

        #endregion
    }
}
