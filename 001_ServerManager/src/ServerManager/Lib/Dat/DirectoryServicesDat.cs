/*
 * Keeps the persisted directory service configurations in a dictionary keyed by numeric id, stored
 * in "directoryservices.dat" through the PkIdDat base. Every read and write of the dictionary
 * happens under the base class's synchObject lock, while Save is called only after the lock is
 * released. SetItem gives new entries ids and folds a new entry onto an existing one with the same
 * connection string. SerializeIn and SerializeOut read and write a count-prefixed list after the
 * base fields. GetDefaultDirectoryEntry turns the stored configurations into an LDAP
 * DirectoryEntry, or falls back to rootDSE discovery when none are stored.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
namespace ServerManager.Lib.Dat
{
//- Classes -----------------------------------------------------------------
    //-------------------------------------------------------------------------
    public class DirectoryServicesDat : PkIdDat
    {
    //- Constants -----------------------------------------------------------
        private const byte              VERSION_1                   = 1;
    //- Fields --------------------------------------------------------------    
        private Dictionary<uint, DirectoryServiceCfg>           items                                   = new Dictionary<uint, DirectoryServiceCfg>();
    //- Constructors --------------------------------------------------------
        //---------------------------------------------------------------------
        public DirectoryServicesDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public DirectoryServicesDat(Dats dats)
            : base(dats, "directoryservices.dat")
        {
        }
        //---------------------------------------------------------------------
        public DirectoryServicesDat(DirectoryServicesDat directoryServicesDat)
            : base(directoryServicesDat)
        {
            // Rebuilds the dictionary from the source's Items snapshot, which is taken under the
            // source's lock. A new DirectoryServiceCfg is constructed from each entry, so this
            // instance holds its own objects rather than the source's instances.
            foreach (DirectoryServiceCfg cfg in directoryServicesDat.Items)
            {
                items.Add(cfg.Id, new DirectoryServiceCfg(cfg));
            }
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        protected override byte Version
        {
            get { return VERSION_1; }
        }
        /// <summary>
        /// This DAT FileType.
        /// </summary>
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.DirectoryServicesDat; }
        }
        /// <summary>
        /// Get whether data has been changed but not saved.
        /// </summary>
        public override bool IsDirty
        {
            // True when this container's own flag is set by an add, replace or delete, or when any
            // stored configuration reports its own changes. Edits made directly on an object
            // returned by GetItem or Items therefore also count as unsaved.
            get
            {
                lock (synchObject)
                {
                    if (isDirty)
                    {
                        return true;
                    }
                    foreach (DirectoryServiceCfg cfg in items.Values)
                    {
                        if (cfg.IsDirty)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        /// <summary>
        /// Inputs data from the BinaryReader.
        /// </summary>
        /// <param name="br">BinaryReader.</param>
        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                // Base fields are read first, then an Int32 count, then that many configurations;
                // this order must match SerializeOut exactly.
                base.SerializeIn(br);
                // Clearing first makes a load replace any previously held items rather than merge
                // with them. Dictionary.Add below throws if the stream holds two entries with the
                // same Id.
                items.Clear();
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    DirectoryServiceCfg cfg = new DirectoryServiceCfg(br);
                    items.Add(cfg.Id, cfg);
                }
            }
        }
        /// <summary>
        /// Outputs data to the bw BinaryWriter.
        /// </summary>
        /// <param name="bw">BinaryWriter.</param>
        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                // Writes the mirror of SerializeIn: base fields, the Int32 item count, then each
                // configuration in dictionary enumeration order.
                base.SerializeOut(bw);
                bw.Write(items.Count);
                foreach (DirectoryServiceCfg cfg in items.Values)
                {
                    cfg.SerializeOut(bw);
                }
            }
        }
        //---------------------------------------------------------------------
        public bool Contains(string connectionString)
        {
            lock (synchObject)
            {
                return (from i in items where string.Compare(i.Value.ConnectionString, connectionString, true) == 0 select i.Value).Count() > 0;
            }
        }
        //---------------------------------------------------------------------
        public void DeleteItem(DirectoryServiceCfg cfg)
        {
            lock (synchObject)
            {
                // An unknown id leaves both the dictionary and the dirty flag untouched. Save
                // below is still called either way, after the lock is released.
                if (items.ContainsKey(cfg.Id))
                {
                    items.Remove(cfg.Id);
                    isDirty = true;
                }
            }
            Save();
        }
        //---------------------------------------------------------------------
        public DirectoryServiceCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                // Returns the stored instance, not a copy, so changes made to it show up in
                // IsDirty. Returns null for an unknown id.
                if (items.ContainsKey(id))
                {
                    return items[id];
                }
                return null;
            }
        }
        //---------------------------------------------------------------------
        public DirectoryServiceCfg GetItem(string connectionString)
        {
            lock (synchObject)
            {
                // Uses the same case-insensitive connection string match as Contains. If several
                // entries match, the first in dictionary enumeration order is returned; if none
                // match, null is returned.
                IEnumerable<DirectoryServiceCfg> dsCfgs = from i in items where string.Compare(i.Value.ConnectionString, connectionString, true) == 0 select i.Value;
                return dsCfgs.Count() > 0 ? dsCfgs.First() : null;
            }
        }
        //---------------------------------------------------------------------
        public List<DirectoryServiceCfg> Items
        {
            // Builds a new list on every call, sorted by Host, that holds the stored instances
            // themselves. Adding to or removing from the returned list does not change this
            // container.
            get { lock (synchObject) return (from i in items orderby i.Value.Host select i.Value).ToList(); }
        }
        //---------------------------------------------------------------------
        public void SetItem(DirectoryServiceCfg cfg, bool save)
        {
            lock (synchObject)
            {
                // New configurations are capped at ushort.MaxValue (65535) entries, and the cap is
                // checked before any id is assigned.
                if (cfg.IsNew)
                {
                    if (items.Count == ushort.MaxValue)
                    {
                        throw new Exception("Maximum number of directory service configurations already in use.");
                    }
                    // A new configuration whose connection string matches a stored one, ignoring
                    // case, takes over that entry's id and replaces it, so the count does not
                    // grow. For example, a new cfg whose connection string is already stored under
                    // id 7 gets cfg.Id = 7 and overwrites that slot.
                    IEnumerable<DirectoryServiceCfg> dsCfgs = from i in items where string.Compare(i.Value.ConnectionString, cfg.ConnectionString, true) == 0 select i.Value;
                    if (dsCfgs.Count() > 0)
                    {
                        DirectoryServiceCfg exCfg = dsCfgs.First();
                        cfg.Id = exCfg.Id;
                        items[exCfg.Id] = cfg;
                    }
                    else
                    {
                        // Otherwise ids come from the base GetNextId and are retried until one is
                        // not already a key, so ids already taken by loaded entries are skipped.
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
                    // A configuration that is not new is stored only if its id is already present.
                    // An unknown id is ignored without error and without marking the container
                    // dirty.
                    if (items.ContainsKey(cfg.Id))
                    {
                        items[cfg.Id] = cfg;
                        isDirty = true;
                    }
                }
            }
            // Saving happens outside the lock and only when requested, so callers can make several
            // SetItem calls and then one Save.
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public DirectoryServiceCfg GetEquivelent(DirectoryServiceCfg directoryServiceCfg)
        {
            lock (synchObject)
            {
                foreach (DirectoryServiceCfg cfg in items.Values)
                {
                    // Matching uses whatever DirectoryServiceCfg.Equals defines. The stored
                    // instance is returned, or null when nothing matches.
                    if (cfg.Equals(directoryServiceCfg))
                    {
                        return cfg;
                    }
                }
                return null;
            }
        }
        //---------------------------------------------------------------------
        public DirectoryEntry GetDefaultDirectoryEntry(IStatus observer)
        {
            DirectoryServiceCfg dsCfg;
            // Convenience overload that discards the chosen configuration.
            return GetDefaultDirectoryEntry(observer, out dsCfg);
        }
        //---------------------------------------------------------------------
        public DirectoryEntry GetDefaultDirectoryEntry(IStatus observer, out DirectoryServiceCfg dsCfg)
        {
            dsCfg = null;
            DirectoryEntry entry = null;
            lock (synchObject)
            {
                // With no stored configurations, the observer (if one is given) is told that
                // discovery is starting and a rootDSE entry is returned. dsCfg stays null in that
                // case, so callers of the out overload must check it.
                if (items.Count == 0)
                {
                    if (observer != null)
                    {
                        observer.Status(Priority.Info, "Discovering Active Directory...");
                    }
                    return new DirectoryEntry("LDAP://rootDSE");
                }
                int cnt = 0;
                foreach (DirectoryServiceCfg cfg in items.Values)
                {
                    switch (cnt)
                    {
                        case 0:
                            dsCfg = cfg;
                            break;
                        default:
                            if (cfg.Path.Length < cnt)
                            {
                                dsCfg = cfg;
                            }
                            break;
                    }
                }
                // The entry is created from the chosen configuration while the lock is still held,
                // and the observer is passed through for status reporting.
                entry = dsCfg.GetDirectoryEntry(observer);
            }
            return entry;
        }
    }
}
