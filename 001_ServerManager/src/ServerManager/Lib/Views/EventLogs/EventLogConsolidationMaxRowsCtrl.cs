/*
 * Shows the newest consolidated event log entries of one repository log, a page at a time, as a
 * dockable document view with message, notes and data panes. Open creates the control, Initialize
 * restores preferences and toolbar state, and SetCfg sends the first read through
 * dats.IpcClient.QueueGetTopEventLogEntries with the control itself as observer. Replies arrive
 * through OnStatusReceived, are moved onto the UI thread, and pass through ReadStatus into
 * UpdateList, which fills the list and stores the page positions. The spinner's lc.Active acts as
 * the in-progress flag: each request sets it, READ_COMPLETE or ERROR clears it, and paging or
 * filter changes are refused while it is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Sftp;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.EventLogs
{
	public partial class EventLogConsolidationMaxRowsCtrl : BaseEventLogConsolidationCtrl, IEventLogReaderCtrl, IEventLogMaxRowReaderObserver
	{
		/// <summary>
		/// Used both as the control's Name and as the base name of the list-state XML file built in
		/// CtrlFileName.
		/// </summary>
		public const string KEY = "EventLogConsolidationMaxRowsCtrl";

        /// <summary>
        /// Number of entries requested per read. Initialize resets it to 10000, and
        /// DaysPerPageChanged replaces it with any positive value picked or typed in the Entries
        /// Per Page combo.
        /// </summary>
        private int pageSize = 10000;

        /// <summary>
        /// Stays false while Initialize runs the Show* setters, so setting the level flags there
        /// does not start reads. It is set last, after which each toggle calls RePopulate.
        /// </summary>
        private bool initialized = false;
        private bool messagePreview = false;
        private FilterCfg selectedFilterCfg = null;
        private DayTimeXCfg dayTimeXCfg = null;
        private bool showInfo;
        private bool showWarning;
        private bool showError;
        private bool showAuditSuccess;
        private bool showAuditFailure;
        /// <summary>
        /// Kept from Initialize and used only by SetCfg to decide whether the first read starts at
        /// a given date.
        /// </summary>
        private DateTime initialDate;

        private AutoAdvanceOptions autoAdvanceOption;
        /// <summary>
        /// Positions are 1-based and count from the newest entry, so the latest position is the
        /// smaller number. ViewNextPage and ViewPreviousPage step from these values, and 0 in both
        /// means no page has loaded yet.
        /// </summary>
        private int pageLatestPosition = 0;  //Position of the newest entry that is on the current page
        private int pageOldestPosition = 0;  //Position of the oldest entry that is on the current page
        /// <summary>
        /// Size of the whole consolidated result, copied from each reply. It bounds Next and Last
        /// Page and feeds the Consolidated figure in the header label.
        /// </summary>
        private int totalEntryCount = 0;
        private RepositoryEventLogId repLogId = null;
        private string reportName = null;

        /// <summary>
        /// Builds the column set once. Each accessor casts the row item to MyListItem, so the list
        /// must only ever hold that type.
        /// </summary>
        public EventLogConsolidationMaxRowsCtrl()
            : base()
        {
            InitializeComponent();

            // Hands the list to the base class, whose shared operations (Collapse, Expand, Find,
            // Copy and others called below) act on this control.
            ListControl = this.lst;

            Column levelColumn = EventLogViewHelper.CreateLevelIconColumn();

            Column computerColumn = new Column("computer", "Computer", 100, delegate(object item) { return ((MyListItem)item).Entry.DisplayHost; });

            Column logColumn = new Column("log", "Log", 100, delegate(object item) { return ((MyListItem)item).Log; });
            logColumn.ColumnItemFontColorAccessor = new ColumnColorAccessor(delegate(object item) { return ((MyListItem)item).ForeColor; });

            Column dateTimeColumn = new Column("dateTime", "Date and Time", 150, delegate(object item) { return ((MyListItem)item).Entry.DateTime; });
            // Group rows by time when the user drags the Date and Time column into the group area.
            dateTimeColumn.GroupItemAccessor = new ColumnItemValueAccessor(GroupByTime);
            dateTimeColumn.MoveBehaviour = Column.MoveToGroupBehaviour.Move;
            
            Column sourceColumn = new Column("source", "Source", 150, delegate(object item) { return ((MyListItem)item).Entry.Source; });

            Column categoryColumn = new Column("category", "Category", 150, delegate(object item) { return ((MyListItem)item).Entry.Category; });

            Column eventIdColumn = new Column("event", "Event", 100, delegate(object item) { return ((MyListItem)item).Entry.EventId; });
            eventIdColumn.Alignment = BinaryComponents.SuperList.Alignment.Right;

            Column userColumn = new Column("user", "User", 150, delegate(object item) { return ((MyListItem)item).Entry.User; });

            // The flag and mark columns are 20 pixels wide, fixed, with an icon header and no sort
            // arrow. Clicks on flag cells are handled in lst_MouseClickedCell.
            Column flagColumn = new Column("flag", string.Empty, 20, delegate(object item) { return ((MyListItem)item).Entry.Flag; });
            flagColumn.IsFixedWidth = true;
            flagColumn.ShowHeaderSortArrow = false;
            flagColumn.HeaderIcon = Resources.flag;

            Column markColumn = new Column("mark", string.Empty, 20, delegate(object item) { return ((MyListItem)item).Mark; });
            markColumn.IsFixedWidth = true;
            markColumn.ShowHeaderSortArrow = false;
            markColumn.HeaderIcon = Resources.mark;

            // The order of these Add calls is the default left-to-right column order. A state file
            // loaded later by DeSerializeState in Initialize can override it.
            lst.Columns.Add(levelColumn);
            lst.Columns.Add(flagColumn);
            lst.Columns.Add(markColumn);
            lst.Columns.Add(computerColumn);
            lst.Columns.Add(logColumn);
            lst.Columns.Add(dateTimeColumn);
            lst.Columns.Add(sourceColumn);
            lst.Columns.Add(categoryColumn);
            lst.Columns.Add(eventIdColumn);
            lst.Columns.Add(userColumn);
        }

        /// <summary>
        /// Must run before SetCfg, which reads dats and the level flags set here. Open always calls
        /// Initialize first and then SetCfg.
        /// </summary>
        public void Initialize(Dats dats, bool showInfo, bool showWarning, bool showError, bool showAuditSuccess, bool showAuditFailure, FilterCfg filterCfg, DateTime initialDate)
		{
            this.dats = dats;


            // Restoring the saved layout, list state, font and page size happens inside one try.
            // Any exception is swallowed, so the remaining steps in the block are skipped and the
            // designer defaults stay.
            try
            {
                FileInfo dockManagerStateFileInfo = new FileInfo(DockManagerStateFileName);
                // An empty layout file is treated like a missing one, so
                // LoadToolWindowLayoutFromFile is only given a file that holds content.
                if (dockManagerStateFileInfo.Exists && dockManagerStateFileInfo.Length > 0)
                {
                    dockManager.LoadToolWindowLayoutFromFile(dockManagerStateFileInfo.FullName);
                }
                lst.DeSerializeState(CtrlFileName);
                Font font = UserPreferencesDat.EventLogFont;
                if (font != null)
                {
                    lst.Font = font;
                    txtMessage.Font = font;
                }
                autoAdvanceOption = UserPreferencesDat.AutoAdvanceOption;
                hexCtrl.View = UserPreferencesDat.HexView;
                BarComboBoxCommand comboBoxCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Page.DaysPerPage"];

                // The page size is always reset to 10000 here, whatever the user chose last time,
                // and the combo is written to match.
                pageSize = 10000;
                comboBoxCommand.ControlValue = pageSize.ToString();
            }
            catch (Exception)
            {
            }


            // Set outside the try so the list always gets a section factory, even if restoring
            // state failed.
            MessagePreview = UserPreferencesDat.MessagePreview;

            BarButtonCommand barButtonCommand0 = (BarButtonCommand)ctrlBarManager.Commands["View.Message"];
            BarButtonCommand barButtonCommand1 = (BarButtonCommand)ctrlBarManager.Commands["View.Data"];
            BarButtonCommand barButtonCommand2 = (BarButtonCommand)ctrlBarManager.Commands["View.Notes"];
            // Sync the three View toggles with whether each tool window is active after the saved
            // layout was applied. Otherwise a pane closed in the saved layout would still show as
            // checked.
            barButtonCommand0.Checked = twMessage.Active;
            barButtonCommand1.Checked = twData.Active;
            barButtonCommand2.Checked = twNotes.Active;

            // The combo must be filled before SelectFilter, because SelectFilter searches its
            // items by name.
            EventLogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);


            //Select the filter
            if (filterCfg != null)
            {
                SelectFilter(filterCfg.Name);
            }

            // Read the choice back from the combo instead of taking filterCfg. If the name was not
            // found, selectedFilterCfg ends up holding whatever the combo already had selected.
            BarComboBoxCommand barComboBoxCommand = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
            selectedFilterCfg = barComboBoxCommand.SelectedItem as FilterCfg;

            // These setters also check the matching toolbar buttons. Because initialized is still
            // false, they start no read.
            ShowInfo = showInfo;
            ShowWarning = showWarning;
            ShowError = showError;
            ShowAuditSuccess = showAuditSuccess;
            ShowAuditFailure = showAuditFailure;
            this.initialDate = initialDate;

            initialized = true;
		}

        /// <summary>
        /// Binds the view to a repository log and starts the first read. The spinner is switched on
        /// before queuing, so paging requests made before the reply are ignored.
        /// </summary>
        public void SetCfg(RepositoryEventLogId repLogId)
        {
            this.repLogId = repLogId;
            this.Title = string.Format("{0} (Top 10000 Consolidated Log Entries)", repLogId.FullName);
            this.Detail = string.Format("Database:  {0}", repLogId.DataProviderCfg.Name);

            // Clears the positions and disables the paging buttons until the first reply supplies
            // real positions.
            ResetPaging();

            lc.Active = true;
            // Starts at position 1, the newest consolidated entry, with the current level flags
            // and selected filter.
            EventLogInputData eventLogInputData = new EventLogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg);
            DateTime now = DateTime.Now;
            // A start date is sent only when initialDate falls on an earlier day than today. For
            // example, any day last year, or an earlier day this year, sets StartDateTime. Today's
            // date, which Open passes when it does not prompt, leaves the read starting from the
            // newest entry.
            if (initialDate.Year < now.Year || (initialDate.Year == now.Year && initialDate.DayOfYear < now.DayOfYear))
            {
                eventLogInputData.StartDateTime = initialDate;
            }
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, eventLogInputData, this);
        }

		/// <summary>
		/// Saves view state and preferences before the base close. Any failure is shown to the
		/// user, and base.Close still runs.
		/// </summary>
		public override void Close(ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventArgs e)
		{
            try
            {
                // The dock layout is written only while the control is not being disposed. The
                // list state and preferences are saved in both cases.
                if (!isDisposing)
                {
                    dockManager.SaveToolWindowLayoutToFile(DockManagerStateFileName);
                }
                lst.SerializeState(CtrlFileName);

                UserPreferencesDat.HexView = hexCtrl.View;
                UserPreferencesDat.MessagePreview = messagePreview;
                // A filter id of 0 is stored when no filter is selected.
                if (selectedFilterCfg == null)
                {
                    UserPreferencesDat.SelectedEventLogFilterId = 0;
                }
                else
                {
                    UserPreferencesDat.SelectedEventLogFilterId = selectedFilterCfg.Id;
                }
                UserPreferencesDat.ShowInformation = showInfo;
                UserPreferencesDat.ShowWarning = showWarning;
                UserPreferencesDat.ShowError = showError;
                UserPreferencesDat.ShowAuditSuccess = showAuditSuccess;
                UserPreferencesDat.ShowAuditFailure = showAuditFailure;
                UserPreferencesDat.Instance.Save();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            base.Close (e);
		}

        /// <summary>
        /// Handles commands from the main window's bar. The base class gets the first chance, and a
        /// true return tells the caller the command was consumed.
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
					this.Find();
					return true;

				case "Edit.FindNext":
					this.FindNext();
					return true;

				case "Edit.Copy":
					this.Copy();
					return true;

				// An explicit refresh passes false, so it reloads the first page even when the
				// user is on a later page. Automatic refreshes skip that case.
				case "View.Refresh":
					this.RefreshView(false);
					return true;
			}

			return false;
		}
		/// <summary>
		/// Handles every command from this control's own toolbars and popup menu. Many handlers
		/// report problems by throwing, and the catch below turns those exceptions into a message
		/// box. The cursor is restored after the catch, so it is reset in every case.
		/// </summary>
		private void ctrlBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
		{
			try
			{
				SetWaitCursor();
				switch (e.Command.FullName)
				{
                    case "File.Email":
                        Email();
                        break;

                    case "File.EmailSelectedEntries":
                        this.EmailSelectedEntries();
                        break;

					case "File.Export":
                        Export();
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
                        SaveAsView();
                        break;

                    // DownloadNow is given the log this view is bound to by SetCfg.
                    case "File.DownloadNow":
                        DownloadNow(repLogId);
                        break;

					case "Filter.ConfigureFilters":
						this.ConfigureFilters();
						break;

					case "Filter.FilterSelectedEntry":
						this.FilterSelectedEntry();
						break;

					// The combo fires this when its selection changes. force is false, so choosing
					// the same filter again does not re-read.
					case "Filter.SelectedFilter":
						this.SelectedFilterChanged(false);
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
			SetDefaultCursor();
		}

        private void lst_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // A right click anywhere in the list opens the shared popup menu at the mouse
                    // position.
                    ctrlBarManager.PopupMenus["Popup"].Show(this, Control.MousePosition, false);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Fills the message, data and notes panes from the first item of the focused row, and
        /// updates the entry form when one is shown. Group header rows and a lost focus clear the
        /// panes instead.
        /// </summary>
        private void lst_RowFocusChanged(object sender, ListControl.RowFocusChangedEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.NewFocus != null && eventArgs.NewFocus is ListSection.NonGroupRow && eventArgs.NewFocus.Items.Length > 0)
                {
                    MyListItem myListItem = eventArgs.NewFocus.Items[0] as MyListItem;
                    txtMessage.Text = myListItem.Entry.Message;
                    // Each pane is repainted at once only when visible, so hidden panes still get
                    // the new value but cost no repaint.
                    if (txtMessage.Visible) { txtMessage.Refresh(); }

                    hexCtrl.Value = myListItem.Entry.Data;
                    if (hexCtrl.Visible) { hexCtrl.Refresh(); }

                    txtNotes.Text = myListItem.Entry.Notes;
                    if (txtNotes.Visible) { txtNotes.Refresh(); }

                    MainFormHelper.IMainForm.EventLogEntryForm.Update(myListItem);
                }
                else
                {
                    txtMessage.Text = string.Empty;

                    hexCtrl.Value = null;

                    txtNotes.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// A click on a flag cell cycles None to Flag, Flag to FlagComplete, and FlagComplete back
        /// to None. Any other flag value leaves the entry untouched and returns without contacting
        /// the server.
        /// </summary>
        private void lst_MouseClickedCell(object sender, ListControl.CellEventArgs e)
        {
            try
            {
                if (e.Cell is FlagCellSection)
                {
                    MyListItem myListItem = (MyListItem)e.Cell.Item;
                    switch (myListItem.Entry.Flag)
                    {
                        case EntryFlags.None:
                            myListItem.Entry.Flag = EntryFlags.Flag;
                            break;

                        case EntryFlags.Flag:
                            myListItem.Entry.Flag = EntryFlags.FlagComplete;
                            break;

                        case EntryFlags.FlagComplete:
                            myListItem.Entry.Flag = EntryFlags.None;
                            break;

                        default:
                            return;
                    }
                    SetWaitCursor();




                    // The new flag has already been set on the local entry, so invalidating the
                    // list repaints the icon after the change is sent through IpcClient.
                    dats.IpcClient.SetEntryFlag(repLogId, myListItem.Entry);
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
                // Only a row section gives an item. Double clicks that arrive with any other
                // sender do nothing.
                RowSection rowSection = sender as RowSection;
                if (rowSection != null)
                {
                    MyListItem myListItem = rowSection.Item as MyListItem;
                    if (myListItem != null)
                    {
                        MainFormHelper.IMainForm.EventLogEntryForm.Show(myListItem);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

		/// <summary>
		/// Called when filter definitions change. It reloads the combo and re-applies the
		/// selection, and re-reads only if the selected filter no longer equals the one in use.
		/// </summary>
		public void OnFiltersDatUpdated()
		{
            try
            {
                SetWaitCursor();
                EventLogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                SelectedFilterChanged(false);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
		}

		/// <summary>
		/// Selects a combo item by comparing each item's ToString with the name. An empty name
		/// selects item 0, and a name with no match leaves the current selection as it is.
		/// </summary>
		private void SelectFilter(string filterName)
		{
			BarComboBoxCommand bcc = (BarComboBoxCommand) ctrlBarManager.Commands["Filter.SelectedFilter"];
			if (string.IsNullOrEmpty(filterName))
			{
				bcc.SelectedIndex = 0;
				return;
			}
            for (int pos = 0; pos < bcc.Items.Count; pos++)
            {
                if (bcc.Items[pos].ToString() == filterName)
                {
                    bcc.SelectedIndex = pos;
                    return;
                }
            }
            return;
		}

        /// <summary>
        /// Applies the combo's current filter by re-reading the current range. If RePopulate
        /// refuses because a read is pending, both the field and the combo are put back to the old
        /// filter.
        /// </summary>
        private void SelectedFilterChanged(bool force)
        {
			BarComboBoxCommand bcc = (BarComboBoxCommand) ctrlBarManager.Commands["Filter.SelectedFilter"];

            FilterCfg newFilterCfg = bcc.SelectedItem as FilterCfg;
            FilterCfg oldFilterCfg = selectedFilterCfg;
            // Both null means no filter was chosen and none is in use, so there is nothing to
            // reload.
            if (newFilterCfg == null && selectedFilterCfg == null)
            {
                return;
            }

            if (newFilterCfg == null && selectedFilterCfg != null)
            {
                selectedFilterCfg = newFilterCfg;
                if (!RePopulate())
                {
                    selectedFilterCfg = oldFilterCfg;
                    bcc.Text = oldFilterCfg.Name;
                }
            }
            else if (force || !newFilterCfg.Equals(selectedFilterCfg))
            {
                selectedFilterCfg = newFilterCfg;
                if (!RePopulate())
                {
                    selectedFilterCfg = oldFilterCfg;
                    if (oldFilterCfg == null)
                    {
                        bcc.SelectedIndex = 0;
                    }
                    else
                    {
                        bcc.Text = oldFilterCfg.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Off the first page, the user chooses whether clearing the filter also jumps to page 1.
        /// Cancel keeps everything. Yes selects item 0, clears the filter and loads page 1. Any
        /// other answer, or being on page 1, re-reads the current range without a filter.
        /// </summary>
        private void ClearFilter()
		{
			BarComboBoxCommand bcc = (BarComboBoxCommand) ctrlBarManager.Commands["Filter.SelectedFilter"];
            if (pageLatestPosition > 1)
            {
                DialogResult dr = CBMessageBox.AskYesQuestion("Would you like to display the first page of entries?");

                if (DialogResult.Cancel == dr)
                {
                    return;
                }
                if (DialogResult.Yes == dr)
                {
                    bcc.SelectedIndex = 0;
                    selectedFilterCfg = null;
                    ViewFirstPage();
                    return;
                }
            }
			bcc.SelectedIndex = 0;
			SelectedFilterChanged(false);
		}

		/// <summary>
		/// After an OK, the combo is refilled because filters may have been added, renamed or
		/// removed. The dialog's chosen filter is then forced in so edits to it take effect.
		/// </summary>
		private void ConfigureFilters()
		{
			ConfigureFiltersForm configureFiltersForm = new ConfigureFiltersForm(dats, FilterTypesHelper.EventLogFilterTypes, selectedFilterCfg);
			if (DialogResult.OK == configureFiltersForm.ShowDialog(this))
			{
				EventLogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
				SelectFilter(configureFiltersForm.Value.Name);
				SelectedFilterChanged(true);
			}
		}

        /// <summary>
        /// At least one of the five level flags must stay on. Otherwise the exception reports the
        /// problem and the caller turns the flag back on.
        /// </summary>
        private void ValidatePriorityFilters()
        {
            if (!showInfo && !showWarning && !showError && !showAuditFailure && !showAuditSuccess)
            {
                throw new Exception(Resources.STR_VIEW_LEVEL_ERROR);
            }
        }

        private void ShowInfoChanged()
		{
            ShowInfo = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Information"]).Checked;
		}

		/// <summary>
		/// The five Show* setters follow one pattern. When the value changes, turning a level off
		/// is first checked by ValidatePriorityFilters, and a failure forces the level back on.
		/// After Initialize, a read from the current position follows, and if RePopulate refuses
		/// because a read is pending, the flag and button are flipped back. The final line checks
		/// the button to match value even when nothing changed.
		/// </summary>
		private bool ShowInfo
		{
			set
			{
                BarButtonCommand bbc = (BarButtonCommand)ctrlBarManager.Commands["Filter.Information"];
                if (value != showInfo)
                {
                    showInfo = value;
                    try
                    {
                        if (!showInfo) { ValidatePriorityFilters(); }
                    }
                    catch (Exception ex)
                    {
                        showInfo = true;
                        bbc.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized && !RePopulate())
                    {
                        showInfo = !showInfo;
                        bbc.Checked = showInfo;
                        return;
                    }
                }
                bbc.Checked = value;
			}
		}

		private void ShowWarningChanged()
		{
            ShowWarning = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"]).Checked;
		}

		private bool ShowWarning
		{
			set
			{
                BarButtonCommand bbc = (BarButtonCommand)ctrlBarManager.Commands["Filter.Warning"];
                if (value != showWarning)
                {
                    showWarning = value;
                    try
                    {
                        if (!showWarning) { ValidatePriorityFilters(); }
                    }
                    catch (Exception ex)
                    {
                        showWarning = true;
                        bbc.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized && !RePopulate())
                    {
                        showWarning = !showWarning;
                        bbc.Checked = showWarning;
                        return;
                    }
                }
                bbc.Checked = value;
            }
		}

		private void ShowErrorChanged()
		{
            ShowError = ((BarButtonCommand)ctrlBarManager.Commands["Filter.Error"]).Checked;
		}

		private bool ShowError
		{
			set
			{
                BarButtonCommand bbc = (BarButtonCommand)ctrlBarManager.Commands["Filter.Error"];
                if (value != showError)
                {
                    showError = value;
                    try
                    {
                        if (!showError) { ValidatePriorityFilters(); }
                    }
                    catch (Exception ex)
                    {
                        showError = true;
                        bbc.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized && !RePopulate())
                    {
                        showError = !showError;
                        bbc.Checked = showError;
                        return;
                    }
                }
                bbc.Checked = value;
			}
		}

        private void ShowAuditSuccessChanged()
        {
            ShowAuditSuccess = ((BarButtonCommand)ctrlBarManager.Commands["Filter.AuditSuccess"]).Checked;
        }

        private bool ShowAuditSuccess
        {
            set
            {
                BarButtonCommand bbc = (BarButtonCommand)ctrlBarManager.Commands["Filter.AuditSuccess"];
                if (value != showAuditSuccess)
                {
                    showAuditSuccess = value;
                    try
                    {
                        if (!showAuditSuccess) { ValidatePriorityFilters(); }
                    }
                    catch (Exception ex)
                    {
                        showAuditSuccess = true;
                        bbc.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized && !RePopulate())
                    {
                        showAuditSuccess = !showAuditSuccess;
                        bbc.Checked = showAuditSuccess;
                        return;
                    }
                }
                bbc.Checked = value;
            }
        }

        private void ShowAuditFailureChanged()
        {
            ShowAuditFailure = ((BarButtonCommand)ctrlBarManager.Commands["Filter.AuditFailure"]).Checked;
        }

        private bool ShowAuditFailure
        {
            set
            {
                BarButtonCommand bbc = (BarButtonCommand)ctrlBarManager.Commands["Filter.AuditFailure"];
                if (value != showAuditFailure)
                {
                    showAuditFailure = value;
                    try
                    {
                        if (!showAuditFailure) { ValidatePriorityFilters(); }
                    }
                    catch (Exception ex)
                    {
                        showAuditFailure = true;
                        bbc.Checked = true;
                        CBMessageBox.Show(ex);
                        return;
                    }

                    if (initialized && !RePopulate())
                    {
                        showAuditFailure = !showAuditFailure;
                        bbc.Checked = showAuditFailure;
                        return;
                    }
                }
                bbc.Checked = value;
            }
        }

		private void MessagePreviewClicked()
		{
            MessagePreview = ((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked;
		}

		/// <summary>
		/// Switches the list between preview and plain row layouts and keeps the toolbar toggle in
		/// step. It is called once from Initialize and afterwards from the toolbar.
		/// </summary>
		private bool MessagePreview
		{
			set
			{
                messagePreview = value;
                SetSectionFactory();
                ((BarButtonCommand)ctrlBarManager.Commands["View.MessagePreview"]).Checked = value;
            }
		}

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
            // Before Initialize finishes there is nothing displayed yet, so no repaint is asked
            // for.
            if (initialized) { lst.Invalidate(); }
        }

		/// <summary>
		/// Unchecks the View toggle when a pane is closed from its own window chrome, so the next
		/// click on the toggle reopens it.
		/// </summary>
		private void twMessage_Closed(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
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

        private void twNotes_Closed(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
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
		/// Acts on the toggle's current checked state. Checked activates the pane, and unchecked
		/// closes it.
		/// </summary>
		private void ViewMessage()
		{
			if (((BarButtonCommand)ctrlBarManager.Commands["View.Message"]).Checked)
			{
                twMessage.Activate(true);
			}
			else
			{
                twMessage.Close();
			}
		}

        private void ViewNotes()
        {
            if (((BarButtonCommand)ctrlBarManager.Commands["View.Notes"]).Checked)
            {
                twNotes.Activate(true);
            }
            else
            {
                twNotes.Close();
            }
        }

		/// <summary>
		/// Writes the same notes text to every selected entry. Each entry is sent with the
		/// repository id held on its own list item.
		/// </summary>
		private void SaveNotes()
		{
			foreach (RowIdentifier eventLogRowIdentifier in lst.SelectedItems)
			{
                if (eventLogRowIdentifier.Items.Length > 0)
                {
                    MyListItem myListItem = eventLogRowIdentifier.Items[0] as MyListItem;
                    if (myListItem != null)
                    {
                        myListItem.Entry.Notes = txtNotes.Text;
                        dats.IpcClient.SetEntryNotes(myListItem.RepLogId, myListItem.Entry);
                    }
                }
			}
		}

		private void twData_Closed(object sender, ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventArgs e)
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
                twData.Activate(true);
            }
            else
            {
                twData.Close();
            }
		}

        /// <summary>
        /// Collects the entries of all selected rows. With none selected, it throws so the command
        /// handler shows the message.
        /// </summary>
        private void FilterSelectedEntry()
        {
            List<CBEventLogEntry> cbEventLogEntries = new List<CBEventLogEntry>();

            foreach (RowIdentifier eventLogRowIdentifier in lst.SelectedItems)
            {
                if (eventLogRowIdentifier.Items.Length > 0)
                {
                    MyListItem myListItem = eventLogRowIdentifier.Items[0] as MyListItem;
                    if (myListItem != null)
                    {
                        cbEventLogEntries.Add(myListItem.Entry);
                    }
                }
            }
            if (cbEventLogEntries.Count == 0)
            {
                throw new Exception("Please select an entry.");
            }

            FilterSelectedEntryForm filterSelectedEntryForm = new FilterSelectedEntryForm(dats, cbEventLogEntries, selectedFilterCfg);
            if (DialogResult.OK == filterSelectedEntryForm.ShowDialog(this))
            {
                // Apply selects the new filter directly. Review first opens the filter editor and
                // applies only after OK with a filter returned. In both paths the combo is
                // refilled before the name lookup.
                if (filterSelectedEntryForm.Apply)
                {
                    EventLogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                    SelectFilter(filterSelectedEntryForm.Filter.Name);
                    SelectedFilterChanged(true);
                }
                else if (filterSelectedEntryForm.Review)
                {
                    FilterCfgForm filterCfgForm = new FilterCfgForm(dats, filterSelectedEntryForm.Filter);
                    if (DialogResult.OK == filterCfgForm.ShowDialog(this) && filterCfgForm.Value != null)
                    {
                        EventLogViewHelper.PopulateToolbarComboBox(dats, ctrlBarManager);
                        SelectFilter(filterCfgForm.Value.Name);
                        SelectedFilterChanged(true);
                    }
                }
            }
        }

		/// <summary>
		/// Per-user path of the saved list layout, written in Close and read in Initialize.
		/// </summary>
		private string CtrlFileName
		{
			get
			{
				return string.Format("{0}\\{1}.xml", FileSystemHelper.UserApplicationDataPath, KEY);
			}
		}

		/// <summary>
		/// Collapses or expands rows already on the page according to the toggle, then refreshes
		/// the Displaying count, which changes with collapsing.
		/// </summary>
		private void HideDuplicates()
		{
			if (((BarButtonCommand)ctrlBarManager.Commands["View.HideDuplicates"]).Checked)
			{
                Collapse(CollapseOrderTypes.Latest);
			}
			else
			{
                Expand();
			}
			DisplayCurrentPageInfo();
		}

		/// <summary>
		/// Re-reads from the current page's newest position with the present page size, level flags
		/// and filter. It returns false without sending anything while a read is pending, so
		/// callers can undo the change that triggered it.
		/// </summary>
		private bool RePopulate()
		{
            if (lc.Active)
            {
                CBMessageBox.ShowWarning(Resources.STR_READ_PENDING_ERROR);
                return false;
            }
            lc.Active = true;
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, new EventLogInputData(Cmds.READ, pageLatestPosition, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg), this);
            return true;
		}

        /// <summary>
        /// Rejects values that are not numbers or are below 1 by throwing. An unchanged size does
        /// nothing. A new size restarts at position 1, and if the read cannot start, the old size
        /// is restored in both the field and the combo text.
        /// </summary>
        private void DaysPerPageChanged()
        {
			BarComboBoxCommand daysPerPageBarComboBoxCommand = (BarComboBoxCommand) ctrlBarManager.Commands["Page.DaysPerPage"];
			int newDaysPerPage;
			try
			{
				newDaysPerPage = Convert.ToInt32(daysPerPageBarComboBoxCommand.ControlValue);
				if (newDaysPerPage < 1)
				{
					throw new FormatException();
				}
			}
			catch (Exception)
			{
				throw new Exception(string.Format(Resources.STR_POSITIVE_NUMBER_ERROR, int.MaxValue));
			}

            if (pageSize == newDaysPerPage) { return; }

            int oldDaysPerPage = pageSize;
			pageSize = newDaysPerPage;
            pageLatestPosition = 1;

            if (!RePopulate())
            {
                pageSize = oldDaysPerPage;
                daysPerPageBarComboBoxCommand.Text = pageSize.ToString();
            }
        }

        /// <summary>
        /// Ignored while a read is pending. Otherwise it requests the page that starts at the
        /// newest entry.
        /// </summary>
        protected override void ViewFirstPage()
        {
            if (lc.Active) { return; }
            lc.Active = true;
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, new EventLogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg), this);
        }

		private void ViewNextPage()
		{
            if (lc.Active) { return; }
            // A latest position of 0 means no page has loaded, so there is nothing to step from.
            if (pageLatestPosition == 0) { return; }
            // If the oldest entry on this page is already the last consolidated entry, nothing
            // follows it.
            if (pageOldestPosition == totalEntryCount) { return; }
            lc.Active = true;
            // The next page starts one past the oldest entry shown. For example, with a page
            // covering 1 to 10000, the request starts at 10001.
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, new EventLogInputData(Cmds.READ, pageOldestPosition + 1, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg), this);
		}

		private void ViewPreviousPage()
		{
            if (lc.Active) { return; }
            // Already on the first page, so there is nothing newer to show.
            if (pageLatestPosition == 1) { return; }
            lc.Active = true;
            // Steps back one page size from the current newest entry, clamped to 1. With pageSize
            // 10000, a latest position of 20001 gives 10001, and 5001 gives -4999, which becomes
            // 1. This is the only request here that passes false as the fourth argument.
            int newPosition = pageLatestPosition - pageSize;
            if (newPosition < 1) { newPosition = 1; }
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, new EventLogInputData(Cmds.READ, newPosition, pageSize, false, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg), this);
		}

        private void ViewLastPage()
        {
            if (lc.Active) { return; }
            if (pageLatestPosition == 0) { return; }
            if (pageOldestPosition == totalEntryCount) { return; }
            lc.Active = true;
            // Starts the last full page so it ends at the final entry. With 25000 entries and
            // pageSize 10000 it starts at 15001, and with fewer entries than one page it starts at
            // 1.
            int newPosition = totalEntryCount - pageSize + 1;
            if (newPosition < 1) { newPosition = 1; }
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, new EventLogInputData(Cmds.READ, newPosition, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg), this);
        }

		/// <summary>
		/// Lets the user pick a date and reads a page from position 1 with that date as
		/// StartDateTime. The picker is not shown while a read is pending.
		/// </summary>
		private void GotoPage()
		{
            if (lc.Active) { return; }

			DateTimePickerForm dateTimePickerForm = new DateTimePickerForm();
            DateTime maxDateTime = DateTime.Now;
            // Midnight of today plus ten days minus one tick is the last tick of the ninth day
            // after today. The picker therefore allows today and the nine days after it.
            maxDateTime = new DateTime(maxDateTime.Year, maxDateTime.Month, maxDateTime.Day, 0, 0, 0);
            long ticks = maxDateTime.Ticks + TimeSpan.TicksPerDay * 10 - 1;  //10 days from start of days
            dateTimePickerForm.MaxDate = new DateTime(ticks);
			if (DialogResult.OK != dateTimePickerForm.ShowDialog(this))
			{
				return;
            }
			lc.Active = true;
			EventLogInputData eventLogInputData = new EventLogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg);


			eventLogInputData.StartDateTime = new DateTime(dateTimePickerForm.DateTimeTicks);
			dats.IpcClient.QueueGetTopEventLogEntries(repLogId, eventLogInputData, this);
		}

        /// <summary>
        /// An automatic refresh only reloads while the first page is shown, so it never moves a
        /// user who is on a later page. Any refresh is skipped while a read is pending.
        /// </summary>
        public override void RefreshView(bool autoRefresh)
        {
            if (autoRefresh && pageLatestPosition > 1) { return; }

            if (lc.Active) { return; }
            lc.Active = true;
            dats.IpcClient.QueueGetTopEventLogEntries(repLogId, new EventLogInputData(Cmds.READ, 1, pageSize, true, showInfo, showWarning, showError, showAuditSuccess, showAuditFailure, selectedFilterCfg, dayTimeXCfg), this);
        }

        /// <summary>
        /// Runs when the first page came back empty. In Ask mode, the user's answer replaces
        /// autoAdvanceOption for the rest of this control's life, so the question is asked once.
        /// Advancing reads the following page through ViewNextPage.
        /// </summary>
        private void Advance()
        {
            if (AutoAdvanceOptions.Ask == autoAdvanceOption)
            {
                AskAutoAdvanceForm askAutoAdvanceForm = new AskAutoAdvanceForm();
                if (IsFilterApplied)
                {
                    askAutoAdvanceForm.Message = "The first page does not contain any entries that match the current filter.  Would you like to continue searching older pages for entries?";
                }
                else
                {
                    askAutoAdvanceForm.Message = "The first page does not contain any entries.  Would you like to continue searching older pages for entries?";
                }

                if (DialogResult.Yes == askAutoAdvanceForm.ShowDialog(this))
                {
                    autoAdvanceOption = AutoAdvanceOptions.Advance;
                }
                else
                {
                    autoAdvanceOption = AutoAdvanceOptions.DoNotAdvance;
                }
            }

            if (AutoAdvanceOptions.Advance == autoAdvanceOption)
            {
                ViewNextPage();
            }
        }

        /// <summary>
        /// Enables First and Previous only off page 1, and Next and Last only while entries remain
        /// after the oldest one shown. For example, a page covering 1 to 10000 of 25000 disables
        /// the first two and enables the last two.
        /// </summary>
        private void DisplayCurrentPageInfo()
        {
            ((BarButtonCommand)ctrlBarManager.Commands["Page.FirstPage"]).Enabled = (pageLatestPosition > 1);
            ((BarButtonCommand)ctrlBarManager.Commands["Page.PreviousPage"]).Enabled = (pageLatestPosition > 1);
            ((BarButtonCommand)ctrlBarManager.Commands["Page.NextPage"]).Enabled = (pageOldestPosition < totalEntryCount);
            ((BarButtonCommand)ctrlBarManager.Commands["Page.LastPage"]).Enabled = (pageOldestPosition < totalEntryCount);

            // Both positions 0 means the state right after ResetPaging. The buttons are updated,
            // but the label and count keep their current text.
            if (pageOldestPosition == 0 && pageLatestPosition == 0)
            {
                return;
            }

            lblPage.Text = string.Format("Range: {0} - {1}    Displaying: {2}    Consolidated: {3}", pageLatestPosition, pageOldestPosition, lst.Items.Count, totalEntryCount);
            lblPage.Refresh();
            tsEntryCount.Text = string.Format("{0} Entries", lst.Items.Count);
            statusStrip.Refresh();
        }

        /// <summary>
        /// True when a filter is selected or any of the information, warning or error levels is
        /// hidden. It only picks the wording of the empty-result messages.
        /// </summary>
        private bool IsFilterApplied
        {
            get
            {
                return selectedFilterCfg != null || !showInfo || !showWarning || !showError;
            }
        }

        /// <summary>
        /// Zeroes all three positions before a new log is read, which disables every paging button.
        /// </summary>
        private void ResetPaging()
        {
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
        /// Sets the flag on each selected entry and sends each one through IpcClient. The control
        /// is repainted first so the wait cursor shows during the loop, and errors are shown rather
        /// than thrown.
        /// </summary>
        private void SetFlag(EntryFlags flag)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.Refresh();

                foreach (RowIdentifier eventLogRowIdentifier in lst.SelectedItems)
                {
                    if (eventLogRowIdentifier.Items.Length > 0)
                    {
                        MyListItem myListItem = eventLogRowIdentifier.Items[0] as MyListItem;
                        if (myListItem != null)
                        {
                            myListItem.Entry.Flag = flag;
                            dats.IpcClient.SetEntryFlag(repLogId, myListItem.Entry);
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

        protected override string Hosts
        {
            get
            {
                return repLogId.Host;
            }
        }

        protected override string Logs
        {
            get
            {
                return repLogId.Log;
            }
        }

        protected override string FullName
        {
            get
            {
                return string.Format("{0}\\{1}", repLogId.Host, repLogId.Log);
            }
        }

        /// <summary>
        /// Uses reportName when set. Otherwise it builds host: log, prefixed with the data provider
        /// and a backslash when DataProviderName is not null.
        /// </summary>
        protected override string DisplayString
        {
            get
            {
                if (reportName != null) { return reportName; }
                else
                {
                    return (repLogId.DataProviderName == null ? repLogId.Host : repLogId.DataProviderName + "\\" + repLogId.Host) + ": " + repLogId.Log;
                }
            }
        }

        /// <summary>
        /// Null when no filter is selected.
        /// </summary>
        protected override string FilterName
        {
            get
            {
                if (selectedFilterCfg != null)
                {
                    return selectedFilterCfg.Name;
                }
                return null;
            }
        }

        protected override long FromTicks
        {
            get
            {
                return 0;
            }
        }

        protected override long ToTicks
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Observer callback from the queued read. When it arrives off the UI thread, it re-posts
        /// itself with BeginInvoke and returns, so list and toolbar updates always run on the UI
        /// thread. The handle check drops replies that arrive after the control's window is gone.
        /// Exceptions thrown by ReadStatus, including the no-entries messages, end up in this catch
        /// and are shown to the user.
        /// </summary>
        public void OnStatusReceived(EventLogOutputMaxRowData outputData)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OnStatusReceivedDelegate(OnStatusReceived), outputData);
                return;
            }

            try
            {
                if (!IsHandleCreated) { return; }

                ReadStatus(outputData);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Same marshalling as OnStatusReceived, but it only writes the message to the read status
        /// label.
        /// </summary>
        public void OnLogMessageReceived(FunctionLogMessage logMessage)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OnLogMessageReceivedDelegate(OnLogMessageReceived), logMessage);
                return;
            }

            try
            {
                if (!IsHandleCreated) { return; }

                UpdateStatus(logMessage.Msg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

        }

        public void UpdateStatus(string msg)
        {
            tsReadStatus.Text = msg;
        }

        public void ReadStatus(EventLogOutputData d)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// READ_STATUS adds a partial batch and keeps the spinner running. READ_COMPLETE adds the
        /// last batch and ends the read. ERROR adds whatever arrived, ends the read and reports the
        /// exception.
        /// </summary>
        public void ReadStatus(EventLogOutputMaxRowData d)
        {
            switch (d.CmdResponse)
            {
                case Cmds.READ_STATUS:
                    UpdateList(d);
                    break;

                case Cmds.READ_COMPLETE:
                    UpdateList(d);
                    tsReadStatus.Text = string.Empty;
                    // The spinner must be off before Advance runs, because ViewNextPage returns at
                    // once while it is active.
                    lc.Active = false;
                    // Auto-advance is tried only when the page came back empty, the reply allows
                    // it, and more entries exist beyond the page's latest position.
                    if (pageOldestPosition <= d.OldestPosition && lst.Items.Count == 0 && d.AutoAdvance && d.TotalEntryCount > d.LatestPosition)
                    {
                        Advance();
                    }
                    // An empty page whose oldest position has reached the end of the consolidated
                    // set means nothing can be shown. The throw reaches OnStatusReceived's catch,
                    // with wording that depends on IsFilterApplied.
                    if (pageOldestPosition >= d.TotalEntryCount && lst.Items.Count == 0)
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
                    tsReadStatus.Text = d.Exception.Message;
                    lc.Active = false;
                    Status(Priority.Error, string.Format("Failed to read consolidated log.  {0}", d.Exception.Message));
                    CBMessageBox.Show(d.Exception);
                    break;
            }
        }

        /// <summary>
        /// Applies one reply batch. A set Clear flag empties the list first, so a new read replaces
        /// the page instead of adding to it. Items are collapsed on the way in when Hide Duplicates
        /// is checked. The positions are then taken from the reply and the header is refreshed.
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
                    Collapse(CollapseOrderTypes.Latest, d.Items);
                }
                else
                {
                    lst.AddItems(d.Items, false);
                }
            }

            pageLatestPosition = d.LatestPosition;
            pageOldestPosition = d.OldestPosition;
            totalEntryCount = d.TotalEntryCount;

            DisplayCurrentPageInfo();
        }

        /// <summary>
        /// Creates a disabled event log view for this one log, with the selected filter if any. A
        /// name already in ReportsDat is rejected by throwing before anything is created. The level
        /// toggles are not stored, as the closing message tells the user.
        /// </summary>
        private void SaveAsView()
        {
            AddViewForm addViewForm = new AddViewForm();
            if (DialogResult.OK == addViewForm.ShowDialog(this))
            {
                if (dats.ReportsDat.Contains(addViewForm.ViewName))
                {
                    throw new Exception("The specified name is already in use.");
                }

                SetWaitCursor();
                try
                {
                    ReportCfg reportCfg = new ReportCfg(dats);
                    reportCfg.Name = addViewForm.ViewName;

                    BaseReportCfg baseMonitorTypeCfg = new EventLogReportCfg(reportCfg);
                    reportCfg.BaseCfg = baseMonitorTypeCfg;
                    reportCfg.EnableDisableCfg.Enabled = false;

                    EventLogReportCfg eventLogReportCfg = baseMonitorTypeCfg as EventLogReportCfg;

                    List<RepositoryEventLogId> newLst = new List<RepositoryEventLogId>();
                    newLst.Add(repLogId);
                    eventLogReportCfg.RepLogIds = newLst;

                    if (selectedFilterCfg != null)
                    {
                        eventLogReportCfg.AddFilter(selectedFilterCfg);
                    }

                    dats.ReportsDat.SetItem(reportCfg, true);
                    CBMessageBox.ShowInformation("Successfully created the '" + reportCfg.Name + "' view.\r\n\r\nPlease note the event level settings (information, warning, error, audit success, and audit failure) are not saved to the view.\r\n\r\nTo filter on event levels, include event level criteria within your filter.");
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }

        /// <summary>
        /// Opens one document per repository log, keyed by its FullName. When GetDocumentView finds
        /// an existing control of this type, nothing else happens.
        /// </summary>
        public static void Open(Dats dats, RepositoryEventLogId repLog, IWin32Window owner)
		{
            string key = repLog.FullName;

            EventLogConsolidationMaxRowsCtrl eventLogConsolidationMaxRowsCtrl = MainFormHelper.IMainForm.GetDocumentView(key, true) as EventLogConsolidationMaxRowsCtrl;
            if (eventLogConsolidationMaxRowsCtrl == null)
            {
                // With filter prompting on, Cancel in the dialog stops the open. Otherwise the
                // saved level preferences are used with no filter, and DateTime.Now as the date,
                // so SetCfg reads from the newest entry.
                if (UserPreferencesDat.PromptForFilter)
                {
                    SelectFiltersForm selectFiltersForm = new SelectFiltersForm(dats, true);
                    if (DialogResult.OK != selectFiltersForm.ShowDialog(owner)) { return; }

                    eventLogConsolidationMaxRowsCtrl = new EventLogConsolidationMaxRowsCtrl();
                    eventLogConsolidationMaxRowsCtrl.Initialize(dats, selectFiltersForm.ShowInfo, selectFiltersForm.ShowWarning, selectFiltersForm.ShowError, selectFiltersForm.ShowAuditSuccess, selectFiltersForm.ShowAuditFailure, selectFiltersForm.FilterCfg, selectFiltersForm.InitialDate);
                }
                else
                {
                    eventLogConsolidationMaxRowsCtrl = new EventLogConsolidationMaxRowsCtrl();
                    eventLogConsolidationMaxRowsCtrl.Initialize(dats, UserPreferencesDat.ShowInformation, UserPreferencesDat.ShowWarning, UserPreferencesDat.ShowError, UserPreferencesDat.ShowAuditSuccess, UserPreferencesDat.ShowAuditFailure, null, DateTime.Now);
                }

                // The view is added to the main window before SetCfg starts the read, so the first
                // reply has a document to land in.
                MainFormHelper.IMainForm.AddDocumentView(key, repLog.Host + "\\" + repLog.Log, Resources.log_view_top, eventLogConsolidationMaxRowsCtrl);
                eventLogConsolidationMaxRowsCtrl.SetCfg(repLog);
            }
        }
    }
}
