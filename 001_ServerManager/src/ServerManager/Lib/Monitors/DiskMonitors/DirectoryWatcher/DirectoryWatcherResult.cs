/*
 * Collection result for a directory watcher monitor, holding one item per watched directory. It
 * builds those items from keys, exceptions or binary records and renders them as a short message,
 * a full trigger message, summary table rows or a long alert text. A non-empty explicit message on
 * the result overrides any text built from the items. When ItemResult is set and items exist,
 * LongMessage reports just that one directory.
 */
using System;
using System.IO;
using System.Text;

using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{
	public class DirectoryWatcherResult : BaseCollectionMonitorResult
	{
		/// <summary>
		/// When set, and the collection is not empty, it turns LongMessage into a single-directory
		/// notification.
		/// </summary>
		public DirectoryWatcherResultItem ItemResult;
	
		/// <summary>
		/// This is the only constructor we can use to create a model.
		/// </summary>
		public DirectoryWatcherResult()
		{
		}

		public DirectoryWatcherResult(DateTime startTime) : base(startTime)
		{
			// Start and end are the same instant, so a new result has zero duration.
			this.EndTime = startTime;
		}

		public DirectoryWatcherResult(BinaryReader br) : base(br)
		{
		}

		/// <summary>
		/// This constructor is used by the result history in the State Dat.
		/// </summary>
		/// <param name="result"></param>
		public DirectoryWatcherResult(BaseResult result) : base(result)
		{
			// Items are copied only when the source is also a directory watcher result. Each copy
			// shares the source item's Data by reference.
			DirectoryWatcherResult dmResult = result as DirectoryWatcherResult;

			if (dmResult != null)
			{
				foreach (DirectoryWatcherResultItem item in dmResult.Items)
				{
					this.Add(new DirectoryWatcherResultItem(item));
				}
			}
		}
		
		public override MonitorResult CreateCopy()
		{
			return new DirectoryWatcherResultItem(this);
		}

		public override ResultTypes Type
		{
			get
			{
				return ResultTypes.DirectoryWatcher;
			}
		}
		
		/// <summary>
		/// They either send us a good key or an exception.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		protected override BaseCollectionMonitorResultItem CreateResultItem
			(string key, Exception ex)
		{
			return new DirectoryWatcherResultItem(key, ex);
		}

		protected override BaseCollectionMonitorResultItem CreateResultItem
			(string key, MonitorStates monitorState, string message)
		{
			return new DirectoryWatcherResultItem(key, monitorState, message);
		}

		public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
		{
			// Called once per serialized item while the base class reads a result.
			return new DirectoryWatcherResultItem(br);
		}

		public override string ItemMessage
		{
			get
			{
				// Keeps the base message reachable, because Message below is redirected to the
				// trigger text.
				return base.Message;
			}
		}

		public override string Message
		{
			get
			{
				return this.TriggerMessage;
			}
		}

		public override string ShortMessage
		{
			get
			{
				// When a DBMonitors.BaseStateDat.Raise(...) message is passed
				// in.
				if (!string.IsNullOrEmpty(this.message))
				{
					return this.message;
				}

				// Reached only when message is null or empty, so that empty value is returned.
				if (this.items == null || this.items.Count == 0)
				{
					return this.message;
				}

				StringBuilder msg = new StringBuilder();

				for (int i=0; i < this.items.Count; i++)
				{
					BaseCollectionMonitorResultItem item = this.items[i];

					if (item.MonitorState != MonitorStates.OK)
					{
						if (msg.Length > 0)
						{
							msg.AppendLine();
						}

						msg.Append(string.Format("'{0}': {1}", item.Key, item.Message));

						// The cut-off is tested only when the item at index 2 is itself non-OK.
						// For example, with five items that are all non-OK, three lines are
						// written and then a "..." line, and the loop stops.
						if (i == 2)
						{
							if (this.items.Count > 3)
							{
								msg.AppendLine("\r\n...");

								break;
							}
						}
					}
				}

				return msg.ToString();
			}
		}

		public string SummaryMessage
		{
			get
			{
				return base.Message;
			}
		}

		public override string TriggerMessage
		{
			get
			{
				// When a DBMonitors.BaseStateDat.Raise(...) message is passed
				// in.
				if (!string.IsNullOrEmpty(this.message))
				{
					return this.message;
				}

				if (this.items == null || this.items.Count == 0)
				{
					return this.message;
				}

				StringBuilder msg = new StringBuilder();

				// We should have gotten a summary and are outputting one
				// message per line.
				for (int i=0; i < this.items.Count; i++)
				{
					BaseCollectionMonitorResultItem item = this.items[i];

					if (item.MonitorState != MonitorStates.OK)
					{
						if (msg.Length > 0)
						{
							msg.AppendLine();
						}

						string itemMessage = item.Message;

						// Skips adding the key twice. For example, for key C:\Logs an item message
						// of "'C:\Logs': changed" is appended unchanged, while "changed" becomes
						// "'C:\Logs': changed".
						if (itemMessage.StartsWith(string.Format("'{0}':", item.Key)))
						{
							msg.Append(itemMessage);
						}
						else
						{
							msg.Append(string.Format("'{0}': {1}", item.Key, itemMessage));
						}
					}
				}

				return msg.ToString();
			}
		}

		/// <summary>
		/// This gets called when we are summarizing monitors.
		/// </summary>
		/// <param name="hostCfg"></param>
		/// <param name="tbl"></param>
		public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
		{
			// With no items, a single row carries the result's state, host, four blank cells,
			// message and start time.
			if (this.items.Count == 0)
			{
				tbl.AddRow(new string[] 
					{
						this.MonitorState.ToString(), 
						hostCfg.LongDisplay,
						String.Empty,
						String.Empty,
						String.Empty,
						String.Empty,
						this.message,
						this.StartTimeString
					});
			}
			else
			{
				// Every item is cast to DirectoryWatcherResultItem, so an item of another type
				// throws InvalidCastException.
				foreach (DirectoryWatcherResultItem item in this.items)
				{
					tbl.AddRow(new string[] 
						{
							item.MonitorState.ToString(),
							hostCfg.LongDisplay,
							item.Key,
							item.TriggerMessage,
							this.StartTimeString
						}
					);
				}
			}
		}

		public string LongMessage(HostTemplateContainer container)
		{
			StringBuilder sb = new StringBuilder(4096);

			// Backwards compatible way we create these strings.
			if (this.items.Count == 0)
			{
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("{0} Alert\r\n", this.MonitorState.ToString());
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:     {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:     {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template: {0}\r\n", container.TemplateCfg.Name);
				sb.Append(this.Message);
			}
			else if (this.ItemResult != null)
			{
				sb.Append("----------------------------------------\r\n");
				sb.Append("Directory Watcher Notification\r\n");
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
				sb.AppendFormat("Directory: {0}\r\n", this.ItemResult.Key);
				sb.AppendLine(this.ItemResult.Message);
			}
			else
			{
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Directory Watcher {0} Alert\r\n", this.MonitorState.ToString());
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
				sb.Append("----------------------------------------\r\n");

				// When a warning comes from the state dat explicity.
				foreach (DirectoryWatcherResultItem item in this.items)
				{
					if (item.MonitorState != MonitorStates.OK)
					{
						// An item is left out only when the overall state is Error and the item is
						// a Warning. For example, an Error result with one Error and one Warning
						// directory lists just the Error directory.
						if (this.MonitorState != MonitorStates.Error || 
							item.MonitorState != MonitorStates.Warning)
						{
							sb.AppendFormat("Directory: {0}\r\n", item.Key);
							sb.AppendLine(item.Message);
							sb.Append("----------------------------------------\r\n");
						}
					}
				}
			}

			return sb.ToString();
		}
	}
}
