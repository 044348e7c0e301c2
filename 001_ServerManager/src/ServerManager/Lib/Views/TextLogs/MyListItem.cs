using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Views.TextLogs
{
	/// <summary>
	/// List row wrapping a TextLogEntry, optionally tied to the id of the repository log it came
	/// from.
	/// </summary>
	public class MyListItem : BaseMyListItem
	{
		private TextLogEntry textLogEntry;
		public RepositoryTextLogId RepLogId;
		/// <summary>1-based position of the entry in the file it was read from.</summary>
		public long EntryNumber;

		public MyListItem(TextLogEntry entry)
			: base(entry)
		{
			this.textLogEntry = entry;
		}

		public new TextLogEntry Entry
		{
			get { return this.textLogEntry; }
		}

		public string Log
		{
			get { return this.textLogEntry.Log; }
		}

		public string DisplayHost
		{
			get { return this.textLogEntry.DisplayHost; }
		}

		public int FrequencyCount
		{
			get { return this.textLogEntry.Count; }
		}

		/// <summary>
		/// A count of zero shows an empty cell rather than "0".
		/// </summary>
		public string DisplayFrequencyCount
		{
			get { return this.FrequencyCount == 0 ? string.Empty : this.FrequencyCount.ToString(); }
		}
	}
}
