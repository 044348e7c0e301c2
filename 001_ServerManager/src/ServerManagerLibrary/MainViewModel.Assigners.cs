/*
 * Keeps the assignments between hosts, templates, reports and their groups. The read side turns
 * the id lists in the *Links members of cd into model objects or FkIdsModel id sets. The write
 * side packs ids into argument arrays and sends named calls through InvokeMethodAsync to the
 * HostsOid, TemplatesOid, ReportsOid, GroupsOid or MonitorHierarchysOid of cd. The Unassign
 * overloads choose the call from the type of a node's Parent, and UnassignAll asks the user for
 * confirmation first. Every remote call puts this first in its argument array. The lookups that
 * return models skip ids with no known model, so their results can be shorter than the stored
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// The type of the node's Parent picks the removal. Under a template group, a report group
        /// or the templates or reports root, the host group is detached from that group. Under a
        /// template or a report, that template or report is taken off the host group. A Parent of
        /// any other type makes this do nothing.
        /// </summary>
        private async Task Unassign(HostGroupViewModel hostGroupVM)
        {
            if (hostGroupVM.Parent is TemplateGroupViewModel tParent)
            {
                await UnassignHostGroupFromTargetGroup(hostGroupVM, tParent);
            }
            else if (hostGroupVM.Parent is TemplatesViewModel templates)
            {
                await UnassignHostGroupFromTargetGroup(hostGroupVM, templates);
            }
            else if (hostGroupVM.Parent is TemplateViewModel tcVm)
            {
                await UnassignTemplateFromHostGroup(tcVm, hostGroupVM);
            }
            else if (hostGroupVM.Parent is ReportGroupViewModel rparent)
            {
                await UnassignHostGroupFromTargetGroup(hostGroupVM, rparent);
            }
            else if (hostGroupVM.Parent is ReportsViewModel reports)
            {
                await UnassignHostGroupFromTargetGroup(hostGroupVM, reports);
            }
            else if (hostGroupVM.Parent is ReportViewModel rcVm)
            {
                await UnassignReportFromHostGroup(rcVm, hostGroupVM);
            }
        }

        /// <summary>
        /// A template group node under a host detaches that host. Under a host group or the hosts
        /// root, that group is detached from the template group. Any other parent is ignored.
        /// </summary>
        private async Task Unassign(TemplateGroupViewModel templateGroupVM)
        {
            if (templateGroupVM.Parent is HostViewModel host)
            {
                await UnassignHostFromTemplateGroup(host, templateGroupVM);
            }
            else if (templateGroupVM.Parent is HostGroupViewModel hostGroup)
            {
                await UnassignHostGroupFromTargetGroup(hostGroup, templateGroupVM);
            }
            else if (templateGroupVM.Parent is HostsViewModel hosts)
            {
                await UnassignHostGroupFromTargetGroup(hosts, templateGroupVM);
            }
        }

        /// <summary>
        /// Mirrors the template group case for report groups. A host parent goes through
        /// UnassignHostFromReportGroup, and a host group or hosts root goes through
        /// UnassignHostGroupFromTargetGroup. Any other parent is ignored.
        /// </summary>
        private async Task Unassign(ReportGroupViewModel reportGroupVM)
        {
            if (reportGroupVM.Parent is HostViewModel host)
            {
                await UnassignHostFromReportGroup(host, reportGroupVM);
            }
            else if (reportGroupVM.Parent is HostGroupViewModel hostGroup)
            {
                await UnassignHostGroupFromTargetGroup(hostGroup, reportGroupVM);
            }
            else if (reportGroupVM.Parent is HostsViewModel hosts)
            {
                await UnassignHostGroupFromTargetGroup(hosts, reportGroupVM);
            }
        }

        /// <summary>
        /// Sends UnassignAll with the sender's Id to the OID that matches its type, but only after
        /// the user confirms. Hosts, templates and reports go to their own OIDs, while all three
        /// group kinds go to GroupsOid. Because of cd?., a null cd passes a null OID here instead
        /// of throwing.
        /// </summary>
        public async Task UnassignAll(Object sender)
        {
            if (sender is HostViewModel host)
            {
                // The host prompt is nested, so declining it ends the method. In the later
                // branches the prompt is part of the else-if condition, so a declined prompt lets
                // the chain go on testing the remaining types.
                if (Commands.AskQuestion.Invoke(Resources.PROMPT_HOST_UNASSIGN_ALL))
                {
                    await InvokeMethodAsync(cd?.HostsOid, "UnassignAll", new object[] { this, host.Id }, null, null);
                }
            }
            else if (sender is TemplateViewModel template && Commands.AskQuestion.Invoke(Resources.PROMPT_TEMPLATE_UNASSIGN_ALL))
            {
                await InvokeMethodAsync(cd?.TemplatesOid, "UnassignAll", new object[] { this, template.Id }, null, null);
            }
            else if (sender is ReportViewModel report && Commands.AskQuestion.Invoke(Resources.PROMPT_REPORT_UNASSIGN_ALL))
            {
                await InvokeMethodAsync(cd?.ReportsOid, "UnassignAll", new object[] { this, report.Id }, null, null);
            }
            else if (sender is HostGroupViewModel hostGroup && Commands.AskQuestion.Invoke(Resources.PROMPT_HOST_UNASSIGN_ALL))
            {
                // Host groups reuse the host prompt text, not a prompt of their own.
                await InvokeMethodAsync(cd?.GroupsOid, "UnassignAll", new object[] { this, hostGroup.Id }, null, null);
            }
            else if (sender is TemplateGroupViewModel templateGroup && Commands.AskQuestion.Invoke(Resources.PROMPT_TEMPLATE_UNASSIGN_ALL))
            {
                await InvokeMethodAsync(cd?.GroupsOid, "UnassignAll", new object[] { this, templateGroup.Id }, null, null);
            }
            else if (sender is ReportGroupViewModel reportGroup && Commands.AskQuestion.Invoke(Resources.PROMPT_REPORT_UNASSIGN_ALL))
            {
                await InvokeMethodAsync(cd?.GroupsOid, "UnassignAll", new object[] { this, reportGroup.Id }, null, null);
            }
        }

        /// <summary>
        /// Links is keyed by host group id and lists template ids. The ContainsKey check means a
        /// group with no entry yields an empty sequence instead of indexing a missing key.
        /// Unresolved ids are skipped: with Links[5] = {10, 11} and only 10 known to TemplateVMs,
        /// one model is yielded.
        /// </summary>
        public IEnumerable<TemplateModel> GetAssignedHostGroupTemplateModels(GroupViewModel groupVM)
        {
            if (cd.HostGroupTemplateLinks.Links.ContainsKey(groupVM.Id))
            {
                foreach (var tId in cd.HostGroupTemplateLinks.Links[groupVM.Id])
                {
                    var m = TemplateVMs.GetObjectModel(tId);
                    if (m != null)
                        yield return m;
                }
            }
        }

        /// <summary>
        /// The direction depends on the group's side. A hosts group reads its own entry in Links
        /// and resolves template groups. A templates group is looked up through GetKeys and
        /// resolves host groups. Any other type throws NotImplementedException, but because this is
        /// an iterator the throw happens on the first MoveNext, not at the call.
        /// </summary>
        public IEnumerable<GroupModel> GetAssignedHostGroupTemplateGroupModels(GroupViewModel groupVM)
        {
            switch (groupVM.Model.Type)
            {
                case ExplorerObjectTypes.hosts:
                    {
                        if (cd.HostGroupTemplateGroupLinks.Links.ContainsKey(groupVM.Id))
                        {
                            foreach (var tId in cd.HostGroupTemplateGroupLinks.Links[groupVM.Id])
                            {
                                var m = TemplateVMs.GetGroupModel(tId);
                                if (m != null)
                                    yield return m;
                            }
                        }
                        break;
                    }
                case ExplorerObjectTypes.templates:
                    {
                        List<UInt32> hgIds = cd.HostGroupTemplateGroupLinks.GetKeys(groupVM.Id);
                        foreach (var id in hgIds)
                        {
                            var m = HostVMs.GetGroupModel(id);
                            if (m != null)
                                yield return m;
                        }
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }
        /// <summary>
        /// Report counterpart of GetAssignedHostGroupTemplateModels. The entry keyed by the host
        /// group id is resolved through ReportVMs, and unknown ids are dropped.
        /// </summary>
        public IEnumerable<ReportModel> GetAssignedHostGroupReportModels(GroupViewModel groupVM)
        {
            if (cd.HostGroupReportLinks.Links.ContainsKey(groupVM.Id))
            {
                foreach (var rId in cd.HostGroupReportLinks.Links[groupVM.Id])
                {
                    var m = ReportVMs.GetObjectModel(rId);
                    if (m != null)
                        yield return m;
                }
            }
        }
        /// <summary>
        /// Report-side twin of the template group lookup. Hosts groups resolve report groups from
        /// their own Links entry, and reports groups resolve host groups through GetKeys. Other
        /// types throw once enumeration starts.
        /// </summary>
        public IEnumerable<GroupModel> GetAssignedHostGroupReportGroupModels(GroupViewModel groupVM)
        {
            switch (groupVM.Model.Type)
            {
                case ExplorerObjectTypes.hosts:
                    {
                        if (cd.HostGroupReportGroupLinks.Links.ContainsKey(groupVM.Id))
                        {
                            foreach (var rId in cd.HostGroupReportGroupLinks.Links[groupVM.Id])
                            {
                                var m = ReportVMs.GetGroupModel(rId);
                                if (m != null)
                                    yield return m;
                            }
                        }
                        break;
                    }
                case ExplorerObjectTypes.reports:
                    {
                        List<UInt32> hgIds = cd.HostGroupReportGroupLinks.GetKeys(groupVM.Id);
                        foreach (var id in hgIds)
                        {
                            var m = HostVMs.GetGroupModel(id);
                            if (m != null)
                                yield return m;
                        }
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        /// <summary>
        /// Reverse lookup: the template group id goes to GetKeys, and each returned id is resolved
        /// as a host, dropping unknown ones. GetTemplateGroupHosts below takes the same steps.
        /// </summary>
        public IEnumerable<HostModel> GetAssignedTemplateGroupHostModels(GroupViewModel groupVM)
        {
            List<UInt32> hIds = cd.HostTemplateGroupLinks.GetKeys(groupVM.Id);
            foreach (var id in hIds)
            {
                var m = HostVMs.GetObjectModel(id);
                if (m != null)
                    yield return m;
            }
        }

        /// <summary>
        /// Report group counterpart of the method above. GetReportGroupHosts repeats the same
        /// steps.
        /// </summary>
        public IEnumerable<HostModel> GetAssignedReportGroupHostModels(GroupViewModel groupVM)
        {
            List<UInt32> hIds = cd.HostReportGroupLinks.GetKeys(groupVM.Id);
            foreach (var id in hIds)
            {
                var m = HostVMs.GetObjectModel(id);
                if (m != null)
                    yield return m;
            }
        }

        /// <summary>
        /// This wrapper is not an iterator, so vm.Model is read at the call. The lookup itself runs
        /// lazily when the result is enumerated.
        /// </summary>
        public IEnumerable<TemplateModel> GetHostTemplates(HostViewModel vm)
        {
            return GetHostTemplates(vm.Model);
        }
        /// <summary>
        /// Reads the HostTemplateLinks entry keyed by host id and resolves each template id. A host
        /// with no entry yields nothing.
        /// </summary>
        private IEnumerable<TemplateModel> GetHostTemplates(HostModel h)
        {
            if (cd.HostTemplateLinks.Links.ContainsKey(h.Id))
            {
                foreach (var tId in cd.HostTemplateLinks.Links[h.Id])
                {
                    var m = TemplateVMs.GetObjectModel(tId);
                    if (m != null)
                        yield return m;
                }
            }
        }

        public IEnumerable<HostModel> GetTemplateHosts(TemplateViewModel vm)
        {
            return GetTemplateHosts(vm.Model);
        }

        /// <summary>
        /// Opposite direction over the same HostTemplateLinks: the template id goes through GetKeys
        /// to reach host ids.
        /// </summary>
        public IEnumerable<HostModel> GetTemplateHosts(TemplateModel t)
        {
            List<UInt32> hIds = cd.HostTemplateLinks.GetKeys(t.Id);
            foreach (var id in hIds)
            {
                var m = HostVMs.GetObjectModel(id);
                if (m != null)
                    yield return m;
            }
        }

        /// <summary>
        /// A host with no exclusion list yields nothing.
        /// </summary>
        public IEnumerable<TemplateModel> GetTemplateExclusions(HostModel hostModel)
        {
            if (!cd.HostTemplateExclusionLinks.Links.ContainsKey(hostModel.Id))
                yield break;
            foreach (var id in cd.HostTemplateExclusionLinks.Links[hostModel.Id])
            {
                var m=  TemplateVMs.GetObjectModel(id);
                if (m != null)
                    yield return m;
            }
        }

        public IEnumerable<HostModel> GetReportHosts(ReportViewModel vm)
        {
            return GetReportHosts(vm.Model);
        }
        /// <summary>
        /// The report id goes through GetKeys on HostReportLinks, and the results are resolved as
        /// hosts. Ids that HostVMs does not know are skipped.
        /// </summary>
        public IEnumerable<HostModel> GetReportHosts(ReportModel m)
        {
            List<UInt32> hIds = cd.HostReportLinks.GetKeys(m.Id);
            foreach (var id in hIds)
            {
                var n = HostVMs.GetObjectModel(id);
                if (n != null)
                    yield return n;
            }
        }

        public IEnumerable<ReportModel> GetHostReports(HostViewModel vm)
        {
            return GetHostReports(vm.Model);
        }

        /// <summary>
        /// Forward direction of HostReportLinks: the entry keyed by host id is resolved through
        /// ReportVMs.
        /// </summary>
        private IEnumerable<ReportModel> GetHostReports(HostModel m)
        {
            if (cd.HostReportLinks.Links.ContainsKey(m.Id))
            {
                foreach (var rId in cd.HostReportLinks.Links[m.Id])
                {
                    var n = ReportVMs.GetObjectModel(rId);
                    if (n != null)
                        yield return n;
                }
            }
        }

        public IEnumerable<HostModel> GetTemplateGroupHosts(GroupViewModel vm)
        {
            List<UInt32> hIds = cd.HostTemplateGroupLinks.GetKeys(vm.Id);
            foreach (var id in hIds)
            {
                var m = HostVMs.GetObjectModel(id);
                if (m != null)
                    yield return m;
            }
        }
        
        /// <summary>
        /// HostTemplateGroupLinks is keyed by host id, and its values are resolved as template
        /// groups. This reads vm.Id directly rather than vm.Model.Id.
        /// </summary>
        public IEnumerable<GroupModel> GetHostTemplateGroups(HostViewModel vm)
        {
            if (cd.HostTemplateGroupLinks.Links.ContainsKey(vm.Id))
            {
                foreach (var tId in cd.HostTemplateGroupLinks.Links[vm.Id])
                {
                    var m = TemplateVMs.GetGroupModel(tId);
                    if (m != null)
                        yield return m;
                }
            }
        }

        /// <summary>
        /// Each template found is followed at once by its dependents from GetDependentModels. For
        /// example, Links[5] = {10}, where 10 is a LogConsolidation template depending on 20,
        /// yields 10 and then 20. Nothing removes duplicates, so a template linked directly and
        /// also reached as a dependent appears twice.
        /// </summary>
        public IEnumerable<TemplateModel> GetHostGroupTemplates(GroupViewModel vm)
        {
            if (cd.HostGroupTemplateLinks.Links.ContainsKey(vm.Id))
            {
                List<UInt32> templateIds = cd.HostGroupTemplateLinks.Links[vm.Id];
                foreach (var id in templateIds)
                {
                    var templateModel = TemplateVMs.GetObjectModel(id);
                    if (templateModel != null)
                    {
                        yield return templateModel;
                        foreach (var dependentModel in GetDependentModels(templateModel))
                        {
                            yield return dependentModel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The template id goes through GetKeys on HostGroupTemplateLinks, and the results are
        /// resolved as host groups.
        /// </summary>
        public IEnumerable<GroupModel> GetTemplateHostGroups( TemplateViewModel vm)
        {
            List<UInt32> hIds = cd.HostGroupTemplateLinks.GetKeys(vm.Id);

            foreach (var hId in hIds)
            {
                var m = HostVMs.GetGroupModel(hId);
                if (m != null)
                    yield return m;
            }
        }

        /// <summary>
        /// Ids come from resolved host models, so hosts that HostVMs cannot find are left out of
        /// the set.
        /// </summary>
        public FkIdsModel GetAssignedHostIdsFromTemplate(TemplateViewModel vm)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var m in GetTemplateHosts(vm))
            {
                ids.AddId(m.Id);
            }
            // IsDirty is set false after the adds, so the returned set starts out unchanged
            // whatever AddId did to the flag.
            ids.IsDirty = false;
            return ids;
        }

        public FkIdsModel GetAssignedHostIdsFromTemplate(TemplateModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var n in GetTemplateHosts(m))
            {
                ids.AddId(n.Id);
            }
            ids.IsDirty = false;
            return ids;
        }
        /// <summary>
        /// Template ids come from GetHostTemplates, so only templates with a known model are
        /// included.
        /// </summary>
        public FkIdsModel GetAssignedTemplateIdsFromHost(HostModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var n in GetHostTemplates(m))
            {
                ids.AddId(n.Id);
            }
            ids.IsDirty = false;
            return ids;
        }

        public FkIdsModel GetAssignedHostIdsFromReport(ReportViewModel vm)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var m in GetReportHosts(vm))
            {
                ids.AddId(m.Id);
            }
            ids.IsDirty = false;
            return ids;
        }

        public FkIdsModel GetAssignedHostIdsFromReport(ReportModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var n in GetReportHosts(m))
            {
                ids.AddId(n.Id);
            }
            ids.IsDirty = false;
            return ids;
        }
        /// <summary>
        /// Report ids come from GetHostReports, so only reports with a known model are included.
        /// </summary>
        public FkIdsModel GetAssignedReportIdsFromHost(HostModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var n in GetHostReports(m))
            {
                ids.AddId(n.Id);
            }
            ids.IsDirty = false;
            return ids;
        }

        /// <summary>
        /// GetKeys results are copied in without resolving them. Unlike the host-based builders,
        /// this keeps ids of host groups that HostVMs does not know.
        /// </summary>
        public FkIdsModel GetHostGroupIdsFromTemplate(TemplateModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var id in cd.HostGroupTemplateLinks.GetKeys(m.Id))
            {
                ids.AddId(id);
            }
            ids.IsDirty = false;
            return ids;
        }

        public FkIdsModel GetHostGroupIdsFromReport(ReportModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var id in cd.HostGroupReportLinks.GetKeys(m.Id))
            {
                ids.AddId(id);
            }
            ids.IsDirty = false;
            return ids;
        }
        /// <summary>
        /// Same as GetHostGroupIdsFromReport, but keyed from the view model's Id.
        /// </summary>
        public FkIdsModel GetAssignedHostGroupIdsFromReport(ReportViewModel vm)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var id in cd.HostGroupReportLinks.GetKeys( vm.Id))
            {
                ids.AddId(id);
            }
            ids.IsDirty = false;
            return ids;
        }

        /// <summary>
        /// Reads the template's own GroupAssignmentsModel rather than any link table.
        /// </summary>
        public FkIdsModel GetAssignedTemplateGroupIdsFromTemplate(TemplateViewModel vm)
        {
            FkIdsModel ids = new FkIdsModel();
            foreach (var id in vm.Model.GroupAssignmentsModel.Ids)
            {
                ids.AddId(id);
            }
            ids.IsDirty = false;
            return ids;
        }

        /// <summary>
        /// Only LogConsolidation and SnmpTrapConsolidation templates have dependents, and every
        /// other type yields nothing. Null ids and unresolved ids are skipped. Only one level is
        /// followed, so dependents of dependents are not expanded.
        /// </summary>
        public IEnumerable<TemplateModel> GetDependentModels(TemplateModel templateModel)
        {
            switch (templateModel.Type)
            {
                case TemplateTypes.LogConsolidation:
                case TemplateTypes.SnmpTrapConsolidation:
                    {
                        foreach (var n in templateModel.TypeModel.GetDependentTemplateModelIds())
                        {
                            if (n != null)
                            {
                                var m = TemplateVMs.GetObjectModel(n.Value);
                                if (m != null)
                                    yield return m;
                            }
                        }
                        break;
                    }
            }
        }
        public IEnumerable<HostModel> GetReportGroupHosts(GroupViewModel vm)
        {
            List<UInt32> hIds = cd.HostReportGroupLinks.GetKeys(vm.Id);
            foreach (var id in hIds)
            {
                var m = HostVMs.GetObjectModel(id);
                if (m != null)
                    yield return m;
            }
        }
        /// <summary>
        /// HostReportGroupLinks is keyed by host id, and its values are resolved as report groups.
        /// </summary>
        public IEnumerable<GroupModel>GetHostReportGroups(HostViewModel vm)
        {
            if (cd.HostReportGroupLinks.Links.ContainsKey(vm.Id))
            {
                foreach (var tId in cd.HostReportGroupLinks.Links[vm.Id])
                {
                    var m = ReportVMs.GetGroupModel(tId);
                    if (m != null)
                        yield return m;
                }
            }
        }

        /// <summary>
        /// Unlike GetHostGroupTemplates, reports get no dependent expansion; each linked report
        /// appears once per list entry.
        /// </summary>
        public IEnumerable<ReportModel>GetHostGroupReports(GroupViewModel vm)
        {
            if (cd.HostGroupReportLinks.Links.ContainsKey(vm.Id))
            {
                List<UInt32> reportIds = cd.HostGroupReportLinks.Links[vm.Id];
                foreach (var id in reportIds)
                {
                    var m = ReportVMs.GetObjectModel(id);
                    if (m != null)
                        yield return m;
                }
            }
        }

        public IEnumerable<GroupModel> GetReportHostGroups( ReportViewModel vm)
        {
            List<UInt32> hIds = cd.HostGroupReportLinks.GetKeys(vm.Id);
            foreach (var id in hIds)
            {
                var m = HostVMs.GetGroupModel(id);
                if (m != null)
                    yield return m;
            }
        }
        /// <summary>
        /// Copies the host's raw entry without resolving it. A host with no entry gives an empty
        /// set, still marked not dirty.
        /// </summary>
        public FkIdsModel GetTemplateGroupIdsFromHost(HostModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            if (cd.HostTemplateGroupLinks.Links.ContainsKey(m.Id))
            {
                foreach (var id in cd.HostTemplateGroupLinks.Links[m.Id])
                {
                    ids.AddId(id);
                }
            }
            ids.IsDirty = false;
            return ids;
        }
        /// <summary>
        /// Report group counterpart of GetTemplateGroupIdsFromHost, with the same empty-set
        /// behaviour.
        /// </summary>
        public FkIdsModel GetReportGroupIdsFromHost(HostModel m)
        {
            FkIdsModel ids = new FkIdsModel();
            if (cd.HostReportGroupLinks.Links.ContainsKey(m.Id))
            {
                foreach (var id in cd.HostReportGroupLinks.Links[m.Id])
                {
                    ids.AddId(id);
                }
            }
            ids.IsDirty = false;
            return ids;
        }
        /// <summary>
        /// The result is cast to UInt32[]. A null result comes back as null, and any other type
        /// throws InvalidCastException on await.
        /// </summary>
        public async Task<UInt32[]> ReadAssignedHosts(GroupModel g)
        {
            var result = await InvokeMethodAsync(cd?.HostsOid, "ReadAssignedHosts", new object[] { this, g.Id }, null, null);
            return (UInt32[])result;
        }

        /// <summary>
        /// The single host is wrapped in a one-element array and sent as the same
        /// AssignHostsToTemplate call that the batch overloads use.
        /// </summary>
        public Task AssignHostToTemplate(TemplateModel t, HostModel h, bool link = true)
        {
            return AssignHost("AssignHostsToTemplate", t.Id, new UInt32[] { h.Id }, link);
        }

        /// <summary>
        /// Select and ToArray read every Model.Id at the call, in the enumeration order of vms.
        /// </summary>
        public Task AssignHostsToTemplate(TemplateViewModel vm, IEnumerable<HostViewModel> vms, bool link = true)
        {
            UInt32[] hosts = vms.Select<HostViewModel, UInt32>(i => i.Model.Id).ToArray();

            return AssignHost("AssignHostsToTemplate", vm.Model.Id, hosts, link);
        }

        /// <summary>
        /// These overloads return the helper's Task without async. A null argument therefore throws
        /// at the call, while failures inside the helper surface when its Task is awaited.
        /// </summary>
        public Task AssignHostsToTemplate(TemplateViewModel vm, FkIdsModel fkIdsModel, bool link = true)
        {
            return AssignHostsToTemplate(vm.Model, fkIdsModel, link);
        }

        public Task AssignHostsToTemplate(TemplateModel t, FkIdsModel hIds, bool link = true)
        {
            return AssignHost("AssignHostsToTemplate", t.Id, hIds.Ids.ToArray(), link);
        }

        /// <summary>
        /// Here the first id is the host and the array holds template ids, still sent to HostsOid.
        /// </summary>
        public Task AssignTemplatesToHost(HostModel hostModel, FkIdsModel templateIds, bool link = true)
        {
            return AssignHost("AssignTemplatesToHost", hostModel.Id, templateIds.Ids.ToArray(), link);
        }
        
        public Task AssignTemplatesToHost(HostViewModel vm, IEnumerable<TemplateViewModel> vms, bool link = true)
        {
            UInt32[] templates = vms.Select<TemplateViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignHost("AssignTemplatesToHost", vm.Model.Id, templates, link);
        }
        public Task AssignHostToReport(ReportViewModel vm, HostModel hostModel)
        {
            return AssignHostToReport(vm.Model, hostModel);
        }

        /// <summary>
        /// Has no link parameter; true is always sent.
        /// </summary>
        public Task AssignHostToReport(ReportModel r, HostModel h)
        {
            return AssignHost("AssignHostsToReport", r.Id, new UInt32[] { h.Id }, true);
        }

        public Task AssignHostsToReport(ReportModel m, FkIdsModel fkIdsModel, bool link = true)
        {
            return AssignHost("AssignHostsToReport", m.Id, fkIdsModel.Ids.ToArray(), link);
        }

        /// <summary>
        /// Also always sends link as true.
        /// </summary>
        public Task AssignHostsToReport(ReportViewModel vm, IEnumerable<HostViewModel> vms)
        {
            UInt32[] hosts = vms.Select<HostViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignHost("AssignHostsToReport", vm.Model.Id, hosts, true);
        }

        public Task AssignReportsToHost(HostModel hostModel, FkIdsModel reportIds, bool link = true)
        {
            return AssignHost("AssignReportsToHost", hostModel.Id, reportIds.Ids.ToArray(), link);
        }


        public Task AssignReportsToHost(HostViewModel vm, IEnumerable<ReportViewModel> vms, bool link = true)
        {
            UInt32[] reports = vms.Select<ReportViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignHost("AssignReportsToHost", vm.Model.Id, reports, link);
        }


        /// <summary>
        /// The group id is passed as given, not read from a view model.
        /// </summary>
        public Task AssignHostsToTemplateGroup(UInt32 id, IEnumerable<HostViewModel> vms, bool link = true)
        {
            UInt32[] hosts = vms.Select<HostViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignHost("AssignHostsToTemplateGroup", id, hosts, link);
        }
        public Task AssignHostsToReportGroup(UInt32 id, IEnumerable<HostViewModel> vms, bool link = true)
        {
            UInt32[] hosts = vms.Select<HostViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignHost("AssignHostsToReportGroup", id, hosts, link);
        }

        /// <summary>
        /// Goes through AssignTemplate, so the call goes to TemplatesOid rather than HostsOid.
        /// </summary>
        public Task AssignTemplatesToHostGroup(UInt32 id, IEnumerable<TemplateViewModel> vms, bool link = true)
        {
            UInt32[] templates = vms.Select<TemplateViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignTemplate("AssignTemplatesToHostGroup", id, templates, link);
        }
        public Task AssignHostGroupsToTemplate(TemplateViewModel vm, FkIdsModel fkIdsModel, bool link = true)
        {
            return AssignHostGroupsToTemplate(vm.Model, fkIdsModel, link);
        }

        public Task AssignHostGroupsToTemplate(TemplateModel m, FkIdsModel fkIdsModel, bool link = true)
        {
            return AssignTemplate("AssignHostGroupsToTemplate", m.Id, fkIdsModel.Ids.ToArray(), link);
        }


        /// <summary>
        /// Goes through AssignReport, so the call goes to ReportsOid.
        /// </summary>
        public Task AssignHostGroupsToReport(ReportModel m, FkIdsModel fkIdsModel, bool link = true)
        {
            return AssignReport("AssignHostGroupsToReport", m.Id, fkIdsModel.Ids.ToArray(), link);
        }

        public Task AssignReportsToHostGroup(UInt32 id, IEnumerable<ReportViewModel> vms, bool link = true)
        {
            UInt32[] reports = vms.Select<ReportViewModel, UInt32>(i => i.Model.Id).ToArray();
            return AssignReport("AssignReportsToHostGroup", id, reports, link);
        }

        /// <summary>
        /// Both groups are wrapped in NodeModel built from their models. Unlike
        /// UnassignHostGroupFromTargetGroup, no group types are checked before sending.
        /// </summary>
        public Task AssignHostGroupToTargetGroup(GroupViewModel hostGroupVM, GroupViewModel targetGroupVM)
        {
            NodeModel oidGroup1 = new NodeModel(hostGroupVM.Model);
            NodeModel oidGroup2 = new NodeModel(targetGroupVM.Model);
            return AssignGroup("AssignHostGroupToTargetGroup", oidGroup1, oidGroup2);
        }

        /// <summary>
        /// Sends the host id and the host id array without a link flag.
        /// </summary>
        public async Task AssignObjectsToHosts(HostViewModel vm, IEnumerable<HostViewModel> vms)
        {
            UInt32[] hosts = vms.Select<HostViewModel, UInt32>(i => i.Model.Id).ToArray();
            await InvokeMethodAsync(cd?.HostsOid, "AssignObjectsToHosts", new object[] { this, vm.Model.Id, hosts }, null, null);
        }



        /// <summary>
        /// The remote name is AssignHostToTemplateGroups, and no link flag is sent.
        /// </summary>
        public async Task AssignTemplateGroupsToHost(HostModel h, FkIdsModel groupModel)
        {
            await InvokeMethodAsync(cd?.HostsOid, "AssignHostToTemplateGroups", new object[] { this, h.Id, groupModel.Ids.ToArray() }, null, null);
        }


        /// <summary>
        /// Report group counterpart, sent as AssignHostToReportGroups, also without a link flag.
        /// </summary>
        public async Task AssignReportGroupsToHost(HostModel h, FkIdsModel groupModel)
        {
            await InvokeMethodAsync(cd?.HostsOid, "AssignHostToReportGroups", new object[] { this, h.Id, groupModel.Ids.ToArray() }, null, null);
        }



        /// <summary>
        /// Shared sender for host-side assignments. It sends to HostsOid with the arguments this,
        /// id, ids, link in that order.
        /// </summary>
        private async Task AssignHost(String methodName, UInt32 id, UInt32[] ids, bool link = true)
        {
            await InvokeMethodAsync(cd?.HostsOid, methodName, new object[] { this, id, ids, link }, null, null);
        }

        /// <summary>
        /// Same layout as AssignHost, sent to TemplatesOid.
        /// </summary>
        private async Task AssignTemplate(String methodName, UInt32 id, UInt32[] ids, bool link = true)
        {
            await InvokeMethodAsync(cd?.TemplatesOid, methodName, new object[] { this, id, ids, link }, null, null);
        }

        /// <summary>
        /// Same layout as AssignHost, sent to ReportsOid.
        /// </summary>
        private async Task AssignReport(String methodName, UInt32 id, UInt32[] ids, bool link = true)
        {
            await InvokeMethodAsync(cd?.ReportsOid, methodName, new object[] { this, id, ids, link }, null, null);
        }
        /// <summary>
        /// Sends two NodeModel values rather than ids to GroupsOid.
        /// </summary>
        private async Task AssignGroup(String methodName, NodeModel hostGroupNode, NodeModel targetGroupNode)
        {
            await InvokeMethodAsync(cd?.GroupsOid, methodName, new object[] { this, hostGroupNode, targetGroupNode }, null, null);
        }


        /// <summary>
        /// Sends host, template and group ids in one Assign call to MonitorHierarchysOid.
        /// </summary>
        public async Task AssignMonitorToMonitoryHierarchyGroup(HostModel hostModel, TemplateModel templateModel, UInt32 groupId)
        {
            await InvokeMethodAsync(cd?.MonitorHierarchysOid, "Assign", new object[] { this, hostModel.Id, templateModel.Id, groupId }, null, null);
        }

        /// <summary>
        /// The host and template ids come from the node's MonitorModel.Host and Template, not from
        /// its own Id. UnassignHostFromTemplate sends the identical call from a host node.
        /// </summary>
        public async Task UnassignTemplateFromHost(TemplateViewModel monitor)
        {
            await InvokeMethodAsync(cd?.HostsOid, "UnassignTemplateFromHost", new object[] { this, monitor.MonitorModel.Host.Id, monitor.Template.Id }, null, null);
        }

        public async Task UnassignHostFromTemplate(HostViewModel monitor)
        {
            await InvokeMethodAsync(cd?.HostsOid, "UnassignTemplateFromHost", new object[] { this, monitor.MonitorModel.Host.Id, monitor.Template.Id }, null, null);
        }

        /// <summary>
        /// Unlike the monitor-based calls, this uses the two nodes' own Ids.
        /// </summary>
        public async Task UnassignReportFromHost(HostViewModel host, ReportViewModel report)
        {
            await InvokeMethodAsync(cd?.HostsOid, "UnassignReportFromHost", new object[] { this, host.Id, report.Id }, null, null);
        }
        public async Task UnassignHostFromTemplateGroup(HostViewModel objectVM, GroupViewModel groupVM)
        {
            await InvokeMethodAsync(cd?.HostsOid, "UnassignHostFromTemplateGroup", new object[] { this, objectVM.Id, groupVM.Id }, null, null);
        }

        public async Task UnassignHostFromReportGroup(HostViewModel objectVM, GroupViewModel groupVM)
        {
            await InvokeMethodAsync(cd?.HostsOid, "UnassignHostFromReportGroup", new object[] { this, objectVM.Id, groupVM.Id }, null, null);
        }

        public async Task UnassignTemplateFromHostGroup(TemplateViewModel objectVM, GroupViewModel groupVM)
        {
            await InvokeMethodAsync(cd?.TemplatesOid, "UnassignTemplateFromHostGroup", new object[] { this, objectVM.Id, groupVM.Id }, null, null);
        }

        public async Task UnassignReportFromHostGroup(ReportViewModel objectVM, GroupViewModel groupVM)
        {
            await InvokeMethodAsync(cd?.ReportsOid, "UnassignReportFromHostGroup", new object[] { this, objectVM.Id, groupVM.Id }, null, null);
        }

        /// <summary>
        /// Only host groups can be detached, and only from template or report groups; any other
        /// pairing throws NotImplementedException. Because the method is async, the exception is
        /// stored in the returned Task and surfaces where it is awaited, such as in the Unassign
        /// overloads.
        /// </summary>
        public async Task UnassignHostGroupFromTargetGroup(GroupViewModel hostGroupVM, GroupViewModel targetGroupVM)
        {
            if (hostGroupVM.Model.Type != ExplorerObjectTypes.hosts)
            {
                throw new NotImplementedException();
            }
            if ((targetGroupVM.Model.Type != ExplorerObjectTypes.templates)
                &&
              (targetGroupVM.Model.Type != ExplorerObjectTypes.reports) 
                )
            {
                throw new NotImplementedException();
            }
            NodeModel oidGroup1 = new NodeModel(hostGroupVM.Model);
            NodeModel oidGroup2 = new NodeModel(targetGroupVM.Model);

            await InvokeMethodAsync(cd?.GroupsOid, "UnassignHostGroupFromTargetGroup", new object[] { this, oidGroup1, oidGroup2 }, null, null);
        }
    }
}
