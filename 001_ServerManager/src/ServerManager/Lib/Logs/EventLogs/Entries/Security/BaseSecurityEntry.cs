using System;

namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A Security log event read from its message text. Windows writes such a message as a first
	/// line that describes the event, then one "Label:	value" line per field:
	/// <code>
	/// Successful Logon:
	/// 	User Name:	Administrator
	/// 	Domain:		SERVER
	/// </code>
	/// Get reads one value by its label.
	/// </summary>
	public abstract class BaseSecurityEntry : IEventLogEntry
	{
		private readonly CBEventLogEntry entry;
		protected readonly string[] lines;

		protected BaseSecurityEntry(CBEventLogEntry entry)
		{
			this.entry = entry;
			string message = entry.Message ?? string.Empty;
			this.lines = message.Replace("\r\n", "\n").Split('\n');
		}

		public CBEventLogEntry Entry
		{
			get { return this.entry; }
		}

		/// <summary>
		/// The first line of the message without its closing colon, e.g. "Successful Logon" or
		/// "An account was successfully logged on.".
		/// </summary>
		public string Description
		{
			get
			{
				foreach (string line in this.lines)
				{
					if (line.Trim().Length > 0)
					{
						return line.Trim().TrimEnd(':');
					}
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// The value of the first field labelled so, wherever it stands; null when there is none.
		/// </summary>
		protected string Get(string field)
		{
			foreach (string line in this.lines)
			{
				string value;
				if (TryGetValue(line, field, out value))
				{
					return value;
				}
			}

			return null;
		}

		/// <summary>
		/// A field holding a number, such as "Logon Type:	3"; 0 when missing or not a number.
		/// </summary>
		protected static int ToInt(string value)
		{
			int i;
			return int.TryParse(value, out i) ? i : 0;
		}

		/// <summary>
		/// A status or result code as Windows prints it, in hex ("0x18", "0xC000006A") or in
		/// decimal; 0 when missing or unreadable.
		/// </summary>
		protected static uint ToCode(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return 0;
			}

			uint code;
			if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				return uint.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out code) ? code : 0;
			}

			return uint.TryParse(value, out code) ? code : 0;
		}

		protected static bool TryGetValue(string line, string field, out string value)
		{
			value = null;
			string trimmed = line.Trim();
			int colon = trimmed.IndexOf(':');
			if (colon <= 0)
			{
				return false;
			}

			if (string.Compare(trimmed.Substring(0, colon).Trim(), field, StringComparison.OrdinalIgnoreCase) != 0)
			{
				return false;
			}

			value = trimmed.Substring(colon + 1).Trim();
			return true;
		}
	}
}
