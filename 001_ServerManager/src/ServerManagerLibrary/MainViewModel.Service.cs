/*
 * Forwards user-interface requests to server-side objects and opens the matching document views
 * for the main view model. Most methods call InvokeMethodAsync with an object id read from cd
 * (managers, monitors, reports, file system, licenses and others), the remote method name as a
 * string, this as the caller and the arguments. They then cast the awaited object to the expected
 * result type. Restore and import uploads go through cd.Roap.SendFileAsync instead. Settings
 * setters clear the model's IsDirty flag only after the send completes, and the Subscribe methods
 * return ids that the UnSubscribe methods take back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Sends the report's Id and a flag that is true only when progressCallback is not null,
        /// and also passes the same callback by name. The Task is returned without async/await, so
        /// an exception thrown synchronously by InvokeMethodAsync before it returns a task reaches
        /// the caller directly rather than through the task.
        /// </summary>
        public Task DownloadLog(ReportViewModel reportVM, OnProgressDelegate progressCallback = null)
        {
            return InvokeMethodAsync(cd?.LogRepositoryOid, "DownloadLogs", this, reportVM.Id, progressCallback != null, progressCallback: progressCallback);
        }

        /// <summary>
        /// Sends the log entry's Model, not the view model itself, to the log repository's
        /// CancelEventLogDownload.
        /// </summary>
        public async Task Cancel(LogRepositoryLogViewModel logVM)
        {
            await InvokeMethodAsync(cd?.LogRepositoryOid, "CancelEventLogDownload", this, logVM.Model);
        }

        #region Monitors
        /// <summary>
        /// nameof(GetResultModels) makes the remote method name equal to this method's name, so
        /// renaming this method also changes the string sent to the server. The monitor is
        /// identified by its host Id and template Id.
        /// </summary>
        public async Task<SResultModel[]> GetResultModels(IMonitorViewModel monitorVM)
        {
            return (SResultModel[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetResultModels), this, monitorVM.Host.Id, monitorVM.Template.Id);
        }
        #endregion

        #region Backup/Import configurations
        /// <summary>
        /// The backup content comes back as a byte array from the managers object's
        /// BackupConfiguration.
        /// </summary>
        public async Task<byte[]> BackupConfigurationAsync(string outputDirectory)
        {
            return (byte[])await InvokeMethodAsync(cd?.ManagersOid, "BackupConfiguration", this);
        }

        /// <summary>
        /// The backup zip is uploaded as a file with FileExchangeMode.RestoreBackup rather than
        /// through InvokeMethodAsync. CheckConnection runs first because cd.Roap is then
        /// dereferenced without the null-conditional used for the object id.
        /// </summary>
        public async Task RestoreBackupConfigurationAsync(string backupZipFile)
        {
            CheckConnection();
            await cd.Roap.SendFileAsync(cd?.ManagersOid, new FileInfo(backupZipFile), (uint)FileExchangeMode.RestoreBackup);
        }

        /// <summary>
        /// Returns the remote call's Task directly, like DownloadLog.
        /// </summary>
        public Task ClearConfigurationAsync()
        {
            return InvokeMethodAsync(cd?.ManagersOid, "ClearConfiguration", this);
        }

        /// <summary>
        /// Same upload path as RestoreBackupConfigurationAsync, differing only in the
        /// ImportServerManager2018 mode and the progress and cancellation arguments.
        /// </summary>
        public async Task ImportServerManager2018ConfigurationAsync(string backupZipFile, OnProgressDelegate progressCallback, CancellationTokenSource cts)
        {
            CheckConnection();
            // Progress for the upload goes to progressCallback; cancelling cts cancels the upload.
            await cd.Roap.SendFileAsync(cd?.ManagersOid, new FileInfo(backupZipFile), (uint)FileExchangeMode.ImportServerManager2018, progressCallback, cts);
        }

        /// <summary>
        /// Uploads the file with FileExchangeMode.Import and, unlike the 2018 import, without
        /// progress reporting or cancellation.
        /// </summary>
        public async Task ImportAsync(string fileName)
        {
            CheckConnection();
            await cd.Roap.SendFileAsync(cd?.ManagersOid, new FileInfo(fileName), (uint)FileExchangeMode.Import);
        }



        #endregion

        /// <summary>
        /// The success message is shown only after the remote call finishes; if InvokeMethodAsync
        /// throws, the exception propagates and no success message appears.
        /// </summary>
        private async Task EmailDiagnostics()
        {
            await InvokeMethodAsync(cd?.ManagersOid, nameof(EmailDiagnostics), this);
            Commands.DisplaySuccess(Resources.EMAIL_DIAGNOSTICS_SUCCESS);
        }

        void ViewServiceLog(object sender)
        {
            ServiceLogVM.Watch(sender);
        }

        /// <summary>
        /// Set only by QueryServiceStatus; the auto-property setter raises no change notification
        /// itself, so QueryServiceStatus raises it for both properties.
        /// </summary>
        public bool IsServiceRunning { get; private set; }
        /// <summary>
        /// Derived from IsServiceRunning, so it has no notification of its own and relies on
        /// QueryServiceStatus raising one.
        /// </summary>
        public bool IsServiceStopped { get { return !IsServiceRunning; } }

        /// <summary>
        /// Starts the status query without waiting, so the menu opens with the previous values and
        /// both properties update when the query finishes.
        /// </summary>
        public void ServiceMenuItemOpened()
        {
            QueryServiceStatus().FireAndForget();
        }

        private async Task QueryServiceStatus()
        {
            // Commands.IsServiceRunning runs on the thread pool through Task.Run, so the calling
            // thread is not blocked while the status is read; null is passed as its argument.
            bool isServiceRunning = await Task.Run<bool>(() => Commands.IsServiceRunning(null));
            IsServiceRunning = isServiceRunning;
            // Both names are raised because bindings to either property would otherwise keep
            // showing the old value.
            NotifyPropertyChanged(nameof(IsServiceStopped));
            NotifyPropertyChanged(nameof(IsServiceRunning));
        }

        /// <summary>
        /// When ViewDetail&lt;LicensesDocViewModel&gt; returns false, a new LicensesDocViewModel
        /// for vm is created and added with the same focus flag; the other ViewDetail overloads
        /// that take a view model follow this pattern.
        /// </summary>
        public void ViewDetail(LicensesViewModel vm, bool focus = false)
        {
            if (!ViewDetail<LicensesDocViewModel>(vm, focus))
            {
                var dvm = new LicensesDocViewModel(vm);
                AddDocView(dvm, focus);
            }
        }

        /// <summary>
        /// The remote method depends on nodeCount. Register(email, key, 5) calls RegisterEx with 5
        /// as an extra argument, while Register(email, key) calls Register without it. Either way
        /// the returned License is merged into LicensesVM with AddOrUpdate.
        /// </summary>
        public async Task Register(string email, string key, int? nodeCount = null)
        {
            License license;

            if (nodeCount.HasValue)
                license = (License)await InvokeMethodAsync(cd?.LicensesOid, "RegisterEx", this, email, key, nodeCount);
            else
                license = (License)await InvokeMethodAsync(cd?.LicensesOid, "Register", this, email, key);

            LicensesVM.AddOrUpdate(license);
        }

        /// <summary>
        /// The License returned by the server, not a locally edited one, is handed to
        /// LicensesVM.Set.
        /// </summary>
        public async Task SetNodeCount(string key, string mac, int newMaxNodesCount)
        {
            License license = (License)await InvokeMethodAsync(cd?.LicensesOid, "SetNodeCount", this, key, mac, newMaxNodesCount);
            LicensesVM.Set(license);
        }

        /// <summary>
        /// Sends the key and mac and passes the License the server returns to
        /// LicensesVM.Unregister.
        /// </summary>
        public async Task Unregister(string key, string mac)
        {
            License license = (License)await InvokeMethodAsync(cd?.LicensesOid, "Unregister", this, key, mac);
            LicensesVM.Unregister(license);
        }

        /// <summary>
        /// Counted locally from HostVMs; no server call is made.
        /// </summary>
        public int NumberOfConfiguredHosts
        {
            get { return HostVMs.Count; }
        }

        /// <summary>
        /// Both IsLicensed overloads answer from LicensesVM without contacting the server.
        /// </summary>
        public bool IsLicensed(TemplateTypes templateType)
        {
            return LicensesVM.IsLicensed(templateType);
        }

        public bool IsLicensed(TemplateSubTypes subType)
        {
            return LicensesVM.IsLicensed(subType);
        }

        /// <summary>
        /// Does nothing until LicensesVM exists. Otherwise LicensesVM is updated first, and any
        /// open licenses document is re-initialized afterwards so it reads the updated state.
        /// </summary>
        private void OnLicenseUpdatedEvent(string fileName, License license, string error)
        {
            if (LicensesVM == null)
                return;

            LicensesVM.OnLicenseUpdatedEvent(fileName, license, error);

            LicensesDocViewModel dvm = GetDocument<LicensesDocViewModel>(LicensesVM);
            if (dvm != null)
                dvm.Initialize();
        }

        /// <summary>
        /// GetLogicalDisks and the GetFileSystemModels overloads call different file-system
        /// methods: ReadLogicalDisks, Read, ReadEx (adds showFiles) and ReadWithFilter (adds filter
        /// and showFiles). In each of them the host is sent by Id.
        /// </summary>
        public async Task<FileSystemItemModel[]> GetLogicalDisks(HostModel host)
        {
            return (FileSystemItemModel[])await InvokeMethodAsync(cd?.FileSystemOid, "ReadLogicalDisks", this, host.Id);
        }

        public async Task<FileSystemItemModel[]> GetFileSystemModels(HostModel host, string path)
        {
            return (FileSystemItemModel[])await InvokeMethodAsync(cd?.FileSystemOid, "Read", this, host.Id, path);
        }

        public async Task<FileSystemItemModel[]> GetFileSystemModels(HostModel host, string path, bool showFiles)
        {
            return (FileSystemItemModel[])await InvokeMethodAsync(cd?.FileSystemOid, "ReadEx", this, host.Id, path, showFiles);
        }

        public async Task<FileSystemItemModel[]> GetFileSystemModels(HostModel host, string path, string filter, bool showFiles)
        {
            return (FileSystemItemModel[])await InvokeMethodAsync(cd?.FileSystemOid, "ReadWithFilter", this, host.Id, path, filter, showFiles);
        }

        /// <summary>
        /// TestMask calls SearchEx with the mask and showFiles and returns the matching strings.
        /// </summary>
        public async Task<string[]> TestMask(HostModel host, string mask, bool showFiles)
        {
            return (string[])await InvokeMethodAsync(cd?.FileSystemOid, "SearchEx", this, host.Id, mask, showFiles);
        }

        /// <summary>
        /// Passes usePreviousDay and the entry pattern model to TestEx, with progress reported
        /// through progressCallback.
        /// </summary>
        public async Task<string[]> Test(HostModel host, string mask, bool usePreviousDay, EntryPatternModel model, OnProgressDelegate progressCallback)
        {
            return (string[])await InvokeMethodAsync(cd?.FileSystemOid, "TestEx", this, host.Id, mask, usePreviousDay, model, progressCallback: progressCallback);
        }

        public async Task<FileSystemItemModel[]> ReadTemporaryDirectories(HostModel host)
        {
            return (FileSystemItemModel[])await InvokeMethodAsync(cd?.FileSystemOid, "ReadTemporaryDirectories", this, host.Id);
        }

        /// <summary>
        /// Any exception from the remote call is displayed and swallowed, so the returned task
        /// completes normally even when creating the defaults fails.
        /// </summary>
        private async Task CreateDefaultObjects()
        {
            try
            {
                await InvokeMethodAsync(cd?.ManagersOid, "CreateDefaultObjects", this);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        public void ViewDetail(RunningReportsTreeViewModel vm)
        {
            if (!ViewDetail<RunningReportsDocViewModel>(vm, false))
            {
                var dvm = new RunningReportsDocViewModel(vm);
                AddDocView(dvm, false);
            }
        }

        public void ViewDetail(RunningMonitorsTreeViewModel vm)
        {
            if (!ViewDetail<RunningMonitorsDocViewModel>(vm, false))
            {
                var dvm = new RunningMonitorsDocViewModel(vm);
                AddDocView(dvm, false);
            }
        }

        /// <summary>
        /// Does nothing when disconnected or when subscriptionIds is null or empty. The ids are
        /// unsubscribed one at a time on the managers object; if one call throws, the remaining ids
        /// are not processed.
        /// </summary>
        public async Task UnSubscribeFromManagerEvents(uint[] subscriptionIds)
        {
            if (IsConnected && subscriptionIds != null && subscriptionIds.Length > 0)
            {
                foreach (uint subscriptionId in subscriptionIds)
                    await UnSubscribeFromEventAsync(cd?.ManagersOid, subscriptionId);

            }
        }

        public async Task<RunningExecutableStatusModel[]> GetRunningMonitors()
        {
            return (RunningExecutableStatusModel[])await InvokeMethodAsync(cd?.ManagersOid, "GetRunningMonitors", this);
        }

        /// <summary>
        /// Subscribes the same callback to MonitorAddedEvent and MonitorDeletedEvent on the
        /// managers object and returns the two ids in that order, the form
        /// UnSubscribeFromManagerEvents accepts.
        /// </summary>
        public async Task<uint[]> SubscribeToMonitorExecutableEvents(OnEventTriggeredDelegate callback)
        {
            uint addedSubscriptionId = await SubscribeAsync(cd?.ManagersOid, "MonitorAddedEvent", callback);
            uint deletedSubscriptionId = await SubscribeAsync(cd?.ManagersOid, "MonitorDeletedEvent", callback);
            return new uint[] { addedSubscriptionId, deletedSubscriptionId };
        }

        /// <summary>
        /// The monitor to stop is identified by a two-element array, host Id first and template Id
        /// second; for example {3, 7} for host 3 and template 7.
        /// </summary>
        public async Task SignalToStop(uint hostId, uint templateId)
        {
            await InvokeMethodAsync(cd?.MonitorsOid, "Cancel", this, new uint[] { hostId, templateId});
        }

        public async Task<RunningExecutableStatusModel[]> GetRunningReports()
        {
            return (RunningExecutableStatusModel[])await InvokeMethodAsync(cd?.ManagersOid, "GetRunningReports", this);
        }

        /// <summary>
        /// Same as SubscribeToMonitorExecutableEvents, for ReportAddedEvent and ReportDeletedEvent.
        /// </summary>
        public async Task<uint[]> SubscribeToReportExecutableEvents(OnEventTriggeredDelegate callback)
        {
            uint addedSubscriptionId = await SubscribeAsync(cd?.ManagersOid, "ReportAddedEvent", callback);
            uint deletedSubscriptionId = await SubscribeAsync(cd?.ManagersOid, "ReportDeletedEvent", callback);
            return new uint[] { addedSubscriptionId, deletedSubscriptionId };
        }

        /// <summary>
        /// Unlike the monitor overload, this sends a one-element array holding the report id to the
        /// reports object's Cancel.
        /// </summary>
        public async Task SignalToStop(uint reportId)
        {
            await InvokeMethodAsync(cd?.ReportsOid, "Cancel", this, new uint[] { reportId });
        }

        public void ViewReport(ErrorReportViewModel vm, bool focus)
        {
            if (!ViewDetail<ErrorReportDocViewModel>(vm, focus))
            {
                var dvm = new ErrorReportDocViewModel(vm);
                AddDocView(dvm, focus);
            }
        }

        /// <summary>
        /// OpenFirstDocument returns false when no SnmpTrapServerPropertiesDocViewModel could be
        /// opened; only then is a new one added, without focus. The property-page methods further
        /// down use the same pattern.
        /// </summary>
        public void ViewDetail(SnmpTrapServerPropertiesTabViewModel vm)
        {
            bool isOpen = OpenFirstDocument<SnmpTrapServerPropertiesDocViewModel>(false);
            if (!isOpen)
                AddDocView(new SnmpTrapServerPropertiesDocViewModel(), false);
        }

        /// <summary>
        /// If ViewDetail finds no document for vm, a RealTimeSnmpTrapServerDocViewModel is created
        /// with a null argument and added without focus.
        /// </summary>
        public void ViewDetail(SnmpTrapServerRealTimeViewTreeNode vm)
        {
            if (!ViewDetail<RealTimeSnmpTrapServerDocViewModel>(vm, false))
            {
                RealTimeSnmpTrapServerDocViewModel dvm = new RealTimeSnmpTrapServerDocViewModel(null);
                AddDocView(dvm, false);
            }
        }

        public async Task<SnmpTrapServerStatsModel> GetSnmpTrapServerStats()
        {
            SnmpTrapServerStatsModel model = (SnmpTrapServerStatsModel)await InvokeMethodAsync(cd?.SnmpTrapServerOid, "GetStats", this);
            return model;
        }

        public void ViewDetail(SyslogServerPropertiesTabViewModel vm)
        {
            bool isOpen = OpenFirstDocument<SyslogServerPropertiesDocViewModel>(false);
            if (!isOpen)
                AddDocView(new SyslogServerPropertiesDocViewModel(), false);
        }

        public void ViewDetail(SyslogServerRealTimeViewTreeNode vm)
        {
            if (!ViewDetail<RealTimeSyslogDocViewModel>(vm, false))
            {
                RealTimeSyslogDocViewModel dvm = new RealTimeSyslogDocViewModel(null);
                AddDocView(dvm, false);
            }
        }

        /// <summary>
        /// Syslog statistics come back as an array, unlike the single SnmpTrapServerStatsModel from
        /// GetSnmpTrapServerStats.
        /// </summary>
        public async Task<SyslogServerStatsModel[]> GetSyslogServerStats()
        {
            SyslogServerStatsModel[] model = (SyslogServerStatsModel[])await InvokeMethodAsync(cd?.SyslogServerOid, "GetStats", this);
            return model;
        }

        /// <summary>
        /// Reuses the first open startup wizard and brings it forward with focus; otherwise creates
        /// one, also with focus.
        /// </summary>
        public void StartupWizard(object sender)
        {
            StartupWizardDocViewModel sw = GetFirstDocument<StartupWizardDocViewModel>();
            if (sw != null)
                OpenDocumentView(sw, true);
            else
            {
                StartupWizardDocViewModel dvm = new StartupWizardDocViewModel();
                AddDocView(dvm, true);
            }
        }

        public void ViewDetail(DashboardViewModel vm, bool focus = false)
        {
            if (!ViewDetail<DashboardDocViewModel>(vm, focus))
            {
                DashboardDocViewModel dvm = new DashboardDocViewModel(vm);
                AddDocView(dvm, focus);
            }
        }

        /// <summary>
        /// cts is forwarded by name to InvokeMethodAsync; it defaults to null.
        /// </summary>
        public async Task<DashboardModel> GetDashboard(CancellationTokenSource cts = null)
        {
            return (DashboardModel)await InvokeMethodAsync(cd?.ManagersOid, "GetDashboard", this, cts: cts);
        }

        /// <summary>
        /// Opens the shared DashboardVM with focus, whatever the sender.
        /// </summary>
        public void ViewDashboard(object sender)
        {
            ViewDetail(DashboardVM, true);
        }

        /// <summary>
        /// An already open logon document is opened without focus, whereas a newly created one is
        /// added with focus.
        /// </summary>
        public void ViewServiceLogonAsDocument()
        {
            bool dvmIsOpen = OpenFirstDocument<ServiceLogonAsDocViewModel>(false);
            if (!dvmIsOpen)
            {
                var dvm = new ServiceLogonAsDocViewModel();
                AddDocView(dvm, true);
            }
        }

        /// <summary>
        /// When ViewDetail returns false, the new AgentServerPropertiesDocViewModel is built
        /// without vm.
        /// </summary>
        public void ViewDetail(AgentServerViewModel vm)
        {
            if (!ViewDetail<AgentServerPropertiesDocViewModel>(vm, false))
            {
                AgentServerPropertiesDocViewModel dvm = new AgentServerPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public async Task<AgentServerModel> GetAgentServerModel()
        {
            AgentServerModel model = (AgentServerModel)await InvokeMethodAsync(cd?.ManagersOid, "GetAgentServerModel", this);
            return model;
        }

        /// <summary>
        /// IsDirty is cleared only after the server call completes; if it throws, the model stays
        /// dirty.
        /// </summary>
        public async Task SetAgentServerModel(AgentServerModel model)
        {
            await InvokeMethodAsync(cd?.ManagersOid, "SetAgentServerModel", this, model);
            model.IsDirty = false;
        }

        /// <summary>
        /// Takes an already built document view model rather than a tree node. An open
        /// EvtxPropertiesDocViewModel with the same host Id and the same Log is opened with focus
        /// and vm is not added. Otherwise vm itself is added, so a second request for the same host
        /// and log opens the first document instead of adding a duplicate.
        /// </summary>
        public void ViewDetail(EvtxPropertiesDocViewModel vm)
        {
            foreach (var dvm in DocumentVMs)
            {
                EvtxPropertiesDocViewModel d = dvm as EvtxPropertiesDocViewModel;
                if (d != null)
                {
                    if ((d.HostModel.Id == vm.HostModel.Id) && (d.Log == vm.Log))
                    {
                        OpenDocumentView(d, true);
                        return;
                    }
                }
            }

            AddDocView(vm, true);
        }
        
        public async Task<EventLogProperties> GetEvtxProperties(HostModel hostModel, string log)
        {
            EventLogProperties elp = (EventLogProperties)await InvokeMethodAsync(cd?.EventLogWatcherOid, "GetLog", this, hostModel.Id, log);
            return elp;
        }

        /// <summary>
        /// mode is converted to byte before sending, so it travels as the enum's numeric value.
        /// </summary>
        public async Task SetEvtxProperties(HostModel hostModel, string log, long maxSize, EventLogMode mode)
        {
            await InvokeMethodAsync(cd?.EventLogWatcherOid, "SetLog", this, hostModel.Id, log, maxSize, (byte)mode);
        } 

        public async Task<string> BackupLog(HostModel hostModel, string log, string backupPath)
        {
            string s = (string)await InvokeMethodAsync(cd?.EventLogWatcherOid, nameof(BackupLog), this, hostModel.Id, log, backupPath);
            return s;
        }

        public async Task ClearLog(HostModel hostModel, string log)
        {
            await InvokeMethodAsync(cd?.EventLogWatcherOid, nameof(ClearLog), this, hostModel.Id, log);
        }

        public async Task<CpuRealTimeModel[]> GetCpuLoad(HostModel host)
        {
            return (CpuRealTimeModel[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetCpuLoad), this, host.Id);
        }

        /// <summary>
        /// The boxed result is unboxed with (byte), which throws InvalidCastException unless the
        /// server object is exactly a byte. The (uint) and (int) casts elsewhere in this file have
        /// the same requirement.
        /// </summary>
        public async Task<byte> GetMemoryLoad(HostModel host)
        {
            return (byte)await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetMemoryLoad), this, host.Id);
        }

        public async Task<uint> Ping(HostModel host, TemplateModel template)
        {
            return (uint)await InvokeMethodAsync(cd?.MonitorsOid, nameof(Ping), this, host.Id, template.Id);
        }

        public async Task<SnmpValueModel> GetSnmpValue(HostModel host, TemplateModel template)
        {
            return (SnmpValueModel)await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetSnmpValue), this, host.Id, template.Id);
        }

        public async Task<VariableModel[]> GetProcessResources(HostModel host, TemplateModel template)
        {
            return (VariableModel[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetProcessResources), this, host.Id, template.Id);
        }

        /// <summary>
        /// Reuses the first open options document; a new one is added with focus, whereas the
        /// property-page documents below are added without.
        /// </summary>
        public void Options(object sender)
        {
            bool o = OpenFirstDocument<OptionsDocViewModel>(false);
            if (!o)
            {
                OptionsDocViewModel dvm = new OptionsDocViewModel();
                AddDocView(dvm, true);
            }
        }

        public void ViewDetail(EmailPropertiesTreeNodeViewModel vm)
        {
            bool o = OpenFirstDocument<EmailPropertiesDocViewModel>(false);
            if (!o)
            {
                EmailPropertiesDocViewModel dvm = new EmailPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public void ViewDetail(MiscPropertiesTreeNodeViewModel vm)
        {
            bool o = OpenFirstDocument<MiscPropertiesDocViewModel>(false);
            if (!o)
            {
                MiscPropertiesDocViewModel dvm = new MiscPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public void ViewDetail(WebProxyTreeNodeViewModel vm)
        {
            bool o = OpenFirstDocument<WebProxyPropertiesDocViewModel>(false);
            if (!o)
            {
                WebProxyPropertiesDocViewModel dvm = new WebProxyPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public void ViewDetail(SyslogServerPropertiesTreeNodeViewModel vm)
        {
            bool o = OpenFirstDocument<SyslogServerPropertiesDocViewModel>(false);
            if (!o)
            {
                SyslogServerPropertiesDocViewModel dvm = new SyslogServerPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public void ViewDetail(SnmpTrapServerPropertiesTreeNodeViewModel vm)
        {
            bool o = OpenFirstDocument<SnmpTrapServerPropertiesDocViewModel>(false);
            if (!o)
            {
                SnmpTrapServerPropertiesDocViewModel dvm = new SnmpTrapServerPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public void ViewDetail(SecurityPropertiesTreeNodeViewModel vm)
        {
            bool o = OpenFirstDocument<SecurityPropertiesDocViewModel>(false);
            if (!o)
            {
                SecurityPropertiesDocViewModel dvm = new SecurityPropertiesDocViewModel();
                AddDocView(dvm, false);
            }
        }

        public async Task<OptionsModel> GetOptions()
        {
            OptionsModel model = (OptionsModel)await InvokeMethodAsync(cd?.ManagersOid, nameof(GetOptions), this);
            return model;
        }

        /// <summary>
        /// Clears IsDirty after a successful send, then notifies Commands of the web proxy settings
        /// carried inside OptionsModel; a failure skips both steps.
        /// </summary>
        public async Task SetOptions(OptionsModel options)
        {
            await InvokeMethodAsync(cd?.ManagersOid, "SetOptions", this, options);
            options.IsDirty = false;
            Commands.OnLocalSettingsUpdated(options.WebProxyModel);
        }

        /// <summary>
        /// Same save sequence as SetOptions for the web proxy model alone.
        /// </summary>
        public async Task SetWebProxyOptions(WebProxyModel model)
        {
            await InvokeMethodAsync(cd?.ManagersOid, "SetWebProxyOptions", this, model);
            model.IsDirty = false;
            Commands.OnLocalSettingsUpdated(model);
        }

        public async Task<HtmlTemplatesModel> GetHtmlTemplates()
        {
            HtmlTemplatesModel model = (HtmlTemplatesModel)await InvokeMethodAsync(cd?.ActionsOid, nameof(GetHtmlTemplates), this);
            return model;
        }

        /// <summary>
        /// A null or unchanged model is skipped without a server call; otherwise IsDirty is cleared
        /// after the update succeeds. SetAppSettings and SetEmailOptions follow the same rule.
        /// </summary>
        public async Task SetHtmlTemplates(HtmlTemplatesModel model)
        {
            if (model != null && model.IsDirty)
            {
                await InvokeMethodAsync(cd?.ActionsOid, nameof(SetHtmlTemplates), this, model);
                model.IsDirty = false;
            }
        }

        public async Task<AppSettingsModel> GetAppSettings()
        {
            AppSettingsModel model = (AppSettingsModel)await InvokeMethodAsync(cd?.ManagersOid, nameof(GetAppSettings), this);
            return model;
        }

        public async Task SetAppSettings(AppSettingsModel model)
        {
            if (model != null && model.IsDirty)
            {
                await InvokeMethodAsync(cd?.ManagersOid, nameof(SetAppSettings), this, model);
                model.IsDirty = false;
            }
        }

        public async Task<string> GetTempPath()
        {
            return (string)await InvokeMethodAsync(cd?.ManagersOid, nameof(GetTempPath), this);
        }

        /// <summary>
        /// Returns the remote call's Task without awaiting it.
        /// </summary>
        public Task SetTempPath(string value)
        {
            return InvokeMethodAsync(cd?.ManagersOid, nameof(SetTempPath), this, value);
        }

        /// <summary>
        /// Email options are read with ReadEx and written with UpdateEx on the email options
        /// object.
        /// </summary>
        public async Task<EmailOptionsExModel> GetEmailOptions()
        {
            return (EmailOptionsExModel)await InvokeMethodAsync(cd?.EmailOptionsOid, "ReadEx", this);
        }

        public async Task SetEmailOptions(EmailOptionsExModel model)
        {
            if (model != null && model.IsDirty)
            {
                await InvokeMethodAsync(cd?.EmailOptionsOid, "UpdateEx", this, model);
                model.IsDirty = false;
            }
        }

        /// <summary>
        /// Sends the given model to the email options object's Test along with true, reporting
        /// progress through progressCallback.
        /// </summary>
        public async Task Test(EmailOptionsModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.EmailOptionsOid, nameof(Test), this, model, true, progressCallback: progressCallback);
        }

        public async Task<SnmpTrapServerModel> GetSnmpTrapServerModel()
        {
            SnmpTrapServerModel model = (SnmpTrapServerModel)await InvokeMethodAsync(cd?.SnmpTrapServerOid, "Read", this);
            return model;
        }

        /// <summary>
        /// Unlike SetHtmlTemplates, model is read without a null check, so it must not be null; a
        /// clean model sends nothing. SetSyslogServerModel works the same way.
        /// </summary>
        public async Task SetSnmpTrapServerModel(SnmpTrapServerModel model)
        {
            if (model.IsDirty)
            {
                await InvokeMethodAsync(cd?.SnmpTrapServerOid, "Update", this, model);
                model.IsDirty = false;
            }
        }

        /// <summary>
        /// ClearSnmpTrapServerCache and ClearSyslogServerCache call each server object's ClearCache
        /// with no arguments.
        /// </summary>
        public async Task ClearSnmpTrapServerCache()
        {
            await InvokeMethodAsync(cd?.SnmpTrapServerOid, "ClearCache", this);
        }

        public async Task<SyslogServerModel> GetSyslogServerModel()
        {
            SyslogServerModel model = (SyslogServerModel)await InvokeMethodAsync(cd?.SyslogServerOid, "Read", this);
            return model;
        }

        public async Task SetSyslogServerModel(SyslogServerModel model)
        {
            if (model.IsDirty)
            {
                await InvokeMethodAsync(cd?.SyslogServerOid, "Update", this, model);
                model.IsDirty = false;
            }
        }

        public async Task ClearSyslogServerCache()
        {
            await InvokeMethodAsync(cd?.SyslogServerOid, "ClearCache", this);
        }

        /// <summary>
        /// The certificate methods query the monitors object. GetSSLCertificate returns one model,
        /// while GetDigitalSignatures and GetWindowsSSLCertificates return arrays.
        /// </summary>
        public async Task<X509Certificate2Model> GetSSLCertificate(HostModel hostModel, TemplateModel templateModel)
        {
            return (X509Certificate2Model)await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetSSLCertificate), this, hostModel.Id, templateModel.Id);
        }

        public async Task<X509Certificate2Model[]> GetDigitalSignatures(HostModel hostModel, TemplateModel templateModel)
        {
            return (X509Certificate2Model[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetDigitalSignatures), this, hostModel.Id, templateModel.Id);
        }

        /// <summary>
        /// storeLocation is sent as a byte: StoreLocation.CurrentUser goes as 1 and
        /// StoreLocation.LocalMachine as 2.
        /// </summary>
        public async Task<X509Certificate2Model[]> GetWindowsSSLCertificates(HostModel hostModel, StoreLocation storeLocation)
        {
            return (X509Certificate2Model[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetWindowsSSLCertificates), this, hostModel.Id, (byte)storeLocation);
        }

        /// <summary>
        /// The remote name is the literal GetDnsBlResults, not nameof, so renaming this method does
        /// not change what is sent.
        /// </summary>
        public async Task<SResultModel> GetDnsBlackListResults(HostModel hostModel, TemplateModel templateModel)
        {
            return (SResultModel)await InvokeMethodAsync(cd?.MonitorsOid, "GetDnsBlResults", this, hostModel.Id, templateModel.Id);
        }

        /// <summary>
        /// The id returned here is the one UnSubscribeFromSaveAs expects; both use the reports
        /// object.
        /// </summary>
        public async Task<uint> SubscribeToSaveAs(OnEventTriggeredDelegate callback)
        {
            return await SubscribeAsync(cd?.ReportsOid, "SaveAsCompleteEvent", callback);
        }

        public async Task UnSubscribeFromSaveAs(uint id)
        {
            await UnSubscribeFromEventAsync(cd?.ReportsOid, id);
        }

        /// <summary>
        /// Each SaveAs overload picks a different reports method by the kind of content. The
        /// summary overload takes both models from the view model, and the host and template
        /// overloads send only the Id. Each returns the int the server sends back.
        /// </summary>
        public async Task<int> SaveAs(SummaryReportContentViewModel vm, string fileName)
        {
            return (int)await InvokeMethodAsync(cd?.ReportsOid, "SaveSummaryReportContentModel", this, vm.ReportModel, vm.Model, fileName);
        }

        public async Task<int> SaveAs(ReportModel rm, HostInventoryReportContentModel m, string fileName)
        {
            return (int)await InvokeMethodAsync(cd?.ReportsOid, "SaveHostInventoryReportContentModel", this, rm, m, fileName);
        }

        public async Task<int> SaveAs(ReportModel rm, TableReportContentModel m, string fileName)
        {
            return (int)await InvokeMethodAsync(cd?.ReportsOid, "SaveTableReportContentModel", this, rm, m, fileName);
        }

        public async Task<int> SaveAs(DataTableEx dt, PageCollectionModel m, string fileName)
        {
            return (int)await InvokeMethodAsync(cd?.ReportsOid, "SaveDataTablePageCollection", this, dt, m, fileName);
        }

        public async Task<int> SaveAs(HostModel m, string fileName)
        {
            return (int)await InvokeMethodAsync(cd?.ReportsOid, "SaveHostSummary", this, m.Id, fileName);
        }

        public async Task<int> SaveAs(TemplateModel m, string fileName)
        {
            return (int)await InvokeMethodAsync(cd?.ReportsOid, "SaveTemplateSummary", this, m.Id, fileName);
        }

        /// <summary>
        /// Sends id to the reports object's CancelDownloadReportAsync.
        /// </summary>
        public async Task CancelSaveAsSummaryReport(int id)
        {
            await InvokeMethodAsync(cd?.ReportsOid, "CancelDownloadReportAsync", this, id);
        }

        /// <summary>
        /// Each ViewEmailDoc call adds a new EmailDocViewModel with focus; no open document is
        /// looked up first.
        /// </summary>
        public void ViewEmailDoc(ReportModel report, TableReportContentModel content)
        {
            AddDocView(new EmailDocViewModel(report, content), true);
        }

        /// <summary>
        /// The EmailAsync overloads differ only in the remote method chosen for the content type,
        /// and each returns InvokeMethodAsync's task directly.
        /// </summary>
        public Task EmailAsync(ReportModel rm, TableReportContentModel cm, ActionModel am, OnProgressDelegate progressCallback)
        {
            return InvokeMethodAsync(cd?.EmailOptionsOid, "EmailReportContentModel", this, rm, cm, am, progressCallback: progressCallback);
        }

        /// <summary>
        /// EmailDocViewModel receives the table first and the page collection second, the reverse
        /// of this method's parameter order.
        /// </summary>
        public void ViewEmailDoc(PageCollectionModel pcm, DataTableEx dt)
        {
            AddDocView(new EmailDocViewModel(dt, pcm), true);
        }

        public Task EmailAsync(DataTableEx dt, PageCollectionModel pcm, ActionModel am, OnProgressDelegate progressCallback)
        {
            return InvokeMethodAsync(cd?.EmailOptionsOid, "EmailDataTablePageCollection", this, dt, pcm, am, progressCallback: progressCallback);
        }

        public void ViewEmailDoc(ReportModel report, SummaryReportContentModel content)
        {
            AddDocView(new EmailDocViewModel(report, content), true);
        }

        public Task EmailAsync(ReportModel rm, SummaryReportContentModel cm, ActionModel am, OnProgressDelegate progressCallback)
        {
            return InvokeMethodAsync(cd?.EmailOptionsOid, "EmailSummaryReportContentModel", this, rm, cm, am, progressCallback: progressCallback);
        }

        /// <summary>
        /// Processes and services are listed for a host given by its raw id rather than a
        /// HostModel.
        /// </summary>
        public async Task<string[]> GetProcesses(uint hostId)
        {
            return (string[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetProcesses), this, hostId);
        }

        public async Task<ServiceModel[]> GetServices(uint hostId)
        {
            return (ServiceModel[])await InvokeMethodAsync(cd?.MonitorsOid, nameof(GetServices), this, hostId);
        }

        /// <summary>
        /// The SNMP browser document is looked up by hostVM and, if ViewDetail returns false, added
        /// with focus.
        /// </summary>
        public void ViewSnmpBrowser(HostViewModel hostVM)
        {
            if (!ViewDetail<SnmpBrowserDocViewModel>(hostVM, true))
            {
                SnmpBrowserDocViewModel dvm = new SnmpBrowserDocViewModel(hostVM);
                AddDocView(dvm, true);
            }
        }

        /// <summary>
        /// SnmpGet, SnmpGetNext and SnmpWalk call the hosts object under their own names via
        /// nameof, with the host id and the starting OID; CancelSnmpWalk sends the same host id.
        /// </summary>
        public async Task<SnmpVariableModel[]> SnmpGet(HostViewModel hostVM, string oid)
        {
            return (SnmpVariableModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(SnmpGet), this, hostVM.Id, oid);
        }

        public async Task<SnmpVariableModel[]> SnmpGetNext(HostViewModel hostVM, string oid)
        {
            return (SnmpVariableModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(SnmpGetNext), this, hostVM.Id, oid);
        }

        public async Task<SnmpVariableModel[]> SnmpWalk(HostViewModel hostVM, string oid)
        {
            return (SnmpVariableModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(SnmpWalk), this, hostVM.Id, oid);
        }

        public async Task CancelSnmpWalk(HostViewModel hostVM)
        {
            await InvokeMethodAsync(cd?.HostsOid, nameof(CancelSnmpWalk), this, hostVM.Id);
        }

        /// <summary>
        /// Sends the whole HostModel, not its Id, to the trap server object's Discover, with
        /// progress through progressDelegate.
        /// </summary>
        public async Task DiscoverSnmpV3Device(HostModel h, OnProgressDelegate progressDelegate)
        {
            await InvokeMethodAsync(cd?.SnmpTrapServerOid, "Discover", this, h, progressCallback: progressDelegate);
        }

        public async Task<SmartAttributeModel[]> GetSmartAttributeModels(HostModel hostModel, string netName)
        {
            return (SmartAttributeModel[])await InvokeMethodAsync(cd?.MonitorsOid, "GetSmartAttributeModels", this, hostModel.Id, netName);
        }

        /// <summary>
        /// Subscribes callback to DirectorySizeEvent on the file-system object and returns the
        /// subscription id.
        /// </summary>
        public async Task<uint> SubscribeToDirectorySize(OnEventTriggeredDelegate callback)
        {
            return await SubscribeAsync(cd?.FileSystemOid, "DirectorySizeEvent", callback);
        }
    }



}
