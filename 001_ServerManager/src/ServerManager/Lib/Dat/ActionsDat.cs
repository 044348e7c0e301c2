/*
 * Holds action configurations keyed by their uint Id, writes them after the base class's
 * group-assignment data, and seeds a default set of groups, a local host and actions when the
 * store is empty. Most members take the synchObject lock around the dictionary; mutators set
 * isDirty and call Save outside the lock only when the caller passes save. Name lookups in
 * Contains and GetItem ignore case, while SetItem's duplicate checks compare names exactly.
 * CreateDefaultObjects relies on dats.ActionGroupsDat and dats.HostsDat already being available,
 * and it creates its groups before the actions that reference their Ids.
 */
namespace ServerManager.Lib.Dat
{
    using ServerManager.Lib.Actions;
    using ServerManager.Lib.Actions.Email;
    using ServerManager.Lib.Actions.EventLogEntry;
    using ServerManager.Lib.Actions.File;
    using ServerManager.Lib.Actions.MessageBox;
    using ServerManager.Lib.Actions.Sound;
    using ServerManager.Lib.Actions.Syslog;
    using ServerManager.Lib.Cfgs;
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.IO;
    using ServerManager.Lib.Ipc.Client;
    using ServerManager.Lib.Logging;
    using ServerManager.Lib.Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public class ActionsDat : BaseGroupAssignmentsDat
    {
        #region "Public Constants"

        /// <summary>
        /// Public so callers can find the default security email action by name through GetItem.
        /// </summary>
        public const string ACCOUNT_LOCKED_OUT_EMAIL = "Account Locked Out Email";

        #endregion

        #region "Private Constants"
        // 1 = Initial Version.
        private const byte VERSION_1 = 1;

        #endregion

        #region "Member Variables"

        /// <summary>
        /// Key always equals the value's Id, because SetItem assigns cfg.Id before inserting under
        /// it.
        /// </summary>
        private Dictionary<uint, ActionCfg> items = new Dictionary<uint, ActionCfg>();

        #endregion

        #region "Constructors"

        public ActionsDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public ActionsDat(Dats dats) : base(dats, "actions.dat") { }

        /// <summary>
        /// Deep copy: each action is rebuilt with its own Dats, so edits to the copy do not reach
        /// the source's ActionCfg objects.
        /// </summary>
        public ActionsDat(ActionsDat actionsDat) : base(actionsDat)
        {
            foreach (ActionCfg actionCfg in actionsDat.Items)
            {
                items.Add(actionCfg.Id, new ActionCfg(actionCfg.Dats, actionCfg));
            }
        }

        #endregion

        #region "Properties"

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.ActionsDat; }
        }

        /// <summary>
        /// The container counts as dirty when its own flag is set or when any single action reports
        /// a change, even if isDirty was never set here.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                {
                    if (isDirty)
                    {
                        return true;
                    }

                    foreach (ActionCfg actionCfg in items.Values)
                    {
                        if (actionCfg.IsDirty)
                        {
                            return true;
                        }
                    }

                    // Reached only when isDirty is false, so this returns false.
                    return isDirty;
                }
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Reads the base data, then an Int32 count, then that many action records; this order must
        /// mirror SerializeOut exactly.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                base.SerializeIn(br);

                // Clearing first makes a reload replace the contents instead of merging; a
                // repeated Id in the stream makes Add throw.
                items.Clear();
                int numActions = br.ReadInt32();

                for (int i = 0; i < numActions; ++i)
                {
                    ActionCfg actionCfg = new ActionCfg(dats, br);
                    items.Add(actionCfg.Id, actionCfg);
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                base.SerializeOut(bw);

                // items.Count is an int, which matches the ReadInt32 in SerializeIn.
                bw.Write(items.Count);
                foreach (ActionCfg actionCfg in items.Values)
                {
                    actionCfg.SerializeOut(bw);
                }
            }
        }

        public bool Contains(string name)
        {
            lock (synchObject)
            {
                // Case-insensitive, so "email alert" matches an action named "Email Alert".
                return (items.Values.Where(i => string.Compare(i.Name, name, true) == 0).Count() > 0);
            }
        }

        /// <summary>
        /// An unknown id leaves isDirty unchanged, but Save still runs when save is true.
        /// </summary>
        public void DeleteItem(uint id, bool save)
        {
            lock (synchObject)
            {
                if (items.Remove(id))
                {
                    isDirty = true;
                }
            }

            if (save)
            {
                Save();
            }
        }
        
        /// <summary>
        /// Entries are matched by Id only; any that are not stored are skipped.
        /// </summary>
        public void DeleteItems(List<ActionCfg> actionCfgs, bool save)
        {
            lock (synchObject)
            {
                foreach(ActionCfg actionCfg in actionCfgs)
                {
                    if (items.Remove(actionCfg.Id))
                    {
                        isDirty = true;
                    }
                }
            }

            if (save)
            {
                Save();
            }
        }

        public override List<BasePkIdCfg> GetGroupItems(uint groupId)
        {
            lock (synchObject)
            {
                // Pairs every action with each of its group ids and keeps the pairs whose id
                // equals groupId, so an action whose Ids holds groupId twice is returned twice.
                return (from a in (from actionCfg in items.Values
                                   from i in actionCfg.GroupAssignmentsCfg.Ids
                                   select new { a = actionCfg, b = i })
                        where a.b == groupId
                        select a.a).ToList<BasePkIdCfg>();
            }
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown id.
        /// </summary>
        public ActionCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                if (items.ContainsKey(id))
                {
                    return items[id];
                }

                return null;
            }
        }

        public ActionCfg GetItem(string name)
        {
            lock (synchObject)
            {
                // Returns the first case-insensitive match in dictionary order, or null.
                IEnumerable<ActionCfg> selectedItems = items.Values.Where(a => string.Compare(a.Name, name, true) == 0);
                return (selectedItems.Count() > 0) ? selectedItems.First() : null;
            }
        }

        public List<ActionCfg> GetItems(ActionGroupCfg groupCfg)
        {
            lock (synchObject)
            {
                // groupCfg is dereferenced, so it must not be null.
                return items.Values.Where(a => a.GroupAssignmentsCfg.ContainsId(groupCfg.Id)).ToList<ActionCfg>();
            }
        }

        public string GetNextAvailableName(string name)
        {
            lock (synchObject)
            {
                // Works on an array snapshot taken under the lock, so concurrent edits cannot
                // change the set during the name search.
                return BaseNameCfg.GetNextAvailableName(items.Values.ToArray<ActionCfg>(), name);
            }
        }

        public List<ActionCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // The returned list is new, but it holds the stored ActionCfg objects
                    // themselves.
                    return items.Values.ToList<ActionCfg>();
                }
            }
        }

        /// <summary>
        /// New configs are inserted or replace a same-named entry; existing configs are updated
        /// only when their Id is already stored. In every branch cfg.Dats is then set to this
        /// store's dats.
        /// </summary>
        public void SetItem(ActionCfg cfg, bool save)
        {
            lock (synchObject)
            {
                if (cfg.IsNew)
                {
                    // The cap of 65535 applies only to new items, checked before any insert.
                    if (items.Count == ushort.MaxValue)
                    {
                        throw new Exception("Maximum number of actions already in use.");
                    }

                    // See if there is an existing action with the same name.
                    IEnumerable<ActionCfg> selectedItems = items.Where(i => i.Value.Name == cfg.Name).Select(i => i.Value);

                    if (selectedItems.Count() > 0)
                    {
                        ActionCfg sItem = selectedItems.First();
                        cfg.Id = sItem.Id;
                        items[sItem.Id] = cfg;
                    }
                    else
                    {
                        // Ensure id is unique.
                        cfg.Id = GetNextId();
                        while (items.ContainsKey(cfg.Id))
                        {
                            cfg.Id = GetNextId();
                        }
                        
                        items.Add(cfg.Id, cfg);
                    }

                    isDirty = true;
                }
                else
                {
                    // A non-new cfg whose Id is not stored is ignored: no insert and no dirty
                    // flag.
                    if (items.ContainsKey(cfg.Id))
                    {
                        // Renaming an action to another action's exact name throws; names that
                        // differ only in case pass this check.
                        if (items.Where(i => (i.Value.Name == cfg.Name) && (i.Value.Id != cfg.Id)).Select(i => i.Value).Count() > 0)
                        {
                            throw new Exception(string.Format(Resources.STR_ACTION_NAME_INUSE_ERROR, cfg.Name));
                        }
                        
                        items[cfg.Id] = cfg;
                        isDirty = true;
                    }
                }

                cfg.Dats = dats;
            }

            if (save)
            {
                Save();
            }
        }

        /// <summary>
        /// Linear scan that returns the first stored action for which IsEquivelent holds, or null.
        /// </summary>
        public ActionCfg GetEquivelent(ActionCfg actionCfg)
        {
            lock (synchObject)
            {
                foreach (ActionCfg ac in items.Values)
                {
                    if (ac.IsEquivelent(actionCfg))
                    {
                        return ac;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reuses a group found by name, otherwise adds a new one without saving;
        /// CreateDefaultObjects saves the groups once at the end.
        /// </summary>
        private ActionGroupCfg CreateGroupCfg(string name)
        {
            ActionGroupCfg actionGroupCfg = dats.ActionGroupsDat.GetItem(name) as ActionGroupCfg;
            if (actionGroupCfg == null)
            {
                actionGroupCfg = new ActionGroupCfg(dats, name);
                dats.ActionGroupsDat.AddItem(actionGroupCfg, false);
            }

            return actionGroupCfg;
        }

        private ActionCfg AddAction(ActionTypes type, ActionGroupCfg groupCfg)
        {
            // This throwaway config exists only to read the type's DefaultName.
            ActionCfg actionCfg = new ActionCfg(dats, type, groupCfg.Id);
            return AddAction(type, groupCfg, actionCfg.BaseCfg.DefaultName);
        }

        private ActionCfg AddAction(ActionTypes type, ActionGroupCfg groupCfg, string name)
        {
            ActionCfg actionCfg = new ActionCfg(dats, type, groupCfg.Id);
            actionCfg.Name = name;
            return SetAction(actionCfg);
        }

        /// <summary>
        /// If an action with that name exists, ignoring case, it is returned and the passed config
        /// is discarded. Rerunning the defaults therefore adds no duplicates, but any changes a
        /// caller makes to the returned object apply to the existing action.
        /// </summary>
        private ActionCfg SetAction(ActionCfg actionCfg)
        {
            ActionCfg tActionCfg = GetItem(actionCfg.Name);
            if (tActionCfg == null)
            {
                SetItem(actionCfg, false);
            }
            else
            {
                actionCfg = tActionCfg;
            }

            return actionCfg;
        }

        /// <summary>
        /// Creates the six groups, ensures a host entry for this machine, then adds the default
        /// actions. Any exception is logged and swallowed, which can leave only part of the set
        /// created.
        /// </summary>
        public override void CreateDefaultObjects()
        {
            try
            {
                ActionGroupCfg emailGroup = CreateGroupCfg("Email");
                ActionGroupCfg saveToFileGroup = CreateGroupCfg("Save To File");
                ActionGroupCfg desktopGroup = CreateGroupCfg("Desktop");
                ActionGroupCfg logGroup = CreateGroupCfg("Log");
                ActionGroupCfg miscGroup = CreateGroupCfg("Misc");
                ActionGroupCfg securityGroup = CreateGroupCfg("Security");

                // The local host is looked up by machine name; if it is missing it is created and
                // saved immediately, because the Sound and MessageBox actions are bound to it.
                HostCfg hostCfg = dats.HostsDat.GetItem(System.Environment.MachineName);
                if (hostCfg == null)
                {
                    hostCfg = new HostCfg(dats, System.Environment.MachineName);
                    dats.HostsDat.SetItem(hostCfg, true);
                }

                AddAction(ActionTypes.Email, emailGroup);
                // This variant and the next two are fully configured before SetAction, so an
                // existing action with the same name keeps its own settings.
                ActionCfg actionCfg = new ActionCfg(dats, ActionTypes.Email, emailGroup.Id);
                actionCfg.Name = actionCfg.BaseCfg.DefaultName + " (Text)";
                ((EmailCfg)(actionCfg.BaseCfg)).EmailType = EmailTypes.Text;
                SetAction(actionCfg);

                actionCfg = new ActionCfg(dats, ActionTypes.Email, emailGroup.Id);
                actionCfg.Name = actionCfg.BaseCfg.DefaultName + " (PDF)";
                EmailCfg emailCfg = ((EmailCfg)(actionCfg.BaseCfg));
                emailCfg.EmailType = EmailTypes.Attachment;
                emailCfg.FileType = FileTypes.PDF;
                SetAction(actionCfg);

                actionCfg = new ActionCfg(dats, ActionTypes.Email, securityGroup.Id);
                actionCfg.Name = ACCOUNT_LOCKED_OUT_EMAIL;
                ((EmailCfg)(actionCfg.BaseCfg)).Subject = "Account Locked Out:  {USER}";
                SetAction(actionCfg);

                actionCfg = AddAction(ActionTypes.Sound, desktopGroup);
                ((SoundCfg)(actionCfg.BaseCfg)).AddHost(hostCfg);
                // Its sample sound ships beside the programs and is played from the data folder.
                string shippedWav = FileSystemHelper.InstallDirectory + @"\Sounds\alert.wav", alertWav = SoundCfg.SoundDataPath + @"\alert.wav";
                // Copies only when the shipped file exists and no copy is in place, so an existing
                // alert.wav in the data folder is never overwritten.
                if (System.IO.File.Exists(shippedWav) && !System.IO.File.Exists(alertWav)) { Directory.CreateDirectory(SoundCfg.SoundDataPath); System.IO.File.Copy(shippedWav, alertWav); }

                actionCfg = AddAction(ActionTypes.MessageBox, desktopGroup);
                MessageBoxCfg msgBoxCfg = ((MessageBoxCfg)(actionCfg.BaseCfg));
                msgBoxCfg.AddHost(hostCfg);
                msgBoxCfg.Icon = MessageBoxIcon.Information;

                // The HTML action keeps its type's defaults; actionCfg is immediately reassigned.
                actionCfg = AddAction(ActionTypes.File, saveToFileGroup, "Save to HTML File");
                actionCfg = AddAction(ActionTypes.File, saveToFileGroup, "Save to PDF File");
                ((FileCfg)(actionCfg.BaseCfg)).SetDefaultPdfFileName();
                actionCfg = AddAction(ActionTypes.File, saveToFileGroup, "Append to CSV File");
                ((FileCfg)(actionCfg.BaseCfg)).SaveOptions = SaveOptions.APPEND;
                ((FileCfg)(actionCfg.BaseCfg)).SetDefaultCsvFileName();

                actionCfg = AddAction(ActionTypes.File, saveToFileGroup, "Save to Text File");
                ((FileCfg)(actionCfg.BaseCfg)).SetDefaultTxtFileName();

                actionCfg = AddAction(ActionTypes.Syslog, logGroup, "Event Log to Syslog");
                ((SyslogCfg)(actionCfg.BaseCfg)).Message = "{ENTRY}";

                actionCfg = AddAction(ActionTypes.Syslog, logGroup, "Event Log to Customizable Syslog");
                ((SyslogCfg)(actionCfg.BaseCfg)).Message = "<ITEM>'{HOST}' '{LOG}' '{LEVEL}' '{DATE}' '{TIME}' '{SOURCE}' '{EVENT}' '{CATEGORY}' '{USER}' '{MESSAGE}' '{DATA}'</ITEM>";

                actionCfg = AddAction(ActionTypes.Syslog, logGroup, "Text Log to Syslog");
                SyslogCfg syslogCfg = ((SyslogCfg)(actionCfg.BaseCfg));
                syslogCfg.Priority = Priority.Info;
                syslogCfg.Message = "<ITEM>{MESSAGE}</ITEM>";

                actionCfg = AddAction(ActionTypes.EventLog, logGroup, "Text Log to Application Event Log");
                EventLogEntryCfg eventLogEntryCfg = ((EventLogEntryCfg)(actionCfg.BaseCfg));
                eventLogEntryCfg.EntryType = EventLogEntryType.Information;
                eventLogEntryCfg.Message = "<ITEM>{MESSAGE}</ITEM>";

                // These two get their type's default names.
                AddAction(ActionTypes.Syslog, logGroup);
                AddAction(ActionTypes.EventLog, logGroup);


                // Groups are saved before actions, and the actions are saved through
                // dats.ActionsDat only when it is set.
                dats.ActionGroupsDat.Save();
                if (dats.ActionsDat != null)
                {
                    dats.ActionsDat.Save();
                }
            }
            catch (Exception e1)
            {
                // Logs the FileType so the message shows which store failed to seed.
                Logger.Log(Priority.Error, string.Format("Unable to initialize {0}.  {1}", FileType, e1.Message));
            }
        }

        protected override void Initialize()
        {
            // Seeding depends only on the item count, so a store emptied by deletions is seeded
            // again the next time Initialize runs.
            if (items.Count == 0)
            {
                CreateDefaultObjects();
            }
        }

        /// <summary>
        /// Save runs whether or not seeding happened.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();
            Save();
        }

        #endregion
    }
}
