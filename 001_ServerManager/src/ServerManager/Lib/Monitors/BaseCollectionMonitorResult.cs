/*
 * Base for monitor results made of keyed sub-results. It holds an ordered list of items, derives
 * an overall state and combined messages from them, and serializes them after the base result
 * data. Subclasses supply the concrete item type through CreateResultItem and ReadResultItem. The
 * stream layout is the base result, a 16-bit item count, then each item; every SerializeOut
 * variant writes that header with base.SerializeOut and leaves the per-item part to the item's
 * matching method. The message properties return an explicitly set message first and only build
 * text from items when it is empty.
 */
using ServerManager.Lib.Actions.Syslog;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace ServerManager.Lib.Monitors
{
	public abstract class BaseCollectionMonitorResult : MonitorResult
	{
		protected abstract BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex);
		protected abstract BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message);
		public abstract BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br);
		/// <summary>
		/// Kept in insertion order, and keys may repeat. GetResult's first match, the first ToTxt
		/// row and ItemStatesEqual all depend on this order.
		/// </summary>
		protected List<BaseCollectionMonitorResultItem> items = new List<BaseCollectionMonitorResultItem>();

		public BaseCollectionMonitorResult() {}

		public BaseCollectionMonitorResult(DateTime startTime)
			: base(startTime) {}

		/// <summary>
		/// ReadResultItem is a virtual call made from the base constructor. A subclass override
		/// therefore runs before the subclass's own constructor body and cannot rely on fields set
		/// there.
		/// </summary>
		public BaseCollectionMonitorResult(BinaryReader br)
			: base(br)
		{
			ushort numResults = br.ReadUInt16();
			for (ushort i = 0; i < numResults; i++)
				items.Add(ReadResultItem(br));
		}

		/// <summary>
		/// Reads the same layout but goes through the two-argument ReadResultItem, whose default
		/// implementation ignores the flag.
		/// </summary>
		public BaseCollectionMonitorResult(BinaryReader br, bool readRuntimeVariables)
			: base(br)
		{
			ushort numResults = br.ReadUInt16();
			for (ushort i = 0; i < numResults; i++)
				items.Add(ReadResultItem(br, readRuntimeVariables));
		}

		public BaseCollectionMonitorResult(BaseResult result)
			: base(result) {}

		public void Add(BaseCollectionMonitorResultItem item)
		{
			items.Add(item);
		}

		public void Add(string key, Exception ex)
		{
			items.Add(CreateResultItem(key, ex));
		}

		/// <summary>
		/// Gets the result with the specified key.  If there are multiple results with the
		/// same key, only the first will be returned.
		/// </summary>
		/// <param name="key">The key to search for.</param>
		/// <returns>The result with the specified key.</returns>
		public BaseCollectionMonitorResultItem GetResult(string key)
		{
			foreach (BaseCollectionMonitorResultItem item in items)
			{
				if (string.Compare(item.Key, key) == 0)
					return item;
			}
			// When no item has the key, a new Clear item is returned and is not added to the list.
			// The key comparison is case-sensitive, unlike RemoveItem(string).
			return CreateResultItem(key, MonitorStates.Clear, null);
		}

		/// <summary>
		/// Returns an empty list rather than null when nothing matches.
		/// </summary>
		public List<BaseCollectionMonitorResultItem> GetResults(string key)
		{
			List<BaseCollectionMonitorResultItem> list = new List<BaseCollectionMonitorResultItem>();
			foreach (BaseCollectionMonitorResultItem item in items)
			{
				if (string.Compare(item.Key, key) == 0)
					list.Add(item);
			}
			return list;
		}

		public List<BaseCollectionMonitorResultItem> Items { get { return items; } }

		/// <summary>
		/// Builds a new array on each read, so callers may remove items from the list while looping
		/// over it.
		/// </summary>
		public MonitorResult[] ResultItems
		{
			get
			{
				return items.ToArray();
			}
		}

		public virtual BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readRuntimeVariables)
		{
			return ReadResultItem(br);
		}

		/// <summary>
		/// The item must be a BaseCollectionMonitorResultItem, or the cast throws.
		/// </summary>
		public void RemoveItem(MonitorResult resultItem) { items.Remove((BaseCollectionMonitorResultItem)resultItem); }

		public void RemoveItem(string key)
		{
			// Loops over a copy because removing from a list inside its own foreach would throw.
			// Every item whose key matches, ignoring case, is removed.
			BaseCollectionMonitorResultItem[] results = items.ToArray();
			foreach (BaseCollectionMonitorResultItem result in results)
			{
				if (string.Compare(result.Key, key, true) == 0)
					items.Remove(result);
			}
		}

		public void FilterResultItems(bool hideInformationItems, bool hideErrorItems)
		{
			foreach (MonitorResult resultItem in ResultItems)
			{
				// Relies on enum order: every state up to Information counts as informational.
				// Items in other states apart from Error are always kept.
				if (resultItem.MonitorState <= MonitorStates.Information)
				{
					if (hideInformationItems)
						RemoveItem(resultItem);
				}
				else if (resultItem.MonitorState == MonitorStates.Error)
				{
					if (hideErrorItems)
						RemoveItem(resultItem);
				}
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			// The count is written as a ushort to match the reader. Above 65535 items it wraps,
			// and the reader then reads the wrong number of items.
			bw.Write((ushort)items.Count);
			foreach (BaseCollectionMonitorResultItem item in items)
				item.SerializeOut(bw);
		}

		public override void SerializeOutDetailVariables(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write((ushort)items.Count);
			foreach (BaseCollectionMonitorResultItem item in items)
				item.SerializeOutDetailVariables(bw);
		}

		public override void SerializeOutRuntimeVariables(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write((ushort)items.Count);
			foreach (BaseCollectionMonitorResultItem item in items)
				item.SerializeOutRuntimeVariables(bw);
		}

		public override void SerializeOutStateVariables(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write((ushort)items.Count);
			foreach (BaseCollectionMonitorResultItem item in items)
				item.SerializeOutStateVariables(bw);
		}

		/// <summary>
		/// Determines the overall state of the monitor from the states of its result items.
		/// </summary>
		public virtual void SetMonitorState()
		{
			MonitorResult[] resultItems = ResultItems;
			if (resultItems == null || resultItems.Length == 0)
			{
				MonitorState = MonitorStates.OK;
			}
			else
			{
				MonitorStates state = MonitorStates.OK;
				Exception firstException = null;
				for (int i = 0; i < resultItems.Length; i++)
				{
					MonitorResult result = resultItems[i];
					// The overall state is the item state with the largest underlying byte value,
					// so the enum order decides which state wins.
					state = (MonitorStates)Math.Max((byte)result.MonitorState, (byte)state);
					if (result.Exception != null && firstException == null)
						firstException = result.Exception;
				}
				MonitorState = state;
				// if the state of any of the results is above the 'OK' state, the base class needs an
				// exception: use the first one reported by an item, or a dummy one if there is none
				if (MonitorState > MonitorStates.OK)
					exception = firstException != null ? firstException : new Exception();
			}
			// Both timestamps are set to now, so the derived result has zero duration.
			StartTime = EndTime = DateTime.Now;
		}

		#region result message properties

		/// <summary>
		/// Returns the context message of the result.
		/// </summary>
		public override string Message
		{
			get
			{
				if (string.IsNullOrEmpty(message) == false)
					return message;

				// With no items, the empty or null message is returned unchanged.
				if (items == null || items.Count == 0)
					return message;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < items.Count; i++)
				{
					BaseCollectionMonitorResultItem resultItem = items[i];
					if (sb.Length > 0)
						sb.AppendLine();
					string compareMsg = resultItem.Message;
					// Items whose message already starts with the quoted key and a colon are
					// copied unchanged, so the key is not printed twice.
					if (compareMsg.StartsWith(string.Format("'{0}':", resultItem.Key)))
						sb.Append(compareMsg);
					else
						sb.Append(string.Format("'{0}': {1}", resultItem.Key, compareMsg));
				}
				return sb.ToString();
			}
		}

		public override string SaveMessage
		{
			get
			{
				// An OK result saves no message. Otherwise only the explicitly set message is
				// saved, never one built from items.
				if (MonitorState == MonitorStates.OK)
					return null;
				return message;
			}
		}

		public override string ShortMessage
		{
			get
			{
				if (string.IsNullOrEmpty(message) == false)
					return message;

				if (items == null || items.Count == 0)
					return message;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < items.Count; i++)
				{
					BaseCollectionMonitorResultItem resultItem = items[i];
					if (sb.Length > 0)
						sb.AppendLine();
					sb.Append(string.Format("'{0}': {1}", resultItem.Key, resultItem.Message));
					// Stops after the third item when more follow; for example, five items give
					// three lines plus an ellipsis line.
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
				if (string.IsNullOrEmpty(message) == false)
					return message;

				if (items == null || items.Count == 0)
					return message;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < items.Count; i++)
				{
					BaseCollectionMonitorResultItem resultItem = items[i];
					// Only items above OK are included, so the text is empty when every item is
					// OK.
					if (resultItem.MonitorState > MonitorStates.OK)
					{
						if (sb.Length > 0)
							sb.AppendLine();
						string triggerMessage = resultItem.Message;
						// Unlike Message, this looks for the key anywhere in the text before
						// adding a prefix.
						if (triggerMessage.Contains(resultItem.Key))
							sb.Append(triggerMessage);
						else
							sb.Append(string.Format("'{0}': {1}", resultItem.Key, triggerMessage));
					}
				}
				return sb.ToString();
			}
		}

		#endregion //result message properties

		public override void ToTxt(TemplateCfg templateCfg, AsciiTable tbl)
		{
			// Without items, a single row carries the result's own state and message.
			if (items == null || items.Count == 0)
			{
				tbl.AddRow(new string[] { MonitorState.ToString(), templateCfg.Name, message, StartTimeString });
			}
			else
			{
				// A file-consolidation result gets an extra first row for its target. In that case
				// no item row repeats the template name and time.
				FileConsolidationResult fcr = this as FileConsolidationResult;
				if (fcr != null)
				{
					tbl.AddRow(
							new string[] {
								fcr.Target.MonitorState.ToString(),
								templateCfg.Name,
								string.Format("'{0}': {1}", fcr.Target.Key, fcr.Target.Message),
								StartTimeString
							});
				}
				for (int i = 0; i < items.Count; i++)
				{
					BaseCollectionMonitorResultItem resultItem = items[i];
					// Only the first row carries the template name and start time; later rows
					// leave those columns empty.
					if (i == 0 && fcr == null)
						tbl.AddRow(new string[] { resultItem.MonitorState.ToString(), templateCfg.Name, resultItem.ItemMessage, StartTimeString });
					else
						tbl.AddRow(new string[] { resultItem.MonitorState.ToString(), string.Empty, resultItem.ItemMessage, string.Empty });
				}
			}
		}

		/// <summary>
		/// Writes one row per item with the host, key and message. Without items it writes a single
		/// row with an empty key column.
		/// </summary>
		public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
		{
			if (items.Count == 0)
			{
				tbl.AddRow(new string[] { MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, message, StartTimeString });
			}
			else
			{
				foreach (BaseCollectionMonitorResultItem resultItem in items)
					tbl.AddRow(new string[] { resultItem.MonitorState.ToString(), hostCfg.LongDisplay, resultItem.Key, resultItem.Message, StartTimeString });
			}
		}

		public string CommaSeperatedKeys
		{
			get
			{
				// Null when there are no items; otherwise the keys are joined with ", " in list
				// order.
				string keys = null;
				foreach (BaseCollectionMonitorResultItem item in items)
				{
					if (keys == null)
						keys = item.Key;
					else
						keys += ", " + item.Key;
				}
				return keys;
			}
		}

		/// <summary>
		/// True only when both lists have the same length and, position by position, the same key
		/// (case-sensitive) and state. The same items in a different order compare unequal.
		/// </summary>
		public virtual bool ItemStatesEqual(BaseCollectionMonitorResult result)
		{
			if (items.Count != result.items.Count)
				return false;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].Key != result.items[i].Key)
					return false;
				if (items[i].MonitorState != result.items[i].MonitorState)
					return false;
			}
			return true;
		}
			/// <summary>
		/// The plain-text alert of a collection result: a header with time, host and template,
		/// then one status/key/message block per item (or the result message without items).
		/// </summary>
		protected string LongMessage(HostTemplateContainer container, string title)
		{
			StringBuilder sb = new StringBuilder(4096);
			sb.Append("----------------------------------------\r\n");
			// With no items, the title is replaced by the state name plus " Alert", and the body
			// is the Message text.
			sb.AppendFormat("{0}\r\n", items.Count == 0 ? MonitorState.ToString() + " Alert" : title);
			sb.Append("----------------------------------------\r\n");
			sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
			sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
			sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
			if (items.Count == 0)
			{
				sb.Append(Message);
				return sb.ToString();
			}
			sb.Append("----------------------------------------\r\n");
			foreach (BaseCollectionMonitorResultItem item in items)
			{
				sb.AppendFormat("Status:    {0}\r\n", item.MonitorState);
				sb.AppendFormat("Item:      {0}\r\n", item.Key);
				sb.AppendFormat("Message:   {0}\r\n", item.Message);
				sb.Append("----------------------------------------\r\n");
			}
			return sb.ToString();
		}
	}
}
