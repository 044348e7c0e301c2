using System.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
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

		public IRepositoryTextLog RepLog;

		public MyListItem(TextLogEntry entry, IRepositoryTextLog repLog)
			: this(entry)
		{
			this.RepLog = repLog;
		}

		/// <summary>
		/// Reads what SerializeOut wrote: the id (Int32), the entry, then the count (Int32).
		/// </summary>
		public MyListItem(RepositoryTextLogId repLogId, TLFVersion version, BinaryReader br)
		{
			this.RepLogId = repLogId;
			int id = br.ReadInt32();
			base.entry = this.textLogEntry = new TextLogEntry(repLogId, version, br);
			base.entry.Id = id;
			base.entry.Count = br.ReadInt32();
		}

		public void SerializeOut(BinaryWriter bw)
		{
			this.textLogEntry.SerializeOutToPacket(bw);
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
