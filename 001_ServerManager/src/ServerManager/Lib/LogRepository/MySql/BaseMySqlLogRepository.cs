using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.LogRepository.MySql
{
    /// <summary>
    /// What the MySQL event log, syslog and text log repositories share: the connection, the
    /// table of the log, the date range it was opened for and the reader over its entries.
    /// </summary>
    public abstract class BaseMySqlLogRepository
    {
        protected string table;
        protected MySQLBase db;
        protected DateTime oldestDT;
        protected DateTime latestDT;
        protected DbDataReader sqlDataReader;
        protected string auxiliary;

        public BaseMySqlLogRepository(MySQLDataProviderCfg cfg)
        {
            db = new MySQLBase(cfg);
        }

        public BaseMySqlLogRepository(MySQLDataProviderCfg cfg, string auxilary) : this(cfg)
        {
            this.auxiliary = auxilary;
        }

        public string GetConnectionInformation()
        {
            return string.Format(@"\\{0}\{1}\{2}", db.Host, db.Database, table);
        }

        public string DataProviderName => auxiliary;

        public void Open()
        {
            db.Open();
        }

        public void Open(DateTime oldestDT, DateTime latestDT)
        {
            this.oldestDT = oldestDT;
            this.latestDT = latestDT;
            db.Open();
        }

        public DateTime GetOldestDateTime()
        {
            DataTable dt = db.ExecuteQuery(string.Format(MySqlResources.QUERY_OLDEST_ENTRY_DATE, table));
            if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
                return Convert.ToDateTime(dt.Rows[0][0]);
            return default(DateTime);
        }

        public void Close()
        {
            if (sqlDataReader != null)
            {
                sqlDataReader.Close();
                sqlDataReader = null;
            }
            db.Close();
        }

        public void SetNotes(BaseEntry e)
        {
            db.Execute(string.Format(MySqlResources.UPDATE_NOTES, table, db.FormatString(e.Notes, 4000), e.Id));
        }

        public void SetFlag(BaseEntry entry)
        {
            db.Execute(string.Format(MySqlResources.UPDATE_FLAG, table, (byte)entry.Flag, entry.Id));
        }

        /// <summary>
        /// Data and index size of the log's table.
        /// </summary>
        public string DisplaySize
        {
            get
            {
                ulong[] l = db.GetTableSize(table);
                return string.Format("Data: {0}  Index: {1}", BinarySize.Format(l[0]), BinarySize.Format(l[1]));
            }
        }

        /// <summary>
        /// Deletes the entries in one transaction (or in the caller's one) and returns how many
        /// were deleted.
        /// </summary>
        protected int Delete(List<int> idsToDelete)
        {
            int count = 0;
            if (idsToDelete.Count > 0)
            {
                bool wasTransacted = db.IsTransacted;
                if (!wasTransacted)
                    db.BeginTransaction();
                try
                {
                    foreach (int id in idsToDelete)
                        db.ExecuteNonQuery(string.Format(MySqlResources.DELETE_LOG_ENTRY, table, id));

                    if (!wasTransacted)
                        db.CommitTransaction();
                    count += idsToDelete.Count;
                }
                catch (Exception)
                {
                    if (!wasTransacted)
                        db.Rollback();
                    throw;
                }
            }
            return count;
        }
    }
}
