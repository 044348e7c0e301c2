/*
 * Exposes the HTML template settings held in a CommonHtmlTemplatesDat to a property grid. Each
 * public HtmlTemplateCfg property reads and writes a member of the wrapped object and keeps no
 * value of its own. The Description, Category and Editor attributes on each property give the grid
 * its help text, its grouping and a custom UITypeEditor for choosing a template. Each property has
 * a ShouldSerialize method that the component model finds by name. That method compares the
 * current value with a matching Default member of the same wrapped object, which decides bold
 * display and whether designer serialization writes the value. The constructor must receive a
 * non-null dat, because every property and ShouldSerialize method dereferences it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using ServerManager.Lib.Dat;


namespace ServerManager.Lib.Export
{
    /// <summary>
    /// The class has no fields beyond the two references set by the constructor, so an instance is
    /// only a view over dat. Adding a template means adding a property, its three attributes and a
    /// method named ShouldSerialize followed by the exact property name.
    /// </summary>
    public class HtmlTemplateItems
    {
        /// <summary>
        /// Holds the Dats passed to the constructor. It is a public field rather than a property,
        /// and a PropertyGrid lists only properties, so it does not appear as a row when this
        /// object is shown in a grid.
        /// </summary>
        public Lib.Dat.Dats Dats;
        /// <summary>
        /// Backing store for every template property and the source of the Default values that each
        /// ShouldSerialize method compares against. It is set once in the constructor and never
        /// reassigned by this class, so all reads and writes go through the same reference.
        /// </summary>
        private CommonHtmlTemplatesDat dat;

        /// <summary>
        /// Neither argument is checked. A null dat is accepted here and fails only later, with a
        /// NullReferenceException, on the first property get, property set or ShouldSerialize call.
        /// A null dats is simply stored.
        /// </summary>
        public HtmlTemplateItems(Dats dats, CommonHtmlTemplatesDat dat)
        {
            Dats = dats;
            // The this. qualifier is required because the parameter has the same name as the
            // field. Without it the statement would assign the parameter to itself and leave the
            // field null, and every later member would then throw.
            this.dat = dat;
        }


        #region Errors

        /// <summary>
        /// Description feeds the grid's help pane, Category names the group the row appears under,
        /// and Editor makes the grid ask HtmlTemplateFileNameEditor, registered as a UITypeEditor,
        /// to edit the value. The surrounding #region only folds source text and has no effect on
        /// how the grid groups rows.
        /// </summary>
        [Description("Used when a monitor errors."), Category("Errors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg ErrorAlert
        {
            get
            {
                // Returns dat.ErrorAlert as it is at the moment of the call. Nothing is cached in
                // this class, so a change made directly on dat is seen on the next read.
                return dat.ErrorAlert;
            }
            set
            {
                // Passes the value to dat unchanged. No null or range check is made here, so
                // whatever the grid's editor produces is what dat receives.
                dat.ErrorAlert = value;
            }
        }
        /// <summary>
        /// Paired with ErrorAlert purely by name, ShouldSerialize followed by the property name,
        /// when the component model's PropertyDescriptor.ShouldSerializeValue looks for it.
        /// Renaming the property without renaming this method leaves the two unmatched, and the
        /// compiler gives no warning.
        /// </summary>
        public bool ShouldSerializeErrorAlert()
        {
            // Equals is called on the default, not on the current value. Worked case: if the
            // current value equals DefaultErrorAlert, Equals gives true and the method returns
            // false, so the grid draws the value in normal weight; any other value gives true and
            // a bold row. A null default would throw here, while a null current value is only
            // passed in as the argument.
            return !dat.DefaultErrorAlert.Equals(this.ErrorAlert);
        }

        #endregion


        #region Auto Configurators

        /// <summary>
        /// The Category string alone decides the group. Properties that share a string are listed
        /// together in the grid wherever they sit in this class, and a misspelt string would create
        /// a separate group.
        /// </summary>
        [Description("Used when an auto configurator completes.  Contains results information."), Category("Auto Configurators"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AutoConfiguratorComplete
        {
            get
            {
                return dat.AutoConfiguratorComplete;
            }
            set
            {
                // The setter does not call ShouldSerializeAutoConfiguratorComplete itself. The
                // grid queries that method when it redraws the row, so the bold state follows the
                // new value without any notification from this class.
                dat.AutoConfiguratorComplete = value;
            }
        }
        public bool ShouldSerializeAutoConfiguratorComplete()
        {
            // The result depends on HtmlTemplateCfg's Equals. If that type compares by content, a
            // different instance with the same content still counts as the default and is not
            // serialized; if it compares by reference, only the default instance itself does.
            return !dat.DefaultAutoConfiguratorComplete.Equals(this.AutoConfiguratorComplete);
        }

        #endregion


        #region Misc. Monitors

        /// <summary>
        /// Grouped with MonitorComplete under Misc. Monitors. By default a PropertyGrid sorts
        /// groups and the rows within them alphabetically, so the order of properties in this class
        /// does not set the order on screen.
        /// </summary>
        [Description("Used when a monitor errors."), Category("Misc. Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg MonitorError
        {
            get
            {
                return dat.MonitorError;
            }
            set
            {
                // The assignment is the whole effect of the setter: no event is raised, nothing is
                // validated and nothing is saved in this class.
                dat.MonitorError = value;
            }
        }
        public bool ShouldSerializeMonitorError()
        {
            return !dat.DefaultMonitorError.Equals(this.MonitorError);
        }

        /// <summary>
        /// The description covers both monitor and function complete notifications, so this single
        /// template is the one entry this class offers for both kinds.
        /// </summary>
        [Description("Used when firing monitor or function complete notifications."), Category("Misc. Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg MonitorComplete
        {
            get
            {
                return dat.MonitorComplete;
            }
            set
            {
                dat.MonitorComplete = value;
            }
        }
        public bool ShouldSerializeMonitorComplete()
        {
            // Returns true whenever dat.MonitorComplete differs from DefaultMonitorComplete by
            // Equals. The same answer lets a designer serializer decide whether to emit the
            // property.
            return !dat.DefaultMonitorComplete.Equals(this.MonitorComplete);
        }

        #endregion


        #region Server Monitors

        /// <summary>
        /// Failure and recovery have separate templates backed by separate dat members. Changing
        /// ServerMonitorFailure leaves ServerMonitorRecovery, and that row's bold state, untouched.
        /// </summary>
        [Description("Used when a server monitor fails."), Category("Server Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg ServerMonitorFailure
        {
            get
            {
                return dat.ServerMonitorFailure;
            }
            set
            {
                dat.ServerMonitorFailure = value;
            }
        }
        public bool ShouldSerializeServerMonitorFailure()
        {
            return !dat.DefaultServerMonitorFailure.Equals(this.ServerMonitorFailure);
        }

        /// <summary>
        /// No DisplayName attribute is given anywhere here, so the grid labels each row with the
        /// property name itself, such as ServerMonitorRecovery. Renaming a property therefore also
        /// changes what users see.
        /// </summary>
        [Description("Used when a server monitor recovers."), Category("Server Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg ServerMonitorRecovery
        {
            get
            {
                return dat.ServerMonitorRecovery;
            }
            set
            {
                dat.ServerMonitorRecovery = value;
            }
        }
        public bool ShouldSerializeServerMonitorRecovery()
        {
            return !dat.DefaultServerMonitorRecovery.Equals(this.ServerMonitorRecovery);
        }

        /// <summary>
        /// Names System.Drawing.Design.UITypeEditor in full, where the other properties use the
        /// short name brought in by the using directive. Both refer to the same type, so the editor
        /// lookup behaves the same.
        /// </summary>
        [Description("Used when firing process created notifications"), Category("Server Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public HtmlTemplateCfg ProcessCreateComplete
        {
            get
            {
                return dat.ProcessCreateComplete;
            }
            set
            {
                dat.ProcessCreateComplete = value;
            }
        }
        public bool ShouldSerializeProcessCreateComplete()
        {
            return !dat.DefaultProcessCreateComplete.Equals(this.ProcessCreateComplete);
        }

        #endregion


        #region Disk Monitors

        /// <summary>
        /// Opens the Disk Monitors group. DefragSummaryReportItem and DiskSpaceSummaryReportItem,
        /// which relate to the same monitors, sit under Summary Reports instead, because grouping
        /// follows only the Category string.
        /// </summary>
        [Description("Used when firing De-Fragmentation started notifications."), Category("Disk Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DefragmentationStarted
        {
            get
            {
                return dat.DefragmentationStarted;
            }
            set
            {
                dat.DefragmentationStarted = value;
            }
        }
        public bool ShouldSerializeDefragmentationStarted()
        {
            return !dat.DefaultDefragmentationStarted.Equals(this.DefragmentationStarted);
        }

        /// <summary>
        /// WARNING and CRITICAL levels have their own templates and their own defaults, so the two
        /// can be customised separately. Each one is persisted only when it differs from its own
        /// default, never by comparison with the other level.
        /// </summary>
        [Description("Used when firing WARNING free disk space alerts."), Category("Disk Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FreeDiskSpaceWarning
        {
            get
            {
                return dat.FreeDiskSpaceWarning;
            }
            set
            {
                dat.FreeDiskSpaceWarning = value;
            }
        }
        public bool ShouldSerializeFreeDiskSpaceWarning()
        {
            return !dat.DefaultFreeDiskSpaceWarning.Equals(this.FreeDiskSpaceWarning);
        }

        [Description("Used when firing CRITICAL free disk space alerts."), Category("Disk Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FreeDiskSpaceCritical
        {
            get
            {
                return dat.FreeDiskSpaceCritical;
            }
            set
            {
                dat.FreeDiskSpaceCritical = value;
            }
        }
        public bool ShouldSerializeFreeDiskSpaceCritical()
        {
            return !dat.DefaultFreeDiskSpaceCritical.Equals(this.FreeDiskSpaceCritical);
        }

        [Description("Used when firing SMART triggers."), Category("Disk Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SmartTrigger
        {
            get
            {
                return dat.SmartTrigger;
            }
            set
            {
                dat.SmartTrigger = value;
            }
        }
        public bool ShouldSerializeSmartTrigger()
        {
            return !dat.DefaultSmartAlert.Equals(this.SmartTrigger);
        }

        #endregion


        #region Directory Monitors

        /// <summary>
        /// The directory size warning and critical pair follows the same two-level pattern as the
        /// free disk space pair, with each level having its own dat member and default.
        /// </summary>
        [Description("Used when firing WARNING directory size alerts."), Category("Directory Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectorySizeWarning
        {
            get
            {
                return dat.DirectorySizeWarning;
            }
            set
            {
                dat.DirectorySizeWarning = value;
            }
        }
        public bool ShouldSerializeDirectorySizeWarning()
        {
            return !dat.DefaultDirectorySizeWarning.Equals(this.DirectorySizeWarning);
        }

        [Description("Used when firing CRITICAL directory size alerts."), Category("Directory Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectorySizeCritical
        {
            get
            {
                return dat.DirectorySizeCritical;
            }
            set
            {
                dat.DirectorySizeCritical = value;
            }
        }
        public bool ShouldSerializeDirectorySizeCritical()
        {
            return !dat.DefaultDirectorySizeCritical.Equals(this.DirectorySizeCritical);
        }

        /// <summary>
        /// This is the alert-side cleaner template. The summary report form is
        /// DirectoryCleanerSummaryReportItem, a separate dat member with its own default, so
        /// customising one leaves the other at its default.
        /// </summary>
        [Description("Used when firing directory cleaner results."), Category("Directory Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectoryCleaner
        {
            get
            {
                return dat.DirectoryCleaner;
            }
            set
            {
                dat.DirectoryCleaner = value;
            }
        }
        public bool ShouldSerializeDirectoryCleaner()
        {
            return !dat.DefaultDirectoryCleaner.Equals(this.DirectoryCleaner);
        }

        [Description("Used when firing directory watcher alerts."), Category("Directory Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectoryWatcher
        {
            get
            {
                return dat.DirectoryWatcher;
            }
            set
            {
                dat.DirectoryWatcher = value;
            }
        }
        public bool ShouldSerializeDirectoryWatcher()
        {
            return !dat.DefaultDirectoryWatcher.Equals(this.DirectoryWatcher);
        }

        /// <summary>
        /// The file count templates carry the Directory Monitors category, so the grid lists them
        /// with the directory entries rather than in the File Monitors group below.
        /// </summary>
        [Description("Used when firing WARNING file count alerts."), Category("Directory Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileCountWarning
        {
            get
            {
                return dat.FileCountWarning;
            }
            set
            {
                dat.FileCountWarning = value;
            }
        }
        public bool ShouldSerializeFileCountWarning()
        {
            return !dat.DefaultFileCountWarning.Equals(this.FileCountWarning);
        }

        [Description("Used when firing CRITICAL file count alerts."), Category("Directory Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileCountCritical
        {
            get
            {
                return dat.FileCountCritical;
            }
            set
            {
                dat.FileCountCritical = value;
            }
        }
        public bool ShouldSerializeFileCountCritical()
        {
            return !dat.DefaultFileCountCritical.Equals(this.FileCountCritical);
        }

        #endregion


        #region File Monitors

        /// <summary>
        /// File Monitors contains only the file size warning and critical pair. Their summary form
        /// is FileSizeSummaryReportItem under Summary Reports.
        /// </summary>
        [Description("Used when firing WARNING file size alerts."), Category("File Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileSizeWarning
        {
            get
            {
                return dat.FileSizeWarning;
            }
            set
            {
                dat.FileSizeWarning = value;
            }
        }
        public bool ShouldSerializeFileSizeWarning()
        {
            return !dat.DefaultFileSizeWarning.Equals(this.FileSizeWarning);
        }

        [Description("Used when firing CRITICAL file size alerts."), Category("File Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileSizeCritical
        {
            get
            {
                return dat.FileSizeCritical;
            }
            set
            {
                dat.FileSizeCritical = value;
            }
        }
        public bool ShouldSerializeFileSizeCritical()
        {
            return !dat.DefaultFileSizeCritical.Equals(this.FileSizeCritical);
        }

        #endregion


        #region Log Monitors

        /// <summary>
        /// Log Monitors mixes completion notices, such as this backup one, with alert templates for
        /// event log, syslog, text log, missing entry and idle file conditions. They share the
        /// group only because their Category strings match.
        /// </summary>
        [Description("Used when firing Event Log backup complete notifications."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EventLogBackupComplete
        {
            get
            {
                return dat.EventLogBackupComplete;
            }
            set
            {
                dat.EventLogBackupComplete = value;
            }
        }
        public bool ShouldSerializeEventLogBackupComplete()
        {
            return !dat.DefaultEventLogBackupComplete.Equals(this.EventLogBackupComplete);
        }

        [Description("Used when firing Event Log consolidation complete notifications."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EventLogConsolidationComplete
        {
            get
            {
                return dat.EventLogConsolidationComplete;
            }
            set
            {
                dat.EventLogConsolidationComplete = value;
            }
        }
        public bool ShouldSerializeEventLogConsolidationComplete()
        {
            return !dat.DefaultEventLogConsolidationComplete.Equals(this.EventLogConsolidationComplete);
        }

        /// <summary>
        /// A completion notice for file consolidation. The summary report form is
        /// FileConsolidationSummaryReportItem, and the two are compared against different defaults.
        /// </summary>
        [Description("Used when firing file consolidation complete notifications."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileConsolidationComplete
        {
            get
            {
                return dat.FileConsolidationComplete;
            }
            set
            {
                dat.FileConsolidationComplete = value;
            }
        }
        public bool ShouldSerializeFileConsolidationComplete()
        {
            return !dat.DefaultFileConsolidationComplete.Equals(this.FileConsolidationComplete);
        }

        [Description("Used when firing Log Repository Retention Policy complete notifications."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg LogRepositoryRetentionPolicyComplete
        {
            get
            {
                return dat.LogRepositoryRetentionPolicyComplete;
            }
            set
            {
                dat.LogRepositoryRetentionPolicyComplete = value;
            }
        }
        public bool ShouldSerializeLogRepositoryRetentionPolicyComplete()
        {
            return !dat.DefaultLogRepositoryRetentionPolicyComplete.Equals(this.LogRepositoryRetentionPolicyComplete);
        }

        [Description("Used when firing Event Log alerts."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EventLogAlert
        {
            get
            {
                return dat.EventLogAlert;
            }
            set
            {
                dat.EventLogAlert = value;
            }
        }
        public bool ShouldSerializeEventLogAlert()
        {
            return !dat.DefaultEventLogAlert.Equals(this.EventLogAlert);
        }

        [Description("Used when firing missing log entry alerts."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EntryNotFoundAlert
        {
            get
            {
                return dat.EntryNotFoundAlert;
            }
            set
            {
                dat.EntryNotFoundAlert = value;
            }
        }
        public bool ShouldSerializeEntryNotFoundAlert()
        {
            return !dat.DefaultEntryNotFoundAlert.Equals(this.EntryNotFoundAlert);
        }

        [Description("Used when firing Syslog alerts."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SyslogAlert
        {
            get
            {
                return dat.SyslogAlert;
            }
            set
            {
                dat.SyslogAlert = value;
            }
        }
        public bool ShouldSerializeSyslogAlert()
        {
            return !dat.DefaultSyslogAlert.Equals(this.SyslogAlert);
        }

        [Description("Used when firing text log alerts."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg TextLogAlert
        {
            get
            {
                return dat.TextLogAlert;
            }
            set
            {
                dat.TextLogAlert = value;
            }
        }
        public bool ShouldSerializeTextLogAlert()
        {
            return !dat.DefaultTextLogAlert.Equals(this.TextLogAlert);
        }

        [Description("Used when firing Text Log consolidation complete notifications."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg TextLogConsolidationComplete
        {
            get
            {
                return dat.TextLogConsolidationComplete;
            }
            set
            {
                dat.TextLogConsolidationComplete = value;
            }
        }
        public bool ShouldSerializeTextLogConsolidationComplete()
        {
            return !dat.DefaultTextLogConsolidationComplete.Equals(this.TextLogConsolidationComplete);
        }

        /// <summary>
        /// Idle file notifications are filed under Log Monitors, not File Monitors, so the grid
        /// shows them with the log entries.
        /// </summary>
        [Description("Used when firing Idle File notifications."), Category("Log Monitors"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg IdleFileAlert
        {
            get
            {
                return dat.IdleFileAlert;
            }
            set
            {
                dat.IdleFileAlert = value;
            }
        }
        public bool ShouldSerializeIdleFileAlert()
        {
            return !dat.DefaultIdleFileAlert.Equals(this.IdleFileAlert);
        }

        #endregion


        #region Reports

        /// <summary>
        /// The only property with the Reports category. The rest of this region uses Summary
        /// Reports, Disk Monitor Reports, Event Log Reports, Syslog Reports, Text Log Reports,
        /// Account Lockout, Windows SSL Certificate Expiration and Digital Signature Expiration, so
        /// this one appears alone in a Reports group.
        /// </summary>
        [Description("Used when firing report ERROR alerts."), Category("Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg ReportError
        {
            get
            {
                return dat.ReportError;
            }
            set
            {
                dat.ReportError = value;
            }
        }
        public bool ShouldSerializeReportError()
        {
            return !dat.DefaultReportError.Equals(this.ReportError);
        }

        /// <summary>
        /// The template for the summary report itself. The SummaryReportItem properties that follow
        /// are described as defining item content, and each has its own dat member and default.
        /// </summary>
        [Description("Used when firing summary reports."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SummaryReport
        {
            get
            {
                return dat.SummaryReport;
            }
            set
            {
                dat.SummaryReport = value;
            }
        }
        public bool ShouldSerializeSummaryReport()
        {
            return !dat.DefaultSummaryReport.Equals(this.SummaryReport);
        }

        [Description("Defines summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SummaryReportItem
        {
            get
            {
                return dat.SummaryReportItem;
            }
            set
            {
                dat.SummaryReportItem = value;
            }
        }
        public bool ShouldSerializeSummaryReportItem()
        {
            return !dat.DefaultSummaryReportItem.Equals(this.SummaryReportItem);
        }

        /// <summary>
        /// The disk, directory and file error item templates are all described as applying to
        /// summary reports grouped by Template or TemplateType. They differ only in which dat
        /// member and default they use.
        /// </summary>
        [Description("Used by summary reports grouped by Template or TemplateType to display errant disk monitors (e.g. when a server is off-line, unreachable or access is denied)."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DiskMonitorErrorSummaryReportItem
        {
            get
            {
                return dat.DiskMonitorErrorSummaryReportItem;
            }
            set
            {
                dat.DiskMonitorErrorSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDiskMonitorErrorSummaryReportItem()
        {
            return !dat.DefaultDiskMonitorErrorSummaryReportItem.Equals(this.DiskMonitorErrorSummaryReportItem);
        }

        [Description("Used by summary reports grouped by Template or TemplateType to display errant directory monitors (e.g. when a server is off-line, unreachable or access is denied)."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectoryMonitorErrorSummaryReportItem
        {
            get
            {
                return dat.DirectoryMonitorErrorSummaryReportItem;
            }
            set
            {
                dat.DirectoryMonitorErrorSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDirectoryMonitorErrorSummaryReportItem()
        {
            return !dat.DefaultDirectoryMonitorErrorSummaryReportItem.Equals(this.DirectoryMonitorErrorSummaryReportItem);
        }

        [Description("Used by summary reports grouped by Template or TemplateType to display errant file monitors (e.g. when a server is off-line, unreachable or access is denied)."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileMonitorErrorSummaryReportItem
        {
            get
            {
                return dat.FileMonitorErrorSummaryReportItem;
            }
            set
            {
                dat.FileMonitorErrorSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeFileMonitorErrorSummaryReportItem()
        {
            return !dat.DefaultFileMonitorErrorSummaryReportItem.Equals(this.FileMonitorErrorSummaryReportItem);
        }

        [Description("Defines disk defragmentation summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DefragSummaryReportItem
        {
            get
            {
                return dat.DefragSummaryReportItem;
            }
            set
            {
                dat.DefragSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDefragSummaryReportItem()
        {
            return !dat.DefaultDefragSummaryReportItem.Equals(this.DefragSummaryReportItem);
        }

        [Description("Defines disk space summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DiskSpaceSummaryReportItem
        {
            get
            {
                return dat.DiskSpaceSummaryReportItem;
            }
            set
            {
                dat.DiskSpaceSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDiskSpaceSummaryReportItem()
        {
            return !dat.DefaultDiskSpaceSummaryReportItem.Equals(this.DiskSpaceSummaryReportItem);
        }

        /// <summary>
        /// Consumption rate and plain disk space items are separate templates. The disk space
        /// summary item can be customised independently of its rate counterpart, and each is
        /// serialized against its own default.
        /// </summary>
        [Description("Defines disk space consumption rate summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DiskSpaceConsumptionRateSummaryReportItem
        {
            get
            {
                return dat.DiskSpaceConsumptionRateSummaryReportItem;
            }
            set
            {
                dat.DiskSpaceConsumptionRateSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDiskSpaceConsumptionRateSummaryReportItem()
        {
            return !dat.DefaultDiskSpaceConsumptionRateSummaryReportItem.Equals(this.DiskSpaceConsumptionRateSummaryReportItem);
        }

        /// <summary>
        /// Directory size has a plain item, a consumption rate item and a sub-directory item, each
        /// backed by its own dat member. Editing one never affects whether the others appear bold.
        /// </summary>
        [Description("Defines directory size summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectorySizeSummaryReportItem
        {
            get
            {
                return dat.DirectorySizeSummaryReportItem;
            }
            set
            {
                dat.DirectorySizeSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDirectorySizeSummaryReportItem()
        {
            return !dat.DefaultDirectorySizeSummaryReportItem.Equals(this.DirectorySizeSummaryReportItem);
        }

        [Description("Defines directory size consumption rate summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectorySizeConsumptionRateSummaryReportItem
        {
            get
            {
                return dat.DirectorySizeConsumptionRateSummaryReportItem;
            }
            set
            {
                dat.DirectorySizeConsumptionRateSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDirectorySizeConsumptionRateSummaryReportItem()
        {
            return !dat.DefaultDirectorySizeConsumptionRateSummaryReportItem.Equals(this.DirectorySizeConsumptionRateSummaryReportItem);
        }

        [Description("Defines sub-directory size summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SubDirectorySizeSummaryReportItem
        {
            get
            {
                return dat.SubDirectorySizeSummaryReportItem;
            }
            set
            {
                dat.SubDirectorySizeSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeSubDirectorySizeSummaryReportItem()
        {
            return !dat.DefaultSubDirectorySizeSummaryReportItem.Equals(this.SubDirectorySizeSummaryReportItem);
        }

        [Description("Defines directory cleaner summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectoryCleanerSummaryReportItem
        {
            get
            {
                return dat.DirectoryCleanerSummaryReportItem;
            }
            set
            {
                dat.DirectoryCleanerSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDirectoryCleanerSummaryReportItem()
        {
            return !dat.DefaultDirectoryCleanerSummaryReportItem.Equals(this.DirectoryCleanerSummaryReportItem);
        }

        [Description("Defines directory watcher summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DirectoryWatcherSummaryReportItem
        {
            get
            {
                return dat.DirectoryWatcherSummaryReportItem;
            }
            set
            {
                dat.DirectoryWatcherSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDirectoryWatcherSummaryReportItem()
        {
            return !dat.DefaultDirectoryWatcherSummaryReportItem.Equals(this.DirectoryWatcherSummaryReportItem);
        }

        /// <summary>
        /// File count and file size summary items mirror the alert pairs under Directory Monitors
        /// and File Monitors, but they are distinct dat members with their own defaults.
        /// </summary>
        [Description("Defines file count summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileCountSummaryReportItem
        {
            get
            {
                return dat.FileCountSummaryReportItem;
            }
            set
            {
                dat.FileCountSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeFileCountSummaryReportItem()
        {
            return !dat.DefaultFileCountSummaryReportItem.Equals(this.FileCountSummaryReportItem);
        }

        [Description("Defines file size summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileSizeSummaryReportItem
        {
            get
            {
                return dat.FileSizeSummaryReportItem;
            }
            set
            {
                dat.FileSizeSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeFileSizeSummaryReportItem()
        {
            return !dat.DefaultFileSizeSummaryReportItem.Equals(this.FileSizeSummaryReportItem);
        }

        [Description("Defines directory size consumption rate summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileSizeChartSummaryReportItem
        {
            get
            {
                return dat.FileSizeChartSummaryReportItem;
            }
            set
            {
                dat.FileSizeChartSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeFileSizeChartSummaryReportItem()
        {
            return !dat.DefaultFileSizeChartSummaryReportItem.Equals(this.FileSizeChartSummaryReportItem);
        }

        /// <summary>
        /// Event Log and file consolidation each have a completion notice under Log Monitors and a
        /// summary item here. These four templates are separate dat members.
        /// </summary>
        [Description("Defines Event Log consolidation summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EventLogConsolidationSummaryReportItem
        {
            get
            {
                return dat.EventLogConsolidationSummaryReportItem;
            }
            set
            {
                dat.EventLogConsolidationSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeEventLogConsolidationSummaryReportItem()
        {
            return !dat.DefaultEventLogConsolidationSummaryReportItem.Equals(this.EventLogConsolidationSummaryReportItem);
        }

        [Description("Defines file consolidation summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileConsolidationSummaryReportItem
        {
            get
            {
                return dat.FileConsolidationSummaryReportItem;
            }
            set
            {
                dat.FileConsolidationSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeFileConsolidationSummaryReportItem()
        {
            return !dat.DefaultFileConsolidationSummaryReportItem.Equals(this.FileConsolidationSummaryReportItem);
        }

        /// <summary>
        /// Described as the ping item used when the historical chart option is enabled.
        /// </summary>
        [Description("Defines the ping summary report item content when the option to show the historical chart is enabled."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg PingChartSummaryReportItem
        {
            get
            {
                return dat.PingChartSummaryReportItem;
            }
            set
            {
                dat.PingChartSummaryReportItem = value;
            }
        }
        public bool ShouldSerializePingChartSummaryReportItem()
        {
            return !dat.DefaultPingChartSummaryReportItem.Equals(this.PingChartSummaryReportItem);
        }

        /// <summary>
        /// The plain CPU item and CpuHistorySummaryReportItem are separate templates; the history
        /// one's description ties it to the historical chart option. The two can differ without
        /// affecting each other's serialization.
        /// </summary>
        [Description("Defines the CPU summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg CpuSummaryReportItem
        {
            get
            {
                return dat.CpuSummaryReportItem;
            }
            set
            {
                dat.CpuSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeCpuSummaryReportItem()
        {
            return !dat.DefaultCpuSummaryReportItem.Equals(this.CpuSummaryReportItem);
        }

        [Description("Defines the CPU summary report item content when the option to show the historical chart is enabled."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg CpuHistorySummaryReportItem
        {
            get
            {
                return dat.CpuHistorySummaryReportItem;
            }
            set
            {
                dat.CpuHistorySummaryReportItem = value;
            }
        }
        public bool ShouldSerializeCpuHistorySummaryReportItem()
        {
            return !dat.DefaultCpuHistorySummaryReportItem.Equals(this.CpuHistorySummaryReportItem);
        }

        /// <summary>
        /// The Memory items repeat the CPU arrangement: a plain template and a history template for
        /// when the chart option is enabled, each with its own default.
        /// </summary>
        [Description("Defines the Memory summary report item content."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg MemorySummaryReportItem
        {
            get
            {
                return dat.MemorySummaryReportItem;
            }
            set
            {
                dat.MemorySummaryReportItem = value;
            }
        }
        public bool ShouldSerializeMemorySummaryReportItem()
        {
            return !dat.DefaultMemorySummaryReportItem.Equals(this.MemorySummaryReportItem);
        }

        [Description("Defines the Memory summary report item content when the option to show the historical chart is enabled."), Category("Summary Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg MemoryHistorySummaryReportItem
        {
            get
            {
                return dat.MemoryHistorySummaryReportItem;
            }
            set
            {
                dat.MemoryHistorySummaryReportItem = value;
            }
        }
        public bool ShouldSerializeMemoryHistorySummaryReportItem()
        {
            return !dat.DefaultMemoryHistorySummaryReportItem.Equals(this.MemoryHistorySummaryReportItem);
        }

        /// <summary>
        /// Disk Monitor Reports collects templates for access permissions, duplicate files, file
        /// access, file extensions and their detail form, largest files, and temporary files.
        /// </summary>
        [Description("Used when generating on-demand access permissions reports."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccessPermissionsReport
        {
            get
            {
                return dat.AccessPermissionsReport;
            }
            set
            {
                dat.AccessPermissionsReport = value;
            }
        }
        public bool ShouldSerializeAccessPermissionsReport()
        {
            return !dat.DefaultAccessPermissionsReport.Equals(this.AccessPermissionsReport);
        }

        [Description("Used when firing Duplicate File Name Reports."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DuplicateFilesReport
        {
            get
            {
                return dat.DuplicateFilesReport;
            }
            set
            {
                dat.DuplicateFilesReport = value;
            }
        }
        public bool ShouldSerializeDuplicateFilesReport()
        {
            return !dat.DefaultDuplicateFilesReport.Equals(this.DuplicateFilesReport);
        }

        [Description("Used when generating on-demand file access reports."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileAccessReport
        {
            get
            {
                return dat.FileAccessReport;
            }
            set
            {
                dat.FileAccessReport = value;
            }
        }
        public bool ShouldSerializeFileAccessReport()
        {
            return !dat.DefaultFileAccessReport.Equals(this.FileAccessReport);
        }

        /// <summary>
        /// The extension report and its detail form are separate templates. The detail form's
        /// ShouldSerialize compares only against DefaultFileExtensionDetailReport.
        /// </summary>
        [Description("Used when generating on-demand file extension reports."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileExtensionReport
        {
            get
            {
                return dat.FileExtensionReport;
            }
            set
            {
                dat.FileExtensionReport = value;
            }
        }
        public bool ShouldSerializeFileExtensionReport()
        {
            return !dat.DefaultFileExtensionReport.Equals(this.FileExtensionReport);
        }

        [Description("Used when generating on-demand file extension detail reports."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FileExtensionDetailReport
        {
            get
            {
                return dat.FileExtensionDetailReport;
            }
            set
            {
                dat.FileExtensionDetailReport = value;
            }
        }
        public bool ShouldSerializeFileExtensionDetailReport()
        {
            return !dat.DefaultFileExtensionDetailReport.Equals(this.FileExtensionDetailReport);
        }

        [Description("Used when generating on-demand largest files reports."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg LargestFilesReport
        {
            get
            {
                return dat.LargestFilesReport;
            }
            set
            {
                dat.LargestFilesReport = value;
            }
        }
        public bool ShouldSerializeLargestFilesReport()
        {
            return !dat.DefaultLargestFilesReport.Equals(this.LargestFilesReport);
        }

        /// <summary>
        /// Exposed to the grid as DeleteTempFilesReport but stored in dat as TempFilesDeleteReport.
        /// The grid, the ShouldSerialize lookup and callers of this class see only the first name,
        /// so a rename on either side must update the accessor bodies here.
        /// </summary>
        [Description("Used to report the results after automatically deleting temporary files."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DeleteTempFilesReport
        {
            get
            {
                return dat.TempFilesDeleteReport;
            }
            set
            {
                dat.TempFilesDeleteReport = value;
            }
        }
        /// <summary>
        /// Named after the grid property DeleteTempFilesReport, not after the dat member, because
        /// the component model pairs it with the property by name. It compares against
        /// DefaultTempFilesDeleteReport, the default that goes with the stored member.
        /// </summary>
        public bool ShouldSerializeDeleteTempFilesReport()
        {
            return !dat.DefaultTempFilesDeleteReport.Equals(this.DeleteTempFilesReport);
        }

        /// <summary>
        /// Distinct from DeleteTempFilesReport: this one reads dat.TempFilesReport and the other
        /// reads dat.TempFilesDeleteReport, so the contents report and the deletion results report
        /// are customised separately.
        /// </summary>
        [Description("Used to report temporary directory contents."), Category("Disk Monitor Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg TempFilesReport
        {
            get
            {
                return dat.TempFilesReport;
            }
            set
            {
                dat.TempFilesReport = value;
            }
        }
        public bool ShouldSerializeTempFilesReport()
        {
            return !dat.DefaultTempFilesReport.Equals(this.TempFilesReport);
        }

        /// <summary>
        /// Event Log Reports gathers the security log reports (failed and successful logons, logon
        /// sessions, account lockout, account management, new accounts and object access) plus the
        /// standard event log report and its hide duplicates form.
        /// </summary>
        [Description("Used when firing Security Event Log Failed Logons reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg FailedLogonsReport
        {
            get
            {
                return dat.FailedLogonsReport;
            }
            set
            {
                dat.FailedLogonsReport = value;
            }
        }
        public bool ShouldSerializeFailedLogonsReport()
        {
            return !dat.DefaultFailedLogonsReport.Equals(this.FailedLogonsReport);
        }

        [Description("Used when firing Security Event Log Success Logons reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SuccessLogonsReport
        {
            get
            {
                return dat.SuccessLogonsReport;
            }
            set
            {
                dat.SuccessLogonsReport = value;
            }
        }
        public bool ShouldSerializeSuccessLogonsReport()
        {
            return !dat.DefaultSuccessLogonsReport.Equals(this.SuccessLogonsReport);
        }

        [Description("Used when firing Security Event Log Logon Sessions reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg LogonSessionsReport
        {
            get
            {
                return dat.LogonSessionsReport;
            }
            set
            {
                dat.LogonSessionsReport = value;
            }
        }
        public bool ShouldSerializeLogonSessionsReport()
        {
            return !dat.DefaultLogonSessionsReport.Equals(this.LogonSessionsReport);
        }

        /// <summary>
        /// This security event log lockout report sits under Event Log Reports. It is a different
        /// member from AccountLockout_AD_WMI_Report, which is listed under Account Lockout.
        /// </summary>
        [Description("Used when firing Security Event Log Account Lockout reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccountLockoutReport
        {
            get
            {
                return dat.AccountLockoutReport;
            }
            set
            {
                dat.AccountLockoutReport = value;
            }
        }
        public bool ShouldSerializeAccountLockoutReport()
        {
            return !dat.DefaultAccountLockoutReport.Equals(this.AccountLockoutReport);
        }

        [Description("Used when firing Security Event Log Account Management reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccountManagementReport
        {
            get
            {
                return dat.AccountManagementReport;
            }
            set
            {
                dat.AccountManagementReport = value;
            }
        }
        public bool ShouldSerializeAccountManagementReport()
        {
            return !dat.DefaultAccountManagementReport.Equals(this.AccountManagementReport);
        }

        [Description("Used when firing Security Event Log New Accounts reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg NewAccountsReport
        {
            get
            {
                return dat.NewAccountsReport;
            }
            set
            {
                dat.NewAccountsReport = value;
            }
        }
        public bool ShouldSerializeNewAccountsReport()
        {
            return !dat.DefaultNewAccountsReport.Equals(this.NewAccountsReport);
        }

        [Description("Used when firing Security Event Log Object Access reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg ObjectAccessReport
        {
            get
            {
                return dat.ObjectAccessReport;
            }
            set
            {
                dat.ObjectAccessReport = value;
            }
        }
        public bool ShouldSerializeObjectAccessReport()
        {
            return !dat.DefaultObjectAccessReport.Equals(this.ObjectAccessReport);
        }

        /// <summary>
        /// The standard report and its hide duplicates form both belong to Event Log Reports. Each
        /// compares against its own default, so customising one never makes the other appear
        /// changed.
        /// </summary>
        [Description("Used when firing standard Event Log reports."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EventLogReport
        {
            get
            {
                return dat.EventLogReport;
            }
            set
            {
                dat.EventLogReport = value;
            }
        }
        public bool ShouldSerializeEventLogReport()
        {
            return !dat.DefaultEventLogReport.Equals(this.EventLogReport);
        }

        /// <summary>
        /// Its description covers both hiding duplicates and applying frequency rules. The syslog
        /// and text log counterparts below mention only frequency rules.
        /// </summary>
        [Description("Used when firing standard Event Log reports when the option to either hide duplicates or apply frequency rules is enabled."), Category("Event Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg EventLogHideDuplicatesReport
        {
            get
            {
                return dat.EventLogHideDuplicatesReport;
            }
            set
            {
                dat.EventLogHideDuplicatesReport = value;
            }
        }
        public bool ShouldSerializeEventLogHideDuplicatesReport()
        {
            return !dat.DefaultEventLogHideDuplicatesReport.Equals(this.EventLogHideDuplicatesReport);
        }

        /// <summary>
        /// Syslog Reports and Text Log Reports each hold a standard template and a frequency rules
        /// form, four separate dat members in all.
        /// </summary>
        [Description("Used when firing standard Syslog reports."), Category("Syslog Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SyslogReport
        {
            get
            {
                return dat.SyslogReport;
            }
            set
            {
                dat.SyslogReport = value;
            }
        }
        public bool ShouldSerializeSyslogReport()
        {
            return !dat.DefaultSyslogReport.Equals(this.SyslogReport);
        }

        [Description("Used when firing standard Syslog reports when the option to apply frequency rules is enabled."), Category("Syslog Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SyslogHideDuplicatesReport
        {
            get
            {
                return dat.SyslogHideDuplicatesReport;
            }
            set
            {
                dat.SyslogHideDuplicatesReport = value;
            }
        }
        public bool ShouldSerializeSyslogHideDuplicatesReport()
        {
            return !dat.DefaultSyslogHideDuplicatesReport.Equals(this.SyslogHideDuplicatesReport);
        }

        [Description("Used when firing standard text log reports."), Category("Text Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg TextLogReport
        {
            get
            {
                return dat.TextLogReport;
            }
            set
            {
                dat.TextLogReport = value;
            }
        }
        public bool ShouldSerializeTextLogReport()
        {
            return !dat.DefaultTextLogReport.Equals(this.TextLogReport);
        }

        [Description("Used when firing standard text log reports when the option to apply frequency rules is enabled."), Category("Text Log Reports"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg TextLogHideDuplicatesReport
        {
            get
            {
                return dat.TextLogHideDuplicatesReport;
            }
            set
            {
                dat.TextLogHideDuplicatesReport = value;
            }
        }
        public bool ShouldSerializeTextLogHideDuplicatesReport()
        {
            return !dat.DefaultTextLogHideDuplicatesReport.Equals(this.TextLogHideDuplicatesReport);
        }

        /// <summary>
        /// The grid name AccountLockout_AD_WMI_Report maps to dat.AccountLockoutAdWmiReport. It
        /// carries the Account Lockout category, the same string as AccountLockoutAlert further
        /// down, so the grid shows them in one group even though other categories sit between them
        /// in this class.
        /// </summary>
        [Description("Used when firing Account Lockout reports."), Category("Account Lockout"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccountLockout_AD_WMI_Report
        {
            get
            {
                return dat.AccountLockoutAdWmiReport;
            }
            set
            {
                dat.AccountLockoutAdWmiReport = value;
            }
        }
        /// <summary>
        /// The underscores are part of the name match. The method must be ShouldSerialize plus the
        /// exact property name, AccountLockout_AD_WMI_Report, or the component model will not pair
        /// them.
        /// </summary>
        public bool ShouldSerializeAccountLockout_AD_WMI_Report()
        {
            return !dat.DefaultAccountLockoutAdWmiReport.Equals(this.AccountLockout_AD_WMI_Report);
        }

        /// <summary>
        /// Windows SSL Certificate Expiration keeps its warning, critical and summary item
        /// templates together under one category, unlike the general summary items under Summary
        /// Reports.
        /// </summary>
        [Description("Used when firing WARNING Windows SSL certificate expiration alerts."), Category("Windows SSL Certificate Expiration"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg WindowsSslCertificateExpirationWarning
        {
            get
            {
                return dat.WindowsSslCertificateExpirationWarning;
            }
            set
            {
                dat.WindowsSslCertificateExpirationWarning = value;
            }
        }
        public bool ShouldSerializeWindowsSslCertificateExpirationWarning()
        {
            return !dat.DefaultWindowsSslCertificateExpirationWarning.Equals(this.WindowsSslCertificateExpirationWarning);
        }

        [Description("Used when firing CRITICAL Windows SSL certificate expiration alerts."), Category("Windows SSL Certificate Expiration"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg WindowsSslCertificateExpirationCritical
        {
            get
            {
                return dat.WindowsSslCertificateExpirationCritical;
            }
            set
            {
                dat.WindowsSslCertificateExpirationCritical = value;
            }
        }
        public bool ShouldSerializeWindowsSslCertificateExpirationCritical()
        {
            return !dat.DefaultWindowsSslCertificateExpirationCritical.Equals(this.WindowsSslCertificateExpirationCritical);
        }

        /// <summary>
        /// Its description matches DigitalSignatureExpirationSummaryReportItem and
        /// AccountLockoutSummaryReportItem word for word. In the grid the three are told apart only
        /// by property name and category.
        /// </summary>
        [Description("Used when generating summary reports grouped by Template or Template Type."), Category("Windows SSL Certificate Expiration"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg WindowsSslCertificateExpirationSummaryReportItem
        {
            get
            {
                return dat.WindowsSslCertificateExpirationSummaryReportItem;
            }
            set
            {
                dat.WindowsSslCertificateExpirationSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeWindowsSslCertificateExpirationSummaryReportItem()
        {
            return !dat.DefaultWindowsSslCertificateExpirationSummaryReportItem.Equals(this.WindowsSslCertificateExpirationSummaryReportItem);
        }

        /// <summary>
        /// Digital Signature Expiration follows the same three-part arrangement: warning, critical
        /// and a summary item, each with its own default.
        /// </summary>
        [Description("Used when firing WARNING digital signature expiration alerts."), Category("Digital Signature Expiration"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DigitalSignatureExpirationWarning
        {
            get
            {
                return dat.DigitalSignatureExpirationWarning;
            }
            set
            {
                dat.DigitalSignatureExpirationWarning = value;
            }
        }
        public bool ShouldSerializeDigitalSignatureExpirationWarning()
        {
            return !dat.DefaultDigitalSignatureExpirationWarning.Equals(this.DigitalSignatureExpirationWarning);
        }

        [Description("Used when firing CRITICAL digital signature expiration alerts."), Category("Digital Signature Expiration"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DigitalSignatureExpirationCritical
        {
            get
            {
                return dat.DigitalSignatureExpirationCritical;
            }
            set
            {
                dat.DigitalSignatureExpirationCritical = value;
            }
        }
        public bool ShouldSerializeDigitalSignatureExpirationCritical()
        {
            return !dat.DefaultDigitalSignatureExpirationCritical.Equals(this.DigitalSignatureExpirationCritical);
        }

        [Description("Used when generating summary reports grouped by Template or Template Type."), Category("Digital Signature Expiration"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg DigitalSignatureExpirationSummaryReportItem
        {
            get
            {
                return dat.DigitalSignatureExpirationSummaryReportItem;
            }
            set
            {
                dat.DigitalSignatureExpirationSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeDigitalSignatureExpirationSummaryReportItem()
        {
            return !dat.DefaultDigitalSignatureExpirationSummaryReportItem.Equals(this.DigitalSignatureExpirationSummaryReportItem);
        }

        [Description("Used when firing account lockout alerts."), Category("Account Lockout"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccountLockoutAlert
        {
            get
            {
                return dat.AccountLockoutAlert;
            }
            set
            {
                dat.AccountLockoutAlert = value;
            }
        }
        public bool ShouldSerializeAccountLockoutAlert()
        {
            return !dat.DefaultAccountLockoutAlert.Equals(this.AccountLockoutAlert);
        }

        /// <summary>
        /// Lockout and unlock alerts are separate templates with separate defaults. One can be
        /// customised while the other, still equal to its default, is left out of serialization.
        /// </summary>
        [Description("Used when firing account unlocked alerts."), Category("Account Lockout"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccountUnlockedAlert
        {
            get
            {
                return dat.AccountUnlockedAlert;
            }
            set
            {
                dat.AccountUnlockedAlert = value;
            }
        }
        public bool ShouldSerializeAccountUnlockedAlert()
        {
            return !dat.DefaultAccountUnlockedAlert.Equals(this.AccountUnlockedAlert);
        }

        [Description("Used when generating summary reports grouped by Template or Template Type."), Category("Account Lockout"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg AccountLockoutSummaryReportItem
        {
            get
            {
                return dat.AccountLockoutSummaryReportItem;
            }
            set
            {
                dat.AccountLockoutSummaryReportItem = value;
            }
        }
        public bool ShouldSerializeAccountLockoutSummaryReportItem()
        {
            return !dat.DefaultAccountLockoutSummaryReportItem.Equals(this.AccountLockoutSummaryReportItem);
        }

        #endregion


        #region SNMP Traps

        /// <summary>
        /// SNMP Traps is a single-entry group. As with every property here, the getter and setter
        /// go straight to dat, and the paired method below decides bold display.
        /// </summary>
        [Description("Used when firing SNMP Trap alerts."), Category("SNMP Traps"), Editor(typeof(HtmlTemplateFileNameEditor), typeof(UITypeEditor))]
        public HtmlTemplateCfg SnmpTrapAlert
        {
            get
            {
                return dat.SnmpTrapAlert;
            }
            set
            {
                dat.SnmpTrapAlert = value;
            }
        }
        public bool ShouldSerializeSnmpTrapAlert()
        {
            // Like every ShouldSerialize method here, it runs whenever the grid or a designer
            // serializer asks, so it should stay free of side effects. It only reads two dat
            // members and calls Equals.
            return !dat.DefaultSnmpTrapAlert.Equals(this.SnmpTrapAlert);
        }

        #endregion
    }
}
