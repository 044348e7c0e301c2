/*
 * Shows one event log file as pages of entries in a list, with message, hex data and notes panes,
 * level and filter toggles, flags and paging. Open builds the control, Initialize restores layout
 * and preferences and stores the levels and filter while reads are held back, and SetCfg creates
 * the ReaderMaxRows and posts the first read. Every later read is an EventLogInputData posted to
 * that reader; results come back through ReadStatus, and UpdateList fills the list and copies the
 * page range into the paging fields that enable the paging buttons. The loading circle's Active
 * flag is the busy flag: it is set before each post and cleared when a read completes or fails,
 * and the read paths skip or refuse while it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Entries;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Properties;
using ServerManager.Lib.IO;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;

namespace ServerManager.Lib.Views.EventLogs
{
    public partial class ElfMaxRowsCtrl : BaseEventLogViewCtrl, IEventLogReaderCtrl, Filters.IOnFiltersUpdated
    {
        /// <summary>
        /// Used as the file name of the saved list state, so the layout is shared by every instance
        /// of this control.
        /// </summary>
        public const string KEY = "ElfMaxRowsCtrl";

        /// <summary>
        /// Stays false until Initialize or ReApplyFilters finishes; the level setters and
        /// SetSectionFactory check it so that setting initial values neither posts a read nor
        /// repaints.
        /// </summary>
        private bool initialized;
        private bool messagePreview;
        /// <summary>
        /// The filter the current list was read with. It is changed only together with a read
        /// request and is put back when that request is refused; null means no filter.
        /// </summary>
        private FilterCfg selectedFilterCfg;
        private bool showInfo;
        private bool showWarning;
        private bool showError;
        private bool showAuditSuccess;
        private bool showAuditFailure;
        private DateTime initialDate;
        private AutoAdvanceOptions autoAdvanceOption;
        /// <summary>
        /// One-based position of the newest entry on the current page. A value of 0 means no page
        /// has been received yet; values above 1 mean the view is past the first page.
        /// </summary>
        private int pageLatestPosition;
        /// <summary>
        /// One-based position of the oldest entry on the current page. For a 10000-entry first page
        /// of a larger log this is 10000, and the next page starts at 10001.
        /// </summary>
        private int pageOldestPosition;
        /// <summary>
        /// Entry count reported by the last read result; Next and Last are enabled while
        /// pageOldestPosition is below it.
        /// </summary>
        private int totalEntryCount;
        /// <summary>
        /// Number of entries requested per read, passed as the count in every EventLogInputData;
        /// Initialize sets it again and DaysPerPageChanged replaces it.
        /// </summary>
        private int pageSize = 10000;
        
        /// <summary>
        /// Background reader that receives posted commands and reports back through ReadStatus;
        /// SetCfg creates it and Close or ReApplyFilters shut it down.
        /// </summary>
        private ReaderMaxRows r;
        private IRepositoryEventLog repLog;

        #region BaseCtrl event handling


        public ElfMaxRowsCtrl()
        {
            // The designer controls must exist before ListControl and the columns below can refer
            // to lst.
            this.InitializeComponent();

            // Hands the list to the base view so that its shared helpers, such as Collapse and
            // Expand, work on this list.
            ListControl = lst;

            // Each column reads its cell value through a delegate that casts the row object to
            // MyListItem, so every item added to lst must be a MyListItem or drawing that cell
            // throws.
            Column levelIconColumn = EventLogViewHelper.CreateLevelIconColumn();

            Column computerColumn = new Column("computer", "Computer", 100, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.DisplayHost;
            });

            Column logColumn = new Column("log", "Log", 100, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Log;
            });
            logColumn.ColumnItemFontColorAccessor = delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.ForeColor;
            };

            Column dateTimeColumn = new Column("dateTime", "Date and Time", 150, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.DateTime;
            });
            // Grouping by this column buckets rows through the base class's GroupByTime instead of
            // by the raw value.
            dateTimeColumn.GroupItemAccessor = GroupByTime;
            dateTimeColumn.MoveBehaviour = default(Column.MoveToGroupBehaviour);

            Column sourceColumn = new Column("source", "Source", 150, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.Source;
            });

            Column categoryColumn = new Column("category", "Category", 150, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.Category;
            });

            Column eventColumn = new Column("event", "Event", 100, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.EventId;
            });
            eventColumn.Alignment = Alignment.Center;

            Column userColumn = new Column("user", "User", 150, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.User;
            });

            // Flag and mark columns have an empty header text and a fixed 20-pixel width; they
            // show only an icon, and clicking a flag cell is handled in lst_MouseClickedCell.
            Column flagColumn = new Column("flag", string.Empty, 20, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Entry.Flag;
            });
            flagColumn.IsFixedWidth = true;
            flagColumn.ShowHeaderSortArrow = false;
            flagColumn.HeaderIcon = Properties.Resources.flag;

            Column markColumn = new Column("mark", string.Empty, 20, delegate(object item)
            {
                MyListItem myList = (MyListItem)item;
                return myList.Mark;
            });
            markColumn.IsFixedWidth = true;
            markColumn.ShowHeaderSortArrow = false;
            markColumn.HeaderIcon = Properties.Resources.mark;

            // The order of these Add calls sets the default column order; a saved layout loaded
            // later by DeSerializeState in Initialize can replace it.
            lst.Columns.Add(levelIconColumn);
            lst.Columns.Add(flagColumn);
            lst.Columns.Add(markColumn);
            lst.Columns.Add(computerColumn);
            lst.Columns.Add(logColumn);
            lst.Columns.Add(dateTimeColumn);
            lst.Columns.Add(sourceColumn);
            lst.Columns.Add(categoryColumn);
            lst.Columns.Add(eventColumn);
            lst.Columns.Add(userColumn);
        }

        /// <summary>
        /// Must run before SetCfg. It restores saved layout, fonts and preferences, fills the
        /// filter box and stores the level flags, then sets initialized last so that none of these
        /// steps posts a read.
        /// </summary>
        public void Initialize(Dats dats, bool showInfo, bool showWarning, bool showError, bool showAuditSuccess, bool showAuditFailure, FilterCfg filterCfg, DateTime initialDate)
        {
            this.dats = dats;

            try
            {
                // The saved tool window layout is loaded only when the file exists and is not
                // empty; otherwise the designer's layout stays.
                System.IO.FileInfo fi = new System.IO.FileInfo(DockManagerStateFileName);
                if (fi.Exists && fi.Length > 0)
                {
                    this.dockManager.LoadToolWindowLayoutFromFile(fi.FullName);
                }

                // This try block discards any exception, so a missing or unreadable saved state or
                // preference leaves the designer defaults in place and does not stop the rest of
                // Initialize.
                this.lst.DeSerializeState(CtrlFileName);

                Font font = UserPreferencesDat.EventLogFont;
                if (font != null)
                {
                    lst.Font = font;
                    txtMessage.Font = font;
                }

                autoAdvanceOption = UserPreferencesDat.AutoAdvanceOption;

                hexCtrl.View = UserPreferencesDat.HexView;
                // The page size is fixed at 10000 here and shown in the Entries Per Page box,
                // whatever was chosen in an earlier session.
                this.pageSize = 10000;
                ((BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"]).ControlValue = pageSize.ToString();
            }
            catch (Exception)
            {
            }

            // Assigning the property swaps the list's section factory; because initialized is
            // still false the list is not repainted yet.
            this.MessagePreview = UserPreferencesDat.MessagePreview;

            BarButtonCommand viewMessageCommand = (BarButtonCommand)ctrlBarManager.Commands["View.Message"];
            BarButtonCommand viewDataCommand = (BarButtonCommand)ctrlBarManager.Commands["View.Data"];
            BarButtonCommand viewNotesCommand = (BarButtonCommand)ctrlBarManager.Commands["View.Notes"];
            // The check marks follow each tool window's active state after the saved layout has
            // been loaded, so a pane closed in a former session starts unchecked.
            viewMessageCommand.Checked = twMessage.Active;
            viewDataCommand.Checked = twData.Active;
            viewNotesCommand.Checked = twNotes.Active;

            EventLogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
            if (filterCfg != null)
            {
                // SelectFilter matches by name; if the name is not in the box the previous
                // selection stays, and the stored filter is then read back from the box below.
                SelectFilter(filterCfg.Name);
            }

            BarComboBoxCommand filterCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
            // Reading the filter back from the box keeps selectedFilterCfg equal to what is on
            // screen; a selected item that is not a FilterCfg yields null, meaning no filter.
            this.selectedFilterCfg = filterCommand.SelectedItem as FilterCfg;

            // The setters compare against fields that start out false, so only levels passed as
            // true change a field here, and no read is posted because initialized is still false.
            this.ShowInfo = showInfo;
            this.ShowWarning = showWarning;
            this.ShowError = showError;
            this.ShowAuditSuccess = showAuditSuccess;
            this.ShowAuditFailure = showAuditFailure;

            this.initialDate = initialDate;

            this.initialized = true;
        }

        /// <summary>
        /// File-system entry point: uses the repository's FullPath for the detail line and
        /// delegates the first read.
        /// </summary>
        public void SetCfg(FileSystemEventLogRepository repLog)
        {
            this.SetCfg(repLog, repLog.FullPath);
        }

        /// <summary>
        /// The same first read over any event log repository, e.g. an .evtx/.evt parser.
        /// </summary>
        protected void SetCfg(IRepositoryEventLog repLog, string fullPath)
        {
            this.repLog = repLog;
            // The title text always says Top 10000, while the number read is taken from pageSize.
            this.Title = string.Format("{0} (Top 10000 Log Entries)", repLog.FullName);
            this.Detail = string.Format("File:  {0}", fullPath);
            // Clears the page range to 0 before the reader exists, which disables all four paging
            // buttons until the first result arrives.
            this.ResetPaging();
            // A new reader is created for every SetCfg call, bound to this control for status
            // callbacks and to the given repository.
            r = new ReaderMaxRows(this, repLog);

            // Marks a read as pending; ReadStatus clears it on READ_COMPLETE or ERROR, and until
            // then paging, refresh and filter changes are skipped or refused.
            lc.Active = true;
            EventLogInputData inputData = new EventLogInputData(Cmds.READ,
                                                                1,
                                                                this.pageSize,
                                                                true,
                                                                this.showInfo,
                                                                this.showWarning,
                                                                this.showError,
                                                                this.showAuditSuccess,
                                                                this.showAuditFailure,
                                                                this.selectedFilterCfg,
                                                                null);


            DateTime endDateTime;

            endDateTime = DateTime.Now;

            // A start date is set only when initialDate falls on an earlier calendar day than
            // today, by year and then day of year. Open passes DateTime.Now on its non-prompt
            // path, so that read has no start date; a date in an earlier year or earlier this year
            // sets StartDateTime.
            if (this.initialDate.Year < endDateTime.Year || (this.initialDate.Year == endDateTime.Year && this.initialDate.DayOfYear < endDateTime.DayOfYear))
            {
                inputData.StartDateTime = this.initialDate;
            }


            r.PostCommand(inputData);
        }

        /// <summary>
        /// Reopening the same file in its window: the running read stops and the levels and filter
        /// are stored as Initialize stores them; the next SetCfg reads with them.
        /// </summary>
        public void ReApplyFilters(bool showInfo, bool showWarning, bool showError, bool showAuditSuccess, bool showAuditFailure, FilterCfg filterCfg)
        {
            // Clearing initialized first means the level setters below only store values and
            // update check marks instead of each posting a read.
            this.initialized = false;
            if (r != null)
            {
                r.Close();
                r = null;
            }
            // The busy flag is cleared by hand because the reader was closed and will not report
            // READ_COMPLETE for the stopped read.
            lc.Active = false;

            // A null filter selects the first item in the box; selectedFilterCfg is then read back
            // from the box as in Initialize.
            this.SelectFilter(filterCfg == null ? null : filterCfg.Name);
            this.selectedFilterCfg = ((BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"]).SelectedItem as FilterCfg;

            this.ShowInfo = showInfo;
            this.ShowWarning = showWarning;
            this.ShowError = showError;
            this.ShowAuditSuccess = showAuditSuccess;
            this.ShowAuditFailure = showAuditFailure;

            this.initialized = true;
        }

        /// <summary>
        /// Stops the reader, then saves the dock layout, list state and current view settings to
        /// user preferences. Any failure is shown to the user, and base.Close still runs
        /// afterwards.
        /// </summary>
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            try
            {
                if (r != null)
                {
                    r.Close();
                }

                if (!this.isDisposing)
                {
                    // SuperList's state was not seriallized in dock manager state file because losing curr link 
                    this.dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);
                }

                // List column state is stored in its own file named by CtrlFileName rather than in
                // the dock layout file.
                this.lst.SerializeState(CtrlFileName);

                UserPreferencesDat.HexView = this.hexCtrl.View;
                UserPreferencesDat.MessagePreview = this.messagePreview;
                // A filter id of 0 is stored when no filter is selected.
                if (this.selectedFilterCfg == null)
                {
                    UserPreferencesDat.SelectedEventLogFilterId = 0;
                }
                else
                {
                    UserPreferencesDat.SelectedEventLogFilterId = this.selectedFilterCfg.Id;
                }

                UserPreferencesDat.ShowInformation = this.showInfo;
                UserPreferencesDat.ShowWarning = this.showWarning;
                UserPreferencesDat.ShowError = this.showError;
                UserPreferencesDat.ShowAuditSuccess = this.showAuditSuccess;
                UserPreferencesDat.ShowAuditFailure = this.showAuditFailure;

                UserPreferencesDat.Instance.Save();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            base.Close(e);
        }

        /// <summary>
        /// Commands from the main window's bar: the base class gets the first chance, and this
        /// control claims only Find, Find Next, Copy and Refresh, returning false for all others so
        /// the caller can route them elsewhere.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (base.MainBarManager_CommandClick(sender, e))
                return true;

            switch (e.Command.FullName)
            {
                case "Edit.Find":
                    this.Find();
                    return true;
                case "Edit.FindNext":
                    this.FindNext();
                    return true;
                case "Edit.Copy":
                    this.Copy();
                    return true;
                case "View.Refresh":
                    // Passing false marks this as a user request, so RefreshView reloads the first
                    // page even when a later page is shown.
                    this.RefreshView(false);
                    return true;
                    
            }
            return false;
        }

        #endregion
        #region event handling

        /// <summary>
        /// Handles this control's own toolbars and popup menu. Commands are matched by FullName,
        /// the category and name given in the designer joined by a dot, for example Page.NextPage.
        /// </summary>
        private void ctrlBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            try
            {
                // Any exception thrown by a handler, including the validation messages from
                // DaysPerPageChanged and FilterSelectedEntry, is shown by the catch below, and the
                // cursor is restored after it in either case.
                this.SetWaitCursor();

                switch (e.Command.FullName)
                {
                    case "File.Email":
                        this.Email();
                        break;
                    case "File.EmailSelectedEntries":
                        this.EmailSelectedEntries();
                        break;
                    case "File.Export":
                        this.Export();
                        break;
                    case "File.Print":
                        this.Print();
                        break;
                    case "File.PrintSelectedEntries":
                        this.PrintSelectedEntries();
                        break;
                    case "File.SaveNotes":
                        this.SaveNotes();
                        break;
                    case "File.SaveAsView":
                        this.SaveAsView();
                        break;
                    case "Filter.ConfigureFilters":
                        this.ConfigureFilters();
                        break;
                    case "Filter.FilterSelectedEntry":
                        this.FilterSelectedEntry();
                        break;
                    case "Filter.SelectedFilter":
                        // Passing false means no read is posted when the box's selection equals
                        // the stored filter.
                        SelectedFilterChanged(false);
                        break;
                    case "Filter.ClearFilter":
                        this.ClearFilter();
                        break;
                    case "Filter.Information":
                        this.ShowInfoChanged();
                        break;
                    case "Filter.Warning":
                        this.ShowWarningChanged();
                        break;
                    case "Filter.Error":
                        this.ShowErrorChanged();
                        break;
                    case "Filter.AuditSuccess":
                        this.ShowAuditSuccessChanged();
                        break;
                    case "Filter.AuditFailure":
                        this.ShowAuditFailureChanged();
                        break;
                    case "Edit.Find":
                        this.Find();
                        break;
                    case "Edit.FindNext":
                        this.FindNext();
                        break;
                    case "Edit.Copy":
                        this.Copy();
                        break;
                    case "View.MessagePreview":
                        this.MessagePreviewClicked();
                        break;
                    case "View.HideDuplicates":
                        this.HideDuplicates();
                        break;
                    case "View.Message":
                        this.ViewMessage();
                        break;
                    case "View.Data":
                        this.ViewData();
                        break;
                    case "View.Notes":
                        this.ViewNotes();
                        break;
                    case "Page.DaysPerPage":
                        this.DaysPerPageChanged();
                        break;
                    case "Page.NextPage":
                        this.ViewNextPage();
                        break;
                    case "Page.PreviousPage":
                        this.ViewPreviousPage();
                        break;
                    case "Page.FirstPage":
                        this.ViewFirstPage();
                        break;
                    case "Page.LastPage":
                        this.ViewLastPage();
                        break;
                    case "Page.Goto":
                        this.GotoPage();
                        break;
                    case "Flag.FollowUp":
                        this.FollowUp();
                        break;
                    case "Flag.FlagComplete":
                        this.FlagComplete();
                        break;
                    case "Flag.ClearFlag":
                        this.ClearFlag();
                        break;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        private void lst_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // The popup menu is looked up by the name given to it in the designer and is
                    // shown at the current screen cursor position.
                    this.ctrlBarManager.PopupMenus["Event Log Popup"].Show(this, Control.MousePosition, false);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Fills the message, data and notes panes from the first item of the newly focused row.
        /// Group header rows and rows without items fall through to clearing all three panes.
        /// </summary>
        private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.NewFocus != null && eventArgs.NewFocus as ListSection.NonGroupRow != null)
                {
                    if (eventArgs.NewFocus.Items.Length > 0)
                    {
                        MyListItem myListItem = eventArgs.NewFocus.Items[0] as MyListItem;
                        
                        // Update message
                        txtMessage.Text = myListItem.Entry.Message;
                        if (txtMessage.Visible)
                        {
                            txtMessage.Refresh();    // fixes a bug where the message text is not drawn immediately
                        }

                        // Update data
                        hexCtrl.Value = myListItem.Entry.Data;
                        if (hexCtrl.Visible)
                        {
                            hexCtrl.Refresh();   // fixes a bug where the data text is not drawn immediately
                        }

                        // Update notes
                        txtNotes.Text = myListItem.Entry.Notes;
                        if (txtNotes.Visible)
                        {
                            txtNotes.Refresh();  // fixes a bug where the notes text is not drawn immediately
                        }

                        // The separate entry form, if the main window has one open, follows the
                        // focused entry as well.
                        MainFormHelper.IMainForm.EventLogEntryForm.Update(myListItem);

                        // Returning here skips the clearing code below, which only runs when no
                        // usable row has focus.
                        return;
                    }
                }

                // Clear the views because nothing is selected
                txtMessage.Text = string.Empty;
                hexCtrl.Value = null;
                txtNotes.Text = string.Empty;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// A click on a flag cell cycles the entry's flag None, then Flag, then FlagComplete, then
        /// back to None, and stores the new value through the entry's own repository.
        /// </summary>
        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs e)
        {
            try
            {
                if (e.Cell is FlagCellSection)
                {
                    MyListItem item = (MyListItem)e.Cell.Item;
                    switch (item.Entry.Flag)
                    {
                        case EntryFlags.None:
                            item.Entry.Flag = EntryFlags.Flag;
                            break;
                        case EntryFlags.Flag:
                            item.Entry.Flag = EntryFlags.FlagComplete;
                            break;
                        case EntryFlags.FlagComplete:
                            item.Entry.Flag = EntryFlags.None;
                            break;
                        // Any other flag value returns without storing anything; the finally block
                        // still restores the cursor.
                        default:
                            return;
                    }

                    this.SetWaitCursor();

                    item.RepLog.SetFlag(item.Entry);
                    lst.Invalidate();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                this.SetDefaultCursor();
            }
        }

        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                // The handler depends on the sender being the clicked row section, whose item is
                // the MyListItem to open.
                RowSection rowSection = sender as RowSection;
                if (rowSection != null)
                {
                    MyListItem listItem = rowSection.Item as MyListItem;
                    if (listItem != null)
                    {
                        MainFormHelper.IMainForm.EventLogEntryForm.Show(listItem);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        #endregion
        #region Filter events and methods
        /// <summary>
        /// Called when the saved filters change. The box is refilled, and SelectedFilterChanged
        /// posts a read only if the selection now differs from the stored filter.
        /// </summary>
        public void OnFiltersDatUpdated()
        {
            try
            {
                this.SetWaitCursor();

                EventLogViewHelper.PopulateToolbarComboBox(this.dats, ctrlBarManager);
                this.SelectedFilterChanged(false);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }
        /// <summary>
        /// Selects the first item whose ToString equals the name. A null or empty name selects
        /// index 0; a name not found leaves the current selection unchanged.
        /// </summary>
        private void SelectFilter(string filterName)
        {
            BarComboBoxCommand selectFilterCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

            if (string.IsNullOrEmpty(filterName))
            {
                selectFilterCommand.SelectedIndex = 0;
                return;
            }
            for (int i = 0; i < selectFilterCommand.Items.Count; i++)
            {
                if (selectFilterCommand.Items[i].ToString() == filterName)
                {
                    selectFilterCommand.SelectedIndex = i;
                    break;
                }
            }
        }
        /// <summary>
        /// Moves the stored filter to the box's current selection and posts a read. Both null means
        /// nothing changes; force skips the equality check. If RePopulate refuses because a read is
        /// pending, the old filter is restored in the field and in the box.
        /// </summary>
        private void SelectedFilterChanged(bool force)
        {
            BarComboBoxCommand selectFilterCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
            FilterCfg selectedFilterCfgNew = selectFilterCommand.SelectedItem as FilterCfg;
            FilterCfg selectedFilterCfgOld = this.selectedFilterCfg;

            if (selectedFilterCfgNew == null && this.selectedFilterCfg == null)
            {
                // Nothing to change
                return;
            }
            else if (selectedFilterCfgNew == null && this.selectedFilterCfg != null)
            {
                this.selectedFilterCfg = selectedFilterCfgNew;

                if (!RePopulate())
                {
                    this.selectedFilterCfg = selectedFilterCfgOld;
                    selectFilterCommand.Text = selectedFilterCfgOld.Name;
                    return;
                }
            }
            else
            {
                // Only this branch compares filters, and here the new filter is not null, so
                // Equals is called on an object. Passing force as true posts a read even when both
                // compare equal.
                if (!force && (selectedFilterCfgNew.Equals(this.selectedFilterCfg)))
                {
                    // Nothing to change
                    return;
                }

                this.selectedFilterCfg = selectedFilterCfgNew;

                if (!RePopulate())
                {
                    this.selectedFilterCfg = selectedFilterCfgOld;
                    if (selectedFilterCfgOld == null)
                    {
                        // With no former filter to show, the box goes back to its first item.
                        selectFilterCommand.SelectedIndex = 0;
                        return;
                    }

                    selectFilterCommand.Text = selectedFilterCfgOld.Name;
                }
            }
            return;
        }
        /// <summary>
        /// When a later page is shown the user is asked first. Cancel keeps everything; Yes clears
        /// the filter and reads the first page; No clears the filter through SelectedFilterChanged,
        /// which rereads from the current page position.
        /// </summary>
        private void ClearFilter()
        {
            BarComboBoxCommand selectFilterCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

            if (this.pageLatestPosition > 1)
            {
                DialogResult result = CBMessageBox.AskYesQuestion("Would you like to display the first page of entries?");
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.Yes)
                {
                    selectFilterCommand.SelectedIndex = 0;
                    // The field is cleared directly here because ViewFirstPage reads with
                    // selectedFilterCfg and does not go through SelectedFilterChanged.
                    this.selectedFilterCfg = null;
                    this.ViewFirstPage();
                    return;
                }
            }

            selectFilterCommand.SelectedIndex = 0;
            this.SelectedFilterChanged(false);
        }
        private void ConfigureFilters()
        {
            ConfigureFiltersForm form = new ConfigureFiltersForm(this.dats,
                                                                 FilterTypesHelper.EventLogFilterTypes,
                                                                 this.selectedFilterCfg);
            if (DialogResult.OK == form.ShowDialog(this))
            {
                EventLogViewHelper.PopulateToolbarComboBox(this.dats, ctrlBarManager);
                this.SelectFilter(form.Value.Name);
                // force is true so the list is reread even when the selected filter compares equal
                // to the one already stored, as after editing that same filter in the dialog.
                this.SelectedFilterChanged(true);
            }
        }
        
        /// <summary>
        /// At least one of the five levels must stay on; unchecking the last one throws with the
        /// level error text.
        /// </summary>
        private void ValidatePriorityFilters()
        {
            if (this.showInfo == false && this.showWarning == false && this.showError == false && this.showAuditFailure == false && this.showAuditSuccess == false)
            {
                throw new Exception(Resources.STR_VIEW_LEVEL_ERROR);
            }
        }

        private void ShowInfoChanged()
        {
            this.ShowInfo = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Information"]).Checked;
        }
        /// <summary>
        /// Write-only setter shared by Initialize, ReApplyFilters and the toolbar. On a real change
        /// it validates an uncheck, then rereads if initialized. A failed validation turns the
        /// level back on; a refused read undoes the change. The command's check mark always ends
        /// equal to the field.
        /// </summary>
        private bool ShowInfo
        {
            set
            {
                BarButtonCommand showInfoCommand = (BarButtonCommand)this.ctrlBarManager.Commands["Filter.Information"];

                if (value != this.showInfo)
                {
                    this.showInfo = value;

                    try
                    {
                        if (!this.showInfo)
                        {
                            this.ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.showInfo = true;
                        showInfoCommand.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (this.initialized && !this.RePopulate())
                    {
                        this.showInfo = !this.showInfo;
                        showInfoCommand.Checked = this.showInfo;
                        return;
                    }
                }
                // Reached when the value did not change or the change was accepted, so the check
                // mark now matches the field.
                showInfoCommand.Checked = value;
            }
        }
        private void ShowWarningChanged()
        {
            this.ShowWarning = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Warning"]).Checked;
        }
        /// <summary>
        /// Works exactly like ShowInfo, for warning entries.
        /// </summary>
        private bool ShowWarning
        {
            set
            {
                BarButtonCommand showWarningCommand = (BarButtonCommand)this.ctrlBarManager.Commands["Filter.Warning"];

                if (value != this.showWarning)
                {
                    this.showWarning = value;
                    try
                    {
                        if (!this.showWarning)
                        {
                            this.ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.showWarning = true;
                        showWarningCommand.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (this.initialized && !this.RePopulate())
                    {
                        this.showWarning = !this.showWarning;
                        showWarningCommand.Checked = this.showWarning;
                        return;
                    }
                }
                showWarningCommand.Checked = value;
            }
        }
        private void ShowErrorChanged()
        {
            this.ShowError = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.Error"]).Checked;
        }
        /// <summary>
        /// Works exactly like ShowInfo, for error entries.
        /// </summary>
        private bool ShowError
        {
            set
            {
                BarButtonCommand showErrorCommand = (BarButtonCommand)this.ctrlBarManager.Commands["Filter.Error"];

                if (value != this.showError)
                {
                    this.showError = value;
                    try
                    {
                        if (!this.showError)
                        {
                            this.ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.showError = true;
                        showErrorCommand.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (this.initialized && !this.RePopulate())
                    {
                        this.showError = !this.showError;
                        showErrorCommand.Checked = this.showError;
                        return;
                    }
                }
                showErrorCommand.Checked = value;
            }
        }
        private void ShowAuditSuccessChanged()
        {
            this.ShowAuditSuccess = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.AuditSuccess"]).Checked;
        }
        /// <summary>
        /// Works exactly like ShowInfo, for audit success entries.
        /// </summary>
        private bool ShowAuditSuccess
        {
            set
            {
                BarButtonCommand showAuditSuccessCommand = (BarButtonCommand)this.ctrlBarManager.Commands["Filter.AuditSuccess"];

                if (value != this.showAuditSuccess)
                {
                    this.showAuditSuccess = value;
                    try
                    {
                        if (!this.showAuditSuccess)
                        {
                            this.ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.showAuditSuccess = true;
                        showAuditSuccessCommand.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (this.initialized && !this.RePopulate())
                    {
                        this.showAuditSuccess = !this.showAuditSuccess;
                        showAuditSuccessCommand.Checked = this.showAuditSuccess;
                        return;
                    }
                }
                showAuditSuccessCommand.Checked = value;
            }
        }
        private void ShowAuditFailureChanged()
        {
            this.ShowAuditFailure = ((BarButtonCommand)this.ctrlBarManager.Commands["Filter.AuditFailure"]).Checked;
        }
        /// <summary>
        /// Works exactly like ShowInfo, for audit failure entries.
        /// </summary>
        private bool ShowAuditFailure
        {
            set
            {
                BarButtonCommand showAuditFailureCommand = (BarButtonCommand)this.ctrlBarManager.Commands["Filter.AuditFailure"];

                if (value != this.showAuditFailure)
                {
                    this.showAuditFailure = value;
                    try
                    {
                        if (!this.showAuditFailure)
                        {
                            this.ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        this.showAuditFailure = true;
                        showAuditFailureCommand.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (this.initialized && !this.RePopulate())
                    {
                        this.showAuditFailure = !this.showAuditFailure;
                        showAuditFailureCommand.Checked = this.showAuditFailure;
                        return;
                    }
                }
                showAuditFailureCommand.Checked = value;
            }
        }
        #endregion


        #region View Message
        private void MessagePreviewClicked()
        {
            this.MessagePreview = ((BarButtonCommand)this.ctrlBarManager.Commands["View.MessagePreview"]).Checked;        
        }
        /// <summary>
        /// Stores the preview choice, swaps the list's row section factory to match, and keeps the
        /// toolbar check mark in step; Close saves the field to preferences.
        /// </summary>
        private bool MessagePreview
        {
            set
            {
                this.messagePreview = value;
                this.SetSectionFactory();
                ((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked = value;
            }
        }
        /// <summary>
        /// A preview factory makes rows that show the message inside the list; the plain factory
        /// does not. The list is repainted only once initialized, as the constructor path has no
        /// items yet.
        /// </summary>
        private void SetSectionFactory()
        {
            if (this.messagePreview)
            {
                this.lst.SectionFactory = new MyPreviewSectionFactory();
            }
            else
            {
                this.lst.SectionFactory = new MySectionFactory();
            }
            if (this.initialized)
            {
                this.lst.Invalidate();
            }
        }

        #endregion
        #region View Message details & Notes
        /// <summary>
        /// Unchecks View.Message when the user closes the pane directly, so the next click on that
        /// command opens it again.
        /// </summary>
        private void twMessage_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                ((BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void twNotes_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                ((BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        /// <summary>
        /// The command's check state, already toggled by the click, decides whether the pane is
        /// activated or closed.
        /// </summary>
        private void ViewMessage()
        {
            if (((BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked)
            {
                this.twMessage.Activate(true);
            }
            else
            {
                this.twMessage.Close();
            }
        }
        private void ViewNotes()
        {
            if (((BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked)
            {
                this.twNotes.Activate(true);
            }
            else
            {
                this.twNotes.Close();
            }
        }
        /// <summary>
        /// Writes the one text from the notes box into every selected entry and stores each through
        /// its own repository, so selecting several rows gives them all the same notes.
        /// </summary>
        private void SaveNotes()
        {
            foreach (RowIdentifier selectedItem in this.lst.SelectedItems)
            {
                if (selectedItem.Items.Length > 0)
                {
                    MyListItem myListItem = selectedItem.Items[0] as MyListItem;
                    if (myListItem != null)
                    {
                        myListItem.Entry.Notes = this.txtNotes.Text;
                        myListItem.RepLog.SetNotes(myListItem.Entry);
                    }
                }
            }
        }

        #endregion
        #region View Data
        private void twData_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                ((BarButtonCommand)ctrlBarManager.Commands["View.Data"]).Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void ViewData()
        {
            if (((BarButtonCommand)ctrlBarManager.Commands["View.Data"]).Checked)
            {
                this.twData.Activate(true);
            }
            else
            {
                this.twData.Close();
            }
        }
        #endregion
        
        #region Common Methods
        /// <summary>
        /// Collects the entries of the selected rows and opens the filter builder on them. Apply
        /// selects the built filter; Review opens it in the full editor first. Either way the box
        /// is refilled and the list reread with force.
        /// </summary>
        private void FilterSelectedEntry()
        {
            List<CBEventLogEntry> list = new List<CBEventLogEntry>();
            
            // get the selected entries
            foreach (RowIdentifier selectedItem in this.lst.SelectedItems)
            {
                if (selectedItem.Items.Length > 0)
                {
                    MyListItem myListItem = selectedItem.Items[0] as MyListItem;
                    if (myListItem != null)
                    {
                        list.Add(myListItem.Entry);
                    }
                }
            }

            if (list.Count == 0)
            {
                // Thrown with no rows selected; the command handler shows the text to the user.
                throw new Exception("Please select an entry.");
            }

            FilterSelectedEntryForm form = new FilterSelectedEntryForm(this.dats, list, this.selectedFilterCfg);
            if (DialogResult.OK == form.ShowDialog(this))
            {
                if (form.Apply)
                {
                    EventLogViewHelper.PopulateToolbarComboBox(this.dats, ctrlBarManager);
                    this.SelectFilter(form.Filter.Name);
                    this.SelectedFilterChanged(true);
                }
                else if (form.Review)
                {
                    FilterCfgForm cfgForm = new FilterCfgForm(this.dats, form.Filter);
                    if (DialogResult.OK == cfgForm.ShowDialog(this) && cfgForm.Value != null)
                    {
                        EventLogViewHelper.PopulateToolbarComboBox(this.dats, ctrlBarManager);
                        this.SelectFilter(cfgForm.Value.Name);
                        this.SelectedFilterChanged(true);
                    }
                }
            }
        }
        /// <summary>
        /// Path of the saved list state, built from the user data folder and KEY, for example the
        /// folder followed by a backslash and ElfMaxRowsCtrl.xml.
        /// </summary>
        private string CtrlFileName
        {
            get
            {
                return string.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
            }
        }
        /// <summary>
        /// Collapses entries, keeping the latest of each set, when the command is checked, and
        /// expands them otherwise; the page info is then redrawn because the displayed count
        /// changes.
        /// </summary>
        private void HideDuplicates()
        {
            if (((BarButtonCommand)ctrlBarManager.Commands["View.HideDuplicates"]).Checked)
            {
                this.Collapse(CollapseOrderTypes.Latest);
            }
            else
            {
                this.Expand();
            }

            this.DisplayCurrentPageInfo();
        }
        /// <summary>
        /// Rereads the current page with the current levels, filter and page size, starting at
        /// pageLatestPosition. It returns false without posting when a read is pending, and callers
        /// then undo the change that asked for it.
        /// </summary>
        private bool RePopulate()
        {
            if (lc.Active)
            {
                CBMessageBox.ShowWarning(Resources.STR_READ_PENDING_ERROR);
                return false;
            }

            lc.Active = true;
            // Set Input Data and Run Read
            this.r.PostCommand(new EventLogInputData(Cmds.READ,
                                                this.pageLatestPosition,
                                                this.pageSize,
                                                true,
                                                this.showInfo,
                                                this.showWarning,
                                                this.showError,
                                                this.showAuditSuccess,
                                                this.showAuditFailure,
                                                this.selectedFilterCfg,
                                                null));
            return true;
        }
        /// <summary>
        /// Parses the Entries Per Page box. Text that is not a number, or a value below 1, is
        /// reported with the positive number message, formatted with int.MaxValue. A new size
        /// restarts the view at position 1; if the read is refused, the old size and its text come
        /// back.
        /// </summary>
        private void DaysPerPageChanged()
        {
            BarComboBoxCommand command = (BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"];

            int pageSize;
            try
            {
                pageSize = Convert.ToInt32(command.ControlValue);
                if (pageSize < 1)
                {
                    // Raising FormatException here sends a value of 0 or less to the same catch
                    // and message as text that does not parse.
                    throw new FormatException();
                }
            }
            catch (Exception)
            {
                throw new Exception(string.Format(Resources.STR_POSITIVE_NUMBER_ERROR, int.MaxValue));
            }

            if (this.pageSize != pageSize)
            {
                int oldPageSize = this.pageSize;
                this.pageSize = pageSize;
                this.pageLatestPosition = 1;
                if (!RePopulate())
                {
                    // failed to repopulate, so restore the pageSize
                    this.pageSize = oldPageSize;
                    command.Text = this.pageSize.ToString();
                    return;
                }
            }
        }
        /// <summary>
        /// Reads pageSize entries starting at position 1 with the current levels and filter;
        /// nothing happens while a read is pending.
        /// </summary>
        private void ViewFirstPage()
        {
            if (lc.Active)
                return;

            lc.Active = true;
            this.r.PostCommand(new EventLogInputData(Cmds.READ,
                                                1,
                                                this.pageSize,
                                                true,
                                                this.showInfo,
                                                this.showWarning,
                                                this.showError,
                                                this.showAuditSuccess,
                                                this.showAuditFailure,
                                                this.selectedFilterCfg,
                                                null));
        }
        /// <summary>
        /// Reads the page that starts right after the current oldest entry. It is skipped while
        /// busy, before any page has arrived (position 0), or when the oldest entry is already the
        /// last one; with oldest 10000 of 25000, the read starts at 10001.
        /// </summary>
        private void ViewNextPage()
        {
            if (lc.Active)
                return;

            if (pageLatestPosition == 0)
                return;

            if (pageOldestPosition == totalEntryCount)
                return;

            lc.Active = true;
            this.r.PostCommand(new EventLogInputData(Cmds.READ,
                                                this.pageOldestPosition + 1,
                                                this.pageSize,
                                                true,
                                                this.showInfo,
                                                this.showWarning,
                                                this.showError,
                                                this.showAuditSuccess,
                                                this.showAuditFailure,
                                                this.selectedFilterCfg,
                                                null));
        }
        /// <summary>
        /// Steps back by one page size, clamped to position 1. With pageLatestPosition 15001 and
        /// size 10000 the read starts at 5001; from 5001 it would be -4999 and becomes 1. This read
        /// passes false as the fourth argument where every other read here passes true.
        /// </summary>
        private void ViewPreviousPage()
        {
            if (lc.Active)
                return;

            if (pageLatestPosition == 1)
                return;

            lc.Active = true;
            int newPageLatestPosition = this.pageLatestPosition - this.pageSize;

            if (newPageLatestPosition < 1)
            {
                newPageLatestPosition = 1;
            }

            this.r.PostCommand(new EventLogInputData(Cmds.READ,
                                                newPageLatestPosition,
                                                this.pageSize,
                                                false,
                                                this.showInfo,
                                                this.showWarning,
                                                this.showError,
                                                this.showAuditSuccess,
                                                this.showAuditFailure,
                                                this.selectedFilterCfg,
                                                null));
        }
        /// <summary>
        /// Reads the final page so that it ends on the last entry: total 25000 and size 10000 give
        /// a start of 15001, while total 4000 gives -5999, clamped to 1. The guards match
        /// ViewNextPage.
        /// </summary>
        private void ViewLastPage()
        {
            if (lc.Active)
                return;

            if (pageLatestPosition == 0)
                return;

            if (pageOldestPosition == totalEntryCount)
                return;

            lc.Active = true;

            int newPageLatestPosition = this.totalEntryCount - this.pageSize + 1;

            if (newPageLatestPosition < 1)
            {
                newPageLatestPosition = 1;
            }

            this.r.PostCommand(new EventLogInputData(Cmds.READ,
                                                newPageLatestPosition,
                                                this.pageSize,
                                                true,
                                                this.showInfo,
                                                this.showWarning,
                                                this.showError,
                                                this.showAuditSuccess,
                                                this.showAuditFailure,
                                                this.selectedFilterCfg,
                                                null));
        }
        /// <summary>
        /// Asks for a date and reads pageSize entries from that date. The picker's maximum is the
        /// last tick of today: midnight plus one day of ticks minus one, that is 23:59:59.9999999.
        /// </summary>
        private void GotoPage()
        {
            if (lc.Active)
                return;

            DateTimePickerForm form = new DateTimePickerForm();
            DateTime dt = DateTime.Now;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            long lt = dt.Ticks + TimeSpan.TicksPerDay - 1;
            form.MaxDate = new DateTime(lt);

            // Cancelling the picker posts nothing, and the busy flag is set only after the user
            // confirms.
            if (DialogResult.OK != form.ShowDialog(this))
            {
                return;
            }

            lc.Active = true;
            EventLogInputData data = new EventLogInputData(Cmds.READ,
                                                                1,
                                                                this.pageSize,
                                                                true,
                                                                this.showInfo,
                                                                this.showWarning,
                                                                this.showError,
                                                                this.showAuditSuccess,
                                                                this.showAuditFailure,
                                                                this.selectedFilterCfg,
                                                                null);
            data.StartDateTime = new DateTime(form.DateTimeTicks);
            this.r.PostCommand(data);
        }

        /// <summary>
        /// Reloads the first page. An automatic refresh is skipped while a later page is shown, so
        /// it does not move the user back to the first page; a manual refresh always reloads unless
        /// a read is pending.
        /// </summary>
        public override void RefreshView(bool autoRefresh)
        {
            if (autoRefresh && this.pageLatestPosition > 1)
                return;

            if (lc.Active)
                return;

            lc.Active = true;
            
            this.r.PostCommand(new EventLogInputData(Cmds.READ,
                                                1,
                                                this.pageSize,
                                                true,
                                                this.showInfo,
                                                this.showWarning,
                                                this.showError,
                                                this.showAuditSuccess,
                                                this.showAuditFailure,
                                                this.selectedFilterCfg,
                                                null));
        }

        /// <summary>
        /// Runs when a completed first read shows no entries. In Ask mode the user chooses once,
        /// and the answer replaces autoAdvanceOption for the rest of this control's life, so later
        /// empty pages do not ask again; Advance then reads the next page.
        /// </summary>
        private void Advance()
        {
            if (this.autoAdvanceOption == AutoAdvanceOptions.Ask)
            {
                AskAutoAdvanceForm form = new AskAutoAdvanceForm();
        
                if (!this.IsFilterApplied)
                {
                    form.Message = "The first page does not contain any entries.  Would you like to continue searching older pages for entries?";
                }
                else
                {
                    form.Message = "The first page does not contain any entries that match the current filter.  Would you like to continue searching older pages for entries?";
                }

                if (DialogResult.Yes == form.ShowDialog(this))
                {
                    this.autoAdvanceOption = AutoAdvanceOptions.Advance;
                }
                else
                {
                    this.autoAdvanceOption = AutoAdvanceOptions.DoNotAdvance;
                }

            }

            if (this.autoAdvanceOption == AutoAdvanceOptions.Advance)
            {
                this.ViewNextPage();
            }
        }

        /// <summary>
        /// Enables First and Previous when the page starts past position 1, and Next and Last while
        /// older entries remain. With latest 10001, oldest 20000 and total 25000 all four are
        /// enabled and the label shows Range: 10001 - 20000 with the row count and total.
        /// </summary>
        private void DisplayCurrentPageInfo()
        {
            ((BarButtonCommand)this.ctrlBarManager.Commands["Page.FirstPage"]).Enabled = pageLatestPosition > 1;
            ((BarButtonCommand)this.ctrlBarManager.Commands["Page.PreviousPage"]).Enabled = pageLatestPosition > 1;
            ((BarButtonCommand)this.ctrlBarManager.Commands["Page.NextPage"]).Enabled = pageOldestPosition < totalEntryCount;
            ((BarButtonCommand)this.ctrlBarManager.Commands["Page.LastPage"]).Enabled = pageOldestPosition < totalEntryCount;

            // After ResetPaging both positions are 0; the buttons are disabled but the label and
            // entry count are left unchanged.
            if (this.pageOldestPosition == 0 && this.pageLatestPosition == 0)
            {
                return;
            }

            this.lblPage.Text = string.Format("Range: {0} - {1}    Displaying: {2}    Total: {3}", this.pageLatestPosition, this.pageOldestPosition, this.lst.Items.Count, this.totalEntryCount);
            lblPage.Refresh();
            this.tsEntryCount.Text = string.Format("{0} Entries", this.lst.Items.Count);
            statusStrip.Refresh();
        }
        /// <summary>
        /// True when a named filter is selected or any of the information, warning or error levels
        /// is off; it only picks the wording of the empty-page messages.
        /// </summary>
        private bool IsFilterApplied
        {
            get
            {
                return this.selectedFilterCfg != null || this.showInfo != true || this.showWarning != true || this.showError != true;
            }
        }

        /// <summary>
        /// Puts the page range back to its not-yet-read state and disables the paging buttons;
        /// SetCfg calls it before the first read.
        /// </summary>
        private void ResetPaging()
        {
            this.pageLatestPosition = 0;
            this.pageOldestPosition = 0;
            this.totalEntryCount = 0;
            
            DisplayCurrentPageInfo();
        }
        
        private void FollowUp()
        {
            this.SetFlag(EntryFlags.Flag);
        }
        private void FlagComplete()
        {
            this.SetFlag(EntryFlags.FlagComplete);
        }
        private void ClearFlag()
        {
            this.SetFlag(EntryFlags.None);
        }
        /// <summary>
        /// Applies one flag value to every selected entry and stores each through its own
        /// repository, then repaints the list; a failure is shown, and the cursor is reset
        /// afterwards.
        /// </summary>
        private void SetFlag(EntryFlags flag)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Refresh paints the wait cursor before the loop, which may take time for many
                // rows.
                this.Refresh();

                foreach (RowIdentifier selectedItem in this.lst.SelectedItems)
                {
                    if (selectedItem.Items.Length > 0)
                    {
                        MyListItem myListItem = selectedItem.Items[0] as MyListItem;
                        if (myListItem != null)
                        {
                            myListItem.Entry.Flag = flag;
                            myListItem.RepLog.SetFlag(myListItem.Entry);
                        }
                    }
                }

                lst.Invalidate();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.Cursor = Cursors.Default;
        }

        #endregion


        #region IEventLogReaderCtrl Members

        protected override string Hosts
        {
            get { return repLog.Host; }
        }

        protected override string Logs
        {
            get { return repLog.Log; }
        }

        protected override string FullName
        {
            // Joins host and log with a backslash, for example a host named srv and log
            // Application give srv\Application.
            get { return string.Format("{0}\\{1}", repLog.Host, repLog.Log); }
        }

        protected override string DisplayString
        {
            get 
            { 
                // With a provider name the text is provider\host: log; without one it is host:
                // log.
                return ((repLog.DataProviderName == null) ? 
                            repLog.Host : (repLog.DataProviderName + @"\" + repLog.Host)) 
                            + ": " + repLog.Log; 
            }
        }

        protected override string FilterName
        {
            get 
            { 
                if (this.selectedFilterCfg != null)
                {
                    return this.selectedFilterCfg.Name;
                }
                return null;
            }
        }

        protected override long FromTicks
        {
            // Both tick bounds report 0; reads here are addressed by entry position and an
            // optional start date instead.
            get { return 0; }
        }

        protected override long ToTicks
        {
            get { return 0; }
        }

        public void UpdateStatus(string msg)
        {
            tsReadStatus.Text = msg;
        }

        public void ReadStatus(EventLogOutputData d)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Handles each result from the reader. Progress results and the final one add items and
        /// update the range; the final one also clears the busy flag and handles empty pages; an
        /// error clears the busy flag and reports the failure.
        /// </summary>
        public void ReadStatus(EventLogOutputMaxRowData d)
        {
            switch (d.CmdResponse)
            {
                case Cmds.READ_STATUS:
                    this.UpdateList(d);
                    break;
                case Cmds.READ_COMPLETE:
                    this.UpdateList(d); 
                    tsReadStatus.Text = string.Empty;
                    lc.Active = false;

                    // UpdateList has just copied d.OldestPosition into pageOldestPosition, so the
                    // first comparison holds and this test turns on the list being empty. Auto
                    // advance is then offered only if the result allows it and the log has entries
                    // beyond the page.
                    if (this.pageOldestPosition <= d.OldestPosition && this.lst.Items.Count == 0)
                    {
                        if (d.AutoAdvance && d.TotalEntryCount > d.LatestPosition)
                        {
                            this.Advance();
                        }
                    }
                    // An empty list with the oldest position at or past the total means nothing
                    // matched in the whole log; the exception goes to whatever delivered this
                    // result.
                    if (this.pageOldestPosition >= d.TotalEntryCount && this.lst.Items.Count == 0)
                    {
                        if (this.IsFilterApplied)
                        {
                            throw new Exception("No entries found that match the filter criteria.");
                        }
                        else
                        {
                            throw new Exception("No entries found.");
                        }
                    }

                    break;
                case Cmds.ERROR:
                    // Whatever part of the page arrived before the error is still added and the
                    // range updated before the error is shown.
                    this.UpdateList(d);
                    tsReadStatus.Text = d.Exception.Message;
                    lc.Active = false;
                    Status(Priority.Error, string.Format("Failed to read log.  {0}", d.Exception.Message));
                    CBMessageBox.Show(d.Exception);
                    break;
            }
        }

        /// <summary>
        /// Adds one result batch to the list. Clear empties the list first; with Hide Duplicates
        /// checked the batch is merged through Collapse so duplicates stay hidden across batches.
        /// The page range is taken from every batch, even one with no items.
        /// </summary>
        private void UpdateList(EventLogOutputMaxRowData d)
        {
            if (d.Clear)
            {
                lst.ClearItems();
            }
            if (d.Items != null)
            {
                if (((BarButtonCommand)ctrlBarManager.Commands["View.HideDuplicates"]).Checked)
                {
                    this.Collapse(CollapseOrderTypes.Latest, d.Items);
                }
                else
                {
                    lst.AddItems(d.Items, false);
                }
            }

            this.pageLatestPosition = d.LatestPosition;
            this.pageOldestPosition = d.OldestPosition;
            this.totalEntryCount = d.TotalEntryCount;
            DisplayCurrentPageInfo();
        }

        private void SaveAsView()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a view for an event log file and adds it to the main window. When filter
        /// prompting is on the user picks levels, filter and start date, and cancelling creates
        /// nothing; otherwise saved levels, no filter and the current time are used.
        /// </summary>
        public static void Open(Dats dats, FileInfo fi, IWin32Window owner)
        {
            FileSystemEventLogRepository repLog = new FileSystemEventLogRepository(dats, fi.FullName);
            // The repository is opened and closed once here, before any dialog or control is
            // created.
            repLog.Open();
            repLog.Close();
            // The file's full path is the document key passed to AddDocumentView.
            string lid = fi.FullName;

            ElfMaxRowsCtrl ctrl;

            if (UserPreferencesDat.PromptForFilter)
            {
                SelectFiltersForm form = new SelectFiltersForm(dats, true);
                if (DialogResult.OK != form.ShowDialog(owner))
                {
                    return;
                }
                ctrl = new ElfMaxRowsCtrl();
                ctrl.Initialize(dats, form.ShowInfo, form.ShowWarning, form.ShowError, form.ShowAuditSuccess, form.ShowAuditFailure, form.FilterCfg, form.InitialDate);
            }
            else
            {
                ctrl = new ElfMaxRowsCtrl();
                ctrl.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning, UserPreferencesDat.ShowError, UserPreferencesDat.ShowAuditSuccess, UserPreferencesDat.ShowAuditFailure, null, DateTime.Now);
            }

            MainFormHelper.IMainForm.AddDocumentView(lid, fi.Name, Properties.Resources.log_view_top, ctrl);
            // SetCfg runs after the control is added to the main window, so the first read is
            // posted for a control that is already hosted and initialized.
            ctrl.SetCfg(repLog);
        }
        #endregion
    }
}
