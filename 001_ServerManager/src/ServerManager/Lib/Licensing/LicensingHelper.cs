/*
 * Maps each licensed product edition to the template types and report types it offers. It also
 * migrates host entries whose names carry a port or a SQL Server instance. GetTemplateTypes and
 * GetReportTypes each return one of the static arrays below, and fall back to the full
 * ServerManager sets. ScrubNodes walks the hosts in the Dats stores. For each Http, Smtp or
 * SqlServer template on a host named with ':' or '\', it moves the port or instance into the
 * template settings. It then calls ScrubNode, which moves the old host's links, groups, reports
 * and hierarchy entries to the host with the bare name, and deletes the old host.
 */
using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Templates.ServerMonitors.Http;
using ServerManager.Lib.Templates.ServerMonitors.Smtp;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using System.Diagnostics;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.SqlServer;

namespace ServerManager.Lib.Licensing
{
    /// <summary>
    /// Every member is static, and each array is built once by its field initializer and shared by
    /// all callers.
    /// </summary>
    public static class LicensingHelper
    {
        #region Private Fields

        /// <summary>
        /// Disk-oriented template types for the DiskMonitor product, nine entries.
        /// </summary>
        private static TemplateTypes[] dmTypes = new TemplateTypes[] {
														 TemplateTypes.Defrag,
														 TemplateTypes.DirectoryCleaner,
														 TemplateTypes.DirectorySize,
														 TemplateTypes.DirectoryWatcher,
														 TemplateTypes.DiskSpace,
														 TemplateTypes.FileCount,
														 TemplateTypes.FileSize,
														 TemplateTypes.Smart,
														 TemplateTypes.TempFiles
													 };

        /// <summary>
        /// Network, service and security check types for InfrastructureSecurityMonitor.
        /// </summary>
        private static TemplateTypes[] ismTypes = new TemplateTypes[] {
														 TemplateTypes.ActiveDirectory,
														 TemplateTypes.Cpu,
														 TemplateTypes.CreateProcess,
														 TemplateTypes.Dns,
														 TemplateTypes.Dnsbl,
														 TemplateTypes.DomainExpiration,
														 TemplateTypes.Ftp,
														 TemplateTypes.Http,
														 TemplateTypes.Imap,
														 TemplateTypes.Memory,
														 TemplateTypes.MySql,
														 TemplateTypes.Ntp,
														 TemplateTypes.Odbc,
														 TemplateTypes.Oracle,
														 TemplateTypes.Ping,
														 TemplateTypes.Pop3,
														 TemplateTypes.Process,
														 TemplateTypes.Smtp,
														 TemplateTypes.SqlServer,
														 TemplateTypes.SslCertExpiration,
														 TemplateTypes.Tcp,
														 TemplateTypes.Throughput,
														 TemplateTypes.WindowsService,
														 TemplateTypes.SnmpGet,
														 TemplateTypes.ProcessResources,
														 TemplateTypes.Registry,
														 TemplateTypes.WindowsSslCertExpiration,
														 TemplateTypes.DigitalSignatureExpiration,
														 TemplateTypes.AccountLockout,
														 TemplateTypes.SnmpTrap,
														 TemplateTypes.Email
													 };

        /// <summary>
        /// Log collection, consolidation and retention types for LogManager.
        /// </summary>
        private static TemplateTypes[] lmTypes = new TemplateTypes[] {
														 TemplateTypes.EventLogBackup,
														 TemplateTypes.EventLogMonitor,
														 TemplateTypes.EventLogConsolidation,
														 TemplateTypes.SyslogBackup,
														 TemplateTypes.SyslogMonitor,
														 TemplateTypes.SyslogConsolidation,
														 TemplateTypes.TextLogMonitor,
														 TemplateTypes.TextLogConsolidation,
														 TemplateTypes.IdleFile,
														 TemplateTypes.FileSizeMonitor,
														 TemplateTypes.FileConsolidation,
														 TemplateTypes.LogRepositoryRetentionPolicy
													 };

        /// <summary>
        /// Full ServerManager set: every entry of lmTypes, dmTypes and ismTypes, in that order,
        /// plus PerformanceCounter, which no other edition list contains.
        /// </summary>
        private static TemplateTypes[] smTypes = new TemplateTypes[] {
														 TemplateTypes.EventLogBackup,
														 TemplateTypes.EventLogMonitor,
														 TemplateTypes.EventLogConsolidation,
														 TemplateTypes.SyslogBackup,
														 TemplateTypes.SyslogMonitor,
														 TemplateTypes.SyslogConsolidation,
														 TemplateTypes.TextLogMonitor,
														 TemplateTypes.TextLogConsolidation,
														 TemplateTypes.IdleFile,
														 TemplateTypes.FileSizeMonitor,
														 TemplateTypes.FileConsolidation,
														 TemplateTypes.LogRepositoryRetentionPolicy,
														 TemplateTypes.Defrag,
														 TemplateTypes.DirectoryCleaner,
														 TemplateTypes.DirectorySize,
														 TemplateTypes.DirectoryWatcher,
														 TemplateTypes.DiskSpace,
														 TemplateTypes.FileCount,
														 TemplateTypes.FileSize,
														 TemplateTypes.Smart,
														 TemplateTypes.TempFiles,
														 TemplateTypes.ActiveDirectory,
														 TemplateTypes.Cpu,
														 TemplateTypes.CreateProcess,
														 TemplateTypes.Dns,
														 TemplateTypes.Dnsbl,
														 TemplateTypes.DomainExpiration,
														 TemplateTypes.Ftp,
														 TemplateTypes.Http,
														 TemplateTypes.Imap,
														 TemplateTypes.Memory,
														 TemplateTypes.MySql,
														 TemplateTypes.Ntp,
														 TemplateTypes.Odbc,
														 TemplateTypes.Oracle,
														 TemplateTypes.Ping,
														 TemplateTypes.Pop3,
														 TemplateTypes.Process,
														 TemplateTypes.Smtp,
														 TemplateTypes.SqlServer,
														 TemplateTypes.SslCertExpiration,
														 TemplateTypes.Tcp,
														 TemplateTypes.Throughput,
														 TemplateTypes.WindowsService,
														 TemplateTypes.SnmpGet,
														 TemplateTypes.ProcessResources,
														 TemplateTypes.Registry,
														 TemplateTypes.WindowsSslCertExpiration,
														 TemplateTypes.DigitalSignatureExpiration,
														 TemplateTypes.AccountLockout,
														 TemplateTypes.SnmpTrap,
														 TemplateTypes.Email,
														 TemplateTypes.PerformanceCounter
													 };

        /// <summary>
        /// Report types for DiskMonitor.
        /// </summary>
        private static ReportTypes[] dmReportTypes = new ReportTypes[] {
														   ReportTypes.AccessPermissions,
														   ReportTypes.DuplicateFiles,
														   ReportTypes.ErrorSummary,
														   ReportTypes.LargestFiles,
														   ReportTypes.LeastAccessedFiles,
														   ReportTypes.RecentlyAccessedFiles,
														   ReportTypes.Summary
													   };

        /// <summary>
        /// Report types for InfrastructureSecurityMonitor; AccountLockout2 appears here and in the
        /// full set only.
        /// </summary>
        private static ReportTypes[] ismReportTypes = new ReportTypes[] {
														   ReportTypes.AccountLockout2,
														   ReportTypes.ErrorSummary,
														   ReportTypes.Summary
													   };

        /// <summary>
        /// Report types for LogManager.
        /// </summary>
        private static ReportTypes[] lmReportTypes = new ReportTypes[] {
														   ReportTypes.FailedLogons,
														   ReportTypes.SuccessLogons,
														   ReportTypes.LogonSessions,
														   ReportTypes.AccountLockout,
														   ReportTypes.AccountManagement,
														   ReportTypes.SecurityGroupManagement,
														   ReportTypes.NewAccounts,
														   ReportTypes.EventLog,
														   ReportTypes.Syslog,
														   ReportTypes.TextLog,
														   ReportTypes.ObjectAccess,
														   ReportTypes.Summary
													   };

        /// <summary>
        /// Union of the three edition report lists, with Summary listed once; ErrorSummary comes
        /// from the disk list and AccountLockout2 from the infrastructure list.
        /// </summary>
        private static ReportTypes[] smReportTypes = new ReportTypes[] {
														   ReportTypes.AccessPermissions,
														   ReportTypes.DuplicateFiles,
														   ReportTypes.ErrorSummary,
														   ReportTypes.LargestFiles,
														   ReportTypes.LeastAccessedFiles,
														   ReportTypes.RecentlyAccessedFiles,
														   ReportTypes.Summary,
														   ReportTypes.FailedLogons,
														   ReportTypes.SuccessLogons,
														   ReportTypes.LogonSessions,
														   ReportTypes.AccountLockout,
														   ReportTypes.AccountManagement,
														   ReportTypes.SecurityGroupManagement,
														   ReportTypes.NewAccounts,
														   ReportTypes.EventLog,
														   ReportTypes.Syslog,
														   ReportTypes.TextLog,
														   ReportTypes.ObjectAccess,
														   ReportTypes.AccountLockout2
													   };

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the array itself, not a copy, so any write into it changes the list for every
        /// later caller. A product value not matched by a case falls through to the full
        /// ServerManager list.
        /// </summary>
        public static TemplateTypes[] GetTemplateTypes(ZalroTro.Product product)
        {
            switch (product)
            {
                case ZalroTro.Product.DiskMonitor:
                    return dmTypes;
                case ZalroTro.Product.InfrastructureSecurityMonitor:
                    return ismTypes;
                case ZalroTro.Product.LogManager:
                    return lmTypes;
                case ZalroTro.Product.ServerManager:
                    return smTypes;
            }
            // Any other product value gets every template type.
            return smTypes;
        }

        /// <summary>
        /// Same lookup as GetTemplateTypes, applied to reports, with the same fallback and the same
        /// shared arrays.
        /// </summary>
        public static ReportTypes[] GetReportTypes(ZalroTro.Product product)
        {
            switch (product)
            {
                case ZalroTro.Product.DiskMonitor:
                    return dmReportTypes;
                case ZalroTro.Product.InfrastructureSecurityMonitor:
                    return ismReportTypes;
                case ZalroTro.Product.LogManager:
                    return lmReportTypes;
                case ZalroTro.Product.ServerManager:
                    return smReportTypes;
            }
            return smReportTypes;
        }

        /// <summary>
        /// Rewrites hosts whose name embeds a port or a SQL instance: the port or instance goes
        /// into the template, and the host's links move to a host named without it. Hosts with
        /// neither ':' nor '\' are not touched.
        /// </summary>
        public static void ScrubNodes(Dats dats)
        {
            foreach (HostCfg hostCfg in dats.HostsDat.Items)
            {
                // A name may hold both characters, so each case below checks again: ':' drives
                // only Http and Smtp templates, and '\' drives only SqlServer ones.
                if (hostCfg.Name.Contains(":") ||
                 hostCfg.Name.Contains("\\"))
                {
                    // Each template returned by GetAssignedTemplateTree is dispatched on the type
                    // of its base configuration; the switch has no branch for other types.
                    foreach (TemplateCfg templateCfg in hostCfg.GetAssignedTemplateTree())
                    {
                        switch (templateCfg.BaseCfg.Type)
                        {
                            case TemplateTypes.Http:
                                if (hostCfg.Name.Contains(":"))
                                {
                                    // Starts at 80 and is passed by ref, so ParseHostValue can
                                    // overwrite it with the port taken from the name; if the call
                                    // leaves it alone, 80 is used.
                                    ushort port = 80;
                                    // The returned name becomes the target host that takes over
                                    // this host's links in ScrubNode.
                                    string _newHostName = HostCfg.ParseHostValue(hostCfg.Name, ref port);
                                    // By default the existing template is edited in place and
                                    // reused for the target host.
                                    TemplateCfg newTemplateCfg = templateCfg;
                                    HostCfg existingHostCfg = dats.HostsDat.GetItem(_newHostName);
                                    // If a host with the bare name already runs this template, an
                                    // in-place edit would also change that host's port, so a copy
                                    // is made instead.
                                    if (existingHostCfg != null && existingHostCfg.IsAssignedToTemplate(templateCfg))
                                    {
                                        newTemplateCfg = new TemplateCfg(dats, templateCfg, true);
                                        // Example: template "Web Check" with port 8080 gives "Web
                                        // Check (Port: 8080)", and GetNextAvailableName is then
                                        // asked for a free name based on it.
                                        string tempName = string.Format("{0} (Port: {1})", templateCfg.Name, port);
                                        newTemplateCfg.Name = dats.TemplatesDat.GetNextAvailableName(tempName);
                                    }
                                    ((HttpTemplateCfg)newTemplateCfg.BaseCfg).Port = port;
                                    // The template is stored before ScrubNode links it to the
                                    // target host.
                                    dats.TemplatesDat.SetItem(newTemplateCfg, true);
                                    ScrubNode(dats, hostCfg, templateCfg, newTemplateCfg, _newHostName);
                                }
                                break;
                            case TemplateTypes.Smtp:
                                if (hostCfg.Name.Contains(":"))
                                {
                                    // Same flow as the Http case, with 25 as the starting port.
                                    ushort port = 25;
                                    string _newHostName = HostCfg.ParseHostValue(hostCfg.Name, ref port);
                                    TemplateCfg newTemplateCfg = templateCfg;
                                    HostCfg existingHostCfg = dats.HostsDat.GetItem(_newHostName);
                                    if (existingHostCfg != null && existingHostCfg.IsAssignedToTemplate(templateCfg))
                                    {
                                        newTemplateCfg = new TemplateCfg(dats, templateCfg, true);
                                        string tempName = string.Format("{0} (Port: {1})", templateCfg.Name, port);
                                        newTemplateCfg.Name = dats.TemplatesDat.GetNextAvailableName(tempName);
                                    }
                                    ((SmtpTemplateCfg)newTemplateCfg.BaseCfg).Port = port;
                                    dats.TemplatesDat.SetItem(newTemplateCfg, true);
                                    ScrubNode(dats, hostCfg, templateCfg, newTemplateCfg, _newHostName);
                                }
                                break;
                            case TemplateTypes.SqlServer:
                                if (hostCfg.Name.Contains("\\"))
                                {
                                    // Starts empty and is filled through ref by ParseHostValue.
                                    string instance = string.Empty;
                                    string _newHostName = HostCfg.ParseHostValue(hostCfg.Name, ref instance);
                                    TemplateCfg newTemplateCfg = templateCfg;
                                    HostCfg existingHostCfg = dats.HostsDat.GetItem(_newHostName);
                                    if (existingHostCfg != null && existingHostCfg.IsAssignedToTemplate(templateCfg))
                                    {
                                        newTemplateCfg = new TemplateCfg(dats, templateCfg, true);
                                        // Example: template "Sql" with instance "SQLEXPRESS" gives
                                        // "Sql (SQLEXPRESS)".
                                        string tempName = string.Format("{0} ({1})", templateCfg.Name, instance);
                                        newTemplateCfg.Name = dats.TemplatesDat.GetNextAvailableName(tempName);
                                    }
                                    ((SqlServerTemplateCfg)newTemplateCfg.BaseCfg).Instance = instance;
                                    dats.TemplatesDat.SetItem(newTemplateCfg, true);
                                    ScrubNode(dats, hostCfg, templateCfg, newTemplateCfg, _newHostName);
                                }
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Moves one host-template pairing, plus the old host's group, report and hierarchy
        /// assignments, onto the host named newHostName, then deletes the old host. Each store is
        /// changed with a trailing false argument and then written by its own Save call. The old
        /// host is removed last, after the assignments handled here have been moved.
        /// </summary>
        private static void ScrubNode(Dats dats, HostCfg oldHostCfg, TemplateCfg oldTemplateCfg, TemplateCfg newTemplateCfg, string newHostName)
        {
            HostCfg newHostCfg = dats.HostsDat.GetItem(newHostName);
            // A new host is created only when none has that name; an existing host keeps its own
            // settings and gains the old host's groups.
            if (newHostCfg == null)
            {
                newHostCfg = new HostCfg(dats, newHostName);
                dats.HostsDat.SetItem(newHostCfg, true);
                // Cleared so the new host starts with only the groups copied from the old host
                // below.
                newHostCfg.GroupAssignmentsCfg.Clear();
            }
            foreach (HostGroupCfg hostGroupCfg in oldHostCfg.AssignedGroupCfgs)
            {
                newHostCfg.GroupAssignmentsCfg.AddGroup(hostGroupCfg.Id);
            }

            // The hosts store is written before the link stores that refer to the new host.
            dats.HostsDat.Save();

            // If RemoveItem reports that no link was removed, no direct link is added for the new
            // host.
            if (dats.HostTemplateLinksDat.RemoveItem(oldHostCfg, oldTemplateCfg, false))
            {
                dats.HostTemplateLinksDat.AddItem(newHostCfg, newTemplateCfg, false);
            }

            dats.HostTemplateLinksDat.Save();

            // Template group assignments are copied first, and then all of them are dropped from
            // the old host in one RemoveHost call.
            foreach (TemplateGroupCfg templateGroupCfg in dats.HostTemplateGroupLinksDat.GetAssignedTemplateGroups(oldHostCfg))
            {
                dats.HostTemplateGroupLinksDat.AddItem(newHostCfg, templateGroupCfg, false);
            }
            dats.HostTemplateGroupLinksDat.RemoveHost(oldHostCfg, false);

            dats.HostTemplateGroupLinksDat.Save();

            // Each report that lists the old host's Id is switched to the new host; other reports
            // are left as they are.
            foreach (ReportCfg reportCfg in dats.ReportsDat.Items)
            {
                if (reportCfg.IsHostAssigned(oldHostCfg.Id))
                {
                    reportCfg.UnAssignHost(oldHostCfg);
                    reportCfg.AssignHost(newHostCfg);
                }
            }
            dats.ReportsDat.Save();

            // Same copy-then-remove pattern as the template groups, applied to report groups.
            foreach (ReportGroupCfg reportGroupCfg in dats.HostReportGroupLinksDat.GetAssignedReportGroups(oldHostCfg))
            {
                dats.HostReportGroupLinksDat.AddItem(newHostCfg, reportGroupCfg, false);
            }
            dats.HostReportGroupLinksDat.RemoveHost(oldHostCfg, false);

            dats.HostReportGroupLinksDat.Save();

            // The monitor hierarchy refers to host-template pairs, so the old pair is swapped for
            // the new one, which may use the copied template.
            dats.MonitorHierarchyLinksDat.ReplaceHostTemplateContainer(new HostTemplateContainer(oldHostCfg, oldTemplateCfg), new HostTemplateContainer(newHostCfg, newTemplateCfg));

            dats.MonitorHierarchyLinksDat.Save();

            // By this point the links, groups, reports and hierarchy entries handled above have
            // been moved to the new host.
            dats.HostsDat.DeleteItem(oldHostCfg, true);
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Opens the account login page with the shell's default handler for the address.
        /// </summary>
        public static void RenewOnline(string key)
        {
            Process.Start(new ProcessStartInfo("https://www.vendor.example/Account/Login"));
        }


        /// <summary>
        /// Opens the same page as RenewOnline.
        /// </summary>
        public static void UpgradeOnline(string key)
        {
            Process.Start(new ProcessStartInfo("https://www.vendor.example/Account/Login"));
        }

        #endregion
    }
}
