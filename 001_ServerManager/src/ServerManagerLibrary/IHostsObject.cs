/*
 * Extends ICrudObject<HostModel> with host operations: importing hosts from network or directory
 * browse results, and linking hosts to templates, template groups, reports and report groups. It
 * also covers connection tests per protocol, inventory and disk space reads, SNMP queries, and DNS
 * and registry lookups. Every method takes a sender object first, and ids are uint throughout. Two
 * events of type HostChildItemUpdatedDelegate report child items created and deleted.
 */
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IHostsObject : ICrudObject<HostModel>
    {
        string GetLocalHostName(object sender);
        NodeModel[] GetChildren(object sender, HostModel model);
        /// <summary>
        /// Both import methods take a parent group id and an array of browse results and return a
        /// HostModel array. BrowseNetwork and BrowseActiveDirectory below return those same browse
        /// model types.
        /// </summary>
        HostModel[] AddNetworkResourceModels(object sender, uint parentGroupId, NetworkResourceModel[] models);
        HostModel[] AddDirectoryEntryModels(object sender, uint parentGroupId, DirectoryEntryModel[] models);
        string[] GetEventLogs(object sender, uint hostId, bool applicationLogs);
        /// <summary>
        /// Takes one source host id and an array of target host ids.
        /// </summary>
        void AssignObjectsToHosts(object sender, uint sourceHostId, uint[] targetHostIds);
        /// <summary>
        /// Most of the assign methods take a link flag. AssignTemplateToHost,
        /// AssignHostToTemplateGroups and AssignHostToReportGroups have none, and
        /// AssignTemplateToHost alone returns a bool.
        /// </summary>
        void AssignHostsToTemplate(object sender, uint templateId, uint[] hostIds, bool link);
        bool AssignTemplateToHost(object sender, uint hostId, uint templateId);
        void AssignTemplatesToHost(object sender, uint hostId, uint[] templateIds, bool link);
        void AssignHostToTemplateGroups(object sender, uint hostId, uint[] templateGroupIds);
        void AssignHostsToTemplateGroup(object sender, uint templateGroupId, uint[] hostIds, bool link);
        void AssignHostsToReport(object sender, uint reportId, uint[] hostIds, bool link);
        void AssignReportsToHost(object sender, uint hostId, uint[] reportIds, bool link);
        void AssignHostToReportGroups(object sender, uint hostId, uint[] reportGroupIds);
        void AssignHostsToReportGroup(object sender, uint reportGroupId, uint[] hostIds, bool link);
        /// <summary>
        /// Takes only the host id. Each of the four Unassign methods after it names one host and
        /// one template, report or group id.
        /// </summary>
        void UnassignAll(object sender, uint hostId);
        void UnassignTemplateFromHost(object sender, uint hostId, uint templateId);
        void UnassignReportFromHost(object sender, uint hostId, uint reportId);
        void UnassignHostFromTemplateGroup(object sender, uint hostId, uint templateGroupId);
        void UnassignHostFromReportGroup(object sender, uint hostId, uint reportGroupId);

        /// <summary>
        /// Each protocol test takes a whole HostModel rather than a host id.
        /// </summary>
        void TestWindows(object sender, HostModel model);
        void TestSftp(object sender, HostModel model);
        void TestFtp(object sender, HostModel model);
        void TestSnmp(object sender, HostModel model);
        void ClearAlert(object sender, uint hostId);
        event HostChildItemUpdatedDelegate ChildItemCreatedEvent;
        event HostChildItemUpdatedDelegate ChildItemDeletedEvent;
        AssignmentsModel ReadHostTemplateLinks(object sender);
        AssignmentsModel ReadHostReportLinks(object sender);
        DirectoryEntryModel[] BrowseActiveDirectory(object sender, DirectoryEntryModel model);
        NetworkResourceModel[] BrowseNetwork(object sender, NetworkResourceModel model);
        /// <summary>
        /// Inventory comes in several shapes. GetInventory returns a HostInventoryModel,
        /// GetInventoryEx and RefreshInventory share one signature and return DataTableEx arrays,
        /// and ReadInventory takes no host id and returns an array.
        /// </summary>
        HostInventoryModel GetInventory(object sender, uint hostId);
        DataTableEx[] GetInventoryEx(object sender, uint hostId);
        DataTableEx[] RefreshInventory(object sender, uint hostId);
        DataTableEx GetDiskSpace(object sender, uint hostId);
        HostInventoryModel[] ReadInventory(object sender);
        /// <summary>
        /// SnmpGet, SnmpGetNext and SnmpWalk share one signature, a host id plus an OID string.
        /// CancelSnmpWalk takes only the host id.
        /// </summary>
        SnmpVariableModel[] SnmpGet(object sender, uint hostId, string oid);
        SnmpVariableModel[] SnmpGetNext(object sender, uint hostId, string oid);
        SnmpVariableModel[] SnmpWalk(object sender, uint hostId, string oid);
        void CancelSnmpWalk(object sender, uint hostId);
        string[] ReadDnsRecord(object sender, uint hostId, DnsMonitorModel model);
        RegistryKeyModel ReadRegistryKeyNames(object sender, uint hostId, string path);
        /// <summary>
        /// Takes a host group id and returns uint host ids.
        /// </summary>
        uint[] ReadAssignedHosts(object sender, uint hostGroupId);
        void BatchUpdate(object sender, HostModel[] models);
    }
}
