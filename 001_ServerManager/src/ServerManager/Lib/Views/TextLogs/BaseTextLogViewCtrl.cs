/*
 * A base Windows Forms control that shows text log entries in a SuperList list and lets the user
 * copy, search, mark, export, print and email them. The constructor builds the column objects,
 * whose accessors cast each row item to MyListItem. ClearItems then installs either the fixed
 * flag, mark, date and message layout or, for a CSV filter, one column per table column, grouping
 * rows by host and then log. Derived views override the virtual name and tick properties, which
 * Export, Print and Email copy into a TextLogViewerActionData whose entries are sorted by time and
 * then Id. ListControl must be set before any method that uses _lst.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logs.TextLogs.Filters;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Export;

namespace ServerManager.Lib.Views.TextLogs
{
	public class BaseTextLogViewCtrl : BaseDocumentViewCtrl, ITextLogCtrl, IStatus
	{
		#region Fields (8) 

		/// <summary>
		/// The list that every method works on. It is not created here, so it stays null until the
		/// ListControl setter assigns it.
		/// </summary>
		private ListControl _lst;
		/// <summary>
		/// The column objects are created once in the constructor and reused. ClearItems adds these
		/// same instances back, and Export and Print pick a template by testing whether
		/// frequencyColumn is currently in the list.
		/// </summary>
		protected BinaryComponents.SuperList.Column hostColumn;
		protected BinaryComponents.SuperList.Column logColumn;
		protected BinaryComponents.SuperList.Column dateTimeColumn;
		protected BinaryComponents.SuperList.Column messageColumn;
		protected BinaryComponents.SuperList.Column flagColumn;
		protected BinaryComponents.SuperList.Column markColumn;
		protected BinaryComponents.SuperList.Column frequencyColumn;

		#endregion Fields 

		#region Constructors (1) 

		public BaseTextLogViewCtrl()
		{
			HelpTopic = 152;

			// Every accessor casts the row item to MyListItem, so the list may only hold
			// MyListItem rows; any other item type makes these casts throw.
			hostColumn = new BinaryComponents.SuperList.Column("host", "Host", 100, (object item) => ((MyListItem)item).DisplayHost);
			logColumn = new BinaryComponents.SuperList.Column("log", "Log", 100, (object item) => ((MyListItem)item).Log);
			dateTimeColumn = new BinaryComponents.SuperList.Column("dateTime", "Date and Time", 150, (object item) => ((MyListItem)item).Entry.DateTime);
			// Date grouping goes through GroupByTime, which lets the list control bucket each
			// entry by its DateTime.
			dateTimeColumn.GroupItemAccessor = GroupByTime;
			dateTimeColumn.MoveBehaviour = BinaryComponents.SuperList.Column.MoveToGroupBehaviour.Remove;
			messageColumn = new BinaryComponents.SuperList.Column("msg", "Entry", 300, (object item) => ((MyListItem)item).Entry.Message);
			// Top alignment together with wrapping lets a multi-line message make its row taller
			// while the other cells stay at the top.
			messageColumn.VerticalAlignment = VerticalAlignment.Top;
			messageColumn.WrapText = true;
			
			flagColumn = new BinaryComponents.SuperList.Column("flag", "Flag", 20, (object item) => ((MyListItem)item).Entry.Flag);
			flagColumn.IsFixedWidth = true;
			flagColumn.ShowHeaderSortArrow = false;
			flagColumn.ShowHeaderText = false;
			flagColumn.HeaderIcon = Properties.Resources.flag;

			markColumn = new BinaryComponents.SuperList.Column("mark", "Mark", 20, (object item) => ((MyListItem)item).Mark);
			markColumn.IsFixedWidth = true;
			markColumn.ShowHeaderSortArrow = false;
			markColumn.ShowHeaderText = false;
			markColumn.HeaderIcon = Properties.Resources.mark;

			// The frequency column sorts on the raw FrequencyCount but shows the
			// DisplayFrequencyCount text. ClearItems never adds this column, but when it is
			// present the duplicate-hiding template is used.
			frequencyColumn = new BinaryComponents.SuperList.Column("frequency", String.Empty, 20, (object item) => ((MyListItem)item).FrequencyCount);
			frequencyColumn.ColumnItemFormattedAccessor = (object item) => ((MyListItem)item).DisplayFrequencyCount;
			frequencyColumn.ShowHeaderSortArrow = false;
			frequencyColumn.HeaderIcon = Properties.Resources.frequency;
		}

		#endregion Constructors 

		#region Properties (1) 

		public ListControl ListControl
		{
			get
			{
				return _lst;
			}
			set
			{
				_lst = value;
			}
		}

		#endregion Properties 

		#region Overridable properties (7) 

		/// <summary>
		/// The base class returns null here. Derived views override these properties to describe
		/// what they show, and the values go straight into the export, print and email data.
		/// </summary>
		protected virtual string Hosts
		{
			get
			{
				return null;
			}
		}

		protected virtual string Logs
		{
			get
			{
				return null;
			}
		}

		protected virtual string FullName
		{
			get
			{
				return null;
			}
		}

		protected virtual string DisplayString
		{
			get
			{
				return null;
			}
		}

		protected virtual string FilterName
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// When both FromTicks and ToTicks are zero, there is no range. Export, Print and Email
		/// then take the range from the first and last sorted entries.
		/// </summary>
		protected virtual long FromTicks
		{
			get
			{
				return 0;
			}
		}

		protected virtual long ToTicks
		{
			get
			{
				return 0;
			}
		}

		#endregion Overridable properties 

		#region Methods (17) 

		/// <summary>
		/// Copies one line per selected row, using the text of that row's first item. A row with no
		/// items is skipped. If nothing was appended, the clipboard is left unchanged.
		/// </summary>
		protected void Copy()
		{
			StringBuilder sb = new StringBuilder();

			foreach (RowIdentifier rowId in _lst.SelectedItems)
			{
				if (rowId.Items.Length > 0)
				{
					sb.AppendLine(rowId.Items[0].ToString());
				}
			}

			if (sb.Length > 0)
			{
				Clipboard.SetDataObject(sb.ToString());
			}
		}

		protected string GroupByTime(object o)
		{
			return _lst.GroupByTime(((MyListItem)o).Entry.DateTime);
		}

		/// <summary>
		/// Find and FindNext work through the main form's shared find form, which calls back into
		/// Find or FindAll below with its filter.
		/// </summary>
		protected void Find()
		{
			MainFormHelper.IMainForm.FindTextLogEntryForm.Show();
			MainFormHelper.IMainForm.FindTextLogEntryForm.Focus();
		}

		protected void FindNext()
		{
			MainFormHelper.IMainForm.FindTextLogEntryForm.FindNext();
		}
		
	    /// <summary>
	    /// startFrom is the list index of the first item of the first selected row, or -1 when
	    /// nothing is selected. When searching down from a row that is not a NonGroupRow, it is
	    /// moved back one so that this first item is itself tested. For example, a group header
	    /// whose first item is at 5 starts the search at 5, while a selected item at 5 starts it at
	    /// 6. Searching up with no selection tests nothing and shows the message at once.
	    /// </summary>
	    public void Find(FindTextLogEntryForm findForm, bool searchUp, Filter filter)
	    {
            // Marks left by an earlier FindAll are cleared, so only the selected match stands out.
            ClearMarks();

			int startFrom = -1;

            if (_lst.SelectedItems.Count > 0 && _lst.SelectedItems[0].Items.Length > 0)
			{
                startFrom = _lst.Items.IndexOf(_lst.SelectedItems[0].Items[0]); 
				if (!searchUp && !(_lst.SelectedItems[0] is  BinaryComponents.SuperList.Sections.ListSection.NonGroupRow))
				{
					startFrom--;
				}
			}

			if (!searchUp)
			{
				for (int x = startFrom + 1; x < _lst.Items.Count; x++)
				{
					MyListItem line = (MyListItem)_lst.Items[x];

					if (filter.IsMatch(line.Entry))
					{
						_lst.SelectItem(line);
						return;
					}
				}

				CBMessageBox.ShowInformation("The end of the page was reached.");
			}
			else
			{
				for (int x = startFrom - 1; x >= 0; x--)
				{
					MyListItem line = (MyListItem)_lst.Items[x];

					if (filter.IsMatch(line.Entry))
					{
						_lst.SelectItem(line);
						return;
					}
				}

				CBMessageBox.ShowInformation("The beginning of the page was reached.");
			}
		}

	    /// <summary>
	    /// Matches are collected first, so when there are none nothing is marked and only the
	    /// message is shown. Otherwise each match gets Mark set and Invalidate redraws the list to
	    /// show the marks.
	    /// </summary>
	    public void FindAll(FindTextLogEntryForm findForm, bool searchUp, Filter filter)
	    {
            ClearMarks();

	        List<MyListItem> list = new List<MyListItem>();

            // Iterates over a snapshot array of the list's items.
            foreach (MyListItem line in _lst.Items.ToArray())
            {
                if (filter.IsMatch(line.Entry))
                {
                    list.Add(line);
                }
            }
            
            if (list.Count == 0)
            {
                CBMessageBox.ShowInformation("No matching events were found.");
                return;
            }

            foreach (MyListItem line in list)
            {
                line.Mark = true;
            }

            _lst.Invalidate();
        }

        public void ClearMarks()
        {
            foreach (MyListItem line in _lst.Items.ToArray())
            {
                line.Mark = false;
            }

            _lst.Invalidate();
        }

		/// <summary>
		/// Any failure, including an empty list, is caught and shown in a message box. If the user
		/// cancels the file dialog, the method returns before the wait cursor is set, so there is
		/// no cursor to restore.
		/// </summary>
		protected void Export()
		{
			try
			{
				if (_lst.Items.Count == 0)
				{
					throw new Exception(Properties.Resources.STR_NO_ENTRIES_TO_EXPORT_PAGE);
				}

				string fileName = CBFile.GetExportFileName();

				if (String.IsNullOrEmpty(fileName))
				{
					return;
				}

				SetWaitCursor();

				string templateData = null;
				// Only HTML and PDF files get a template; any other type passes null. The template
				// is chosen by whether the frequency column is currently shown.
				if (FileTypes.HTML == ServerManager.Lib.Export.FileExportFactory.GetFileType(fileName) || FileTypes.PDF == ServerManager.Lib.Export.FileExportFactory.GetFileType(fileName))
				{
					if (!_lst.Columns.Contains(frequencyColumn))
					{
						templateData = UserPreferencesDat.SaveTextLogViewAsHtmlTemplate;
					}
					else
					{
						templateData = UserPreferencesDat.SaveTextLogViewHideDuplicatesAsHtmlTemplate;
					}
				}

                TextLogViewerActionData data = new TextLogViewerActionData(dats);

                List<TextLogEntry> entryType = new List<TextLogEntry>();
                foreach(MyListItem line in _lst.Items.ToArray())
                {
                    entryType.Add(line.Entry);
                }

                // Sorting by DateTime and then Id gives an order that does not depend on how the
                // list is currently sorted or grouped.
                IOrderedEnumerable<TextLogEntry> entries = entryType.OrderBy(i => i.DateTime).ThenBy(i => i.Id); 
                
                data.Filter = FilterName;
                data.Host = Hosts;
                data.Log = Logs;
                data.Name = DisplayString;
                data.Entries = entries.ToArray();

                data.FromTicks = FromTicks;
                data.ToTicks = ToTicks;

                // For example, with zero ticks from the view and entries from 10:00 to 10:05,
                // FromTicks becomes the ticks of 10:00 and ToTicks the ticks of 10:05. An empty
                // list leaves both at zero.
                if (data.FromTicks == 0 && data.ToTicks == 0 && entries.Count() > 0)
                {
                    data.FromTicks = entries.First().DateTime.Ticks;
                    data.ToTicks = entries.Last().DateTime.Ticks;
                }

				ServerManager.Lib.Export.FileExportFactory.Export(fileName, SaveOptions.OVERWRITE, data, templateData, this);

				// A Yes answer opens the exported file with the shell's default program for its
				// type.
				if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to open" + "\r\n" + fileName + "?"))
				{
					System.Diagnostics.Process.Start(fileName);
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
				
			SetDefaultCursor();
		}

		/// <summary>
		/// An empty list throws here with no catch, so the caller has to handle it. Items are
		/// collected in list order, and Print then sorts them.
		/// </summary>
		protected void Print()
		{
			if (_lst.Items.Count == 0)
			{
                throw new Exception("The current page does not contain any entries to print.");
			}

			List<TextLogEntry> entryType = new List<TextLogEntry>();
			
			foreach (MyListItem line in _lst.Items.ToArray())
			{
				entryType.Add(line.Entry);
			}

			Print(entryType, false);
        }

		/// <summary>
		/// Every item in each selected row's Items is added, and the entries are then sorted by the
		/// private Print.
		/// </summary>
		protected void PrintSelectedEntries()
		{
			if (_lst.SelectedItems.Count == 0)
			{
                throw new Exception("No entries selected to print.");
			}

			List<TextLogEntry> entryType = new List<TextLogEntry>();

			foreach (RowIdentifier item in _lst.SelectedItems.ToArray())
			{
				foreach (MyListItem line in item.Items)
				{
					entryType.Add(line.Entry);
				}
			}

			Print(entryType, true);
        }

		/// <summary>
		/// Writes to a temporary .html file and opens it with the shell, which leaves the actual
		/// printing to the program that opens it. The .html name always takes the HTML branch, so a
		/// template is always chosen.
		/// </summary>
		private void Print(List<TextLogEntry> entries, bool selectedEntries)
		{
			string fileName = CBFile.GetTempFileName(".html");

			string templateData = null;
			if (FileTypes.HTML == ServerManager.Lib.Export.FileExportFactory.GetFileType(fileName))
			{
				if (!_lst.Columns.Contains(frequencyColumn))
				{
					templateData = UserPreferencesDat.SaveTextLogViewAsHtmlTemplate;
				}
				else
				{
					templateData = UserPreferencesDat.SaveTextLogViewHideDuplicatesAsHtmlTemplate;
				}
			}

            // The action data is filled the same way as in Export: sorted entries, the view's
            // names, and a tick range that falls back to the entries' own span.
            TextLogViewerActionData data = new TextLogViewerActionData(dats);

            IOrderedEnumerable<TextLogEntry> rows = entries.OrderBy(i => i.DateTime).ThenBy(i => i.Id);

            data.Filter = FilterName;
            data.Host = Hosts;
            data.Log = Logs;
            data.Name = DisplayString;
            data.Entries = rows.ToArray();

            data.FromTicks = FromTicks;
            data.ToTicks = ToTicks;

            if (data.FromTicks == 0 && data.ToTicks == 0 && rows.Count() > 0)
            {
                data.FromTicks = rows.First().DateTime.Ticks;
                data.ToTicks = rows.Last().DateTime.Ticks;
            }

			ServerManager.Lib.Export.FileExportFactory.Export(fileName, SaveOptions.OVERWRITE, data, templateData, this);
			
			System.Diagnostics.Process.Start(fileName);
        }

		/// <summary>
		/// Unlike Print, there is no empty check here, so an empty list reaches the email form with
		/// zero entries.
		/// </summary>
		protected void Email()
		{
			List<TextLogEntry> entryType = new List<TextLogEntry>();

			foreach (MyListItem line in _lst.Items.ToArray())
			{
				entryType.Add(line.Entry);
			}
			
			Email(entryType, false);
		}

		protected void EmailSelectedEntries()
		{
			List<TextLogEntry> entryType = new List<TextLogEntry>();

			foreach (RowIdentifier item in _lst.SelectedItems.ToArray())
			{
				foreach (MyListItem line in item.Items)
				{
					entryType.Add(line.Entry);
				}
			}

			Email(entryType, true);
		}

		/// <summary>
		/// Builds the same data as Print and then opens EmailLogsForm modally, owned by this
		/// control, passing selectedEntries through.
		/// </summary>
		private void Email(List<TextLogEntry> entries, bool selectedEntries)
		{
            TextLogViewerActionData data = new TextLogViewerActionData(dats);

            IOrderedEnumerable<TextLogEntry> rows = entries.OrderBy(i => i.DateTime).ThenBy(i => i.Id);
            
            data.Filter = FilterName;
            data.Host = Hosts;
            data.Log = Logs;
            data.Name = DisplayString;
            data.Entries = rows.ToArray();

            data.FromTicks = FromTicks;
            data.ToTicks = ToTicks;

            if (data.FromTicks == 0 && data.ToTicks == 0 && rows.Count() > 0)
            {
                data.FromTicks = rows.First().DateTime.Ticks;
                data.ToTicks = rows.Last().DateTime.Ticks;
            }

            new EmailLogsForm(dats, data, selectedEntries).ShowDialog(this);
        }

		/// <summary>
		/// The default layout: flag, mark, date and time and entry columns, grouped by host, then
		/// log.
		/// </summary>
		protected void InitializeList()
		{
			// With no filter config, ClearItems falls back to the default layout.
			ClearItems(null);
		}

		/// <summary>
		/// Always empties the rows. A CSV filter rebuilds the columns on every call: flag, mark and
		/// date, then one column per ColumnFilterCfg, grouped by host and then log. Otherwise the
		/// columns are rebuilt only when one of the four default columns is missing, so an intact
		/// default layout is kept as it is.
		/// </summary>
		protected void ClearItems(FilterCfg selectedFilterCfg)
		{
			_lst.ClearItems();

			if (selectedFilterCfg != null && selectedFilterCfg.Type == FilterTypes.CSV)
            {
                // This cast assumes that a CSV filter's BaseCfg is a TableFilterCfg.
                TableFilterCfg cfg = (TableFilterCfg)selectedFilterCfg.BaseCfg;
                List<Column> columns = new List<Column>();

                foreach (ColumnFilterCfg columnCfg in cfg.ColumnFilterCfgs)
                {
                    // One delegate shape serves every CSV column, reading its config back from
                    // column.UserData, which the Column constructor below receives as columnCfg. A
                    // Decimal column returns GetDecimal at its Index, and every other data type
                    // returns GetString.
                    BinaryComponents.SuperList.ColumnItemValueAccessorEx valueAccessorEx = delegate(Column column, object item)
                    {
                        ColumnFilterCfg columnCfgEx = (ColumnFilterCfg)column.UserData;

                        TableColumnDataTypes dataType = columnCfgEx.DataType;
                        if (TableColumnDataTypes.Decimal == dataType)
                        {
                            return ((MyListItem)item).Entry.GetDecimal(columnCfgEx.Index);
                        }
                        else
                        {
                            return ((MyListItem)item).Entry.GetString(columnCfgEx.Index);
                        }
                    };

                    Column newColumn = new Column(columnCfg.Name, columnCfg.Name, 100, valueAccessorEx, columnCfg);
                    columns.Add(newColumn);
                }

                _lst.Columns.Clear();
                _lst.Columns.Add(flagColumn);
                _lst.Columns.Add(markColumn);
                _lst.Columns.Add(dateTimeColumn);
                _lst.Columns.AddRange(columns.ToArray());

                _lst.Columns.GroupedItems.Insert(0, hostColumn);
                _lst.Columns.GroupedItems.Insert(1, logColumn);
            }
            else if (!(_lst.Columns.Contains(flagColumn) && _lst.Columns.Contains(markColumn) && _lst.Columns.Contains(dateTimeColumn) && _lst.Columns.Contains(messageColumn)))
            {
                _lst.Columns.Clear();
                _lst.Columns.Add(flagColumn);
                _lst.Columns.Add(markColumn);
                _lst.Columns.Add(dateTimeColumn);
                _lst.Columns.Add(messageColumn);

                _lst.Columns.GroupedItems.Insert(0, hostColumn);
                _lst.Columns.GroupedItems.Insert(1, logColumn);
            }
        }

		/// <summary>
		/// The check is on the BaseCfg type, not on the filter Type. Each entry parses itself
		/// against the table config, and the CSV column accessors then read its values by column
		/// Index.
		/// </summary>
		protected void ParseCsv(FilterCfg selectedFilterCfg, List<MyListItem> items)
		{
            if (selectedFilterCfg != null && selectedFilterCfg.BaseCfg is TableFilterCfg)
            {
                TableFilterCfg cfg = (TableFilterCfg)selectedFilterCfg.BaseCfg;
                foreach (MyListItem line in items)
                {
                    line.Entry.Parse(cfg);
                }
            }
        }

		/// <summary>
		/// Opens help topic 152, the same value as HelpTopic in the constructor, and returns true.
		/// </summary>
		protected override bool OnF1Pressed()
		{
			CBHelpNavigator.Show(152);
			return true;
		}

		#endregion Methods 
	}
}
