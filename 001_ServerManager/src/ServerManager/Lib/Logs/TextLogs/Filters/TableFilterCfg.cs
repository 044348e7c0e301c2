/*
 * Configures a filter that treats each text log line as a delimited record, holding the delimiter,
 * the line number of the header record and a list of column definitions, each with a name, a byte
 * index and a data type. IsMatch parses an entry with this configuration and then evaluates the
 * criteria group against it. Columns are added one at a time with duplicate checks, or inferred by
 * LoadColumns from sample lines that GetTopLines reads while impersonating the file's host.
 * Setters and column changes set isDirty. SerializeOut writes the version 2 layout, and the
 * BinaryReader constructor reads either version back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
    [Serializable]
    public class TableFilterCfg : BaseComplexFilterCfg
    {
        #region FIELDS

        /// <summary>
        /// Version 1 streams have no first record index; version 2 writes it as a UInt16 ahead of
        /// the delimiter.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        /// <summary>
        /// Checked against the underlying stream position before each line is read, so the last
        /// line read can run past this limit.
        /// </summary>
        private const int MAX_TEST_LENGTH = 1024 * 1024;
        private const int MAX_ENTRIES = 100;

        /// <summary>
        /// Holds either literal delimiter text or one of the names COMMA, SEMICOLON, SPACE or TAB,
        /// which only LoadColumns translates.
        /// </summary>
        private string delimiter;
        /// <summary>
        /// One-based line number of the header record; 0 means there is no header, and LoadColumns
        /// generates names Column1, Column2 and so on.
        /// </summary>
        private ushort firstRecordIndex = 0;

        private List<ColumnFilterCfg> columnFilterCfgs = new List<ColumnFilterCfg>();

		#endregion FIELDS

		#region INITIALIZATION

		/// <summary>
		/// A new configuration starts with a comma delimiter, first record index 0 and no columns.
		/// </summary>
		public TableFilterCfg(FilterCfg filterCfg)
            : base(filterCfg)
        {
            this.delimiter = ",";
		}

		/// <summary>
		/// Copies the index and delimiter and clones each column through its copy constructor. When
		/// cfg is not a TableFilterCfg, only the comma default is set.
		/// </summary>
		public TableFilterCfg(FilterCfg filterCfg, BaseComplexFilterCfg cfg, bool copy)
            : base(filterCfg, cfg, copy)
        {
            TableFilterCfg tableFilterCfg = cfg as TableFilterCfg;

            if (tableFilterCfg != null)
            {
                this.firstRecordIndex = tableFilterCfg.firstRecordIndex;
                this.delimiter = tableFilterCfg.delimiter;

                foreach (ColumnFilterCfg c in tableFilterCfg.columnFilterCfgs)
                {
					this.columnFilterCfgs.Add(new ColumnFilterCfg(c));
                }
            }
            else
            {
                this.delimiter = ",";
            }
		}

		/// <summary>
		/// Reads the base data, then a version byte, the UInt16 index for version 2 only, the
		/// delimiter, a one-byte column count and that many columns.
		/// </summary>
		public TableFilterCfg(FilterCfg filterCfg, BinaryReader br)
            : base(filterCfg, br)
        {
            byte version = br.ReadByte();

            // VERSION_1 - 1 is 0, so only versions 1 and 2 are accepted.
            if (version > VERSION_2 || version == VERSION_1 - 1)
                throw new Exception("TableFilterCfg: Invalid version");

            if (version > VERSION_1)
            {
                this.firstRecordIndex = br.ReadUInt16();
            }

            this.delimiter = br.ReadString();

            // The count is a single byte, so at most 255 columns are read. AddColumn and
            // LoadColumns keep to this limit.
            int count = br.ReadByte();
            for (int i = 0; i < count; i++)
            {
                this.columnFilterCfgs.Add(new ColumnFilterCfg(br));
            }
		}

		/// <summary>
		/// Takes the group, delimiter and column list from the legacy object. The first record
		/// index stays at 0.
		/// </summary>
		public TableFilterCfg(FilterCfg filterCfg, SM.LogManager.Lib.Filters.TextLog.TableFilterCfg legacyCfg)
            : this(filterCfg)
        {
            this.group = legacyCfg.Group;
            this.delimiter = legacyCfg.Delimiter;
            this.columnFilterCfgs = legacyCfg.ColumnFilterCfgs;
        }

		#endregion INITIALIZATION

		#region PROPERTIES

		/// <summary>
		/// Always reports CSV, whatever the delimiter is.
		/// </summary>
		public override FilterTypes Type
        {
            get
            {
                return FilterTypes.CSV;
            }
        }

        public string Delimiter
        {
            get
            {
                return this.delimiter;
            }
            set
            {
                // Uses ordinal string comparison, so only a real change marks the configuration
                // dirty.
                if(this.delimiter != value)
                {
                    this.delimiter = value;
                    this.isDirty = true;
                }
            }
        }

        public ushort FirstRecordIndex
        {
            get
            {
                return this.firstRecordIndex;
            }
            set
            {
                if (this.firstRecordIndex != value)
                {
                    this.firstRecordIndex = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Rejects a column when 255 already exist, when a name matches an existing one ignoring
        /// case, or when its Index is already in use. For example, adding "Price" beside "price"
        /// throws the name error.
        /// </summary>
        public void AddColumn(ColumnFilterCfg columnFilterCfg)
        {
            if(this.columnFilterCfgs.Count == 255)
            {
                throw new Exception(Properties.Resources.STR_TABLE_FILTER_MAX_CLM_ERROR);
            }

            foreach (ColumnFilterCfg cfc in this.columnFilterCfgs)
            {
                if (string.Compare(cfc.Name, columnFilterCfg.Name, true) == 0)
                {
                    throw new Exception(Properties.Resources.STR_TABLE_FILTER_NAME_ERROR);
                }

                if (cfc.Index == columnFilterCfg.Index)
                {
                    throw new Exception(Properties.Resources.STR_TABLE_FILTER_INDEX_ERROR);
                }
            }

            this.columnFilterCfgs.Add(columnFilterCfg);
            this.isDirty = true;
        }

        public void RemoveColumn(ColumnFilterCfg columnFilterCfg)
        {
            // Contains and Remove compare with ColumnFilterCfg.Equals. isDirty is set only when a
            // column was found.
            if (this.columnFilterCfgs.Contains(columnFilterCfg))
            {
                this.columnFilterCfgs.Remove(columnFilterCfg);
                this.isDirty = true;
            }
        }

        public void ClearColumns()
        {
            if(this.columnFilterCfgs.Count > 0)
            {
                this.columnFilterCfgs.Clear();
                this.isDirty = true;
            }
        }

        public List<ColumnFilterCfg> ColumnFilterCfgs
        {
            get
            {
                // Returns a new list sorted by Index, so adding to or removing from it leaves the
                // stored columns unchanged.
                return this.columnFilterCfgs
                    .OrderBy(i=>i.Index)
                    .ToList();
            }
            set
            {
                // Stores the given list without the count, name or index checks that AddColumn
                // makes.
                this.columnFilterCfgs = value;
                this.isDirty = true;
            }
		}

		#endregion PROPERTIES

		#region METHODS

		/// <summary>
		/// All three overloads produce CriteriaGroup instances: a new empty group, one read from a
		/// stream under a parent, or a copy of a source group.
		/// </summary>
		public override BaseCriteriaGroup CreateCriteriaGroup()
        {
            return new CriteriaGroup();
        }

		public override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br)
        {
            return new CriteriaGroup(parent, br);
        }

		public override BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup src)
        {
            return new CriteriaGroup(parent, src);
        }

		public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 2, so version 1 data is upgraded the next time it is saved.
            bw.Write(VERSION_2);

            bw.Write(this.firstRecordIndex);
            bw.Write(this.delimiter);

            // Columns are written in stored order, not in the Index order that the
            // ColumnFilterCfgs getter returns.
            bw.Write((byte)this.columnFilterCfgs.Count);
            foreach (ColumnFilterCfg cfc in this.columnFilterCfgs)
            {
                cfc.SerializeOut(bw);
            }
        }

        public ColumnFilterCfg GetColumn(int index)
        {
            // The cast keeps only the low byte, so an index of 256 looks up column 0.
            byte index0 = (byte)index;
            foreach (ColumnFilterCfg cfc in this.columnFilterCfgs)
            {
                if (cfc.Index == index0)
                    return cfc;
            }

            return null;
        }

        public ColumnFilterCfg GetColumn(string name)
        {
            foreach (ColumnFilterCfg cfc in this.columnFilterCfgs)
            {
                // Returns the first column whose name matches ignoring case, or null if none
                // matches.
                if (string.Compare(cfc.Name, name, true) == 0)
                    return cfc;
            }

            return null;
        }

        public override bool IsMatch(TextLogEntry e)
        {
            // The entry is parsed with this configuration before the criteria group is evaluated
            // against it.
            e.Parse(this);
            return this.group.IsMatch(e);
        }

        /// <summary>
        /// Requires base equality first, then compares the delimiter and the columns pairwise in
        /// stored order. The first record index is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            if (obj == this)
                return true;

            TableFilterCfg tableFilterCfg = obj as TableFilterCfg;
            if (tableFilterCfg == null)
                return false;

            if (this.delimiter != tableFilterCfg.delimiter)
                return false;

            if(this.columnFilterCfgs == null && tableFilterCfg.columnFilterCfgs != null
                || this.columnFilterCfgs != null && tableFilterCfg.columnFilterCfgs == null)
            {
                return false;
            }

            if(this.columnFilterCfgs != null && tableFilterCfg.columnFilterCfgs != null
                && this.columnFilterCfgs.Count != tableFilterCfg.columnFilterCfgs.Count)
            {
                return false;
            }

            // Both lists are non-null with equal counts here, so indexing the other list is in
            // range.
            for (int i = 0; i < this.columnFilterCfgs.Count; i++)
            {
                if (!this.columnFilterCfgs[i].Equals(tableFilterCfg.columnFilterCfgs[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Uses the base hash, which stays consistent because Equals returns true only when the
            // base parts are equal.
            return base.GetHashCode();
        }

        /// <summary>
        /// Resolves the host from the share's server name and uses a new HostCfg when HostsDat has
        /// none. It then reads at most MAX_ENTRIES lines while impersonating that host.
        /// </summary>
        public List<string> GetTopLines(string fileName)
        {
            Dats dats = this.filterCfg.Dats;
            List<string> records = new List<string>();

            Share share = new Share(fileName);
            HostCfg hostCfg = dats.HostsDat.GetItem(share.Server);
            if(hostCfg == null)
            {
                hostCfg = new HostCfg(dats, share.Server);
            }

            using (new Security.Impersonation(hostCfg))
            {
                using (StreamReader sr = IO.CBFile.OpenStreamReader(fileName, true))
                {
                    if (sr.BaseStream.Length == 0)
                        throw new Exception(Properties.Resources.STR_FILE_IS_EMPTY);

                    if (sr.BaseStream.Length < 0)
                        throw new Exception(Properties.Resources.STR_FILE_LENGTH_IS_NEGATIVE);

                    // Stops at end of stream, at 100 lines, or once the stream position reaches 1
                    // MiB, whichever comes first.
                    while ((!sr.EndOfStream) && sr.BaseStream.Position < MAX_TEST_LENGTH)
                    {
                        records.Add(sr.ReadLine());
                        if (records.Count >= MAX_ENTRIES)
                            break;
                    }
                }
            }

            // Throws when no line was read, so callers always get at least one line.
            if (records.Count <= 0)
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_FOUND);

            return records;
        }

        public void LoadColumns(List<string> lines)
        {
            string delim = this.delimiter;

            // Translates named delimiters into their characters. Any other value is used as
            // literal split text.
            if (delim == "COMMA")
                delim = ",";
            else if (delim == "SEMICOLON")
                delim = ";";
            else if (delim == "SPACE")
                delim = " ";
            else if (delim == "TAB")
                delim = "\t";

            int readCounter = 0;

            string[] headerColumns = null;
			string[] delimiter = new string[] { delim };
			List<string>[] columns = null;

            int hi = this.firstRecordIndex - 1;
            foreach(string l in lines)
            {
                if(readCounter < hi)
                {
                    readCounter++;
                    continue;
                }

                string[] fields;
                // With no header, the first line only fixes the column count. Its real text is
                // replaced by generated names, and it falls through to be split again as data.
                if (hi == -1 && readCounter == 0)
                {
                    headerColumns = l.Split(delimiter, StringSplitOptions.None);
                    for (int i = 0; i < headerColumns.Length; i++)
                    {
                        headerColumns[i] = "Column" + (i + 1);
                    }

                    columns = new List<string>[headerColumns.Length];
                    for (int i = 0; i < headerColumns.Length; i++)
                    {
                        columns[i] = new List<string>();
                    }

                    readCounter++;
                }
                else if(hi == readCounter)
                {
                    // The header line supplies the names and is skipped as data by the continue.
                    headerColumns = l.Split(delimiter, StringSplitOptions.None);

                    columns = new List<string>[headerColumns.Length];
                    for (int i = 0; i < headerColumns.Length; i++)
                    {
                        columns[i] = new List<string>();
                    }

                    readCounter++;
                    continue;
                }

                fields = l.Split(delimiter, StringSplitOptions.None);

                // The header fixes the column count. Shorter rows add null for the missing fields,
                // and extra fields are ignored.
                for (int i = 0; i < headerColumns.Length; i++)
                {
                    columns[i].Add(i < fields.Length ? fields[i] : null);
                }
            }

            // Reached when the lines run out before the header line, for example 2 lines with
            // firstRecordIndex 5.
            if (headerColumns == null)
                throw new Exception(Properties.Resources.STR_NO_ENTRIES_FOUND);

            this.columnFilterCfgs.Clear();
            for(int i=0; i<headerColumns.Length; i++)
            {
                // Column indexes and the column count are stored as a byte, so at most 255 columns are added.
                if (i > 254) break;

                // Find the column type
                if (IsDecimalArray(columns[i]))
                {
                    this.columnFilterCfgs.Add(new ColumnFilterCfg(headerColumns[i], (byte)i, TableColumnDataTypes.Decimal));
                    continue;
                }
                else // IsString
                {
                    this.columnFilterCfgs.Add(new ColumnFilterCfg(headerColumns[i], (byte)i, TableColumnDataTypes.String));
                    continue;
                }
            }
            this.isDirty = true;
        }

        /// <summary>
        /// Returns false when there are no values. Null and empty values are skipped, so a column
        /// whose values are all empty counts as decimal. decimal.TryParse uses the current
        /// culture's number format.
        /// </summary>
        private bool IsDecimalArray(List<string> values)
        {
            if (values == null || values.Count == 0)
                return false;

            foreach(string v in values)
            {
                if (!string.IsNullOrEmpty(v))
                {
                    decimal r;
                    if (!decimal.TryParse(v, out r))
                        return false;
                }
            }

            return true;
        }
        #endregion METHODS
    }
}
