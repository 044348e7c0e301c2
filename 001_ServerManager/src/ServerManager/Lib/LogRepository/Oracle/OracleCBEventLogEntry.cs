/*
 * Builds an event log entry from one Oracle result row, either a DataRow or a DbDataReader. Both
 * forms read the same 15 columns by position in a fixed order, so the query's column order and
 * these reads must change together. The level and flag bytes are cast to their enums. The
 * generation time is kept as DateTime ticks.
 */
using System;
using System.Text;

namespace ServerManager.Lib.LogRepository.Oracle
    {
    public class OracleCBEventLogEntry : Lib.Logs.EventLogs.Entries.CBEventLogEntry
        {
        #region Constructors
        public OracleCBEventLogEntry(string log, System.Data.DataRow dr) : base(log)
            {
            // idx advances once per read, so inserting or dropping a read shifts every later
            // column.
            int idx = 0;
            this.Id = Lib.Data.DBBase.GetInt(dr, idx++);
            this.RecordNumber = Lib.Data.DBBase.GetUInt(dr, idx++);
            this.Host = Lib.Data.DBBase.GetString(dr, idx++);
            this.Level = (System.Diagnostics.EventLogEntryType)Lib.Data.DBBase.GetByte(dr, idx++);
            this.Source = Lib.Data.DBBase.GetString(dr, idx++);
            this.Category = Lib.Data.DBBase.GetString(dr, idx++);
            this.EventIdentifier = Lib.Data.DBBase.GetUInt(dr, idx++);
            this.message = Lib.Data.DBBase.GetString(dr, idx++);
            this.User = Lib.Data.DBBase.GetString(dr, idx++);
            this.Data = Lib.Data.DBBase.GetByteArray(dr, idx++);
            this.CategoryId = Lib.Data.DBBase.GetUShort(dr, idx++);
            this.InsertionStrings = Lib.Data.DBBase.GetStringArray(dr, idx++);
            // A DBNull here fails the DateTime cast, because this column is read directly rather
            // than through a DBBase helper.
            this.timeGenerated = ((DateTime)dr[idx++]).Ticks;
            this.Flag = (Lib.Logs.Entries.EntryFlags)Lib.Data.DBBase.GetByte(dr, idx++);
            this.Notes = Lib.Data.DBBase.GetString(dr, idx++);
            }

        public OracleCBEventLogEntry(string log, System.Data.Common.DbDataReader dr) : base(log)
            {
            int idx = 0;
            this.Id = Lib.Data.DBBase.GetInt(dr, idx++);
            this.RecordNumber = Lib.Data.DBBase.GetUInt(dr, idx++);
            this.Host = Lib.Data.DBBase.GetString(dr, idx++);
            this.Level = (System.Diagnostics.EventLogEntryType)Lib.Data.DBBase.GetByte(dr, idx++);
            this.Source = Lib.Data.DBBase.GetString(dr, idx++);
            this.Category = Lib.Data.DBBase.GetString(dr, idx++);
            this.EventIdentifier = Lib.Data.DBBase.GetUInt(dr, idx++);
            this.message = Lib.Data.DBBase.GetString(dr, idx++);
            this.User = Lib.Data.DBBase.GetString(dr, idx++);
            this.Data = Lib.Data.DBBase.GetByteArray(dr, idx++);
            this.CategoryId = Lib.Data.DBBase.GetUShort(dr, idx++);
            this.InsertionStrings = Lib.Data.DBBase.GetStringArray(dr, idx++);
            this.timeGenerated = dr.GetDateTime(idx++).Ticks;
            this.Flag = (Lib.Logs.Entries.EntryFlags)Lib.Data.DBBase.GetByte(dr, idx++);
            this.Notes = Lib.Data.DBBase.GetString(dr, idx++);
            }

        /// <summary>
        /// Runs the full column mapping first, then sets auxiliary. The same holds for the reader
        /// overload.
        /// </summary>
        public OracleCBEventLogEntry(string auxiliary, string log, System.Data.DataRow dr) : this(log, dr)
            {
            this.auxiliary = auxiliary;
            }

        public OracleCBEventLogEntry(string auxiliary, string log, System.Data.Common.DbDataReader dr) : this(log, dr)
            {
            this.auxiliary = auxiliary;
            }
        #endregion
        }
    }
