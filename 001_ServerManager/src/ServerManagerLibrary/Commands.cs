/*
 * Exposes public static delegate fields for prompts, notifications, configuration dialogs,
 * explorer actions and view-model factories. Any code can assign or invoke them, and the state
 * they hold is shared for the whole process. Each field is null until assigned, which is why the
 * callers in this library invoke DisplayException with ?.Invoke. Clear sets the slots it lists
 * back to null. It leaves Login, OnLocalSettingsUpdated, the Ask and Display callbacks and
 * CreateExplorerViewModel in place, so error display keeps working after it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public static class Commands
    {
        public static Action<object> Login;
        public static Action<object> OnLocalSettingsUpdated;
        /// <summary>
        /// AskQuestion and AskQuestionWithKvps return whatever bool the assigned handler produces.
        /// Calling either directly while it is unassigned throws NullReferenceException instead of
        /// yielding false.
        /// </summary>
        public static Func<object, bool> AskQuestion;
        public static Func<string, Dictionary<string, object>, bool> AskQuestionWithKvps;
        /// <summary>
        /// Notification slots. The Kvp variants take a string plus either one named value or a
        /// dictionary of them, the same Dictionary&lt;string, object&gt; shape that
        /// ExceptionExtensionsEx.CreateEx fills.
        /// </summary>
        public static Action<object> DisplaySuccess;
        public static Action<string,string,object> DisplaySuccessWithKvp;
        public static Action<string, Dictionary<string, object>> DisplaySuccessWithKvps;
        public static Action<object> DisplayInformation;
        public static Action<object> DisplayWarning;
        /// <summary>
        /// Receives ex.Message from Command, AsyncCommandEx and TaskExtensions.FireAndForget
        /// whenever their delegate throws, so it is where those failures are shown.
        /// </summary>
        public static Action<object> DisplayException;

        /// <summary>
        /// Parameterless factory that, unlike the slots from OnDragDrop on, survives Clear.
        /// </summary>
        public static Func<ExplorerViewModel> CreateExplorerViewModel;
        public static Action<object> OnDragDrop;
        public static Action<object> CloseDetail;
        public static Action<object> SetFocusToDocumentView;
        public static Action<object, bool> SetFocusToExplorerTreeView;
        /// <summary>
        /// Query slots, each returning a value computed by the assigned handler, such as a path, a
        /// host or a set of file names for a given object.
        /// </summary>
        public static Func<string> GetApplicationPath;
        public static Func<object, string[]> GetEvtFilenames;
        public static Func<object, string> GetEvtHost;
        public static Action<string> ShowInExplorer;
        public static Func<string> GetEvtxBackupPath;
        public static Func<object, bool> IsServiceRunning;
        public static Action<object> BrowseActiveDirectory;
        public static Action<object> BrowseNetwork;
        /// <summary>
        /// CreateHostEx and the other Func&lt;object, ...ViewModel&gt; slots hand back a view model
        /// that the handler builds for the given object.
        /// </summary>
        public static Func<object, HostViewModel> CreateHostEx;
        public static Func<object, FilterActionViewModel> ConfigureFilterAction;
        public static Func<object, DayTimeExclusionsViewModel> ConfigureExclusion;
        public static Func<object, TreeNodeViewModel> DisplayObjectModelProperties;
        public static Action<object> DisplayObjectModelDocProperties;

        /// <summary>
        /// Configuration and editing actions take one untyped argument and return nothing.
        /// </summary>
        public static Action<object> ConfigureHost;
        public static Action<object> ConfigureTemplate;
        public static Action<object> ConfigureAction;
        public static Action<object> ConfigureDataProvider;
        public static Action<object> ConfigureDirectoryService;
        public static Action<object> ConfigureAutoConfig;
        public static Action<object> ConfigureFilter;
        public static Action<object> ConfigureReport;
        public static Action<object> ConfigureSchedule;
        public static Action<object> ConfigureKeyValue;
        public static Action<object> ConfigureConsolidation;
        public static Action<object> NewObject;
        public static Action<object> NewGroup;
        public static Action<object> Open;
        public static Action<object> Copy;
        public static Action<object> CopyExplorerViewItem;
        /// <summary>
        /// Paste-visibility checks return one bool per object.
        /// </summary>
        public static Func<object, bool> ShowHostPasteCommand;
        public static Func<object, bool> ShowTemplatePasteCommand;
        public static Func<object, bool> ShowReportPasteCommand;
        public static Func<object, bool> ShowAutoConfigPasteCommand;
        public static Func<object, bool> ShowFilterPasteCommand;
        public static Func<object, bool> ShowActionPasteCommand;
        public static Func<object, bool> ShowSchedulePasteCommand;
        public static Func<object, bool> ShowKeyValuePasteCommand;
        public static Action<object> Paste;

        public static Action<object> Link;
        public static Action<object> AssignObjectsToGroup;
        /// <summary>
        /// Selection slots pass on the handler's list or view model as is, including null if the
        /// handler returns it.
        /// </summary>
        public static Func<object, List<TemplateViewModel>> AssignRetentionToConsolidation;
        public static Func<object, List<LogRepositoryLogViewModel>> SelectConsolidatedLogs;
        public static Func<object, List<string>> SelectEvtxFiles;
        public static Func<object, FilterViewModel> FilterSelectedEntries;

        /// <summary>
        /// These return Task, so callers can await them, and each matches the Func&lt;object,
        /// Task&gt; that AsyncCommand&lt;object&gt; accepts.
        /// </summary>
        public static Func<object, Task> AssignHostsToTemplate;
        public static Func<object, Task> AssignTemplatesToHost;
        public static Func<object, Task> AssignHostsToReport;
        public static Func<object, Task> AssignReportsToHost;
        public static Func<object, Task> CopyAssignmentsToHost;

        /// <summary>
        /// Filter-criteria and viewer-options slots each return a view model of the named type for
        /// the given object.
        /// </summary>
        public static Func<object, SyslogFilterCriteriaViewModel> ConfigureSyslogFilterCriteria;
        public static Func<object, EventLogFilterCriteriaViewModel> ConfigureEventLogFilterCriteria;
        public static Func<object, TextLogFilterCriteriaViewModel> ConfigureTextLogFilterCriteria;

        public static Func<object, EventLogViewerOptionsViewModel> GetEventLogViewerOptionsViewModel;
        public static Func<object, LogViewerOptionsViewModel> GetSyslogViewerOptionsViewModel;
        public static Func<object, TextLogViewerOptionsViewModel> GetTextLogViewerOptionsViewModel;
        public static Func<object, LogViewerOptionsViewModel> GetGraphAuditLogViewerOptionsViewModel;
        public static Func<object, SnmpTrapViewerOptionsViewModel> GetSnmpTrapViewerOptionsViewModel;
        public static Func<object, LogViewerOptionsViewModel> GetMonitorViewerOptionsViewModel;
        /// <summary>
        /// SaveAs and Export take ISaveAs and BasePkNameModel instead of object, so a wrong
        /// argument type fails at compile time.
        /// </summary>
        public static Action<ISaveAs> SaveAs;
        public static Action<BasePkNameModel> Export;

        /// <summary>
        /// Assigns null to each slot listed below. Afterwards, invoking any of them directly throws
        /// NullReferenceException until it is reassigned.
        /// </summary>
        public static void Clear()
        {
            OnDragDrop = null;
            CloseDetail = null;
            SetFocusToDocumentView = null;
            SetFocusToExplorerTreeView = null;
            GetApplicationPath = null;
            GetEvtFilenames = null;
            GetEvtHost = null;
            ShowInExplorer = null;
            GetEvtxBackupPath = null;
            IsServiceRunning = null;
            BrowseActiveDirectory = null;
            BrowseNetwork = null;
            CreateHostEx = null;
            ConfigureFilterAction = null;
            ConfigureExclusion = null;
            DisplayObjectModelProperties = null;
            DisplayObjectModelDocProperties = null;
            ConfigureHost = null;
            ConfigureTemplate = null;
            ConfigureAction = null;
            ConfigureDataProvider = null;
            ConfigureDirectoryService = null;
            ConfigureFilter = null;
            ConfigureReport = null;
            ConfigureSchedule = null;
            ConfigureKeyValue = null;
            ConfigureConsolidation = null;
            NewObject = null;
            NewGroup = null;
            Open = null;
            Copy = null;
            CopyExplorerViewItem = null;
            ShowTemplatePasteCommand = null;
            ShowReportPasteCommand = null;
            ShowAutoConfigPasteCommand = null;
            ShowFilterPasteCommand = null;
            ShowActionPasteCommand = null;
            ShowSchedulePasteCommand = null;
            ShowKeyValuePasteCommand = null;
            Paste = null;
            Link = null;
            AssignObjectsToGroup = null;
            AssignRetentionToConsolidation = null;
            SelectConsolidatedLogs = null;
            FilterSelectedEntries = null;
            AssignHostsToTemplate = null;
            AssignTemplatesToHost = null;
            AssignHostsToReport = null;
            AssignReportsToHost = null;
            CopyAssignmentsToHost = null;
            ConfigureSyslogFilterCriteria = null;
            ConfigureEventLogFilterCriteria = null;
            ConfigureTextLogFilterCriteria = null;
            GetEventLogViewerOptionsViewModel = null;
            GetSyslogViewerOptionsViewModel = null;
            GetTextLogViewerOptionsViewModel = null;
            GetGraphAuditLogViewerOptionsViewModel = null;
            GetSnmpTrapViewerOptionsViewModel = null;
            GetMonitorViewerOptionsViewModel = null;
            SaveAs = null;
            Export = null;
        }
    }
}
