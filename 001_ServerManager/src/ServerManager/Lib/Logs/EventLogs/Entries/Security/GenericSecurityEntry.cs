using System;

namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A Security log event whose fields are grouped in sections, as Windows writes them since
	/// Vista/2008:
	/// <code>
	/// Subject:
	/// 	Security ID:	S-1-5-18
	/// 	Account Name:	SERVER$
	/// Member:
	/// 	Security ID:	S-1-5-21-...
	/// </code>
	/// Get(section, field) reads one value by its section and field label.
	/// </summary>
	public class GenericSecurityEntry : BaseSecurityEntry
	{
		public GenericSecurityEntry(CBEventLogEntry entry)
			: base(entry)
		{
		}

		/// <summary>
		/// The value of the field under the line "section:"; the section ends at the next line that
		/// is not indented. Null when the section or the field is missing.
		/// </summary>
		protected string Get(string section, string field)
		{
			bool inSection = false;
			foreach (string line in this.lines)
			{
				if (line.Trim().Length == 0)
				{
					continue;
				}

				if (!char.IsWhiteSpace(line[0]))
				{
					if (inSection)
					{
						return null;
					}

					inSection = string.Compare(line.Trim().TrimEnd(':'), section, StringComparison.OrdinalIgnoreCase) == 0;
					continue;
				}

				string value;
				if (inSection && TryGetValue(line, field, out value))
				{
					return value;
				}
			}

			return null;
		}
	}
}
