/*
 * Keeps a keyed set of group configurations that form a tree through parent ids, reads and writes
 * it as a versioned binary record, and guards it with a shared lock. SerializeIn reads a 16-bit
 * count of groups built by the subclass's CreateGroupCfg, then sends any group whose parent chain
 * is broken or circular to the root. AddItem and SetItem reject a name already used by a sibling,
 * ignoring case, and mark the set dirty; AddItem also gives the group a new id from GetNextId. Id
 * 0 stands for the root, which GetItem and GetItems build on demand through CreateRootGroupCfg
 * rather than look up. DeleteItem removes a group's descendants before the group itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    public abstract class BaseGroupsDat : PkIdDat
    {
        private const byte VERSION_1 = 1;
        
        /// <summary>
        /// Keyed by each group's Id; most members below touch it only while holding synchObject.
        /// </summary>
        protected Dictionary<uint, BaseGroupCfg> items = new Dictionary<uint, BaseGroupCfg>();

        /// <summary>
        /// Called once per stored group during SerializeIn and must read exactly the bytes that
        /// group's SerializeOut wrote, or every later group is misread.
        /// </summary>
        protected abstract BaseGroupCfg CreateGroupCfg(BinaryReader br);
        public abstract BaseGroupCfg CreateRootGroupCfg();

        protected BaseGroupsDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        protected BaseGroupsDat(Dats dats, string fileName)
            : base(dats, fileName)
        {
        }

        protected BaseGroupsDat(Dats dats, string fileName, bool isCommon)
            : base(dats, fileName, isCommon)
        {
        }

        protected BaseGroupsDat(BaseGroupsDat baseGroupDat)
            : base(baseGroupDat)
        {
        }

        protected BaseGroupsDat(Dats dats, string fileName, bool isCommon, bool watch, bool isFullPath)
            : base(dats, fileName, isCommon, watch, isFullPath)
        {
        }

        protected BaseGroupsDat(Dats dats, BinaryReader br)
            : base(dats, br)
        {
        }

        protected override byte Version
        {
            get
            {
                return VERSION_1;
            }
        }

        /// <summary>
        /// Also reports dirty when any single group does, so edits made directly on a group object
        /// still lead to a save.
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

                    foreach (BaseGroupCfg groupCfg in items.Values)
                    {
                        if (groupCfg.IsDirty)
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
        }

		protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                base.SerializeIn(br);

                // The count is 16-bit, matching the write in SerializeOut and the 65535 cap in
                // AddItem.
                var count = br.ReadUInt16();

                // Cleared so a reload replaces the content instead of merging into it; a duplicate
                // id in the stream makes Add throw.
                items.Clear();

                for (var i = 0; i < count; i++)
                {
                    BaseGroupCfg item = CreateGroupCfg(br);
                    items.Add(item.Id, item);
                }

                // Runs only after every group is loaded, so a parent stored later in the stream is
                // still found. For A (parent B) and B (parent A), checking A visits B, then A,
                // then B again, so A is reset to 0; B then sees A ending at 0 and stays.
                foreach (var cfg in items.Values)
                {
                    var cfgs = new List<BaseGroupCfg>();
                    if (!IsParentCfgValid(cfg, cfgs))
                    {
                        cfg.ParentId = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the chain, adding each parent to tmp; false on a self-parent, a missing parent
        /// or a parent seen twice (a cycle), true on reaching 0.
        /// </summary>
        bool IsParentCfgValid(BaseGroupCfg cfg, List<BaseGroupCfg> tmp)
        {
            if (cfg.ParentId == 0)
            {
                return true;
            }

            if (cfg.ParentId == cfg.Id)
            {
                return false;
            }

            if (!items.ContainsKey(cfg.ParentId))
            {
                return false;
            }

            var parent = items[cfg.ParentId];
            if (tmp.Contains(parent))
            {
                return false;
            }

            tmp.Add(parent);

            return IsParentCfgValid(parent, tmp);
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                base.SerializeOut(bw);
                bw.Write((UInt16)items.Count);

                foreach (var cfg in items.Values)
                {
                    cfg.SerializeOut(bw);
                }
            }
        }

        public void AddItem(BaseGroupCfg cfg, bool save)
        {
            lock (synchObject)
            {
                // 65535 is the largest count the UInt16 written by SerializeOut can hold.
                if (items.Count == 65535)
                {
                    throw new Exception("Maximum number of groups already in use.");
                }

                if (items.Values
                    .Where(i => i.ParentId == cfg.ParentId &&
                        string.Compare(i.Name, cfg.Name, true) == 0).Count() > 0)
                {
                    throw new Exception("The group already exists.");
                }

                // The id is taken only after both checks pass.
                cfg.Id = GetNextId();
                items.Add(cfg.Id, cfg);
                isDirty = true;
            }

            // Saving happens outside the lock.
            if (save)
            {
                this.Save();
            }
        }

        /// <summary>
        /// A new group goes through AddItem; an existing one replaces the stored object. If the id
        /// isn't stored, nothing is added, though Dats is still set on the group.
        /// </summary>
        public void SetItem(BaseGroupCfg cfg, bool save)
        {
            if (cfg.IsNew)
            {
                AddItem(cfg, save);
                return;
            }

            lock (synchObject)
            {
                if (items.ContainsKey(cfg.Id))
                {
                    if (items.Values
                        .Where(i => i.Id != cfg.Id && i.ParentId == cfg.ParentId &&
                            string.Compare(i.Name, cfg.Name, true) == 0).Count() > 0)
                    {
                        throw new Exception("The updated group name is already in use.");
                    }

                    items[cfg.Id] = cfg;
                    isDirty = true;
                }

                cfg.Dats = this.dats;
            }

            if (save)
            {
                this.Save();
            }
        }

        public List<BaseGroupCfg> Items
        {
            get
            {
                lock (synchObject)
                {
                    // Returns a new list so callers can iterate without the lock; the group
                    // objects in it are shared, not copies.
                    return items.Values.Select(i => i).ToList();
                }
            }
        }

        public BaseGroupCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                // Each call for id 0 returns a freshly built root object.
                if (id == 0)
                {
                    return CreateRootGroupCfg();
                }

                if (items.ContainsKey(id))
                {
                    return items[id];
                }

                return null;
            }
        }

        public BaseGroupCfg GetItem(string name)
        {
            lock (synchObject)
            {
                // Matches by name under any parent and returns the first hit in dictionary order.
                foreach (var cfg in items.Values)
                {
                    if (string.Compare(cfg.Name, name, true) == 0)
                    {
                        return cfg;
                    }
                }

                return null;
            }
        }

        public BaseGroupCfg GetItem(uint parentId, string name)
        {
            lock (synchObject)
            {
                foreach (BaseGroupCfg cfg in items.Values)
                {
                    if ((cfg.ParentId == parentId) && (string.Compare(cfg.Name, name, true) == 0))
                    {
                        return cfg;
                    }
                }

                return null;
            }
        }

        public List<BaseGroupCfg> GetItems(List<uint> ids)
        {
            lock (synchObject)
            {
                var l = new List<BaseGroupCfg>();
                // Unknown ids are skipped, so the result can be shorter than ids.
                foreach (uint id in ids)
                {
                    if (id == 0)
                    {
                        l.Add(CreateRootGroupCfg());
                    }
                    else if (items.ContainsKey(id))
                    {
                        l.Add(items[id]);
                    }
                }

                return l;
            }
        }

        public List<BaseGroupCfg> GetChildren(uint id) {
            // Takes no lock, unlike the other readers; children come back sorted by Name.
            return items.Values.Where( i => i.ParentId == id).OrderBy(i => i.Name).ToList();
        }

        public void DeleteItem(BaseGroupCfg groupCfg, bool save)
        {
            lock (synchObject)
            {
                // Descendants are removed first through Children; the nested calls pass false so
                // at most one save happens, at the end. The lock is re-entrant, so the recursion
                // does not block itself.
                foreach (var cfg in groupCfg.Children)
                {
                    DeleteItem(cfg, false);
                }

                if (items.Remove(groupCfg.Id))
                {
                    isDirty = true;
                }
            }

            if (save)
            {
                this.Save();
            }
        }

        public void DeleteItems(List<BaseGroupCfg> groupCfgs)
        {
            lock (synchObject)
            {
                // Unlike DeleteItem, children of the listed groups are left in place.
                foreach (BaseGroupCfg cfg in groupCfgs)
                {
                    if (items.Remove(cfg.Id))
                    {
                        isDirty = true;
                    }
                }
            }
            // Always saves, even when nothing was removed.
            this.Save();
        }
    }
}
