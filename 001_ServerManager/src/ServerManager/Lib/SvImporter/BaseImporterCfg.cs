/*
 * Holds the settings shared by the file importers: the source file, the delimiter, the first line
 * to read, and a map from column position to column role. A subclass's Execute reads rows through
 * ReadCsvList or ReadTxtList. For CSV rows, it wraps each split row in a RowValue keyed by this
 * column map and turns it into a HostCfg through CreateHostCfg. Cancellation is polled through a
 * ref bool that the caller can set while reading is under way. The observer field must be set
 * before CreateHostCfg runs, because it reports rejected rows through it.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.SvImporter
{
	/// <summary>
	/// ReadCsvList's switch maps each value to its delimiter string, and any value it does not
	/// match falls back to a comma.
	/// </summary>
	public enum SvDelimiters
	{
		/// Using order and the Id of the Enum to map the Delimiter to the corresponding char
		COMMA,
		TAB,
		SEMICOLON,
		SPACE,
	}
	public enum ColumnTypes
	{
		/// The wizards list these names in order and map the chosen index back to the value;
		/// NULL (index 0) leaves a column out of the import.
		NULL,
		HOST,
		IP,
		USER,
		PASSWORD,
		DOMAIN,
		ALIAS,
		SHARE,
	}
	public abstract class BaseImporterCfg
	{
		#region enum
		#endregion enum
		#region constants/variables
		/// serialized:
		public string FileName;
		public SvDelimiters Delimiter;
		protected const string CANCEL_MESSAGE = "Operation canceled.";
		/// <summary>
		/// The first line is numbered 1, so the default of 1 skips nothing; the setter rejects
		/// anything below 1.
		/// </summary>
		protected int startOnLineNumber = 1;
        /// <summary>
        /// Keys are zero-based positions in a split row. Only positions present here are copied
        /// into a RowValue.
        /// </summary>
        public Dictionary<int, ColumnDefinition> Columns = new Dictionary<int, ColumnDefinition>();
        protected Dats dats;
		/// <summary>
		/// HostImporterCfg assigns this at the start of Execute, and CreateHostCfg sends its error
		/// reports through it.
		/// </summary>
		protected IStatus observer;
		#endregion constants/variables
		#region constructors/destructor
		protected BaseImporterCfg(Dats dats)
		{
            this.dats = dats;
		}
        #endregion
        #region properties
	    public Dats Dats
	    {
            get { return dats; }
	    }
		#endregion properties
		#region public methods
		/// <summary>
		/// Replaces any definition already held at the same index, so each position carries one
		/// role. Two positions may still share a role; the role lookups return whichever they find
		/// first.
		/// </summary>
		public void SetColumn(ColumnDefinition column)
		{
			if (!this.Columns.ContainsKey(column.Index))
			{
				Columns.Add(column.Index, column);
			}
			else
			{
				this.Columns[column.Index] = column;
			}
		}
		public ColumnDefinition GetColumn(int index)
		{
			if (this.Columns.ContainsKey(index))
			{
				return this.Columns[index];
			}
			return null;
		}
		public ColumnDefinition GetHostColumn()
		{
			return GetColumn(ColumnTypes.HOST);
		}
		public ColumnDefinition GetIpColumn()
		{
			return GetColumn(ColumnTypes.IP);
		}
		public ColumnDefinition GetUserColumn()
		{
			return GetColumn(ColumnTypes.USER);
		}
		public ColumnDefinition GetPasswordColumn()
		{
			return GetColumn(ColumnTypes.PASSWORD);
		}
		public ColumnDefinition GetDomainColumn()
		{
			return GetColumn(ColumnTypes.DOMAIN);
		}
		public ColumnDefinition GetAliasColumn()
		{
			return GetColumn(ColumnTypes.ALIAS);
		}
		public ColumnDefinition GetShareColumn()
		{
			return this.GetColumn(ColumnTypes.SHARE);
		}
		/// <summary>
		/// Scans the definitions in dictionary enumeration order and returns the first one with a
		/// matching role, or null if none matches.
		/// </summary>
		public ColumnDefinition GetColumn(ColumnTypes columnType)
		{
			foreach (ColumnDefinition c in this.Columns.Values)
			{
				if (c.ColumnType == columnType)
				{
					return c;
				}
			}
			return null;
		}
		#endregion public methods
		#region properties
		public int StartOnLineNumber
		{
			get
			{
				return startOnLineNumber;
			}
			set
			{
				if (value < 1)
				{
					throw new Exception("Please select a line number greater than 0.");
				}
				startOnLineNumber = value;
			}
		}
		#endregion properties
		#region abstract methods
		public abstract void Execute(IStatus observer, ref bool cancel);
		#endregion
		#region protected methods
		public List<string[]> ReadCsvList(int maxRowCount, ref bool cancel)
		{
			List<string[]> returnValues = new List<string[]>();
			using (StreamReader r = CBFile.OpenStreamReader(this.FileName))
			{
				int j = 1;
				// j is the number of the next line to read. After this loop it equals
				// startOnLineNumber, unless the file ran out first.
				for (; !r.EndOfStream && j < startOnLineNumber; j++)
				{
					r.ReadLine();
				}
				string delimiter;
				switch (this.Delimiter)
				{
					case SvDelimiters.SEMICOLON:
						delimiter = ";";
						break;
					case SvDelimiters.SPACE:
						delimiter = " ";
						break;
					case SvDelimiters.TAB:
						delimiter = "\t";
						break;
					default:
						delimiter = ",";
						break;
				}
				while (!r.EndOfStream && (maxRowCount <= 0 || j < (startOnLineNumber + maxRowCount)))
				{
					// The flag is checked before each line, and throwing here ends the whole read;
					// HostImporterCfg's run methods catch the exception and report its message.
					if (cancel)
					{
						throw new Exception(CANCEL_MESSAGE);
					}
					// StringSplitOptions.None keeps empty fields, so each field's position still
					// matches the keys in Columns. A blank line yields one empty field.
					string[] l = r.ReadLine().Split(new string[1] { delimiter }, StringSplitOptions.None);
					for (int i = 0; i < l.Length; i++)
					{
						string v = l[i];
						v = v.Trim();
						// Trimming both before and after stripping the quotes also clears spaces
						// that sat inside them, so ` " host1 " ` becomes `host1`.
						v = StripQuotes(v);
						v = v.Trim();
						l[i] = v;
					}
					returnValues.Add(l);
					j++;
				}
			}
			return returnValues;
		}

		/// <summary>
		/// Uses the same line window as ReadCsvList, but returns each whole line, trimmed and
		/// unquoted, as a single value.
		/// </summary>
		public List<string> ReadTxtList(int maxRowCount, ref bool cancel)
		{
			List<string> returnValues = new List<string>();
			using (StreamReader r = CBFile.OpenStreamReader(this.FileName))
			{
				int j = 1;
				while (!r.EndOfStream && j < startOnLineNumber)
				{
					r.ReadLine();
					j++;
				}
				while (!r.EndOfStream && (maxRowCount <= 0 || j < (startOnLineNumber + maxRowCount)))
				{
					if (cancel)
					{
						throw new Exception(CANCEL_MESSAGE);
					}
					string v = r.ReadLine();
					v = v.Trim();
					v = StripQuotes(v);
					v = v.Trim();
					returnValues.Add(v);
					j++;
				}
			}
			return returnValues;
		}

		/// <summary>
		/// Removes a single outer pair of quotes, and only when both ends hold the same kind. A
		/// value like 'a" and a lone quote character are returned unchanged, and any inner quotes
		/// are kept.
		/// </summary>
		public string StripQuotes(string val)
		{
			//Excel writes output with quotes around things.. we need to strip this away for consistency
			if (val.Length >= 2 && val.StartsWith("'") && val.EndsWith("'"))
			{
				val = val.Substring(1, val.Length - 2);
				return val;
			}
			if (val.Length >= 2 && val.StartsWith("\"") && val.EndsWith("\""))
			{
				val = val.Substring(1, val.Length - 2);
				return val;
			}
			return val;
		}
        #endregion
		#region public methods
		/// <summary>
		/// The base implementation accepts any configuration; subclasses reject one by throwing.
		/// </summary>
		public virtual void ValidateConfiguration() { }
		#endregion

		/// <summary>
		/// Builds a host from one row, where i is the file line number used in error messages. If
		/// the row has neither a host nor an IP, the server part of a share value starting with \\
		/// becomes the host. Otherwise the method returns null without reporting anything.
		/// </summary>
		protected HostCfg CreateHostCfg(RowValue rowValue, int i)
		{
			HostCfg hostCfg;
			string host = rowValue.GetColumnValue(ColumnTypes.HOST);
			string ip = rowValue.GetColumnValue(ColumnTypes.IP);
			if (string.IsNullOrEmpty(host) && string.IsNullOrEmpty(ip))
			{
				string shareString = rowValue.GetColumnValue(ColumnTypes.SHARE);
				if (!string.IsNullOrEmpty(shareString))
				{
					if (shareString.StartsWith(@"\\"))
					{
						Share newShare = new Share(shareString);
						host = newShare.Server;
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			string alias = rowValue.GetColumnValue(ColumnTypes.ALIAS);
			// When an IP is present it becomes the host key, and the host-name column becomes the
			// alias; the alias column is used only when no host name was given.
			if (!string.IsNullOrEmpty(ip))
			{
				hostCfg = new HostCfg(dats, ip);
				if (!string.IsNullOrEmpty(host))
				{
					hostCfg.Alias = host;
				}
				else
				{
					hostCfg.Alias = alias;
				}
			}
			else
			{
				hostCfg = new HostCfg(dats, host);
				hostCfg.Alias = alias;
			}
			hostCfg.User = rowValue.GetColumnValue(ColumnTypes.USER);
			hostCfg.Pswd = rowValue.GetColumnValue(ColumnTypes.PASSWORD);
			hostCfg.Domain = rowValue.GetColumnValue(ColumnTypes.DOMAIN);
			// Rows whose resulting host is empty or contains a space are reported at line i and
			// return null, which the caller counts as an error.
			if (string.IsNullOrEmpty(hostCfg.Host))
			{
				observer.Status(Priority.Error, string.Format(Properties.Resources.HOST_IMPORTER_HOST_CSV_FORMAT_ERROR, i));
				return null;
			}
			if (hostCfg.Host.Contains(" "))
			{
				observer.Status(Priority.Error, string.Format(Properties.Resources.HOST_IMPORTER_HOST_FORMAT_ERROR, host, i));
				return null;
			}
			return hostCfg;
		}
	}
}
