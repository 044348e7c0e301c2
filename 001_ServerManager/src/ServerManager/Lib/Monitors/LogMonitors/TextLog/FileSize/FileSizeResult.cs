/*
 * Collects one FileSizeResultItem per scanned file and renders the collection as text for alerts,
 * reports and emails. Message, ShortMessage and TriggerMessage return the result's own message
 * when one is set. Otherwise they join the item messages one per line, each prefixed with its
 * quoted file name. LongMessage chooses among three layouts: no items, a recovered OK result, or
 * an alert that lists only the items above Clear. The constructors copy a result item by item or
 * read it from a binary stream.
 */
using System;
using System.Text;
using System.IO;

using ServerManager.Lib.Templates;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
	public class FileSizeResult : BaseCollectionMonitorResult
	{
		public FileSizeResult() : base()
		{
		}

		public FileSizeResult(DateTime startTime) : base(startTime)
		{
		}

		public FileSizeResult(System.IO.BinaryReader br) : base(br)
		{
		}

		/// <summary>
		/// Items are deep-copied only when the source is also a FileSizeResult; for any other
		/// source, only the base data is copied.
		/// </summary>
		public FileSizeResult(BaseResult result) : base(result)
		{
			FileSizeResult r = result as FileSizeResult;
			if (r != null)
			{
				foreach(FileSizeResultItem item in r.Items)
				{
					items.Add(new FileSizeResultItem(item));
				}
			}
		}

		public override MonitorResult CreateCopy()
		{
			return new FileSizeResultItem(this);
		}

		public override ResultTypes Type 
		{ 
			get { return ResultTypes.FileSize; }
		}

		protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
		{
			return new FileSizeResultItem(key, ex);
		}

		protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
		{
			// Creates an item with the state and message passed in.
			return new FileSizeResultItem(key, monitorState, message);
		}

		public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
		{
			return new FileSizeResultItem(br);
		}

		public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readFromPacket)
		{
			return new FileSizeResultItem(br, readFromPacket);
		}

		/// <summary>
		/// With no items, the text is the base message while the result is still Initialized and
		/// "File not found." otherwise; an item whose message already starts with its quoted file
		/// name is not prefixed a second time.
		/// </summary>
		public override string Message
		{
			get
			{
				if (message != null && message.Length > 0) return message;

				if (items == null || items.Count == 0)
				{
					return (MonitorState == MonitorStates.Initialized) ? base.Message : "File not found.";
				}

				StringBuilder sb = new StringBuilder();
				for(int n = 0; n < items.Count ; n++)
				{
					BaseFileResultItem item = (BaseFileResultItem)items[n];
					if (sb.Length > 0) sb.AppendLine();

					string itemMessage = item.Message;
					if (itemMessage != null)
					{
						if (itemMessage.StartsWith(string.Format("'{0}':", item.FileName)))
						{
							sb.Append(itemMessage);
						}
						else
						{
							sb.Append(string.Format("'{0}': {1}", item.FileName, itemMessage));
						}
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Lists at most three items: with five items, the third line is followed by "..." and the
		/// loop stops. With no items, it returns the message field, which is null or empty at that
		/// point.
		/// </summary>
		public override string ShortMessage
		{
			get
			{
				if (message != null && message.Length > 0) return message;

				if (items == null || items.Count == 0)
				{
					return message;
				}

				StringBuilder sb = new StringBuilder();
				for(int n = 0; n < items.Count ; n++)
				{
					BaseFileResultItem item = (BaseFileResultItem)items[n];
					if (sb.Length > 0) sb.AppendLine();

					sb.Append(string.Format("'{0}': {1}", item.FileName, item.Message));

					if (n == 2 && items.Count > 3)
					{
						sb.AppendLine("\r\n...");
						break;
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Includes only items above Clear, so OK items are left out; an item message that already
		/// contains the item key is added without a file name prefix.
		/// </summary>
		public override string TriggerMessage
		{
			get
			{
				if (message != null && message.Length > 0) return message;

				if (items == null || items.Count == 0)
				{
					return message;
				}

				StringBuilder sb = new StringBuilder();
				for(int n = 0 ; n < items.Count ; n++)
				{
					BaseFileResultItem item = (BaseFileResultItem)items[n];

					//If the item state is Warning, Critical, or Error, then append the message.
					if (item.MonitorState > MonitorStates.Clear)
					{
						if (sb.Length > 0) sb.AppendLine();

						string itemMessage = item.Message;
					
						if (itemMessage.Contains(item.Key))
						{
							sb.Append(itemMessage);
						}
						else 
						{
							sb.Append(string.Format("'{0}': {1}", item.FileName, itemMessage));
						}
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Writes one six-column row per item; with no items, it writes a single row carrying the
		/// result's state and message, with the key and size columns left empty.
		/// </summary>
		public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
		{
			if (items.Count == 0)
			{
				tbl.AddRow(new string[]{this.MonitorState.ToString(), hostCfg.LongDisplay, string.Empty, string.Empty, this.Message, this.StartTimeString});
			}
			else
			{
				foreach(FileSizeResultItem item in items)
				{
					tbl.AddRow(new string[]{item.MonitorState.ToString(), hostCfg.LongDisplay, item.Key, item.SizeString, item.TriggerMessage, this.StartTimeString});
				}
			}
		}

		/// <summary>
		/// With no items, it reports the alert with the template's mask names joined by ", ". An OK
		/// result lists every item as recovered. Any other state lists only the items above Clear,
		/// and an Error item shows its message in place of the size rows. The Mask row is added
		/// only when the key differs from the generic UNC path of the file name, that is, when the
		/// item came from a wildcard mask.
		/// </summary>
		public string LongMessage(HostTemplateContainer container)
		{
			StringBuilder sb = new StringBuilder(4096);

			if (items.Count == 0)
			{
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);

				string masks = null;
				foreach(MaskCfg maskCfg in ((FileSizeTemplateCfg)container.TemplateCfg.BaseCfg).MaskCfgs)
				{
					if (masks == null)
					{
						masks = maskCfg.Name;
					}
					else
					{
						masks += ", " + maskCfg.Name;
					}
				}

				sb.AppendFormat("Masks:     {0}\r\n", masks);
				sb.AppendFormat("Message:   {0}", Message);
			}
			else if (MonitorState == MonitorStates.OK)
			{
				sb.Append("----------------------------------------\r\n");
				sb.Append("File Size Monitor Recovered\r\n");
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
				sb.Append("----------------------------------------\r\n");

				foreach(FileSizeResultItem item in items)
				{
					AsciiTable tbl = new AsciiTable();
					tbl.ShowHeader = false;
					tbl.ShowBoarders = false;
					tbl.AddColumn(string.Empty, Alignment.LEFT);
					tbl.AddColumn(string.Empty, Alignment.LEFT);
					tbl.AddRow(new string[]{"Status:", item.MonitorState.ToString()});
					tbl.AddRow(new string[]{"File:", item.FileName});
					tbl.AddRow(new string[]{"Size:", item.SizeString});
					tbl.AddRow(new string[]{"Change in Size:", item.DeltaFileSizeString});
					//If the give key does not match the path for the 'FileName', (i.e, the mask) then display it.
					if (item.Key != FileSystemHelper.GetGenericUncPath(item.FileName)) tbl.AddRow(new string[]{"Mask:", item.Key});

					sb.AppendLine(tbl.Generate());

					sb.AppendLine("----------------------------------------");
				}
			}
			else
			{
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("{0} File Size Alert\r\n", MonitorState.ToString());
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
				sb.Append("----------------------------------------\r\n");

				foreach(FileSizeResultItem item in items)
				{
					//If the item state is Warning, Critical, or Error, then append the message.
					if (item.MonitorState > MonitorStates.Clear)
					{
						AsciiTable tbl = new AsciiTable();
						tbl.ShowHeader = false;
						tbl.ShowBoarders = false;
						tbl.AddColumn(string.Empty, Alignment.LEFT);
						tbl.AddColumn(string.Empty, Alignment.LEFT);
						tbl.AddRow(new string[]{"Status:", item.MonitorState.ToString()});
						tbl.AddRow(new string[]{"File:", item.FileName});
						if (item.MonitorState == MonitorStates.Error)
						{
							tbl.AddRow(new string[]{"Error:", item.Message});
						}
						else
						{
							tbl.AddRow(new string[]{"Size:", item.SizeString});
							tbl.AddRow(new string[]{"Change in Size:", item.DeltaFileSizeString});
						}
						//If the give key does not match the path for the 'FileName', (i.e, the mask) then display it.
						if (item.Key != FileSystemHelper.GetGenericUncPath(item.FileName)) tbl.AddRow(new string[]{"Mask:", item.Key});

						sb.AppendLine(tbl.Generate());

						sb.AppendLine("----------------------------------------");
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Items are paired by position, so two results whose files are listed in a different order
		/// compare as unequal.
		/// </summary>
		public override bool ItemStatesEqual(BaseCollectionMonitorResult result)
		{
			//First ensure the count of items is equal between the two results...
			if (items.Count != result.Items.Count) return false;

			/*Then cycle the items in this collection result.  Matching and comparing
			 the item states at the same time.
			*/
			for (int i = 0; i < items.Count; i++)
			{
				//If neither the keys nor the file names are equal, return false
				if (items[i].Key != result.Items[i].Key && ((FileSizeResultItem)items[i]).FileName != ((FileSizeResultItem)result.Items[i]).FileName) return false;

				//If the states aren't equal, return false.
				if (items[i].MonitorState != result.Items[i].MonitorState) return false;
			}

			//Not found false, and return true.
			return true;
		}

		/// <summary>
		/// Removes only the first item with both the given key and file name, and returns at once
		/// so the list is not enumerated again after it has been changed.
		/// </summary>
		public void RemoveItem(string key, string fileName)
		{
			foreach(FileSizeResultItem item in this.items)
			{
				if (item.Key == key && item.FileName == fileName)
				{
					this.items.Remove(item);
					return;
				}
			}
		}
	}
}
