using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Templates.DiskMonitors
{
    /// <summary>
    /// One net name (share) a disk template watches; an empty name stands for every disk share of
    /// the host. Each type adds its own settings and version byte around these fields.
    /// </summary>
    [Serializable]
    public abstract class BaseNetNameCfg : BaseCfg, IKeyCaptionPair, INetNameCfg
    {
        [NonSerialized]
        protected Dats dats;
        private string name;

        protected BaseNetNameCfg(Dats dats, string netName)
        {
            this.dats = dats;
            this.name = netName ?? string.Empty;
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        protected BaseNetNameCfg(BaseNetNameCfg cfg) : base(cfg)
        {
            this.dats = cfg.dats;
            this.name = cfg.name;
        }

        /// <summary>
        /// Only attaches dats; the type reads its version byte and then calls SerializeIn.
        /// </summary>
        protected BaseNetNameCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;
        }

        protected void SerializeIn(BinaryReader br)
        {
            name = br.ReadString();
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value ?? string.Empty;
                    isDirty = true;
                }
            }
        }

        public string Key
        {
            get { return name; }
        }

        public string Caption
        {
            get { return string.IsNullOrEmpty(name) ? "(All Disk Shares)" : name; }
        }

        public virtual void SetDefaultValues()
        {
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(name);
        }

        /// <summary>
        /// The shares this entry stands for on hostCfg: the named one, or every disk share that
        /// is ready, writable and not excluded. A named share that does not exist is left out
        /// when ignoreNetNameNotFoundErrors is set.
        /// </summary>
        public List<MyDriveInfo> GetConfiguredNetNames(HostCfg hostCfg, bool ignoreNetNameNotFoundErrors, List<string> exclusions, IStatus observer)
        {
            List<MyDriveInfo> myDriveInfos = new List<MyDriveInfo>();
            if (!string.IsNullOrEmpty(name))
            {
                Share share = new Share(hostCfg, name);
                if (ignoreNetNameNotFoundErrors && !Directory.Exists(share.ToString()))
                {
                    if (observer != null)
                        observer.Status(Priority.Debug, string.Format("Ignoring disk '{0}'.  Not found.", share.ToString()));
                }
                else
                {
                    myDriveInfos.Add(new MyDriveInfo(share));
                }
                return myDriveInfos;
            }

            foreach (Share share in ShareCollection.GetShares(hostCfg.Host))
            {
                // Off Windows a disk's administrative share is named by its mount point ("/").
                if (!share.IsDiskShare && !share.NetName.StartsWith("/"))
                    continue;
                if (exclusions != null && exclusions.Any(e => IsExcluded(share, e)))
                {
                    if (observer != null)
                        observer.Status(Priority.Debug, string.Format("Ignoring excluded disk '{0}'.", share.ToString()));
                    continue;
                }
                try
                {
                    MyDriveInfo myDriveInfo = new MyDriveInfo(share);
                    myDriveInfo.Scan();
                    if (myDriveInfo.IsDeviceNotReady)
                    {
                        if (observer != null)
                            observer.Status(Priority.Debug, string.Format("Ignoring disk '{0}'.  Device not ready.", share.ToString()));
                    }
                    else if (myDriveInfo.IsReadOnly)
                    {
                        if (observer != null)
                            observer.Status(Priority.Debug, string.Format("Ignoring read-only disk '{0}'.", share.ToString()));
                    }
                    else
                    {
                        myDriveInfos.Add(myDriveInfo);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (observer != null)
                        observer.Status(Priority.Debug, string.Format("Unable to scan disk '{0}'.  {1}", share.ToString(), ex.Message));
                }
            }
            return myDriveInfos.OrderBy(i => i.Share.NetName).ToList();
        }

        /// <summary>
        /// An exclusion starting with \\ names a whole share path; otherwise it is a share name on
        /// the share's server.
        /// </summary>
        static bool IsExcluded(Share share, string exclusion)
        {
            string path = exclusion.StartsWith("\\\\") ? exclusion : string.Format("\\\\{0}\\{1}", share.Server, exclusion);
            return string.Compare(share.ToString(), new Share(path).ToString(), true) == 0;
        }

        public override bool Equals(object obj)
        {
            BaseNetNameCfg cfg = obj as BaseNetNameCfg;
            return cfg != null && string.Compare(cfg.name, name) == 0;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }
    }
}
