/*
 * Keeps the shared state and file handling for a log stored as one binary file. Open checks that
 * the file exists, has the subclass read the version and encoding bytes from the raw stream, wraps
 * the stream in a BinaryReader using that encoding, and then has the subclass read the header.
 * Subclasses filter reads through an oldestDT/latestDT window that is set before Open. Writing,
 * archiving and deleting rely on mutex methods the subclass supplies, and Move swaps a rewritten
 * temporary file over the real path. Close disposes the reader and stream; CloseSession disposes
 * the writer and deletes any pending temp file.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs;

namespace ServerManager.Lib.LogRepository.FileSystem
{
    public abstract class BaseFileSystemRepositoryLog
    {
        /// <summary>
        /// Set true when Open finds no file at fullPath.
        /// </summary>
        protected bool isNew;
        /// <summary>
        /// Set true only after the header has been read.
        /// </summary>
        protected bool opened;
        /// <summary>
        /// Starts as UTF-8 and is replaced once a subclass reads the file's encoding byte. Readers
        /// and writers take whatever value this field holds when they are built.
        /// </summary>
        protected Encoding encoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// Id given to the next entry read. The subclass resets it in ReadHeader, so ids restart on
        /// every Open.
        /// </summary>
        protected int currentId = 1;
        /// <summary>
        /// Read window for subclasses. A default DateTime has zero ticks, which means that side of
        /// the window has no bound.
        /// </summary>
        protected DateTime oldestDT;
        protected DateTime latestDT;
        protected string auxiliary;
        protected string host;
        protected BinaryReader br;
        protected BinaryWriter bw;
        protected FileStream stream;

        protected string directory;
        protected string fileName;
        protected string fullPath;
        /// <summary>
        /// When non-null, CloseSession deletes this file.
        /// </summary>
        protected string tmpFilename;

        protected const string CANCELED_MSG = "Scan canceled.";

        protected BaseFileSystemRepositoryLog()
        {
        }

        /// <summary>
        /// Splits the path into directory and file name. These fields are only descriptive, because
        /// Open works from fullPath alone.
        /// </summary>
        protected BaseFileSystemRepositoryLog(string fullPath)
        {
            this.fullPath = fullPath;
            FileInfo fi = new FileInfo(fullPath);
            directory = fi.DirectoryName;
            fileName = fi.Name;
        }

        public string DataProviderName
        {
            get { return auxiliary; }
        }

        public string Host
        {
            get { return host; }
        }

        /// <summary>
        /// Closes first so repeated calls never stack handles. A missing file is not an error: it
        /// leaves opened false and isNew true.
        /// </summary>
        public void Open()
        {
            Close();

            try
            {
                if (!File.Exists(fullPath))
                {
                    isNew = true;
                    opened = false;
                    return;
                }

                // The file can vanish between the Exists check and this open, so that case is
                // handled the same as a missing file.
                try
                {
                    stream = CBFile.Open(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                catch (FileNotFoundException ex)
                {
                    isNew = true;
                    opened = false;
                    Logger.Log(Priority.Critical, String.Format("[File System Repository] - Race condition handled.\r\nError: {0}\r\nFile: {1}\r\nStacktrace:\r\n{2}", ex.Message, fullPath, ex.StackTrace));
                    return;
                }

                // Must run before the BinaryReader is created, because the reader's encoding comes
                // from the bytes read here.
                ReadVersionAndEncoding();

                br = new BinaryReader(stream, encoding);
                ReadHeader();

                opened = true;
            }
            catch (Exception e)
            {
                // Any other failure drops the partly opened handles and rethrows with the path
                // added.
                Close();
                throw new Exception(String.Format("Unable to open {0}.  Error: {1}", fullPath, e.Message));
            }
        }

        /// <summary>
        /// Open never resets the window, so these bounds also apply to every later Open call on
        /// this instance.
        /// </summary>
        public void Open(DateTime oldestDT, DateTime latestDT)
        {
            this.oldestDT = oldestDT;
            this.latestDT = latestDT;
            Open();
        }

        public void Close()
        {
            if (br != null)
            {
                br.Close();
                br = null;
            }

            if (stream != null)
            {
                stream.Close();
                stream = null;
            }

            opened = false;
        }

        #region Write Session

        public abstract void StartSession();

        public abstract void CommitSession(ref bool signalStop);

        #endregion Write Session

        #region Truncate Session

        public void StartTruncateSession(DateTime latestDT)
        {
            // Opens with zero oldest ticks, so there is no lower bound; entries are read up to
            // latestDT.
            Open(new DateTime(), latestDT);
        }

        #endregion Truncate Session

        #region Archive Session

        public virtual void StartArchiveSession(DateTime latestDT)
        {
            Open(new DateTime(), latestDT);
        }

        public virtual void CommitArchiveSession() { }

        #endregion Archive Session

        /// <summary>
        /// Disposes the write session's writer and removes any leftover temp file. Subclasses add
        /// the mutex release.
        /// </summary>
        public virtual void CloseSession()
        {
            if (bw != null)
            {
                bw.Close();
                bw = null;
            }
            if (tmpFilename != null)
            {
                CBFile.Delete(tmpFilename);
                tmpFilename = null;
            }
        }

        public void BeginTransaction() { }

        public string GetConnectionInformation()
        {
            return fullPath;
        }

        /// <summary>
        /// Closes this instance's read handles first. The delete runs under the subclass mutex,
        /// which is released even if the delete throws.
        /// </summary>
        public virtual void Delete()
        {
            Close();

            WaitForMutex();
            try
            {
                CBFile.Delete(fullPath);
            }
            finally
            {
                ReleaseMutex();
            }
        }

        public string DisplaySize
        {
            get
            {
                FileInfo fi = new FileInfo(fullPath);
                // Uses the length of the file currently on disk, header included.
                return BinarySize.Format((UInt64)fi.Length);
            }
        }

        /// <summary>
        /// Opens with write access and FileShare.None, so no other handle can share the file while
        /// this writer lives. The original exception is replaced by one naming the file.
        /// </summary>
        protected BinaryWriter CreateLogFile(string fileName, FileMode fileMode)
        {
            try
            {
                return new BinaryWriter(CBFile.Open(fileName, fileMode, FileAccess.Write, FileShare.None), encoding);
            }
            catch (Exception)
            {
                throw new Exception("Unable to open or create output file " + fileName);
            }
        }

        protected BinaryWriter CreateTempLogFile(string fileName)
        {
            try
            {
                return new BinaryWriter(CBFile.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.None), encoding);
            }
            catch (Exception)
            {
                throw new Exception("Unable to create temporary output file " + fileName);
            }
        }

        /// <summary>
        /// Replaces dest with source and does nothing if either path is empty. If dest still exists
        /// after the first delete, it retries up to 30 times one second apart, about 30 s at most,
        /// before moving.
        /// </summary>
        protected void Move(string source, string dest)
        {
            if (String.IsNullOrEmpty(source) || String.IsNullOrEmpty(dest)) return;

            CBFile.Delete(dest);

            for (int i = 0; (File.Exists(dest) && (i < 30)); i++)
            {
                CBFile.Delete(dest);

                Thread.Sleep(1000);
            }

            CBFile.Move(source, dest);
        }

        protected abstract void WaitForMutex();

        protected abstract void ReleaseMutex();

        protected abstract void ReadVersionAndEncoding();

        protected abstract void ReadHeader();

        /// <summary>
        /// Steps the stream back one byte and overwrites that byte with a code chosen from the
        /// flag: FlagComplete, Flag, or any other value. The caller must leave a writable stream
        /// positioned just past the byte to replace.
        /// </summary>
        protected void UpdateFlag(BaseEntry updateEntry)
        {
            stream.Position -= 1;
            switch (updateEntry.Flag)
            {
                case EntryFlags.FlagComplete:
                    stream.WriteByte(0x10);
                    break;
                case EntryFlags.Flag:
                    stream.WriteByte(0x20);
                    break;
                default:
                    stream.WriteByte(0x0);
                    break;
            }
        }
    }
}
