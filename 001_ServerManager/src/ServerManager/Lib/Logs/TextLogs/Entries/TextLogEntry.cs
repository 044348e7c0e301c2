using System;
using System.Data;
using System.Data.Common;
using System.IO;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.Logs.TextLogs.Entries
{
    /// <summary>
    /// One line (or one delimited record) of a text log file, with the host and log it was read
    /// from and the time it was read.
    /// </summary>
    public partial class TextLogEntry : BaseEntry
    {
        protected string message;
        protected string log;
        protected string fullName;

        /// <summary>
        /// The message split into columns by the last Parse; null before.
        /// </summary>
        private string[] columns;

        /// <summary>
        /// A line read now from a text log of host; line breaks at its end are removed.
        /// </summary>
        public TextLogEntry(string host, string message)
        {
            this.host = host;
            this.message = message == null ? null : message.TrimEnd('\r', '\n');
            this.timeGenerated = DateTime.Now.Ticks;
        }

        public TextLogEntry(TLFVersion version, BinaryReader br)
        {
            this.SerializeIn(version, br);
        }

        public override string Log
        {
            get { return this.log; }
        }

        public override string Message
        {
            get { return this.message; }
        }

        /// <summary>
        /// Host and log as the repository names them ("host\log"); the host alone when the entry
        /// came from no repository.
        /// </summary>
        public string FullName
        {
            get { return this.fullName ?? this.DisplayHost; }
        }

        /// <summary>
        /// Splits the message at the delimiter, given as the character(s) or as one of the words
        /// COMMA, SEMICOLON, SPACE and TAB, for GetString and GetDecimal.
        /// </summary>
        public void Parse(string delimiter)
        {
            string delim = delimiter;
            if (delim == "COMMA")
            {
                delim = ",";
            }
            else if (delim == "SEMICOLON")
            {
                delim = ";";
            }
            else if (delim == "SPACE")
            {
                delim = " ";
            }
            else if (delim == "TAB")
            {
                delim = "\t";
            }

            this.columns = (this.message ?? string.Empty).Split(new string[] { delim }, StringSplitOptions.None);
        }

        /// <summary>
        /// The text of a parsed column; empty when the line has fewer columns.
        /// </summary>
        public string GetString(byte column)
        {
            if (this.columns == null || column >= this.columns.Length)
            {
                return string.Empty;
            }

            return this.columns[column];
        }

        /// <summary>
        /// A parsed column as a number; 0 when it is missing or not a number.
        /// </summary>
        public decimal GetDecimal(byte column)
        {
            decimal d;
            return decimal.TryParse(this.GetString(column), out d) ? d : 0m;
        }

        protected void ReadColumns(Func<int, object> col)
        {
            int i = 0;
            this.Id = Convert.ToInt32(col(i++) ?? 0);
            this.message = Convert.ToString(col(i++));
            this.timeGenerated = Convert.ToDateTime(col(i++)).Ticks;
            this.Flag = (EntryFlags)Convert.ToByte(col(i++) ?? (byte)0);
            this.Notes = Convert.ToString(col(i++));
        }

        /// <summary>
        /// The .tlf layout (Version_1): message, time, count, notes and, as the last byte, the flag.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.message ?? string.Empty);
            bw.Write(this.timeGenerated);
            bw.Write(this.Count);
            this.SerializeOutNotesAndFlag(bw);
        }

        private void SerializeIn(TLFVersion version, BinaryReader br)
        {
            if (version > TLFVersion.Version_1)
            {
                throw new NotSupportedException(string.Format("Unsupported text log file version {0}.", (int)version + 1));
            }

            this.message = br.ReadString();
            this.timeGenerated = br.ReadInt64();
            this.Count = br.ReadInt32();
            this.SerializeInNotesAndFlag(br);
        }

        /// <summary>
        /// Two entries are the same line when time and text agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            TextLogEntry e = obj as TextLogEntry;
            if (e == null)
            {
                return false;
            }

            return this.timeGenerated == e.timeGenerated && string.Equals(this.message, e.message);
        }

        public override int GetHashCode()
        {
            return this.timeGenerated.GetHashCode() ^ (this.message == null ? 0 : this.message.GetHashCode());
        }
    }
}
