/*
 * Declares monitor operations: bulk runs by host, template or group, clearing alerts, testing,
 * cancelling and reading result history. It also declares live probes against one host, such as
 * CPU, memory, ping, SNMP, certificates and performance counters. Every method takes a sender
 * object first, and most target a host by uint hostId, often with a templateId. Two
 * HostChildItemUpdatedDelegate events report child items created and deleted.
 */
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IMonitorsObject
    {
        /// <summary>
        /// Each bulk run takes a single host, template or group id and returns void.
        /// </summary>
        void ExecuteAllHostTemplates(object sender, uint hostId);
        void ExecuteAllTemplateHosts(object sender, uint templateId);
        void ExecuteAllMonitors(object sender, uint groupId);
        void ClearAlert(object sender, uint[] keyIds);
        /// <summary>
        /// Narrows ClearAlert from key id arrays to one host and one template plus key and subKey
        /// strings.
        /// </summary>
        void ClearItemAlert(object sender, uint hostId, uint templateId, string key, string subKey);
        /// <summary>
        /// Takes a whole TemplateModel rather than a template id and returns a Task of bool.
        /// </summary>
        Task<bool> Test(object sender, uint hostId, TemplateModel template, bool verbose);
        void Cancel(object sender, uint[] keysIds);
        SResultModel[] GetResultModels(object sender, uint hostId, uint templateId);
        /// <summary>
        /// Both range reads take a DateCriteriaModel, and the item variant below also takes a key
        /// string.
        /// </summary>
        SResultModel[] GetHistoryRange(object sender, uint[] keyIds, DateCriteriaModel dtModel);
        SResultModel[] GetItemHistoryRange(object sender, uint[] keyIds, string key, DateCriteriaModel dtModel);
        TableReadResponse GetHistoryTable(object sender, uint[] keyIds, HistoryReaderParams parameters);
        /// <summary>
        /// Returns an array synchronously, while GetMemoryLoad returns a single byte through a
        /// Task.
        /// </summary>
        CpuRealTimeModel[] GetCpuLoad(object sender, uint hostId);
        Task<byte> GetMemoryLoad(object sender, uint hostId);
        /// <summary>
        /// Ping, GetSnmpValue, GetProcessResources, GetSSLCertificate and GetDigitalSignatures all
        /// take a host id and a template id and return a Task. GetDnsBlResults takes the same ids
        /// but is synchronous.
        /// </summary>
        Task<uint> Ping(object sender, uint hostId, uint templateId);
        Task<SnmpValueModel> GetSnmpValue(object sender, uint hostId, uint templateId);
        Task<VariableModel[]> GetProcessResources(object sender, uint hostId, uint templateId);
        Task<X509Certificate2Model> GetSSLCertificate(object sender, uint hostId, uint templateId);
        Task<X509Certificate2Model[]> GetDigitalSignatures(object sender, uint hostId, uint templateId);
        /// <summary>
        /// Takes a byte store value in place of a template id.
        /// </summary>
        X509Certificate2Model[] GetWindowsSSLCertificates(object sender, uint hostId, byte store);
        SResultModel GetDnsBlResults(object sender, uint hostId, uint templateId);

        event HostChildItemUpdatedDelegate ChildItemCreatedEvent;
        event HostChildItemUpdatedDelegate ChildItemDeletedEvent;
        string[] GetProcesses(object sender, uint hostId);
        ServiceModel[] GetServices(object sender, uint hostId);
        SmartAttributeModel[] GetSmartAttributeModels(object sender, uint hostId, string netName);
        /// <summary>
        /// Counter discovery narrows step by step. First come the categories, then the instances of
        /// a category, then the counters of a category and instance, and last one counter's decimal
        /// value as a Task.
        /// </summary>
        string[] GetPerformanceMonitorCategories(object sender, uint hostId);
        string[] GetPerformanceMonitorInstances(object sender, uint hostId, string category);
        string[] GetPerformanceMonitorCounters(object sender, uint hostId, string category, string instance);
        Task<decimal> GetPerformanceMonitorCounterValue(object sender, uint hostId, string category, string instance, string counter);
        /// <summary>
        /// Takes no host id.
        /// </summary>
        string[] GetActiveDirectoryUsers(object sender);
        void ResetHostState(object sender, uint id);
        void ResetTemplateState(object sender, uint id);
        /// <summary>
        /// Both PowerShell calls take the same host id and model. The Raw variant returns a string,
        /// and the other returns a DataTableEx.
        /// </summary>
        string ExecutePowerShellScriptRaw(object sender, uint hostId, PowerShellMonitorModel m);
        DataTableEx ExecutePowerShellScript(object sender, uint hostId, PowerShellMonitorModel m);
        /// <summary>
        /// Returns a MonitorActionRulesModel of the same type it receives. GetTriggerSuppression
        /// reads that model by host id and template id.
        /// </summary>
        MonitorActionRulesModel SetTriggerSuppression(object sender, uint hostId, uint templateId, MonitorActionRulesModel model);
        MonitorActionRulesModel GetTriggerSuppression(object sender, uint hostId, uint templateId);
    }
}
