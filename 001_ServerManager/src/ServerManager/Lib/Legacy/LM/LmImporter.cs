/*
 * Moves a legacy LM configuration into the current server-management configuration. The legacy
 * items covered are data providers, syslog server settings, actions, filters, host groups, syslog,
 * event-log, text-log and text-log-directory monitors and their templates, reports and auto
 * configurators. Execute runs the steps in a fixed order because later steps read what earlier
 * ones stored in five mapping dictionaries, keyed by legacy Id, legacy group or legacy template
 * name. Each legacy item is converted inside its own try block, so one failure is reported through
 * Status at Error priority and the loop continues with the next item. Where an equivalent item
 * already exists it is reused and mapped rather than stored again, and Commit runs once at the
 * end.
 */
#region Imported Namespaces
using System;
using System.Collections.Generic;
using System.IO;
using SM.Actions;
using SM.Cfg;
using SM.Dat;
using SM.Data;
using SM.IO;
using SM.LogManager.Lib.Actions.Database;
using SM.LogManager.Lib.AutoConfig;
using SM.LogManager.Lib.Consolidation;
using SM.LogManager.Lib.Dat;
using SM.LogManager.Lib.Filters;
using SM.LogManager.Lib.Groups;
using SM.LogManager.Lib.Logs.EventLogs;
using SM.LogManager.Lib.Logs.EventLogs.Templates;
using SM.LogManager.Lib.Logs.Syslogs;
using SM.LogManager.Lib.Logs.Syslogs.Templates;
using SM.LogManager.Lib.Logs.TextLogDirectories;
using SM.LogManager.Lib.Logs.TextLogDirectories.Templates;
using SM.LogManager.Lib.Logs.TextLogs;
using SM.LogManager.Lib.Logs.TextLogs.Templates;
using SM.LogManager.Lib.Reports;
using SM.LogManager.Lib.Reports.EventLogs;
using SM.LogManager.Lib.Reports.Syslogs;
using SM.LogManager.Lib.Reports.TextLogs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.Email;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Actions.Database;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors.AccountLockout;
using ServerManager.Lib.Reports.LogMonitors.AccountManagement;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.FailedLogons;
using ServerManager.Lib.Reports.LogMonitors.LogonSessions;
using ServerManager.Lib.Reports.LogMonitors.NewAccounts;
using ServerManager.Lib.Reports.LogMonitors.SuccessLogons;
using ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard;
using ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.Syslog;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Backup;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Filters;
using ServerManager.Lib.IO;
using SM.LogManager.Lib.Actions;
using SM.LogManager.Lib.Logs;
using GroupsDat = SM.LogManager.Lib.Dat.GroupsDat;
#endregion

namespace ServerManager.Lib.Legacy.LM
{
    /// <summary>
    /// Importer for the LM legacy application. It relies on state and helpers from BaseImporter,
    /// such as the Dat stores, the root groups created for imported items, Status, Set,
    /// CreateHostGroup, CreateTemplateGroup, AssignHostTemplate and Commit. The mapping
    /// dictionaries below live for the lifetime of one importer instance and are filled as Execute
    /// progresses, so an instance is meant to run Execute once; a second run would hit duplicate
    /// keys in the dictionaries that use Add without a ContainsKey check.
    /// </summary>
    public class LmImporter : BaseImporter
    {
        /// <summary>
        /// Legacy action Id to the action that now stands for it, either newly stored or an
        /// equivalent that already existed. Template, report and security-report conversions
        /// receive this dictionary so they can turn legacy action references into new ones, which
        /// is why ImportActions must run before any of them.
        /// </summary>
        Dictionary<uint, ActionCfg> actionMappings = new Dictionary<uint, ActionCfg>();
        /// <summary>
        /// Legacy host group object to the host group created for it by ImportGroups. AddHost
        /// indexes into it with the group GroupsDat reports for a host, so the indexer throws
        /// KeyNotFoundException if that group has no entry yet; the exception surfaces in the
        /// caller's catch block.
        /// </summary>
        Dictionary<SM.LogManager.Lib.Groups.GroupCfg, HostGroupCfg> groupMappings = new Dictionary<SM.LogManager.Lib.Groups.GroupCfg, HostGroupCfg>();
        /// <summary>
        /// Legacy template name to the pair of host group and template group built for that legacy
        /// template. Only the template imports fill it, through Set with a non-empty legacyKey, and
        /// ImportAutoConfigurators reads it, so the auto configurator step has to run after all
        /// four template imports.
        /// </summary>
        Dictionary<string, AutoConfigTemplateMap> templateMappings = new Dictionary<string, AutoConfigTemplateMap>();
        /// <summary>
        /// Legacy filter Id to the new or equivalent filter. Filled by ImportFilters and passed to
        /// the syslog, event-log and text-log template conversions and to the standard and
        /// frequency reports, so ImportFilters must precede all of those in Execute.
        /// </summary>
        Dictionary<uint, FilterCfg> filterMappings = new Dictionary<uint, FilterCfg>();
        /// <summary>
        /// Legacy data provider Id to the new or equivalent data provider. Only the first mapping
        /// for an Id is kept, because both branches in the per-provider ImportDataProvider check
        /// ContainsKey before adding. ImportActions uses it to repoint database actions, and each
        /// report conversion receives it.
        /// </summary>
        Dictionary<uint, DataProviderCfg> dataProviderMappings = new Dictionary<uint, DataProviderCfg>();

        #region public LmImporter(Dats dats, IStatus observer)
        /// <summary>
        /// Ties the importer to LegacyApplication.LM, which the base class records as
        /// legacyApplication; several Initialize calls below pass that field while others pass
        /// LegacyApplication.LM directly, and both name the same application here.
        /// </summary>
        public LmImporter(Dats dats, IStatus observer) : base(dats, SM.IO.LegacyApplication.LM, observer) { }
        #endregion

        #region public override void Execute()
        /// <summary>
        /// Runs the whole import. The order encodes dependencies: actions and filters must exist
        /// before templates and reports resolve their references, groups before any manager import
        /// calls AddHost, each template import before its manager import, and every template import
        /// before ImportAutoConfigurators reads templateMappings. Commit is the last call.
        /// </summary>
        public override void Execute()
        {
            // Base setup comes first so the Dat stores and root groups used by every step below
            // are in place before any import reads them.
            base.Execute();

            // Directory services and their filters are imported before GroupsDat is initialized.
            // ImportAutoConfigurators later passes dsMappings and dsFilterMappings to each
            // AutoConfigCfg, so these two steps must stay ahead of it.
            ImportDirectoryServices();
            ImportDirectoryServiceFilters();
            // GroupsDat must be initialized before ImportGroups reads GroupsDat.Items and before
            // AddHost calls GroupsDat.GetHostGroup. The alias at the top of the file makes
            // GroupsDat the legacy SM.LogManager.Lib.Dat.GroupsDat, not the new host groups store.
            GroupsDat.Initialize(LegacyApplication.LM);
            ImportSyslogServer();
            // Actions are imported before filters, groups, templates and reports so actionMappings
            // is complete when those conversions receive it. Database actions only get their data
            // provider remapped if dataProviderMappings already holds the legacy provider Id at
            // this point.
            ImportActions();
            ImportFilters();
            // Groups are created here and their hosts added, filling groupMappings; every later
            // AddHost call from the manager imports depends on these mappings being present.
            ImportGroups();
            // For each log kind the template import runs before the manager import. The template
            // imports are the only callers of Set that pass a non-empty legacyKey, so they alone
            // fill templateMappings.
            ImportSyslogManagerTemplates();
            ImportSyslogManagers();
            ImportEventLogManagerTemplates();
            ImportEventLogManagers();
            ImportTextLogManagerTemplates();
            ImportTextLogManagers();
            ImportTextLogDirectoryManagerTemplates();
            ImportTextLogDirectoryManagers();
            // Reports use actionMappings, filterMappings and dataProviderMappings, and the
            // security reports create their own email and file actions, so this step comes after
            // the action, filter and data provider imports.
            ImportReports();
            // Last import step, since each AutoConfigCfg is built from templateMappings, which all
            // four template imports must have filled beforehand.
            ImportAutoConfigurators();

            // Commit runs once after every import step, including those whose items failed and
            // were only reported through Status.
            Commit();
        }
        #endregion

        #region private HostCfg AddHost(string host)
        /// <summary>
        /// Returns the host entry for a legacy host name, creating and storing it when hostsDat has
        /// none, and makes sure the host belongs to a group. If GroupsDat reports a legacy group
        /// for the host, the host goes into the group mapped from it; otherwise it goes into the
        /// importer's root host group. Callers use the returned HostCfg to attach the templates
        /// they build for that host.
        /// </summary>
        private HostCfg AddHost(string host)
        {
            // A null result means the host is not yet known, which selects the creation branch; a
            // non-null result selects the branch that only adds group membership to the existing
            // host.
            var hostCfg = hostsDat.GetItem(host);
            if (hostCfg == null)
            {
                // A fresh HostCfg is built from the host name; its group assignment is settled
                // below before it is stored, so it is never stored without a group.
                hostCfg = new HostCfg(dats, host);
                // GetHostGroup is asked with hostCfg.Host, the name as the HostCfg holds it. A
                // non-null group is looked up in groupMappings, which throws KeyNotFoundException
                // if ImportGroups has not added that group.
                var hostGroup = GroupsDat.GetHostGroup(hostCfg.Host);
                if (hostGroup != null)
                {
                    // IsNew picks between replacing the current group assignment (MoveGroup) and
                    // adding another one (AddGroup). The else branch, like the one below, uses
                    // MoveGroup with the root host group's Id.
                    if (hostCfg.IsNew)
                        hostCfg.GroupAssignmentsCfg.MoveGroup(groupMappings[hostGroup].Id);
                    else
                        hostCfg.GroupAssignmentsCfg.AddGroup(groupMappings[hostGroup].Id);
                }
                else
                    hostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id);

                // SetItem is called with false here, as with every SetItem call in this file;
                // saving to disk is left to Commit at the end of Execute.
                hostsDat.SetItem(hostCfg, false);
                // Logged only on the creation path; the existing-host path below logs only when
                // AddGroup reports a change.
                Status(Priority.Info, String.Format("Imported the '{0}' host.", hostCfg.Host));
            }
            else
            {
                // An existing host keeps its current groups and only gains one: the mapped legacy
                // group if GroupsDat names one, otherwise the importer's root host group.
                var hostGroup = GroupsDat.GetHostGroup(hostCfg.Host);
                if (hostGroup != null)
                {
                    // AddGroup's result drives the log line, so nothing is logged when the host
                    // was already a member. The message names hostGroupCfg, the root host group,
                    // even on this path where the mapped group was added.
                    if (hostCfg.GroupAssignmentsCfg.AddGroup(groupMappings[hostGroup].Id))
                        Status(Priority.Info, String.Format("Assigned the '{0}' host to the '{1}' group.", hostCfg.Host, hostGroupCfg.Name));
                }
                else
                {
                    if (hostCfg.GroupAssignmentsCfg.AddGroup(hostGroupCfg.Id))
                        Status(Priority.Info, String.Format("Assigned the '{0}' host to the '{1}' group.", hostCfg.Host, hostGroupCfg.Name));
                }
            }
            // Returned whether it was just created or already existed, so each caller can attach
            // templates to the same host object either way.
            return hostCfg;
        }
        #endregion

        #region private void ImportActions()
        /// <summary>
        /// Converts each legacy LM action into an ActionCfg, reusing an equivalent existing action
        /// where actionsDat finds one, and records the legacy Id in actionMappings either way. Each
        /// action is handled in its own try block, so one bad action is reported and skipped while
        /// the rest continue.
        /// </summary>
        private void ImportActions()
        {
            SM.Dat.ActionsDat.Initialize(new SM.LogManager.Lib.Actions.LMActionFactory(), LegacyApplication.LM);
            // IsNew is read right after Initialize. When it is true the method returns at once, so
            // no action is imported and actionMappings stays empty. An empty Items list ends the
            // method in the same way.
            if (SM.Dat.ActionsDat.IsNew) return;

            var legacyActionCfgs = SM.Dat.ActionsDat.Items;
            if (legacyActionCfgs.Count == 0) return;

            foreach (var legacyActionCfg in legacyActionCfgs)
            {
                try
                {
                    // The new action is placed in the root host and action groups supplied by the
                    // base class. The constructor receives the legacy action and hostsDat, so any
                    // conversion of host references happens inside it.
                    var actionCfg = new ActionCfg(dats, hostsDat, hostGroupCfg, actionGroupCfg, legacyActionCfg, false);

                    // Database actions carry a legacy data provider Id. When dataProviderMappings
                    // knows that Id, the new action is pointed at the mapped provider's Id; when
                    // it does not, the DataProviderId the constructor set is left as it is. Both
                    // casts go through object because the legacy and new DatabaseCfg types share
                    // the name and are related to their base types only at run time.
                    if (actionCfg.BaseCfg.Type == ActionTypes.Database &&
                        dataProviderMappings.ContainsKey(((SM.LogManager.Lib.Actions.Database.DatabaseCfg)(object)legacyActionCfg).DataProviderId))
                    {
                        ((ServerManager.Lib.Actions.Database.DatabaseCfg)(object)actionCfg.BaseCfg).DataProviderId =
                            dataProviderMappings[((SM.LogManager.Lib.Actions.Database.DatabaseCfg)(object)legacyActionCfg).DataProviderId].Id;
                    }

                    // The name is made unique before the equivalence check. If an equivalent is
                    // found, this renamed object is discarded and the equivalent keeps its own
                    // name.
                    actionCfg.Name = actionsDat.GetNextAvailableName(legacyActionCfg.Name);

                    // A non-null equivalent replaces actionCfg, so the mapping below points at the
                    // existing action and no duplicate is stored; only the non-equivalent path
                    // calls SetItem.
                    var eqActionCfg = actionsDat.GetEquivelent(actionCfg);
                    if (eqActionCfg != null)
                    {
                        actionCfg = eqActionCfg;
                        Status(Priority.Debug, String.Format("An equivelent action already exists.  Legacy: {0}  Equivelent: {1}",
                            legacyActionCfg.Name, eqActionCfg.Name));
                    }
                    else
                    {
                        actionsDat.SetItem(actionCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' action to...  Action: {1}",
                            legacyActionCfg.Name, actionCfg.Name));
                    }

                    // Add throws on a repeated legacy Id. That exception is caught by the block
                    // below and reported as a failure for this action, though on the
                    // non-equivalent path SetItem has already stored it.
                    actionMappings.Add(legacyActionCfg.Id, actionCfg);
                }
                catch (Exception ex)
                {
                    // The message uses the legacy name because actionCfg may not be a usable name
                    // source when construction itself failed.
                    Status(Priority.Error, String.Format("Unable to import the '{0}' action.  {1}",
                        legacyActionCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region protected override void ImportDataProvider()
        /// <summary>
        /// Imports the legacy data providers and decides each one's role from the legacy
        /// repositories store before passing it to the per-provider overload. Both DataProvidersDat
        /// and RepositoriesDat must be found populated; if either reports IsNew the method returns
        /// early and no provider is imported. One Save follows the whole loop.
        /// </summary>
        protected override void ImportDataProvider()
        {
            // Initialized with the base field legacyApplication, which the constructor set to LM.
            SM.Dat.DataProvidersDat.Initialize(legacyApplication);
            if (SM.Dat.DataProvidersDat.IsNew) return;

            // The repositories store is what tells primary, archive and auxiliary providers apart.
            // Without it no roles can be assigned, so the import is skipped entirely rather than
            // importing every provider with an Undefined role.
            SM.LogManager.Lib.Dat.RepositoriesDat.Initialize(legacyApplication);
            if (SM.LogManager.Lib.Dat.RepositoriesDat.IsNew) return;

            // This try covers the loop and the Save. The per-provider overload catches its own
            // errors, so this catch mainly reports failures from enumerating the items, from the
            // role lookups, or from Save.
            try
            {
                foreach (var cfg in SM.Dat.DataProvidersDat.Items)
                {
                    // The primary check comes first, so a provider that matches both primary and
                    // archive gets the log repository role.
                    if (cfg == SM.LogManager.Lib.Dat.RepositoriesDat.PrimaryDataProviderCfg)
                    {
                        ImportDataProvider(SM.LogManager.Lib.Dat.RepositoriesDat.PrimaryDataProviderCfg, DataProviderRoles.LogRepository);
                    }
                    else if (cfg == SM.LogManager.Lib.Dat.RepositoriesDat.ArchiveDataProviderCfg)
                    {
                        ImportDataProvider(SM.LogManager.Lib.Dat.RepositoriesDat.ArchiveDataProviderCfg, DataProviderRoles.ArchiveLogRepository);
                    }
                    else if (SM.LogManager.Lib.Dat.RepositoriesDat.AuxiliaryDataProviderCfgs.Contains(cfg))
                    {
                        ImportDataProvider(cfg, DataProviderRoles.AuxilaryLogRepository);
                    }
                    else
                    {
                        ImportDataProvider(cfg, DataProviderRoles.Undefined);
                    }
                }

                // Save runs once after all providers are handled, through dats.DataProvidersDat
                // rather than a separate field.
                dats.DataProvidersDat.Save();
            }
            catch (Exception ex)
            {
                // If this catch runs because Save failed, the providers handled in the loop are
                // still in dataProviderMappings, so later steps may reference providers this Save
                // did not write.
                Status(Priority.Error, String.Format("Unable to import data provider settings.  {0}", ex.Message));
            }
        }
        #endregion

        #region private void ImportDataProvider(BaseDataProviderCfg cfg, DataProviderRoles role)
        /// <summary>
        /// Converts one legacy provider with the given role, then either maps the legacy Id to an
        /// equivalent existing provider or stores the new one and maps to that. The ContainsKey
        /// guards make the first mapping for a legacy Id win, so a provider that occurs twice in
        /// the loop is not remapped. Errors are reported with the legacy name and not rethrown, so
        /// the caller's loop goes on.
        /// </summary>
        private void ImportDataProvider(SM.Data.BaseDataProviderCfg legacyCfg, DataProviderRoles role)
        {
            try
            {
                // The role is passed into the constructor, so it can take part in the equivalence
                // test that follows.
                var dataProviderCfg = new DataProviderCfg(dats, legacyCfg, role);

                // GetEquivelent returns null when nothing matches, which sends control to the
                // branch that stores the new provider.
                var eqDataProviderCfg = dats.DataProvidersDat.GetEquivelent(dataProviderCfg);
                if (eqDataProviderCfg != null)
                {
                    Status(Priority.Debug, String.Format("An equivelent data provider already exists.  Legacy: {0}  Equivelent: {1}",
                        legacyCfg.Name, eqDataProviderCfg.Name));

                    // Maps the legacy Id to the existing provider rather than to the unsaved
                    // object built above, so actions and reports later reference a provider that
                    // is actually stored.
                    if (!dataProviderMappings.ContainsKey(legacyCfg.Id))
                        dataProviderMappings.Add(legacyCfg.Id, eqDataProviderCfg);
                }
                else
                {
                    // Stored without saving; the caller's loop ends with one Save for all
                    // providers.
                    dats.DataProvidersDat.SetItem(dataProviderCfg, false);
                    Status(Priority.Info, String.Format("Imported the '{0}' data provider.", dataProviderCfg.Name));

                    if (!dataProviderMappings.ContainsKey(legacyCfg.Id))
                        dataProviderMappings.Add(legacyCfg.Id, dataProviderCfg);
                }
            }
            catch (Exception ex)
            {
                // Failures here do not reach the caller's catch, so one bad provider never stops
                // the remaining ones or the final Save.
                Status(Priority.Error, String.Format("Unable to import the '{0}' data provider settings.  {1}",
                    legacyCfg.Name, ex.Message));
            }
        }
        #endregion

        #region private void ImportFilters()
        /// <summary>
        /// Converts each legacy LM filter into a FilterCfg placed in the root filter group and
        /// fills filterMappings with the new or equivalent filter. Returns early when the legacy
        /// filter store is new or empty; each filter has its own try block.
        /// </summary>
        private void ImportFilters()
        {
            SM.LogManager.Lib.Dat.FiltersDat.Initialize(legacyApplication);
            if (SM.LogManager.Lib.Dat.FiltersDat.IsNew) return;

            var legacyFilterCfgs = SM.LogManager.Lib.Dat.FiltersDat.Items;
            if (legacyFilterCfgs.Count == 0) return;

            foreach (var legacyFilterCfg in legacyFilterCfgs)
            {
                try
                {
                    // Each filter is built against filterGroupCfg, the root group for imported
                    // filters supplied by the base class.
                    var filterCfg = new FilterCfg(dats, filterGroupCfg, legacyFilterCfg);

                    // An equivalent filter takes the place of the new one, so templates and
                    // reports that resolve this legacy Id point at the existing filter and no
                    // duplicate is stored.
                    var eqFilterCfg = filtersDat.GetEquivelent(filterCfg);
                    if (eqFilterCfg != null)
                    {
                        filterCfg = eqFilterCfg;
                        Status(Priority.Debug, String.Format("An equivelent filter already exists.  Legacy: {0}  Equivelent: {1}",
                            legacyFilterCfg.Name, eqFilterCfg.Name));
                    }
                    else
                    {
                        filtersDat.SetItem(filterCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' filter.", legacyFilterCfg.ToString()));
                    }

                    // Add throws on a repeated legacy Id, which the catch below reports as a
                    // failure for this filter.
                    filterMappings.Add(legacyFilterCfg.Id, filterCfg);
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' filter.  {1}",
                        legacyFilterCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportGroups()
        /// <summary>
        /// Recreates each legacy host group as a host group under the root host group, maps it in
        /// groupMappings, and adds its member hosts. GroupsDat must already be initialized; Execute
        /// does that before this call.
        /// </summary>
        private void ImportGroups()
        {
            // A new or empty legacy groups store ends the method, so groupMappings stays empty and
            // every later AddHost falls back to the root host group, unless GroupsDat.GetHostGroup
            // returns a group for a host anyway.
            if (GroupsDat.IsNew) return;

            var legacyGroupCfgs = GroupsDat.Items;
            if (legacyGroupCfgs.Count == 0) return;

            foreach (var legacyGroupCfg in legacyGroupCfgs)
            {
                try
                {
                    // A group that throws here is reported and skipped, so it never enters
                    // groupMappings and none of its hosts are added by this loop.
                    var groupCfg = CreateHostGroup(hostGroupCfg, legacyGroupCfg.Name);
                    // The mapping is added before the host loop on purpose: AddHost looks the
                    // host's group up in groupMappings, and for hosts of this group that lookup
                    // has to succeed.
                    groupMappings.Add(legacyGroupCfg, groupCfg);

                    // Each member host goes through AddHost, which creates it or adds group
                    // membership. An exception from one host ends the loop for the rest of this
                    // group's hosts and is reported as a failure of the whole group.
                    foreach (var host in legacyGroupCfg.Items)
                    {
                        AddHost(host);
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' group.  {1}",
                        legacyGroupCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportSyslogServer()
        /// <summary>
        /// Copies the legacy syslog server's TCP and UDP listener settings onto the new syslog
        /// server store and saves it. Nothing is copied when the legacy store is new.
        /// </summary>
        private void ImportSyslogServer()
        {
            SM.LogManager.Lib.Dat.SyslogServerDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.SyslogServerDat.IsNew) return;

            try
            {
                // Eight settings are copied one by one: TCP bind address, enabled flag, idle
                // timeout, message delimiter and port, then UDP bind address, enabled flag and
                // port. A setting not listed here keeps its existing value in the new store.
                dats.SyslogServerDat.TcpBindAddress = SM.LogManager.Lib.Dat.SyslogServerDat.TcpBindAddress;
                dats.SyslogServerDat.TcpEnabled = SM.LogManager.Lib.Dat.SyslogServerDat.TcpEnabled;
                dats.SyslogServerDat.TcpIdleTimeout = SM.LogManager.Lib.Dat.SyslogServerDat.TcpIdleTimeout;
                dats.SyslogServerDat.TcpMessageDelimiter = SM.LogManager.Lib.Dat.SyslogServerDat.TcpMessageDelimiter;
                dats.SyslogServerDat.TcpPort = SM.LogManager.Lib.Dat.SyslogServerDat.TcpPort;
                dats.SyslogServerDat.UdpBindAddress = SM.LogManager.Lib.Dat.SyslogServerDat.UdpBindAddress;
                dats.SyslogServerDat.UdpEnabled = SM.LogManager.Lib.Dat.SyslogServerDat.UdpEnabled;
                dats.SyslogServerDat.UdpPort = SM.LogManager.Lib.Dat.SyslogServerDat.UdpPort;

                // Save's result selects the log line: true is reported as an import, false as
                // matching settings already present. Either way nothing else depends on the
                // result.
                if (dats.SyslogServerDat.Save())
                    Status(Priority.Info, "Imported the Syslog Server configuration settings.");
                else
                    Status(Priority.Debug, "Equivelent Syslog Server configuration settings detected.");
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format("Unable to import the Syslog Server configuration settings.  {0}", ex.Message));
            }
        }
        #endregion

        #region private void ImportSyslogManagers()
        /// <summary>
        /// Builds templates for each legacy syslog manager, one legacy entry per host. For each
        /// entry it ensures the host exists, then creates a consolidation template (with an
        /// optional retention policy template), a backup template and a monitor template as the
        /// legacy flags require. Each template is attached to the host and collected, and the list
        /// is filed by Set under a shared "Imported Syslog Managers" wrapper group.
        /// </summary>
        private void ImportSyslogManagers()
        {
            SM.LogManager.Lib.Dat.SyslogsDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.SyslogsDat.IsNew) return;

            var legacyLogCfgs = SM.LogManager.Lib.Dat.SyslogsDat.Items;
            if (legacyLogCfgs.Count == 0) return;

            // Shared across loop iterations so that every manager's subgroup goes under one
            // wrapper group; Set creates it on the first manager that yields at least one template
            // and returns it for reuse.
            TemplateGroupCfg groupWrapperCfg = null;
                        
            foreach (var legacyLogCfg in legacyLogCfgs)
            {
                // A fresh list per legacy entry, so each manager's templates end up in that
                // manager's own subgroup.
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    #region Create Host Reference

                    // The host is resolved first because every template below is attached to it
                    // through AssignHostTemplate; if AddHost throws, no template is built for this
                    // entry.
                    var hostCfg = AddHost(legacyLogCfg.Host);

                    #endregion

                    #region Create Consolidation Template

                    // Retention policy handling sits inside this block, so a legacy data
                    // management setting is only imported when consolidation is enabled too.
                    if (legacyLogCfg.ConsolidationCfg.Enabled)
                    {
                        ServerManager.Lib.Templates.TemplateCfg retentionPolicyTemplateCfg = null;

                        #region Create Retention Policy Template

                        // When enabled, the retention policy becomes its own template. It is built
                        // before the consolidation template so it can be linked to it through
                        // SetRetentionPolicy below.
                        if (legacyLogCfg.DataManagementCfg.Enabled)
                        {
                            retentionPolicyTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.DataManagementCfg, templateGroupCfg);
                            retentionPolicyTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(
                                    retentionPolicyTemplateCfg,
                                    legacyLogCfg.DataManagementCfg,
                                    legacyLogCfg.ErrorCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    actionMappings);

                            // Names take the form "{definition name} ({host})"; for a definition
                            // named Retention and host web01 that is "Retention (web01)", and
                            // GetNextAvailableName changes it if that name is already used.
                            retentionPolicyTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", retentionPolicyTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg.Host));
                            // The returned template replaces the local one, and later code links
                            // and collects that returned instance, not necessarily the one built
                            // above.
                            retentionPolicyTemplateCfg = AssignHostTemplate(hostCfg, retentionPolicyTemplateCfg, retentionPolicyTemplateCfg.BaseCfg.Definition.Name);

                            AddTemplate(templateCfgs, retentionPolicyTemplateCfg);
                        }

                        #endregion

                        // The consolidation template is built from the whole legacy entry and
                        // receives filterMappings and actionMappings to translate filter and
                        // action references.
                        var consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.ConsolidationCfg, templateGroupCfg);
                        consolidationTemplateCfg.BaseCfg =
                            new ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation.SyslogConsolidationTemplateCfg(
                                consolidationTemplateCfg, 
                                legacyLogCfg, 
                                filterMappings, 
                                actionMappings);
                                    
                        // Runs only when a retention policy template was created above; otherwise
                        // the consolidation template keeps whatever its constructor set.
                        if (retentionPolicyTemplateCfg != null)
                            ((SyslogConsolidationTemplateCfg)consolidationTemplateCfg.BaseCfg).SetRetentionPolicy(retentionPolicyTemplateCfg);

                        // Named and attached after SetRetentionPolicy, so the host gets the
                        // template with its retention policy already set.
                        consolidationTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", consolidationTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg.Host));
                        consolidationTemplateCfg = AssignHostTemplate(hostCfg, consolidationTemplateCfg, consolidationTemplateCfg.BaseCfg.Definition.Name);

                        AddTemplate(templateCfgs, consolidationTemplateCfg);
                    }

                    #endregion

                    #region Create Data Backup Template

                    // The backup template depends only on DataBackupCfg.Enabled, independent of
                    // the consolidation branch above.
                    if (legacyLogCfg.DataBackupCfg.Enabled)
                    {
                        var backupTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.DataBackupCfg, templateGroupCfg) { };
                        backupTemplateCfg.BaseCfg = new ServerManager.Lib.Templates.LogMonitors.Syslog.Backup.SyslogBackupTemplateCfg(backupTemplateCfg, legacyLogCfg, schedulesDat, scheduleGroupCfg, actionMappings);

                        backupTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", backupTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg.Host));
                        backupTemplateCfg = AssignHostTemplate(hostCfg, backupTemplateCfg, backupTemplateCfg.BaseCfg.Definition.Name);

                        AddTemplate(templateCfgs, backupTemplateCfg);
                    }

                    #endregion

                    #region Create Monitoring Template

                    // The monitor template needs both an enabled schedule and at least one entry
                    // in FAAssignmentCfg.FACfgs. The template import below only checks the
                    // schedule.
                    if (legacyLogCfg.ScheduleCfg.Enabled && legacyLogCfg.FAAssignmentCfg.FACfgs.Count > 0)
                    {
                        var monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg, templateGroupCfg);
                        monitorTemplateCfg.BaseCfg = new ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor.SyslogMonitorTemplateCfg(monitorTemplateCfg, legacyLogCfg, filterMappings, actionMappings);

                        monitorTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", monitorTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg.Host));
                        monitorTemplateCfg = AssignHostTemplate(hostCfg, monitorTemplateCfg, monitorTemplateCfg.BaseCfg.Definition.Name);

                        AddTemplate(templateCfgs, monitorTemplateCfg);
                    }

                    #endregion

                    // legacyKey is null for managers, so no templateMappings entry is added; only
                    // templates are mapped for auto configurators. SavedGroup, when not empty,
                    // also gets a host group created under the root host group.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, 
                        legacyLogCfg.Host, legacyLogCfg.SavedGroup, null, "Imported Syslog Managers");
                }
                catch (Exception ex)
                {
                    // Any failure in this entry is reported with its host. Templates already
                    // assigned to the host before the failure are not filed by Set, because Set is
                    // the last call in the try.
                    Status(Priority.Error, String.Format("Unable to import the '{0}' Syslog configuration.  {1}", legacyLogCfg.Host, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportSyslogManagerTemplates()
        /// <summary>
        /// Builds new templates from each legacy syslog configuration template. The shape matches
        /// ImportSyslogManagers, without hosts: each built template passes through the five- or
        /// six-argument Set overload instead of AssignHostTemplate. The entries are filed under an
        /// "Imported Syslog Templates" wrapper and recorded in templateMappings by legacy template
        /// name.
        /// </summary>
        private void ImportSyslogManagerTemplates()
        {
            SM.LogManager.Lib.Dat.SyslogTemplatesDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.SyslogTemplatesDat.IsNew) return;

            var legacyLogTemplateCfgs = SM.LogManager.Lib.Dat.SyslogTemplatesDat.Items;
            if (legacyLogTemplateCfgs.Count == 0) return;

            // Shared across iterations like in the manager import, so all legacy templates go
            // under one wrapper group created on the first non-empty list.
            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyLogTemplateCfg in legacyLogTemplateCfgs)
            {
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    #region Create Consolidation Template

                    // As in the manager import, the retention policy is considered only when
                    // consolidation is enabled.
                    if (legacyLogTemplateCfg.ConsolidationCfg.Enabled)
                    {
                        ServerManager.Lib.Templates.TemplateCfg retentionPolicyTemplateCfg = null;

                        #region Create Retention Policy Template

                        if (legacyLogTemplateCfg.DataManagementCfg.Enabled)
                        {
                            retentionPolicyTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.DataManagementCfg, templateGroupCfg);
                            retentionPolicyTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(
                                    retentionPolicyTemplateCfg,
                                    legacyLogTemplateCfg.DataManagementCfg,
                                    legacyLogTemplateCfg.ErrorCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    actionMappings);

                            // This Set overload receives the list and the template and returns the
                            // template to use, which replaces the local variable before it is
                            // linked to the consolidation template.
                            retentionPolicyTemplateCfg = Set(templateCfgs, retentionPolicyTemplateCfg, legacyLogTemplateCfg.Name, "syslog entry retention policy template",
                                String.Format("the '{0}' syslog entry retention policy template", legacyLogTemplateCfg.Name));
                        }

                        #endregion

                        var consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.ConsolidationCfg, templateGroupCfg);
                        consolidationTemplateCfg.BaseCfg =
                            new ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation.SyslogConsolidationTemplateCfg(
                                consolidationTemplateCfg, 
                                legacyLogTemplateCfg, 
                                filterMappings, 
                                actionMappings);

                        if (retentionPolicyTemplateCfg != null)
                            ((SyslogConsolidationTemplateCfg)consolidationTemplateCfg.BaseCfg).SetRetentionPolicy(retentionPolicyTemplateCfg);

                        // Template names use the legacy template name in place of a host:
                        // "{definition name} ({legacy template name})".
                        consolidationTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})",
                            consolidationTemplateCfg.BaseCfg.Definition.Name, legacyLogTemplateCfg.Name));

                        // The consolidation, backup and monitor calls pass a trailing true that
                        // the retention policy call above leaves out.
                        consolidationTemplateCfg = Set(templateCfgs, consolidationTemplateCfg, legacyLogTemplateCfg.Name, "syslog consolidation template",
                            String.Format("the '{0}' syslog consolidation template", legacyLogTemplateCfg.Name), true);
                    }

                    #endregion

                    #region Create Data Backup Template

                    if (legacyLogTemplateCfg.DataBackupCfg.Enabled)
                    {
                        var backupTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.DataBackupCfg, templateGroupCfg) { };
                        backupTemplateCfg.BaseCfg = new ServerManager.Lib.Templates.LogMonitors.Syslog.Backup.SyslogBackupTemplateCfg(
                            backupTemplateCfg, legacyLogTemplateCfg, schedulesDat, scheduleGroupCfg, actionMappings);

                        backupTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})",
                            backupTemplateCfg.BaseCfg.Definition.Name, legacyLogTemplateCfg.Name));

                        backupTemplateCfg = Set(templateCfgs, backupTemplateCfg, legacyLogTemplateCfg.Name, "syslog data backup template",
                            String.Format("the '{0}' syslog data backup template", legacyLogTemplateCfg.Name), true);
                    }

                    #endregion

                    #region Create Monitoring Template

                    // The monitor template here needs only an enabled schedule, without the FACfgs
                    // count check the manager import adds.
                    if (legacyLogTemplateCfg.ScheduleCfg.Enabled)
                    {
                        var monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg, templateGroupCfg);
                        monitorTemplateCfg.BaseCfg = new ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor.SyslogMonitorTemplateCfg(
                            monitorTemplateCfg, legacyLogTemplateCfg, filterMappings, actionMappings);

                        monitorTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})",
                            monitorTemplateCfg.BaseCfg.Definition.Name, legacyLogTemplateCfg.Name));

                        monitorTemplateCfg = Set(templateCfgs, monitorTemplateCfg, legacyLogTemplateCfg.Name, "syslog monitor template",
                            String.Format("the '{0}' syslog monitor template", legacyLogTemplateCfg.Name), true);
                    }

                    #endregion

                    // The legacy template name serves as both subgroup name and legacyKey. A name
                    // repeated in this store, or already used by an earlier template import, makes
                    // templateMappings.Add throw, and the catch below reports it as a failure of
                    // this template.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, 
                        legacyLogTemplateCfg.Name, legacyLogTemplateCfg.Group, legacyLogTemplateCfg.Name, "Imported Syslog Templates");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format(
                        "Unable to import the '{0}' Syslog configuration template.  {1}", legacyLogTemplateCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportEventLogManagers()
        /// <summary>
        /// Builds templates for each legacy event-log manager. A legacy entry is one computer
        /// holding several event logs, and each log yields its own consolidation, retention policy,
        /// backup and monitor templates as its flags require. All of them are attached to the
        /// computer's host, and the whole list is filed under one subgroup inside an "Imported
        /// Event Log Managers" wrapper group.
        /// </summary>
        private void ImportEventLogManagers()
        {
            SM.LogManager.Lib.Dat.EventLogsDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.EventLogsDat.IsNew) return;

            var legacyComputerCfgs = SM.LogManager.Lib.Dat.EventLogsDat.Items;
            if (legacyComputerCfgs.Count == 0) return;

            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyComputerCfg in legacyComputerCfgs)
            {
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {                    
                    #region Create Host Reference

                    var hostCfg = AddHost(legacyComputerCfg.Host);

                    #endregion

                    #region Create Logs

                    // Unlike the text log imports, templates are not merged across logs: every log
                    // of a computer produces separate templates, all collected into the same list.
                    foreach (var legacyLogCfg in legacyComputerCfg.LogCfgs)
                    {
                        #region Create Consolidation Template

                        if (legacyLogCfg.ConsolidationCfg.Enabled)
                        {
                            ServerManager.Lib.Templates.TemplateCfg retentionPolicyTemplateCfg = null;

                            #region Create Retention Policy Template

                            if (legacyLogCfg.DataManagementCfg.Enabled)
                            {
                                retentionPolicyTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.DataManagementCfg, templateGroupCfg);
                                retentionPolicyTemplateCfg.BaseCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(
                                        retentionPolicyTemplateCfg,
                                        legacyLogCfg.DataManagementCfg,
                                        legacyLogCfg.ErrorCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        actionMappings);

                                // The log object itself fills the parentheses, so the name shows
                                // the legacy log config's ToString result rather than the host.
                                retentionPolicyTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", retentionPolicyTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg));
                                retentionPolicyTemplateCfg = AssignHostTemplate(hostCfg, retentionPolicyTemplateCfg, retentionPolicyTemplateCfg.BaseCfg.Definition.Name);

                                AddTemplate(templateCfgs, retentionPolicyTemplateCfg);
                            }

                            #endregion

                            var consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.ConsolidationCfg, templateGroupCfg);
                            consolidationTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg(
                                    consolidationTemplateCfg,
                                    legacyLogCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);

                            if (retentionPolicyTemplateCfg != null)
                            {
                                // The retention policy is applied to every log of the new
                                // consolidation template, not only the first one.
                                foreach (var logCfg in ((ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg)consolidationTemplateCfg.BaseCfg).LogCfgs)
                                {
                                    logCfg.SetRetentionPolicy(retentionPolicyTemplateCfg);
                                }
                            }

                            consolidationTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", consolidationTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg));
                            consolidationTemplateCfg = AssignHostTemplate(hostCfg, consolidationTemplateCfg, consolidationTemplateCfg.BaseCfg.Definition.Name);

                            AddTemplate(templateCfgs, consolidationTemplateCfg);
                        }

                        #endregion

                        #region Create Data Backup Template

                        // A backup template is created when the legacy log has either backup or
                        // clear set; with both unset, none is created.
                        if (legacyLogCfg.EvtBackUpCfg.Backup || legacyLogCfg.EvtBackUpCfg.Clear)
                        {
                            var backupTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.EvtBackUpCfg, templateGroupCfg) { };
                            backupTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg(
                                    backupTemplateCfg,
                                    legacyLogCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    actionMappings);

                            backupTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", backupTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg));
                            backupTemplateCfg = AssignHostTemplate(hostCfg, backupTemplateCfg, backupTemplateCfg.BaseCfg.Definition.Name);

                            AddTemplate(templateCfgs, backupTemplateCfg);
                        }

                        #endregion

                        #region Create Monitoring Template

                        // Polling and the real-time schedule each qualify on their own, so a log
                        // with only real-time monitoring still gets a monitor template.
                        if (legacyLogCfg.PollEnabled || legacyLogCfg.RealTimeScheduleCfg.Enabled)
                        {
                            var monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg, templateGroupCfg);
                            monitorTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg(
                                    monitorTemplateCfg,
                                    legacyLogCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);

                            monitorTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", monitorTemplateCfg.BaseCfg.Definition.Name, legacyLogCfg));
                            monitorTemplateCfg = AssignHostTemplate(hostCfg, monitorTemplateCfg, monitorTemplateCfg.BaseCfg.Definition.Name);

                            AddTemplate(templateCfgs, monitorTemplateCfg);
                        }

                        #endregion
                    }

                    #endregion

                    // All templates from all logs of this computer go into a single subgroup named
                    // after the host, with SavedGroup turned into a host group when set; no
                    // templateMappings entry is made because legacyKey is null.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, legacyComputerCfg.Host, legacyComputerCfg.SavedGroup, null, 
                        "Imported Event Log Managers");                  
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' Event Log configuration.  {1}", legacyComputerCfg.Host, ex.Message));
                }
            }
        }
        #endregion

        #region private void AddTemplate(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, ServerManager.Lib.Templates.TemplateCfg templateCfg)
        /// <summary>
        /// Appends a template to the per-item list unless the list already contains it, so Set
        /// later assigns each template to the subgroup only once.
        /// </summary>
        private void AddTemplate(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, ServerManager.Lib.Templates.TemplateCfg templateCfg)
        {
            // Contains uses the type's equality, so the same instance, or one that compares equal,
            // is added only once.
            if (!templateCfgs.Contains(templateCfg))
                templateCfgs.Add(templateCfg);
        }
        #endregion

        #region private void ImportEventLogManagerTemplates()
        /// <summary>
        /// Builds templates from each legacy event-log computer template. Every log inside it
        /// yields its own consolidation, retention policy, backup and monitor templates, each
        /// passed through the five- or six-argument Set overload. The computer template's name
        /// becomes the subgroup under "Imported Event Log Templates" and the key in
        /// templateMappings.
        /// </summary>
        private void ImportEventLogManagerTemplates()
        {
            SM.LogManager.Lib.Dat.EventLogTemplatesDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.EventLogTemplatesDat.IsNew) return;

            var legacyComputerTemplateCfgs = SM.LogManager.Lib.Dat.EventLogTemplatesDat.Items;
            if (legacyComputerTemplateCfgs.Count == 0) return;

            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyComputerTemplateCfg in legacyComputerTemplateCfgs)
            {
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    // All logs of one computer template share the list, so they land together in
                    // one subgroup and one templateMappings entry.
                    foreach (var legacyLogTemplateCfg in legacyComputerTemplateCfg.LogCfgs)
                    {
                        #region Create Consolidation Template

                        if (legacyLogTemplateCfg.ConsolidationCfg.Enabled)
                        {
                            ServerManager.Lib.Templates.TemplateCfg retentionPolicyTemplateCfg = null;

                            #region Create Retention Policy Template

                            if (legacyLogTemplateCfg.DataManagementCfg.Enabled)
                            {
                                retentionPolicyTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.DataManagementCfg, templateGroupCfg);
                                retentionPolicyTemplateCfg.BaseCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(
                                        retentionPolicyTemplateCfg,
                                        legacyLogTemplateCfg.DataManagementCfg,
                                        legacyLogTemplateCfg.ErrorCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        actionMappings);

                                // The description names both parts, e.g. "the 'Servers (Security)'
                                // entry retention policy template" for computer template Servers
                                // and log Security.
                                retentionPolicyTemplateCfg = Set(templateCfgs, retentionPolicyTemplateCfg, legacyComputerTemplateCfg.Name, "entry retention policy template",
                                    String.Format("the '{0}' entry retention policy template", String.Format("{0} ({1})", legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log)));
                            }

                            #endregion

                            var consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.ConsolidationCfg, templateGroupCfg);
                            consolidationTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg(
                                    consolidationTemplateCfg,
                                    legacyLogTemplateCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);

                            if (retentionPolicyTemplateCfg != null)
                            {
                                foreach (var logCfg in ((ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg)consolidationTemplateCfg.BaseCfg).LogCfgs)
                                {
                                    logCfg.SetRetentionPolicy(retentionPolicyTemplateCfg);
                                }
                            }

                            // The name includes the log after a backslash: definition
                            // Consolidation, computer template Servers and log System give
                            // "Consolidation (Servers\System)", adjusted by GetNextAvailableName
                            // if taken. Backup and monitor names follow the same pattern.
                            consolidationTemplateCfg.Name = templatesDat.GetNextAvailableName(
                                String.Format("{0} ({1}\\{2})", consolidationTemplateCfg.BaseCfg.Definition.Name, legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log));

                            consolidationTemplateCfg = Set(templateCfgs, consolidationTemplateCfg, legacyComputerTemplateCfg.Name, "Event Log consolidation template",
                                String.Format("the '{0}' Event Log consolidation template", String.Format("{0} ({1})", legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log)), true);
                        }

                        #endregion

                        #region Create Data Backup Template

                        // As in the manager import, backup or clear alone is enough to create the
                        // backup template.
                        if (legacyLogTemplateCfg.EvtBackUpCfg.Backup || legacyLogTemplateCfg.EvtBackUpCfg.Clear)
                        {
                            var backupTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.EvtBackUpCfg, templateGroupCfg) { };
                            backupTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg(
                                    backupTemplateCfg,
                                    legacyLogTemplateCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    actionMappings);

                            backupTemplateCfg.Name = templatesDat.GetNextAvailableName(
                                String.Format("{0} ({1}\\{2})", backupTemplateCfg.BaseCfg.Definition.Name, legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log));

                            backupTemplateCfg = Set(templateCfgs, backupTemplateCfg, legacyComputerTemplateCfg.Name, "Event Log backup template",
                                String.Format("the '{0}' Event Log backup template", String.Format("{0} ({1})", legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log)), true);
                        }

                        #endregion

                        #region Create Monitoring Template

                        if (legacyLogTemplateCfg.PollEnabled || legacyLogTemplateCfg.RealTimeScheduleCfg.Enabled)
                        {
                            var monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg, templateGroupCfg);
                            monitorTemplateCfg.BaseCfg =
                                new ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg(
                                    monitorTemplateCfg,
                                    legacyLogTemplateCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);

                            monitorTemplateCfg.Name = templatesDat.GetNextAvailableName(
                                String.Format("{0} ({1}\\{2})", monitorTemplateCfg.BaseCfg.Definition.Name, legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log));

                            monitorTemplateCfg = Set(templateCfgs, monitorTemplateCfg, legacyComputerTemplateCfg.Name, "Event Log monitor template",
                                String.Format("the '{0}' Event Log monitor template", String.Format("{0} ({1})", legacyComputerTemplateCfg.Name, legacyLogTemplateCfg.Log)), true);
                        }

                        #endregion
                    }

                    // One mapping per computer template under its name. A name already used as a
                    // key by an earlier template import makes Add throw, and this template is then
                    // reported as failed.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, legacyComputerTemplateCfg.Name, legacyComputerTemplateCfg.Group, 
                        legacyComputerTemplateCfg.Name, "Imported Event Log Templates");                  
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format(
                        "Unable to import the '{0}' Event Log configuration template.  {1}", legacyComputerTemplateCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportTextLogManagers()
        /// <summary>
        /// Builds templates for each legacy text log manager. Unlike event logs, all text logs of
        /// one computer are merged: at most one consolidation, one monitor, one idle file and one
        /// file size template per computer. The first qualifying log creates each template and
        /// later logs are added to it as masks. Retention policies stay separate per log. The
        /// merged templates are attached to the host at the end and filed under "Imported Text Log
        /// Managers".
        /// </summary>
        private void ImportTextLogManagers()
        {
            SM.LogManager.Lib.Dat.TextLogsDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.TextLogsDat.IsNew) return;

            var legacyComputerCfgs = SM.LogManager.Lib.Dat.TextLogsDat.Items;
            if (legacyComputerCfgs.Count == 0) return;

            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyComputerCfg in legacyComputerCfgs)
            {
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    #region Create Host Reference

                    var hostCfg = AddHost(legacyComputerCfg.Host);

                    #endregion

                    #region Create Consolidation Templates

                    // Each outer TemplateCfg is paired with its typed BaseCfg variable below; the
                    // outer one is created on first need and the typed one decides between
                    // constructing the BaseCfg and calling AddMask.
                    ServerManager.Lib.Templates.TemplateCfg consolidationTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg monitorTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg fileSizeTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg tl_consTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg tl_monTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg tl_idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg tl_fileSizeTemplateCfg = null;

                    // Each legacy log is checked against four independent conditions, so one log
                    // can contribute a mask to several merged templates.
                    foreach (var legacyLogCfg in legacyComputerCfg.LogCfgs)
                    {
                        #region Consolidation

                        // Consolidation is checked first because the monitor condition below
                        // excludes logs with consolidation enabled.
                        if (legacyLogCfg.ConsolidationCfg.Enabled)
                        {
                            var retentionPolicyTemplateCfg = ImportRetentionPolicyCfg(templateCfgs, hostCfg,
                                legacyLogCfg.DataManagementCfg, legacyLogCfg.ErrorCfg, legacyLogCfg);

                            // The first consolidating log supplies the settings for the outer
                            // template; later logs only add masks, so their ConsolidationCfg does
                            // not replace those settings.
                            if (consolidationTemplateCfg == null)
                                consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg.ConsolidationCfg, templateGroupCfg);

                            // Constructing the BaseCfg also records the first log's mask, so
                            // AddMask is called only for the second and later logs.
                            if (tl_consTemplateCfg == null)
                            {
                                consolidationTemplateCfg.BaseCfg = tl_consTemplateCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(
                                        consolidationTemplateCfg,
                                        legacyLogCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        filterMappings,
                                        actionMappings);
                            }
                            else
                            {
                                // AddMask receives the same outer template, schedules, filter and
                                // action mappings as the constructor, so each later log's mask is
                                // converted the same way as the first.
                                tl_consTemplateCfg.AddMask(
                                    consolidationTemplateCfg,
                                    legacyLogCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);
                            }

                            // SetRetentionPolicy is called on every mask collected so far, not
                            // only the current log's. With logs A and B each having their own
                            // policy, A's mask is set to A's policy, then both masks are set to
                            // B's policy when B is handled.
                            if (retentionPolicyTemplateCfg != null)
                            {
                                foreach (var maskCfg in tl_consTemplateCfg.MaskCfgs)
                                {
                                    maskCfg.SetRetentionPolicy(retentionPolicyTemplateCfg);
                                }
                            }
                        }

                        #endregion

                        #region Monitor

                        // A log gets a monitor mask only when it has at least one FA configuration
                        // and consolidation is off, so no log contributes to both the
                        // consolidation and monitor templates.
                        if (legacyLogCfg.FAAssignmentCfg.FACfgs.Count > 0 && !legacyLogCfg.ConsolidationCfg.Enabled)
                        {
                            if (monitorTemplateCfg == null)
                                monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg, templateGroupCfg);

                            if (tl_monTemplateCfg == null)
                            {
                                monitorTemplateCfg.BaseCfg = tl_monTemplateCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(
                                        monitorTemplateCfg,
                                        legacyLogCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        filterMappings,
                                        actionMappings);
                            }
                            else
                            {
                                tl_monTemplateCfg.AddMask(
                                   monitorTemplateCfg,
                                   legacyLogCfg,
                                   schedulesDat,
                                   scheduleGroupCfg,
                                   filterMappings,
                                   actionMappings);
                            }
                        }

                        #endregion

                        #region Idle File

                        // IdleFileCfg can be null in the legacy data, so it is checked before
                        // Enabled; the later AddMask call takes only the template and the log.
                        if (legacyLogCfg.IdleFileCfg != null && legacyLogCfg.IdleFileCfg.Enabled)
                        {
                            if (idleFileTemplateCfg == null)
                                idleFileTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg, templateGroupCfg);

                            if (tl_idleFileTemplateCfg == null)
                            {
                                idleFileTemplateCfg.BaseCfg = tl_idleFileTemplateCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(
                                        idleFileTemplateCfg,
                                        legacyLogCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        actionMappings);
                            }
                            else
                            {
                                tl_idleFileTemplateCfg.AddMask(
                                    idleFileTemplateCfg,
                                    legacyLogCfg);
                            }
                        }

                        #endregion

                        #region File Size

                        // SizeCfg can also be null. Either the maximum size check or the size
                        // delta check is enough to create the file size template.
                        if (legacyLogCfg.SizeCfg != null)
                        {
                            if (legacyLogCfg.SizeCfg.MaxEnabled || legacyLogCfg.SizeCfg.DeltaEnabled)
                            {
                                if (fileSizeTemplateCfg == null)
                                    fileSizeTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogCfg, templateGroupCfg);

                                if (tl_fileSizeTemplateCfg == null)
                                {
                                    fileSizeTemplateCfg.BaseCfg = tl_fileSizeTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(
                                            fileSizeTemplateCfg,
                                            legacyLogCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_fileSizeTemplateCfg.AddMask(
                                        fileSizeTemplateCfg,
                                        legacyLogCfg);
                                }
                            }
                        }

                        #endregion
                    }

                    #region Finalize

                    // Merged templates are attached and collected only after all logs are
                    // processed, through the four-argument Set overload with the host. A template
                    // that was never created stays null and is skipped.
                    if (consolidationTemplateCfg != null)
                        Set(templateCfgs, hostCfg, consolidationTemplateCfg, legacyComputerCfg.Host);

                    if (monitorTemplateCfg != null)
                        Set(templateCfgs, hostCfg, monitorTemplateCfg, legacyComputerCfg.Host);

                    if (idleFileTemplateCfg != null)
                        Set(templateCfgs, hostCfg, idleFileTemplateCfg, legacyComputerCfg.Host);

                    if (fileSizeTemplateCfg != null)
                        Set(templateCfgs, hostCfg, fileSizeTemplateCfg, legacyComputerCfg.Host);

                    #endregion

                    #endregion

                    // The list holds the retention policy templates added by
                    // ImportRetentionPolicyCfg and whatever the four Set calls above place in it;
                    // it is filed under the host's subgroup.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, legacyComputerCfg.Host, legacyComputerCfg.SavedGroup, null,
                        "Imported Text Log Managers");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' text log configuration.  {1}", legacyComputerCfg.Host, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportTextLogManagerTemplates()
        /// <summary>
        /// Builds templates from each legacy text log computer template, merging all its logs into
        /// at most one consolidation, monitor, idle file and file size template as in
        /// ImportTextLogManagers. There is no host here: retention policies come from the
        /// name-based ImportRetentionPolicyCfg overload and finished templates go through the
        /// five-argument Set overload. The computer template's name becomes the subgroup under
        /// "Imported Text Log Templates" and the templateMappings key.
        /// </summary>
        private void ImportTextLogManagerTemplates()
        {
            SM.LogManager.Lib.Dat.TextLogTemplatesDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.TextLogTemplatesDat.IsNew) return;

            var legacyComputerTemplateCfgs = SM.LogManager.Lib.Dat.TextLogTemplatesDat.Items;
            if (legacyComputerTemplateCfgs.Count == 0) return;

            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyComputerTemplateCfg in legacyComputerTemplateCfgs)
            {
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    #region Create Consolidation Templates

                    ServerManager.Lib.Templates.TemplateCfg consolidationTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg monitorTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg fileSizeTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg tl_consTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg tl_monTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg tl_idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg tl_fileSizeTemplateCfg = null;

                    foreach (var legacyLogTemplateCfg in legacyComputerTemplateCfg.LogCfgs)
                    {
                        #region Consolidation

                        if (legacyLogTemplateCfg.ConsolidationCfg.Enabled)
                        {
                            // Every consolidating log with data management enabled creates a
                            // separate retention policy template, each described with the computer
                            // template's name, so GetNextAvailableName inside the helper is what
                            // keeps their names apart.
                            var retentionPolicyTemplateCfg = ImportRetentionPolicyCfg(templateCfgs, legacyLogTemplateCfg.DataManagementCfg, legacyLogTemplateCfg.ErrorCfg,
                                legacyComputerTemplateCfg.Name);

                            if (consolidationTemplateCfg == null)
                                consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg.ConsolidationCfg, templateGroupCfg);

                            if (tl_consTemplateCfg == null)
                            {
                                consolidationTemplateCfg.BaseCfg = tl_consTemplateCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(
                                        consolidationTemplateCfg,
                                        legacyLogTemplateCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        filterMappings,
                                        actionMappings);
                            }
                            else
                            {
                                tl_consTemplateCfg.AddMask(
                                    consolidationTemplateCfg,
                                    legacyLogTemplateCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);
                            }

                            if (retentionPolicyTemplateCfg != null)
                            {
                                foreach (var maskCfg in tl_consTemplateCfg.MaskCfgs)
                                {
                                    maskCfg.SetRetentionPolicy(retentionPolicyTemplateCfg);
                                }
                            }
                        }

                        #endregion

                        #region Monitor

                        // Same exclusion as in the manager import: a log with consolidation
                        // enabled never adds a monitor mask.
                        if (legacyLogTemplateCfg.FAAssignmentCfg.FACfgs.Count > 0 && !legacyLogTemplateCfg.ConsolidationCfg.Enabled)
                        {
                            if (monitorTemplateCfg == null)
                                monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg, templateGroupCfg);

                            if (tl_monTemplateCfg == null)
                            {
                                monitorTemplateCfg.BaseCfg = tl_monTemplateCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(
                                        monitorTemplateCfg,
                                        legacyLogTemplateCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        filterMappings,
                                        actionMappings);
                            }
                            else
                            {
                                tl_monTemplateCfg.AddMask(
                                    monitorTemplateCfg,
                                    legacyLogTemplateCfg,
                                    schedulesDat,
                                    scheduleGroupCfg,
                                    filterMappings,
                                    actionMappings);
                            }
                        }

                        #endregion

                        #region Idle File

                        if (legacyLogTemplateCfg.IdleFileCfg != null && legacyLogTemplateCfg.IdleFileCfg.Enabled)
                        {
                            if (idleFileTemplateCfg == null)
                                idleFileTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg, templateGroupCfg);

                            if (tl_idleFileTemplateCfg == null)
                            {
                                idleFileTemplateCfg.BaseCfg = tl_idleFileTemplateCfg =
                                    new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(
                                        idleFileTemplateCfg,
                                        legacyLogTemplateCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        actionMappings);
                            }
                            else
                            {
                                tl_idleFileTemplateCfg.AddMask(
                                    idleFileTemplateCfg,
                                    legacyLogTemplateCfg);
                            }
                        }

                        #endregion

                        #region File Size

                        if (legacyLogTemplateCfg.SizeCfg != null)
                        {
                            if (legacyLogTemplateCfg.SizeCfg.MaxEnabled || legacyLogTemplateCfg.SizeCfg.DeltaEnabled)
                            {
                                if (fileSizeTemplateCfg == null)
                                    fileSizeTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyLogTemplateCfg, templateGroupCfg);

                                if (tl_fileSizeTemplateCfg == null)
                                {
                                    fileSizeTemplateCfg.BaseCfg = tl_fileSizeTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(
                                            fileSizeTemplateCfg,
                                            legacyLogTemplateCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_fileSizeTemplateCfg.AddMask(
                                        fileSizeTemplateCfg,
                                        legacyLogTemplateCfg);
                                }
                            }
                        }

                        #endregion
                    }

                    #region Finalize

                    // The description strings for the consolidation and monitor templates say
                    // "text log directory" even in this text log import.
                    if (consolidationTemplateCfg != null)
                        Set(templateCfgs, consolidationTemplateCfg, legacyComputerTemplateCfg.Name, "text log consolidation template",
                            String.Format("the '{0}' text log directory consolidation template", legacyComputerTemplateCfg.Name));

                    if (monitorTemplateCfg != null)
                        Set(templateCfgs, monitorTemplateCfg, legacyComputerTemplateCfg.Name, "text log monitor template",
                            String.Format("the '{0}' text log directory monitor template", legacyComputerTemplateCfg.Name));

                    if (idleFileTemplateCfg != null)
                        Set(templateCfgs, idleFileTemplateCfg, legacyComputerTemplateCfg.Name, "idle file(s) template",
                            String.Format("the '{0}' idle file(s) template", legacyComputerTemplateCfg.Name));

                    if (fileSizeTemplateCfg != null)
                        Set(templateCfgs, fileSizeTemplateCfg, legacyComputerTemplateCfg.Name, "file(s) size template",
                            String.Format("the '{0}' file(s) size template", legacyComputerTemplateCfg.Name));

                    #endregion

                    #endregion

                    // The merged templates and retention policies are filed together under one
                    // subgroup named after the computer template, and that name is added to
                    // templateMappings.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, legacyComputerTemplateCfg.Name, legacyComputerTemplateCfg.Group,
                        legacyComputerTemplateCfg.Name, "Imported Text Log Templates");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format(
                        "Unable to import the '{0}' text log configuration template.  {1}", legacyComputerTemplateCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportTextLogDirectoryManagers()
        /// <summary>
        /// Builds templates for each legacy text log directory manager, one per computer with
        /// directories that each hold file masks. Every mask across all directories is checked for
        /// consolidation, monitoring, idle file and file size, and qualifying masks merge into at
        /// most one template of each kind per computer. The merged templates are attached to the
        /// host at the end and filed under "Imported Text Log Directory Managers".
        /// </summary>
        private void ImportTextLogDirectoryManagers()
        {
            SM.LogManager.Lib.Dat.TextLogDirectoriesDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.TextLogDirectoriesDat.IsNew) return;

            var legacyComputerCfgs = SM.LogManager.Lib.Dat.TextLogDirectoriesDat.Items;
            if (legacyComputerCfgs.Count == 0) return;

            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyComputerCfg in legacyComputerCfgs)
            {
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    #region Create Host Reference

                    var hostCfg = AddHost(legacyComputerCfg.Host);

                    #endregion

                    #region Create Consolidation Templates

                    ServerManager.Lib.Templates.TemplateCfg consolidationTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg monitorTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg fileSizeTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg tl_consTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg tl_monTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg tl_idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg tl_fileSizeTemplateCfg = null;

                    // Two nested loops flatten directories and masks, so masks from different
                    // directories end up in the same merged templates; each conversion receives
                    // both the directory and the mask.
                    foreach (var legacyDirCfg in legacyComputerCfg.DirectoryCfgs)
                    {
                        foreach (var legacyMaskCfg in legacyDirCfg.MaskCfgs)
                        {
                            #region Consolidation

                            if (legacyMaskCfg.ConsolidationCfg.Enabled)
                            {
                                // The mask object is passed as legacyCfg, so the retention policy
                                // name shows the mask's ToString result in parentheses.
                                var retentionPolicyTemplateCfg = ImportRetentionPolicyCfg(templateCfgs, hostCfg, 
                                    legacyMaskCfg.DataManagementCfg, legacyMaskCfg.ErrorCfg, legacyMaskCfg);

                                if (consolidationTemplateCfg == null)
                                    consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskCfg.ConsolidationCfg, templateGroupCfg);

                                if (tl_consTemplateCfg == null)
                                {
                                    // The constructor records the first qualifying mask and its
                                    // directory; later masks from any directory go through AddMask
                                    // with their own directory.
                                    consolidationTemplateCfg.BaseCfg = tl_consTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(
                                            consolidationTemplateCfg,
                                            legacyDirCfg,
                                            legacyMaskCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            filterMappings,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_consTemplateCfg.AddMask(
                                        consolidationTemplateCfg, 
                                        legacyDirCfg,
                                        legacyMaskCfg,
                                        schedulesDat, 
                                        scheduleGroupCfg, 
                                        filterMappings, 
                                        actionMappings);
                                }
                                
                                if (retentionPolicyTemplateCfg != null)
                                {
                                    foreach (var maskCfg in tl_consTemplateCfg.MaskCfgs)
                                    {
                                        maskCfg.SetRetentionPolicy(retentionPolicyTemplateCfg);
                                    }
                                }
                            }

                            #endregion

                            #region Monitor

                            if (legacyMaskCfg.FAAssignmentCfg.FACfgs.Count > 0 && !legacyMaskCfg.ConsolidationCfg.Enabled)
                            {
                                if (monitorTemplateCfg == null)
                                    monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskCfg, templateGroupCfg);

                                if (tl_monTemplateCfg == null)
                                {
                                    monitorTemplateCfg.BaseCfg = tl_monTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(
                                            monitorTemplateCfg,
                                            legacyDirCfg,
                                            legacyMaskCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            filterMappings,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_monTemplateCfg.AddMask(
                                        monitorTemplateCfg, 
                                        legacyDirCfg,
                                        legacyMaskCfg,
                                        schedulesDat, 
                                        scheduleGroupCfg, 
                                        filterMappings, 
                                        actionMappings);
                                }
                            }

                            #endregion

                            #region Idle File

                            if (legacyMaskCfg.IdleFileCfg != null && legacyMaskCfg.IdleFileCfg.Enabled)
                            {
                                if (idleFileTemplateCfg == null)
                                    idleFileTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskCfg, templateGroupCfg);

                                if (tl_idleFileTemplateCfg == null)
                                {
                                    idleFileTemplateCfg.BaseCfg = tl_idleFileTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(
                                            idleFileTemplateCfg,
                                            legacyDirCfg,
                                            legacyMaskCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_idleFileTemplateCfg.AddMask(
                                        idleFileTemplateCfg,
                                        legacyDirCfg,
                                        legacyMaskCfg);
                                }
                            }

                            #endregion

                            #region File Size

                            if (legacyMaskCfg.SizeCfg != null)
                            {
                                if (legacyMaskCfg.SizeCfg.MaxEnabled || legacyMaskCfg.SizeCfg.DeltaEnabled)
                                {
                                    if (fileSizeTemplateCfg == null)
                                        fileSizeTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskCfg, templateGroupCfg);

                                    if (tl_fileSizeTemplateCfg == null)
                                    {
                                        fileSizeTemplateCfg.BaseCfg = tl_fileSizeTemplateCfg =
                                            new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(
                                                fileSizeTemplateCfg,
                                                legacyDirCfg,
                                                legacyMaskCfg,
                                                schedulesDat,
                                                scheduleGroupCfg,
                                                actionMappings);
                                    }
                                    else
                                    {
                                        tl_fileSizeTemplateCfg.AddMask(fileSizeTemplateCfg, legacyDirCfg, legacyMaskCfg);
                                    }
                                }
                            }

                            #endregion
                        }
                    }

                    #region Finalize

                    // As in the text log import, only merged templates that were created are
                    // attached, after every directory and mask has been processed.
                    if (consolidationTemplateCfg != null)
                        Set(templateCfgs, hostCfg, consolidationTemplateCfg, legacyComputerCfg.Host);

                    if (monitorTemplateCfg != null)
                        Set(templateCfgs, hostCfg, monitorTemplateCfg, legacyComputerCfg.Host);

                    if (idleFileTemplateCfg != null)
                        Set(templateCfgs, hostCfg, idleFileTemplateCfg, legacyComputerCfg.Host);

                    if (fileSizeTemplateCfg != null)
                        Set(templateCfgs, hostCfg, fileSizeTemplateCfg, legacyComputerCfg.Host);

                    #endregion

                    #endregion

                    // The subgroup is named after the host, and SavedGroup becomes a host group
                    // when set; legacyKey is null, so no template mapping is made.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, legacyComputerCfg.Host, legacyComputerCfg.SavedGroup, null,
                        "Imported Text Log Directory Managers");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' text log directory configuration.  {1}", legacyComputerCfg.Host, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportTextLogDirectoryManagerTemplates()
        /// <summary>
        /// Builds templates from each legacy text log directory computer template. It follows
        /// ImportTextLogDirectoryManagers without a host: retention policies are named after the
        /// computer template and finished templates go through the five-argument Set overload. Each
        /// computer template becomes a subgroup under "Imported Text Log Directory Templates" and a
        /// key in templateMappings.
        /// </summary>
        private void ImportTextLogDirectoryManagerTemplates()
        {
            SM.LogManager.Lib.Dat.TextLogDirectoryTemplatesDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.TextLogDirectoryTemplatesDat.IsNew) return;

            var legacyComputerTemplateCfgs = SM.LogManager.Lib.Dat.TextLogDirectoryTemplatesDat.Items;
            if (legacyComputerTemplateCfgs.Count == 0) return;

            TemplateGroupCfg groupWrapperCfg = null;

            foreach (var legacyComputerTemplateCfg in legacyComputerTemplateCfgs)
            {                
                var templateCfgs = new List<ServerManager.Lib.Templates.TemplateCfg>();

                try
                {
                    #region Create Consolidation Templates

                    ServerManager.Lib.Templates.TemplateCfg consolidationTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg monitorTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.TemplateCfg fileSizeTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg tl_consTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg tl_monTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg tl_idleFileTemplateCfg = null;
                    ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg tl_fileSizeTemplateCfg = null;

                    foreach (var legacyDirTemplateCfg in legacyComputerTemplateCfg.DirectoryCfgs)
                    {
                        foreach (var legacyMaskTemplateCfg in legacyDirTemplateCfg.MaskCfgs)
                        {
                            #region Consolidation

                            if (legacyMaskTemplateCfg.ConsolidationCfg.Enabled)
                            {
                                // The retention policy template is created per consolidating mask
                                // with data management enabled, and applied below to every mask
                                // collected so far, as in the other text log imports.
                                var retentionPolicyTemplateCfg = ImportRetentionPolicyCfg(templateCfgs, legacyMaskTemplateCfg.DataManagementCfg,
                                    legacyMaskTemplateCfg.ErrorCfg, legacyComputerTemplateCfg.Name);

                                if (consolidationTemplateCfg == null)
                                    consolidationTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskTemplateCfg.ConsolidationCfg, templateGroupCfg);

                                if (tl_consTemplateCfg == null)
                                {
                                    consolidationTemplateCfg.BaseCfg = tl_consTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(
                                            consolidationTemplateCfg,
                                            legacyDirTemplateCfg,
                                            legacyMaskTemplateCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            filterMappings,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_consTemplateCfg.AddMask(
                                        consolidationTemplateCfg,
                                        legacyDirTemplateCfg,
                                        legacyMaskTemplateCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        filterMappings,
                                        actionMappings);
                                }

                                if (retentionPolicyTemplateCfg != null)
                                {
                                    foreach (var maskCfg in tl_consTemplateCfg.MaskCfgs)
                                    {
                                        maskCfg.SetRetentionPolicy(retentionPolicyTemplateCfg);
                                    }
                                }
                            }

                            #endregion

                            #region Monitor

                            if (legacyMaskTemplateCfg.FAAssignmentCfg.FACfgs.Count > 0 && !legacyMaskTemplateCfg.ConsolidationCfg.Enabled)
                            {
                                if (monitorTemplateCfg == null)
                                    monitorTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskTemplateCfg, templateGroupCfg);

                                if (tl_monTemplateCfg == null)
                                { 
                                    monitorTemplateCfg.BaseCfg = tl_monTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(
                                            monitorTemplateCfg,
                                            legacyDirTemplateCfg,
                                            legacyMaskTemplateCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            filterMappings,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_monTemplateCfg.AddMask(
                                        monitorTemplateCfg,
                                        legacyDirTemplateCfg,
                                        legacyMaskTemplateCfg,
                                        schedulesDat,
                                        scheduleGroupCfg,
                                        filterMappings,
                                        actionMappings);
                                }
                            }

                            #endregion

                            #region Idle File

                            if (legacyMaskTemplateCfg.IdleFileCfg != null && legacyMaskTemplateCfg.IdleFileCfg.Enabled)
                            {
                                if (idleFileTemplateCfg == null)
                                    idleFileTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskTemplateCfg, templateGroupCfg);

                                if (tl_idleFileTemplateCfg == null)
                                {
                                    idleFileTemplateCfg.BaseCfg = tl_idleFileTemplateCfg =
                                        new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(
                                            idleFileTemplateCfg,
                                            legacyDirTemplateCfg,
                                            legacyMaskTemplateCfg,
                                            schedulesDat,
                                            scheduleGroupCfg,
                                            actionMappings);
                                }
                                else
                                {
                                    tl_idleFileTemplateCfg.AddMask(
                                        idleFileTemplateCfg,
                                        legacyDirTemplateCfg,
                                        legacyMaskTemplateCfg);
                                }
                            }

                            #endregion

                            #region File Size

                            if (legacyMaskTemplateCfg.SizeCfg != null)
                            {
                                if (legacyMaskTemplateCfg.SizeCfg.MaxEnabled || legacyMaskTemplateCfg.SizeCfg.DeltaEnabled)
                                {
                                    if (fileSizeTemplateCfg == null)
                                        fileSizeTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, legacyMaskTemplateCfg, templateGroupCfg);

                                    if (tl_fileSizeTemplateCfg == null)
                                    {
                                        fileSizeTemplateCfg.BaseCfg = tl_fileSizeTemplateCfg =
                                            new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(
                                                fileSizeTemplateCfg,
                                                legacyDirTemplateCfg,
                                                legacyMaskTemplateCfg,
                                                schedulesDat,
                                                scheduleGroupCfg,
                                                actionMappings);
                                    }
                                    else
                                    {
                                        tl_fileSizeTemplateCfg.AddMask(
                                            fileSizeTemplateCfg,
                                            legacyDirTemplateCfg,
                                            legacyMaskTemplateCfg);
                                    }
                                }
                            }

                            #endregion
                        }
                    }

                    #region Finalize

                    // Each merged template is filed once, after all directories and masks of this
                    // computer template have been merged.
                    if (consolidationTemplateCfg != null)
                        Set(templateCfgs, consolidationTemplateCfg, legacyComputerTemplateCfg.Name, "text log directory consolidation template",
                            String.Format("the '{0}' text log directory consolidation template", legacyComputerTemplateCfg.Name));

                    if (monitorTemplateCfg != null)
                        Set(templateCfgs, monitorTemplateCfg, legacyComputerTemplateCfg.Name, "text log directory monitor template",
                            String.Format("the '{0}' text log directory monitor template", legacyComputerTemplateCfg.Name));

                    if (idleFileTemplateCfg != null)
                        Set(templateCfgs, idleFileTemplateCfg, legacyComputerTemplateCfg.Name, "idle file(s) template",
                            String.Format("the '{0}' idle file(s) template", legacyComputerTemplateCfg.Name));

                    if (fileSizeTemplateCfg != null)
                        Set(templateCfgs, fileSizeTemplateCfg, legacyComputerTemplateCfg.Name, "file(s) size template",
                            String.Format("the '{0}' file(s) size template", legacyComputerTemplateCfg.Name));

                    #endregion

                    #endregion

                    // The computer template name is the templateMappings key here too; repeating a
                    // name used by an earlier template import throws inside Set and is reported
                    // below.
                    groupWrapperCfg = Set(templateCfgs, groupWrapperCfg, legacyComputerTemplateCfg.Name, legacyComputerTemplateCfg.Group,
                        legacyComputerTemplateCfg.Name, "Imported Text Log Directory Templates");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format(
                        "Unable to import the '{0}' text log dictory configuration template.  {1}", legacyComputerTemplateCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private TemplateGroupCfg Set(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, TemplateGroupCfg targetGroupCfg, string legacyName, string legacyGroup, string legacyKey, string groupWrapperName)
        /// <summary>
        /// Files one legacy item's collected templates into the group tree and returns the wrapper
        /// group for reuse. On an empty list it does nothing and returns targetGroupCfg unchanged,
        /// so a wrapper group is created only once some item actually yields templates. Otherwise
        /// it creates a subgroup named legacyName under the wrapper, optionally a host group named
        /// legacyGroup, optionally a templateMappings entry keyed by legacyKey, and places every
        /// template in the subgroup.
        /// </summary>
        private TemplateGroupCfg Set(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, TemplateGroupCfg targetGroupCfg, string legacyName, string legacyGroup,
            string legacyKey, string groupWrapperName)
        {
            // An empty list skips everything, including the host group and the templateMappings
            // entry, so a legacy template that produced no new templates is not offered to auto
            // configurators.
            if (templateCfgs.Count > 0)
            {
                // The wrapper hangs under the importer's root template group. Callers keep the
                // returned value in groupWrapperCfg so each later call reuses it; for three syslog
                // managers where only the second and third yield templates, the wrapper is created
                // on the second call.
                if (targetGroupCfg == null)
                    targetGroupCfg = CreateTemplateGroup(this.templateGroupCfg, groupWrapperName);

                // This local templateGroupCfg shadows the base field of the same name; the rest of
                // the method uses this.templateGroupCfg for the root group and the bare name for
                // the new subgroup.
                var templateGroupCfg = CreateTemplateGroup(targetGroupCfg, legacyName);

                HostGroupCfg tl_hostGroupCfg = null;
                // The host group is created under the root host group only when legacyGroup has
                // text; otherwise the mapping below carries a null host group.
                if (!String.IsNullOrEmpty(legacyGroup))
                    tl_hostGroupCfg = CreateHostGroup(hostGroupCfg, legacyGroup);

                // Dictionary.Add throws ArgumentException on a key already present, so legacy
                // template names must be unique across all four template imports; the exception
                // reaches the caller's catch, after the subgroup and host group above are already
                // created.
                if (!String.IsNullOrEmpty(legacyKey))
                    templateMappings.Add(legacyKey, new AutoConfigTemplateMap(tl_hostGroupCfg, templateGroupCfg));

                foreach (var templateCfg in templateCfgs)
                {
                    // A template that is new and whose first group is the root template group is
                    // moved into the subgroup, leaving the root. Any other template, such as one
                    // already stored or placed elsewhere, only gains the subgroup in addition to
                    // its groups.
                    if (templateCfg.IsNew && templateCfg.GroupAssignmentsCfg.Ids.Count > 0 &&
                        templateCfg.GroupAssignmentsCfg.Ids[0] == this.templateGroupCfg.Id)
                    {
                        templateCfg.GroupAssignmentsCfg.MoveGroup(templateGroupCfg.Id);
                    }
                    else
                        templateCfg.GroupAssignmentsCfg.AddGroup(templateGroupCfg.Id);
                }
            }

            // Returned whether or not the list was empty, so the caller's wrapper reference is
            // never lost.
            return targetGroupCfg;
        }
        #endregion

        #region private ServerManager.Lib.Templates.TemplateCfg ImportRetentionPolicyCfg(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, HostCfg hostCfg, DataManagementCfg dmCfg, ErrorCfg errorCfg, object legacyCfg)
        /// <summary>
        /// Builds a retention policy template from a legacy data management setting and its error
        /// settings, attached to a host, when the setting is enabled. Otherwise returns null
        /// without touching the list. The text log and directory manager imports use it, then apply
        /// the returned template to every mask of their merged consolidation template.
        /// </summary>
        private ServerManager.Lib.Templates.TemplateCfg ImportRetentionPolicyCfg(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, HostCfg hostCfg,
            DataManagementCfg dmCfg, ErrorCfg errorCfg, object legacyCfg)
        {
            ServerManager.Lib.Templates.TemplateCfg retentionPolicyTemplateCfg = null;

            // Disabled data management returns null, and the callers then skip their
            // SetRetentionPolicy loop.
            if (dmCfg.Enabled)
            {
                retentionPolicyTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, dmCfg, templateGroupCfg);
                retentionPolicyTemplateCfg.BaseCfg =
                    new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(
                        retentionPolicyTemplateCfg,
                        dmCfg,
                        errorCfg,
                        schedulesDat,
                        scheduleGroupCfg,
                        actionMappings);

                // legacyCfg is an object and String.Format uses its ToString result inside the
                // parentheses, so callers control the name by what they pass: the legacy log or
                // mask object.
                retentionPolicyTemplateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", retentionPolicyTemplateCfg.BaseCfg.Definition.Name, legacyCfg));
                // The result of AssignHostTemplate replaces the built template, and that returned
                // instance is what gets collected and returned to the caller.
                retentionPolicyTemplateCfg = AssignHostTemplate(hostCfg, retentionPolicyTemplateCfg, retentionPolicyTemplateCfg.BaseCfg.Definition.Name);

                AddTemplate(templateCfgs, retentionPolicyTemplateCfg);

                return retentionPolicyTemplateCfg;
            }

            // Reached only when data management is disabled.
            return null;
        }
        #endregion

        #region private ServerManager.Lib.Templates.TemplateCfg ImportRetentionPolicyCfg(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, DataManagementCfg dmCfg, ErrorCfg errorCfg, string legacyCfgName)
        /// <summary>
        /// Same as the host overload, for legacy templates with no host: the template is placed
        /// through the five-argument Set overload and named from legacyCfgName. Returns null when
        /// data management is disabled.
        /// </summary>
        private ServerManager.Lib.Templates.TemplateCfg ImportRetentionPolicyCfg(List<ServerManager.Lib.Templates.TemplateCfg> templateCfgs, 
            DataManagementCfg dmCfg, ErrorCfg errorCfg, string legacyCfgName)
        {
            ServerManager.Lib.Templates.TemplateCfg retentionPolicyTemplateCfg = null;

            if (dmCfg.Enabled)
            {
                retentionPolicyTemplateCfg = new ServerManager.Lib.Templates.TemplateCfg(dats, dmCfg, templateGroupCfg);
                retentionPolicyTemplateCfg.BaseCfg =
                    new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(
                        retentionPolicyTemplateCfg,
                        dmCfg,
                        errorCfg,
                        schedulesDat,
                        scheduleGroupCfg,
                        actionMappings);

                // Both the Set key and the description use legacyCfgName, so every retention
                // policy from one computer template carries the same description, e.g. "the
                // 'Servers' entry retention policy template".
                retentionPolicyTemplateCfg = Set(templateCfgs, retentionPolicyTemplateCfg, legacyCfgName, "entry retention policy template",
                    String.Format("the '{0}' entry retention policy template", legacyCfgName));

                return retentionPolicyTemplateCfg;
            }

            return null;
        }
        #endregion

        #region private void ImportReports()
        /// <summary>
        /// Converts each legacy LM report into a ReportCfg whose BaseCfg is chosen by the legacy
        /// report's concrete type. Security reports (account lockout, account management, failed
        /// logon, logon/logoff, new account, success logon) go through ImportSecurityReport;
        /// standard and frequency reports for event logs, syslogs and text logs go through
        /// ImportReport. Reports whose name already exists are skipped with a warning, and
        /// unsupported types are removed again and reported as errors.
        /// </summary>
        private void ImportReports()
        {
            SM.LogManager.Lib.Dat.ReportsDat.Initialize(LegacyApplication.LM);
            if (SM.LogManager.Lib.Dat.ReportsDat.IsNew) return;

            var legacyReportCfgs = SM.LogManager.Lib.Dat.ReportsDat.Items;
            if (legacyReportCfgs.Count == 0) return;

            foreach (var legacyReportCfg in legacyReportCfgs)
            {
                try
                {
                    // The name check runs before any object is created, so a name clash leaves the
                    // new store untouched for that report.
                    if (reportsDat.Contains(legacyReportCfg.Name))
                    {
                        Status(Priority.Warning, String.Format("A report with the same name already exists.  Name: {0}", legacyReportCfg.Name));
                        continue;
                    }
                    
                    // The legacy schedule is converted before the report so the report can be
                    // built with it. The Set overload for schedules belongs to the base class, and
                    // its true argument is passed as given.
                    var scheduleCfg = Set(legacyReportCfg.ScheduleCfg, true);
                    // The report is stored before its BaseCfg is known; if no type below matches,
                    // the DeleteItem call at the end removes it again.
                    var reportCfg = new ServerManager.Lib.Reports.ReportCfg(dats, legacyReportCfg, scheduleCfg, actionMappings);
                    reportsDat.SetItem(reportCfg, false);

                    #region Account Lockout Report

                    // Each block tries one legacy type with "as" and ends the iteration with
                    // continue on a match, so the first match wins and at most one BaseCfg is set.
                    var asa = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.AccountLockoutReportCfg;
                    if (asa != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.AccountLockout.AccountLockoutReportCfg(
                            reportCfg, asa, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportSecurityReport(reportCfg, asa);
                        continue;
                    }

                    #endregion

                    #region Account Management Report

                    var aaa = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.AccountManagementReportCfg;
                    if (aaa != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.AccountManagement.AccountManagementReportCfg(
                            reportCfg, aaa, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportSecurityReport(reportCfg, aaa);
                        continue;
                    }

                    #endregion

                    #region Failed Logon Report

                    var aaf = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.FailedLogonReportCfg;
                    if (aaf != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.FailedLogons.FailedLogonsReportCfg(
                            reportCfg, aaf, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportSecurityReport(reportCfg, aaf);
                        continue;
                    }

                    #endregion

                    #region Logon Logoff Report

                    var aal = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.LogonLogoffReportCfg;
                    if (aal != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.LogonSessions.LogonSessionsReportCfg(
                            reportCfg, aal, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportSecurityReport(reportCfg, aal);
                        continue;
                    }

                    #endregion

                    #region New Account Report

                    var aan = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.NewAccountReportCfg;
                    if (aan != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.NewAccounts.NewAccountsReportCfg(
                            reportCfg, aan, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportSecurityReport(reportCfg, aan);
                        continue;
                    }

                    #endregion

                    #region Success Logon Report

                    var aas = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.SuccessLogonReportCfg;
                    if (aas != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.SuccessLogons.SuccessLogonsReportCfg(
                            reportCfg, aas, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportSecurityReport(reportCfg, aas);
                        continue;
                    }

                    #endregion

                    #region Event Log Report

                    // Standard and frequency event log reports both become an EventLogReportCfg;
                    // only the legacy object passed in differs. The same holds for the syslog and
                    // text log pairs below.
                    var evs = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.StandardReportCfg;
                    if (evs != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard.EventLogReportCfg(
                            reportCfg, evs, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings, 
                            filterMappings, actionMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportReport(reportCfg, legacyReportCfg);
                        continue;
                    }

                    #endregion

                    #region Event Log Frequency Report

                    // Unlike the security reports, these conversions also receive filterMappings
                    // and actionMappings for their filter and action references.
                    var evf = legacyReportCfg as SM.LogManager.Lib.Reports.EventLogs.FrequencyReportCfg;
                    if (evf != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard.EventLogReportCfg(
                            reportCfg, evf, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings,
                            filterMappings, actionMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportReport(reportCfg, legacyReportCfg);
                        continue;
                    }

                    #endregion

                    #region Syslog Report

                    var sas = legacyReportCfg as SM.LogManager.Lib.Reports.Syslogs.StandardReportCfg;
                    if (sas != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard.SyslogReportCfg(
                            reportCfg, sas, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings, 
                            filterMappings, actionMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportReport(reportCfg, legacyReportCfg);
                        continue;
                    }

                    #endregion

                    #region Syslog Frequency Report

                    var saf = legacyReportCfg as SM.LogManager.Lib.Reports.Syslogs.FrequencyReportCfg;
                    if (saf != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard.SyslogReportCfg(
                            reportCfg, saf, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings,
                            filterMappings, actionMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportReport(reportCfg, legacyReportCfg);
                        continue;
                    }

                    #endregion

                    #region Text Log Report

                    // Text log report conversions receive hostsDat and hostReportLinksDat but not
                    // the host group stores that the event log and syslog conversions get.
                    var tls = legacyReportCfg as SM.LogManager.Lib.Reports.TextLogs.StandardReportCfg;
                    if (tls != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard.TextLogReportCfg(
                            reportCfg, tls, hostsDat, hostReportLinksDat, dataProviderMappings, filterMappings, actionMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportReport(reportCfg, legacyReportCfg);
                        continue;
                    }

                    #endregion

                    #region Text Log Frequency Report

                    var tlf = legacyReportCfg as SM.LogManager.Lib.Reports.TextLogs.FrequencyReportCfg;
                    if (tlf != null)
                    {
                        var blockCfg = new ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard.TextLogReportCfg(
                            reportCfg, tlf, hostsDat, hostReportLinksDat, dataProviderMappings, filterMappings, actionMappings);
                        reportCfg.BaseCfg = blockCfg;
                        ImportReport(reportCfg, legacyReportCfg);
                        continue;
                    }

                    #endregion

                    // Reached only when no cast matched. The stored report is deleted first, then
                    // NotSupportedException is thrown so the catch below reports the report by
                    // name.
                    reportsDat.DeleteItem(reportCfg, false);
                    throw new NotSupportedException("The report type is not supported.");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' report.  {1}", legacyReportCfg.Name, ex.Message));
                }
            }
        }
        #endregion

        #region private void ImportSecurityReport(ServerManager.Lib.Reports.ReportCfg reportCfg, SM.LogManager.Lib.Reports.EventLogs.BaseSecurityReportCfg legacyCfg)
        /// <summary>
        /// Turns a legacy security report's email and write-to-file options into up to two actions
        /// that run when the report completes, then files the report through ImportReport. Each
        /// action passes through the base Set overload for actions; the returned instance is placed
        /// in the root action group and its Id is added to the report's completion actions. With
        /// neither option set, no action is created.
        /// </summary>
        private void ImportSecurityReport(ServerManager.Lib.Reports.ReportCfg reportCfg, SM.LogManager.Lib.Reports.EventLogs.BaseSecurityReportCfg legacyCfg)
        {
            ActionCfg actionCfg = null;

            // The email action gets every legacy address, a subject with legacy tags converted,
            // and HTML or plain text depending on useHtml. It is only stored later, either in the
            // write-to-file branch or in the final block.
            if (legacyCfg.email)
            {
                actionCfg = new ActionCfg(dats);
                var blockCfg = new ServerManager.Lib.Actions.Email.EmailCfg(actionCfg);
                actionCfg.BaseCfg = blockCfg;

                foreach (var address in legacyCfg.emailAddresses)
                {
                    blockCfg.AddAddress(address);
                }

                // ReplaceLegacyTags converts the legacy replacement tags in the subject into the
                // current format; the file name below is converted the same way.
                blockCfg.Subject = ServerManager.Lib.Actions.ReplacementTag.ReplaceLegacyTags(legacyCfg.emailSubject);

                // useHtml true selects HTML, false selects plain text.
                blockCfg.EmailType = legacyCfg.useHtml ? ServerManager.Lib.Actions.Email.EmailTypes.HTML : ServerManager.Lib.Actions.Email.EmailTypes.Text;
            }

            // This branch creates a new ActionCfg. When both options are set, the Email action is
            // stored and attached first, so both actions are attached.
            if (legacyCfg.writeToFile)
            {
                // Without this step the email action built above would be lost when actionCfg is
                // replaced by the file action two lines further on.
                if (actionCfg != null)
                {
                    var emailActionCfg = Set(actionCfg);
                    if (emailActionCfg.IsNew)
                        emailActionCfg.GroupAssignmentsCfg.MoveGroup(actionGroupCfg.Id);
                    else
                        emailActionCfg.GroupAssignmentsCfg.AddGroup(actionGroupCfg.Id);

                    reportCfg.CompleteActionIdsCfg.AddId(emailActionCfg.Id);
                }

                // From here on actionCfg refers to the file action, so the final block stores and
                // attaches the file action, and the email action only through the step above.
                actionCfg = new ActionCfg(dats);
                var blockCfg = new ServerManager.Lib.Actions.File.FileCfg(actionCfg);
                actionCfg.BaseCfg = blockCfg;

                blockCfg.FileName = ServerManager.Lib.Actions.ReplacementTag.ReplaceLegacyTags(legacyCfg.taggedOutputFileName);
                // The legacy backup flag selects BACKUP, otherwise OVERWRITE.
                blockCfg.SaveOptions = legacyCfg.backup ? ServerManager.Lib.IO.SaveOptions.BACKUP : ServerManager.Lib.IO.SaveOptions.OVERWRITE;
            }

            // Handles the one remaining unsaved action: the email action when only email is set,
            // or the file action when file output is set.
            if (actionCfg != null)
            {
                // The result of Set replaces actionCfg, and its IsNew flag chooses between
                // MoveGroup and AddGroup for the root action group.
                actionCfg = Set(actionCfg);
                if (actionCfg.IsNew)
                    actionCfg.GroupAssignmentsCfg.MoveGroup(actionGroupCfg.Id);
                else
                    actionCfg.GroupAssignmentsCfg.AddGroup(actionGroupCfg.Id);

                reportCfg.CompleteActionIdsCfg.AddId(actionCfg.Id);
            }

            // Runs in every case, including when no action was created, so each security report
            // ends up in the root report group.
            ImportReport(reportCfg, legacyCfg);
        }
        #endregion

        #region private void ImportReport(ServerManager.Lib.Reports.ReportCfg reportCfg, SM.LogManager.Lib.Reports.BaseReportCfg legacyCfg)
        /// <summary>
        /// Final step shared by all report kinds: moves the report into the root report group and
        /// logs the legacy and new names.
        /// </summary>
        private void ImportReport(ServerManager.Lib.Reports.ReportCfg reportCfg, SM.LogManager.Lib.Reports.BaseReportCfg legacyCfg)
        {
            // MoveGroup is used rather than AddGroup, so the report ends up in the root report
            // group alone.
            reportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);
            Status(Priority.Info, String.Format("Imported the '{0}' report to...  Report: {1}", legacyCfg.Name, reportCfg.Name));
        }
        #endregion

        #region private void ImportAutoConfigurators()
        /// <summary>
        /// Converts each legacy auto configurator, reusing an equivalent one where autoConfigsDat
        /// finds it. Runs last in Execute because the conversion needs templateMappings from all
        /// four template imports, the directory service mappings and the imported actions.
        /// </summary>
        private void ImportAutoConfigurators()
        {
            // Initialized with the LM auto configuration factory and the base legacyApplication
            // field, so the legacy items can be read as LM auto configurators.
            SM.Dat.AutoConfigsDat.Initialize(new SM.LogManager.Lib.AutoConfig.AutoConfigFactory(), legacyApplication);
            if (SM.Dat.AutoConfigsDat.IsNew) return;

            var legacyAutoCfgs = SM.Dat.AutoConfigsDat.Items;
            if (legacyAutoCfgs.Count == 0) return;

            foreach (var legacyAutoCfg in legacyAutoCfgs)
            {
                try
                {
                    // Besides the legacy item this receives dsMappings and dsFilterMappings,
                    // templateMappings, hostGroupsDat, actionsDat and the root action group, so it
                    // can resolve references to directory services, templates, host groups and
                    // actions.
                    var autoCfg = new ServerManager.Lib.AutoConfigs.AutoConfigCfg(
                        dats, autoConfigGroupCfg, legacyAutoCfg, schedulesDat, scheduleGroupCfg, dsMappings, dsFilterMappings, 
                        hostGroupsDat, templateMappings, actionsDat, actionGroupCfg);
                    // The name is made unique before the equivalence test, just as for actions;
                    // when an equivalent exists this renamed object is dropped.
                    autoCfg.Name = autoConfigsDat.GetNextAvailableName(autoCfg.Name);

                    // A match replaces autoCfg and is logged at Info priority, unlike the Debug
                    // level used for equivalents in the other imports; only a non-equivalent item
                    // is stored.
                    var eqAutoCfg = autoConfigsDat.GetEquivelent(autoCfg);
                    if (eqAutoCfg != null)
                    {
                        autoCfg = eqAutoCfg;
                        Status(Priority.Info, String.Format("An equivelent Auto Configurator already exists.  Legacy Path: {0}  Equivelent Name: {1}",
                            legacyAutoCfg.Path, eqAutoCfg.Name));
                    }
                    else
                    {
                        autoConfigsDat.SetItem(autoCfg, false);
                        Status(Priority.Info, String.Format("Imported Auto Configurator.  Path: {0}.", legacyAutoCfg.Path));
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import Auto Configurator '{0}'.  {1}",
                        legacyAutoCfg.Path, ex.Message));
                }
            }
        }
        #endregion
    }
}
