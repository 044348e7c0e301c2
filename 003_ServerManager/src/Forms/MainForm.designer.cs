namespace ServerManager.Forms
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileExitBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Exit", "E&xit", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand fileBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("File", "File", "&File", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewGroup", "New &Group...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editDeleteBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Delete", "Delete", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand editBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Edit", "Edit", "&Edit", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editRenameBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Rename", "Rename", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand toolsBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Tools", "Tools", "&Tools", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewScheduleBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewSchedule", "New &Schedule...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editPropertiesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Properties", "Properties", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewActionBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewAction", "New &Action...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editCopyBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editMoveBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Move", "Move", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editLinkBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Link", "Link", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editCancelBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Cancel", "Cancel", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewTemplateBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewTemplate", "New &Template...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editPasteBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Paste", "Paste", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand viewBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("View", "View", "&View", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewHostBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewHost", "New &Computer/Device...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewObjectExplorerBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "ObjectExplorer", "&Object Explorer", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsOptionsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "Options", "&Options...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewMonitorDetailBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MonitorDetail", "E&xplore", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editClearAlertBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "ClearAlert", "Clear &Alert", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewRefreshBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Refresh", "Refresh", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsAssignHostsToGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "AssignHoststoGroup", "Assign Hosts to Group...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsAssignLogonAsCredentialsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "AssignLogonAsCredentials", "Assign Logon As Credentials...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewAutoConfiguratorBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewAutoConfigurator", "New &Auto Configurator...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileImportHostListBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ImportHostList", "&Host List...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewFilterBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewFilter", "New &Filter...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerCalculateSizeBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "CalculateSize", "Calculate Size", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerLargestFilesReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "LargestFilesReport", "Largest Files Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerDuplicateFilesReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "DuplicateFilesReport", "Duplicate Files Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerFileExtensionReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "FileExtensionReport", "File Extension Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerTemporaryFilesReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "TemporaryFilesReport", "Temporary Files Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerAccessPermissionsReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "AccessPermissionsReport", "Access Permissions Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewReport", "New &Report...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Report", "View &Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileConnectObjectExplorerBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ConnectObjectExplorer", "&Connect to Service...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileDisconnectObjectExplorerBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "DisconnectObjectExplorer", "&Disconnect from Service", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editEnableBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Enable", "Enable", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editDisableBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Disable", "Disable", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand helpBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Help", "Help", "&Help", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpContentsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "Contents", "Contents", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpTutorialsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "Tutorials", "&Tutorials", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsStartTrayIconBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "StartTrayIcon", "&Start Tray Icon", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsCloseTrayIconBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "CloseTrayIcon", "&Close Tray Icon", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editIpcPropertiesButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "IpcProperties", "Connection Properties", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand serviceBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Service", "Service", "&Service", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand serviceStartBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Service", "Start", "&Start", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand serviceStartVerboseBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Service", "StartVerbose", "Start &Verbose", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand serviceStopBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Service", "Stop", "S&top", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand serviceChangeServiceLogonBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Service", "ChangeServiceLogon", "&Change Service Logon...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand serviceViewServiceLogBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Service", "ViewServiceLog", "View Service &Log...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewServiceOutputBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "ServiceOutput", "Service &Output", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpCheckforUpdateBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "CheckforUpdate", "Check for &Update", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpRegisterBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "Register", "&Register", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpTechnicalSupportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "TechnicalSupport", "Technical &Support", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpSMSoftwareWebsiteBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "SMSoftwareWebsite", "EvriVio &Website", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpAboutBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "About", "&About...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editAssignHostToReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "AssignHostToReport", "Assign Computer, Device or Host...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editAssignHostToTemplateBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "AssignHostToTemplate", "Assign Computer, Device or Host...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editAssignTemplateToHostBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "AssignTemplateToHost", "Assign Template...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsBackupConfigurationBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "BackupConfiguration", "&Backup Configuration", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsRestoreConfigurationBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "RestoreConfiguration", "&Restore Configuration", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editTemplatePropertiesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "TemplateProperties", "&Template Properties", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editSelectAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "SelectAll", "Select All", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editDeSelectAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "De-SelectAll", "De-Select All", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsImportfromInternetServerMonitorBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ImportfromInternetServerMonitor", "Import &Internet Server Monitor...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsImportfromDiskMonitorBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ImportfromDiskMonitor", "Import &Disk Monitor...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewExploreBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Explore", "Explore", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editHostPropertiesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "HostProperties", "Host Properties...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editServerManagerPropertiesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "ServerManagerProperties", "&Server Manager Properties", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerRecentlyAccessedFilesReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "RecentlyAccessedFilesReport", "Recently Accessed Files Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand explorerLeastAccessedFilesReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Explorer", "LeastAccessedFilesReport", "Least Accessed Files Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editUnassignBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Unassign", "Unassign", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileImportDiskListBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ImportDiskList", "&Disk List...", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand fileImportBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("File", "Import", "&Import", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand editBatchBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Edit", "Batch", "&Batch", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editUpdateAutoConfiguratorsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "UpdateAutoConfigurators", "Update Auto &Configurators...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editUpdateHostsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "UpdateHosts", "Update Computers, Devices and &Hosts...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editUpdateReportsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "UpdateReports", "Update &Reports...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editUpdateTemplatesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "UpdateTemplates", "Update &Templates...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editDeleteHostsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "DeleteHosts", "&Delete Computers, Devices and Hosts...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsExecuteAllMonitorsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ExecuteAllMonitors", "Execute All Monitors", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsExecuteAllMonitorsVBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ExecuteAllMonitorsV", "Execute All Monitors (Verbose)", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewSummaryReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "SummaryReport", "View Summary Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsExecuteVBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ExecuteV", "Execute Now (&Verbose)", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand newBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("File", "New", "&New", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewActionBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewAction", "&Action", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewAutoConfiguratorBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewAutoConfigurator", "Auto &Configurator...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewFilterBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewFilter", "&Filter...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewGroup", "&Group...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewHostBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewHost", "Computer, Device or &Host...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewReport", "&Report...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewTemplateBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewTemplate", "&Template...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewScheduleBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewSchedule", "&Schedule...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileNewNewServerManagerConnectionBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "NewNewServerManagerConnection", "Server &Manager Connection...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileExtractSignedFileContentsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ExtractSignedFileContents", "&Signed File Contents...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileExtractEncryptedFileContentsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ExtractEncryptedFileContents", "&Encrypted File Contents...", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand extractBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("File", "Extract", "&Extract", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileOpenBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Open", "&Open", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editFindBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editFindNextBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editGotoBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Goto", "Goto", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand logsViewTopBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Logs", "ViewTop", "View Top 10000 Consolidated Log Entries", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileImportEvtxFileBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ImportEvtxFile", "E&vent Log File...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand logsMergeBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Logs", "Merge", "Merge", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand logsWatchBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Logs", "Watch", "Watch", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewLogBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Logs", "View", "View Consolidated Log Entries", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewSyslogServerBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "SyslogServer", "&Syslog Viewer", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewDashboardBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Dashboard", "&Dashboard", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand logsSaveLogsAsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Logs", "SaveLogsAs", "Save Logs &As...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsExecuteBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "Execute", "E&xecute Now", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsImportfromLogManagerBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ImportfromLogManager", "Import &Log Manager...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editFilePropertiesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FileProperties", "File Properties", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editAssignTemplatesToGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "AssignTemplatestoGroup", "Assign Templates to Group...", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand logsBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Logs", "Logs", "&Logs", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand explorerBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Explorer", "DiskExplorer", "&Disks", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand logsEmailLogsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Logs", "EmailLogs", "&Email Logs...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewErrorReportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "ErrorReport", "&Error Report", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewExpandAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "ExpandAll", "Expand All", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewCollapseAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "CollapseAll", "Collapse All", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsCreateDefaultObjectsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "CreateDefaultObjects", "Cr&eate Default Objects", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand windowDetachBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Window", "Detach", "Detach &Window", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsRegistryExplorerBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "RegistryExplorer", "Registry E&xplorer", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newKeyBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewKey", "Key", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newStringValueBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewStringValue", "String Value", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newMultiStringValueBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewMulti-StringValue", "Multi-String Value", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newExpandableStringValueBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewExpandableStringValue", "Expandable String Value", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newDwordValueBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewDWORDValue", "DWORD Value", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newQwordValueBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewQWORDValue", "QWORD Value", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand newBinaryValueBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Registry", "NewBinaryValue", "Binary Value", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand registryBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Registry", "Registry", "Registry", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand monitorSignaltoStopBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Monitor", "SignaltoStop", "Signal to Stop", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand reportSignaltoStopBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Report", "SignaltoStop", "Signal to Stop", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileSaveBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Save", "Save", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand filePrintBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand reportOptionsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Report", "Options", "Options", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand assignGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Assign", "Group", "Group", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editCopyAssignmentsToBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "CopyAssignmentsTo", "Copy Assignments To...", -1);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand assignAssignToHostsBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Assign", "AssignToHosts", "Assign", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand assignHostToHostGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Assign", "HostToHostGroup", "Computer, Device or Host", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink assignHostToHostGroupBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(assignHostToHostGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand assignTemplateToHostsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Assign", "TemplateToHosts", "Template", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink assignTemplateToHostBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(assignTemplateToHostsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink assignAssignGroupToHostBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(assignGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand assignAssignToTemplatesBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Assign", "AssignToTemplates", "Assign", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand assignTemplateToTemplateGroupBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Assign", "TemplateToTemplateGroup", "Template", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink assignTemplateToTemplateGroupBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(assignTemplateToTemplateGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand assignHostToTemplatesBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Assign", "HostToTemplates", "Computer, Device or Host", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink assignHostToTemplatesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(assignHostToTemplatesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink assignAssignGroupToTemplatesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(assignGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand assignAssignBarPopupButtonCommand = new ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand("Assign", "Assign", "Assign", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand toolsConfigurationWizardBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Tools", "ConfigurationWizard", "Server Manager Configuration &Wizard...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileExportBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileImportFiltersBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "ImportFilters", "&Filters...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewLocateBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Locate", "Locate", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand assignHostToReportsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Assign", "HostToReports", "Computer, Device or Host", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand fileEmailBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand reportExploreBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Report", "Explore", "Explore", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpRenewMaintenanceBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "RenewMaintenance", "Renew Maintenance", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand helpUpgradeLicenseBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Help", "UpgradeLicense", "Upgrade License", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand serviceEmailServiceLogFileBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Service", "EmailServiceLogFile", "Email Service Log File...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand viewSNMPTrapsBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "SNMPTraps", "SNMP &Traps", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand editUnassignAllBarButtonCommand = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "UnassignAll", "Unassign All", -1);
            ActiproSoftware.UIStudio.Bar.MenuBar mainMenu = new ActiproSoftware.UIStudio.Bar.MenuBar("Main Menu");
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink fileBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(fileBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileOpenBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileOpenBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink newBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(newBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewHostBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewHostBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewTemplateBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewTemplateBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewActionBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewActionBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewScheduleBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewScheduleBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewFilterBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewFilterBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewAutoConfiguratorBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewAutoConfiguratorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewGroupBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewServerManagerConnectionBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewServerManagerConnectionBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink fileImportBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(fileImportBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink filefileImportFiltersBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportFiltersBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileImportHostListBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportHostListBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileImportDiskListBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportDiskListBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileImportEvtxFileBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportEvtxFileBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink extractBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(extractBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExtractSignedFileContentsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileExtractSignedFileContentsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExtractEncryptedFileContentsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileExtractEncryptedFileContentsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExitBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileExitBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink editBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(editBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPropertiesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editServerManagerPropertiesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editServerManagerPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editClearAlertBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editClearAlertBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink toolsBatchBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(editBatchBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateHostsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateHostsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateTemplatesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateTemplatesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateReportsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateReportsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateAutoConfiguratorsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateAutoConfiguratorsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editAssignLogonAsCredentialsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsAssignLogonAsCredentialsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editAssignHostsToGroupBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsAssignHostsToGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editAssignTemplatesToGroupBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editAssignTemplatesToGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editDeleteHostsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteHostsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editFindBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editFindNextBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindNextBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editCopyBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPasteBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPasteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editRenameBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editRenameBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUnassignBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUnassignBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editDeleteBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink viewBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(viewBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewMonitorDetailBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewMonitorDetailBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewObjectExplorerBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewObjectExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewDashboardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewDashboardBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewErrorReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewErrorReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewServiceOutputBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewServiceOutputBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewSyslogServerBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewSyslogServerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewSNMPTrapsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewSNMPTrapsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewDetachBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(windowDetachBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExpandAllBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewExpandAllBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewCollapseAllBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewCollapseAllBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRefreshBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewRefreshBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink toolsBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(toolsBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteVBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteVBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRegistryExplorerBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsRegistryExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewBackupConfigurationBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsBackupConfigurationBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRestoreConfigurationBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsRestoreConfigurationBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewConfigurationWizardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsConfigurationWizardBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewCreateDefaultObjectsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsCreateDefaultObjectsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewImportfromLogManagerBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsImportfromLogManagerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewImportfromDiskMonitorBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsImportfromDiskMonitorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewImportfromInternetServerMonitorBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsImportfromInternetServerMonitorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewStartTrayIconBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsStartTrayIconBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewCloseTrayIconBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsCloseTrayIconBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewOptionsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsOptionsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink logsBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(logsBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogViewTopBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsViewTopBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogViewBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewLogBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogMergeBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsMergeBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogWatchBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsWatchBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogSaveLogsAsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsSaveLogsAsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogEmailLogsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsEmailLogsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink diskExplorerBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(explorerBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerAccessPermissionsReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerAccessPermissionsReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerCalculateSizeBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerCalculateSizeBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerDuplicateFilesReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerDuplicateFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerFileExtensionReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerFileExtensionReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerLargestFilesReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerLargestFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerLeastAccessedFilesReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerLeastAccessedFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerRecentlyAccessedFilesReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerRecentlyAccessedFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerTemporaryFilesReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerTemporaryFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink serviceBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(serviceBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceStartBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceStartBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceStartVerboseBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceStartVerboseBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceStopBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceStopBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceChangeServiceLogonBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceChangeServiceLogonBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceViewServiceLogBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceViewServiceLogBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceEmailServiceLogFileBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceEmailServiceLogFileBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink helpBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(helpBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpTutorialsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpTutorialsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpContentsBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpContentsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpRegisterBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpRegisterBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpUpgradeLicenseBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpUpgradeLicenseBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpRenewMaintenanceBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpRenewMaintenanceBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpCheckforUpdateBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpCheckforUpdateBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpTechnicalSupportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpTechnicalSupportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpSMSoftwareWebsiteBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpSMSoftwareWebsiteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpAboutBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpAboutBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink fileBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(fileBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileOpenBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileOpenBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink newBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(newBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewHostBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewHostBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewTemplateBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewTemplateBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewActionBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewActionBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewScheduleBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewScheduleBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewFilterBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewFilterBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewAutoConfiguratorBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewAutoConfiguratorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewGroupBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewNewServerManagerConnectionBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewNewServerManagerConnectionBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink fileImportBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(fileImportBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink filefileImportFiltersBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportFiltersBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileImportHostListBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportHostListBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileImportDiskListBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportDiskListBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileImportEvtxFileBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileImportEvtxFileBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink extractBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(extractBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExtractSignedFileContentsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileExtractSignedFileContentsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExtractEncryptedFileContentsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileExtractEncryptedFileContentsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExitBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileExitBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink editBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(editBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPropertiesBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editServerManagerPropertiesBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editServerManagerPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editClearAlertBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editClearAlertBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink toolsBatchBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(editBatchBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateHostsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateHostsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateTemplatesBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateTemplatesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateReportsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateReportsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUpdateAutoConfiguratorsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUpdateAutoConfiguratorsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editAssignLogonAsCredentialsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsAssignLogonAsCredentialsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editAssignHostsToGroupBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsAssignHostsToGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editAssignTemplatesToGroupBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editAssignTemplatesToGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editDeleteHostsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteHostsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editFindBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editFindNextBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindNextBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editCopyBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPasteBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPasteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editRenameBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editRenameBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editUnassignBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editUnassignBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editDeleteBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink viewBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(viewBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewMonitorDetailBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewMonitorDetailBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewObjectExplorerBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewObjectExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewDashboardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewDashboardBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewErrorReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewErrorReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewServiceOutputBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewServiceOutputBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewSyslogServerBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewSyslogServerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewSNMPTrapsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewSNMPTrapsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewDetachBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(windowDetachBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExpandAllBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewExpandAllBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewCollapseAllBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewCollapseAllBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRefreshBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewRefreshBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink toolsBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(toolsBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteVBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteVBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRegistryExplorerBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsRegistryExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewBackupConfigurationBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsBackupConfigurationBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRestoreConfigurationBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsRestoreConfigurationBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewConfigurationWizardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsConfigurationWizardBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewCreateDefaultObjectsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsCreateDefaultObjectsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewImportfromLogManagerBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsImportfromLogManagerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewImportfromDiskMonitorBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsImportfromDiskMonitorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewImportfromInternetServerMonitorBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsImportfromInternetServerMonitorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewStartTrayIconBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsStartTrayIconBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewCloseTrayIconBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsCloseTrayIconBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewOptionsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsOptionsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink logsBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(logsBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogViewTopBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsViewTopBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogViewBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewLogBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogMergeBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsMergeBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogWatchBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsWatchBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogSaveLogsAsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsSaveLogsAsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink LogEmailLogsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(logsEmailLogsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink diskExplorerBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(explorerBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerAccessPermissionsReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerAccessPermissionsReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerCalculateSizeBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerCalculateSizeBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerDuplicateFilesReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerDuplicateFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerFileExtensionReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerFileExtensionReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerLargestFilesReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerLargestFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerLeastAccessedFilesReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerLeastAccessedFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerRecentlyAccessedFilesReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerRecentlyAccessedFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink explorerTemporaryFilesReportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerTemporaryFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink serviceBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(serviceBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceStartBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceStartBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceStartVerboseBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceStartVerboseBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceStopBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceStopBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceChangeServiceLogonBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceChangeServiceLogonBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceViewServiceLogBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceViewServiceLogBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink serviceEmailServiceLogFileBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(serviceEmailServiceLogFileBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink helpBarPopupButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(helpBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpTutorialsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpTutorialsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpContentsBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpContentsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpRegisterBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpRegisterBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpUpgradeLicenseBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpUpgradeLicenseBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpRenewMaintenanceBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpRenewMaintenanceBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpCheckforUpdateBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpCheckforUpdateBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpTechnicalSupportBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpTechnicalSupportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpSMSoftwareWebsiteBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpSMSoftwareWebsiteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink helpAboutBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(helpAboutBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.DockableToolBar toolbarStandard = new ActiproSoftware.UIStudio.Bar.DockableToolBar("Standard");
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileConnectStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileConnectObjectExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileDisconnectStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileDisconnectObjectExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewDashboardStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewDashboardBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editServerManagerPropertiesStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editServerManagerPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewServiceOutputStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewServiceOutputBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewHostStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewHostBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewTemplateStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewTemplateBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewReportStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewActionStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewActionBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewScheduleStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewScheduleBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewFilterStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewFilterBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewAutoConfiguratorStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewAutoConfiguratorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewGroupStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewMonitorDetailStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewMonitorDetailBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewReportStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteVStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteVBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPropertiesStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editClearAlertStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editClearAlertBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editRenameStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editRenameBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editCopyStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPasteStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPasteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editDeleteStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewOptionsStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsOptionsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRefreshStandardBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewRefreshBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileConnectStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileConnectObjectExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileDisconnectStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileDisconnectObjectExplorerBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewDashboardStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewDashboardBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editServerManagerPropertiesStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editServerManagerPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewServiceOutputStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewServiceOutputBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewHostStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewHostBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewTemplateStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewTemplateBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewReportStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewActionStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewActionBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewScheduleStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewScheduleBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewFilterStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewFilterBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewAutoConfiguratorStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewAutoConfiguratorBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileNewGroupStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileNewGroupBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewMonitorDetailStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewMonitorDetailBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewReportStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewExecuteVStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsExecuteVBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPropertiesStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editClearAlertStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editClearAlertBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editRenameStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editRenameBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editCopyStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editPasteStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPasteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink editDeleteStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewOptionsStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(toolsOptionsBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink viewRefreshStandardBarButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(viewRefreshBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu objectExplorerPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Object Explorer Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink objectExplorerEnableBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editEnableBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink objectExplorerDisableBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDisableBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink objectExplorerDeleteBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu dragDropPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Drag Drop Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink dragDropMoveButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editMoveBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink dragDropLinkButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editLinkBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink dragDropCancelButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCancelBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu fileSystemExplorerPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("File System Explorer Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerCalculateSizeBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerCalculateSizeBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerLargestFilesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerLargestFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerDuplicatedFilesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerDuplicateFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerAccessPermissionsReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerAccessPermissionsReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerFileExtensionReportBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerFileExtensionReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerRecentlyAccessedFilesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerRecentlyAccessedFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerLeastAccessedFilesBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(explorerLeastAccessedFilesReportBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerPropertiesLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink fileExplorerDeleteLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu fileSummaryPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("File Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink filePopupOpenLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(fileOpenBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink filePopupPropertiesLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink filePopupDeleteLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu registryTreePopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Registry Tree Popup");
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink registryTreeNewBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(newBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewKeyButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newKeyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewExpandableStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newExpandableStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewMultiStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newMultiStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewDwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newDwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewQwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newQwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeNewBinaryButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newBinaryValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeDeleteButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeCopyButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeFindBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryTreeFindNextBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editFindNextBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu registryValuePopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Registry Value Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValuePopupEditLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editPropertiesBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValuePopupDeleteLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editDeleteBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValuePopupCopyLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(editCopyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink registryValueNewBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(newBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValueNewStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValueNewMultiStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newMultiStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValueNewExpandableStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newExpandableStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValueNewDwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newDwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValueNewQwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newQwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryValueNewBinaryButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newBinaryValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu registryMainMenu = new ActiproSoftware.UIStudio.Bar.PopupMenu("Registry Popup");
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink registryMainMenuNewBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(newBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMainMenuNewStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMainMenuNewExpandableStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newExpandableStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMainMenuNewMultiStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newMultiStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMainMenuNewDwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newDwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMainMenuNewQwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newQwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMainMenuNewBinaryButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newBinaryValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu registryMergeMenu = new ActiproSoftware.UIStudio.Bar.PopupMenu("Registry Merge Menu");
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink registryMergeMergeBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(registryBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink registryMergeNewBarPopupButtonLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(newBarPopupButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeKeyButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newKeyBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeExpandableStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newExpandableStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeMultiStringButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newMultiStringValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeDwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newDwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeQwordButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newQwordValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.BarButtonLink registryMergeBinaryButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(newBinaryValueBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu monitorListPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Running Monitor List Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink monitorSignaltoStopBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(monitorSignaltoStopBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.PopupMenu reportListPopup = new ActiproSoftware.UIStudio.Bar.PopupMenu("Running Report List Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink reportSignaltoStopBarButtonLink = new ActiproSoftware.UIStudio.Bar.BarButtonLink(reportSignaltoStopBarButtonCommand);
            ActiproSoftware.UIStudio.Bar.Office2003BarRenderer visualStudio2002BarRenderer = new ActiproSoftware.UIStudio.Bar.Office2003BarRenderer(ActiproSoftware.Drawing.WindowsColorSchemeType.Default);
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient7 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient8 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient9 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient10 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.twObjectExplorer = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.tvw = new ServerManager.Lib.Forms.CBTreeView();
            this.imgTvwNav = new System.Windows.Forms.ImageList(this.components);
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.barManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
            this.barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.twObjectExplorer.SuspendLayout();
            this.toolWindowContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // dockManager
            // 
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210))))), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187))))), 0.5F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
            this.dockManager.DockRenderer = visualStudio2005DockRenderer1;
            this.dockManager.DocumentMdiStyle = ActiproSoftware.UIStudio.Dock.DocumentMdiStyle.TabbedMdi;
            this.dockManager.HostContainerControl = this;
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210))))), 0.5F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187))))), 0.5F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            this.dockManager.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
            this.dockManager.TabbedMdiMaximumTabExtent = 800;
            this.dockManager.TabbedMdiTabImagesVisible = true;
            this.dockManager.SelectedDocumentChanged += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_SelectedDocumentChanged);
            this.dockManager.WindowClosing += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventHandler(this.dockManager_WindowClosing);
            this.dockManager.WindowFocused += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_WindowFocused);
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210))))), 0.5F)};
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
            multiColorLinearGradient6.Angle = 90F;
            multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187))))), 0.5F)};
            multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
            this.dockManager.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
            // 
            // twObjectExplorer
            // 
            this.twObjectExplorer.Controls.Add(this.tvw);
            this.twObjectExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twObjectExplorer.DockManager = this.dockManager;
            this.twObjectExplorer.Image = global::ServerManager.Forms.Properties.Resources.object_explorer;
            this.twObjectExplorer.Key = "ObjectExplorer";
            this.twObjectExplorer.Location = new System.Drawing.Point(0, 20);
            this.twObjectExplorer.Name = "twObjectExplorer";
            this.twObjectExplorer.Size = new System.Drawing.Size(200, 501);
            this.twObjectExplorer.TabIndex = 0;
            this.twObjectExplorer.Text = "Object Explorer";
            // 
            // tvw
            // 
            this.tvw.AllowDrop = true;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.HideSelection = false;
            this.tvw.ImageIndex = 0;
            this.tvw.ImageList = this.imgTvwNav;
            this.tvw.Location = new System.Drawing.Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.SelectedImageIndex = 0;
            this.tvw.ShowNodeToolTips = true;
            this.tvw.Size = new System.Drawing.Size(200, 501);
            this.tvw.TabIndex = 0;
            this.tvw.OnItemDragDropped += new ServerManager.Lib.Forms.CBTreeView.ItemDragDrop(this.tvwNav_OnItemDragDropped);
            this.tvw.OnMouseDoubleClicked += new System.EventHandler(this.tvw_OnMouseDoubleClicked);
            this.tvw.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvwNav_AfterLabelEdit);
            this.tvw.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvwNav_BeforeExpand);
            this.tvw.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwNav_AfterSelect);
            this.tvw.Enter += new System.EventHandler(this.tvw_Enter);
            this.tvw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvwNav_MouseUp);
            // 
            // imgTvwNav
            // 
            this.imgTvwNav.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTvwNav.ImageStream")));
            this.imgTvwNav.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imgTvwNav.Images.SetKeyName(0, "empty.bmp");
            this.imgTvwNav.Images.SetKeyName(1, "ipcserver.bmp");
            this.imgTvwNav.Images.SetKeyName(2, "ipcserver_connected.bmp");
            this.imgTvwNav.Images.SetKeyName(3, "ipcserver_disconnect.bmp");
            this.imgTvwNav.Images.SetKeyName(4, "folder.bmp");
            this.imgTvwNav.Images.SetKeyName(5, "network.bmp");
            this.imgTvwNav.Images.SetKeyName(6, "domain.bmp");
            this.imgTvwNav.Images.SetKeyName(7, "host_group.bmp");
            this.imgTvwNav.Images.SetKeyName(8, "host_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(9, "host_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(10, "host.bmp");
            this.imgTvwNav.Images.SetKeyName(11, "host_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(12, "host_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(13, "host_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(14, "host_error.bmp");
            this.imgTvwNav.Images.SetKeyName(15, "action_group.bmp");
            this.imgTvwNav.Images.SetKeyName(16, "actions.bmp");
            this.imgTvwNav.Images.SetKeyName(17, "action.bmp");
            this.imgTvwNav.Images.SetKeyName(18, "filters.bmp");
            this.imgTvwNav.Images.SetKeyName(19, "filter_group.bmp");
            this.imgTvwNav.Images.SetKeyName(20, "filter.bmp");
            this.imgTvwNav.Images.SetKeyName(21, "reports.bmp");
            this.imgTvwNav.Images.SetKeyName(22, "report_group.bmp");
            this.imgTvwNav.Images.SetKeyName(23, "report_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(24, "report_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(25, "report.bmp");
            this.imgTvwNav.Images.SetKeyName(26, "report_running.bmp");
            this.imgTvwNav.Images.SetKeyName(27, "report_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(28, "report_error.bmp");
            this.imgTvwNav.Images.SetKeyName(29, "repository.bmp");
            this.imgTvwNav.Images.SetKeyName(30, "repository_archive.bmp");
            this.imgTvwNav.Images.SetKeyName(31, "repository_auxiliary.bmp");
            this.imgTvwNav.Images.SetKeyName(32, "schedule_group.bmp");
            this.imgTvwNav.Images.SetKeyName(33, "schedules.bmp");
            this.imgTvwNav.Images.SetKeyName(34, "schedule_fixed.bmp");
            this.imgTvwNav.Images.SetKeyName(35, "schedule_range.bmp");
            this.imgTvwNav.Images.SetKeyName(36, "template_group.bmp");
            this.imgTvwNav.Images.SetKeyName(37, "templates.bmp");
            this.imgTvwNav.Images.SetKeyName(38, "template.bmp");
            this.imgTvwNav.Images.SetKeyName(39, "template_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(40, "monitor_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(41, "monitor_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(42, "monitor.bmp");
            this.imgTvwNav.Images.SetKeyName(43, "monitor_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(44, "monitor_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(45, "monitor_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(46, "monitor_error.bmp");
            this.imgTvwNav.Images.SetKeyName(47, "monitor_running_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(48, "monitor_running.bmp");
            this.imgTvwNav.Images.SetKeyName(49, "monitor_clear_running.bmp");
            this.imgTvwNav.Images.SetKeyName(50, "monitor_running_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(51, "monitor_running_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(52, "monitor_running_error.bmp");
            this.imgTvwNav.Images.SetKeyName(53, "auto_configs.bmp");
            this.imgTvwNav.Images.SetKeyName(54, "auto_config_group.bmp");
            this.imgTvwNav.Images.SetKeyName(55, "auto_config_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(56, "auto_config_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(57, "auto_config.bmp");
            this.imgTvwNav.Images.SetKeyName(58, "auto_config_running.bmp");
            this.imgTvwNav.Images.SetKeyName(59, "auto_config_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(60, "auto_config_error.bmp");
            this.imgTvwNav.Images.SetKeyName(61, "disk.bmp");
            this.imgTvwNav.Images.SetKeyName(62, "disk_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(63, "disk_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(64, "disk_ok.bmp");
            this.imgTvwNav.Images.SetKeyName(65, "disk_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(66, "disk_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(67, "disk_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(68, "disk_error.bmp");
            this.imgTvwNav.Images.SetKeyName(69, "share.bmp");
            this.imgTvwNav.Images.SetKeyName(70, "share_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(71, "share_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(72, "share_ok.bmp");
            this.imgTvwNav.Images.SetKeyName(73, "share_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(74, "share_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(75, "share_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(76, "share_error.bmp");
            this.imgTvwNav.Images.SetKeyName(77, "directory.bmp");
            this.imgTvwNav.Images.SetKeyName(78, "directory_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(79, "directory_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(80, "directory_ok.bmp");
            this.imgTvwNav.Images.SetKeyName(81, "directory_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(82, "directory_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(83, "directory_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(84, "directory_error.bmp");
            this.imgTvwNav.Images.SetKeyName(85, "directory_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(86, "directory_disabled_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(87, "directory_initialized_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(88, "directory_ok_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(89, "directory_clear_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(90, "directory_warning_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(91, "directory_critical_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(92, "directory_error_recursed.bmp");
            this.imgTvwNav.Images.SetKeyName(93, "log_repositories.bmp");
            this.imgTvwNav.Images.SetKeyName(94, "log_repository.bmp");
            this.imgTvwNav.Images.SetKeyName(95, "log_repository_archive.bmp");
            this.imgTvwNav.Images.SetKeyName(96, "log_repository_auxiliary.bmp");
            this.imgTvwNav.Images.SetKeyName(97, "log.bmp");
            this.imgTvwNav.Images.SetKeyName(98, "log_disabled.bmp");
            this.imgTvwNav.Images.SetKeyName(99, "log_initialized.bmp");
            this.imgTvwNav.Images.SetKeyName(100, "log_ok.bmp");
            this.imgTvwNav.Images.SetKeyName(101, "log_clear.bmp");
            this.imgTvwNav.Images.SetKeyName(102, "log_warning.bmp");
            this.imgTvwNav.Images.SetKeyName(103, "log_critical.bmp");
            this.imgTvwNav.Images.SetKeyName(104, "log_error.bmp");
            this.imgTvwNav.Images.SetKeyName(105, "monitor_hierarchy.bmp");
            this.imgTvwNav.Images.SetKeyName(106, "monitor_group.bmp");
            this.imgTvwNav.Images.SetKeyName(107, "host_disabled_link.bmp");
            this.imgTvwNav.Images.SetKeyName(108, "host_initialized_link.bmp");
            this.imgTvwNav.Images.SetKeyName(109, "host_link.bmp");
            this.imgTvwNav.Images.SetKeyName(110, "host_clear_link.bmp");
            this.imgTvwNav.Images.SetKeyName(111, "host_warning_link.bmp");
            this.imgTvwNav.Images.SetKeyName(112, "host_critical_link.bmp");
            this.imgTvwNav.Images.SetKeyName(113, "host_error_link.bmp");
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.twObjectExplorer);
            this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.toolWindowContainer1.Location = new System.Drawing.Point(0, 52);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new System.Drawing.Size(204, 521);
            this.toolWindowContainer1.TabIndex = 1;
            // 
            // barManager
            // 
            fileExitBarButtonCommand.Text = "E&xit";
            fileBarPopupButtonCommand.Text = "&File";
            fileNewGroupBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewGroupBarButtonCommand.Image")));
            fileNewGroupBarButtonCommand.Text = "New &Group...";
            editDeleteBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editDeleteBarButtonCommand.Image")));
            editDeleteBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Delete)});
            editDeleteBarButtonCommand.Text = "Delete";
            editBarPopupButtonCommand.Text = "&Edit";
            editRenameBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editRenameBarButtonCommand.Image")));
            editRenameBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F2)});
            editRenameBarButtonCommand.Text = "Rename";
            toolsBarPopupButtonCommand.Text = "&Tools";
            fileNewScheduleBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewScheduleBarButtonCommand.Image")));
            fileNewScheduleBarButtonCommand.Text = "New &Schedule...";
            editPropertiesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editPropertiesBarButtonCommand.Image")));
            editPropertiesBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.E|System.Windows.Forms.Keys.Control)});
            editPropertiesBarButtonCommand.Text = "Properties";
            fileNewActionBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewActionBarButtonCommand.Image")));
            fileNewActionBarButtonCommand.Text = "New &Action...";
            fileNewActionBarButtonCommand.ToolTipText = "Create a new action, alert or notification";
            editCopyBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
            editCopyBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.C|System.Windows.Forms.Keys.Control)});
            editCopyBarButtonCommand.Text = "Copy";
            editMoveBarButtonCommand.Text = "Move";
            editLinkBarButtonCommand.Text = "Link";
            editCancelBarButtonCommand.Text = "Cancel";
            fileNewTemplateBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewTemplateBarButtonCommand.Image")));
            fileNewTemplateBarButtonCommand.Text = "New &Template...";
            fileNewTemplateBarButtonCommand.ToolTipText = "Create a new monitor template and assign computers, devices and hosts";
            editPasteBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editPasteBarButtonCommand.Image")));
            editPasteBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.V|System.Windows.Forms.Keys.Control)});
            editPasteBarButtonCommand.Text = "Paste";
            viewBarPopupButtonCommand.Text = "&View";
            fileNewHostBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewHostBarButtonCommand.Image")));
            fileNewHostBarButtonCommand.Text = "New &Computer/Device...";
            fileNewHostBarButtonCommand.ToolTipText = "Add a set of computers, devices or hosts";
            viewObjectExplorerBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewObjectExplorerBarButtonCommand.Image")));
            viewObjectExplorerBarButtonCommand.Text = "&Object Explorer";
            toolsOptionsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsOptionsBarButtonCommand.Image")));
            toolsOptionsBarButtonCommand.Text = "&Options...";
            viewMonitorDetailBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewMonitorDetailBarButtonCommand.Image")));
            viewMonitorDetailBarButtonCommand.Text = "E&xplore";
            viewMonitorDetailBarButtonCommand.ToolTipText = "View the selected monitor\'s detail";
            editClearAlertBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editClearAlertBarButtonCommand.Image")));
            editClearAlertBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.R|System.Windows.Forms.Keys.Control)});
            editClearAlertBarButtonCommand.Text = "Clear &Alert";
            viewRefreshBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewRefreshBarButtonCommand.Image")));
            viewRefreshBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F5)});
            viewRefreshBarButtonCommand.Text = "Refresh";
            toolsAssignHostsToGroupBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.H|System.Windows.Forms.Keys.Control, System.Windows.Forms.Keys.G|System.Windows.Forms.Keys.Control)});
            toolsAssignHostsToGroupBarButtonCommand.Text = "Assign Hosts to Group...";
            toolsAssignLogonAsCredentialsBarButtonCommand.Text = "Assign Logon As Credentials...";
            fileNewAutoConfiguratorBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewAutoConfiguratorBarButtonCommand.Image")));
            fileNewAutoConfiguratorBarButtonCommand.Text = "New &Auto Configurator...";
            fileImportHostListBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileImportHostListBarButtonCommand.Image")));
            fileImportHostListBarButtonCommand.Text = "&Host List...";
            fileNewFilterBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewFilterBarButtonCommand.Image")));
            fileNewFilterBarButtonCommand.Text = "New &Filter...";
            explorerCalculateSizeBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerCalculateSizeBarButtonCommand.Image")));
            explorerCalculateSizeBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.S|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerCalculateSizeBarButtonCommand.Text = "Calculate Size";
            explorerCalculateSizeBarButtonCommand.ToolTipText = "Scan and calculate each sub-directory size";
            explorerLargestFilesReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerLargestFilesReportBarButtonCommand.Image")));
            explorerLargestFilesReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.L|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerLargestFilesReportBarButtonCommand.Text = "Largest Files Report";
            explorerDuplicateFilesReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerDuplicateFilesReportBarButtonCommand.Image")));
            explorerDuplicateFilesReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.D|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerDuplicateFilesReportBarButtonCommand.Text = "Duplicate Files Report";
            explorerFileExtensionReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerFileExtensionReportBarButtonCommand.Image")));
            explorerFileExtensionReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.X|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerFileExtensionReportBarButtonCommand.Text = "File Extension Report";
            explorerTemporaryFilesReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerTemporaryFilesReportBarButtonCommand.Image")));
            explorerTemporaryFilesReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.T|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerTemporaryFilesReportBarButtonCommand.Text = "Temporary Files Report";
            explorerTemporaryFilesReportBarButtonCommand.ToolTipText = "Scan, review and delete temporary files";
            explorerAccessPermissionsReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerAccessPermissionsReportBarButtonCommand.Image")));
            explorerAccessPermissionsReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.P|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerAccessPermissionsReportBarButtonCommand.Text = "Access Permissions Report";
            fileNewReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewReportBarButtonCommand.Image")));
            fileNewReportBarButtonCommand.Text = "New &Report...";
            viewReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewReportBarButtonCommand.Image")));
            viewReportBarButtonCommand.Text = "View &Report";
            fileConnectObjectExplorerBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileConnectObjectExplorerBarButtonCommand.Image")));
            fileConnectObjectExplorerBarButtonCommand.Text = "&Connect to Service...";
            fileConnectObjectExplorerBarButtonCommand.ToolTipText = "Connect to EvriVio Server Manager Service";
            fileDisconnectObjectExplorerBarButtonCommand.Enabled = false;
            fileDisconnectObjectExplorerBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileDisconnectObjectExplorerBarButtonCommand.Image")));
            fileDisconnectObjectExplorerBarButtonCommand.Text = "&Disconnect from Service";
            fileDisconnectObjectExplorerBarButtonCommand.ToolTipText = "Disconnect from EvriVio Server Manager Service";
            editEnableBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editEnableBarButtonCommand.Image")));
            editEnableBarButtonCommand.Text = "Enable";
            editDisableBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editDisableBarButtonCommand.Image")));
            editDisableBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.D|System.Windows.Forms.Keys.Control)});
            editDisableBarButtonCommand.Text = "Disable";
            helpBarPopupButtonCommand.Text = "&Help";
            helpContentsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("helpContentsBarButtonCommand.Image")));
            helpContentsBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F1)});
            helpContentsBarButtonCommand.Text = "Contents";
            helpTutorialsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("helpTutorialsBarButtonCommand.Image")));
            helpTutorialsBarButtonCommand.Text = "&Tutorials";
            toolsStartTrayIconBarButtonCommand.Text = "&Start Tray Icon";
            toolsCloseTrayIconBarButtonCommand.Text = "&Close Tray Icon";
            editIpcPropertiesButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editIpcPropertiesBarButtonCommand.Image")));
            editIpcPropertiesButtonCommand.Text = "Connection Properties";
            editIpcPropertiesButtonCommand.ToolTipText = "View and edit the EvriVio Server Manager service properties";
            serviceBarPopupButtonCommand.Text = "&Service";
            serviceStartBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("serviceStartBarButtonCommand.Image")));
            serviceStartBarButtonCommand.Text = "&Start";
            serviceStartVerboseBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("serviceStartVerboseBarButtonCommand.Image")));
            serviceStartVerboseBarButtonCommand.Text = "Start &Verbose";
            serviceStopBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("serviceStopBarButtonCommand.Image")));
            serviceStopBarButtonCommand.Text = "S&top";
            serviceChangeServiceLogonBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("serviceChangeServiceLogonBarButtonCommand.Image")));
            serviceChangeServiceLogonBarButtonCommand.Text = "&Change Service Logon...";
            serviceViewServiceLogBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("serviceViewServiceLogBarButtonCommand.Image")));
            serviceViewServiceLogBarButtonCommand.Text = "View Service &Log...";
            viewServiceOutputBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewServiceOutputBarButtonCommand.Image")));
            viewServiceOutputBarButtonCommand.Text = "Service &Output";
            viewServiceOutputBarButtonCommand.ToolTipText = "Watch the EvriVio Server Manager Service output";
            helpCheckforUpdateBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("helpCheckforUpdateBarButtonCommand.Image")));
            helpCheckforUpdateBarButtonCommand.Text = "Check for &Update";
            helpRegisterBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("helpRegisterBarButtonCommand.Image")));
            helpRegisterBarButtonCommand.Text = "&Register";
            helpTechnicalSupportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("helpTechnicalSupportBarButtonCommand.Image")));
            helpTechnicalSupportBarButtonCommand.Text = "Technical &Support";
            helpSMSoftwareWebsiteBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("helpSMSoftwareWebsiteBarButtonCommand.Image")));
            helpSMSoftwareWebsiteBarButtonCommand.Text = "EvriVio &Website";
            helpAboutBarButtonCommand.Text = "&About...";
            editAssignHostToReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editAssignHostToReportBarButtonCommand.Image")));
            editAssignHostToReportBarButtonCommand.Text = "Assign Computer, Device or Host...";
            editAssignHostToReportBarButtonCommand.ToolTipText = "Assign computers, devices and hosts to the report or group";
            editAssignHostToTemplateBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editAssignHostToTemplateBarButtonCommand.Image")));
            editAssignHostToTemplateBarButtonCommand.Text = "Assign Computer, Device or Host...";
            editAssignHostToTemplateBarButtonCommand.ToolTipText = "Assign computers, devices and hosts to the template or group";
            editAssignTemplateToHostBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editAssignTemplateToHostBarButtonCommand.Image")));
            editAssignTemplateToHostBarButtonCommand.Text = "Assign Template...";
            editAssignTemplateToHostBarButtonCommand.ToolTipText = "Assign templates to the host or group";
            toolsBackupConfigurationBarButtonCommand.Text = "&Backup Configuration";
            toolsRestoreConfigurationBarButtonCommand.Text = "&Restore Configuration";
            editTemplatePropertiesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editTemplatePropertiesBarButtonCommand.Image")));
            editTemplatePropertiesBarButtonCommand.Text = "&Template Properties";
            editSelectAllBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editSelectAllBarButtonCommand.Image")));
            editSelectAllBarButtonCommand.Text = "Select All";
            editDeSelectAllBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editDeSelectAllBarButtonCommand.Image")));
            editDeSelectAllBarButtonCommand.Text = "De-Select All";
            toolsImportfromInternetServerMonitorBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsImportfromInternetServerMonitorBarButtonCommand.Image")));
            toolsImportfromInternetServerMonitorBarButtonCommand.Text = "Import &Internet Server Monitor...";
            toolsImportfromDiskMonitorBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsImportfromDiskMonitorBarButtonCommand.Image")));
            toolsImportfromDiskMonitorBarButtonCommand.Text = "Import &Disk Monitor...";
            viewExploreBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewExploreBarButtonCommand.Image")));
            viewExploreBarButtonCommand.Text = "Explore";
            editHostPropertiesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editHostPropertiesBarButtonCommand.Image")));
            editHostPropertiesBarButtonCommand.Text = "Host Properties...";
            editServerManagerPropertiesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editServerManagerPropertiesBarButtonCommand.Image")));
            editServerManagerPropertiesBarButtonCommand.Text = "&Server Manager Properties";
            explorerRecentlyAccessedFilesReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerRecentlyAccessedFilesReportBarButtonCommand.Image")));
            explorerRecentlyAccessedFilesReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.A|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerRecentlyAccessedFilesReportBarButtonCommand.Text = "Recently Accessed Files Report";
            explorerLeastAccessedFilesReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("explorerLeastAccessedFilesReportBarButtonCommand.Image")));
            explorerLeastAccessedFilesReportBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.I|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Alt)});
            explorerLeastAccessedFilesReportBarButtonCommand.Text = "Least Accessed Files Report";
            editUnassignBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editUnassignBarButtonCommand.Image")));
            editUnassignBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.U|System.Windows.Forms.Keys.Control)});
            editUnassignBarButtonCommand.Text = "Unassign";
            fileImportDiskListBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileImportDiskListBarButtonCommand.Image")));
            fileImportDiskListBarButtonCommand.Text = "&Disk List...";
            fileImportBarPopupButtonCommand.Text = "&Import";
            editBatchBarPopupButtonCommand.Text = "&Batch";
            editUpdateAutoConfiguratorsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editUpdateAutoConfiguratorsBarButtonCommand.Image")));
            editUpdateAutoConfiguratorsBarButtonCommand.Text = "Update Auto &Configurators...";
            editUpdateHostsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editUpdateHostsBarButtonCommand.Image")));
            editUpdateHostsBarButtonCommand.Text = "Update Computers, Devices and &Hosts...";
            editUpdateReportsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editUpdateReportsBarButtonCommand.Image")));
            editUpdateReportsBarButtonCommand.Text = "Update &Reports...";
            editUpdateTemplatesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editUpdateTemplatesBarButtonCommand.Image")));
            editUpdateTemplatesBarButtonCommand.Text = "Update &Templates...";
            editDeleteHostsBarButtonCommand.Text = "&Delete Computers, Devices and Hosts...";
            toolsExecuteAllMonitorsBarButtonCommand.Text = "Execute All Monitors";
            toolsExecuteAllMonitorsVBarButtonCommand.Text = "Execute All Monitors (Verbose)";
            viewSummaryReportBarButtonCommand.Text = "View Summary Report";
            toolsExecuteVBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsExecuteVBarButtonCommand.Image")));
            toolsExecuteVBarButtonCommand.Text = "Execute Now (&Verbose)";
            toolsExecuteVBarButtonCommand.ToolTipText = "Execute synchronously and display verbose output";
            newBarPopupButtonCommand.Text = "&New";
            fileNewNewActionBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewActionBarButtonCommand.Image")));
            fileNewNewActionBarButtonCommand.Text = "&Action";
            fileNewNewAutoConfiguratorBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewAutoConfiguratorBarButtonCommand.Image")));
            fileNewNewAutoConfiguratorBarButtonCommand.Text = "Auto &Configurator...";
            fileNewNewFilterBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewFilterBarButtonCommand.Image")));
            fileNewNewFilterBarButtonCommand.Text = "&Filter...";
            fileNewNewGroupBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewGroupBarButtonCommand.Image")));
            fileNewNewGroupBarButtonCommand.Text = "&Group...";
            fileNewNewHostBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewHostBarButtonCommand.Image")));
            fileNewNewHostBarButtonCommand.Text = "Computer, Device or &Host...";
            fileNewNewReportBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewReportBarButtonCommand.Image")));
            fileNewNewReportBarButtonCommand.Text = "&Report...";
            fileNewNewTemplateBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewTemplateBarButtonCommand.Image")));
            fileNewNewTemplateBarButtonCommand.Text = "&Template...";
            fileNewNewScheduleBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewScheduleBarButtonCommand.Image")));
            fileNewNewScheduleBarButtonCommand.Text = "&Schedule...";
            fileNewNewServerManagerConnectionBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileNewNewServerManagerConnectionBarButtonCommand.Image")));
            fileNewNewServerManagerConnectionBarButtonCommand.Text = "Server &Manager Connection...";
            fileExtractSignedFileContentsBarButtonCommand.Text = "&Signed File Contents...";
            fileExtractEncryptedFileContentsBarButtonCommand.Text = "&Encrypted File Contents...";
            extractBarPopupButtonCommand.Text = "&Extract";
            fileOpenBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileOpenBarButtonCommand.Image")));
            fileOpenBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.O|System.Windows.Forms.Keys.Control)});
            fileOpenBarButtonCommand.Text = "&Open";
            editFindBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
            editFindBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F|System.Windows.Forms.Keys.Control)});
            editFindBarButtonCommand.Text = "Find";
            editFindNextBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.F3)});
            editFindNextBarButtonCommand.Text = "Find Next";
            editGotoBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.G|System.Windows.Forms.Keys.Control)});
            editGotoBarButtonCommand.Text = "Goto";
            logsViewTopBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("logsViewTopBarButtonCommand.Image")));
            logsViewTopBarButtonCommand.Text = "View Top 10000 Consolidated Log Entries";
            logsViewTopBarButtonCommand.ToolTipText = "View the top 10000 consolidated log entries";
            fileImportEvtxFileBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileImportEvtxFileBarButtonCommand.Image")));
            fileImportEvtxFileBarButtonCommand.Text = "E&vent Log File...";
            logsMergeBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("logsMergeBarButtonCommand.Image")));
            logsMergeBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.M|System.Windows.Forms.Keys.Control)});
            logsMergeBarButtonCommand.Text = "Merge";
            logsMergeBarButtonCommand.ToolTipText = "Merge multiple logs to a single viewer";
            logsWatchBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("logsWatchBarButtonCommand.Image")));
            logsWatchBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.W|System.Windows.Forms.Keys.Control)});
            logsWatchBarButtonCommand.Text = "Watch";
            logsWatchBarButtonCommand.ToolTipText = "Watch the log in real-time";
            viewLogBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("logsViewBarButtonCommand.Image")));
            viewLogBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.V|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Shift)});
            viewLogBarButtonCommand.Text = "View Consolidated Log Entries";
            viewLogBarButtonCommand.ToolTipText = "View the consolidated log entries";
            viewSyslogServerBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewSyslogServerBarButtonCommand.Image")));
            viewSyslogServerBarButtonCommand.Text = "&Syslog Viewer";
            viewDashboardBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("viewDashboardBarButtonCommand.Image")));
            viewDashboardBarButtonCommand.Text = "&Dashboard";
            logsSaveLogsAsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("logsSaveLogsAsBarButtonCommand.Image")));
            logsSaveLogsAsBarButtonCommand.Text = "Save Logs &As...";
            logsSaveLogsAsBarButtonCommand.ToolTipText = "Save consoliated logs to another format (e.g. csv)";
            toolsExecuteBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsExecuteBarButtonCommand.Image")));
            toolsExecuteBarButtonCommand.Text = "E&xecute Now";
            toolsExecuteBarButtonCommand.ToolTipText = "Execute asynchronously in the background";
            toolsImportfromLogManagerBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsImportfromLogManagerBarButtonCommand.Image")));
            toolsImportfromLogManagerBarButtonCommand.Text = "Import &Log Manager...";
            editFilePropertiesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editFilePropertiesBarButtonCommand.Image")));
            editFilePropertiesBarButtonCommand.Text = "File Properties";
            editAssignTemplatesToGroupBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.T|System.Windows.Forms.Keys.Control, System.Windows.Forms.Keys.G|System.Windows.Forms.Keys.Control)});
            editAssignTemplatesToGroupBarButtonCommand.Text = "Assign Templates to Group...";
            logsBarPopupButtonCommand.Text = "&Logs";
            explorerBarPopupButtonCommand.Text = "&Disks";
            logsEmailLogsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("logsEmailLogsBarButtonCommand.Image")));
            logsEmailLogsBarButtonCommand.Text = "&Email Logs...";
            viewErrorReportBarButtonCommand.Text = "&Error Report";
            viewExpandAllBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.E|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Shift)});
            viewExpandAllBarButtonCommand.Text = "Expand All";
            viewCollapseAllBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.C|System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Shift)});
            viewCollapseAllBarButtonCommand.Text = "Collapse All";
            toolsCreateDefaultObjectsBarButtonCommand.Text = "Cr&eate Default Objects";
            windowDetachBarButtonCommand.Text = "Detach &Window";
            toolsRegistryExplorerBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("toolsRegistryExplorerBarButtonCommand.Image")));
            toolsRegistryExplorerBarButtonCommand.Text = "Registry E&xplorer";
            newKeyBarButtonCommand.Text = "Key";
            newStringValueBarButtonCommand.Text = "String Value";
            newMultiStringValueBarButtonCommand.Text = "Multi-String Value";
            newExpandableStringValueBarButtonCommand.Text = "Expandable String Value";
            newDwordValueBarButtonCommand.Text = "DWORD Value";
            newQwordValueBarButtonCommand.Text = "QWORD Value";
            newBinaryValueBarButtonCommand.Text = "Binary Value";
            registryBarPopupButtonCommand.Text = "Registry";
            monitorSignaltoStopBarButtonCommand.Text = "Signal to Stop";
            reportSignaltoStopBarButtonCommand.Text = "Signal to Stop";
            fileSaveBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveBarButtonCommand.Image")));
            fileSaveBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.S|System.Windows.Forms.Keys.Control)});
            fileSaveBarButtonCommand.Text = "Save";
            filePrintBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
            filePrintBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.P|System.Windows.Forms.Keys.Control)});
            filePrintBarButtonCommand.Text = "Print";
            reportOptionsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("reportOptionsBarButtonCommand.Image")));
            reportOptionsBarButtonCommand.Text = "Options";
            assignGroupBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignGroupBarButtonCommand.Image")));
            assignGroupBarButtonCommand.Text = "Group";
            editCopyAssignmentsToBarButtonCommand.Text = "Copy Assignments To...";
            assignHostToHostGroupBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignHostToHostGroupBarButtonCommand.Image")));
            assignHostToHostGroupBarButtonCommand.Text = "Computer, Device or Host";
            assignTemplateToHostsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignTemplateToHostsBarButtonCommand.Image")));
            assignTemplateToHostsBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.T|System.Windows.Forms.Keys.Control, System.Windows.Forms.Keys.H|System.Windows.Forms.Keys.Control)});
            assignTemplateToHostsBarButtonCommand.Text = "Template";
            assignAssignToHostsBarPopupButtonCommand.DefaultCommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            assignHostToHostGroupBarButtonLink,
            assignTemplateToHostBarButtonLink,
            assignAssignGroupToHostBarButtonLink});
            assignAssignToHostsBarPopupButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignAssignToHostsBarPopupButtonCommand.Image")));
            assignAssignToHostsBarPopupButtonCommand.Text = "Assign";
            assignTemplateToTemplateGroupBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignTemplateToTemplateGroupBarButtonCommand.Image")));
            assignTemplateToTemplateGroupBarButtonCommand.Text = "Template";
            assignHostToTemplatesBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignHostToTemplatesBarButtonCommand.Image")));
            assignHostToTemplatesBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.H|System.Windows.Forms.Keys.Control, System.Windows.Forms.Keys.T|System.Windows.Forms.Keys.Control)});
            assignHostToTemplatesBarButtonCommand.Text = "Computer, Device or Host";
            assignAssignToTemplatesBarPopupButtonCommand.DefaultCommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            assignTemplateToTemplateGroupBarButtonLink,
            assignHostToTemplatesBarButtonLink,
            assignAssignGroupToTemplatesBarButtonLink});
            assignAssignToTemplatesBarPopupButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignAssignToTemplatesBarPopupButtonCommand.Image")));
            assignAssignToTemplatesBarPopupButtonCommand.Text = "Assign";
            assignAssignBarPopupButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignAssignBarPopupButtonCommand.Image")));
            assignAssignBarPopupButtonCommand.Text = "Assign";
            toolsConfigurationWizardBarButtonCommand.Text = "Server Manager Configuration &Wizard...";
            fileExportBarButtonCommand.Text = "Export";
            fileImportFiltersBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileImportFiltersBarButtonCommand.Image")));
            fileImportFiltersBarButtonCommand.Text = "&Filters...";
            viewLocateBarButtonCommand.Text = "Locate";
            assignHostToReportsBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("assignHostToReportsBarButtonCommand.Image")));
            assignHostToReportsBarButtonCommand.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, System.Windows.Forms.Keys.H|System.Windows.Forms.Keys.Control, System.Windows.Forms.Keys.R|System.Windows.Forms.Keys.Control)});
            assignHostToReportsBarButtonCommand.Text = "Computer, Device or Host";
            fileEmailBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
            fileEmailBarButtonCommand.Text = "Email";
            reportExploreBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("reportExploreBarButtonCommand.Image")));
            reportExploreBarButtonCommand.Text = "Explore";
            helpRenewMaintenanceBarButtonCommand.Text = "Renew Maintenance";
            helpUpgradeLicenseBarButtonCommand.Text = "Upgrade License";
            serviceEmailServiceLogFileBarButtonCommand.Text = "Email Service Log File...";
            viewSNMPTrapsBarButtonCommand.Text = "SNMP &Traps";
            editUnassignAllBarButtonCommand.Image = ((System.Drawing.Image)(resources.GetObject("editUnassignAllBarButtonCommand.Image")));
            editUnassignAllBarButtonCommand.Text = "Unassign All";
            editUnassignAllBarButtonCommand.ToolTipText = "Unassign all directly assigned Templates and Reports";
            this.barManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            fileExitBarButtonCommand,
            fileBarPopupButtonCommand,
            fileNewGroupBarButtonCommand,
            editDeleteBarButtonCommand,
            editBarPopupButtonCommand,
            editRenameBarButtonCommand,
            toolsBarPopupButtonCommand,
            fileNewScheduleBarButtonCommand,
            editPropertiesBarButtonCommand,
            fileNewActionBarButtonCommand,
            editCopyBarButtonCommand,
            editMoveBarButtonCommand,
            editLinkBarButtonCommand,
            editCancelBarButtonCommand,
            fileNewTemplateBarButtonCommand,
            editPasteBarButtonCommand,
            viewBarPopupButtonCommand,
            fileNewHostBarButtonCommand,
            viewObjectExplorerBarButtonCommand,
            toolsOptionsBarButtonCommand,
            viewMonitorDetailBarButtonCommand,
            editClearAlertBarButtonCommand,
            viewRefreshBarButtonCommand,
            toolsAssignHostsToGroupBarButtonCommand,
            toolsAssignLogonAsCredentialsBarButtonCommand,
            fileNewAutoConfiguratorBarButtonCommand,
            fileImportHostListBarButtonCommand,
            fileNewFilterBarButtonCommand,
            explorerCalculateSizeBarButtonCommand,
            explorerLargestFilesReportBarButtonCommand,
            explorerDuplicateFilesReportBarButtonCommand,
            explorerFileExtensionReportBarButtonCommand,
            explorerTemporaryFilesReportBarButtonCommand,
            explorerAccessPermissionsReportBarButtonCommand,
            fileNewReportBarButtonCommand,
            viewReportBarButtonCommand,
            fileConnectObjectExplorerBarButtonCommand,
            fileDisconnectObjectExplorerBarButtonCommand,
            editEnableBarButtonCommand,
            editDisableBarButtonCommand,
            helpBarPopupButtonCommand,
            helpContentsBarButtonCommand,
            helpTutorialsBarButtonCommand,
            toolsStartTrayIconBarButtonCommand,
            toolsCloseTrayIconBarButtonCommand,
            editIpcPropertiesButtonCommand,
            serviceBarPopupButtonCommand,
            serviceStartBarButtonCommand,
            serviceStartVerboseBarButtonCommand,
            serviceStopBarButtonCommand,
            serviceChangeServiceLogonBarButtonCommand,
            serviceViewServiceLogBarButtonCommand,
            viewServiceOutputBarButtonCommand,
            helpCheckforUpdateBarButtonCommand,
            helpRegisterBarButtonCommand,
            helpTechnicalSupportBarButtonCommand,
            helpSMSoftwareWebsiteBarButtonCommand,
            helpAboutBarButtonCommand,
            editAssignHostToReportBarButtonCommand,
            editAssignHostToTemplateBarButtonCommand,
            editAssignTemplateToHostBarButtonCommand,
            toolsBackupConfigurationBarButtonCommand,
            toolsRestoreConfigurationBarButtonCommand,
            editTemplatePropertiesBarButtonCommand,
            editSelectAllBarButtonCommand,
            editDeSelectAllBarButtonCommand,
            toolsImportfromInternetServerMonitorBarButtonCommand,
            toolsImportfromDiskMonitorBarButtonCommand,
            viewExploreBarButtonCommand,
            editHostPropertiesBarButtonCommand,
            editServerManagerPropertiesBarButtonCommand,
            explorerRecentlyAccessedFilesReportBarButtonCommand,
            explorerLeastAccessedFilesReportBarButtonCommand,
            editUnassignBarButtonCommand,
            fileImportDiskListBarButtonCommand,
            fileImportBarPopupButtonCommand,
            editBatchBarPopupButtonCommand,
            editUpdateAutoConfiguratorsBarButtonCommand,
            editUpdateHostsBarButtonCommand,
            editUpdateReportsBarButtonCommand,
            editUpdateTemplatesBarButtonCommand,
            editDeleteHostsBarButtonCommand,
            toolsExecuteAllMonitorsBarButtonCommand,
            toolsExecuteAllMonitorsVBarButtonCommand,
            viewSummaryReportBarButtonCommand,
            toolsExecuteVBarButtonCommand,
            newBarPopupButtonCommand,
            fileNewNewActionBarButtonCommand,
            fileNewNewAutoConfiguratorBarButtonCommand,
            fileNewNewFilterBarButtonCommand,
            fileNewNewGroupBarButtonCommand,
            fileNewNewHostBarButtonCommand,
            fileNewNewReportBarButtonCommand,
            fileNewNewTemplateBarButtonCommand,
            fileNewNewScheduleBarButtonCommand,
            fileNewNewServerManagerConnectionBarButtonCommand,
            fileExtractSignedFileContentsBarButtonCommand,
            fileExtractEncryptedFileContentsBarButtonCommand,
            extractBarPopupButtonCommand,
            fileOpenBarButtonCommand,
            editFindBarButtonCommand,
            editFindNextBarButtonCommand,
            editGotoBarButtonCommand,
            logsViewTopBarButtonCommand,
            fileImportEvtxFileBarButtonCommand,
            logsMergeBarButtonCommand,
            logsWatchBarButtonCommand,
            viewLogBarButtonCommand,
            viewSyslogServerBarButtonCommand,
            viewDashboardBarButtonCommand,
            logsSaveLogsAsBarButtonCommand,
            toolsExecuteBarButtonCommand,
            toolsImportfromLogManagerBarButtonCommand,
            editFilePropertiesBarButtonCommand,
            editAssignTemplatesToGroupBarButtonCommand,
            logsBarPopupButtonCommand,
            explorerBarPopupButtonCommand,
            logsEmailLogsBarButtonCommand,
            viewErrorReportBarButtonCommand,
            viewExpandAllBarButtonCommand,
            viewCollapseAllBarButtonCommand,
            toolsCreateDefaultObjectsBarButtonCommand,
            windowDetachBarButtonCommand,
            toolsRegistryExplorerBarButtonCommand,
            newKeyBarButtonCommand,
            newStringValueBarButtonCommand,
            newMultiStringValueBarButtonCommand,
            newExpandableStringValueBarButtonCommand,
            newDwordValueBarButtonCommand,
            newQwordValueBarButtonCommand,
            newBinaryValueBarButtonCommand,
            registryBarPopupButtonCommand,
            monitorSignaltoStopBarButtonCommand,
            reportSignaltoStopBarButtonCommand,
            fileSaveBarButtonCommand,
            filePrintBarButtonCommand,
            reportOptionsBarButtonCommand,
            assignGroupBarButtonCommand,
            editCopyAssignmentsToBarButtonCommand,
            assignAssignToHostsBarPopupButtonCommand,
            assignAssignToTemplatesBarPopupButtonCommand,
            assignHostToHostGroupBarButtonCommand,
            assignTemplateToTemplateGroupBarButtonCommand,
            assignHostToTemplatesBarButtonCommand,
            assignTemplateToHostsBarButtonCommand,
            assignAssignBarPopupButtonCommand,
            toolsConfigurationWizardBarButtonCommand,
            fileExportBarButtonCommand,
            fileImportFiltersBarButtonCommand,
            viewLocateBarButtonCommand,
            assignHostToReportsBarButtonCommand,
            fileEmailBarButtonCommand,
            reportExploreBarButtonCommand,
            helpRenewMaintenanceBarButtonCommand,
            helpUpgradeLicenseBarButtonCommand,
            serviceEmailServiceLogFileBarButtonCommand,
            viewSNMPTrapsBarButtonCommand,
            editUnassignAllBarButtonCommand});
            this.barManager.CustomizeEnabled = false;
            // 
            // mainMenu
            // 
            mainMenu.Active = true;
            newBarPopupButtonLink.BeginAGroup = true;
            fileNewNewActionBarButtonLink.BeginAGroup = true;
            fileNewNewAutoConfiguratorBarButtonLink.BeginAGroup = true;
            fileNewNewGroupBarButtonLink.BeginAGroup = true;
            fileNewNewServerManagerConnectionBarButtonLink.BeginAGroup = true;
            newBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileNewNewHostBarButtonLink,
            fileNewNewTemplateBarButtonLink,
            fileNewNewReportBarButtonLink,
            fileNewNewActionBarButtonLink,
            fileNewNewScheduleBarButtonLink,
            fileNewNewFilterBarButtonLink,
            fileNewNewAutoConfiguratorBarButtonLink,
            fileNewNewGroupBarButtonLink,
            fileNewNewServerManagerConnectionBarButtonLink});
            fileImportBarPopupButtonLink.BeginAGroup = true;
            fileImportBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            filefileImportFiltersBarButtonLink,
            fileImportHostListBarButtonLink,
            fileImportDiskListBarButtonLink,
            fileImportEvtxFileBarButtonLink});
            extractBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileExtractSignedFileContentsBarButtonLink,
            fileExtractEncryptedFileContentsBarButtonLink});
            fileExitBarButtonLink.BeginAGroup = true;
            fileBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileOpenBarButtonLink,
            newBarPopupButtonLink,
            fileImportBarPopupButtonLink,
            extractBarPopupButtonLink,
            fileExitBarButtonLink});
            toolsBatchBarPopupButtonLink.BeginAGroup = true;
            editAssignLogonAsCredentialsBarButtonLink.BeginAGroup = true;
            editAssignHostsToGroupBarButtonLink.BeginAGroup = true;
            editDeleteHostsBarButtonLink.BeginAGroup = true;
            toolsBatchBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            editUpdateHostsBarButtonLink,
            editUpdateTemplatesBarButtonLink,
            editUpdateReportsBarButtonLink,
            editUpdateAutoConfiguratorsBarButtonLink,
            editAssignLogonAsCredentialsBarButtonLink,
            editAssignHostsToGroupBarButtonLink,
            editAssignTemplatesToGroupBarButtonLink,
            editDeleteHostsBarButtonLink});
            editFindBarButtonLink.BeginAGroup = true;
            editCopyBarButtonLink.BeginAGroup = true;
            editBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            editPropertiesBarButtonLink,
            editServerManagerPropertiesBarButtonLink,
            editClearAlertBarButtonLink,
            toolsBatchBarPopupButtonLink,
            editFindBarButtonLink,
            editFindNextBarButtonLink,
            editCopyBarButtonLink,
            editPasteBarButtonLink,
            editRenameBarButtonLink,
            editUnassignBarButtonLink,
            editDeleteBarButtonLink});
            viewObjectExplorerBarButtonLink.BeginAGroup = true;
            viewDetachBarButtonLink.BeginAGroup = true;
            viewExpandAllBarButtonLink.BeginAGroup = true;
            viewRefreshBarButtonLink.BeginAGroup = true;
            viewBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            viewMonitorDetailBarButtonLink,
            viewReportBarButtonLink,
            viewObjectExplorerBarButtonLink,
            viewDashboardBarButtonLink,
            viewErrorReportBarButtonLink,
            viewServiceOutputBarButtonLink,
            viewSyslogServerBarButtonLink,
            viewSNMPTrapsBarButtonLink,
            viewDetachBarButtonLink,
            viewExpandAllBarButtonLink,
            viewCollapseAllBarButtonLink,
            viewRefreshBarButtonLink});
            viewRegistryExplorerBarButtonLink.BeginAGroup = true;
            viewBackupConfigurationBarButtonLink.BeginAGroup = true;
            viewConfigurationWizardBarButtonLink.BeginAGroup = true;
            viewImportfromLogManagerBarButtonLink.BeginAGroup = true;
            viewStartTrayIconBarButtonLink.BeginAGroup = true;
            viewOptionsBarButtonLink.BeginAGroup = true;
            toolsBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            viewExecuteBarButtonLink,
            viewExecuteVBarButtonLink,
            viewRegistryExplorerBarButtonLink,
            viewBackupConfigurationBarButtonLink,
            viewRestoreConfigurationBarButtonLink,
            viewConfigurationWizardBarButtonLink,
            viewCreateDefaultObjectsBarButtonLink,
            viewImportfromLogManagerBarButtonLink,
            viewImportfromDiskMonitorBarButtonLink,
            viewImportfromInternetServerMonitorBarButtonLink,
            viewStartTrayIconBarButtonLink,
            viewCloseTrayIconBarButtonLink,
            viewOptionsBarButtonLink});
            toolsBarPopupButtonLink.MergeKey = "ToolsMenuItem";
            LogSaveLogsAsBarButtonLink.BeginAGroup = true;
            logsBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            LogViewTopBarButtonLink,
            LogViewBarButtonLink,
            LogMergeBarButtonLink,
            LogWatchBarButtonLink,
            LogSaveLogsAsBarButtonLink,
            LogEmailLogsBarButtonLink});
            diskExplorerBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            explorerAccessPermissionsReportBarButtonLink,
            explorerCalculateSizeBarButtonLink,
            explorerDuplicateFilesReportBarButtonLink,
            explorerFileExtensionReportBarButtonLink,
            explorerLargestFilesReportBarButtonLink,
            explorerLeastAccessedFilesReportBarButtonLink,
            explorerRecentlyAccessedFilesReportBarButtonLink,
            explorerTemporaryFilesReportBarButtonLink});
            serviceChangeServiceLogonBarButtonLink.BeginAGroup = true;
            serviceBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            serviceStartBarButtonLink,
            serviceStartVerboseBarButtonLink,
            serviceStopBarButtonLink,
            serviceChangeServiceLogonBarButtonLink,
            serviceViewServiceLogBarButtonLink,
            serviceEmailServiceLogFileBarButtonLink});
            helpRegisterBarButtonLink.BeginAGroup = true;
            helpCheckforUpdateBarButtonLink.BeginAGroup = true;
            helpTechnicalSupportBarButtonLink.BeginAGroup = true;
            helpBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            helpTutorialsBarButtonLink,
            helpContentsBarButtonLink,
            helpRegisterBarButtonLink,
            helpUpgradeLicenseBarButtonLink,
            helpRenewMaintenanceBarButtonLink,
            helpCheckforUpdateBarButtonLink,
            helpTechnicalSupportBarButtonLink,
            helpSMSoftwareWebsiteBarButtonLink,
            helpAboutBarButtonLink});
            mainMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileBarPopupButtonLink,
            editBarPopupButtonLink,
            viewBarPopupButtonLink,
            toolsBarPopupButtonLink,
            logsBarPopupButtonLink,
            diskExplorerBarPopupButtonLink,
            serviceBarPopupButtonLink,
            helpBarPopupButtonLink});
            newBarPopupButtonLink1.BeginAGroup = true;
            fileNewNewActionBarButtonLink1.BeginAGroup = true;
            fileNewNewAutoConfiguratorBarButtonLink1.BeginAGroup = true;
            fileNewNewGroupBarButtonLink1.BeginAGroup = true;
            fileNewNewServerManagerConnectionBarButtonLink1.BeginAGroup = true;
            newBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileNewNewHostBarButtonLink1,
            fileNewNewTemplateBarButtonLink1,
            fileNewNewReportBarButtonLink1,
            fileNewNewActionBarButtonLink1,
            fileNewNewScheduleBarButtonLink1,
            fileNewNewFilterBarButtonLink1,
            fileNewNewAutoConfiguratorBarButtonLink1,
            fileNewNewGroupBarButtonLink1,
            fileNewNewServerManagerConnectionBarButtonLink1});
            fileImportBarPopupButtonLink1.BeginAGroup = true;
            fileImportBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            filefileImportFiltersBarButtonLink1,
            fileImportHostListBarButtonLink1,
            fileImportDiskListBarButtonLink1,
            fileImportEvtxFileBarButtonLink1});
            extractBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileExtractSignedFileContentsBarButtonLink1,
            fileExtractEncryptedFileContentsBarButtonLink1});
            fileExitBarButtonLink1.BeginAGroup = true;
            fileBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileOpenBarButtonLink1,
            newBarPopupButtonLink1,
            fileImportBarPopupButtonLink1,
            extractBarPopupButtonLink1,
            fileExitBarButtonLink1});
            toolsBatchBarPopupButtonLink1.BeginAGroup = true;
            editAssignLogonAsCredentialsBarButtonLink1.BeginAGroup = true;
            editAssignHostsToGroupBarButtonLink1.BeginAGroup = true;
            editDeleteHostsBarButtonLink1.BeginAGroup = true;
            toolsBatchBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            editUpdateHostsBarButtonLink1,
            editUpdateTemplatesBarButtonLink1,
            editUpdateReportsBarButtonLink1,
            editUpdateAutoConfiguratorsBarButtonLink1,
            editAssignLogonAsCredentialsBarButtonLink1,
            editAssignHostsToGroupBarButtonLink1,
            editAssignTemplatesToGroupBarButtonLink1,
            editDeleteHostsBarButtonLink1});
            editFindBarButtonLink1.BeginAGroup = true;
            editCopyBarButtonLink1.BeginAGroup = true;
            editBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            editPropertiesBarButtonLink1,
            editServerManagerPropertiesBarButtonLink1,
            editClearAlertBarButtonLink1,
            toolsBatchBarPopupButtonLink1,
            editFindBarButtonLink1,
            editFindNextBarButtonLink1,
            editCopyBarButtonLink1,
            editPasteBarButtonLink1,
            editRenameBarButtonLink1,
            editUnassignBarButtonLink1,
            editDeleteBarButtonLink1});
            viewObjectExplorerBarButtonLink1.BeginAGroup = true;
            viewDetachBarButtonLink1.BeginAGroup = true;
            viewExpandAllBarButtonLink1.BeginAGroup = true;
            viewRefreshBarButtonLink1.BeginAGroup = true;
            viewBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            viewMonitorDetailBarButtonLink1,
            viewReportBarButtonLink1,
            viewObjectExplorerBarButtonLink1,
            viewDashboardBarButtonLink1,
            viewErrorReportBarButtonLink1,
            viewServiceOutputBarButtonLink1,
            viewSyslogServerBarButtonLink1,
            viewSNMPTrapsBarButtonLink1,
            viewDetachBarButtonLink1,
            viewExpandAllBarButtonLink1,
            viewCollapseAllBarButtonLink1,
            viewRefreshBarButtonLink1});
            viewRegistryExplorerBarButtonLink1.BeginAGroup = true;
            viewBackupConfigurationBarButtonLink1.BeginAGroup = true;
            viewConfigurationWizardBarButtonLink1.BeginAGroup = true;
            viewImportfromLogManagerBarButtonLink1.BeginAGroup = true;
            viewStartTrayIconBarButtonLink1.BeginAGroup = true;
            viewOptionsBarButtonLink1.BeginAGroup = true;
            toolsBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            viewExecuteBarButtonLink1,
            viewExecuteVBarButtonLink1,
            viewRegistryExplorerBarButtonLink1,
            viewBackupConfigurationBarButtonLink1,
            viewRestoreConfigurationBarButtonLink1,
            viewConfigurationWizardBarButtonLink1,
            viewCreateDefaultObjectsBarButtonLink1,
            viewImportfromLogManagerBarButtonLink1,
            viewImportfromDiskMonitorBarButtonLink1,
            viewImportfromInternetServerMonitorBarButtonLink1,
            viewStartTrayIconBarButtonLink1,
            viewCloseTrayIconBarButtonLink1,
            viewOptionsBarButtonLink1});
            toolsBarPopupButtonLink1.MergeKey = "ToolsMenuItem";
            LogSaveLogsAsBarButtonLink1.BeginAGroup = true;
            logsBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            LogViewTopBarButtonLink1,
            LogViewBarButtonLink1,
            LogMergeBarButtonLink1,
            LogWatchBarButtonLink1,
            LogSaveLogsAsBarButtonLink1,
            LogEmailLogsBarButtonLink1});
            diskExplorerBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            explorerAccessPermissionsReportBarButtonLink1,
            explorerCalculateSizeBarButtonLink1,
            explorerDuplicateFilesReportBarButtonLink1,
            explorerFileExtensionReportBarButtonLink1,
            explorerLargestFilesReportBarButtonLink1,
            explorerLeastAccessedFilesReportBarButtonLink1,
            explorerRecentlyAccessedFilesReportBarButtonLink1,
            explorerTemporaryFilesReportBarButtonLink1});
            serviceChangeServiceLogonBarButtonLink1.BeginAGroup = true;
            serviceBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            serviceStartBarButtonLink1,
            serviceStartVerboseBarButtonLink1,
            serviceStopBarButtonLink1,
            serviceChangeServiceLogonBarButtonLink1,
            serviceViewServiceLogBarButtonLink1,
            serviceEmailServiceLogFileBarButtonLink1});
            helpRegisterBarButtonLink1.BeginAGroup = true;
            helpCheckforUpdateBarButtonLink1.BeginAGroup = true;
            helpTechnicalSupportBarButtonLink1.BeginAGroup = true;
            helpBarPopupButtonLink1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            helpTutorialsBarButtonLink1,
            helpContentsBarButtonLink1,
            helpRegisterBarButtonLink1,
            helpUpgradeLicenseBarButtonLink1,
            helpRenewMaintenanceBarButtonLink1,
            helpCheckforUpdateBarButtonLink1,
            helpTechnicalSupportBarButtonLink1,
            helpSMSoftwareWebsiteBarButtonLink1,
            helpAboutBarButtonLink1});
            mainMenu.DefaultCommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileBarPopupButtonLink1,
            editBarPopupButtonLink1,
            viewBarPopupButtonLink1,
            toolsBarPopupButtonLink1,
            logsBarPopupButtonLink1,
            diskExplorerBarPopupButtonLink1,
            serviceBarPopupButtonLink1,
            helpBarPopupButtonLink1});
            // 
            // toolbarStandard
            // 
            toolbarStandard.Active = true;
            viewDashboardStandardBarButtonLink.BeginAGroup = true;
            fileNewHostStandardBarButtonLink.BeginAGroup = true;
            viewMonitorDetailStandardBarButtonLink.BeginAGroup = true;
            editPropertiesStandardBarButtonLink.BeginAGroup = true;
            editRenameStandardBarButtonLink.BeginAGroup = true;
            viewOptionsStandardBarButtonLink.BeginAGroup = true;
            toolbarStandard.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileConnectStandardBarButtonLink,
            fileDisconnectStandardBarButtonLink,
            viewDashboardStandardBarButtonLink,
            editServerManagerPropertiesStandardBarButtonLink,
            viewServiceOutputStandardBarButtonLink,
            fileNewHostStandardBarButtonLink,
            fileNewTemplateStandardBarButtonLink,
            fileNewReportStandardBarButtonLink,
            fileNewActionStandardBarButtonLink,
            fileNewScheduleStandardBarButtonLink,
            fileNewFilterStandardBarButtonLink,
            fileNewAutoConfiguratorStandardBarButtonLink,
            fileNewGroupStandardBarButtonLink,
            viewMonitorDetailStandardBarButtonLink,
            viewReportStandardBarButtonLink,
            viewExecuteStandardBarButtonLink,
            viewExecuteVStandardBarButtonLink,
            editPropertiesStandardBarButtonLink,
            editClearAlertStandardBarButtonLink,
            editRenameStandardBarButtonLink,
            editCopyStandardBarButtonLink,
            editPasteStandardBarButtonLink,
            editDeleteStandardBarButtonLink,
            viewOptionsStandardBarButtonLink,
            viewRefreshStandardBarButtonLink});
            viewDashboardStandardBarButtonLink1.BeginAGroup = true;
            fileNewHostStandardBarButtonLink1.BeginAGroup = true;
            viewMonitorDetailStandardBarButtonLink1.BeginAGroup = true;
            editPropertiesStandardBarButtonLink1.BeginAGroup = true;
            editRenameStandardBarButtonLink1.BeginAGroup = true;
            viewOptionsStandardBarButtonLink1.BeginAGroup = true;
            toolbarStandard.DefaultCommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileConnectStandardBarButtonLink1,
            fileDisconnectStandardBarButtonLink1,
            viewDashboardStandardBarButtonLink1,
            editServerManagerPropertiesStandardBarButtonLink1,
            viewServiceOutputStandardBarButtonLink1,
            fileNewHostStandardBarButtonLink1,
            fileNewTemplateStandardBarButtonLink1,
            fileNewReportStandardBarButtonLink1,
            fileNewActionStandardBarButtonLink1,
            fileNewScheduleStandardBarButtonLink1,
            fileNewFilterStandardBarButtonLink1,
            fileNewAutoConfiguratorStandardBarButtonLink1,
            fileNewGroupStandardBarButtonLink1,
            viewMonitorDetailStandardBarButtonLink1,
            viewReportStandardBarButtonLink1,
            viewExecuteStandardBarButtonLink1,
            viewExecuteVStandardBarButtonLink1,
            editPropertiesStandardBarButtonLink1,
            editClearAlertStandardBarButtonLink1,
            editRenameStandardBarButtonLink1,
            editCopyStandardBarButtonLink1,
            editPasteStandardBarButtonLink1,
            editDeleteStandardBarButtonLink1,
            viewOptionsStandardBarButtonLink1,
            viewRefreshStandardBarButtonLink1});
            toolbarStandard.DockedRow = 1;
            this.barManager.DockableToolBars.Add(mainMenu);
            this.barManager.DockableToolBars.Add(toolbarStandard);
            this.barManager.HostContainerControl = this;
            // 
            // objectExplorerPopup
            // 
            objectExplorerPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            objectExplorerEnableBarButtonLink,
            objectExplorerDisableBarButtonLink,
            objectExplorerDeleteBarButtonLink});
            // 
            // dragDropPopup
            // 
            dragDropCancelButtonLink.BeginAGroup = true;
            dragDropPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            dragDropMoveButtonLink,
            dragDropLinkButtonLink,
            dragDropCancelButtonLink});
            // 
            // fileSystemExplorerPopup
            // 
            fileExplorerPropertiesLink.BeginAGroup = true;
            fileExplorerDeleteLink.BeginAGroup = true;
            fileSystemExplorerPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            fileExplorerCalculateSizeBarButtonLink,
            fileExplorerLargestFilesBarButtonLink,
            fileExplorerDuplicatedFilesBarButtonLink,
            fileExplorerAccessPermissionsReportBarButtonLink,
            fileExplorerFileExtensionReportBarButtonLink,
            fileExplorerRecentlyAccessedFilesBarButtonLink,
            fileExplorerLeastAccessedFilesBarButtonLink,
            fileExplorerPropertiesLink,
            fileExplorerDeleteLink});
            // 
            // fileSummaryPopup
            // 
            fileSummaryPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            filePopupOpenLink,
            filePopupPropertiesLink,
            filePopupDeleteLink});
            // 
            // registryTreePopup
            // 
            registryTreeNewStringButtonLink.BeginAGroup = true;
            registryTreeNewBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryTreeNewKeyButtonLink,
            registryTreeNewStringButtonLink,
            registryTreeNewExpandableStringButtonLink,
            registryTreeNewMultiStringButtonLink,
            registryTreeNewDwordButtonLink,
            registryTreeNewQwordButtonLink,
            registryTreeNewBinaryButtonLink});
            registryTreeFindBarButtonLink.BeginAGroup = true;
            registryTreePopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryTreeNewBarPopupButtonLink,
            registryTreeDeleteButtonLink,
            registryTreeCopyButtonLink,
            registryTreeFindBarButtonLink,
            registryTreeFindNextBarButtonLink});
            // 
            // registryValuePopup
            // 
            registryValueNewBarPopupButtonLink.BeginAGroup = true;
            registryValueNewBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryValueNewStringButtonLink,
            registryValueNewMultiStringButtonLink,
            registryValueNewExpandableStringButtonLink,
            registryValueNewDwordButtonLink,
            registryValueNewQwordButtonLink,
            registryValueNewBinaryButtonLink});
            registryValuePopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryValuePopupEditLink,
            registryValuePopupDeleteLink,
            registryValuePopupCopyLink,
            registryValueNewBarPopupButtonLink});
            // 
            // registryMainMenu
            // 
            registryMainMenuNewBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryMainMenuNewStringButtonLink,
            registryMainMenuNewExpandableStringButtonLink,
            registryMainMenuNewMultiStringButtonLink,
            registryMainMenuNewDwordButtonLink,
            registryMainMenuNewQwordButtonLink,
            registryMainMenuNewBinaryButtonLink});
            registryMainMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryMainMenuNewBarPopupButtonLink});
            // 
            // registryMergeMenu
            // 
            registryMergeStringButtonLink.BeginAGroup = true;
            registryMergeNewBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryMergeKeyButtonLink,
            registryMergeStringButtonLink,
            registryMergeExpandableStringButtonLink,
            registryMergeMultiStringButtonLink,
            registryMergeDwordButtonLink,
            registryMergeQwordButtonLink,
            registryMergeBinaryButtonLink});
            registryMergeNewBarPopupButtonLink.MergeAction = ActiproSoftware.UIStudio.Bar.BarMergeAction.Add;
            registryMergeMergeBarPopupButtonLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryMergeNewBarPopupButtonLink});
            registryMergeMergeBarPopupButtonLink.MergeAction = ActiproSoftware.UIStudio.Bar.BarMergeAction.MergeOnly;
            registryMergeMergeBarPopupButtonLink.MergeKey = "ToolsMenuItem";
            registryMergeMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            registryMergeMergeBarPopupButtonLink});
            // 
            // monitorListPopup
            // 
            monitorListPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            monitorSignaltoStopBarButtonLink});
            // 
            // reportListPopup
            // 
            reportListPopup.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            reportSignaltoStopBarButtonLink});
            this.barManager.PopupMenus.Add(objectExplorerPopup);
            this.barManager.PopupMenus.Add(dragDropPopup);
            this.barManager.PopupMenus.Add(fileSystemExplorerPopup);
            this.barManager.PopupMenus.Add(fileSummaryPopup);
            this.barManager.PopupMenus.Add(registryTreePopup);
            this.barManager.PopupMenus.Add(registryValuePopup);
            this.barManager.PopupMenus.Add(registryMainMenu);
            this.barManager.PopupMenus.Add(registryMergeMenu);
            this.barManager.PopupMenus.Add(monitorListPopup);
            this.barManager.PopupMenus.Add(reportListPopup);
            // 
            // visualStudio2002BarRenderer
            // 
            multiColorLinearGradient7.EndColor = System.Drawing.SystemColors.Control;
            multiColorLinearGradient7.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(236)))), ((int)(((byte)(233))))), 0.5F)};
            multiColorLinearGradient7.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(249)))));
            visualStudio2002BarRenderer.MenuDefaultImageColumnBackgroundFill = multiColorLinearGradient7;
            multiColorLinearGradient8.Angle = 90F;
            multiColorLinearGradient8.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(215)))), ((int)(((byte)(209)))));
            multiColorLinearGradient8.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(231)))), ((int)(((byte)(227))))), 0.5F)};
            multiColorLinearGradient8.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.RotateFlipZ90;
            multiColorLinearGradient8.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(245)))));
            visualStudio2002BarRenderer.ToolBarDefaultBackgroundFill = multiColorLinearGradient8;
            multiColorLinearGradient9.Angle = 90F;
            multiColorLinearGradient9.EndColor = System.Drawing.SystemColors.Control;
            multiColorLinearGradient9.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(236)))), ((int)(((byte)(233))))), 0.5F)};
            multiColorLinearGradient9.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(249)))));
            visualStudio2002BarRenderer.ToolBarDefaultCommandLinkSelectedBackgroundFill = multiColorLinearGradient9;
            multiColorLinearGradient10.Angle = 90F;
            multiColorLinearGradient10.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140))))), 0.5F)};
            multiColorLinearGradient10.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.RotateFlipZ90;
            multiColorLinearGradient10.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(159)))), ((int)(((byte)(159)))), ((int)(((byte)(159)))));
            visualStudio2002BarRenderer.ToolBarDefaultOptionsButtonBackgroundFill = multiColorLinearGradient10;
            this.barManager.Renderer = visualStudio2002BarRenderer;
            this.barManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.barManager_CommandClick);
            this.barManager.CommandPopup += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.barManager_CommandPopup);
            // 
            // barDockArea1
            // 
            this.barDockArea1.BarManager = this.barManager;
            this.barDockArea1.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockArea1.Location = new System.Drawing.Point(0, 52);
            this.barDockArea1.Name = "barDockArea1";
            this.barDockArea1.Size = new System.Drawing.Size(0, 521);
            this.barDockArea1.TabIndex = 2;
            this.barDockArea1.TabStop = false;
            // 
            // barDockArea2
            // 
            this.barDockArea2.BarManager = this.barManager;
            this.barDockArea2.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockArea2.Location = new System.Drawing.Point(0, 0);
            this.barDockArea2.Name = "barDockArea2";
            this.barDockArea2.Size = new System.Drawing.Size(792, 52);
            this.barDockArea2.TabIndex = 3;
            this.barDockArea2.TabStop = false;
            // 
            // barDockArea3
            // 
            this.barDockArea3.BarManager = this.barManager;
            this.barDockArea3.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockArea3.Location = new System.Drawing.Point(792, 52);
            this.barDockArea3.Name = "barDockArea3";
            this.barDockArea3.Size = new System.Drawing.Size(0, 521);
            this.barDockArea3.TabIndex = 4;
            this.barDockArea3.TabStop = false;
            // 
            // barDockArea4
            // 
            this.barDockArea4.BarManager = this.barManager;
            this.barDockArea4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockArea4.Location = new System.Drawing.Point(0, 573);
            this.barDockArea4.Name = "barDockArea4";
            this.barDockArea4.Size = new System.Drawing.Size(792, 0);
            this.barDockArea4.TabIndex = 5;
            this.barDockArea4.TabStop = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.toolWindowContainer1);
            this.Controls.Add(this.barDockArea3);
            this.Controls.Add(this.barDockArea1);
            this.Controls.Add(this.barDockArea4);
            this.Controls.Add(this.barDockArea2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EvriVio Server Manager Console";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.twObjectExplorer.ResumeLayout(false);
            this.toolWindowContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
