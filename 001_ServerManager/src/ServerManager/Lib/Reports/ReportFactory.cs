/*
 * Maps report types and summary template types to the concrete configuration, definition, editor
 * control, view control and help topic for each, so other code can work from a ReportTypes or
 * TemplateTypes value instead of naming concrete classes. A report is a ReportCfg whose BaseCfg is
 * filled in one of three ways: newly by CreateBaseCfg, from a BinaryReader by its overload, or
 * copied by CreateBaseReportCopy. ViewReport later reads that BaseCfg's Type to pick the document
 * view. The ViewSummaryReport overloads build a summary ReportCfg for a host, one template, or
 * every template of one type, and pass it to ViewReport. Every report-type switch except
 * HelpRequested throws NotImplementedException for types it does not list, while the
 * template-options factories return null, so a new report type needs a case in each switch that
 * should handle it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports.AccountLockout;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement.SecurityGroupManagement;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;
using ServerManager.Lib.Reports.LogMonitors.NewAccounts;
using ServerManager.Lib.Reports.LogMonitors.ObjectAccess;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Ping;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// Holds no fields, and each member builds new objects on every call, so callers share no state
    /// through this class.
    /// </summary>
    public static class ReportFactory
    {
        /// <summary>
        /// Each read builds a new list of new category objects, so a caller may add to, remove from
        /// or reorder the list without changing what the next read returns.
        /// </summary>
        public static List<IReportCategoryDefinition> Categories
        {
            get
            {
                // The order here is the order callers receive the three categories in.
                return new List<IReportCategoryDefinition> { 
                    new DiskMonitorsCategoryDefinition(),
                    new LogMonitorsCategoryDefinition(),
                    new AccountLockoutCategory()
                };
            }
        }

        /// <summary>
        /// Only SummaryDefinition is listed here; every other report definition is reachable
        /// through GetDefinition instead. As with Categories, each read returns a new list.
        /// </summary>
        public static List<IReportDefinition> Definitions
        {
            get
            {
                return new List<IReportDefinition> { 
                    new SummaryDefinition()
                };
            }
        }

        /// <summary>
        /// Opens the editor for a report's settings under PropertiesDocumentViewKey, a different
        /// key property from the ExplorerDocumentViewKey that ViewReport uses for results. If the
        /// main form already returns a view for this key, nothing else happens.
        /// </summary>
        public static void ViewProperties(ReportCfg cfg)
        {
            // The second argument is the same flag that ViewReport passes as activate, fixed to
            // true here.
            BaseDocumentViewCtrl view = MainFormHelper.IMainForm.GetDocumentView(cfg.PropertiesDocumentViewKey, true);
            if (view == null)
            {
                // Only when no view exists for the key is a new editor created, so repeated calls
                // do not create a second editor for the same key.
                view = new ReportCfgDocumentViewCtrl();
                // The view is registered under the key before Initialize runs. Unlike ViewReport,
                // no activate flag is passed when adding it.
                MainFormHelper.IMainForm.AddDocumentView(cfg.PropertiesDocumentViewKey, cfg.Name, Resources.edit_report, view);
                // Initialize gets both the shared Dats and the report itself, so the editor has
                // the report plus the rest of the data it belongs to.
                view.Initialize(cfg.Dats, cfg);
            }
        }

        /// <summary>
        /// Convenience overload that always asks for the view to be activated.
        /// </summary>
        public static void ViewReport(ReportCfg cfg)
        {
            ViewReport(cfg, true);
        }

        /// <summary>
        /// cfg.BaseCfg must be set before this call, because the switch reads its Type and a null
        /// BaseCfg gives a NullReferenceException. When the main form already returns a view for
        /// the key, that view is used and no new control is built.
        /// </summary>
        public static void ViewReport(ReportCfg cfg, bool activate)
        {
            // A non-null result means a view for this report key is open, and the rest of the
            // method is skipped.
            BaseDocumentViewCtrl view = MainFormHelper.IMainForm.GetDocumentView(cfg.ExplorerDocumentViewKey, activate);
            if (view == null)
            {
                // Default tab image for every case; only ErrorSummary replaces it below.
                System.Drawing.Bitmap image = Resources.report;

                switch (cfg.BaseCfg.Type)
                {
                    // AccountLockout2 and AccountLockout are separate types with view controls
                    // from different namespaces. This one comes from Reports.AccountLockout and
                    // the AccountLockout case comes from Reports.LogMonitors.AccountLockout, hence
                    // the qualified names.
                    case ReportTypes.AccountLockout2:
                        view = new AccountLockout.AccountLockoutReportDocumentViewCtrl();
                        break;
                    case ReportTypes.Summary:
                        view = new SummaryReportDocumentViewCtrl();
                        break;
                    // ErrorSummary uses the same view class as Summary, so in this method the two
                    // differ only by the critical image on the tab.
                    case ReportTypes.ErrorSummary:
                        image = Resources.critical_alpha;
                        view = new SummaryReportDocumentViewCtrl();
                        break;
                    case ReportTypes.DuplicateFiles:
                        view = new DuplicateFilesReportDocumentViewCtrl();
                        break;
                    case ReportTypes.AccessPermissions:
                        view = new AccessPermissionsReportDocumentViewCtrl();
                        break;
                    case ReportTypes.FileExtension:
                        view = new FileExtensionReportDocumentViewCtrl();
                        break;
                    case ReportTypes.LargestFiles:
                        view = new LargestFilesReportDocumentViewCtrl();
                        break;
                    case ReportTypes.RecentlyAccessedFiles:
                        view = new RecentlyAccessedFilesReportDocumentViewCtrl();
                        break;
                    case ReportTypes.LeastAccessedFiles:
                        view = new LeastAccessedFilesReportDocumentViewCtrl();
                        break;
                    case ReportTypes.FailedLogons:
                        view = new FailedLogonsReportDocumentViewCtrl();
                        break;
                    case ReportTypes.SuccessLogons:
                        view = new SuccessLogonsReportDocumentViewCtrl();
                        break;
                    case ReportTypes.AccountLockout:
                        view = new LogMonitors.AccountLockout.AccountLockoutReportDocumentViewCtrl();
                        break;
                    case ReportTypes.AccountManagement:
                        view = new AccountManagementReportDocumentViewCtrl();
                        break;
                    case ReportTypes.SecurityGroupManagement:
                        view = new SecurityGroupManagementReportDocumentViewCtrl();
                        break;
                    case ReportTypes.NewAccounts:
                        view = new NewAccountsReportDocumentViewCtrl();
                        break;
                    case ReportTypes.LogonSessions:
                        view = new LogonSessionsReportDocumentViewCtrl();
                        break;
                    case ReportTypes.ObjectAccess:
                        view = new ObjectAccessReportDocumentViewCtrl();
                        break;
                    case ReportTypes.EventLog:
                        view = new EventLogReportCtrl();
                        break;
                    case ReportTypes.Syslog:
                        view = new SyslogReportCtrl();
                        break;
                    case ReportTypes.TextLog:
                        view = new TextLogReportCtrl();
                        break;
                    // The throw happens before AddDocumentView, so an unsupported type adds
                    // nothing to the main form.
                    default:
                        throw new NotImplementedException();
                }

                // activate is passed on, so the caller's choice also applies to a newly added
                // view. Registration comes before Initialize, in the same order as ViewProperties.
                MainFormHelper.IMainForm.AddDocumentView(cfg.ExplorerDocumentViewKey, cfg.Name, image, view, activate);
                view.Initialize(cfg.Dats, cfg);
            }
        }

        /// <summary>
        /// Builds a summary report for one host and shows it at once. The ReportCfg shares
        /// hostCfg.Dats but is not added to ReportsDat in this method.
        /// </summary>
        public static void ViewSummaryReport(HostCfg hostCfg)
        {
            ReportCfg cfg = new ReportCfg(hostCfg.Dats);
            // BaseCfg is set first because ViewReport reads its Type. The SummaryReportCfg is
            // constructed with cfg, the same pattern CreateBaseCfg uses.
            cfg.BaseCfg = new SummaryReportCfg(cfg);
            // The name uses hostCfg's string form. For a host whose ToString gives "SRV01", the
            // name is "SRV01 Summary Report".
            cfg.Name = string.Format("{0} Summary Report", hostCfg);
            // The host is assigned on the ReportCfg itself, whereas the template overloads assign
            // templates on the SummaryReportCfg.
            cfg.AssignHost(hostCfg);
            ViewReport(cfg);
        }

        /// <summary>
        /// Same flow as the host overload, but the summary is scoped to one template and the name
        /// uses the template's string form.
        /// </summary>
        public static void ViewSummaryReport(TemplateCfg templateCfg)
        {
            ReportCfg cfg = new ReportCfg(templateCfg.Dats);
            SummaryReportCfg baseCfg = new SummaryReportCfg(cfg);
                cfg.BaseCfg = baseCfg;
                cfg.Name = string.Format("{0} Summary Report", templateCfg);
                // The template is assigned after BaseCfg and Name are set and before ViewReport
                // builds the view, so Initialize sees it.
                baseCfg.AssignTemplateCfg(templateCfg);
                ViewReport(cfg);
        }

        /// <summary>
        /// Puts every template of one type into a single summary report. For
        /// TemplateTypes.DiskSpace the name is "DiskSpace Summary Report", because formatting an
        /// enum value gives its member name.
        /// </summary>
        public static void ViewSummaryReport(Dats dats, TemplateTypes templateType)
        {
            // The list is read once up front, and templates are assigned in the order GetItems
            // returns them.
            List<TemplateCfg> templateCfgs = dats.TemplatesDat.GetItems(templateType);
            ReportCfg cfg = new ReportCfg(dats);
            SummaryReportCfg baseCfg = new SummaryReportCfg(cfg);
            cfg.BaseCfg = baseCfg;
            cfg.Name = string.Format("{0} Summary Report", templateType);

            // If no templates of this type exist, the loop does nothing, yet a summary with no
            // assigned templates is still opened.
            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                baseCfg.AssignTemplateCfg(templateCfg);
            }

            // Opened only after all templates are assigned, so the view's Initialize sees the full
            // set.
            ViewReport(cfg);
        }

        /// <summary>
        /// Gives a new report a default BaseCfg of the requested type and then names it.
        /// ErrorSummary has no case here, so it throws NotImplementedException, even though the
        /// reader and copy methods accept ErrorSummary.
        /// </summary>
        public static void CreateBaseCfg(ReportTypes type, ReportCfg cfg)
        {
            switch (type)
            {
                // Each case builds the class with cfg as its constructor argument and assigns it
                // to cfg.BaseCfg directly, so the method returns nothing.
                case ReportTypes.AccountLockout2:
                    cfg.BaseCfg = new AccountLockout.AccountLockoutReportCfg(cfg);
                    break;
                case ReportTypes.Summary:
                    cfg.BaseCfg = new SummaryReportCfg(cfg);
                    break;
                case ReportTypes.DuplicateFiles:
                    cfg.BaseCfg = new DuplicateFilesReportCfg(cfg);
                    break;
                case ReportTypes.AccessPermissions:
                    cfg.BaseCfg = new AccessPermissionsReportCfg(cfg);
                    break;
                case ReportTypes.FileExtension:
                    cfg.BaseCfg = new FileExtensionReportCfg(cfg);
                    break;
                case ReportTypes.LargestFiles:
                    cfg.BaseCfg = new LargestFilesReportCfg(cfg);
                    break;
                case ReportTypes.RecentlyAccessedFiles:
                    cfg.BaseCfg = new RecentlyAccessedFilesReportCfg(cfg);
                    break;
                case ReportTypes.LeastAccessedFiles:
                    cfg.BaseCfg = new LeastAccessedFilesReportCfg(cfg);
                    break;
                case ReportTypes.FailedLogons:
                    cfg.BaseCfg = new FailedLogonsReportCfg(cfg);
                    break;
                case ReportTypes.SuccessLogons:
                    cfg.BaseCfg = new SuccessLogonsReportCfg(cfg);
                    break;
                case ReportTypes.AccountLockout:
                    cfg.BaseCfg = new LogMonitors.AccountLockout.AccountLockoutReportCfg(cfg);
                    break;
                case ReportTypes.AccountManagement:
                    cfg.BaseCfg = new AccountManagementReportCfg(cfg);
                    break;
                case ReportTypes.SecurityGroupManagement:
                    cfg.BaseCfg = new SecurityGroupManagementReportCfg(cfg);
                    break;
                case ReportTypes.NewAccounts:
                    cfg.BaseCfg = new NewAccountsReportCfg(cfg);
                    break;
                case ReportTypes.LogonSessions:
                    cfg.BaseCfg = new LogonSessionsReportCfg(cfg);
                    break;
                case ReportTypes.ObjectAccess:
                    cfg.BaseCfg = new ObjectAccessReportCfg(cfg);
                    break;
                case ReportTypes.EventLog:
                    cfg.BaseCfg = new EventLogReportCfg(cfg);
                    break;
                case ReportTypes.Syslog:
                    cfg.BaseCfg = new SyslogReportCfg(cfg);
                    break;
                case ReportTypes.TextLog:
                    cfg.BaseCfg = new TextLogReportCfg(cfg);
                    break;
                // An unlisted type throws before cfg.Name is touched, but only after nothing has
                // been assigned to BaseCfg, so cfg keeps its previous BaseCfg.
                default:
                    throw new NotImplementedException();
            }

            // The name reads cfg.BaseCfg.Definition, so it must come after the switch. When a
            // ReportsDat exists, GetNextAvailableName takes the definition's name as its starting
            // point.
            if (cfg.Dats.ReportsDat != null)
            {
                cfg.Name = cfg.Dats.ReportsDat.GetNextAvailableName(cfg.BaseCfg.Definition.Name);
            }
            else
            {
                // Without a ReportsDat, the definition's name is used unchanged, so two such
                // reports of one type get the same name.
                cfg.Name = cfg.BaseCfg.Definition.Name;
            }
        }

        /// <summary>
        /// Rebuilds a BaseCfg from stored data through each class's BinaryReader constructor.
        /// Unlike the other overload, it returns the object instead of assigning cfg.BaseCfg, and
        /// it does not set cfg.Name. The type value alone picks the constructor, so this method
        /// does not detect a type that does not match the data that follows in the reader.
        /// </summary>
        public static BaseReportCfg CreateBaseCfg(ReportTypes type, ReportCfg cfg, BinaryReader br)
        {
            switch (type)
            {
                case ReportTypes.AccountLockout2:
                    return new AccountLockout.AccountLockoutReportCfg(cfg, br);
                case ReportTypes.Summary:
                    return new SummaryReportCfg(cfg, br);
                // ErrorSummary can be loaded here and maps to ErrorReportCfg, a different class
                // from the SummaryReportCfg used for Summary.
                case ReportTypes.ErrorSummary:
                    return new ErrorReportCfg(cfg, br);
                case ReportTypes.DuplicateFiles:
                    return new DuplicateFilesReportCfg(cfg, br);
                case ReportTypes.AccessPermissions:
                    return new AccessPermissionsReportCfg(cfg, br);
                case ReportTypes.FileExtension:
                    return new FileExtensionReportCfg(cfg, br);
                case ReportTypes.LargestFiles:
                    return new LargestFilesReportCfg(cfg, br);
                case ReportTypes.RecentlyAccessedFiles:
                    return new RecentlyAccessedFilesReportCfg(cfg, br);
                case ReportTypes.LeastAccessedFiles:
                    return new LeastAccessedFilesReportCfg(cfg, br);
                case ReportTypes.FailedLogons:
                    return new FailedLogonsReportCfg(cfg, br);
                case ReportTypes.SuccessLogons:
                    return new SuccessLogonsReportCfg(cfg, br);
                case ReportTypes.AccountLockout:
                    return new LogMonitors.AccountLockout.AccountLockoutReportCfg(cfg, br);
                case ReportTypes.AccountManagement:
                    return new AccountManagementReportCfg(cfg, br);
                case ReportTypes.SecurityGroupManagement:
                    return new SecurityGroupManagementReportCfg(cfg, br);
                case ReportTypes.NewAccounts:
                    return new NewAccountsReportCfg(cfg, br);
                case ReportTypes.LogonSessions:
                    return new LogonSessionsReportCfg(cfg, br);
                case ReportTypes.ObjectAccess:
                    return new ObjectAccessReportCfg(cfg, br);
                case ReportTypes.EventLog:
                    return new EventLogReportCfg(cfg, br);
                case ReportTypes.Syslog:
                    return new SyslogReportCfg(cfg, br);
                case ReportTypes.TextLog:
                    return new TextLogReportCfg(cfg, br);
                // For an unlisted type the reader is not read by this method before the exception
                // is thrown.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Copies a BaseCfg onto destCfg using each class's copy constructor and returns the copy
        /// without assigning destCfg.BaseCfg. The cast is chosen from sourceBaseCfg.Type, so that
        /// Type must agree with the object's runtime class, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static BaseReportCfg CreateBaseReportCopy(ReportCfg destCfg, BaseReportCfg sourceBaseCfg)
        {
            switch (sourceBaseCfg.Type)
            {
                case ReportTypes.AccountLockout2:
                    return new AccountLockout.AccountLockoutReportCfg(destCfg, (AccountLockout.AccountLockoutReportCfg)sourceBaseCfg);
                case ReportTypes.Summary:
                    return new SummaryReportCfg(destCfg, (SummaryReportCfg)sourceBaseCfg);
                case ReportTypes.DuplicateFiles:
                    return new DuplicateFilesReportCfg(destCfg, (DuplicateFilesReportCfg)sourceBaseCfg);
                case ReportTypes.AccessPermissions:
                    return new AccessPermissionsReportCfg(destCfg, (AccessPermissionsReportCfg)sourceBaseCfg);
                case ReportTypes.FileExtension:
                    return new FileExtensionReportCfg(destCfg, (FileExtensionReportCfg)sourceBaseCfg);
                case ReportTypes.LargestFiles:
                    return new LargestFilesReportCfg(destCfg, (LargestFilesReportCfg)sourceBaseCfg);
                case ReportTypes.RecentlyAccessedFiles:
                    return new RecentlyAccessedFilesReportCfg(destCfg, (RecentlyAccessedFilesReportCfg)sourceBaseCfg);
                case ReportTypes.LeastAccessedFiles:
                    return new LeastAccessedFilesReportCfg(destCfg, (LeastAccessedFilesReportCfg)sourceBaseCfg);
                case ReportTypes.FailedLogons:
                    return new FailedLogonsReportCfg(destCfg, (FailedLogonsReportCfg)sourceBaseCfg);
                case ReportTypes.SuccessLogons:
                    return new SuccessLogonsReportCfg(destCfg, (SuccessLogonsReportCfg)sourceBaseCfg);
                case ReportTypes.AccountLockout:
                    return new LogMonitors.AccountLockout.AccountLockoutReportCfg(destCfg, (LogMonitors.AccountLockout.AccountLockoutReportCfg)sourceBaseCfg);
                case ReportTypes.AccountManagement:
                    return new AccountManagementReportCfg(destCfg, (AccountManagementReportCfg)sourceBaseCfg);
                case ReportTypes.SecurityGroupManagement:
                    return new SecurityGroupManagementReportCfg(destCfg, (SecurityGroupManagementReportCfg)sourceBaseCfg);
                case ReportTypes.NewAccounts:
                    return new NewAccountsReportCfg(destCfg, (NewAccountsReportCfg)sourceBaseCfg);
                case ReportTypes.LogonSessions:
                    return new LogonSessionsReportCfg(destCfg, (LogonSessionsReportCfg)sourceBaseCfg);
                case ReportTypes.ObjectAccess:
                    return new ObjectAccessReportCfg(destCfg, (ObjectAccessReportCfg)sourceBaseCfg);
                case ReportTypes.EventLog:
                    return new EventLogReportCfg(destCfg, (EventLogReportCfg)sourceBaseCfg);
                case ReportTypes.Syslog:
                    return new SyslogReportCfg(destCfg, (SyslogReportCfg)sourceBaseCfg);
                case ReportTypes.TextLog:
                    return new TextLogReportCfg(destCfg, (TextLogReportCfg)sourceBaseCfg);
                // ErrorSummary can be copied, even though CreateBaseCfg cannot create it fresh.
                case ReportTypes.ErrorSummary:
                    return new ErrorReportCfg(destCfg, (ErrorReportCfg)sourceBaseCfg);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the editor control for a report's general settings. Several types share one
        /// control class, and every returned control gets SetDpi. ErrorSummary is not listed and
        /// throws.
        /// </summary>
        public static BaseReportCfgCtrl GetReportCfgCtrl(ReportTypes type)
        {
            BaseReportCfgCtrl editorCtrl = null;

            switch (type)
            {
                case ReportTypes.AccountLockout2:
                    editorCtrl = new AccountLockout.AccountLockoutReportCfgCtrl();
                    break;
                case ReportTypes.Summary:
                    editorCtrl = new SummaryReportCfgCtrl();
                    break;
                // Six file-reporting types share DirectoriesReportCfgCtrl; their type-specific
                // settings come from CreateReportTypeCfgCtrl instead.
                case ReportTypes.DuplicateFiles:
                case ReportTypes.AccessPermissions:
                case ReportTypes.FileExtension:
                case ReportTypes.LargestFiles:
                case ReportTypes.RecentlyAccessedFiles:
                case ReportTypes.LeastAccessedFiles:
                    editorCtrl = new DirectoriesReportCfgCtrl();
                    break;
                // Eight security-log types share SecurityEventLogReportCfgCtrl.
                case ReportTypes.FailedLogons:
                case ReportTypes.SuccessLogons:
                case ReportTypes.LogonSessions:
                case ReportTypes.AccountLockout:
                case ReportTypes.AccountManagement:
                case ReportTypes.NewAccounts:
                case ReportTypes.ObjectAccess:
                case ReportTypes.SecurityGroupManagement:
                    editorCtrl = new SecurityEventLogReportCfgCtrl();
                    break;
                case ReportTypes.EventLog:
                    editorCtrl = new EventLogReportCfgCtrl();
                    break;
                case ReportTypes.Syslog:
                    editorCtrl = new SyslogReportCfgCtrl();
                    break;
                case ReportTypes.TextLog:
                    editorCtrl = new TextLogReportCfgCtrl();
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Every case above assigns a control and the default throws, so editorCtrl is non-null
            // by the time it reaches this check.
            if (editorCtrl == null) {
                throw new NotImplementedException();
            }

            // SetDpi runs after construction and before the control goes back to the caller.
            editorCtrl.SetDpi();

            return editorCtrl;
        }

        /// <summary>
        /// Creates default summary options for a template type. Only seven types are listed; any
        /// other TemplateTypes value returns null instead of throwing, so callers must handle null.
        /// </summary>
        public static BaseSummaryReportTemplateOptionsCfg CreateSummaryReportTemplateOptionsCfg(TemplateTypes templateType)
        {
            switch (templateType) {
                case TemplateTypes.DiskSpace:
                    return new DiskSpaceSummaryReportTemplateOptionsCfg();
                case TemplateTypes.DirectorySize:
                    return new DirectorySizeSummaryReportTemplateOptionsCfg();
                case TemplateTypes.FileSize:
                    return new FileSizeSummaryReportTemplateOptionsCfg();
                case TemplateTypes.Ping:
                    return new PingSummaryReportTemplateOptionsCfg();
                case TemplateTypes.PerformanceCounter:
                    return new PerformanceCounterSummaryReportTemplateOptionsCfg();
                case TemplateTypes.Cpu:
                    return new CpuSummaryReportTemplateOptionsCfg();
                case TemplateTypes.Memory:
                    return new MemorySummaryReportTemplateOptionsCfg();
            }
            // Reached only when no case matched, because every case returns.
            return null;
        }

        /// <summary>
        /// Loads summary options for the same seven template types from br. For any other type,
        /// null is returned and this method reads nothing from br, so the reader stays where it
        /// was.
        /// </summary>
        public static BaseSummaryReportTemplateOptionsCfg CreateSummaryReportTemplateOptionsCfg(TemplateTypes templateType, BinaryReader br)
        {
            switch (templateType)
            {
                case TemplateTypes.DiskSpace:
                    return new DiskSpaceSummaryReportTemplateOptionsCfg(br);
                case TemplateTypes.DirectorySize:
                    return new DirectorySizeSummaryReportTemplateOptionsCfg(br);
                case TemplateTypes.FileSize:
                    return new FileSizeSummaryReportTemplateOptionsCfg(br);
                case TemplateTypes.Ping:
                    return new PingSummaryReportTemplateOptionsCfg(br);
                case TemplateTypes.PerformanceCounter:
                    return new PerformanceCounterSummaryReportTemplateOptionsCfg(br);
                case TemplateTypes.Cpu:
                    return new CpuSummaryReportTemplateOptionsCfg(br);
                case TemplateTypes.Memory:
                    return new MemorySummaryReportTemplateOptionsCfg(br);
            }
            return null;
        }

        /// <summary>
        /// Editor counterpart of CreateSummaryReportTemplateOptionsCfg for the same seven template
        /// types. It returns null for others, and only a created control gets SetDpi.
        /// </summary>
        public static BaseSummaryReportTemplateOptionsCfgCtrl CreateSummaryReportTemplateOptionsCfgCtrl(TemplateTypes templateType)
        {
            BaseSummaryReportTemplateOptionsCfgCtrl cfgCtrl = null;

            switch (templateType)
            {
                case TemplateTypes.DiskSpace:
                    cfgCtrl = new DiskSpaceSummaryReportTemplateOptionsCfgCtrl();
                    break;
                case TemplateTypes.DirectorySize:
                    cfgCtrl = new DirectorySizeSummaryReportTemplateOptionsCfgCtrl();
                    break;
                case TemplateTypes.FileSize:
                    cfgCtrl = new FileSizeSummaryReportTemplateOptionsCfgCtrl();
                    break;
                case TemplateTypes.Ping:
                    cfgCtrl = new PingSummaryReportTemplateOptionsCfgCtrl();
                    break;
                case TemplateTypes.PerformanceCounter:
                    cfgCtrl = new PerformanceCounterSummaryReportTemplateOptionsCfgCtrl();
                    break;
                case TemplateTypes.Cpu:
                    cfgCtrl = new CpuSummaryReportTemplateOptionsCfgCtrl();
                    break;
                case TemplateTypes.Memory:
                    cfgCtrl = new MemorySummaryReportTemplateOptionsCfgCtrl();
                    break;
                // Returns null at once, skipping SetDpi, instead of throwing like the report-type
                // factories.
                default:
                    return null;
            }

            if (cfgCtrl == null)
            {
                return null;
            }

            // SetDpi runs only on a created control, before it is returned.
            cfgCtrl.SetDpi();

            return cfgCtrl;
        }

        /// <summary>
        /// Returns the control for type-specific report settings, used alongside the general editor
        /// from GetReportCfgCtrl. There are three outcomes: a control for ten types; null for
        /// FileExtension, AccountManagement, NewAccounts and SecurityGroupManagement; and
        /// NotImplementedException for every other value, including Summary, ErrorSummary,
        /// AccountLockout2, EventLog, Syslog and TextLog.
        /// </summary>
        public static BaseReportTypeCfgCtrl CreateReportTypeCfgCtrl(ReportTypes reportType)
        {
            BaseReportTypeCfgCtrl cfgCtrl = null;

            switch (reportType)
            {
                case ReportTypes.AccessPermissions:
                    cfgCtrl = new AccessPermissionsReportCfgCtrl();
                    break;
                case ReportTypes.DuplicateFiles:
                    cfgCtrl = new DuplicateFilesReportCfgCtrl();
                    break;
                case ReportTypes.LargestFiles:
                    cfgCtrl = new LargestFilesReportCfgCtrl();
                    break;
                case ReportTypes.RecentlyAccessedFiles:
                    cfgCtrl = new RecentlyAccessedFilesReportCfgCtrl();
                    break;
                case ReportTypes.LeastAccessedFiles:
                    cfgCtrl = new LeastAccessedFilesReportCfgCtrl();
                    break;
                case ReportTypes.FailedLogons:
                    cfgCtrl = new FailedLogonsReportCfgCtrl();
                    break;
                case ReportTypes.SuccessLogons:
                    cfgCtrl = new SuccessLogonsReportCfgCtrl();
                    break;
                case ReportTypes.AccountLockout:
                    cfgCtrl = new LogMonitors.AccountLockout.AccountLockoutReportCfgCtrl();
                    break;
                case ReportTypes.LogonSessions:
                    cfgCtrl = new LogonSessionsReportCfgCtrl();
                    break;
                case ReportTypes.ObjectAccess:
                    cfgCtrl = new ObjectAccessReportCfgCtrl();
                    break;
                // Returns early with null, so callers must accept null for these four types, and
                // SetDpi is skipped.
                case ReportTypes.FileExtension:
                case ReportTypes.AccountManagement:
                case ReportTypes.NewAccounts:
                case ReportTypes.SecurityGroupManagement:
                    return null;
                // Thrown for any type not listed above, so it must not be called for types without
                // an entry here.
                default:
                    throw new NotImplementedException();
            }

            if (cfgCtrl == null)
            {
                return null;
            }

            // SetDpi is applied only to created controls, the same as in the other control
            // factories.
            cfgCtrl.SetDpi();

            return cfgCtrl;
        }

        /// <summary>
        /// Returns a new definition object on each call. It covers all twenty report types that
        /// appear in this class's switches, including ErrorSummary and both AccountLockout
        /// variants.
        /// </summary>
        public static IReportDefinition GetDefinition(ReportTypes type)
        {
            switch (type)
            {
                case ReportTypes.AccountLockout2:
                    // AccountLockout2 gets the definition from Reports.AccountLockout, while
                    // AccountLockout below gets the one from Reports.LogMonitors.AccountLockout.
                    return new AccountLockout.AccountLockoutDefinition();                    
                case ReportTypes.AccessPermissions:
                    return new AccessPermissionsDefinition();
                case ReportTypes.DuplicateFiles:
                    return new DuplicateFilesDefinition();
                case ReportTypes.ErrorSummary:
                    return new ErrorSummaryDefinition();
                case ReportTypes.FileExtension:
                    return new FileExtensionDefinition();
                case ReportTypes.LargestFiles:
                    return new LargestFilesDefinition();
                case ReportTypes.LeastAccessedFiles:
                    return new LeastAccessedFilesDefinition();
                case ReportTypes.RecentlyAccessedFiles:
                    return new RecentlyAccessedFilesDefinition();
                case ReportTypes.Summary:
                    return new SummaryDefinition();
                case ReportTypes.SuccessLogons:
                    return new SuccessLogonsDefinition();
                case ReportTypes.FailedLogons:
                    return new FailedLogonsDefinition();
                case ReportTypes.LogonSessions:
                    return new LogonSessionsDefinition();
                case ReportTypes.AccountLockout:
                    return new LogMonitors.AccountLockout.AccountLockoutDefinition();
                case ReportTypes.AccountManagement:
                    return new AccountManagementDefinition();
                case ReportTypes.SecurityGroupManagement:
                    return new SecurityGroupManagementDefinition();
                case ReportTypes.NewAccounts:
                    return new NewAccountsDefinition();
                case ReportTypes.ObjectAccess:
                    return new ObjectAccessDefinition();
                case ReportTypes.EventLog:
                    return new EventLogDefinition();
                case ReportTypes.Syslog:
                    return new SyslogDefinition();
                case ReportTypes.TextLog:
                    return new TextLogDefinition();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Shows the help topic for configuring a report type. Unlike the other switches, an
        /// unlisted type does not throw and falls back to the new-report dialog topic.
        /// </summary>
        public static void HelpRequested(ReportTypes type, Control owner)
        {
            switch (type)
            {
                case ReportTypes.AccessPermissions:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_AccessPermissions_Configuration);
                    break;
                // Both account-lockout types open the same topic.
                case ReportTypes.AccountLockout2:
                case ReportTypes.AccountLockout:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_AccountLockout_Configuration);
                    break;
                case ReportTypes.AccountManagement:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_AccountManagement_Configuration);
                    break;
                case ReportTypes.SecurityGroupManagement:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_SecurityGroupManagement_Configuration);
                    break;
                case ReportTypes.DuplicateFiles:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_DuplicateFiles_Configuration);
                    break;
                // ErrorSummary and Summary both open the template summary configuration topic, not
                // a Reports topic.
                case ReportTypes.ErrorSummary:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Templates_AllTemplates_TemplateType_Summary_Configuration);
                    break;
                case ReportTypes.EventLog:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_EventLog_Configuration);
                    break;
                case ReportTypes.FailedLogons:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_FailedLogons_Configuration);
                    break;
                case ReportTypes.FileExtension:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_FileExtension_Configuration);
                    break;
                case ReportTypes.LargestFiles:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_LargestFiles_Configuration);
                    break;
                case ReportTypes.LeastAccessedFiles:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_LeastAccessedFiles_Configuration);
                    break;
                case ReportTypes.LogonSessions:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_LogonSessions_Configuration);
                    break;
                case ReportTypes.NewAccounts:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_NewAccounts_Configuration);
                    break;
                case ReportTypes.RecentlyAccessedFiles:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_RecentlyAccessedFiles_Configuration);
                    break;
                case ReportTypes.SuccessLogons:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_SuccessLogons_Configuration);
                    break;
                case ReportTypes.ObjectAccess:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_ObjectAccess_Configuration);
                    break;
                case ReportTypes.Summary:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Templates_AllTemplates_TemplateType_Summary_Configuration);
                    break;
                case ReportTypes.Syslog:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_Syslog_Configuration);
                    break;
                case ReportTypes.TextLog:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Reports_TextLog_Configuration);
                    break;
                // Fallback for any type without its own topic.
                default:
                    CBHelpNavigator.Show(CBHelpNavigator.HelpTopic.Dialogs_NewReport);
                    break;
            }
        }
    }
}
