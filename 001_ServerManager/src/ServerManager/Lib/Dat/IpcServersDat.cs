using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Ipc;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// The client's saved service connections (ipcservers.dat, per user), keyed by id. One shared
    /// instance, built by CreateInstance at start; the static members read it.
    /// </summary>
    public class IpcServersDat : PkIdDat
    {
        private const byte VERSION_1 = 1;

        private static IpcServersDat instance;

        private Dictionary<uint, IpcServerCfg> items = new Dictionary<uint, IpcServerCfg>();

        private IpcServersDat() : base(null, "ipcservers.dat", false, true) { }

        public static void CreateInstance()
        {
            instance = new IpcServersDat();
        }

        public static IpcServersDat Instance
        {
            get { return instance; }
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.IpcServersDat; }
        }

        /// <summary>
        /// Dirty when the list changed or any connection in it was edited (a rename in the tree
        /// edits the stored connection itself).
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                {
                    return isDirty || items.Values.Any(i => i.IsDirty);
                }
            }
        }

        /// <summary>
        /// The stored connections (the same objects, in a new list).
        /// </summary>
        public static List<IpcServerCfg> Items
        {
            get
            {
                lock (instance.synchObject)
                {
                    return instance.items.Values.ToList();
                }
            }
        }

        public static IpcServerCfg GetItem(uint id)
        {
            lock (instance.synchObject)
            {
                IpcServerCfg cfg;
                return instance.items.TryGetValue(id, out cfg) ? cfg : null;
            }
        }

        /// <summary>
        /// Case-insensitive, as the other name lookups.
        /// </summary>
        public static bool Contains(string name)
        {
            lock (instance.synchObject)
            {
                return instance.items.Values.Any(i => string.Compare(i.Name, name, true) == 0);
            }
        }

        public static string GetNextAvailableName(string name)
        {
            lock (instance.synchObject)
            {
                return BaseNameCfg.GetNextAvailableName(instance.items.Values.ToArray(), name);
            }
        }

        /// <summary>
        /// Stores each connection under its id: a new one gets the next free id, a known one
        /// replaces the stored entry.
        /// </summary>
        public void SetItems(List<IpcServerCfg> cfgs, bool save)
        {
            lock (synchObject)
            {
                foreach (IpcServerCfg cfg in cfgs)
                {
                    if (cfg.IsNew || !items.ContainsKey(cfg.Id))
                    {
                        cfg.Id = GetNextId();
                        while (items.ContainsKey(cfg.Id))
                        {
                            cfg.Id = GetNextId();
                        }
                    }
                    items[cfg.Id] = cfg;
                    isDirty = true;
                }
            }

            if (save)
            {
                Save();
            }
        }

        public void DeleteItem(IpcServerCfg cfg, bool save)
        {
            lock (synchObject)
            {
                if (items.Remove(cfg.Id))
                {
                    isDirty = true;
                }
            }

            if (save)
            {
                Save();
            }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                base.SerializeIn(br);
                items.Clear();
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    IpcServerCfg cfg = new IpcServerCfg(br);
                    items.Add(cfg.Id, cfg);
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                base.SerializeOut(bw);
                bw.Write(items.Count);
                foreach (IpcServerCfg cfg in items.Values)
                {
                    cfg.SerializeOut(bw);
                }
            }
        }
    }
}
