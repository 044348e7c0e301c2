/*
 * Holds one instance of every server-manager data collection, each created with a back-reference
 * to this container, either standalone or bound to an IpcClient connection. The licensing members
 * read the License list, which LoadLicences fills from the IpcClient. Host limits are checked by
 * walking the templates of each template type a product covers, gathering hosts linked directly,
 * through template groups and through host groups, and counting distinct host ids. GetBaseDat
 * resolves a collection from a DatFileTypes value. The Paste overloads take a cfg put on the
 * Windows clipboard under its type name, then either duplicate it into a target group or link the
 * existing item there, saving through the matching collection or the IpcClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalroTro;
using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Net;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Both constructors assign every public Dat field, but Licenses stays null until it is
    /// assigned, and the licensing members below enumerate it directly, so it must be set before
    /// they are used.
    /// </summary>
    public class Dats
    {
        #region Fields

        /// <summary>
        /// Null for an instance built by the parameterless constructor; Id, IsLocal, LoadLicences
        /// and CheckConnection treat null as standalone, while the Paste overloads read
        /// IpcClient.Id and so need it set.
        /// </summary>
        public IpcClient IpcClient;

        // HostTemplateLinks
        public HostTemplateLinksDat HostTemplateLinksDat;
        public HostTemplateExclusionLinksDat HostTemplateExclusionLinksDat;
        /// <summary>
        /// These link collections cover each pairing of a host or host group with a template or
        /// template group; AddAssignedHostCfgs reads them to find which hosts a template reaches.
        /// </summary>
        public HostGroupTemplateLinksDat HostGroupTemplateLinksDat;
        public HostTemplateGroupLinksDat HostTemplateGroupLinksDat;
        public HostGroupTemplateGroupLinksDat HostGroupTemplateGroupLinksDat;

        // HostReportLinks
        public HostReportLinksDat HostReportLinksDat;
        /// <summary>
        /// The report link collections pair hosts and host groups with reports and report groups in
        /// the same way; in this class they are reached only through GetBaseDat.
        /// </summary>
        public HostGroupReportLinksDat HostGroupReportLinksDat;
        public HostReportGroupLinksDat HostReportGroupLinksDat;
        public HostGroupReportGroupLinksDat HostGroupReportGroupLinksDat;

        // MonitorHierarchyLinks
        public MonitorHierarchyLinksDat MonitorHierarchyLinksDat;

        // HostGroups
        public ActionGroupsDat ActionGroupsDat;
        public AutoConfigGroupsDat AutoConfigGroupsDat;
        public FilterGroupsDat FilterGroupsDat;
        public HostGroupsDat HostGroupsDat;
        public ReportGroupsDat ReportGroupsDat;
        public ScheduleGroupsDat ScheduleGroupsDat;
        public TemplateGroupsDat TemplateGroupsDat;
        public MonitorGroupsDat MonitorGroupsDat;

        // Hosts
        public ActionsDat ActionsDat;
        public AutoConfigsDat AutoConfigsDat;
        public CommonHtmlTemplatesDat CommonHtmlTemplatesDat;
        public DataProvidersDat DataProvidersDat;
        public DirectoryServicesDat DirectoryServicesDat;
        public EmailDat EmailDat;
        public FiltersDat FiltersDat;
        public HostsDat HostsDat;
        public SchedulesDat SchedulesDat;
        public ReportsDat ReportsDat;
        public TemplatesDat TemplatesDat;
        public WebProxyDat WebProxyDat;
        public WmiDat WmiDat;
        public WebServerOutputDat WebServerOutputDat;
        public SyslogServerDat SyslogServerDat;
        public SnmpServerDat SnmpServerDat;

        /// <summary>
        /// Null until the Licenses setter runs; every license query below enumerates it without
        /// checking for null.
        /// </summary>
        private List<License> licenses;
        /// <summary>
        /// Turned on by the Licenses setter on any assignment, so it becomes true even when null or
        /// an empty list is assigned.
        /// </summary>
        private bool licenseLoadComplete;

        #endregion

        public bool LicenseLoadComplete
        {
            get { return licenseLoadComplete; }
        }
        public List<License> Licenses
        {
            get { return licenses; }
            set
            {
                licenseLoadComplete = true;
                licenses = value;
            }
        }

        /// <summary>
        /// Standalone construction: each Dat gets only this container. Each Dat constructor
        /// receives this before later fields are assigned, so a Dat whose constructor reads a
        /// sibling field would see null for any sibling created after it; keep that in mind when
        /// inserting a new collection.
        /// </summary>
        public Dats()
        {
            HostTemplateLinksDat = new HostTemplateLinksDat(this);
            HostTemplateExclusionLinksDat = new HostTemplateExclusionLinksDat(this);
            HostGroupTemplateLinksDat = new HostGroupTemplateLinksDat(this);
            HostTemplateGroupLinksDat = new HostTemplateGroupLinksDat(this);
            HostGroupTemplateGroupLinksDat = new HostGroupTemplateGroupLinksDat(this);
            HostReportLinksDat = new HostReportLinksDat(this);
            HostGroupReportLinksDat = new HostGroupReportLinksDat(this);
            HostReportGroupLinksDat = new HostReportGroupLinksDat(this);
            HostGroupReportGroupLinksDat = new HostGroupReportGroupLinksDat(this);
            MonitorHierarchyLinksDat = new MonitorHierarchyLinksDat(this);

            // Host Groups
            ActionGroupsDat = new ActionGroupsDat(this);
            AutoConfigGroupsDat = new AutoConfigGroupsDat(this);
            FilterGroupsDat = new FilterGroupsDat(this);
            HostGroupsDat = new HostGroupsDat(this);
            ReportGroupsDat = new ReportGroupsDat(this);
            ScheduleGroupsDat = new ScheduleGroupsDat(this);
            TemplateGroupsDat = new TemplateGroupsDat(this);
            MonitorGroupsDat = new MonitorGroupsDat(this);

            // Hosts
            HostsDat = new HostsDat(this);

            // Others
            ActionsDat = new ActionsDat(this);
            AutoConfigsDat = new AutoConfigsDat(this);
            CommonHtmlTemplatesDat = new CommonHtmlTemplatesDat(this);
            DataProvidersDat = new DataProvidersDat(this);
            DirectoryServicesDat = new DirectoryServicesDat(this);
            EmailDat = new EmailDat(this);
            FiltersDat = new FiltersDat(this);
            SchedulesDat = new SchedulesDat(this);
            TemplatesDat = new TemplatesDat(this);
            ReportsDat = new ReportsDat(this);
            WebProxyDat = new WebProxyDat(this);
            WmiDat = new WmiDat(this);
            WebServerOutputDat = new WebServerOutputDat(this);
            SyslogServerDat = new SyslogServerDat(this);
            SnmpServerDat = new SnmpServerDat(this);
            // Runs after every field is assigned, so SystemStatus receives a fully populated
            // container; only this constructor calls it, the IpcClient one does not.
            SystemStatus.Initialize(this);
        }
        /// <summary>
        /// Remote construction: IpcClient is stored before any Dat is created, so it is already set
        /// when each Dat is built with the client and this container.
        /// </summary>
        public Dats(IpcClient ipcClient)
        {
            IpcClient = ipcClient;
            HostTemplateLinksDat = new HostTemplateLinksDat(ipcClient, this);
            HostTemplateExclusionLinksDat = new HostTemplateExclusionLinksDat(ipcClient, this);
            HostGroupTemplateLinksDat = new HostGroupTemplateLinksDat(ipcClient, this);
            HostTemplateGroupLinksDat = new HostTemplateGroupLinksDat(ipcClient, this);
            HostGroupTemplateGroupLinksDat = new HostGroupTemplateGroupLinksDat(ipcClient, this);
            HostReportLinksDat = new HostReportLinksDat(ipcClient, this);
            HostGroupReportLinksDat = new HostGroupReportLinksDat(ipcClient, this);
            HostReportGroupLinksDat = new HostReportGroupLinksDat(ipcClient, this);
            HostGroupReportGroupLinksDat = new HostGroupReportGroupLinksDat(ipcClient, this);
            MonitorHierarchyLinksDat = new MonitorHierarchyLinksDat(ipcClient, this);
            // Host Groups
            ActionGroupsDat = new ActionGroupsDat(ipcClient, this);
            AutoConfigGroupsDat = new AutoConfigGroupsDat(ipcClient, this);
            FilterGroupsDat = new FilterGroupsDat(ipcClient, this);
            HostGroupsDat = new HostGroupsDat(ipcClient, this);
            ReportGroupsDat = new ReportGroupsDat(ipcClient, this);
            ScheduleGroupsDat = new ScheduleGroupsDat(ipcClient, this);
            TemplateGroupsDat = new TemplateGroupsDat(ipcClient, this);
            MonitorGroupsDat = new MonitorGroupsDat(ipcClient, this);
            // Hosts
            HostsDat = new HostsDat(ipcClient, this);
            // Others
            ActionsDat = new ActionsDat(ipcClient, this);
            AutoConfigsDat = new AutoConfigsDat(ipcClient, this);
            CommonHtmlTemplatesDat = new CommonHtmlTemplatesDat(ipcClient, this);
            DataProvidersDat = new DataProvidersDat(ipcClient, this);
            DirectoryServicesDat = new DirectoryServicesDat(ipcClient, this);
            EmailDat = new EmailDat(ipcClient, this);
            FiltersDat = new FiltersDat(ipcClient, this);
            SchedulesDat = new SchedulesDat(ipcClient, this);
            ReportsDat = new ReportsDat(ipcClient, this);
            TemplatesDat = new TemplatesDat(ipcClient, this);
            WebProxyDat = new WebProxyDat(ipcClient, this);
            WmiDat = new WmiDat(ipcClient, this);
            WebServerOutputDat = new WebServerOutputDat(ipcClient, this);
            SyslogServerDat = new SyslogServerDat(ipcClient, this);
            SnmpServerDat = new SnmpServerDat(ipcClient, this);
        }

        #region Licensing

        /// <summary>
        /// Only an instance with a client loads; a standalone one leaves Licenses and
        /// LicenseLoadComplete untouched. Assigning through the property rather than the field is
        /// what sets LicenseLoadComplete.
        /// </summary>
        public void LoadLicences()
        {
            if (IpcClient != null)
                Licenses = IpcClient.GetLicenses().ToList();
        }
        /// <summary>
        /// Adds license after removing every temporary license (OrderId 0 or below), any with the
        /// same Key and any for the same Product. Example: the list holds {Key A, Product P,
        /// OrderId 5} and {Key B, Product Q, OrderId 0}; adding {Key C, Product P} removes both,
        /// since A shares the product and B is temporary, and leaves only C.
        /// </summary>
        public void AddLicense(License license)
        {
            // Iterates a ToArray snapshot so removing from Licenses inside the loop does not
            // disturb the enumeration; the continue statements remove each entry at most once.
            foreach (License l in Licenses.ToArray())
            {
                // Remove any Temporary licences
                if (l.OrderId <= 0)
                {
                    Licenses.Remove(l);
                    continue;
                }

                if (l.Key == license.Key)
                {
                    Licenses.Remove(l);
                    continue;
                }

                if (l.Product == license.Product)
                {
                    Licenses.Remove(l);
                    continue;
                }
            }
            Licenses.Add(license);
        }
        /// <summary>
        /// List.Remove drops the first entry equal to license by its Equals and does nothing when
        /// none matches.
        /// </summary>
        public void RemoveLicense(License license)
        {
            Licenses.Remove(license);
        }

        /// <summary>
        /// True when there are no licenses at all or when any license is a demo, so one demo
        /// license among full ones still reports demo mode.
        /// </summary>
        public bool IsDemo
        {
            get
            {
                if (Licenses.Count == 0)
                    return true;

                foreach (License license in Licenses)
                {
                    if (license.IsDemo)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same empty-list rule as IsDemo; otherwise true only if some demo license has DateExpires
        /// at or before now. Expiry of non-demo licenses is reported by IsLicenseExpired instead.
        /// </summary>
        public bool IsDemoExpired
        {
            get
            {
                if (Licenses.Count == 0)
                    return true;

                foreach (License license in Licenses)
                {
                    if (license.IsDemo && license.DateExpires <= DateTime.Now)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True for a non-demo license that has not expired yet and has 30 or fewer days left:
        /// DaysRemaining 30 gives true, 31 gives false. Expired licenses fall to IsLicenseExpired,
        /// and an empty list gives false.
        /// </summary>
        public bool IsLicenseExpiring
        {
            get
            {
                foreach (License license in Licenses)
                {
                    if (!license.IsDemo && license.DateExpires > DateTime.Now && license.DaysRemaining <= 30)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Any non-demo license with DateExpires at or before now; demo licenses are ignored, and
        /// an empty list returns false, unlike IsDemoExpired.
        /// </summary>
        public bool IsLicenseExpired
        {
            get
            {
                foreach (License license in Licenses)
                {
                    if (!license.IsDemo && license.DateExpires <= DateTime.Now)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// DaysRemaining of the first demo license in list order; 0 when there is none, a value
        /// that looks the same as a demo with no days left.
        /// </summary>
        public int DemoDaysRemaining
        {
            get
            {
                foreach (License license in Licenses)
                {
                    if (license.IsDemo)
                        return license.DaysRemaining;
                }
                return 0;
            }
        }
        /// <summary>
        /// Linear scan keeping the earliest DateExpires; the strict &lt; keeps the earlier list
        /// entry on a tie, and an empty list returns null.
        /// </summary>
        public License FirstLicenseToExpire
        {
            get
            {
                License currentLicense = null;
                foreach (License license in Licenses)
                {
                    if (currentLicense == null)
                        currentLicense = license;
                    else if (license.DateExpires < currentLicense.DateExpires)
                        currentLicense = license;
                }
                return currentLicense;
            }
        }
        /// <summary>
        /// True when any license's product maps, through LicensingHelper, to template types
        /// including templateType; false on an empty list. Expiry plays no part here.
        /// </summary>
        public bool IsTemplateLicensed(TemplateTypes templateType)
        {
            foreach (License license in Licenses)
            {
                if (LicensingHelper.GetTemplateTypes(license.Product).Contains(templateType))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Report counterpart of IsTemplateLicensed, with the same any-license rule and no expiry
        /// check.
        /// </summary>
        public bool IsReportLicensed(ReportTypes reportType)
        {
            foreach (License license in Licenses)
            {
                if (LicensingHelper.GetReportTypes(license.Product).Contains(reportType))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Counts distinct hosts reached by templates of any template type the product covers,
        /// using this instance's own collections. The shared dictionary is keyed by host Id, so a
        /// host linked directly to a template of type A and through a host group to a template of
        /// type B adds 1, not 2.
        /// </summary>
        public int GetCurrentHostCount(Product product)
        {
            Dictionary<uint, HostCfg> hostsAssignedToTemplateType = new Dictionary<uint, HostCfg>();
            TemplateTypes[] types = LicensingHelper.GetTemplateTypes(product);
            foreach (TemplateTypes templateType in types)
            {
                AddAssignedHostCfgs(
                    hostsAssignedToTemplateType,
                    templateType,
                    HostsDat,
                    TemplatesDat,
                    HostGroupsDat,
                    TemplateGroupsDat,
                    HostTemplateLinksDat,
                    HostTemplateExclusionLinksDat,
                    HostTemplateGroupLinksDat,
                    HostGroupTemplateLinksDat,
                    HostGroupTemplateGroupLinksDat);
            }
            return hostsAssignedToTemplateType.Count;
        }
        /// <summary>
        /// Enforces host limits per license against the collections passed in, which need not be
        /// this instance's fields, and throws on the first breach; returning normally means every
        /// limited license fits. Unlimited licenses are skipped.
        /// </summary>
        public void CheckLicenses(HostsDat hostsDat, TemplatesDat templatesDat, HostGroupsDat hostGroupsDat, TemplateGroupsDat templateGroupsDat, HostTemplateLinksDat hostTemplateLinksDat, HostTemplateExclusionLinksDat hostTemplateExclusionLinksDat, HostTemplateGroupLinksDat hostTemplateGroupLinksDat, HostGroupTemplateLinksDat hostGroupTemplateLinksDat, HostGroupTemplateGroupLinksDat hostGroupTemplateGroupLinksDat)
        {
            foreach (License license in Licenses)
            {
                if (license.IsUnlimited)
                    continue;

                // A fresh dictionary per license, shared by all of that license's template types,
                // so the count grows as each type is merged in.
                Dictionary<uint, HostCfg> hostsAssignedToTemplateType = new Dictionary<uint, HostCfg>();
                TemplateTypes[] types = LicensingHelper.GetTemplateTypes(license.Product);
                foreach (TemplateTypes templateType in types)
                {
                    AddAssignedHostCfgs(
                        hostsAssignedToTemplateType,
                        templateType,
                        hostsDat,
                        templatesDat,
                        hostGroupsDat,
                        templateGroupsDat,
                        hostTemplateLinksDat,
                        hostTemplateExclusionLinksDat,
                        hostTemplateGroupLinksDat,
                        hostGroupTemplateLinksDat,
                        hostGroupTemplateGroupLinksDat);

                    // Checked after each type is merged, so the message names the type at which
                    // the cumulative distinct count first passed the limit. Example:
                    // MaxInstanceNodeCount 5, type A brings hosts {1,2,3,4} and type B brings
                    // {4,5,6}; after A the count is 4, after B it is 6, so the exception names
                    // type B with Requested 6.
                    if (hostsAssignedToTemplateType.Count > 0 && license.MaxInstanceNodeCount < hostsAssignedToTemplateType.Count)
                    {
                        throw new Exception(
                            string.Format("License Violation.  Unable to save changes.  Product: {0}  Template Type: {1}  Maximum # of Hosts Licensed: {2}  Requested: {3}",
                                license.Product,
                                templateType,
                                license.MaxInstanceNodeCount,
                                hostsAssignedToTemplateType.Count));
                    }
                }
            }
        }
        /// <summary>
        /// Merges into hostsAssignedToTemplateType every host reached by any template of the given
        /// type. For each template, hosts come from three paths: direct host links, the template
        /// groups listed in the template's GroupAssignmentsCfg, and the host groups linked to the
        /// template, with both kinds of group expanded into hosts.
        /// </summary>
        private void AddAssignedHostCfgs(Dictionary<uint, HostCfg> hostsAssignedToTemplateType, TemplateTypes type,
            HostsDat hostsDat, TemplatesDat templatesDat, HostGroupsDat hostGroupsDat, TemplateGroupsDat templateGroupsDat,
            HostTemplateLinksDat hostTemplateLinksDat, HostTemplateExclusionLinksDat hostTemplateExclusionLinksDat, 
            HostTemplateGroupLinksDat hostTemplateGroupLinksDat, HostGroupTemplateLinksDat hostGroupTemplateLinksDat,
            HostGroupTemplateGroupLinksDat hostGroupTemplateGroupLinksDat)
        {
            // GetItems(type) yields the templates of that template type; a type with no templates
            // adds no hosts.
            foreach (TemplateCfg templateCfg in templatesDat.GetItems(type))
            {
                // The per-template list can hold the same host several times; duplicates are
                // collapsed only at the merge below.
                List<HostCfg> list = new List<HostCfg>();

                // Get all of the Hosts assigned directly
                list.AddRange(hostTemplateLinksDat.GetAssignedHosts(templateCfg, hostsDat));

                // Get all assigned to Groups Hosts
                foreach (TemplateGroupCfg cfg in templateGroupsDat.GetItems(templateCfg.GroupAssignmentsCfg.Ids))
                {
                    // Each template group is expanded by its GetAssignedHostTree using the
                    // host/template-group link collections and the group collections.
                    list.AddRange(cfg.GetAssignedHostTree(hostsDat, hostGroupsDat, hostTemplateGroupLinksDat, hostGroupTemplateGroupLinksDat, templateGroupsDat));
                }

                // Get all assigned to Host Group Hosts
                foreach (HostGroupCfg hostGroupCfg in hostGroupTemplateLinksDat.GetAssignedHostGroups(templateCfg, hostGroupsDat))
                {
                    // Each host group linked directly to the template is expanded into its hosts
                    // by GetAssignedHostTree.
                    list.AddRange(hostGroupCfg.GetAssignedHostTree(hostsDat, hostGroupsDat));
                }

                // First occurrence wins: a host already present keeps its earlier HostCfg, and the
                // count depends only on distinct Ids.
                foreach (HostCfg hostCfg in list)
                {
                    if (!hostsAssignedToTemplateType.ContainsKey(hostCfg.Id))
                        hostsAssignedToTemplateType.Add(hostCfg.Id, hostCfg);
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps each DatFileTypes value to the field holding that collection; a value without a
        /// case returns null, so a new collection also needs a case here to be found.
        /// </summary>
        public BaseDat GetBaseDat(DatFileTypes fileType)
        {
            switch (fileType)
            {
                case DatFileTypes.ActionGroupsDat:
                    return ActionGroupsDat;
                case DatFileTypes.ActionsDat:
                    return ActionsDat;
                case DatFileTypes.AutoConfigGroupsDat:
                    return AutoConfigGroupsDat;
                case DatFileTypes.AutoConfigsDat:
                    return AutoConfigsDat;
                case DatFileTypes.CommonHtmlTemplatesDat:
                    return CommonHtmlTemplatesDat;
                case DatFileTypes.DataProvidersDat:
                    return DataProvidersDat;
                case DatFileTypes.DirectoryServicesDat:
                    return DirectoryServicesDat;
                case DatFileTypes.EmailDat:
                    return EmailDat;
                case DatFileTypes.FilterGroupsDat:
                    return FilterGroupsDat;
                case DatFileTypes.FiltersDat:
                    return FiltersDat;
                case DatFileTypes.HostGroupReportGroupLinksDat:
                    return HostGroupReportGroupLinksDat;
                case DatFileTypes.HostGroupReportLinksDat:
                    return HostGroupReportLinksDat;
                case DatFileTypes.HostGroupsDat:
                    return HostGroupsDat;
                case DatFileTypes.HostGroupTemplateGroupLinksDat:
                    return HostGroupTemplateGroupLinksDat;
                case DatFileTypes.HostGroupTemplateLinksDat:
                    return HostGroupTemplateLinksDat;
                case DatFileTypes.HostReportGroupLinksDat:
                    return HostReportGroupLinksDat;
                case DatFileTypes.HostReportLinksDat:
                    return HostReportLinksDat;
                case DatFileTypes.HostsDat:
                    return HostsDat;
                case DatFileTypes.HostTemplateGroupLinksDat:
                    return HostTemplateGroupLinksDat;
                case DatFileTypes.HostTemplateLinksDat:
                    return HostTemplateLinksDat;
                case DatFileTypes.HostTemplateExclusionLinksDat:
                    return HostTemplateExclusionLinksDat;
                case DatFileTypes.MonitorHierarchyLinksDat:
                    return MonitorHierarchyLinksDat;
                case DatFileTypes.ReportGroupsDat:
                    return ReportGroupsDat;
                case DatFileTypes.ReportsDat:
                    return ReportsDat;
                case DatFileTypes.ScheduleGroupsDat:
                    return ScheduleGroupsDat;
                case DatFileTypes.SchedulesDat:
                    return SchedulesDat;
                case DatFileTypes.TemplateGroupsDat:
                    return TemplateGroupsDat;
                case DatFileTypes.TemplatesDat:
                    return TemplatesDat;
                case DatFileTypes.MonitorGroupsDat:
                    return MonitorGroupsDat;
                case DatFileTypes.WebProxyDat:
                    return WebProxyDat;
                case DatFileTypes.WmiDat:
                    return WmiDat;
                case DatFileTypes.WebServerOutputDat:
                    return WebServerOutputDat;
                case DatFileTypes.SyslogServerDat:
                    return SyslogServerDat;
                case DatFileTypes.SnmpServerDat:
                    return SnmpServerDat;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 0 stands for a standalone instance; otherwise it is the client's Id, the same value the
        /// Paste overloads compare with a cfg's IpcServerCfgId.
        /// </summary>
        public uint Id
        {
            get
            {
                return IpcClient == null ? 0 : IpcClient.Id;
            }
        }
        /// <summary>
        /// For a remote source this checks whether the host the client is connected to is this
        /// machine.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                // With no client the data is handled in-process, which counts as local.
                if (IpcClient == null)
                    return true;
                // DnsHelper decides from IpcClient.Cfg.Host alone; whether the client is connected
                // plays no part.
                return DnsHelper.IsHostNameOrIpLocal(IpcClient.Cfg.Host);
            }
        }
        /// <summary>
        /// Returns true once the clipboard item has been handled. An item from another server
        /// throws; if it will not unpack as the expected type, nothing is pasted and false is
        /// returned.
        /// If it came from this server and already sits in the target group, it is duplicated.
        /// Otherwise the user picks Yes to duplicate into the group or No to link the existing item
        /// to the group too. Any other answer cancels and returns false.
        /// </summary>
        public bool Paste(AutoConfigGroupCfg targetGroupCfg)
        {
            // The clipboard format name is the full type name of AutoConfigCfg, so only data
            // stored under exactly that name is found.
            string key = typeof(AutoConfigCfg).ToString();
            if (Clipboard.ContainsData(key))
            {
                // The as cast yields null when the stored object is not an AutoConfigCfg, which
                // leads to the false return below.
                AutoConfigCfg autoConfigCfg = Clipboard.GetData(key) as AutoConfigCfg;
                if (autoConfigCfg != null)
                {
                    // Unlike the Action, Filter and Schedule overloads, which duplicate items from
                    // another server, an auto-config can only be pasted on the server it came
                    // from.
                    if (autoConfigCfg.IpcServerCfgId != IpcClient.Id)
                        throw new Exception(Resources.STR_PASTE_AUTO_CONFIG_ERR1);
                    autoConfigCfg = AutoConfigsDat.GetItem(autoConfigCfg.Id) ?? autoConfigCfg;   // the one this client holds, not the clipboard's copy

                    bool moveAutoConfig = false;
                    // The item already sits in the target group, where linking again would change
                    // nothing, so it is duplicated without asking.
                    if (autoConfigCfg.GroupAssignmentsCfg.IsLinkedToGroup(targetGroupCfg.Id))
                    {
                        moveAutoConfig = true;
                    }
                    else
                    {
                        // The format arguments are the target group name, then the item name.
                        DialogResult result = CBMessageBox.AskYesQuestion(string.Format(Resources.PROMPT_AUTO_CONFIG_PASTE, targetGroupCfg.Name, autoConfigCfg.Name));
                        switch (result)
                        {
                            default:
                                return false;
                            case DialogResult.No:
                                // No leaves moveAutoConfig false, which selects linking below.
                                break;
                            case DialogResult.Yes:
                                moveAutoConfig = true;
                                break;
                        }
                    }
                    if (moveAutoConfig)
                    {
                        // The duplicate is built from the client's instance with the true flag,
                        // MoveGroup is called on it with 0 and the target id, and SetItem with
                        // true stores it.
                        AutoConfigCfg acff = new AutoConfigCfg(this, autoConfigCfg, true);
                        acff.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                        AutoConfigsDat.SetItem(acff, true);
                    }
                    else
                    {
                        // The target is added to the item's existing groups; SetItem runs only
                        // when AddGroup left the cfg dirty, so nothing is saved if nothing
                        // changed.
                        autoConfigCfg.GroupAssignmentsCfg.AddGroup(targetGroupCfg.Id);
                        if (autoConfigCfg.IsDirty)
                            AutoConfigsDat.SetItem(autoConfigCfg, true);
                    }
                }
                else
                {
                    // Reached when the clipboard data will not unpack as the expected type, so
                    // there is nothing to paste.
                    return false;
                }
                // Reached from either branch, including when the save was skipped, so true means
                // the paste was handled rather than that something was saved.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Items from this server follow the same flow as the AutoConfig overload, but an item from
        /// another server is not rejected: it is duplicated straight into the target group without
        /// a prompt.
        /// </summary>
        public bool Paste(ActionGroupCfg targetGroupCfg)
        {
            string key = typeof(ActionCfg).ToString();
            if (Clipboard.ContainsData(key))
            {
                ActionCfg actionCfg = Clipboard.GetData(key) as ActionCfg;
                if (actionCfg != null)
                {
                    if (actionCfg.IpcServerCfgId == IpcClient.Id)
                    {
                        actionCfg = ActionsDat.GetItem(actionCfg.Id) ?? actionCfg;   // the one this client holds, not the clipboard's copy
                        bool moveAction = false;
                        if (actionCfg.GroupAssignmentsCfg.IsLinkedToGroup(targetGroupCfg.Id))
                        {
                            moveAction = true;
                        }
                        else
                        {
                            DialogResult result = CBMessageBox.AskYesQuestion(string.Format(Resources.PROMPT_ACTION_PASTE, targetGroupCfg.Name, actionCfg.Name));
                            switch (result)
                            {
                                default:
                                    return false;
                                case DialogResult.No:
                                    break;
                                case DialogResult.Yes:
                                    moveAction = true;
                                    break;
                            }
                        }
                        if (moveAction)
                        {
                            ActionCfg action = new ActionCfg(this, actionCfg, true);
                            action.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                            ActionsDat.SetItem(action, true);
                        }
                        else
                        {
                            actionCfg.GroupAssignmentsCfg.AddGroup(targetGroupCfg.Id);
                            if (actionCfg.IsDirty)
                                ActionsDat.SetItem(actionCfg, true);
                        }
                    }
                    else
                    {
                        // A foreign item is never looked up in ActionsDat, so the clipboard's copy
                        // is the source of the duplicate.
                        ActionCfg action = new ActionCfg(this, actionCfg, true);
                        action.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                        ActionsDat.SetItem(action, true);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Filter counterpart of the Action overload: the same clipboard key scheme, the same three
        /// outcomes for items from this server and the same duplicate-on-paste for items from
        /// another server.
        /// </summary>
        public bool Paste(FilterGroupCfg targetGroupCfg)
        {
            string key = typeof(FilterCfg).ToString();
            if (Clipboard.ContainsData(key))
            {
                FilterCfg filterCfg = Clipboard.GetData(key) as FilterCfg;
                if (filterCfg != null)
                {
                    if (filterCfg.IpcServerCfgId == IpcClient.Id)
                    {
                        filterCfg = FiltersDat.GetItem(filterCfg.Id) ?? filterCfg;   // the one this client holds, not the clipboard's copy
                        bool moveFilter = false;
                        if (filterCfg.GroupAssignmentsCfg.IsLinkedToGroup(targetGroupCfg.Id))
                        {
                            moveFilter = true;
                        }
                        else
                        {
                            DialogResult result = CBMessageBox.AskYesQuestion(string.Format(Resources.PROMPT_FILTER_PASTE, targetGroupCfg.Name, filterCfg.Name));
                            switch (result)
                            {
                                default:
                                    return false;
                                case DialogResult.No:
                                    break;
                                case DialogResult.Yes:
                                    moveFilter = true;
                                    break;
                            }
                        }
                        if (moveFilter)
                        {
                            FilterCfg filter = new FilterCfg(this, filterCfg, true);
                            filter.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                            FiltersDat.SetItem(filter, true);
                        }
                        else
                        {
                            filterCfg.GroupAssignmentsCfg.AddGroup(targetGroupCfg.Id);
                            if (filterCfg.IsDirty)
                                FiltersDat.SetItem(filterCfg, true);
                        }
                    }
                    else
                    {
                        FilterCfg filter = new FilterCfg(this, filterCfg, true);
                        filter.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                        FiltersDat.SetItem(filter, true);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Schedule counterpart of the Action overload, with identical branching.
        /// </summary>
        public bool Paste(ScheduleGroupCfg targetGroupCfg)
        {
            string key = typeof(ScheduleCfg).ToString();
            if (Clipboard.ContainsData(key))
            {
                ScheduleCfg scheduleCfg = Clipboard.GetData(key) as ScheduleCfg;
                // A clipboard object of another type skips this block and falls through to return
                // false.
                if (scheduleCfg != null)
                {
                    if (scheduleCfg.IpcServerCfgId == IpcClient.Id)
                    {
                        scheduleCfg = SchedulesDat.GetItem(scheduleCfg.Id) ?? scheduleCfg;   // the one this client holds, not the clipboard's copy
                        bool moveSchedule = false;
                        if (scheduleCfg.GroupAssignmentsCfg.IsLinkedToGroup(targetGroupCfg.Id))
                        {
                            moveSchedule = true;
                        }
                        else
                        {
                            DialogResult result = CBMessageBox.AskYesQuestion(string.Format(Resources.PROMPT_SCHEDULE_PASTE, targetGroupCfg.Name, scheduleCfg.Name));
                            switch (result)
                            {
                                default:
                                    return false;
                                case DialogResult.No:
                                    break;
                                case DialogResult.Yes:
                                    moveSchedule = true;
                                    break;
                            }
                        }
                        if (moveSchedule)
                        {
                            ScheduleCfg schedule = new ScheduleCfg(this, scheduleCfg, true);
                            schedule.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                            SchedulesDat.SetItem(schedule, true);
                        }
                        else
                        {
                            scheduleCfg.GroupAssignmentsCfg.AddGroup(targetGroupCfg.Id);
                            if (scheduleCfg.IsDirty)
                                SchedulesDat.SetItem(scheduleCfg, true);
                        }
                    }
                    else
                    {
                        ScheduleCfg schedule = new ScheduleCfg(this, scheduleCfg, true);
                        schedule.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                        SchedulesDat.SetItem(schedule, true);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Hosts follow the opposite rule from the cfg overloads above: a host copied from this
        /// same server returns false, and only a host from another server is duplicated into the
        /// target group.
        /// </summary>
        public bool Paste(HostGroupCfg targetGroupCfg)
        {
            string key = typeof(HostCfg).ToString();
            if (Clipboard.ContainsData(key))
            {
                HostCfg hostCfg = Clipboard.GetData(key) as HostCfg;
                if (hostCfg != null)
                {
                    if (hostCfg.IpcServerCfgId == IpcClient.Id)
                    {
                        return false;
                    }
                    HostCfg host = new HostCfg(this, hostCfg, true);
                    host.GroupAssignmentsCfg.MoveGroup(0, targetGroupCfg.Id);
                    // The duplicate goes to IpcClient.SetHost rather than to HostsDat, so it is
                    // sent directly over the connection.
                    IpcClient.SetHost(host);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Reads a HostTemplateContainer rather than a single cfg. Like the host overload it
        /// returns false when the container's host came from this server, and otherwise
        /// MonitorHierarchyLinksDat.Move places it under the target group.
        /// </summary>
        public bool Paste(MonitorGroupCfg targetGroupCfg)
        {
            string key = typeof(HostTemplateContainer).ToString();
            if (Clipboard.ContainsData(key))
            {
                HostTemplateContainer con = Clipboard.GetData(key) as HostTemplateContainer;
                if (con != null)
                {
                    if (con.HostCfg.IpcServerCfgId == IpcClient.Id)
                    {
                        return false;
                    }
                    MonitorHierarchyLinksDat.Move(targetGroupCfg, con, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Throws when a client exists but is not connected, using the client's last recorded
        /// exception when there is one so callers see the underlying cause; a standalone instance
        /// or a connected client returns without effect.
        /// </summary>
        public void CheckConnection()
        {
            // Reads the field once, so the null check and the later uses act on the same client
            // even if the field is reassigned in the meantime.
            IpcClient ipcClient = IpcClient;
            if (ipcClient != null && !ipcClient.IsConnected)
            {
                if (ipcClient.LastException != null)
                    throw ipcClient.LastException;
                throw new Exception(Resources.STR_NOT_CONNECTED);
            }
        }

    }
}
