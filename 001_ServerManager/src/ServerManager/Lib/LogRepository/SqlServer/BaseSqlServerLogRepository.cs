/*
 * Provides the shared SQL Server plumbing for log repositories: one SqlServerBase connection, the
 * table name, an optional date window and a reader that derived classes keep open across calls. A
 * derived class assigns the table name, then drives Open, its own queries and Close.
 * Open(DateTime, DateTime) only stores the window that a derived reader query later uses. Delete
 * removes a batch of ids inside a transaction, or inside the caller's transaction if one is
 * already running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.LogRepository.SqlServer
    {
    public abstract class BaseSqlServerLogRepository
       {
       /// <summary>
       /// Empty until a derived class assigns it, and every query here formats it straight into the
       /// SQL text.
       /// </summary>
       protected string table;
       protected SqlServerBase db;
       /// <summary>
       /// A value with zero ticks (default) means no bound on that side; it is set only through
       /// Open(DateTime, DateTime).
       /// </summary>
       protected DateTime oldestDT;
       protected DateTime latestDT;
       /// <summary>
       /// Reader held across calls by a derived class; null means no read is in progress.
       /// </summary>
       protected DbDataReader sqlDataReader;
       /// <summary>
       /// Null unless the two-argument constructor was used; exposed as DataProviderName.
       /// </summary>
       protected string auxiliary;


        public BaseSqlServerLogRepository(SqlServerDataProviderCfg cfg)
            {
            db = new SqlServerBase(cfg);
            }

        public BaseSqlServerLogRepository(SqlServerDataProviderCfg cfg, string auxilary) : this(cfg)
            {
            this.auxiliary = auxilary;
            }


        public string GetConnectionInformation()
            {
            // For example, Host "srv01", Database "Logs" and table "t" give \\srv01\Logs\t.
            return string.Format(@"\\{0}\{1}\{2}", db.Host, db.Database, table);
            }

        public string DataProviderName => auxiliary;


        public void Open()
            {
            db.Open();
            }


        public void Open(DateTime oldestDT, DateTime latestDT)
            {
            // The window is stored before opening so that a later reader query in a derived class
            // picks the matching range.
            this.oldestDT = oldestDT;
            this.latestDT = latestDT;
            db.Open();
            }
            

        public DateTime GetOldestDateTime()
             {
            // Get range
            string q = string.Format(SqlServerResources.QUERY_OLDEST_ENTRY_DATE, table);

            DataTable dt = db.ExecuteQuery(q);

            // An empty result yields default(DateTime) instead of an exception.
            if (dt.Rows.Count > 0)
                {
                return (DateTime)dt.Rows[0][0];
                }


            return default(DateTime);
            }



        public void Close()
            {
            if (sqlDataReader != null)
                {
                // Only the reference is cleared, so the next read in a derived class builds a new
                // query.
                sqlDataReader = null;
                }

            db.Close();
            }
            

        public void SetNotes(BaseEntry e)
            {
            // Notes go through db.FormatString with a 4000-character limit before being formatted
            // into the update.
            string q = string.Format(SqlServerResources.UPDATE_NOTES, table, db.FormatString(e.Notes, 4000), e.Id);
            db.Execute(q);
            }


        public void SetFlag(BaseEntry entry)
            {
            string q = string.Format(SqlServerResources.UPDATE_FLAG, table, (byte)entry.Flag, entry.Id);
            db.Execute(q);
            }



                
        /// <summary>
        /// Returns a statistic of the database size, index etc.
        /// </summary>
        public string DisplaySize
            {
            get
                {
                // The two labels in the output show that element 0 holds the data size and element
                // 1 the index size.
                ulong[] l = db.GetTableSize(table);
                return string.Format("Data: {0}  Index: {1}", BinarySize.Format(l[0]), BinarySize.Format(l[1]));
                }
            }


        protected int Delete(List<int> idsToDelete)
            {
            int count = 0;

            if (idsToDelete.Count > 0)
                {
                // First ensure we're not already within a transaction, reason being if we delete a host we do not want
                // the transaction to reside within all of this code so it can be rolled back.
                bool wasTransacted = db.IsTransacted;

                // The method begins, commits and rolls back only a transaction it opened itself;
                // an outer transaction is left for its owner to finish.
                if (!wasTransacted)
                    db.BeginTransaction();

                try
                    {
                    foreach (int id in idsToDelete)
                        {
                        string q = string.Format(SqlServerResources.DELETE_LOG_ENTRY , table, id);

                        db.ExecuteNonQuery(q);
                        }

                    if (!wasTransacted)
                        db.CommitTransaction();

                    // The count is the number of ids in the list, not the rows each statement
                    // affected, and an empty list returns 0 without touching the database.
                    count += idsToDelete.Count;
                    }

                catch (Exception)
                    {
                    if (!wasTransacted)
                        db.Rollback();

                    // The exception is rethrown after the rollback, so nothing is counted when the
                    // batch fails.
                    throw;
                    }
                }

            return count;
            }


        }
    }
