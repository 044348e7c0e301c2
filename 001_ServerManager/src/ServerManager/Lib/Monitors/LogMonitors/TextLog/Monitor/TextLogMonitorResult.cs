/*
 * Holds the outcome of checking text logs as one collection result with one
 * TextLogMonitorResultItem per log or file, and turns those items into combined messages and
 * text-table rows. Each item keeps the read position reached in its log (From, LastKnownLength),
 * any unfinished line, the last parsed entry and the download and filter counts. Items are saved
 * and restored through BinaryWriter/BinaryReader in a fixed field order, or partly loaded from a
 * DataRow. The item's SetDownloadMessage marks the item OK and stores a summary built from those
 * counts and positions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Data;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Formatting;
using System.Threading;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor
{
	public class TextLogMonitorResult : BaseCollectionMonitorResult
	{
		public TextLogMonitorResult() : base() { }
		public TextLogMonitorResult(DateTime startTime) : base(startTime) { }
		public TextLogMonitorResult(BinaryReader br) : base(br) { }

		/// <summary>
		/// Each item is rebuilt through the item copy constructor, so the new result gets its own
		/// item objects rather than sharing the source's.
		/// </summary>
		public TextLogMonitorResult(BaseResult result) : base(result)
		{
			if (result is TextLogMonitorResult tmr)
			{	// travel the base items and copy to new items()
				foreach (TextLogMonitorResultItem item in tmr.Items)
					items.Add(new TextLogMonitorResultItem(item));
			}
		}

		public override MonitorResult CreateCopy() { return new TextLogMonitorResult(this); }

		public override ResultTypes Type { get { return ResultTypes.TextLogMonitor; } }

		protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
		{
			return new TextLogMonitorResultItem(key, ex);
		}

		protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
		{
			return new TextLogMonitorResultItem(key, monitorState, message);
		}

		public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
		{
			return new TextLogMonitorResultItem(br);
		}

		public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readFromPacket)
		{
			return new TextLogMonitorResultItem(br);
		}

		/// <summary>
		/// A message set on the result itself wins; otherwise each item's message goes on its own
		/// line, prefixed with its LogId, e.g. LogId "app" and "Downloaded: 5" give "'app':
		/// Downloaded: 5". Any item with a null message makes the whole property null.
		/// </summary>
		public override string Message
		{
			get 
			{
				if (!string.IsNullOrEmpty(message))
					return message;

				if (items == null || items.Count == 0)
					return MonitorState == MonitorStates.Initialized ? base.Message : "File not found.";

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < items.Count; i++)
				{
					TextLogMonitorResultItem item = (TextLogMonitorResultItem)items[i];
					if (sb.Length > 0)
						sb.AppendLine();
					string msg = item.Message;
					if (msg == null)
						return null;
					// Skips the prefix when the item message already begins with it, so it is not
					// written twice.
					if (msg.StartsWith(string.Format("'{0}':", item.LogId)))
						sb.Append(msg);
					else
						sb.Append(string.Format("'{0}': {1}", item.LogId, msg));
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Lists at most three items, keyed by FileName; with four or more, a "..." line follows
		/// the third and the loop stops.
		/// </summary>
		public override string ShortMessage
		{
			get 
			{
				if (!string.IsNullOrEmpty(message))
					return message;

				// Only reached when message is null or empty, so that value is returned as is.
				if (items == null || items.Count == 0)
					return message;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < items.Count; i++)
				{
					TextLogMonitorResultItem item = (TextLogMonitorResultItem)items[i];
					if (sb.Length > 0)
						sb.AppendLine();
					sb.Append(string.Format("'{0}': {1}", item.FileName, item.Message));
					if (i == 2 && items.Count > 3)
					{
						sb.AppendLine("\r\n...");
						break;
					}
				}
				return sb.ToString();
			}
		}

		public override string TriggerMessage
		{
			get 
			{
				if (!string.IsNullOrEmpty(message))
					return message;

				if (items == null || items.Count == 0)
					return message;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < items.Count; i++)
				{	// only those actively in trigger state
					TextLogMonitorResultItem item = (TextLogMonitorResultItem)items[i];
					// Only items whose state has a numeric value above 2 are listed; the others
					// are left out.
					if ((byte)item.MonitorState > 2)
					{
						if (sb.Length > 0)
							sb.AppendLine();
						string msg = item.Message;
						// A message that already contains the item Key is used unchanged;
						// otherwise it is prefixed with the LogId.
						if (msg != null && msg.Contains(item.Key))
							sb.Append(msg);
						else
							sb.Append(string.Format("'{0}': {1}", item.LogId, msg));
					}
				}
				return sb.ToString();
			}
		}

		public override void ToTxt(TemplateCfg templateCfg, AsciiTable tbl)
		{
			if (items == null || items.Count == 0)
			{
				tbl.AddRow(new string[] { MonitorState.ToString(), templateCfg.Name, message, StartTimeString });
			}
			else
			{
				for (int i = 0; i < items.Count; i++)
				{
					TextLogMonitorResultItem item = (TextLogMonitorResultItem)items[i];
					// Only the first row carries the template name and start time; later rows
					// leave those columns blank so the items read as one group.
					if (i == 0)
						tbl.AddRow(new string[] { item.MonitorState.ToString(), templateCfg.Name, item.ItemMessage, StartTimeString });
					else
						tbl.AddRow(new string[] { item.MonitorState.ToString(), string.Empty, item.ItemMessage, string.Empty });
				}
			}
		}

		public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
		{
			if (items.Count == 0)
			{
				tbl.AddRow(new string[] { MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, message, StartTimeString });
			}
			else
			{
				foreach (TextLogMonitorResultItem item in items)
					tbl.AddRow(new string[] { item.MonitorState.ToString(), hostCfg.LongDisplay, item.LogId, item.Message, StartTimeString });
			}
		}

		/// <summary>
		/// Compares items by position, so the same items in a different order count as unequal. An
		/// identity mismatch needs both Key and FileName to differ; e.g. the same Key on another
		/// file still passes to the state check.
		/// </summary>
		public override bool ItemStatesEqual(BaseCollectionMonitorResult result)
		{
			if (items.Count != result.Items.Count)
				return false;

			for (int i = 0; i < items.Count; i++)
			{
				if ((items[i].Key != result.Items[i].Key) && (((TextLogMonitorResultItem)items[i]).FileName != ((TextLogMonitorResultItem)result.Items[i]).FileName))
					return false;

				if (items[i].MonitorState != result.Items[i].MonitorState)
					return false;
			}
			return true;
		}

		public void RemoveItem(string key, string fileName)
		{
			foreach (TextLogMonitorResultItem item in items)
			{
				if ((item.Key == key) && (item.FileName == fileName))
				{
					// The break ends the loop right after the removal, so enumeration does not
					// continue over the changed collection; only the first match is removed.
					items.Remove(item);
					break;
				}
			}
		}
	}

	public class TextLogMonitorResultItem : BaseFileResultItem
	{
		/// <summary>
		/// Read position reached so far; the download summary shows it as "From".
		/// </summary>
		public long From;
		/// <summary>
		/// Shown as "To" in the download summary.
		/// </summary>
		public long LastKnownLength;
		public string PendingSingleLineData;
		public TextLogEntry LastEntry;
		public uint NumberOfEntriesDownloaded;
		public uint NumberOfEntriesFiltered;

		public TextLogMonitorResultItem() : base() { }
		public TextLogMonitorResultItem(string mask) : base(mask) { }
		public TextLogMonitorResultItem(string mask, Exception ex) : base(mask, ex) { }
		public TextLogMonitorResultItem(string mask, MonitorStates monitorState, string message) : base(mask, monitorState, message) { }
		public TextLogMonitorResultItem(string mask, string fileName) : base(mask, fileName) { }
		public TextLogMonitorResultItem(string mask, string fileName, Exception ex) : base(mask, fileName, ex) { }
		public TextLogMonitorResultItem(string mask, string fileName, MonitorStates monitorState, string message) : base(mask, fileName, monitorState, message) { }

		/// <summary>
		/// Fields are read in exactly the order SerializeOut writes them; a true flag means a
		/// version byte and a LastEntry follow.
		/// </summary>
		public TextLogMonitorResultItem(BinaryReader br) : base(br)
		{
			NumberOfEntriesDownloaded = br.ReadUInt32();
			NumberOfEntriesFiltered = br.ReadUInt32();
			From = br.ReadInt64();
			LastKnownLength = br.ReadInt64();
			PendingSingleLineData = br.ReadString();
			if (br.ReadBoolean())
			{
				TLFVersion version = (TLFVersion)br.ReadByte();
				LastEntry = new TextLogEntry(version, br);
			}
		}

		public TextLogMonitorResultItem(DataRow dr) : base(dr)
		{
			// The item's own columns start at index 7, after the base columns.
			// PendingSingleLineData and LastEntry are not loaded from a row and stay at their
			// defaults.
			int index = 7;
			NumberOfEntriesDownloaded = DBBase.GetUInt(dr, index++);
			NumberOfEntriesFiltered = DBBase.GetUInt(dr, index++);
			From = DBBase.GetInt(dr, index++);
			LastKnownLength = DBBase.GetInt(dr, index++);
		}

		public TextLogMonitorResultItem(TextLogMonitorResultItem itemResult) : base(itemResult)
		{
			NumberOfEntriesDownloaded = itemResult.NumberOfEntriesDownloaded;
			NumberOfEntriesFiltered = itemResult.NumberOfEntriesFiltered;
			From = itemResult.From;
			LastKnownLength = itemResult.LastKnownLength;
			PendingSingleLineData = itemResult.PendingSingleLineData;
			LastEntry = itemResult.LastEntry;
		}

		public TextLogMonitorResultItem(BaseCollectionMonitorResult result) : base(result) { }

		public override MonitorResult CreateCopy() { return new TextLogMonitorResultItem(this); }

		public override ResultTypes Type { get { return ResultTypes.TextLogMonitorItem; } }

		/// <summary>
		/// Saves the raw message field, not a composed text.
		/// </summary>
		public override string SaveMessage { get { return message; } }

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(NumberOfEntriesDownloaded);
			bw.Write(NumberOfEntriesFiltered);
			bw.Write(From);
			bw.Write(LastKnownLength);
			bw.WriteString(PendingSingleLineData);
			if (LastEntry != null)
			{
				bw.Write(true);
				// The version byte written here is always 0, and the reader casts it to
				// TLFVersion.
				bw.Write((byte)0);
				LastEntry.SerializeOut(bw);
			}
			else
				bw.Write(false);
		}

		/// <summary>
		/// Besides building the message, this sets the item state to OK and stamps EndTime with
		/// local time.
		/// </summary>
		public void SetDownloadMessage()
		{
			MonitorState = MonitorStates.OK;
			EndTime = DateTime.Now;
			message = DownloadMessage;
		}

		/// <summary>
		/// E.g. 1234 downloaded, 0 filtered, From 0, LastKnownLength 5120 gives "Downloaded: 1,234
		/// From: 0  To: 5,120"; the Filtered part appears only when its count is above zero. Digit
		/// grouping follows the current culture.
		/// </summary>
		private string DownloadMessage
		{
			get
			{
				StringBuilder txt = new StringBuilder();

				txt.Append("Downloaded: " + NumberOfEntriesDownloadedString);
				if (NumberOfEntriesFiltered > 0)
					txt.Append("  Filtered: " + NumberOfEntriesFilteredString);
				txt.Append("  From: " + FromString);
				txt.Append("  To: " + LastKnownLengthString);

				return txt.ToString();
			}
		}

		public string NumberOfEntriesDownloadedString
		{
			get
			{
				// When IsDataValid is false the count is shown as an empty string, not 0; the
				// other string properties follow the same rule.
				if (!IsDataValid)
					return string.Empty;

				return string.Format("{0:n0}", NumberOfEntriesDownloaded);
			}
		}

		public string NumberOfEntriesFilteredString
		{
			get
			{
				if (!IsDataValid)
					return string.Empty;

				return string.Format("{0:n0}", NumberOfEntriesFiltered);
			}
		}

		public string FromString
		{
			get
			{
				if (!IsDataValid)
					return string.Empty;

				return string.Format("{0:n0}", From);
			}
		}

		public string LastKnownLengthString
		{
			get
			{
				if (!IsDataValid)
					return string.Empty;

				return string.Format("{0:n0}", LastKnownLength);
			}
		}
	}
}
