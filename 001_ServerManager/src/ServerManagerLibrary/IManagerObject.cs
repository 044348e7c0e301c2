/*
 * Declares server-wide management operations: dashboard and status reads, lists of running
 * monitors and reports, options and app settings, and configuration backup and clearing. It also
 * covers WMI quotas, agent server settings, statistics and a temp path. Every method takes a
 * sender object first. Paired events announce monitors, auto configs and reports being added and
 * deleted, and monitor deletion uses its own delegate type.
 */
namespace ServerManagerLibrary
{
    public interface IManagerObject
    {
        DashboardModel GetDashboard(object sender);
        GlobalStatus GetGlobalStatus(object sender);
        RunningExecutableStatusModel[] GetRunningMonitors(object sender);
        RunningExecutableStatusModel[] GetRunningReports(object sender);

        // monitors
        event ExecutableAddedEventDelegate AutoConfigAddedEvent;
        event ExecutableDeletedEventDelegate AutoConfigDeletedEvent;
        event ExecutableAddedEventDelegate MonitorAddedEvent;
        event MonitorDeletedEventDelegate MonitorDeletedEvent;

        // reports
        event ExecutableAddedEventDelegate ReportAddedEvent;
        event ExecutableDeletedEventDelegate ReportDeletedEvent;

        /// <summary>
        /// ExecuteMonitorAndWait and ExecuteTempMonitor both take a host id and a TemplateModel and
        /// return a Task of SResultModel; only ExecuteMonitorAndWait has a verbose flag.
        /// </summary>
        System.Threading.Tasks.Task<SResultModel> ExecuteMonitorAndWait(object sender, uint hostId, TemplateModel templateModel, bool verbose);

        // options
        OptionsModel GetOptions(object sender);
        void SetOptions(object sender, OptionsModel option);
        void SetWebProxyOptions(object sender, WebProxyModel model);
        AppSettingsModel GetAppSettings(object sender);
        void SetAppSettings(object sender, AppSettingsModel option);

        // backups
        byte[] BackupConfiguration(object sender);
        /// <summary>
        /// BackupConfiguration returns the configuration as a byte array. ClearConfiguration
        /// returns nothing, and EmailDiagnostics returns only a Task.
        /// </summary>
        void ClearConfiguration(object sender);
        System.Threading.Tasks.Task EmailDiagnostics(object sender);

        // upgrade
        bool ReadServerManager2018Installed(object sender);
        void UpgradeServerManager2018(object sender, bool importLicense, bool importConfigs, bool uninstall);

        // wmi
        System.Threading.Tasks.Task<WmiQuotaModel[]> GetWmiQuotas(object sender, uint[] hostIds);
        /// <summary>
        /// Returns a WmiQuotaModel array just as GetWmiQuotas does, which takes host ids instead of
        /// models.
        /// </summary>
        System.Threading.Tasks.Task<WmiQuotaModel[]> SetWmiQuotas(object sender, WmiQuotaModel[] models);

        AgentServerModel GetAgentServerModel(object sender);
        void SetAgentServerModel(object sender, AgentServerModel model);

        XPlatformShared.Data.DataTableEx GetServerStats(object sender);

        System.Threading.Tasks.Task<SResultModel> ExecuteTempMonitor(object sender, uint hostId, TemplateModel templateModel);
        /// <summary>
        /// GetTempPath and SetTempPath pair on a string path. GetPathStats and GetServerStats each
        /// return a DataTableEx.
        /// </summary>
        string GetTempPath(object sender);
        void SetTempPath(object sender, string tempPath);
        XPlatformShared.Data.DataTableEx GetPathStats(object sender);
    }
}
