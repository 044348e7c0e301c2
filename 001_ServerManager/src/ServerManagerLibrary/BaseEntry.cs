/*
 * Defines the common shape of a log entry. Subclasses supply the log name, message, summary and
 * timestamp, while this base keeps the identity, host, counts and flags, plus a dictionary of
 * extra column values keyed by column name. AddColumn fills that dictionary from a DataRow or a
 * DbDataReader, AppendCell emits its values in the caller's column order, and
 * GetExtendedColumnNames lists its keys. SerializeOut and SerializeIn stream the Id and, from
 * Version 7 on, the column values, so both sides must hold the same Version before streaming.
 * ReplaceTags fills a text template with the entry's fields and column values, HTML-encoding them
 * when asked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public abstract partial class BaseEntry : ISerializable
    {
        public abstract string Log
        {
            get;
        }

        public abstract string Message { get; }

        public abstract string SummaryMessage { get; }

        public abstract DateTime DateTime
        {
            get;
        }

        /// <summary>
        /// Selects the layout that SerializeIn and SerializeOut use. It is not written to the
        /// stream, so a reader must set it to the writer's value before reading. The parameterless
        /// constructor sets 7, the level at which column values start being streamed.
        /// </summary>
        public byte Version
        {
            get; set;
        }

        public int Id
        {
            get; set;
        }

        public virtual string Host
        {
            get; set;
        }

        public virtual int Index { get; set; }

        /// <summary>
        /// A value of zero counts as one in DisplayCount, and in ReplaceTags it makes the count
        /// fall through to DuplicateCount.
        /// </summary>
        public int Count;

        public LogRepositoryLogModel LogRepositoryLogModel
        {
            get;
            set;
        }
        /// <summary>
        /// When set, DisplayHost puts it and a backslash before the host; e.g. node1 with Host web
        /// gives node1\web.
        /// </summary>
        protected string auxiliary;

        public FlagTypes Flag;

        public string Notes;

        public bool Filtered;

        public int DuplicateCount;

        public TimeSpan? ProximityTimeSpan;

        public virtual object[] ToRow(DataTableEx dt)
        {
            return new object[] { };
        }

        /// <summary>
        /// Created on first use by the AddColumn methods or by SerializeIn, so every reader of it
        /// checks for null first.
        /// </summary>
        public Dictionary<string, ColumnValueModel> ColumnValueModels;

        public BaseEntry()
        {
            this.Version = 7;
        }

        public BaseEntry(byte version)
        {
            this.Version = version;
        }

        protected const int MAX_SUMMARY_MESSAGE_LENGTH = 4096;

        public string DisplayHost
        {
            get
            {
                if (this.auxiliary == null)
                {
                    return this.Host;
                }

                return $@"{this.auxiliary}\{this.Host}";
            }
        }

        /// <summary>
        /// An entry that never had Count set is counted once; e.g. Count 0 gives 1 and Count 4
        /// gives 4.
        /// </summary>
        public ulong DisplayCount => this.Count == 0 ? 1 : (ulong)this.Count;

        /// <summary>
        /// Strips one trailing CRLF and then one lone LF before writing, so that a message ending
        /// in a single newline does not leave an empty line after AppendLine. For example, "disk
        /// full\r\n" is written as the label, a colon and "disk full" on one line.
        /// </summary>
        protected void AppendMessageToStringBuilder(StringBuilder sb)
        {
            string messageFixed = this.Message;

            if (messageFixed != null)
            {
                if (messageFixed.EndsWith("\r\n"))
                {
                    messageFixed = messageFixed.Remove(messageFixed.Length - 2);
                }

                if (messageFixed.EndsWith("\n"))
                {
                    messageFixed = messageFixed.Remove(messageFixed.Length - 1);
                }
            }

            if (!string.IsNullOrEmpty(messageFixed))
            {
                // A message that still holds a line break after trimming goes on its own line
                // below the label. A null or empty message writes nothing.
                if (messageFixed.Contains("\n"))
                {
                    sb.AppendLine(string.Concat(Resources.MESSAGE, ":\r\n", messageFixed));
                }
                else
                {
                    sb.AppendLine(Resources.MESSAGE + ": " + messageFixed);
                }
            }
        }

        /// <summary>
        /// Trims the message the same way as AppendMessageToStringBuilder but returns the text
        /// instead. A multi-line message follows the label after a line break, and a single-line
        /// one follows a colon and two spaces. A null or empty message comes back unchanged.
        /// </summary>
        protected string TextMessage()
        {
            string messageFixed = this.Message;

            if (messageFixed != null)
            {
                if (messageFixed.EndsWith("\r\n"))
                {
                    messageFixed = messageFixed.Remove(messageFixed.Length - 2);
                }

                if (messageFixed.EndsWith("\n"))
                {
                    messageFixed = messageFixed.Remove(messageFixed.Length - 1);
                }
            }

            if (!string.IsNullOrEmpty(messageFixed))
            {
                if (messageFixed.Contains("\n"))
                {
                    return string.Concat(Resources.MESSAGE, "\r\n", messageFixed);
                }
                else
                {
                    return Resources.MESSAGE + ":  " + messageFixed;
                }
            }
            return messageFixed;
        }

        /// <summary>
        /// Reads the cell named by the column key. If the row's table lacks that column nothing is
        /// added, though the dictionary is still created. A database null arrives as DBNull.Value
        /// rather than null, so it is passed on.
        /// </summary>
        public void AddColumn(ColumnModel columnModel, DataRow dr)
        {
            if (this.ColumnValueModels == null)
            {
                this.ColumnValueModels = new Dictionary<string, ColumnValueModel>();
            }

            if (!dr.Table.Columns.Contains(columnModel.Key))
            {
                return;
            }
            object obj = dr[columnModel.Key];
            if (obj != null)
            {
                this.AddColumn(columnModel, obj);
            }
        }

        public void AddColumn(ColumnModel columnModel, System.Data.Common.DbDataReader dr)
        {
            if (this.ColumnValueModels == null)
            {
                this.ColumnValueModels = new Dictionary<string, ColumnValueModel>();
            }
            // GetOrdinal throws when the name is absent, so the catch is what skips missing
            // columns. The negative-ordinal check covers readers that report absence by value
            // instead.
            try
            {
                if (dr.GetOrdinal(columnModel.Key) <= -1)
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }

            object obj = dr[columnModel.Key];
            if (obj != null)
            {
                this.AddColumn(columnModel, obj);
            }
        }

        /// <summary>
        /// Last write wins: an existing key is overwritten rather than rejected.
        /// </summary>
        private void AddColumn(string key, ColumnValueModel value)
        {
            if (this.ColumnValueModels == null)
            {
                this.ColumnValueModels = new Dictionary<string, ColumnValueModel>();
            }

            if (this.ColumnValueModels.ContainsKey(key))
            {
                this.ColumnValueModels[key] = value;
            }
            else
            {
                this.ColumnValueModels.Add(key, value);
            }
        }

        /// <summary>
        /// Adds exactly one value per call, null when the entry lacks the column, so the result
        /// list stays aligned with the columns the caller walks.
        /// </summary>
        public void AppendCell(DataColumnEx columnModel, List<object> results)
        {
            if (this.ColumnValueModels != null && this.ColumnValueModels.Count > 0 && this.ColumnValueModels.ContainsKey(columnModel.Key))
            {
                results.Add(this.ColumnValueModels[columnModel.Key].Value);
            }
            else
            {
                results.Add(null);
            }
        }

        /// <summary>
        /// This is a deferred iterator, and it yields nothing when there are no column values.
        /// </summary>
        public IEnumerable<string> GetExtendedColumnNames()
        {
            if (this.ColumnValueModels != null && this.ColumnValueModels.Count > 0)
            {
                foreach (KeyValuePair<string, ColumnValueModel> kvp in this.ColumnValueModels)
                {
                    yield return kvp.Key;
                }
            }
        }

        /// <summary>
        /// Reads what SerializeOut writes: an Int32 Id, then, for Version 7 or later, a one-byte
        /// count followed by that many key and value pairs. With a zero count, ColumnValueModels is
        /// left as it was.
        /// </summary>
        public virtual void SerializeIn(BinaryReader br)
        {
            this.Id = br.ReadInt32();

            if (this.Version >= 7)
            {
                byte columnValueModelsCount = br.ReadByte();
                if (columnValueModelsCount > 0)
                {
                    this.ColumnValueModels = new Dictionary<string, ColumnValueModel>();
                    for (int i = 0; i < columnValueModelsCount; i++)
                    {
                        string key = br.ReadString();
                        if (!this.ColumnValueModels.ContainsKey(key))
                        {
                            this.ColumnValueModels.Add(key, new ColumnValueModel(br));
                        }
                    }
                }
            }
        }

        public virtual void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.Id);

            if (this.Version >= 7)
            {
                // A missing dictionary and an empty one both write a count of zero. The count
                // occupies a single byte.
                if (this.ColumnValueModels == null || this.ColumnValueModels.Count == 0)
                {
                    bw.Write((byte)0);
                    return;
                }
                bw.Write((byte)this.ColumnValueModels.Count);
                foreach (KeyValuePair<string, ColumnValueModel> kvp in this.ColumnValueModels)
                {
                    bw.WriteString(kvp.Key);
                    kvp.Value.SerializeOut(bw);
                }
            }
        }

        /// <summary>
        /// Each placeholder is replaced only when present, in the order shown, so text inserted by
        /// an earlier tag is scanned again by later ones. When isHtml is set, host, log, message,
        /// notes and column values are HTML-encoded, while date, time, flag and count are not.
        /// </summary>
        public virtual string ReplaceTags(string buf, bool isHtml)
        {
            if (buf.Contains("{HOST}"))
            {
                buf = buf.Replace("{HOST}", isHtml ? System.Net.WebUtility.HtmlEncode(this.Host) : this.Host);
            }

            if (buf.Contains("{DATE}"))
            {
                buf = buf.Replace("{DATE}", this.DateTime.ToShortDateString());
            }

            if (buf.Contains("{TIME}"))
            {
                buf = buf.Replace("{TIME}", this.DateTime.ToLongTimeString());
            }

            if (buf.Contains("{LOG}"))
            {
                buf = buf.Replace("{LOG}", isHtml ? System.Net.WebUtility.HtmlEncode(this.Log) : this.Log);
            }

            if (buf.Contains("{MESSAGE}"))
            {
                buf = buf.Replace("{MESSAGE}", isHtml ? System.Net.WebUtility.HtmlEncode(this.Message) : this.Message);
            }

            if (buf.Contains("{NOTES}"))
            {
                buf = buf.Replace("{NOTES}", isHtml ? System.Net.WebUtility.HtmlEncode(this.Notes) : this.Notes);
            }

            if (buf.Contains("{FLAG}"))
            {
                buf = buf.Replace("{FLAG}", this.Flag.ToString());
            }

            // Count takes priority over DuplicateCount, and "1" is used when both are zero or
            // less; e.g. Count 0 with DuplicateCount 3 gives "3".
            if (buf.Contains("{COUNT}"))
            {
                if (this.Count > 0)
                {
                    buf = buf.Replace("{COUNT}", this.Count.ToString());
                }
                else if (this.DuplicateCount > 0)
                {
                    buf = buf.Replace("{COUNT}", this.DuplicateCount.ToString());
                }
                else
                {
                    buf = buf.Replace("{COUNT}", "1");
                }
            }

            if (this.ColumnValueModels != null && this.ColumnValueModels.Count > 0)
            {
                foreach (KeyValuePair<string, ColumnValueModel> kvp in this.ColumnValueModels)
                {
                    // Column keys become placeholders by wrapping them in braces, so key User
                    // matches {User}. Built-in tags are replaced first, so a column named HOST
                    // never finds its placeholder. A null value goes to Replace as null, which in
                    // the plain-text path removes the placeholder.
                    var key = $@"{{{kvp.Key}}}";
                    if (buf.Contains(key))
                    {
                        string val = kvp.Value?.Value?.ToString();
                        buf = buf.Replace(key, isHtml ? System.Net.WebUtility.HtmlEncode(val) : val);
                    }
                }
            }
            return buf;
        }
    }
}
