using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Cfgs
{
    /// <summary>
    /// A configuration stored in a Dat under a numeric id. The id is 0 until the Dat assigns one.
    /// Written as a version byte and the id.
    /// </summary>
    [Serializable]
    public abstract class BasePkIdCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;

        protected uint id;

        /// <summary>
        /// The id of the client's connection (IpcClient.Id) the configuration was read through; kept
        /// when the configuration is copied to the clipboard, so a paste can tell its server.
        /// </summary>
        private uint ipcServerCfgId;

        [NonSerialized]
        protected Dats dats;

        protected BasePkIdCfg(Dats dats)
        {
            this.dats = dats;
            SetIpcServerCfgId();
        }

        protected BasePkIdCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;
            SetIpcServerCfgId();
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("BasePkIdCfg: Invalid version");
            }
            id = br.ReadUInt32();
        }

        /// <summary>
        /// With copy set, the result is a new object (id 0, new and dirty) to be added as one;
        /// otherwise it is the same object again, with the same id.
        /// </summary>
        protected BasePkIdCfg(Dats dats, BasePkIdCfg cfg, bool copy) : base(cfg)
        {
            this.dats = dats;
            SetIpcServerCfgId();
            if (copy)
            {
                isNew = true;
                isDirty = true;
            }
            else
            {
                id = cfg.id;
            }
        }

        public uint Id
        {
            get { return id; }
            set { id = value; }
        }

        public virtual Dats Dats
        {
            get { return dats; }
            set
            {
                dats = value;
                SetIpcServerCfgId();
            }
        }

        private void SetIpcServerCfgId()
        {
            if (dats != null && dats.IpcClient != null)
            {
                ipcServerCfgId = dats.IpcClient.Id;
            }
        }

        public uint IpcServerCfgId
        {
            get { return ipcServerCfgId; }
        }

        /// <summary>
        /// Key of the document view that shows this configuration's properties: one per kind, id
        /// and server.
        /// </summary>
        public string PropertiesDocumentViewKey
        {
            get { return string.Format("P{0}{1}_{2}", GetType().Name, id, ipcServerCfgId); }
        }

        /// <summary>
        /// The tree node that shows this configuration under parentTN. Templates, reports and auto
        /// configurators, the ones the tree lists as children, make one; other kinds are not shown so.
        /// </summary>
        public virtual BaseTreeNode CreateTreeNode(IMainForm mainForm, BaseTreeNode parentTN)
        {
            throw new NotSupportedException(GetType().Name + " is not shown as a tree node.");
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(id);
        }
    }
}
