/*
 * Imports configuration from a legacy application's stores into the current configuration
 * collections, reusing an existing equivalent item instead of adding a duplicate. Execute first
 * copies web proxy, email and data provider settings. It then builds a working Dat pair and a
 * named import group for each kind of item, creates the link Dats, and imports mapped computers as
 * hosts. The protected helpers (the Set overloads, AssignHostTemplate, the group creators and the
 * directory service importers) read the fields Execute fills, so they work only after it has run.
 * Progress goes to the observer as status messages, and Commit writes the working Dats back with
 * each group Dat saved before its item Dat.
 */
using System;
using System.Collections.Generic;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Email;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;

using SM.Data;
using SM.IO;
using BaseDataProviderCfg = SM.Data.BaseDataProviderCfg;

namespace ServerManager.Lib.Legacy
{
    /// <summary>
    /// Base for application-specific importers; the LegacyApplication value passed in goes to every
    /// SM.Dat Initialize call and decides the names produced by ImportGroupName and
    /// ImportDataProvider.
    /// </summary>
    public abstract class BaseImporter
    {
        /// <summary>
        /// Shared collections of current configuration. Most fields below are built from its
        /// members, while the email, web proxy, data provider and directory service imports write
        /// to its members directly.
        /// </summary>
        protected Dats dats                                 = null;

        /// <summary>
        /// These Dat and group fields stay null until CreateImportGroups or Execute assigns them,
        /// so any member that touches them must run after Execute.
        /// </summary>
        protected ActionsDat actionsDat                     = null;
        protected ActionGroupsDat actionGroupsDat           = null;

        protected FiltersDat filtersDat                     = null;
        protected FilterGroupsDat filterGroupsDat           = null;

        protected HostsDat hostsDat                         = null;
        protected HostGroupsDat hostGroupsDat               = null;

        protected ReportsDat reportsDat                     = null;
        protected ReportGroupsDat reportGroupsDat            = null;

        protected SchedulesDat schedulesDat                 = null;
        protected ScheduleGroupsDat scheduleGroupsDat       = null;

        protected TemplatesDat templatesDat                 = null;
        protected TemplateGroupsDat templateGroupsDat       = null;

        /// <summary>
        /// Commit saves this only when monitorHierarchyLinksDat reports changes.
        /// </summary>
        protected MonitorGroupsDat monitorGroupsDat         = null;

        /// <summary>
        /// The three link Dats are saved by Commit with no dirty check.
        /// </summary>
        protected HostTemplateLinksDat hostTemplateLinksDat = null;

        protected HostGroupReportLinksDat hostGroupReportLinksDat   = null;

        protected HostReportLinksDat hostReportLinksDat     = null;

        protected MonitorHierarchyLinksDat monitorHierarchyLinksDat = null;

        protected AutoConfigsDat autoConfigsDat             = null;
        protected AutoConfigGroupsDat autoConfigGroupsDat   = null;

        /// <summary>
        /// Each group holds the items imported for its kind. It is either found by ImportGroupName
        /// with parent id 0 or newly added by the matching Create...ImportGroup method.
        /// </summary>
        protected ActionGroupCfg actionGroupCfg             = null;
        protected AutoConfigGroupCfg autoConfigGroupCfg     = null;
        protected FilterGroupCfg filterGroupCfg             = null;
        protected HostGroupCfg hostGroupCfg                 = null;
        protected ReportGroupCfg reportGroupCfg             = null;
        protected ScheduleGroupCfg scheduleGroupCfg         = null;
        protected TemplateGroupCfg templateGroupCfg         = null;
        protected MonitorGroupCfg monitorGroupCfg           = null;

        /// <summary>
        /// Key is a legacy directory service Id. Key 0 holds the connection discovered from
        /// rootDSE, so a legacy entry whose Id is 0 collides with it.
        /// </summary>
        protected Dictionary<uint, DirectoryServiceCfg> dsMappings  = new Dictionary<uint, DirectoryServiceCfg>();
        /// <summary>
        /// Maps a legacy Active Directory filter Id to the filter now used for it, which is either
        /// the imported one or an existing equivalent.
        /// </summary>
        protected Dictionary<uint, FilterCfg> dsFilterMappings      = new Dictionary<uint, FilterCfg>();

        protected LegacyApplication legacyApplication               = LegacyApplication.Unknown;
        /// <summary>
        /// Status forwards to this with no null check, so every status call needs it set.
        /// </summary>
        protected IStatus observer                                  = null;

        /// <summary>
        /// Only stores its arguments; no legacy store is read until Execute runs.
        /// </summary>
        protected BaseImporter(Dats dats, LegacyApplication legacyApplication, IStatus observer)
	    {
            this.dats = dats;
            this.legacyApplication = legacyApplication;
            this.observer = observer;
	    }

        protected void Status(Priority pri, string msg)
        {
            observer.Status(pri, msg);
        }

        /// <summary>
        /// The order matters. CreateImportGroups must come before ImportMappedComputers, which uses
        /// hostsDat, hostGroupsDat and hostGroupCfg. The three settings imports write to dats
        /// directly and do not use the groups. Nothing here saves the working Dats; that is left to
        /// Commit.
        /// </summary>
        public virtual void Execute()
        {
            ImportWebProxy();
            ImportEmail();
            ImportDataProvider();

            CreateImportGroups();

            // The link Dats are created before ImportMappedComputers. AssignHostTemplate and
            // Commit dereference hostTemplateLinksDat, so both rely on this step having run.
            hostTemplateLinksDat = new HostTemplateLinksDat(dats.HostTemplateLinksDat);

            hostGroupReportLinksDat = new HostGroupReportLinksDat(dats.HostGroupReportLinksDat);

            hostReportLinksDat = new HostReportLinksDat(dats.HostReportLinksDat);

            ImportMappedComputers();
        }

        /// <summary>
        /// Must follow Execute, because it dereferences every working Dat field and a null field
        /// throws. For each kind, the group Dat is saved first and both saves are skipped when the
        /// item Dat is not dirty, so a new import group with no changed items is not written. Hosts
        /// and templates are saved before the host-template links, and reports before the report
        /// links.
        /// </summary>
        protected void Commit()
        {
            if (actionsDat.IsDirty)
            {
                actionGroupsDat.Save();
                actionsDat.Save();
            }

            if (filtersDat.IsDirty)
            {
                filterGroupsDat.Save();
                filtersDat.Save();
            }

            if (schedulesDat.IsDirty)
            {
                scheduleGroupsDat.Save();
                schedulesDat.Save();
            }

            if (templatesDat.IsDirty)
            {
                templateGroupsDat.Save();
                templatesDat.Save();
            }

            if (hostsDat.IsDirty)
            {
                hostGroupsDat.Save();
                hostsDat.Save();
            }

            hostTemplateLinksDat.Save();

            if (reportsDat.IsDirty)
            {
                reportGroupsDat.Save();
                reportsDat.Save();
            }

            hostGroupReportLinksDat.Save();
            hostReportLinksDat.Save();

            if (autoConfigsDat.IsDirty)
            {
                autoConfigGroupsDat.Save();
                autoConfigsDat.Save();
            }

            // Monitor groups are tied to the hierarchy links being dirty, not to a separate
            // monitors Dat.
            if (monitorHierarchyLinksDat.IsDirty)
            {
                monitorGroupsDat.Save();
                monitorHierarchyLinksDat.Save();
            }
        }

        private void ImportEmail()
        {
            // Initialize picks the legacy store for this application; IsNew then ends the import
            // with no status message.
            SM.Dat.EMailDat.Initialize(legacyApplication);

            if (SM.Dat.EMailDat.IsNew) return;

            try
            {
                EmailClientCfg emailClientCfg               = new EmailClientCfg(SM.Dat.EMailDat.Cfg);
                EmailClientCfg backupEmailClientCfg         = null;
                if (SM.Dat.EMailDat.BackupCfg != null) backupEmailClientCfg = new EmailClientCfg(SM.Dat.EMailDat.BackupCfg);

                // Replaces the primary settings only when they differ, so an unchanged
                // configuration leaves the Dat untouched.
                if (!dats.EmailDat.Cfg.Equals(emailClientCfg))
                    dats.EmailDat.Cfg = emailClientCfg;

                // Together with the next check, this makes the current backup match the legacy
                // one. For example, a current backup A with no legacy backup becomes null here,
                // while no current backup and a legacy backup B becomes B in the next check.
                if (dats.EmailDat.BackupCfg != null && !dats.EmailDat.BackupCfg.Equals(backupEmailClientCfg))
                    dats.EmailDat.BackupCfg = backupEmailClientCfg;

                if (backupEmailClientCfg != null && !backupEmailClientCfg.Equals(dats.EmailDat.BackupCfg))
                    dats.EmailDat.BackupCfg = backupEmailClientCfg;

                // A false result from Save is reported as equivalent settings. Any exception
                // above, including one from building the client settings, is logged as an error,
                // and Execute goes on to its next step.
                if (dats.EmailDat.Save())
                    Status(Priority.Info, "Imported email client settings.");
                else
                    Status(Priority.Debug, "Equivelent email client settings detected.");
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format("Unable to import email server settings.  {0}", ex.Message));
            }
        }

        private void ImportWebProxy()
        {
            SM.Dat.WebProxyDat.Initialize(legacyApplication);

            if (SM.Dat.WebProxyDat.IsNew) return;

            try
            {
                // Every proxy field is overwritten with the legacy value, and Save decides whether
                // anything changed. A false result is reported as equivalent settings.
                ServerManager.Lib.Dat.WebProxyDat webProxy  = dats.WebProxyDat;
                webProxy.Domain                             = SM.Dat.WebProxyDat.Domain;
                webProxy.Host                               = SM.Dat.WebProxyDat.Host;
                webProxy.Port                               = SM.Dat.WebProxyDat.Port;
                webProxy.Password                           = SM.Dat.WebProxyDat.Pswd;
                webProxy.User                               = SM.Dat.WebProxyDat.User;

                if (webProxy.Save())
                    Status(Priority.Info, "Imported web proxy settings.");
                else
                    Status(Priority.Debug, "Equivelent web proxy settings detected.");
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format("Unable to import web proxy settings.  {0}", ex.Message));
            }
        }


        /// <summary>
        /// Only the first legacy database provider is imported, and always in the History role.
        /// Derived importers can override this.
        /// </summary>
        protected virtual void ImportDataProvider()
        {
            SM.Dat.DataProvidersDat.Initialize(legacyApplication);

            if (SM.Dat.DataProvidersDat.IsNew) return;

            List<BaseDataProviderCfg> providerCfgs = SM.Dat.DataProvidersDat.DatabaseItems;
            // An empty list ends the import before the try, so it produces no status message.
            if (providerCfgs.Count == 0) return;

            try
            {
                BaseDataProviderCfg legacyProviderCfg   = providerCfgs[0];
                DataProviderCfg providerCfg             = new DataProviderCfg(dats, legacyProviderCfg, DataProviderRoles.History);

                // An unlisted legacy application throws NotImplementedException. The catch below
                // turns it into an error message, and no provider is added.
                switch (legacyApplication)
                {
                    case LegacyApplication.DM:
                        providerCfg.Name                = "Disk Monitor History";
                        providerCfg.Description         = "Auto-generated by the Disk Monitor configuration import.";
                        break;

                    case LegacyApplication.ISM:
                        providerCfg.Name                = "Internet Server Monitor History";
                        providerCfg.Description         = "Auto-generated by the Internet Server Monitor configuration import.";
                        break;

                    case LegacyApplication.LM:
                        providerCfg.Name                = "Log Manager History";
                        providerCfg.Description         = "Auto-generated by the Log Manager configuration import.";
                        break;

                    default:
                        throw new NotImplementedException();
                }

                // When an equivalent provider already exists nothing is added, so running the
                // import twice still leaves one provider.
                DataProviderCfg dataProviderCfg = dats.DataProvidersDat.GetEquivelent(providerCfg);
                if (dataProviderCfg != null)
                {
                    Status(Priority.Debug, String.Format("An equivelent data provider already exists.  Legacy: {0}  Equivelent: {1}",
                        legacyProviderCfg.Name, dataProviderCfg.Name));
                    return;
                }

                // Unlike the other item imports here, this passes true to SetItem and writes to
                // dats.DataProvidersDat directly rather than to a working Dat saved by Commit.
                dats.DataProvidersDat.SetItem(providerCfg, true);
                Status(Priority.Info, String.Format("Imported data provider settings to...  Data Provider: {0}", providerCfg.Name));
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format("Unable to import data provider settings.  {0}", ex.Message));
            }
        }

        /// <summary>
        /// Uses filtersDat and filterGroupCfg, so it must run after Execute. Each legacy filter has
        /// its own try, so one failure does not stop the rest.
        /// </summary>
        protected void ImportDirectoryServiceFilters()
        {
            SM.Dat.ActiveDirectoryFiltersDat.Initialize(legacyApplication);

            if (SM.Dat.ActiveDirectoryFiltersDat.IsNew) return;

            List<SM.DirectoryServices.Filters.FilterCfg> filterCfgs = SM.Dat.ActiveDirectoryFiltersDat.Items;
            if (filterCfgs.Count == 0) return;

            foreach (SM.DirectoryServices.Filters.FilterCfg legacyFilterCfg in filterCfgs)
            {
                try
                {
                    // New filters are placed in the filter import group.
                    ServerManager.Lib.Filters.FilterCfg filterCfg   = new ServerManager.Lib.Filters.FilterCfg(dats, filterGroupCfg, legacyFilterCfg);
                    ServerManager.Lib.Filters.FilterCfg equiv       = filtersDat.GetEquivelent(filterCfg);
                    if (equiv != null)
                    {
                        filterCfg = equiv;
                        Status(Priority.Debug, String.Format("An equivelent Active Directory filter already exists.  Legacy: {0}  Equivelent: {1}", legacyFilterCfg.Name, equiv.Name));
                    }
                    else
                    {
                        filtersDat.SetItem(filterCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' directory service connection.", legacyFilterCfg.ToString()));
                    }

                    // The mapping is added after SetItem, so a repeated legacy Id throws here once
                    // the filter is already stored. The catch reports it, and the first mapping
                    // stays.
                    dsFilterMappings.Add(legacyFilterCfg.Id, filterCfg);
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import Active Directory filter '{0}'.  {1}", legacyFilterCfg.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// The rootDSE discovery shares the outer try with the whole loop. If discovery fails, no
        /// legacy connection is imported and a single error is reported.
        /// </summary>
        protected void ImportDirectoryServices()
        {
            SM.Dat.DirectoryServicesDat.Initialize(legacyApplication);

            if (SM.Dat.DirectoryServicesDat.IsNew) return;

            List<SM.DirectoryServices.DirectoryServiceCfg> directoryServiceCfgs = SM.Dat.DirectoryServicesDat.Items;
            if (directoryServiceCfgs.Count == 0) return;

            try
            {
                Status(Priority.Info, "Discovering Active Directory...");
                // The rootDSE defaultNamingContext property gives the domain's naming context,
                // which becomes the path of the discovered connection.
                System.DirectoryServices.DirectoryEntry entry       = new System.DirectoryServices.DirectoryEntry("LDAP://rootDSE");
                ServerManager.Lib.DirectoryServices.DirectoryServiceCfg discoveryCfg     =
                    new ServerManager.Lib.DirectoryServices.DirectoryServiceCfg((string)entry.Properties["defaultNamingContext"].Value);
                ServerManager.Lib.DirectoryServices.DirectoryServiceCfg equiv            = dats.DirectoryServicesDat.GetEquivelent(discoveryCfg);
                if (equiv == null)
                {
                    dats.DirectoryServicesDat.SetItem(discoveryCfg, false);
                    Status(Priority.Info, String.Format("Discovered and added Active Directory configuration.  Path: {0}", discoveryCfg));
                }
                else
                {
                    discoveryCfg = equiv;
                }

                // Key 0 is taken by the discovered connection. A second call to this method throws
                // here because the key exists, and the outer catch then aborts the whole import.
                dsMappings.Add(0, discoveryCfg);

                foreach (SM.DirectoryServices.DirectoryServiceCfg legacyCfg in directoryServiceCfgs)
                {
                    try
                    {
                        ServerManager.Lib.DirectoryServices.DirectoryServiceCfg directoryServiceCfg =
                            new ServerManager.Lib.DirectoryServices.DirectoryServiceCfg(legacyCfg);

                        equiv = dats.DirectoryServicesDat.GetEquivelent(directoryServiceCfg);
                        if (equiv != null)
                        {
                            directoryServiceCfg = equiv;
                            Status(Priority.Debug, String.Format("An equivelent directory service connection already exists.  Connection: {0}", equiv.ToString()));
                        }
                        else
                        {
                            dats.DirectoryServicesDat.SetItem(directoryServiceCfg, false);
                            Status(Priority.Info, String.Format("Imported the '{0}' directory service connection.", legacyCfg.ToString()));
                        }

                        // A legacy Id that repeats, or that equals 0, throws here after the
                        // connection has been stored. Only that item is reported as failed.
                        dsMappings.Add(legacyCfg.Id, directoryServiceCfg);
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, String.Format("Unable to import directory service connection '{0}'.  {1}",
                            legacyCfg.ToString(), ex.Message));
                    }
                }

                // Saved here directly rather than in Commit, and only when the outer try reaches
                // this point.
                dats.DirectoryServicesDat.Save();
            }
            catch (Exception ex)
            {
                Status(Priority.Error, String.Format("Unable to import directory service connections.  {0}", ex.Message));
            }
        }

        private void ImportMappedComputers()
        {
            SM.Dat.MappedComputersDat.Initialize(legacyApplication);

            if (SM.Dat.MappedComputersDat.IsNew) return;

            List<SM.Security.MappedComputerCfg> mappedComputerCfgs  = SM.Dat.MappedComputersDat.Items;
            if (mappedComputerCfgs.Count == 0) return;

            // All mapped computers go into a "_Mapped Computers" subgroup of the host import
            // group. CreateHostGroup reuses that subgroup if an earlier import made it.
            HostGroupCfg mcHostGroupCfg = CreateHostGroup(hostGroupCfg, "_Mapped Computers");

            foreach (SM.Security.MappedComputerCfg legacyCfg in mappedComputerCfgs)
            {
                try
                {
                    // Hosts are matched by the legacy host name, and a match has its alias, domain
                    // and credentials overwritten with the legacy values.
                    HostCfg hostCfg = hostsDat.GetItem(legacyCfg.Host);
                    if (hostCfg == null)
                    {
                        hostCfg         = new HostCfg(dats, legacyCfg.Host);
                        hostCfg.Alias   = legacyCfg.Alias;
                        hostCfg.Domain  = legacyCfg.Domain;
                        hostCfg.Pswd    = legacyCfg.Pswd;
                        hostCfg.User    = legacyCfg.User;

                        // A new host is moved into the mapped computers group before SetItem
                        // stores it.
                        hostCfg.GroupAssignmentsCfg.MoveGroup(mcHostGroupCfg.Id);

                        hostsDat.SetItem(hostCfg, false);
                        Status(Priority.Info, String.Format("Imported the '{0}' host.", legacyCfg.Host));
                    }
                    else
                    {
                        hostCfg.Alias   = legacyCfg.Alias;
                        hostCfg.Domain  = legacyCfg.Domain;
                        hostCfg.Pswd    = legacyCfg.Pswd;
                        hostCfg.User    = legacyCfg.User;

                        // An existing host is not passed to SetItem; IsDirty only decides whether
                        // an update is reported.
                        hostCfg.GroupAssignmentsCfg.AddGroup(mcHostGroupCfg.Id);
                        if (hostCfg.IsDirty)
                            Status(Priority.Info, String.Format("Updated the '{0}' host.", legacyCfg.Host)); 
                    }
                }
                catch (Exception ex)
                {
                    Status(Priority.Error, String.Format("Unable to import the '{0}' host.  {1}", legacyCfg.Host, ex.Message));
                }
            }
        }

        /// <summary>
        /// Returns the stored equivalent when one exists, and otherwise stores the given cfg and
        /// returns it. An equivalent still flagged IsNew is renamed to the next free name based on
        /// its definition name.
        /// </summary>
        protected TemplateCfg GetEquivelentTemplate(TemplateCfg templateCfg, string legacyName)
        {
            TemplateCfg equiv   = templatesDat.GetEquivelent(templateCfg);
            if (equiv == null)
            {
                templatesDat.SetItem(templateCfg, false);
            }
            else
            {
                if (equiv.IsNew) equiv.Name = templatesDat.GetNextAvailableName(equiv.BaseCfg.Definition.Name);

                templateCfg = equiv;
            }

            return templateCfg;
        }

        /// <summary>
        /// Works like GetEquivelentTemplate, but also links the host to the chosen template and
        /// reports each step through Status.
        /// </summary>
        protected TemplateCfg AssignHostTemplate(HostCfg hostCfg, TemplateCfg templateCfg, string legacyName)
        {
            TemplateCfg equiv   = templatesDat.GetEquivelent(templateCfg);
            if (equiv == null)
            {
                templatesDat.SetItem(templateCfg, false);
                Status(Priority.Info, String.Format("Imported template.  Legacy: {0}  New Template: {1}", legacyName, templateCfg.Name));
            }
            else
            {
                if (equiv.IsNew)
                {
                    bool nameWasDefaulted   = true;
                    // A name that already ends in a suffix from "(1)" to "(99)" is kept; any other
                    // name is replaced from the base config's default name. For example, "Disk
                    // (3)" is kept, while "Disk" or "Disk (100)" gets
                    // GetNextAvailableName(DefaultName).
                    for (int i = 1; i < 100; i++)
                    {
                        if (equiv.Name.EndsWith(String.Format("({0})", i)))
                        {
                            nameWasDefaulted = false;
                            break;
                        }
                    }

                    if (nameWasDefaulted) equiv.Name = templatesDat.GetNextAvailableName(equiv.BaseCfg.DefaultName);
                }

                templateCfg = equiv;
                Status(Priority.Debug, String.Format("An equivelent template already exists.  Legacy: {0}  Equivelent: {1}", legacyName, templateCfg.Name));
            }

            // AddItem returning false is logged at Debug as an existing assignment, not as an
            // error. The template is returned either way.
            if (hostTemplateLinksDat.AddItem(hostCfg, templateCfg, false))
                Status(Priority.Info, String.Format("Assigned host to template.  Host: {0}  Template: {1}", hostCfg, templateCfg));
            else
                Status(Priority.Debug, String.Format("Host already assigned to template.  Host: {0}  Template: {1}", hostCfg, templateCfg));

            return templateCfg;
        }

        /// <summary>
        /// Builds every working Dat pair and import group. None of these calls reads state set by
        /// another, so their order is free.
        /// </summary>
        private void CreateImportGroups()
        {
            CreateActionImportGroup();
            CreateAutoConfigImportGroup();
            CreateHostImportGroup();
            CreateFilterImportGroup();
            CreateScheduleImportGroup();
            CreateReportImportGroup();
            CreateTemplateImportGroup();
            CreateMonitorImportGroup();
        }

        private void CreateActionImportGroup()
        {
            actionsDat      = new ActionsDat(dats.ActionsDat);
            actionGroupsDat = new ActionGroupsDat(dats.ActionGroupsDat);

            // GetItem looks up by parent id and name, as CreateHostGroup shows, and 0 is the
            // parent id used for groups made without a parent. The as cast also gives null when
            // the found item has another type, and a new group is then created.
            actionGroupCfg  = actionGroupsDat.GetItem(0, ImportGroupName) as ActionGroupCfg;
            if (actionGroupCfg == null)
            {
                actionGroupCfg  = new ActionGroupCfg(dats, ImportGroupName);
                actionGroupsDat.AddItem(actionGroupCfg, false);
            }
        }

        private void CreateAutoConfigImportGroup()
        {
            autoConfigsDat      = new AutoConfigsDat(dats.AutoConfigsDat);
            autoConfigGroupsDat = new AutoConfigGroupsDat(dats.AutoConfigGroupsDat);

            autoConfigGroupCfg  = autoConfigGroupsDat.GetItem(0, ImportGroupName) as AutoConfigGroupCfg;
            if (autoConfigGroupCfg == null)
            {
                autoConfigGroupCfg  = new AutoConfigGroupCfg(dats, ImportGroupName);
                autoConfigGroupsDat.AddItem(autoConfigGroupCfg, false);
            }
        }

        private void CreateFilterImportGroup()
        {
            filtersDat          = new FiltersDat(dats.FiltersDat);
            filterGroupsDat     = new FilterGroupsDat(dats.FilterGroupsDat);

            filterGroupCfg      = filterGroupsDat.GetItem(0, ImportGroupName) as FilterGroupCfg;
            if (filterGroupCfg == null)
            {
                filterGroupCfg  = new FilterGroupCfg(dats, ImportGroupName);
                filterGroupsDat.AddItem(filterGroupCfg, false);
            }
        }

        private void CreateHostImportGroup()
        {
            hostsDat        = new HostsDat(dats.HostsDat);
            hostGroupsDat   = new HostGroupsDat(dats.HostGroupsDat);

            hostGroupCfg    = hostGroupsDat.GetItem(0, ImportGroupName) as HostGroupCfg;
            if (hostGroupCfg == null)
            {
                hostGroupCfg    = new HostGroupCfg(dats, ImportGroupName);
                hostGroupsDat.AddItem(hostGroupCfg, false);
            }
        }

        /// <summary>
        /// Finds the child group with this name under parent, or creates and adds one, so repeated
        /// imports reuse the same subgroup. parent must be non-null because its Id is read first.
        /// </summary>
        protected HostGroupCfg CreateHostGroup(HostGroupCfg parent, string name)
        {
            HostGroupCfg hostGroupCfg   = hostGroupsDat.GetItem(parent.Id, name) as HostGroupCfg;
            if (hostGroupCfg == null)
            {
                hostGroupCfg                = new HostGroupCfg(dats, name, parent);
                hostGroupsDat.AddItem(hostGroupCfg, false);
            }

            return hostGroupCfg;
        }

        private void CreateScheduleImportGroup()
        {
            schedulesDat        = new SchedulesDat(dats.SchedulesDat);
            scheduleGroupsDat   = new ScheduleGroupsDat(dats.ScheduleGroupsDat);

            scheduleGroupCfg    = scheduleGroupsDat.GetItem(0, ImportGroupName) as ScheduleGroupCfg;
            if (scheduleGroupCfg == null)
            {
                scheduleGroupCfg    = new ScheduleGroupCfg(dats, ImportGroupName);
                scheduleGroupsDat.AddItem(scheduleGroupCfg, false);
            }
        }

        private void CreateReportImportGroup()
        {
            reportsDat      = new ReportsDat(dats.ReportsDat);
            reportGroupsDat = new ReportGroupsDat(dats.ReportGroupsDat);

            reportGroupCfg  = reportGroupsDat.GetItem(0, ImportGroupName) as ReportGroupCfg;
            if (reportGroupCfg == null)
            {
                reportGroupCfg  = new ReportGroupCfg(dats, ImportGroupName);
                reportGroupsDat.AddItem(reportGroupCfg, false);
            }
        }

        private void CreateTemplateImportGroup()
        {
            templatesDat        = new TemplatesDat(dats.TemplatesDat);
            templateGroupsDat   = new TemplateGroupsDat(dats.TemplateGroupsDat);

            templateGroupCfg    = templateGroupsDat.GetItem(0, ImportGroupName) as TemplateGroupCfg;
            if (templateGroupCfg == null)
            {
                templateGroupCfg    = new TemplateGroupCfg(dats, ImportGroupName);
                templateGroupsDat.AddItem(templateGroupCfg, false);
            }
        }

        /// <summary>
        /// Template counterpart of CreateHostGroup: finds or adds the named child under parent,
        /// which must be non-null.
        /// </summary>
        protected TemplateGroupCfg CreateTemplateGroup(TemplateGroupCfg parent, string name)
        {
            TemplateGroupCfg templateGroupCfg   = templateGroupsDat.GetItem(parent.Id, name) as TemplateGroupCfg;
            if (templateGroupCfg == null)
            {
                templateGroupCfg                = new TemplateGroupCfg(dats, name, parent);
                templateGroupsDat.AddItem(templateGroupCfg, false);
            }

            return templateGroupCfg;
        }

        private void CreateMonitorImportGroup()
        {
            monitorHierarchyLinksDat    = new MonitorHierarchyLinksDat(dats.MonitorHierarchyLinksDat);
            monitorGroupsDat            = new MonitorGroupsDat(dats.MonitorGroupsDat);

            monitorGroupCfg             = monitorGroupsDat.GetItem(0, ImportGroupName) as MonitorGroupCfg;
            if (monitorGroupCfg == null)
            {
                monitorGroupCfg             = new MonitorGroupCfg(dats, ImportGroupName);
                monitorGroupsDat.AddItem(monitorGroupCfg, false);
            }
        }

        /// <summary>
        /// The fallback "Import" covers any other application value, whereas ImportDataProvider
        /// throws for such values.
        /// </summary>
        private string ImportGroupName
        {
            get
            {
                switch (legacyApplication)
                {
                    case LegacyApplication.DM:
                        return "Disk Monitor Import";

                    case LegacyApplication.ISM:
                        return "Internet Server Monitor Import";

                    case LegacyApplication.LM:
                        return "Log Manager Import";

                    default:
                        return "Import";
                }
            }
        }

        /// <summary>
        /// An unnamed cfg is named "&lt;definition&gt; (legacyName)", made unique. For example,
        /// definition "Disk" with legacy name "C" gives "Disk (C)" or the next free variant. An
        /// equivalent still flagged IsNew is renamed from "&lt;definition&gt; Template". msg1 fills
        /// the Debug text and msg2 the Info text.
        /// </summary>
        protected TemplateCfg Set(List<TemplateCfg> templateCfgs, TemplateCfg cfg, string legacyName, 
            string msg1, string msg2)
        {
            if (String.IsNullOrEmpty(cfg.Name))
                cfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", cfg.BaseCfg.Definition.Name, legacyName));

            TemplateCfg equiv   = templatesDat.GetEquivelent(cfg);
            if (equiv != null)
            {
                if (equiv.IsNew) equiv.Name = templatesDat.GetNextAvailableName(cfg.BaseCfg.Definition.Name + " Template");

                cfg = equiv;
                Status(Priority.Debug, String.Format("An equivelent {0} already exists.  Legacy: {1}  Equivelent: {2}", 
                    msg1, legacyName, equiv));
            }
            else
            {
                templatesDat.SetItem(cfg, false);
                Status(Priority.Info, String.Format("Imported {0} to...  Template: {1}", msg2, cfg));
            }

            // Only configs flagged IsNew are collected, so an equivalent that already existed
            // before is not added to templateCfgs.
            if (cfg.IsNew) templateCfgs.Add(cfg);

            return cfg;
        }

        /// <summary>
        /// Same as the overload above, except that useCfgName makes an IsNew equivalent take its
        /// name from cfg.Name instead of "&lt;definition&gt; Template". The result is always
        /// appended to templateCfgs, even when the list already holds it.
        /// </summary>
        protected TemplateCfg Set(List<TemplateCfg> templateCfgs, TemplateCfg cfg, string legacyName, 
            string msg1, string msg2, bool useCfgName)
        {
            if (String.IsNullOrEmpty(cfg.Name))
                cfg.Name = templatesDat.GetNextAvailableName(String.Format("{0} ({1})", cfg.BaseCfg.Definition.Name, legacyName));

            TemplateCfg equiv   = templatesDat.GetEquivelent(cfg);
            if (equiv != null)
            {
                if (equiv.IsNew) equiv.Name = useCfgName ?
                    templatesDat.GetNextAvailableName(cfg.Name) :
                    templatesDat.GetNextAvailableName(cfg.BaseCfg.Definition.Name + " Template");

                cfg = equiv;
                Status(Priority.Debug, String.Format("An equivelent {0} already exists.  Legacy: {1}  Equivelent: {2}", 
                    msg1, legacyName, equiv));
            }
            else
            {
                templatesDat.SetItem(cfg, false);
                Status(Priority.Info, String.Format("Imported {0} to...  Template: {1}", msg2, cfg));
            }

            templateCfgs.Add(cfg);

            return cfg;
        }

        /// <summary>
        /// Shorthand for the overload below, with useFixed false.
        /// </summary>
        protected ScheduleCfg Set(SM.Schedule.ScheduleCfg legacyCfg)
        {
            return Set(legacyCfg, false);
        }

        /// <summary>
        /// useFixed is passed straight to the ScheduleCfg constructor. New schedules go into the
        /// schedule import group.
        /// </summary>
        protected ScheduleCfg Set(SM.Schedule.ScheduleCfg legacyCfg, bool useFixed)
        {
            ScheduleCfg scheduleCfg = new ScheduleCfg(dats, scheduleGroupCfg, legacyCfg, useFixed);
            // The name comes from the schedule's configuration string and is set before the
            // equivalence check, so a match discards the generated name.
            scheduleCfg.Name        = schedulesDat.GetNextAvailableName(scheduleCfg.ConfigurationString());

            ScheduleCfg equiv       = schedulesDat.GetEquivelent(scheduleCfg);
            if (equiv != null)
            {
                scheduleCfg = equiv;
                Status(Priority.Debug, String.Format("An equivelent schedule already exists.  Equivelent: {0}", equiv));
            }
            else
            {
                schedulesDat.SetItem(scheduleCfg, false);
                Status(Priority.Info, String.Format("Imported schedule to...  Schedule: {0}", scheduleCfg));
            }

            return scheduleCfg;
        }

        /// <summary>
        /// The equivalence check comes first. Only an action that is about to be stored gets a
        /// default name, and only if it had no name.
        /// </summary>
        protected ActionCfg Set(ActionCfg cfg)
        {
            ActionCfg equiv         = actionsDat.GetEquivelent(cfg);
            if (equiv == null)
            {
                if (String.IsNullOrEmpty(cfg.Name))
                    cfg.Name = actionsDat.GetNextAvailableName(cfg.BaseCfg.DefaultName);

                actionsDat.SetItem(cfg, false);
                Status(Priority.Info, String.Format("Imported action to...  Action: {0}", cfg));
            }
            else
            {
                cfg = equiv;
                Status(Priority.Debug, String.Format("An equivelent action already exists.  Equivelent: {0}", equiv));
            }

            return cfg;
        }

        /// <summary>
        /// Always overwrites the template's name with "&lt;definition&gt; (legacyCfgName)", made
        /// unique, before matching. The definition name then goes to AssignHostTemplate as its
        /// legacy name for the log. The result, whether new or an equivalent, is appended to
        /// templateCfgs.
        /// </summary>
        protected TemplateCfg Set(List<TemplateCfg> templateCfgs, HostCfg hostCfg, TemplateCfg templateCfg, string legacyCfgName)
        {
            templateCfg.Name        = templatesDat.GetNextAvailableName(String.Format("{0} ({1})",
                templateCfg.BaseCfg.Definition.Name, legacyCfgName));
            templateCfg             = AssignHostTemplate(hostCfg, templateCfg, templateCfg.BaseCfg.Definition.Name);
            templateCfgs.Add(templateCfg);

            return templateCfg;
        }
    }
}
