/*
 * Holds the outcome of one file consolidation run: a Target item for the shared output directory,
 * plus one collection item per source root inherited from BaseCollectionMonitorResult. Each
 * Serialize method writes Target after the base data, and the BinaryReader constructor reads it
 * back in the same position, so these orders have to stay aligned. Message, ToTxt and LongMessage
 * render the target first and then each item, producing status lines, ASCII table rows and alert
 * text.
 */
using System;
using System.IO;
using System.Text;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Export;

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	public class FileConsolidationResult : BaseCollectionMonitorResult
	{
		/// <summary>
		/// Every constructor assigns this field, so it is non-null after construction.
		/// </summary>
		public FileConsolidationResultItem Target;
		
		public FileConsolidationResult()
		{
			this.Target = new FileConsolidationResultItem();
		}

		public FileConsolidationResult( DateTime startTime) 
			: base( startTime)
		{
			this.Target = new FileConsolidationResultItem();
		}

		/// <summary>
		/// Reads the base data first and then Target, matching the order SerializeOut writes.
		/// </summary>
		public FileConsolidationResult(BinaryReader br)
			: base(br)
		{
			this.Target = new FileConsolidationResultItem(br);
		}

		/// <summary>
		/// Copying from another FileConsolidationResult deep-copies its Target. For any other
		/// result type, a fresh Target takes over the source's state and times, so the summary
		/// still shows them.
		/// </summary>
		public FileConsolidationResult( BaseResult result)
			: base( result)
		{
			FileConsolidationResult fcResult = result as FileConsolidationResult;
			if (fcResult != null)
			{
				this.Target = new FileConsolidationResultItem(fcResult.Target);
			}
			else
			{
				this.Target = new FileConsolidationResultItem();
				this.Target.MonitorState = result.MonitorState;
				this.Target.StartTime = result.StartTime;
				this.Target.EndTime = result.EndTime;
			}
		}
		
		public override MonitorResult CreateCopy()
		{
			return new FileConsolidationResultItem(this);
		}

		#region Data ...

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			this.Target.SerializeOut(bw);
		}

		/// <summary>
		/// The detail, runtime and state variants each write the full Target rather than a subset.
		/// </summary>
		public override void SerializeOutDetailVariables(BinaryWriter bw)
		{
			base.SerializeOutDetailVariables(bw);
			this.Target.SerializeOut(bw);
		}


		public override void SerializeOutRuntimeVariables(BinaryWriter bw)
		{
			base.SerializeOutRuntimeVariables(bw);
			this.Target.SerializeOut(bw);
		}

		public override void SerializeOutStateVariables(BinaryWriter bw)
		{
			base.SerializeOutStateVariables(bw);
			this.Target.SerializeOut(bw);
		}

		#endregion

		#region Properties ...

		public override ResultTypes Type
		{
			get
			{
				return ResultTypes.FileConsolidation;
			}
		}

		/// <summary>
		/// Factory hooks that let the base collection create and deserialize its items as
		/// FileConsolidationResultItem, which ToTxt and LongMessage rely on when they cast.
		/// </summary>
		protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
		{
			return new FileConsolidationResultItem(key, ex);
		}
		protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
		{
			return new FileConsolidationResultItem(key, monitorState, message);
		}
		public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
		{
			return new FileConsolidationResultItem(br);
		}

		/// <summary>
		/// An explicit message wins; with no items, the target's message stands alone. Otherwise
		/// the target and each item are joined one per line, each prefixed with its quoted key
		/// unless its message already contains that key: key C:\Logs with message "Copied 3 files."
		/// gives 'C:\Logs': Copied 3 files.
		/// </summary>
		public override string Message
		{
			get
			{
				if (!String.IsNullOrEmpty(this.message))
				{
					return this.message;
				}

				if (this.items == null || this.items.Count == 0)
				{
					return this.Target.Message;
				}

				StringBuilder sb = new StringBuilder();

				if (!String.IsNullOrEmpty(this.Target.Key))
				{
					string s = this.Target.Message;
					if (s.Contains(this.Target.Key))
					{
						sb.Append(s);
					}
					else
					{
						sb.Append(String.Format("'{0}': {1}", this.Target.Key, s));
					}
				}

				for (int i = 0; i < this.items.Count; i++)
				{
					BaseCollectionMonitorResultItem item = this.items[i];

					if (sb.Length > 0)
					{
						sb.AppendLine();
					}

					string s = item.Message;
					if (s.Contains(item.Key))
					{
						sb.Append(s);
					}
					else
					{
						sb.Append(String.Format("'{0}': {1}", item.Key, s));
					}
				}
				return sb.ToString();
			}
		}

		#endregion

		#region Alert ...

		// ToTxt ...

		public override void ToTxt( HostCfg hostCfg, AsciiTable tbl)
		{
			// With no items there is one row carrying only state, host, start time and the raw
			// message field, with six empty columns. Otherwise a target row is followed by one row
			// per item, all ten columns wide.
			if (this.items.Count == 0)
			{
				tbl.AddRow(new string[] { this.MonitorState.ToString(),
					hostCfg.LongDisplay,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					this.StartTimeString,
					this.message });
			}
			else
			{
				tbl.AddRow(new string[] { this.MonitorState.ToString(),
					hostCfg.LongDisplay,
					this.Target.Key,
					this.Target.NumberOfFilesCopiedString,
					this.Target.SizeOfFilesCopiedString,
					this.Target.NumberOfFilesDeletedString,
					this.Target.SizeOfFilesDeletedString,
					this.Target.SizeString,
					this.StartTimeString,
					this.Target.TriggerMessage });

				foreach (FileConsolidationResultItem item in this.items)
				{
					tbl.AddRow(new string[] { item.MonitorState.ToString(),
						hostCfg.LongDisplay,
						item.Key,
						item.NumberOfFilesCopiedString,
						item.SizeOfFilesCopiedString,
						item.NumberOfFilesDeletedString,
						item.SizeOfFilesDeletedString,
						item.SizeString,
						this.StartTimeString,
						item.TriggerMessage });
				}
			}
		}

		/// <summary>
		/// Builds alert text. With no items it writes a short header plus Message; otherwise it
		/// writes a header with the target's totals, then a borderless two-column table for each
		/// item, separated by dashed lines.
		/// </summary>
		public string LongMessage(HostTemplateContainer container)
		{
			StringBuilder sb = new StringBuilder( 4096);
			if (this.items.Count == 0)
			{
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat( "{0} Alert\r\n", this.MonitorState.ToString());
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);

				sb.Append(this.Message);
			}
			else
			{
				sb.Append("----------------------------------------\r\n");
				sb.Append("File Consolidation Results\r\n");
				sb.Append("----------------------------------------\r\n");
				sb.AppendFormat("Time:            {0}\r\n", DateTime.Now.ToString());
				sb.AppendFormat("Host:            {0}\r\n", container.HostCfg.LongDisplay);
				sb.AppendFormat("Template:        {0}\r\n", container.TemplateCfg.Name);
				sb.AppendFormat("Status:          {0}\r\n", this.MonitorState);
				sb.AppendFormat("Directory:       {0}\r\n", this.Target.Key);

				// When the overall state is OK, the counts are shown for the target and for every
				// item; otherwise an Error entry shows its message in place of counts.
				if (this.MonitorState == MonitorStates.OK)
				{
					sb.AppendFormat("Copied:          {0} / {1}\r\n", this.Target.NumberOfFilesCopiedString, this.Target.SizeOfFilesCopiedString);
					sb.AppendFormat("Deleted:         {0} / {1}\r\n", this.Target.NumberOfFilesDeletedString, this.Target.SizeOfFilesDeletedString);
					sb.AppendFormat("Directory Size:  {0}\r\n", this.Target.SizeString);
					sb.Append("----------------------------------------\r\n");

					// Iterate through each directory and list the metrics ...

					foreach (FileConsolidationResultItem item in this.items)
					{
						AsciiTable tbl = new AsciiTable();
						tbl.ShowHeader = false;
						tbl.ShowBoarders = false;
						tbl.AddColumn(string.Empty, Alignment.LEFT);
						tbl.AddColumn(string.Empty, Alignment.LEFT);
						tbl.AddRow(new string[] { "Status:", item.MonitorState.ToString() });
						tbl.AddRow(new string[] { "Directory:", item.Key });
						tbl.AddRow(new string[] { "Copied:", String.Format("{0} / {1}", item.NumberOfFilesCopiedString, item.SizeOfFilesCopiedString) });
						tbl.AddRow(new string[] { "Deleted:", String.Format("{0} / {1}", item.NumberOfFilesDeletedString, item.SizeOfFilesDeletedString) });
						tbl.AddRow(new string[] { "Directory Size:", item.SizeString });

						sb.AppendLine(tbl.Generate());
						sb.AppendLine("----------------------------------------");
					}
				}
				else
				{
					// An Error target shows its message; any other non-OK target still lists its
					// totals.
					if (this.Target.MonitorState == MonitorStates.Error)
					{
						sb.AppendFormat("Error:     {0}\r\n", this.Target.Message);
					}
					else
					{
						sb.AppendFormat("Copied:          {0} / {1}\r\n", this.Target.NumberOfFilesCopiedString, this.Target.SizeOfFilesCopiedString);
						sb.AppendFormat("Deleted:         {0} / {1}\r\n", this.Target.NumberOfFilesDeletedString, this.Target.SizeOfFilesDeletedString);
						sb.AppendFormat("Directory Size:  {0}\r\n", this.Target.SizeString);
					}
					sb.Append("----------------------------------------\r\n");

					// Iterate through each directory and list the metrics ...

					foreach (FileConsolidationResultItem item in this.items)
					{
						AsciiTable tbl = new AsciiTable();
						tbl.ShowHeader = false;
						tbl.ShowBoarders = false;
						tbl.AddColumn(string.Empty, Alignment.LEFT);
						tbl.AddColumn(string.Empty, Alignment.LEFT);
						tbl.AddRow(new string[] { "Status:", item.MonitorState.ToString() });
						tbl.AddRow(new string[] { "Directory:", item.Key });
						// Each item is judged on its own state, so a failed root shows its error
						// while the other roots keep their counts.
						if (item.MonitorState == MonitorStates.Error)
						{
							tbl.AddRow(new string[] { "Error:", item.Message });
						}
						else
						{
							tbl.AddRow(new string[] { "Copied:", String.Format("{0} / {1}", item.NumberOfFilesCopiedString, item.SizeOfFilesCopiedString) });
							tbl.AddRow(new string[] { "Deleted:", String.Format("{0} / {1}", item.NumberOfFilesDeletedString, item.SizeOfFilesDeletedString) });
							tbl.AddRow(new string[] { "Direcgtory Size:", item.SizeString});
						}

						sb.AppendLine(tbl.Generate());
						sb.AppendLine("----------------------------------------");
					}
				}
			}
			return sb.ToString();
		}
		#endregion
	}
}
