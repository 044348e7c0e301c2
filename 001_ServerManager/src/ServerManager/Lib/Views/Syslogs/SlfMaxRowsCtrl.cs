/*
 * Shows a paged list of syslog entries read from one file-based repository, with message and notes
 * panes, flagging, priority toggles and named filters. Open builds the control in a fixed order:
 * constructor, Initialize, AddDocumentView, then SetCfg, which creates the ReaderMaxRows and posts
 * the first read. Each read is a SyslogInputData command posted to that reader. The reader answers
 * through ReadStatus, whose UpdateList fills the list and copies the reported positions into the
 * paging fields. The loading circle lc doubles as the busy flag: it is set before every post and
 * cleared on completion or error. Every paging, filter and refresh method refuses to start a read
 * while it is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Views.Syslogs
{
    /// <summary>
    /// Implementing ISyslogReaderCtrl lets the reader report back through UpdateStatus and
    /// ReadStatus; IOnFiltersUpdated lets filter changes elsewhere refresh the filter combo.
    /// </summary>
    public class SlfMaxRowsCtrl : BaseSyslogViewCtrl, ISyslogReaderCtrl, IOnFiltersUpdated
    {
        /// <summary>
        /// Used as the file name of the serialized list state (see CtrlFileName), so every instance
        /// of this control reads and writes the same state file.
        /// </summary>
        public const string KEY = "SlfMaxRowsCtrl";

        /// <summary>
        /// Initial page size. Initialize resets pageSize to this value on every open instead of
        /// restoring a saved size, and SetCfg puts it in the title; 10000 is also one of the
        /// page-size combo items.
        /// </summary>
        const int DefaultPageSize = 10000;

        #region Private Members

        /// <summary>
        /// Stays false until the end of Initialize, so the priority setters store values without
        /// calling RePopulate (no reader exists yet) and SetSectionFactory skips the list
        /// invalidation.
        /// </summary>
        bool initialized = false;
        /// <summary>
        /// Chooses between the preview and plain section factories; written back to user
        /// preferences on Close.
        /// </summary>
        bool messagePreview = false;
        /// <summary>
        /// Null means no named filter. Passed into every read command; when a read cannot be
        /// started, the previous value is restored together with the combo text.
        /// </summary>
        FilterCfg selectedFilterCfg = null;
        DayTimeXCfg dayTimeXCfg = null;
        /// <summary>
        /// The three priority toggles sent with every read. ValidatePriorityFilters keeps at least
        /// one of them true whenever one is switched off.
        /// </summary>
        bool showInfo;
        bool showWarning;
        bool showError;
        /// <summary>
        /// Used by SetCfg as a start date only when it falls on an earlier day than today.
        /// </summary>
        DateTime initialDate;
        /// <summary>
        /// Loaded from preferences in Initialize. If it is Ask, Advance replaces it with the user's
        /// answer, and that answer then holds for the life of this control.
        /// </summary>
        AutoAdvanceOptions autoAdvanceOption;
        int pageSize = DefaultPageSize;
        /// <summary>
        /// One-based position of the newest entry on the current page, as reported by the reader; 0
        /// means nothing has been read yet. With 100 per page and 250 entries, the first page
        /// reports 1 here and 100 in pageOldestPosition, and Next Page then requests from 101.
        /// </summary>
        int pageLatestPosition = 0;
        /// <summary>
        /// One-based position of the oldest entry on the current page; equal to totalEntryCount
        /// when the page reaches the end of the log.
        /// </summary>
        int pageOldestPosition = 0;
        /// <summary>
        /// Total entry count reported by the reader. It bounds Next and Last Page and appears as
        /// "Consolidated" in the page label.
        /// </summary>
        int totalEntryCount = 0;
        /// <summary>
        /// Created by SetCfg and closed in Close. Every read command goes through it, so paging
        /// methods must not run before SetCfg.
        /// </summary>
        ReaderMaxRows r = null;
        /// <summary>
        /// Set by SetCfg. Hosts, Logs, FullName and DisplayString all read from it.
        /// </summary>
        FileSystemSyslogRepository repLog = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the columns. Each accessor delegate casts the row item to MyListItem, so the list
        /// must hold only MyListItem objects.
        /// </summary>
        public SlfMaxRowsCtrl() : base()
        {
            InitializeComponent();

            ListControl = lst;

            Column c0 = SyslogViewHelper.CreatePriorityIconColumn();

            Column c1 = new Column("pri", "Priority", 100,
                delegate(object item) { return ((MyListItem)item).Entry.Priority; });

            Column c2 = new Column("host", "Host", 100,
                delegate(object item) { return ((MyListItem)item).Entry.DisplayHost; });

            Column c3 = new Column("dateTime", "Date and Time", 150,
                delegate(object item) { return ((MyListItem)item).Entry.DateTime; });
            // Grouping by the date column goes through GroupByTime instead of the raw DateTime
            // value.
            c3.GroupItemAccessor = GroupByTime;
            c3.MoveBehaviour = Column.MoveToGroupBehaviour.Never;

            Column c4 = new Column("fac", "Facility", 100,
                delegate(object item) { return ((MyListItem)item).Entry.Facility; });

            Column c5 = new Column("flag", "Flag", 20,
                delegate(object item) { return ((MyListItem)item).Entry.Flag; });
            // A narrow icon column without header text or sort arrow. Clicks on its cells cycle
            // the flag in lst_MouseClickedCell.
            c5.IsFixedWidth = true;
            c5.ShowHeaderSortArrow = false;
            c5.ShowHeaderText = false;
            c5.HeaderIcon = Resources.flag;

            Column c6 = new Column("mark", "Mark", 20,
                delegate(object item) { return ((MyListItem)item).Mark; });
            c6.IsFixedWidth = true;
            c6.ShowHeaderSortArrow = false;
            c6.ShowHeaderText = false;
            c6.HeaderIcon = Resources.mark;

            // The add order sets the initial display order (icon, priority, flag, mark, host,
            // date, facility), which differs from the creation order; the state restored in
            // Initialize can still rearrange it.
            lst.Columns.Add(c0);
            lst.Columns.Add(c1);
            lst.Columns.Add(c5);
            lst.Columns.Add(c6);
            lst.Columns.Add(c2);
            lst.Columns.Add(c3);
            lst.Columns.Add(c4);
        }

        #endregion

        #region Events

        /// <summary>
        /// Must run after the constructor and before SetCfg. It restores layout and list state,
        /// applies preferences, selects the filter and priority toggles, and ends by setting
        /// initialized, so nothing here posts a read.
        /// </summary>
        public void Initialize(Dats dats, bool showInfo, bool showWarning, bool showError, FilterCfg filterCfg,
            DateTime initialDate)
        {
            this.dats = dats;

            // Any failure while loading layout, list state or font is swallowed, so a damaged
            // state file cannot stop the view from opening. The steps after this block still run.
            try
            {
                FileInfo dockManagerStateFile = new FileInfo(DockManagerStateFileName);

                // A missing or empty layout file is skipped, leaving the designer layout in place.
                if ((dockManagerStateFile.Exists) && (dockManagerStateFile.Length > 0))
                {
                    dockManager.LoadToolWindowLayoutFromFile(dockManagerStateFile.FullName);
                }

                // Load control state.
                lst.DeSerializeState(CtrlFileName);

                Font f = UserPreferencesDat.SyslogFont;

                if (f != null)
                {
                    lst.Font = f;
                    txtMessage.Font = f;
                }

                autoAdvanceOption = UserPreferencesDat.AutoAdvanceOption;

                // The page-size combo is set to the same value, so DaysPerPageChanged sees no
                // change until the user picks a different size.
                pageSize = SlfMaxRowsCtrl.DefaultPageSize;

                ((BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"]).ControlValue = pageSize.ToString();
            }
            catch (Exception)
            {
            }

            // Runs while initialized is still false, so SetSectionFactory swaps the factory
            // without invalidating the list.
            MessagePreview = UserPreferencesDat.MessagePreview;

            BarButtonCommand cmdViewMessage = (BarButtonCommand)ctrlBarManager.Commands["View.Message"];
            BarButtonCommand cmdViewNotes = (BarButtonCommand)ctrlBarManager.Commands["View.Notes"];

            // Syncs the Message and Notes toggles with the tool windows' active state after the
            // saved layout has been loaded.
            cmdViewMessage.Checked = twMessage.Active;
            cmdViewNotes.Checked = twNotes.Active;

            // The combo must be filled before SelectFilter, which searches its items by name.
            SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);

            if (filterCfg != null)
            {
                // If the name is not found, SelectFilter leaves the combo unchanged, and the next
                // lines take whatever item is selected.
                SelectFilter(filterCfg.Name);
            }

            BarComboBoxCommand cbCmd = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
            // The starting filter comes from the combo in every case, not from the filterCfg
            // argument.
            selectedFilterCfg = cbCmd.SelectedItem as FilterCfg;

            // These setters run with initialized false, so no read is posted. The fields start
            // false, so a false argument matches the field and skips validation; only its button
            // is unchecked.
            ShowInfo = showInfo;
            ShowWarning = showWarning;
            ShowError = showError;

            this.initialDate = initialDate;

            initialized = true;
        }

        /// <summary>
        /// Binds the repository, creates the reader and posts the first read starting at position
        /// 1. It is called after the control has been added as a document view.
        /// </summary>
        public void SetCfg(FileSystemSyslogRepository repLog)
        {
            this.repLog = repLog;

            this.Title = string.Format("{0} (Top {1} Log Entries)", repLog.FullName, DefaultPageSize);
            this.Detail = string.Format("File:  {0}", repLog.FullPath);

            // Clears positions left from any earlier binding and disables all paging buttons until
            // the first response arrives.
            ResetPaging();

            r = new ReaderMaxRows(this, repLog);

            // Set before posting, so any read requested before the response is refused.
            lc.Active = true;

            SyslogInputData sid = new SyslogInputData(Cmds.READ, 1, pageSize, true, this.showInfo, this.showWarning,
                this.showError, selectedFilterCfg, dayTimeXCfg);

            DateTime now = System.DateTime.Now;

            // Compares year, then day of year, so only an earlier calendar day counts. A date from
            // yesterday becomes the start date. DateTime.Now, which Open passes when no prompt is
            // shown, is the same day, so the read starts from the newest entries.
            if (initialDate.Year < now.Year || (initialDate.Year == now.Year && initialDate.DayOfYear < now.DayOfYear))
            {
                sid.StartDateTime = initialDate;
            }

            r.PostCommand(sid);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Closes the reader first, then saves layout, list state and preferences. Any failure is
        /// shown in a message box, and base.Close still runs afterwards.
        /// </summary>
        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            try
            {
                if (r != null)
                {
                    r.Close();
                }

                // Do not save tool window layout when the root application window is closed.
                if (!isDisposing)
                {
                    dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);
                }

                // Save control state.
                lst.SerializeState(CtrlFileName);

                UserPreferencesDat.MessagePreview = this.messagePreview;

                // Zero is stored as the filter id when no filter is selected.
                if (selectedFilterCfg == null)
                {
                    UserPreferencesDat.SelectedSyslogFilterId = 0;
                }
                else
                {
                    UserPreferencesDat.SelectedSyslogFilterId = selectedFilterCfg.Id;
                }

                UserPreferencesDat.ShowInformation = this.showInfo;
                UserPreferencesDat.ShowWarning = this.showWarning;
                UserPreferencesDat.ShowError = this.showError;

                UserPreferencesDat.Instance.Save();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            base.Close(e);
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles main-menu commands that apply to this view. The base class gets the first
        /// chance; returning false lets the caller treat the command as unhandled.
        /// </summary>
        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            if (base.MainBarManager_CommandClick(sender, e))
            {
                return true;
            }

            switch (e.Command.FullName)
            {
                case "Edit.Find":
                    Find();
                    return true;
                case "Edit.FindNext":
                    FindNext();
                    return true;
                case "Edit.Copy":
                    Copy();
                    return true;
                case "View.Refresh":
                    // A manual refresh (false) reloads the first page even when the user has paged
                    // away from it.
                    RefreshView(false);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Dispatches this control's own toolbar and popup commands by their "Category.Name" full
        /// names. Exceptions thrown by handlers, such as the validation errors in
        /// DaysPerPageChanged and FilterSelectedEntry, are shown in a message box. The catch does
        /// not rethrow, so the cursor reset after it always runs.
        /// </summary>
        private void ctrlBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            try
            {
                SetWaitCursor();

                switch (e.Command.FullName)
                {
                    case "File.Email":
                        base.Email();
                        break;
                    case "File.EmailSelectedEntries":
                        EmailSelectedEntries();
                        break;
                    case "File.Export":
                        base.Export();
                        break;
                    case "File.Print":
                        Print();
                        break;
                    case "File.PrintSelectedEntries":
                        PrintSelectedEntries();
                        break;
                    case "File.SaveNotes":
                        SaveNotes();
                        break;
                    case "File.SaveAsView":
                        SaveAsView();
                        break;
                    case "Filter.ConfigureFilters":
                        ConfigureFilters();
                        break;
                    case "Filter.FilterSelectedEntry":
                        FilterSelectedEntry();
                        break;
                    case "Filter.SelectedFilter":
                        SelectedFilterChanged(false);
                        break;
                    case "Filter.ClearFilter":
                        ClearFilter();
                        break;
                    case "Filter.Information":
                        ShowInfoChanged();
                        break;
                    case "Filter.Warning":
                        ShowWarningChanged();
                        break;
                    case "Filter.Error":
                        ShowErrorChanged();
                        break;
                    case "Edit.Find":
                        Find();
                        break;
                    case "Edit.FindNext":
                        FindNext();
                        break;
                    case "Edit.Copy":
                        Copy();
                        break;
                    case "View.MessagePreview":
                        MessagePreviewClicked();
                        break;
                    case "View.Message":
                        ViewMessage();
                        break;
                    case "View.Notes":
                        ViewNotes();
                        break;
                    // Despite its name, this combo holds the number of entries per page.
                    case "Page.DaysPerPage":
                        DaysPerPageChanged();
                        break;
                    case "Page.NextPage":
                        ViewNextPage();
                        break;
                    case "Page.PreviousPage":
                        ViewPreviousPage();
                        break;
                    case "Page.FirstPage":
                        ViewFirstPage();
                        break;
                    case "Page.LastPage":
                        ViewLastPage();
                        break;
                    case "Page.Goto":
                        GotoPage();
                        break;
                    case "Flag.FollowUp":
                        FollowUp();
                        break;
                    case "Flag.FlagComplete":
                        FlagComplete();
                        break;
                    case "Flag.ClearFlag":
                        ClearFlag();
                        break;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        private void lst_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Display the popup menus.
                    ctrlBarManager.PopupMenus["Syslog Popup"].Show(this, Control.MousePosition, false);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Keeps the message and notes panes in step with the focused row. Only a non-group row
        /// with an item fills them and updates the entry form; a group row or no focus clears both
        /// panes.
        /// </summary>
        private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            try
            {
                if ((eventArgs.NewFocus != null) && (eventArgs.NewFocus is ListSection.NonGroupRow) &&
                    (eventArgs.NewFocus.Items.Length > 0))
                {
                    MyListItem newFocusListItem = eventArgs.NewFocus.Items[0] as MyListItem;

                    txtMessage.Text = newFocusListItem.Entry.Message;

                    // An explicit repaint is done only for a visible pane.
                    if (txtMessage.Visible)
                    {
                        txtMessage.Refresh();
                    }

                    txtNotes.Text = newFocusListItem.Entry.Notes;

                    if (txtNotes.Visible)
                    {
                        txtNotes.Refresh();
                    }

                    MainFormHelper.IMainForm.SyslogEntryForm.Update(newFocusListItem);
                }
                else
                {
                    txtMessage.Text = string.Empty;
                    txtNotes.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Clicking a flag cell cycles None to Flag to FlagComplete and back to None, then saves
        /// the change through the item's repository. Any other flag value returns early; the
        /// finally block still resets the cursor in that case.
        /// </summary>
        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs e)
        {
            try
            {
                if (e.Cell is FlagCellSection)
                {
                    MyListItem item = (MyListItem)e.Cell.Item;
                    EntryFlags flag = item.Entry.Flag;

                    switch (flag)
                    {
                        case EntryFlags.None:
                            flag = EntryFlags.Flag;
                            break;
                        case EntryFlags.Flag:
                            flag = EntryFlags.FlagComplete;
                            break;
                        case EntryFlags.FlagComplete:
                            flag = EntryFlags.None;
                            break;
                        default:
                            return;
                    }

                    SetWaitCursor();

                    item.Entry.Flag = flag;
                    item.RepLog.SetFlag(item.Entry);
                    // The list is repainted so the new flag icon shows at once.
                    lst.Invalidate();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        private void lst_RowDoubleClicked(object sender, EventArgs e)
        {
            try
            {
                // The row section arrives as the sender. Anything else is ignored.
                RowSection row = sender as RowSection;

                if (row != null)
                {
                    MyListItem item = row.Item as MyListItem;

                    if (item != null)
                    {
                        MainFormHelper.IMainForm.SyslogEntryForm.Show(item);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region IOnFiltersUpdated Members

        /// <summary>
        /// After the shared filter data changes, refills the combo and re-checks the selection.
        /// With force false, a reload happens only if the selected item no longer equals the
        /// current filter.
        /// </summary>
        public void OnFiltersDatUpdated()
        {
            try
            {
                SetWaitCursor();

                SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                SelectedFilterChanged(false);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            SetDefaultCursor();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Empty names select item 0, the no-filter entry. Otherwise the first item whose ToString
        /// equals the name exactly is selected. An unmatched name leaves the selection untouched.
        /// </summary>
        private void SelectFilter(string filterName)
        {
            BarComboBoxCommand cbCmd = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

            if (string.IsNullOrEmpty(filterName))
            {
                cbCmd.SelectedIndex = 0;
            }
            else
            {
                for (int i = 0; i < cbCmd.Items.Count; i++)
                {
                    if (cbCmd.Items[i].ToString() == filterName)
                    {
                        cbCmd.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the combo selection with selectedFilterCfg and reloads the current page when
        /// they differ, or always when force is true (after a filter was created or edited). If
        /// RePopulate refuses because a read is pending, both the field and the combo are put back
        /// to the old filter.
        /// </summary>
        private void SelectedFilterChanged(bool force)
        {
            BarComboBoxCommand cbCmd = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
            FilterCfg newFilter = cbCmd.SelectedItem as FilterCfg;
            FilterCfg oldFilter = selectedFilterCfg;

            // No filters are selected.
            if ((newFilter == null) && (selectedFilterCfg == null))
            {
                return;
            }

            // Going from a filter to no filter.
            if ((newFilter == null) && (selectedFilterCfg != null))
            {
                // newFilter is null here, so this clears the filter before the reload.
                selectedFilterCfg = newFilter;

                if (!RePopulate())
                {
                    // Set the selected index back to the selected filter state.
                    selectedFilterCfg = oldFilter;
                    cbCmd.Text = oldFilter.Name;
                }
            }
            else
            {
                // newFilter is non-null on this branch, because the null cases were handled above.
                if ((!force) && (newFilter.Equals(selectedFilterCfg)))
                {
                    // Nothing has changed.
                    return;
                }

                selectedFilterCfg = newFilter;

                if (!RePopulate())
                {
                    selectedFilterCfg = oldFilter;
                    if (oldFilter == null)
                    {
                        // Select no filter.
                        cbCmd.SelectedIndex = 0;
                    }
                    else
                    {
                        // Set the selected index back to the selected filter state.
                        cbCmd.Text = oldFilter.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the filter. When the user is past the first page, they are asked first: Cancel
        /// aborts, Yes clears and jumps to position 1, and any other answer falls through and
        /// reloads at the current pageLatestPosition.
        /// </summary>
        private void ClearFilter()
        {
            BarComboBoxCommand cbCmd = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

            if (pageLatestPosition > 1)
            {
                DialogResult dr = CBMessageBox.AskYesQuestion("Would you like to display the first page of entries?");

                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                else if (dr == DialogResult.Yes)
                {
                    cbCmd.SelectedIndex = 0;
                    selectedFilterCfg = null;
                    ViewFirstPage();
                    return;
                }
            }

            cbCmd.SelectedIndex = 0;
            SelectedFilterChanged(false);
        }

        /// <summary>
        /// Passing force true makes an edited filter reload even when it equals the one already
        /// selected.
        /// </summary>
        private void ConfigureFilters()
        {
            ConfigureFiltersForm form = new ConfigureFiltersForm(dats, FilterTypesHelper.SyslogFilterTypes, selectedFilterCfg);

            if (DialogResult.OK == form.ShowDialog(this))
            {
                SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                SelectFilter(form.Value.Name);
                SelectedFilterChanged(true);
            }
        }

        /// <summary>
        /// Called only when a toggle is being switched off. Throws when all three priority levels
        /// would be hidden.
        /// </summary>
        private void ValidatePriorityFilters()
        {
            if ((!showInfo) && (!showWarning) && (!showError))
            {
                throw new Exception(Resources.STR_VIEW_LEVEL_ERROR);
            }
        }

        private void ShowInfoChanged()
        {
            ShowInfo = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Information"]).Checked;
        }

        /// <summary>
        /// Setting a new value first validates it. If validation fails, the toggle is forced back
        /// on. Otherwise, once initialized, the page is reloaded, and if RePopulate refuses the
        /// toggle is flipped back. Example: with Information and Warning off, unchecking
        /// Information again changes nothing, but unchecking Error throws, so Error is re-checked
        /// and the message shown. The final line syncs the button even when the value was
        /// unchanged.
        /// </summary>
        private bool ShowInfo
        {
            set
            {
                BarButtonCommand cmd = (BarButtonCommand)ctrlBarManager.Commands["Filter.Information"];

                if (value != showInfo)
                {
                    showInfo = value;

                    try
                    {
                        if (!showInfo)
                        {
                            ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        showInfo = true;
                        cmd.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized)
                    {
                        if (!RePopulate())
                        {
                            showInfo = !showInfo;
                            cmd.Checked = showInfo;
                            return;
                        }
                    }
                }

                cmd.Checked = value;
            }
        }

        private void ShowWarningChanged()
        {
            ShowWarning = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"]).Checked;
        }

        /// <summary>
        /// Same validate, reload and revert sequence as ShowInfo, applied to the warning toggle.
        /// </summary>
        private bool ShowWarning
        {
            set
            {
                BarButtonCommand cmd = (BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"];

                if (value != showWarning)
                {
                    showWarning = value;

                    try
                    {
                        if (!showWarning)
                        {
                            ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        showWarning = true;
                        cmd.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized)
                    {
                        if (!RePopulate())
                        {
                            showWarning = !showWarning;
                            cmd.Checked = showWarning;
                            return;
                        }
                    }
                }

                cmd.Checked = value;
            }
        }

        private void ShowErrorChanged()
        {
            ShowError = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Error"]).Checked;
        }

        /// <summary>
        /// Same validate, reload and revert sequence as ShowInfo, applied to the error toggle.
        /// </summary>
        private bool ShowError
        {
            set
            {
                BarButtonCommand cmd = (BarButtonCommand)ctrlBarManager.Commands["Filter.Error"];

                if (value != showError)
                {
                    showError = value;

                    try
                    {
                        if (!showError)
                        {
                            ValidatePriorityFilters();
                        }
                    }
                    catch (Exception ex)
                    {
                        showError = true;
                        cmd.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized)
                    {
                        if (!RePopulate())
                        {
                            showError = !showError;
                            cmd.Checked = showError;
                            return;
                        }
                    }
                }

                cmd.Checked = value;
            }
        }

        private void MessagePreviewClicked()
        {
            MessagePreview = ((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked;
        }

        /// <summary>
        /// Stores the choice, swaps the list's section factory and syncs the toolbar button.
        /// Initialize calls it before initialized is set.
        /// </summary>
        private bool MessagePreview
        {
            set
            {
                this.messagePreview = value;
                SetSectionFactory();

                ((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked = value;
            }
        }

        /// <summary>
        /// A new factory instance is installed on every change. The list is invalidated only after
        /// Initialize, so rows redraw with the new layout.
        /// </summary>
        private void SetSectionFactory()
        {
            if (messagePreview)
            {
                this.lst.SectionFactory = new MyPreviewSectionFactory();
            }
            else
            {
                this.lst.SectionFactory = new MySectionFactory();
            }

            if (initialized)
            {
                lst.Invalidate();
            }
        }

        /// <summary>
        /// Keeps the View.Message toggle consistent when the user closes the tool window directly.
        /// </summary>
        private void twMessage_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                BarButtonCommand cmdViewMessage = (BarButtonCommand)ctrlBarManager.Commands["View.Message"];
                cmdViewMessage.Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Keeps the View.Notes toggle consistent when the user closes the tool window directly.
        /// </summary>
        private void twNotes_Closed(object sender, TabbedMdiWindowEventArgs e)
        {
            try
            {
                BarButtonCommand cmdViewNotes = (BarButtonCommand)ctrlBarManager.Commands["View.Notes"];
                cmdViewNotes.Checked = false;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Reads the button's current checked state and opens or closes the message window to
        /// match.
        /// </summary>
        private void ViewMessage()
        {
            BarButtonCommand cmdViewMessage = (BarButtonCommand)ctrlBarManager.Commands["View.Message"];

            if (cmdViewMessage.Checked)
            {
                twMessage.Activate(true);
            }
            else
            {
                twMessage.Close();
            }
        }

        /// <summary>
        /// Reads the button's current checked state and opens or closes the notes window to match.
        /// </summary>
        private void ViewNotes()
        {
            BarButtonCommand cmdViewNotes = (BarButtonCommand)ctrlBarManager.Commands["View.Notes"];

            if (cmdViewNotes.Checked)
            {
                twNotes.Activate(true);
            }
            else
            {
                twNotes.Close();
            }
        }

        /// <summary>
        /// Writes the notes box text to every selected entry and saves each one through its own
        /// repository, so a multi-row selection gets identical notes.
        /// </summary>
        private void SaveNotes()
        {
            foreach (RowIdentifier item in lst.SelectedItems)
            {
                if (item.Items.Length > 0)
                {
                    MyListItem myItem = item.Items[0] as MyListItem;

                    if (myItem != null)
                    {
                        myItem.Entry.Notes = txtNotes.Text;
                        myItem.RepLog.SetNotes(myItem.Entry);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a filter from the selected entries. Apply selects the new filter directly, while
        /// Review opens it in FilterCfgForm first. Both paths refill the combo and force a reload.
        /// </summary>
        private void FilterSelectedEntry()
        {
            List<SyslogEntry> entries = new List<SyslogEntry>();

            foreach (RowIdentifier item in lst.SelectedItems)
            {
                if (item.Items.Length > 0)
                {
                    MyListItem myItem = item.Items[0] as MyListItem;

                    if (myItem != null)
                    {
                        entries.Add(myItem.Entry);
                    }
                }
            }

            if (entries.Count == 0)
            {
                // Thrown to the command handler, which shows it as a message.
                throw new Exception("Please select an entry.");
            }

            FilterSelectedEntryForm form = new FilterSelectedEntryForm(this.dats, entries, selectedFilterCfg);

            if (DialogResult.OK == form.ShowDialog(this))
            {
                if (form.Apply)
                {
                    SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                    SelectFilter(form.Filter.Name);
                    SelectedFilterChanged(true);
                }
                else if (form.Review)
                {
                    FilterCfgForm form2 = new FilterCfgForm(dats, form.Filter);

                    if ((DialogResult.OK == form2.ShowDialog(this)) && (form2.Value != null))
                    {
                        SyslogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                        SelectFilter(form2.Value.Name);
                        SelectedFilterChanged(true);
                    }
                }
            }
        }

        /// <summary>
        /// A fixed path under the user's application data folder, named after KEY.
        /// </summary>
        private string CtrlFileName
        {
            get
            {
                return string.Format(@"{0}\{1}.xml", FileSystemHelper.UserApplicationDataPath, SlfMaxRowsCtrl.KEY);
            }
        }

        /// <summary>
        /// Reloads the page at the current pageLatestPosition with the current size, toggles and
        /// filter. It returns false after warning the user when a read is still pending, and
        /// callers use that result to undo the change they just made.
        /// </summary>
        private bool RePopulate()
        {
            if (lc.Active)
            {
                CBMessageBox.ShowWarning(Resources.STR_READ_PENDING_ERROR);
                return false;
            }
            else
            {
                lc.Active = true;
                r.PostCommand(new SyslogInputData(Cmds.READ, pageLatestPosition, pageSize, true,
                    this.showInfo, this.showWarning, this.showError, selectedFilterCfg, dayTimeXCfg));

                return true;
            }
        }

        /// <summary>
        /// Applies a new entries-per-page value. Non-numeric input or a value below 1 becomes an
        /// exception with the positive-number message. The same size does nothing. A new size
        /// restarts at position 1, and if the read is refused the old size and combo text come
        /// back.
        /// </summary>
        private void DaysPerPageChanged()
        {
            BarComboBoxCommand cbCmd = (BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"];
            int newPageSize;

            try
            {
                newPageSize = Convert.ToInt32(cbCmd.ControlValue);

                if (newPageSize < 1)
                {
                    throw new FormatException();
                }
            }
            catch (Exception)
            {
                throw new Exception(string.Format(Resources.STR_POSITIVE_NUMBER_ERROR, int.MaxValue));
            }

            if (pageSize == newPageSize)
            {
                return;
            }

            // Remember the previous page size so we can revert back if need be.
            int oldPageSize = pageSize;

            // Set the new page size.
            pageSize = newPageSize;
            pageLatestPosition = 1;

            if (!RePopulate())
            {
                pageSize = oldPageSize;
                cbCmd.Text = pageSize.ToString();
            }
        }

        /// <summary>
        /// Unlike RePopulate, this returns silently while a read is pending.
        /// </summary>
        private void ViewFirstPage()
        {
            if (lc.Active)
            {
                return;
            }

            lc.Active = true;
            r.PostCommand(new SyslogInputData(Cmds.READ, 1, pageSize, true,
                this.showInfo, this.showWarning, this.showError, selectedFilterCfg, dayTimeXCfg));
        }

        /// <summary>
        /// Does nothing before the first page has arrived (position 0) or when the page already
        /// ends at the last entry. Otherwise it reads from the entry after the oldest one shown;
        /// with oldest 100 and total 250, it requests from 101.
        /// </summary>
        private void ViewNextPage()
        {
            if (lc.Active)
            {
                return;
            }

            if (pageLatestPosition == 0)
            {
                return;
            }

            if (pageOldestPosition == totalEntryCount)
            {
                return;
            }

            lc.Active = true;
            r.PostCommand(new SyslogInputData(Cmds.READ, pageOldestPosition + 1, pageSize, true,
                this.showInfo, this.showWarning, this.showError, selectedFilterCfg, dayTimeXCfg));
        }

        /// <summary>
        /// Steps back one page size from the current newest position and clamps at 1. With latest
        /// 201 and size 100 it requests 101; with latest 51 it requests 1. This is the only read
        /// posted with false as the fourth argument.
        /// </summary>
        private void ViewPreviousPage()
        {
            if (lc.Active)
            {
                return;
            }

            if (pageLatestPosition == 1)
            {
                return;
            }

            lc.Active = true;
            int newPageLatestPosition = pageLatestPosition - pageSize;

            if (newPageLatestPosition < 1)
            {
                newPageLatestPosition = 1;
            }

            r.PostCommand(new SyslogInputData(Cmds.READ, newPageLatestPosition, pageSize, false,
                this.showInfo, this.showWarning, this.showError, selectedFilterCfg, dayTimeXCfg));
        }

        /// <summary>
        /// Starts the read so that the last page ends on the final entry. With total 250 and size
        /// 100 it starts at 151; with total 80 the result, -19, is clamped to 1.
        /// </summary>
        private void ViewLastPage()
        {
            if (lc.Active)
            {
                return;
            }

            if (pageLatestPosition == 0)
            {
                return;
            }

            if (pageOldestPosition == totalEntryCount)
            {
                return;
            }

            lc.Active = true;
            int newPageLatestPosition = totalEntryCount - pageSize + 1;

            if (newPageLatestPosition < 1)
            {
                newPageLatestPosition = 1;
            }

            r.PostCommand(new SyslogInputData(Cmds.READ, newPageLatestPosition, pageSize, true,
                this.showInfo, this.showWarning, this.showError, selectedFilterCfg, dayTimeXCfg));
        }

        /// <summary>
        /// Lets the user pick a date and reads one page from position 1 with that start date. The
        /// busy flag is set only after the dialog is accepted, so cancelling leaves it untouched.
        /// </summary>
        private void GotoPage()
        {
            if (lc.Active)
            {
                return;
            }

            DateTimePickerForm form = new DateTimePickerForm();

            DateTime now = System.DateTime.Now;
            now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
            // Midnight today plus one day minus one tick is 23:59:59.9999999 today, so the picker
            // allows any time today but nothing later.
            long maxTicks = now.Ticks + TimeSpan.TicksPerDay - 1;

            form.MaxDate = new DateTime(maxTicks);

            if (DialogResult.OK != form.ShowDialog(this))
            {
                return;
            }

            lc.Active = true;

            SyslogInputData sid = new SyslogInputData(Cmds.READ, 1, pageSize, true, this.showInfo, this.showWarning,
                this.showError, selectedFilterCfg, dayTimeXCfg);

            sid.StartDateTime = new DateTime(form.DateTimeTicks);

            r.PostCommand(sid);
        }

        /// <summary>
        /// Reloads the first page. An automatic refresh is skipped when the user is past the first
        /// page, so their current page is not replaced; a manual refresh always goes to the first
        /// page unless a read is pending.
        /// </summary>
        public override void RefreshView(bool autoRefresh)
        {
            if ((autoRefresh) && (pageLatestPosition > 1))
            {
                return;
            }

            if (lc.Active)
            {
                return;
            }

            lc.Active = true;
            r.PostCommand(new SyslogInputData(Cmds.READ, 1, pageSize, true,
                this.showInfo, this.showWarning, this.showError, selectedFilterCfg, dayTimeXCfg));
        }

        /// <summary>
        /// Called when a completed read leaves the list empty and older entries remain. Under Ask,
        /// the user is prompted once, the answer becomes the option, and Advance moves on to the
        /// next page.
        /// </summary>
        private void Advance()
        {
            if (autoAdvanceOption == AutoAdvanceOptions.Ask)
            {
                AskAutoAdvanceForm form = new AskAutoAdvanceForm();

                // The prompt text depends on whether a named filter or a hidden priority level
                // could explain the empty page.
                if (!IsFilterApplied)
                {
                    form.Message = "The first page does not contain any entries.  Would you like to continue " +
                        "searching older pages for entries?";
                }
                else
                {
                    form.Message = "The first page does not contain any entries that match the current filter.  " +
                        "Would you like to continue searching older pages for entries?";
                }

                if (DialogResult.Yes == form.ShowDialog(this))
                {
                    autoAdvanceOption = AutoAdvanceOptions.Advance;
                }
                else
                {
                    autoAdvanceOption = AutoAdvanceOptions.DoNotAdvance;
                }
            }

            if (autoAdvanceOption == AutoAdvanceOptions.Advance)
            {
                ViewNextPage();
            }
        }

        /// <summary>
        /// Enables First and Previous when the page starts after position 1, and Next and Last when
        /// it ends before the total. With latest 1, oldest 100 and total 250, only Next and Last
        /// are enabled. The label and entry count are left as they were when both positions are 0,
        /// as after ResetPaging.
        /// </summary>
        private void DisplayCurrentPageInfo()
        {
            ((BarButtonCommand)ctrlBarManager.Commands["Page.FirstPage"]).Enabled =
                ((pageLatestPosition > 1) ? true : false);

            ((BarButtonCommand)ctrlBarManager.Commands["Page.PreviousPage"]).Enabled =
                ((pageLatestPosition > 1) ? true : false);

            ((BarButtonCommand)ctrlBarManager.Commands["Page.NextPage"]).Enabled =
                ((pageOldestPosition < totalEntryCount) ? true : false);

            ((BarButtonCommand)ctrlBarManager.Commands["Page.LastPage"]).Enabled =
                ((pageOldestPosition < totalEntryCount) ? true : false);

            if ((pageOldestPosition == 0) && (pageLatestPosition == 0))
            {
                return;
            }

            // "Displaying" is the number of list rows, which can be smaller than the position
            // range when a filter or hidden priority drops entries.
            this.lblPage.Text = string.Format("Range: {0} - {1}    Displaying: {2}    Consolidated: {3}",
                pageLatestPosition, pageOldestPosition, lst.Items.Count, totalEntryCount);

            this.lblPage.Refresh();

            tsEntryCount.Text = string.Format("{0} Entries", lst.Items.Count);
            statusStrip.Refresh();
        }

        /// <summary>
        /// True when a named filter is selected or any priority level is hidden.
        /// </summary>
        private bool IsFilterApplied
        {
            get
            {
                return (
                    (selectedFilterCfg != null) ||
                    (!this.showInfo || !this.showWarning || !this.showError));
            }
        }

        /// <summary>
        /// Initializes all local paging variables and resets the display.
        /// </summary>
        private void ResetPaging()
        {
            // With every value at 0, the comparisons in DisplayCurrentPageInfo disable all four
            // paging buttons.
            pageLatestPosition = 0;
            pageOldestPosition = 0;
            totalEntryCount = 0;

            DisplayCurrentPageInfo();
        }

        private void FollowUp()
        {
            SetFlag(EntryFlags.Flag);
        }

        private void FlagComplete()
        {
            SetFlag(EntryFlags.FlagComplete);
        }

        private void ClearFlag()
        {
            SetFlag(EntryFlags.None);
        }

        /// <summary>
        /// Applies one flag value to every selected entry and saves each one through its
        /// repository. Errors are shown in a message box, and the cursor is reset afterwards in
        /// either case.
        /// </summary>
        private void SetFlag(EntryFlags flag)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Refresh paints the wait cursor before the possibly slow loop starts.
                this.Refresh();

                foreach (RowIdentifier item in lst.SelectedItems)
                {
                    if (item.Items.Length > 0)
                    {
                        MyListItem myItem = item.Items[0] as MyListItem;

                        if (myItem != null)
                        {
                            myItem.Entry.Flag = flag;
                            myItem.RepLog.SetFlag(myItem.Entry);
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

        #region BaseSyslogViewCtrl Methods

        /// <summary>
        /// Gets the name of the host that the the view is referencing.
        /// </summary>
        protected override string Hosts
        {
            get
            {
                return repLog.Host;
            }
        }

        /// <summary>
        /// Gets the name of the log(s) that the the view is referencing.
        /// </summary>
        protected override string Logs
        {
            get
            {
                return repLog.Log;
            }
        }

        /// <summary>
        /// Gets the FULL name of the repository (hosts and logs) that the the view is referencing.
        /// </summary>
        protected override string FullName
        {
            get
            {
                // Host and log joined with a backslash, for example "host\log".
                return string.Format(@"{0}\{1}", repLog.Host, repLog.Log);
            }
        }

        /// <summary>
        /// Gets the string that should be displayed in reports and print and saveas views.  It includes the data
        /// provider name.
        /// </summary>
        protected override string DisplayString
        {
            get
            {
                // When a data provider name is set, the result looks like "provider\host: log";
                // without one, "host: log".
                return
                    ((repLog.DataProviderName == null) ? repLog.Host : (repLog.DataProviderName + @"\" + repLog.Host)) +
                    @": " + repLog.Log;
            }
        }

        /// <summary>
        /// Gets the name of the filter that is currently being referenced.
        /// </summary>
        protected override string FilterName
        {
            get
            {
                if (selectedFilterCfg != null)
                {
                    return selectedFilterCfg.Name;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets teh beginning date to view entries from.
        /// </summary>
        protected override long FromTicks
        {
            get
            {
                // Always 0.
                return 0;
            }
        }

        /// <summary>
        /// Gets the end date to view entries to.
        /// </summary>
        protected override long ToTicks
        {
            get
            {
                // Always 0.
                return 0;
            }
        }

        #endregion

        #region ISyslogReaderCtrl Members

        /// <summary>
        /// Shows progress text from the reader in the status strip.
        /// </summary>
        public void UpdateStatus(string msg)
        {
            this.tsReadStatus.Text = msg;
        }

        public void ReadStatus(SyslogOutputData d)
        {
        }

        /// <summary>
        /// Handles reader responses. READ_STATUS adds a chunk of rows. READ_COMPLETE adds the last
        /// chunk, clears the busy flag, may advance past an empty page, and throws when nothing at
        /// all was found. ERROR keeps any rows received, logs the failure and shows it. Exceptions
        /// thrown here propagate to whatever invoked ReadStatus.
        /// </summary>
        public void ReadStatus(SyslogOutputMaxRowData d)
        {
            switch (d.CmdResponse)
            {
                case Cmds.READ_STATUS:
                    UpdateList(d);
                    break;
                case Cmds.READ_COMPLETE:
                    UpdateList(d);
                    this.tsReadStatus.Text = string.Empty;
                    // Cleared before Advance so that ViewNextPage is allowed to post the next
                    // read.
                    lc.Active = false;

                    // Advances only when the list is empty, the command asked for auto-advance,
                    // and entries remain beyond the last position. For example, an empty page at
                    // latest position 100 with 250 total continues on.
                    if ((pageOldestPosition <= d.OldestPosition) && (lst.Items.Count == 0) && (d.AutoAdvance) &&
                        (d.TotalEntryCount > d.LatestPosition))
                    {
                        Advance();
                    }

                    // An empty list at the end of the log means nothing matched. The message
                    // depends on whether filtering is active.
                    if ((pageOldestPosition >= d.TotalEntryCount) && (lst.Items.Count == 0))
                    {
                        if (IsFilterApplied)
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
                    UpdateList(d);
                    this.tsReadStatus.Text = d.Exception.Message;
                    lc.Active = false;
                    Status(Priority.Error, string.Format("Failed to read consolidated log.  {0}", d.Exception.Message));
                    CBMessageBox.Show(d.Exception);
                    break;
            }
        }

        /// <summary>
        /// A response flagged Clear empties the list before its items are appended. Each response
        /// overwrites the three paging fields, so they always describe the most recent response.
        /// </summary>
        private void UpdateList(SyslogOutputMaxRowData d)
        {
            if (d.Clear)
            {
                lst.ClearItems();
            }

            if (d.Items != null)
            {
                lst.AddItems(d.Items, false);
            }

            pageLatestPosition = d.LatestPosition;
            pageOldestPosition = d.OldestPosition;
            totalEntryCount = d.TotalEntryCount;

            DisplayCurrentPageInfo();
        }

        #endregion

        #region IViewCtrl Members

        private void SaveAsView()
        {
        }

        #endregion

        #region Static Public Methods

        /// <summary>
        /// Opens a file as a new document view. The repository is opened and closed once before the
        /// view is built. When the preference to prompt is on, the filter dialog supplies toggles,
        /// filter and start date, and cancelling it returns without creating a view; otherwise the
        /// saved toggles and DateTime.Now are used.
        /// </summary>
        public static void Open(Dats dats, FileInfo fi, IWin32Window owner)
        {
            FileSystemSyslogRepository fsr = new FileSystemSyslogRepository(dats, fi.FullName);

            fsr.Open();
            fsr.Close();

            string path = fi.FullName;

            SlfMaxRowsCtrl ctrl;

            if (UserPreferencesDat.PromptForFilter)
            {
                SelectFiltersForm form = new SelectFiltersForm(dats, true);

                if (DialogResult.OK != form.ShowDialog(owner))
                {
                    return;
                }

                ctrl = new SlfMaxRowsCtrl();
                ctrl.Initialize(dats, form.ShowInfo, form.ShowWarning, form.ShowError, form.FilterCfg,
                    form.InitialDate);
            }
            else
            {
                ctrl = new SlfMaxRowsCtrl();
                ctrl.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning,
                    UserPreferencesDat.ShowError, null, DateTime.Now);
            }

            // The view is added before SetCfg, so it is already in place when the first read
            // starts.
            MainFormHelper.IMainForm.AddDocumentView(path, fi.Name, Resources.log_view_top, ctrl);
            ctrl.SetCfg(fsr);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup of the component container that owns the bar and dock
            // managers.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand1 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Information", "Information", -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlfMaxRowsCtrl));
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand2 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Warning", "Warning", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand3 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "Error", "Error", -1);
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand1 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Filter", "Filter:", "Filter:", -1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand1 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Filter", "SelectedFilter", "Filter", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand4 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ConfigureFilters", "Create, modify, and delete filters", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand5 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "ClearFilter", "", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand6 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "MessagePreview", "Message Preview", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand7 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Copy", "Copy", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand8 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "Find", "Find", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand9 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Edit", "FindNext", "Find Next", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand10 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "FirstPage", "First Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand11 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "PreviousPage", "Previous Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand12 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "NextPage", "Next Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand13 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "LastPage", "Last Page", -1);
            ActiproSoftware.UIStudio.Bar.BarLabelCommand barLabelCommand2 = new ActiproSoftware.UIStudio.Bar.BarLabelCommand("Page", "DaysPerPageLabel", "Entries Per Page", -1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxCommand barComboBoxCommand2 = new ActiproSoftware.UIStudio.Bar.BarComboBoxCommand("Page", "DaysPerPage", "Entries Per Page", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand14 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Page", "Goto", "Goto", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand15 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Message", "Message", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand16 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Notes", "Notes", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand17 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FollowUp", "Follow Up", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand18 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "FlagComplete", "Flag Complete", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand19 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Flag", "ClearFlag", "Clear Flag", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand20 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "FilterSelectedEntry", "Filter Selected Entries...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand21 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveNotes", "Save Notes", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand22 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Export", "Export", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand23 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Print", "Print", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand24 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "Email", "Email...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand25 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "AuditSuccess", "Audit Success", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand26 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("Filter", "AuditFailure", "Audit Failure", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand27 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "Data", "Data", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand28 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "SaveAsView", "Save As View...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand29 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "EmailSelectedEntries", "Email Selected Entries...", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand30 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("File", "PrintSelectedEntries", "Print Selected Entries", -1);
            ActiproSoftware.UIStudio.Bar.BarButtonCommand barButtonCommand31 = new ActiproSoftware.UIStudio.Bar.BarButtonCommand("View", "HideDuplicates", "HideDuplicates", -1);
            ActiproSoftware.UIStudio.Bar.PopupMenu popupMenu1 = new ActiproSoftware.UIStudio.Bar.PopupMenu("Syslog Popup");
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink1 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand20);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink2 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand17);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink3 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand18);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink4 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand19);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink5 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand7);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink6 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand22);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink7 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand28);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink8 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand23);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink9 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand30);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink10 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand24);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink11 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand29);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink12 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand10);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink13 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand11);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink14 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand12);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink15 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand13);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink16 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand14);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink1 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand2);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink1 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand2);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink17 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand21);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink18 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand6);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink19 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand15);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink20 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand27);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink21 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand16);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink22 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand8);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink23 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand9);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink24 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand7);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink25 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink26 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand2);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink27 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand3);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink28 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand4);
            ActiproSoftware.UIStudio.Bar.BarLabelLink barLabelLink2 = new ActiproSoftware.UIStudio.Bar.BarLabelLink(barLabelCommand1);
            ActiproSoftware.UIStudio.Bar.BarComboBoxLink barComboBoxLink2 = new ActiproSoftware.UIStudio.Bar.BarComboBoxLink(barComboBoxCommand1);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink29 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand5);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink30 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand17);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink31 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand18);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink32 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand19);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink33 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand22);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink34 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand28);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink35 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand23);
            ActiproSoftware.UIStudio.Bar.BarButtonLink barButtonLink36 = new ActiproSoftware.UIStudio.Bar.BarButtonLink(barButtonCommand24);
            this.ctrlBarManager = new ActiproSoftware.UIStudio.Bar.BarManager(this.components);
            this.toolbarPage = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.pnlHdr = new System.Windows.Forms.Panel();
            this.lblPage = new System.Windows.Forms.Label();
            this.lst = new BinaryComponents.SuperList.ListControl();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.twMessage = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.txtMessage = new ServerManager.Lib.Forms.CBTextBox();
            this.twNotes = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.pnlNotes = new System.Windows.Forms.Panel();
            this.txtNotes = new ServerManager.Lib.Forms.CBTextBox();
            this.toolbarNotes = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsReadStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsEntryCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolBar1 = new ActiproSoftware.UIStudio.Bar.ToolBar();
            this.lc = new ServerManager.Lib.Forms.LoadingCircle();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).BeginInit();
            this.pnlHdr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.twMessage.SuspendLayout();
            this.twNotes.SuspendLayout();
            this.pnlNotes.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // barButtonCommand1
            // 
            barButtonCommand1.Checkable = true;
            barButtonCommand1.Checked = true;
            barButtonCommand1.Image = ((System.Drawing.Image)(resources.GetObject("filterInformationBarButtonCommand.Image")));
            barButtonCommand1.Text = "Information";
            barButtonCommand1.ToolTipText = "Display information entries";
            // 
            // barButtonCommand2
            // 
            barButtonCommand2.Checkable = true;
            barButtonCommand2.Checked = true;
            barButtonCommand2.Image = ((System.Drawing.Image)(resources.GetObject("filterWarningBarButtonCommand.Image")));
            barButtonCommand2.Text = "Warning";
            barButtonCommand2.ToolTipText = "Display warning entries";
            // 
            // barButtonCommand3
            // 
            barButtonCommand3.Checkable = true;
            barButtonCommand3.Checked = true;
            barButtonCommand3.Image = ((System.Drawing.Image)(resources.GetObject("filterErrorBarButtonCommand.Image")));
            barButtonCommand3.Text = "Error";
            barButtonCommand3.ToolTipText = "Display error entries";
            // 
            // barLabelCommand1
            // 
            barLabelCommand1.Text = "Filter:";
            // 
            // barComboBoxCommand1
            // 
            barComboBoxCommand1.Style = ActiproSoftware.UIStudio.Bar.BarComboBoxCommandStyle.DropDownList;
            barComboBoxCommand1.Text = "Filter";
            barComboBoxCommand1.Width = 300;
            // 
            // barButtonCommand4
            // 
            barButtonCommand4.Image = ((System.Drawing.Image)(resources.GetObject("filterConfigureFiltersBarButtonCommand.Image")));
            barButtonCommand4.Text = "Create, modify, and delete filters";
            barButtonCommand4.ToolTipText = "Add, modify, and remove filters";
            // 
            // barButtonCommand5
            // 
            barButtonCommand5.Image = ((System.Drawing.Image)(resources.GetObject("filterClearFilterBarButtonCommand.Image")));
            barButtonCommand5.Text = "";
            barButtonCommand5.ToolTipText = "Clear the currently selected filter";
            // 
            // barButtonCommand6
            // 
            barButtonCommand6.Checkable = true;
            barButtonCommand6.Checked = true;
            barButtonCommand6.Image = ((System.Drawing.Image)(resources.GetObject("viewMessagePreviewBarButtonCommand.Image")));
            barButtonCommand6.Text = "Message Preview";
            barButtonCommand6.ToolTipText = "Previews the message within the list";
            // 
            // barButtonCommand7
            // 
            barButtonCommand7.Image = ((System.Drawing.Image)(resources.GetObject("editCopyBarButtonCommand.Image")));
            barButtonCommand7.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, ActiproSoftware.UIStudio.Bar.BarKeyboardConstants.Alt0, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C))))});
            barButtonCommand7.Text = "Copy";
            barButtonCommand7.ToolTipText = "Copy the selected entries to the clipboard";
            // 
            // barButtonCommand8
            // 
            barButtonCommand8.Image = ((System.Drawing.Image)(resources.GetObject("editFindBarButtonCommand.Image")));
            barButtonCommand8.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, ActiproSoftware.UIStudio.Bar.BarKeyboardConstants.Alt0, ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F))))});
            barButtonCommand8.Text = "Find";
            barButtonCommand8.ToolTipText = "Search the view for specific entries";
            // 
            // barButtonCommand9
            // 
            barButtonCommand9.Image = ((System.Drawing.Image)(resources.GetObject("editFindNextBarButtonCommand.Image")));
            barButtonCommand9.KeyboardShortcuts.AddRange(new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut[] {
            new ActiproSoftware.UIStudio.Bar.BarKeyboardShortcut(null, ActiproSoftware.UIStudio.Bar.BarKeyboardConstants.Alt0, System.Windows.Forms.Keys.F3)});
            barButtonCommand9.Text = "Find Next";
            barButtonCommand9.ToolTipText = "Find the next entry that matches the search criteria";
            // 
            // barButtonCommand10
            // 
            barButtonCommand10.Image = ((System.Drawing.Image)(resources.GetObject("pageFirstPageBarButtonCommand.Image")));
            barButtonCommand10.Text = "First Page";
            barButtonCommand10.ToolTipText = "View the first page of entries";
            // 
            // barButtonCommand11
            // 
            barButtonCommand11.Image = ((System.Drawing.Image)(resources.GetObject("pagePreviousPageBarButtonCommand.Image")));
            barButtonCommand11.Text = "Previous Page";
            barButtonCommand11.ToolTipText = "View the previous page of entries";
            // 
            // barButtonCommand12
            // 
            barButtonCommand12.Image = ((System.Drawing.Image)(resources.GetObject("pageNextPageBarButtonCommand.Image")));
            barButtonCommand12.Text = "Next Page";
            barButtonCommand12.ToolTipText = "View the next page of entries";
            // 
            // barButtonCommand13
            // 
            barButtonCommand13.Image = ((System.Drawing.Image)(resources.GetObject("pageLastPageBarButtonCommand.Image")));
            barButtonCommand13.Text = "Last Page";
            barButtonCommand13.ToolTipText = "View the last page of entries";
            // 
            // barLabelCommand2
            // 
            barLabelCommand2.Text = "Entries Per Page";
            // 
            // barComboBoxCommand2
            // 
            barComboBoxCommand2.DropDownWidth = 70;
            barComboBoxCommand2.Items.Add("100");
            barComboBoxCommand2.Items.Add("1000");
            barComboBoxCommand2.Items.Add("10000");
            barComboBoxCommand2.Items.Add("100000");
            barComboBoxCommand2.Items.Add("200000");
            barComboBoxCommand2.Items.Add("500000");
            barComboBoxCommand2.Items.Add("1000000");
            barComboBoxCommand2.Text = "Entries Per Page";
            barComboBoxCommand2.ToolTipText = "Specifies the number of entries to display on each page";
            barComboBoxCommand2.Width = 70;
            // 
            // barButtonCommand14
            // 
            barButtonCommand14.Image = ((System.Drawing.Image)(resources.GetObject("pageGotoBarButtonCommand.Image")));
            barButtonCommand14.Text = "Goto";
            barButtonCommand14.ToolTipText = "Goto page";
            // 
            // barButtonCommand15
            // 
            barButtonCommand15.Checkable = true;
            barButtonCommand15.Checked = true;
            barButtonCommand15.Image = ((System.Drawing.Image)(resources.GetObject("viewMessageBarButtonCommand.Image")));
            barButtonCommand15.Text = "Message";
            barButtonCommand15.ToolTipText = "Displays the full message in a docking window";
            // 
            // barButtonCommand16
            // 
            barButtonCommand16.Checkable = true;
            barButtonCommand16.Checked = true;
            barButtonCommand16.Image = ((System.Drawing.Image)(resources.GetObject("viewNotesBarButtonCommand.Image")));
            barButtonCommand16.Text = "Notes";
            barButtonCommand16.ToolTipText = "View user notes";
            // 
            // barButtonCommand17
            // 
            barButtonCommand17.Image = ((System.Drawing.Image)(resources.GetObject("flagFollowUpBarButtonCommand.Image")));
            barButtonCommand17.Text = "Follow Up";
            barButtonCommand17.ToolTipText = "Flag the selected entry for follow up";
            // 
            // barButtonCommand18
            // 
            barButtonCommand18.Image = ((System.Drawing.Image)(resources.GetObject("flagFlagCompleteBarButtonCommand.Image")));
            barButtonCommand18.Text = "Flag Complete";
            barButtonCommand18.ToolTipText = "Flag the selected entry as complete";
            // 
            // barButtonCommand19
            // 
            barButtonCommand19.Image = ((System.Drawing.Image)(resources.GetObject("flagClearFlagBarButtonCommand.Image")));
            barButtonCommand19.Text = "Clear Flag";
            barButtonCommand19.ToolTipText = "Clear the flag on the selected entry";
            // 
            // barButtonCommand20
            // 
            barButtonCommand20.Text = "Filter Selected Entries...";
            // 
            // barButtonCommand21
            // 
            barButtonCommand21.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveNotesBarButtonCommand.Image")));
            barButtonCommand21.Text = "Save Notes";
            barButtonCommand21.ToolTipText = "Save user notes";
            // 
            // barButtonCommand22
            // 
            barButtonCommand22.Image = ((System.Drawing.Image)(resources.GetObject("fileExportBarButtonCommand.Image")));
            barButtonCommand22.Text = "Export";
            barButtonCommand22.ToolTipText = "Export the current page";
            // 
            // barButtonCommand23
            // 
            barButtonCommand23.Image = ((System.Drawing.Image)(resources.GetObject("filePrintBarButtonCommand.Image")));
            barButtonCommand23.Text = "Print";
            barButtonCommand23.ToolTipText = "Print the current page";
            // 
            // barButtonCommand24
            // 
            barButtonCommand24.Image = ((System.Drawing.Image)(resources.GetObject("fileEmailBarButtonCommand.Image")));
            barButtonCommand24.Text = "Email...";
            barButtonCommand24.ToolTipText = "Email the current page";
            // 
            // barButtonCommand25
            // 
            barButtonCommand25.Checkable = true;
            barButtonCommand25.Checked = true;
            barButtonCommand25.Image = ((System.Drawing.Image)(resources.GetObject("filterAuditSuccessBarButtonCommand.Image")));
            barButtonCommand25.Text = "Audit Success";
            barButtonCommand25.ToolTipText = "Display audit success entries";
            // 
            // barButtonCommand26
            // 
            barButtonCommand26.Checkable = true;
            barButtonCommand26.Checked = true;
            barButtonCommand26.Image = ((System.Drawing.Image)(resources.GetObject("filterAuditFailureBarButtonCommand.Image")));
            barButtonCommand26.Text = "Audit Failure";
            barButtonCommand26.ToolTipText = "Display audit failure entries";
            // 
            // barButtonCommand27
            // 
            barButtonCommand27.Checkable = true;
            barButtonCommand27.Checked = true;
            barButtonCommand27.Image = ((System.Drawing.Image)(resources.GetObject("viewDataBarButtonCommand.Image")));
            barButtonCommand27.Text = "Data";
            barButtonCommand27.ToolTipText = "Displays Event Log entry data";
            // 
            // barButtonCommand28
            // 
            barButtonCommand28.Image = ((System.Drawing.Image)(resources.GetObject("fileSaveAsViewBarButtonCommand.Image")));
            barButtonCommand28.Text = "Save As View...";
            barButtonCommand28.ToolTipText = "Saves the current merge and filter to a view";
            // 
            // barButtonCommand29
            // 
            barButtonCommand29.Text = "Email Selected Entries...";
            barButtonCommand29.ToolTipText = "Email the selected entries";
            // 
            // barButtonCommand30
            // 
            barButtonCommand30.Text = "Print Selected Entries";
            // 
            // barButtonCommand31
            // 
            barButtonCommand31.Checkable = true;
            barButtonCommand31.Image = ((System.Drawing.Image)(resources.GetObject("viewHideDuplicatesBarButtonCommand.Image")));
            barButtonCommand31.Text = "HideDuplicates";
            barButtonCommand31.ToolTipText = "Hides Event Log entries with the same Source and Event ID ";
            // 
            // ctrlBarManager
            // 
            this.ctrlBarManager.Commands.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommand[] {
            barButtonCommand1,
            barButtonCommand2,
            barButtonCommand3,
            barLabelCommand1,
            barComboBoxCommand1,
            barButtonCommand4,
            barButtonCommand5,
            barButtonCommand6,
            barButtonCommand7,
            barButtonCommand8,
            barButtonCommand9,
            barButtonCommand10,
            barButtonCommand11,
            barButtonCommand12,
            barButtonCommand13,
            barLabelCommand2,
            barComboBoxCommand2,
            barButtonCommand14,
            barButtonCommand15,
            barButtonCommand16,
            barButtonCommand17,
            barButtonCommand18,
            barButtonCommand19,
            barButtonCommand20,
            barButtonCommand21,
            barButtonCommand22,
            barButtonCommand23,
            barButtonCommand24,
            barButtonCommand25,
            barButtonCommand26,
            barButtonCommand27,
            barButtonCommand28,
            barButtonCommand29,
            barButtonCommand30,
            barButtonCommand31});
            this.ctrlBarManager.HostContainerControl = this;
            barButtonLink2.BeginAGroup = true;
            barButtonLink5.BeginAGroup = true;
            barButtonLink6.BeginAGroup = true;
            popupMenu1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink1,
            barButtonLink2,
            barButtonLink3,
            barButtonLink4,
            barButtonLink5,
            barButtonLink6,
            barButtonLink7,
            barButtonLink8,
            barButtonLink9,
            barButtonLink10,
            barButtonLink11});
            this.ctrlBarManager.PopupMenus.Add(popupMenu1);
            this.ctrlBarManager.CommandClick += new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventHandler(this.ctrlBarManager_CommandClick);
            // 
            // toolbarPage
            // 
            this.toolbarPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolbarPage.BarManager = this.ctrlBarManager;
            barButtonLink13.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
            barButtonLink14.DisplayStyle = ActiproSoftware.UIStudio.Bar.BarCommandLinkDisplayStyle.ImageAndText;
            this.toolbarPage.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink12,
            barButtonLink13,
            barButtonLink14,
            barButtonLink15,
            barButtonLink16,
            barLabelLink1,
            barComboBoxLink1});
            this.toolbarPage.Location = new System.Drawing.Point(392, 4);
            this.toolbarPage.Name = "toolbarPage";
            this.toolbarPage.Size = new System.Drawing.Size(400, 25);
            this.toolbarPage.TabIndex = 1;
            this.toolbarPage.Text = "Page";
            // 
            // pnlHdr
            // 
            this.pnlHdr.Controls.Add(this.lc);
            this.pnlHdr.Controls.Add(this.lblPage);
            this.pnlHdr.Controls.Add(this.toolbarPage);
            this.pnlHdr.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHdr.Location = new System.Drawing.Point(0, 64);
            this.pnlHdr.Name = "pnlHdr";
            this.pnlHdr.Size = new System.Drawing.Size(800, 32);
            this.pnlHdr.TabIndex = 4;
            // 
            // lblPage
            // 
            this.lblPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPage.AutoEllipsis = true;
            this.lblPage.Location = new System.Drawing.Point(40, 8);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(344, 13);
            this.lblPage.TabIndex = 0;
            // 
            // lst
            // 
            this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst.IndentColor = System.Drawing.Color.Transparent;
            this.lst.Location = new System.Drawing.Point(0, 121);
            this.lst.Name = "lst";
            this.lst.SeparatorColor = System.Drawing.Color.Silver;
            this.lst.Size = new System.Drawing.Size(800, 211);
            this.lst.TabIndex = 0;
            this.lst.RowFocusChanged += new BinaryComponents.SuperList.ListControl.RowFocusChangedEventArgsHandler(this.lst_RowFocusChanged);
            this.lst.MouseClickedCell += new BinaryComponents.SuperList.ListControl.CellMouseClickedEventArgsHandler(this.lst_MouseClickedCell);
            this.lst.RowDoubleClicked += new System.EventHandler(this.lst_RowDoubleClicked);
            this.lst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lst_MouseUp);
            // 
            // dockManager
            // 
            this.dockManager.HostContainerControl = this;
            // 
            // twMessage
            // 
            this.twMessage.Controls.Add(this.txtMessage);
            this.twMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twMessage.DockedSize = new System.Drawing.Size(218, 242);
            this.twMessage.DockManager = this.dockManager;
            this.twMessage.Image = global::ServerManager.Lib.Properties.Resources.message;
            this.twMessage.Key = "twMessage";
            this.twMessage.Location = new System.Drawing.Point(0, 0);
            this.twMessage.Name = "twMessage";
            this.twMessage.Size = new System.Drawing.Size(800, 200);
            this.twMessage.TabIndex = 1;
            this.twMessage.Text = "Message";
            this.twMessage.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twMessage_Closed);
            // 
            // txtMessage
            // 
            this.txtMessage.BackColor = System.Drawing.SystemColors.Window;
            this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessage.Location = new System.Drawing.Point(0, 0);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(800, 200);
            this.txtMessage.TabIndex = 2;
            // 
            // twNotes
            // 
            this.twNotes.Controls.Add(this.pnlNotes);
            this.twNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twNotes.DockedSize = new System.Drawing.Size(218, 242);
            this.twNotes.DockManager = this.dockManager;
            this.twNotes.Image = global::ServerManager.Lib.Properties.Resources.notes;
            this.twNotes.Key = "twNotes";
            this.twNotes.Location = new System.Drawing.Point(0, 0);
            this.twNotes.Name = "twNotes";
            this.twNotes.Size = new System.Drawing.Size(800, 200);
            this.twNotes.TabIndex = 0;
            this.twNotes.Text = "Notes";
            this.twNotes.Closed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.twNotes_Closed);
            // 
            // pnlNotes
            // 
            this.pnlNotes.Controls.Add(this.txtNotes);
            this.pnlNotes.Controls.Add(this.toolbarNotes);
            this.pnlNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlNotes.Location = new System.Drawing.Point(0, 0);
            this.pnlNotes.Name = "pnlNotes";
            this.pnlNotes.Size = new System.Drawing.Size(800, 200);
            this.pnlNotes.TabIndex = 9;
            // 
            // txtNotes
            // 
            this.txtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNotes.Location = new System.Drawing.Point(0, 25);
            this.txtNotes.Multiline = true;
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new System.Drawing.Size(800, 175);
            this.txtNotes.TabIndex = 0;
            // 
            // toolbarNotes
            // 
            this.toolbarNotes.BarManager = this.ctrlBarManager;
            this.toolbarNotes.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink17});
            this.toolbarNotes.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarNotes.Location = new System.Drawing.Point(0, 0);
            this.toolbarNotes.Name = "toolbarNotes";
            this.toolbarNotes.Size = new System.Drawing.Size(800, 25);
            this.toolbarNotes.TabIndex = 0;
            this.toolbarNotes.Text = "Notes";
            // 
            // barDockArea1
            // 
            this.barDockArea1.BarManager = this.ctrlBarManager;
            this.barDockArea1.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockArea1.Location = new System.Drawing.Point(0, 0);
            this.barDockArea1.Name = "barDockArea1";
            this.barDockArea1.Size = new System.Drawing.Size(0, 600);
            this.barDockArea1.TabIndex = 9;
            this.barDockArea1.TabStop = false;
            // 
            // barDockArea2
            // 
            this.barDockArea2.BarManager = this.ctrlBarManager;
            this.barDockArea2.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockArea2.Location = new System.Drawing.Point(0, 0);
            this.barDockArea2.Name = "barDockArea2";
            this.barDockArea2.Size = new System.Drawing.Size(800, 0);
            this.barDockArea2.TabIndex = 10;
            this.barDockArea2.TabStop = false;
            // 
            // barDockArea3
            // 
            this.barDockArea3.BarManager = this.ctrlBarManager;
            this.barDockArea3.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockArea3.Location = new System.Drawing.Point(800, 0);
            this.barDockArea3.Name = "barDockArea3";
            this.barDockArea3.Size = new System.Drawing.Size(0, 600);
            this.barDockArea3.TabIndex = 11;
            this.barDockArea3.TabStop = false;
            // 
            // barDockArea4
            // 
            this.barDockArea4.BarManager = this.ctrlBarManager;
            this.barDockArea4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockArea4.Location = new System.Drawing.Point(0, 600);
            this.barDockArea4.Name = "barDockArea4";
            this.barDockArea4.Size = new System.Drawing.Size(800, 0);
            this.barDockArea4.TabIndex = 12;
            this.barDockArea4.TabStop = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsReadStatus,
            this.tsEntryCount});
            this.statusStrip.Location = new System.Drawing.Point(0, 578);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(800, 22);
            this.statusStrip.TabIndex = 3;
            // 
            // tsReadStatus
            // 
            this.tsReadStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsReadStatus.Name = "tsReadStatus";
            this.tsReadStatus.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.tsReadStatus.Size = new System.Drawing.Size(732, 17);
            this.tsReadStatus.Spring = true;
            this.tsReadStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsEntryCount
            // 
            this.tsEntryCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsEntryCount.Name = "tsEntryCount";
            this.tsEntryCount.Size = new System.Drawing.Size(53, 17);
            this.tsEntryCount.Text = "0 Entries";
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.toolWindowContainer1.Location = new System.Drawing.Point(0, 332);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new System.Drawing.Size(800, 246);
            this.toolWindowContainer1.TabIndex = 14;
            this.toolWindowContainer1.Controls.Add(this.twMessage);
            this.toolWindowContainer1.Controls.Add(this.twNotes);
            // 
            // toolBar1
            // 
            this.toolBar1.BarManager = this.ctrlBarManager;
            barButtonLink22.BeginAGroup = true;
            barButtonLink25.BeginAGroup = true;
            barButtonLink28.BeginAGroup = true;
            barButtonLink30.BeginAGroup = true;
            barButtonLink33.BeginAGroup = true;
            this.toolBar1.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[] {
            barButtonLink18,
            barButtonLink19,
            barButtonLink20,
            barButtonLink21,
            barButtonLink22,
            barButtonLink23,
            barButtonLink24,
            barButtonLink25,
            barButtonLink26,
            barButtonLink27,
            barButtonLink28,
            barLabelLink2,
            barComboBoxLink2,
            barButtonLink29,
            barButtonLink30,
            barButtonLink31,
            barButtonLink32,
            barButtonLink33,
            barButtonLink34,
            barButtonLink35,
            barButtonLink36});
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBar1.Location = new System.Drawing.Point(0, 96);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Size = new System.Drawing.Size(800, 25);
            this.toolBar1.TabIndex = 5;
            this.toolBar1.Text = "toolBar1";
            // 
            // lc
            // 
            this.lc.Active = false;
            this.lc.ActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lc.Color = System.Drawing.Color.DarkGray;
            this.lc.Dock = System.Windows.Forms.DockStyle.Left;
            this.lc.InnerCircleRadius = 5;
            this.lc.Location = new System.Drawing.Point(0, 0);
            this.lc.Name = "lc";
            this.lc.NumberSpoke = 12;
            this.lc.OuterCircleRadius = 11;
            this.lc.RotationSpeed = 100;
            this.lc.Size = new System.Drawing.Size(32, 32);
            this.lc.SpokeThickness = 2;
            this.lc.StylePreset = ServerManager.Lib.Forms.LoadingCircle.StylePresets.MacOSX;
            // 
            // SlfMaxRowsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lst);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.pnlHdr);
            this.Controls.Add(this.toolWindowContainer1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.barDockArea3);
            this.Controls.Add(this.barDockArea1);
            this.Controls.Add(this.barDockArea4);
            this.Controls.Add(this.barDockArea2);
            this.Image = global::ServerManager.Lib.Properties.Resources.log_view_top;
            this.Name = "SlfMaxRowsCtrl";
            this.Size = new System.Drawing.Size(800, 600);
            this.Title = "Top 10000 Consolidated Log Entries";
            this.Controls.SetChildIndex(this.barDockArea2, 0);
            this.Controls.SetChildIndex(this.barDockArea4, 0);
            this.Controls.SetChildIndex(this.barDockArea1, 0);
            this.Controls.SetChildIndex(this.barDockArea3, 0);
            this.Controls.SetChildIndex(this.statusStrip, 0);
            this.Controls.SetChildIndex(this.toolWindowContainer1, 0);
            this.Controls.SetChildIndex(this.pnlHdr, 0);
            this.Controls.SetChildIndex(this.toolBar1, 0);
            this.Controls.SetChildIndex(this.lst, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBarManager)).EndInit();
            this.pnlHdr.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.twMessage.ResumeLayout(false);
            this.twMessage.PerformLayout();
            this.twNotes.ResumeLayout(false);
            this.pnlNotes.ResumeLayout(false);
            this.pnlNotes.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Owns the bar and dock managers, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ActiproSoftware.UIStudio.Bar.BarManager ctrlBarManager;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbarPage;
        private System.Windows.Forms.Panel pnlHdr;
        private System.Windows.Forms.Label lblPage;
        /// <summary>
        /// The entry list. The column accessors expect every row item to be a MyListItem.
        /// </summary>
        private BinaryComponents.SuperList.ListControl lst;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        /// <summary>
        /// Read-only box showing the full message of the focused row.
        /// </summary>
        private CBTextBox txtMessage;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twMessage;
        private System.Windows.Forms.Panel pnlNotes;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twNotes;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolbarNotes;
        /// <summary>
        /// Editable notes for the focused row, saved to every selected row by SaveNotes.
        /// </summary>
        private CBTextBox txtNotes;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea3;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea1;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea4;
        private ActiproSoftware.UIStudio.Bar.BarDockArea barDockArea2;
        private System.Windows.Forms.StatusStrip statusStrip;
        /// <summary>
        /// Shows reader progress, is cleared on completion, and shows the error text when a read
        /// fails.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel tsReadStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsEntryCount;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Bar.ToolBar toolBar1;
        /// <summary>
        /// The spinning indicator whose Active property also serves as the flag that a read is
        /// pending.
        /// </summary>
        private ServerManager.Lib.Forms.LoadingCircle lc;
        #endregion
    }
}
