/*
 * Shows event log entries in a list control and acts on them: find, mark, copy, export, email,
 * print, and collapse or expand duplicate events. Find, FindAll and ClearMarks walk lst.Items and
 * match each entry against a Filter. Export, Email and Print sort the chosen entries newest first
 * and pack them, with the view's name, host, log, filter and time range, into an
 * EventLogViewerActionData for the exporter or the email form. Collapse rebuilds the list with one
 * row per duplicate group and hides the rest in that row's Duplicates. Expand and
 * ConvertListItemsToList flatten those groups back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using System.Diagnostics;
using System.Text;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;

namespace ServerManager.Lib.Views.EventLogs
{
    public class BaseEventLogViewCtrl : BaseDocumentViewCtrl, IEventLogCtrl, IStatus
    {
        /// <summary>
        /// Every method below uses this list, so ListControl must be set before any of them runs.
        /// </summary>
        private ListControl lst;

        protected Column countColumn;
        protected Column frequencyColumn;
        /// <summary>
        /// Builds the count and frequency columns but adds neither to the list. Collapse inserts
        /// countColumn, and the export and print paths check both columns to pick a template.
        /// </summary>
        public BaseEventLogViewCtrl()
        {
            HelpTopic = HelpTopics.EVENT_LOG_VIEWER;

            // A width-20 column with a blank caption. Its raw value is the item's DuplicateCount,
            // which sorting can use, and its text comes from DisplayDuplicateCount.
            countColumn = new Column("count", string.Empty, 20, item => ((MyListItem)item).DuplicateCount);
            countColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).DisplayDuplicateCount;
            countColumn.ShowHeaderSortArrow = false;
            countColumn.HeaderIcon = Resources.duplicates;

            frequencyColumn = new Column("frequency", string.Empty, 20, item => ((MyListItem)item).FrequencyCount);
            frequencyColumn.ColumnItemFormattedAccessor = item => ((MyListItem)item).DisplayFrequencyCount;
            frequencyColumn.ShowHeaderSortArrow = false;
            frequencyColumn.HeaderIcon = Resources.frequency;
        }

        public ListControl ListControl
        {
            get
            {
                return this.lst;
            }

            set 
            {
                this.lst = value;
            }
        }

        /// <summary>
        /// Hosts, Logs, DisplayString and FilterName return null here and are copied as they are
        /// into the action data built by Export, Email and Print.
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
        /// FromTicks and ToTicks both return 0 here. When both are 0, the action-data builders take
        /// the range from the entries themselves.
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

        /// <summary>
        /// Copies the text of the first item of each selected row, one line per row. For a group
        /// row only its first item is copied. If nothing was gathered, the clipboard is left as it
        /// was.
        /// </summary>
        protected void Copy()
        {
            StringBuilder buf = new StringBuilder();
            foreach (RowIdentifier row in lst.SelectedItems)
            {
                if (row.Items.Length > 0)
                {
                    buf.AppendLine(row.Items[0].ToString());
                }
            }

            if (buf.Length > 0)
            {
                Clipboard.SetDataObject(buf.ToString());
            }
        }

        /// <summary>
        /// Grouping key function: buckets an item by its entry's DateTime through the list's own
        /// time grouping.
        /// </summary>
        protected string GroupByTime(object o)
        {
            return lst.GroupByTime(((MyListItem)o).Entry.DateTime);
        }

        /// <summary>
        /// Opens the shared find form from the main form and gives it focus. FindNext passes the
        /// request on to that same form.
        /// </summary>
        protected void Find()
        {
            MainFormHelper.IMainForm.FindEventLogEntryForm.Show();
            MainFormHelper.IMainForm.FindEventLogEntryForm.Focus();
        }

        protected void FindNext()
        {
            MainFormHelper.IMainForm.FindEventLogEntryForm.FindNext();
        }

        /// <summary>
        /// Selects the next or previous matching item, starting from the first item of the selected
        /// row.
        /// </summary>
        public void Find(FindEventLogEntryForm findForm, bool searchUp, Filter filter)
        {
            ClearMarks();

            // With no selection, a downward search starts at index 0. An upward search starts at
            // -2, so its loop never runs and the beginning message is shown.
            int selectedIndex = -1;
            if (lst.SelectedItems.Count > 0 && lst.SelectedItems[0].Items.Length > 0)
            {
                selectedIndex = lst.Items.IndexOf(lst.SelectedItems[0].Items[0]);
                // A selected group row is not a NonGroupRow, so stepping back one lets a downward
                // search test the group's first item itself. Example: group row whose first item
                // is at index 5 gives selectedIndex 4, so the search starts at 5. A plain row at 5
                // starts the search at 6.
                if (!searchUp && !(lst.SelectedItems[0] is ListSection.NonGroupRow))
                {
                    selectedIndex--;
                }
            }

            if (!searchUp)
            {
                for (int i = selectedIndex + 1; i < lst.Items.Count; i++)
                {
                    MyListItem mli = (MyListItem)lst.Items[i];
                    if (filter.IsMatch(mli.Entry))
                    {
                        lst.SelectItem(mli);
                        return;
                    }
                }
                CBMessageBox.ShowInformation("The end of the page was reached.");
            }
            else
            {
                for (int i = selectedIndex - 1; i >= 0; i--)
                {
                    MyListItem mli = (MyListItem)lst.Items[i];
                    if (filter.IsMatch(mli.Entry))
                    {
                        lst.SelectItem(mli);
                        return;
                    }
                }
                CBMessageBox.ShowInformation("The beginning of the page was reached.");
            }
        }

        /// <summary>
        /// Clears old marks, then marks every matching item and repaints. If nothing matches, a
        /// message is shown and the list keeps no marks.
        /// </summary>
        public void FindAll(FindEventLogEntryForm findForm, bool searchUp, Filter filter)
        {
            ClearMarks();

            List<MyListItem> items = new List<MyListItem>();
            foreach (MyListItem mli in lst.Items.ToArray())
            {
                if (filter.IsMatch(mli.Entry))
                {
                    items.Add(mli);
                }
            }

            if (items.Count == 0)
            {
                CBMessageBox.ShowInformation("No matching events were found.");
                return;
            }

            foreach (MyListItem mli in items)
            {
                mli.Mark = true;
            }

            lst.Invalidate();
        }

        /// <summary>
        /// Works on a copy of the items, then repaints so that mark highlighting disappears.
        /// </summary>
        public void ClearMarks()
        {
            foreach (MyListItem mli in lst.Items.ToArray())
            {
                mli.Mark = false;
            }
            lst.Invalidate();
        }

        /// <summary>
        /// Any error, including an empty list, is shown in a message box. The cursor is reset after
        /// the try block, so it is restored on success, on failure and on a cancelled file choice.
        /// </summary>
        protected void Export()
        {
            try
            {
                if (lst.Items.Count == 0)
                {
                    throw new Exception(Resources.STR_NO_ENTRIES_TO_EXPORT_PAGE);
                }

                string path = CBFile.GetExportFileName(FileTypes.ELF);
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                SetWaitCursor();

                string xml = null;
                // Only HTML and PDF get a template. It is the plain template when neither the
                // count nor the frequency column is shown, and the duplicates template otherwise.
                // Other file types pass a null template.
                if (FileExportFactory.GetFileType(path) == FileTypes.HTML
                    || FileExportFactory.GetFileType(path) == FileTypes.PDF)
                {
                    if (!lst.Columns.Contains(countColumn) && !lst.Columns.Contains(frequencyColumn))
                    {
                        xml = UserPreferencesDat.SaveEventLogViewAsHtmlTemplate;
                    }
                    else
                    {
                        xml = UserPreferencesDat.SaveEventLogViewHideDuplicatesAsHtmlTemplate;
                    }
                }

                EventLogViewerActionData ad = new EventLogViewerActionData(dats);
                List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
                foreach (MyListItem mli in lst.Items.ToArray())
                {
                    entries.Add(mli.Entry);
                }
                var order = entries.OrderByDescending(i => i.DateTime);

                ad.Filter = this.FilterName;
                ad.Host = this.Hosts;
                ad.Log = this.Logs;
                ad.Name = this.DisplayString;
                ad.Entries = order.ToArray();
                ad.FromTicks = this.FromTicks;
                ad.ToTicks = this.ToTicks;
                // Falls back to the span of the exported entries. Because order is newest first,
                // First() gives ToTicks and Last() gives FromTicks. Example: entries at 10:00,
                // 09:00 and 08:00 give To = the 10:00 entry's TimeGenerated and From = the 08:00
                // entry's.
                if (ad.FromTicks == 0 && ad.ToTicks == 0 && order.Count() > 0)
                {
                    ad.ToTicks = order.First().TimeGenerated;
                    ad.FromTicks = order.Last().TimeGenerated;
                }
                FileExportFactory.Export(path, SaveOptions.OVERWRITE, ad, xml, this);

                if (DialogResult.Yes == CBMessageBox.AskYesQuestion("Would you like to open\r\n" + path + "?"))
                {
                    Process.Start(path);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        /// <summary>
        /// Emails every item in the list. A collapsed list sends only the representative rows, not
        /// the duplicates hidden in them.
        /// </summary>
        protected void Email()
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
            foreach (MyListItem mli in lst.Items.ToArray())
            {
                entries.Add(mli.Entry);
            }
            this.Email(entries, false);
        }

        /// <summary>
        /// Emails every item of each selected row, so a selected group row contributes all of its
        /// items.
        /// </summary>
        protected void EmailSelectedEntries()
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
            foreach (RowIdentifier mli in lst.SelectedItems.ToArray())
            {
                foreach (MyListItem i in mli.Items)
                {
                    entries.Add(i.Entry);
                }
            }
            this.Email(entries, true);
        }

        /// <summary>
        /// Builds the same action data as Export, with the same tick fallback, and shows the email
        /// form modally. selectedEntries tells the form whether the entries are a selection.
        /// </summary>
        private void Email(List<CBEventLogEntry> entries, bool selectedEntries)
        {
            EventLogViewerActionData ad = new EventLogViewerActionData(dats);
            var order = entries.OrderByDescending(i => i.DateTime);
            ad.Filter = this.FilterName;
            ad.Host = this.Hosts;
            ad.Log = this.Logs;
            ad.Name = this.DisplayString;
            ad.Entries = order.ToArray();
            ad.FromTicks = this.FromTicks;
            ad.ToTicks = this.ToTicks;
            if (ad.FromTicks == 0 && ad.ToTicks == 0 && order.Count() > 0)
            {
                ad.ToTicks = order.First().TimeGenerated;
                ad.FromTicks = order.Last().TimeGenerated;
            }
            new EmailLogsForm(dats, ad, selectedEntries).ShowDialog(this);
        }

        /// <summary>
        /// Throws when the list is empty. The exception is not caught here, so the caller must
        /// handle it.
        /// </summary>
        protected void Print()
        {
            if (lst.Items.Count == 0)
            {
                throw new Exception(Resources.STR_NO_ENTRIES_TO_PRINT_PAGE);
            }

            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
            foreach (MyListItem mli in lst.Items.ToArray())
            {
                entries.Add(mli.Entry);
            }
            this.Print(entries, false);
        }

        /// <summary>
        /// Throws when nothing is selected. Otherwise it gathers all items of each selected row, as
        /// EmailSelectedEntries does.
        /// </summary>
        protected void PrintSelectedEntries()
        {
            if (lst.SelectedItems.Count == 0)
            {
                throw new Exception(Resources.STR_NO_ENTRIES_SELECTED_TO_PRINT);
            }

            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();
            foreach (RowIdentifier mli in lst.SelectedItems.ToArray())
            {
                foreach (MyListItem i in mli.Items)
                {
                    entries.Add(i.Entry);
                }
            }
            this.Print(entries, true);
        }

        /// <summary>
        /// Writes the entries as HTML to a temporary file and opens it with the system's default
        /// handler for printing. The template is chosen by the same column rule as Export.
        /// </summary>
        private void Print(List<CBEventLogEntry> entries, bool selectedEntries)
        {
            string path = CBFile.GetTempFileName(".html");

            string xml = null;
            if (FileExportFactory.GetFileType(path) == FileTypes.HTML)
            {
                if (!lst.Columns.Contains(countColumn) && !lst.Columns.Contains(frequencyColumn))
                {
                    xml = UserPreferencesDat.SaveEventLogViewAsHtmlTemplate;
                }
                else
                {
                    xml = UserPreferencesDat.SaveEventLogViewHideDuplicatesAsHtmlTemplate;
                }
            }

            EventLogViewerActionData ad = new EventLogViewerActionData(dats);
            var order = entries.OrderByDescending(i => i.DateTime);
            ad.Filter = this.FilterName;
            ad.Host = this.Hosts;
            ad.Log = this.Logs;
            ad.Name = this.DisplayString;
            ad.Entries = order.ToArray();
            ad.FromTicks = this.FromTicks;
            ad.ToTicks = this.ToTicks;
            if (ad.FromTicks == 0 && ad.ToTicks == 0 && order.Count() > 0)
            {
                ad.ToTicks = order.First().TimeGenerated;
                ad.FromTicks = order.Last().TimeGenerated;
            }
            FileExportFactory.Export(path, SaveOptions.OVERWRITE, ad, xml, this);

            Process.Start(path);
        }

        /// <summary>
        /// Flattens any existing groups back into single items, which also empties the list, and
        /// then collapses them.
        /// </summary>
        protected void Collapse(CollapseOrderTypes order)
        {
            List<MyListItem> items = ConvertListItemsToList();

            this.Collapse(order, items);
        }

        /// <summary>
        /// Merges the given items with the current list contents, groups them by host, log, source
        /// and event id, and adds one representative per group. The current contents are flattened
        /// and removed from the list first.
        /// </summary>
        protected void Collapse(CollapseOrderTypes order, List<MyListItem> items)
        {
            List<MyListItem> currentItems = ConvertListItemsToList();
            if (currentItems != null && currentItems.Count > 0)
            {
                items.AddRange(currentItems);
            }

            // The switch only handles Latest and Oldest. Any other value leaves this empty, so the
            // list ends up empty.
            List<MyListItem> collapsedItems = new List<MyListItem>();
            
            switch (order)
            {
                case CollapseOrderTypes.Latest:
                    {
                        // Sorting newest first makes the first item of each group the latest
                        // occurrence.
                        var collapsed = from i in items.OrderByDescending(i => i.Entry.DateTime)
                                        group i by new { i.Entry.Host, i.Log, i.Entry.Source, i.Entry.EventId } into Record
                                        select new { Record.Key, Record };
                        foreach (var group in collapsed)
                        {
                            MyListItem mli = null;

                            // Only the first item of the group is used. It becomes the
                            // representative and is the only entry whose DuplicateCount is set, to
                            // the group size. Example: three matches at 08:00, 09:00 and 10:00
                            // give the 10:00 item with DuplicateCount 3.
                            foreach (var subRecord in group.Record)
                            {
                                subRecord.Entry.DuplicateCount = group.Record.Count();

                                mli = subRecord;
                                break;
                            }

                            if (mli != null)
                            {
                                // Duplicates holds the whole group, the representative included,
                                // so flattening restores each entry exactly once.
                                mli.Duplicates = new List<MyListItem>();
                                mli.Duplicates.AddRange(group.Record);

                                collapsedItems.Add(mli);
                            }
                        }
                        break;
                    }
                case CollapseOrderTypes.Oldest:
                    {
                        // Oldest keeps the earliest entry of each group, and groups by host, log,
                        // source and event id. Here the same event from different hosts or logs
                        // stays as separate rows.
                        var collapsed = from i in items.OrderBy(i => i.Entry.DateTime)
                                        group i by new { i.Entry.Host, i.Log, i.Entry.Source, i.Entry.EventId } into Record
                                        select new { Record.Key, Record };
                        foreach (var group in collapsed)
                        {
                            MyListItem mli = null;

                            foreach (var subRecord in group.Record)
                            {
                                subRecord.Entry.DuplicateCount = group.Record.Count();

                                mli = subRecord;
                                break;
                            }

                            if (mli != null)
                            {
                                mli.Duplicates = new List<MyListItem>();
                                mli.Duplicates.AddRange(group.Record);

                                collapsedItems.Add(mli);
                            }
                        }
                        break;
                    }
            }

            // The count column is put first among the visible columns, and only when it is not
            // already present, so collapsing twice does not add it twice.
            if (!lst.Columns.Contains(countColumn))
            {
                lst.Columns.VisibleItems.Insert(0, countColumn);
            }

            lst.AddItems(collapsedItems, false);
        }

        /// <summary>
        /// Replaces each collapsed row with its Duplicates, resets the representative's grouping
        /// state, and removes the count column. This relies on every row in the list having a
        /// Duplicates list.
        /// </summary>
        protected void Expand()
        {
            List<MyListItem> collapsedItems = new List<MyListItem>();
            foreach (MyListItem mli in lst.Items.ToArray())
            {
                collapsedItems.Add(mli);
            }
            
            lst.Items.Clear();

            List<MyListItem> items = new List<MyListItem>();
            foreach (MyListItem mli in collapsedItems)
            {
                items.AddRange(mli.Duplicates);

                mli.Duplicates = null;
                mli.Entry.DuplicateCount = 0;
            }

            lst.Columns.Remove(countColumn);

            lst.AddItems(items, false);
        }

        /// <summary>
        /// Snapshots and clears the list, then returns a flat list. Grouped rows are replaced by
        /// their Duplicates and ungrouped rows are kept as they are. Each row's Duplicates and
        /// DuplicateCount are reset, so the returned items can be grouped again.
        /// </summary>
        private List<MyListItem> ConvertListItemsToList()
        {
            List<MyListItem> collapsedItems = new List<MyListItem>();
            foreach (MyListItem mli in lst.Items.ToArray())
            {
                collapsedItems.Add(mli);
            }
            lst.Items.Clear();

            List<MyListItem> items = new List<MyListItem>();
            foreach (MyListItem mli in collapsedItems)
            {
                if (mli.Duplicates != null)
                {
                    items.AddRange(mli.Duplicates);
                }
                else
                {
                    items.Add(mli);
                }

                mli.Duplicates = null;
                mli.Entry.DuplicateCount = 0;
            }

            return items;
        }

        /// <summary>
        /// Opens the event log viewer help topic and returns true.
        /// </summary>
        protected override bool OnF1Pressed()
        {
            CBHelpNavigator.Show(HelpTopics.EVENT_LOG_VIEWER);
            return true;
        }
    }
}
