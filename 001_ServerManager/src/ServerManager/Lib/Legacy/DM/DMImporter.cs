/*
 * Converts the legacy DM configuration stores into ServerManager configuration: actions, host
 * groups, hosts, monitor templates, auto configurators, web server output settings and reports.
 * Execute runs one import step per legacy store in a fixed order, because later steps read lookup
 * dictionaries that earlier steps fill: actionMappings from ImportActions, groupMappings from
 * ImportGroups, templateMappings from the two template imports, and the per-host disk and
 * directory template maps from the monitor imports. Most steps load their legacy store, stop early
 * when it reports IsNew or holds no items, and wrap each legacy item in a try so that a failure is
 * logged through Status and the loop continues. New items are added to the target dats, existing
 * equivalents are reused, and Commit is called once at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using SM.DiskMonitor.Lib.AutoConfig;
using SM.DiskMonitor.Lib.Dat;
using ServerManager.Lib.Actions;
using SM.DiskMonitor.Lib.Actions;
using ServerManager.Lib.Groups;
using SM.DiskMonitor.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Templates.DiskMonitors.Defrag;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Templates.DiskMonitors.Smart;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.TempFiles;
using ServerManager.Lib.History;
using ServerManager.Lib.AutoConfigs;
using SM.Dat;
using SM.DiskMonitor.Lib.Reports;
using SM.DiskMonitor.Lib.Reports.Disks;
using SM.DiskMonitor.Lib.Reports.Dirs;
using SM.DiskMonitor.Lib.Reports.DuplicateFiles;
using SM.DiskMonitor.Lib.Reports.FileAccess;
using SM.IO;
using ServerManager.Lib.Web;
using AutoConfigCfg = ServerManager.Lib.AutoConfigs.AutoConfigCfg;
using NetNameCfg = ServerManager.Lib.Templates.DiskMonitors.DiskSpace.NetNameCfg;

namespace ServerManager.Lib.Legacy.DM
{
    /// <summary>
    /// The DM importer class used to import the Legacy settings and convert them to ServerManager settings.
    /// </summary>
    public class DmImporter : BaseImporter
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DmImporter"/> class.
        /// </summary>
        /// <param name="dats">The dats that will be used to store the imported settings.</param>
        /// <param name="observer">The status logging interface for the import.</param>
        public DmImporter(Dats dats, IStatus observer) : base(dats, LegacyApplication.DM, observer)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Execute the import.
        /// </summary>
        public override void Execute()
        {
            // Runs before any DM-specific step; the steps below read fields such as dats,
            // hostsDat, hostGroupCfg, templateGroupCfg and reportGroupCfg, which this class never
            // assigns itself.
            base.Execute();
            // Directory services and their filters come first because the auto configurator step
            // later passes dsMappings and dsFilterMappings into every AutoConfigCfg it builds.
            ImportDirectoryServices();
            ImportDirectoryServiceFilters();
            // The legacy group store has to be loaded before ImportGroups and before any AddHost
            // call, since both read GroupsDat; ImportGroups does not load it itself.
            SM.DiskMonitor.Lib.Dat.GroupsDat.Initialize(LegacyApplication.DM);
            // Actions come before templates, monitors and reports because all of them receive
            // actionMappings, which this step fills. The report step skips any legacy action Id
            // that has no entry, such as one whose import failed.
            ImportActions();
            // ImportDiskMonitorTemplates loads the legacy TemplatesDat that
            // ImportDirectoryMonitorTemplates then reads without loading it, so these two calls
            // must stay in this order.
            ImportDiskMonitorTemplates();
            ImportDirectoryMonitorTemplates();
            // Groups must come before the monitor imports: AddHost indexes groupMappings with the
            // host's legacy group, and the indexer throws KeyNotFoundException for a group that
            // has no entry yet.
            ImportGroups();
            // The two monitor imports fill diskMonitorTemplateMappings and
            // directoryMonitorTemplateMappings, which ImportReports uses to link summary reports
            // to templates, so reports run after both.
            ImportDiskMonitors();
            ImportDirectoryMonitors();
            // Auto configurators are built from templateMappings, filled through Set by the
            // template imports, plus the action and directory service mappings, so this step runs
            // after all of them.
            ImportAutoConfigurators();
            ImportWebServerOutput();
            ImportReports();
            // Called once, after every step has added its items to the dats with SetItem or
            // changed group assignments.
            Commit();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Imports the auto configurators.
        /// </summary>
        private void ImportAutoConfigurators()
        {
            // Loads the legacy auto configurator store, passing AutoConfigFactory for building its
            // items.
            SM.Dat.AutoConfigsDat.Initialize(new AutoConfigFactory(), legacyApplication);

            // A store reporting IsNew has nothing to import, so the step ends here, as it also
            // does for an empty item list.
            if (SM.Dat.AutoConfigsDat.IsNew)
                return;

            var autoConfigCfgs = SM.Dat.AutoConfigsDat.Items;
            if (autoConfigCfgs.Count == 0)
                return;

            foreach (var autoConfigCfg in autoConfigCfgs)
            {
                try
                {
                    // Receives the mapping dictionaries filled by earlier steps (directory
                    // services, filters, templates, actions) together with the schedule and group
                    // context, so any legacy reference those steps failed to import has no entry
                    // to resolve to.
                    AutoConfigCfg newAutoConfigCfg = new AutoConfigCfg(dats, autoConfigGroupCfg, autoConfigCfg, schedulesDat, scheduleGroupCfg, dsMappings, dsFilterMappings, hostGroupsDat, templateMappings, actionsDat, actionGroupCfg);
                    // A free name is chosen before the equivalence check, so the check runs
                    // against a configurator that already carries its final name.
                    newAutoConfigCfg.Name = autoConfigsDat.GetNextAvailableName(newAutoConfigCfg.Name);
                    AutoConfigCfg equivalentAutoConfigCfg = autoConfigsDat.GetEquivelent(newAutoConfigCfg);
                    // When an equivalent configurator already exists nothing is stored and the
                    // existing one is only reported; otherwise the new configurator is added.
                    if (equivalentAutoConfigCfg != null)
                    {
                        newAutoConfigCfg = equivalentAutoConfigCfg;
                        Status(Priority.Info, String.Format("An equivelent Auto Configurator already exists.  Legacy Path: {0}  Equivelent Name: {1}", autoConfigCfg.Path, equivalentAutoConfigCfg.Name));
                    }
                    else
                    {
                        autoConfigsDat.SetItem(newAutoConfigCfg, false);
                        Status(Priority.Info, String.Format("Imported Auto Configurator.  Path: {0}.", autoConfigCfg.Path));
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged with the legacy path and the loop goes on to the next
                    // configurator.
                    Status(Priority.Error, String.Format("Unable to import Auto Configurator '{0}'.  {1}", autoConfigCfg.Path, ex.Message));
                }
            }
        }

        /// <summary>
        /// Imports the actions.
        /// </summary>
        private void ImportActions()
        {
            // Loads the legacy action store, passing DMActionFactory for building the legacy
            // action objects.
            SM.Dat.ActionsDat.Initialize(new DMActionFactory(), LegacyApplication.DM);

            if (SM.Dat.ActionsDat.IsNew)
                return;

            var baseActionCfgs = SM.Dat.ActionsDat.Items;
            if (baseActionCfgs.Count == 0)
                return;

            // Each legacy action ends up as one ServerManager action, either newly stored or an
            // existing equivalent, and in both cases its legacy Id is mapped to it.
            foreach (var baseActionCfg in baseActionCfgs)
            {
                try
                {
                    // Wraps the legacy action together with the host data, the default host group
                    // and the action group that the new action is built against.
                    ActionCfg actionCfg = new ActionCfg(dats, hostsDat, hostGroupCfg, actionGroupCfg, baseActionCfg, false);
                    // The name starts from the legacy name and is made unique against the actions
                    // already in the dat before the equivalence check compares them.
                    actionCfg.Name = actionsDat.GetNextAvailableName(baseActionCfg.Name);
                    ActionCfg equivelent = actionsDat.GetEquivelent(actionCfg);
                    if (equivelent != null)
                    {
                        // Reusing the equivalent keeps a second copy out of the dat; every later
                        // lookup through actionMappings then points at the existing action.
                        actionCfg = equivelent;
                        Status(Priority.Info, String.Format("An equivelent action already exists.  Legacy Action: {0}  Equivelent Action: {1}", baseActionCfg.Name, equivelent.Name));
                    }
                    else
                    {
                        actionsDat.SetItem(actionCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' action to...  Action: {1}", baseActionCfg.Name, actionCfg.Name));
                    }
                    // Recorded for new and reused actions alike. For example, legacy action 5
                    // mapped to an action with Id 12 makes every later reference to 5 resolve to
                    // 12. Dictionary.Add throws ArgumentException on a repeated legacy Id, which
                    // the catch below logs.
                    actionMappings.Add(baseActionCfg.Id, actionCfg);
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' action.  {1}", baseActionCfg.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// Imports the disk monitors.
        /// </summary>
        private void ImportDiskMonitors()
        {
            // Loads the legacy per-host disk monitor store; each item is one host with its
            // temporary file settings, error settings and a list of disk configurations.
            SM.DiskMonitor.Lib.Dat.DisksDat.Initialize(LegacyApplication.DM);

            if (SM.DiskMonitor.Lib.Dat.DisksDat.IsNew)
                return;

            var hostCfgs = SM.DiskMonitor.Lib.Dat.DisksDat.Items;
            if (hostCfgs.Count == 0)
                return;

            // Created lazily, the first time any host has produced a template, and then reused for
            // the rest of this step.
            TemplateGroupCfg importGroupCfg = null;
            // Collects every template this step creates or reuses, so each can be placed in the
            // 'Imported Disk Monitors' group after its host's disks are processed.
            List<TemplateCfg> imported = new List<TemplateCfg>();

            foreach (var hostCfg in hostCfgs)
            {
                // Stays null until AddHost returns; if AddHost throws, the catch below skips the
                // whole host, so the disk blocks never see a null host.
                HostCfg newHostCfg = null;

                #region Temp Files
                try
                {
                    // The host is added or matched first, inside the temporary files try, so every
                    // disk template below can be linked to it.
                    newHostCfg = AddHost(hostCfg.Host);
                    // Temporary file cleanup is a host-level setting, so it yields at most one
                    // template per host rather than one per disk.
                    if (hostCfg.TempFilesCfg.Enabled)
                    {
                        var templateCfg = new TemplateCfg(dats, hostCfg, templateGroupCfg);
                        templateCfg.BaseCfg = new TempFilesTemplateCfg(templateCfg, hostCfg.TempFilesCfg, hostCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                        // Only when the constructor left the name empty does it fall back to a
                        // free name based on the template definition's name.
                        if (String.IsNullOrEmpty(templateCfg.Name))
                            templateCfg.Name = templatesDat.GetNextAvailableName(templateCfg.BaseCfg.Definition.Name);

                        // An equivalent stored template is reused instead of adding a second copy;
                        // it is still linked to this host below.
                        TemplateCfg equivalent = templatesDat.GetEquivelent(templateCfg);
                        if (equivalent == null)
                        {
                            templatesDat.SetItem(templateCfg, false);
                        }
                        else
                            templateCfg = equivalent;
                        imported.Add(templateCfg);

                        // AddItem returns false when the host-template link already exists. The
                        // three messages tell apart a new template, a reused template with a new
                        // link, and a link that was already there.
                        if (hostTemplateLinksDat.AddItem(newHostCfg, templateCfg, false))
                        {
                            if (equivalent == null)
                                Status(Priority.Info, String.Format("Imported the '{0}' monitor to...   Host: {1}  Template: {2}", "Delete Temporary Files", newHostCfg.Name, templateCfg.Name));
                            else
                                Status(Priority.Info, String.Format("The '{0}' template already exists.  Assigned the '{1}' host to the '{2}' template.", "Delete Temporary Files", newHostCfg.Host, templateCfg.Name));
                        }
                        else
                            Status(Priority.Info, String.Format("The '{0}' monitor already exists.  Host: {1}  Current Template: {2}", "Delete Temporary Files", newHostCfg.Host, templateCfg.Name));
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the delete temporary files component of the '{0}' monitor.  {1}", hostCfg.Host, ex.Message));
                    // Skips every disk of this host, since newHostCfg may still be null here and
                    // the disk templates below need it for AssignHostTemplate.
                    continue;
                }
                #endregion Temp Files

                // Each disk can yield up to three templates, disk space, SMART and
                // defragmentation, each decided by its own flag.
                foreach (var diskCfg in hostCfg.DiskCfgs)
                {
                    #region DiskSpace
                    try
                    {
                        if (diskCfg.SizeEnabled)
                        {
                            var templateCfg = new TemplateCfg(dats, diskCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new DiskSpaceTemplateCfg(templateCfg, hostCfg, diskCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            // Share parses the disk access path; only its NetName is used, both in
                            // the template name and as the mapping key.
                            Share share = new Share(diskCfg.AccessPath);
                            // With a definition name N and a share NetName D the requested name is
                            // 'N (D)'; GetNextAvailableName may return another name if that one is
                            // taken.
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.NetName));
                            // AssignHostTemplate may return a different template than the one
                            // passed in, so its result replaces templateCfg before it is collected
                            // and indexed.
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);

                            // Disk space templates are indexed by host and then share NetName so
                            // ImportReports can find the template a legacy disk summary report
                            // listed. The first template for a given host and NetName is kept;
                            // later ones are not indexed.
                            if (!diskMonitorTemplateMappings.ContainsKey(hostCfg.Host))
                                diskMonitorTemplateMappings.Add(hostCfg.Host, new Dictionary<string, TemplateCfg>());
                            Dictionary<string, TemplateCfg> diskSpaceMappings = diskMonitorTemplateMappings[hostCfg.Host];
                            if (!diskSpaceMappings.ContainsKey(share.NetName))
                                diskSpaceMappings.Add(share.NetName, templateCfg);
                        }
                        // SMART and defragmentation templates are not indexed, because the disk
                        // summary report conversion only looks up disk space templates.
                        if (diskCfg.SmartCfg.Enabled)
                        {
                            var templateCfg = new TemplateCfg(dats, diskCfg.SmartCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new SmartTemplateCfg(templateCfg, hostCfg, diskCfg, diskCfg.SmartCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            Share share = new Share(diskCfg.AccessPath);
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.NetName));
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);
                        }
                        if (diskCfg.DeFragCfg.IsConfigured)
                        {
                            var templateCfg = new TemplateCfg(dats, diskCfg.DeFragCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new DefragTemplateCfg(templateCfg, hostCfg, diskCfg, diskCfg.DeFragCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            Share share = new Share(diskCfg.AccessPath);
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.NetName));
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged per disk and the loop continues with the next disk;
                        // templates this disk produced before the failure stay in imported.
                        Status(Priority.Error, String.Format("Unable to import the '{0}' disk monitor.  {1}", diskCfg.AccessPath, ex.Message));
                    }
                    #endregion DiskSpace
                }
                // Group placement runs after each host's disks, over everything collected in
                // imported so far.
                if (imported.Count > 0)
                {
                    if (importGroupCfg == null)
                        importGroupCfg = CreateTemplateGroup(templateGroupCfg, "Imported Disk Monitors");

                    foreach (TemplateCfg templateCfg in imported)
                    {
                        // A template reporting IsNew has its group assignment replaced by the
                        // import group; an existing equivalent keeps its groups and gains the
                        // import group in addition.
                        if (templateCfg.IsNew)
                            templateCfg.GroupAssignmentsCfg.MoveGroup(importGroupCfg.Id);
                        else
                            templateCfg.GroupAssignmentsCfg.AddGroup(importGroupCfg.Id);
                    }
                }
            }
        }
        /// <summary>
        /// Imports the directory monitors.
        /// </summary>
        private void ImportDirectoryMonitors()
        {
            // Loads the legacy per-host directory monitor store; each host carries a list of
            // directory configurations.
            SM.DiskMonitor.Lib.Dat.DirectoriesDat.Initialize(LegacyApplication.DM);

            if (SM.DiskMonitor.Lib.Dat.DirectoriesDat.IsNew)
                return;

            var hostCfgs = SM.DiskMonitor.Lib.Dat.DirectoriesDat.Items;
            if (hostCfgs.Count == 0)
                return;

            TemplateGroupCfg importGroupCfg = null;
            List<TemplateCfg> imported = new List<TemplateCfg>();

            foreach (var hostCfg in hostCfgs)
            {
                // Unlike the disk step, this AddHost call sits outside the per-directory try
                // blocks, so an exception from it is not caught within this method.
                HostCfg newHostCfg = AddHost(hostCfg.Host);

                // Each directory can yield up to four templates: directory size, file count,
                // directory cleaner and directory watcher.
                foreach (var directoryCfg in hostCfg.DirectoryCfgs)
                {
                    #region DirectorySize
                    try
                    {
                        // A directory size template is made when any of the four size checks is
                        // on: warning or critical, max or delta.
                        if (directoryCfg.WarningSizeCfg.MaxEnabled || directoryCfg.WarningSizeCfg.DeltaEnabled || directoryCfg.CriticalSizeCfg.MaxEnabled || directoryCfg.CriticalSizeCfg.DeltaEnabled)
                        {
                            var templateCfg = new TemplateCfg(dats, directoryCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new DirectorySizeTemplateCfg(templateCfg, directoryCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            Share share = new Share(directoryCfg.AccessPath);
                            // Directory template names use share.Path rather than NetName; a
                            // definition name N and path P request the name 'N (P)'.
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.Path));
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);

                            // Directory size templates are indexed by host and the full
                            // AccessPath, the key the legacy directory summary report lists; the
                            // first template for a pair is kept.
                            if (!directoryMonitorTemplateMappings.ContainsKey(hostCfg.Host))
                                directoryMonitorTemplateMappings.Add(hostCfg.Host, new Dictionary<string, TemplateCfg>());
                            Dictionary<string, TemplateCfg> directorySizeMappings = directoryMonitorTemplateMappings[hostCfg.Host];
                            if (!directorySizeMappings.ContainsKey(directoryCfg.AccessPath))
                                directorySizeMappings.Add(directoryCfg.AccessPath, templateCfg);
                        }
                        // File count checks are separate flags from the size checks, so one
                        // directory may produce both a size template and a file count template.
                        if (directoryCfg.WarningSizeCfg.MaxFilesEnabled || directoryCfg.CriticalSizeCfg.MaxFilesEnabled)
                        {
                            var templateCfg = new TemplateCfg(dats, directoryCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new FileCountTemplateCfg(templateCfg, directoryCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            Share share = new Share(directoryCfg.AccessPath);
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.Path));
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);
                        }
                        if (directoryCfg.DirectoryCleanerCfg.IsConfigured)
                        {
                            var templateCfg = new TemplateCfg(dats, directoryCfg.DirectoryCleanerCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new Templates.DiskMonitors.DirectoryCleaner.DirectoryCleanerTemplateCfg(templateCfg, directoryCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            Share share = new Share(directoryCfg.AccessPath);
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.Path));
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);
                        }
                        if (directoryCfg.DirectoryWatcherCfg.IsConfigured)
                        {
                            var templateCfg = new TemplateCfg(dats, directoryCfg.DirectoryWatcherCfg, templateGroupCfg);
                            // The watcher template is built without the schedule data the other
                            // three directory templates use.
                            templateCfg.BaseCfg = new Templates.DiskMonitors.DirectoryWatcher.DirectoryWatcherTemplateCfg(templateCfg, directoryCfg, actionMappings);
                            Share share = new Share(directoryCfg.AccessPath);
                            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, share.Path));
                            templateCfg = AssignHostTemplate(newHostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
                            imported.Add(templateCfg);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged per directory; the loop moves on to the next directory of the
                        // same host.
                        Status(Priority.Error, String.Format("Unable to import the '{0}' drirectory monitor.  {1}", directoryCfg.AccessPath, ex.Message));
                    }
                    #endregion DirectorySize
                }
                // Same placement as the disk step, into a lazily created 'Imported Directory
                // Monitors' group.
                if (imported.Count > 0)
                {
                    if (importGroupCfg == null)
                        importGroupCfg = CreateTemplateGroup(templateGroupCfg, "Imported Directory Monitors");

                    foreach (TemplateCfg templateCfg in imported)
                    {
                        if (templateCfg.IsNew)
                            templateCfg.GroupAssignmentsCfg.MoveGroup(importGroupCfg.Id);
                        else
                            templateCfg.GroupAssignmentsCfg.AddGroup(importGroupCfg.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Import a host configuration.
        /// </summary>
        /// <param name="host">The host name or Ip for the configuration.</param>
        private HostCfg AddHost(string host)
        {
            // Looks the host up by name first, so repeated calls for the same host return the
            // stored HostCfg instead of adding a duplicate.
            HostCfg newHostCfg = hostsDat.GetItem(host);
            if (newHostCfg == null)
            {
                newHostCfg = new HostCfg(dats, host);
                // A host listed in a legacy group goes to the host group ImportGroups created for
                // it; otherwise it goes to the default hostGroupCfg. The groupMappings indexer
                // throws KeyNotFoundException for a legacy group that was not mapped.
                SM.DiskMonitor.Lib.Groups.GroupCfg legacyGroupCfg = SM.DiskMonitor.Lib.Dat.GroupsDat.GetHostGroup(newHostCfg.Host);
                if (legacyGroupCfg != null)
                {
                    if (newHostCfg.IsNew)
                        newHostCfg.GroupAssignmentsCfg.MoveGroup(groupMappings[legacyGroupCfg].Id);
                    else
                        newHostCfg.GroupAssignmentsCfg.AddGroup(groupMappings[legacyGroupCfg].Id);
                }
                else
                    newHostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id);
                // The new host is stored only after its group assignment is set.
                hostsDat.SetItem(newHostCfg, false);
                Status(Priority.Info, String.Format("Imported the '{0}' host.", newHostCfg.Host));
            }
            else
            {
                // For a host already stored, its legacy or default group is only added; AddGroup's
                // result decides whether a message is logged, so a host already in that group logs
                // nothing.
                SM.DiskMonitor.Lib.Groups.GroupCfg legacyGroupCfg = SM.DiskMonitor.Lib.Dat.GroupsDat.GetHostGroup(newHostCfg.Host);
                if (legacyGroupCfg != null)
                {
                    if (newHostCfg.GroupAssignmentsCfg.AddGroup(groupMappings[legacyGroupCfg].Id))
                        Status(Priority.Info, String.Format("Assigned the '{0}' host to the '{1}' group.", newHostCfg.Host, hostGroupCfg.Name));
                }
                else
                {
                    if (newHostCfg.GroupAssignmentsCfg.AddGroup(hostGroupCfg.Id))
                        Status(Priority.Info, String.Format("Assigned the '{0}' host to the '{1}' group.", newHostCfg.Host, hostGroupCfg.Name));
                }
            }
            return newHostCfg;
        }

        /// <summary>
        /// Imports the groups.  Native DM had the concept of host groups and not template groups.
        /// The native groups will be called host groups.  Additional template groups will be created
        /// to hold the Imported templates.
        /// </summary>
        private void ImportGroups()
        {
            // Relies on Execute having already loaded GroupsDat.
            if (SM.DiskMonitor.Lib.Dat.GroupsDat.IsNew)
                return;

            var groups = SM.DiskMonitor.Lib.Dat.GroupsDat.Items;
            if (groups.Count == 0)
                return;

            foreach (var groupCfg in groups)
            {
                try
                {
                    // Each legacy group becomes a host group with the same name under
                    // hostGroupCfg.
                    HostGroupCfg newHostGroupCfg = CreateHostGroup(hostGroupCfg, groupCfg.Name);
                    // The mapping is added before the member hosts so that AddHost can resolve
                    // this group through groupMappings for each of them.
                    groupMappings.Add(groupCfg, newHostGroupCfg);
                    // Every member host is created here with its group, even if no monitor later
                    // names it.
                    foreach (string item in groupCfg.Items)
                        AddHost(item);
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' group.  {1}", groupCfg.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// Imports the WebServerOutput
        /// </summary>
        private void ImportWebServerOutput()
        {
            // Web server output is a single settings object rather than a list, so there is no
            // per-item loop.
            SM.DiskMonitor.Lib.Dat.WebServerOutputDat.Initialize(LegacyApplication.DM);

            if (SM.DiskMonitor.Lib.Dat.WebServerOutputDat.IsNew)
                return;

            try
            {
                // Only an enabled legacy output is copied; a disabled one leaves the current
                // settings as they are.
                if (SM.DiskMonitor.Lib.Dat.WebServerOutputDat.Enabled)
                {
                    dats.WebServerOutputDat.Enabled = true;
                    dats.WebServerOutputDat.Path = SM.DiskMonitor.Lib.Dat.WebServerOutputDat.Path;
                    // Save reports whether anything changed: a change is logged as Info, no change
                    // is logged at Debug as an equivalent setting.
                    bool valueChanged = dats.WebServerOutputDat.Save();
                    if (valueChanged)
                        Status(Priority.Info, "Imported web server output settings.");
                    else
                        Status(Priority.Debug, "Equivelent web server output settings detected.");
                }
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format("Unable to import the web server output.  {0}", ex.Message));
            }
        }
        /// <summary>
        /// Imports the <see cref="ReportCfg"/>s for DM.
        /// </summary>
        private void ImportReports()
        {
            // Loads the legacy reports; each is converted according to its concrete type below.
            SM.DiskMonitor.Lib.Dat.ReportsDat.Initialize(LegacyApplication.DM);

            if (SM.DiskMonitor.Lib.Dat.ReportsDat.IsNew)
                return;

            var reportCfgs = SM.DiskMonitor.Lib.Dat.ReportsDat.Items;
            if (reportCfgs.Count == 0)
                return;

            foreach (var reportCfg in reportCfgs)
            {
                try
                {
                    // Reports are matched by name only: a name already in reportsDat skips the
                    // legacy report entirely rather than giving it a new name.
                    if (reportsDat.Contains(reportCfg.Name))
                    {
                        Status(Priority.Info, String.Format("A report with the same name already exists.  Name: {0}", reportCfg.Name));
                        continue;
                    }

                    // Enabled flag, name and description are copied before the type-specific
                    // BaseCfg is chosen.
                    ReportCfg newReportCfg = new ReportCfg(dats);
                    newReportCfg.EnableDisableCfg.Enabled = reportCfg.Enabled;
                    newReportCfg.Name = reportCfg.Name;
                    newReportCfg.Description = reportCfg.Description;

                    // The casts are tried in turn, disk summary, directory summary, duplicate
                    // files, file access; each assignment inside the else-if conditions only
                    // yields non-null when its cast matches.
                    DiskSummaryReportCfg diskSummaryReportCfg = reportCfg as DiskSummaryReportCfg;
                    DirectorySummaryReportCfg directorySummaryReportCfg;
                    SM.DiskMonitor.Lib.Reports.DuplicateFiles.DuplicateFilesReportCfg duplicateFilesReportCfg;
                    FileAccessReportCfg fileAccessReportCfg;
                    if (diskSummaryReportCfg != null)
                    {
                        // A disk summary becomes a generic summary report that runs its monitors
                        // and groups its output by template type.
                        SummaryReportCfg summaryReportCfg = new SummaryReportCfg(newReportCfg);
                        summaryReportCfg.ExecuteMonitor = true;
                        summaryReportCfg.GroupBy = GroupBys.TemplateType;
                        summaryReportCfg.HideInformationItems = diskSummaryReportCfg.HideInformationItems;
                        newReportCfg.BaseCfg = summaryReportCfg;

                        // The legacy schedule goes through the Set(ScheduleCfg, bool) helper, and
                        // only the resulting schedule Id is kept on the report.
                        newReportCfg.ScheduleId = Set(diskSummaryReportCfg.ScheduleCfg, true).Id;

                        // HostsList maps each host to the share NetNames it covered. Each pair
                        // resolves to the disk space template ImportDiskMonitors indexed, or to a
                        // newly created one; for example host 'srv1' with 'C$' and 'D$' adds two
                        // template Ids, one per share.
                        foreach (var kvp in diskSummaryReportCfg.HostsList)
                        {
                            foreach (string netName in kvp.Value)
                            {
                                string host = kvp.Key;
                                TemplateCfg templateCfg = GetDiskMonitorTemplateCfg(host, netName);
                                if (templateCfg == null)
                                    templateCfg = CreateAndAssignDiskMonitorTemplateCfg(host, netName);
                                summaryReportCfg.TemplatesCfg.AddId(templateCfg.Id);
                            }
                        }
                        // Disk space display options are held per template type inside the summary
                        // report, so the options object is fetched by type and cast before the
                        // legacy sort, consumption rate and date criteria are copied.
                        DiskSpaceSummaryReportTemplateOptionsCfg diskSpaceTemplateOptionsCfg = ((DiskSpaceSummaryReportTemplateOptionsCfg)summaryReportCfg.GetTemplateOptionsCfg(ServerManager.Lib.Templates.TemplateTypes.DiskSpace));
                        diskSpaceTemplateOptionsCfg.SortBy = diskSummaryReportCfg.SortBy;
                        diskSpaceTemplateOptionsCfg.SortOrder = diskSummaryReportCfg.SortOrder;
                        diskSpaceTemplateOptionsCfg.ShowConsumptionRate = diskSummaryReportCfg.ShowConsumptionRate;
                        diskSpaceTemplateOptionsCfg.DateCriteriaCfg = new DateCriteriaCfg(diskSummaryReportCfg.DateCriteriaCfg);
                        // Completion actions are translated through actionMappings; a legacy Id
                        // with no entry is skipped. For example, ids 3 and 8 with only 3 mapped
                        // add just the ServerManager Id mapped from 3.
                        foreach (uint actionId in diskSummaryReportCfg.ActionsCfg.ActionIds)
                        {
                            if (actionMappings.ContainsKey(actionId))
                            {
                                ActionCfg actionCfg = actionMappings[actionId];
                                newReportCfg.CompleteActionIdsCfg.AddId(actionCfg.Id);
                            }
                        }
                        // Error actions and their rules are rebuilt from the legacy error settings
                        // through the same action mapping.
                        newReportCfg.ErrorActionsCfg = new ActionsCfg(diskSummaryReportCfg.ErrorCfg.ActionsCfg, diskSummaryReportCfg.ErrorCfg.ActionRulesCfg, actionMappings);

                        // Every converted report is moved into reportGroupCfg before it is stored.
                        newReportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);

                        reportsDat.SetItem(newReportCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' report to...  Report: {1}", reportCfg.Name, newReportCfg.Name));
                    }
                    else if ((directorySummaryReportCfg = reportCfg as DirectorySummaryReportCfg) != null)
                    {
                        SummaryReportCfg summaryReportCfg = new SummaryReportCfg(newReportCfg);
                        summaryReportCfg.ExecuteMonitor = true;
                        summaryReportCfg.GroupBy = GroupBys.TemplateType;
                        // Directory summaries have no hide-information setting to copy, so the
                        // flag is fixed to false.
                        summaryReportCfg.HideInformationItems = false;
                        newReportCfg.BaseCfg = summaryReportCfg;

                        newReportCfg.ScheduleId = Set(directorySummaryReportCfg.ScheduleCfg, true).Id;

                        // Here the HostsList values are directory access paths; they are matched
                        // against directoryMonitorTemplateMappings, which is keyed by the full
                        // AccessPath.
                        foreach (var kvp in directorySummaryReportCfg.HostsList)
                        {
                            foreach (string netName in kvp.Value)
                            {
                                string host = kvp.Key;
                                TemplateCfg templateCfg = GetDirectoryMonitorTemplateCfg(host, netName);
                                if (templateCfg == null)
                                    templateCfg = CreateAndAssignDirectoryMonitorTemplateCfg(host, netName);
                                summaryReportCfg.TemplatesCfg.AddId(templateCfg.Id);
                            }
                        }
                        // Only ShowSubDirectories is copied into the directory size options of the
                        // summary report.
                        DirectorySizeSummaryReportTemplateOptionsCfg templateOptionsCfg = ((DirectorySizeSummaryReportTemplateOptionsCfg)summaryReportCfg.GetTemplateOptionsCfg(ServerManager.Lib.Templates.TemplateTypes.DirectorySize));
                        templateOptionsCfg.ShowSubDirectories = directorySummaryReportCfg.ShowSubDirectories;
                        foreach (uint actionId in directorySummaryReportCfg.ActionsCfg.ActionIds)
                        {
                            if (actionMappings.ContainsKey(actionId))
                            {
                                ActionCfg actionCfg = actionMappings[actionId];
                                newReportCfg.CompleteActionIdsCfg.AddId(actionCfg.Id);
                            }
                        }
                        newReportCfg.ErrorActionsCfg = new ActionsCfg(directorySummaryReportCfg.ErrorCfg.ActionsCfg, directorySummaryReportCfg.ErrorCfg.ActionRulesCfg, actionMappings);

                        newReportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);

                        reportsDat.SetItem(newReportCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' report to...  Report: {1}", reportCfg.Name, newReportCfg.Name));
                    }
                    else if ((duplicateFilesReportCfg = reportCfg as SM.DiskMonitor.Lib.Reports.DuplicateFiles.DuplicateFilesReportCfg) != null)
                    {
                        // The three duplicate matching flags, modified date, name and size, are
                        // copied one to one.
                        ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles.DuplicateFilesReportCfg duplicateFilesReportType = new ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles.DuplicateFilesReportCfg(newReportCfg);
                        duplicateFilesReportType.MatchModifiedDate = duplicateFilesReportCfg.MatchModifiedDate;
                        duplicateFilesReportType.MatchName = duplicateFilesReportCfg.MatchName;
                        duplicateFilesReportType.MatchSize = duplicateFilesReportCfg.MatchSize;
                        newReportCfg.BaseCfg = duplicateFilesReportType;

                        newReportCfg.ScheduleId = Set(duplicateFilesReportCfg.ScheduleCfg, true).Id;

                        // Duplicate file reports point at directories, not templates: each host is
                        // made to exist through AddHost, and each path is added to the report's
                        // directory list without its host.
                        foreach (var kvp in duplicateFilesReportCfg.HostsList)
                        {
                            foreach (string netName in kvp.Value)
                            {
                                string host = kvp.Key;
                                AddHost(host);
                                duplicateFilesReportType.DirectoriesCfg.AddDirectory(netName);
                            }
                        }

                        foreach (uint actionId in duplicateFilesReportCfg.ActionsCfg.ActionIds)
                        {
                            if (actionMappings.ContainsKey(actionId))
                            {
                                ActionCfg actionCfg = actionMappings[actionId];
                                newReportCfg.CompleteActionIdsCfg.AddId(actionCfg.Id);
                            }
                        }
                        newReportCfg.ErrorActionsCfg = new ActionsCfg(duplicateFilesReportCfg.ErrorCfg.ActionsCfg, duplicateFilesReportCfg.ErrorCfg.ActionRulesCfg, actionMappings);

                        newReportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);

                        reportsDat.SetItem(newReportCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' report to...  Report: {1}", reportCfg.Name, newReportCfg.Name));
                    }
                    else if ((fileAccessReportCfg = reportCfg as FileAccessReportCfg) != null)
                    {
                        BaseDirectoriesReportCfg baseDirectoriesReportCfg;
                        // ACTIVE (recently accessed files) is the one type; any other is treated as least accessed.
                        if (fileAccessReportCfg.FileAccessReportType == FileAccessReportTypes.ACTIVE)
                        {
                            RecentlyAccessedFilesReportCfg recentlyAccessedFilesReportCfg = new RecentlyAccessedFilesReportCfg(newReportCfg);
                            // The shared Max setting holds MaxActiveFileCount for the recently
                            // accessed variant and MaxIdleDays for the least accessed one, so an
                            // active report with 50 files stores 50 and an idle report with 90
                            // days stores 90.
                            recentlyAccessedFilesReportCfg.Max = fileAccessReportCfg.MaxActiveFileCount;
                            baseDirectoriesReportCfg = recentlyAccessedFilesReportCfg;
                        }
                        else
                        {
                            LeastAccessedFilesReportCfg leastAccessedFilesReportCfg = new LeastAccessedFilesReportCfg(newReportCfg);
                            leastAccessedFilesReportCfg.Max = fileAccessReportCfg.MaxIdleDays;
                            baseDirectoriesReportCfg = leastAccessedFilesReportCfg;
                        }
                        // Both variants derive from BaseDirectoriesReportCfg, so the host and
                        // directory steps below treat them alike.
                        newReportCfg.BaseCfg = baseDirectoriesReportCfg;

                        newReportCfg.ScheduleId = Set(fileAccessReportCfg.ScheduleCfg, true).Id;

                        // As with duplicate files, hosts are only made to exist and the access
                        // paths are added to the report's directory list.
                        foreach (var kvp in fileAccessReportCfg.HostsList)
                        {
                            foreach (string accessPath in kvp.Value)
                            {
                                string host = kvp.Key;
                                AddHost(host);
                                baseDirectoriesReportCfg.DirectoriesCfg.AddDirectory(accessPath);
                            }
                        }

                        foreach (uint actionId in fileAccessReportCfg.ActionsCfg.ActionIds)
                        {
                            if (actionMappings.ContainsKey(actionId))
                            {
                                ActionCfg actionCfg = actionMappings[actionId];
                                newReportCfg.CompleteActionIdsCfg.AddId(actionCfg.Id);
                            }
                        }
                        newReportCfg.ErrorActionsCfg = new ActionsCfg(fileAccessReportCfg.ErrorCfg.ActionsCfg, fileAccessReportCfg.ErrorCfg.ActionRulesCfg, actionMappings);

                        newReportCfg.GroupAssignmentsCfg.MoveGroup(reportGroupCfg.Id);

                        reportsDat.SetItem(newReportCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' report to...  Report: {1}", reportCfg.Name, newReportCfg.Name));
                    }
                    else
                    {
                        // Any other legacy report type is logged at Critical priority and not
                        // stored.
                        Status(Priority.Critical, String.Format("Report import not implemented yet.  Report: {0}", reportCfg.Name));
                    }
                }
                catch (Exception ex)
                {
                    // An exception while converting one report is logged and the loop goes on to
                    // the next report.
                    Status(Priority.Error, String.Format("Unable to import the '{0}' report.  {1}", reportCfg.Name, ex.Message));
                }
            }
        }
        /// <summary>
        /// Creates the and assigns disk monitor template cfg.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="netName">Name of the net.</param>
        /// <returns>TemplateCfg.</returns>
        private TemplateCfg CreateAndAssignDiskMonitorTemplateCfg(string host, string netName)
        {
            // Called only from ImportReports, when a legacy disk summary names a host and share
            // pair that ImportDiskMonitors did not index.
            TemplateCfg templateCfg = new TemplateCfg(dats, templateGroupCfg.Id);

            DiskSpaceTemplateCfg diskSpaceTemplateCfg = new DiskSpaceTemplateCfg(templateCfg);
            // Scanning all disk shares is turned off so the template covers only the requested
            // share.
            diskSpaceTemplateCfg.ScanAllDiskShares = false;

            NetNameCfg netNameCfg = new NetNameCfg(dats, netName);
            netNameCfg.WarningSizeCfg.MaxEnabled = false;
            netNameCfg.CriticalSizeCfg.MaxEnabled = false;
            diskSpaceTemplateCfg.AddNetName(netName);

            // Uses the schedule named 'Daily' when the schedules dat has one; otherwise the
            // template keeps the schedule its constructor set.
            ScheduleCfg scheduleCfg = dats.SchedulesDat.GetItem("Daily");
            if (scheduleCfg != null)
                diskSpaceTemplateCfg.SchedulesCfg.ScheduleId = scheduleCfg.Id;

            templateCfg.BaseCfg = diskSpaceTemplateCfg;
            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, netName));

            // An equivalent stored template is reused; only a newly stored template is put into
            // the 'Imported Disk Monitors' group and logged.
            TemplateCfg equivelent = templatesDat.GetEquivelent(templateCfg);
            if (equivelent != null)
                templateCfg = equivelent;
            else
            {
                templatesDat.SetItem(templateCfg, false);
                TemplateGroupCfg targetGroupCfg = CreateTemplateGroup(templateGroupCfg, "Imported Disk Monitors");
                if (templateCfg.IsNew)
                    templateCfg.GroupAssignmentsCfg.MoveGroup(targetGroupCfg.Id);
                else
                    templateCfg.GroupAssignmentsCfg.AddGroup(targetGroupCfg.Id);
                Status(Priority.Info, String.Format("Imported disk space monitor template.  Template: {0}", templateCfg.Name));
            }
            // The host is made to exist and linked to the template in both cases; AddItem
            // returning false means the link was already there, so nothing is logged.
            HostCfg newHostCfg = AddHost(host);
            if (hostTemplateLinksDat.AddItem(newHostCfg, templateCfg, false))
                Status(Priority.Info, String.Format("Assigned disk space monitor template.  Host: {0}  Template: {1}", host, templateCfg.Name));

            // The caller adds this template's Id to the summary report.
            return templateCfg;
        }

        /// <summary>
        /// Gets the disk monitor template cfg.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="netName">Name of the net.</param>
        /// <returns>TemplateCfg.</returns>
        private TemplateCfg GetDiskMonitorTemplateCfg(string host, string netName)
        {
            // Two-level lookup, host first and NetName second; either key missing returns null,
            // which tells the caller to create a template. Keys compare with the default
            // case-sensitive string comparer.
            if (diskMonitorTemplateMappings.ContainsKey(host))
            {
                Dictionary<string, TemplateCfg> diskSpaceMappings = diskMonitorTemplateMappings[host];
                if (diskSpaceMappings.ContainsKey(netName))
                    return diskSpaceMappings[netName];
            }
            return null;
        }


        /// <summary>
        /// Creates the and assigns directory monitor template cfg.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="accessPath">The access path of the directory.</param>
        /// <returns>TemplateCfg.</returns>
        private TemplateCfg CreateAndAssignDirectoryMonitorTemplateCfg(string host, string accessPath)
        {
            // Called only from ImportReports, for a host and access path that
            // ImportDirectoryMonitors did not index.
            TemplateCfg templateCfg = new TemplateCfg(dats, templateGroupCfg.Id);

            DirectorySizeTemplateCfg directorySizeTemplateCfg = new DirectorySizeTemplateCfg(templateCfg);
            directorySizeTemplateCfg.WarningSizeCfg.MaxEnabled = false;
            directorySizeTemplateCfg.CriticalSizeCfg.MaxEnabled = false;
            // The access path is added as the template's single directory, matching the path the
            // report listed.
            directorySizeTemplateCfg.DirectoriesCfg.AddDirectory(accessPath);

            // Same 'Daily' schedule rule as for the disk space template.
            ScheduleCfg scheduleCfg = dats.SchedulesDat.GetItem("Daily");
            if (scheduleCfg != null)
                directorySizeTemplateCfg.SchedulesCfg.ScheduleId = scheduleCfg.Id;

            templateCfg.BaseCfg = directorySizeTemplateCfg;
            templateCfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", templateCfg.BaseCfg.Definition.Name, accessPath));

            // An equivalent stored template is reused; only a new one is grouped under 'Imported
            // Directory Monitors' and logged.
            TemplateCfg equivelent = templatesDat.GetEquivelent(templateCfg);
            if (equivelent != null)
                templateCfg = equivelent;
            else
            {
                templatesDat.SetItem(templateCfg, false);
                TemplateGroupCfg targetGroupCfg = CreateTemplateGroup(templateGroupCfg, "Imported Directory Monitors");
                if (templateCfg.IsNew)
                    templateCfg.GroupAssignmentsCfg.MoveGroup(targetGroupCfg.Id);
                else
                    templateCfg.GroupAssignmentsCfg.AddGroup(targetGroupCfg.Id);
                Status(Priority.Info, String.Format("Imported directory size monitor template.  Template: {0}", templateCfg.Name));
            }
            // Links the host and the template in both cases, logging only when the link is new.
            HostCfg newHostCfg = AddHost(host);
            if (hostTemplateLinksDat.AddItem(newHostCfg, templateCfg, false))
                Status(Priority.Info, String.Format("Assigned directory size monitor template.  Host: {0}  Template: {1}", host, templateCfg.Name));

            return templateCfg;
        }

        /// <summary>
        /// Gets the directory monitor template cfg.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="accessPath">The access path of the directory.</param>
        /// <returns>TemplateCfg.</returns>
        private TemplateCfg GetDirectoryMonitorTemplateCfg(string host, string accessPath)
        {
            // Same two-level lookup as for disks, keyed by host and then the full access path.
            if (directoryMonitorTemplateMappings.ContainsKey(host))
            {
                Dictionary<string, TemplateCfg> directorySizeMappings = directoryMonitorTemplateMappings[host];
                if (directorySizeMappings.ContainsKey(accessPath))
                    return directorySizeMappings[accessPath];
            }
            return null;
        }
        /// <summary>
        /// Imports the disk checker templates.
        /// </summary>
        private void ImportDiskMonitorTemplates()
        {
            // This load also serves ImportDirectoryMonitorTemplates, which reads the same store
            // afterwards.
            SM.DiskMonitor.Lib.Dat.TemplatesDat.Initialize(LegacyApplication.DM);

            if (SM.DiskMonitor.Lib.Dat.TemplatesDat.IsNew)
                return;

            // Only HOST_MONITOR templates are read here; the loop's cast treats each of them as a
            // HostCfgTemplate.
            var dmBaseTemplateCfgs = SM.DiskMonitor.Lib.Dat.TemplatesDat.GetItems(SM.DiskMonitor.Lib.Templates.TemplateTypes.HOST_MONITOR);
            if (dmBaseTemplateCfgs.Count == 0)
                return;

            // Kept across legacy templates so the 'Imported Disk Templates' wrapper group is
            // created once, on the first template that yields anything.
            TemplateGroupCfg targetGroupCfg = null;
            foreach (SM.DiskMonitor.Lib.Disks.HostCfgTemplate dmHostCfgTemplate in dmBaseTemplateCfgs)
            {
                // Fresh for each legacy template, so each gets its own child group.
                List<TemplateCfg> imported = new List<TemplateCfg>();
                try
                {
                    #region Temp Files
                    // The temporary files part has its own try, so a failure there still lets the
                    // disk components import.
                    try
                    {
                        if (dmHostCfgTemplate.TempFilesCfg.Enabled)
                        {
                            TemplateCfg templateCfg = new TemplateCfg(dats, dmHostCfgTemplate, templateGroupCfg);
                            templateCfg.BaseCfg = new TempFilesTemplateCfg(templateCfg, dmHostCfgTemplate.TempFilesCfg, dmHostCfgTemplate.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            // The list is not added to anywhere else in this method, so the group
                            // step below depends on these Set calls to collect the templates.
                            templateCfg = Set(imported, templateCfg, dmHostCfgTemplate.Name, "delete temporary files template", String.Format("the delete temporary files component of the '{0}' template", dmHostCfgTemplate.Name));
                        }
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, String.Format("Unable to import the delete temporary files component of the '{0}' template.  {1}", dmHostCfgTemplate.Name, ex.Message));
                    }
                    #endregion Temp Files

                    #region Components
                    // The three disk components share one try, so an exception in one skips the
                    // components after it for this legacy template.
                    try
                    {
                        if (dmHostCfgTemplate.DiskCfgTemplate.SizeEnabled)
                        {
                            TemplateCfg templateCfg = new TemplateCfg(dats, dmHostCfgTemplate.DiskCfgTemplate, templateGroupCfg);
                            templateCfg.BaseCfg = new DiskSpaceTemplateCfg(templateCfg, dmHostCfgTemplate, dmHostCfgTemplate.DiskCfgTemplate, schedulesDat, scheduleGroupCfg, actionMappings);
                            templateCfg = Set(imported, templateCfg, dmHostCfgTemplate.Name, "disk monitor template", String.Format("the '{0}' disk monitor template", dmHostCfgTemplate.Name));
                        }
                        if (dmHostCfgTemplate.DiskCfgTemplate.SmartCfg.Enabled)
                        {
                            TemplateCfg templateCfg = new TemplateCfg(dats, dmHostCfgTemplate.DiskCfgTemplate.SmartCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new SmartTemplateCfg(templateCfg, dmHostCfgTemplate, dmHostCfgTemplate.DiskCfgTemplate, dmHostCfgTemplate.DiskCfgTemplate.SmartCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            templateCfg = Set(imported, templateCfg, dmHostCfgTemplate.Name, "SMART monitor template", String.Format("the '{0}' SMART monitor template", dmHostCfgTemplate.Name));
                        }
                        if (dmHostCfgTemplate.DiskCfgTemplate.DeFragCfg.IsConfigured)
                        {
                            TemplateCfg templateCfg = new TemplateCfg(dats, dmHostCfgTemplate.DiskCfgTemplate.DeFragCfg, templateGroupCfg);
                            templateCfg.BaseCfg = new DefragTemplateCfg(templateCfg, dmHostCfgTemplate, dmHostCfgTemplate.DiskCfgTemplate, dmHostCfgTemplate.DiskCfgTemplate.DeFragCfg, schedulesDat, scheduleGroupCfg, actionMappings);
                            templateCfg = Set(imported, templateCfg, dmHostCfgTemplate.Name, "disk defragmentation template", String.Format("the '{0}' defrag function template", dmHostCfgTemplate.Name));
                        }
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, String.Format("Unable to import the '{0}' disk monitor template.  {1}", dmHostCfgTemplate.Name, ex.Message));
                    }
                    #endregion Components

                    // Groups what was collected: the wrapper is created if needed, a child group
                    // named after the legacy template is added under it, and the legacy Id is
                    // recorded in templateMappings for the auto configurator step.
                    targetGroupCfg = Set(imported, targetGroupCfg, dmHostCfgTemplate.Name, null, dmHostCfgTemplate.Id, "Imported Disk Templates");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' disk monitor template configuration.  {1}", dmHostCfgTemplate.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// Imports the directory checker templates.
        /// </summary>
        private void ImportDirectoryMonitorTemplates()
        {
            // No load call here: the store was loaded by ImportDiskMonitorTemplates, which Execute
            // runs first.
            if (SM.DiskMonitor.Lib.Dat.TemplatesDat.IsNew)
                return;

            // Only DIRECTORY_MONITOR templates are read; the loop's cast treats each as a
            // DirectoryCfgTemplate.
            var dmBaseTemplateCfgs = SM.DiskMonitor.Lib.Dat.TemplatesDat.GetItems(SM.DiskMonitor.Lib.Templates.TemplateTypes.DIRECTORY_MONITOR);
            if (dmBaseTemplateCfgs.Count == 0)
                return;

            TemplateGroupCfg targetGroupCfg = null;
            foreach (SM.DiskMonitor.Lib.Dirs.DirectoryCfgTemplate dmDirCfgTemplate in dmBaseTemplateCfgs)
            {
                // One try covers every component, so the first failure skips the remaining
                // components and the grouping of this legacy template.
                try
                {
                    List<TemplateCfg> imported = new List<TemplateCfg>();
                    if (dmDirCfgTemplate.WarningSizeCfg.MaxEnabled || dmDirCfgTemplate.WarningSizeCfg.DeltaEnabled || dmDirCfgTemplate.CriticalSizeCfg.MaxEnabled || dmDirCfgTemplate.CriticalSizeCfg.DeltaEnabled)
                    {
                        TemplateCfg templateCfg = new TemplateCfg(dats, dmDirCfgTemplate, templateGroupCfg);
                        templateCfg.BaseCfg = new DirectorySizeTemplateCfg(templateCfg, dmDirCfgTemplate, schedulesDat, scheduleGroupCfg, actionMappings);
                        templateCfg = Set(imported, templateCfg, dmDirCfgTemplate.Name, "directory size monitor template", String.Format("the '{0}' directory size monitor template", dmDirCfgTemplate.Name));
                    }
                    if (dmDirCfgTemplate.WarningSizeCfg.MaxFilesEnabled || dmDirCfgTemplate.CriticalSizeCfg.MaxFilesEnabled)
                    {
                        TemplateCfg templateCfg = new TemplateCfg(dats, dmDirCfgTemplate, templateGroupCfg);
                        templateCfg.BaseCfg = new FileCountTemplateCfg(templateCfg, dmDirCfgTemplate, schedulesDat, scheduleGroupCfg, actionMappings);
                        templateCfg = Set(imported, templateCfg, dmDirCfgTemplate.Name, "file count monitor template", String.Format("the '{0}' file count monitor template", dmDirCfgTemplate.Name));
                    }
                    if (dmDirCfgTemplate.DirectoryCleanerCfg.IsConfigured)
                    {
                        TemplateCfg templateCfg = new TemplateCfg(dats, dmDirCfgTemplate.DirectoryCleanerCfg, templateGroupCfg);
                        templateCfg.BaseCfg = new DirectoryCleanerTemplateCfg(templateCfg, dmDirCfgTemplate, schedulesDat, scheduleGroupCfg, actionMappings);
                        templateCfg = Set(imported, templateCfg, dmDirCfgTemplate.Name, "directory cleaner template", String.Format("the '{0}' directory cleaner template", dmDirCfgTemplate.Name));
                    }
                    if (dmDirCfgTemplate.DirectoryWatcherCfg.IsConfigured)
                    {
                        TemplateCfg templateCfg = new TemplateCfg(dats, dmDirCfgTemplate.DirectoryWatcherCfg, templateGroupCfg);
                        templateCfg.BaseCfg = new DirectoryWatcherTemplateCfg(templateCfg, dmDirCfgTemplate, actionMappings);
                        templateCfg = Set(imported, templateCfg, dmDirCfgTemplate.Name, "directory Watcher template", String.Format("the '{0}' directory Watcher template", dmDirCfgTemplate.Name));
                    }
                    // Directory templates get their own 'Imported Directory Templates' wrapper,
                    // separate from the disk templates' wrapper.
                    targetGroupCfg = Set(imported, targetGroupCfg, dmDirCfgTemplate.Name, null, dmDirCfgTemplate.Id, "Imported Directory Templates");
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' directory monitor template.  {1}", dmDirCfgTemplate.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// Sets the specified implort group cfg.
        /// </summary>
        /// <param name="imported">The imported.</param>
        /// <param name="targetGroupCfg">The target group CFG.</param>
        /// <param name="legacyName">Name of the legacy.</param>
        /// <param name="legacyGroup">The legacy group.</param>
        /// <param name="legacyId">The legacy id.</param>
        /// <param name="groupWrapperName">Name of the group wrapper.</param>
        /// <returns>TemplateGroupCfg.</returns>
        private TemplateGroupCfg Set(List<TemplateCfg> imported, TemplateGroupCfg targetGroupCfg, string legacyName, string legacyGroup, uint legacyId, string groupWrapperName)
        {
            // With nothing collected, no group is created and targetGroupCfg comes back unchanged,
            // possibly still null.
            if (imported.Count > 0)
            {
                // The wrapper sits under templateGroupCfg; returning it lets the caller reuse the
                // same wrapper for its next legacy item.
                if (targetGroupCfg == null)
                    targetGroupCfg = CreateTemplateGroup(templateGroupCfg, groupWrapperName);
                // Each call with collected templates creates one child group, named after the
                // legacy item, under the wrapper.
                TemplateGroupCfg newTemplateGroupCfg = CreateTemplateGroup(targetGroupCfg, legacyName);
                HostGroupCfg hostGroupCfg = null;
                // The local hostGroupCfg stays null unless a legacy group name is given; both
                // callers in this class pass null. this.hostGroupCfg is the field used as the
                // parent.
                if (!String.IsNullOrEmpty(legacyGroup))
                    hostGroupCfg = CreateHostGroup(this.hostGroupCfg, legacyGroup);
                // Legacy Id 0 is not recorded. Dictionary.Add throws on a repeated legacy Id, and
                // the caller's catch logs it as a failed template import.
                if (legacyId > 0)
                    templateMappings.Add(legacyId, new AutoConfigTemplateMap(hostGroupCfg, newTemplateGroupCfg));
                // New templates are moved into the child group; existing equivalents keep their
                // groups and gain it in addition.
                foreach (TemplateCfg templateCfg in imported)
                {
                    if (templateCfg.IsNew)
                        templateCfg.GroupAssignmentsCfg.MoveGroup(newTemplateGroupCfg.Id);
                    else
                        templateCfg.GroupAssignmentsCfg.AddGroup(newTemplateGroupCfg.Id);
                }
            }
            return targetGroupCfg;
        }
        #endregion Private Methods

        /// <summary>
        /// Legacy action Id to the imported or reused action; filled by ImportActions and passed to
        /// template, monitor, report and auto configurator conversions.
        /// </summary>
        private Dictionary<uint, ActionCfg> actionMappings = new Dictionary<uint, ActionCfg>();
        /// <summary>
        /// Legacy DM group to the host group created for it; filled by ImportGroups and read by
        /// AddHost.
        /// </summary>
        private Dictionary<SM.DiskMonitor.Lib.Groups.GroupCfg, ServerManager.Lib.Groups.HostGroupCfg> groupMappings = new Dictionary<SM.DiskMonitor.Lib.Groups.GroupCfg, ServerManager.Lib.Groups.HostGroupCfg>();
        /// <summary>
        /// Legacy template Id to the host group and template group pair built by Set; passed to
        /// each AutoConfigCfg.
        /// </summary>
        private Dictionary<uint, AutoConfigTemplateMap> templateMappings = new Dictionary<uint, AutoConfigTemplateMap>();
        /// <summary>
        /// Host name, then share NetName, to its disk space template; filled by ImportDiskMonitors
        /// and read by GetDiskMonitorTemplateCfg. The default comparer makes 'SRV1' and 'srv1'
        /// separate keys.
        /// </summary>
        private Dictionary<string, Dictionary<string, TemplateCfg>> diskMonitorTemplateMappings = new Dictionary<string, Dictionary<string, TemplateCfg>>();
        /// <summary>
        /// Host name, then directory access path, to its directory size template; filled by
        /// ImportDirectoryMonitors and read by GetDirectoryMonitorTemplateCfg.
        /// </summary>
        private Dictionary<string, Dictionary<string, TemplateCfg>> directoryMonitorTemplateMappings = new Dictionary<string, Dictionary<string, TemplateCfg>>();

    }
}
