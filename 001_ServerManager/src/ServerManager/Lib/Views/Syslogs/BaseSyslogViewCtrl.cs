/*
 * Base control for syslog list views, built on a ListControl of MyListItem rows, with derived
 * views supplying host, log, filter name, display string and time range through virtual properties
 * that return null or zero here. Find and FindAll walk the list items, selecting or marking the
 * entries a filter matches, and both clear old marks first. Export, Email and Print copy entries
 * out of the list, sort them newest first, fill a SyslogViewerActionData and pass it to the
 * exporter or the email form. When the view gives no time range, the range comes from the newest
 * and oldest entries. The ListControl property must be set before any of these run.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ServerManager.Lib.Logs.Syslogs.Entries;
using BinaryComponents.SuperList;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.IO;
using ServerManager.Lib.Export;

namespace ServerManager.Lib.Views.Syslogs
{
	public class BaseSyslogViewCtrl : BaseDocumentViewCtrl, ISyslogCtrl, IStatus
	{
		private ListControl lst;

		protected Column frequencyColumn;

		public BaseSyslogViewCtrl()
		{
			HelpTopic = HelpTopics.SYSLOG_VIEWER;

			// Sorts on the raw count while the cell shows DisplayFrequencyCount; the export and print
			// templates switch to the hide-duplicates layout only when this column is in the list.
			frequencyColumn = new Column("frequency", string.Empty, 20, item => ((MyListItem)item).Entry.Count);
			frequencyColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).DisplayFrequencyCount;
			frequencyColumn.ShowHeaderSortArrow = false;
			frequencyColumn.HeaderIcon = Resources.frequency;
		}

		#region ISyslogCtrl Members

		public ListControl ListControl
		{
			get { return lst; }
			set { lst = value; }
		}

		#endregion

		protected virtual string Hosts
		{
			get { return null; }
		}

		protected virtual string Logs
		{
			get { return null; }
		}

		protected virtual string FullName
		{
			get { return null; }
		}

		protected virtual string DisplayString
		{
			get { return null; }
		}

		protected virtual string FilterName
		{
			get { return null; }
		}

		/// <summary>
		/// FromTicks and ToTicks both zero tells Export, Email and Print to take the range from the
		/// entries themselves instead.
		/// </summary>
		protected virtual long FromTicks
		{
			get { return 0; }
		}

		protected virtual long ToTicks
		{
			get { return 0; }
		}

		/// <summary>
		/// Puts the first item of each selected row on its own line, skips rows with no items, and
		/// leaves the clipboard alone when nothing was collected.
		/// </summary>
		protected void Copy()
		{
			StringBuilder sb = new StringBuilder();
			foreach (RowIdentifier identifier in lst.SelectedItems)
			{
				if (identifier.Items.Length > 0)
					sb.AppendLine(identifier.Items[0].ToString());
			}

			if (sb.Length > 0)
				Clipboard.SetDataObject(sb.ToString());
		}

		/// <summary>
		/// Group key for the list: hands the entry's timestamp to the list's own time grouping.
		/// </summary>
		protected string GroupByTime(object o)
		{
			MyListItem item = (MyListItem)o;
			return lst.GroupByTime(item.Entry.DateTime);
		}

		protected void Find()
		{
			MainFormHelper.IMainForm.FindSyslogEntryForm.Show();
			MainFormHelper.IMainForm.FindSyslogEntryForm.Focus();
		}

		protected void FindNext()
		{
			MainFormHelper.IMainForm.FindSyslogEntryForm.FindNext();
		}

		/// <summary>
		/// Starts next to the first selected row and stops at the first entry the filter matches,
		/// selecting it.
		/// </summary>
		public void Find(FindSyslogEntryForm findForm, bool searchUp, Filter filter)
		{
			ClearMarks();

			// -1 means no selection, so a downward search starts at index 0 and an upward search
			// starts at -2 and checks no rows.
			int firstSelectedItemIndex = -1;
			if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length > 0)
			{
				firstSelectedItemIndex = lst.Items.IndexOf(lst.SelectedItems[0].Items[0]);
				// When the selection is a group header rather than a plain row, step back one so a
				// downward search also tests the group's first item. From a plain row the search
				// starts after it.
				if (!searchUp && !(lst.SelectedItems[0] is BinaryComponents.SuperList.Sections.ListSection.NonGroupRow))
					firstSelectedItemIndex--;
			}

			// Search down
			if (!searchUp)
			{
				for (int i = firstSelectedItemIndex + 1; i < lst.Items.Count; i++)
				{
					MyListItem listItem = (MyListItem)lst.Items[i];

					if (filter.IsMatch(listItem.Entry))
					{
						lst.SelectItem(listItem);
						return;
					}
				}

				// Reached only when no later item matched, and the selection is left where it was.
				CBMessageBox.ShowInformation("The end of the page was reached.");

				return;
			}

			// Search up
			for (int i = firstSelectedItemIndex - 1; i >= 0; i--)
			{
				MyListItem listItem = (MyListItem)lst.Items[i];

				if (filter.IsMatch(listItem.Entry))
				{
					lst.SelectItem(listItem);
					return;
				}
			}

			CBMessageBox.ShowInformation("The beginning of the page was reached.");
		}

		/// <summary>
		/// Marks every matching entry instead of moving the selection.
		/// </summary>
		public void FindAll(FindSyslogEntryForm findForm, bool searchUp, Filter filter)
		{
			ClearMarks();

			List<MyListItem> items = new List<MyListItem>();
			foreach (MyListItem listItem in lst.Items.ToArray())
			{
				if (filter.IsMatch(listItem.Entry))
					items.Add(listItem);
			}

			// With no matches nothing is marked, though earlier marks are already cleared.
			if (items.Count == 0)
			{
				CBMessageBox.ShowInformation("No matching events were found.");
				return;
			}

			foreach (MyListItem item in items)
			{
				item.Mark = true;
			}

			lst.Invalidate();
		}

		public void ClearMarks()
		{
			foreach (MyListItem listItem in lst.Items.ToArray())
			{
				listItem.Mark = false;
			}

			lst.Invalidate();
		}

		protected void Export()
		{
			try
			{
				// An empty page throws into the catch below, so the user sees the message and no
				// file dialog opens.
				if (lst.Items.Count == 0)
					throw new Exception(Resources.STR_NO_ENTRIES_TO_EXPORT_PAGE);

				string fileName = CBFile.GetExportFileName(FileTypes.SLF);
				// An empty or null name ends the export before the wait cursor is set, with
				// nothing written.
				if (string.IsNullOrEmpty(fileName))
					return;

				SetWaitCursor();

				string template = null;
				FileTypes fileType = FileExportFactory.GetFileType(fileName);
				// Only HTML and PDF take a template, and other types export with null. When the
				// frequency column is shown, the hide-duplicates template is used.
				if (fileType == FileTypes.HTML || fileType == FileTypes.PDF)
				{
					if (lst.Columns.Contains(frequencyColumn))
						template = UserPreferencesDat.SaveSyslogViewHideDuplicatesAsHtmlTemplate;
					else
						template = UserPreferencesDat.SaveSyslogViewAsHtmlTemplate;
				}

				SyslogViewerActionData data = new SyslogViewerActionData(dats);

				List<SyslogEntry> lstEntries = new List<SyslogEntry>();
				foreach (MyListItem item in lst.Items.ToArray())
				{
					lstEntries.Add(item.Entry);
				}
				//order by DateTime descending
				var entries = lstEntries.OrderByDescending((i) => { return i.DateTime; });

				data.Filter = FilterName;
				data.Host = this.Hosts;
				data.Name = DisplayString;
				data.Entries = entries.ToArray();
				data.FromTicks = FromTicks;
				data.ToTicks = ToTicks;
				
				//manually check FromDate and ToDate. Need entries sorted by descending
				if (data.FromTicks == 0 && data.ToTicks == 0 && entries.Count() > 0)
				{
					//note the reversal due to the descending order
					data.ToTicks = entries.First().DateTime.Ticks;
					data.FromTicks = entries.Last().DateTime.Ticks;
				}

				FileExportFactory.Export(fileName, SaveOptions.OVERWRITE, data, template, this);

				if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to open\r\n" + fileName + "?"))
					Process.Start(fileName);
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// Runs after success or after a caught error, restoring the cursor set before the
			// export.
			SetDefaultCursor();
		}

		protected void Email()
		{
			List<SyslogEntry> lstEntries = new List<SyslogEntry>();
			foreach (MyListItem item in lst.Items.ToArray())
			{
				lstEntries.Add(item.Entry);
			}
			Email(lstEntries, false);
		}

		protected void EmailSelectedEntries()
		{
			List<SyslogEntry> lstEntries = new List<SyslogEntry>();
			// Every item of each selected row is included, not just the first as in Copy.
			foreach (RowIdentifier identifier in lst.SelectedItems.ToArray())
			{
				foreach (MyListItem item in identifier.Items)
				{
					lstEntries.Add(item.Entry);
				}
			}
			Email(lstEntries, true);
		}

		/// <summary>
		/// Builds the same data as Export, but has no empty check, and selectedEntries is passed on
		/// to EmailLogsForm.
		/// </summary>
		private void Email(List<SyslogEntry> entries, bool selectedEntries)
		{
			SyslogViewerActionData data = new SyslogViewerActionData(dats);
			
			//order by DateTime descending
			var lstEntries = entries.OrderByDescending((i) => { return i.DateTime; });
			
			data.Filter = FilterName;
			data.Host = this.Hosts;
			data.Name = DisplayString;
			data.Entries = lstEntries.ToArray();
			data.FromTicks = FromTicks;
			data.ToTicks = ToTicks;

			//manually check FromDate and ToDate. Need entries sorted by descending
			if (data.FromTicks == 0 && data.ToTicks == 0 && lstEntries.Count() > 0)
			{
				//note the reversal due to the descending order
				data.ToTicks = lstEntries.First().DateTime.Ticks;
				// Example: entries at 08:00, 10:00 and 09:00 sort to 10:00, 09:00, 08:00, giving
				// ToTicks from 10:00 and FromTicks from 08:00.
				data.FromTicks = lstEntries.Last().DateTime.Ticks;
			}

			new EmailLogsForm(dats, data, selectedEntries).ShowDialog(this);
		}

		protected void Print()
		{
			// Unlike Export, these throws are not caught here, so the caller receives the
			// exception.
			if (lst.Items.Count == 0)
				throw new Exception(Resources.STR_NO_ENTRIES_TO_PRINT_PAGE);

			List<SyslogEntry> lstEntries = new List<SyslogEntry>();
			foreach (MyListItem item in lst.Items.ToArray())
			{
				lstEntries.Add(item.Entry);
			}
			Print(lstEntries, false);
		}

		protected void PrintSelectedEntries()
		{
			if (lst.SelectedItems.Count == 0)
				throw new Exception(Resources.STR_NO_ENTRIES_SELECTED_TO_PRINT);

			List<SyslogEntry> lstEntries = new List<SyslogEntry>();
			foreach (RowIdentifier identifier in lst.SelectedItems.ToArray())
			{
				foreach (MyListItem item in identifier.Items)
				{
					lstEntries.Add(item.Entry);
				}
			}
			Print(lstEntries, true);
		}

		private void Print(List<SyslogEntry> entries, bool selectedEntries)
		{
			// Writes to a temporary .html file and then opens it with Process.Start, with no
			// prompt as in Export.
			string file = CBFile.GetTempFileName(".html");
			string template = null;
			// Picks the template the same way as Export, using the hide-duplicates layout when the
			// frequency column is shown.
			if (FileTypes.HTML == FileExportFactory.GetFileType(file))
			{
				if (lst.Columns.Contains(frequencyColumn))
					template = UserPreferencesDat.SaveSyslogViewHideDuplicatesAsHtmlTemplate;
				else
					template = UserPreferencesDat.SaveSyslogViewAsHtmlTemplate;
			}

			SyslogViewerActionData data = new SyslogViewerActionData(dats);

			//order by DateTime descending
			var lstEntries = entries.OrderByDescending((i) => { return i.DateTime; });

			data.Filter = FilterName;
			data.Host = this.Hosts;
			data.Name = DisplayString;
			data.Entries = lstEntries.ToArray();
			data.FromTicks = FromTicks;
			data.ToTicks = ToTicks;

			//manually check FromDate and ToDate. Need entries sorted by descending
			if (data.FromTicks == 0 && data.ToTicks == 0 && lstEntries.Count() > 0)
			{
				//note the reversal due to the descending order
				data.ToTicks = lstEntries.First().DateTime.Ticks;
				data.FromTicks = lstEntries.Last().DateTime.Ticks;
			}

			FileExportFactory.Export(file, SaveOptions.OVERWRITE, data, template, this);

			Process.Start(file);
		}

		/// <summary>
		/// Opens the syslog help topic and returns true, reporting F1 as handled.
		/// </summary>
		protected override bool OnF1Pressed()
		{
			CBHelpNavigator.Show(HelpTopics.SYSLOG_VIEWER);
			return true;
		}
	}
}
