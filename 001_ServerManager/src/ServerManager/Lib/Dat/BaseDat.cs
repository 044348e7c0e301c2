using System;
using System.Collections.Concurrent;
using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// A settings store kept in one file (service side) or fetched from the service (client side,
    /// with an IpcClient). The file and the packet hold the same record: a header of the store's
    /// version byte and DatFileTypes byte, then what SerializeOut writes. A missing file gets the
    /// defaults (InitializeAndSave); a file read from disk is checked for defaults (Initialize).
    /// </summary>
    public abstract class BaseDat
    {
        protected readonly object synchObject = new object();
        // One lock per file (by its full path) for every object of that file: their saves share the temporary file.
        private static readonly ConcurrentDictionary<string, object> fileLocks = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        protected Dats dats;
        protected IpcClient ipcClient;
        protected string fileName;
        protected bool isDirty;
        protected bool isNew;

        /// <summary>
        /// The version the data being read was written with.
        /// </summary>
        protected byte version;

        private FileSystemWatcher watcher;
        private DateTime lastWriteTimeUtc;

        /// <summary>
        /// Raised, with the store as sender, after Save wrote the store's file or after the file,
        /// changed by another program, was read again (then on the watcher's thread).
        /// </summary>
        public event EventHandler FileChanged;

        /// <summary>
        /// A store filled later by Load or by a subclass that sets fileName itself.
        /// </summary>
        protected BaseDat()
        {
        }

        protected BaseDat(Dats dats)
        {
            this.dats = dats;
        }

        /// <summary>
        /// The client's copy of a service store, filled by Load and saved by sending it back.
        /// </summary>
        protected BaseDat(IpcClient ipcClient, Dats dats)
        {
            this.ipcClient = ipcClient;
            this.dats = dats;
        }

        protected BaseDat(Dats dats, string fileName)
            : this(dats, fileName, true)
        {
        }

        protected BaseDat(Dats dats, string fileName, bool isCommon)
            : this(dats, fileName, isCommon, false)
        {
        }

        protected BaseDat(Dats dats, string fileName, bool isCommon, bool watch)
            : this(dats, fileName, isCommon, watch, false)
        {
        }

        /// <summary>
        /// A store in a file: fileName is a full path, or a name in the common (service) or the
        /// user's application data folder. With watch, a change made to the file by someone else
        /// is read in again.
        /// </summary>
        protected BaseDat(Dats dats, string fileName, bool isCommon, bool watch, bool isFullPath)
        {
            this.dats = dats;
            this.fileName = isFullPath ? fileName
                : Path.Combine(isCommon ? FileSystemHelper.CommonApplicationDataPath : FileSystemHelper.UserApplicationDataPath, fileName);

            if (File.Exists(this.fileName))
            {
                Read();
                Initialize();
            }
            else
            {
                isNew = true;
                InitializeAndSave();
            }

            if (watch)
            {
                Watch();
            }
        }

        /// <summary>
        /// A store embedded in another stream, header first.
        /// </summary>
        protected BaseDat(Dats dats, BinaryReader br)
        {
            this.dats = dats;
            Initialize(dats, br);
        }

        #region properties
        protected abstract byte Version { get; }

        public abstract DatFileTypes FileType { get; }

        public virtual bool IsDirty
        {
            get { return isDirty; }
        }

        /// <summary>
        /// True while the store has never been saved.
        /// </summary>
        public bool IsNew
        {
            get { return isNew; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        public bool IsLocal
        {
            get { return ipcClient == null; }
        }
        #endregion

        #region data
        protected abstract void SerializeOut(BinaryWriter bw);

        protected abstract void SerializeIn(BinaryReader br);

        /// <summary>
        /// Adds what a store needs when it is empty. Nothing here.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeAndSave()
        {
            Initialize();
            Save();
        }

        public virtual void CreateDefaultObjects()
        {
        }
        #endregion

        #region header
        protected void WriteHeader(BinaryWriter bw)
        {
            bw.Write(Version);
            bw.Write((byte)FileType);
        }

        /// <summary>
        /// Reads and checks the header: the type must be this store's, and the version no newer
        /// than this program writes.
        /// </summary>
        protected BinaryReader ReadHeader(Stream stream)
        {
            BinaryReader br = new BinaryReader(stream);
            byte fileVersion = br.ReadByte();
            DatFileTypes type = (DatFileTypes)br.ReadByte();
            CheckHeader(fileVersion, type);
            version = fileVersion;
            return br;
        }

        private void CheckHeader(byte fileVersion, DatFileTypes type)
        {
            if (type != FileType)
            {
                throw new Exception(String.Format("{0}: Invalid file type {1}", GetType().Name, type));
            }
            if (fileVersion > Version || fileVersion == 0)
            {
                throw new Exception(String.Format("{0}: Invalid version {1}", GetType().Name, fileVersion));
            }
        }
        #endregion

        #region load and save
        /// <summary>
        /// Reads the header and the data from a stream holding an embedded store.
        /// </summary>
        protected void Initialize(Dats dats, BinaryReader br)
        {
            this.dats = dats;
            lock (synchObject)
            {
                byte fileVersion = br.ReadByte();
                CheckHeader(fileVersion, (DatFileTypes)br.ReadByte());
                version = fileVersion;
                SerializeIn(br);
                isDirty = false;
            }
        }

        public void Load(byte version, BinaryReader br)
        {
            Load(version, br, true);
        }

        /// <summary>
        /// Replaces the data with a record received after its header (version and type already
        /// read). With initialize, a local store then gets its defaults back where it needs them;
        /// a trial load (false) changes nothing else.
        /// </summary>
        public void Load(byte version, BinaryReader br, bool initialize)
        {
            lock (synchObject)
            {
                if (version > Version || version == 0)
                {
                    throw new Exception(String.Format("{0}: Invalid version {1}", GetType().Name, version));
                }
                this.version = version;
                SerializeIn(br);
                // What was received is not stored yet: the next Save writes it.
                isDirty = true;
                isNew = false;
            }
            if (initialize && IsLocal)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Writes the header and the data, as a client receives a store.
        /// </summary>
        public void SerializeToPacket(BinaryWriter bw)
        {
            lock (synchObject)
            {
                WriteHeader(bw);
                SerializeOut(bw);
            }
        }

        /// <summary>
        /// Stores a changed or new store and says whether there was anything to store. A local
        /// store is written to its file (through a temporary file, so a failed write leaves the old
        /// one); a client's copy is sent to the service.
        /// </summary>
        public bool Save()
        {
            if (!IsDirty && !isNew)
            {
                return false;
            }

            if (ipcClient != null)
            {
                ipcClient.SetDat(this);
                lock (synchObject)
                {
                    isDirty = false;
                    isNew = false;
                }
                return true;
            }

            if (fileName == null)
            {
                return false;
            }

            lock (synchObject)
            lock (fileLocks.GetOrAdd(Path.GetFullPath(fileName), f => new object()))
            {
                CBFile.CreateDirectory(Path.GetDirectoryName(fileName));
                string tmpFileName = fileName + ".tmp";
                using (FileStream fs = CBFile.Open(tmpFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    WriteHeader(bw);
                    SerializeOut(bw);
                }
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                File.Move(tmpFileName, fileName);
                lastWriteTimeUtc = File.GetLastWriteTimeUtc(fileName);
                version = Version;
                isDirty = false;
                isNew = false;
            }
            FileChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private void Read()
        {
            lock (synchObject)
            {
                using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryReader br = ReadHeader(fs);
                    SerializeIn(br);
                }
                lastWriteTimeUtc = File.GetLastWriteTimeUtc(fileName);
                isDirty = false;
                isNew = false;
            }
        }

        private void Watch()
        {
            string dir = Path.GetDirectoryName(fileName);
            if (String.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return;
            }
            watcher = new FileSystemWatcher(dir, Path.GetFileName(fileName));
            watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
            watcher.Changed += OnFileChanged;
            watcher.Created += OnFileChanged;
            watcher.Renamed += OnFileChanged;
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Reads the file again unless the change is this store's own save, and tells FileChanged.
        /// </summary>
        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (File.Exists(fileName) && File.GetLastWriteTimeUtc(fileName) != lastWriteTimeUtc)
                {
                    Read();
                    FileChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (IOException)
            {
                // Still being written; the next change event reads it.
            }
        }
        #endregion
    }
}
