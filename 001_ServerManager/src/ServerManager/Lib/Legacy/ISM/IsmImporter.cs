/*
 * Converts the legacy ISM data stores into the current configuration model: actions, host groups,
 * monitors (as host templates), HTML output settings and the monitor parent/child hierarchy.
 * Execute runs the steps in a fixed order because each later step reads dictionaries filled by an
 * earlier one. Actions come first so template constructors can translate legacy action ids. Groups
 * come before monitors so new hosts can be placed in mapped groups. Monitors come before the
 * hierarchy so templateMappings is populated. A failure on one legacy item is reported through
 * Status and that item is skipped, so the rest of the import continues.
 */
using System;
using System.Collections.Generic;
using ServerManager.Lib.Logging;
using SM.Dat;
using SM.ISM.Lib.Actions;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Legacy.ISM
{
	public class IsmImporter : BaseImporter
	{
		/// <summary>
		/// Maps a legacy action id to the ActionCfg that stands in for its trigger behaviour,
		/// either newly added or an existing equivalent; every monitor template constructor
		/// receives this map.
		/// </summary>
		private Dictionary<uint, ActionCfg> triggerActionMappings = new Dictionary<uint, ActionCfg>();
		/// <summary>
		/// Filled only for legacy actions with FireOnOk set, mapping the legacy id to the separate
		/// recovery ActionCfg.
		/// </summary>
		private Dictionary<uint, ActionCfg> recoveryActionMappings = new Dictionary<uint, ActionCfg>();
		/// <summary>
		/// Keyed by the legacy group object itself; ImportMonitors indexes it with each monitor's
		/// GroupCfg, and a group that failed to import makes that indexer throw, skipping the
		/// monitor.
		/// </summary>
		private Dictionary<SM.ISM.Lib.Groups.GroupCfg, HostGroupCfg> groupMappings = new Dictionary<SM.ISM.Lib.Groups.GroupCfg, HostGroupCfg>();
		/// <summary>
		/// Maps a legacy monitor id to the template assigned to its host; ImportHierarchy and
		/// AssignChildren link only monitors present here.
		/// </summary>
		private Dictionary<uint, TemplateCfg> templateMappings = new Dictionary<uint, TemplateCfg>();

		/// <summary>
		/// Passes ISM as the legacy application so the base importer works against ISM data.
		/// </summary>
		public IsmImporter(ServerManager.Lib.Dat.Dats dats, IStatus observer) : base(dats, SM.IO.LegacyApplication.ISM, observer) { }

		public override void Execute()
		{
			// Runs before any import step, since the steps below use fields such as dats, hostsDat
			// and the default groups.
			base.Execute();
			// GroupsDat is initialized here rather than in ImportGroups, so it is loaded before
			// both ImportGroups and ImportMonitors read group data.
			SM.ISM.Lib.Dat.GroupsDat.Initialize(SM.IO.LegacyApplication.ISM);

			ImportActions();
			ImportGroups();
			ImportMonitors();
			ImportHtmlOutput();
			ImportHierarchy();
			// Called once after every step; the SetItem and AddItem calls in the steps pass false.
			Commit();
		}

		private void ImportActions()
		{
			ISMActionFactory actionFactory = new ISMActionFactory();
			// Loads the legacy actions through the ISM action factory so items come back as ISM
			// action types.
			SM.Dat.ActionsDat.Initialize(actionFactory, SM.IO.LegacyApplication.ISM);

			// An IsNew store is treated as having nothing to import.
			if (SM.Dat.ActionsDat.IsNew == true)
			{
				return;
			}

			List<SM.Actions.BaseActionCfg> legacyActions = SM.Dat.ActionsDat.Items;
			if (legacyActions.Count == 0)
			{
				return;
			}

			foreach (SM.ISM.Lib.Actions.BaseISMActionCfg legacyAction in legacyActions)
			{
				try
				{
					// The final false builds the trigger form of the action; the same legacy
					// action is rebuilt with true further down for its recovery form.
					ActionCfg actionCfg = new ActionCfg(dats, hostsDat, hostGroupCfg, actionGroupCfg,
						legacyAction, false);

					// The name is made unique before the equivalence check, so an equivalent match
					// is judged on the converted settings rather than on a name clash.
					actionCfg.Name = actionsDat.GetNextAvailableName(legacyAction.Name);
					// When an equivalent action already exists it is reused and nothing new is
					// stored, so the mapping then points at the pre-existing action.
					ActionCfg equiv = actionsDat.GetEquivelent(actionCfg);
					if (equiv != null)
					{
						actionCfg = equiv;
						Status(Priority.Info, string.Format("An equivelent action already exists.  " +
							"Legacy Action: {0}  Equivelent Action: {1}", legacyAction.Name, equiv.Name));
					}
					else
					{
						actionsDat.SetItem(actionCfg, false);
						Status(Priority.Info, string.Format("Imported the '{0}' trigger action to...  Action: {1}",
							legacyAction.Name, actionCfg.Name));
					}
					// Dictionary.Add throws on a repeated legacy id; the catch below logs it, and
					// the recovery action for that item is then not created.
					triggerActionMappings.Add(legacyAction.Id, actionCfg);

					// A legacy action that also fires on OK becomes a second, separate action; for
					// example "Email Admin" yields "Email Admin (Recovery)", further altered by
					// GetNextAvailableName if that name is taken.
					if (legacyAction.FireOnOk == true)
					{
						actionCfg = new ActionCfg(dats, hostsDat, hostGroupCfg, actionGroupCfg,
							legacyAction, true);

						actionCfg.Name = actionsDat.GetNextAvailableName(legacyAction.Name + " (Recovery)");
						equiv = actionsDat.GetEquivelent(actionCfg);
						if (equiv != null)
						{
							actionCfg = equiv;
							Status(Priority.Info, string.Format("An equivelent action already exists.  " +
								"Legacy Action: {0}  Equivelent Action: {1}", legacyAction.Name, equiv.Name));
						}
						else
						{
							actionsDat.SetItem(actionCfg, false);
							Status(Priority.Info, string.Format("Imported the '{0}' recovery action to...  Action: {1}",
								legacyAction.Name, actionCfg.Name));
						}
						recoveryActionMappings.Add(legacyAction.Id, actionCfg);
					}
				}
				catch(Exception ex)
				{
					Status(Priority.Error, string.Format("Unable to import the '{0}' action.  {1}", legacyAction.Name, ex.Message));
				}
			}
		}

		private void ImportMonitors()
		{
			// MonitorsDat is initialized here and left loaded; ImportHierarchy reads its Items
			// afterwards without initializing it again.
			SM.ISM.Lib.Dat.MonitorsDat.Initialize(SM.IO.LegacyApplication.ISM);

			if (SM.ISM.Lib.Dat.MonitorsDat.IsNew == true)
			{
				return;
			}

			List<SM.ISM.Lib.Monitors9.BaseMonitorCfg9> legacyMonitors = SM.ISM.Lib.Dat.MonitorsDat.Items;
			if (legacyMonitors.Count == 0)
			{
				return;
			}

			foreach (SM.ISM.Lib.Monitors9.BaseMonitorCfg9 legacyMonitor in legacyMonitors)
			{
				try
				{
					// The template starts in the default template group; its monitor-specific
					// settings are attached below via BaseCfg.
					TemplateCfg templateCfg = new TemplateCfg(dats, legacyMonitor, templateGroupCfg);

					// Each legacy monitor type is tested with an independent "as" cast; if none
					// matches, BaseCfg is left as the TemplateCfg constructor set it and the check
					// below decides whether the monitor is imported.
					SM.ISM.Lib.Monitors9.ActiveDirectory.ActiveDirectoryCfg ActiveDirectoryCfg = legacyMonitor as SM.ISM.Lib.Monitors9.ActiveDirectory.ActiveDirectoryCfg;
					if (ActiveDirectoryCfg != null)
					{
						// Every template constructor receives both action maps so the legacy
						// monitor's action references can be translated to the imported ActionCfg
						// objects.
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory.ActiveDirectoryTemplateCfg(templateCfg, ActiveDirectoryCfg, templatesDat, schedulesDat, scheduleGroupCfg,
							triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Cpu.CpuCfg CpuCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Cpu.CpuCfg;
					if (CpuCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Cpu.CpuTemplateCfg(templateCfg, CpuCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.CBDns.DnsCfg DnsCfg = legacyMonitor as SM.ISM.Lib.Monitors9.CBDns.DnsCfg;
					if (DnsCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Dns.DnsTemplateCfg(templateCfg, DnsCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.DomainExpiration.DomainExpirationCfg DomainExpirationCfg = legacyMonitor as SM.ISM.Lib.Monitors9.DomainExpiration.DomainExpirationCfg;
					if (DomainExpirationCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.DomainExpiration.DomainExpirationTemplateCfg(templateCfg, DomainExpirationCfg, templatesDat, schedulesDat, scheduleGroupCfg,
							triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Ftp.FtpCfg FtpCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Ftp.FtpCfg;
					if (FtpCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Ftp.FtpTemplateCfg(templateCfg, FtpCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Http.HttpCfg HttpCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Http.HttpCfg;
					if (HttpCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Http.HttpTemplateCfg(templateCfg, HttpCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Imap.ImapCfg ImapCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Imap.ImapCfg;
					if (ImapCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Imap.ImapTemplateCfg(templateCfg, ImapCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Memory.MemoryCfg MemoryCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Memory.MemoryCfg;
					if (MemoryCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Memory.MemoryTemplateCfg(templateCfg, MemoryCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.MySql.MySqlCfg MySqlCfg = legacyMonitor as SM.ISM.Lib.Monitors9.MySql.MySqlCfg;
					if (MySqlCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.MySql.MySqlTemplateCfg(templateCfg, MySqlCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Odbc.OdbcCfg OdbcCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Odbc.OdbcCfg;
					if (OdbcCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Odbc.OdbcTemplateCfg(templateCfg, OdbcCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Oracle.OracleCfg OracleCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Oracle.OracleCfg;
					if (OracleCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Oracle.OracleTemplateCfg(templateCfg, OracleCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Ping.PingCfg PingCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Ping.PingCfg;
					if (PingCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg(templateCfg, PingCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Pop3.Pop3Cfg Pop3Cfg = legacyMonitor as SM.ISM.Lib.Monitors9.Pop3.Pop3Cfg;
					if (Pop3Cfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Pop3.Pop3TemplateCfg(templateCfg, Pop3Cfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Smtp.SmtpCfg SmtpCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Smtp.SmtpCfg;
					if (SmtpCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Smtp.SmtpTemplateCfg(templateCfg, SmtpCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.SqlServer.SqlServerCfg SqlServerCfg = legacyMonitor as SM.ISM.Lib.Monitors9.SqlServer.SqlServerCfg;
					if (SqlServerCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.SqlServer.SqlServerTemplateCfg(templateCfg, SqlServerCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.SSLCert.SSLCertCfg SSLCertCfg = legacyMonitor as SM.ISM.Lib.Monitors9.SSLCert.SSLCertCfg;
					if (SSLCertCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration.SslCertExpirationTemplateCfg(templateCfg, SSLCertCfg, templatesDat, schedulesDat, scheduleGroupCfg,
							triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.Tcp.TcpCfg TcpCfg = legacyMonitor as SM.ISM.Lib.Monitors9.Tcp.TcpCfg;
					if (TcpCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.Tcp.TcpTemplateCfg(templateCfg, TcpCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					SM.ISM.Lib.Monitors9.WindowsService.WindowsServiceCfg WindowsServiceCfg = legacyMonitor as SM.ISM.Lib.Monitors9.WindowsService.WindowsServiceCfg;
					if (WindowsServiceCfg != null)
					{
						templateCfg.BaseCfg = new ServerManager.Lib.Templates.ServerMonitors.WindowsService.WindowsServiceTemplateCfg(templateCfg, WindowsServiceCfg, templatesDat, schedulesDat,
							scheduleGroupCfg, triggerActionMappings, recoveryActionMappings);
					}
					
					// A monitor whose BaseCfg is still null here is skipped without a status
					// message.
					if (templateCfg.BaseCfg != null)
					{
						SM.ISM.Lib.Groups.GroupCfg legacyGroup = legacyMonitor.GroupCfg;
						// Hosts are matched by the legacy host string, so several monitors on one
						// host share a single HostCfg.
						HostCfg hostCfg = hostsDat.GetItem(legacyMonitor.Host);
						if (hostCfg == null)
						{
							// A new host is moved into the group mapped from the monitor's legacy
							// group, or into the default host group when the monitor had none.
							hostCfg = new HostCfg(dats, legacyMonitor.Host);
							if (legacyGroup != null)
							{
								// Throws KeyNotFoundException when the legacy group is not in
								// groupMappings, which the catch reports as a failed monitor
								// import.
								hostCfg.GroupAssignmentsCfg.MoveGroup(groupMappings[legacyGroup].Id);
							}
							else
							{
								hostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id);
							}
							hostsDat.SetItem(hostCfg, false);
							Status(Priority.Info, string.Format("Imported the '{0}' host.", hostCfg.Host));
						}
						else
						{
							// An existing host keeps its current groups and gains one more; the
							// message is logged only when AddGroup returns true.
							if (legacyGroup != null)
							{
								if (hostCfg.GroupAssignmentsCfg.AddGroup(groupMappings[legacyGroup].Id) == true)
								{
									Status(Priority.Info, string.Format("Assigned the '{0}' host to the '{1}' group.", hostCfg.Host, groupMappings[legacyGroup].Name));
								}
							}
							else
							{
								if (hostCfg.GroupAssignmentsCfg.AddGroup(hostGroupCfg.Id) == true)
								{
									Status(Priority.Info, string.Format("Assigned the '{0}' host to the '{1}' group.", hostCfg.Host, hostGroupCfg.Name));
								}
							}
						}

						// A template with no name takes the monitor definition's name, made
						// unique; e.g. a second ping template might get a suffixed variant of that
						// name.
						if (string.IsNullOrEmpty(templateCfg.Name) == true)
						{
							templateCfg.Name = templatesDat.GetNextAvailableName(templateCfg.BaseCfg.Definition.Name);
						}
						// The template returned by AssignHostTemplate, not templateCfg, is what
						// gets recorded, so the hierarchy links to the template actually assigned.
						TemplateCfg newTemplateCfg = AssignHostTemplate(hostCfg, templateCfg, legacyMonitor.Name);
						// A repeated legacy monitor id throws here, and the monitor is reported as
						// failed even though its host and template were already set up.
						templateMappings.Add(legacyMonitor.Id, newTemplateCfg);

					}
				}
				catch (Exception ex)
				{
					Status(Priority.Error, string.Format("Unable to import the '{0}' monitor.  {1}", legacyMonitor.Name, ex.Message));
				}
			}
		}

		private void ImportGroups()
		{
			// Relies on Execute having called GroupsDat.Initialize.
			if (SM.ISM.Lib.Dat.GroupsDat.IsNew == true)
			{
				return;
			}

			List<SM.ISM.Lib.Groups.GroupCfg> legacyGroups = SM.ISM.Lib.Dat.GroupsDat.Items;
			if (legacyGroups.Count == 0)
			{
				return;
			}

			foreach(SM.ISM.Lib.Groups.GroupCfg legacyGroup in legacyGroups)
			{
				try
				{
					// Every legacy group becomes a direct child of the default host group, so the
					// result is one flat level of groups.
					HostGroupCfg group = CreateHostGroup(hostGroupCfg, legacyGroup.Name);
					groupMappings.Add(legacyGroup, group);
				}
				catch(Exception ex)
				{
					Status(Priority.Error, string.Format("Unable to import the '{0}' group.  {1}", legacyGroup.Name, ex.Message));
				}
			}
		}

		private void ImportHtmlOutput()
		{
			SM.ISM.Lib.Dat.HtmlOutputDat.Initialize(SM.IO.LegacyApplication.ISM);
			if (SM.ISM.Lib.Dat.HtmlOutputDat.IsNew == true)
			{
				return;
			}

			try
			{
				// Web server output is changed only when the legacy setting enabled HTML export;
				// otherwise the current settings are left as they are.
				if (SM.ISM.Lib.Dat.HtmlOutputDat.ExportToHtml == true)
				{
					if (SM.ISM.Lib.Dat.HtmlOutputDat.ExportToHtml == true)
					{
						// The output path is copied and saved immediately through Save on the
						// output settings.
						dats.WebServerOutputDat.Enabled = true;
						dats.WebServerOutputDat.Path = SM.ISM.Lib.Dat.HtmlOutputDat.HtmlOutputPath;
						dats.WebServerOutputDat.Save();
					}

					Status(Priority.Info, "Imported web server output settings.");
				}
			}
			catch(Exception ex)
			{
				Status(Priority.Error, string.Format("Unable to import the web server output.  {0}", ex.Message));
			}
		}

		/// <summary>
		/// Returns the child of parentCfg named name, creating and adding it when absent, so
		/// repeated calls with the same name reuse one group. An empty or null name returns
		/// parentCfg itself, placing items directly under the parent. Name matching uses string ==,
		/// which is case-sensitive.
		/// </summary>
		private MonitorGroupCfg CreateMonitorGroupCfg(string name, MonitorGroupCfg parentCfg)
		{
			if (string.IsNullOrEmpty(name) == true)
			{
				return parentCfg;
			}

			foreach (MonitorGroupCfg childCfg in monitorGroupsDat.GetChildren(parentCfg.Id))
			{
				if (childCfg.Name == name)
				{
					return childCfg;
				}
			}

			MonitorGroupCfg monGroupCfg = new MonitorGroupCfg(dats, name, parentCfg);
			monitorGroupsDat.AddItem(monGroupCfg, false);
			return monGroupCfg;
		}

		private void ImportHierarchy()
		{
			// Reuses the monitor list loaded in ImportMonitors.
			List<SM.ISM.Lib.Monitors9.BaseMonitorCfg9> monitors = SM.ISM.Lib.Dat.MonitorsDat.Items;
			
			if (monitors.Count == 0)
			{
				return;
			}

			foreach(SM.ISM.Lib.Monitors9.BaseMonitorCfg9 cfg in monitors)
			{
				// Only root monitors that have children start a tree; standalone roots get no
				// hierarchy entry.
				if (cfg.IsRoot == true && cfg.IsParent == true)
				{
					// Builds default group > legacy group name > monitor name; e.g. root monitor
					// "Web" in group "Prod" becomes the path Prod > Web, or just Web under the
					// default group when the group name is empty.
					MonitorGroupCfg rootCfg = CreateMonitorGroupCfg(cfg.GroupName, monitorGroupCfg);
					MonitorGroupCfg currentCfg = CreateMonitorGroupCfg(cfg.Name, rootCfg);

					// The root is linked, and its children walked, only when its monitor was
					// imported and its host exists; otherwise the created groups stay empty.
					if (templateMappings.ContainsKey(cfg.Id) == true)
					{
						HostCfg hostCfg = hostsDat.GetItem(cfg.Host);
						if (hostCfg != null)
						{
							HostTemplateContainer hostTemplateContainer = new HostTemplateContainer(hostCfg, templateMappings[cfg.Id]);
							monitorHierarchyLinksDat.Assign(currentCfg, hostTemplateContainer, false);
							AssignChildren(rootCfg, currentCfg, cfg);
						}
					}
				}
			}

		}

		/// <summary>
		/// Walks a legacy monitor's children recursively. Children that are themselves parents get
		/// a group under rootGroupCfg rather than under parentGroupCfg, so nested parents are
		/// flattened. For example, a parent "DB" under "Web" becomes Prod &gt; DB, not Prod &gt;
		/// Web &gt; DB. Leaf children are linked into a "Dependents" group under parentGroupCfg,
		/// and their own children are walked with that group as parent.
		/// </summary>
		private void AssignChildren(MonitorGroupCfg rootGroupCfg, MonitorGroupCfg parentGroupCfg, SM.ISM.Lib.Monitors9.BaseMonitorCfg9 legacyCfg)
		{
			// Created lazily, once per call, so a parent without imported leaf children gets no
			// empty "Dependents" group.
			MonitorGroupCfg dependentParent = null;
			foreach (SM.ISM.Lib.Monitors9.BaseMonitorCfg9 childCfg in legacyCfg.Children.Values)
			{
				if (childCfg.IsParent == true)
				{
					// The group is created even if this child was not imported, and its children
					// are still walked below.
					MonitorGroupCfg currentGroupCfg = CreateMonitorGroupCfg(childCfg.Name, rootGroupCfg);

					if (templateMappings.ContainsKey(childCfg.Id) == true)
					{
						HostCfg hostCfg = hostsDat.GetItem(childCfg.Host);
						if (hostCfg != null)
						{
							HostTemplateContainer hostTemplateContainer = new HostTemplateContainer(hostCfg, templateMappings[childCfg.Id]);
							monitorHierarchyLinksDat.Assign(currentGroupCfg, hostTemplateContainer, false);
						}
					}

					// Recursion continues with the child's own group as parent, so its leaf
					// dependents land in a "Dependents" group beneath it.
					AssignChildren(rootGroupCfg, currentGroupCfg, childCfg);
				}
				else if (templateMappings.ContainsKey(childCfg.Id) == true)
				{
					HostCfg hostCfg = hostsDat.GetItem(childCfg.Host);
					if (hostCfg != null)
					{
						if (dependentParent == null)
						{
							dependentParent = CreateMonitorGroupCfg("Dependents", parentGroupCfg);
						}
						HostTemplateContainer hostTemplateContainer = new HostTemplateContainer(hostCfg, templateMappings[childCfg.Id]);
						monitorHierarchyLinksDat.Assign(dependentParent, hostTemplateContainer, false);
						AssignChildren(rootGroupCfg, dependentParent, childCfg);
					}
				}
			}
		}
	}
}
