/*
 * Asks the user, through CBMessageBox Yes/No questions, whether to delete configuration objects,
 * group trees, links and consolidated log items, then removes them through the stores in the
 * shared Dats set or through its IpcClient. Most public methods list the affected dependents in
 * the question and change nothing unless the answer is Yes. The bool ones return true after a
 * confirmed deletion or unlink and false otherwise. Item deletions either unassign one group or
 * strip every reference before deleting the item. Host, template and report trees are edited with
 * saving deferred and then saved. Action, auto configurator, filter and schedule trees are planned
 * on rebuilt item objects and committed after the last confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Dat
{

    /// <summary>
    /// Holds no state apart from the Dats reference. Every instance method reads and writes through
    /// it, so one helper can serve any number of calls, and nothing is cached between them.
    /// </summary>
    public class DeleteObjectHelper
    {
        /// <summary>
        /// Shared set of stores plus the IPC client; set only by the constructor and used by every
        /// instance method.
        /// </summary>
        private Dats dats;

        public DeleteObjectHelper(Dats dats)
        {
            this.dats = dats;
        }

        /// <summary>
        /// Static, so it does not use dats; it deletes through the IpcServersDat singleton. No
        /// dependents are looked up, and one confirmation using the no-dependency message decides.
        /// Returns true only on Yes.
        /// </summary>
        public static bool DeleteIpcServer(BaseGroupCfg groupCfg, IpcServerCfg ipcServerCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(Properties.Resources.CONFIRM_IPC_SERVER_DELETE_NO_DEPENDENCY, ipcServerCfg.Name)))
            {
                IpcServersDat.Instance.DeleteItem(ipcServerCfg, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the host was unlinked or deleted, false if the user declined. There are
        /// three outcomes: unlink from one group, delete a host with no template links, or delete a
        /// host after listing its template and template-group links. Whole-host deletions go
        /// through IpcClient.DeleteHosts rather than through a local store.
        /// </summary>
        public bool DeleteHost(HostGroupCfg groupCfg, HostCfg hostCfg)
        {
            List<BaseGroupCfg> hostGroupCfgs = hostCfg.AssignedGroupCfgs;
            // The unlink path is taken only when a group is given and the host sits in more than
            // one group. Example: a host in groups A and B, deleted from A's view, ends up only in
            // B and still exists. With a null group, or a host in just one group, the host itself
            // is deleted below.
            if ((groupCfg != null) && (hostGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in hostGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_HOST_DELETE_LINK,
                    hostCfg.LongDisplay, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    // The host object is changed first; SetHost then sends the updated host
                    // through the IPC client.
                    hostCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.IpcClient.SetHost(hostCfg);
                    return true;
                }
                return false;
            }
            // Both lists are read only to build the warning. Neither link store is edited by this
            // method; only IpcClient.DeleteHosts is called afterwards.
            List<BaseGroupCfg> assignedTemplateGroupCfgs = dats.HostTemplateGroupLinksDat.GetAssignedTemplateGroups(hostCfg);
            List<TemplateCfg> assignedTemplateCfgs = dats.HostTemplateLinksDat.GetAssignedTemplates(hostCfg);

            // With no template links at all, the shorter no-dependency message is shown; the
            // deletion call is the same as in the dependent case.
            if ((assignedTemplateGroupCfgs.Count == 0) && (assignedTemplateCfgs.Count == 0))
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_HOST_DELETE_NO_DEPENDENCY, hostCfg.LongDisplay)))
                {
                    dats.IpcClient.DeleteHosts(hostCfg);
                    return true;
                }
                return false;
            }
            // Each list is sorted by name and cast to object, matching the list form in which
            // ToListString is called throughout. The labelled sections fill the resource message
            // together with the host's LongDisplay.
            IEnumerable<object> templateGroups = from i in assignedTemplateGroupCfgs orderby i.Name select (object)i;
            IEnumerable<object> templates = from i in assignedTemplateCfgs orderby i.Name select (object)i;

            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_DELETE,
                hostCfg.LongDisplay,
                Formatting.StringHelper.ToListString("Template Groups:", templateGroups.ToList()),
                Formatting.StringHelper.ToListString("Templates:", templates.ToList()))))
            {
                dats.IpcClient.DeleteHosts(hostCfg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bulk variant for a multi-selection. It does no dependency lookup and no sorting, so the
        /// list appears in the caller's order. It returns nothing, so the caller cannot tell
        /// whether the user confirmed. All hosts go to IpcClient.DeleteHosts in one call.
        /// </summary>
        public void DeleteHosts(List<HostCfg> hostCfgs)
        {
            IEnumerable<object> hosts = from i in hostCfgs select (object)i;
            if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format(
                Properties.Resources.CONFIRM_HOSTS_DELETE, Formatting.StringHelper.ToListString(hosts.ToList()))))
            {
                dats.IpcClient.DeleteHosts(hostCfgs);
            }
        }

        /// <summary>
        /// Deletes a host group, the tree under it and any hosts left without a group, after one
        /// confirmation. The warning lists the hosts from GetAssignedHostTree, ordered by Host, and
        /// the auto configurators that reference this group. If both lists are empty the short
        /// no-dependency question is used. Any answer but Yes returns false before anything
        /// changes.
        /// </summary>
        public bool DeleteGroup(HostGroupCfg groupCfg)
        {
            List<HostCfg> assignedHosts = groupCfg.GetAssignedHostTree();
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(groupCfg);
            if ((assignedHosts.Count == 0) && (assignedAutoConfigs.Count == 0))
            {
                if (DialogResult.Yes != CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    return false;
                }
            }
            else
            {
                IEnumerable<object> hosts = from i in assignedHosts orderby i.Host select (object)i;
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_HOST_GROUP_DELETE,
                    groupCfg.Name,
                    Formatting.StringHelper.ToListString(hosts.ToList()),
                    Formatting.StringHelper.ToListString(Properties.Resources.CONFIRM_HOST_GROUP_DELETE_AUTO_CONFIG_REF, autoConfigs.ToList()))))
                {
                    return false;
                }
            }
            // The recursion edits the stores with the false flag; each touched store is then saved
            // once here. Dropping one of these Save calls leaves that store's changes unsaved by
            // this method while the others are written.
            _DeleteGroup(groupCfg);

            dats.HostTemplateLinksDat.Save();
            dats.HostGroupTemplateLinksDat.Save();
            dats.HostGroupTemplateGroupLinksDat.Save();
            dats.HostsDat.Save();
            // Auto configurator references to the group are removed by their own store call,
            // placed between the host save and the group save.
            dats.AutoConfigsDat.RemoveReferences(groupCfg);
            dats.HostGroupsDat.Save();

            return true;
        }

        /// <summary>
        /// Post-order recursion: every child group is handled before its parent, so by the time a
        /// group is deleted nothing beneath it remains. A host in both a child and its parent loses
        /// the child first and keeps the parent. It then loses the parent in the outer call, its
        /// assignment list becomes empty, and it is deleted. Store edits pass false, leaving the
        /// saving to the public DeleteGroup.
        /// </summary>
        private void _DeleteGroup(HostGroupCfg groupCfg)
        {
            foreach (HostGroupCfg childCfg in groupCfg.Children)
            {
                _DeleteGroup(childCfg);
            }

            // Drops the links that attach templates or template groups to this host group.
            dats.HostGroupTemplateLinksDat.RemoveHostGroup(groupCfg, false);
            dats.HostGroupTemplateGroupLinksDat.RemoveHostGroup(groupCfg, false);

            // First pass: unassign this group from each member host. A host left with no group
            // also loses its direct template links, because the second pass deletes it.
            List<HostCfg> hostCfgs = dats.HostsDat.GetHostGroupItems(groupCfg.Id);
            foreach (HostCfg hostCfg in hostCfgs)
            {
                hostCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (hostCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    dats.HostTemplateLinksDat.RemoveHost(hostCfg, false);
                }
            }

            // The group record is deleted before the orphaned hosts. The second pass re-checks the
            // same condition: a host in groups G and H survives the deletion of G with only H,
            // while a host only in G is removed.
            dats.HostGroupsDat.DeleteItem(groupCfg, false);

            foreach (HostCfg hostCfg in hostCfgs)
            {
                if (hostCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    dats.HostsDat.DeleteItem(hostCfg, false);
                }
            }
        }

        /// <summary>
        /// Mirrors DeleteHost for templates. The unlink path goes through IPC, but the deletions
        /// edit local stores. Returns true when the template was unlinked from one group or
        /// deleted, false when declined.
        /// </summary>
        public bool DeleteTemplate(TemplateGroupCfg groupCfg, TemplateCfg templateCfg)
        {
            List<BaseGroupCfg> templateGroupCfgs = templateCfg.AssignedGroupCfgs;
            // Unlink path, used when a group is given and the template is in more than one group.
            // Only that assignment is removed, then SetTemplate sends the changed template through
            // the IPC client.
            if ((groupCfg != null) && (templateGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in templateGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_TEMPLATE_DELETE_LINK,
                    templateCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    templateCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.IpcClient.SetTemplate(templateCfg);
                    return true;
                }
                return false;
            }
            // Dependents are the host groups the template is linked to, the hosts found by
            // resolving linked host ids through HostsDat, and the auto configurators that
            // reference it. Any non-empty list switches to the detailed warning.
            List<BaseGroupCfg> assignedHostGroupCfgs = dats.HostGroupTemplateLinksDat.GetAssignedHostGroups(templateCfg);
            List<HostCfg> assignedHostCfgs = dats.HostsDat.GetItems(dats.HostTemplateLinksDat.GetAssignedHostIds(templateCfg));
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(templateCfg);

            if ((assignedHostGroupCfgs.Count == 0) && (assignedHostCfgs.Count == 0) && (assignedAutoConfigs.Count == 0))
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_TEMPLATE_DELETE_NO_DEPENDENCY, templateCfg.Name)))
                {
                    // With no dependents, only the template record is deleted, passing true,
                    // unlike the false used inside the group recursion that saves afterwards.
                    dats.TemplatesDat.DeleteItem(templateCfg, true);
                    return true;
                }
                return false;
            }
            IEnumerable<object> hostGroups = from i in assignedHostGroupCfgs orderby i.Name select (object)i;
            IEnumerable<object> hosts = from i in assignedHostCfgs orderby i.LongDisplay select (object)i;
            IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;

            if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format(
                Properties.Resources.CONFIRM_TEMPLATE_DELETE,
                templateCfg.Name,
                Formatting.StringHelper.ToListString("Computer/Device Groups:", hostGroups.ToList()),
                Formatting.StringHelper.ToListString("Computers/Devices:", hosts.ToList()),
                Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()))))
            {
                // Each link store and the auto configurators are cleared of this template before
                // the template record itself is deleted.
                dats.HostTemplateLinksDat.RemoveTemplate(templateCfg, true);
                dats.HostGroupTemplateLinksDat.RemoveTemplate(templateCfg, true);
                dats.AutoConfigsDat.RemoveReferences(templateCfg);
                dats.TemplatesDat.DeleteItem(templateCfg, true);
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Template-group counterpart of the host-group deletion. It uses the same two-message
        /// confirmation, then a child-first recursion with deferred saving, then a save of each
        /// touched store.
        /// </summary>
        public bool DeleteGroup(TemplateGroupCfg groupCfg)
        {
            List<TemplateCfg> assignedTemplates = groupCfg.GetAssignedTemplateTree();
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(groupCfg);
            if ((assignedTemplates.Count == 0) && (assignedAutoConfigs.Count == 0))
            {
                if (DialogResult.Yes != CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    return false;
                }
            }
            else
            {
                IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_TEMPLATE_GROUP_DELETE,
                    groupCfg.Name,
                    Formatting.StringHelper.ToListString(templates.ToList()),
                    Formatting.StringHelper.ToListString(Properties.Resources.CONFIRM_TEMPLATE_GROUP_DELETE_AUTO_CONFIG_REF, autoConfigs.ToList()))))
                {
                    return false;
                }
            }
            // After the recursion, the host-template, host-template-group and
            // host-group-template-group links, the templates and the template groups are saved.
            // Auto configurator references to this group are removed just before the group store
            // is saved.
            _DeleteGroup(groupCfg);

            dats.HostTemplateLinksDat.Save();
            dats.HostTemplateGroupLinksDat.Save();
            dats.HostGroupTemplateGroupLinksDat.Save();
            dats.TemplatesDat.Save();
            dats.AutoConfigsDat.RemoveReferences(groupCfg);
            dats.TemplateGroupsDat.Save();

            return true;
        }

        /// <summary>
        /// Post-order like the host-group version. Links from hosts and host groups to this
        /// template group are dropped, and member templates lose this assignment. A template left
        /// with no group loses its host links and is deleted after the group record. Example: a
        /// template in groups T1 and T2 keeps T2 and its links when T1 is deleted.
        /// </summary>
        private void _DeleteGroup(TemplateGroupCfg groupCfg)
        {
            foreach (TemplateGroupCfg childCfg in groupCfg.Children)
            {
                _DeleteGroup(childCfg);
            }

            dats.HostTemplateGroupLinksDat.RemoveTemplateGroup(groupCfg, false);
            dats.HostGroupTemplateGroupLinksDat.RemoveTemplateGroup(groupCfg, false);

            List<TemplateCfg> templateCfgs = dats.TemplatesDat.GetTemplateGroupItems(groupCfg.Id);
            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                templateCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (templateCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    dats.HostTemplateLinksDat.RemoveTemplate(templateCfg, false);
                }
            }

            dats.TemplateGroupsDat.DeleteItem(groupCfg, false);

            foreach (TemplateCfg templateCfg in templateCfgs)
            {
                if (templateCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    dats.TemplatesDat.DeleteItem(templateCfg, false);
                }
            }
        }
        
        #region Action Management

        /// <summary>
        /// Same three-way pattern as the other item deletions, but every change stays in local
        /// stores. The unlink path saves the action with SetItem and true; deletion removes
        /// references from templates, reports and auto configurators before removing the action.
        /// Each declined question falls through to the final false.
        /// </summary>
        public bool DeleteAction(BaseGroupCfg groupCfg, ActionCfg actionCfg)
        {
            List<BaseGroupCfg> actionGroupCfgs = actionCfg.AssignedGroupCfgs;
            if ((groupCfg != null) && (actionGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in actionGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_ACTION_DELETE_LINK,
                    actionCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    actionCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.ActionsDat.SetItem(actionCfg, true);
                    return true;
                }
            }
            else
            {
                // An action counts as in use if any template, report or auto configurator
                // references it. These lists only choose and fill the message.
                List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(actionCfg);
                List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(actionCfg);
                List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(actionCfg);

                if ((assignedTemplates.Count == 0) && (assignedReports.Count == 0) && (assignedAutoConfigs.Count == 0))
                {
                    if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                        Properties.Resources.CONFIRM_ACTION_DELETE_NO_DEPENDENCY, actionCfg.Name)))
                    {
                        dats.ActionsDat.DeleteItem(actionCfg.Id, true);
                        return true;
                    }
                }
                else
                {
                    IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                    IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                    IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                    // The three labelled sections are joined into one block that fills the second
                    // placeholder of the resource message.
                    string references = String.Format("{0}{1}{2}",
                        Formatting.StringHelper.ToListString("Templates:", templates.ToList()),
                        Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                        Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()));

                    if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format(
                        Properties.Resources.CONFIRM_ACTION_DELETE, actionCfg.Name, references)))
                    {
                        // References are stripped from the three dependent stores before the
                        // action is deleted by id.
                        dats.TemplatesDat.RemoveReferences(actionCfg);
                        dats.ReportsDat.RemoveReferences(actionCfg);
                        dats.AutoConfigsDat.RemoveReferences(actionCfg);
                        dats.ActionsDat.DeleteItem(actionCfg.Id, true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Two-stage confirmation for an action group tree. The first question lists every action
        /// from GetAssignedActionTree. The second appears only if actions that would be left with
        /// no group are referenced elsewhere. Store writes happen only after both are answered Yes.
        /// </summary>
        public bool DeleteGroup(ActionGroupCfg groupCfg)
        {
            List<ActionCfg> assignedActions = groupCfg.GetAssignedActionTree();
            // With no assigned actions, only the group record is deleted, without the planning
            // recursion below.
            if (assignedActions.Count == 0)
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    dats.ActionGroupsDat.DeleteItem(groupCfg, true);
                    return true;
                }
                return false;
            }
            IEnumerable<object> objects = from i in assignedActions orderby i.Name select (object)i;
            if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(Properties.Resources.CONFIRM_ACTION_GROUP_DELETE_1,
                groupCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()))))
            {
                return false;
            }
            // One ActionCfg is built from each stored action. The recursion unassigns groups on
            // these objects rather than on the items of dats.ActionsDat. After the final Yes, only
            // those marked IsDirty are written back with SetItem.
            List<ActionCfg> copyOfActionCfgs = new List<ActionCfg>();
            foreach (ActionCfg aCfg in dats.ActionsDat.Items)
            {
                copyOfActionCfgs.Add(new ActionCfg(dats, aCfg, false));
            }
            List<BaseGroupCfg> actionGroupCfgsToDelete = new List<BaseGroupCfg>();
            List<ActionCfg> actionCfgsToDelete = new List<ActionCfg>();
            // Fills two lists: every group in the tree, children before parents, and every action
            // whose last assignment lay within the tree.
            DeleteGroup(copyOfActionCfgs, groupCfg, actionGroupCfgsToDelete, actionCfgsToDelete);

            // Only actions about to be deleted are checked for references; an action that keeps
            // another group stays and needs no warning.
            List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(actionCfgsToDelete);
            List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(actionCfgsToDelete);
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(actionCfgsToDelete);

            // If nothing references them, the second question is skipped and the deletion goes
            // ahead.
            if ((assignedTemplates.Count > 0) || (assignedReports.Count > 0) || (assignedAutoConfigs.Count > 0))
            {
                IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                string references = String.Format("{0}{1}{2}",
                    Formatting.StringHelper.ToListString("Templates:", templates.ToList()),
                    Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                    Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()));

                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_ACTION_GROUP_DELETE_2, groupCfg.Name,
                    Formatting.StringHelper.ToListString(objects.ToList()),
                    references)))
                {
                    return false;
                }
            }
            // Writes back the rebuilt actions that changed, with the false flag. This also covers
            // actions that only lost some of their groups.
            foreach (ActionCfg aCfg in copyOfActionCfgs)
            {
                if (aCfg.IsDirty)
                {
                    dats.ActionsDat.SetItem(aCfg, false);
                }
            }
            // References are removed first, then the orphaned actions, then the groups;
            // ActionGroupsDat.DeleteItems takes no flag.
            dats.TemplatesDat.RemoveReferences(actionCfgsToDelete, true);
            dats.ReportsDat.RemoveActionReferences(actionCfgsToDelete, true);
            dats.AutoConfigsDat.RemoveReferences(actionCfgsToDelete, true);
            dats.ActionsDat.DeleteItems(actionCfgsToDelete, true);
            dats.ActionGroupsDat.DeleteItems(actionGroupCfgsToDelete);
            return true;
        }

        /// <summary>
        /// Recursive planner, post-order. SelectMany pairs each action with each of its group ids
        /// and keeps the pairs equal to this group's id. Example: action X with ids [3, 7] and
        /// group 7 gives the pair (X, 7), so X is selected; after unassigning, X keeps [3] and is
        /// not queued. The foreach casts each child to ActionGroupCfg, so a child of another type
        /// throws InvalidCastException.
        /// </summary>
        private void DeleteGroup(List<ActionCfg> copyOfActionCfgs, BaseGroupCfg groupCfg, List<BaseGroupCfg> groupCfgsToDelete, List<ActionCfg> actionCfgsToDelete)
        {
            foreach (ActionGroupCfg childCfg in groupCfg.Children)
            {
                DeleteGroup(copyOfActionCfgs, childCfg, groupCfgsToDelete, actionCfgsToDelete);
            }

            List<ActionCfg> objects = copyOfActionCfgs.SelectMany(a => a.GroupAssignmentsCfg.Ids, (a, b) => new { a, b }).Where(a => a.b == groupCfg.Id).Select(a => a.a).ToList();
            foreach (ActionCfg aCfg in objects)
            {
                aCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (aCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    actionCfgsToDelete.Add(aCfg);
                }
            }
            // Each group is added after its children, so the list ends with the root group.
            groupCfgsToDelete.Add(groupCfg);
        }

        /// <summary>
        /// Auto configurators are not checked for dependents. With a group given and more than one
        /// group assigned, only that group is unassigned and the item is saved with SetItem.
        /// Otherwise the plain delete question decides, and a declined question returns false.
        /// </summary>
        public bool DeleteAutoConfig(BaseGroupCfg groupCfg, AutoConfigCfg autoConfigCfg)
        {
            List<BaseGroupCfg> autoConfigGroupCfgs = autoConfigCfg.AssignedGroupCfgs;
            if ((groupCfg != null) && (autoConfigGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in autoConfigGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_AUTO_CONFIG_DELETE_LINK,
                    autoConfigCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    autoConfigCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.AutoConfigsDat.SetItem(autoConfigCfg, true);
                    return true;
                }
            }
            else if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_AUTO_CONFIG_DELETE, autoConfigCfg.Name)))
            {
                dats.AutoConfigsDat.DeleteItem(autoConfigCfg, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like the action group deletion but with one confirmation only. After Yes, the tree is
        /// planned on rebuilt AutoConfigCfg objects and changed ones are written back. Then orphans
        /// and all groups in the tree are deleted. No references from other stores are checked or
        /// removed.
        /// </summary>
        public bool DeleteGroup(AutoConfigGroupCfg groupCfg)
        {
            List<AutoConfigCfg> assignedAutoConfigs = groupCfg.GetAssignedAutoConfigTree();
            if (assignedAutoConfigs.Count == 0)
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    dats.AutoConfigGroupsDat.DeleteItem(groupCfg, true);
                    return true;
                }
                return false;
            }
            IEnumerable<object> objects = from i in assignedAutoConfigs orderby i.Name select (object)i;
            if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(Properties.Resources.CONFIRM_AUTO_CONFIG_GROUP_DELETE,
                groupCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()))))
            {
                return false;
            }
            // The recursion edits these rebuilt objects rather than the stored items; IsDirty then
            // selects which are written back.
            List<AutoConfigCfg> copyOfAutoConfigCfgs = new List<AutoConfigCfg>();
            foreach (AutoConfigCfg aCfg in dats.AutoConfigsDat.Items)
            {
                copyOfAutoConfigCfgs.Add(new AutoConfigCfg(dats, aCfg, false));
            }
            List<BaseGroupCfg> autoConfigGroupCfgsToDelete = new List<BaseGroupCfg>();
            List<AutoConfigCfg> autoConfigCfgsToDelete = new List<AutoConfigCfg>();
            DeleteGroup(copyOfAutoConfigCfgs, groupCfg, autoConfigGroupCfgsToDelete, autoConfigCfgsToDelete);

            foreach (AutoConfigCfg aCfg in copyOfAutoConfigCfgs)
            {
                if (aCfg.IsDirty)
                {
                    dats.AutoConfigsDat.SetItem(aCfg, false);
                }
            }
            dats.AutoConfigsDat.DeleteItems(autoConfigCfgsToDelete, true);
            dats.AutoConfigGroupsDat.DeleteItems(autoConfigGroupCfgsToDelete);
            return true;
        }

        /// <summary>
        /// Same post-order planner as for actions. Auto configurators assigned to this group lose
        /// it, those left with no group are queued, and the group is queued after its children.
        /// </summary>
        private void DeleteGroup(List<AutoConfigCfg> copyOfAutoConfigCfgs, BaseGroupCfg groupCfg, List<BaseGroupCfg> groupCfgsToDelete, List<AutoConfigCfg> autoConfigCfgsToDelete)
        {
            foreach (AutoConfigGroupCfg childCfg in groupCfg.Children)
            {
                DeleteGroup(copyOfAutoConfigCfgs, childCfg, groupCfgsToDelete, autoConfigCfgsToDelete);
            }

            List<AutoConfigCfg> autoConfigCfgs = copyOfAutoConfigCfgs.SelectMany(a => a.GroupAssignmentsCfg.Ids, (a, b) => new { a, b }).Where(a => a.b == groupCfg.Id).Select(a => a.a).ToList();
            foreach (AutoConfigCfg aCfg in autoConfigCfgs)
            {
                aCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (aCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    autoConfigCfgsToDelete.Add(aCfg);
                }
            }
            groupCfgsToDelete.Add(groupCfg);
        }

        /// <summary>
        /// Action pattern for filters: unlink from one group when a group is given and the filter
        /// has several. Otherwise templates, reports and auto configurators are checked for
        /// references. Reports are cleared through RemoveFilterReferences rather than the generic
        /// RemoveReferences.
        /// </summary>
        public bool DeleteFilter(BaseGroupCfg groupCfg, FilterCfg filterCfg)
        {
            List<BaseGroupCfg> filterGroupCfgs = filterCfg.AssignedGroupCfgs;
            if ((groupCfg != null) && (filterGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in filterGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_FILTER_DELETE_LINK,
                    filterCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    filterCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.FiltersDat.SetItem(filterCfg, true);
                    return true;
                }
            }
            else
            {
                List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(filterCfg);
                List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(filterCfg);
                List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(filterCfg);

                if ((assignedTemplates.Count == 0) && (assignedReports.Count == 0) && (assignedAutoConfigs.Count == 0))
                {
                    if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                        Properties.Resources.CONFIRM_FILTER_DELETE_NO_DEPENDENCY, filterCfg.Name)))
                    {
                        dats.FiltersDat.DeleteItem(filterCfg.Id, true);
                        return true;
                    }
                }
                else
                {
                    IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                    IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                    IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                    string references = String.Format("{0}{1}{2}",
                        Formatting.StringHelper.ToListString("Templates:", templates.ToList()),
                        Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                        Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()));

                    if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format(
                        Properties.Resources.CONFIRM_FILTER_DELETE, filterCfg.Name, references)))
                    {
                        dats.TemplatesDat.RemoveReferences(filterCfg);
                        dats.ReportsDat.RemoveFilterReferences(filterCfg);
                        dats.AutoConfigsDat.RemoveReferences(filterCfg);
                        dats.FiltersDat.DeleteItem(filterCfg.Id, true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Filter-group counterpart of the action-group deletion. The first question lists the
        /// filter tree, and the recursion plans on rebuilt FilterCfg objects. A second question
        /// appears only when orphaned filters are referenced. Then dirty filters are written back
        /// and references, filters and groups are deleted.
        /// </summary>
        public bool DeleteGroup(FilterGroupCfg groupCfg)
        {
            List<FilterCfg> assignedFilters = groupCfg.GetAssignedFilterTree();
            if (assignedFilters.Count == 0)
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    dats.FilterGroupsDat.DeleteItem(groupCfg, true);
                    return true;
                }
                return false;
            }
            IEnumerable<object> objects = from i in assignedFilters orderby i.Name select (object)i;
            if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(Properties.Resources.CONFIRM_FILTER_GROUP_DELETE_1,
                groupCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()))))
            {
                return false;
            }
            // Built before the recursion so the plan edits these objects and not the stored items;
            // only the dirty ones are written back later.
            List<FilterCfg> copyOfFilterCfgs = new List<FilterCfg>();
            foreach (FilterCfg aCfg in dats.FiltersDat.Items)
            {
                copyOfFilterCfgs.Add(new FilterCfg(dats, aCfg, false));
            }
            List<BaseGroupCfg> filterGroupCfgsToDelete = new List<BaseGroupCfg>();
            List<FilterCfg> filterCfgsToDelete = new List<FilterCfg>();
            DeleteGroup(copyOfFilterCfgs, groupCfg, filterGroupCfgsToDelete, filterCfgsToDelete);

            // References are checked only for filters left with no group after the plan.
            List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(filterCfgsToDelete);
            List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(filterCfgsToDelete);
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(filterCfgsToDelete);

            if ((assignedTemplates.Count > 0) || (assignedReports.Count > 0) || (assignedAutoConfigs.Count > 0))
            {
                IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                string references = String.Format("{0}{1}{2}",
                    Formatting.StringHelper.ToListString("Templates:", templates.ToList()),
                    Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                    Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()));

                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_FILTER_GROUP_DELETE_2, groupCfg.Name,
                    Formatting.StringHelper.ToListString(objects.ToList()),
                    references)))
                {
                    return false;
                }
            }
            foreach (FilterCfg aCfg in copyOfFilterCfgs)
            {
                if (aCfg.IsDirty)
                {
                    dats.FiltersDat.SetItem(aCfg, false);
                }
            }
            // Same order as for actions: references first, using the filter-specific report call,
            // then filters, then groups.
            dats.TemplatesDat.RemoveReferences(filterCfgsToDelete, true);
            dats.ReportsDat.RemoveFilterReferences(filterCfgsToDelete, true);
            dats.AutoConfigsDat.RemoveReferences(filterCfgsToDelete, true);
            dats.FiltersDat.DeleteItems(filterCfgsToDelete, true);
            dats.FilterGroupsDat.DeleteItems(filterGroupCfgsToDelete);
            return true;
        }

        /// <summary>
        /// Post-order planner for filters, the same shape as the action one. It selects filters
        /// holding this group id, unassigns it, queues those with no group left, then queues the
        /// group.
        /// </summary>
        private void DeleteGroup(List<FilterCfg> copyOfFilterCfgs, BaseGroupCfg groupCfg, List<BaseGroupCfg> groupCfgsToDelete, List<FilterCfg> filterCfgsToDelete)
        {
            foreach (FilterGroupCfg childCfg in groupCfg.Children)
            {
                DeleteGroup(copyOfFilterCfgs, childCfg, groupCfgsToDelete, filterCfgsToDelete);
            }

            List<FilterCfg> objects = copyOfFilterCfgs.SelectMany(a => a.GroupAssignmentsCfg.Ids, (a, b) => new { a, b }).Where(a => a.b == groupCfg.Id).Select(a => a.a).ToList();
            foreach (FilterCfg aCfg in objects)
            {
                aCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (aCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    filterCfgsToDelete.Add(aCfg);
                }
            }
            groupCfgsToDelete.Add(groupCfg);
        }

        /// <summary>
        /// Template-style deletion for reports: either unlink from one group, or delete the report
        /// after showing linked host groups, hosts and auto configurators. Unlike DeleteTemplate,
        /// the unlink path saves locally through ReportsDat.SetItem, and every question uses
        /// AskYesQuestion.
        /// </summary>
        public bool DeleteReport(ReportGroupCfg groupCfg, ReportCfg reportCfg)
        {
            List<BaseGroupCfg> reportGroupCfgs = reportCfg.AssignedGroupCfgs;
            if ((groupCfg != null) && (reportGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in reportGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_REPORT_DELETE_LINK,
                    reportCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    reportCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.ReportsDat.SetItem(reportCfg, true);
                    return true;
                }
                return false;
            }
            // Hosts come from resolving the host ids linked to the report through HostsDat; host
            // groups come from their own link store.
            List<BaseGroupCfg> assignedHostGroupCfgs = dats.HostGroupReportLinksDat.GetAssignedHostGroups(reportCfg);
            List<HostCfg> assignedHostCfgs = dats.HostsDat.GetItems(dats.HostReportLinksDat.GetAssignedHostIds(reportCfg));
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(reportCfg);

            if ((assignedHostGroupCfgs.Count == 0) && (assignedHostCfgs.Count == 0) && (assignedAutoConfigs.Count == 0))
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_REPORT_DELETE_NO_DEPENDENCY, reportCfg.Name)))
                {
                    dats.ReportsDat.DeleteItem(reportCfg, true);
                    return true;
                }
                return false;
            }
            IEnumerable<object> hostGroups = from i in assignedHostGroupCfgs orderby i.Name select (object)i;
            IEnumerable<object> hosts = from i in assignedHostCfgs orderby i.LongDisplay select (object)i;
            IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;

            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_REPORT_DELETE,
                reportCfg.Name,
                Formatting.StringHelper.ToListString("Computer/Device Groups:", hostGroups.ToList()),
                Formatting.StringHelper.ToListString("Computers/Devices:", hosts.ToList()),
                Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()))))
            {
                // Host links, host-group links and auto configurator references are removed before
                // the report record is deleted.
                dats.HostReportLinksDat.RemoveReport(reportCfg, true);
                dats.HostGroupReportLinksDat.RemoveReport(reportCfg, true);
                dats.AutoConfigsDat.RemoveReferences(reportCfg);
                dats.ReportsDat.DeleteItem(reportCfg, true);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Report-group deletion with host-group-style recursion. One confirmation lists the report
        /// tree and the referencing auto configurators, then a child-first removal runs with
        /// deferred saving.
        /// </summary>
        public bool DeleteGroup(ReportGroupCfg groupCfg)
        {
            List<ReportCfg> assignedReports = groupCfg.GetAssignedReportTree();
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(groupCfg);
            if ((assignedReports.Count == 0) && (assignedAutoConfigs.Count == 0))
            {
                if (DialogResult.Yes != CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    return false;
                }
            }
            else
            {
                IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_REPORT_GROUP_DELETE,
                    groupCfg.Name,
                    Formatting.StringHelper.ToListString(reports.ToList()),
                    Formatting.StringHelper.ToListString(Properties.Resources.CONFIRM_REPORT_GROUP_DELETE_AUTO_CONFIG_REF, autoConfigs.ToList()))))
                {
                    return false;
                }
            }
            List<ReportCfg> reportCfgsToDelete = new List<ReportCfg>();
            // Removes links, groups and orphaned reports throughout the tree, passing false to
            // each store call.
            DeleteGroup(groupCfg, reportCfgsToDelete);

            // Link stores and the group store are saved only when IsDirty, so a tree with no links
            // of a given kind writes nothing to that store. ReportsDat is saved unconditionally.
            if (dats.HostReportLinksDat.IsDirty)
            {
                dats.HostReportLinksDat.Save();
            }
            if (dats.HostReportGroupLinksDat.IsDirty)
            {
                dats.HostReportGroupLinksDat.Save();
            }
            if (dats.HostGroupReportGroupLinksDat.IsDirty)
            {
                dats.HostGroupReportGroupLinksDat.Save();
            }
            dats.ReportsDat.Save();
            // Auto configurator references to the group are removed before the group store is
            // saved.
            dats.AutoConfigsDat.RemoveReferences(groupCfg);
            if (dats.ReportGroupsDat.IsDirty)
            {
                dats.ReportGroupsDat.Save();
            }
            return true;
        }

        /// <summary>
        /// Post-order: children first, then this group's host and host-group links are dropped and
        /// member reports lose this assignment. Reports left with no group lose their host links
        /// and are deleted after the group record. A report also in another group keeps that group
        /// and its links.
        /// </summary>
        private void DeleteGroup(ReportGroupCfg groupCfg, List<ReportCfg> reportCfgsToDelete)
        {
            foreach (ReportGroupCfg childCfg in groupCfg.Children)
            {
                DeleteGroup(childCfg, reportCfgsToDelete);
            }

            dats.HostReportGroupLinksDat.RemoveReportGroup(groupCfg, false);
            dats.HostGroupReportGroupLinksDat.RemoveReportGroup(groupCfg, false);

            List<ReportCfg> items = dats.ReportsDat.GetItems(groupCfg);
            foreach (ReportCfg reportCfg in items)
            {
                reportCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (reportCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    dats.HostReportLinksDat.RemoveReport(reportCfg, false);
                }
            }

            dats.ReportGroupsDat.DeleteItem(groupCfg, false);

            foreach (ReportCfg reportCfg in items)
            {
                if (reportCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    dats.ReportsDat.DeleteItem(reportCfg, false);
                }
            }
        }

        /// <summary>
        /// Action pattern for schedules: unlink from one group when a group is given and the
        /// schedule has more than one. Otherwise templates, reports and auto configurators are
        /// checked for references before the schedule is deleted by id. A declined question returns
        /// false.
        /// </summary>
        public bool DeleteSchedule(BaseGroupCfg groupCfg, ScheduleCfg scheduleCfg)
        {
            List<BaseGroupCfg> scheduleGroupCfgs = scheduleCfg.AssignedGroupCfgs;
            if ((groupCfg != null) && (scheduleGroupCfgs.Count > 1))
            {
                IEnumerable<object> objects = from i in scheduleGroupCfgs orderby i.Name select (object)i;

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_SCHEDULE_DELETE_LINK,
                    scheduleCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()), groupCfg.Name)))
                {
                    scheduleCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                    dats.SchedulesDat.SetItem(scheduleCfg, true);
                    return true;
                }
            }
            else
            {
                List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(scheduleCfg);
                List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(scheduleCfg);
                List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(scheduleCfg);

                if ((assignedTemplates.Count == 0) && (assignedReports.Count == 0) && (assignedAutoConfigs.Count == 0))
                {
                    if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                        Properties.Resources.CONFIRM_SCHEDULE_DELETE_NO_DEPENDENCY, scheduleCfg.Name)))
                    {
                        dats.SchedulesDat.DeleteItem(scheduleCfg.Id, true);
                        return true;
                    }
                }
                else
                {
                    IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                    IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                    IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                    string references = String.Format("{0}{1}{2}",
                        Formatting.StringHelper.ToListString("Templates:", templates.ToList()),
                        Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                        Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()));

                    if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format(
                        Properties.Resources.CONFIRM_SCHEDULE_DELETE, scheduleCfg.Name, references)))
                    {
                        // References go first. Reports are cleared here with the generic
                        // RemoveReferences, while the group deletion below uses
                        // RemoveScheduleReferences.
                        dats.TemplatesDat.RemoveReferences(scheduleCfg);
                        dats.ReportsDat.RemoveReferences(scheduleCfg);
                        dats.AutoConfigsDat.RemoveReferences(scheduleCfg);
                        dats.SchedulesDat.DeleteItem(scheduleCfg.Id, true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Schedule-group counterpart of the action-group deletion, with the same two questions,
        /// planning on rebuilt ScheduleCfg objects and the same commit order.
        /// </summary>
        public bool DeleteGroup(ScheduleGroupCfg groupCfg)
        {
            List<ScheduleCfg> assignedSchedules = groupCfg.GetAssignedScheduleTree();
            if (assignedSchedules.Count == 0)
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
                {
                    dats.ScheduleGroupsDat.DeleteItem(groupCfg, true);
                    return true;
                }
                return false;
            }
            IEnumerable<object> objects = from i in assignedSchedules orderby i.Name select (object)i;
            if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(Properties.Resources.CONFIRM_SCHEDULE_GROUP_DELETE_1,
                groupCfg.Name, Formatting.StringHelper.ToListString(objects.ToList()))))
            {
                return false;
            }
            // The recursion edits these rebuilt schedules; IsDirty later picks which are written
            // back with SetItem.
            List<ScheduleCfg> copyOfScheduleCfgs = new List<ScheduleCfg>();
            foreach (ScheduleCfg sCfg in dats.SchedulesDat.Items)
            {
                copyOfScheduleCfgs.Add(new ScheduleCfg(dats, sCfg, false));
            }
            List<BaseGroupCfg> scheduleGroupCfgsToDelete = new List<BaseGroupCfg>();
            List<ScheduleCfg> scheduleCfgsToDelete = new List<ScheduleCfg>();
            DeleteGroup(copyOfScheduleCfgs, groupCfg, scheduleGroupCfgsToDelete, scheduleCfgsToDelete);

            // Only schedules left with no group are checked for references.
            List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(scheduleCfgsToDelete);
            List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(scheduleCfgsToDelete);
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(scheduleCfgsToDelete);

            if ((assignedTemplates.Count > 0) || (assignedReports.Count > 0) || (assignedAutoConfigs.Count > 0))
            {
                IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                string references = String.Format("{0}{1}{2}",
                    Formatting.StringHelper.ToListString("Templates:", templates.ToList()),
                    Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                    Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()));

                if (DialogResult.Yes != CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_SCHEDULE_GROUP_DELETE_2, groupCfg.Name,
                    Formatting.StringHelper.ToListString(objects.ToList()),
                    references)))
                {
                    return false;
                }
            }
            foreach (ScheduleCfg sCfg in copyOfScheduleCfgs)
            {
                if (sCfg.IsDirty)
                {
                    dats.SchedulesDat.SetItem(sCfg, false);
                }
            }
            // References are removed first, then the orphaned schedules, then the groups.
            dats.TemplatesDat.RemoveReferences(scheduleCfgsToDelete, true);
            dats.ReportsDat.RemoveScheduleReferences(scheduleCfgsToDelete, true);
            dats.AutoConfigsDat.RemoveReferences(scheduleCfgsToDelete, true);
            dats.SchedulesDat.DeleteItems(scheduleCfgsToDelete, true);
            dats.ScheduleGroupsDat.DeleteItems(scheduleGroupCfgsToDelete);
            return true;
        }

        /// <summary>
        /// Post-order planner for schedules. It unassigns this group from each schedule holding its
        /// id, queues schedules with no group left, then queues the group after its children.
        /// </summary>
        private void DeleteGroup(List<ScheduleCfg> copyOfScheduleCfgs, BaseGroupCfg groupCfg, List<BaseGroupCfg> groupCfgsToDelete, List<ScheduleCfg> scheduleCfgsToDelete)
        {
            foreach (ScheduleGroupCfg childCfg in groupCfg.Children)
            {
                DeleteGroup(copyOfScheduleCfgs, childCfg, groupCfgsToDelete, scheduleCfgsToDelete);
            }

            List<ScheduleCfg> objects = copyOfScheduleCfgs.SelectMany(a => a.GroupAssignmentsCfg.Ids, (a, b) => new { a, b }).Where(a => a.b == groupCfg.Id).Select(a => a.a).ToList();
            foreach (ScheduleCfg aCfg in objects)
            {
                aCfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
                if (aCfg.GroupAssignmentsCfg.Ids.Count == 0)
                {
                    scheduleCfgsToDelete.Add(aCfg);
                }
            }
            groupCfgsToDelete.Add(groupCfg);
        }
        #endregion

        #region Directory Service Management

        /// <summary>
        /// Deletes a directory service from the store passed in as dat, not one taken from dats.
        /// The service object itself is formatted into the messages. If auto configurators, reports
        /// or templates reference it, those references are listed and removed before the item.
        /// Otherwise the short question is used, and a declined question returns false.
        /// </summary>
        public bool DeleteDirectoryService(DirectoryServicesDat dat, DirectoryServiceCfg dsCfg)
        {
            List<AutoConfigCfg> assignedAutoConfigs = dats.AutoConfigsDat.GetReferencingItems(dsCfg);
            List<ReportCfg> assignedReports = dats.ReportsDat.GetReferencingItems(dsCfg);
            List<TemplateCfg> assignedTemplates = dats.TemplatesDat.GetReferencingItems(dsCfg);
            if ((assignedAutoConfigs.Count == 0) && (assignedReports.Count == 0) && (assignedTemplates.Count == 0))
            {
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_DIRECTORY_SERVICE_DELETE_NO_DEPENDENCY, dsCfg)))
                {
                    dat.DeleteItem(dsCfg);
                    return true;
                }
            }
            else
            {
                IEnumerable<object> autoConfigs = from i in assignedAutoConfigs orderby i.Name select (object)i;
                IEnumerable<object> reports = from i in assignedReports orderby i.Name select (object)i;
                IEnumerable<object> templates = from i in assignedTemplates orderby i.Name select (object)i;
                string references = String.Format("{0}{1}{2}",
                    Formatting.StringHelper.ToListString("Auto Configurators:", autoConfigs.ToList()),
                    Formatting.StringHelper.ToListString("Reports:", reports.ToList()),
                    Formatting.StringHelper.ToListString("Templates:", templates.ToList()));

                if (DialogResult.Yes == CBMessageBox.AskQuestion(String.Format(
                    Properties.Resources.CONFIRM_DIRECTORY_SERIVCE_DELETE, dsCfg, references)))
                {
                    dats.AutoConfigsDat.RemoveReferences(dsCfg);
                    dats.ReportsDat.RemoveReferences(dsCfg);
                    dats.TemplatesDat.RemoveReferences(dsCfg);
                    dat.DeleteItem(dsCfg);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Link Management
        /// <summary>
        /// Removes a direct host-to-template link. When IsAssigned reports no direct link, it
        /// throws a plain Exception before any prompt, so callers must catch it; nothing changes in
        /// that case.
        /// </summary>
        public void DeleteLink(HostCfg hostCfg, TemplateCfg templateCfg)
        {
            if (!dats.HostTemplateLinksDat.IsAssigned(hostCfg, templateCfg))
            {
                throw new Exception(String.Format("Unable to unassign the '{0}' template from '{1}' because the template is not directly assigned to the host.", templateCfg.Name, hostCfg.LongDisplay));
            }
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_TEMPLATE_LINK_DELETE, hostCfg.LongDisplay, templateCfg.Name)))
            {
                dats.HostTemplateLinksDat.RemoveItem(hostCfg, templateCfg, true);
            }
        }

        /// <summary>
        /// No assignment check here, unlike the host-template overload: RemoveItem runs on Yes
        /// without checking that the link exists.
        /// </summary>
        public void DeleteLink(HostCfg hostCfg, TemplateGroupCfg templateGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_TEMPLATE_GROUP_LINK_DELETE, hostCfg.LongDisplay, templateGroupCfg.Name)))
            {
                dats.HostTemplateGroupLinksDat.RemoveItem(hostCfg, templateGroupCfg, true);
            }
        }

        /// <summary>
        /// Same direct-link check as the host-template overload; it throws before the prompt when
        /// the report is not directly assigned.
        /// </summary>
        public void DeleteLink(HostCfg hostCfg, ReportCfg reportCfg)
        {
            if (!dats.HostReportLinksDat.IsAssigned(hostCfg, reportCfg))
            {
                throw new Exception(String.Format("Unable to unassign the '{0}' report from '{1}' because the report is not directly assigned to the host.", reportCfg.Name, hostCfg.LongDisplay));
            }
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_REPORT_LINK_DELETE, hostCfg.LongDisplay, reportCfg.Name)))
            {
                dats.HostReportLinksDat.RemoveItem(hostCfg, reportCfg, true);
            }
        }

        public void DeleteLink(HostCfg hostCfg, ReportGroupCfg reportGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_REPORT_GROUP_LINK_DELETE, hostCfg.LongDisplay, reportGroupCfg.Name)))
            {
                dats.HostReportGroupLinksDat.RemoveItem(hostCfg, reportGroupCfg, true);
            }
        }

        public void DeleteLink(HostGroupCfg hostGroupCfg, TemplateCfg templateCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_GROUP_TEMPLATE_LINK_DELETE, hostGroupCfg.Name, templateCfg.Name)))
            {
                dats.HostGroupTemplateLinksDat.RemoveItem(hostGroupCfg, templateCfg, true);
            }
        }

        public void DeleteLink(HostGroupCfg hostGroupCfg, TemplateGroupCfg templateGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_GROUP_TEMPLATE_GROUP_LINK_DELETE, hostGroupCfg.Name, templateGroupCfg.Name)))
            {
                dats.HostGroupTemplateGroupLinksDat.RemoveItem(hostGroupCfg, templateGroupCfg, true);
            }
        }

        public void DeleteLink(HostGroupCfg hostGroupCfg, ReportCfg reportCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_GROUP_REPORT_LINK_DELETE, hostGroupCfg.Name, reportCfg.Name)))
            {
                dats.HostGroupReportLinksDat.RemoveItem(hostGroupCfg, reportCfg, true);
            }
        }

        public void DeleteLink(HostGroupCfg hostGroupCfg, ReportGroupCfg reportGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_HOST_GROUP_REPORT_GROUP_LINK_DELETE, hostGroupCfg.Name, reportGroupCfg.Name)))
            {
                dats.HostGroupReportGroupLinksDat.RemoveItem(hostGroupCfg, reportGroupCfg, true);
            }
        }

        /// <summary>
        /// Reverse-order overloads, for when the template, report or group is the selected node.
        /// Each shows its own message but calls the same store as its counterpart, with arguments
        /// in the store's host-first order.
        /// </summary>
        public void DeleteLink(TemplateCfg templateCfg, HostCfg hostCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_TEMPLATE_HOST_LINK_DELETE, templateCfg.Name, hostCfg.LongDisplay)))
            {
                dats.HostTemplateLinksDat.RemoveItem(hostCfg, templateCfg, true);
            }
        }

        public void DeleteLink(TemplateCfg templateCfg, HostGroupCfg hostGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_TEMPLATE_HOST_GROUP_LINK_DELETE, templateCfg.Name, hostGroupCfg.Name)))
            {
                dats.HostGroupTemplateLinksDat.RemoveItem(hostGroupCfg, templateCfg, true);
            }
        }

        public void DeleteLink(TemplateGroupCfg templateGroupCfg, HostCfg hostCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_TEMPLATE_GROUP_HOST_LINK_DELETE, templateGroupCfg.Name, hostCfg.LongDisplay)))
            {
                dats.HostTemplateGroupLinksDat.RemoveItem(hostCfg, templateGroupCfg, true);
            }
        }

        public void DeleteLink(TemplateGroupCfg templateGroupCfg, HostGroupCfg hostGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_TEMPLATE_GROUP_HOST_GROUP_LINK_DELETE, templateGroupCfg.Name, hostGroupCfg.Name)))
            {
                dats.HostGroupTemplateGroupLinksDat.RemoveItem(hostGroupCfg, templateGroupCfg, true);
            }
        }

        public void DeleteLink(ReportCfg reportCfg, HostCfg hostCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_REPORT_HOST_LINK_DELETE, reportCfg.Name, hostCfg.LongDisplay)))
            {
                dats.HostReportLinksDat.RemoveItem(hostCfg, reportCfg, true);
            }
        }

        public void DeleteLink(ReportCfg reportCfg, HostGroupCfg hostGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_REPORT_HOST_GROUP_LINK_DELETE, reportCfg.Name, hostGroupCfg.Name)))
            {
                dats.HostGroupReportLinksDat.RemoveItem(hostGroupCfg, reportCfg, true);
            }
        }

        public void DeleteLink(ReportGroupCfg reportGroupCfg, HostCfg hostCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_REPORT_GROUP_HOST_LINK_DELETE, reportGroupCfg.Name, hostCfg.LongDisplay)))
            {
                dats.HostReportGroupLinksDat.RemoveItem(hostCfg, reportGroupCfg, true);
            }
        }

        public void DeleteLink(ReportGroupCfg reportGroupCfg, HostGroupCfg hostGroupCfg)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_REPORT_GROUP_HOST_GROUP_LINK_DELETE, reportGroupCfg.Name, hostGroupCfg.Name)))
            {
                dats.HostGroupReportGroupLinksDat.RemoveItem(hostGroupCfg, reportGroupCfg, true);
            }
        }

        /// <summary>
        /// Removes the monitor hierarchy link at once, with no question, no flag and no result.
        /// </summary>
        public void DeleteLink(MonitorGroupCfg monitorGroupCfg, HostTemplateContainer container)
        {
            dats.MonitorHierarchyLinksDat.RemoveItem(monitorGroupCfg, container);
        }
        #endregion
        
        #region Repository Management

        /// <summary>
        /// Deletes every consolidated log kept for one host by one data provider. Three IPC queries
        /// find the host's event logs, its text logs and whether a syslog entry matches the host
        /// name. If none is found, it returns false without asking.
        /// </summary>
        public bool DeleteConsolidatedLogs(DataProviderCfg dpCfg, HostCfg hostCfg)
        {
            List<string> eventLogList = dats.IpcClient.GetComputerEventLogList(dpCfg, hostCfg.Host);
            List<string> textLogList = dats.IpcClient.GetComputerTextLogList(dpCfg, hostCfg.Host);
            bool hasSyslog = false;
            foreach (string dpName in dats.IpcClient.GetSyslogList(dpCfg))
            {
                // The two-argument String.Compare is case-sensitive and culture-aware, so an entry
                // named SERVER1 does not match host server1.
                if (String.Compare(dpName, hostCfg.Host) == 0)
                {
                    hasSyslog = true;
                    break;
                }
            }
            if ((eventLogList.Count > 0) || (textLogList.Count > 0) || hasSyslog)
            {
                // The display list merges event logs, a single Syslog label and text logs, then
                // sorts them alphabetically. Deletion below still goes category by category.
                List<string> logList = new List<string>();
                foreach (string val in eventLogList)
                {
                    logList.Add(val);
                }
                if (hasSyslog)
                {
                    logList.Add("Syslog");
                }
                foreach (string val in textLogList)
                {
                    logList.Add(val);
                }
                IEnumerable<object> objects = from i in logList orderby i select (object)i;
                // The second message argument is the host line followed by the labelled log list,
                // separated by CRLF.
                if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                    Properties.Resources.CONFIRM_CONSOLIDATED_LOGS_DELETE, dpCfg.Name, String.Format("Host: {0}\r\n{1}", hostCfg, Formatting.StringHelper.ToListString("Logs:", objects.ToList())))))
                {
                    // One IPC call per log, each with its own id type. If a call throws, later
                    // logs are not attempted and the method does not return.
                    foreach (string logName in eventLogList)
                    {
                        dats.IpcClient.DeleteLogRepositoryItem(new RepositoryEventLogId(dpCfg, hostCfg.Host, logName));
                    }
                    if (hasSyslog)
                    {
                        dats.IpcClient.DeleteLogRepositoryItem(new RepositorySyslogId(dpCfg, hostCfg.Host));
                    }
                    foreach (string logName in textLogList)
                    {
                        dats.IpcClient.DeleteLogRepositoryItem(new RepositoryTextLogId(dpCfg, hostCfg.Host, logName));
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single-log deletion: one question naming the log and its data provider, then one IPC
        /// call. Returns whether it was confirmed.
        /// </summary>
        public bool DeleteConsolidatedLog(RepositoryEventLogId repLogId)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_CONSOLIDATED_LOG_DELETE, repLogId.FullName, repLogId.DataProviderCfg.Name)))
            {
                dats.IpcClient.DeleteLogRepositoryItem(repLogId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Multi-selection of event logs, shown unsorted in the given order through the array form
        /// of ToListString. An empty list still prompts, and Yes returns true with nothing deleted.
        /// </summary>
        public bool DeleteConsolidatedLogs(DataProviderCfg dpCfg, List<RepositoryEventLogId> items)
        {
            List<string> logList = new List<string>();
            foreach (RepositoryEventLogId val in items)
            {
                logList.Add(val.FullName);
            }

            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_CONSOLIDATED_LOGS_DELETE, dpCfg.Name, Formatting.StringHelper.ToListString(logList.ToArray()))))
            {
                foreach (RepositoryEventLogId repLogId in items)
                {
                    dats.IpcClient.DeleteLogRepositoryItem(repLogId);
                }                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Syslog form of the single-log deletion; identical apart from the id type.
        /// </summary>
        public bool DeleteConsolidatedLog(RepositorySyslogId repLogId)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_CONSOLIDATED_LOG_DELETE, repLogId.FullName, repLogId.DataProviderCfg.Name)))
            {
                dats.IpcClient.DeleteLogRepositoryItem(repLogId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Text-log form of the single-log deletion.
        /// </summary>
        public bool DeleteConsolidatedLog(RepositoryTextLogId repLogId)
        {
            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_CONSOLIDATED_LOG_DELETE, repLogId.FullName, repLogId.DataProviderCfg.Name)))
            {
                dats.IpcClient.DeleteLogRepositoryItem(repLogId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Text-log form of the multi-selection deletion, with the same unsorted display and the
        /// same behaviour on an empty list.
        /// </summary>
        public bool DeleteConsolidatedLogs(DataProviderCfg dpCfg, List<RepositoryTextLogId> items)
        {
            List<string> logList = new List<string>();
            foreach (RepositoryTextLogId val in items)
            {
                logList.Add(val.FullName);
            }

            if (DialogResult.Yes == CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_CONSOLIDATED_LOGS_DELETE, dpCfg.Name, Formatting.StringHelper.ToListString(logList.ToArray()))))
            {
                foreach (RepositoryTextLogId repLogId in items)
                {
                    dats.IpcClient.DeleteLogRepositoryItem(repLogId);
                }
                return true;
            }
            return false;
        }

        #endregion
        
        #region Monitor Group Management

        /// <summary>
        /// Always asks with the no-dependency message: no child groups or links are listed,
        /// whatever the group holds. Returns false when declined.
        /// </summary>
        public bool DeleteGroup(MonitorGroupCfg groupCfg)
        {
            if (DialogResult.Yes != CBMessageBox.AskYesQuestion(String.Format(
                Properties.Resources.CONFIRM_GROUP_DELETE_NO_DEPENDENCY, groupCfg.Name)))
            {
                return false;
            }

            // The links go first: the child groups are found through the group store.
            dats.MonitorHierarchyLinksDat.RemoveMonitorGroup(groupCfg, true);
            dats.MonitorGroupsDat.DeleteItem(groupCfg, true);
            return true;
        }

        #endregion
    }
}
