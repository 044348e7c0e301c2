/*
 * Holds one set of web-server output settings as instance state: enabled flag, output folder,
 * grouping and URL. BaseDat persists them in a version 2 binary layout. Setters raise isDirty only
 * on a real change, comparing the folder and URL without regard to case. A new store gets a folder
 * under the common application data path and a URL built from the machine name.
 */
using System;
using System.IO;

using ServerManager.Lib.IO;
using ServerManager.Lib.Reports.Summary;

using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    public class WebServerOutputDat : BaseDat
    {
        #region Fields
        private string path;
        private bool enabled;
        private GroupBys groupBy;
        private string url;

        private static byte VERSION_1 = 1;
        private static byte VERSION_2 = 2;
        #endregion

        #region Constructors
        public WebServerOutputDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public WebServerOutputDat(Dats dats) : base(dats, "webserveroutput.dat") { }

        /// <summary>
        /// Copies the four values through the source's getters and shares its ipcClient and dats.
        /// Nothing here raises isDirty.
        /// </summary>
        public WebServerOutputDat(WebServerOutputDat dat) : base(dat.ipcClient, dat.dats)
        {
            path = dat.Path;
            enabled = dat.Enabled;
            groupBy = dat.GroupBy;
            url = dat.Url;
        }
        #endregion

        #region Properties
        protected override byte Version
        {
            get { return VERSION_2; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.WebServerOutputDat; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }

        public string Path
        {
            get { return path; }
            set
            {
                // The comparison ignores case, so changing C:\Out to c:\out leaves the stored
                // folder as it is and the dat clean.
                if (String.Compare(path, value, true) != 0)
                {
                    path = value;
                    isDirty = true;
                }
            }
        }

        public GroupBys GroupBy
        {
            get { return groupBy; }
            set
            {
                if (groupBy != value)
                {
                    groupBy = value;
                    isDirty = true;
                }
            }
        }

        public string Url
        {
            get { return url; }
            set
            {
                if (String.Compare(url, value, true) != 0)
                {
                    url = value;
                    isDirty = true;
                }
            }
        }
        #endregion

        #region Methods
        protected override void SerializeIn(BinaryReader br)
        {
            // Reads under synchObject, the same lock SerializeOut takes, so the two cannot
            // interleave on one object.
            lock (synchObject)
            {
                enabled = br.ReadBoolean();
                path = br.ReadString();
                groupBy = (GroupBys)br.ReadByte();
                // Version 1 files have no URL, so it is filled from DefaultUrl instead of staying
                // null.
                if (version > VERSION_1) { url = br.ReadString(); }
                else { url = DefaultUrl; }
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(enabled);
                bw.Write(path);
                bw.Write((byte)groupBy);
                bw.Write(url);
            }
        }

        /// <summary>
        /// Fills the defaults where the store has none (a new store), through the property setters
        /// so the dirty flag is raised and InitializeAndSave then writes them.
        /// </summary>
        protected override void Initialize()
        {
            if (String.IsNullOrEmpty(path)) Path = FileSystemHelper.CommonApplicationDataPath + "\\WebServer";
            if (String.IsNullOrEmpty(url)) Url = DefaultUrl;
        }

        private string DefaultUrl
        {
            get { return "http://" + Environment.MachineName + "/ServerManager/"; }
        }

        /// <summary>
        /// Initialize runs first, so a store with no folder or URL gets defaults and a raised dirty
        /// flag before Save runs.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();
            Save();
        }
        #endregion
    }
}
