using System.Data;
using System.Data.Common;
using System.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;

namespace ServerManager.Lib.Logs.TextLogs.Entries
{
    /// <summary>
    /// The constructors of entries read from a text log repository: the entry takes host, log and
    /// full name from it.
    /// </summary>
    public partial class TextLogEntry
    {
        public TextLogEntry(IRepositoryTextLog repLog, TLFVersion version, BinaryReader br)
            : this(version, br)
        {
            this.SetRepository(repLog);
        }

        /// <summary>
        /// An entry of a packet: host and log (the file's name, as the repository log gives it)
        /// come from the repository log's id.
        /// </summary>
        public TextLogEntry(RepositoryTextLogId repLogId, TLFVersion version, BinaryReader br)
            : this(version, br)
        {
            this.host = repLogId.Host;
            this.log = new FileInfo(repLogId.Log).Name;
        }

        public TextLogEntry(IRepositoryTextLog repLog, string auxiliary, TLFVersion version, BinaryReader br)
            : this(repLog, version, br)
        {
            this.auxiliary = auxiliary;
        }

        /// <summary>
        /// From a database row. The columns are, in order: id, message, time, flag and notes.
        /// </summary>
        public TextLogEntry(IRepositoryTextLog repLog, DataRow dr)
        {
            this.SetRepository(repLog);
            this.ReadColumns(i => dr.IsNull(i) ? null : dr[i]);
        }

        public TextLogEntry(IRepositoryTextLog repLog, string auxiliary, DataRow dr)
            : this(repLog, dr)
        {
            this.auxiliary = auxiliary;
        }

        public TextLogEntry(IRepositoryTextLog repLog, DbDataReader dr)
        {
            this.SetRepository(repLog);
            this.ReadColumns(i => dr.IsDBNull(i) ? null : dr.GetValue(i));
        }

        public TextLogEntry(IRepositoryTextLog repLog, string auxiliary, DbDataReader dr)
            : this(repLog, dr)
        {
            this.auxiliary = auxiliary;
        }

        private void SetRepository(IRepositoryTextLog repLog)
        {
            this.host = repLog.Host;
            this.log = repLog.Log;
            this.fullName = repLog.FullName;
        }
    }
}
