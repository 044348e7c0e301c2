/*
 * Keeps the program's template configurations in a dictionary keyed by numeric id, persists them
 * in a versioned binary layout on top of the group-assignment base class, and answers lookups by
 * id, name, type, group, host and by the actions, filters, schedules or directory services a
 * template references. Almost every member takes the shared synchObject lock; mutating calls set
 * isDirty and, when asked, call Save after releasing the lock. When the store is empty, Initialize
 * seeds sample templates in a "Sample Templates" group, links several of them to the local
 * machine's host, and saves both this store and the host-template links. SerializeIn replaces the
 * whole dictionary, so loading discards any unsaved in-memory templates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Actions;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.AccountLockout;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.FileConsolidation;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Templates.SnmpTraps;
using ServerManager.Lib.Templates.WindowsSslCertExpiration;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Dat {
    public class TemplatesDat : BaseGroupAssignmentsDat {
        /// <summary>
        /// Format version handed to the base class through the Version property.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary>
        /// Each entry's key equals its TemplateCfg.Id; SetItem and ReceivedSetResponse keep that
        /// pairing. Every access except GetConfiguredTemplateTypes goes through synchObject.
        /// </summary>
        private Dictionary<UInt32, TemplateCfg> items = new Dictionary<uint, TemplateCfg>();

        #region Constructors

        /// <summary>
        /// Starts with an empty dictionary; entries arrive later through SerializeIn or
        /// ReceivedSetResponse.
        /// </summary>
        public TemplatesDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) {
        }

        /// <summary>
        /// File-backed variant; the base class receives the file name "templates.dat".
        /// </summary>
        public TemplatesDat(Dats dats) : base(dats, "templates.dat") {
        }

        /// <summary>
        /// Deep copy: the source's Items snapshot is taken under its lock and each template is
        /// cloned with the TemplateCfg copy constructor. Ids come from a dictionary, so Add cannot
        /// hit a duplicate key here.
        /// </summary>
        public TemplatesDat(TemplatesDat templatesDat) : base(templatesDat) {
            foreach(TemplateCfg templateCfg in templatesDat.Items) {
                items.Add(templateCfg.Id, new TemplateCfg(templateCfg.Dats, templateCfg));
            }
        }

        #endregion

        #region Base Properties

        protected override byte Version {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType {
            get { return DatFileTypes.TemplatesDat; }
        }

        /// <summary>
        /// Reports dirty when the store's own flag is set or when any single template says it is
        /// dirty, so a template edited in place marks the store dirty without a call to SetItem. An
        /// empty store with a clear flag returns false.
        /// </summary>
        public override bool IsDirty {
            get {
                lock(synchObject) {
                    if(isDirty == true) {
                        return true;
                    }
                    foreach(var item in items.Values) {
                        if(item.IsDirty == true) {
                            return true;
                        }
                    }
                }
                
                return false;
            }            
        }

        /// <summary>
        /// Reads the base data first, then an Int32 count, then that many TemplateCfg records. This
        /// order must mirror SerializeOut. Add throws if the stream holds two records with the same
        /// id.
        /// </summary>
        protected override void SerializeIn(BinaryReader br) {
            lock(synchObject) {
                base.SerializeIn(br);

                // Clearing first makes the file the only source of entries; templates held only in
                // memory are lost.
                items.Clear();

                Int32 itemCount = br.ReadInt32();

                for(int i = 0; i < itemCount; i++) {
                    TemplateCfg templateCfg = new TemplateCfg(dats, br);
                    items.Add(templateCfg.Id, templateCfg);
                }
            }
        }

        /// <summary>
        /// Writes base data, then the count, then each template in dictionary enumeration order,
        /// matching what SerializeIn reads back.
        /// </summary>
        protected override void SerializeOut(BinaryWriter bw) {
            lock(synchObject) {
                base.SerializeOut(bw);

                bw.Write(items.Count);

                foreach(TemplateCfg templateCfg in items.Values) {
                    templateCfg.SerializeOut(bw);
                }

                // Only the store's own flag is reset here; IsDirty still returns true if a
                // template's own flag stays set after its SerializeOut.
                isDirty = false;
            }
        }

        #endregion

        #region General


        /// <summary>
        /// Name match ignores case, unlike GetItem(string) and the collision checks in SetItem,
        /// which use ==. With a stored "CPU", Contains("cpu") is true while GetItem("cpu") returns
        /// null.
        /// </summary>
        public bool Contains(string name) {
            lock(synchObject) {
                return items.Values.Where(i => string.Compare(i.Name, name, true) == 0).Count() > 0;
            }
        }

        /// <summary>
        /// Removes by the template's Id, not by reference. isDirty is set only if an entry was
        /// actually removed, yet Save still runs when save is true.
        /// </summary>
        public void DeleteItem(TemplateCfg templateCfg, bool save) {
            lock(synchObject) {
                if(items.Remove(templateCfg.Id)) {
                    isDirty = true;
                }
            }

            if(save == true) {
                Save();
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public TemplateCfg GetItem(uint id) {
            lock(synchObject) {
                if(items.ContainsKey(id)) {
                    return items[id];
                }
            }

            return null;
        }

        /// <summary>
        /// Results follow the order of ids; unknown ids are skipped, and an id listed twice yields
        /// the same template twice.
        /// </summary>
        public List<TemplateCfg> GetItems(List<uint> ids) {
            lock(synchObject) {
                List<TemplateCfg> templateCfgs = new List<TemplateCfg>();

                foreach(uint id in ids) {
                    if(items.ContainsKey(id)) {
                        templateCfgs.Add(items[id]);
                    }
                }

                return templateCfgs;
            }
        }

        /// <summary>
        /// Filters on the concrete template type held in BaseCfg.
        /// </summary>
        public List<TemplateCfg> GetItems(TemplateTypes type) {
            lock(synchObject) {
                return items.Values.Where(i => i.BaseCfg.Type == type).ToList();
            }
        }

        public List<TemplateCfg> GetItems(TemplateGroupCfg groupCfg, TemplateTypes type) {
            lock(synchObject) {
                var templateCfgs = from i in items.Values
                                   where i.GroupAssignmentsCfg.ContainsId(groupCfg.Id) && i.BaseCfg.Type == type
                                   select i;

                return templateCfgs.ToList();
            }
        }

        /// <summary>
        /// A template is added once per matching entry in types, so passing {Cpu, Cpu} returns each
        /// CPU template in the group twice.
        /// </summary>
        public List<TemplateCfg> GetItems(TemplateGroupCfg groupCfg, TemplateTypes[] types) {
            lock(synchObject) {
                List<TemplateCfg> templateCfgs = new List<TemplateCfg>();

                foreach(var templateCfg2 in from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupCfg.Id) select i) {
                    foreach(TemplateTypes type in types) {
                        if(templateCfg2.BaseCfg.Type == type) {
                            templateCfgs.Add(templateCfg2);
                        }
                    }
                }

                return templateCfgs;
            }
        }

        /// <summary>
        /// Reads through dats.TemplatesDat rather than this instance's dictionary and returns the
        /// first template of the type that the host is assigned to, in enumeration order, or null.
        /// </summary>
        public TemplateCfg GetItem(HostCfg hostCfg, TemplateTypes type) {
            lock(synchObject) {
                // The lock on synchObject is re-entrant, so GetItems can take it again when
                // dats.TemplatesDat is this same instance.
                List<TemplateCfg> templateCfgs = dats.TemplatesDat.GetItems(type);

                foreach(TemplateCfg templateCfg in templateCfgs) {
                    if(hostCfg.IsAssignedToTemplate(templateCfg) == true) {
                        return templateCfg;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Exact, case-sensitive name match; returns the first hit or null.
        /// </summary>
        public TemplateCfg GetItem(string name) {
            lock(synchObject) {
                foreach(TemplateCfg templateCfg in items.Values) {
                    if(templateCfg.Name == name) {
                        return templateCfg;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Passes a snapshot array so BaseNameCfg works on a fixed set of names.
        /// </summary>
        public string GetNextAvailableName(string name) {
            lock(synchObject) {
                return BaseNameCfg.GetNextAvailableName(items.Values.ToArray(), name);
            }
        }

        /// <summary>
        /// Returns a fresh list each call, so callers may change the list freely, but the
        /// TemplateCfg objects in it are the stored instances.
        /// </summary>
        public List<TemplateCfg> Items {
            get {
                lock(synchObject) {
                    return items.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Base-class hook for group membership; same filter as GetTemplateGroupItems, with each
        /// result cast to BasePkIdCfg.
        /// </summary>
        public override List<BasePkIdCfg> GetGroupItems(uint groupId) {
            lock(synchObject) {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) select i).Cast<BasePkIdCfg>().ToList();
            }
        }

        /// <summary>
        /// Templates whose group assignments contain groupId.
        /// </summary>
        public List<TemplateCfg> GetTemplateGroupItems(uint groupId) {
            lock(synchObject) {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) select i).ToList();
            }
        }

        /// <summary>
        /// Same membership filter, keyed by the group object's Id.
        /// </summary>
        public List<TemplateCfg> GetAssignedTemplates(TemplateGroupCfg groupCfg) {
            lock(synchObject) {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupCfg.Id) select i).ToList();
            }
        }

        /// <summary>
        /// Group membership and template type must both match.
        /// </summary>
        public List<TemplateCfg> GetTemplateGroupItems(uint groupId, TemplateTypes typeFilter) {
            lock(synchObject) {
                return (from i in items.Values where i.GroupAssignmentsCfg.ContainsId(groupId) && i.BaseCfg.Type == typeFilter select i).ToList();
            }
        }

        /// <summary>
        /// Takes no lock itself; the delegate takes it.
        /// </summary>
        public List<TemplateCfg> GetItems(TemplateGroupCfg groupCfg) {
            return GetTemplateGroupItems(groupCfg.Id);
        }

        /// <summary>
        /// Adds or replaces a template. A new template gets an id, and if its name (case-sensitive)
        /// matches a stored one, it takes that entry's id and replaces it instead of failing. An
        /// existing template is stored only if its id is already present, and it throws if another
        /// id holds the same name. The Dats back-reference is set in every case, and Save runs
        /// after the lock is released.
        /// </summary>
        public void SetItem(TemplateCfg cfg, bool save) {
            lock(synchObject) {
                if(cfg.IsNew == true) {
                    // Caps the store at Int32.MaxValue entries, the largest count the dictionary
                    // reports.
                    if(items.Count == Int32.MaxValue) {
                        throw new Exception("Maximum number of templates already in use.");
                    }

                    // Case-sensitive; adding a second new "CPU" template overwrites the stored
                    // "CPU" under its existing id.
                    var sameNameItems = from i in items where i.Value.Name == cfg.Name select i.Value;
                    if(sameNameItems.Count() > 0) {
                        TemplateCfg nameCollisionCfg = sameNameItems.First();
                        cfg.Id = nameCollisionCfg.Id;
                        items[nameCollisionCfg.Id] = cfg;
                    }
                    else {
                        // GetNextId is retried until it yields an id not already a key, so Add
                        // below cannot collide.
                        cfg.Id = GetNextId();
                        while(items.ContainsKey(cfg.Id)) {
                            cfg.Id = GetNextId();
                        }
                        items.Add(cfg.Id, cfg);
                    }

                    isDirty = true;                    
                }
                else {
                    // An existing template whose id is absent is ignored; isDirty stays unchanged
                    // and nothing is stored.
                    if(items.ContainsKey(cfg.Id)) {
                        // Validate that the name does not already exist
                        var templateCfgs = from i in items where i.Value.Name == cfg.Name && i.Value.Id != cfg.Id select i.Value;

                        if(templateCfgs.Count() > 0) {
                            throw new Exception(String.Format(Resources.STR_TEMPLATE_NAME_INUSE_ERROR, cfg.Name));
                        }

                        items[cfg.Id] = cfg;
                        isDirty = true;
                    }
                }

                // Runs for every call, including the ignored case above.
                cfg.Dats = dats;
            }

            if(save == true) {
                Save();
            }
        }

        /// <summary>
        /// Applies each template through SetItem without saving, then saves once. If one throws,
        /// the templates before it stay in the dictionary and nothing is saved.
        /// </summary>
        public void SetItems(List<TemplateCfg> cfgs, bool save) {
            lock(synchObject) {
                foreach(TemplateCfg cfg in cfgs) {
                    SetItem(cfg, false);
                }
            }

            if(save == true) {
                Save();
            }
        }

        /// <summary>
        /// Inserts or replaces by id with no name check, no change to isDirty and no Dats
        /// assignment, unlike SetItem.
        /// </summary>
        public void ReceivedSetResponse(TemplateCfg cfg) {
            lock(synchObject) {
                if(items.ContainsKey(cfg.Id)) {
                    items[cfg.Id] = cfg;
                }
                else {
                    items.Add(cfg.Id, cfg);
                }
            }
        }

        /// <summary>
        /// Returns the first stored template that IsEquivelent reports as matching, or null.
        /// </summary>
        public TemplateCfg GetEquivelent(TemplateCfg templateCfg) {
            lock(synchObject) {
                foreach(TemplateCfg currentCfg in items.Values) {
                    if(currentCfg.IsEquivelent(templateCfg) == true) {
                        return currentCfg;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Each template type present once, in order of first appearance during enumeration; an
        /// empty store gives an empty array.
        /// </summary>
        public TemplateTypes[] GetConfiguredTemplateTypes() {
            return items.Values.Select(i => i.BaseCfg.Type).Distinct().ToArray();
        }

        #endregion

        #region Host Cfg References - GetHostReferences() & RemoveReferences()

        /// <summary>
        /// Returns at most ten templates assigned to the host.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(HostCfg hostCfg) {

            lock(synchObject) {

                return items.Values.Where(i => i.IsHostAssigned(hostCfg.Id)).Take(10).ToList();
            }
        }

        #endregion

        #region Action Cfg - GetReferences() & RemoveReferences()

        /// <summary>
        /// At most ten templates whose BaseCfg references the action.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(ActionCfg actionCfg) {
            lock(synchObject) {
                return items.Values.Where(i => i.BaseCfg.References(actionCfg)).Take(10).ToList();
            }
        }

        /// <summary>
        /// Each action contributes up to ten templates, and the Contains check drops repeats, so
        /// three actions can return up to thirty distinct templates.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(List<ActionCfg> actionCfgs) {
            List<TemplateCfg> referencingCfgs = new List<TemplateCfg>();
            lock(synchObject) {
                foreach(ActionCfg actionCfg in actionCfgs) {
                    foreach(TemplateCfg templateCfg in
                        items.Values.Where(i => i.BaseCfg.References(actionCfg)).Take(10)) {
                        if(!referencingCfgs.Contains(templateCfg))
                            referencingCfgs.Add(templateCfg);
                    }
                }
            }

            return referencingCfgs;
        }

        /// <summary>
        /// Strips the action from every template and then always saves, even when no template
        /// referred to it.
        /// </summary>
        public void RemoveReferences(ActionCfg actionCfg) {
            lock(synchObject) {
                foreach(TemplateCfg templateCfg in items.Values) {
                    templateCfg.BaseCfg.RemoveReferences(actionCfg);
                }
            }

            Save();
        }

        /// <summary>
        /// Same removal for many actions under one lock, with the save left to the caller.
        /// </summary>
        public void RemoveReferences(List<ActionCfg> actionCfgs, bool save) {
            lock(synchObject) {
                foreach(ActionCfg actionCfg in actionCfgs) {
                    foreach(TemplateCfg templateCfg in items.Values) {
                        templateCfg.BaseCfg.RemoveReferences(actionCfg);
                    }
                }
            }

            if(save == true) {
                Save();
            }
        }

        #endregion

        #region Filter Cfg - GetReferences() & RemoveReferences()

        /// <summary>
        /// At most ten templates whose BaseCfg references the filter.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(FilterCfg filterCfg) {

            lock(synchObject) {

                return items.Values.Where(i => i.BaseCfg.References(filterCfg)).Take(10).ToList();
            }
        }

        /// <summary>
        /// Up to ten hits per filter, with repeats removed.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(List<FilterCfg> filterCfgs) {
            List<TemplateCfg> referencingCfgs = new List<TemplateCfg>();

            lock(synchObject) {

                foreach(FilterCfg filterCfg in filterCfgs) {

                    foreach(TemplateCfg templateCfg in
                        items.Values.Where(i => i.BaseCfg.References(filterCfg)).Take(10)) {

                        if(!referencingCfgs.Contains(templateCfg))
                            referencingCfgs.Add(templateCfg);
                    }
                }
            }

            return referencingCfgs;
        }

        /// <summary>
        /// Always saves after removal.
        /// </summary>
        public void RemoveReferences(FilterCfg filterCfg) {
            lock(synchObject) {
                foreach(TemplateCfg templateCfg in items.Values) {
                    templateCfg.BaseCfg.RemoveReferences(filterCfg);
                }
            }

            Save();
        }

        /// <summary>
        /// Saves only when save is true.
        /// </summary>
        public void RemoveReferences(List<FilterCfg> filterCfgs, bool save) {
            lock(synchObject) {
                foreach(FilterCfg filterCfg in filterCfgs) {
                    foreach(TemplateCfg templateCfg in items.Values) {
                        templateCfg.BaseCfg.RemoveReferences(filterCfg);
                    }
                }
            }

            if(save == true) {
                Save();
            }
        }

        #endregion

        #region Schedule Cfg - GetReferences() & RemoveReferences()

        /// <summary>
        /// Capped at ten; GetAllReferencingItems returns every match.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(ScheduleCfg scheduleCfg) {

            lock(synchObject) {

                return items.Values.Where(i => i.BaseCfg.References(scheduleCfg)).Take(10).ToList();
            }
        }

        /// <summary>
        /// Uncapped variant of the schedule lookup.
        /// </summary>
        public List<TemplateCfg> GetAllReferencingItems(ScheduleCfg scheduleCfg) {

            lock(synchObject) {

                return items.Values.Where(i => i.BaseCfg.References(scheduleCfg)).ToList();
            }
        }

        /// <summary>
        /// Up to ten hits per schedule, with repeats removed.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(List<ScheduleCfg> scheduleCfgs) {
            List<TemplateCfg> referencingCfgs = new List<TemplateCfg>();

            lock(synchObject) {

                foreach(ScheduleCfg scheduleCfg in scheduleCfgs) {

                    foreach(TemplateCfg templateCfg in
                        items.Values.Where(i => i.BaseCfg.References(scheduleCfg)).Take(10)) {

                        if(!referencingCfgs.Contains(templateCfg))
                            referencingCfgs.Add(templateCfg);
                    }
                }
            }

            return referencingCfgs;
        }

        /// <summary>
        /// Always saves after removal.
        /// </summary>
        public void RemoveReferences(ScheduleCfg scheduleCfg) {
            lock(synchObject) {
                foreach(TemplateCfg templateCfg in items.Values) {
                    templateCfg.BaseCfg.RemoveReferences(scheduleCfg);
                }
            }

            Save();
        }

        /// <summary>
        /// Saves only when save is true.
        /// </summary>
        public void RemoveReferences(List<ScheduleCfg> scheduleCfgs, bool save) {
            lock(synchObject) {
                foreach(ScheduleCfg scheduleCfg in scheduleCfgs) {
                    foreach(TemplateCfg templateCfg in items.Values) {
                        templateCfg.BaseCfg.RemoveReferences(scheduleCfg);
                    }
                }
            }

            if(save == true) {
                Save();
            }
        }

        #endregion

        #region Directory Service Cfg References - GetReferences() & RemoveReferences()

        /// <summary>
        /// At most ten templates referencing the directory service.
        /// </summary>
        public List<TemplateCfg> GetReferencingItems(DirectoryServiceCfg dsCfg) {

            lock(synchObject) {

                return items.Values.Where(i => i.BaseCfg.References(dsCfg)).Take(10).ToList();
            }
        }

        /// <summary>
        /// Strips the directory service from all templates and always saves.
        /// </summary>
        public void RemoveReferences(DirectoryServiceCfg dsCfg) {
            lock(synchObject) {
                foreach(TemplateCfg templateCfg in items.Values) {
                    templateCfg.BaseCfg.RemoveReferences(dsCfg);
                }
            }

            Save();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Stores the freshly built template only if no template has that exact name; otherwise it
        /// returns the stored one and drops the new one, so re-seeding never overwrites an existing
        /// template. Callers must use the returned instance for links and references, because only
        /// it carries the stored id.
        /// </summary>
        private TemplateCfg SetTemplate(TemplateCfg templateCfg) {
            TemplateCfg currentCfg = GetItem(templateCfg.Name);

            if(currentCfg == null) {
                // SetItem assigns the id but does not save; CreateDefaultObjects saves once at the
                // end.
                SetItem(templateCfg, false);
            }
            else {
                templateCfg = currentCfg;
            }

            return templateCfg;
        }

        /// <summary>
        /// Seeds the sample templates. Each one is built, given its type-specific base config by
        /// TemplateFactory, optionally wired to the "Display Message Box" action, put in the sample
        /// group, stored by name through SetTemplate, and for some, linked to the local host. Any
        /// exception is logged and swallowed, and templates already added stay in memory unsaved.
        /// </summary>
        public override void CreateDefaultObjects() {
            try {
                // The local host is found, or created and saved at once, by this machine's name.
                HostCfg localHost = dats.HostsDat.GetItem(System.Environment.MachineName);
                if(localHost == null) {
                    localHost = new HostCfg(dats, System.Environment.MachineName);
                    dats.HostsDat.SetItem(localHost, true);
                }

                TemplateGroupCfg sampleGroupCfg = dats.TemplateGroupsDat.GetItem("Sample Templates") as TemplateGroupCfg;

                if(sampleGroupCfg == null) {
                    sampleGroupCfg = new TemplateGroupCfg(dats, "Sample Templates");
                    dats.TemplateGroupsDat.AddItem(sampleGroupCfg, true);
                }

                // May be null, in which case every template below is created without message-box
                // actions.
                ActionCfg displayMessageActionCfg = dats.ActionsDat.GetItem("Display Message Box");

                TemplateCfg cfg = null;

                #region Const Templates

                //
                //  CPU
                //
                cfg = new TemplateCfg(dats);
                // CreateBaseCfg must run before any BaseCfg member is used, since every following
                // line reads cfg.BaseCfg.
                TemplateFactory.CreateBaseCfg(TemplateTypes.Cpu, cfg);
                cfg.Name = "CPU";

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                // Host assignment on the template and the separate record in HostTemplateLinksDat
                // are both made for host-bound samples.
                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                // Uses the instance returned by SetTemplate so the link carries the stored
                // template's id; the links are saved at the end.
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                //
                //  Memory
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Memory, cfg);
                cfg.Name = "Memory";

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                //
                //  DiskSpace
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.DiskSpace, cfg);
                cfg.Name = "Disk Space";

                // The cast relies on the factory building a DiskSpaceTemplateCfg for this type;
                // any other type would throw and land in the catch below.
                DiskSpaceTemplateCfg dsTemplateCfg = (DiskSpaceTemplateCfg)cfg.BaseCfg;

                if(displayMessageActionCfg != null) {
                    // Disk space has warning, critical and recovery action lists instead of the
                    // plain error list used above.
                    dsTemplateCfg.WarningActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    dsTemplateCfg.CriticalActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    dsTemplateCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                //
                //  Delete Temporary Files
                //
                cfg = new TemplateCfg(dats);
                // Gets no actions, only the host assignment and group.
                TemplateFactory.CreateBaseCfg(TemplateTypes.TempFiles, cfg);
                cfg.Name = "Delete Temporary Files";
                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                //
                // Ping
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, cfg);
                cfg.Name = "Ping";

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                // Ping, HTTP, Defrag and clock sync are placed in the group without a host
                // assignment or link.
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                //
                //  HTTP
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Http, cfg);
                cfg.Name = "HTTP";

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                //
                //  Defragment Disks
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Defrag, cfg);
                cfg.Name = "Defragment Disks";
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                //
                //  Sync Clock
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Ntp, cfg);
                cfg.Name = "Synchronize Clock";

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }
                
                // Only an error action is added here; there is no recovery action.
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);


                #endregion

                #region Disk-To-File Backup Templates

                //
                // Event Log File Backup
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.EventLogBackup, cfg);
                cfg.Name = "Event Log File Backup";

                EventLogBackupTemplateCfg elfTemplateCfg = (EventLogBackupTemplateCfg)cfg.BaseCfg;
                // Backs up the Application, System and Security event logs.
                elfTemplateCfg.AddLog("Application");
                elfTemplateCfg.AddLog("System");
                elfTemplateCfg.AddLog("Security");

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                //
                // Log Repository Retention Policy - must be set before the Event Log Consolidation template,
                //                                   which references it
                //
                cfg = new TemplateCfg(dats);
                // Must be stored before the consolidation templates below, which take its stored
                // instance as their retention policy.
                TemplateFactory.CreateBaseCfg(TemplateTypes.LogRepositoryRetentionPolicy, cfg);
                cfg.Name = "Log Repository Retention Policy";

                LogRepositoryRetentionPolicyTemplateCfg policyTemplateCfg = (LogRepositoryRetentionPolicyTemplateCfg)cfg.BaseCfg;

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                // Holds the stored instance (existing or newly added) so the policy references
                // below use the id that is actually kept.
                TemplateCfg retentionPolicyCfg = cfg;

                //
                //  EventLog Consolidation
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.EventLogConsolidation, cfg);
                cfg.Name = "Event Log Consolidation and Monitoring";

                EventLogConsolidationTemplateCfg elcTemplateCfg = (EventLogConsolidationTemplateCfg)cfg.BaseCfg;
                elcTemplateCfg.AddLog("Application");
                elcTemplateCfg.AddLog("System");
                elcTemplateCfg.AddLog("Security");

                // Every log just added (Application, System, Security) gets the same policy.
                foreach (var logCfg in elcTemplateCfg.LogCfgs)
                {
                    logCfg.SetRetentionPolicy(retentionPolicyCfg);
                }

                if (displayMessageActionCfg != null)
                {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                //
                // Syslog Consolidation
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.SyslogConsolidation, cfg);
                cfg.Name = "Syslog Consolidation";

                SyslogConsolidationTemplateCfg scTemplateCfg = (SyslogConsolidationTemplateCfg)cfg.BaseCfg;
                // Syslog consolidation shares the policy but, unlike the event-log version, is not
                // bound to the local host.
                scTemplateCfg.SetRetentionPolicy(retentionPolicyCfg);

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }
                
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                #endregion

                #region Event Log Monitor Templates

                //
                //  Account Lockout Monitor (Local Accounts)
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.AccountLockout, cfg);
                cfg.Name = "Account Lockout Monitor (Local Accounts)";

                AccountLockoutTemplateCfg alTemplateCfg = (AccountLockoutTemplateCfg)cfg.BaseCfg;

                if(displayMessageActionCfg != null) {
                    // Account-lockout templates add the message box to trigger, complete, recovery
                    // and error action lists.
                    alTemplateCfg.TriggerActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    alTemplateCfg.CompleteActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    alTemplateCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    alTemplateCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                //
                //  Account Lockout Monitor (Domain Accounts)
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.AccountLockout, cfg);
                cfg.Name = "Account Lockout Monitor (Domain Accounts)";

                alTemplateCfg = (AccountLockoutTemplateCfg)cfg.BaseCfg;

                // The only difference from the local-accounts template.
                alTemplateCfg.IsDomainMonitor = true;

                if(displayMessageActionCfg != null) {
                    alTemplateCfg.TriggerActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    alTemplateCfg.CompleteActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    alTemplateCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    alTemplateCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                //
                //  Account Lockout Monitor - EventLog
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.EventLogMonitor, cfg);
                cfg.Name = "Account Lockout Monitor (Event Log)";

                EventLogMonitorTemplateCfg elmTemplateCfg = (EventLogMonitorTemplateCfg)cfg.BaseCfg;
                // Security is the only log added, so it becomes LogCfgs[0] below.
                elmTemplateCfg.AddLog("Security");

                // First assignment pairs the "Account Locked Out" filter with the "Account Locked
                // Out Email" action; if either lookup fails, the assignment is still added without
                // it.
                EventLogFilterActionAssignmentCfg elFAA = new EventLogFilterActionAssignmentCfg(dats);

                FilterCfg filterCfg = dats.FiltersDat.GetItem("Account Locked Out");
                if(filterCfg != null) {
                    elFAA.FilterId = filterCfg.Id;
                }

                ActionCfg actionCfg = dats.ActionsDat.GetItem("Account Locked Out Email");
                if(actionCfg != null) {
                    elFAA.ActionIdsCfg.AddId(actionCfg.Id);
                }

                elmTemplateCfg.LogCfgs[0].FilterActionAssignmentCfgCollection.Add(elFAA);

                elFAA = new EventLogFilterActionAssignmentCfg(dats);
                // Second assignment uses the OK monitor state with the "Account Unlocked" filter
                // and no actions.
                elFAA.MonitorState = MonitorStates.OK;

                filterCfg = dats.FiltersDat.GetItem("Account Unlocked");
                if(filterCfg != null) {
                    elFAA.FilterId = filterCfg.Id;
                }

                elmTemplateCfg.LogCfgs[0].FilterActionAssignmentCfgCollection.Add(elFAA);

                if(displayMessageActionCfg != null) {
                    cfg.BaseCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);

                //
                // Windows SSL Certificate Expiration
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.WindowsSslCertExpiration, cfg);
                cfg.Name = "Windows SSL Certificate Expiration";

                if (displayMessageActionCfg != null) {
                    // The cast happens only when there is an action to add.
                    WindowsSslCertExpirationTemplateCfg wsceTemplateCfg = (WindowsSslCertExpirationTemplateCfg)cfg.BaseCfg;

                    wsceTemplateCfg.WarningActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    wsceTemplateCfg.CriticalActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    wsceTemplateCfg.RecoveryActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    wsceTemplateCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                // Linked to the local host through HostTemplateLinksDat, though no AssignHost call
                // is made on this template.
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                #endregion

                #region SNMP Templates

                //
                // SnmpTraps
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.SnmpTrap, cfg);
                cfg.Name = "SNMP Traps";

                if (displayMessageActionCfg != null) {
                    // SNMP traps use trigger and error action lists.
                    SnmpTrapTemplateCfg snmpTemplateCfg = (SnmpTrapTemplateCfg)cfg.BaseCfg;
                    snmpTemplateCfg.TriggerActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                    snmpTemplateCfg.ErrorActionsCfg.ActionIdsCfg.AddId(displayMessageActionCfg.Id);
                }

                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);
                cfg = SetTemplate(cfg);

                #endregion

                #region Add-Ons
                //
                // Server Manager Configuration File Backup
                //
                cfg = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.FileConsolidation, cfg);
                cfg.Name = "Server Manager Configuration File Backup";

                FileConsolidationTemplateCfg fileConsolidationCfg = (FileConsolidationTemplateCfg)cfg.BaseCfg;
                // Collects *.dat files from the common application data path into one compressed
                // zip in the default backup directory, with TargetMaxDays set to 30.
                fileConsolidationCfg.DirectoriesCfg.AddDirectory(FileSystemHelper.CommonApplicationDataPath);
                fileConsolidationCfg.AddMask("*.dat");
                fileConsolidationCfg.OutputDirectory = FileSystemHelper.DefaultBackupDirectory;
                fileConsolidationCfg.FileNameTag = "Server_Manager_Configuration_Backup_{DATE}_{TIME}";
                fileConsolidationCfg.Compress = true;
                fileConsolidationCfg.SingleZipFile = true;
                fileConsolidationCfg.TargetMaxDays = 30;

                cfg.AssignHost(localHost);
                cfg.GroupAssignmentsCfg.MoveGroup(sampleGroupCfg.Id);

                cfg = SetTemplate(cfg);
                dats.HostTemplateLinksDat.AddItem(localHost, cfg, false);

                #endregion

                // Saves through dats.TemplatesDat, then the host links, so the link records
                // written above with save false are persisted.
                if(dats.TemplatesDat != null) {
                    dats.TemplatesDat.Save();
                    dats.HostTemplateLinksDat.Save();
                }
            }
            catch(Exception ex) {
                // The message includes FileType so the log shows which store failed to seed.
                Logger.Log(Priority.Error, String.Format("Unable to initialize {0}.  {1}", FileType, ex.Message));
            }
        }

        /// <summary>
        /// Seeds only when the dictionary is empty, so an empty loaded file or a store with every
        /// template deleted gets the samples again.
        /// </summary>
        protected override void Initialize() {
            if(items.Count == 0) {
                CreateDefaultObjects();
            }
        }

        /// <summary>
        /// Seeding already saves both stores when it runs; these saves also cover the case where
        /// nothing was seeded.
        /// </summary>
        protected override void InitializeAndSave() {
            Initialize();

            Save();

            dats.HostTemplateLinksDat.Save();
        }

        #endregion
    }
}
