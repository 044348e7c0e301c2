using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// The configured data providers (where history and logs are kept), each with its role.
    /// Version 1: the id header, the event-log export flag, a count, then each provider.
    /// </summary>
    public class DataProvidersDat : PkIdDat
    {
        private const byte VERSION_1 = 1;

        private Dictionary<uint, DataProviderCfg> items = new Dictionary<uint, DataProviderCfg>();
        private bool evtExportEnabled = false;

        public DataProvidersDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public DataProvidersDat(Dats dats) : base(dats, "dataproviders.dat") { }

        /// <summary>
        /// A copy to edit: the providers are copied, keeping their ids.
        /// </summary>
        public DataProvidersDat(DataProvidersDat dat) : base(dat)
        {
            evtExportEnabled = dat.evtExportEnabled;
            foreach (DataProviderCfg cfg in dat.Items)
                items.Add(cfg.Id, new DataProviderCfg(dats, cfg));
        }

        protected override byte Version { get { return VERSION_1; } }

        public override DatFileTypes FileType { get { return DatFileTypes.DataProvidersDat; } }

        public override bool IsDirty
        {
            get
            {
                lock (synchObject)
                    return isDirty || items.Values.Any(i => i.IsDirty);
            }
        }

        /// <summary>
        /// Whether event log repositories keep the separate event columns (insertion strings).
        /// </summary>
        public bool EvtExportEnabled
        {
            get { return evtExportEnabled; }
            set
            {
                if (evtExportEnabled != value)
                {
                    evtExportEnabled = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Every provider, in id order.
        /// </summary>
        public List<DataProviderCfg> Items
        {
            get
            {
                lock (synchObject)
                    return items.OrderBy(i => i.Key).Select(i => i.Value).ToList();
            }
        }

        /// <summary>
        /// The providers that are databases (all but the file system ones), in id order.
        /// </summary>
        public List<DataProviderCfg> DatabaseItems
        {
            get { return Items.Where(i => i.Type != DataProviderTypes.FileSystem).ToList(); }
        }

        public DataProviderCfg PrimaryDataProviderCfg { get { return GetItem(DataProviderRoles.LogRepository); } }
        public DataProviderCfg ArchiveDataProviderCfg { get { return GetItem(DataProviderRoles.ArchiveLogRepository); } }
        public DataProviderCfg HistoryCfg { get { return GetItem(DataProviderRoles.History); } }

        public List<DataProviderCfg> AuxiliaryDataProviderCfgs
        {
            get { return Items.Where(i => i.Role == DataProviderRoles.AuxilaryLogRepository).ToList(); }
        }

        public bool IsArchivingToMySql { get { return IsArchivingTo(DataProviderTypes.MySQL); } }
        public bool IsArchivingToSqlServer { get { return IsArchivingTo(DataProviderTypes.SqlServer); } }

        private bool IsArchivingTo(DataProviderTypes type)
        {
            DataProviderCfg cfg = ArchiveDataProviderCfg;
            return cfg != null && cfg.Type == type;
        }

        /// <summary>
        /// The provider set last (highest id) in the role, or null: one set or imported later takes the place of
        /// the file system default.
        /// </summary>
        private DataProviderCfg GetItem(DataProviderRoles role)
        {
            return Items.LastOrDefault(i => i.Role == role);
        }

        public DataProviderCfg GetItem(uint id)
        {
            lock (synchObject)
            {
                DataProviderCfg cfg;
                return items.TryGetValue(id, out cfg) ? cfg : null;
            }
        }

        public bool Contains(string name)
        {
            lock (synchObject)
                return items.Values.Any(i => string.Compare(i.Name, name, true) == 0);
        }

        public string GetNextAvailableName(string name)
        {
            lock (synchObject)
                return BaseNameCfg.GetNextAvailableName(items.Values.ToArray(), name);
        }

        /// <summary>
        /// A provider with the same role and settings, or null.
        /// </summary>
        public DataProviderCfg GetEquivelent(DataProviderCfg cfg)
        {
            lock (synchObject)
                return items.Values.FirstOrDefault(i => i.IsEquivelent(cfg));
        }

        public void DeleteItem(string name, bool save)
        {
            lock (synchObject)
            {
                foreach (DataProviderCfg cfg in items.Values.Where(i => i.Name == name).ToList())
                {
                    items.Remove(cfg.Id);
                    isDirty = true;
                }
            }
            if (save)
                Save();
        }

        /// <summary>
        /// Adds a new provider under a fresh id, or replaces the one with its id.
        /// </summary>
        public void SetItem(DataProviderCfg cfg, bool save)
        {
            lock (synchObject)
            {
                if (cfg.IsNew)
                {
                    cfg.Id = GetNextId();
                    while (items.ContainsKey(cfg.Id))
                        cfg.Id = GetNextId();
                    items.Add(cfg.Id, cfg);
                }
                else
                {
                    items[cfg.Id] = cfg;
                }
                isDirty = true;
            }
            if (save)
                Save();
        }

        /// <summary>
        /// History and the primary log repository are always there: where none is set (a new store,
        /// or the setup wizard's "file system" choice), a file system one in the common data folder.
        /// </summary>
        protected override void Initialize()
        {
            foreach (DataProviderRoles role in new[] { DataProviderRoles.History, DataProviderRoles.LogRepository })
            {
                if (GetItem(role) != null)
                    continue;
                DataProviderCfg cfg = new DataProviderCfg(dats, DataProviderTypes.FileSystem);
                cfg.SetRole(role);
                var fs = (Data.FileSystem.FileSystemDataProviderCfg)cfg.BaseCfg;
                fs.Path = Path.Combine(IO.FileSystemHelper.CommonApplicationDataPath ?? string.Empty, role.ToString());
                Directory.CreateDirectory(fs.Path);
                SetItem(cfg, false);
            }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                base.SerializeIn(br);
                byte v = br.ReadByte();
                if (v > VERSION_1 || v == 0)
                    throw new Exception("DataProvidersDat: Invalid version");
                evtExportEnabled = br.ReadBoolean();
                items.Clear();
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    DataProviderCfg cfg = new DataProviderCfg(dats, br);
                    items.Add(cfg.Id, cfg);
                }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                base.SerializeOut(bw);
                bw.Write(VERSION_1);
                bw.Write(evtExportEnabled);
                bw.Write(items.Count);
                foreach (DataProviderCfg cfg in items.Values)
                    cfg.SerializeOut(bw);
            }
        }
    }
}
