/*
 * Maps each ReportTypes value to its concrete type model, its results view model and its property
 * tabs, and upgrades summary-report options stored in older serialized versions. The three Create
 * overloads each switch on a report type and return null for types they do not list. They build a
 * model with defaults, copy one from another report's model, or read one from a BinaryReader.
 * CreateSummaryReportTemplateOptionsModel picks a reader from the stored version and template
 * type. For versions 0 to 2 it reads a legacy options object and passes it through a Convert
 * overload, which copies the legacy per-field flags onto the named columns of a freshly built
 * SummaryReportGroupOptionsModel. GetTabItemViewModels turns a selection of reports that share one
 * type into an ordered tab list, and AvailableTypes gives the type picker its entries with a
 * placeholder first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Holds no fields; every member works only from its arguments, resources and
    /// MainViewModel.Instance. A new report type has to be added to the Create overloads,
    /// CreateReportContentViewModel, GetTabItemViewModels and AvailableTypes before it can be
    /// created, copied, loaded, displayed, edited and selected.
    /// </summary>
    public static class ReportFactory
    {
        /// <summary>
        /// Builds a new array on every read, with new entries, so a caller may reorder or change
        /// the result without affecting later reads. Each entry pairs a ReportTypes value, cast to
        /// ushort, with the resource string for its display text.
        /// </summary>
        public static PolymorphicType<ReportTypes>[] AvailableTypes
        {
            get
            {
                // Lists the 21 selectable report types and orders them by Name. OrderBy is a
                // stable sort, so two entries that compare equal keep the order written here. The
                // list is materialized with ToList so the placeholder can be inserted afterwards.
                List<PolymorphicType<ReportTypes>> items = new PolymorphicType<ReportTypes>[]
                {
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.Summary, ServerManagerLibrary.Resources.REPORT_NAME_SUMMARY),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.HostInventory, ServerManagerLibrary.Resources.REPORT_NAME_HOST_INVENTORY),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.EventLog, ServerManagerLibrary.Resources.REPORT_NAME_EVENT_LOG),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.Syslog, ServerManagerLibrary.Resources.REPORT_NAME_SYSLOG),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.TextLog, ServerManagerLibrary.Resources.REPORT_NAME_TEXTLOG),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.HashCheck, ServerManagerLibrary.Resources.REPORT_NAME_HASHCHECK),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.GraphAuditLog, ServerManagerLibrary.Resources.REPORT_NAME_GRAPH_AUDIT_LOG),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.ADAccountLockout, ServerManagerLibrary.Resources.REPORT_NAME_ACCOUNT_LOCKOUT_AD_WMI),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.EvtAccountLockout, ServerManagerLibrary.Resources.REPORT_NAME_EVT_ACCOUNT_LOCKOUT),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.AccountManagement, ServerManagerLibrary.Resources.REPORT_NAME_EVT_ACCOUNT_MANAGEMENT),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.SecurityGroupManagement, ServerManagerLibrary.Resources.REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.NewAccounts, ServerManagerLibrary.Resources.REPORT_NAME_EVT_NEW_ACCOUNTS),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.FailedLogons, ServerManagerLibrary.Resources.REPORT_NAME_EVT_FAILED_LOGONS),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.SuccessLogons, ServerManagerLibrary.Resources.REPORT_NAME_EVT_SUCCESS_LOGONS),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.LogonSessions, ServerManagerLibrary.Resources.REPORT_NAME_EVT_LOGON_SESSIONS),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.ObjectAccess, ServerManagerLibrary.Resources.REPORT_NAME_EVT_OBJECT_ACCESS),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.SnmpTraps, ServerManagerLibrary.Resources.REPORT_NAME_SNMP_TRAPS),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.DuplicateFiles, ServerManagerLibrary.Resources.REPORT_NAME_DUPLICATE_FILES),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.SortedFiles, ServerManagerLibrary.Resources.REPORT_NAME_SORTED_FILES),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.PermissionFiles, ServerManagerLibrary.Resources.REPORT_NAME_PERMISSION_FILES),
                    new PolymorphicType<ReportTypes>((ushort)ReportTypes.Siem, ServerManagerLibrary.Resources.REPORT_NAME_SIEM)
                }.OrderBy(i => i.Name).ToList();
                // The None placeholder is inserted after sorting so it always sits at index 0,
                // whatever its text would sort to. With sorted entries A, B and C the result is
                // [placeholder, A, B, C], so the array returned here has 22 entries.
                items.Insert(0, new PolymorphicType<ReportTypes>((ushort)ReportTypes.None, ServerManagerLibrary.Resources.SELECT_TYPE));
                // Converts back to an array because the property exposes an array, not the working
                // list.
                return items.ToArray();
            }
        }
        /// <summary>
        /// Builds a type model for target by copying settings from source's type model. The
        /// concrete class created follows source.Type, not target.Type, so target receives a model
        /// that matches source's type. The cast through object makes each conversion a runtime
        /// check: if source.TypeModel is not the class the case names, an InvalidCastException is
        /// thrown before any constructor runs. Returns null for None or for a type without a case.
        /// </summary>
        public static BaseReportTypeModel Create(ReportModel target, ReportModel source)
        {
            switch (source.Type)
            {
                case ReportTypes.EventLog:
                    {
                        // The second cast, up to BaseLogReportModel, makes the compiler bind to a
                        // constructor overload that accepts BaseLogReportModel. TextLog, HashCheck
                        // and GraphAuditLog use the same pattern, while the remaining cases pass
                        // the concrete class.
                        return new EventLogReportModel(target, (BaseLogReportModel)(EventLogReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.Syslog:
                    {
                        // Syslog passes its concrete class straight through, unlike the other log
                        // types above and below it.
                        return new SyslogReportModel(target, (SyslogReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.TextLog:
                    {
                        return new TextLogReportModel(target, (BaseLogReportModel)(TextLogReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.HashCheck:
                    {
                        return new HashCheckReportModel(target, (BaseLogReportModel)(HashCheckReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.GraphAuditLog:
                    {
                        return new GraphAuditLogReportModel(target, (BaseLogReportModel)(GraphAuditLogReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.ADAccountLockout:
                    {
                        return new AccountLockoutReportModel(target, (AccountLockoutReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.EvtAccountLockout:
                    {
                        return new EventLogAccountLockoutReportModel(target, (EventLogAccountLockoutReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.AccountManagement:
                    {
                        return new AccountManagementReportModel(target, (AccountManagementReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.NewAccounts:
                    {
                        return new NewAccountsReportModel(target, (NewAccountsReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.SecurityGroupManagement:
                    {
                        return new SecurityGroupManagementReportModel(target, (SecurityGroupManagementReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.FailedLogons:
                    {
                        return new FailedLogonsReportModel(target, (FailedLogonsReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.SuccessLogons:
                    {
                        return new SuccessLogonsReportModel(target, (SuccessLogonsReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.LogonSessions:
                    {
                        return new LogonSessionsReportModel(target, (LogonSessionsReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.ObjectAccess:
                    {
                        return new ObjectAccessReportModel(target, (ObjectAccessReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.Summary:
                    {
                        return new SummaryReportModel(target, (SummaryReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.HostInventory:
                    {
                        return new HostInventoryReportModel(target, (HostInventoryReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.SnmpTraps:
                    {
                        return new SnmpTrapReportModel(target, (SnmpTrapReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.DuplicateFiles:
                    {
                        return new DuplicateFilesReportModel(target, (DuplicateFilesReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.SortedFiles:
                    {
                        return new SortedFilesReportModel(target, (SortedFilesReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.PermissionFiles:
                    {
                        return new PermissionFilesReportModel(target, (PermissionFilesReportModel)(object)source.TypeModel);
                    }
                case ReportTypes.Siem:
                    {
                        return new SiemReportModel(target, (SiemReportModel)(object)source.TypeModel);
                    }
                // Reached for ReportTypes.None and for any value without a case; the caller
                // receives null instead of a model.
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Creates a type model with default settings for target, switching on target.Type. Its
        /// case list matches the copy and read overloads. None and unlisted values give null, so a
        /// report whose type is still the placeholder gets no type model from here.
        /// </summary>
        public static BaseReportTypeModel Create(ReportModel target)
        {
            switch (target.Type)
            {
                case ReportTypes.EventLog:
                    {
                        return new EventLogReportModel(target);
                    }
                case ReportTypes.Syslog:
                    {
                        return new SyslogReportModel(target);
                    }
                case ReportTypes.TextLog:
                    {
                        return new TextLogReportModel(target);
                    }
                case ReportTypes.HashCheck:
                    {
                        return new HashCheckReportModel(target);
                    }
                case ReportTypes.GraphAuditLog:
                    {
                        return new GraphAuditLogReportModel(target);
                    }
                case ReportTypes.ADAccountLockout:
                    {
                        return new AccountLockoutReportModel(target);
                    }
                case ReportTypes.EvtAccountLockout:
                    {
                        return new EventLogAccountLockoutReportModel(target);
                    }
                case ReportTypes.AccountManagement:
                    {
                        return new AccountManagementReportModel(target);
                    }
                case ReportTypes.NewAccounts:
                    {
                        return new NewAccountsReportModel(target);
                    }
                case ReportTypes.SecurityGroupManagement:
                    {
                        return new SecurityGroupManagementReportModel(target);
                    }
                case ReportTypes.FailedLogons:
                    {
                        return new FailedLogonsReportModel(target);
                    }
                case ReportTypes.SuccessLogons:
                    {
                        return new SuccessLogonsReportModel(target);
                    }
                case ReportTypes.LogonSessions:
                    {
                        return new LogonSessionsReportModel(target);
                    }
                case ReportTypes.ObjectAccess:
                    {
                        return new ObjectAccessReportModel(target);
                    }
                case ReportTypes.Summary:
                    {
                        return new SummaryReportModel(target);
                    }
                case ReportTypes.HostInventory:
                    {
                        return new HostInventoryReportModel(target);
                    }
                case ReportTypes.SnmpTraps:
                    {
                        return new SnmpTrapReportModel(target);
                    }
                case ReportTypes.DuplicateFiles:
                    {
                        return new DuplicateFilesReportModel(target);
                    }
                case ReportTypes.SortedFiles:
                    {
                        return new SortedFilesReportModel(target);
                    }
                case ReportTypes.PermissionFiles:
                    {
                        return new PermissionFilesReportModel(target);
                    }
                case ReportTypes.Siem:
                    {
                        return new SiemReportModel(target);
                    }
                // A null result here means target has no type-specific settings until its Type is
                // set to a listed value and this is called again.
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Restores a type model from a binary stream. target.Type must already hold the stored
        /// type, because it decides which constructor consumes the bytes that follow. Each
        /// constructor reads its own fields from br, so the stream must have been written in the
        /// same layout for that type. For None or an unlisted type no constructor runs, nothing is
        /// read, and null is returned, leaving br where it was.
        /// </summary>
        public static BaseReportTypeModel Create(ReportModel target, BinaryReader br)
        {
            switch (target.Type)
            {
                case ReportTypes.EventLog:
                    {
                        return new EventLogReportModel(target, br);
                    }
                case ReportTypes.Syslog:
                    {
                        return new SyslogReportModel(target, br);
                    }
                case ReportTypes.TextLog:
                    {
                        return new TextLogReportModel(target, br);
                    }
                case ReportTypes.HashCheck:
                    {
                        return new HashCheckReportModel(target, br);
                    }
                case ReportTypes.GraphAuditLog:
                    {
                        return new GraphAuditLogReportModel(target, br);
                    }
                case ReportTypes.ADAccountLockout:
                    {
                        return new AccountLockoutReportModel(target, br);
                    }
                case ReportTypes.EvtAccountLockout:
                    {
                        return new EventLogAccountLockoutReportModel(target, br);
                    }
                case ReportTypes.AccountManagement:
                    {
                        return new AccountManagementReportModel(target, br);
                    }
                case ReportTypes.NewAccounts:
                    {
                        return new NewAccountsReportModel(target, br);
                    }
                case ReportTypes.SecurityGroupManagement:
                    {
                        return new SecurityGroupManagementReportModel(target, br);
                    }
                case ReportTypes.FailedLogons:
                    {
                        return new FailedLogonsReportModel(target, br);
                    }
                case ReportTypes.SuccessLogons:
                    {
                        return new SuccessLogonsReportModel(target, br);
                    }
                case ReportTypes.LogonSessions:
                    {
                        return new LogonSessionsReportModel(target, br);
                    }
                case ReportTypes.ObjectAccess:
                    {
                        return new ObjectAccessReportModel(target, br);
                    }
                case ReportTypes.Summary:
                    {
                        return new SummaryReportModel(target, br);
                    }
                case ReportTypes.HostInventory:
                    {
                        return new HostInventoryReportModel(target, br);
                    }
                case ReportTypes.SnmpTraps:
                    {
                        return new SnmpTrapReportModel(target, br);
                    }
                case ReportTypes.DuplicateFiles:
                    {
                        return new DuplicateFilesReportModel(target, br);
                    }
                case ReportTypes.SortedFiles:
                    {
                        return new SortedFilesReportModel(target, br);
                    }
                case ReportTypes.PermissionFiles:
                    {
                        return new PermissionFilesReportModel(target, br);
                    }
                case ReportTypes.Siem:
                    {
                        return new SiemReportModel(target, br);
                    }
                // No read happens on this path, so the reader's position is unchanged when null
                // comes back.
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Creates a default options model for one summary-report group of the given template type;
        /// its columns and their Enabled states come from the SummaryReportGroupOptionsModel
        /// constructor.
        /// </summary>
        public static SummaryReportGroupOptionsModel CreateSummaryReportTemplateOptionsModel(TemplateTypes templateType)
        {
            return new SummaryReportGroupOptionsModel(templateType);
        }
        /// <summary>
        /// Builds a new options model from model through the copy constructor.
        /// </summary>
        public static SummaryReportGroupOptionsModel CreateSummaryReportTemplateOptionsModel(TemplateTypes templateType, SummaryReportGroupOptionsModel model)
        {
            return new SummaryReportGroupOptionsModel(model);
        }
        /// <summary>
        /// Reads summary-report group options that were written under the given format version.
        /// Versions 0 to 2 stored them in per-template legacy layouts, which are read and then
        /// converted to the column-based SummaryReportGroupOptionsModel. Version 3, and any other
        /// value including negatives, is read directly in the current layout. Example: version 2
        /// with TemplateTypes.FileMonitor reads a FileMonitorSummaryReportOptionsModel and converts
        /// it, while version 3 with the same template goes straight to the
        /// SummaryReportGroupOptionsModel reader.
        /// </summary>
        public static SummaryReportGroupOptionsModel CreateSummaryReportTemplateOptionsModel(int version, TemplateTypes templateType, BinaryReader br)
        {
            switch (version)
            {
                // Versions 0 and 1 share one branch. The directory-cleaner, size-monitor,
                // file-consolidation and base-path readers receive the version number as an extra
                // argument, while the log consolidation and log retention readers are constructed
                // without it.
                case 0:
                case 1:
                    {
                        switch (templateType)
                        {
                            case TemplateTypes.DirectoryCleaner:
                                return Convert(new LegacyDirectoryCleanerSummaryReportOptionsModel(version, templateType, br));
                            case TemplateTypes.DirectorySizeMonitor:
                                return Convert(new LegacyDirectorySizeMonitorSummaryReportOptionsModel(version, templateType, br));
                            case TemplateTypes.FileConsolidation:
                                return Convert(new LegacyFileConsolidationSummaryReportOptionsModel(version, templateType, br));
                            case TemplateTypes.DirectoryWatcherMonitor:
                                // Directory watcher and file integrity share the
                                // BasePathSummaryReportOptionsModel layout and reader; they differ
                                // only in the conversion method, which stamps the matching
                                // template type on the new model.
                                return ConvertDirectoryWatcher(new BasePathSummaryReportOptionsModel(version, templateType, br));
                            case TemplateTypes.FileIntegrityMonitor:
                                return ConvertFileIntegrity(new BasePathSummaryReportOptionsModel(version, templateType, br));
                            case TemplateTypes.LogConsolidation:
                                return Convert(new LegacyLogConsolidationSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.LogEntryRetention:
                                return Convert(new LegacyLogRetentionSummaryReportOptionsModel(templateType, br));
                            // In versions 0 and 1, FileMonitor, DeleteTempFiles and any other
                            // template without a case here are read in the current layout rather
                            // than through a legacy reader.
                            default:
                                return new SummaryReportGroupOptionsModel(templateType, br);
                        }
                    }
                // Version 2 uses the legacy reader constructors without a version argument and
                // adds legacy layouts for FileMonitor and DeleteTempFiles. Any other template is
                // read in the current layout.
                case 2:
                    {
                        switch (templateType)
                        {
                            case TemplateTypes.DirectoryCleaner:
                                return Convert(new LegacyDirectoryCleanerSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.DirectorySizeMonitor:
                                return Convert(new LegacyDirectorySizeMonitorSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.FileConsolidation:
                                return Convert(new LegacyFileConsolidationSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.DirectoryWatcherMonitor:
                                return ConvertDirectoryWatcher(new BasePathSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.FileIntegrityMonitor:
                                return ConvertFileIntegrity(new BasePathSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.FileMonitor:
                                return Convert(new FileMonitorSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.DeleteTempFiles:
                                return Convert(new LegacyDeleteTempFilesSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.LogConsolidation:
                                return Convert(new LegacyLogConsolidationSummaryReportOptionsModel(templateType, br));
                            case TemplateTypes.LogEntryRetention:
                                return Convert(new LegacyLogRetentionSummaryReportOptionsModel(templateType, br));
                            default:
                                return new SummaryReportGroupOptionsModel(templateType, br);
                        }
                    }
                // From version 3 the stored data is already column-based, so no conversion step
                // runs. This branch and the default branch do the same thing, so a higher version
                // number is read the same way as 3.
                case 3:
                    {
                        return new SummaryReportGroupOptionsModel(templateType, br);
                    }
                default:
                    {
                        return new SummaryReportGroupOptionsModel(templateType, br);
                    }
            }
        }
        /// <summary>
        /// Shared first step of every legacy conversion below: copies the sort column and sort
        /// direction from the legacy model's ColumnsModel into the new model. The legacy objects
        /// are passed here as SummaryReportGroupOptionsModel. The per-column Enabled flags are set
        /// afterwards by each caller, because the field names differ per template.
        /// </summary>
        private static void Convert(SummaryReportGroupOptionsModel model, SummaryReportGroupOptionsModel legacyModel)
        {
            // These two assignments run before the column loop in each caller, so the sort
            // settings are in place whatever the loop changes.
            model.ColumnsModel.SortByColumn = legacyModel.ColumnsModel.SortByColumn;
            model.ColumnsModel.SortDirection = legacyModel.ColumnsModel.SortDirection;
        }
        /// <summary>
        /// Converts legacy directory-cleaner options. A fresh model with the template's default
        /// columns is built and gets the legacy sort settings. Then each column whose Name equals
        /// one of the known resource strings takes the legacy boolean for that field as its Enabled
        /// state. Example: a legacy object with Path true and DirectorySize false leaves the PATH
        /// column enabled and the DIRECTORY_SIZE column disabled.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(LegacyDirectoryCleanerSummaryReportOptionsModel legacyModel)
        {
            // The model is built from the template type, not from the legacy object, so its column
            // list and any settings outside the mapped flags are the current defaults.
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.DirectoryCleaner);
            Convert(model, legacyModel);
            // Columns that match no branch keep the Enabled value the constructor gave them, and a
            // legacy flag with no matching column is dropped.
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                // Matching is ordinal string equality against resource strings. A column is only
                // updated if the constructor named it with the same resource value; otherwise the
                // flag keeps its default.
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.PATH)
                {
                    c.Enabled = legacyModel.Path;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED)
                {
                    c.Enabled = legacyModel.NumberOfFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DIRECTORY_SIZE)
                {
                    c.Enabled = legacyModel.DirectorySize;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILE_COUNT)
                {
                    c.Enabled = legacyModel.FileCount;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DIRECTORY_COUNT)
                {
                    c.Enabled = legacyModel.DirectoryCount;
                }
            }
            return model;
        }
        /// <summary>
        /// Same pattern for directory-size-monitor options. Besides the key, path, size and count
        /// columns, it carries the GAUGE flag; no deleted-file columns are mapped for this
        /// template.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(LegacyDirectorySizeMonitorSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.DirectorySizeMonitor);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.PATH)
                {
                    c.Enabled = legacyModel.Path;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DIRECTORY_SIZE)
                {
                    c.Enabled = legacyModel.DirectorySize;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILE_COUNT)
                {
                    c.Enabled = legacyModel.FileCount;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DIRECTORY_COUNT)
                {
                    c.Enabled = legacyModel.DirectoryCount;
                }
                else if (c.Name == ServerManagerLibrary.Resources.GAUGE)
                {
                    c.Enabled = legacyModel.Gauge;
                }
            }
            return model;
        }
        /// <summary>
        /// File-consolidation options map eight flags: key, path, and separate count and size flags
        /// for files copied, source files deleted and target files deleted.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(LegacyFileConsolidationSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.FileConsolidation);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.PATH)
                {
                    c.Enabled = legacyModel.Path;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_COPIED)
                {
                    c.Enabled = legacyModel.NumberOfFilesCopied;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_COPIED_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfFilesCopied;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_SOURCE)
                {
                    c.Enabled = legacyModel.NumberOfSourceFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_SOURCE_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfSourceFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_TARGET)
                {
                    c.Enabled = legacyModel.NumberOfTargetFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_TARGET_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfTargetFilesDeleted;
                }
            }
            return model;
        }
        /// <summary>
        /// Directory-watcher options carried only key and path flags, so only those two columns
        /// take legacy values; every other column of this template keeps its default.
        /// </summary>
        private static SummaryReportGroupOptionsModel ConvertDirectoryWatcher(BasePathSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.DirectoryWatcherMonitor);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.PATH)
                {
                    c.Enabled = legacyModel.Path;
                }
            }
            return model;
        }
        /// <summary>
        /// File-integrity conversion reads the same base-path layout as the directory watcher, but
        /// the model it builds is for TemplateTypes.FileIntegrityMonitor, so the template's own
        /// default columns surround the two mapped flags.
        /// </summary>
        private static SummaryReportGroupOptionsModel ConvertFileIntegrity(BasePathSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.FileIntegrityMonitor);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.PATH)
                {
                    c.Enabled = legacyModel.Path;
                }
            }
            return model;
        }
        /// <summary>
        /// File-monitor options map eight columns. The legacy Size flag drives the FILE_SIZE
        /// column, and the idle time span, last modified, contents hash, threshold and gauge flags
        /// map to the columns with those resource names.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(FileMonitorSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.FileMonitor);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.PATH)
                {
                    c.Enabled = legacyModel.Path;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILE_SIZE)
                {
                    c.Enabled = legacyModel.Size;
                }
                else if (c.Name == ServerManagerLibrary.Resources.IDLE_TIME_SPAN)
                {
                    c.Enabled = legacyModel.IdleTimeSpan;
                }
                else if (c.Name == ServerManagerLibrary.Resources.LAST_MODIFIED)
                {
                    c.Enabled = legacyModel.LastModified;
                }
                else if (c.Name == ServerManagerLibrary.Resources.CONTENTS_HASH)
                {
                    c.Enabled = legacyModel.ContentsHash;
                }
                else if (c.Name == ServerManagerLibrary.Resources.THRESHOLD)
                {
                    c.Enabled = legacyModel.Threshold;
                }
                else if (c.Name == ServerManagerLibrary.Resources.GAUGE)
                {
                    c.Enabled = legacyModel.Gauge;
                }
            }
            return model;
        }
        /// <summary>
        /// DeleteTempFiles maps no key or path column. Only the six deleted-file columns are set:
        /// count and size, each split into total, system and user.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(LegacyDeleteTempFilesSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.DeleteTempFiles);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED)
                {
                    c.Enabled = legacyModel.NumberOfFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_SYSTEM)
                {
                    c.Enabled = legacyModel.NumberOfSystemFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_SYSTEM_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfSystemFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_USER)
                {
                    c.Enabled = legacyModel.NumberOfUserFilesDeleted;
                }
                else if (c.Name == ServerManagerLibrary.Resources.FILES_DELETED_USER_SIZE)
                {
                    c.Enabled = legacyModel.SizeOfUserFilesDeleted;
                }
            }
            return model;
        }
        /// <summary>
        /// Log-consolidation options map the log identifier, date range, day count, entry count,
        /// daily average and yesterday's count.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(LegacyLogConsolidationSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.LogConsolidation);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                // In this layout the LOG column takes the legacy Key flag, where the other
                // templates map Key to a KEY column.
                if (c.Name == ServerManagerLibrary.Resources.LOG)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DATE_RANGE)
                {
                    c.Enabled = legacyModel.DateRange;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DAYS)
                {
                    c.Enabled = legacyModel.NumberOfDays;
                }
                else if (c.Name == ServerManagerLibrary.Resources.COUNT)
                {
                    c.Enabled = legacyModel.NumberOfEntries;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DAILY_AVERAGE)
                {
                    c.Enabled = legacyModel.DailyAverage;
                }
                else if (c.Name == ServerManagerLibrary.Resources.COUNT_YESTERDAY)
                {
                    c.Enabled = legacyModel.CountYesterday;
                }
            }
            return model;
        }
        /// <summary>
        /// Log-retention options map the key, then date range, day count, entry count and daily
        /// average twice: once for live entries and once for the ARCHIVE_ columns.
        /// </summary>
        private static SummaryReportGroupOptionsModel Convert(LegacyLogRetentionSummaryReportOptionsModel legacyModel)
        {
            SummaryReportGroupOptionsModel model = new SummaryReportGroupOptionsModel(TemplateTypes.LogEntryRetention);
            Convert(model, legacyModel);
            foreach (var c in model.ColumnsModel.Columns.Items)
            {
                if (c.Name == ServerManagerLibrary.Resources.KEY)
                {
                    c.Enabled = legacyModel.Key;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DATE_RANGE)
                {
                    c.Enabled = legacyModel.DateRange;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DAYS)
                {
                    c.Enabled = legacyModel.NumberOfDays;
                }
                else if (c.Name == ServerManagerLibrary.Resources.COUNT)
                {
                    c.Enabled = legacyModel.NumberOfEntries;
                }
                else if (c.Name == ServerManagerLibrary.Resources.DAILY_AVERAGE)
                {
                    c.Enabled = legacyModel.DailyAverage;
                }
                else if (c.Name == ServerManagerLibrary.Resources.ARCHIVE_DATE_RANGE)
                {
                    c.Enabled = legacyModel.ArchiveDateRange;
                }
                else if (c.Name == ServerManagerLibrary.Resources.ARCHIVE_DAYS)
                {
                    c.Enabled = legacyModel.ArchiveNumberOfDays;
                }
                else if (c.Name == ServerManagerLibrary.Resources.ARCHIVE_COUNT)
                {
                    c.Enabled = legacyModel.ArchiveNumberOfEntries;
                }
                else if (c.Name == ServerManagerLibrary.Resources.ARCHIVE_DAILY_AVERAGE)
                {
                    c.Enabled = legacyModel.ArchiveDailyAverage;
                }
            }
            return model;
        }
        /// <summary>
        /// Wraps an options model in the base summary template options view model; no per-template
        /// view model is chosen here.
        /// </summary>
        public static BaseSummaryReportTemplateOptionsViewModel CreateSummaryReportTemplateOptionsViewModel(SummaryReportGroupOptionsModel model)
        {
            return new BaseSummaryReportTemplateOptionsViewModel(model);
        }
        /// <summary>
        /// Chooses the document view model that displays a report's results, based on vm.Type.
        /// Log-style types, Summary and HostInventory get their own content view models, while the
        /// account, logon, file and SIEM types share TableReportContentViewModel with true as its
        /// second argument. None, or any type without a case, throws NotImplementedException.
        /// </summary>
        public static DocumentViewModel CreateReportContentViewModel(ReportViewModel vm)
        {
            switch (vm.Type)
            {
                case ReportTypes.EventLog:
                    return new EventLogReportContentViewModel(vm);
                case ReportTypes.Syslog:
                    return new SyslogReportContentViewModel(vm);
                case ReportTypes.TextLog:
                    return new TextLogReportContentViewModel(vm);
                case ReportTypes.HashCheck:
                    return new HashCheckReportContentViewModel(vm);
                case ReportTypes.GraphAuditLog:
                    return new GraphAuditLogReportContentViewModel(vm);
                case ReportTypes.SnmpTraps:
                    return new SnmpTrapReportContentViewModel(vm);
                // These nine account and logon types all render through the generic table view
                // with the same arguments.
                case ReportTypes.ADAccountLockout:
                case ReportTypes.EvtAccountLockout:
                case ReportTypes.AccountManagement:
                case ReportTypes.SecurityGroupManagement:
                case ReportTypes.NewAccounts:
                case ReportTypes.FailedLogons:
                case ReportTypes.SuccessLogons:
                case ReportTypes.LogonSessions:
                case ReportTypes.ObjectAccess:
                    return new TableReportContentViewModel(vm, true);
                case ReportTypes.Summary:
                    return new SummaryReportContentViewModel(vm);
                case ReportTypes.HostInventory:
                    return new HostInventoryReportContentViewModel(vm);
                // The file reports and SIEM form a second group that uses the same table view with
                // the same arguments as the account and logon group above.
                case ReportTypes.DuplicateFiles:
                case ReportTypes.SortedFiles:
                case ReportTypes.PermissionFiles:
                case ReportTypes.Siem:
                    return new TableReportContentViewModel(vm, true);
                // Throws rather than returning null, so a caller that opens content for a report
                // of type None gets an exception, not an empty document.
                default:
                    throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Builds the property tabs for one or more selected reports so they can be edited
        /// together. The lists passed to the tab view models are projections of models and keep its
        /// order. Returns null when there is nothing to show: a null or empty list, reports of
        /// mixed types, or reports of type None. Otherwise the result always starts with the
        /// general tab (after the status tab, if any) and ends with the actions tab.
        /// </summary>
        public static ObservableCollection<TabItemViewModel> GetTabItemViewModels(ReportPropertiesDocViewModel vm, List<ReportModel> models)
        {
            // An empty selection yields null, not an empty collection; callers must handle null.
            if (models == null || models.Count == 0)
            {
                return null;
            }
            // Finds the single type the selection shares; the nullable starts as null, meaning no
            // item has been seen yet. Example: types [Syslog, Syslog, TextLog] set type to Syslog
            // at the first item, match at the second and return null at the third, so a mixed
            // selection gets no tabs.
            ReportTypes? type = null;
            foreach (var i in models)
            {
                if (type == null)
                {
                    type = i.Type;
                }
                else if (type != i.Type)
                {
                    return null;
                }
            }
            // Reached only when every model has the same type, so one check on the shared value
            // covers the whole selection.
            if (type == ReportTypes.None)
            {
                return null;
            }
            // The general and actions tabs take the selection typed as BaseExecutableModel,
            // converted with i => i.
            List<BaseExecutableModel> executableModels = models.ConvertAll<BaseExecutableModel>(i => i);
            ObservableCollection<TabItemViewModel> items = new ObservableCollection<TabItemViewModel>();
            // The status tab appears only for a single report with a positive Id. A
            // multi-selection, or one report with Id 0 or below, gets no status tab.
            if (models.Count == 1 && models[0].Id > 0)
            {
                items.Add(new ReportStatusTabViewModel(vm));
            }
            // Tab order follows insertion order: status if present, general, the type-specific
            // tabs from the switch, and actions last.
            items.Add(new GeneralTabViewModel(executableModels));
            // Each case casts every model's TypeModel to the class for that type, and a TypeModel
            // of another class throws InvalidCastException. The projections (explicit models, EVTX
            // files, date criteria, day-time settings, columns, regex and user filters) are lists
            // aligned with models index by index. A type without a case gets only the common tabs.
            switch (models[0].Type)
            {
                case ReportTypes.EventLog:
                    {
                        // Event log reports get the largest tab set: event log selection, explicit
                        // and EVTX sources, regex columns, options, user filters and date range.
                        var reports = models.Select(i => (EventLogReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        var res = reports.Select(i => (IRegExsModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        // The per-report event log item models are gathered in report order, then
                        // retyped with i => i to the EventLogBaseModel<EventLogReportItemModel>
                        // element type that EventLogsTabViewModel takes.
                        List<EventLogItemsReportModel> eventLogItemsReports = new List<EventLogItemsReportModel>();
                        foreach (var i in reports)
                        {
                            eventLogItemsReports.Add(i.EventLogItemsReportModel);
                        }
                        List<EventLogBaseModel<EventLogReportItemModel>> eventLogs = eventLogItemsReports.ConvertAll<EventLogBaseModel<EventLogReportItemModel>>(i => i);
                        items.Add(new EventLogsTabViewModel(vm, eventLogs));
                        // Event log reports use the EVTX-aware explicit tab; the plain log types
                        // below use LogReportExplicitTabViewModel with a LogTypes tag instead.
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportRegExColumnsTabViewModel(models, res, cs, LogTypes.EventLog));
                        items.Add(new EventLogReportOptionsTabViewModel(vm, reports));
                        items.Add(new UserFilterOptionsTabViewModel(ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // Graph audit logs use the generic explicit and regex column tabs tagged
                // LogTypes.GraphAuditLog and get no user filter tab.
                case ReportTypes.GraphAuditLog:
                    {
                        var reports = models.Select(i => (GraphAuditLogReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        var res = reports.Select(i => (IRegExsModel)i).ToList();
                        items.Add(new LogReportExplicitTabViewModel(eos, LogTypes.GraphAuditLog));
                        items.Add(new ReportRegExColumnsTabViewModel(models, res, cs, LogTypes.GraphAuditLog));
                        items.Add(new GraphAuditLogReportOptionsTabViewModel(vm, reports));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // TextLog follows the GraphAuditLog shape and adds a user filter tab before the
                // date range; its options tab is TextLogReportPropertiesViewModel.
                case ReportTypes.TextLog:
                    {
                        var reports = models.Select(i => (TextLogReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        var res = reports.Select(i => (IRegExsModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        items.Add(new LogReportExplicitTabViewModel(eos, LogTypes.TextLog));
                        items.Add(new ReportRegExColumnsTabViewModel(models, res, cs, LogTypes.TextLog));
                        items.Add(new TextLogReportPropertiesViewModel(vm, reports));
                        items.Add(new UserFilterOptionsTabViewModel(ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // Syslog has the same five tabs as TextLog, tagged LogTypes.Syslog, with its own
                // options tab.
                case ReportTypes.Syslog:
                    {
                        var reports = models.Select(i => (SyslogReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        var res = reports.Select(i => (IRegExsModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        items.Add(new LogReportExplicitTabViewModel(eos, LogTypes.Syslog));
                        items.Add(new ReportRegExColumnsTabViewModel(models, res, cs, LogTypes.Syslog));
                        items.Add(new SyslogReportOptionsTabViewModel(vm, reports));
                        items.Add(new UserFilterOptionsTabViewModel(ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // SNMP traps have no regex projection, so they use the plain
                // ReportColumnsTabViewModel instead of the regex column tab.
                case ReportTypes.SnmpTraps:
                    {
                        var reports = models.Select(i => (SnmpTrapReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new LogReportExplicitTabViewModel(eos, LogTypes.SnmpTrap));
                        items.Add(new ReportColumnsTabViewModel(models, cs));
                        items.Add(new SnmpTrapReportOptionsTabViewModel(vm, reports));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // Security event log types share one shape: EVTX-aware explicit tab, a column tab,
                // an optional type-specific properties tab, then
                // SecurityEventLogFiltersTabViewModel, which receives each report as
                // ISecurityEventLogFilterModel together with its user filters, and the date range
                // last.
                case ReportTypes.EvtAccountLockout:
                    {
                        var reports = models.Select(i => (EventLogAccountLockoutReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportColumnsTabViewModel(models, columns));
                        items.Add(new EventLogAccountLockoutReportPropertiesViewModel(vm, models, reports));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // AccountManagement, NewAccounts and SecurityGroupManagement add no type-specific
                // properties tab; their tabs are explicit sources, columns, security filters and
                // date range.
                case ReportTypes.AccountManagement:
                    {
                        var reports = models.Select(i => (AccountManagementReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportColumnsTabViewModel(models, columns));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                case ReportTypes.NewAccounts:
                    {
                        var reports = models.Select(i => (NewAccountsReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportColumnsTabViewModel(models, columns));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                case ReportTypes.SecurityGroupManagement:
                    {
                        var reports = models.Select(i => (SecurityGroupManagementReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportColumnsTabViewModel(models, columns));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                case ReportTypes.LogonSessions:
                    {
                        var reports = models.Select(i => (LogonSessionsReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportColumnsTabViewModel(models, columns));
                        items.Add(new LogonSessionsReportPropertiesViewModel(vm, models, reports));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                case ReportTypes.ObjectAccess:
                    {
                        var reports = models.Select(i => (ObjectAccessReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new ReportColumnsTabViewModel(models, columns));
                        items.Add(new ObjectAccessReportPropertiesViewModel(vm, models, reports));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // Failed and successful logons differ from the other security types in their
                // column tab.
                case ReportTypes.FailedLogons:
                    {
                        var reports = models.Select(i => (FailedLogonsReportModel)i.TypeModel).ToList();
                        // The same type models are also projected as
                        // BaseSecurityEventLogReportModel for LogonsReportColumnOptionsViewModel,
                        // which replaces the plain column tab the other security types use.
                        var reports2 = models.Select(i => (BaseSecurityEventLogReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new LogonsReportColumnOptionsViewModel(vm, models, reports2));
                        items.Add(new FailedLogonsReportPropertiesViewModel(vm, models, reports));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                case ReportTypes.SuccessLogons:
                    {
                        var reports = models.Select(i => (SuccessLogonsReportModel)i.TypeModel).ToList();
                        var reports2 = models.Select(i => (BaseSecurityEventLogReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var evtxs = reports.Select(i => i.EvtxFilesModel).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (ISecurityEventLogFilterModel)i).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var columns = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new EventLogReportExplicitTabViewModel(eos, evtxs));
                        items.Add(new LogonsReportColumnOptionsViewModel(vm, models, reports2));
                        items.Add(new SuccessLogonsReportPropertiesViewModel(vm, models, reports));
                        items.Add(new SecurityEventLogFiltersTabViewModel(cs, ufs));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // AD account lockout has no explicit source, column or date range tabs; only its
                // properties tab and user filters are added.
                case ReportTypes.ADAccountLockout:
                    {
                        var reports = models.Select(i => (AccountLockoutReportModel)i.TypeModel).ToList();
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        items.Add(new AccountLockoutReportPropertiesViewModel(vm, models, reports));
                        items.Add(new UserFilterOptionsTabViewModel(ufs));
                    }
                    break;
                // File-system reports start with a directory selection tab, followed by a target
                // directories tab, properties and columns.
                case ReportTypes.DuplicateFiles:
                    {
                        var reports = models.Select(i => (DuplicateFilesReportModel)i.TypeModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        // ConvertAll with i => i exposes each report as
                        // IFileSystemBaseModel<DirectoryItemModel> for the directory selection
                        // tab.
                        List<IFileSystemBaseModel<DirectoryItemModel>> directories = reports.ConvertAll<IFileSystemBaseModel<DirectoryItemModel>>(i => i);
                        // The selection tab is created first and handed to
                        // DuplicateFilesReportTargetDirectoriesViewModel, so the target tab works
                        // against this same instance; it must exist before the target tab is
                        // built.
                        var dtvc = new SelectReportDirectoriesViewModel(vm, directories);
                        items.Add(dtvc);
                        items.Add(new DuplicateFilesReportTargetDirectoriesViewModel(vm, dtvc));
                        items.Add(new DuplicateFilesReportPropertiesViewModel(vm, models, reports));
                        items.Add(new ReportColumnsTabViewModel(models, cs));
                    }
                    break;
                // Sorted files reuse the duplicate-files target directories tab class and differ
                // only in the properties tab.
                case ReportTypes.SortedFiles:
                    {
                        var reports = models.Select(i => (SortedFilesReportModel)i.TypeModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        List<IFileSystemBaseModel<DirectoryItemModel>> directories = reports.ConvertAll<IFileSystemBaseModel<DirectoryItemModel>>(i => i);
                        var dtvc = new SelectReportDirectoriesViewModel(vm, directories);
                        items.Add(dtvc);
                        items.Add(new DuplicateFilesReportTargetDirectoriesViewModel(vm, dtvc));
                        items.Add(new SortedFilesReportPropertiesViewModel(vm, models, reports));
                        items.Add(new ReportColumnsTabViewModel(models, cs));
                    }
                    break;
                // Permission files follow the same directory tabs and add a user filter tab last.
                case ReportTypes.PermissionFiles:
                    {
                        var reports = models.Select(i => (PermissionFilesReportModel)i.TypeModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        List<IFileSystemBaseModel<DirectoryItemModel>> directories = reports.ConvertAll<IFileSystemBaseModel<DirectoryItemModel>>(i => i);
                        var ufs = reports.Select(i => i.UserFiltersModel).ToList();
                        var dtvc = new SelectReportDirectoriesViewModel(vm, directories);
                        items.Add(dtvc);
                        items.Add(new DuplicateFilesReportTargetDirectoriesViewModel(vm, dtvc));
                        items.Add(new PermissionFilesReportPropertiesViewModel(vm, models, reports));
                        items.Add(new ReportColumnsTabViewModel(models, cs));
                        items.Add(new UserFilterOptionsTabViewModel(ufs));
                    }
                    break;
                // Hash checks use the generic explicit tab tagged LogTypes.All and a plain column
                // tab without regex.
                case ReportTypes.HashCheck:
                    {
                        var reports = models.Select(i => (HashCheckReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        items.Add(new LogReportExplicitTabViewModel(eos, LogTypes.All));
                        items.Add(new ReportColumnsTabViewModel(models, cs));
                        items.Add(new HashCheckReportPropertiesViewModel(vm, reports));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // SIEM reports use LogTypes.All for both the explicit tab and the regex column
                // tab.
                case ReportTypes.Siem:
                    {
                        var reports = models.Select(i => (SiemReportModel)i.TypeModel).ToList();
                        var eos = reports.Select(i => i.ExplicitModels).ToList();
                        var drs = reports.Select(i => i.DateCriteriaModel).ToList();
                        var dtxs = reports.Select(i => i.DayTimeXModel).ToList();
                        var cs = reports.Select(i => (IColumnsModel)i).ToList();
                        var res = reports.Select(i => (IRegExsModel)i).ToList();
                        items.Add(new LogReportExplicitTabViewModel(eos, LogTypes.All));
                        items.Add(new ReportRegExColumnsTabViewModel(models, res, cs, LogTypes.All));
                        items.Add(new SiemReportPropertiesViewModel(vm, reports));
                        items.Add(new LogReportDateRangeTabViewModel(drs, dtxs));
                    }
                    break;
                // Host inventory adds only its properties tab between the general and actions
                // tabs.
                case ReportTypes.HostInventory:
                    {
                        var reports = models.Select(i => (HostInventoryReportModel)i.TypeModel).ToList();
                        items.Add(new HostInventoryReportPropertiesViewModel(vm, reports));
                    }
                    break;
                // Summary reports show the assignments tab before the properties tab, and both
                // receive the same list of summary models.
                case ReportTypes.Summary:
                    {
                        var reports = models.Select(i => (SummaryReportModel)i.TypeModel).ToList();

                        items.Add(new SummaryReportAssignmentsTabViewModel(vm, reports));
                        items.Add(new SummaryReportPropertiesViewModel(vm, reports));
                    }
                    break;
            }
            // Every non-null result ends with the actions tab, built from the same executable list
            // as the general tab, with DisplayDropEmptyReports set to true.
            items.Add(new ActionsTabViewModel(executableModels) { DisplayDropEmptyReports = true });
            return items;
        }
        /// <summary>
        /// Looks up a schedule model in the main view model's schedule collection. The result
        /// depends on what that collection currently holds.
        /// </summary>
        public static ScheduleModel GetDefaultScheduleModel(ReportTypes type)
        {
            // The lookup key is the name ScheduleModel.DefaultNameFor produces for a fixed daily
            // schedule with the argument 6, so it finds whichever schedule currently carries that
            // name.
            return MainViewModel.Instance.ScheduleVMs.GetObjectModel(ScheduleModel.DefaultNameFor(ScheduleTypes.Fixed, FrequencyTypes.Daily, 6));
        }
    }
}
