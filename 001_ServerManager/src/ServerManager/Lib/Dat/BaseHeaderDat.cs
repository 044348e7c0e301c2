using System;
using System.IO;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// A store whose subclass keeps its own file open and reads and writes the record in place
    /// (state files), using the header helpers of BaseDat.
    /// </summary>
    public abstract class BaseHeaderDat : BaseDat
    {
        protected BaseHeaderDat()
        {
        }

        /// <summary>
        /// Binds the store to its file and reads it. A missing or unreadable file is created anew
        /// from the store's defaults (InitializeAndSave).
        /// </summary>
        protected void Open(string fileName, bool isNewFile)
        {
            this.fileName = fileName;
            if (!isNewFile && File.Exists(fileName))
            {
                try
                {
                    using (FileStream fs = CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        SerializeIn(ReadHeader(fs));
                    }
                    isNew = false;
                    return;
                }
                catch (Exception)
                {
                    // Unreadable: written again from the defaults below.
                }
            }
            isNew = true;
            InitializeAndSave();
        }

        /// <summary>
        /// The version of a record received from the service, read before SerializeIn.
        /// </summary>
        protected void SetVersion(byte version)
        {
            this.version = version;
        }
    }
}
